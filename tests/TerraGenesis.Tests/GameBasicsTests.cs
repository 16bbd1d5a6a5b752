using System;
using Xunit;

namespace TerraGenesis.Tests
{
	// Rules of the game's own basic classes that the jobs rest on.
	public class GameBasicsTests : PlayerTest
	{
		[Fact]
		public void EffectsDictionarySurvivesASaveAndLoadThroughArchiver()
		{
			GNDictionary effects = new GNDictionary("name", "Trade Route");
			effects.Add("money", "1,500");
			effects.Add("money", "2,000");
			Archiver.Save(effects, "effects");

			GNDictionary loaded = Archiver.LoadDict("effects");
			Assert.Equal("Trade Route", loaded.ValueForKey("name"));
			Assert.Equal(2000, loaded.ValueForKey("money").intValue());
			Assert.Single(loaded.entries, e => e.key == "money");
			Assert.Null(loaded.ValueForKey("heat"));
		}

		[Fact]
		public void LocalizationPicksTheTableByLanguageAndFillsPlaceholders()
		{
			Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
			Assert.Equal("SPIELEN", GNLocalization.stringForKey("PLAY"));
			Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
			Assert.Equal("PLAY", GNLocalization.stringForKey("PLAY"));
			Assert.Equal("Build 3 Hab Units for 50%", GNLocalization.stringForKey("Build %d %@ for %d%%", "3", "Hab Units", "50"));
			Assert.Equal("Mars: 7", GNLocalization.stringForKey("%2$@: %1$d", "7", "Mars"));
		}
	}
}
