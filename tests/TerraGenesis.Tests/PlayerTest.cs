using System;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TerraGenesis.Tests
{
	// Each test starts the player on a fresh install: its own data folder, nothing left of the previous test.
	public abstract class PlayerTest : IDisposable
	{
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "tg-tests", Guid.NewGuid().ToString("N"));

		protected PlayerTest()
		{
			Directory.CreateDirectory(DataPath);
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
			Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
			Application.quitRequested = false;
			UnityEngine.Purchasing.StandInStore.ForgetPurchasesForTests();
			EngineLoop.Reset();
			Host.Paced = false;
		}

		protected void Start(string scene) => Host.Start(scene);

		protected string Do(params string[] commands)
		{
			string output = "";
			foreach (string command in commands)
				output += Host.Execute(command);
			return output;
		}

		protected static string Screen() => Host.Show();

		protected static string ActiveScene() => SceneManager.GetActiveScene().name;

		public void Dispose()
		{
			EngineLoop.Reset();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}

	// A game begun as OrbitSelection / NewGameFaction / NewGameDetails begin one: new game, faction, difficulty, into the game scene.
	public abstract class MenuGameTest : PlayerTest
	{
		protected GNGame game;

		protected GNGame BeginGame(string planet = "Mars", GNGameDifficulty difficulty = GNGameDifficulty.GNGameDifficultyNormal, bool biospheres = false)
		{
			Start("MainMenu");
			game = new GNGame(planet);
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionGaia);
			game.difficulty = difficulty;
			if (biospheres) {
				game.isUsingBiospheres = true;
				game.biosphere = new GNBiosphere();
			}
			Start("GameViewController");
			return game;
		}
	}
}
