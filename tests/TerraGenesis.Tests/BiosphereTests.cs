using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace TerraGenesis.Tests
{
	// The biosphere's jobs (species tables, organism panel, culling, the organism creator, the ecosystem in the tick), run
	// through the game's scenes as the player loads them, and the rules they rest on.
	public class BiosphereTests : PlayerTest
	{
		// Begins a game as NewGameDetailsViewController.startGame does with "Biospheres" picked (the game is made while a
		// menu scene is up, as OrbitSelectionViewController does), then opens the game scene (the rules' tests stay on the menu).
		GNGame BeginGame(string planet = "Lethe", bool biospheres = true, bool play = true)
		{
			Start("PlanetRenderer");
			GNGame game = new GNGame(planet);
			AppDelegate.Instance.setCurrentGame(game);
			if (biospheres) {
				game.isUsingBiospheres = true;
				game.biosphere = new GNBiosphere();
				IEnumerator setup = GNBiosphere.setupBiosphereOnWorld(game);
				while (setup.MoveNext()) { }
			}
			if (play)
				Start("GameViewController");
			return game;
		}

		// Opens the organism creator for a new species of that kingdom, as GameViewController does for "+ Create New Organism".
		GNOrganism OpenCreator(GNOrganismTier tier, GNOrganismGeneType kingdom)
		{
			GNOrganism organism = new GNOrganism();
			organism.tier = tier;
			organism.kingdom = kingdom;
			AppDelegate.Instance.segueObjectValues["OrganismCreationViewController.organism"] = organism;
			SceneManager.LoadScene("OrganismCreationViewController");
			Do("wait 0.5");
			return organism;
		}

		static GNOrganism Species(GNGame game, string name) => game.biosphere.allOrganisms().First(o => o.name == name);

		// The name of the tappable cell that shows this text (the gene table's confirm rows carry their label below an empty title).
		static string CellShowing(string text)
		{
			Transform cell = Host.ActiveObjects().Select(g => g.GetComponent<Text>()).First(t => t && t.text == text).transform;
			while (!cell.GetComponent<Button>())
				cell = cell.parent;
			return cell.name;
		}

		string AddGenes(params string[] genes)
		{
			string said = "";
			foreach (string gene in genes)
				said += Do("tap " + gene, "tap Add Gene");
			return said;
		}

		[Fact]
		public void TheBiosphereHexOpensTheSeaAndLandTablesAndTheHeaderClosesThem()
		{
			BeginGame();
			Do("tap BIOSPHERE", "wait 2");
			string screen = Screen();
			Assert.Contains("\"AQUATIC\"", screen);
			Assert.Contains("\"TERRESTRIAL\"", screen);
			Assert.Contains("Title \"Psychrophiles\"", screen);
			Assert.Contains("Title \"Killer Algae\"", screen);
			Assert.Contains("12 of 37 aquatic species (0 available)", screen);
			Assert.Matches("Subtitle \"HEALTHY \\(100\\) → RAMPANT", screen);
			Assert.Contains("+ Create New Organism", screen);

			Do("call rightButtonTapped", "wait 2");
			Assert.DoesNotContain("\"AQUATIC\"", Screen());
			Assert.DoesNotContain("HexField (faded out)", Screen());
		}

		[Fact]
		public void AGameWithoutBiospheresSaysTheyAreNotSupported()
		{
			BeginGame("Mars", biospheres: false);
			Do("tap BIOSPHERE", "wait 1");
			Assert.Contains("Biospheres Not Supported", Screen());
			Assert.DoesNotContain("\"AQUATIC\"", Screen());
		}

		[Fact]
		public void TappingASpeciesOpensItsPanelAndEachSectionExplainsItself()
		{
			BeginGame();
			Do("tap BIOSPHERE", "wait 2", "tap Psychrophiles");
			string panel = Screen();
			foreach (string part in new[] { "\"PSYCHROPHILES\"", "\"Cold Adapted - Cold Adapted - Cold Adapted\"", "\"TOLERANCE SCORE\"",
				"\"SUPPORT SCORE\"", "\"MODIFIERS\"", "\"NO CONSERVATION\"", "\"PROJECTED HEALTH\"", "\"EFFECTS\"", "\"Archaea\"", "\"Attribute 3\"" })
				Assert.Contains(part, panel);

			Do("tap ENVIRONMENT");
			Assert.Contains("Each of the four terraforming factors is represented here as a tolerance bar", Screen());

			// The header takes the panel away and brings the land table back.
			Do("tap Ok", "call rightButtonTapped", "wait 1");
			Assert.DoesNotContain("\"PSYCHROPHILES\"", Screen());
			Assert.Contains("\"TERRESTRIAL\"", Screen());
		}

		[Fact]
		public void TheCullingSliderLowersProjectedHealthAndShowsItsCost()
		{
			GNGame game = BeginGame();
			GNOrganism psychrophiles = Species(game, "Psychrophiles");
			game.environmentalism = 1;
			Do("tap BIOSPHERE", "wait 2", "tap Psychrophiles", "slide Slider -0.5");

			Assert.Contains("\"Culling: -50% Health\"", Screen());
			Assert.Contains("Label \"150%\"", Screen());	// culture effects on the birth rate, not the culling
			Assert.Contains("\"-5,000c/min\"", Screen());
			Assert.Equal(-0.5, psychrophiles.conservation, 6);
			Assert.Equal(psychrophiles.baseProjectedHealth() * 0.5, psychrophiles.totalProjectedHealth(), 6);

			Do("slide Slider 0.02");
			Assert.Contains("\"NO CONSERVATION\"", Screen());
			Assert.Equal(0, psychrophiles.conservation);
		}

		[Fact]
		public void TheCreatorBuildsASpeciesFromPhylumAndThreeAttributesAndNamesIt()
		{
			GNGame game = BeginGame();
			OpenCreator(GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros);
			Assert.Contains("\"ORGANISM CREATION\"", Screen());
			Assert.Contains("\"SELECT PHYLUM\"", Screen());
			Assert.Contains("Title \"Protozoa\"", Screen());

			Do("tap Ok");
			AddGenes("Protozoa", "Small", "Nocturnal", "Delicate");
			Assert.Contains("\"CONFIRMATION\"", Screen());
			Assert.Contains("\"Small - Nocturnal - Delicate\"", Screen());

			Do("tap " + CellShowing("CONFIRM ORGANISM"));
			Assert.Contains("\"Organism Name\"", Screen());
			string suggested = ((OrganismCreationViewController)Object.FindObjectOfType(typeof(OrganismCreationViewController))).suggestedName;
			Assert.Contains("[type \"" + suggested + "\"]", Screen());
			Assert.Equal(2, suggested.Split(' ').Length);

			Do("type InputField Sporeling", "tap Confirm", "wait 1");
			Assert.Equal("GameViewController", ActiveScene());
			GNOrganism made = Species(game, "Sporeling");
			Assert.Equal(GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroProtozoa, made.phylum);
			Assert.Contains(made, game.biosphere.landMicros);

			// The introduction is shown once.
			OpenCreator(GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros);
			Assert.DoesNotContain("\"ORGANISM CREATION\"", Screen());
			Do("key Escape");
			Assert.Equal("GameViewController", ActiveScene());
		}

		[Fact]
		public void TheCreatorRefusesDuplicatesAndSpeciesThatCannotSurviveAndResets()
		{
			GNGame game = BeginGame();
			OpenCreator(GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros);
			int species = game.biosphere.allOrganisms().Count;

			// Yeast is Fungus with High Metabolism and twice Domesticated: the same genes in any order are the same species.
			Do("tap Ok");
			AddGenes("Fungus", "Domesticated", "High Metabolism", "Domesticated");
			Do("tap " + CellShowing("CONFIRM ORGANISM"));
			Assert.Contains("\"Organism Already Exists\"", Screen());

			Do("tap " + CellShowing("Reset Organism"));
			Assert.Contains("\"SELECT PHYLUM\"", Screen());
			AddGenes("Lichen", "Large", "Large", "Large");
			game.airPressure = 0;
			Do("tap " + CellShowing("CONFIRM ORGANISM"));
			Assert.Contains("\"Organism Cannot Survive\"", Screen());
			Assert.Equal(species, game.biosphere.allOrganisms().Count);

			Do("tap X");
			Assert.Equal("GameViewController", ActiveScene());
		}

		[Fact]
		public void WithoutFreeSlotsCreateNewOrganismSaysSo()
		{
			BeginGame();
			Do("tap BIOSPHERE", "wait 2", "tap + Create New Organism");
			Assert.Contains("\"No Slots Available\"", Screen());
			Assert.Equal("GameViewController", ActiveScene());
		}

		[Fact]
		public void TheEcosystemMovesInTheTickAndASpeciesCanDieOut()
		{
			GNGame game = BeginGame();
			GNOrganism kelp = Species(game, "Giant Kelp");
			GNOrganism crab = Species(game, "Spider Crab");
			Assert.True(kelp.totalProjectedHealth() > 101);
			crab.conservation = -1;
			crab.currentHealth = 0.4;

			Host.Run(42);
			Assert.True(kelp.currentHealth > 100);
			Assert.DoesNotContain(crab, game.biosphere.allOrganisms());
			Assert.Contains(crab, game.biosphere.extinctSpecies);
			Assert.Contains("The last known Spider Crab on Lethe has died.", Screen());
		}

		// Each tolerance is 1 at the middle of the species's range, 0 at its edges and below 0 outside; the total averages the
		// four and is 0 when any of them is not above 0.
		[Fact]
		public void ToleranceScoresPeakMidRangeAndAnyUnbearableFactorZeroesTheTotal()
		{
			GNGame game = BeginGame(play: false);
			GNOrganism psychrophiles = Species(game, "Psychrophiles");
			CGPoint range = psychrophiles.pressureTolerance();

			game.airPressure = (range.x + range.y) / 2;
			Assert.Equal(1, psychrophiles.pressureToleranceScore(), 5);
			double others = psychrophiles.heatToleranceScore() + psychrophiles.oxygenToleranceScore() + psychrophiles.waterToleranceScore();
			Assert.Equal((1 + others) / 4, psychrophiles.totalToleranceScore(), 5);

			game.airPressure = range.x + (range.y - range.x) / 4;
			Assert.Equal(0.5, psychrophiles.pressureToleranceScore(), 5);

			game.airPressure = range.y;
			Assert.Equal(0, psychrophiles.pressureToleranceScore(), 5);
			Assert.Equal(0, psychrophiles.totalToleranceScore());
			Assert.Equal(0, psychrophiles.totalProjectedHealth());
		}

		// Outside its range a species dies at once in the tick, even at full health: extinction popup, removal, the extinct list.
		[Fact]
		public void ASpeciesOutsideItsToleranceDiesAtOnce()
		{
			GNGame game = BeginGame(play: false);
			GNOrganism psychrophiles = Species(game, "Psychrophiles");
			game.airPressure = psychrophiles.pressureTolerance().y * 2;
			Assert.True(psychrophiles.pressureToleranceScore() < 0);

			psychrophiles.incrementWithCount(1);
			Assert.Equal(0, psychrophiles.currentHealth);
			Assert.DoesNotContain(psychrophiles, game.biosphere.seaMicros);
			Assert.Contains(psychrophiles, game.biosphere.extinctSpecies);
			Do("wait 0.5");
			Assert.Contains("\"Extinction\"", Screen());
		}

		// Conservation and culling both cost 10 (shown as 10,000c) a minute at full slider, and scale projected health by (1 + slider).
		[Fact]
		public void CullingAndConservationCostCreditsEachMinute()
		{
			GNGame game = BeginGame(play: false);
			GNOrganism psychrophiles = Species(game, "Psychrophiles");
			Assert.Equal(0, psychrophiles.moneyEffect());
			double natural = psychrophiles.baseProjectedHealth();

			foreach (double slider in new[] { -0.5, 0.3 }) {
				psychrophiles.conservation = slider;
				Assert.Equal(natural * (1 + slider), psychrophiles.totalProjectedHealth(), 6);
				double money = game.money;
				psychrophiles.incrementWithCount(30);
				Assert.Equal(-10 * System.Math.Abs(slider), game.money - money, 6);
			}
		}
	}
}
