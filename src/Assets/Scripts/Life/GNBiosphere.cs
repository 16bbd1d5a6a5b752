/*
 * Holds a world's living species in eight lists, split by sea or land terrain and by tier (micro,
 * plant, herbivore, carnivore), plus a list of extinct species and a list of unlocked gene types.
 * addOrganism and removeOrganism route each organism to its list by terrainType() and tier, then
 * re-sort that list by phylum and name. allOrganisms and allOrganismsForTerrain build fresh
 * combined lists, while the per-tier ForTerrain getters hand back the stored lists themselves.
 * setupBiosphereOnWorld seeds a game's biosphere with a fixed roster, and incrementWithCount
 * advances all organisms in ascending tier order. Static helpers build 3D nucleotide and
 * gene-strand models colored by base letter, and UI badges showing micro, plant and animal support
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marked Serializable so Unity's serializer can store the public list fields below with a game;
/// the static helpers and methods carry no state of their own.
/// </summary>
[Serializable]
public class GNBiosphere 
{
	/// <summary>
	/// Sea microbes. Like the seven other live lists below, it is filled only through addOrganism
	/// and emptied through removeOrganism, and both keep it sorted by phylum, then name.
	/// </summary>
	public List<GNOrganism> seaMicros;
	/// <summary>
	/// Sea organisms of the plant tier, kept in phylum-then-name order by sortOrganismArray after
	/// each add or remove.
	/// </summary>
	public List<GNOrganism> seaPlants;
	/// <summary>
	/// Sea herbivores. arrayForTerrainAtIndex returns this list for index 2 on sea terrain.
	/// </summary>
	public List<GNOrganism> seaHerbivores;
	/// <summary>
	/// Sea carnivores. This list also catches any sea organism whose tier is not micro, plant or
	/// herbivore, because addOrganism and removeOrganism use a final else for it.
	/// </summary>
	public List<GNOrganism> seaCarnivores;
	/// <summary>
	/// Land microbes. Any terrain other than sea is treated as land throughout this class, so
	/// organisms of any non-sea terrain type end up in the land lists.
	/// </summary>
	public List<GNOrganism> landMicros;
	/// <summary>
	/// Land plants, returned by plantsForTerrain and by arrayForTerrainAtIndex with index 1 when
	/// the terrain is not sea.
	/// </summary>
	public List<GNOrganism> landPlants;
	/// <summary>
	/// Land herbivores, returned by herbivoresForTerrain for any non-sea terrain.
	/// </summary>
	public List<GNOrganism> landHerbivores;
	/// <summary>
	/// Land carnivores and any land organism whose tier is not micro, plant or herbivore.
	/// </summary>
	public List<GNOrganism> landCarnivores;
	/// <summary>
	/// Organisms passed to removeOrganism, in the order they were removed. Nothing in this class
	/// takes entries out again, and randomExtinctOrganism picks from it.
	/// </summary>
	public List<GNOrganism> extinctSpecies;

	/// <summary>
	/// Gene types the player may use. hasUnlockedGene answers from this list by a plain Contains
	/// check.
	/// </summary>
	public List<GNOrganismGeneType> genesUnlocked;

	/// <summary>
	/// Creates every list empty, so a new biosphere has no organisms until setupBiosphereOnWorld or
	/// addOrganism fills it, and then seeds the unlocked genes.
	/// </summary>
	public GNBiosphere()
	{
		seaMicros = new List<GNOrganism>();
		seaPlants = new List<GNOrganism>();
		seaHerbivores = new List<GNOrganism>();
		seaCarnivores = new List<GNOrganism>();
		landMicros = new List<GNOrganism>();
		landPlants = new List<GNOrganism>();
		landHerbivores = new List<GNOrganism>();
		landCarnivores = new List<GNOrganism>();
		extinctSpecies = new List<GNOrganism>();
		genesUnlocked = new List<GNOrganismGeneType>();

		// Casts the integers 0 through 5 to gene types. The cast compiles whether or not the enum
		// names those values.
		for (int i = 0; i < 6; ++i)
		{
			genesUnlocked.addObjectIfAbsent((GNOrganismGeneType)i);
		}

		// Adds three named gene types on top of the integer range, so these are unlocked even if
		// their underlying values fall outside the casts.
		genesUnlocked.addObjectIfAbsent(GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros);
		genesUnlocked.addObjectIfAbsent(GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroArchaea);
		genesUnlocked.addObjectIfAbsent(GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroCyanobacteria);

		// Casts integers 0 through 63 to gene types. This range covers the values from the first
		// loop, so the list ends up holding the gene types for all of 0 to 63 plus the three named
		// ones above.
		for (int i = 0; i < 64; ++i)
		{
			genesUnlocked.addObjectIfAbsent((GNOrganismGeneType)i);
		}
	}

	/// <summary>
	/// Builds a dumbbell-shaped model of one base: an empty root named "nucleotide", a thin
	/// cylinder bar and two small spheres, all sharing one new Standard-shader material whose color
	/// comes from colorForNucleotide.
	/// </summary>
	public static GameObject nucleotideForGene(String geneString)
	{
		// The root is created at the world origin, so the world positions set on the children
		// below also equal their positions relative to the root.
		GameObject gameObject = new GameObject("nucleotide");
		GameObject center = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		center.transform.SetParent(gameObject.transform);
		center.name = "barCenterNode";

		// The cylinder is narrow in x and z. Rotating it 90 degrees about z lays its long axis
		// along x, so it spans the gap between the spheres.
		center.transform.localScale = new Vector3(0.03f, 0.1f, 0.03f);
		center.transform.position = new Vector3(0, 0, 0);
		center.transform.eulerAngles = new Vector3(0f,0f,90f);

		// The spheres sit at x of minus 0.1 and plus 0.1, one at each end of the horizontal bar.
		GameObject left = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		left.transform.SetParent(gameObject.transform);
		left.name = "leftSphereNode";

		left.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		left.transform.position = new Vector3(-0.1f, 0, 0);

		GameObject right = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		right.transform.SetParent(gameObject.transform);
		right.name = "rightSphereNode";

		right.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		right.transform.position = new Vector3(0.1f, 0, 0);

		// One material object is assigned to all three renderers, so changing its color later
		// recolors the whole nucleotide at once. recolorNucleotide instead swaps in a fresh
		// material.
		Material material = new Material(Shader.Find("Standard"));
		material.color = colorForNucleotide(geneString);

		center.GetComponent<Renderer>().material = material;
		left.GetComponent<Renderer>().material = material;
		right.GetComponent<Renderer>().material = material;

		return gameObject;
	}

	/// <summary>
	/// Maps a one-letter base to a color: A red, T yellow, G green, C blue. The comparison is an
	/// exact, case-sensitive string match, so "a", a longer string or null all fall through to the
	/// dark gray fallback.
	/// </summary>
	public static Color colorForNucleotide(String geneString)
	{
		if (geneString == "A") {
			return Color.red;
		} else if (geneString == "T") {
			return Color.yellow;
		} else if (geneString == "G") {
			return Color.green;
		} else if (geneString == "C") {
			return Color.blue;
		}
		// Fallback color for anything that is not exactly A, T, G or C, taken from darkGray()
		// applied to red.
		return Color.red.darkGray();
	}

	/// <summary>
	/// Builds one three-rung strand from the first three characters of geneString, one nucleotide
	/// per character. A string shorter than three characters makes Substring throw
	/// ArgumentOutOfRangeException, and characters after the third are ignored.
	/// </summary>
	public static GameObject geneStrandForGene(String geneString)
	{
		// Each rung is named so that recolorGeneStrandForGene can find it again as a child of the
		// returned object.
		GameObject firstRung = nucleotideForGene(geneString.Substring(0, 1));
		firstRung.name = "firstRung";
		GameObject secondRung = nucleotideForGene(geneString.Substring(1, 1));
		secondRung.name = "secondRung";
		GameObject thirdRung = nucleotideForGene(geneString.Substring(2, 1));
		thirdRung.name = "thirdRung";

		// The rungs stack top to bottom at y of 0.05, 0 and minus 0.05. Each step down turns 14
		// degrees further about the vertical axis, giving a twisted ladder.
		firstRung.transform.position = new Vector3(0, 0.05f, 0);
		thirdRung.transform.position = new Vector3(0, -0.05f, 0);

		firstRung.transform.eulerAngles = new Vector3(0f, -14f, 0f);
		thirdRung.transform.eulerAngles = new Vector3(0f, 14f, 0f);

		// The parent is created at the origin after the rungs are placed. Because it has identity
		// position and rotation, parenting keeps each rung's offset and twist as its local
		// transform.
		GameObject gameObject = new GameObject("geneStrand");

		firstRung.transform.SetParent(gameObject.transform);
		secondRung.transform.SetParent(gameObject.transform);
		thirdRung.transform.SetParent(gameObject.transform);

		return gameObject;
	}

	/// <summary>
	/// Places a strand as step number index of a larger helix. It raises the strand 0.15 per index
	/// and turns it minus 42 degrees per index.
	/// </summary>
	public static GameObject geneStrandForGeneAtIndex(String geneString, Int32 index)
	{
		GameObject gameObject = geneStrandForGene(geneString);

		// The 0.15 and 42 are three times the rung spacing of 0.05 and the rung twist of 14, so
		// the helix stays even across strands. For example, strand 0's top rung is at y 0.05
		// turned minus 14 degrees, and strand 1's bottom rung is at y 0.1 turned minus 28 degrees:
		// one more 0.05 rise and minus 14 degree turn.
		gameObject.transform.position = new Vector3(0, 0.15f * index, 0);
		gameObject.transform.eulerAngles = new Vector3(0f, -42f * index, 0f);

		return gameObject;
	}

	/// <summary>
	/// Recolors an existing strand in place instead of rebuilding it. It looks up the rungs by the
	/// names set in geneStrandForGene, so the object must have been built there. As with building,
	/// geneString needs at least three characters.
	/// </summary>
	public static void recolorGeneStrandForGene(GameObject geneStrand, String geneString)
	{
		recolorNucleotide(geneStrand.GetChildGameObject("firstRung"), geneString.Substring(0, 1));
		recolorNucleotide(geneStrand.GetChildGameObject("secondRung"), geneString.Substring(1, 1));
		recolorNucleotide(geneStrand.GetChildGameObject("thirdRung"), geneString.Substring(2, 1));
	}

	/// <summary>
	/// Replaces the material on the bar and both spheres of one nucleotide with a new Standard
	/// material in the base's color. The child names must match the ones nucleotideForGene assigns.
	/// </summary>
	public static void recolorNucleotide(GameObject nucleotide, String geneString)
	{
		Material material = new Material(Shader.Find("Standard"));
		material.color = colorForNucleotide(geneString);

		nucleotide.GetChildGameObject("barCenterNode").GetComponent<Renderer>().material = material;
		nucleotide.GetChildGameObject("leftSphereNode").GetComponent<Renderer>().material = material;
		nucleotide.GetChildGameObject("rightSphereNode").GetComponent<Renderer>().material = material;
	}

	/// <summary>
	/// Fills game.biosphere with a fixed starting roster through addOrganism, then sets every
	/// organism's health to 100. The coroutine hits yield break only at the end, so its whole body
	/// runs on the first MoveNext with no frame gaps.
	/// </summary>
	public static IEnumerator setupBiosphereOnWorld(GNGame game)
	{
		// MICROS

		// sea
		game.biosphere.addOrganism(new GNOrganism("Psychrophiles", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroArchaea, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance}));
		// Each call gives a display name, a tier, a kingdom gene, a phylum gene and a list of
		// three attribute genes; genes may repeat within that list. addOrganism files the new
		// organism and re-sorts the target list every time, so the stored lists end up in
		// phylum-then-name order rather than in the order written here.
		game.biosphere.addOrganism(new GNOrganism("Thermophiles", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroArchaea, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance}));

		// A different phylum within the same sea micro kingdom. sortOrganismArray orders by phylum
		// first, so these entries are grouped apart from the archaea above once sorted.
		game.biosphere.addOrganism(new GNOrganism("Anabaena", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroCyanobacteria, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing, GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing, GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing}));
		game.biosphere.addOrganism(new GNOrganism("Lyngbya", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroCyanobacteria, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeInfectious, GNOrganismGeneType.GNOrganismGeneTypeAttributeInfectious}));
		game.biosphere.addOrganism(new GNOrganism("Oscillatoria", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroCyanobacteria, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Stromatolite", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroCyanobacteria, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowOxygenTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));

		game.biosphere.addOrganism(new GNOrganism("Coscinodiscophyceae", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroDiatom, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowMetabolism}));
		game.biosphere.addOrganism(new GNOrganism("Large Diatom", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroDiatom, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism}));
		game.biosphere.addOrganism(new GNOrganism("Pennales", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroDiatom, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism}));

		game.biosphere.addOrganism(new GNOrganism("Large Plankton", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroPlankton, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));
		game.biosphere.addOrganism(new GNOrganism("Phytoplankton", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroPlankton, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributePhotosynthetic, GNOrganismGeneType.GNOrganismGeneTypeAttributePhotosynthetic}));
		game.biosphere.addOrganism(new GNOrganism("Zooplankton", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroPlankton, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism}));

		// PLANTS

		// sea
		game.biosphere.addOrganism(new GNOrganism("Stonewort", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantStonewort, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighWaterTolerance}));
		// Plant-tier sea organisms go to seaPlants, provided terrainType() reports sea for this
		// kingdom.
		game.biosphere.addOrganism(new GNOrganism("Chlorella", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantGreenAlgae, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributePhotosynthetic, GNOrganismGeneType.GNOrganismGeneTypeAttributePhotosynthetic, GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall}));
		game.biosphere.addOrganism(new GNOrganism("Green Algae", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantGreenAlgae, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributePhotosynthetic}));
		game.biosphere.addOrganism(new GNOrganism("Killer Algae", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantGreenAlgae, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeInvasive, GNOrganismGeneType.GNOrganismGeneTypeAttributeInvasive}));
		game.biosphere.addOrganism(new GNOrganism("Marimo", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantGreenAlgae, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeDelicate}));
		game.biosphere.addOrganism(new GNOrganism("Watermelon Snow", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantGreenAlgae, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance}));

		game.biosphere.addOrganism(new GNOrganism("Giant Kelp", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantKelp, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));
		game.biosphere.addOrganism(new GNOrganism("Macrocystis", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantKelp, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism}));
		game.biosphere.addOrganism(new GNOrganism("Sargassum", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantKelp, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance}));

		game.biosphere.addOrganism(new GNOrganism("Seaweed", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantSeaweed, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeInvasive, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated}));
		game.biosphere.addOrganism(new GNOrganism("Wakame", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantSeaweed, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeInvasive, GNOrganismGeneType.GNOrganismGeneTypeAttributeFruitBearing}));

		// animals

		// sea
		game.biosphere.addOrganism(new GNOrganism("Soft Coral", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalCoral, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeDelicate, GNOrganismGeneType.GNOrganismGeneTypeAttributeDelicate}));
		// From here the sea animal kingdom is used with herbivore tier, so these entries land in
		// seaHerbivores.
		game.biosphere.addOrganism(new GNOrganism("Stony Coral", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalCoral, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeDelicate}));
		game.biosphere.addOrganism(new GNOrganism("Shrimp", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalCrustacean, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated}));
		game.biosphere.addOrganism(new GNOrganism("Parrotfish", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalFish, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Reef Fish", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalFish, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance}));
		game.biosphere.addOrganism(new GNOrganism("Manatee", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));
		game.biosphere.addOrganism(new GNOrganism("Whale", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));
		game.biosphere.addOrganism(new GNOrganism("Sea Turtle", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalReptile, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		// The same sea animal kingdom with carnivore tier, so from here entries are routed to
		// seaCarnivores.
		game.biosphere.addOrganism(new GNOrganism("Spider Crab", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalCrustacean, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeScavenger}));
		game.biosphere.addOrganism(new GNOrganism("Salmon", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalFish, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated}));
		game.biosphere.addOrganism(new GNOrganism("Tuna", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalFish, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated}));
		game.biosphere.addOrganism(new GNOrganism("Seal", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior}));
		game.biosphere.addOrganism(new GNOrganism("Shark", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism}));
		game.biosphere.addOrganism(new GNOrganism("Crocodile", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalReptile, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));

		// land
		game.biosphere.addOrganism(new GNOrganism("Frankia", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroArchaea, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing, GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing, GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing}));
		// Land micros below reuse a sea micro phylum gene with the land micro kingdom. Routing in
		// addOrganism depends only on terrainType() and tier, not on the phylum name.
		game.biosphere.addOrganism(new GNOrganism("Nocardia", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroArchaea, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeInfectious, GNOrganismGeneType.GNOrganismGeneTypeAttributeAirborne}));
		game.biosphere.addOrganism(new GNOrganism("Soil Bacteria", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroArchaea, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing, GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing}));
		game.biosphere.addOrganism(new GNOrganism("Streptomyces", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroArchaea, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing, GNOrganismGeneType.GNOrganismGeneTypeAttributeAirborne, GNOrganismGeneType.GNOrganismGeneTypeAttributeInfectious}));

		game.biosphere.addOrganism(new GNOrganism("Arctic Lichen", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroLichen, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall}));
		game.biosphere.addOrganism(new GNOrganism("Crustose", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroLichen, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Tree Lichen", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroLichen, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));

		game.biosphere.addOrganism(new GNOrganism("Black Mold", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroFungus, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributePoisonous, GNOrganismGeneType.GNOrganismGeneTypeAttributePoisonous, GNOrganismGeneType.GNOrganismGeneTypeAttributeInvasive}));
		game.biosphere.addOrganism(new GNOrganism("Bracket Fungus", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroFungus, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Honey Mushroom", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroFungus, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));
		game.biosphere.addOrganism(new GNOrganism("Yeast", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroFungus, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated}));

		game.biosphere.addOrganism(new GNOrganism("Malaria", GNOrganismTier.GNOrganismTierMicro, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroProtozoa, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributePoisonous, GNOrganismGeneType.GNOrganismGeneTypeAttributeInfectious, GNOrganismGeneType.GNOrganismGeneTypeAttributePoisonous}));

		// Land plant entries go to landPlants through the non-sea branch of addOrganism.
		game.biosphere.addOrganism(new GNOrganism("Bamboo", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantGrass, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism}));
		game.biosphere.addOrganism(new GNOrganism("Cereal Grains", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantGrass, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated, GNOrganismGeneType.GNOrganismGeneTypeAttributeCashCrop, GNOrganismGeneType.GNOrganismGeneTypeAttributeFruitBearing}));
		game.biosphere.addOrganism(new GNOrganism("Lawn Grass", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantGrass, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated}));
		game.biosphere.addOrganism(new GNOrganism("Tussock", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantGrass, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));

		game.biosphere.addOrganism(new GNOrganism("Sheet Moss", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantMoss, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated}));
		game.biosphere.addOrganism(new GNOrganism("Tree Moss", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantMoss, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighWaterTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));

		game.biosphere.addOrganism(new GNOrganism("Flowerbush", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantShrub, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeFlowering, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeCashCrop}));
		game.biosphere.addOrganism(new GNOrganism("Hedge", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantShrub, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated, GNOrganismGeneType.GNOrganismGeneTypeAttributeCashCrop}));
		game.biosphere.addOrganism(new GNOrganism("Ivy", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantShrub, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated, GNOrganismGeneType.GNOrganismGeneTypeAttributeInvasive, GNOrganismGeneType.GNOrganismGeneTypeAttributeFlowering}));

		game.biosphere.addOrganism(new GNOrganism("Maple", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantTree, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeDeciduous, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Palm", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantTree, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighWaterTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeFruitBearing}));
		game.biosphere.addOrganism(new GNOrganism("Pine", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantTree, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeCashCrop}));
		game.biosphere.addOrganism(new GNOrganism("Redwood", GNOrganismTier.GNOrganismTierPlant, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantTree, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));

		// Herbivore-tier land animals fill landHerbivores.
		game.biosphere.addOrganism(new GNOrganism("Parrot", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalBird, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Ant", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalInsect, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior, GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior}));
		game.biosphere.addOrganism(new GNOrganism("Bee", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalInsect, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeFlying, GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior}));
		game.biosphere.addOrganism(new GNOrganism("Beaver", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHighWaterTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighWaterTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributePairBonding}));
		game.biosphere.addOrganism(new GNOrganism("Camel", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowWaterTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowWaterTolerance}));
		game.biosphere.addOrganism(new GNOrganism("Deer", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Elephant", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));
		game.biosphere.addOrganism(new GNOrganism("Horse", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Iguana", GNOrganismTier.GNOrganismTierHerbivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalReptile, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowMetabolism, GNOrganismGeneType.GNOrganismGeneTypeAttributeHighWaterTolerance}));

		// Carnivore-tier land animals fill landCarnivores.
		game.biosphere.addOrganism(new GNOrganism("Tree Frog", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalAmphibian, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributePoisonous}));
		game.biosphere.addOrganism(new GNOrganism("Bird of Prey", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalBird, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeFlying, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful}));
		game.biosphere.addOrganism(new GNOrganism("Beetle", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalInsect, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributeInvasive}));
		game.biosphere.addOrganism(new GNOrganism("Bear", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge}));
		game.biosphere.addOrganism(new GNOrganism("Big Cat", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge, GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior}));
		game.biosphere.addOrganism(new GNOrganism("Wolf", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance, GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior, GNOrganismGeneType.GNOrganismGeneTypeAttributeNocturnal}));
		game.biosphere.addOrganism(new GNOrganism("Snake", GNOrganismTier.GNOrganismTierCarnivore, GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals,
			GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalReptile, new List<GNOrganismGeneType>
			{
				GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall, GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful, GNOrganismGeneType.GNOrganismGeneTypeAttributePoisonous}));

		// allOrganisms returns a newly built list, so this sort orders only that temporary copy.
		// The eight stored lists keep their phylum-then-name order.
		game.biosphere.allOrganisms().Sort((a, b) => a.tier.CompareTo(b.tier));
		// addOrganism started each organism at health 1; this loop raises all of them to 100 once
		// the roster is complete. Organisms added later through addOrganism still start at 1.
		foreach (GNOrganism organism in game.biosphere.allOrganisms())
		{
			organism.currentHealth = 100;
		}
		yield break;
	}

	/// <summary>
	/// Runs incrementWithCountCoroutine through the app's StartChildCoroutine instead of calling it
	/// directly, so the caller does not have to be a MonoBehaviour.
	/// </summary>
	public void incrementWithCount(Int32 iterationCount)
	{
		AppDelegate.Instance.StartChildCoroutine(incrementWithCountCoroutine(iterationCount));
	}

	/// <summary>
	/// Advances every organism by iterationCount steps, passing the count on to each organism's own
	/// incrementWithCount.
	/// </summary>
	public IEnumerator incrementWithCountCoroutine(Int32 iterationCount)
	{
		List<GNOrganism> allOrganisms = this.allOrganisms();
		// The sort works on a fresh combined list, so it changes only the processing order, not
		// the stored lists. Lower tier values go first, so, for example, all micros are processed
		// before any carnivore. List.Sort is not stable, so the order within one tier is not
		// guaranteed.
		allOrganisms.Sort((a, b) => a.tier.CompareTo(b.tier));
		// The list was captured before the loop, so organisms that are added or removed from the
		// stored lists during the increments do not change this pass.
		foreach (GNOrganism organism in allOrganisms)
		{
			organism.incrementWithCount(iterationCount);
		}
		yield break;
	}

	/// <summary>
	/// Files an organism into one of the eight lists by terrain and tier, then re-sorts that list.
	/// Health is reset to 1 on every call, even for an organism that was already alive. The same
	/// object can be added twice, because nothing checks for duplicates here; organismExists is the
	/// separate check.
	/// </summary>
	public void addOrganism(GNOrganism organism)
	{
		organism.currentHealth = 1;

		// Only the sea terrain type goes to the sea lists; every other terrain value takes the
		// land branch.
		if (organism.terrainType() == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
		{
			if (organism.tier == GNOrganismTier.GNOrganismTierMicro)
			{
				seaMicros.Add(organism);
				// Re-sorting after each insert keeps the list in phylum-then-name order. With n
				// entries this costs a full sort per add, which matters only for large lists.
				sortOrganismArray(seaMicros);
			} else if (organism.tier == GNOrganismTier.GNOrganismTierPlant)
			{
				seaPlants.Add(organism);
				sortOrganismArray(seaPlants);
			} else if (organism.tier == GNOrganismTier.GNOrganismTierHerbivore)
			{
				seaHerbivores.Add(organism);
				sortOrganismArray(seaHerbivores);
			} else
			{
				seaCarnivores.Add(organism);
				sortOrganismArray(seaCarnivores);
			}
		} else
		{
			if (organism.tier == GNOrganismTier.GNOrganismTierMicro)
			{
				landMicros.Add(organism);
				sortOrganismArray(landMicros);
			} else if (organism.tier == GNOrganismTier.GNOrganismTierPlant)
			{
				landPlants.Add(organism);
				sortOrganismArray(landPlants);
			} else if (organism.tier == GNOrganismTier.GNOrganismTierHerbivore)
			{
				landHerbivores.Add(organism);
				sortOrganismArray(landHerbivores);
			} else
			{
				landCarnivores.Add(organism);
				sortOrganismArray(landCarnivores);
			}
		}
	}

	/// <summary>
	/// Records the organism as extinct, then takes it out of the list chosen by the same terrain
	/// and tier rules as addOrganism.
	/// </summary>
	public void removeOrganism(GNOrganism organism)
	{
		// The organism is appended to extinctSpecies before the removal and whether or not it was
		// found. Removing an organism that is not in its list still records it as extinct, and
		// removing it twice records it twice.
		extinctSpecies.Add(organism);

		// Terrain and tier must match what they were when the organism was added. If either
		// changed, the lookup picks a different list, List.Remove returns false, and the original
		// list keeps the organism.
		if (organism.terrainType() == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
		{
			if (organism.tier == GNOrganismTier.GNOrganismTierMicro)
			{
				// List.Remove deletes only the first matching reference. The re-sort that follows
				// leaves the order unchanged, because removing an entry does not disturb a sorted
				// list.
				seaMicros.Remove(organism);
				sortOrganismArray(seaMicros);
			} else if (organism.tier == GNOrganismTier.GNOrganismTierPlant)
			{
				seaPlants.Remove(organism);
				sortOrganismArray(seaPlants);
			} else if (organism.tier == GNOrganismTier.GNOrganismTierHerbivore)
			{
				seaHerbivores.Remove(organism);
				sortOrganismArray(seaHerbivores);
			} else
			{
				seaCarnivores.Remove(organism);
				sortOrganismArray(seaCarnivores);
			}
		} else
		{
			if (organism.tier == GNOrganismTier.GNOrganismTierMicro)
			{
				landMicros.Remove(organism);
				sortOrganismArray(landMicros);
			} else if (organism.tier == GNOrganismTier.GNOrganismTierPlant)
			{
				landPlants.Remove(organism);
				sortOrganismArray(landPlants);
			} else if (organism.tier == GNOrganismTier.GNOrganismTierHerbivore)
			{
				landHerbivores.Remove(organism);
				sortOrganismArray(landHerbivores);
			} else
			{
				landCarnivores.Remove(organism);
				sortOrganismArray(landCarnivores);
			}
		}
	}

	/// <summary>
	/// Picks from a freshly combined list of all live organisms, so every living organism across
	/// terrains and tiers is a candidate. What happens on an empty biosphere depends on
	/// randomObject.
	/// </summary>
	public GNOrganism randomOrganism()
	{
		return allOrganisms().randomObject();
	}

	/// <summary>
	/// Picks from the extinct list. An organism removed more than once appears more than once here
	/// and so is more likely to be chosen.
	/// </summary>
	public GNOrganism randomExtinctOrganism()
	{
		return extinctSpecies.randomObject();
	}

	/// <summary>
	/// Sorts the given list in place by phylum, then by name within the same phylum. Names are
	/// compared with string.CompareTo, which uses culture-sensitive ordering. For example, in the
	/// same phylum "Green Algae" comes before "Killer Algae", which comes before "Marimo".
	/// </summary>
	public void sortOrganismArray(List<GNOrganism> array)
	{
		array.Sort((a, b) =>
		{
			int result = a.phylum.CompareTo(b.phylum);
			// A phylum comparison of 0 means the two share a phylum, so the name breaks the tie;
			// any other result is returned as is.
			return result != 0 ? result : a.name.CompareTo(b.name);
		});
	}

	/// <summary>
	/// Returns a fixed minimum count per tier: 4 for micros, 3 for plants, 2 for herbivores, and 1
	/// for carnivores or any other tier value.
	/// </summary>
	public Int32 minimumOrganismsForTier(GNOrganismTier tier)
	{
		if (tier == GNOrganismTier.GNOrganismTierMicro)
		{
			return 4;
		} else if (tier == GNOrganismTier.GNOrganismTierPlant)
		{
			return 3;
		} else if (tier == GNOrganismTier.GNOrganismTierHerbivore)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Concatenates the eight live lists into a new list: sea before land, and micro, plant,
	/// herbivore, carnivore within each terrain. Callers may sort or change the result without
	/// touching the stored lists, but the organism objects themselves are shared. extinctSpecies is
	/// not included.
	/// </summary>
	public List<GNOrganism> allOrganisms()
	{
		List<GNOrganism> result = new List<GNOrganism>();
		result.AddRange(seaMicros);
		result.AddRange(seaPlants);
		result.AddRange(seaHerbivores);
		result.AddRange(seaCarnivores);
		result.AddRange(landMicros);
		result.AddRange(landPlants);
		result.AddRange(landHerbivores);
		result.AddRange(landCarnivores);
		return result;
	}

	/// <summary>
	/// Same as allOrganisms but restricted to one terrain. Any value other than sea returns the
	/// four land lists. The result is a new list each call, and its Count is what
	/// slotsAvailableForTerrain and the support sums rely on.
	/// </summary>
	public List<GNOrganism> allOrganismsForTerrain(GNOrganismTerrainType terrainType)
	{
		List<GNOrganism> result = new List<GNOrganism>();
		if (terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
		{
			result.AddRange(seaMicros);
			result.AddRange(seaPlants);
			result.AddRange(seaHerbivores);
			result.AddRange(seaCarnivores);
		} else
		{
			result.AddRange(landMicros);
			result.AddRange(landPlants);
			result.AddRange(landHerbivores);
			result.AddRange(landCarnivores);
		}
		return result;
	}

	/// <summary>
	/// Reports whether a living organism has the same kingdom, the same phylum and the same three
	/// attributes in any order. The name is not compared, so this detects a duplicate genome under
	/// a different name.
	/// </summary>
	public Boolean organismExists(GNOrganism organism)
	{
		foreach (GNOrganism o in allOrganisms())
		{
			// The six alternatives cover all orderings of three attributes, so the test amounts to
			// comparing the attributes as multisets. For example, attributes Large, Large,
			// Beautiful match Beautiful, Large, Large through the fifth alternative. && binds
			// tighter than ||, so each alternative groups its three equalities without extra
			// parentheses.
			if (o.kingdom == organism.kingdom && o.phylum == organism.phylum &&
				(o.attribute1 == organism.attribute1 && o.attribute2 == organism.attribute2 && o.attribute3 == organism.attribute3 ||
				o.attribute1 == organism.attribute1 && o.attribute2 == organism.attribute3 && o.attribute3 == organism.attribute2 ||
				o.attribute1 == organism.attribute2 && o.attribute2 == organism.attribute1 && o.attribute3 == organism.attribute3 ||
				o.attribute1 == organism.attribute2 && o.attribute2 == organism.attribute3 && o.attribute3 == organism.attribute1 ||
				o.attribute1 == organism.attribute3 && o.attribute2 == organism.attribute2 && o.attribute3 == organism.attribute1 ||
				o.attribute1 == organism.attribute3 && o.attribute2 == organism.attribute1 && o.attribute3 == organism.attribute2))
			{
				// Returns on the first match, so the organism being checked also counts as
				// existing if it is already in the biosphere.
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Exact, case-sensitive name lookup across all living organisms; extinct names are not
	/// considered, so a name can be reused once its owner is removed.
	/// </summary>
	public Boolean organismExistsWithName(String name)
	{
		foreach (GNOrganism o in allOrganisms())
		{
			if (o.name == name)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A plain membership test on genesUnlocked.
	/// </summary>
	public Boolean hasUnlockedGene(GNOrganismGeneType gene)
	{
		return genesUnlocked.Contains(gene);
	}

	/// <summary>
	/// Maps a column index to a tier list for the terrain: 0 micros, 1 plants, 2 herbivores. Any
	/// other value, including negatives and numbers above 3, returns carnivores.
	/// </summary>
	public List<GNOrganism> arrayForTerrainAtIndex(GNOrganismTerrainType terrainType, Int32 index)
	{
		if (index == 0)
		{
			// micros
			return microsForTerrain(terrainType);
		} else if (index == 1)
		{
			// plants
			return plantsForTerrain(terrainType);
		} else if (index == 2)
		{
			// herbivores
			return herbivoresForTerrain(terrainType);
		} else
		{
			// carnivores
			return carnivoresForTerrain(terrainType);
		}
	}

	/// <summary>
	/// Returns the stored list itself, not a copy, so a caller that adds to it directly skips the
	/// sorting and health reset done by addOrganism.
	/// </summary>
	public List<GNOrganism> microsForTerrain(GNOrganismTerrainType terrainType)
	{
		if (terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
		{
			return seaMicros;
		}
		return landMicros;
	}

	/// <summary>
	/// Returns the stored plant list for sea, or the land one for any other terrain. Like the other
	/// getters it hands back the live list.
	/// </summary>
	public List<GNOrganism> plantsForTerrain(GNOrganismTerrainType terrainType)
	{
		if (terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
		{
			return seaPlants;
		}
		return landPlants;
	}

	/// <summary>
	/// Returns the stored herbivore list for the terrain without copying.
	/// </summary>
	public List<GNOrganism> herbivoresForTerrain(GNOrganismTerrainType terrainType)
	{
		if (terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
		{
			return seaHerbivores;
		}
		return landHerbivores;
	}

	/// <summary>
	/// Returns the stored carnivore list, which also holds any organism with a tier outside the
	/// first three.
	/// </summary>
	public List<GNOrganism> carnivoresForTerrain(GNOrganismTerrainType terrainType)
	{
		if (terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
		{
			return seaCarnivores;
		}
		return landCarnivores;
	}

	/// <summary>
	/// Free species slots for a terrain: the current game's slot count for that terrain minus the
	/// number of living organisms there, floored at zero. For example, 10 slots with 7 organisms
	/// gives 3, and 10 slots with 12 organisms gives 0 instead of minus 2.
	/// </summary>
	public Int32 slotsAvailableForTerrain(GNOrganismTerrainType terrainType)
	{
		if (terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
		{
			// The slot count is cast to float so that Mathf.Max and Mathf.RoundToInt can be used.
			// Any value other than sea reads terrestrialSpeciesSlots in the else branch.
			return Mathf.RoundToInt(Mathf.Max(0f, (float)AppDelegate.Instance.currentGame.aquaticSpeciesSlots() - this.allOrganismsForTerrain(terrainType).Count));
		} else
		{
			return Mathf.RoundToInt(Mathf.Max(0f, (float)AppDelegate.Instance.currentGame.terrestrialSpeciesSlots() - this.allOrganismsForTerrain(terrainType).Count));
		}
	}

	/// <summary>
	/// Total micro support demanded by all living organisms on the terrain, summed from each
	/// organism's microSupportRequired. An empty terrain gives 0.
	/// </summary>
	public Double microSupportRequiredForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.microSupportRequired();
		}
		return result;
	}

	/// <summary>
	/// Total micro support actually met for the terrain's organisms, summed from microSupportMet.
	/// This is the "used" figure that microSupportAvailableForTerrain subtracts.
	/// </summary>
	public Double microSupportUsedForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.microSupportMet();
		}
		return result;
	}

	/// <summary>
	/// Total micro support that the terrain's organisms provide, summed from each one's
	/// microSupportOffered.
	/// </summary>
	public Double microSupportOfferedForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.microSupportOffered();
		}
		return result;
	}

	/// <summary>
	/// Offered minus used micro support. The result is not clamped, so if used exceeds offered a
	/// negative value is returned. For example, 12 offered and 9 used gives 3.
	/// </summary>
	public Double microSupportAvailableForTerrain(GNOrganismTerrainType terrainType)
	{
		return microSupportOfferedForTerrain(terrainType) - microSupportUsedForTerrain(terrainType);
	}

	/// <summary>
	/// Sums each organism's plantSupportRequired on the terrain, following the same pattern as the
	/// micro sums.
	/// </summary>
	public Double plantSupportRequiredForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.plantSupportRequired();
		}
		return result;
	}

	/// <summary>
	/// Plant support met across the terrain, the "used" half of plantSupportAvailableForTerrain.
	/// </summary>
	public Double plantSupportUsedForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.plantSupportMet();
		}
		return result;
	}

	/// <summary>
	/// Plant support provided by the terrain's organisms.
	/// </summary>
	public Double plantSupportOfferedForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.plantSupportOffered();
		}
		return result;
	}

	/// <summary>
	/// Offered minus used plant support, with no lower bound applied here.
	/// </summary>
	public Double plantSupportAvailableForTerrain(GNOrganismTerrainType terrainType)
	{
		return plantSupportOfferedForTerrain(terrainType) - plantSupportUsedForTerrain(terrainType);
	}

	/// <summary>
	/// Sums animalSupportRequired over the terrain's organisms. Herbivores and carnivores are not
	/// separated at this level.
	/// </summary>
	public Double animalSupportRequiredForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.animalSupportRequired();
		}
		return result;
	}

	/// <summary>
	/// Animal support met across the terrain, the "used" figure for the animal balance.
	/// </summary>
	public Double animalSupportUsedForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.animalSupportMet();
		}
		return result;
	}

	/// <summary>
	/// Animal support offered by all organisms on the terrain.
	/// </summary>
	public Double animalSupportOfferedForTerrain(GNOrganismTerrainType terrainType)
	{
		Double result = 0;
		foreach (GNOrganism organism in allOrganismsForTerrain(terrainType))
		{
			result += organism.animalSupportOffered();
		}
		return result;
	}

	/// <summary>
	/// Offered minus used animal support. As with the micro and plant versions, this can go
	/// negative.
	/// </summary>
	public Double animalSupportAvailableForTerrain(GNOrganismTerrainType terrainType)
	{
		return animalSupportOfferedForTerrain(terrainType) - animalSupportUsedForTerrain(terrainType);
	}

	/// <summary>
	/// Builds a UI row of three round badges (micro, plant, animal) under parent, inside a rect at
	/// x, y with the given size. Each badge is a square whose side equals height. Values below 0.01
	/// are drawn at 0.3 opacity to mark them as empty.
	/// </summary>
	public static GameObject addSupportTrio(float x, float y, float width, float height, Double microValue, Double plantValue, Double animalValue, Transform parent)
	{
		float labelSize = height;
		// The RectTransform is requested at creation so the UIKit rect helpers can size this
		// container before the badges are attached.
		GameObject supportTrio = new GameObject("SupportTrio", new Type[] { typeof(RectTransform) });
		supportTrio.transform.SetParent(parent);
		UIKit.setToCGRect(new CGRect(x, y, width, height), supportTrio.transform);

		// All three badges start at 0, 0 and are laid out relative to each other afterwards. The
		// animal badge is given the herbivore tier only to pick the animal color in
		// addSupportLabel.
		GameObject microLabel = addSupportLabel(0, 0, labelSize, labelSize, GNOrganismTier.GNOrganismTierMicro, microValue, supportTrio.transform);
		GameObject plantLabel = addSupportLabel(0, 0, labelSize, labelSize, GNOrganismTier.GNOrganismTierPlant, plantValue, supportTrio.transform);
		GameObject animalLabel = addSupportLabel(0, 0, labelSize, labelSize, GNOrganismTier.GNOrganismTierHerbivore, animalValue, supportTrio.transform);

		// The plant badge is centered in the row and the others sit 5 units to either side. For
		// example, with width 100 and height 20, the plant badge spans 40 to 60, the micro badge
		// ends at 35 and the animal badge starts at 65.
		plantLabel.setCenter(new Vector2(width/2, height/2));
		microLabel.setRight(plantLabel.left() - 5);
		animalLabel.setLeft(plantLabel.right() + 5);

		// The dimming uses the raw value, so a negative value is dimmed too, and addSupportLabel
		// shows it as 0. A NaN value is not dimmed, because every comparison with NaN is false.
		if (microValue < 0.01)
		{
			UIKit.setOpacity(microLabel, 0.3f);
		}
		if (plantValue < 0.01)
		{
			UIKit.setOpacity(plantLabel, 0.3f);
		}
		if (animalValue < 0.01)
		{
			UIKit.setOpacity(animalLabel, 0.3f);
		}

		return supportTrio;
	}

	/// <summary>
	/// Builds one circular badge: a Bio_SupportCircle sprite image with a 12-point label on top,
	/// both tinted by tier. The value is clamped at zero and formatted to at most one decimal
	/// place.
	/// </summary>
	public static GameObject addSupportLabel(float x, float y, float width, float height, GNOrganismTier tier, Double value, Transform parent)
	{
		GameObject labelObject = new GameObject("SupportLabel", new Type[] { typeof(RectTransform) });
		labelObject.transform.SetParent(parent);
		UIKit.setToCGRect(new CGRect(x, y, width, height), labelObject.transform);

		// The value goes through float, so negatives become 0. Mathf.Max returns its second
		// argument when 0 > value is false, so NaN passes through unchanged and is handled by the
		// IsNaN check below.
		value = Mathf.Max(0, (float)value);

		Image image = labelObject.AddComponent<Image>();
		image.sprite = Resources.Load<Sprite>("Bio_SupportCircle");
		// The label is positioned with the same x and y as the badge but is a child of it, so
		// nonzero x or y would offset the text inside the circle. addSupportTrio always passes 0,
		// 0.
		Text label = UIKit.addLabel(x, y, width, height, labelObject.transform);
		// Letter spacing is set to 0 so that two or three digits fit inside the small circle. This
		// expects addLabel to attach a LetterSpacing component.
		label.GetComponent<LetterSpacing>().spacing = 0;
		UIKit.setLabelSize(label, 12);

		if (Double.IsNaN(value))
		{
			label.text = "0";
		} else if (value >= 10)
		{
			// Values of 10 or more show no decimals, rounded, with group separators from the
			// current culture. For example, 12.6 shows as 13 and 1234 as 1,234.
			label.text = value.ToString("N0");
		} else {
			// Below 10, the one-decimal form is used only when it differs from the whole-number
			// form as read back by floatValue. For example, 3.4 gives "3" and "3.4", which differ,
			// so "3.4" is shown; 2.96 gives "3" and "3.0", which compare equal, so "3" is shown.
			if (value.ToString("N0").floatValue() == value.ToString("N1").floatValue()) {
				label.text = value.ToString("N0");
			} else {
				label.text = value.ToString("N1");
			}
		}

		// Each tier gets one fixed RGB color, applied to both text and circle so the badge reads
		// as a single shape. The micro and plant tiers have their own colors; herbivore, carnivore
		// and any other tier share the third.
		if (tier == GNOrganismTier.GNOrganismTierMicro)
		{
			Color color = new Color(0.239215686f, 0.737254902f, 0.737254902f);
			label.color = color;
			image.color = color;
		} else if (tier == GNOrganismTier.GNOrganismTierPlant)
		{
			Color color = new Color(0.282352941f, 0.866666667f, 0.282352941f);
			label.color = color;
			image.color = color;
		} else
		{
			Color color = new Color(1, 0.325490196f, 0.325490196f);
			label.color = color;
			image.color = color;
		}

		return labelObject;
	}
}
