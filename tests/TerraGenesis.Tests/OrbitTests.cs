using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TerraGenesis.Tests
{
	// Orbit: moons, satellites, Tresuunak modules and the TRAPPIST artifact, through GameViewController.
	public class OrbitTests : PlayerTest
	{
		const GNSatelliteType Soletta = GNSatelliteType.GNSatelliteTypeSoletta;

		// As OrbitSelectionViewController.newGameTapped, NewGameFactionSelectionViewController.factionTapped and
		// NewGameDetailsViewController.startGame do; the orbit opens once a colony runs a Spaceport.
		GNGame BeginGame(string planet = "Mars", GNGameDifficulty difficulty = GNGameDifficulty.GNGameDifficultyNormal, bool spaceport = true, Action<GNGame> setUp = null)
		{
			Start("MainMenu");
			GNGame game = new GNGame(planet);
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionUNSA);
			game.difficulty = difficulty;
			if (spaceport) {
				GNCity city = new GNCity("Port", 0, 0);
				game.cities.Add(city);
				GNFacility facility = new GNFacility(city);
				facility.type = GNFacilityType.GNFacilityTypePopulationIncreaseSpaceport;
				facility.level = 1;
				city.facilities.Add(facility);
			}
			setUp?.Invoke(game);
			Start("GameViewController");
			Do("wait 1");
			return game;
		}

		static void WinOn(params string[] worlds)
		{
			Archiver.Save(new List<string>(worlds), GNConstants.GNVictoryHistoryUDKey);
		}

		// The right-hand info panel only (the table and popups say the same names).
		static string Panel() => Player.Host.ActiveObjects().Where(g => g.name == "8765").Select(g => string.Join("|", g.GetComponentsInChildren<Text>().Select(t => t.text))).LastOrDefault() ?? "";

		[Fact]
		public void TheOrbitHexListsMoonsAndSatellites()
		{
			BeginGame();
			Do("tap bottomLeftButton", "wait 2");
			string screen = Screen();
			Assert.Contains("1969 [drag]", screen);
			Assert.Contains("Natural Satellites", screen);
			foreach (string name in new[] { "Phobos", "Deimos", "Space Elevator", "Soletta", "Sky Farm", "Lagrange Academy", "Orbital Surveyor" })
				Assert.Contains("\"" + name + "\"", screen);
			Assert.DoesNotContain("Tresuunak", screen);
			Assert.Equal(1f, Player.Host.ActiveObjects().First(g => g.name == "1969").GetComponent<CanvasGroup>().alpha);
		}

		[Fact]
		public void TheOrbitIsClosedToBeginnersAndWithoutASpaceport()
		{
			BeginGame(spaceport: false);
			Do("tap bottomLeftButton", "wait 2");
			Assert.Contains("Spaceport Required", Screen());
			Assert.DoesNotContain("1969", Screen());

			BeginGame(difficulty: GNGameDifficulty.GNGameDifficultyBeginner);
			Do("tap bottomLeftButton", "wait 2");
			Assert.Contains("Accessing your planet's orbit is not available in Beginner mode.", Screen());
			Assert.DoesNotContain("1969", Screen());
		}

		[Fact]
		public void AMoonsPanelExaminesTheMoon()
		{
			GNGame game = BeginGame();
			Do("tap bottomLeftButton", "wait 2", "tap Phobos", "wait 1");
			Assert.Contains("PHOBOS", Panel());
			Do("tap Examine Phobos", "wait 1");

			Assert.Equal("ExamineCityViewController", ActiveScene());
			Assert.Same(game.orbit.moons[0], AppDelegate.Instance.segueObjectValues["ExamineCityViewController.site"]);
			Assert.Contains("Label \"PHOBOS\"", Screen());
			Assert.Contains("Size Class II (Small)", Screen());
		}

		[Fact]
		public void BuildingASatelliteSpendsItsPriceAndStartsItsTimer()
		{
			GNGame game = BeginGame();
			Do("tap bottomLeftButton", "wait 2", "tap Soletta", "wait 1", "tap Begin Construction", "wait 1");
			Assert.Contains("Construction on the Soletta will cost 5,000,000c and take 2h 24m 0s to complete.", Screen());
			Do("tap Confirm", "wait 1");

			Assert.Equal(5000, game.money, 3);
			Assert.True(game.orbit.constructSoletta.isActive());
			Assert.True(AppDelegate.Instance.localNotifications.ContainsKey("Satellite_" + Soletta));
			Assert.Contains("Complete in 2h 24m 0s", Panel());
			Assert.Contains("Hurry", Panel());

			game.incrementResourcesWithCount(4320);	// the tick, 2h 24m on
			Do("wait 1");
			Assert.True(game.orbit.hasBuiltSoletta);
			Assert.Contains("The Soletta has completed construction in orbit around Mars!", Screen());
		}

		[Fact]
		public void HurryingASatelliteFinishesItForGenesisPoints()
		{
			GNGame game = BeginGame(setUp: g => g.genesisPoints = 60);
			Do("tap bottomLeftButton", "wait 2", "tap Soletta", "wait 1", "tap Begin Construction", "wait 1", "tap Confirm", "wait 1");
			Do("tap Hurry", "wait 1");
			Assert.Contains("Completing the Soletta immediately will cost 50 Genesis Points.", Screen());
			Do("tap Confirm", "wait 1");

			Assert.Equal(10, game.genesisPoints);
			Assert.True(game.orbit.hasBuiltSoletta);
			Assert.Contains("Construction Complete", Screen());
			Assert.DoesNotContain("Hurry", Panel());
		}

		[Fact]
		public void SolettaSliderSetsItsTargetHeat()
		{
			GNGame game = BeginGame(setUp: g => g.orbit.hasBuiltSoletta = true);
			Do("tap bottomLeftButton", "wait 2", "tap Soletta", "wait 1");
			Assert.Contains("Target: 287,000 mK", Panel());

			Do("slide Slider 0.25");
			Assert.Equal(237000, game.orbit.solettaGoal, 0);
			Assert.Contains("Target: 237,000 mK", Panel());
			Do("slide Slider 0.51");	// near the ideal snaps to it
			Assert.Equal(287000, game.orbit.solettaGoal, 0);
			Do("slide Slider 0");
			Assert.Equal(0, game.orbit.solettaGoal);
			Assert.Contains("Disabled", Panel());
		}

		[Fact]
		public void SatellitePricesAndGates()
		{
			GNGame game = BeginGame(setUp: g => g.money = 1000);
			Assert.Equal(100000, game.orbit.priceForSatelliteOfType(GNSatelliteType.GNSatelliteTypeSpaceElevator), 3);
			Assert.Equal(2500, game.orbit.priceForSatelliteOfType(GNSatelliteType.GNSatelliteTypeLagrangeAcademy), 3);	// UNSA: half price
			Assert.Equal(5000, game.orbit.priceForSatelliteOfType(Soletta), 3);

			Do("tap bottomLeftButton", "wait 2", "tap Sky Farm", "wait 1", "tap Begin Construction", "wait 1");
			Assert.Contains("Completing this satellite would cost 5,000,000c, while you currently only have 1,000,000c.", Screen());
			Assert.False(game.orbit.constructSkyFarm.isActive());

			// Industrial economy shortens construction in proportion, as it says
			game.money = 10000;
			game.economy = 1;
			game.orbit.beginSatelliteConstructionOfType(GNSatelliteType.GNSatelliteTypeSkyFarm);
			Assert.Equal(4320, game.orbit.constructSkyFarm.timeInterval);
			Assert.False(game.orbit.hasBuiltSkyFarm);

			// Expert: only the Space Elevator
			BeginGame(difficulty: GNGameDifficulty.GNGameDifficultyExpert);
			Do("tap bottomLeftButton", "wait 2", "tap Soletta", "wait 1");
			Assert.Contains("Only the Space Elevator is accessble in Expert mode.", Screen());
			Do("tap Space Elevator", "wait 1");
			Assert.Contains("SPACE ELEVATOR", Panel());
		}

		[Fact]
		public void TheSpaceElevatorIsTetheredToTheLargestEquatorialColony()
		{
			GNGame game = BeginGame(setUp: g => g.money = 200000);	// "Port" lies at the pole
			Do("tap bottomLeftButton", "wait 2", "tap Space Elevator", "wait 1", "tap Begin Construction", "wait 1");
			Assert.Contains("No Socket Site Available", Screen());
			Assert.False(game.orbit.constructSpaceElevator.isActive());

			GNCity small = new GNCity("Macapa", 0.3, 0.49), large = new GNCity("Quito", 0.6, 0.5);
			small.population = 100;
			large.population = 500;
			game.cities.Add(small);
			game.cities.Add(large);
			Do("tap Begin Construction", "wait 1");
			Assert.Contains("Construction on the Space Elevator in Quito will cost 100,000,000c", Screen());
			Do("tap Confirm", "wait 1");
			Assert.Equal(large.siteID, game.orbit.elevatorBase);
			Assert.Equal(100000, game.money, 3);
		}

		[Fact]
		public void BuiltSatellitesActInTheTick()
		{
			GNGame game = BeginGame(setUp: g => {
				GNFacility habs = new GNFacility(g.cities[0]);	// room for the newcomers on a world that can't yet support them
				habs.type = GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit;
				habs.level = 5;
				g.cities[0].facilities.Add(habs);
				g.orbit.hasBuiltSpaceElevator = true;
				g.orbit.elevatorBase = g.cities[0].siteID;
				g.orbit.hasBuiltSoletta = true;
				g.orbit.hasBuiltSkyFarm = true;
			});
			GNCity city = game.cities[0];
			city.population = 10;
			game.eris.countdown.stopCountdown();	// no random event in this minute
			double heat = game.heat(), money = game.money;
			Assert.Equal(0, city.naturalPopulationConsumptionRate());	// Sky Farm: no food drawn from the biomass

			game.incrementResourcesWithCount(30);	// the tick, a minute on
			Do("wait 0.1");
			if (Screen().Contains("Welcome Back"))	// the first catch-up of a session holds its credits until collected
				Do("tap Collect");
			Assert.InRange(city.population - 10, 250, 290);	// the socket colony: +250 a minute, and its own growth (up to its 300 homes)
			Assert.InRange(game.money - money - city.facilityMaintenanceCost() - city.facilities.Sum(f => f.money()), 48, 54);	// and +50c a minute
			Assert.True(game.heat() > heat);	// the Soletta pulls the cold world toward 287,000 mK
		}

		[Fact]
		public void TheSurveyorShowsTheDepositMapWhenPlacingAMine()
		{
			GNGame game = BeginGame(setUp: g => g.orbit.hasBuiltSurveyor = true);
			GNOutpost outpost = new GNOutpost("Dig", 0.5, 0.5);
			game.outposts.Add(outpost);
			AppDelegate.Instance.segueObjectValues["MinePlacementViewController.outpost"] = outpost;
			Start("MinePlacementViewController");
			Do("wait 1");

			Image map = Player.Host.ActiveObjects().First(g => g.name == "mapView").GetComponent<Image>();
			Assert.Equal(GNConstants.GNColorBlueGlow, map.color);
			Assert.Equal(outpost.distributionMapForResource(0).width, (int)map.sprite.rect.width);
		}

		[Fact]
		public void ATresuunakModuleFiresFromItsPanel()
		{
			WinOn("Huanca", "Aja");
			GNGame game = BeginGame("Damu", spaceport: false, setUp: g => { g.isTresuunakReady = true; g.airPressure = 50000; });
			Do("tap bottomLeftButton", "wait 2");
			Assert.Contains("\"Tresuunak\"", Screen());
			Do("tap Qelsetk", "wait 1");
			Assert.Contains("QELSETK", Panel());
			double pressure = game.airPressure, oxygen = game.oxygenContent;
			Do("tap ACTIVATE");

			Assert.Contains("With startling speed, Qelsetk has drawn in huge quantities of atmospheric gas", Screen());
			Assert.True(game.airPressure != pressure || game.oxygenContent != oxygen);
			Assert.False(game.isTresuunakReady);
			Assert.Contains("QELSETK", Panel());	// the panel refreshes to the module fired
			Assert.Contains("TRESUUNAK CHARGING", Panel());
		}

		[Fact]
		public void EachModuleHasItsEffect()
		{
			WinOn("Huanca", "Damu", "Aja", "Ruaumoko", "Asintmah", "Aranyani");
			GNGame game = BeginGame("Damu", spaceport: false);
			GNCity city = new GNCity("Town", 0, 0);
			city.population = 1000;
			game.cities.Add(city);
			AWButton button = new GameObject("fire").AddComponent<AWButton>();

			game.trappistTimer.iterations = 500;
			button.buttonObject = (int)GNModuleType.GNModuleTypeDefender;
			game.fireTresuunak(button);
			Assert.Equal(0, game.trappistTimer.iterations);	// the artifact's charge is dispersed

			double sea = game.baseSeaLevel;
			button.buttonObject = (int)GNModuleType.GNModuleTypeSailor;
			game.fireTresuunak(button);
			Assert.True(game.baseSeaLevel > sea);	// toward the ideal sea level

			button.buttonObject = (int)GNModuleType.GNModuleTypeHealer;
			game.fireTresuunak(button);
			Assert.InRange(city.population, 1050, 1090);	// a boom: 5-9% more

			game.beginResearchOfType(GNFacilityType.GNFacilityTypeHeatDecreaseCoolingPlant);
			button.buttonObject = (int)GNModuleType.GNModuleTypeTeacher;
			game.fireTresuunak(button);
			Assert.Contains(GNFacilityType.GNFacilityTypeHeatDecreaseCoolingPlant, game.researchLog);

			Assert.Equal(3600, game.tresuunakTimer.timeInterval);	// recharges for an hour
			Assert.False(game.isTresuunakReady);
		}

		[Fact]
		public void ModulesNeedAVictoryOnTheirWorld()
		{
			WinOn("Huanca");
			BeginGame("Damu", spaceport: false, setUp: g => g.isTresuunakReady = true);
			Do("tap bottomLeftButton", "wait 2");
			Assert.Contains("(empty slot)", Screen());
			Do("tap (empty slot)", "wait 1");
			Assert.Contains("UNAVAILABLE", Panel());
			Assert.DoesNotContain("ACTIVATE", Panel());
		}

		[Fact]
		public void TheArtifactFiresItsEventOnTrappistWorlds()
		{
			GNGame game = BeginGame("Aja", spaceport: false);
			double pressure = game.airPressure, oxygen = game.oxygenContent;
			game.incrementResourcesWithCount(900);	// the tick, half an hour on
			Do("wait 1");

			string screen = Screen();
			Assert.True(screen.Contains("Pressure Spiking") || screen.Contains("Oxygen Depletion"));
			Assert.True(game.airPressure > pressure || game.oxygenContent < oxygen);
			Assert.True(game.trappistTimer.isActive());	// and charges again
		}
	}
}
