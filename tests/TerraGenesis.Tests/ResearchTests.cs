using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TerraGenesis.Tests
{
	// Research and culture, run through GameViewController on a game begun as the menus begin one.
	public class ResearchTests : PlayerTest
	{
		const GNFacilityType CoolingPlant = GNFacilityType.GNFacilityTypeHeatDecreaseCoolingPlant;

		// As OrbitSelectionViewController.newGameTapped, NewGameFactionSelectionViewController.factionTapped and
		// NewGameDetailsViewController.startGame do.
		GNGame BeginGame(string planet = "Mars", GNGameDifficulty difficulty = GNGameDifficulty.GNGameDifficultyNormal, Action<GNGame> setUp = null)
		{
			Start("MainMenu");
			GNGame game = new GNGame(planet);
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionUNSA);
			game.difficulty = difficulty;
			setUp?.Invoke(game);
			Start("GameViewController");
			Do("wait 1");
			return game;
		}

		// Opens RESEARCH and starts the Cooling Plant (10,000c game: costs 1,000c).
		void StartCoolingPlant()
		{
			Do("tap leftButton", "wait 1", "tap COOLING PLANT", "wait 1", "tap Research", "wait 1");
		}

		// The culture section button under the given header (the five sections' buttons are all named "6").
		void TapCultureSection(string header)
		{
			GameObject section = Player.Host.ActiveObjects().First(g => g.name == "Culture Section" && g.transform.Find("1").GetComponent<Text>().text == header);
			section.transform.Find("6").GetComponent<Button>().onClick.Invoke();
			Do("wait 1");
		}

		[Fact]
		public void TappingATechnologyStartsItsResearch()
		{
			GNGame game = BeginGame();
			Do("tap leftButton", "wait 1");
			Assert.Contains("COOLING PLANT", Screen());
			Assert.Contains("\"1,000,000c\"", Screen());

			Do("tap COOLING PLANT", "wait 1");
			Assert.Contains("Research Cooling Plant", Screen());
			Assert.Contains("Cost: 1,000,000c\\nTime: 51m 0s", Screen());
			Do("tap Research", "wait 1");

			Assert.Equal(CoolingPlant, game.researchType);
			Assert.Equal(9000, game.money, 3);
			Assert.True(game.researchTimer.isActive());
			Assert.True(AppDelegate.Instance.localNotifications.ContainsKey("Research_" + CoolingPlant));
			Assert.Contains("CountdownLabel \"51m 0s\"", Screen());
			Assert.Contains("Hurry", Screen());
		}

		[Fact]
		public void HurryFinishesTheResearchForGenesisPoints()
		{
			GNGame game = BeginGame();
			StartCoolingPlant();
			Do("tap Hurry", "wait 1");
			Assert.Contains("will cost 2 Genesis Points", Screen());
			Do("tap Confirm", "wait 1");

			Assert.Equal(18, game.genesisPoints);
			Assert.Contains(CoolingPlant, game.researchLog);
			Assert.Equal(GNFacilityType.GNFacilityTypeEmpty, game.researchType);
			Assert.Contains("Our research into Cooling Plant has had a breakthrough!", Screen());
			Assert.False(AppDelegate.Instance.localNotifications.ContainsKey("Research_" + CoolingPlant));
			Assert.DoesNotContain("\"Hurry\"", Screen());
		}

		[Fact]
		public void CancelRefundsTheShareOfTheTimeLeft()
		{
			GNGame game = BeginGame();
			StartCoolingPlant();
			game.incrementResourcesWithCount(153);	// the tick, 153 of the 1,530 two-second increments on: a tenth of the time
			Do("wait 1");
			double before = game.money;
			Do("tap Cancel", "wait 1");
			Assert.Contains("Are you sure you want to cancel your research into Cooling Plant?", Screen());
			Do("tap Confirm", "wait 1");

			Assert.InRange(game.money - before, 895, 905);
			Assert.Equal(GNFacilityType.GNFacilityTypeEmpty, game.researchType);
			Assert.DoesNotContain(CoolingPlant, game.researchLog);
			Assert.Contains("Research Canceled", Screen());
			Assert.DoesNotContain("\"Hurry\"", Screen());
		}

		[Fact]
		public void ResearchFinishesWhenItsTimerEnds()
		{
			GNGame game = BeginGame(difficulty: GNGameDifficulty.GNGameDifficultyBeginner);
			StartCoolingPlant();
			Assert.Contains("CountdownLabel \"12m 44s\"", Screen());
			game.incrementResourcesWithCount(382);	// the tick, 382 two-second increments on
			Do("wait 1");

			Assert.Contains(CoolingPlant, game.researchLog);
			Assert.Equal(GNFacilityType.GNFacilityTypeEmpty, game.researchType);
			Assert.Contains("Research Complete", Screen());
		}

		[Fact]
		public void ResearchSavedMidwayFinishesAfterLoading()
		{
			GNGame game = BeginGame(difficulty: GNGameDifficulty.GNGameDifficultyBeginner);
			StartCoolingPlant();
			game.saveGame();

			// Come back an hour later and load it as the saved-games strip does: the catch-up runs the timer out.
			GNGame loaded = Archiver.LoadGame(game.gameID).game;
			Assert.Equal(CoolingPlant, loaded.researchType);
			loaded.lastIncrement = DateTime.Now.AddHours(-1);
			AppDelegate.Instance.setCurrentGame(loaded);
			Start("GameViewController");
			Do("wait 1", "tap leftButton", "wait 1");

			Assert.Contains(CoolingPlant, loaded.researchLog);
			Assert.Equal(GNFacilityType.GNFacilityTypeEmpty, loaded.researchType);
			Assert.Contains("Our research into Cooling Plant has had a breakthrough!", Screen());
		}

		[Fact]
		public void LockedBusyAndUnaffordableResearchIsRefused()
		{
			GNGame game = BeginGame();
			Do("tap leftButton", "wait 1", "tap AEROSTAT PLATFORM", "wait 1");
			Assert.Contains("Research Aerostat Platform", Screen());
			Assert.Contains("not interactable", Do("tap Requires Cooling Plant"));

			Do("tap noButton", "wait 1");
			StartCoolingPlant();
			Do("tap SEQUESTRATION PLANT", "wait 1");
			Assert.Contains("not interactable", Do("tap Labs Already Engaged"));
			Do("tap noButton", "wait 1", "tap Iron", "wait 1");
			Assert.Contains("not interactable", Do("tap Labs Already Engaged"));
			Assert.Equal(CoolingPlant, game.researchType);
			Assert.Equal(9000, game.money, 3);

			Do("tap noButton", "wait 1", "tap Hurry", "tap Confirm", "wait 1");
			game.money = 500;
			Do("tap THERMAL DUST", "wait 1");
			Assert.Contains("Not Enough Credits", Screen());
			Assert.Equal(GNFacilityType.GNFacilityTypeEmpty, game.researchType);
			Assert.Equal(500, game.money, 3);
		}

		[Fact]
		public void HurryCostsAGenesisPointPerHalfHourLeftAndIsRefusedWithoutThem()
		{
			GNGame game = BeginGame(setUp: g => g.genesisPoints = 1);
			StartCoolingPlant();
			Assert.Equal(2, game.hurryResearchCost());	// 51 min left
			Do("tap Hurry", "wait 1");
			Assert.Contains("Not Enough Genesis Points", Screen());
			Assert.Contains("would cost 2 Genesis Points, while you currently only have 1", Screen());
			Assert.Equal(CoolingPlant, game.researchType);

			game.difficulty = GNGameDifficulty.GNGameDifficultyExpert;	// Expert: a point per quarter hour
			Assert.Equal(4, game.hurryResearchCost());
		}

		[Fact]
		public void ResearchingAMiningResourceSpendsCreditsAndAddsItToTheScanner()
		{
			GNGame game = BeginGame();
			Do("tap leftButton", "wait 1", "tap Silver", "wait 1");
			Assert.Contains("Requires Iron", Screen());
			Do("tap noButton", "wait 1", "tap Iron", "wait 1");
			Assert.Contains("Research Iron", Screen());
			Do("tap Research", "wait 1");

			Assert.Equal(8000, game.money, 3);
			Assert.Contains(GNMineResource.GNMineResourceIron, game.resourceLog);
		}

		[Fact]
		public void CultureButtonSpendsAPointAndMovesItsSlider()
		{
			GNGame game = BeginGame(setUp: g => g.cultureBonus = 1);
			Do("tap rightButton", "wait 2");
			Assert.Contains("1 CULTURE POINT AVAILABLE", Screen());
			TapCultureSection("ECONOMY");
			Assert.Contains("Adjust Economy", Screen());
			Do("tap +5% Industrial", "wait 2");

			Assert.Equal(0.1, game.economy, 6);
			Assert.Equal(0, game.cultureRemaining());
			Assert.Contains("+5% construction speed, -5% biomass growth", Screen());
			Assert.Contains("0 CULTURE POINTS AVAILABLE", Screen());
		}

		[Fact]
		public void IndependenceMovesTowardVictoryAndTellsLethesStory()
		{
			GNGame game = BeginGame("Lethe", setUp: g => { g.cultureBonus = 2; g.independence = 0.3; });
			Do("tap rightButton", "wait 2");
			TapCultureSection("VICTORY");
			Assert.Contains("The Lost Colony of Lethe", Screen());
			Do("tap +5% Investigation", "wait 2");

			Assert.Equal(0.35, game.independence, 6);
			Assert.Equal(1, game.cultureRemaining());
			Assert.Contains("The Fate of Lethe", Screen());
			Assert.Contains("\"CURE\"", Screen());
		}

		[Fact]
		public void CulturePointsComeFromPopulationAndBonusAndRunOut()
		{
			GNGame game = BeginGame(setUp: g => g.cultureBonus = 1);
			GNCity city = new GNCity("Town", 0, 0);
			city.population = 300;	// past the 100 and 250 thresholds
			game.cities.Add(city);
			Assert.Equal(3, game.cultureRemaining());
			Assert.Equal(500, game.cultureNextThreshold());

			game.changeCultureValues(-0.1);	// the bonus point goes first
			Assert.Equal(0, game.cultureBonus);
			Assert.Equal(0, game.cultureSpent);
			game.changeCulturePolitics(0.1);
			game.changeCultureEnvironmentalism(0.1);
			Assert.Equal(2, game.cultureSpent);
			Assert.Equal(0, game.cultureRemaining());

			// Without points the sections do nothing.
			Do("tap rightButton", "wait 2");
			TapCultureSection("ECONOMY");
			Assert.DoesNotContain("Adjust Economy", Screen());
		}

		[Fact]
		public void SlidersStopAtTheirEnds()
		{
			GNGame game = BeginGame(setUp: g => { g.cultureBonus = 5; g.economy = 0.95; });
			game.changeCultureEconomy(0.1);
			Assert.Equal(1, game.economy, 6);

			Do("tap rightButton", "wait 2");
			TapCultureSection("ECONOMY");
			Assert.Contains("+5% Ecological", Screen());
			Assert.DoesNotContain("+5% Industrial", Screen());
		}

		[Fact]
		public void ExpertAllowsOneIndependencePointEveryTwoHours()
		{
			GNGame game = BeginGame(difficulty: GNGameDifficulty.GNGameDifficultyExpert, setUp: g => g.cultureBonus = 2);
			Do("tap rightButton", "wait 2");
			TapCultureSection("VICTORY");
			Do("tap +5% Independence", "wait 2");
			Assert.Equal(0.05, game.independence, 6);

			TapCultureSection("VICTORY");
			Assert.Contains("Independence Point Spent", Screen());
			Assert.Contains("Your next point will be available in 120 minutes.", Screen());
			Assert.Equal(0.05, game.independence, 6);

			game.lastIndependenceSpent = DateTime.Now.AddHours(-2.1);
			TapCultureSection("VICTORY");
			Assert.Contains("The Road to Independence", Screen());
		}

		[Fact]
		public void TheLagrangeAcademyMakesAdjustmentsFree()
		{
			GNGame game = BeginGame(setUp: g => g.orbit.hasBuiltAcademy = true);
			Assert.Equal(0, game.cultureRemaining());
			double values = game.values;
			Do("tap rightButton", "wait 2");
			TapCultureSection("VALUES");
			Do("tap +5% Knowledge", "wait 2");

			Assert.Equal(values + 0.1, game.values, 6);
			Assert.Equal(0, game.cultureSpent);
			Assert.Equal(0, game.cultureBonus);
		}
	}
}
