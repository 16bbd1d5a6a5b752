using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace TerraGenesis.Tests
{
	// From PLAY to a running game: the bundle list, a bundle's worlds and their saved games, the faction and details
	// screens, the random world generator and share; then the rules they rest on (bundle completion, world gates, saves).
	public class WorldSelectionTests : PlayerTest
	{
		// As the bundle list's tap on a bundle does (BundleListViewController.didSelectRowInTableViewAtIndexPath).
		void OpenBundle(int section)
		{
			AppDelegate.Instance.segueIntValues["OrbitSelectionViewController.selectedSection"] = section;
			Start("OrbitSelectionViewController");
			Do("wait 1");
		}

		// As the start of a new game on the orbit or random screen leaves it, saved as play would save it.
		static GNGame SavedGame(string planetName)
		{
			GNGame game = new GNGame(planetName);
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionUNSA);
			game.saveGame();
			AppDelegate.Instance.setCurrentGame(null);
			return game;
		}

		static void Pay(Action action)
		{
			StandInStore.PayForTests = true;
			try { action(); } finally { StandInStore.PayForTests = false; }
		}

		static string Log(Action action)
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try { action(); } finally { Console.SetOut(console); }
			return log.ToString();
		}

		static T Scene<T>() where T : Component => GameObject.Find(typeof(T).Name).GetComponent<T>();

		[Fact]
		public void BundleListShowsTheBundlesAndOpensTheTappedOne()
		{
			Start("BundleListViewController");
			Do("wait 1");
			string screen = Screen();
			foreach (string title in new[] { "TERRESTRIAL PLANETS", "MOONS OF JUPITER", "MOONS OF SATURN", "MOONS OF URANUS", "MOON OF NEPTUNE", "DWARF PLANETS", "TRAPPIST-1", "FICTIONAL PLANETS", "RANDOM PLANET" })
				Assert.Contains("\"" + title + "\"", screen);
			Assert.Contains("Most Popular!", screen);
			Assert.Contains("Best Value!", screen);

			Do("tap MOONS OF JUPITER", "wait 1");
			Assert.Equal("OrbitSelectionViewController", ActiveScene());
			Assert.Equal(1, AppDelegate.Instance.segueIntValues["OrbitSelectionViewController.selectedSection"]);
			Assert.Contains("Label \"Callisto\"", Screen());

			Do("key Escape", "wait 1");
			Assert.Equal("BundleListViewController", ActiveScene());
			Do("tap RANDOM PLANET", "wait 1");
			Assert.Equal("RandomPlanetViewController", ActiveScene());
		}

		[Fact]
		public void BuyAllAndRestoreAnswerUnpaidAndUnlockNothing()
		{
			Start("BundleListViewController");
			Do("wait 1", "tap Get All (50% Off)", "wait 0.5");
			Assert.Contains("Purchase Failed", Screen());
			string log = Log(() => Do("tap Restore Purchases", "wait 0.5"));
			Assert.Contains("DID RESTORE PURCHASES", log);

			Assert.False(AppDelegate.Instance.hasBoughtAllPlanets());
			Assert.Equal(new List<string> { "Mars" }, Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey));
			Assert.Contains("Get All (50% Off)", Screen());
		}

		[Fact]
		public void NewMarsGameRunsFromTheBundleListToTheGameScreen()
		{
			Start("BundleListViewController");
			Do("wait 1", "tap TERRESTRIAL PLANETS", "wait 1", "tap Mars Atmosphere", "wait 1.5");
			string screen = Screen();
			Assert.Contains("Label \"MARS\"", screen);
			Assert.Contains("Label \"EASY\"", screen);
			Assert.Contains("Before humanity even knew what the stars were", screen);

			Do("tap NEW GAME", "wait 1");
			Assert.Equal("NewGameFactionSelectionViewController", ActiveScene());
			Assert.Equal("Mars", AppDelegate.Instance.currentGame.planetName);

			Do("tap Button", "tap Choose the Gaians", "wait 1");
			Assert.Equal("NewGameDetailsViewController", ActiveScene());
			Assert.Equal(GNFaction.GNFactionGaia, AppDelegate.Instance.currentGame.factionID);

			Do("tap Begin Game", "wait 1");
			Assert.Equal("GameViewController", ActiveScene());
			Assert.Contains("MARS 2035", Screen());
			Assert.Equal(GNGameDifficulty.GNGameDifficultyBeginner, AppDelegate.Instance.currentGame.difficulty);
		}

		[Fact]
		public void BackZoomsOutOfAWorldThenReturnsToTheBundleList()
		{
			OpenBundle(0);
			Do("tap Earth Atmosphere", "wait 1.5");
			Assert.True(Camera.main.orthographicSize < 1);
			Assert.Contains("-- or successfully colonize Venus --", Screen());

			Do("tap <", "wait 1.5");
			Assert.Equal("OrbitSelectionViewController", ActiveScene());
			Assert.Equal(1f, Camera.main.orthographicSize, 3);
			Assert.DoesNotContain("EARTH", Screen());

			Do("tap <", "wait 0.5");
			Assert.Equal("BundleListViewController", ActiveScene());

			// a second back while it zooms out leaves for the list too
			OpenBundle(0);
			string log = Log(() => Do("tap Earth Atmosphere", "wait 1.5", "tap <", "tap <"));
			Assert.Equal("BundleListViewController", ActiveScene());
			Assert.DoesNotContain("Exception", log);
		}

		[Fact]
		public void LockedWorldIsGreyAndItsBuyButtonAnswersUnpaid()
		{
			OpenBundle(0);
			Text[] names = GameObject.Find("PlanetNamesRow").GetComponentsInChildren<Text>();
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), names.First(t => t.text == "Venus").color);
			Assert.NotEqual(new Color(0.5f, 0.5f, 0.5f, 1), names.First(t => t.text == "Mars").color);

			Do("tap Venus Atmosphere", "wait 1.5");
			Assert.Contains("Buy World (...)", Screen());
			Do("tap startGameButton", "tap Buy World", "wait 0.5");
			Assert.Contains("Purchase Failed", Screen());
			Assert.Contains("Buy World (...)", Screen());
			Assert.DoesNotContain("Venus", Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey));
		}

		[Fact]
		public void SavedGameInTheStripLoadsAndDeletes()
		{
			GNGame older = SavedGame("Mars");
			GNGame newer = SavedGame("Mars");
			OpenBundle(0);
			Do("tap Mars Atmosphere", "wait 1.5");
			Assert.Equal(2, Screen().Split("In Progress (0%)").Length - 1);

			Do("tap VisibleCounterCellInstance_1", "tap Load Game", "wait 1");
			Assert.Equal("GameViewController", ActiveScene());
			Assert.Equal(newer.gameID, AppDelegate.Instance.currentGame.gameID);

			// a tap on another world while zoomed in leaves the shown world's saves selected
			GNGame moon = SavedGame("Moon");
			OpenBundle(0);
			Do("tap Mars Atmosphere", "wait 1.5", "tap Moon Atmosphere", "tap VisibleCounterCellInstance_1", "tap Delete", "tap Confirm", "wait 0.5");
			Assert.Equal("OrbitSelectionViewController", ActiveScene());
			Assert.Null(Archiver.LoadGame(newer.gameID));
			Assert.NotNull(Archiver.LoadGame(moon.gameID));
			Assert.Equal(new[] { older.gameID }, AppDelegate.Instance.savedGamesFromPlanet("Mars").Select(g => g.gameID));
			Assert.Equal(1, Screen().Split("In Progress (0%)").Length - 1);

			// back, then the world again before the zoom-out ends: its strip stays
			Do("tap <", "tap Mars Atmosphere", "wait 1.5");
			Assert.Equal(1, Screen().Split("In Progress (0%)").Length - 1);
			Assert.Contains("CollectionView [drag]\n", Screen().Replace("\r", ""));
		}

		[Fact]
		public void FactionScreenBackReturnsWhereThePlayerCameFrom()
		{
			AppDelegate.Instance.setCurrentGame(new GNGame("Mars"));
			Start("NewGameFactionSelectionViewController");
			Do("wait 0.5", "key Escape", "wait 1");
			Assert.Equal("OrbitSelectionViewController", ActiveScene());
			Assert.Equal("", AppDelegate.Instance.currentGame.planetName);

			AppDelegate.Instance.setCurrentGame(new GNGame("Zorvana"));
			Start("NewGameFactionSelectionViewController");
			Do("wait 0.5", "key Escape");
			Assert.Equal("RandomPlanetViewController", ActiveScene());
		}

		[Fact]
		public void DetailsApplyDifficultyTutorialAndBiospheres()
		{
			GNGame game = new GNGame("Mars");
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionSons);
			Start("NewGameDetailsViewController");
			Do("wait 0.5", "tap Expert", "tap Biospheres");
			string log = Log(() => Do("tap Begin Game", "wait 0.5"));

			Assert.Equal("GameViewController", ActiveScene());
			Assert.Equal(GNGameDifficulty.GNGameDifficultyExpert, game.difficulty);
			Assert.InRange(game.money, 4900, 5000);
			Assert.Equal(0, game.tutorialStep);
			Assert.True(game.isUsingBiospheres);
			Assert.Empty(game.biosphere.allOrganisms());
			Assert.Contains("LevelStart level=Mars", log);
			Assert.Contains("\"Difficulty\":\"Expert\"", log);
		}

		[Fact]
		public void EarthBiospheresBeginWithTheSeededSpecies()
		{
			GNGame game = new GNGame("Earth");
			AppDelegate.Instance.setCurrentGame(game);
			Start("NewGameDetailsViewController");
			Do("wait 0.5", "tap Expert", "tap Biospheres");
			// Begin Game as the tap does, without running the game screen's frames
			GameObject.Find("startGameButton").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(10000, game.money);
			Assert.Contains(game.biosphere.allOrganisms(), o => o.name == "Psychrophiles");
		}

		[Fact]
		public void RandomWorldGeneratesAndItsGeneratorIsBoughtBeforeANewGame()
		{
			Start("RandomPlanetViewController");
			Do("wait 4");
			RandomPlanetViewController controller = Scene<RandomPlanetViewController>();
			string screen = Screen();
			Assert.Contains("Label \"" + controller.planetName.ToUpper() + "\"", screen);
			Assert.Contains("Class ", screen);
			Assert.Contains("Elevation Range: ", screen);
			Assert.NotNull(controller.planetNode);

			Do("tap startButton", "wait 0.5");
			Assert.Contains("Purchase Failed", Screen());
			Assert.Contains("Buy Generator (...)", Screen());
			Assert.DoesNotContain("Random", Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey));

			Pay(() => Do("tap startButton", "wait 0.5"));
			Assert.Contains("Generator Unlocked", Screen());
			Do("tap RELOAD", "wait 4");
			string name = controller.planetName;
			Assert.Contains("Label \"" + name.ToUpper() + "\"", Screen());
			GNPlanetSize size = controller.planetSize;

			Do("tap NEW GAME", "wait 0.5");
			Assert.Equal("NewGameFactionSelectionViewController", ActiveScene());
			Assert.Equal(name, AppDelegate.Instance.currentGame.planetName);
			Assert.Equal(size, AppDelegate.Instance.currentGame.planetSize);
			Assert.Equal(size, Archiver.LoadWorld(name).planetSize);
		}

		[Fact]
		public void SavedRandomWorldReplaysAndItsGamesLoadAndDelete()
		{
			GNGeneratedWorld world = new GNGeneratedWorld { planetName = "Zorvana", planetSize = GNPlanetSize.GNPlanetSizeLarge, elevationRange = 3000000, idealSeaLevel = 1500000, baseHeat = 200000, moons = new List<GNMoon>() };
			Archiver.Save(world, world.planetName);
			GNGame kept = SavedGame("Zorvana");
			GNGame doomed = SavedGame("Zorvana");

			Start("RandomPlanetViewController");
			Do("wait 0.2");
			Assert.Contains("\"ZORVANA\"", Screen());
			Assert.Equal(2, Screen().Split("In Progress (0%)").Length - 1);

			Do("tap VisibleCounterCellInstance_2", "tap Delete", "tap Confirm");
			Assert.Null(Archiver.LoadGame(doomed.gameID));
			Assert.NotNull(Archiver.LoadGame(kept.gameID));
			Assert.Equal(1, Screen().Split("In Progress (0%)").Length - 1);

			Do("tap VisibleCounterCellInstance_4");
			Assert.Equal("NewGameFactionSelectionViewController", ActiveScene());
			Assert.Equal("Zorvana", AppDelegate.Instance.currentGame.planetName);
			Assert.Equal(GNPlanetSize.GNPlanetSizeLarge, AppDelegate.Instance.currentGame.planetSize);

			Do("key Escape", "wait 0.2", "tap In Progress (0%)", "tap Load Game");
			Assert.Equal("GameViewController", ActiveScene());
			Assert.Equal(kept.gameID, AppDelegate.Instance.currentGame.gameID);
		}

		[Fact]
		public void ShareWritesTheScreenshotAndHandsItToAndroid()
		{
			OpenBundle(0);
			int shares = AndroidJavaObject.startedActivities.Count;
			Do("tap 923", "wait 0.5");
			string file = Path.Combine(DataPath, "ShareScreenshot.png");
			Assert.True(File.Exists(file));
			Assert.Equal(shares + 1, AndroidJavaObject.startedActivities.Count);
			AndroidJavaObject chooser = AndroidJavaObject.startedActivities.Last();
			AndroidJavaObject intent = (AndroidJavaObject)chooser.extras.Values.First(v => v is AndroidJavaObject);
			Assert.Equal("image/png", intent.type);
			Assert.Contains("file://" + file, intent.extras.Values.Select(v => v.ToString()));
			Assert.Contains("Title \"SELECT WORLD\"", Screen());
		}

		// Rules

		[Fact]
		public void BundleCompletionCountsWonWorldsAndShowsOnTheList()
		{
			Archiver.Save(new List<string> { "Mars", "Venus", "Io" }, GNConstants.GNVictoryHistoryUDKey);
			Assert.Equal(40, AppDelegate.Instance.percentCompleteForBundle(0));
			Assert.Equal(25, AppDelegate.Instance.percentCompleteForBundle(1));
			Assert.Equal(0, AppDelegate.Instance.percentCompleteForBundle(4));

			Start("BundleListViewController");
			Do("wait 1");
			string screen = Screen();
			Assert.Contains("CompletionLabel \"40%\"", screen);
			Assert.Contains("CompletionLabel \"25%\"", screen);
			Assert.Equal(2, screen.Split("CompletionLabel").Length - 1);
		}

		[Fact]
		public void BadgeLeavesOnceItsBundleIsBought()
		{
			Start("BundleListViewController");
			Pay(() => {
				AppDelegate.Instance.buyRandomGeneratorTapped();
				Do("wait 0.5");
			});
			Start("BundleListViewController");
			Do("wait 1");
			Assert.DoesNotContain("Best Value!", Screen());
			Assert.Contains("Most Popular!", Screen());
		}

		[Fact]
		public void TrappistWorldsOpenInStoryOrderOnceTheCampaignIsBought()
		{
			OpenBundle(6);
			Do("tap Huanca Atmosphere", "wait 1.5");
			Assert.Contains("Buy Campaign (...)", Screen());

			Pay(() => {
				AppDelegate.Instance.buyTapped("Bundle.Trappist");
				Do("wait 0.5");
			});
			Assert.True(AppDelegate.Instance.hasPurchasedBundleAtIndex(6));

			string StartButton(string world)
			{
				OpenBundle(6);
				Do("tap " + world + " Atmosphere", "wait 1.5");
				return GameObject.Find("startGameButton").GetComponentInChildren<Text>().text;
			}
			Assert.Equal("NEW GAME", StartButton("Huanca"));
			Assert.Equal("COMPLETE HUANCA", StartButton("Damu"));
			Archiver.Save(new List<string> { "Huanca" }, GNConstants.GNVictoryHistoryUDKey);
			Assert.Equal("NEW GAME", StartButton("Damu"));
			Assert.Equal("COMPLETE OTHER WORLDS", StartButton("Ostara"));
			Archiver.Save(new List<string> { "Huanca", "Damu", "Aja", "Ruaumoko", "Asintmah", "Aranyani" }, GNConstants.GNVictoryHistoryUDKey);
			Assert.Equal("NEW GAME", StartButton("Ostara"));
		}

		[Fact]
		public void SavesAreListedPerWorldNewestFirstAndDeleteRemovesOnlyTheOne()
		{
			GNGame first = SavedGame("Mars");
			GNGame moon = SavedGame("Moon");
			GNGame second = SavedGame("Mars");

			Assert.Equal(new[] { second.gameID, first.gameID }, AppDelegate.Instance.savedGamesFromPlanet("Mars").Select(g => g.gameID));
			Assert.Equal(second.gameID, AppDelegate.Instance.mostRecentSavedGameFromPlanet("Mars").gameID);
			Archiver.DeleteGame(second.gameID);
			Assert.Equal(new[] { first.gameID }, AppDelegate.Instance.savedGamesFromPlanet("Mars").Select(g => g.gameID));
			Assert.Equal(new[] { moon.gameID }, AppDelegate.Instance.savedGamesFromPlanet("Moon").Select(g => g.gameID));
			Assert.Equal(2, Archiver.CountGames());
		}
	}
}
