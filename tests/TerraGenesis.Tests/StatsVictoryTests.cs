using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TerraGenesis.Tests
{
	// The statistics pages and the victory scene, reached from a game begun as the menus begin one.
	public class StatsVictoryTests : MenuGameTest
	{
		// A colony as NewCityPlacementViewController founds it, with ready facilities, a Hab Dome and people.
		GNCity Colony(string name, int level, params GNFacilityType[] facilities)
		{
			GNCity city = new GNCity(name, 0.4, 0.5);
			game.cities.Add(city);
			foreach (GNFacilityType type in facilities.Append(GNFacilityType.GNFacilityTypePopulationDecreaseHabDome))
				city.facilities.Add(GNFacility.facilityOfTypeAndLevelInCity(type, level, city));
			city.population = 1000;
			return city;
		}

		// Spends culture points on independence, as the culture screen does, until the movement has won.
		void WinIndependence()
		{
			while (game.independence <= 0.99)
				game.changeCultureIndependenceSpendPoint(0.1, true);
			Do("wait 3");
		}

		// The header's left button: its art is Button_Progress.
		void TapStatsButton()
		{
			Assert.Equal("", Do("tap Button_Progress"));
			Assert.Equal("StatsPageViewController", ActiveScene());
		}

		// The texts of the page titled so: label name -> text.
		static string Label(string page, string label)
		{
			Text title = Player.Host.ActiveObjects().Select(g => g.GetComponent<Text>()).First(t => t && t.name == "titleLabel" && t.text == page);
			return title.transform.parent.Find(label).GetComponent<Text>().text;
		}

		[Fact]
		public void TheHeaderOpensTheStatisticsPagesAndXOrEscapeGoesBack()
		{
			BeginGame();
			TapStatsButton();
			Assert.Equal("StatsPageViewController", ActiveScene());
			string screen = Screen();
			foreach (string page in new[] { "Summary", "Temperature", "Pressure", "Oxygen", "Water", "Biomass", "Population", "Money" })
				Assert.Contains("titleLabel \"" + page + "\"", screen);
			Assert.Equal("0%", Label("Summary", "centerLabel"));
			Assert.Equal("10,000,000c", Label("Money", "leftLabel"));

			Do("tap X");
			Assert.Equal("GameViewController", ActiveScene());
			TapStatsButton();
			Do("key Escape");
			Assert.Equal("GameViewController", ActiveScene());
		}

		[Fact]
		public void PageButtonsMoveBetweenPages()
		{
			BeginGame();
			TapStatsButton();
			Tacticsoft.CollectionView pages = UnityEngine.Object.FindObjectOfType<StatsPageCollectionViewController>().collectionView;
			Do("tap 3");
			Assert.Equal(GNConstants.ScreenWidth() * 3, pages.scrollX);
			Do("tap 7");
			Assert.Equal(GNConstants.ScreenWidth() * 7, pages.scrollX);
			Do("tap 0");
			Assert.Equal(0, pages.scrollX);
		}

		[Fact]
		public void ToleranceBarsShowWhereEachZoneStandsForPlantsAndAnimals()
		{
			BeginGame();
			TapStatsButton();
			GNToleranceView[] bars = Player.Host.ActiveObjects().Select(g => g.GetComponent<GNToleranceView>()).Where(v => v).ToArray();
			Assert.Equal(9, bars.Length);
			Assert.Single(bars.OfType<GNSingleToleranceView>());

			// Mars: warm enough for plants (200,000-374,000 mK) but far too thin an atmosphere (10,000-190,000 Pa).
			GNToleranceView heat = bars.First(b => b.zoneID == 0);
			GNToleranceView pressure = bars.First(b => b.zoneID == 1);
			Assert.Equal("200,000", heat.minLabel.text);
			Assert.Equal("374,000", heat.maxLabel.text);
			Assert.Equal("Zone_0", heat.icon.sprite.name);
			Assert.Equal("Zone_1_White", pressure.icon.sprite.name);
			Assert.Equal(0, pressure.currentPosition());
			Assert.Equal((game.heat() - 200000) / 174000, heat.currentPosition(), 6);
		}

		[Fact]
		public void EachZonePageAddsItsGrowthFromFacilitiesAndEffectsAndShowsItsGoal()
		{
			BeginGame();
			GNCity city = Colony("Haven", 2, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster, GNFacilityType.GNFacilityTypeOxygenIncreaseOxygenPlant);
			game.effects.addEntryWithEffects("Fissure Vents", new GNDictionary("heat", "20"));
			game.effects.addEntryWithEffects("Solar Winds", new GNDictionary("pressure", "-10"));
			TapStatsButton();

			Assert.Equal(GNConstants.GNAddPlusIfNecessary(city.facilities[0].heat() + 20) + "/min", Label("Temperature", "centerLabel"));
			Assert.Equal("287,000 mK", Label("Temperature", "rightLabel"));
			Assert.Equal("-10/min", Label("Pressure", "centerLabel"));
			Assert.Equal("100,000 Pa", Label("Pressure", "rightLabel"));
			Assert.Equal(GNConstants.GNAddPlusIfNecessary(city.facilities[1].oxygenContent()) + "/min", Label("Oxygen", "centerLabel"));
			Assert.Equal("210,000 ppm", Label("Oxygen", "rightLabel"));
			Assert.Equal(game.idealSeaLevel.ToString("N0") + " cm", Label("Water", "rightLabel"));
			Assert.Equal(game.population().ToString("N0"), Label("Population", "rightLabel"));

			string screen = Screen();
			Assert.Contains("Label \"HAVEN\"", screen);
			Assert.Contains("Label \"Heating Cluster II\"", screen);
			Assert.Contains("Label \"Fissure Vents\"", screen);
			Assert.Contains("Label \"Solar Winds\"", screen);
		}

		[Fact]
		public void WinningIndependenceShowsTheStoryAndPlayOnReturnsToTheGame()
		{
			BeginGame();
			WinIndependence();
			Assert.Equal("VictoryViewController", ActiveScene());
			Assert.Contains("Independence.\\n\\nIt's been a long road, but you have transformed the people of Mars", Screen());
			Assert.True(Archiver.LoadGame(game.gameID).game.hasBeenVictorious);
			Assert.Contains(Social.reportedProgress, p => p.achievementId == "ACHIEVEMENT_ID_PLACEHOLDER_1");

			Do("wait 9");
			Do("tap Wait, Let Me Play a Bit Longer...");
			Assert.Equal("GameViewController", ActiveScene());
			Do("wait 3");
			Assert.Equal("GameViewController", ActiveScene());
		}

		[Fact]
		public void TheMainMenuButtonLeavesForTheMainMenu()
		{
			BeginGame();
			WinIndependence();
			Do("wait 9", "tap Return to Main Menu");
			Assert.Equal("MainMenu", ActiveScene());
		}

		[Fact]
		public void ShareWritesTheScreenshotAndHandsItToAndroid()
		{
			BeginGame();
			WinIndependence();
			Do("wait 9", "tap IconButton");
			string shot = Path.Combine(Application.persistentDataPath, "ShareScreenshot.png");
			Assert.True(File.Exists(shot));
			AndroidJavaObject shared = (AndroidJavaObject)AndroidJavaObject.startedActivities.Last().extras["android.intent.extra.INTENT"];
			Assert.Equal("image/png", shared.type);
			Assert.Equal("file://" + shot, shared.extras["android.intent.extra.STREAM"].ToString());
			Assert.Equal("Mars", shared.extras["android.intent.extra.SUBJECT"]);
			Assert.DoesNotContain("Made with TerraGenesis", Screen());
		}

		[Fact]
		public void TheWinIsRecordedPerDifficultyAndBiospheresAndUnlocksTheNextWorldEvenWhenLeavingAtOnce()
		{
			BeginGame("Venus", GNGameDifficulty.GNGameDifficultyExpert, biospheres: true);
			WinIndependence();
			Do("key Escape");
			Assert.Equal("GameViewController", ActiveScene());
			Assert.Contains("Venus", Archiver.LoadList("GNVictoryHistoryUDKey"));
			Assert.Contains("Venus", Archiver.LoadList("GNVictoryHistoryExpertUDKey"));
			Assert.Contains("Venus", Archiver.LoadList("GNVictoryHistoryBiosphereUDKey"));
			Assert.Empty(Archiver.LoadList("GNVictoryHistoryNormalUDKey"));
			Assert.Contains("Earth", Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey));
			Assert.True(AppDelegate.Instance.hasAchievedVictoryOnWorld("Venus"));

			BeginGame("Mars", GNGameDifficulty.GNGameDifficultyBeginner);
			WinIndependence();
			Assert.Equal(new[] { "Venus", "Mars" }, Archiver.LoadList("GNVictoryHistoryUDKey"));
			Assert.Equal(new[] { "Mars" }, Archiver.LoadList("GNVictoryHistoryBeginnerUDKey"));
			Assert.Contains("Venus", Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey));
		}
	}
}
