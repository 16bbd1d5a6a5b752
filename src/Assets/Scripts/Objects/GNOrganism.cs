/*
 * Models one engineered species in a terraforming simulation. Five gene slots (kingdom, phylum and
 * three attributes) each select a fixed stat table from infoForGeneType, and every derived number
 * is recomputed from those tables on demand rather than stored. The phylum table supplies base
 * ideals, tolerances, support and growth values. Attribute tables hold fractional modifiers:
 * adjustPhylumFactorForKey multiplies them in and staticEffectForKey adds them up. Projected
 * health combines tolerance scores against the current game's heat, pressure, oxygen and sea
 * level, a support score drawn from the biosphere, and a modifier term. incrementWithCount moves
 * currentHealth toward that projection, pushes heat, oxygen, money and population changes into
 * AppDelegate.Instance.currentGame, and calls makeExtinct once health rounds to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity serializes the public fields directly. The two ISerializationCallbackReceiver methods at
/// the end carry created through createdTimestamp, because Unity's serializer does not store
/// DateTime fields.
/// </summary>
[Serializable]
public class GNOrganism : ISerializationCallbackReceiver
{
    /// <summary>
    /// Decides which support pool the organism draws from. A Plant tier needs micro support,
    /// Herbivore needs plant support, Carnivore needs animal support, and a Micro tier needs none.
    /// predationPenalty also uses it to choose pools, and canConsumeSuperKingdom compares its
    /// integer value.
    /// </summary>
    public GNOrganismTier tier;
    /// <summary>
    /// terrainType treats any kingdom whose integer value is at most 2 as sea and the rest as land.
    /// Kingdom tables hold only a name and an icon, so no stat is read from this slot.
    /// </summary>
    public GNOrganismGeneType kingdom;
    /// <summary>
    /// Source of every base stat: ideals, tolerances, supportRequired, the three support-offered
    /// keys and the growth keys. Tolerance methods index this table directly, so the slot must hold
    /// a phylum type or Empty. A kingdom or attribute type lacks those keys, and the indexer then
    /// throws KeyNotFoundException.
    /// </summary>
    public GNOrganismGeneType phylum;
    /// <summary>
    /// The three attribute slots are treated alike. adjustPhylumFactorForKey multiplies in (1 +
    /// value) from each, and staticEffectForKey adds each value, so swapping slots changes only
    /// fullGeneString and geneAtIndex. Repeated attributes compound: two Large genes give 1.5 × 1.5
    /// on support.
    /// </summary>
    public GNOrganismGeneType attribute3;
    public GNOrganismGeneType attribute2;
    public GNOrganismGeneType attribute1;
    /// <summary>
    /// Shown twice in the extinction popup text. The parameterless constructor does not set it, so
    /// it stays null until assigned.
    /// </summary>
    public string name;
    /// <summary>
    /// Both constructors set this to local DateTime.Now. Across serialization it is restored from
    /// createdTimestamp in OnAfterDeserialize.
    /// </summary>
    public DateTime created;
    /// <summary>
    /// Starts at 100, and 100 is the baseline; it may rise past 100, since stringForHealth has
    /// labels up to OVERPOPULATED at 167 and above. Support offered and every growth effect are
    /// scaled by currentHealth / 100. At 50 the organism gives half its listed output; at 150 it
    /// gives one and a half times.
    /// </summary>
    public double currentHealth;
    /// <summary>
    /// Multiplies projected health by (conservation + 1) and is charged each tick through
    /// conservationCost. At 0 it has no effect on either; makeExtinct resets it to 0.
    /// </summary>
    public double conservation;
    /// <summary>
    /// Read only for its "health" zone in modifierEffects. A null value is tolerated there and
    /// counts as zero.
    /// </summary>
    public GNBackgroundEffects effects;
    /// <summary>
    /// A file-time copy of created, counted in 100-nanosecond ticks since 1601 UTC.
    /// OnBeforeSerialize writes it just before saving; the constructors leave it at 0.
    /// </summary>
    public long createdTimestamp;

    /// <summary>
    /// Creates a blank organism: all five gene slots Empty, health at the 100 baseline and no
    /// conservation. tier keeps its enum default and name stays null. Calculations on such an
    /// organism read the Empty table, whose stats are all zero.
    /// </summary>
    public GNOrganism()
    {
        created = DateTime.Now;
        currentHealth = 100;
        conservation = 0;

        kingdom = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
        phylum = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
        attribute1 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
        attribute2 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
        attribute3 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;

        // A fresh effects object, so modifierEffects has something to query even before any
        // background effect is attached.
        effects = new GNBackgroundEffects();
    }

    /// <summary>
    /// Builds a fully specified organism. attributes must hold at least three entries: indices 0, 1
    /// and 2 fill attribute1, attribute2 and attribute3, and extra entries are ignored. A shorter
    /// list throws ArgumentOutOfRangeException from the List indexer. Gene types are stored without
    /// checking that each belongs to the category its slot expects.
    /// </summary>
    public GNOrganism(string inputName, GNOrganismTier inputTier, GNOrganismGeneType inputKingdom, GNOrganismGeneType inputPhylum, List<GNOrganismGeneType> attributes)
    {
        name = inputName;
        created = DateTime.Now;
        currentHealth = 100;
        conservation = 0;

        tier = inputTier;

        kingdom = inputKingdom;
        phylum = inputPhylum;
        // The list order maps straight onto the slot numbers, which fixes the order of the last
        // three segments in fullGeneString.
        attribute1 = attributes[0];
        attribute2 = attributes[1];
        attribute3 = attributes[2];

        effects = new GNBackgroundEffects();
    }

    /// <summary>
    /// Turns one gene type into a short letter code for fullGeneString. Empty gives "---" at once.
    /// Otherwise GraphicExtensions.formatNumberToBase is called with the enum's integer value and
    /// 4. Its string is left-padded with "0" to at least three characters, then digits 0 to 3
    /// become A, T, G and C. A helper result of "12" becomes "012" and then "ATG". Longer results
    /// are kept whole, not trimmed.
    /// </summary>
    public static string geneStringForType(GNOrganismGeneType type)
    {
        if (type == GNOrganismGeneType.GNOrganismGeneTypeEmpty)
        {
            return "---";
        }

        string result = string.Empty;
        // result goes in as string.Empty; from here on the method uses the helper's return value.
        result = GraphicExtensions.formatNumberToBase(result, (int)type, 4);
        // Padding only lengthens the string. A result already three or more characters long passes
        // through unchanged.
        while (result.Length < 3)
        {
            result = "0" + result;
        }

        string gene = result;
        // The chained Replace calls cannot interfere with one another: A, T, G and C contain no
        // digits, so a later call never rewrites an earlier call's output.
        gene = gene.Replace("0", "A");
        gene = gene.Replace("1", "T");
        gene = gene.Replace("2", "G");
        gene = gene.Replace("3", "C");

        return gene;
    }

    /// <summary>
    /// Builds a new dictionary of string values for one gene type on every call, so callers that
    /// read several keys rebuild it each time. Numbers are stored with ToString and read back
    /// through the doubleValue extension. There are three shapes. Kingdom entries hold only name
    /// and icon. Phylum entries hold ideals, absolute tolerances, support values and growth values.
    /// Attribute entries hold fractions such as 0.3 or -0.5. Types not listed return null.
    /// </summary>
    public static Dictionary<string, string> infoForGeneType(GNOrganismGeneType type)
    {
        Dictionary<string, string> org;

        // Empty holds every tolerance and support key at 0 but no icon. Lookups of those keys on
        // an empty slot therefore succeed and add nothing, and an Empty phylum gives a tolerance
        // band whose two ends are both 0.
        if (type == GNOrganismGeneType.GNOrganismGeneTypeEmpty)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("(Empty)"));
            org.Add("summary", GNLocalization.stringForKey(string.Empty));
            org.Add("idealTemp", 0.ToString());
            org.Add("idealPressure", 0.ToString());
            org.Add("idealOxygen", 0.ToString());
            org.Add("idealWater", 0.ToString());
            org.Add("highTempTolerance", 0.ToString());
            org.Add("lowTempTolerance", 0.ToString());
            org.Add("highPressureTolerance", 0.ToString());
            org.Add("lowPressureTolerance", 0.ToString());
            org.Add("highOxygenTolerance", 0.ToString());
            org.Add("lowOxygenTolerance", 0.ToString());
            org.Add("highWaterTolerance", 0.ToString());
            org.Add("lowWaterTolerance", 0.ToString());
            org.Add("supportRequired", 0.ToString());
            org.Add("microSupportOffered", 0.ToString());
            org.Add("plantSupportOffered", 0.ToString());
            org.Add("animalSupportOffered", 0.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Aquatic Microorganism"));
            org.Add("icon", "Bio_Archaea");
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Aquatic Algae"));
            org.Add("icon", "Bio_Seaweed");
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Aquatic Animal"));
            org.Add("icon", "Bio_Fish");
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Terrestrial Microorganism"));
            org.Add("icon", "Bio_Protozoa");
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Terrestrial Plant"));
            org.Add("icon", "Bio_Tree");
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Terrestrial Animal"));
            org.Add("icon", "Bio_Mammal");
            return org;
        }

        // ----- AQUATIC MICROS

        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroArchaea)
        {
            // Every phylum table from here through the land animals uses ideals 287000, 100000 and
            // 210000 for temperature, pressure and oxygen, and the game's idealSeaLevel for water.
            // Micro and plant phyla start from base tolerances 87000, 90000 and 110000, with 0.75
            // × idealSeaLevel for water. Animal phyla other than Coral start from 50000, 50000 and
            // 30000, with 0.5 × idealSeaLevel.
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Archaea"));
            // The percentages in a summary are display text only; the numeric entries that follow
            // are what the calculations read.
            org.Add("summary", GNLocalization.stringForKey("Remnants of some of the oldest life forms on Earth, archaea are similar to bacteria in many respects but are missing the cell nucleus and other organelles. While some can be found in less hostile environments, many are extremophiles that thrive in salt lakes and geothermal springs, making them very hardy survivors on a new world.\n\n +15% All Tolerances"));
            org.Add("icon", "Bio_Archaea");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            // idealWater reads AppDelegate.Instance.currentGame, so building any phylum table
            // needs a current game. The value follows idealSeaLevel at the moment the dictionary
            // is built.
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // Archaea's +15% to all tolerances is built into the absolute values: 87000 × 1.15 =
            // 100050, 90000 × 1.15 = 103500, 110000 × 1.15 = 126500. Water becomes 0.75 × 1.15 =
            // 0.8625 of idealSeaLevel.
            org.Add("highTempTolerance", (87000.0 * 1.15).ToString());
            org.Add("lowTempTolerance", (87000.0 * 1.15).ToString());
            org.Add("highPressureTolerance", (90000.0 * 1.15).ToString());
            org.Add("lowPressureTolerance", (90000.0 * 1.15).ToString());
            org.Add("highOxygenTolerance", (110000.0 * 1.15).ToString());
            org.Add("lowOxygenTolerance", (110000.0 * 1.15).ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 1.15).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 1.15).ToString());
            // Like every micro phylum, Archaea has no supportRequired key. The micro, plant and
            // animal SupportRequired methods index that key when the tier is Plant, Herbivore or
            // Carnivore, so a micro phylum must be paired with the Micro tier.
            org.Add("microSupportOffered", 2.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroCyanobacteria)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Cyanobacteria"));
            org.Add("summary", GNLocalization.stringForKey("Cyanobacteria were some of the earliest photosynthetic bacteria on Earth, and were responsible for the Great Oxygenation Event that converted Earth's atmosphere into an oxygen-rich environment. Because of this, cyanobacteria can play an important role in the oxygen cycle of a new world, especially if engineered to be more efficient oxygenation agents.\n\n +1 oxygen ppm/min"));
            org.Add("icon", "Bio_Cyanobacteria");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("microSupportOffered", 2.ToString());
            // oxygenGrowth is summed by staticEffectForKey and scaled by health in oxygenEffect.
            // At health 100 with no attribute changes, thirty calls of incrementWithCount(1) pass
            // a total of 1 to changeOxygenRatio.
            org.Add("oxygenGrowth", 1.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroDiatom)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Diatom"));
            org.Add("summary", GNLocalization.stringForKey("Diatoms are a group of unicellular algae, enclosed within a cell wall made of hydrated silicon dioxide and often featuring bilateral symmetry. They are major producers in the aquatic food chains of Earth, and as such are uniquely well-suited to provide support for larger organisms in your developing ecosystem.\n\n +50% Support Offered"));
            org.Add("icon", "Bio_Diatom");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            // Diatom's extra support is the 3 here, against 2 for the other micro phyla except
            // Actinobacteria and Fungus, which also list 3.
            org.Add("microSupportOffered", 3.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaMicroPlankton)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Plankton"));
            org.Add("summary", GNLocalization.stringForKey("A catch-all term for a wide variety of small aquatic organisms, plankton form the bedrock of many food chains in the oceans of Earth. Because of the wide variety of organisms within this category, plankton make for a very flexible starting place when designing a new organism.\n\n +50% Birthrate"));
            org.Add("icon", "Bio_Plankton");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("microSupportOffered", 2.ToString());
            // Birthrate values are offsets from 1. effectForKey starts at 1 and adds this value,
            // so 0.5 gives a factor of 1.5 before attributes, and a phylum without the key has a
            // factor of 1.
            org.Add("birthrate", 0.5.ToString());
            return org;
        }

        // ----- AQUATIC PLANTS

        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantStonewort)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Stonewort"));
            org.Add("summary", GNLocalization.stringForKey("Named for their tendency to become encrusted with calcium carbonate, stoneworts are a type of freshwater green algae in the taxonomic order Charales. They are particularly hardly organisms in low to medium nutrient-rich water, but often die in water that is insufficiently oxygenated.\n\n +15% Low Water Tolerance\n -15% Low Oxygen Tolerance"));
            org.Add("icon", "Bio_FireAlgae");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            // Stonewort's two summary changes appear here: low oxygen is 110000 × 0.85 = 93500,
            // and low water is 0.75 × 1.15 = 0.8625 of idealSeaLevel.
            org.Add("lowOxygenTolerance", (110000.0 * 0.85).ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 1.15).ToString());
            // supportRequired is read only by whichever SupportRequired method matches the tier.
            // The plant phyla also list plantSupportOffered, which is the pool Herbivore-tier
            // organisms draw from.
            org.Add("supportRequired", 2.ToString());
            org.Add("plantSupportOffered", 1.ToString());
            org.Add("oxygenGrowth", 1.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantGreenAlgae)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Green Algae"));
            org.Add("summary", GNLocalization.stringForKey("One of the most common groups of algae on Earth, Green Algae derive their color from the chlorophyll in their cells which allows them to photosynthesize like terrestrial plants. Because of this, they make for an excellent source of oxygen in the early stages of ecosystem development, requiring little support for the changes they can provide.\n\n +2 oxygen ppm/min"));
            org.Add("icon", "Bio_GreenAlgae");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("plantSupportOffered", 1.ToString());
            // Green Algae doubles the usual plant oxygenGrowth of 1, so its oxygenEffect at health
            // 100 is 2 before attributes.
            org.Add("oxygenGrowth", 2.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantKelp)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Kelp"));
            org.Add("summary", GNLocalization.stringForKey("A type of brown algae, kelp can grow in huge forests and serves a variety of commercial and nutritional needs for humans. It also grows incredibly fast and can produce huge amounts of oxygen, making kelp a potent if volatile addition to a burgeoning ecosystem.\n\n +50% Birthrate\n +2 oxygen ppm/min"));
            org.Add("icon", "Bio_Kelp");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("plantSupportOffered", 1.ToString());
            // Kelp combines the 0.5 birthrate offset, giving a factor of 1.5, with oxygenGrowth 2.
            org.Add("birthrate", 0.5.ToString());
            org.Add("oxygenGrowth", 2.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaPlantSeaweed)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Seaweed"));
            org.Add("summary", GNLocalization.stringForKey("A overarching term for a wide variety of algea types, seaweed has proven to be a popular template for genetic researchers and planetary engineers. Its relatively simple structure and broad base of genetic samples makes it ideal for engineering new species from scratch.\n\n +10% All Tolerances"));
            org.Add("icon", "Bio_Seaweed");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // Seaweed's +10% to all tolerances works out to 95700, 99000 and 121000, and 0.825 of
            // idealSeaLevel for water.
            org.Add("highTempTolerance", (87000.0 * 1.1).ToString());
            org.Add("lowTempTolerance", (87000.0 * 1.1).ToString());
            org.Add("highPressureTolerance", (90000.0 * 1.1).ToString());
            org.Add("lowPressureTolerance", (90000.0 * 1.1).ToString());
            org.Add("highOxygenTolerance", (110000.0 * 1.1).ToString());
            org.Add("lowOxygenTolerance", (110000.0 * 1.1).ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 1.1).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 1.1).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("plantSupportOffered", 1.ToString());
            org.Add("oxygenGrowth", 1.ToString());
            return org;
        }

        // ----- AQUATIC ANIMALS

        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalCoral)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Coral"));
            org.Add("summary", GNLocalization.stringForKey("Corals are aquatic invertebrates which tend to grow in large colonies and reefs, providing a haven for other aquatic life. Famously beautiful and a source of huge tourism revenue, corals are also very delicate and require precise conditions to survive.\n\n -50% All Tolerances\n -50% Birthrate\n +5,000c/min"));
            org.Add("icon", "Bio_Coral");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // Coral's temperature and pressure tolerances are half the animal base (25000 against
            // 50000), and its oxygen tolerance is 15000 against 30000. Water keeps the animal base
            // of 0.5 × idealSeaLevel.
            org.Add("highTempTolerance", 25000.0.ToString());
            org.Add("lowTempTolerance", 25000.0.ToString());
            org.Add("highPressureTolerance", 25000.0.ToString());
            org.Add("lowPressureTolerance", 25000.0.ToString());
            org.Add("highOxygenTolerance", 15000.0.ToString());
            org.Add("lowOxygenTolerance", 15000.0.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            // A birthrate of -0.5 makes effectForKey's factor 0.5, so Coral grows at half the rate
            // of a phylum with no birthrate key. Every animal phylum lists oxygenGrowth -1, so
            // animals lower oxygen while alive.
            org.Add("birthrate", (-0.5).ToString());
            org.Add("moneyGrowth", 5.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalCrustacean)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Crustacean"));
            org.Add("summary", GNLocalization.stringForKey("Crustaceans are a category of arthropod which include crabs, lobsters, crayfish, shrimp, and barnacles. A particularly hardy type of marine life, crustaceans are also a delicacy in many cultures and can slightly boost population growth in local communities.\n\n +2 population/min"));
            org.Add("icon", "Bio_Crustacean");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 50000.ToString());
            org.Add("lowTempTolerance", 50000.ToString());
            org.Add("highPressureTolerance", 50000.ToString());
            org.Add("lowPressureTolerance", 50000.ToString());
            org.Add("highOxygenTolerance", 30000.ToString());
            org.Add("lowOxygenTolerance", 30000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            // populationGrowth feeds populationEffect, which incrementWithCount divides among the
            // cities.
            org.Add("populationGrowth", 2.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalFish)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Fish"));
            org.Add("summary", GNLocalization.stringForKey("Fish are a type of cold-blooded, gill-bearing aquatic animal that lack limbs with digits. Capable of living with an almost limitless variety of color, size, shape, and ecological niche, fish are an integral part of almost every marine ecosystem on Earth.\n\n +50% Birthrate\n +1 population/min"));
            org.Add("icon", "Bio_Fish");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 50000.ToString());
            org.Add("lowTempTolerance", 50000.ToString());
            org.Add("highPressureTolerance", 50000.ToString());
            org.Add("lowPressureTolerance", 50000.ToString());
            org.Add("highOxygenTolerance", 30000.ToString());
            org.Add("lowOxygenTolerance", 30000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            org.Add("birthrate", 0.5.ToString());
            org.Add("populationGrowth", 1.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalMammal)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Mammal"));
            org.Add("summary", GNLocalization.stringForKey("Marine mammals are close cousins to their terrestrial counterparts, and can range from whales and dolphins to polar bears and sea otters. Because they are so variable, they make an excellent starting place when designing new organisms for a new world.\n\n +10% All Tolerances"));
            org.Add("icon", "Bio_Dolphin");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // The sea Mammal's +10% gives 55000, 55000 and 33000, and 0.55 × idealSeaLevel for
            // water. Both mammal phyla localize to the same "Mammal" name, so the name alone in
            // makeExtinct's log does not tell the two apart.
            org.Add("highTempTolerance", (50000.0 * 1.1).ToString());
            org.Add("lowTempTolerance", (50000.0 * 1.1).ToString());
            org.Add("highPressureTolerance", (50000.0 * 1.1).ToString());
            org.Add("lowPressureTolerance", (50000.0 * 1.1).ToString());
            org.Add("highOxygenTolerance", (30000.0 * 1.1).ToString());
            org.Add("lowOxygenTolerance", (30000.0 * 1.1).ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5 * 1.1).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5 * 1.1).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumSeaAnimalReptile)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Reptile"));
            org.Add("summary", GNLocalization.stringForKey("Marine reptiles are reptiles which have become secondarily adapted for life in a marine environment, including turtles, snakes, iguana, crocodiles, and more. Many species of marine reptiles are threatened or endangered on Earth, and many are seeing the colonization of other worlds as a way to preserve these species in a new environment.\n\n +15% High Temp Tolerance\n -15% Low Temp Tolerance"));
            org.Add("icon", "Bio_SeaReptile");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // The sea Reptile's tolerances are asymmetric: high temperature 50000 × 1.15 = 57500
            // and low temperature 50000 × 0.85 = 42500. The temperature band is therefore
            // off-centre around the ideal.
            org.Add("highTempTolerance", (50000.0 * 1.15).ToString());
            org.Add("lowTempTolerance", (50000.0 * 0.85).ToString());
            org.Add("highPressureTolerance", 50000.0.ToString());
            org.Add("lowPressureTolerance", 50000.0.ToString());
            org.Add("highOxygenTolerance", 30000.0.ToString());
            org.Add("lowOxygenTolerance", 30000.0.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }

        // ----- LAND MICROS

        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroActinobacteria)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Actinobacteria"));
            org.Add("summary", GNLocalization.stringForKey("Actinobacteria are a type of Gram-positive bacteria that are critical to the soil systems of Earth, helping to decompose organic material so that their nutrients can be absorbed by new life. As such, Actinobacteria can be hugely helpful in setting up your ecosystem to support plants and other higher-order organisms.\n\n +50% Support Offered"));
            org.Add("icon", "Bio_Actinobacteria");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            // Actinobacteria matches Diatom's 3 micro support offered but has no birthrate key.
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("microSupportOffered", 3.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroLichen)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Lichen"));
            org.Add("summary", GNLocalization.stringForKey("A lichen is a composite organism that arises from algae and/or cyanobacteria living among filaments of a fungus in a symbiotic relationship. They can be found anywhere from sea level to high altitude and in a wide variety of environmental conditions, making them an excellent base for designing custom organisms on your world.\n\n +10% All Tolerances"));
            org.Add("icon", "Bio_Lichen");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // Lichen carries the same +10% numbers as Seaweed: 95700, 99000 and 121000, and 0.825
            // of idealSeaLevel.
            org.Add("highTempTolerance", (87000.0 * 1.1).ToString());
            org.Add("lowTempTolerance", (87000.0 * 1.1).ToString());
            org.Add("highPressureTolerance", (90000.0 * 1.1).ToString());
            org.Add("lowPressureTolerance", (90000.0 * 1.1).ToString());
            org.Add("highOxygenTolerance", (110000.0 * 1.1).ToString());
            org.Add("lowOxygenTolerance", (110000.0 * 1.1).ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 1.1).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 1.1).ToString());
            org.Add("microSupportOffered", 2.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroFungus)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Fungus"));
            org.Add("summary", GNLocalization.stringForKey("A fungus is one of a number of a eukaryotic organisms, ranging from single-cell microbes to larger systems, most famously mushrooms. They serve as excellent decomposers in the ecosystem, offering unusually high support for larger plant-life, and they thrive best in wet environments.\n\n +50% Support Offered\n -15% Low Water Tolerance"));
            org.Add("icon", "Bio_Fungus");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            // Fungus has low water 0.75 × 0.85 = 0.6375 of idealSeaLevel, a narrower dry side of
            // the band.
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 0.85).ToString());
            org.Add("microSupportOffered", 3.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandMicroProtozoa)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Protozoa"));
            org.Add("summary", GNLocalization.stringForKey("Protozoa are unicellular eukaryotic organisms, traditionally defined as having animal-like behaviors such as motility and predation. While the term has fallen in and out of favor among biologists, it serves as a valuable category when designing new organisms for ecosystems beyond Earth.\n\n +50% Birthrate"));
            org.Add("icon", "Bio_Protozoa");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("microSupportOffered", 2.ToString());
            org.Add("birthrate", 0.5.ToString());
            return org;
        }

        // ----- LAND PLANTS

        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantGrass)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Grass"));
            org.Add("summary", GNLocalization.stringForKey("Grasses, also known as Poaceae or Gramineae, are a large family of plants characterized by clusters of hollow stems and narrow alternate leaves borne in two ranks. Ranging from lawn grass to bamboo to various cereal crops like corn, wheat, rice, and barley, grasses provide a significant boost to both the local economy and population growth.\n\n +2 population/min\n +1,000c/min"));
            org.Add("icon", "Bio_Grass");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("plantSupportOffered", 1.ToString());
            // Grass lists three growth keys: populationGrowth 2, moneyGrowth 1 and oxygenGrowth 1.
            // staticEffectForKey adds each to the attributes' values.
            org.Add("populationGrowth", 2.ToString());
            org.Add("moneyGrowth", 1.ToString());
            org.Add("oxygenGrowth", 1.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantMoss)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Moss"));
            org.Add("summary", GNLocalization.stringForKey("Mosses are small flowerless plants that typically grow in dense green clumps or mats. Growing best in cool and damp locations, mosses can serve as excellent early-stage plant organisms for our terraforming efforts.\n\n +15% Low Temp Tolerance\n -15% Low Water Tolerance"));
            org.Add("icon", "Bio_Moss");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            // Moss has low temperature 87000 × 1.15 = 100050 and, below, low water 0.6375 of
            // idealSeaLevel.
            org.Add("lowTempTolerance", (87000.0 * 1.15).ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75 * 0.85).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("plantSupportOffered", 1.ToString());
            org.Add("oxygenGrowth", 1.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantShrub)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Shrub"));
            org.Add("summary", GNLocalization.stringForKey("A shrub or bush is a small to medium-sized woody plant, distinguished from a tree by its multiple stems and shorter height, usually under 6 meters. While not as large or impressive as trees, shrubs are also faster-growing and require less support, which makes them an ideal choice for expanding a burgeoning ecosystem.\n\n +50% Birthrate\n -25% Support Required"));
            org.Add("icon", "Bio_Shrub");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            // Shrub's 1.5 is 25% below the plant default of 2, which lowers the micro, plant or
            // animal requirement its tier selects.
            org.Add("supportRequired", 1.5.ToString());
            org.Add("plantSupportOffered", 1.ToString());
            org.Add("birthrate", 0.5.ToString());
            org.Add("oxygenGrowth", 1.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandPlantTree)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Tree"));
            org.Add("summary", GNLocalization.stringForKey("A tree is a perennial plant with an elongated stem, or trunk, supporting branches and leaves in most species. They represent the largest and often oldest plants in a fully-developed ecosystem, requiring significant support and time to grow but returning that with proportional animal support and oxygenation.\n\n +50% Support Required\n +50% Support Offered\n +2 oxygen ppm/min"));
            org.Add("icon", "Bio_Tree");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 87000.ToString());
            org.Add("lowTempTolerance", 87000.ToString());
            org.Add("highPressureTolerance", 90000.ToString());
            org.Add("lowPressureTolerance", 90000.ToString());
            org.Add("highOxygenTolerance", 110000.ToString());
            org.Add("lowOxygenTolerance", 110000.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.75).ToString());
            // Tree needs 3 support and offers 1.5 plant support, the largest of the plant phyla on
            // both counts.
            org.Add("supportRequired", 3.ToString());
            org.Add("plantSupportOffered", 1.5.ToString());
            org.Add("oxygenGrowth", 2.ToString());
            return org;
        }

        // ----- LAND ANIMALS

        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalAmphibian)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Amphibian"));
            org.Add("summary", GNLocalization.stringForKey("Amphibians are ectothermic, tetrapod vertebrate animals, typically starting life as larvae living in water before moving onto land in maturity. They do best in warm, wet climates, and as such are particularly well-suited to worlds with high temperatures and sea levels.\n\n +15% High Temp Tolerance\n -15% Low Water Tolerance"));
            org.Add("icon", "Bio_Frog");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // Amphibian has high temperature 57500. Below, low water is 0.5 × 0.85 = 0.425 of
            // idealSeaLevel.
            org.Add("highTempTolerance", (50000.0 * 1.15).ToString());
            org.Add("lowTempTolerance", 50000.0.ToString());
            org.Add("highPressureTolerance", 50000.0.ToString());
            org.Add("lowPressureTolerance", 50000.0.ToString());
            org.Add("highOxygenTolerance", 30000.0.ToString());
            org.Add("lowOxygenTolerance", 30000.0.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5 * 0.85).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalBird)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Bird"));
            org.Add("summary", GNLocalization.stringForKey("Birds are a group of endothermic vertebrates, characterised by feathers, toothless beaked jaws, the laying of hard-shelled eggs, a high metabolic rate, a four-chambered heart, and a lightweight but strong skeleton. While occassionally flightless, most birds thrive best on worlds with high enough air pressure to support their ability to fly.\n\n +15% High Pressure Tolerance\n -15% Low Pressure Tolerance"));
            org.Add("icon", "Bio_Bird");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 50000.0.ToString());
            org.Add("lowTempTolerance", 50000.0.ToString());
            // Bird has high pressure 57500 and low pressure 42500, so its pressure band is (57500,
            // 157500) before attributes.
            org.Add("highPressureTolerance", (50000.0 * 1.15).ToString());
            org.Add("lowPressureTolerance", (50000.0 * 0.85).ToString());
            org.Add("highOxygenTolerance", 30000.0.ToString());
            org.Add("lowOxygenTolerance", 30000.0.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalInsect)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Insect"));
            org.Add("summary", GNLocalization.stringForKey("Insects are a class of invertebrates with a chitinous exoskeleton, a three-part body, three pairs of jointed legs, compound eyes, and one pair of antennae. They are the most diverse group of animals on Earth, including more than a million described species and representing more than half of all known living organisms, and will likely be an integral part of off-world ecosystems as well.\n\n +100% Birthrate\n -50% Support Offered"));
            org.Add("icon", "Bio_Insect");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            org.Add("highTempTolerance", 50000.0.ToString());
            org.Add("lowTempTolerance", 50000.0.ToString());
            org.Add("highPressureTolerance", 50000.0.ToString());
            org.Add("lowPressureTolerance", 50000.0.ToString());
            org.Add("highOxygenTolerance", 30000.0.ToString());
            org.Add("lowOxygenTolerance", 30000.0.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("supportRequired", 2.ToString());
            // Insect offers half the usual animal support, and its birthrate offset of 1 makes
            // effectForKey's factor 2.
            org.Add("animalSupportOffered", 0.5.ToString());
            org.Add("birthrate", 1.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalMammal)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Mammal"));
            org.Add("summary", GNLocalization.stringForKey("Mammals are a type of endothermic amniotes distinguished from reptiles and birds by the possession of a neocortex, hair, three middle ear bones, and mammary glands. They are very adaptable to different conditions, and as such make for an excellent base for designing organisms to survive on newly terraformed worlds.\n\n +10% All Tolerances\n +50% Birthrate"));
            org.Add("icon", "Bio_Mammal");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // The land Mammal has the same 1.1-scaled tolerances as the sea Mammal, plus a 0.5
            // birthrate offset.
            org.Add("highTempTolerance", (50000.0 * 1.1).ToString());
            org.Add("lowTempTolerance", (50000.0 * 1.1).ToString());
            org.Add("highPressureTolerance", (50000.0 * 1.1).ToString());
            org.Add("lowPressureTolerance", (50000.0 * 1.1).ToString());
            org.Add("highOxygenTolerance", (30000.0 * 1.1).ToString());
            org.Add("lowOxygenTolerance", (30000.0 * 1.1).ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5 * 1.1).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5 * 1.1).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            org.Add("birthrate", 0.5.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypePhylumLandAnimalReptile)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Reptile"));
            org.Add("summary", GNLocalization.stringForKey("Reptiles are a group of tetrapods closely related to birds, commonly characterized by scales, the laying of hard-shelled eggs, and cold-bloodedness. As such, they thrive best in hot environments, making them well-suited for high-temperature and/or high-pressure worlds.\n\n +15% High Temp Tolerance\n +15% High Pressure Tolerance"));
            org.Add("icon", "Bio_LandReptile");

            org.Add("idealTemp", 287000.ToString());
            org.Add("idealPressure", 100000.ToString());
            org.Add("idealOxygen", 210000.ToString());
            org.Add("idealWater", AppDelegate.Instance.currentGame.idealSeaLevel.ToString());
            // The land Reptile raises the high side of both temperature and pressure to 57500 and
            // keeps the low sides at 50000.
            org.Add("highTempTolerance", (50000.0 * 1.15).ToString());
            org.Add("lowTempTolerance", 50000.0.ToString());
            org.Add("highPressureTolerance", (50000.0 * 1.15).ToString());
            org.Add("lowPressureTolerance", 50000.0.ToString());
            org.Add("highOxygenTolerance", 30000.0.ToString());
            org.Add("lowOxygenTolerance", 30000.0.ToString());
            org.Add("highWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("lowWaterTolerance", (AppDelegate.Instance.currentGame.idealSeaLevel * 0.5).ToString());
            org.Add("supportRequired", 2.ToString());
            org.Add("animalSupportOffered", 1.ToString());
            org.Add("oxygenGrowth", (-1).ToString());
            return org;
        }

        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeHightTempTolerance)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Heat Adapted"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene feature special adaptations making them well-suited to warmer environments, at the expense of tolerating colder ones.\n\n+30% High Temp Tolerance\n-30% Low Temp Tolerance"));
            // Attribute values are fractions. adjustPhylumFactorForKey turns each into a
            // multiplier of (1 + value), so 0.3 becomes 1.3 and -0.3 becomes 0.7, applied to the
            // phylum's absolute tolerance. Heat Adapted on a base 87000 gives a high tolerance of
            // 113100 and a low tolerance of 60900. No attribute table has an icon, so iconForGene
            // falls back to "Icon_Genetics" for all of them.
            org.Add("highTempTolerance", 0.3.ToString());
            org.Add("lowTempTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeLowTempTolerance)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Cold Adapted"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene feature special adaptations making them well-suited to colder environments, at the expense of tolerating hotter ones.\n\n+30% Low Temp Tolerance\n-30% High Temp Tolerance"));
            org.Add("lowTempTolerance", 0.3.ToString());
            org.Add("highTempTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeHighPressureTolerance)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("High Pressure Adapted"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene feature special adaptations making them well-suited to high-pressure environments, at the expense of tolerating low-pressure ones.\n\n+30% High Pressure Tolerance\n-30% Low Pressure Tolerance"));
            org.Add("highPressureTolerance", 0.3.ToString());
            org.Add("lowPressureTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeLowPressureTolerance)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Low Pressure Adapted"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene feature special adaptations making them well-suited to low-pressure environments, at the expense of tolerating high-pressure ones.\n\n+30% Low Pressure Tolerance\n-30% High Pressure Tolerance"));
            org.Add("lowPressureTolerance", 0.3.ToString());
            org.Add("highPressureTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeHighOxygenTolerance)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("High Oxygen Adapted"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene feature special adaptations making them well-suited to high-oxygen environments, at the expense of tolerating low-oxygen ones.\n\n+30% High Oxygen Tolerance\n-30% Low Oxygen Tolerance"));
            org.Add("highOxygenTolerance", 0.3.ToString());
            org.Add("lowOxygenTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeLowOxygenTolerance)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Low Oxygen Adapted"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene feature special adaptations making them well-suited to low-oxygen environments, at the expense of tolerating high-oxygen ones.\n\n+30% Low Oxygen Tolerance\n-30% High Oxygen Tolerance"));
            org.Add("lowOxygenTolerance", 0.3.ToString());
            org.Add("highOxygenTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeHighWaterTolerance)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Humidity Adapted"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene feature special adaptations making them well-suited to high-sea-level environments, at the expense of tolerating low-sea-level ones.\n\n+30% High Water Tolerance\n-30% Low Water Tolerance"));
            org.Add("highWaterTolerance", 0.3.ToString());
            org.Add("lowWaterTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeLowWaterTolerance)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Aridity Adapted"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene feature special adaptations making them well-suited to low-sea-level environments, at the expense of tolerating high-sea-level ones.\n\n+30% Low Water Tolerance\n-30% High Water Tolerance"));
            org.Add("lowWaterTolerance", 0.3.ToString());
            org.Add("highWaterTolerance", (-0.3).ToString());
            return org;
        }

        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeLarge)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Large"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene are uncommonly large for their phylum, offering greater support to their predators but requiring greater support to survive.\n\n +50% Support Offered\n +50% Support Required"));
            // supportOffered and supportRequired are generic keys. adjustPhylumFactorForKey
            // applies them to any key containing "SupportOffered" or "SupportRequired", so they
            // scale the micro, plant and animal variants alike.
            org.Add("supportOffered", 0.5.ToString());
            org.Add("supportRequired", 0.5.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeSmall)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Small"));
            org.Add("summary", GNLocalization.stringForKey("Organisms with this gene are uncommonly small for their phylum, requiring less support to survive but offering less support to their predators.\n\n -50% Support Required\n -50% Support Offered"));
            // Small at -0.5 halves both the requirement and the offer. Paired with Large, the two
            // cancel to 1.5 × 0.5 = 0.75, not to 1.
            org.Add("supportRequired", (-0.5).ToString());
            org.Add("supportOffered", (-0.5).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeHighMetabolism)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("High Metabolism"));
            org.Add("summary", GNLocalization.stringForKey("Species with high metabolism reproduce at a significatly higher rate, but require more support to sustain their metabolism.\n\n +100% Birthrate\n +50% Support Required"));
            // A birthrate on an attribute multiplies rather than adds. High Metabolism's 1 doubles
            // effectForKey's result, so Plankton's 1.5 becomes 3.
            org.Add("birthrate", 1.ToString());
            org.Add("supportRequired", 0.5.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeLowMetabolism)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Low Metabolism"));
            org.Add("summary", GNLocalization.stringForKey("Species with low metabolism require less support to sustain their metabolism, but reproduce at a significatly slower rate.\n\n -50% Support Required\n -50% Birthrate"));
            org.Add("supportRequired", (-0.5).ToString());
            org.Add("birthrate", (-0.5).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeExothermic)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Exothermic"));
            org.Add("summary", GNLocalization.stringForKey("Evolution favors efficiency, but in pursuit of warming the planet we can engineer organisms to produce more heat than they require. To prevent overheating, though, the organism will lose its ability to tolerate high-temperate environments.\n\n +1 mK/min\n -30% High Temp Tolerance"));
            // heatGrowth appears only in this table, so heatEffect is nonzero only when an
            // attribute slot holds Exothermic. Two such slots add up to 2.
            org.Add("heatGrowth", 1.ToString());
            org.Add("highTempTolerance", (-0.3).ToString());
            return org;
        }

        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeDomesticated)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Domesticated"));
            org.Add("summary", GNLocalization.stringForKey("Domesticated organisms are those that serve purposes for local human populations, whether decorative or economic or nutritional. However, the organized cultivation of these species often costs a small amount of credits.\n\n +2 population/min\n -2,000c/min"));
            // Growth keys on attributes are summed with the phylum's by staticEffectForKey.
            // Domesticated on Grass gives populationGrowth 2 + 2 = 4 and moneyGrowth 1 − 2 = −1.
            org.Add("populationGrowth", 2.ToString());
            org.Add("moneyGrowth", (-2).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeBeautiful)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Beautiful"));
            org.Add("summary", GNLocalization.stringForKey("A species known for its beauty will be a boost to the local economy through tourism and trade, but will traditionally lead to lower birthrates as the organism puts extra effort into ornate feathers, coloring, leaf patterns, or furs.\n\n +1,000c/min\n -50% Birthrate"));
            org.Add("moneyGrowth", 1.ToString());
            org.Add("birthrate", (-0.5).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributePoisonous)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Poisonous"));
            org.Add("summary", GNLocalization.stringForKey("Poisonous organisms tend to be better-suited for the toxic environments of a high-oxygen atmosphere, but their presence can negatively influence local population growth.\n\n +30% High Oxygen Tolerance\n -1 population/min"));
            // Poisonous uses the same highOxygenTolerance key as High Oxygen Adapted. An organism
            // with both gets 1.3 × 1.3 = 1.69 on its high oxygen side.
            org.Add("highOxygenTolerance", 0.3.ToString());
            org.Add("populationGrowth", (-1).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeInvasive)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Invasive"));
            org.Add("summary", GNLocalization.stringForKey("An invasive species is one without natural predators in a local ecosystem, which allows it to reproduce rapidly, but such species often require the establishment of costly conservation efforts to prevent them from doing damage to native species.\n\n +100% Birthrate\n -2,000c"));
            org.Add("birthrate", 1.ToString());
            org.Add("moneyGrowth", (-2).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeNocturnal)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Nocturnal"));
            org.Add("summary", GNLocalization.stringForKey("An organism adapted for noctural life gains a boost to its birthrate as it naturally avoids many predators, but the cooler temperatures at night make it more difficult for the species to survive in cold environments.\n\n +100% Birthrate\n -30% Low Temp Tolerance"));
            org.Add("birthrate", 1.ToString());
            org.Add("lowTempTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeDelicate)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Delicate"));
            org.Add("summary", GNLocalization.stringForKey("A delicate organism provides a boost to the local economy as it is a naturally rare organism to find in the wild, but it suffers reduced tolerances across the board.\n\n +3,000c/min\n -30% All Tolerances"));
            org.Add("moneyGrowth", 3.ToString());
            // Delicate lists all eight tolerance keys at −0.3, so each tolerance becomes 0.7 of
            // its phylum value and every band narrows.
            org.Add("highTempTolerance", (-0.3).ToString());
            org.Add("lowTempTolerance", (-0.3).ToString());
            org.Add("highPressureTolerance", (-0.3).ToString());
            org.Add("lowPressureTolerance", (-0.3).ToString());
            org.Add("highOxygenTolerance", (-0.3).ToString());
            org.Add("lowOxygenTolerance", (-0.3).ToString());
            org.Add("highWaterTolerance", (-0.3).ToString());
            org.Add("lowWaterTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeExtremophile)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Extremophile"));
            org.Add("summary", GNLocalization.stringForKey("An extremophile organism is one that can survive in environments that would kill most others. Such organisms have signficantly increased tolerances across the board, but they also offer significantly less support to other species due to their inconvenient locations.\n\n -70% Support Offered\n +30% All Tolerances"));
            // With Extremophile, offered support keeps 0.3 of its value and every tolerance is
            // multiplied by 1.3. On Archaea the low water side becomes 0.8625 × 1.3 = 1.12125 of
            // idealSeaLevel. waterTolerance caps that at the ideal, which puts the lower bound at
            // 0.
            org.Add("supportOffered", (-0.7).ToString());
            org.Add("highTempTolerance", 0.3.ToString());
            org.Add("lowTempTolerance", 0.3.ToString());
            org.Add("highPressureTolerance", 0.3.ToString());
            org.Add("lowPressureTolerance", 0.3.ToString());
            org.Add("highOxygenTolerance", 0.3.ToString());
            org.Add("lowOxygenTolerance", 0.3.ToString());
            org.Add("highWaterTolerance", 0.3.ToString());
            org.Add("lowWaterTolerance", 0.3.ToString());
            return org;
        }

        // ----- MICRO ONLY

        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeInfectious)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Infectious"));
            org.Add("summary", GNLocalization.stringForKey("(Microorganisms Only) An infectious microorganism is one that reproduces rapidly at the expense of its host, leading to a boost in birthrate but a reduction in local population growth.\n\n +100% Birthrate\n -1 population/min"));
            // "(Microorganisms Only)" appears only in the summary; nothing in this class checks
            // which tier or kingdom carries an attribute.
            org.Add("populationGrowth", (-1).ToString());
            org.Add("birthrate", 1.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeNitrogenFixing)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Nitrogen-Fixing"));
            org.Add("summary", GNLocalization.stringForKey("(Microorganisms Only) Nitrogen is a critical component in supporting plant-life, so microorganisms that naturally fix nitrogen in the soil offer a significant boost to plant support, but they are ineffective in thin atmospheres with little nitrogen.\n\n +50% Support Offered\n -30% Low Pressure Tolerance"));
            // Nitrogen-Fixing raises offered support through the generic key and lowers only the
            // low pressure side, to 0.7 of its phylum value.
            org.Add("supportOffered", 0.5.ToString());
            org.Add("lowPressureTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeAirborne)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Airborne"));
            org.Add("summary", GNLocalization.stringForKey("(Microorganisms Only) Airborne microorganisms gain an increase to their birthrate from their greater mobility, but do poorly in low-pressure atmospheres that make it hard for them to drift on the wind.\n\n +100% Birthrate\n -30% Low Pressure Tolerance"));
            org.Add("birthrate", 1.ToString());
            org.Add("lowPressureTolerance", (-0.3).ToString());
            return org;
        }

        // ----- PLANT ONLY

        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeCashCrop)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Cash Crop"));
            org.Add("summary", GNLocalization.stringForKey("(Plants/Algae Only) A cash crop is an organism that is cultivated for its profitability, such as food or cotton. It gives a credit boost to the economy, but requires a significant investment of water to keep the crops alive.\n\n +2,000c/min\n -30% Low Water Tolerance"));
            // Cash Crop adds 2 to moneyGrowth, which moneyEffect then scales by health and by the
            // politics and values settings.
            org.Add("moneyGrowth", 2.ToString());
            org.Add("lowWaterTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeFruitBearing)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Fruit-Bearing"));
            org.Add("summary", GNLocalization.stringForKey("(Plants/Algae Only) Fruit-bearing plants produce edible seeds, fruits, or other produce. These can offer significant support to both human and animal population growth, though these organisms require significantly more support themselves as well.\n\n +2 population/min\n +50% Support Offered\n +50% Support Required"));
            org.Add("populationGrowth", 2.ToString());
            // Fruit-Bearing multiplies both sides of support by 1.5 and adds populationGrowth 2.
            // On Tree, plant support offered goes from 1.5 to 2.25 and required support from 3 to
            // 4.5.
            org.Add("supportOffered", 0.5.ToString());
            org.Add("supportRequired", 0.5.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeDeciduous)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Deciduous"));
            org.Add("summary", GNLocalization.stringForKey("(Plants/Algae Only) Deciduous plants lose their leaves seasonally, usually during autumn. This allows them to survive in colder temperatures than they usually could, but it reduces their tolerance for low-oxygen environments.\n\n +30% Low Temp Tolerance\n -30% Low Oxygen Tolerance"));
            org.Add("lowTempTolerance", 0.3.ToString());
            org.Add("lowOxygenTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributePhotosynthetic)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Photosynthetic"));
            org.Add("summary", GNLocalization.stringForKey("(Plants/Algae Only) Many plant and algae species are photosynthetic, using light to produce their food, but our geneticists can heighten this effect to produce even more oxygen, to aid our terraforming efforts.\n\n +1 oxygen ppm/min\n -30% High Oxygen Tolerance"));
            org.Add("oxygenGrowth", 1.ToString());
            org.Add("highOxygenTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeFlowering)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Flowering"));
            org.Add("summary", GNLocalization.stringForKey("(Plants/Algae Only) Flowering plants produce colorful growths as part of their reproduction cycle, increasing their birthrate at the cost of requiring increased support to survive.\n\n +100% Birthrate\n +50% Support Required"));
            org.Add("birthrate", 1.ToString());
            org.Add("supportRequired", 0.5.ToString());
            return org;
        }

        // ----- ANIMAL ONLY

        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeSocialBehavior)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Social Behavior"));
            org.Add("summary", GNLocalization.stringForKey("(Animals Only) Animals exhibiting social behavior spend their lives in family groups of various sizes. This allows their birthrate and their support offerings to increase, at the cost of increasing their support requirements.\n\n +100% Birthrate\n +50% Support Offered\n +50% Support Required"));
            // Social Behavior combines a doubled birthrate with 1.5× support on both sides, the
            // same support pair as Large and Fruit-Bearing.
            org.Add("birthrate", 1.ToString());
            org.Add("supportRequired", 0.5.ToString());
            org.Add("supportOffered", 0.5.ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeFlying)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Flying"));
            org.Add("summary", GNLocalization.stringForKey("(Animals Only) Flying animals require more air pressure than other animals to support their movement, but the increased mobility allows their birthrate to increase as well.\n\n +100% Birthrate\n -30% Low Pressure Tolerance"));
            org.Add("birthrate", 1.ToString());
            org.Add("lowPressureTolerance", (-0.3).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributePairBonding)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Pair Bonding"));
            org.Add("summary", GNLocalization.stringForKey("(Animals Only) Pair bonding animals form strong bonds with their mates, and are often jointly involved in raising their offspring. This increases the amount of support they offer to other species, but the more methodical breeding behaviors lead to a slower birthrate.\n\n +50% Support Offered\n -50% Birthrate"));
            org.Add("supportOffered", 0.5.ToString());
            org.Add("birthrate", (-0.5).ToString());
            return org;
        }
        else if (type == GNOrganismGeneType.GNOrganismGeneTypeAttributeScavenger)
        {
            org = new Dictionary<string, string>();

            org.Add("name", GNLocalization.stringForKey("Scavenger"));
            org.Add("summary", GNLocalization.stringForKey("(Animals Only) Scavenger animals gain a significant portion of their food from discarded organic material, either plant or animal. As such they require significantly less support from the ecosystem, but it also reduces their birthrate due to the scarcity of available food.\n\n -50% Support Required\n -50% Birthrate"));
            org.Add("supportRequired", (-0.5).ToString());
            org.Add("birthrate", (-0.5).ToString());
            return org;
        }
        else
        {
            // gene type lookup was nil
            Debug.Log("=================  ERROR: NO ORGANISM FOR THAT ID (" + type + ") =================");
            // Unknown types are reported to Unity's console and to the custom event log, then null
            // is returned. Callers in this class call ContainsKey or the indexer on the result
            // directly, so only listed types may reach them.
            AppDelegate.Instance.LogCustom("ERROR: Organism Lookup", new Dictionary<string, object>() {{ "OrganismID", type.ToString() }});

            return null;
        }
    }

    /// <summary>
    /// Loads the sprite named by the gene's "icon" entry from a Resources folder. Types without an
    /// icon (Empty and all attributes) get "Icon_Genetics". The table is built twice, once for the
    /// check and once for the read, and Resources.Load returns null when no asset has that name.
    /// </summary>
    public static Sprite iconForGene(GNOrganismGeneType gene)
    {
        if (infoForGeneType(gene).ContainsKey("icon"))
        {
            string name = infoForGeneType(gene)["icon"];
            Sprite icon = Resources.Load<Sprite>(name);
            return icon;
        }
        else
        {
            return Resources.Load<Sprite>("Icon_Genetics");
        }
    }

    /// <summary>
    /// Gives a multiplicative factor for a key stored as an offset from 1. It starts at 1, adds the
    /// phylum's value, then lets adjustPhylumFactorForKey multiply in each attribute's (1 + value).
    /// Within this class only naturalBirthrate uses it. For example, Kelp (0.5) with Low Metabolism
    /// (−0.5) gives 1.5 × 0.5 = 0.75.
    /// </summary>
    public double effectForKey(string key)
    {
        double factor = 1;
        if (infoForGeneType(phylum).ContainsKey(key))
        {
            factor += infoForGeneType(phylum)[key].doubleValue();
        }

        // Because the phylum offset is added before the attribute multipliers, attributes scale
        // the whole factor, not just the phylum's offset.
        factor = adjustPhylumFactorForKey(factor, key);
        return factor;
    }

    public GNOrganismTerrainType terrainType()
    {
        // The resulting terrain chooses which biosphere pools the support-met and predation
        // methods read, so a sea organism never competes for land support.
        if ((int)kingdom <= 2)
            return GNOrganismTerrainType.GNOrganismTerrainTypeSea;
        else 
            return GNOrganismTerrainType.GNOrganismTerrainTypeLand;
    }

    /// <summary>
    /// Joins the five slot codes in the order kingdom, phylum, attribute1, attribute2, attribute3.
    /// With every slot Empty the result is fifteen dashes.
    /// </summary>
    public string fullGeneString()
    {
        string gene = string.Empty;
        gene += geneStringForType(kingdom);
        gene += geneStringForType(phylum);
        gene += geneStringForType(attribute1);
        gene += geneStringForType(attribute2);
        gene += geneStringForType(attribute3);

        return gene;
    }

    /// <summary>
    /// Shows the phylum's icon, not the kingdom's; an Empty phylum falls back to "Icon_Genetics".
    /// </summary>
    public Sprite icon()
    {
        return iconForGene(phylum);
    }

    /// <summary>
    /// Index order matches fullGeneString: 0 is kingdom, 1 is phylum, 2 to 4 are the attributes.
    /// Any other index, including negatives, yields Empty rather than throwing.
    /// </summary>
    public GNOrganismGeneType geneAtIndex(int index)
    {
        if (index == 0)
            return kingdom;
        else if (index == 1)
            return phylum;
        else if (index == 2)
            return attribute1;
        else if (index == 3)
            return attribute2;
        else if (index == 4)
            return attribute3;

        return GNOrganismGeneType.GNOrganismGeneTypeEmpty;
    }

    // needs to be called 30 times/second
    public void incrementWithCount(int iterationCount)
    {
        // Advances the organism by iterationCount ticks. If any of the four tolerance scores is
        // zero or negative, health drops straight to 0 and no effects are applied. Otherwise
        // health moves toward totalProjectedHealth by at most growthRate / 30 × iterationCount
        // without overshooting, and heat, oxygen, money, conservation cost and population changes
        // go to the current game. The final check may call makeExtinct, which removes this
        // organism from the biosphere during the call.
        if (heatToleranceScore() <= 0 ||
        pressureToleranceScore() <= 0 ||
        oxygenToleranceScore() <= 0 ||
        waterToleranceScore() <= 0)
        {
            currentHealth = 0;
        }
        else
        {
            // Worked step: a growthRate of 1.5 with iterationCount 2 gives 1.5 / 30 × 2 = 0.1.
            // Health at 80 with a projection of 87.5 becomes 80.1; with a projection of 80.05 it
            // stops at 80.05.
            double moveModifier = growthRate() / 30 * iterationCount;
            double total = totalProjectedHealth();
            if (currentHealth < total)
            {
                // Mathf.Min works in float, so each step carries float precision even though the
                // fields are double.
                currentHealth += Mathf.Min((float)moveModifier, (float)(total - currentHealth));
            }
            else if (currentHealth > total)
            {
                currentHealth -= Mathf.Min((float)moveModifier, (float)(currentHealth - total));
            }

            // Every effect already includes the currentHealth / 100 scale and is divided by 30 and
            // multiplied by iterationCount. These lines run only while all four tolerance scores
            // are positive.
            AppDelegate.Instance.currentGame.changeHeat(heatEffect() / 30 * iterationCount);
            AppDelegate.Instance.currentGame.changeOxygenRatio(oxygenEffect() / 30 * iterationCount);
            AppDelegate.Instance.currentGame.changeMoney(moneyEffect() / 30 * iterationCount);
            // conservationCost is zero or negative when GNConservationCost is positive. This
            // second changeMoney call charges for conservation separately from moneyEffect's
            // income.
            AppDelegate.Instance.currentGame.changeMoney(conservationCost() / 30 * iterationCount);

            double effect = populationEffect();
            // The change is divided by the total city count but applied only to cities whose
            // rounded population is above 0, so the shares of empty cities go unused. With no
            // cities the loop body never runs, and the division does not happen.
            int cityCount = AppDelegate.Instance.currentGame.cities.Count;
            if (effect != 0)
            {
                foreach (GNCity city in AppDelegate.Instance.currentGame.cities)
                {
                    if (Mathf.Round((float)city.population) > 0)
                    {
                        // Example: populationEffect 2, iterationCount 1 and four cities give 2 /
                        // 30 / 4, about 0.0167, to each populated city.
                        city.changePopulation(populationEffect() / 30 * iterationCount / cityCount);
                    }
                }
            }
        }

        // Rounding in float means health below 0.5 counts as extinct here. That includes the 0 set
        // by the tolerance branch and a health carried down toward a projection of 0.
        if (Mathf.Round((float)currentHealth) <= 0)
        {
            makeExtinct();
        }
    }

    /// <summary>
    /// Announces and applies extinction. It shows a GNPopup on a new GameObject, logs the species
    /// details, zeroes health and conservation, and finally asks the biosphere to remove this
    /// organism. The popup and the log read name, icon and the kingdom and phylum tables before
    /// removal. It is reached both from incrementWithCount and from changeCurrentHealth.
    /// </summary>
    public void makeExtinct()
    {
        GameObject go = new GameObject("AWPopup", typeof(GNPopup));

        GNPopup popup = go.GetComponent<GNPopup>();
        popup.init();
        popup.setTitle(GNLocalization.stringForKey("Extinction"));
        // stringForKey receives name, the localized planet name and name again as the values for
        // the three %@ markers, in that order.
        popup.setSummary(GNLocalization.stringForKey("The last known %@ on %@ has died. Scientists are now classifying the entire %@ species as extinct.\n\nThe remaining species are already adapting to its absence, but ecologists warn that now is the time to pay extra-close attention, to avoid any further damage to the biosphere.", name, AppDelegate.Instance.currentGame.localizedPlanetName(), name));
        popup.setImage(icon());
        popup.show();

        // The log indexes "name" on the kingdom and phylum tables, so both slots must hold listed
        // types; every listed table, Empty included, has a name entry.
        AppDelegate.Instance.LogCustom("BIO: Extinction", new Dictionary<string, object>()
        {
            {"Kingdom", infoForGeneType(kingdom)["name"]},
            {"Phylum", infoForGeneType(phylum)["name"]},
            {"Terrain", terrainType().ToString()},
            {"Tier", tier.ToString()},
            {"Planet Name", AppDelegate.Instance.currentGame.planetName},
            {"Faction", AppDelegate.Instance.currentGame.factionID},
            {"Prior Games", Archiver.AllGames().Count},
            {"Android OS Version", SystemInfo.operatingSystem.ToString()},
            {"Language", Application.systemLanguage.ToString()},
            {"App Version", Application.version.ToString()},
        });

        // Clearing both fields before removal means any remaining holder of this object sees an
        // extinct organism: stringForHealth reports EXTINCT and conservationCost yields zero.
        currentHealth = 0;
        conservation = 0;
        AppDelegate.Instance.currentGame.biosphere.removeOrganism(this);
    }

    /// <summary>
    /// Returns baseSupportScore unchanged. baseProjectedHealth reads support through this method.
    /// </summary>
    public double totalSupportScore()
    {
        return baseSupportScore();
    }

    /// <summary>
    /// Averages met/required over the support pools this organism needs. Each requirement is 0
    /// unless the tier matches, and the attribute pass only multiplies, so at most one pool is
    /// nonzero and count is 0 or 1. The Met methods cap supply at twice the requirement, so the
    /// result lies between 0 and 2. For example, required 2 and met 3 give 1.5.
    /// </summary>
    public double baseSupportScore()
    {
        int count = 0;
        double score = 0;
        if (microSupportRequired() > 0)
        {
            score += microSupportMet() / microSupportRequired();
            count++;
        }

        if (plantSupportRequired() > 0)
        {
            score += plantSupportMet() / plantSupportRequired();
            count++;
        }

        if (animalSupportRequired() > 0)
        {
            score += animalSupportMet() / animalSupportRequired();
            count++;
        }

        // A Micro-tier organism needs no support and gets a neutral score of 1.
        if (count == 0 && tier == GNOrganismTier.GNOrganismTierMicro)
        {
            return 1;
        }

        // For other tiers, count is 0 when the requirement works out to 0, for example with an
        // Empty phylum or a tier value other than Plant, Herbivore or Carnivore. Then 0 / 0 is
        // NaN, this returns 0, and projected health becomes 0.
        if (float.IsNaN((float)(score / count)))
        {
            return 0;
        }

        return score / count;
    }

    /// <summary>
    /// Micro support this organism needs: the phylum's supportRequired for the Plant tier,
    /// otherwise 0, then scaled by attributes. A Plant-tier organism must have a phylum that lists
    /// supportRequired; every plant and animal phylum and Empty do, while micro phyla do not.
    /// Tree's 3 with Large becomes 4.5; with Small and Large together it becomes 3 × 1.5 × 0.5 =
    /// 2.25.
    /// </summary>
    public double microSupportRequired()
    {
        double score = 0;
        if (tier == GNOrganismTier.GNOrganismTierPlant)
        {
            score += infoForGeneType(phylum)["supportRequired"].doubleValue();
        }

        // No table lists the key "microSupportRequired", so the first pass in
        // adjustPhylumFactorForKey leaves the value alone and only the generic supportRequired
        // pass changes it.
        score = adjustPhylumFactorForKey(score, "microSupportRequired");

        return score;
    }

    /// <summary>
    /// Gives this organism a share of the terrain's offered micro support in proportion to its
    /// share of the terrain's demand, capped at twice its own requirement. Required 2, terrain
    /// demand 4 and terrain supply 6 give 2 / 4 × 6 = 3. A supply of 20 would give 10, capped to 4.
    /// </summary>
    public double microSupportMet()
    {
        double required = microSupportRequired();

        // Returning early means an organism with no demand never divides by the terrain's demand
        // total.
        if (required == 0)
        {
            return 0;
        }

        double totalRequired = AppDelegate.Instance.currentGame.biosphere.microSupportRequiredForTerrain(terrainType());
        double factor = required / totalRequired;
        double factorOffered = factor * AppDelegate.Instance.currentGame.biosphere.microSupportOfferedForTerrain(terrainType());

        // The cap is what holds the ratio in baseSupportScore at 2 or below. Both values are
        // compared as float.
        factorOffered = Mathf.Min((float)required * 2, (float)factorOffered);

        return factorOffered;
    }

    /// <summary>
    /// Base micro support offered, before health: the phylum's microSupportOffered scaled by
    /// attributes that list the key and by the generic supportOffered. Diatom's 3 with Extremophile
    /// gives 3 × 0.3 = 0.9; with Small it gives 1.5. Phyla without the key offer 0.
    /// </summary>
    public double microSupportOfferedBase()
    {
        double score = 0;
        if (infoForGeneType(phylum).ContainsKey("microSupportOffered"))
        {
            score = infoForGeneType(phylum)["microSupportOffered"].doubleValue();
        }

        score = adjustPhylumFactorForKey(score, "microSupportOffered");

        return score;
    }

    /// <summary>
    /// Offered support follows the population: Archaea's base of 2 offers 1 at health 50 and 0 once
    /// extinct.
    /// </summary>
    public double microSupportOffered()
    {
        return microSupportOfferedBase() * (currentHealth / 100);
    }

    /// <summary>
    /// Plant-side counterpart of microSupportRequired, nonzero only for the Herbivore tier, with
    /// the same rule that the phylum must list supportRequired.
    /// </summary>
    public double plantSupportRequired()
    {
        double score = 0;
        if (tier == GNOrganismTier.GNOrganismTierHerbivore)
        {
            score += infoForGeneType(phylum)["supportRequired"].doubleValue();
        }

        score = adjustPhylumFactorForKey(score, "plantSupportRequired");

        return score;
    }

    /// <summary>
    /// Uses the same proportional share and twice-the-requirement cap as microSupportMet, over the
    /// terrain's plant pools.
    /// </summary>
    public double plantSupportMet()
    {
        double required = plantSupportRequired();

        if (required == 0)
        {
            return 0;
        }

        double totalRequired = AppDelegate.Instance.currentGame.biosphere.plantSupportRequiredForTerrain(terrainType());
        double factor = required / totalRequired;
        double factorOffered = factor * AppDelegate.Instance.currentGame.biosphere.plantSupportOfferedForTerrain(terrainType());

        factorOffered = Mathf.Min((float)required * 2, (float)factorOffered);

        return factorOffered;
    }

    /// <summary>
    /// Tree's 1.5 becomes 2.25 with Fruit-Bearing. Micro and animal phyla list no
    /// plantSupportOffered and offer 0 here.
    /// </summary>
    public double plantSupportOfferedBase()
    {
        double score = 0;
        if (infoForGeneType(phylum).ContainsKey("plantSupportOffered"))
        {
            score = infoForGeneType(phylum)["plantSupportOffered"].doubleValue();
        }

        score = adjustPhylumFactorForKey(score, "plantSupportOffered");

        return score;
    }

    /// <summary>
    /// Scaled by currentHealth / 100, like the micro and animal offers.
    /// </summary>
    public double plantSupportOffered()
    {
        return plantSupportOfferedBase() * (currentHealth / 100);
    }

    /// <summary>
    /// Animal-side requirement, nonzero only for the Carnivore tier. The phylum must list
    /// supportRequired.
    /// </summary>
    public double animalSupportRequired()
    {
        double score = 0;
        if (tier == GNOrganismTier.GNOrganismTierCarnivore)
        {
            score += infoForGeneType(phylum)["supportRequired"].doubleValue();
        }

        score = adjustPhylumFactorForKey(score, "animalSupportRequired");

        return score;
    }

    /// <summary>
    /// Same formula as microSupportMet, applied to the terrain's animal pools.
    /// </summary>
    public double animalSupportMet()
    {
        double required = animalSupportRequired();

        if (required == 0)
        {
            return 0;
        }

        double totalRequired = AppDelegate.Instance.currentGame.biosphere.animalSupportRequiredForTerrain(terrainType());
        double factor = required / totalRequired;
        double factorOffered = factor * AppDelegate.Instance.currentGame.biosphere.animalSupportOfferedForTerrain(terrainType());

        factorOffered = Mathf.Min((float)required * 2, (float)factorOffered);

        return factorOffered;
    }

    /// <summary>
    /// Insect's 0.5 becomes 0.75 with Social Behavior or Pair Bonding, and 0.15 with Extremophile.
    /// </summary>
    public double animalSupportOfferedBase()
    {
        double score = 0;
        if (infoForGeneType(phylum).ContainsKey("animalSupportOffered"))
        {
            score = infoForGeneType(phylum)["animalSupportOffered"].doubleValue();
        }

        score = adjustPhylumFactorForKey(score, "animalSupportOffered");

        return score;
    }

    /// <summary>
    /// Health-scaled offer. At health 0 it contributes nothing to the terrain's animal supply.
    /// </summary>
    public double animalSupportOffered()
    {
        return animalSupportOfferedBase() * (currentHealth / 100);
    }

    /// <summary>
    /// Adds a signed amount with no clamping and triggers extinction at zero or below. There is no
    /// rounding here as in incrementWithCount, so a health of 0.3 survives this call but not the
    /// next tick. A raise above the projection is pulled back by later ticks.
    /// </summary>
    public void changeCurrentHealth(double amount)
    {
        currentHealth += amount;
        if (currentHealth <= 0)
        {
            makeExtinct();
        }
    }

    /// <summary>
    /// The neutral value is 1, meaning no birthrate key on the phylum or any attribute.
    /// </summary>
    public double naturalBirthrate()
    {
        return effectForKey("birthrate");
    }

    /// <summary>
    /// Scales natural birthrate up by environmentalism and down by economy, each weighted 0.5.
    /// Birthrate 1.5 with environmentalism 1 and economy 0 gives 2.25; economy 1 alone halves it to
    /// 0.75. incrementWithCount uses the result as its step size.
    /// </summary>
    public double growthRate()
    {
        return naturalBirthrate() * (1 + AppDelegate.Instance.currentGame.environmentalism * 0.5) * (1 + -1 * AppDelegate.Instance.currentGame.economy * 0.5);
    }

    /// <summary>
    /// Target health before conservation is tolerance × support × modifier × 100. For example,
    /// 0.875 × 1 × 1 × 100 gives 87.5. A tolerance score of 0 or below on any axis makes the whole
    /// product 0.
    /// </summary>
    public double baseProjectedHealth()
    {
        return totalToleranceScore() * totalSupportScore() * modifierEffects() * 100;
    }

    /// <summary>
    /// With conservation 0.5, 87.5 becomes 131.25. incrementWithCount moves toward this value, and
    /// stringForHealth would label it HEALTHY.
    /// </summary>
    public double totalProjectedHealth()
    {
        return baseProjectedHealth() * (conservation + 1);
    }

    /// <summary>
    /// Taking the absolute value means negative conservation costs as much as positive. The result
    /// has the opposite sign of GNConservationCost.
    /// </summary>
    public double conservationCost()
    {
        return Mathf.Abs((float)conservation) * GNConstants.GNConservationCost * -1d;
    }

    /// <summary>
    /// Adds background "health" effects and predationPenalty to a base of 1. Effects of 0.1 and a
    /// penalty of −0.375 give 0.725. A combined value of −1 or less makes projected health zero or
    /// negative.
    /// </summary>
    public double modifierEffects()
    {
        double modifierSum = 0;
        if (effects != null)
        {
            modifierSum = effects.totalEffectForZone("health");
        }
        return 1 + modifierSum + predationPenalty();
    }

    /// <summary>
    /// Health bands: extinct near 0, then ENDANGERED below 33, THREATENED below 67, HEALTHY below
    /// 133, RAMPANT below 167, and OVERPOPULATED from 167 up.
    /// </summary>
    public string stringForHealth(double healthLevel)
    {
        // Mathf.Round sends halves to the even integer, so values from −0.5 to 0.5 inclusive count
        // as EXTINCT. Values below −0.5 fall through to ENDANGERED.
        if (Mathf.Round((float)healthLevel) == 0)
        {
            return GNLocalization.stringForKey("EXTINCT");
        }
        else if (healthLevel < 33)
        {
            return GNLocalization.stringForKey("ENDANGERED");
        }
        else if (healthLevel < 67)
        {
            return GNLocalization.stringForKey("THREATENED");
        }
        else if (healthLevel < 133)
        {
            return GNLocalization.stringForKey("HEALTHY");
        }
        else if (healthLevel < 167)
        {
            return GNLocalization.stringForKey("RAMPANT");
        }
        else
        {
            return GNLocalization.stringForKey("OVERPOPULATED");
        }
    }

    public string currentHealthString()
    {
        return stringForHealth(currentHealth);
    }

    public string projectedHealthString()
    {
        return stringForHealth(totalProjectedHealth());
    }

    /// <summary>
    /// Shows where health is heading only when it is noticeably away from its projection.
    /// </summary>
    public string healthChangeString()
    {
        double projected = totalProjectedHealth();

        // Within one point either side the string is empty. Current 80 with a projection of 87.5
        // gives "→ HEALTHY (87.5%)". The projection is concatenated with default double
        // formatting, so long fractions print unrounded.
        if (currentHealth > projected + 1 || currentHealth < projected - 1)
        {
            return "→ " + projectedHealthString() + " (" + projected + "%)";
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Combines attribute modifiers with a phylum value in two passes. First, each attribute that
    /// lists the exact key multiplies by (1 + value). Then keys naming a support requirement or
    /// offer are also multiplied by each attribute's generic supportRequired or supportOffered. A
    /// factor of 0 stays 0 whatever the attributes hold, which keeps unneeded support pools at
    /// zero.
    /// </summary>
    public double adjustPhylumFactorForKey(double factor, string key)
    {
        double attr1Factor = 1;
        double attr2Factor = 1;
        double attr3Factor = 1;

        // An attribute that does not list the key leaves its factor at 1, so Empty slots and
        // unrelated attributes change nothing.
        if (infoForGeneType(attribute1).ContainsKey(key))
        {
            attr1Factor = infoForGeneType(attribute1)[key].doubleValue() + 1;
        }

        if (infoForGeneType(attribute2).ContainsKey(key))
        {
            attr2Factor = infoForGeneType(attribute2)[key].doubleValue() + 1;
        }

        if (infoForGeneType(attribute3).ContainsKey(key))
        {
            attr3Factor = infoForGeneType(attribute3)[key].doubleValue() + 1;
        }

        // Example: a low temperature of 87000 with Cold Adapted (0.3) and Delicate (−0.3) gives
        // 87000 × 1.3 × 0.7 = 79170.
        double score = factor * attr1Factor * attr2Factor * attr3Factor;

        // String.Contains here is ordinal and case-sensitive. "microSupportRequired",
        // "plantSupportRequired" and "animalSupportRequired" match, but the bare "supportRequired"
        // does not, so the generic value is applied once per key, here. Small (−0.5) and High
        // Metabolism (0.5) on Tree's 3 give 3 × 0.5 × 1.5 = 2.25.
        if (key.Contains("SupportRequired"))
        {
            if (infoForGeneType(attribute1).ContainsKey("supportRequired"))
            {
                score *= infoForGeneType(attribute1)["supportRequired"].doubleValue() + 1;
            }

            if (infoForGeneType(attribute2).ContainsKey("supportRequired"))
            {
                score *= infoForGeneType(attribute2)["supportRequired"].doubleValue() + 1;
            }

            if (infoForGeneType(attribute3).ContainsKey("supportRequired"))
            {
                score *= infoForGeneType(attribute3)["supportRequired"].doubleValue() + 1;
            }
        }

        // Same rule for offered support. Extremophile's −0.7 turns Diatom's microSupportOffered of
        // 3 into 0.9.
        if (key.Contains("SupportOffered"))
        {
            if (infoForGeneType(attribute1).ContainsKey("supportOffered"))
            {
                score *= infoForGeneType(attribute1)["supportOffered"].doubleValue() + 1;
            }

            if (infoForGeneType(attribute2).ContainsKey("supportOffered"))
            {
                score *= infoForGeneType(attribute2)["supportOffered"].doubleValue() + 1;
            }

            if (infoForGeneType(attribute3).ContainsKey("supportOffered"))
            {
                score *= infoForGeneType(attribute3)["supportOffered"].doubleValue() + 1;
            }
        }

        return score;
    }

    /// <summary>
    /// Returns the tolerated temperature band as a CGPoint, with x as the lower bound and y as the
    /// upper bound. Archaea with ideal 287000 and both tolerances 100050 gives (186950, 387050).
    /// The bounds are stored as float.
    /// </summary>
    public CGPoint heatTolerance()
    {
        Dictionary<string, string> dict = infoForGeneType(phylum);
        double ideal = dict["idealTemp"].doubleValue();
        double low = dict["lowTempTolerance"].doubleValue();
        double high = dict["highTempTolerance"].doubleValue();

        low = adjustPhylumFactorForKey(low, "lowTempTolerance");
        high = adjustPhylumFactorForKey(high, "highTempTolerance");

        // Capping low at the ideal keeps the lower bound at or above zero for a non-negative
        // ideal. The high side is not capped.
        low = Mathf.Min((float)low, (float)ideal);

        return new CGPoint((float)(ideal - low), (float)(ideal + high));
    }

    /// <summary>
    /// Same construction for air pressure. Bird gives (100000 − 42500, 100000 + 57500) = (57500,
    /// 157500).
    /// </summary>
    public CGPoint pressureTolerance()
    {
        Dictionary<string, string> dict = infoForGeneType(phylum);
        double ideal = dict["idealPressure"].doubleValue();
        double low = dict["lowPressureTolerance"].doubleValue();
        double high = dict["highPressureTolerance"].doubleValue();

        low = adjustPhylumFactorForKey(low, "lowPressureTolerance");
        high = adjustPhylumFactorForKey(high, "highPressureTolerance");

        low = Mathf.Min((float)low, (float)ideal);

        return new CGPoint((float)(ideal - low), (float)(ideal + high));
    }

    /// <summary>
    /// Same construction for oxygen. Coral gives (195000, 225000), the narrowest oxygen band among
    /// the phyla.
    /// </summary>
    public CGPoint oxygenTolerance()
    {
        Dictionary<string, string> dict = infoForGeneType(phylum);
        double ideal = dict["idealOxygen"].doubleValue();
        double low = dict["lowOxygenTolerance"].doubleValue();
        double high = dict["highOxygenTolerance"].doubleValue();

        low = adjustPhylumFactorForKey(low, "lowOxygenTolerance");
        high = adjustPhylumFactorForKey(high, "highOxygenTolerance");

        low = Mathf.Min((float)low, (float)ideal);

        return new CGPoint((float)(ideal - low), (float)(ideal + high));
    }

    /// <summary>
    /// Same construction for sea level. With idealSeaLevel S, an unmodified animal phylum gives
    /// (0.5S, 1.5S).
    /// </summary>
    public CGPoint waterTolerance()
    {
        Dictionary<string, string> dict = infoForGeneType(phylum);
        double ideal = dict["idealWater"].doubleValue();
        double low = dict["lowWaterTolerance"].doubleValue();
        double high = dict["highWaterTolerance"].doubleValue();

        low = adjustPhylumFactorForKey(low, "lowWaterTolerance");
        high = adjustPhylumFactorForKey(high, "highWaterTolerance");

        // Example: Extremophile on Archaea asks for a low side of 1.12125S; the cap brings it to
        // S, and the lower bound becomes 0.
        low = Mathf.Min((float)low, (float)ideal);

        return new CGPoint((float)(ideal - low), (float)(ideal + high));
    }

    /// <summary>
    /// Tests the current heat against the band with AWIsBetween. It answers only in or out, while
    /// heatToleranceScore grades the position.
    /// </summary>
    public bool isToleratingHeat()
    {
        CGPoint tolerance = heatTolerance();
        return AWConstants.AWIsBetween(tolerance.x, AppDelegate.Instance.currentGame.heat(), tolerance.y);
    }

    public bool isToleratingPressure()
    {
        CGPoint tolerance = pressureTolerance();
        return AWConstants.AWIsBetween(tolerance.x, AppDelegate.Instance.currentGame.airPressure, tolerance.y);
    }

    public bool isToleratingOxygen()
    {
        CGPoint tolerance = oxygenTolerance();
        return AWConstants.AWIsBetween(tolerance.x, AppDelegate.Instance.currentGame.oxygenContent, tolerance.y);
    }

    /// <summary>
    /// Reads sea level through seaLevel(), the same value waterToleranceScore uses.
    /// </summary>
    public bool isToleratingWater()
    {
        CGPoint tolerance = waterTolerance();
        return AWConstants.AWIsBetween(tolerance.x, AppDelegate.Instance.currentGame.seaLevel(), tolerance.y);
    }

    /// <summary>
    /// Triangular score: position in the band scaled to 0..1, then 1 − |2n − 1|. The score is 1 at
    /// the band's midpoint, 0 at either edge and negative outside. Note that the midpoint differs
    /// from the ideal when the tolerances are asymmetric.
    /// </summary>
    public double heatToleranceScore()
    {
        CGPoint tolerance = heatTolerance();
        // Example: band (186950, 387050) and heat 237000 give n = 50050 / 200100 ≈ 0.25, so the
        // factor is about 0.5. Heat 287000 gives n = 0.5 and a factor of 1.
        double normalized = (AppDelegate.Instance.currentGame.heat() - tolerance.x) / (tolerance.y - tolerance.x);
        double factor = 1 - Mathf.Abs((float)normalized * 2 - 1);
        return factor;
    }

    /// <summary>
    /// Same triangular score for air pressure. It reads the airPressure field directly, where heat
    /// uses the heat() method.
    /// </summary>
    public double pressureToleranceScore()
    {
        CGPoint tolerance = pressureTolerance();
        double normalized = (AppDelegate.Instance.currentGame.airPressure - tolerance.x) / (tolerance.y - tolerance.x);
        double factor = 1 - Mathf.Abs((float)normalized * 2 - 1);
        return factor;
    }

    public double oxygenToleranceScore()
    {
        CGPoint tolerance = oxygenTolerance();
        double normalized = (AppDelegate.Instance.currentGame.oxygenContent - tolerance.x) / (tolerance.y - tolerance.x);
        double factor = 1 - Mathf.Abs((float)normalized * 2 - 1);
        return factor;
    }

    public double waterToleranceScore()
    {
        CGPoint tolerance = waterTolerance();
        double normalized = (AppDelegate.Instance.currentGame.seaLevel() - tolerance.x) / (tolerance.y - tolerance.x);
        double factor = 1 - Mathf.Abs((float)normalized * 2 - 1);
        return factor;
    }

    /// <summary>
    /// Averages the four scores, so 1, 0.5, 1 and 1 give 0.875. Any axis at 0 or below zeroes the
    /// total instead of lowering the average, which makes projected health 0.
    /// </summary>
    public double totalToleranceScore()
    {
        double heat = heatToleranceScore();
        double pressure = pressureToleranceScore();
        double oxygen = oxygenToleranceScore();
        double water = waterToleranceScore();

        // incrementWithCount applies the same zero-or-below test to the individual scores before
        // it uses this average.
        if (heat <= 0 || pressure <= 0 || oxygen <= 0 || water <= 0)
        {
            return 0;
        }

        return (heat + pressure + oxygen + water) / 4;
    }

    /// <summary>
    /// An extra modifier applied on Expert difficulty. It compares the terrain's offered and
    /// required totals for the pool matching this organism's tier and returns a value between −0.75
    /// and 0.75 that modifierEffects adds to health.
    /// </summary>
    public double predationPenalty()
    {
        // On every difficulty other than Expert, predation has no effect.
        if (AppDelegate.Instance.currentGame.difficulty != GNGameDifficulty.GNGameDifficultyExpert)
        {
            return 0;
        }

        double penaltyScale = 0.75;

        double offered = 0;
        double required = 0;

        // Micro tier reads the micro pools and Plant tier the plant pools. Every other tier,
        // including Herbivore and Carnivore, reads the animal pools.
        if (tier == GNOrganismTier.GNOrganismTierMicro)
        {
            offered = AppDelegate.Instance.currentGame.biosphere.microSupportOfferedForTerrain(terrainType());
            required = AppDelegate.Instance.currentGame.biosphere.microSupportRequiredForTerrain(terrainType());
        }
        else if (tier == GNOrganismTier.GNOrganismTierPlant)
        {
            offered = AppDelegate.Instance.currentGame.biosphere.plantSupportOfferedForTerrain(terrainType());
            required = AppDelegate.Instance.currentGame.biosphere.plantSupportRequiredForTerrain(terrainType());
        }
        else
        {
            offered = AppDelegate.Instance.currentGame.biosphere.animalSupportOfferedForTerrain(terrainType());
            required = AppDelegate.Instance.currentGame.biosphere.animalSupportRequiredForTerrain(terrainType());
        }

        // With no demand on the pool, the organism gets the full 0.75 bonus.
        if (required == 0)
        {
            return 1 * penaltyScale;
        }

        // Demand with no supply gives a neutral 0. This check also keeps the ratio below from
        // dividing by zero.
        if (offered == 0)
        {
            return 0;
        }

        // The formula is (value − 1) × 0.75, where value is 2 − required / offered bounded by 0
        // and 2, rounded to 0.01 by AWRoundByFactor. Required 3 and offered 2 give (0.5 − 1) ×
        // 0.75 = −0.375. Required 1 and offered 2 give 0.375.
        return AWConstants.AWRoundByFactor((-1 + (float)(AWConstants.AWMinMax(0, 2 - (float)required / (float)offered, 2))) * (float)penaltyScale, 0.01f);
    }
    /// <summary>
    /// Checks all three slots. Asking about Empty returns true for an organism with any unfilled
    /// attribute slot.
    /// </summary>
    public bool containsAttribute(GNOrganismGeneType type)
    {
        if (attribute1 == type || attribute2 == type || attribute3 == type)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The parameter shadows the field, so this.tier is the organism's own tier. The result is true
    /// only when the own tier's integer value is exactly one above the argument's.
    /// </summary>
    public bool canConsumeSuperKingdom(GNOrganismTier tier)
    {
        if ((int)this.tier == (int)(tier + 1))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Additive counterpart to adjustPhylumFactorForKey, used for the growth keys: phylum and
    /// attribute values are summed, and a missing key counts as 0.
    /// </summary>
    public double staticEffectForKey(string key)
    {
        double effect = 0;
        // The phylum term is added only when its table lists the key, so an attribute can supply
        // an effect the phylum lacks, such as heatGrowth.
        if (infoForGeneType(phylum).ContainsKey(key) && infoForGeneType(phylum)[key] != null)
        {
            effect += infoForGeneType(phylum)[key].doubleValue();
        }

        double attr1Effect = 0;
        if (infoForGeneType(attribute1).ContainsKey(key))
        {
            attr1Effect = infoForGeneType(attribute1)[key].doubleValue();
        }

        double attr2Effect = 0;
        if (infoForGeneType(attribute2).ContainsKey(key))
        {
            attr2Effect = infoForGeneType(attribute2)[key].doubleValue();
        }

        double attr3Effect = 0;
        if (infoForGeneType(attribute3).ContainsKey(key))
        {
            attr3Effect = infoForGeneType(attribute3)[key].doubleValue();
        }

        // Example: Grass (oxygenGrowth 1) with Photosynthetic (1) gives 2. Adding Domesticated
        // changes nothing here, since it lists no oxygenGrowth.
        effect = effect + attr1Effect + attr2Effect + attr3Effect;
        return effect;
    }

    /// <summary>
    /// Nonzero only when an attribute is Exothermic, then scaled by currentHealth / 100.
    /// </summary>
    public double heatEffect()
    {
        return staticEffectForKey("heatGrowth") * (currentHealth / 100);
    }

    /// <summary>
    /// Example: Green Algae at health 50 gives 2 × 0.5 = 1. Any healthy animal phylum returns a
    /// negative value.
    /// </summary>
    public double oxygenEffect()
    {
        return staticEffectForKey("oxygenGrowth") * (currentHealth / 100);
    }

    /// <summary>
    /// Politics lowers population growth with a weight of 0.5: politics 1 halves the effect, and
    /// politics −1 multiplies it by 1.5.
    /// </summary>
    public double populationEffect()
    {
        return staticEffectForKey("populationGrowth") * (currentHealth / 100) * (1 + -1 * AppDelegate.Instance.currentGame.politics * 0.5);
    }

    /// <summary>
    /// Politics raises money growth and values lowers it, each weighted 0.5. Grass at health 100
    /// with politics 1 and values 0 gives 1 × 1 × 1.5 × 1 = 1.5.
    /// </summary>
    public double moneyEffect()
    {
        return staticEffectForKey("moneyGrowth") * (currentHealth / 100) * (1 + AppDelegate.Instance.currentGame.politics * 0.5) * (1 + -1 * AppDelegate.Instance.currentGame.values * 0.5);
    }

    /// <summary>
    /// Converts created to a UTC file-time count just before Unity writes the fields.
    /// </summary>
    public void OnBeforeSerialize()
    {
        createdTimestamp = created.ToFileTimeUtc();
    }

    /// <summary>
    /// Rebuilds created from the stored count with DateTime.FromFileTime, which gives a local-time
    /// value.
    /// </summary>
    public void OnAfterDeserialize()
    {
        created = DateTime.FromFileTime(createdTimestamp);
    }
}
