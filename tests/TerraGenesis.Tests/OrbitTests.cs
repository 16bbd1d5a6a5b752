using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace TerraGenesis.Tests
{
	// Orbit (issue 10): moons, satellites, Tresuunak modules and the TRAPPIST artifact, through GameViewController.
	public class OrbitTests : PlayerTest
	{
		// As OrbitSelectionViewController.newGameTapped, NewGameFactionSelectionViewController and NewGameDetailsViewController.startGame do,
		// with a colony that has a working Spaceport (the orbit's gate).
		GNGame BeginGame(string planet = "Mars", GNGameDifficulty difficulty = GNGameDifficulty.GNGameDifficultyNormal, GNFaction faction = GNFaction.GNFactionUNSA)
		{
			Start("MainMenu");
			GNGame game = new GNGame(planet);
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(faction);
			game.difficulty = difficulty;
			GNCity city = new GNCity("Port", 0, 0);
			game.cities.Add(city);
			GNFacility spaceport = new GNFacility(city);
			spaceport.type = GNFacilityType.GNFacilityTypePopulationIncreaseSpaceport;
			spaceport.level = 1;
			city.facilities.Add(spaceport);
			Start("GameViewController");
			Do("wait 1");
			return game;
		}

		void Dump(string name, string extra = "") => System.IO.File.WriteAllText("/tmp/wf/" + name + ".txt", Screen() + "\n" + extra);

		[Fact]
		public void Probe()
		{
			GNGame game = BeginGame();
			Do("tap bottomLeftButton", "wait 2");
			Dump("o1");
			Do("tap Phobos", "wait 1");
			Dump("o2");
			Do("tap Soletta", "wait 1");
			Dump("o3");
			Do("tap Begin Construction", "wait 1");
			Dump("o4");
			Do("tap Confirm", "wait 1");
			Dump("o5", "money " + game.money);
			Do("tap Hurry", "wait 1");
			Dump("o6");
			Do("tap Confirm", "wait 1");
			Dump("o7", "gp " + game.genesisPoints + " soletta " + game.orbit.hasBuiltSoletta);
		}
	}
}
