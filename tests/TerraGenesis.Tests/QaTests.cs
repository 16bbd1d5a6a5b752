using Xunit;

namespace TerraGenesis.Tests
{
	// Faults found by playing the game through the player (QA pass), guarded through the scenes.
	public class QaTests : PlayerTest
	{
		// As OrbitSelectionViewController.newGameTapped and NewGameDetailsViewController.startGame do.
		GNGame BeginGame()
		{
			Start("MainMenu");
			GNGame game = new GNGame("Mars");
			AppDelegate.Instance.setCurrentGame(game);
			game.setFaction(GNFaction.GNFactionGaia);
			game.difficulty = GNGameDifficulty.GNGameDifficultyNormal;
			Start("GameViewController");
			Do("wait 1");
			return game;
		}

		// Effects fill "%.0f" slots with double.ToString(): for the Gaians the research list showed "-29.900000000000002 biomass".
		[Fact]
		public void ResearchListShowsEffectsRoundedAsTheirFormatAsks()
		{
			BeginGame();
			Do("tap leftButton", "wait 1");
			string screen = Screen();
			Assert.Contains("Subtitle \"-100 heat, -30 biomass, -5,000c\"", screen);
			Assert.Contains("Subtitle \"+12 biomass, -4 water\"", screen);
			Assert.DoesNotContain("00000", screen);
		}

		// "%.1f" gets one decimal; numbers already formatted with separators, and other placeholders, stay as given.
		[Fact]
		public void FormatPlaceholdersGiveNumbersTheirDecimals()
		{
			Assert.Equal("7.4 on the scale", GNLocalization.stringForKey("%.1f on the scale", (7.354248688935409).ToString()));
			Assert.Equal("+1,000,000c and 2.5", GNLocalization.stringForKey("%@%.0fc and %@", "+", "1,000,000", "2.5"));
		}
	}
}
