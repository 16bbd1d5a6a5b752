using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TerraGenesis.Tests
{
	public class MineTests : MarsGameTest
	{
		GNOutpost Outpost => Game.outposts[0];

		// A Mars game with the outpost "Dig", on its MinePlacementViewController: through the site's "+ Build New Mine",
		// or (for the rules) started as that row starts it, with the outpost founded as NewCityPlacement founds it.
		void OpenMinePlacement(bool throughTheSite = false)
		{
			if (throughTheSite) {
				BeginMars();
				Found("Outpost", "Dig");
				Examine("Dig");
				Do("tap + Build New Mine", "wait 1");
				return;
			}
			Game = new GNGame("Mars");
			Game.setFaction(GNFaction.GNFactionUNSA);
			AppDelegate.Instance.setCurrentGame(Game);
			Game.outposts.Add(new GNOutpost("Dig", 0.5, 0.45));
			AppDelegate.Instance.segueObjectValues["ExamineCityViewController.site"] = Outpost;
			AppDelegate.Instance.segueObjectValues["MinePlacementViewController.outpost"] = Outpost;
			Start("MinePlacementViewController");
		}

		GameObject Scanner => Object.FindObjectOfType<MinePlacementViewController>().targetView.gameObject;

		[Fact]
		public void EstablishingAFocusedMinePaysForItSavesAndReturnsToTheSite()
		{
			OpenMinePlacement(true);
			Assert.Equal("MinePlacementViewController", ActiveScene());
			Do("slide Slider 30", "tap Establish Mine", "wait 1");
			Assert.Contains("Constructing a carbon mine here will cost 50,000c.", Screen());
			Do("tap Confirm", "wait 1");

			Assert.Equal("ExamineCityViewController", ActiveScene());
			GNMine mine = Assert.Single(Outpost.modules);
			Assert.Equal(GNMineResource.GNMineResourceCarbon, mine.resourceID);
			Assert.InRange(Game.money, 8949, 8951);
			Assert.Contains("Alpha I", Screen());
			Assert.Contains(mine.moduleID, File.ReadAllText(Directory.GetFiles(Archiver.ArchivePath(), "*.json", SearchOption.AllDirectories).Single(f => File.ReadAllText(f).Contains(Game.gameID))));
		}

		[Fact]
		public void OnAGeneratedWorldTheSitesShowTheirMapAndAMineCanBePlaced()
		{
			Archiver.Save(new List<string> { "Mars", "Random" }, GNConstants.GNAvailablePlanetsUDKey); // as the generator's purchase leaves it
			Start("RandomPlanetViewController");
			Do("wait 4", "tap NEW GAME", "wait 1", "tap Faction_0", "tap Choose the Gaians", "wait 1", "tap Begin Game", "wait 3");
			Game = AppDelegate.Instance.currentGame;
			Game.outposts.Add(new GNOutpost("Dig", 0.5, 0.45));

			Examine("Dig");
			Assert.Contains("Image <" + Game.planetName + ">", Screen());
			Assert.Contains("+ Build New Mine", Screen());
			Do("tap + Build New Mine", "wait 1");
			Assert.Equal("MinePlacementViewController", ActiveScene());
			Assert.Contains("mapView [tap] [drag] <" + Game.planetName + ">", Screen());
		}

		[Fact]
		public void ResourcePickerRefusesAResourceNotYetResearched()
		{
			OpenMinePlacement();
			Do("tap CARBON", "wait 1", "tap 1", "wait 1");
			Assert.Contains("Before you can start building Iron mines, you have to research the necessary technology.", Screen());
			Assert.Equal(GNMineResource.GNMineResourceCarbon, Object.FindObjectOfType<MinePlacementViewController>().resourceType);

			Game.resourceLog.Add(GNMineResource.GNMineResourceIron);
			Do("tap CARBON", "wait 1", "tap 1", "wait 1");
			Assert.Contains("\"IRON\"", Screen());
			Assert.Equal(GNMineResource.GNMineResourceIron, Object.FindObjectOfType<MinePlacementViewController>().resourceType);
		}

		[Fact]
		public void ScannerMovesByDragAndJoystickAndTheSliderNarrowsIt()
		{
			OpenMinePlacement();
			Vector2 start = Scanner.center();
			Do("drag mapView 0 10000");
			Vector2 top = Scanner.center();
			Assert.True(top.y > start.y); // anchored y: 0 at the top, negative below
			Do("drag mapView 10000 0");
			Assert.True(Scanner.center().x > start.x);

			Vector2 before = Scanner.center();
			Do("drag Image -10000 0"); // the joystick: pushed left
			Assert.True(Scanner.center().x < before.x);

			Do("slide Slider 60");
			Assert.Equal(60, Scanner.width());
			Do("tap Establish Mine", "wait 1");
			Assert.Contains("Mine Placement Unclear", Screen());
			Assert.Empty(Outpost.modules);
		}

		[Fact]
		public void DepositMapShowsOnlyWithAnOrbitalSurveyor()
		{
			OpenMinePlacement();
			Image map = GameObject.Find("mapView").GetComponent<Image>();
			Assert.NotEqual(GNConstants.GNColorBlueGlow, map.color);

			Game.orbit.hasBuiltSurveyor = true;
			Start("MinePlacementViewController");
			map = GameObject.Find("mapView").GetComponent<Image>();
			Assert.Equal(GNConstants.GNColorBlueGlow, map.color);
			Assert.Equal(500, map.sprite.texture.width); // the resource distribution map
		}

		[Fact]
		public void BackReturnsToTheSiteAndATutorialGameShowsTheMinesStep()
		{
			OpenMinePlacement();
			Assert.DoesNotContain("Mine Placement\"", Screen());
			Do("tap X", "wait 1");
			Assert.Equal("ExamineCityViewController", ActiveScene());

			Game.tutorialStep = 8;
			Do("tap + Build New Mine", "wait 1");
			Assert.Contains("\"Mine Placement\"", Screen());
		}

		[Fact]
		public void MinePanelUpgradesAndDemolishes()
		{
			OpenMinePlacement();
			GNMine mine = AddMine(0.2, 0.2);
			Do("tap X", "wait 1");
			double money = Game.money;

			Do("tap Alpha I", "wait 1", "tap Upgrade", "wait 1");
			Assert.Contains("Upgrading this mine will cost 15,000c.", Screen());
			Do("tap Confirm", "wait 1");
			Assert.Equal(2, mine.level);
			Assert.Equal(money - 15, Game.money, 0);

			Do("tap Demolish", "wait 1");
			Assert.Contains("will cost 2,000c", Screen()); // level × (resource + 1)
			Do("tap Confirm", "wait 1");
			Assert.Empty(Outpost.modules);
			Assert.Equal(money - 17, Game.money, 0);
		}

		// A carbon mine as Establish Mine makes it.
		GNMine AddMine(double x, double y)
		{
			GNMine mine = new GNMine(Outpost, x, y);
			mine.resourceScarcity = 0.5;
			mine.resourceQuantity = 0.5 * GNMine.maxKgPerMine();
			Outpost.modules.Add(mine);
			return mine;
		}

		[Fact]
		public void MinesCostCreditsByCountAndResourceOrGenesisPointsWhenCreditsRunShort()
		{
			OpenMinePlacement();
			AddMine(0.1, 0.1);
			Game.resourceLog.Add(GNMineResource.GNMineResourceIron);
			Do("tap CARBON", "wait 1", "tap 1", "wait 1");
			Do("slide Slider 30", "tap Establish Mine", "wait 1");
			Assert.Contains("Constructing a iron mine here will cost 200,000c.", Screen()); // 50 × (mines + 1) × (iron + 1)
			Do("tap noButton", "wait 1");

			Game.money = 10;
			Do("tap Establish Mine", "wait 1");
			Assert.Contains("Adding an extra mine immediately will cost 2 Genesis Points.", Screen());
			Do("tap Confirm", "wait 1");
			Assert.Equal(2, Outpost.modules.Count);
			Assert.Equal(GNMineResource.GNMineResourceIron, Outpost.modules[1].resourceID);
			Assert.Equal(18, Game.genesisPoints);
			Assert.Equal(10, Game.money, 0);
		}

		[Fact]
		public void MinesUnderTheSeaAreRefused()
		{
			OpenMinePlacement();
			// The outpost's ground rises from a low south to a high north, and the sea covers the lower half.
			Texture2D height = Resources.Load<Texture2D>("Planet_Mars_Height");
			Color[] saved = height.GetPixels();
			try {
				int northOf = Mathf.RoundToInt(height.height * (1 - (float)Outpost.y));
				for (int y = 0; y < height.height; y++)
					for (int x = 0; x < height.width; x++)
						height.SetPixel(x, y, y >= northOf ? Color.white : Color.black);
				Game.airPressure = 100000;
				Game.baseHeat = 300000 - Game.naturalHeatFromPressure();
				Game.baseSeaLevel = Game.elevationRange * 0.5;

				Do("drag mapView 0 -10000", "slide Slider 30", "tap Establish Mine", "wait 1");
				Assert.Contains("Mines can't be built underwater.", Screen());
				Do("drag mapView 0 10000", "tap Establish Mine", "wait 1");
				Assert.Contains("Confirm Mine Placement", Screen());
			} finally {
				height.SetPixels(saved);
			}
		}

		[Fact]
		public void MinesEarnEachTickUntilDepleted()
		{
			OpenMinePlacement();
			GNMine mine = new GNMine(Outpost, 0.5, 0.5);
			mine.resourceScarcity = 1;
			mine.resourceQuantity = 25; // 10 kg a tick at level 1
			Outpost.modules.Add(mine);
			double money = Game.money;

			Ticks(1);
			Assert.Equal(15, mine.resourceQuantity, 3);
			Assert.True(Game.money > money);
			Ticks(2);
			Assert.True(mine.isDepleted);
			Assert.Contains("The Alpha mine at Dig has been depleted", Screen());

			money = Game.money;
			mine.incrementWithCount(5);
			Assert.Equal(money, Game.money);
		}
	}
}
