using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace TerraGenesis.Tests
{
	// Random world events (GNEris) on a game begun as the menus begin one, with colonies founded as the colony
	// placement screen founds them, then the rules of the deck.
	public class EventTests : MenuGameTest
	{
		public EventTests()
		{
			UnityEngine.Random.InitState(7);
		}

		// A colony as NewCityPlacementViewController founds it, with ready facilities, a Hab Dome and grown people.
		GNCity Colony(string name, double x, double population, int level, params GNFacilityType[] facilities)
		{
			GNCity city = new GNCity(name, x, 0.5);
			game.cities.Add(city);
			foreach (GNFacilityType type in facilities.Append(GNFacilityType.GNFacilityTypePopulationDecreaseHabDome))
				city.facilities.Add(GNFacility.facilityOfTypeAndLevelInCity(type, level, city));
			city.population = population;
			return city;
		}

		// An outpost with one mine, as the outpost and mine placement screens make them.
		GNMine Mine()
		{
			GNOutpost outpost = new GNOutpost("Dig Site", 0.3, 0.4);
			game.outposts.Add(outpost);
			GNMine mine = new GNMine(outpost, 0.3, 0.4);
			outpost.modules.Add(mine);
			return mine;
		}

		// Puts the event at the head of the deck and brings the countdown forward, until it applies with a popup.
		AWPopupView Event(Action occurrence, int tries = 400)
		{
			for (int i = 0; i < tries; i++) {
				AWPopupView before = game.eris.currentPopup;
				if (before != null) before.shown = DateTime.Now.AddSeconds(-5);
				game.eris.events.Insert(0, occurrence);
				game.eris.countdown.fire();
				if (game.eris.returnType && game.eris.currentPopup != before && game.eris.currentPopup != null) {
					Do("wait 0.2");
					return game.eris.currentPopup;
				}
			}
			return null;
		}

		static string Title(AWPopupView popup) => popup.GetComponent<GNPopup>() ? popup.GetComponent<GNPopup>().titleLabel.text : popup.GetComponent<GNPermissionPopup>().titleLabel.text;

		static string Summary(AWPopupView popup) => popup.GetComponent<GNPopup>() ? popup.GetComponent<GNPopup>().summaryLabel.text : popup.GetComponent<GNPermissionPopup>().summaryLabel.text;

		// Taps a popup button the way the player does, past the popup's one-second guard.
		void Answer(AWPopupView popup, string button)
		{
			popup.shown = DateTime.Now.AddSeconds(-5);
			Assert.Equal("", Do("tap " + button));
		}

		[Fact]
		public void EventsComeFromTheCountdownInTheGameAndStatsScenesAndAfterALoad()
		{
			BeginGame();
			Colony("Haven", 0.4, 1000, 5, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			game.eris.events.Add(game.eris.boonMasterpieceCreated);
			Do("wait 80");
			Assert.Equal(0, game.cultureBonus);
			Do("wait 15");
			Assert.Equal(1, game.cultureBonus);
			Assert.Contains("Masterpiece", Screen());

			Do("call leftButtonTapped");
			Assert.Equal("StatsPageViewController", ActiveScene());
			Assert.Equal("Falling Star", Title(Event(game.eris.chooseMeteorImpact)));
			Assert.Contains("Falling Star", Screen());

			// Saved and loaded as the world list loads a game: the countdown goes on ticking.
			game.saveGame();
			AppDelegate.Instance.setCurrentGame(Archiver.LoadGame(game.gameID).game);
			game = AppDelegate.Instance.currentGame;
			Start("GameViewController");
			game.eris.events.Insert(0, game.eris.boonMasterpieceCreated);
			game.eris.countdown.iterations = game.eris.countdown.iterationThreshold - 1;
			Do("wait 3");
			Assert.Equal(2, game.cultureBonus);
		}

		[Fact]
		public void OffersAskAndTheAnswerHasItsCostAndEffect()
		{
			BeginGame();
			GNCity city = Colony("Haven", 0.4, 20000, 2, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			Colony("Second", 0.6, 20000, 1, GNFacilityType.GNFacilityTypeOxygenIncreaseOxygenPlant);
			game.independence = 0.5;

			AWPopupView offer = Event(game.eris.acceptMoneyForReductionOfIndependence);
			Assert.Equal("Practical Idealism", Title(offer));
			double money = game.money;
			Answer(offer, "Accept");
			Assert.True(game.money > money);
			Assert.Equal(0.4, game.independence, 6);

			AWPopupView avoid = Event(game.eris.avoidAntiIntellectualismSpread);
			Assert.Equal("Idiocracy", Title(avoid));
			Answer(avoid, "Decline");
			Assert.Equal(-0.1, game.values, 6);
			Assert.Contains(game.cities, c => c.effects.entryWithName("Anti-Intellectualism") != null);

			AWPopupView asteroid = Event(game.eris.avoidAsteroidDestroyingFacility);
			Assert.Equal("The Sky is Falling", Title(asteroid));
			money = game.money;
			Answer(asteroid, "Accept");
			Assert.True(game.money < money);
			Assert.Equal(4, game.cities.Sum(c => c.facilities.Count));
		}

		[Fact]
		public void BoonsChangeTheGameWithTheirPopup()
		{
			BeginGame();
			GNCity city = Colony("Haven", 0.4, 20000, 2, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			GNMine mine = Mine();

			Assert.Equal("Masterpiece", Title(Event(game.eris.boonMasterpieceCreated)));
			Assert.Equal(1, game.cultureBonus);

			AWPopupView paydirt = Event(game.eris.boonMineHitsPaydirt);
			Assert.Equal("Paydirt", Title(paydirt));
			Assert.True(mine.resourceQuantity >= GNMine.maxKgPerMine() * 2);

			Assert.Equal("Miner Miracle", Title(Event(game.eris.boonMineUpgraded)));
			Assert.True(mine.level > 1);

			Assert.Equal("Pay Dirt", Title(Event(game.eris.boonResourceDiscovered)));
			Assert.True(city.effects.totalEffectForZone("money") >= 1.0);
			Assert.Contains("Pay Dirt", Screen());
		}

		[Fact]
		public void DisastersStrikeAndLeaveTheirMark()
		{
			BeginGame();
			GNCity city = Colony("Haven", 0.4, 20000, 3, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			game.airPressure = 2500000;
			Assert.Equal("Facility Crushed", Title(Event(game.eris.disasterFacilityCrushed)));
			Assert.Equal(5, city.facilities.Sum(f => f.level));

			Assert.Equal("Facility Downgraded", Title(Event(game.eris.disasterFacilityDowngraded)));
			Assert.Equal(4, city.facilities.Sum(f => f.level));

			Assert.Equal("Rising Crime Rates", Title(Event(game.eris.disasterRisingCrimeRate)));
			Assert.True(city.effects.totalEffectForZone("population") < 0);

			game.independence = 0.5;
			Assert.Equal("Terrorist Attack", Title(Event(game.eris.disasterTerroristDestroysFacility)));

			game.beginResearchOfType(GNFacilityType.GNFacilityTypeHeatIncreaseBorehole);
			game.researchTimer.iterations = 10;
			Assert.Equal("Network Overload", Title(Event(game.eris.disasterResearchCanceled)));
			Assert.Equal(0, game.researchTimer.iterations);

			AWPopupView background = Event(game.eris.disasterNewBackgroundEffect);
			Assert.Contains(Title(background), new[] { "Fissure Vents", "Solar Activity", "Solar Winds" });
			Assert.Equal(1, game.effects.countOfEffects());

			for (int i = 0; i < 3; i++)
				Colony("Town " + i, 0.1 + i * 0.2, 20000, 1, GNFacilityType.GNFacilityTypeOxygenIncreaseOxygenPlant);
			AWPopupView quake = Event(game.eris.disasterEarthquake);
			Assert.Equal("Rumble & Roll", Title(quake));
			Assert.Matches(@"measuring \d+\.\d on the Richter scale", Summary(quake));
		}

		[Fact]
		public void LethePlagueKillsColonistsOnLethe()
		{
			BeginGame("Lethe");
			GNCity city = game.cities[0];
			city.population = 50000;
			game.independence = 0.9;
			Assert.Equal("Lethe Plague", Title(Event(game.eris.disasterLethePlague)));
			Assert.True(city.population < 50000);
		}

		[Fact]
		public void ChoicesAndFlavourEventsShowAndRecordTheStory()
		{
			BeginGame();
			GNCity city = Colony("Haven", 0.4, 20000, 2, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			for (int i = 0; i < 3; i++)
				Colony("Town " + i, 0.1 + i * 0.2, 20000, 1, GNFacilityType.GNFacilityTypeOxygenIncreaseOxygenPlant);

			Assert.Equal("Cultural Hotspot", Title(Event(game.eris.flavorCulturalHotspot)));
			Assert.Equal("Spirit of Competition", Title(Event(game.eris.flavorOlympicGames)));
			Assert.Equal("Building the Future", Title(Event(game.eris.flavorUniqueArchitectureStyle)));
			Assert.Contains(Title(Event(game.eris.flavorLocalLegend)), new[] { "The Hiker", "Faces in a Storm", "Hero of the Hour" });
			Assert.Equal(4, game.cities.Sum(c => c.effects.countOfEffects()));

			AWPopupView meteor = Event(game.eris.chooseMeteorImpact);
			double pressure = game.airPressure;
			Answer(meteor, "Let It Crash");
			string crashed = Screen();
			Assert.Contains("Meteor Impact", crashed);
			Assert.Contains("rose by " + (game.airPressure - pressure).ToString("N0") + " Pa", crashed);

			AWPopupView wonder = Event(game.eris.chooseWorldWonder);
			Assert.Equal("Wonder of Mars", Title(wonder));
			Answer(wonder, "Accept");
			Assert.Contains(game.cities.SelectMany(c => c.facilities), f => f.level == 10);
			Do("wait 5");
			Assert.Contains(game.cities.SelectMany(c => c.facilities), f => f.level == 10);
		}

		[Fact]
		public void BiosphereEventsChangeTheOrganisms()
		{
			BeginGame("Lethe", biospheres: true);
			AppDelegate.Instance.StartCoroutine(GNBiosphere.setupBiosphereOnWorld(game));
			Do("wait 2");
			int species = game.biosphere.allOrganisms().Count;
			Assert.True(species > 0);

			Assert.Contains(Title(Event(game.eris.biosphereNewInfluence)), new[] { "Favorable Summer", "Harsh Winter", "Rough Weather" });
			Assert.NotNull(Event(game.eris.biosphereNewEffect));
			Assert.Contains(game.biosphere.allOrganisms(), o => o.effects.countOfEffects() > 0);

			Assert.Equal("Mutation", Title(Event(game.eris.biosphereSpeciesMutated)));
			Assert.Equal(species + 1, game.biosphere.allOrganisms().Count);
		}

		[Fact]
		public void PromotionsGiveFollowPointsOnceAndSendPurchasesToTheStore()
		{
			BeginGame();
			Colony("Haven", 0.4, 20000, 2, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			int points = game.genesisPoints;
			AWPopupView follow = Event(game.eris.otherInstagramFollowOffer);
			Assert.Equal("Follow Us on Instagram", Title(follow));
			Answer(follow, "Free Genesis Points");
			Assert.Equal(points + 10, game.genesisPoints);
			Assert.Equal(1, Application.openedURLs.Count(u => u == "http://instagram.example/studio-game"));
			Assert.True(Archiver.LoadBool("GNHasFollowedOnInstagramUDKey"));
			Assert.Null(Event(game.eris.otherInstagramFollowOffer, 60));

			game.independence = 0.6;
			AWPopupView gps = Event(game.eris.otherPurchaseDiscountedGPsOffer);
			Assert.Equal("Seize the Day", Title(gps));
			Answer(gps, "Get Genesis Points");
			AWPopupView all = Event(game.eris.otherPurchaseAllPlanetsOffer);
			Assert.Equal("Unlock the Universe", Title(all));
			Answer(all, "Get All Worlds (50% Off)");
			Do("wait 1");
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Screen(), "nothing has been unlocked").Count);
			Assert.Equal(points + 10, game.genesisPoints);
			Assert.Empty(StandInStore.OwnedProducts);
		}

		[Fact]
		public void EventsThatCannotApplyPassWithoutAPopup()
		{
			BeginGame();
			Assert.Null(Event(game.eris.boonMineHitsPaydirt, 5));
			Assert.Null(Event(game.eris.disasterFacilityCrushed, 5));
			Assert.Null(Event(game.eris.biosphereSpeciesMutated, 5));
			Assert.Null(Event(HolidayNotToday(), 5));
			Assert.False(game.eris.returnType);

			// A level-1 facility can't be downgraded: the event passes with no popup.
			Colony("Haven", 0.4, 20000, 1, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			Assert.Null(Event(game.eris.disasterFacilityDowngraded, 5));
			// Nor can a museum with a single colony: the attraction event then shows nothing rather than a blank popup.
			for (int i = 0; i < 30; i++) {
				AWPopupView attraction = Event(game.eris.boonAttractionBuilt, 1);
				Assert.True(attraction == null || Title(attraction) != "Popup Title");
			}
			Do("wait 1");
			Assert.DoesNotContain("Popup Title", Screen());
		}

		// A holiday event whose day is not today.
		Action HolidayNotToday()
		{
			DateTime now = DateTime.Now;
			if (now.Month == 12 && now.Day == 25) return game.eris.halloweenDeadRising;
			return game.eris.christmasGenesisPointsPresent;
		}

		[Fact]
		public void EventsWaitForTheTutorialPausesAndOtherScenes()
		{
			BeginGame();
			Colony("Haven", 0.4, 20000, 2, GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			game.tutorialStep = 12;
			game.eris.events.Insert(0, game.eris.boonMasterpieceCreated);
			game.eris.countdown.fire();
			Assert.Equal(0, game.cultureBonus);

			game.tutorialStep = 13;
			game.isPaused = true;
			game.eris.countdown.fire();
			Assert.Equal(0, game.cultureBonus);

			game.isPaused = false;
			Start("MainMenu");
			game.eris.countdown.fire();
			Assert.Equal(0, game.cultureBonus);

			AppDelegate.Instance.segueObjectValues["ExamineCityViewController.site"] = game.cities[0];
			Start("ExamineCityViewController");
			game.eris.countdown.fire();
			Assert.Equal(1, game.cultureBonus);
		}

		[Fact]
		public void TheDeckHoldsTheBaseEventsAndThePlanetsExtras()
		{
			BeginGame();
			game.eris.countdown.fire();
			Assert.Equal(36, game.eris.events.Count);
			game.eris.refreshEventsList();
			List<string> normal = game.eris.events.Select(e => e.Method.Name).ToList();
			Assert.Equal(37, normal.Count);
			Assert.DoesNotContain("disasterLethePlague", normal);
			Assert.DoesNotContain(normal, n => n.StartsWith("biosphere"));
			Assert.DoesNotContain("disasterNewBackgroundEffect", normal);

			BeginGame("Lethe", GNGameDifficulty.GNGameDifficultyExpert, biospheres: true);
			game.eris.countdown.fire();
			game.eris.refreshEventsList();
			List<string> expert = game.eris.events.Select(e => e.Method.Name).ToList();
			Assert.Equal(2 + 2, expert.Count(n => n == "disasterLethePlague"));
			Assert.Equal(2, expert.Count(n => n == "biosphereNewInfluence"));
			Assert.Equal(3, expert.Count(n => n == "disasterEarthquake"));
			Assert.Equal(2, expert.Count(n => n == "avoidPlagueStrike"));
			Assert.Contains("disasterNewBackgroundEffect", expert);
			Assert.Equal(37 + 2 + 5 + 4 + 12 + 2 + 1, expert.Count);
			// Shuffled: the deck doesn't keep the order the events were added in.
			Assert.NotEqual(new[] { "acceptFacilityUpgradeForIndustrialBonus", "acceptMoneyForReductionOfIndependence", "acceptPopulationIncreaseForDemocracyBonus" }, expert.Take(3));
		}

		[Fact]
		public void HolidayEventsJoinTheDeckOnlyOnTheirDay()
		{
			BeginGame();
			game.eris.countdown.fire();
			DateTime monthAgo = DateTime.Now.AddDays(-31);
			game.eris.lastUpdated = monthAgo;
			int before = game.eris.events.Count;
			game.eris.countdown.fire();

			DateTime now = DateTime.Now;
			int inserted = now.Month == 12 && now.Day == 25 ? 3 : now.Month == 10 && now.Day == 31 ? 2 : now.Month == 2 && now.Day == 9 ? 1 : 0;
			Assert.Equal(before + inserted - 1, game.eris.events.Count);
			// The gap counts from the last holiday given, so a later holiday in the month still comes.
			Assert.Equal(inserted > 0, game.eris.lastUpdated > monthAgo);
		}
	}
}
