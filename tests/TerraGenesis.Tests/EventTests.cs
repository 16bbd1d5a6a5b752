using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TerraGenesis.Tests
{
	// Random world events (GNEris) on a game begun as the menus begin one.
	public class EventTests : PlayerTest
	{
		GNGame BeginGame(string planet = "Mars")
		{
			GNGame game = new GNGame(planet);
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(0);
			Start("GameViewController");
			return game;
		}

		[Fact]
		public void Scratch()
		{
			GNGame game = BeginGame();
			for (int i = 0; i < 10; i++) game.changeCultureIndependenceSpendPoint(0.1, true);
			Do("wait 3");
			Console.WriteLine(ActiveScene());
			Do("wait 9");
			Console.WriteLine(Screen());
			Console.WriteLine(string.Join(",", Archiver.LoadList("GNVictoryHistoryUDKey")) + "|" + string.Join(",", Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey)));
			Do("tap Share", "wait 1");
			Console.WriteLine(Screen());
		}
	}
}
