using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace TerraGenesis.Tests
{
	// Research and culture (issue 9), run through GameViewController on a game begun as the menus begin one.
	public class ResearchTests : PlayerTest
	{
		// As OrbitSelectionViewController.newGameTapped, NewGameFactionSelectionViewController and NewGameDetailsViewController.startGame do.
		GNGame BeginGame(string planet = "Mars", GNGameDifficulty difficulty = GNGameDifficulty.GNGameDifficultyNormal)
		{
			Start("MainMenu");
			GNGame game = new GNGame(planet);
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionUNSA);
			game.difficulty = difficulty;
			Start("GameViewController");
			Do("wait 1");
			return game;
		}

		[Fact]
		public void Probe()
		{
			Start("MainMenu");
			GNGame game = new GNGame("Lethe");
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionUNSA);
			game.cultureBonus = 8;
			game.independence = 0.3;
			Start("GameViewController");
			Do("wait 1");
			Do("tap rightButton", "wait 2");
			System.IO.File.WriteAllText("/tmp/wf/c1.txt", Screen());
			Do("tap 6", "wait 1");
			System.IO.File.WriteAllText("/tmp/wf/c2.txt", Screen());
			Do("tap +5% Investigation", "wait 2");
			System.IO.File.WriteAllText("/tmp/wf/c3.txt", Screen() + "\nind " + game.independence + " bonus " + game.cultureBonus);
		}
	}
}
