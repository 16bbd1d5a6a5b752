using System.Collections.Generic;
using UnityEngine.Purchasing;
using Xunit;

namespace TerraGenesis.Tests
{
	// The credits and Genesis Points stores, opened from the Control Panel (the header bar) of a running Mars game,
	// the billing stand-in behind them (unpaid unless a test pays), and moving purchased GP between saved games.
	public class StoreTests : PlayerTest
	{
		// As OrbitSelectionViewController.newGameTapped, the faction popup and NewGameDetailsViewController.startGame do.
		GNGame BeginMars()
		{
			GNGame game = new GNGame("Mars");
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionHorizon);
			Start("GameViewController");
			Do("wait 1");
			return game;
		}

		[Fact]
		public void CreditsStoreTradesGenesisPointsForCredits()
		{
			GNGame game = BeginMars();
			double money = game.money;
			Do("tap Button", "tap Get Credits");
			Assert.Contains("GET CREDITS", Screen());
			Do("tap Add 100,000c");
			Assert.Contains("Credits Added", Screen());
			Assert.Equal(19, game.genesisPoints);
			Assert.Equal(money + 100, game.money);

			Do("tap Add 10,000,000c");
			Assert.Contains("Not Enough Genesis Points", Screen());
			Assert.Equal(19, game.genesisPoints);
			Assert.Equal(money + 100, game.money);
			Do("tap Get More Genesis Points");
			Assert.Contains("GET GENESIS POINTS", Screen());
		}

		[Fact]
		public void GenesisPointsStoreShowsStorePricesAndAnswersUnpaid()
		{
			StandInStore.Prices["GP.50"] = new KeyValuePair<decimal, string>(4.99m, "USD");
			try {
				BeginMars();
				Do("tap Button", "tap Get Genesis Points");
				Assert.Contains("\"4.99 USD\"", Screen());
				Assert.Contains("\"...\"", Screen());
				Do("tap Add 50 GP", "wait 0.5");
			} finally {
				StandInStore.Prices.Remove("GP.50");
			}
			Assert.Contains("Purchase Failed", Screen());
			Assert.Equal(20, AppDelegate.Instance.currentGame.genesisPoints);
			Assert.Equal(0, AppDelegate.Instance.currentGame.genesisPointsPurchased);
			Assert.Empty(Archiver.LoadList(GNConstants.GNPurchaseHistoryUDKey));
		}

		[Fact]
		public void PaidGenesisPointsAreDeliveredAndSaved()
		{
			GNGame game = BeginMars();
			Do("tap Button", "tap Get Genesis Points");
			StandInStore.PayForTests = true;
			try {
				Do("tap Add 50 GP", "wait 0.5");
			} finally {
				StandInStore.PayForTests = false;
			}
			Assert.Contains("Genesis Points Added", Screen());
			Assert.Equal(70, game.genesisPoints);
			Assert.Equal(50, game.genesisPointsPurchased);
			GNSavedGame saved = Archiver.LoadGame(game.gameID);
			Assert.Equal(70, saved.totalGPs);
			Assert.Equal(50, saved.transferrableGPs);
			Assert.Contains("GP.50", Archiver.LoadList(GNConstants.GNPurchaseHistoryUDKey));
		}

		[Fact]
		public void TransferMovesPurchasedGenesisPointsFromAnotherSave()
		{
			GNGame other = new GNGame("Mars");
			AppDelegate.Instance.setCurrentGame(other);
			AppDelegate.Instance.deliverGenesisPointsWasPurchase(30, true);
			other.saveGame();

			GNGame game = BeginMars();
			Do("tap Button", "tap Get Genesis Points", "tap Transfer");
			Assert.Contains("30 Purchased GP\\n(+20 Free GP)", Screen());
			Do("tap VisibleCounterCellInstance_1", "slide Slider 25", "wait 1");
			Assert.Contains("Import 25 GP", Screen());
			Do("tap Done");

			Assert.Equal(45, game.genesisPoints);
			Assert.Equal(25, game.genesisPointsPurchased);
			Assert.Equal(45, Archiver.LoadGame(game.gameID).totalGPs);
			GNSavedGame source = Archiver.LoadGame(other.gameID);
			Assert.Equal(25, source.transferredGPs);
			Assert.Equal(5, source.transferrableGPs);
			Assert.Equal(25, source.totalGPs);
			Assert.Contains("5 Purchased GP\\n(+20 Free GP)", Screen());

		}

		// Rules

		[Fact]
		public void GenesisPointsBuyCreditsAtTheStoreRates()
		{
			GNGame game = BeginMars();
			game.genesisPoints = 56;
			double money = game.money;
			Do("tap Button", "tap Get Credits");
			Do("tap Add 100,000c");
			Assert.Equal(new double[] { 55, money + 100 }, new double[] { game.genesisPoints, game.money });
			Do("tap Add 1,000,000c");
			Assert.Equal(new double[] { 50, money + 1100 }, new double[] { game.genesisPoints, game.money });
			Do("tap Add 5,000,000c");
			Assert.Equal(new double[] { 30, money + 6100 }, new double[] { game.genesisPoints, game.money });
			Do("tap Add 10,000,000c");
			Assert.Equal(new double[] { 0, money + 16100 }, new double[] { game.genesisPoints, game.money });
			Assert.Equal(16100, game.moneyPurchased);
			Assert.Equal(56, game.genesisPointsSpent);
		}

		// GP moved out of a save leave it when it is next loaded (as the world screen's Load Game does), and only
		// what is left of its purchased GP can be moved again.
		[Fact]
		public void MovedGenesisPointsLeaveTheSourceGameWhenItIsLoaded()
		{
			GNGame other = new GNGame("Mars");
			AppDelegate.Instance.setCurrentGame(other);
			AppDelegate.Instance.deliverGenesisPointsWasPurchase(30, true);
			other.saveGame();
			BeginMars();
			Do("tap Button", "tap Get Genesis Points", "tap Transfer", "tap VisibleCounterCellInstance_1", "slide Slider 25", "wait 1", "tap Done");

			Start("OrbitSelectionViewController");
			Do("wait 1", "tap Mars Atmosphere", "wait 2");
			int row = AppDelegate.Instance.savedGamesFromPlanet("Mars").FindIndex(g => g.gameID == other.gameID);
			Do("tap VisibleCounterCellInstance_" + (row + 1), "tap Load Game", "wait 1");
			GNGame loaded = AppDelegate.Instance.currentGame;
			Assert.Equal("GameViewController", ActiveScene());
			Assert.Equal(other.gameID, loaded.gameID);
			Assert.Equal(25, loaded.genesisPoints);
			loaded.saveGame();
			GNSavedGame saved = Archiver.LoadGame(other.gameID);
			Assert.Equal(5, saved.transferrableGPs);
			Assert.Equal(0, saved.transferredGPs);
		}

		// A tick zeroes GP that rose by more than 1000 since the last tick unless they were bought (the anti-cheat
		// baseline genesisPointsCheck rises with a purchase); free GP and small rises stay.
		[Fact]
		public void AntiCheatResetsOnlyUnboughtJumps()
		{
			GNGame game = BeginMars();
			AppDelegate.Instance.deliverGenesisPointsWasPurchase(1200, true);
			Do("wait 2.5");
			Assert.Equal(1220, game.genesisPoints);

			AppDelegate.Instance.deliverGenesisPointsWasPurchase(5, false);
			Do("wait 2");
			Assert.Equal(1225, game.genesisPoints);

			game.genesisPoints += 1001;
			Do("wait 2");
			Assert.Equal(0, game.genesisPoints);
			Assert.Contains("I'd appreciate you purchasing them", Screen());
		}

		// Worlds, bundles, all worlds, the generator and the Eris GP offers all go to the billing stand-in, which
		// answers unpaid: nothing unlocks and each failure is told and recorded.
		[Fact]
		public void EveryPurchaseAnswersUnpaidAndUnlocksNothing()
		{
			BeginMars();
			AppDelegate.Instance.buyTapped("Planets.Venus");
			Do("wait 0.2");
			AppDelegate.Instance.buyAllPlanetsTapped();
			Do("wait 0.2");
			AppDelegate.Instance.buyRandomGeneratorTapped();
			Do("wait 0.2");
			UnityEngine.GameObject bundleButton = new UnityEngine.GameObject("1", typeof(AWButton));
			AppDelegate.Instance.buyBundleTapped(bundleButton.GetComponent<AWButton>());
			Do("wait 0.2");
			AppDelegate.Instance.buyTapped("GP.75");
			Do("wait 0.2");

			Assert.Equal(new List<string> { "Planets.Venus", "Bundle.All", "Generator.Random", "Bundle.Jupiter", "GP.75" }, Archiver.LoadList(GNConstants.GNPurchaseFailedHistoryUDKey));
			Assert.Equal(new List<string> { "Mars" }, Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey));
			Assert.False(AppDelegate.Instance.hasBoughtAllPlanets());
			Assert.Empty(Archiver.LoadList(GNConstants.GNPurchaseHistoryUDKey));
			Assert.Equal(20, AppDelegate.Instance.currentGame.genesisPoints);
			Assert.Contains("Purchase Failed", Screen());
		}
	}
}
