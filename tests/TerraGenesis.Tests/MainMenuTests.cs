using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TerraGenesis.Tests
{
	// The title screen and main menu (scene MainMenu), as the player loads it, and the globes behind it (WorldSphere).
	public class MainMenuTests : PlayerTest
	{
		// What the game logs to the console (Debug.Log, LogCustom, exceptions caught in a frame) while the commands run.
		string Logged(params string[] commands)
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try { Do(commands); }
			finally { Console.SetOut(console); }
			return log.ToString();
		}

		void OpenMenu()
		{
			Start("MainMenu");
			Do("click", "wait 1");
		}

		[Fact]
		public void TitleFadesInOverTwoGlobesAndATapBringsTheHexButtons()
		{
			Start("MainMenu");
			Assert.Contains("Label \"TERRAGENESIS\"", Screen());
			Assert.Contains("Label \"Tap to Start\" (faded out)", Screen());
			WorldSphere[] globes = UnityEngine.Object.FindObjectOfType<MainMenu>().GetComponents<WorldSphere>();
			Assert.Equal(2, globes.Length);
			Quaternion before = globes[0].planetSphere.transform.rotation;
			string log = Logged("wait 2");
			Assert.DoesNotContain("Exception", log);
			Assert.DoesNotContain("(faded out)", Screen());
			Assert.NotEqual(before, globes[0].planetSphere.transform.rotation);

			Do("click", "wait 1");
			string screen = Screen();
			Assert.DoesNotContain("TERRAGENESIS", screen);
			Assert.Contains("Text \"PLAY\"", screen);
			Assert.Contains("Text \"ARCHIVES\"", screen);
			Assert.Contains("Text \"CONNECT\"", screen);
		}

		[Fact]
		public void ArchivesListSixArticlesShowOneAndCloseWithX()
		{
			OpenMenu();
			Do("tap ARCHIVES", "wait 1");
			string screen = Screen();
			foreach (string title in new[] { "1. Introduction", "2. What is Terraforming?", "3. Ethics of Terraforming", "4. In-Game Science", "5. Portrayals in Fiction", "6. Resources" })
				Assert.Contains("Title \"" + title + "\"", screen);

			string log = Logged("tap 3. Ethics of Terraforming");
			Assert.Contains("LogCustom: Accessed Archive {Article=Ethics of Terraforming", log);
			screen = Screen();
			Assert.Contains("Label \"ETHICS OF TERRAFORMING\"", screen);
			Assert.Contains("Text \"As exciting and potentially beneficial as terraforming", screen);

			Do("tap X", "wait 1");
			screen = Screen();
			Assert.DoesNotContain("ArchiveView", screen);
			Assert.DoesNotContain("Ethics", screen);
			Assert.Contains("Text \"ARCHIVES\"", screen);
		}

		[Fact]
		public void ConnectListsTheLinksOpensOneAndClosesWithX()
		{
			OpenMenu();
			Do("tap CONNECT", "wait 1");
			string screen = Screen();
			Assert.Contains("Title \"TerraGenesis Soundtrack\"", screen);
			Assert.Contains("Title \"Official Website\"", screen);

			Application.openedURLs.Clear();
			Do("tap Instagram");
			Assert.Equal(new[] { "http://www.instagram.com/ExampleGamePage" }, Application.openedURLs);

			Do("tap X", "wait 1");
			screen = Screen();
			Assert.DoesNotContain("ConnectView", screen);
			Assert.Contains("Text \"CONNECT\"", screen);
		}

		[Fact]
		public void EscapeAsksBeforeQuittingAndClosesAnOpenPanelFirst()
		{
			OpenMenu();
			Do("tap ARCHIVES", "wait 1", "key Escape", "wait 1");
			Assert.DoesNotContain("ArchiveView", Screen());
			Assert.DoesNotContain("Are You Sure?", Screen());

			Do("key Escape");
			Assert.Contains("titleLabel \"Are You Sure?\"", Screen());
			UnityEngine.Object.FindObjectOfType<GNPermissionPopup>().shown = DateTime.Now.AddSeconds(-2);
			Do("tap Cancel");
			Assert.DoesNotContain("Are You Sure?", Screen());
			Assert.False(Application.quitRequested);

			Do("key Escape");
			UnityEngine.Object.FindObjectOfType<GNPermissionPopup>().shown = DateTime.Now.AddSeconds(-2);
			Do("tap Confirm");
			Assert.True(Application.quitRequested);
		}

		[Fact]
		public void PlayLoadsTheWorldList()
		{
			OpenMenu();
			Do("tap PLAY");
			Assert.Equal("BundleListViewController", ActiveScene());
		}

		[Fact]
		public void TitleScreenSpeaksTheSystemLanguage()
		{
			Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
			Start("MainMenu");
			Do("wait 2");
			Assert.Contains("Label \"Zum Starten tippen\"", Screen());
			Do("click", "wait 1");
			Assert.Contains("Text \"SPIELEN\"", Screen());
			Assert.Contains("Text \"ARCHIV\"", Screen());
		}

		// A world with no bundled maps (a generated one) and colony lights on a fresh install: their maps are written
		// under SavedData/Textures, which nothing has made yet (no scene: the title screen's globes would make it).
		[Fact]
		public void GlobesOfGeneratedWorldsAndColonyLightsBuildOnAFreshInstall()
		{
			Assert.False(Directory.Exists(Path.Combine(DataPath, "SavedData", "Textures")));
			GNCity colony = new GNCity("Colony", 0.5, 0.5) { population = 10000 };
			Image map = WorldSphere.CreateMap("Mars", 0, 0, 1, 0, 0, 0.5, new List<GNSite> { colony }, new GameObject("Map", typeof(Image)).GetComponent<Image>());
			Assert.Equal(2048, map.material.GetTexture("_EmissionMap").width);

			WorldSphere globe = new GameObject("Globe").AddComponent<WorldSphere>();
			globe.shouldAddNormal = false;
			globe.Populate("Zeltros", 0, 0.2, 1, 0.5, 0.1, 0, new List<GNSite>());
			string log = Logged("wait 1");
			Assert.DoesNotContain("Exception", log);
			Assert.NotNull(globe.atmoSphere);
			Assert.True(File.Exists(Path.Combine(DataPath, "SavedData", "Textures", "Planet_Zeltros_Height.png")));
			Assert.True(File.Exists(Path.Combine(DataPath, "SavedData", "Textures", "Planet_Zeltros_Diffuse.png")));
		}
	}
}
