using System;
using System.IO;
using Xunit;

namespace TerraGenesis.Tests
{
	public class ColonyTests : PlayerTest
	{
		// Begins a Mars game as the menus do (OrbitSelection → faction → details) and opens the game screen.
		internal static GNGame BeginMars(Action<string> start)
		{
			GNGame game = new GNGame("Mars");
			game.setFaction(GNFaction.GNFactionUNSA);
			AppDelegate.Instance.setCurrentGame(game);
			start("GameViewController");
			return game;
		}

		[Fact]
		public void Explore()
		{
			var sw = new StringWriter(); var old = Console.Out; Console.SetOut(sw);
			GNGame game = BeginMars(Start);
			string log = "";
			foreach (string cmd in File.ReadAllLines("/tmp/we/cmds.txt")) {
				log += "\n>>> " + cmd + "\n" + Do(cmd);
			}
			Console.SetOut(old);
			log += "\n----console----\n" + sw;
			log += "\nmoney=" + game.money + " gp=" + game.genesisPoints + " cities=" + game.cities.Count + " outposts=" + game.outposts.Count;
			File.WriteAllText("/tmp/we/out.txt", log);
		}
	}
}
