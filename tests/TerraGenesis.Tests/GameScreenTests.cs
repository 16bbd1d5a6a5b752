using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace TerraGenesis.Tests
{
	// The main game screen (GameViewController) and the simulation AppDelegate drives, on a Mars game begun as the menus do.
	public class GameScreenTests : PlayerTest
	{
		// As OrbitSelectionViewController.newGameTapped, the faction popup and NewGameDetailsViewController.startGame do.
		GNGame BeginMars(bool tutorial = false)
		{
			GNGame game = new GNGame("Mars");
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionHorizon);
			if (tutorial)
				game.tutorialStep = 0;
			Start("GameViewController");
			return game;
		}

		// As NewCityPlacementViewController founds a colony on a world that can't support fauna yet.
		static GNCity FoundColony(GNGame game, string name)
		{
			GNCity city = new GNCity(name, 0.5, 0.5);
			game.cities.Add(city);
			city.facilities.Add(GNFacility.facilityOfTypeAndLevelInCity(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit, 1, city));
			return city;
		}

		// As the saved-games list loads a game (OrbitSelectionViewController), then the game screen.
		GNGame LoadSaved(string gameID)
		{
			GNSavedGame saved = Archiver.AllGames().First(g => g.gameID == gameID);
			AppDelegate.Instance.setCurrentGame(saved.game);
			Start("GameViewController");
			return saved.game;
		}

		static string Counted(double money) => GNConstants.GNFormatCurrency(money);

		// ---- the jobs, as the player does them ----

		[Fact]
		public void TheDashboardShowsThePlanetAndTheGameIsSavedOnEntry()
		{
			GNGame game = BeginMars();
			string screen = Screen();
			Assert.Contains("\"MARS " + game.currentYear() + "\"", screen);
			Assert.Contains("\"20 GP\"", screen);
			Assert.Contains("\"BARREN\"", screen);
			Assert.Contains("\"" + game.currentPriority().ToUpper() + "\"", screen);
			foreach (string section in new[] { "COLONIES", "RESEARCH", "CULTURE", "SATELLITES", "BIOSPHERE" })
				Assert.Contains("\"" + section + "\"", screen);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<WorldSphere>());
			Assert.NotNull(Archiver.LoadGame(game.gameID));
		}

		[Fact]
		public void TheTickRunsEveryTwoSecondsAndTheHeaderFollows()
		{
			GNGame game = BeginMars();
			game.effects.addEntryWithEffects("Test Grant", new GNDictionary("money", "300"));
			long increments = game.increments;
			double money = game.money;
			Do("wait 4.2");
			Assert.Equal(increments + 2, game.increments);
			Assert.Equal(money + 20, game.money, 6);
			// Once the ticks stop, the next refresh counts the header up to the money
			game.isPaused = true;
			Do("wait 4");
			Assert.Contains("CountingLabel \"" + Counted(game.money) + "\"", Screen());
		}

		[Fact]
		public void ComingBackToASavedGameCatchesUpAndWelcomesBack()
		{
			GNGame game = BeginMars();
			game.effects.addEntryWithEffects("Test Grant", new GNDictionary("money", "30"));
			game.lastIncrement = DateTime.Now.AddMinutes(-10);
			game.saveGame();
			AppDelegate.Instance.returnToMainMenu();
			Do("wait 1");

			GNGame loaded = LoadSaved(game.gameID);
			Do("wait 4");
			Assert.InRange(loaded.increments, game.increments + 299, game.increments + 302);
			string screen = Screen();
			Assert.Contains("Welcome Back", screen);
			Match earned = Regex.Match(screen, "While you were gone, your colonists on Mars earned ([0-9,]+)c!");
			Assert.True(earned.Success, screen);
			loaded.isPaused = true;
			double before = loaded.money;
			Do("tap Collect");
			Assert.Equal(GNConstants.GNFormatCurrency(loaded.money - before), earned.Groups[1].Value + "c");
		}

		[Fact]
		public void AFacilityBuildingWhenSavedFinishesAfterLoading()
		{
			GNGame game = BeginMars();
			GNCity city = FoundColony(game, "Bradbury");
			GNFacility facility = new GNFacility(city);
			city.facilities.Add(facility);
			facility.beginConstructionOfType(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			game.saveGame();
			AppDelegate.Instance.returnToMainMenu();
			Do("wait 1");

			GNGame loaded = LoadSaved(game.gameID);
			GNFacility building = loaded.cities[0].facilities[1];
			building.constructionTimer.iterations = building.constructionTimer.iterationThreshold - 1;
			Do("wait 2.5");
			Assert.Equal(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster, building.type);
			Assert.Contains("The Bradbury Heating Cluster has finished construction.", Screen());
		}

		[Fact]
		public void TheLeftHeaderButtonOpensTheStatistics()
		{
			BeginMars();
			Do("call leftButtonTapped", "wait 1");
			Assert.Equal("StatsPageViewController", ActiveScene());
		}

		[Fact]
		public void ThePlanetViewHidesTheHudAndOffersRotationMapAndShare()
		{
			GNGame game = BeginMars();
			GameViewController screen = UnityEngine.Object.FindObjectOfType<GameViewController>();
			Do("call rightButtonTapped", "wait 2");
			Assert.Contains("Label \"BARREN\" (faded out)", Screen());
			Assert.Contains("922 \"X\" [tap]", Screen());

			Do("tap 925");
			Assert.True(screen.isRotatingWorld);
			Do("tap 925");
			Assert.False(screen.isRotatingWorld);

			Do("tap 924");
			Assert.Contains("titleLabel \"MARS\"", Screen());

			FoundColony(game, "Alpha").population = 300;
			FoundColony(game, "Beta").population = 700;
			screen.sharePlanet();
			Assert.Contains("Alpha - pop. 300\nBeta - pop. 700\n", GameObject.Find("RightInfo").GetComponent<UnityEngine.UI.Text>().text);
			Do("wait 1");

			int shares = AndroidJavaObject.startedActivities.Count;
			Do("tap 923", "wait 1");
			Assert.True(File.Exists(Path.Combine(DataPath, "ShareScreenshot.png")));
			Assert.Equal(shares + 1, AndroidJavaObject.startedActivities.Count);

			Do("tap 922", "wait 2");
			Assert.DoesNotContain("922", Screen());
			Assert.Contains("Label \"BARREN\"\n", Screen().Replace("\r", ""));
		}

		[Fact]
		public void ASwipeTurnsThePlanetOnlyWhileTouchRotationIsOn()
		{
			BeginMars();
			Do("tap Button_World", "wait 2", "tap Button_Touch_Off");
			Transform globe = GameObject.Find("Mars").transform;
			Do("swipe 10 20");
			Assert.InRange(globe.eulerAngles.x, 349.5f, 350.5f); // -20 px × rotationRate 0.5

			Do("tap Button_Touch_On", "swipe 10 20");
			Assert.Equal(0f, globe.eulerAngles.x);
		}

		[Fact]
		public void TheHeaderBarOpensTheControlPanelAndAPausedGameAnswersWithThePausedPopup()
		{
			GNGame game = BeginMars();
			Do("tap Button");
			Assert.Contains("CONTROL PANEL", Screen());
			Do("tap pauseButton");
			Assert.True(game.isPaused);
			long increments = game.increments;
			Do("wait 4.2");
			Assert.Equal(increments, game.increments);
			Assert.Contains("\"(GAME PAUSED)\"", Screen());

			Do("tap CULTURE", "wait 1.5", "call economyTapped");
			Assert.Contains("Game Paused", Screen());

			Do("tap Button", "tap pauseButton");
			Assert.False(game.isPaused);
		}

		[Fact]
		public void EscapeClosesTheOpenSectionElseAsksBeforeQuitting()
		{
			BeginMars();
			Do("tap CULTURE", "wait 1.5");
			Assert.Contains("Culture Section", Screen());
			Do("key Escape", "wait 1.5");
			Assert.DoesNotContain("Culture Section", Screen());
			Do("key Escape");
			Assert.Contains("Are you sure you want to exit TerraGenesis?", Screen());
			Do("tap Confirm");
			Assert.True(Application.quitRequested);
		}

		[Fact]
		public void TutorialStepsShowInOrderAndAdvanceAsEachIsDismissed()
		{
			GNGame game = BeginMars(tutorial: true);
			Assert.Contains("Welcome to TerraGenesis", Screen());
			Do("tap Ok");
			Assert.Equal(1, game.tutorialStep);
			Assert.Contains("TutorialHighlight", Screen());

			Do("tap COLONIES", "wait 1.5");
			Assert.Contains("\"Colonies\"", Screen());
			Do("tap Ok");
			Assert.Equal(2, game.tutorialStep);
		}

		static int SeedForReward(Func<int, bool> wanted)
		{
			for (int seed = 1; ; seed++) {
				UnityEngine.Random.InitState(seed);
				if (wanted(AWConstants.AWRand(100)))
					return seed;
			}
		}

		[Fact]
		public void TheRewardTimerOffersATransmissionOfFreeGenesisPoints()
		{
			GNGame game = BeginMars();
			game.rewardTimer.iterations = game.rewardTimer.iterationThreshold - 1;
			Do("wait 4.2");
			Assert.Contains("<<< Incoming Transmission >>>", Screen());

			int points = game.genesisPoints;
			UnityEngine.Random.InitState(SeedForReward(n => n < 2));
			Do("tap <<< Incoming Transmission >>>", "wait 2");
			Match offer = Regex.Match(Screen(), "They are offering us supplies worth ([0-9]+) GP, free of charge!");
			Assert.True(offer.Success, Screen());
			Do("tap Collect");
			Assert.Equal(points + int.Parse(offer.Groups[1].Value), game.genesisPoints);
		}

		[Fact]
		public void TheCultureVideoRunsOnTheAdStandInAndDoublesColonyRevenueForAnHour()
		{
			GNGame game = BeginMars();
			GNCity city = FoundColony(game, "Bradbury");
			city.population = 50;
			city.effects.addEntryWithEffects("Test Trade", new GNDictionary("money", "30"));
			game.rewardTimer.iterations = game.rewardTimer.iterationThreshold - 1;
			Do("wait 4.2");
			UnityEngine.Random.InitState(SeedForReward(n => n >= 45 && n < 75));
			Do("tap <<< Incoming Transmission >>>", "wait 3");
			Assert.Contains("boost our cultural revenue by 200% for an hour!", Screen());
			Do("tap Culture Revenue Boost", "wait 40");
			Assert.Contains("Reward Received", Screen());
			Assert.InRange((game.cultureBoostEndDate - DateTime.Now).TotalMinutes, 59, 60.1);
			Assert.Equal(1, game.videosWatched);
			Assert.Equal(60, city.effects.totalEffectForZone("money"));
		}

		[Fact]
		public void IndependenceAboveNinetyNinePercentLoadsVictory()
		{
			GNGame game = BeginMars();
			game.independence = 0.995;
			Do("wait 2.5");
			Assert.Equal("VictoryViewController", ActiveScene());
		}

		[Fact]
		public void ScoresAndAchievementsGoToGameCenter()
		{
			Social.reportedScores.Clear();
			Social.reportedProgress.Clear();
			GNGame game = BeginMars();
			Assert.Contains(Social.reportedScores, s => s.leaderboardId == "LEADERBOARD_ID_MARS");

			// One tick short of supporting plants: the tick that brings the pressure up reports the achievement
			game.baseHeat = 290000;
			game.airPressure = 9990;
			game.oxygenContent = 150000;
			game.baseSeaLevel = game.idealSeaLevel * 2;
			game.effects.addEntryWithEffects("Test Vents", new GNDictionary("pressure", "900"));
			int points = game.genesisPoints;
			Do("wait 2.5");
			Assert.Contains(Social.reportedProgress, p => p.achievementId == "ACHIEVEMENT_ID_FLORA" && p.progress == 100);
			Assert.Contains("LIFE TAKES ROOT", Screen());
			Assert.Equal(points + 10, game.genesisPoints);
		}

		// ---- the simulation's rules ----

		static void Tick(GNGame game, int count)
		{
			System.Collections.IEnumerator tick = game.incrementResourcesWithCountCoroutine(count);
			while (tick.MoveNext()) { }
		}

		[Fact]
		public void ATickAppliesFacilityOutputAndPlanetAndColonyEffects()
		{
			GNGame game = BeginMars();
			GNCity city = FoundColony(game, "Bradbury");
			city.population = 50;
			GNFacility cluster = city.addFacilityOfLevel(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster, 2);
			game.effects.addEntryWithEffects("Test Vents", new GNDictionary("heat", "60"));
			city.effects.addEntryWithEffects("Test Dust", new GNDictionary("pressure", "90"));
			double heat = game.baseHeat, pressure = game.airPressure, money = game.money;
			double clusterHeat = cluster.heat(), upkeep = city.facilityMaintenanceCost() + cluster.money();
			Assert.True(clusterHeat > 0);

			for (int i = 0; i < 3; i++)
				Tick(game, 1);
			Assert.Equal(heat + (60 / 30.0 + clusterHeat / 30) * 3, game.baseHeat, 0.05);
			Assert.Equal(pressure + 90 / 30.0 * 3, game.airPressure, 0.05);
			Assert.Equal(money + upkeep / 30 * 3, game.money, 0.05);
			// No fauna yet: the colonists live in the habitations the hab unit gives
			Assert.Equal(city.facilities[0].habitations(), city.habitations, 6);
			Assert.True(city.population <= city.habitations);

			// A colony nobody lives in produces nothing
			city.population = 0;
			heat = game.baseHeat;
			Tick(game, 1);
			Assert.Equal(heat + 60 / 30.0, game.baseHeat, 0.05);
		}

		[Fact]
		public void TheOnlyColonyEvacuatingBeforeTheRisingSeaLosesItsPeopleWithoutStoppingTheTick()
		{
			GNGame game = BeginMars();
			GNCity city = FoundColony(game, "Bradbury");
			city.population = 100000;
			game.airPressure = 50000;
			game.baseHeat = 300000 - game.naturalHeatFromPressure();
			game.baseSeaLevel = 100000;
			city.elevation = (game.seaLevel() + 5000) / game.elevationRange;
			city.warnedAboutEvacuation = true;
			game.effects.addEntryWithEffects("Test Rain", new GNDictionary("water", "300"));
			Assert.True(city.isEvacuating());

			long increments = game.increments;
			Tick(game, 1);
			Assert.Equal(increments + 1, game.increments);
			Assert.True(city.population < 100000);
		}

		[Fact]
		public void ANewGameAfterAnotherGetsItsOwnSitesAndPlanetValues()
		{
			GNGame mars = BeginMars();
			FoundColony(mars, "Bradbury");
			Assert.Equal(mars.maximumBiomass(), GNConstants.GNGameMaximumBiomass);
			Assert.Equal(1.5, GNConstants.GNPlanetSizeModifier);

			// Lethe's ready-built colonies are founded on Lethe, not in the game being left
			GNGame lethe = new GNGame("Lethe");
			AppDelegate.Instance.setCurrentGame(lethe);
			Assert.Equal(9, lethe.cities.Count);
			Assert.All(lethe.cities, c => Assert.Equal(GNSite.elevationForXPositionAndYPosition(c.x, c.y), c.elevation));

			GNGame earth = new GNGame("Earth");
			AppDelegate.Instance.setCurrentGame(earth);
			Assert.Equal(900000, GNConstants.GNGameMaximumBiomass);
			Assert.Equal(1, GNConstants.GNPlanetSizeModifier);
		}

		[Fact]
		public void CatchUpCountsOneIncrementPerTwoSecondsSinceTheLast()
		{
			GNGame game = BeginMars();
			long increments = game.increments;
			int research = game.researchTimer.iterations;
			game.beginResearchOfType(GNFacilityType.GNFacilityTypeDensityIncreaseThermalDust);
			game.lastIncrement = DateTime.Now.AddSeconds(-600);
			game.incrementResourcesFromLast();
			Do("wait 0.1");
			Assert.Equal(increments + 300, game.increments);
			Assert.Equal(300, game.researchTimer.iterations);
			Assert.InRange((DateTime.Now - game.lastIncrement).TotalSeconds, 0, 1);

			// The next tick counts from there: one increment
			game.incrementResourcesFromLast();
			Do("wait 0.1");
			Assert.Equal(increments + 300, game.increments);
		}

		[Fact]
		public void SaveAndLoadKeepRunningTimersAndDatesInTheLocalTimeZone()
		{
			string zone = Environment.GetEnvironmentVariable("TZ");
			Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
			TimeZoneInfo.ClearCachedData();
			try {
				GNGame game = BeginMars();
				GNCity city = FoundColony(game, "Bradbury");
				city.population = 50;
				GNFacility building = new GNFacility(city);
				city.facilities.Add(building);
				building.beginConstructionOfType(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
				GNFacility upgrading = city.facilities[0];
				upgrading.beginUpgrade();
				game.beginResearchOfType(GNFacilityType.GNFacilityTypeDensityIncreaseThermalDust);
				game.orbit.beginSatelliteConstructionOfType(GNSatelliteType.GNSatelliteTypeSoletta);
				game.mineBoostEndDate = DateTime.Now.AddMinutes(30);
				game.lastIncrement = DateTime.Now.AddSeconds(-10);
				game.saveGame();

				GNGame loaded = Archiver.LoadGame(game.gameID).game;
				AppDelegate.Instance.currentGame = loaded;
				Assert.Equal(game.createdDate, loaded.createdDate);
				Assert.Equal(game.mineBoostEndDate, loaded.mineBoostEndDate);
				Assert.Equal(game.lastIncrement, loaded.lastIncrement);
				Assert.Equal(game.lastSavedDate, Archiver.LoadGame(game.gameID).savedDate);

				// Catching up from the saved date counts the 10 s away, not the zone's offset
				long increments = loaded.increments;
				loaded.incrementResourcesFromLast();
				Assert.Equal(increments + 5, loaded.increments);

				// Long enough for every running timer: each finishes with its own action
				Tick(loaded, 100000);
				GNCity loadedCity = loaded.cities[0];
				Assert.Equal(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster, loadedCity.facilities[1].type);
				Assert.Equal(2, loadedCity.facilities[0].level);
				Assert.True(loaded.hasResearchedType(GNFacilityType.GNFacilityTypeDensityIncreaseThermalDust));
				Assert.True(loaded.orbit.hasBuiltSoletta);
				Assert.True(loaded.isRewardReady);
				Assert.NotEmpty(loaded.eris.events);

				// TRAPPIST worlds: the artifact's charge timer comes back too
				GNGame damu = new GNGame("Damu");
				AppDelegate.Instance.setCurrentGame(damu);
				damu.saveGame();
				GNGame loadedDamu = Archiver.LoadGame(damu.gameID).game;
				AppDelegate.Instance.currentGame = loadedDamu;
				Tick(loadedDamu, 1800);
				Assert.True(loadedDamu.isTresuunakReady);
			} finally {
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
		}
	}
}
