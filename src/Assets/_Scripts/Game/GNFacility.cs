/*
 * Models one facility on a colony site in a terraforming game. It keeps the facility's built type,
 * its level, a pending construction type and two countdowns. Every cost, effect and label is
 * derived from the per-type string table returned by infoForType, scaled by difficulty, by
 * biosphere mode and by policy values on AppDelegate.Instance.currentGame. Most effect getters
 * multiply a table value by a level modifier and a policy factor, and return zero when the
 * facility is disabled, its site's population rounds to zero, or the site is a moon. Construction
 * and upgrades each run begin, then countdown, then finish, or are hurried with genesis points or
 * cancelled for a partial refund. Each phase charges or refunds money, schedules or removes a
 * local notification keyed by facilityID, and shows a popup. The owning site is never stored;
 * city() looks it up by cityID on every call.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GNFacility {



    /// <summary>
    /// Matches the siteID of a GNCity in currentGame.cities or a GNMoon in currentGame.orbit.moons;
    /// city() resolves it by scanning both lists.
    /// </summary>
    public string cityID;
    /// <summary>
    /// Holds the type being built while constructionTimer runs, and GNFacilityTypeEmpty otherwise;
    /// buildPrice and buildTime fall back to it while type is not above zero.
    /// </summary>
    public GNFacilityType constructionType;
    /// <summary>
    /// Replaced with a fresh countdown by each beginConstructionOfType; isActive on it gates
    /// hurrying, and stopCountdown ends it on finish or cancel.
    /// </summary>
    public AWCountdown constructionTimer;
    /// <summary>
    /// Replaced by each beginUpgrade; while it is active, isUpgrading reports true and the hurry
    /// and cancel upgrade paths apply.
    /// </summary>
    public AWCountdown upgradeTimer;
    /// <summary>
    /// Joined with the "Build_" or "Upgrade_" prefix to form the IDs of scheduled local
    /// notifications, so each facility's notifications are removed without touching any other
    /// facility's.
    /// </summary>
    public string facilityID;
    /// <summary>
    /// Stays GNFacilityTypeEmpty until construction finishes; many methods test (int)type &gt; 0 to
    /// tell a built facility from one under construction.
    /// </summary>
    public GNFacilityType type;
    /// <summary>
    /// Zero until built, set to 1 by finishConstructionOfType and raised by finishUpgrade; every
    /// effect, upgrade price and maintenance figure scales with it.
    /// </summary>
    public int level;
    /// <summary>
    /// When set, the effect getters return zero unless called with ignoreDisabling true,
    /// maintenanceCost returns zero and isErisable returns false.
    /// </summary>
    public bool isDisabled;

    #region Constructor

    /// <summary>
    /// Leaves every field at its default, so both countdowns are null until assigned; methods that
    /// touch constructionTimer or upgradeTimer need them set first.
    /// </summary>
    public GNFacility() {

    }

    /// <summary>
    /// Builds an empty slot bound to the given site: no type, level 0, idle countdowns and a new
    /// 32-character facilityID.
    /// </summary>
    public GNFacility(GNCity inputCity) {
        cityID = inputCity.siteID;
        constructionType = GNFacilityType.GNFacilityTypeEmpty;
        constructionTimer = new AWCountdown();
        upgradeTimer = new AWCountdown();
        facilityID = GraphicExtensions.RandomStringOfLength("", 32);
        type = GNFacilityType.GNFacilityTypeEmpty;
        level = 0;
    }

    #endregion

    #region Factory

    /// <summary>
    /// Creates an already-built facility. finishConstructionOfType sets level 1 and, for habitation
    /// types, adds colonists using the level-1 capacity, before level is overwritten. Because that
    /// path calls city() for habitation types and whenever the game has any city, the site must
    /// already be findable by its siteID in the current game.
    /// </summary>
    public static GNFacility facilityOfTypeAndLevelInCity(GNFacilityType type, int level, GNCity city) {
        GNFacility facility = new GNFacility(city);
        facility.finishConstructionOfType(type);
        facility.level = level;
        return facility;
    }

    #endregion

    #region Static Methods

    //this is just aggregating from infoForType now
    public static double primaryEffectForType(GNFacilityType type) {
        // Returns the type's base primary value times a zone policy factor, with no level scaling.
        // For example, in non-biosphere mode with environmentalism 0.5 and economy 0.5, the
        // biomass factor is 1.25 × 0.75 = 0.9375.
        Dictionary<string, string> info = infoForType(type);
        // Groups types six to a zone by enum value: value 1 gives floor(0/6) = 0 (heat), value 9
        // gives floor(8/6) = 1 (pressure), and value 31 gives zone 5.
        int zoneID = Mathf.FloorToInt(((int)type - 1f) / 6f);
        double zoneModifier = 1.0;

        string infoKey = string.Empty;
        if (zoneID == 0) {
            infoKey = "heat";
        } else if (zoneID == 1) {
            infoKey = "pressure";
        } else if (zoneID == 2) {
            infoKey = "oxygen";
        } else if (zoneID == 3) {
            infoKey = "water";
        } else if (zoneID == 4) {
            // In biosphere mode the biomass zone splits by enum value: values up to 27 count
            // aquatic species, and later ones terrestrial species. No policy factor applies to
            // either.
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                if ((int)type <= 27)
                    infoKey = "aquatic species";
                else
                    infoKey = "terrestrial species";
            } else {
                infoKey = "biomass";
                // The factor grows with environmentalism and shrinks with economy, the same factor
                // biomass() applies per facility.
                zoneModifier = (1.0 + AppDelegate.Instance.currentGame.environmentalism * 0.5) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.economy * 0.5);
            }
        } else if (zoneID == 5 && (int)type < 34) {
            infoKey = "habitations";
            zoneModifier = 1.0 + -1.0 * AppDelegate.Instance.currentGame.environmentalism * 0.5;//habs need to be rebalanced from level
        } else if (zoneID == 5) {
            infoKey = "population";
            // Politics lowers population output: with politics 0.5 the factor is 0.75.
            zoneModifier = 1.0 + -1.0 * AppDelegate.Instance.currentGame.politics * 0.5;
        }

        // The table entry must contain infoKey, or the Dictionary indexer throws; the empty type's
        // entry holds only a name, so the lookup throws for that type.
        return info[infoKey].doubleValue() * zoneModifier;
    }

    /// <summary>
    /// Builds the comma-separated effect line for a type at a given level scale: levelModifier
    /// scales most keys and levelSpeciesModifier scales the species keys. For a heat value of 60
    /// and levelModifier 2.0, the heat part is passed "+" and 120.
    /// </summary>
    public static string effectsForTypeWithLevelModifierAndLevelSpeciesModifierIncludeMin(GNFacilityType type, double levelModifier, double levelSpeciesModifier, bool includeMin) {
        Dictionary<string, string> info = infoForType(type);
        // Uses the same zone grouping as primaryEffectForType, so that the type's primary key can
        // be listed first.
        int zoneID = Mathf.FloorToInt(((int)type - 1f) / 6f);

        string infoKey = string.Empty;
        if (zoneID == 0) {
            infoKey = "heat";
        } else if (zoneID == 1) {
            infoKey = "pressure";
        } else if (zoneID == 2) {
            infoKey = "oxygen";
        } else if (zoneID == 3) {
            infoKey = "water";
        } else if (zoneID == 4) {
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                if ((int)type <= 27)
                    infoKey = "aquatic species";
                else
                    infoKey = "terrestrial species";
            } else {
                infoKey = "biomass";
            }
        } else if (zoneID == 5 && (int)type < 34) {
            infoKey = "habitations";
        } else if (zoneID == 5) {
            infoKey = "population";
        }

        // Gives the fixed display order of effect keys; any key not in this list is never shown,
        // even if the table holds it.
        List<string> keys = new List<string>(new string[] { "heat", "pressure", "oxygen", "water", "biomass", "aquatic species", "terrestrial species", "habitations", "population", "money" });
        // Moves the primary key to the front. infoKey starts as an empty string, not null, so the
        // insert happens every time; when no zone matched, the empty key goes first and is then
        // skipped because no entry has it.
        keys.Remove(infoKey);
        if (infoKey != null)
            keys.Insert(0, infoKey);

        string returnString = string.Empty;
        foreach (string key in keys) {
            // Keys with a zero value are skipped, so the Expert money entries that receivesBonus
            // zeroes out do not appear.
            if (info.ContainsKey(key)) {
                if (info[key].intValue() != 0) {
                    // The separator goes before every shown effect except the first one.
                    if (returnString.Length > 0)
                        returnString += ", ";

                    // Each branch passes an empty sign for negative values, because the number
                    // already carries its minus sign, and "+" otherwise. Biomass, habitations,
                    // population and money also apply the same policy factors used by their
                    // per-facility getters.
                    if (key == "heat")
                        returnString += GNLocalization.stringForKey("%@%.0f heat", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelModifier).ToString());
                    else if (key == "pressure")
                        returnString += GNLocalization.stringForKey("%@%.0f pressure", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelModifier).ToString());
                    else if (key == "oxygen")
                        returnString += GNLocalization.stringForKey("%@%.0f oxygen", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelModifier).ToString());
                    else if (key == "water")
                        returnString += GNLocalization.stringForKey("%@%.0f water", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelModifier).ToString());
                    else if (key == "biomass")
                        returnString += GNLocalization.stringForKey("%@%.0f biomass", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelModifier * (1.0 + AppDelegate.Instance.currentGame.environmentalism * 0.5) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.economy * 0.5)).ToString());
                    else if (key == "aquatic species")
                        returnString += GNLocalization.stringForKey("%@%.0f aquatic species", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelSpeciesModifier).ToString());
                    else if (key == "terrestrial species")
                        returnString += GNLocalization.stringForKey("%@%.0f terrestrial species", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelSpeciesModifier).ToString());
                    else if (key == "habitations")
                        returnString += GNLocalization.stringForKey("%@%.0f habitations", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelModifier * (1.0 + -1.0 * AppDelegate.Instance.currentGame.environmentalism * 0.5)).ToString());
                    else if (key == "population")
                        returnString += GNLocalization.stringForKey("%@%.0f population", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelModifier * (1.0 + -1.0 * AppDelegate.Instance.currentGame.politics * 0.5)).ToString());
                    else if (key == "money")
                        returnString += GNLocalization.stringForKey("%@%@", info[key].intValue() < 0 ? string.Empty : "+", GNConstants.GNFormatCurrency(info[key].intValue() * levelModifier * (1.0 + AppDelegate.Instance.currentGame.politics * 0.5) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.values * 0.5)));
                    else
                        returnString += GNLocalization.stringForKey("%@%.0f %@", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * levelModifier).ToString(), key);
                }
                // Every nonzero effect except habitations gets a "/min" suffix when includeMin is
                // set.
                if (includeMin && key != "habitations" && (info[key].intValue() != 0)) {
                    returnString += GNLocalization.stringForKey("/min");
                }
            }
        }

        return returnString;
    }

    /// <summary>
    /// Builds a new dictionary on every call, localizing the name and summary each time. Numbers
    /// are stored as strings and read back with the intValue and doubleValue extensions. The
    /// buildTime values are seconds, since they become AWCountdown intervals.
    /// </summary>
    public static Dictionary<string, string> infoForType(GNFacilityType type) {
        double costModifier = 1.0;
        // On Beginner difficulty this factor doubles only the habitation capacities below, for
        // example Hab Unit 100 to 200.
        if (AppDelegate.Instance.currentGame.difficulty == GNGameDifficulty.GNGameDifficultyBeginner)
            costModifier = 2.0;

        // On Expert difficulty this factor zeroes the money of the two entries that use it,
        // through (int)(4.0 × 0) and (int)(10.0 × 0).
        double receivesBonus = 1.0;
        if (AppDelegate.Instance.currentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert)
            receivesBonus = 0.0;

        string heatKey = "heat";
        string oxygenKey = "oxygen";
        string waterKey = "water";

        // Without biospheres, every secondary effect written through heatKey, oxygenKey or
        // waterKey becomes biomass instead. A swapped key must not equal a literal key in the same
        // entry, or the collection initializer's Add throws on the duplicate.
        if (!AppDelegate.Instance.currentGame.isUsingBiospheres) {
            heatKey = "biomass";
            oxygenKey = "biomass";
            waterKey = "biomass";
        }

        // A slot under construction has only a name, so lookups of any other key on this entry
        // throw when indexed directly and return an empty string through infoObjectForKey.
        if (type == GNFacilityType.GNFacilityTypeEmpty) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("(Under Construction)") }
            };
        } else if (type == GNFacilityType.GNFacilityTypeHeatDecreaseCoolingPlant) {
            // Entries follow three tiers: research price 1000, 2000 or 4000, research time 3600,
            // 7200 or 14400, build price 250, 500 or 1000, and build time 1800, 3600 or 7200
            // seconds. A tier's primary effect grows with it, for example heat -4, -40 and -100.
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Cooling Plant") },
                {"summary", GNLocalization.stringForKey("By utilizing supercooled coils and the latest in thermal conductors, we can siphon heat from the environment and turn it into useable power for our settlements and facilities. The cooling effect on the surrounding landscape will be minor at best, but perhaps in quantity these plants can begin to lower the global temperature more significantly.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"heat", (-4).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeHeatDecreaseAerostatPlatform) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Aerostat Platform") },
                {"summary", GNLocalization.stringForKey("While floating cities still remain a dream for the future, we can now construct large floating platforms on which people could live and work for extended periods of time. In addition to the productive output of the facilities built upon them, these floating platforms would shade the lower atmosphere from the sun’s rays, helping to cool the surface overall.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"heat", (-40).ToString() },
                {"money", 3.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeHeatDecreaseSolarShade) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Solar Shade") },
                {"summary", GNLocalization.stringForKey("It's a concept of unparalleled ambition, but that doesn't make it impossible: an enormous solar shade, orbiting between the planet's surface and the sun, cooling the entire planet and allowing us to thin the atmosphere. It will be expensive and it will be difficult, but if successful, it will take our efforts at planetary engineering to a whole new level.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"heat", (-100).ToString() },
                {oxygenKey, (-20).ToString() },
                {"money", (-5).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Heating Cluster") },
                {"summary", GNLocalization.stringForKey("By distributing hundreds and then thousands windmills, solar coils, and other small-scale heating elements across the planet, we can begin adding some heat into the local environment. It will never be huge, but it's a good start.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"heat", 4.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeHeatIncreaseBorehole) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Borehole") },
                {"summary", GNLocalization.stringForKey("People tend to think of a planet as only what's on the surface, but that's just a tiny fraction of what a planet contains. By tapping into pockets in the lower crust and the upper mantle, we can release a huge amount of heat and tons of gas to help us thicken the atmosphere and warm the planet.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"heat", 60.ToString() },
                {"pressure", 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeHeatIncreaseOrbitalMirror) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Orbital Mirror") },
                {"summary", GNLocalization.stringForKey("The greatest source of energy in the solar system is, undeniably, the Sun. A giant mirror in orbit reflecting sunlight down onto the surface may sound like science fiction, but when the goal is warming up an entire planet, nothing could be more effective.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"heat", 120.ToString() },
                {oxygenKey, (-20).ToString() },
                {"water", (-10).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeDensityDecreaseSequestrationPlant) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Sequestration Plant") },
                {"summary", GNLocalization.stringForKey("Recent advances in compression and storage technologies have opened the door to a new possibility: pumping atmospheric gasses into reservoirs, compressing them, and storing them underground. It's labor-intensive and inelegant, but it works.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"pressure", (-4).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeDensityDecreaseBiofixtureLab) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Biofixture Lab") },
                {"summary", GNLocalization.stringForKey("One way to get rid of CO2 is by splitting it up: the carbon can be recycled into the emerging biosphere, and the oxygen can be released to help raise the O2 percentage of the air. The process can be labor intensive, but ultimately it can produce many positive results.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"pressure", (-40).ToString() },
                {oxygenKey, 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeDensityDecreaseHydrogenProcessor) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Hydrogen Processor") },
                {"summary", GNLocalization.stringForKey("Hydrogen is the most plentiful element in the universe, and will be vital to our transformation of the atmosphere. By reacting carbon dioxide with hydrogen, we can rapidly thin the atmosphere and produce elemental carbon, water, and a small amount of heat as side effects, through a process called the Bosch reaction.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"pressure", (-100).ToString() },
                {"water", 20.ToString() },
                {"heat", 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeDensityIncreaseThermalDust) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Thermal Dust") },
                {"summary", GNLocalization.stringForKey("The darker the color of an object, the more light it will absorb and turn into heat. By coating sheets and glaciers of frozen CO2 in specially-designed black powder, we can help warm them and begin releasing the carbon dioxide into the atmosphere.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"pressure", 4.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeDensityIncreaseAtmoGenSuite) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("AtmoGen Suite") },
                {"summary", GNLocalization.stringForKey("At its core, the manipulation of a global atmosphere just amounts to fairly basic chemistry, but projected out onto a massive scale. Developed to help counteract the effects of climate change on Earth, the AtmoGen is an automated suite of chemistry systems designed to produce large quantities of whatever gasses we need, and release them into the atmosphere.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"pressure", 60.ToString() },
                {"oxygen", 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeDensityIncreasePocketMine) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Pocket Mine") },
                {"summary", GNLocalization.stringForKey("Even planets with the thinnest of atmospheres contain pockets of gas locked deep beneath their surface. Some of these gas pockets can be massive, containing thousands of tonnes of CO2 and more. By finding these pockets and, very carefully of course, releasing their gas contents into the open air, we can thicken the global atmosphere quite quickly.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"pressure", 100.ToString() },
                {"oxygen", 20.ToString() },
                {"money", 2.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeOxygenDecreaseO2Filter) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("O2 Filter") },
                {"summary", GNLocalization.stringForKey("It’s inelegant, but effective: a facility dedicated to simply filtering O2 out of the atmosphere and storing it in pressurized containers. From there, it can be shipped off-world, used for various industrial processes, or simply buried.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"oxygen", (-4).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeOxygenDecreaseCarbonFixer) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Carbon Fixer") },
                {"summary", GNLocalization.stringForKey("One convenient way of reducing the oxygen percentage of the atmosphere is through the application of carbon: with a carbon fixture plant, we can lower the O2 content while simultaneously thickening the atmosphere and warming the planet.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"oxygen", (-40).ToString() },
                {"pressure", 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeOxygenDecreaseHydroGenerator) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Hydro Generator") },
                {"summary", GNLocalization.stringForKey("It's an experiment every grade school chemistry student has seen: hydrogen plus oxygen plus fire equals water. Our methods are slightly more complex, but the end result is the same: the removal of oxygen from the atmosphere, and the creation of new water.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"oxygen", (-80).ToString() },
                {"water", 20.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeOxygenIncreaseOxygenPlant) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Oxygen Plant") },
                {"summary", GNLocalization.stringForKey("Even when oxygen isn't present in a planet's atmosphere, there are often still huge quantities of it available, hidden away in more complex molecules on the surface, or in other atmospheric gasses such as carbon monoxide and dioxide. By gathering these sources and freeing the component oxygen molecules, we can begin to re-introduce it into the atmosphere.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"oxygen", 4.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeOxygenIncreaseCyanoVats) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("CyanoVats") },
                {"summary", GNLocalization.stringForKey("When the Earth was young and life was new, the atmosphere was gradually filled with oxygen due to the efforts of cyanobacteria, also known as blue-green algae. Even before life can survive on the surface, cultivated gardens of cyanobacteria can help convert the atmosphere into one a little bit more like that of Earth.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"oxygen", 60.ToString() },
                {"pressure", (-10).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeOxygenIncreaseKelpFarm) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Kelp Farm") },
                {"summary", GNLocalization.stringForKey("Though not as visible as land-based rainforests, most of Earth's oxygen is actually produced by great kelp forests in the ocean. By replicating this process in a lab, we can produce enormous quantities of oxygen even before this planet can support a native kelp population.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"oxygen", 120.ToString() },
                {waterKey, 20.ToString() },
                {"pressure", (-10).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeWaterDecreaseGeoCistern) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("GeoCistern") },
                {"summary", GNLocalization.stringForKey("The simplest way to get rid of water is simply to lock it away. Of course, this is easier said than done when faced with entire oceans worth of excess water. Luckily, recent advances in asteroid mining are allowing us to hollow out and reinforce colossal spaces deep under the planet's crust, where vast expanses of water can be stored safely and securely, away from the surface hydrosphere.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"water", (-4).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeWaterDecreaseElectrolysisPlant) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Electrolysis Plant") },
                {"summary", GNLocalization.stringForKey("As any schoolchild knows, water is made up of two parts hydrogen and one part oxygen. When faced with excess water on a planet's surface, one creative solution is to get rid of it entirely: split it up into its constituent elements, and use the hydrogen for power while the oxygen is processed and released into the atmosphere.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"water", (-40).ToString() },
                {"oxygen", 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeWaterDecreaseIceLauncher) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Ice Launcher") },
                {"summary", GNLocalization.stringForKey("\"Throwing snowballs at God,\" that's how CEO Nwabudike Morgan described this incredibly ambitious project. Drawing water from the local hydrosphere, this facility will freeze and compact it into giant building-sized blocks, coat those blocks in heat-resistant supermaterials, and then launch them into space like comets in reverse. It's a huge undertaking, but one that has already begun drawing large tourism crowds for every launch.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"water", (-120).ToString() },
                {"pressure", (-10).ToString() },
                {"money", 3.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeWaterIncreaseCloudSeeder) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Cloud Seeder") },
                {"summary", GNLocalization.stringForKey("First pioneered on Earth, cloud seeding involves distributing chemicals into the air that encourage the formation of clouds and precipitation. It can't create new water, but it can help jump-start the local hydrosphere and get hidden water sources into circulation.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"water", 4.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeWaterIncreaseAquiferNetwork) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Aquifer Network") },
                {"summary", GNLocalization.stringForKey("One of the great surprises of astronomy in the 20th and 21st centuries was the discovery that water isn't unique to Earth. In fact, it's almost everywhere. By seeking out underground glaciers and subterranean lakes, we can tap a substantial source of local water.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"water", 40.ToString() },
                {"pressure", 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeWaterIncreaseCometSling) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Comet Sling") },
                {"summary", GNLocalization.stringForKey("Comets are the source of most of Earth's water, so what better place to find water for Humanity's next planet as well? It will be a huge effort, but if we can develop a network of deep space hubs for redirecting nearby comets, we'll have a virtually unlimited source of water for all our needs.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"water", 120.ToString() },
                {"money", 8.ToString() },
                {heatKey, (-10).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypeBiomassDecreaseAlgaeColony) {
            // Each biomass-zone type has two entries. Biosphere mode gives a facility that adds
            // aquatic or terrestrial species, while the other mode gives a biomass producer with a
            // different name and summary.
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Tidal Enclave") },
                    {"summary", GNLocalization.stringForKey("Establishing a new aquatic species on a barren world requires more than dumping a few specimens into the water. A Tidal Enclave is a fully-featured conservation suite, complete with monitors and environmental controls, designed to help a new species get established before it is released into the wild. The facility can only support one species at a time, but then this process was never going to be a quick one.") },
                    {"researchPrice", 1000.ToString() },
                    {"researchTime", 3600.ToString() },
                    {"buildPrice", 250.ToString() },
                    {"buildTime", 1800.ToString() },
                    {"aquatic species", 1.ToString() }
                };
            } else {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Algae Colony") },
                    {"summary", GNLocalization.stringForKey("During the early phases of terraforming, large-scale plantlife will have a much harder time surviving on an alien planet. The biosphere will need to be built up from smaller lifeforms, beginning with patches of genetically targeted algae placed in exposed gardens on the surface. From these humble beginnings, you can build paradise.") },
                    {"researchPrice", 1000.ToString() },
                    {"researchTime", 3600.ToString() },
                    {"buildPrice", 250.ToString() },
                    {"buildTime", 1800.ToString() },
                    {"biomass", 8.ToString() },
                    {"water", (-4).ToString() }
                };
            }
        } else if (type == GNFacilityType.GNFacilityTypeBiomassDecreaseKelpForest) {
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Deep-Sea Collective") },
                    {"summary", GNLocalization.stringForKey("Once an aquatic ecosystem begins to take hold, it is important to maintain careful observation of it to make sure all the new species are interacting as expected. The establishment of an undersea research station will help aid these efforts, allowing more rapid deployment of new species into our burgeoning biosphere.") },
                    {"researchPrice", 2000.ToString() },
                    {"researchTime", 7200.ToString() },
                    {"buildPrice", 500.ToString() },
                    {"buildTime", 3600.ToString() },
                    {"aquatic species", 2.ToString() },
                    {"oxygen", 10.ToString() }
                };
            } else {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Kelp Forest") },
                    {"summary", GNLocalization.stringForKey("Land-based plantlife gets all the glory, but undersea kelp forests will play a huge role in the development of a native biosphere on this world. Giant kelp can grow an astonishing 60 centimeters every day, allowing it to rapidly spread throughout the new oceans and creating a robust foundation for the rich underwater biosphere to come.") },
                    {"researchPrice", 2000.ToString() },
                    {"researchTime", 7200.ToString() },
                    {"buildPrice", 500.ToString() },
                    {"buildTime", 3600.ToString() },
                    {"biomass", 80.ToString() },
                    {"oxygen", 30.ToString() }
                };
            }
        } else if (type == GNFacilityType.GNFacilityTypeBiomassDecreaseCoralReef) {
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Reef Institute") },
                    {"summary", GNLocalization.stringForKey("The cultivation of a stable aquatic biosphere is a massive undertaking that will require thousands of experts in hundreds of fields, from genetics to ecology to xenobiology and more. Under the direction of widely-renowned scientist Prokhor Zakharov, the Reef Institute brings the many disparate threads of this effort under one roof, where scientists can mingle and share their efforts in both focused and interdisciplinary studies.") },
                    {"researchPrice", 4000.ToString() },
                    {"researchTime", 14400.ToString() },
                    {"buildPrice", 1000.ToString() },
                    {"buildTime", 7200.ToString() },
                    {"aquatic species", 3.ToString() },
                    {"population", 10.ToString() },
                    {"water", 20.ToString() }
                };
            } else {
                // This entry's money is 4 on every difficulty except Expert, where receivesBonus
                // makes it 0 and the effect string hides it.
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Coral Reef") },
                    {"summary", GNLocalization.stringForKey("Before dying out in the mid-21st century, the great coral reefs of Earth were a priceless treasure. Not just a haven for incredible biodiversity, a new reef would doubtless be a strong draw for local tourism.") },
                    {"researchPrice", 4000.ToString() },
                    {"researchTime", 14400.ToString() },
                    {"buildPrice", 1000.ToString() },
                    {"buildTime", 7200.ToString() },
                    {"biomass", 120.ToString() },
                    {"population", 20.ToString() },
                    {"money", ((int)(4.0 * receivesBonus)).ToString() }
                };
            }
        } else if (type == GNFacilityType.GNFacilityTypeBiomassIncreaseSoilFarm) {
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Automated Nursery") },
                    {"summary", GNLocalization.stringForKey("Designing organisms is only half the challenge of building a new biosphere from scratch: we also have to cultivate and spread the organisms across the surface. By automating this process, we can quickly design and seed new species across the world, to speed the way to the establishment of a this-sustaining biosphere.") },
                    {"researchPrice", 1000.ToString() },
                    {"researchTime", 3600.ToString() },
                    {"buildPrice", 250.ToString() },
                    {"buildTime", 1800.ToString() },
                    {"terrestrial species", 1.ToString() }
                };
            } else {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Soil Farm") },
                    {"summary", GNLocalization.stringForKey("A few plant species will be able to live in the local dirt as-is, but most will require the sort of bio-rich soil they would find back on Earth. Eventually this sort of soil will be produced naturally by the biosphere, but we can get a jump on the process by manufacturing soil manually and introducing it into the environment.") },
                    {"researchPrice", 1000.ToString() },
                    {"researchTime", 3600.ToString() },
                    {"buildPrice", 250.ToString() },
                    {"buildTime", 1800.ToString() },
                    {"biomass", 4.ToString() }
                };
            }
        } else if (type == GNFacilityType.GNFacilityTypeBiomassIncreaseGrassFarm) {
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("EcoSimulator") },
                    {"summary", GNLocalization.stringForKey("Using adaptive software and the latest supercomputer technology, our scientists can simulate entire ecosystems in great detail. This will help us better target future organisms as we build our biosphere, and may even have a profitable side-application as a gaming app for the public. Only time will tell if such a program would be popular as a game.") },
                    {"researchPrice", 2000.ToString() },
                    {"researchTime", 7200.ToString() },
                    {"buildPrice", 500.ToString() },
                    {"buildTime", 3600.ToString() },
                    {"terrestrial species", 2.ToString() },
                    {"heat", 10.ToString() }
                };
            } else {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Grass Farm") },
                    {"summary", GNLocalization.stringForKey("Grass is rarely in the spotlight, but it provides fundamental nourishment for millions of animal species across the Earth and holds a vital place in the planetary biosphere. By developing and cultivating genetically-engineered grasses designed specifically for the local environment, we can begin literally laying the groundwork for entire future biomes.") },
                    {"researchPrice", 2000.ToString() },
                    {"researchTime", 7200.ToString() },
                    {"buildPrice", 500.ToString() },
                    {"buildTime", 3600.ToString() },
                    {"biomass", 40.ToString() },
                    {"water", (-10).ToString() }
                };
            }
        } else if (type == GNFacilityType.GNFacilityTypeBiomassIncreaseForestStand) {
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Zoological Society") },
                    {"summary", GNLocalization.stringForKey("Ultimately, the single most important factor in any ecological effort is education: not only does it help create the next generation of scientists and specialists, it also helps teach the public why the effort is important in the first place. By establishing a Zoological Society to help spread public interest in ecology, we take a large step toward establishing the global biosphere.") },
                    {"researchPrice", 4000.ToString() },
                    {"researchTime", 14400.ToString() },
                    {"buildPrice", 1000.ToString() },
                    {"buildTime", 7200.ToString() },
                    {"terrestrial species", 3.ToString() },
                    {"pressure", 20.ToString() },
                    {"water", (-20).ToString() }
                };
            } else {
                return new Dictionary<string, string> {
                    {"name", GNLocalization.stringForKey("Forest Stand") },
                    {"summary", GNLocalization.stringForKey("The great forests of Earth developed over the course of thousands or even millions of years, a timescale which is impractical for our colonization timetable. If we plant artificial forest stands in strategic places around the planet, we can accelerate the growth of new forests and solidify the planetary biosphere in a much shorter timeframe.") },
                    {"researchPrice", 4000.ToString() },
                    {"researchTime", 14400.ToString() },
                    {"buildPrice", 1000.ToString() },
                    {"buildTime", 7200.ToString() },
                    {"biomass", 100.ToString() },
                    {"oxygen", 20.ToString() },
                    {"water", (-20).ToString() }
                };
            }
        } else if (type == GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit) {
            // Hab Unit capacity is 100, or 200 on Beginner through costModifier. habitations()
            // then scales it further by level and environmentalism.
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Hab Unit") },
                {"summary", GNLocalization.stringForKey("Until the planet has been terraformed, settlers can only survive on the surface using this-contained, air-tight habitations. A Hab Unit is a simple, compact structure that can support an early landing party or the beginnings of a new settlement.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"habitations", ((int)(100.0 * costModifier)).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypePopulationDecreaseHabComplex) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Hab Complex") },
                {"summary", GNLocalization.stringForKey("People can only live in tin cans for so long. A Hab Complex is the next generation of this-contained living space for an inhospitable environment, designed to provide more comfort and support for a larger community over a longer term.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"habitations", ((int)(2500.0 * costModifier)).ToString() },
                {"oxygen", 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypePopulationDecreaseHabDome) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Hab Dome") },
                {"summary", GNLocalization.stringForKey("Terraforming an entire world is a long, slow process. A Habitation Dome provides your citizens with the ultimate in long-term this-contained living spaces, providing room for thousands upon thousands of people to live comfortably, all beneath a huge, translucent dome.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"habitations", ((int)(50000.0 * costModifier)).ToString() },
                {"water", 20.ToString() },
                {oxygenKey, 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypePopulationIncreaseChildrensCreche) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Children's Creche") },
                {"summary", GNLocalization.stringForKey("Many potential parents are discouraged from having children by the time and expense it takes to raise them to adulthood. While understandable, this ultimately leads to lower birthrates and slows our efforts at colonization. By establishing facilities where children can receive communal care and education, we will encourage more young people to become parents and increase our overall population.") },
                {"researchPrice", 1000.ToString() },
                {"researchTime", 3600.ToString() },
                {"buildPrice", 250.ToString() },
                {"buildTime", 1800.ToString() },
                {"population", 10.ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypePopulationIncreaseTransitNetwork) {
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Transit Network") },
                {"summary", GNLocalization.stringForKey("It's not enough to simply reach land on a planet, you also have to be able to get around on its surface. A robust transit network will allow for greater exploration and colonization of the surface, encouraging more people to immigrate and allowing locals greater access to the frontier.") },
                {"researchPrice", 2000.ToString() },
                {"researchTime", 7200.ToString() },
                {"buildPrice", 500.ToString() },
                {"buildTime", 3600.ToString() },
                {"population", 80.ToString() },
                {oxygenKey, (-10).ToString() }
            };
        } else if (type == GNFacilityType.GNFacilityTypePopulationIncreaseSpaceport) {
            // This entry's money is 10, or 0 on Expert, from receivesBonus.
            return new Dictionary<string, string> {
                {"name", GNLocalization.stringForKey("Spaceport") },
                {"summary", GNLocalization.stringForKey("Small colonies and outposts can make do for a while with simple landing pads and runways, but if a colony expects to continue growing, it will eventually need a proper spaceport. This will allow not only the flow of visitors and new colonists, but will also stimulate the local economy and increase the colony's overall revenue.") },
                {"researchPrice", 4000.ToString() },
                {"researchTime", 14400.ToString() },
                {"buildPrice", 1000.ToString() },
                {"buildTime", 7200.ToString() },
                {"population", 120.ToString() },
                {"money", ((int)(10.0 * receivesBonus)).ToString() },
                {"pressure", 10.ToString() }
            };
        }

        // Reached only by a type with no entry above; the lookup is logged to the console and to
        // analytics before null is returned, and the lookups in this class index the result
        // directly.
        Debug.Log("=================  ERROR: NO FACILITY FOR THAT ID (" + type.ToString() + ") =================");
        AppDelegate.Instance.LogCustom("ERROR: Facility Lookup", new Dictionary<string, object> { { "FacilityID", type.ToString() } });
        return null;
    }

    /// <summary>
    /// Integer division truncates toward zero before the float cast, so FloorToInt has nothing left
    /// to round. For enum values 1 and up this gives the same zone as floor((type - 1) / 6)
    /// elsewhere: value 13 gives 2.
    /// </summary>
    public static GNFacilityZone zoneIDForType(GNFacilityType facility) {
        return (GNFacilityZone)Mathf.FloorToInt((float)(((int)facility - 1) / 6));
    }
    #endregion

    #region Utility Methods

    /// <summary>
    /// Searches cities first and then moons, so a moon is returned as a GNCity; the result is null
    /// when neither list has this cityID. The list is rescanned on every call, and the effect
    /// getters call this up to twice each.
    /// </summary>
    public GNCity city() {
        foreach (GNCity city in AppDelegate.Instance.currentGame.cities) {
            if (city.siteID == this.cityID) {
                return city;
            }
        }
        foreach (GNMoon moon in AppDelegate.Instance.currentGame.orbit.moons) {
            if (moon.siteID == this.cityID) {
                return moon;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns an empty string for keys the type's entry lacks, so callers reading secondary
    /// effects get a value they can parse instead of an exception. The entry is built twice when
    /// the key exists.
    /// </summary>
    public string infoObjectForKey(string key) {
        if (infoForType(type).ContainsKey(key))
            return infoForType(type)[key];
        else
            return string.Empty;
    }

    public string name() {
        return infoObjectForKey("name");
    }

    public string summary() {
        return infoObjectForKey("summary");
    }

    /// <summary>
    /// The disabled message takes priority over the abandoned one. A site whose population rounds
    /// to zero shows the abandoned message only when the facility is built.
    /// </summary>
    public string effectString() {
        if (this.isDisabled)
            return GNLocalization.stringForKey("no effect\n(facility disabled)");

        else if (Mathf.RoundToInt((float)this.city().population) == 0 && (int)this.type > 0)
            return GNLocalization.stringForKey("no effect\n(colony abandoned)");

        // The effect line passes the current levelModifier and levelSpeciesModifier with
        // includeMin set, so rates read per minute.
        return effectsForTypeWithLevelModifierAndLevelSpeciesModifierIncludeMin(this.type, this.levelModifier(), this.levelSpeciesModifier(), true);
    }

    /// <summary>
    /// Shows each effect at the next level with its difference from the current level. The
    /// difference is base × 0.5 for most keys, because each level adds half the base, and base × 1
    /// for species, because the species modifier rises by one per level.
    /// </summary>
    public string upgradeEffectsString() {
        Dictionary<string, string> info = GNFacility.infoForType(type);
        // Uses the same zone grouping and ordering as
        // effectsForTypeWithLevelModifierAndLevelSpeciesModifierIncludeMin. No "/min" suffix is
        // appended here.
        int zoneID = Mathf.FloorToInt(((int)type - 1f) / 6f);

        string infoKey = string.Empty;
        if (zoneID == 0) {
            infoKey = "heat";
        } else if (zoneID == 1) {
            infoKey = "pressure";
        } else if (zoneID == 2) {
            infoKey = "oxygen";
        } else if (zoneID == 3) {
            infoKey = "water";
        } else if (zoneID == 4) {
            if (AppDelegate.Instance.currentGame.isUsingBiospheres) {
                if ((int)type <= 27)
                    infoKey = "aquatic species";
                else
                    infoKey = "terrestrial species";
            } else {
                infoKey = "biomass";
            }
        } else if (zoneID == 5 && (int)type < 34) {
            infoKey = "habitations";
        } else if (zoneID == 5) {
            infoKey = "population";
        }

        List<string> keys = new List<string>(new string[] { "heat", "pressure", "oxygen", "water", "biomass", "aquatic species", "terrestrial species", "habitations", "population", "money" });
        keys.Remove(infoKey);
        if (infoKey != null)
            keys.Insert(0, infoKey);

        string returnString = string.Empty;
        foreach (string key in keys) {
            if (info.ContainsKey(key)) {
                if (info[key].intValue() != 0) {
                    if (returnString.Length > 0)
                        returnString += ", ";

                    // At level 2, a heat value of 60 passes 60 × 2.0 = 120 for the next level and
                    // 60 × 0.5 = 30 for the change.
                    if (key == "heat")
                        returnString += GNLocalization.stringForKey("%@%.0f heat (%@%.0f change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelModifier()).ToString(), info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * 0.5).ToString());
                    else if (key == "pressure")
                        returnString += GNLocalization.stringForKey("%@%.0f pressure (%@%.0f change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelModifier()).ToString(), info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * 0.5).ToString());
                    else if (key == "oxygen")
                        returnString += GNLocalization.stringForKey("%@%.0f oxygen (%@%.0f change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelModifier()).ToString(), info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * 0.5).ToString());
                    else if (key == "water")
                        returnString += GNLocalization.stringForKey("%@%.0f water (%@%.0f change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelModifier()).ToString(), info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * 0.5).ToString());
                    else if (key == "biomass")
                        returnString += GNLocalization.stringForKey("%@%.0f biomass (%@%.0f change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelModifier() * (1.0 + AppDelegate.Instance.currentGame.environmentalism * 0.5) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.economy * 0.5)).ToString(), info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * 0.5 * (1.0 + AppDelegate.Instance.currentGame.environmentalism * 0.5) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.economy * 0.5)).ToString());
                    else if (key == "aquatic species")
                        returnString += GNLocalization.stringForKey("%@%.0f aquatic species (%@%d change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelSpeciesModifier()).ToString(), info[key].intValue() < 0 ? string.Empty : "+", info[key].intValue().ToString());
                    else if (key == "terrestrial species")
                        returnString += GNLocalization.stringForKey("%@%.0f terrestrial species (%@%d change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelSpeciesModifier()).ToString(), info[key].intValue() < 0 ? string.Empty : "+", info[key].intValue().ToString());
                    else if (key == "habitations")
                        returnString += GNLocalization.stringForKey("%@%.0f habitations (%@%.0f change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelModifier() * (1.0 + -1.0 * AppDelegate.Instance.currentGame.environmentalism * 0.5)).ToString(), info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * 0.5 * (1.0 + -1.0 * AppDelegate.Instance.currentGame.environmentalism * 0.5)).ToString());
                    else if (key == "population")
                        returnString += GNLocalization.stringForKey("%@%.0f population (%@%.0f change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelModifier() * (1.0 + -1.0 * AppDelegate.Instance.currentGame.politics * 0.5)).ToString(), info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * 0.5 * (1.0 + -1.0 * AppDelegate.Instance.currentGame.politics * 0.5)).ToString());
                    else if (key == "money")
                        returnString += GNLocalization.stringForKey("%@%@ (%@%@ change)", info[key].intValue() < 0 ? string.Empty : "+", GNConstants.GNFormatCurrency(info[key].intValue() * this.nextLevelModifier() * (1.0 + AppDelegate.Instance.currentGame.politics * 0.5) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.values * 0.5)), info[key].intValue() < 0 ? string.Empty : "+", GNConstants.GNFormatCurrency(info[key].intValue() * 0.5 * (1.0 + AppDelegate.Instance.currentGame.politics * 0.5) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.values * 0.5)));
                    else
                        returnString += GNLocalization.stringForKey("%@%.0f %@ (%@%.0f change)", info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * this.nextLevelModifier()).ToString(), key, info[key].intValue() < 0 ? string.Empty : "+", (info[key].intValue() * 0.5).ToString());
                }
            }
        }

        return returnString;
    }

    /// <summary>
    /// Returns a non-positive value, since it is a cost. It is zero when the facility is disabled,
    /// the site's population rounds to zero, the level is above 5, or the game is on Beginner.
    /// Otherwise it is -0.5 × level × tier, for example level 2 tier 3 gives -3.0.
    /// </summary>
    public double maintenanceCost() {
        if (this.isDisabled)
            return 0;
        if (Mathf.RoundToInt((float)this.city().population) == 0)
            return 0;
        if (this.level > 5)
            return 0;
        if (AppDelegate.Instance.currentGame.difficulty == GNGameDifficulty.GNGameDifficultyBeginner)
            return 0;

        return (-0.5 * (double)this.level * (double)this.typeTier());
    }

    public GNFacilityZone typeZone() {
        return GNFacility.zoneIDForType(type);
    }

    /// <summary>
    /// Calls typeZone anew for each comparison. Zone 5 is split at enum value 34, the same way as
    /// the zone chains above.
    /// </summary>
    public string typeZoneDesc() {
        if (typeZone() == GNFacilityZone.GNFacilityZoneHeat) //0
            return GNLocalization.stringForKey("Heat");
        else if (typeZone() == GNFacilityZone.GNFacilityZoneDensity) //1
            return GNLocalization.stringForKey("Pressure");
        else if (typeZone() == GNFacilityZone.GNFacilityZoneOxygen) //2
            return GNLocalization.stringForKey("Oxygen");
        else if (typeZone() == GNFacilityZone.GNFacilityZoneWater) //3
            return GNLocalization.stringForKey("Water");
        else if (typeZone() == GNFacilityZone.GNFacilityZoneBiomass) //4
            return GNLocalization.stringForKey("Biomass");
        else if (typeZone() == GNFacilityZone.GNFacilityZonePopulation && (int)type < 34) //5
            return GNLocalization.stringForKey("Habitations");
        else if (typeZone() == GNFacilityZone.GNFacilityZonePopulation) //5
            return GNLocalization.stringForKey("Population");
        else
            return GNLocalization.stringForKey("Unknown");
    }

    /// <summary>
    /// Cycles 1, 2, 3 through the enum values: value 1 gives tier 1, value 3 gives tier 3, and
    /// value 4 starts again at tier 1.
    /// </summary>
    public int typeTier() {
        return (((int)type - 1) % 3) + 1;
    }

    /// <summary>
    /// A built facility reads its own type's price. Otherwise the price comes from
    /// constructionType, so this method expects a pending type whose entry has a buildPrice.
    /// </summary>
    public int buildPrice() {
        if ((int)type > 0)
            return infoObjectForKey("buildPrice").intValue();
        else
            return infoForType(constructionType)["buildPrice"].intValue();
    }

    /// <summary>
    /// The logistics factor is 1 - economy × 0.5, and Beginner multiplies by 0.25. For a base of
    /// 3600 with economy 0.5, the result is round(3600 × 0.75) = 2700, or 675 on Beginner.
    /// </summary>
    public int buildTime() {
        //Logistics affects construction time
        float logisticsModifier = 1f + -1f * (float)AppDelegate.Instance.currentGame.economy * 0.5f;
        float beginnerModifier = 1f;

        if (AppDelegate.Instance.currentGame.difficulty == GNGameDifficulty.GNGameDifficultyBeginner)
            beginnerModifier = 0.25f;

        if ((int)type > 0)
            return Mathf.RoundToInt(infoObjectForKey("buildTime").intValue() * logisticsModifier * beginnerModifier);
        else
            return Mathf.RoundToInt(infoForType(constructionType)["buildTime"].intValue() * logisticsModifier * beginnerModifier);
    }

    /// <summary>
    /// Scales with the current level before the upgrade: a build price of 500 at level 2 gives 0.5
    /// × 500 × 2 = 500. At level 0 the result is 0.
    /// </summary>
    public int upgradePrice() {
        return Mathf.RoundToInt(0.5f * this.buildPrice() * this.level);
    }

    /// <summary>
    /// Uses buildTime, so economy and Beginner also shorten upgrades: a build time of 2700 at level
    /// 3 gives round(0.5 × 2700 × 3) = 4050.
    /// </summary>
    public int upgradeTime() {
        return Mathf.RoundToInt(0.5f * this.buildTime() * this.level);
    }

    /// <summary>
    /// Each level adds half the base: level 1 gives 1.0, level 2 gives 1.5 and level 3 gives 2.0.
    /// Level 0 gives 0.5.
    /// </summary>
    public double levelModifier() {
        return 1 + ((this.level - 1) * 0.5);
    }
    /// <summary>
    /// Gives the modifier for level + 1, which upgradeEffectsString uses to preview an upgrade.
    /// </summary>
    public double nextLevelModifier() {
        return 1 + ((this.level) * 0.5);
    }
    /// <summary>
    /// Species output grows linearly, one multiple of the base per level, instead of by halves.
    /// </summary>
    public double levelSpeciesModifier() {
        return this.level;
    }
    public double nextLevelSpeciesModifier() {
        return this.level + 1;
    }

    /// <summary>
    /// Returns the getter matching the type's zone, so it carries the same disabled, population and
    /// moon rules as that getter. The biomass zone maps to biomass() in both modes.
    /// </summary>
    public double primaryEffect() {
        if (type == GNFacilityType.GNFacilityTypeEmpty)
            return 0;

        else if (this.typeZone() == GNFacilityZone.GNFacilityZoneHeat)
            return this.heat();
        else if (this.typeZone() == GNFacilityZone.GNFacilityZoneDensity)
            return this.airPressure();
        else if (this.typeZone() == GNFacilityZone.GNFacilityZoneOxygen)
            return this.oxygenContent();
        else if (this.typeZone() == GNFacilityZone.GNFacilityZoneWater)
            return this.seaLevel();
        else if (this.typeZone() == GNFacilityZone.GNFacilityZoneBiomass)
            return this.biomass();
        else if (this.typeZone() == GNFacilityZone.GNFacilityZonePopulation && (int)type < 34)//habs
            return this.habitations();
        else if (this.typeZone() == GNFacilityZone.GNFacilityZonePopulation)//pop
            return this.population();
        return 0;
    }

    public double heat() {
        return this.heatIgnoreDisabling(false);
    }
    /// <summary>
    /// Passing true lets a caller read what a disabled facility would produce; a site with no
    /// population and a moon site still yield zero. Mathf.Round rounds halves to even.
    /// </summary>
    public double heatIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;
        if (Mathf.Round((float)this.city().population) == 0)
            return 0.0;
        if (this.city() is GNMoon)
            return 0.0;
        // Heat 4 at level 2 gives round(4 × 1.5) = 6; a type with no heat entry reads an empty
        // string.
        return Mathf.Round((float)infoObjectForKey("heat").doubleValue() * (float)this.levelModifier());
    }

    public double airPressure() {
        return this.airPressureIgnoreDisabling(false);
    }
    public double airPressureIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;
        if (Mathf.Round((float)this.city().population) == 0)
            return 0.0;
        if (this.city() is GNMoon)
            return 0.0;
        // Pressure -40 at level 3 gives round(-40 × 2.0) = -80.
        return Mathf.Round((float)infoObjectForKey("pressure").doubleValue() * (float)this.levelModifier());
    }

    public double oxygenContent() {
        return this.oxygenContentIgnoreDisabling(false);
    }
    public double oxygenContentIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;
        if (Mathf.Round((float)this.city().population) == 0)
            return 0.0;
        if (this.city() is GNMoon)
            return 0.0;
        return Mathf.Round((float)infoObjectForKey("oxygen").doubleValue() * (float)this.levelModifier());
    }

    public double seaLevel() {
        return this.seaLevelIgnoreDisabling(false);
    }
    public double seaLevelIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;
        if (Mathf.Round((float)this.city().population) == 0)
            return 0.0;
        if (this.city() is GNMoon)
            return 0.0;
        return Mathf.Round((float)infoObjectForKey("water").doubleValue() * (float)this.levelModifier());
    }

    public double biomass() {
        return this.biomassIgnoreDisabling(false);
    }
    public double biomassIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;
        if (Mathf.Round((float)this.city().population) == 0)
            return 0.0;
        if (this.city() is GNMoon)
            return 0.0;
        // Algae Colony biomass 8 at level 2 with environmentalism 0.5 and economy 0 gives round(8
        // × 1.5 × 1.25 × 1.0) = 15.
        return Mathf.Round((float)infoObjectForKey("biomass").doubleValue() * (float)this.levelModifier() * (1.0f + (float)AppDelegate.Instance.currentGame.environmentalism * 0.5f) * (1.0f + -1.0f * (float)AppDelegate.Instance.currentGame.economy * 0.5f));
    }

    public double aquaticSpecies() {
        return this.aquaticSpeciesIgnoreDisabling(false);
    }
    public double aquaticSpeciesIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;
        if (Mathf.Round((float)this.city().population) == 0)
            return 0.0;
        if (this.city() is GNMoon)
            return 0.0;
        // Species output is the base times the level, with no policy factor: Reef Institute at
        // level 2 gives 3 × 2 = 6.
        return Mathf.Round((float)infoObjectForKey("aquatic species").doubleValue() * (float)this.levelSpeciesModifier());
    }

    public double terrestrialSpecies() {
        return this.terrestrialSpeciesIgnoreDisabling(false);
    }
    public double terrestrialSpeciesIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;
        if (Mathf.Round((float)this.city().population) == 0)
            return 0.0;
        if (this.city() is GNMoon)
            return 0.0;
        return Mathf.Round((float)infoObjectForKey("terrestrial species").doubleValue() * (float)this.levelSpeciesModifier());
    }

    public double habitations() {
        return this.habitationsIgnoreDisabling(false);
    }
    /// <summary>
    /// Unlike the other getters, this one ignores site population and moons, so a hab in an emptied
    /// colony still reports capacity; finishConstructionOfType relies on that to repopulate.
    /// </summary>
    public double habitationsIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;

        // Hab Unit 100 at level 1 with environmentalism 1.0 gives round(100 × 1.0 × 0.5) = 50.
        return Mathf.Round((float)infoObjectForKey("habitations").doubleValue() * (float)this.levelModifier() * (1.0f + (-1.0f) * (float)AppDelegate.Instance.currentGame.environmentalism * 0.5f));
    }

    public double population() {
        return this.populationIgnoreDisabling(false);
    }
    /// <summary>
    /// There is no moon check unless the site's habitations round to zero. In that case the result
    /// is zero when the game cannot support fauna or the site is a moon.
    /// </summary>
    public double populationIgnoreDisabling(bool ignoreDisabling) {

        if (this.isDisabled && !ignoreDisabling)
            return 0;

        if (Mathf.Round((float)this.city().habitations) == 0) {
            if ((!AppDelegate.Instance.currentGame.canSupportFauna()) || (this.city() is GNMoon))
                return 0;
        }
        // Spaceport population 120 at level 2 with politics 0.5 gives round(120 × 1.5 × 0.75) =
        // 135.
        return Mathf.Round((float)infoObjectForKey("population").doubleValue() * (float)this.levelModifier() * (1.0f + (-1.0f) * (float)AppDelegate.Instance.currentGame.politics * 0.5f));
    }

    public double money() {
        return this.moneyIgnoreDisabling(false);
    }
    /// <summary>
    /// The money value is left unrounded, unlike the other effects. Politics raises it and values
    /// lowers it: base 10 at level 1 with politics 0.5 and values 0.5 gives 10 × 1.25 × 0.75 =
    /// 9.375.
    /// </summary>
    public double moneyIgnoreDisabling(bool ignoreDisabling) {
        if (this.isDisabled && !ignoreDisabling)
            return 0.0;
        if (Mathf.Round((float)this.city().population) == 0)
            return 0.0;
        if (this.city() is GNMoon)
            return 0.0;
        return infoObjectForKey("money").doubleValue() * this.levelModifier() * (1.0 + AppDelegate.Instance.currentGame.politics * 0.5) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.values * 0.5);
    }

    /// <summary>
    /// True only when the site is erisable, the facility is built and it is not disabled.
    /// </summary>
    public bool isErisable() {
        if (this.city().isErisable() && ((int)this.type > 0) && !this.isDisabled)
            return true;
        return false;
    }

    /// <summary>
    /// Charges the full table build price on the spot, with no balance check here. It then starts
    /// the countdown, posts the change notification and schedules a local notification for the same
    /// buildTime().
    /// </summary>
    public void beginConstructionOfType(GNFacilityType type) {
        // Has to be set before buildTime() is called below, because buildTime reads
        // constructionType while type is not yet above zero.
        this.constructionType = type;
        Dictionary<string, string> info = infoForType(type);
        AppDelegate.Instance.currentGame.changeMoney(info["buildPrice"].doubleValue() * -1.0);
        // When the countdown fires, finishConstruction completes it with whatever constructionType
        // holds at that moment.
        this.constructionTimer = new AWCountdown(this.buildTime(), () => this.finishConstruction(), false);
        this.constructionTimer.startCountdown();
        NSNotificationCenter.postNotification("GNNotificationFacilityChanged");
        AppDelegate.Instance.ScheduleLocalNotificationWithID("Build_" + facilityID, GNLocalization.stringForKey("Construction Complete"), GNLocalization.stringForKey("The %@ %@ has finished construction on %@.", this.city().name, info["name"], AppDelegate.Instance.currentGame.localizedPlanetName()), this.buildTime());
    }

    public void finishConstruction() {
        finishConstructionOfType(constructionType);
    }

    /// <summary>
    /// Only positive types complete; an empty constructionType leaves the facility untouched,
    /// including its running timer.
    /// </summary>
    public void finishConstructionOfType(GNFacilityType inputType) {
        //sometimes we can end up in this event loop on load when the timer/type are out of sync
        if (((int)inputType) > 0) {

            // Every completion resets the level to 1, even when the facility had a level before.
            this.level = 1;
            this.type = inputType;

            //extra work to do for inhab units
            if (typeZone() == GNFacilityZone.GNFacilityZonePopulation && (int)type < 34) {
                // The "Colony Online" popup shows only for a site in the cities list, not a moon,
                // whose population rounds to zero.
                if (Mathf.RoundToInt((float)city().population) == 0 && AppDelegate.Instance.currentGame.cities.Contains(city())) {
                    GameObject popupGameObject = new GameObject("GNPopup", typeof(GNPopup));
                    GNPopup popup = popupGameObject.GetComponent<GNPopup>();
                    popup.init();
                    popup.setTitle(GNLocalization.stringForKey("Colony Online"));
                    popup.setSummary(GNLocalization.stringForKey("Colonists have re-entered %@ and are currently rebooting the network. Facilities are coming back online all over the colony, and before long %@ will be fully back up and running.", city().name, city().name));
                    popup.setImage(Resources.Load<Sprite>("Zone_4"));
                    popup.show();
                }

                // Adds colonists capped at 100 on every hab completion, not only for an empty
                // colony. Hab Complex 2500 adds 100, and a Hab Unit at environmentalism 1.0 adds
                // 50.
                city().population += Mathf.Min(100f, (float)habitations());
            }

            // Stopping the timer here also covers the hurry path, which calls finishConstruction
            // before the countdown fires.
            this.constructionTimer.stopCountdown();
            // Clearing the pending type means later buildPrice and buildTime calls read the built
            // type's entry.
            this.constructionType = GNFacilityType.GNFacilityTypeEmpty;
            AppDelegate.Instance.RemoveLocalNotificationWithID("Build_" + facilityID);

            //In case random events removed the last city while building
            if (AppDelegate.Instance.currentGame.cities.Count > 0) {
                GameObject popupGameObject = new GameObject("GNPopup", typeof(GNPopup));
                GNPopup popup = popupGameObject.GetComponent<GNPopup>();
                popup.init();
                popup.setTitle(GNLocalization.stringForKey("Construction Complete"));
                popup.setSummary(GNLocalization.stringForKey("The %@ %@ has finished construction.", city().name, this.name()));
                popup.setImage(Resources.Load<Sprite>("Zone_" + (int)typeZone()));
                popup.show();
                NSNotificationCenter.postNotification("GNNotificationFacilityChanged");
                AppDelegate.Instance.LogCustom("Construction Completed", new Dictionary<string, object> { { "Facility", this.name() }, { "Zone", this.typeZoneDesc() }, { "Level", this.level }, {"Planet Name", AppDelegate.Instance.currentGame.planetName }, {"Habitability", AppDelegate.Instance.currentGame.habitabilityDesc() }, { "Tier", "Tier" + this.typeTier() }, { "Device Model", SystemInfo.deviceModel } });
            }
        }
    }

    /// <summary>
    /// Costs one genesis point per started hurry interval of remaining time: 2.5 intervals left
    /// costs 3. Expert uses its own interval constant.
    /// </summary>
    public int hurryConstructionCost() {
        if (AppDelegate.Instance.currentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert)
            return Mathf.CeilToInt(((float)this.constructionTimer.timeIntervalToNextFireDate()) / GNConstants.GNHurryTimeIntervalExpert); //doubled
        //RARITY: ~1/3rd cost (900, down to ~40, up sharply to +1)
        return Mathf.CeilToInt(((float)this.constructionTimer.timeIntervalToNextFireDate()) / GNConstants.GNHurryTimeInterval);
    }

    /// <summary>
    /// Hurrying requires a running countdown and a balance at least equal to the current cost.
    /// </summary>
    public bool canHurryConstruction() {
        if (!this.constructionTimer.isActive())
            return false;

        if (AppDelegate.Instance.currentGame.genesisPoints >= this.hurryConstructionCost())
            return true;

        return false;
    }

    public void hurryConstruction() {
        if (!this.canHurryConstruction())
            return;

        // The cost is recomputed after the check, and finishConstruction then stops the timer and
        // completes the build.
        AppDelegate.Instance.currentGame.changeGenesisPoints(-1 * hurryConstructionCost());
        this.finishConstruction();
    }

    /// <summary>
    /// Refunds the unelapsed share of the build price, then removes this facility from its site.
    /// </summary>
    public void cancelConstruction() {
        // The entry is fetched before constructionType is reset below, because the popup still
        // needs the pending type's name.
        Dictionary<string, string> info = infoForType(this.constructionType);

        System.DateTime startDate = this.constructionTimer.nextFireDate().AddSeconds(this.constructionTimer.timeInterval * -1);
        System.DateTime endDate = this.constructionTimer.nextFireDate();
        // The share is (now - end) / (start - end). With an interval of 3600 and 900 seconds
        // elapsed, that is -2700 / -3600 = 0.75.
        double fractionRemaining = System.DateTime.Now.Subtract(endDate).TotalSeconds / startDate.Subtract(endDate).TotalSeconds;

        // buildPrice() falls back to constructionType here, so this must run before the reset:
        // 0.75 of 500 refunds 375.
        double refundAmount = this.buildPrice() * fractionRemaining;
        AppDelegate.Instance.currentGame.changeMoney(refundAmount);

        GameObject popupGameObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupGameObject.GetComponent<GNPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Construction Canceled"));
		popup.setSummary(GNLocalization.stringForKey("The %@ %@ has officially been scrapped. We were able to recover %@ of the construction costs.", this.city().name, info["name"], GNConstants.GNFormatCurrency(refundAmount)));
		popup.setImage(Resources.Load<Sprite>("Zone_" + (int)this.typeZone()));
		popup.show();

        // Teardown mirrors finishConstructionOfType, stopping the timer, clearing the pending type
        // and dropping the "Build_" notification, but the facility is then removed instead of
        // built.
        this.constructionTimer.stopCountdown();
        this.constructionType = GNFacilityType.GNFacilityTypeEmpty;
        AppDelegate.Instance.RemoveLocalNotificationWithID("Build_" + facilityID);

        // After this call the site's facilities list no longer holds this instance, so nothing
        // else on it should be used through the site.
        this.removeFromCity();
    }

    /// <summary>
    /// Only the level cap is checked here. Money, an active upgrade and the built state are checked
    /// elsewhere, if at all.
    /// </summary>
    public bool canBeUpgraded() {
        if (this.level >= GNConstants.GNFacilityMaximumLevel)
            return false;

        return true;
    }

    public bool isUpgrading() {
        if (this.upgradeTimer.isActive())
            return true;
        return false;
    }

    /// <summary>
    /// The countdown and price use the current level, because level rises only in finishUpgrade.
    /// The notification names level + 1.
    /// </summary>
    public void beginUpgrade() {
        this.upgradeTimer = new AWCountdown(this.upgradeTime(), () => this.finishUpgrade(), false);
        this.upgradeTimer.startCountdown();
        // The charge is taken after the timer starts, with no balance check here.
        AppDelegate.Instance.currentGame.changeMoney(this.upgradePrice() * -1);
        AppDelegate.Instance.ScheduleLocalNotificationWithID("Upgrade_" + facilityID, GNLocalization.stringForKey("Upgrade Complete"), GNLocalization.stringForKey("The %@ %@ has finished upgrading to Level %@.", this.city().name, this.name(), AWConstants.stringWithRomanNumeral(this.level + 1)), this.upgradeTime());
    }

    /// <summary>
    /// Called by the countdown or by hurryUpgrade. It stops the timer before the level is raised.
    /// </summary>
    public void finishUpgrade() {
        this.upgradeTimer.stopCountdown();
        // Each completion raises the level by exactly one, with no check against the maximum here.
        this.level++;

        GameObject popupGameObject = new GameObject("GNPopup", typeof(GNPopup));
        GNPopup popup = popupGameObject.GetComponent<GNPopup>();
        popup.init();
        popup.setTitle(GNLocalization.stringForKey("Upgrade Complete"));
        popup.setSummary(GNLocalization.stringForKey("The %@ %@ has finished upgrading to Level %@.", this.city().name, this.name(), AWConstants.stringWithRomanNumeral(this.level)));
        popup.setImage(Resources.Load<Sprite>("Zone_" + (int)this.typeZone()));
        popup.setTapToDismiss(true);
        popup.show();

        AppDelegate.Instance.RemoveLocalNotificationWithID("Upgrade_" + facilityID);

        NSNotificationCenter.postNotification("GNNotificationFacilityChanged");
        // Only null values are replaced with "Unknown" before logging. name() gives an empty
        // string for a missing entry, and that empty string is logged unchanged.
        string facilityName = this.name();
        if (facilityName == null)
            facilityName = "Unknown";
        string planet = AppDelegate.Instance.currentGame.planetName;
        if (planet == null)
            planet = "Unknown";
        string habitability = AppDelegate.Instance.currentGame.habitabilityDesc();
        if (habitability == null)
            habitability = "Unknown";
        string zone = this.typeZoneDesc();
        if (zone == null)
            zone = "Unknown";

        AppDelegate.Instance.LogCustom("Facility Upgraded", new Dictionary<string, object> { { "Facility", facilityName }, { "Zone", zone }, { "Level", this.level }, { "Planet Name", planet}, { "Habitability", habitability }, { "Tier", "Tier " + this.typeTier() } });
    }

    /// <summary>
    /// Uses the same interval rule as hurryConstructionCost, applied to the upgrade countdown.
    /// </summary>
    public int hurryUpgradeCost() {
        if (AppDelegate.Instance.currentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert)
            return Mathf.CeilToInt(((float)this.upgradeTimer.timeIntervalToNextFireDate()) / GNConstants.GNHurryTimeIntervalExpert); //doubled
        //RARITY: ~1/3rd cost (900, down to ~40, up sharply to +1)
        return Mathf.CeilToInt(((float)this.upgradeTimer.timeIntervalToNextFireDate()) / GNConstants.GNHurryTimeInterval);
    }

    public bool canHurryUpgrade() {
        if (!this.upgradeTimer.isActive())
            return false;

        if (AppDelegate.Instance.currentGame.genesisPoints >= this.hurryUpgradeCost())
            return true;

        return false;
    }

    /// <summary>
    /// Pays the recomputed cost and completes the upgrade at once through finishUpgrade.
    /// </summary>
    public void hurryUpgrade() {
        if (!this.canHurryUpgrade())
            return;

        AppDelegate.Instance.currentGame.changeGenesisPoints(-1 * hurryUpgradeCost());
        this.finishUpgrade();
    }

    /// <summary>
    /// Uses the same elapsed-share formula as cancelConstruction: the unelapsed fraction of the
    /// upgrade countdown.
    /// </summary>
    public void cancelUpgrade() {
        System.DateTime startDate = this.upgradeTimer.nextFireDate().AddSeconds(this.upgradeTimer.timeInterval * -1);
        System.DateTime endDate = this.upgradeTimer.nextFireDate();
        double fractionRemaining = System.DateTime.Now.Subtract(endDate).TotalSeconds / startDate.Subtract(endDate).TotalSeconds;

        // The timer is stopped after its dates have been read above, because the fraction depends
        // on them.
        this.upgradeTimer.stopCountdown();
        AppDelegate.Instance.RemoveLocalNotificationWithID("Upgrade_" + facilityID);

        // upgradePrice still uses the unchanged level, so the refund is a share of what
        // beginUpgrade charged, as long as the build price has not changed. With 0.5 remaining of
        // a price of 500, 250 is refunded.
        double refundAmount = this.upgradePrice() * fractionRemaining;
        AppDelegate.Instance.currentGame.changeMoney(refundAmount);

        GameObject popupGameObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupGameObject.GetComponent<GNPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Upgrade Canceled"));
		popup.setSummary(GNLocalization.stringForKey("The %@ %@ has canceled its upgrade to Level %@. We were able to recover %@ of the upgrade costs.", this.city().name, this.name(), AWConstants.stringWithRomanNumeral(this.level + 1), GNConstants.GNFormatCurrency(refundAmount)));
		popup.setImage(Resources.Load<Sprite>("Zone_" + (int)this.typeZone()));
		popup.show();
    }

    /// <summary>
    /// Tier times level: tier 3 at level 2 gives 6, and an unbuilt facility at level 0 gives 0.
    /// </summary>
    public double demolishPrice() {
        return (this.typeTier() * this.level);
    }

    /// <summary>
    /// GNFacility does not override Equals, so List.Remove drops this exact instance from the
    /// site's facilities.
    /// </summary>
    public void removeFromCity() {
        this.city().facilities.Remove(this);
    }

    #endregion
}
