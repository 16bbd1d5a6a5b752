using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TerraGenesis.Tests
{
	// A Mars game begun as the menus begin one (OrbitSelection: new GNGame, faction, setCurrentGame), on the game screen.
	public abstract class MarsGameTest : PlayerTest
	{
		protected GNGame Game;

		protected void BeginMars()
		{
			Game = new GNGame("Mars");
			Game.setFaction(GNFaction.GNFactionUNSA);
			AppDelegate.Instance.setCurrentGame(Game);
			Start("GameViewController");
		}

		// COLONIES, "+ Found New Colony/Outpost", Confirm, a tap on the map (screen pixel X Y, default its centre), a name, Build.
		protected void Found(string kind, string name, string at = "")
		{
			Do("tap COLONIES", "wait 1", "tap + Found New " + kind, "wait 1", "tap Confirm", "wait 1", ("tap Image " + at).Trim(), "wait 1");
			Do("type InputField " + name, "tap yesButton", "wait 1");
		}

		// COLONIES, the site's row, "Examine NAME".
		protected void Examine(string name)
		{
			Do("tap COLONIES", "wait 1", "tap " + name, "wait 1", "tap Examine " + name, "wait 2");
		}

		// Runs ticks as the game's catch-up does, then the frames that finish them.
		protected void Ticks(int count)
		{
			Game.incrementResourcesWithCount(count);
			Do("wait 0.5");
		}
	}

	public class ColonyTests : MarsGameTest
	{
		[Fact]
		public void FoundingAColonyOnTheMapBuildsItWithItsHabUnit()
		{
			BeginMars();
			Found("Colony", "Ares");

			Assert.Equal("GameViewController", ActiveScene());
			GNCity city = Assert.Single(Game.cities);
			Assert.Equal("Ares", city.name);
			Assert.Equal(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit, Assert.Single(city.facilities).type);
			Assert.Equal(100, city.population);
			Assert.InRange(Game.money, 9999, 10000); // the first colony is free
		}

		[Fact]
		public void FoundingAnOutpostChargesItAndWritesItsResourceMaps()
		{
			BeginMars();
			Found("Outpost", "Dig");

			GNOutpost outpost = Assert.Single(Game.outposts);
			Assert.Equal("Dig", outpost.name);
			Assert.InRange(Game.money, 8999, 9000);
			for (int i = 0; i < 5; i++)
				Assert.True(File.Exists(Archiver.ArchivePath() + "Textures/ResourceDist-" + outpost.outpostID + "-" + i + ".png"));
		}

		[Fact]
		public void FoundChecksRefuseATooCloseSpotAnUnderwaterSpotAndAShortPurse()
		{
			BeginMars();
			Found("Colony", "Ares");
			Do("tap COLONIES", "wait 1", "tap + Found New Colony", "wait 1", "tap Confirm", "wait 1", "tap Image", "wait 1");
			Assert.Contains("can't be built too close together", Screen());

			Game.airPressure = 100000;
			Game.baseHeat = 300000 - Game.naturalHeatFromPressure();
			Game.baseSeaLevel = Game.elevationRange * 2;
			Do("tap Image " + (UnityEngine.Screen.width * 0.8f) + " " + (UnityEngine.Screen.height / 2f), "wait 1");
			Assert.Contains("Colonies can't be built underwater", Screen());
			Assert.Single(Game.cities);

			Game.baseSeaLevel = 0;
			Start("GameViewController");
			Game.money = 1500;
			Do("tap COLONIES", "wait 1", "tap + Found New Colony", "wait 1");
			Assert.Contains("Constructing an entirely new colony would cost 5,000,000c, while you currently only have 1,500,000c.", Screen());
			Do("tap Get More Credits", "wait 1");
			Assert.Contains("GET CREDITS", Screen());
			Assert.Single(Game.cities);
		}

		[Fact]
		public void SitePricesGrowWithTheSitesAlreadyFounded()
		{
			BeginMars();
			Found("Colony", "Ares");
			Found("Colony", "Hellas", (UnityEngine.Screen.width * 0.8f) + " " + (UnityEngine.Screen.height / 2f));
			Assert.Equal(2, Game.cities.Count);
			Assert.InRange(Game.money, 4999, 5000); // second colony: 5,000c
			Assert.Equal(10000, Game.newCityPrice());
			Assert.Equal(1000, Game.newOutpostPrice());
		}

		[Fact]
		public void ColoniesListOpensTheSiteAndItsScreenRefreshes()
		{
			BeginMars();
			Found("Colony", "Ares");
			Do("tap COLONIES", "wait 1");
			Assert.Contains("pop. 100", Screen());
			Examine("Ares");

			Assert.Equal("ExamineCityViewController", ActiveScene());
			string screen = Screen();
			Assert.Contains("\"ARES\"", screen);
			Assert.Contains("hab. 100", screen);
			Assert.Contains("Hab Unit I", screen);
			Assert.Contains("+ Build New Facility (3 spaces available)", screen);

			Game.cities[0].name = "Tharsis";
			Do("wait 2");
			Assert.Contains("\"THARSIS\"", Screen());
		}

		[Fact]
		public void BuildingAFacilityChargesItAndStartsItsConstruction()
		{
			BeginMars();
			Found("Colony", "Ares");
			Examine("Ares");
			Do("tap + Build New Facility (3 spaces available)", "wait 1", "tap Population", "wait 1", "tap Hab Unit", "wait 1");
			Assert.Contains("Cost: 250,000c", Screen());
			Do("tap Build", "wait 1");

			Assert.Equal("ExamineCityViewController", ActiveScene());
			Assert.InRange(Game.money, 9749, 9750);
			GNFacility building = Game.cities[0].facilities.Single(f => f.constructionType == GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			Assert.True(building.constructionTimer.isActive());
			Assert.True(AppDelegate.Instance.localNotifications.ContainsKey("Build_" + building.facilityID));
			Assert.Contains("(Under Construction)", Screen());
		}

		// A Mars game with colony Ares, where a Hab Unit has just begun construction.
		GNFacility HabUnitUnderConstruction()
		{
			BeginMars();
			Found("Colony", "Ares");
			GNFacility facility = new GNFacility(Game.cities[0]);
			Game.cities[0].facilities.Add(facility);
			facility.beginConstructionOfType(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			return facility;
		}

		[Fact]
		public void ConstructionAndUpgradesFinishWhenTheirTimersEnd()
		{
			GNFacility facility = HabUnitUnderConstruction();
			int ticks = facility.constructionTimer.iterationThreshold;

			Ticks(ticks - 1);
			Assert.Equal(GNFacilityType.GNFacilityTypeEmpty, facility.type);
			Ticks(1);
			Assert.Equal(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit, facility.type);
			Assert.Contains("The Ares Hab Unit has finished construction.", Screen());
			Assert.False(AppDelegate.Instance.localNotifications.ContainsKey("Build_" + facility.facilityID));

			facility.beginUpgrade();
			Assert.Equal(450, facility.upgradeTimer.iterationThreshold); // half the build time at level 1
			Ticks(449);
			Assert.Equal(1, facility.level);
			Ticks(1);
			Assert.Equal(2, facility.level);
			Assert.Contains("The Ares Hab Unit has finished upgrading to Level II.", Screen());
		}

		[Fact]
		public void FacilityPanelUpgradesHurriesDisablesEnablesAndDemolishes()
		{
			BeginMars();
			Found("Colony", "Ares");
			Examine("Ares");
			GNFacility hab = Game.cities[0].facilities[0];

			Do("tap Hab Unit I", "wait 1", "tap Upgrade", "wait 1");
			Assert.Contains("Upgrading this facility will cost 125,000c and take 15m 0s.", Screen());
			Do("tap Confirm", "wait 1");
			Assert.InRange(Game.money, 9874, 9875);
			Assert.Contains("Upgrade in 15m", Screen());
			Do("tap Hurry", "wait 1", "tap Confirm", "wait 1");
			Assert.Equal(2, hab.level);
			Assert.Equal(19, Game.genesisPoints);
			Assert.Contains("Hab Unit II", Screen());

			Game.cities[0].facilities.Add(GNFacility.facilityOfTypeAndLevelInCity(GNFacilityType.GNFacilityTypePopulationDecreaseHabComplex, 1, Game.cities[0]));
			Do("tap Hab Unit II", "wait 1", "tap Disable", "wait 1", "tap Confirm", "wait 1");
			Assert.True(hab.isDisabled);
			Assert.Contains("no effect\\n(facility disabled)", Screen());
			Do("tap Enable", "wait 1");
			Assert.False(hab.isDisabled);

			Do("tap Disable", "wait 1", "tap Confirm", "wait 1", "tap Demolish", "wait 1");
			Assert.Contains("will cost 200,000c", Screen()); // level × tier × 100
			double before = Game.money;
			Do("tap Confirm", "wait 1");
			Assert.DoesNotContain(hab, Game.cities[0].facilities);
			Assert.Equal(before - 200, Game.money, 0);
		}

		[Fact]
		public void CancellingRefundsWhatIsLeftAndAnUnusedExtraSlotRefundsItsGenesisPoints()
		{
			GNFacility facility = HabUnitUnderConstruction();
			GNCity city = Game.cities[0];
			Assert.Equal(9750, Game.money, 0);
			facility.cancelConstruction();
			Assert.Equal(10000, Game.money, 0); // nothing spent yet: all back
			Assert.DoesNotContain(facility, city.facilities);

			GNFacility hab = city.facilities[0];
			hab.beginUpgrade();
			Assert.Equal(9875, Game.money, 0);
			hab.cancelUpgrade();
			Assert.Equal(10000, Game.money, 0);
			Assert.Equal(1, hab.level);

			while (city.facilitiesRemaining() > 0)
				city.facilities.Add(GNFacility.facilityOfTypeAndLevelInCity(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit, 1, city));
			int plotCost = city.facilities.Count + 1;
			Examine("Ares");
			Do("tap Next Facility at pop. " + GNConstants.GNFormatPopulation(city.facilityNextThreshold()), "wait 1");
			Assert.Contains("Adding an extra facility immediately will cost " + plotCost, Screen());
			Do("tap Confirm", "wait 1");
			Assert.Equal("NewFacilityViewController", ActiveScene());
			Assert.Equal(20 - plotCost, Game.genesisPoints);
			Do("tap X", "wait 1");
			Assert.Equal("ExamineCityViewController", ActiveScene());
			Assert.Equal(20, Game.genesisPoints);
		}

		[Fact]
		public void DisabledFacilitiesGiveNoOutputAndCostNoUpkeep()
		{
			BeginMars();
			Found("Colony", "Ares");
			GNCity city = Game.cities[0];
			GNFacility heater = GNFacility.facilityOfTypeAndLevelInCity(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster, 1, city);
			city.facilities.Add(heater);
			Assert.True(heater.heat() > 0);
			Assert.True(heater.maintenanceCost() < 0);

			heater.isDisabled = true;
			Assert.Equal(0, heater.heat());
			Assert.Equal(0, heater.primaryEffect());
			Assert.Equal(0, heater.maintenanceCost());
			Assert.True(heater.heatIgnoreDisabling(true) > 0);
		}

		[Fact]
		public void RenamingNeedsAUniqueNameAndDemolishingPaysAndRemovesTheSite()
		{
			BeginMars();
			Found("Colony", "Ares");
			Game.cities.Add(new GNCity("Hellas", 0.8, 0.5));
			Examine("Ares");

			Do("tap Rename", "wait 1", "type InputField Hellas", "tap yesButton", "wait 1");
			Assert.Contains("Name Already Taken", Screen());
			Do("type InputField Olympus", "tap yesButton", "wait 1");
			Assert.Equal("Olympus", Game.cities[0].name);

			double price = Game.cities[0].demolishPrice();
			double before = Game.money;
			Do("tap Demolish", "wait 1", "tap Confirm", "wait 1");
			Assert.Equal("GameViewController", ActiveScene());
			Assert.Equal("Hellas", Assert.Single(Game.cities).name);
			Assert.Equal(before - price, Game.money, 0);
		}

		[Fact]
		public void ViewFromOrbitShowsThePlanetSharesAndReturnsToTheSite()
		{
			BeginMars();
			Found("Colony", "Ares");
			Examine("Ares");
			Do("tap View from Orbit", "wait 1");

			Assert.Equal("FromOrbitViewController", ActiveScene());
			Assert.Contains("\"ARES\"", Screen());
			Assert.Contains("\"MARS\"", Screen());
			Do("tap IconButton", "wait 1");
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ShareScreenshot.png")));
			Do("tap X", "wait 1");
			Assert.Equal("ExamineCityViewController", ActiveScene());
		}
	}
}
