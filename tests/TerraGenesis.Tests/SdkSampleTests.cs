using Xunit;

namespace TerraGenesis.Tests
{
	public class SdkSampleTests : PlayerTest
	{
		[Fact]
		public void SceneTwoButtonLoadsTheSampleScene()
		{
			Start("SceneTwo");
			Assert.Equal("SceneTwo", ActiveScene());
			Do("call OnLoadMainSceneBtn");
			Assert.Equal("Sample", ActiveScene());
			Assert.Contains("Text-Debug", Screen());
		}
	}
}
