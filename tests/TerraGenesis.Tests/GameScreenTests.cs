using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace TerraGenesis.Tests
{
	// The main game screen (GameViewController) and the simulation AppDelegate drives, on a Mars game begun as the menus do.
	public class GameScreenTests : PlayerTest
	{
		readonly ITestOutputHelper output;
		public GameScreenTests(ITestOutputHelper output) { this.output = output; }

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

		[Fact]
		public void Scratch()
		{
			GNGame game = BeginMars();
			Do("wait 3");
			foreach (string c in new[]{"call rightButtonTapped","wait 2","show","tap 924","wait 1", "show", "tap 923", "wait 1", "show", "key Escape", "wait 2", "show", "key Escape", "show", "tap CULTURE", "wait 2", "show", "key Escape", "wait 2", "show"}) {
				output.WriteLine("> " + c);
				string o = Do(c);
				if (c!="show") output.WriteLine(o);
				if (c=="show") output.WriteLine(Screen());
			}
		}
	}
}
