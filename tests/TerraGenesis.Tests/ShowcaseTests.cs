using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace TerraGenesis.Tests
{
	// The showcase scenes (trailer, screenshot renderer, planet renderer), each run as its own scene as the player loads it.
	public class ShowcaseTests : PlayerTest
	{
		static Material Surface(string planet) => GameObject.Find(planet).GetComponent<Renderer>().material;

		[Fact]
		public void TheTrailerTurnsAndTerraformsMarsWhileTheCameraZoomsOut()
		{
			Start("Trailer_FirstTrailerRemake");
			Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
			Assert.Contains("Mars Atmosphere", Screen());
			Assert.Equal(1.5f, GameObject.Find("Mars").transform.localScale.x, 4);
			float zoom = camera.orthographicSize;
			float turn = GameObject.Find("Mars").transform.eulerAngles.y;
			Assert.InRange(zoom, 0.35f, 0.37f);

			Do("wait 2");
			Assert.Equal(zoom + 2 * 0.019f, camera.orthographicSize, 2);
			Assert.NotEqual(turn, GameObject.Find("Mars").transform.eulerAngles.y, 1);
			Assert.True(GameObject.Find("Mars Atmosphere").GetComponent<Renderer>().material.GetFloat("OxygenLevel") > 0);

			// The zoom stops at 1; by then the clouds are in and the water rises.
			Host.Run(40);
			Assert.Equal(1f, camera.orthographicSize);
			Assert.True(Surface("Mars").GetFloat("WaterLevel") > 0);
		}

		[Fact]
		public void TheScreenshotRendererHoldsMarsStill()
		{
			Start("Utility_ScreenshotRenderer");
			Assert.Matches("\nMars \\(at [^\n]*\n *Mars Atmosphere \\(at ", Screen());
			Transform mars = GameObject.Find("Mars").transform;
			Assert.Equal(1.5f, mars.localScale.x, 4);
			Assert.Equal(1.53f, GameObject.Find("Mars Atmosphere").transform.localScale.x, 4);
			Assert.NotNull(Surface("Mars").mainTexture);
			Assert.NotNull(Surface("Mars").GetTexture("_BumpMap"));
			Assert.True(Directory.Exists(Path.Combine(DataPath, "SavedData", "Textures")));

			Quaternion before = mars.rotation;
			Do("wait 2");
			Assert.Equal(before, mars.rotation);
		}

		[Fact]
		public void ThePlanetRendererShowsRagnarokTurnedAndClouded()
		{
			Start("PlanetRenderer");
			Assert.Matches("\nRagnarok \\(at [^\n]*\n *Ragnarok Atmosphere \\(at ", Screen());
			Transform ragnarok = GameObject.Find("Ragnarok").transform;
			Assert.Equal(1.75f, ragnarok.localScale.x, 4);
			Assert.Equal(205f, ragnarok.eulerAngles.y, 1);
			Assert.Equal(2.35f, GameObject.Find("Ragnarok Atmosphere").GetComponent<Renderer>().material.GetFloat("CloudLevel"), 4);
			Assert.Equal(1f, Surface("Ragnarok").GetFloat("IceLevel"));
		}
	}
}
