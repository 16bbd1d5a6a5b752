using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace TerraGenesis.Tests
{
	public class BiosphereTests : PlayerTest
	{
		readonly ITestOutputHelper output;
		public BiosphereTests(ITestOutputHelper output) { this.output = output; }

		// Begins a game with biospheres as NewGameDetailsViewController.startGame does, and opens the game scene.
		static GNGame BeginGame(string planet, bool biospheres = true)
		{
			GNGame game = new GNGame(planet);
			AppDelegate.Instance.setCurrentGame(game);
			if (biospheres) {
				game.isUsingBiospheres = true;
				game.biosphere = new GNBiosphere();
				IEnumerator setup = GNBiosphere.setupBiosphereOnWorld(game);
				while (setup.MoveNext()) { }
			}
			return game;
		}

		[Fact]
		public void Scratch()
		{
			BeginGame("Earth");
			Start("GameViewController");
			Do("tap Collect", "tap BIOSPHERE", "wait 2");
			output.WriteLine(Screen());
		}
	}
}
