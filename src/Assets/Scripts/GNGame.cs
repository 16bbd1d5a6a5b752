/*
 * Holds the saved state of one terraforming game and runs its simulation. The main constructor
 * seeds the starting climate, research, colonies, effects and timers from the planet name.
 * incrementResourcesWithCountCoroutine advances the game by a number of increments: it feeds every
 * facility, city, moon, outpost, effect and orbital structure into the shared climate, money and
 * population fields through the change helpers, raises popups on threshold crossings, and clamps
 * the fields at the end. The ratio, growth-status and priority methods read the same fields for
 * the interface and for saving. Research, culture, reward and artifact methods change state
 * through the same helpers. The Unity serialization callbacks turn the DateTime fields into longs
 * and reattach the timer actions after a load, so a loaded game needs OnAfterDeserialize to run
 * before it is simulated. Several methods read AppDelegate.Instance.currentGame, so this game
 * should be the current one while they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DravaRio;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class GNGame : ISerializationCallbackReceiver {
	/// <summary>
	/// Set to a random 32-character string by the main constructor; saveGame also uses it as the
	/// key passed to Archiver.Save, so two games share a save slot only if their IDs match.
	/// </summary>
	public string gameID;
	public string planetName;
	public string createdVersion;
	public string latestVersion;
	public DateTime createdDate;
	public DateTime lastSavedDate;
	public DateTime lastIncrement;
	public int tutorialStep;
	public int videosWatched;
	public bool hasBeenVictorious;
	public bool hasAchievedFlora;
	public bool hasAchievedFauna;
	public bool isPaused;
	public bool isUsingBiospheres;
	/// <summary>
	/// Set true by tresuunakCharged and reset to false each time fireTresuunak fires a module.
	/// </summary>
	public bool isTresuunakReady;
	/// <summary>
	/// Running total of simulation increments applied; currentYear derives the displayed year from
	/// it and the single-increment biosphere cadence tests it with a modulo.
	/// </summary>
	public long increments;
	public GNEris eris;
	public GNBackgroundEffects effects;
	public GNOrbit orbit;
	public GNBiosphere biosphere;
	/// <summary>
	/// Only TRAPPIST worlds get a running countdown here; other games keep the idle instance made
	/// in the constructor, because the tick calls incrementWithCount on it with no null check.
	/// </summary>
	public AWCountdown trappistTimer;
	public AWCountdown tresuunakTimer;
	/// <summary>
	/// The boost end dates are compared with now in acceptReward to tell the player how much boost
	/// is left; the factors are forced back to 2 on every load.
	/// </summary>
	public DateTime mineBoostEndDate;
	public double mineBoostFactor;
	public DateTime cultureBoostEndDate;
	public double cultureBoostFactor;
	/// <summary>
	/// Raised by offerReward when an ad is ready and cleared by acceptReward; rewardTimer produces
	/// these offers at a varied interval.
	/// </summary>
	public bool isRewardReady;
	public AWVariableCountdown rewardTimer;
	/// <summary>
	/// Researched facility types; addResearch keeps it free of duplicates, and scienceLevel and the
	/// all-research achievement both read its count.
	/// </summary>
	public List<GNFacilityType> researchLog;
	/// <summary>
	/// Mine resources the player may use; it starts with carbon, and researchResourceType appends
	/// to it.
	/// </summary>
	public List<GNMineResource> resourceLog;
	public List<GNCity> cities;
	public List<GNOutpost> outposts;
	/// <summary>
	/// GNFacilityTypeEmpty means no research is running; checkForCompletedResearch and
	/// finishResearchOfType both depend on that marker.
	/// </summary>
	public GNFacilityType researchType;
	public AWCountdown researchTimer;
	public GNGameDifficulty difficulty;
	public GNPlanetSize planetSize;
	/// <summary>
	/// Multiplies a normalized site elevation into the same units as sea level, and scales ice and
	/// ocean ratios; it is zero for a name that matches no preset.
	/// </summary>
	public double elevationRange;
	/// <summary>
	/// Target sea level used by oceanIdealRatio, the water-warning check and the Kivuunal module.
	/// </summary>
	public double idealSeaLevel;
	public GNFaction factionID;
	/// <summary>
	/// Held between 0 and 1 by changeCultureIndependenceSpendPoint; at 1 the artifact events stop
	/// and currentPriority reports completion, and updateScore multiplies population by it.
	/// </summary>
	public double independence;
	/// <summary>
	/// These four culture axes are kept between -1 and 1 by their spend-point methods; setFaction
	/// seeds two of them and zeroes the other two.
	/// </summary>
	public double economy;
	public double environmentalism;
	public double politics;
	public double values;
	/// <summary>
	/// cultureSpent counts points drawn from population thresholds; cultureBonus is a separate pool
	/// that every spend-point method draws from first.
	/// </summary>
	public int cultureSpent;
	public int cultureBonus;
	public DateTime lastIndependenceSpent;
	/// <summary>
	/// Base temperature without the pressure term; heat() adds naturalHeatFromPressure to it.
	/// </summary>
	public double baseHeat;
	public double airPressure;
	public double oxygenContent;
	/// <summary>
	/// Stored water; seaLevel() shows it only above 600 Pa and scales it by seaLevelHeatModifier,
	/// so liquid water appears only in a temperature window.
	/// </summary>
	public double baseSeaLevel;
	public double biomass;
	public double money;
	public double moneyPurchased;
	/// <summary>
	/// genesisPointsCheck holds the balance at the end of the previous tick so a jump of more than
	/// 1000 can be detected; genesisPointsSpent only grows.
	/// </summary>
	public int genesisPoints;
	public int genesisPointsCheck;
	public int genesisPointsPurchased;
	public int genesisPointsSpent;

    //Used for Storing DateTime information in a serialized form.
    public long createdDateTimestamp;
    /// <summary>
    /// Each timestamp pairs with the DateTime field of the same stem; OnBeforeSerialize writes them
    /// as file times in 100-nanosecond ticks, and OnAfterDeserialize reads them back.
    /// </summary>
    public long lastSavedDateTimestamp;
    public long lastIncrementTimestamp;
    public long mineBoostEndDateTimestamp;
    public long cultureBoostEndDateTimestamp;
    public long lastIndependenceSpentTimestamp;

	/// <summary>
	/// Used by the serializer before it fills in the fields. An empty planetName marks an instance
	/// that holds no game yet, and OnBeforeSerialize checks for that.
	/// </summary>
	public GNGame()
	{
		//Used for Serialization
		planetName = string.Empty;
		increments = 0;
	}
	
	/// <summary>
	/// Builds a new game for a named body. General defaults come first, then one branch per preset
	/// body, then ice-world water, then colonies and effects for a few special bodies, and finally
	/// the artifact timers for the TRAPPIST bundle.
	/// </summary>
	public GNGame(string inputPlanetName)
	{
		//Set ID
		gameID = GraphicExtensions.RandomStringOfLength(string.Empty, 32);
		
		//Set Date
		planetName = inputPlanetName;
		// Both version fields start as the running app version; latestVersion is refreshed by
		// every simulated tick.
		createdVersion = Application.version;
		latestVersion = Application.version;
		// All three timestamps start at now, so the first catch-up from lastIncrement counts about
		// zero increments.
		createdDate = DateTime.Now;
		lastSavedDate = DateTime.Now;
		lastIncrement = DateTime.Now;
		
		//Set Values
		tutorialStep = 99999;
		videosWatched = 0;
		hasBeenVictorious = false;
		hasAchievedFlora = false;
		hasAchievedFauna = false;
		isPaused = false;
		isUsingBiospheres = false;
		isTresuunakReady = false;
		// End dates of now mean no boost is active at the start; the factor of 2 is what a later
		// boost would use.
		mineBoostEndDate = DateTime.Now;
		mineBoostFactor = 2;
		cultureBoostEndDate = DateTime.Now;
		cultureBoostFactor = 2;
		// The game starts with carbon as its only usable mine resource.
		resourceLog = new List<GNMineResource>();
		resourceLog.Add(GNMineResource.GNMineResourceCarbon);
		increments = 0;

		//Set Collections
		researchLog = new List<GNFacilityType>();
		cities = new List<GNCity>();
		outposts = new List<GNOutpost>();
		
		//Set Objects
		orbit = new GNOrbit(this);
		biosphere = new GNBiosphere();
		// Placeholder countdowns that are never started; only the TRAPPIST branch below replaces
		// them with working timers.
		trappistTimer = new AWCountdown();
		tresuunakTimer = new AWCountdown();
		researchTimer = new AWCountdown();
		// Marks that no research is in progress.
		researchType = GNFacilityType.GNFacilityTypeEmpty;
		
		//Set difficulty
		difficulty = GNGameDifficulty.GNGameDifficultyNormal;
		isRewardReady = false;
		// Called here so a fresh game begins offering rewards; startRewardTimer stops any earlier
		// timer, and rewardTimer is still null at this point.
		startRewardTimer();
		
		//Set Public Beliefs
		independence = 0;
		economy = 0;
		environmentalism = 0;
		politics = 0;
		values = 0;
		cultureSpent = 0;
		cultureBonus = 0;
		// lastIndependenceSpent is pushed into the past.
		lastIndependenceSpent = DateTime.Today.distantPast();
		
		//Set Starting Stats
		baseHeat = 0;
		airPressure = 0;
		oxygenContent = 0;
		baseSeaLevel = 0;
		biomass = 0;
		// Every game starts with 10000 credits and 20 genesis points before any preset overrides.
		money = 10000;
		moneyPurchased = 0;
		genesisPoints = 20;
		genesisPointsPurchased = 0;
		genesisPointsSpent = 0;
		
		//Set Eris
		eris = new GNEris();
		
		//Set Rotation
		effects = new GNBackgroundEffects();
			
		//Set Pregenerated Planets
		if (planetName == "Mercury") {
			//Initial Stats
			baseHeat = 720000;
			// Each branch of this chain sets one preset body's starting climate, size, elevation
			// scale and ideal sea level, and unlocks its starting research. A name matching no
			// branch keeps the zeroed stats, the default planetSize and an elevationRange of zero.
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1000000d;
			idealSeaLevel = 431372;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			// addResearch ignores types already logged, so the hab unit being added in nearly
			// every branch never duplicates it.
			addResearch(GNFacilityType.GNFacilityTypeHeatDecreaseCoolingPlant);
		}
		else if (planetName == "Venus") {
			//Initial Stats
			baseHeat = 322800;
			airPressure = 9000000;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 1400000d;
			idealSeaLevel = 300000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeDensityDecreaseSequestrationPlant);
		}
		else if (planetName == "Earth") {
			//Initial Stats
			baseHeat = 282400;
			airPressure = 100000;
			oxygenContent = 210000;
			// Earth is the only preset here to start with both sea and biomass, so it can pass the
			// flora and fauna checks from its first tick.
			baseSeaLevel = 1436781;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 2000000d;
			idealSeaLevel = 1250000;
			biomass = 630000;
			// Earth counts 30 culture points as already spent, and cultureRemainingFromPopulation
			// subtracts them from the thresholds its starting population has met.
			cultureSpent = 30;
		}
		else if (planetName == "Moon") {
			//Initial Stats
			baseHeat = 274500;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1810000d;
			idealSeaLevel = 724054;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Mars") {
			//Initial Stats
			baseHeat = 218000;
			airPressure = 600;
			oxygenContent = 1;
			baseSeaLevel = 100000;
			planetSize = GNPlanetSize.GNPlanetSizeSmall;
			elevationRange = 3000000d;
			idealSeaLevel = 600000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Io") {
			//Initial Stats
			baseHeat = 110000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1820000d;
			idealSeaLevel = 613340;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Europa") {
			//Initial Stats
			baseHeat = 102000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1200000d;
			idealSeaLevel = 330000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Ganymede") {
			//Initial Stats
			baseHeat = 110000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeSmall;
			elevationRange = 2100000d;
			idealSeaLevel = 935000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Callisto") {
			//Initial Stats
			baseHeat = 134000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1900000d;
			idealSeaLevel = 342000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Tethys") {
			//Initial Stats
			baseHeat = 86000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 200000d;
			idealSeaLevel = 60400;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Dione") {
			//Initial Stats
			baseHeat = 87000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 150000d;
			idealSeaLevel = 63600;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Rhea") {
			//Initial Stats
			baseHeat = 76000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 700000d;
			idealSeaLevel = 241500;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Titan") {
			//Initial Stats
			baseHeat = 83120;
			airPressure = 230000;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeSmall;
			elevationRange = 1800000d;
			idealSeaLevel = 1150200;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Iapetus") {
			//Initial Stats
			baseHeat = 110000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 2000000d;
			idealSeaLevel = 424000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Miranda") {
			//Initial Stats
			baseHeat = 60000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 900000d;
			idealSeaLevel = 317700;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Ariel") {
			//Initial Stats
			baseHeat = 60000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 800000d;
			idealSeaLevel = 426400;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Umbriel") {
			//Initial Stats
			baseHeat = 75000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 750000d;
			idealSeaLevel = 267750;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Titania") {
			//Initial Stats
			baseHeat = 70000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1200000d;
			idealSeaLevel = 447600;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Oberon") {
			//Initial Stats
			baseHeat = 75000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1100000d;
			idealSeaLevel = 168300;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Triton") {
			//Initial Stats
			baseHeat = 38000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1250000d;
			idealSeaLevel = 548750;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Ceres") {
		//Initial Stats
			baseHeat = 168000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 900000d;
			idealSeaLevel = 462600;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Pluto") {
			//Initial Stats
			baseHeat = 44000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1500000d;
			idealSeaLevel = 717000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Charon") {
			//Initial Stats
			baseHeat = 53000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 800000d;
			idealSeaLevel = 351200;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Makemake") {
			//Initial Stats
			baseHeat = 38000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1100000d;
			idealSeaLevel = 388300;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Eris") {
			//Initial Stats
			baseHeat = 34000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 1400000d;
			idealSeaLevel = 669200;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Sedna") {
			//Initial Stats
			baseHeat = 12000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeTiny;
			elevationRange = 750000d;
			idealSeaLevel = 358500;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Damu") {
			//Initial Stats
			baseHeat = 400100;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 2700000d;
			idealSeaLevel = 891000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatDecreaseCoolingPlant);
		}
		else if (planetName == "Aja") {
			//Initial Stats
			baseHeat = 341900;
			airPressure = 220000;
			oxygenContent = 0;
			baseSeaLevel = 1339939;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 2300000d;
			idealSeaLevel = 639400;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeDensityDecreaseSequestrationPlant);
		}
		else if (planetName == "Huanca") {
			//Initial Stats
			baseHeat = 288000;
			airPressure = 15000;
			oxygenContent = 490000;
			baseSeaLevel = 852954;
			planetSize = GNPlanetSize.GNPlanetSizeSmall;
			elevationRange = 1800000d;
			idealSeaLevel = 756000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypePopulationIncreaseChildrensCreche);
		}
		else if (planetName == "Ruaumoko") {
			//Initial Stats
			baseHeat = 294000;
			airPressure = 150000;
			oxygenContent = 227000;
			baseSeaLevel = 2550000;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 2900000d;
			idealSeaLevel = 1711000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeWaterDecreaseElectrolysisPlant);
		}
		else if (planetName == "Asintmah") {
			//Initial Stats
			baseHeat = 219000;
			airPressure = 31000;
			oxygenContent = 190000;
			baseSeaLevel = 5382967;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 2200000d;
			idealSeaLevel = 1078000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeWaterDecreaseElectrolysisPlant);
		}
		else if (planetName == "Ostara") {
			//Initial Stats
			baseHeat = 198600;
			airPressure = 5400000;
			oxygenContent = 340000;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 1800000d;
			idealSeaLevel = 874800;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeDensityDecreaseSequestrationPlant);
		}
		else if (planetName == "Aranyani") {
			//Initial Stats
			baseHeat = 168000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 1800000;
			planetSize = GNPlanetSize.GNPlanetSizeSmall;
			elevationRange = 1600000d;
			idealSeaLevel = 560000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Bacchus") {
			//Initial Stats
			baseHeat = 240000;
			airPressure = 0;
			oxygenContent = 0;
			baseSeaLevel = 0;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 1750000d;
			idealSeaLevel = 700000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (planetName == "Pontus") {
			//Initial Stats
			baseHeat = 334700;
			airPressure = 75000;
			oxygenContent = 0;
			baseSeaLevel = 5052037;
			planetSize = GNPlanetSize.GNPlanetSizeLarge;
			elevationRange = 3500000d;
			idealSeaLevel = 1370000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeWaterDecreaseElectrolysisPlant);
		}
		else if (planetName == "Lethe") {
			//Initial Stats
			baseHeat = 279127;
			airPressure = 105629;
			oxygenContent = 209127;
			baseSeaLevel = 750847;
			planetSize = GNPlanetSize.GNPlanetSizeSmall;
			elevationRange = 1500000d;
			idealSeaLevel = 630000;
			// Lethe also starts with biomass, and it unlocks only the hab unit.
			biomass = 391764;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
		}
		else if (planetName == "Ragnarok") {
			//Initial Stats
			baseHeat = 350000;
			airPressure = 2350000;
			oxygenContent = 0;
			baseSeaLevel = 0;
			// The only preset in this chain with the Huge size, so maximumBiomass is largest here.
			planetSize = GNPlanetSize.GNPlanetSizeHuge;
			elevationRange = 5000000d;
			idealSeaLevel = 2650000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeDensityDecreaseSequestrationPlant);
		}
		else if (planetName == "Boreas") {
			//Initial Stats
			baseHeat = 109831;
			airPressure = 3781;
			oxygenContent = 452946;
			baseSeaLevel = 900000;
			planetSize = GNPlanetSize.GNPlanetSizeNormal;
			elevationRange = 1500000d;
			idealSeaLevel = 650000;
			
			//Research
			addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		
		//If the planet has ice
		if(AppDelegate.Instance.iceWorlds().Contains(planetName))
		{
			// Ice worlds get water equal to one and a half times their elevation range. For
			// example, Europa's 1200000 gives 1800000. This must come after the chain because it
			// reads elevationRange.
			baseSeaLevel = elevationRange * 1.5;
		}

		//Add Cities (their sites read the current game's height map: this game is about to become current)
		AppDelegate.Instance.currentGame = this;
		if (planetName == "Earth") {
			// Effects take their amounts as strings, so numbers are converted with ToString; this
			// planet-wide entry feeds the heat zone on every tick.
			effects.addEntryWithEffects(GNLocalization.stringForKey("Climate Change"), new GNDictionary("heat", 10.ToString()));
			// Each preset colony is placed by normalized x and y. Its population and elevation are
			// then overwritten, and its default facilities are cleared, so only the listed effects
			// act on it at the start.
			GNCity northernAfrica = new GNCity(GNLocalization.stringForKey("Northern Africa"), 0.539785, 0.382796);
			northernAfrica.population = 541257000;
			northernAfrica.elevation = 0.6468921569;
			northernAfrica.facilities.Clear();
			GNCity southernAfrica = new GNCity(GNLocalization.stringForKey("Southern Africa"), 0.570968, 0.597849);
			southernAfrica.population = 569377000;
			southernAfrica.elevation = 0.6821862745;
			southernAfrica.facilities.Clear();
			// A negative population effect on this one colony, applied per increment like any
			// other city effect.
			southernAfrica.effects.addEntryWithEffects(GNLocalization.stringForKey("Plague Outbreak"), new GNDictionary("population", (-1000).ToString()));
			GNCity centralAmerica = new GNCity(GNLocalization.stringForKey("Central America"), 0.222581, 0.374194);
			centralAmerica.population = 209904000;
			centralAmerica.elevation = 0.7135588235;
			centralAmerica.facilities.Clear();
			GNCity northAmerica = new GNCity(GNLocalization.stringForKey("North America"), 0.236559, 0.294624);
			northAmerica.population = 355361000;
			northAmerica.elevation = 0.6429705882;
			northAmerica.effects.addEntryWithEffects(GNLocalization.stringForKey("North American Forest"), new GNDictionary("biomass", 500.ToString()));
			northAmerica.facilities.Clear();
			GNCity southAmerica = new GNCity(GNLocalization.stringForKey("South America"), 0.341935, 0.569892);
			southAmerica.population = 406740000;
			southAmerica.elevation = 0.6508137255;
			southAmerica.facilities.Clear();
			southAmerica.effects.addEntryWithEffects(GNLocalization.stringForKey("Amazon Rainforest"), new GNDictionary("biomass", 750.ToString()));
			GNCity centralAsia = new GNCity(GNLocalization.stringForKey("Central Asia"), 0.716129, 0.219355);
			centralAsia.population = 64370000;
			centralAsia.elevation = 0.635127451;
			centralAsia.facilities.Clear();
			centralAsia.effects.addEntryWithEffects(GNLocalization.stringForKey("Siberian Forest"), new GNDictionary("biomass", 1000.ToString()));
			GNCity easternAsia = new GNCity(GNLocalization.stringForKey("Eastern Asia"), 0.81828, 0.329032);
			easternAsia.population = 1620807000;
			easternAsia.elevation = 0.6342058824;
			easternAsia.facilities.Clear();
			GNCity southernAsia = new GNCity(GNLocalization.stringForKey("Southern Asia"), 0.72043, 0.387097);
			southernAsia.population = 2367839000;
			southernAsia.elevation = 0.6468921569;
			southernAsia.facilities.Clear();
			GNCity middleEast = new GNCity(GNLocalization.stringForKey("Middle East"), 0.619355, 0.313978);
			middleEast.population = 245707000;
			middleEast.elevation = 0.6508137255;
			middleEast.facilities.Clear();
			GNCity easternEurope = new GNCity(GNLocalization.stringForKey("Eastern Europe"), 0.607527, 0.206452);
			easternEurope.population = 449989000;
			easternEurope.elevation = 0.635127451;
			easternEurope.facilities.Clear();
			GNCity westernEurope = new GNCity(GNLocalization.stringForKey("Western Europe"), 0.507527, 0.243011);
			westernEurope.population = 292464000;
			westernEurope.elevation = 0.6429705882;
			westernEurope.facilities.Clear();
			GNCity oceania = new GNCity(GNLocalization.stringForKey("Oceania"), 0.910753, 0.668817);
			oceania.population = 38304000;
			oceania.elevation = 0.6547352941;
			oceania.facilities.Clear();
			
			// All twelve preset colonies are added in one call after they have been fully
			// configured.
			cities.AddMany(new List<GNCity> { northernAfrica, southernAfrica, centralAmerica, northAmerica, southAmerica, centralAsia, easternAsia, southernAsia, middleEast, easternEurope, westernEurope, oceania });
		}
		else if (planetName == "Ragnarok") {
			// One entry carries three zones at once: pressure up, oxygen and water down.
			GNDictionary pressureAndOxygenAndWater = new GNDictionary();
			pressureAndOxygenAndWater.Add("pressure", 100.ToString());
			pressureAndOxygenAndWater.Add("oxygen", (-80).ToString());
			pressureAndOxygenAndWater.Add("water", (-50).ToString());
			effects.addEntryWithEffects(GNLocalization.stringForKey("Fissure Vents"), pressureAndOxygenAndWater);
			// A second, separate entry drains biomass planet-wide.
			effects.addEntryWithEffects(GNLocalization.stringForKey("Toxic Atmosphere"), new GNDictionary("biomass", (-150).ToString()));
		} else if (planetName == "Lethe") {
			//Create Cities
			GNCity armstrong = new GNCity("Armstrong", 0.427957, 0.339785);
			GNCity newMumbai = new GNCity("New Mumbai", 0.436559, 0.610753);
			GNCity robinson = new GNCity("Robinson", 0.560215, 0.847312);
			GNCity tyson = new GNCity("Tyson", 0.188172, 0.548387);
			GNCity apollo = new GNCity("Apollo", 0.878495, 0.886022);
			GNCity nye = new GNCity("Nye", 0.772043, 0.210753);
			GNCity neoTokyo = new GNCity("Neo Tokyo", 0.627957, 0.350538);
			GNCity metropolis = new GNCity("Metropolis", 0.094624, 0.096774);
			GNCity sagan = new GNCity("Sagan", 0.270968, 0.886022);
			
			//Add Cities
			cities.AddMany(new List<GNCity> { armstrong, newMumbai, robinson, tyson, apollo, nye, neoTokyo, metropolis, sagan });
			
			//Randomize Cities
			foreach (GNCity city in cities) {
				// Each preset colony is emptied and given zero population, then receives an
				// AWRand(5) number of random facilities. Their types come from AWRandBetween(1,
				// 30) cast to GNFacilityType, and their levels from AWRandBetween(1, 3).
				city.facilities.Clear();
				city.population = 0;
				int facilityTypes = Mathf.RoundToInt((float)AWConstants.AWRand(5));
				for (int ii = 0; ii < facilityTypes; ii++) {
					city.addFacilityOfLevel((GNFacilityType)AWConstants.AWRandBetween(1, 30), Mathf.RoundToInt((float)AWConstants.AWRandBetween(1, 3)));
				}
			}
		}
		else if (AppDelegate.Instance.planetsInBundleAtIndex(6).Contains(planetName) && planetName != "Huanca") {
			// TRAPPIST worlds except Huanca get working artifact and charge timers that do not
			// catch up on missed time. The actions read the trappistTimer and tresuunakTimer
			// fields when they fire, so they always pass the timer currently stored there.
			trappistTimer = new AWCountdown(GNConstants.GNTrappistTimerInterval, () => {
				trappistEvent(trappistTimer);
				}, true);
			trappistTimer.shouldCatchUp = false;
			trappistTimer.startCountdown();
			tresuunakTimer = new AWCountdown(GNConstants.GNTresuunakTimerInterval, ()=> {
				tresuunakCharged(tresuunakTimer);
				}, true);
			tresuunakTimer.shouldCatchUp = false;
			tresuunakTimer.startCountdown();
		}
	}
	
	//////////////////////
	//  Faction Methods
	//////////////////////
	//PUBLIC
	public static List<string> factionNames()
	{
		// Indexed by (int)factionID in factionName, so this order must match the enum's numeric
		// values.
		return new List<string> { "Daughters of Gaia", "Sons of Hephaestus", "United Nations Space Administration", "Horizon Corporation" };
	}
	
	public static List<string> factionAdjectives()
	{
		// Parallel to factionNames and indexed the same way.
		return new List<string> { "Gaian", "Hephaestian", "UNSA", "Horizon" };
	}
	
	public void setFaction(GNFaction inputFactionID)
	{
		// Each known faction sets one axis to -0.6 and another to 0.3 and zeroes the other two; an
		// unrecognized value changes only factionID and leaves the axes as they were.
		factionID = inputFactionID;
		if (factionID == GNFaction.GNFactionGaia) {
			economy = -0.6;
			environmentalism = 0.3;
			politics = 0;
			values = 0;
		}
		else if (factionID == GNFaction.GNFactionSons) {
			environmentalism = -0.6;
			economy = 0.3;
			values = 0;
			politics = 0;
		}
		else if (factionID == GNFaction.GNFactionUNSA) {
			politics = -0.6;
			values = 0.3;
			environmentalism = 0;
			economy = 0;
		}
		else if (factionID == GNFaction.GNFactionHorizon) {
			values = -0.6;
			politics = 0.3;
			economy = 0;
			environmentalism = 0;
		}
	}
	
	//////////////////////
	//  Internal Meta Methods
	//////////////////////
	//PUBLIC
	public void saveGame()
	{
		// The save time is stamped first so the archive entry and the game agree on it.
		lastSavedDate = DateTime.Now;
		
		//If there is alot to show:
		string descriptionText;
		// With biospheres on, the summary shows the number of organisms instead of biomass; the
		// victory figure is independence times 100, rounded.
		if (isUsingBiospheres) {
			descriptionText = GNLocalization.stringForKey("Temp: %@ mK\\nPressure: %@ Pa\\nOxygen: %@ ppm\\nWater: %@ cm\\nBiosphere: %@ species\\nPopulation: %@\\n\\nVictory: %.0f%%", Mathf.Round((float)heat()).ToString("N0"), Mathf.Round((float)airPressure).ToString("N0"), Mathf.Round((float)oxygenContent).ToString("N0"), Mathf.Round((float)seaLevel()).ToString("N0"), Mathf.Round((float)biosphere.allOrganisms().Count).ToString("N0"), Mathf.Round((float)population()).ToString("N0"), Mathf.Round((float)independence * 100f).ToString("N0"));
		} else {
			descriptionText = GNLocalization.stringForKey("Temp: %@ mK\nPressure: %@ Pa\nOxygen: %@ ppm\nWater: %@ cm\nBiomass: %@ Mt\nPopulation: %@\n\nVictory: %.0f%%", Mathf.Round((float)heat()).ToString("N0"), Mathf.Round((float)airPressure).ToString("N0"), Mathf.Round((float)oxygenContent).ToString("N0"), Mathf.Round((float)seaLevel()).ToString("N0"), Mathf.Round((float)biomass).ToString("N0"), Mathf.Round((float)population()).ToString("N0"), Mathf.Round((float)independence * 100f).ToString("N0"));
		}
		// Paused games get an extra line so the save list can show they are paused.
		if (isPaused) {
			descriptionText += "\n" + GNLocalization.stringForKey("(Game Paused)");
		}
		
		//Save file
		GNSavedGame savedGame = new GNSavedGame () {
			game = this,
			savedDate = lastSavedDate,
			gameID = gameID,
			planetName = planetName,
			localizedPlanetName = localizedPlanetName(),
			atmosphereLevel = airPressureRatio(),
			atmosphereColor = oxygenRatio(),
			biosphereLevel = biomassRatio(),
			civilizationLevel = populationRatio(),
			cloudLevel = cloudLevel(),
			heatLevel = iceLevel(),
			oceanLevel = oceanTotalRatio(),
			scienceLevel = scienceLevel(),
			planetDesc = descriptionText,
			factionID = factionID,
			independence = independence,
			isPaused = isPaused,
			totalGPs = genesisPoints,
			transferrableGPs = Mathf.Min(genesisPoints, genesisPointsPurchased),
			transferredGPs = 0
		};
		// The record stores this whole game plus summary ratios for the load screen;
		// transferrableGPs is at most the purchased points, so with 50 points held and 30
		// purchased it is 30.
		Archiver.Save(savedGame, gameID);
		// Scores are reported after every save, not only when something changes.
		updateScore();
	}

	public void updateScore()
	{
		// Only planets in bundle 0 report scores. The score is population times independence,
		// truncated: 1e9 people at 0.5 independence report 500000000.
		if(AppDelegate.Instance.planetsInBundleAtIndex(0).Contains(planetName))
		{
			long scoreValue = (long)(population() * independence);
			// A bundle-0 planet that matches none of these names reports with an empty board ID.
			string leaderboardID = string.Empty;
			if(planetName == "Mercury")
			{
				leaderboardID = "LEADERBOARD_ID_MERCURY";
			}
			else if(planetName == "Venus")
			{
				leaderboardID = "LEADERBOARD_ID_VENUS";
			}
			else if(planetName == "Earth")
			{
				leaderboardID = "LEADERBOARD_ID_EARTH";
			}
			else if(planetName == "Moon")
			{
				leaderboardID = "LEADERBOARD_ID_MOON";
			}
			else if(planetName == "Mars")
			{
				leaderboardID = "LEADERBOARD_ID_MARS";
			}
			// The result of the report is ignored.
			Social.ReportScore(scoreValue, leaderboardID, (bool success) => {


			});
		}
	}

	public string localizedPlanetName() {
		// Falls back to the raw planet name when the localization lookup returns null.
		string localizedName = GNLocalization.stringForKey(planetName);
		if (localizedName != null) {
			return localizedName;
		}
		return planetName;
	}

	//PUBLIC
	public bool isTrappistWorld()
	{
		// Membership in bundle 6 decides this; the constructor's timer setup uses the same bundle
		// but leaves out Huanca.
		if (AppDelegate.Instance.planetsInBundleAtIndex(6).Contains(planetName)) {
			return true;
		}
		
		return false;
	}
	
	//////////////////////
	//  Internal Single Player Methods
	//////////////////////
	//PUBLIC
	public void incrementResourcesFromLast()
	{
		// One increment per two seconds of absence, in either direction because of the Abs. For
		// example, 600 seconds since lastIncrement gives 300 increments.
		int count = Mathf.RoundToInt(Mathf.Abs((float)GraphicExtensions.timeIntervalSinceNow(lastIncrement) / 2));
		incrementResourcesWithCount(count);
	}
	
	public void incrementResources()
	{
		// A single increment, used for the regular live tick.
		incrementResourcesWithCount(1);
	}
	
	public void incrementResourcesWithCount(int iterationCount)
	{
		// GNGame is not a MonoBehaviour, so the coroutine is started on the AppDelegate instance.
		AppDelegate.Instance.StartChildCoroutine(incrementResourcesWithCountCoroutine(iterationCount));
	}

	public IEnumerator incrementResourcesWithCountCoroutine(int iterationCount)
	{
		// The previous timestamp is kept for the elapsed-time check near the end of the tick.
		DateTime previousIncrement = lastIncrement;
		// lastIncrement moves forward even when paused, so time spent paused is never caught up
		// later.
		lastIncrement = DateTime.Now;
		
		if (isPaused) {
			yield break;
		}
		
		// Everything after this point is skipped while paused, including the genesis point check
		// and the final clamping.
		increments += iterationCount;
		latestVersion = Application.version;
		// Every countdown, including the reward and artifact timers, is advanced by the same
		// number of increments so they stay in step with the simulation.
		eris.countdown.incrementWithCount(iterationCount);
		researchTimer.incrementWithCount(iterationCount);
		rewardTimer.incrementWithCount(iterationCount);
		trappistTimer.incrementWithCount(iterationCount);
		tresuunakTimer.incrementWithCount(iterationCount);
		
		//Increment countdowns
		foreach (GNCity city in allCitiesAndMoons()) {
			// Construction and upgrade timers advance in moons as well as cities.
			foreach (GNFacility facility in city.facilities) {
				facility.constructionTimer.incrementWithCount(iterationCount);
				facility.upgradeTimer.incrementWithCount(iterationCount);
			}
		}
		orbit.constructSpaceElevator.incrementWithCount(iterationCount);
		orbit.constructSoletta.incrementWithCount(iterationCount);
		orbit.constructSkyFarm.incrementWithCount(iterationCount);
		orbit.constructAcademy.incrementWithCount(iterationCount);
		orbit.constructSurveyor.incrementWithCount(iterationCount);
		
		//Original Resource Values
		double originalMoney = money;
		bool canSupportFloraValue = canSupportFlora();
		bool canSupportFaunaValue = canSupportFauna();
		bool deservesWaterWarningValue = deservesWaterWarning();
		
		//Increment climate effects
		changeHeat(effects.totalEffectForZone("heat") / 30 * iterationCount);
		changeAirPressure(effects.totalEffectForZone("pressure") / 30 * iterationCount);
		changeOxygenRatio(effects.totalEffectForZone("oxygen") / 30 * iterationCount);
		changeSeaLevel(effects.totalEffectForZone("water") / 30 * iterationCount);
		changeBiomass(effects.totalEffectForZone("biomass") / 30 * iterationCount);
		changeMoney(effects.totalEffectForZone("money") / 30 * iterationCount);
		
		//Increment outposts
		foreach (GNOutpost outpost in new List<GNOutpost>(outposts)) {
			//Increment Outpost
			outpost.incrementWithCount(iterationCount);
			// The loop walks a copy of the outpost list so drowned outposts can be removed from
			// the real one. A drowned outpost is removed whole; otherwise each mine module below
			// sea level is removed on its own, again through a copy.
			if (outpost.heightAboveSeaLevel() < 0) {
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Outpost Drowned"));
				popup.setSummary(GNLocalization.stringForKey("%@ has been submerged beneath the rising sea levels of %@!", outpost.name, localizedPlanetName()));
				popup.setImage(Resources.Load<Sprite>("Icon_Outpost"));
				popup.show();
				outposts.Remove(outpost);
			} else {
				foreach (GNMine module in new List<GNMine>(outpost.modules)) {
					if (module.heightAboveSeaLevel() < 0) {
						GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
						GNPopup popup = popupObject.GetComponent<GNPopup>();
						popup.init();
						popup.setTitle(GNLocalization.stringForKey("Mine Drowned"));
						popup.setSummary(GNLocalization.stringForKey("%@ has been submerged beneath the rising sea levels of %@!", module.fullName(), localizedPlanetName()));
						popup.setImage(Resources.Load<Sprite>("Icon_Outpost"));
						popup.show();
						outpost.modules.Remove(module);
					}
				}
			}
		}
		
		//Increment all colonies and moons
		foreach (GNCity city in allCitiesAndMoons()) {
			//If population is written as zero no need for increments
			if (Mathf.Round((float)city.population) > 0) {
				//Increment Economy
				changeMoney(city.facilityMaintenanceCost() / 30 * iterationCount);
				changeMoney(city.populationMaintenanceCost() / 30 * iterationCount);
				// The consumption rate is negated before it is applied, so a positive rate removes
				// biomass.
				changeBiomass(city.naturalPopulationConsumptionRate() * -1 / 30 * iterationCount);
				
				//Increment Facilities
				foreach (GNFacility facility in city.facilities) {
					changeHeat(facility.heat() / 30 * iterationCount);
					changeAirPressure(facility.airPressure() / 30 * iterationCount);
					changeOxygenRatio(facility.oxygenContent() / 30 * iterationCount);
					changeSeaLevel(facility.seaLevel() / 30 * iterationCount);
					changeBiomass(facility.biomass() / 30 * iterationCount);
					changeMoney(facility.money() / 30 * iterationCount);
				}
				
				//Increment effects
				changeHeat(city.effects.totalEffectForZone("heat") / 30 * iterationCount);
				changeAirPressure(city.effects.totalEffectForZone("pressure") / 30 * iterationCount);
				changeOxygenRatio(city.effects.totalEffectForZone("oxygen") / 30 * iterationCount);
				changeSeaLevel(city.effects.totalEffectForZone("water") / 30 * iterationCount);
				changeBiomass(city.effects.totalEffectForZone("biomass") / 30 * iterationCount);
				changeMoney(city.effects.totalEffectForZone("money") / 30 * iterationCount);
				
				//Increment elevator
				if (orbit.hasBuiltSpaceElevator) {
					// The space elevator's money bonus goes only to the colony whose siteID
					// matches the elevator base.
					if (city.siteID == orbit.elevatorBase) {
						changeMoney(GNConstants.GNOrbitSpaceElevatorBaseMoneyBonus / 30 * iterationCount);
					}
				}
			}
		}
		
		//Increment biomass and oxygen with remaining growth
		changeBiomass(naturalBiomassGrowthRate() / 30 * iterationCount);
		changeOxygenRatio(naturalOxygenGrowthRate() / 30 * iterationCount);
		
		//Increment all colonies and moons
		foreach (GNCity city in allCitiesAndMoons()) {
			//Reset habitations
			double originalPop = city.population;
			// Habitations are rebuilt from zero on every tick. Planet and city habitation effects
			// are scaled by count / 30, but each facility's habitations are added at their full
			// value.
			city.habitations = 0;
			city.changeHabitations(effects.totalEffectForZone("habitations") / 30 * iterationCount);
			city.changeHabitations(city.effects.totalEffectForZone("habitations") / 30 * iterationCount);
			foreach (GNFacility facility in city.facilities) {
				city.changeHabitations(facility.habitations());
			}

			//If population is written as zero no need for increments
			if (Mathf.Round((float)city.population) > 0) {
				//Increment effects first
				city.changePopulation(effects.totalEffectForZone("population") / 30 * iterationCount);
				city.changePopulation(city.effects.totalEffectForZone("population") / 30 * iterationCount);
				city.changePopulation(city.naturalPopulationGrowthRate() / 30 * iterationCount);
			}
			
			//Increment Facilities
			foreach (GNFacility facility in city.facilities) {
				// Facility population output is applied even to empty colonies, so a positive
				// facility contribution can bring an abandoned colony back.
				city.changePopulation(facility.population() / 30 * iterationCount);
			}
			
			//Increment elevator
			if (orbit.hasBuiltSpaceElevator) {
				if (city.siteID == orbit.elevatorBase) {
					// With an elevator built, the base colony and all other colonies get different
					// per-increment population bonuses.
					city.changePopulation(GNConstants.GNOrbitSpaceElevatorBasePopulationBonus / 30 * iterationCount);
				} else {
					city.changePopulation(GNConstants.GNOrbitSpaceElevatorOtherPopulationBonus / 30 * iterationCount);
				}
			}
			
			//Check for drowning or evacuations
			if (city.heightAboveSeaLevel() < 0) {
				// A submerged colony is reported and removed from cities; the loop runs over the
				// copy from allCitiesAndMoons, so removal during iteration is allowed. If it was
				// the elevator base, the elevator is stopped, cleared and its base emptied.
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Colony Drowned"));
				popup.setSummary(GNLocalization.stringForKey("%@ has been submerged beneath the rising sea levels of %@! Evacuations were underway, but %@ people were unable to escape in time, and were killed. The colony has been completely destroyed.", city.name, localizedPlanetName(), GNConstants.GNFormatPopulation(city.population)));
				popup.setImage(factionIcon());
				popup.show();
				cities.Remove(city);
				if (city.siteID == orbit.elevatorBase) {
					orbit.constructSpaceElevator.stopCountdown();
					orbit.hasBuiltSpaceElevator = false;
					orbit.elevatorBase = string.Empty;
				}
			} else if (city.isEvacuating()) {
				// The first tick of an evacuation only warns the player and sets the flag; people
				// start moving on later ticks.
				if (city.warnedAboutEvacuation) {
					// For example, a group size of 3000 over one increment moves round(3000 / 30)
					// = 100 people, clamped between zero and the colony's current population.
					int evacuationsForThisIncrement = Mathf.RoundToInt((float)city.evacuationGroupSize() / 30 * iterationCount);
					int constrainedEvacuations = Mathf.RoundToInt((float)AWConstants.AWMinMax(0, evacuationsForThisIncrement, city.population));
					city.changePopulation(constrainedEvacuations * -1);
					// Evacuees go to a random other colony; if there is none, they are simply
					// removed.
					GNCity newHome = GraphicExtensions.randomObjectExcluding<GNCity>(cities, city);
					if (newHome != null) {
						newHome.changePopulation(constrainedEvacuations);
					}
				} else {
					GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
					GNPopup popup = popupObject.GetComponent<GNPopup>();
					popup.init();
					popup.setTitle(GNLocalization.stringForKey("Colony Evacuating"));
					popup.setSummary(GNLocalization.stringForKey("Rising sea levels on %@ have come dangerously close to %@. Evacuations have begun, but if the sea level reaches the colony, it will be destroyed!", localizedPlanetName(), city.name));
					popup.setImage(factionIcon());
					popup.show();
					city.warnedAboutEvacuation = true;
				}
			} else if (city.isThreatened() && !city.warnedAboutDrowning) {
				// A threatened colony is warned once; warnedAboutDrowning stops the popup from
				// repeating.
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Colony Threatened"));
				popup.setSummary(GNLocalization.stringForKey("Rising sea levels on %@ are approaching %@. If it gets too close we will try to evacuate as many people as possible, but when a city is submerged, it is destroyed. Keep an eye on your sea levels!", localizedPlanetName(), city.name));
				popup.setImage(factionIcon());
				popup.show();
				city.warnedAboutDrowning = true;
			}
			
			//Check for depopulation
			if (Mathf.Round((float)originalPop) >= 1 && Mathf.Round((float)city.population) < 1) {
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Colony Abandoned"));
				popup.setSummary(GNLocalization.stringForKey("Colonists have abandoned %@, leaving only eerie streets and empty homes behind. All facilities have automatically ceased operations and, for now, the colony is a ghost town.", city.name));
				popup.setImage(factionIcon());
				popup.show();
				city.effects.effects = new List<GNDictionary>();
			}
		}
		
		//increment biosphere
		if (iterationCount > 1) {
			biosphere.incrementWithCount(iterationCount);
		} else {
			int orgsAge = Mathf.RoundToInt(Mathf.Max(6, biosphere.allOrganisms().Count / 4f));
			if (increments % orgsAge == 0) {
				biosphere.incrementWithCount(iterationCount * orgsAge);
			}
		}
		
		//Increment orbit if Soletta
		if (orbit.hasBuiltSoletta) {
			// The Soletta's own increment runs only once it has been built.
			orbit.incrementSolettaWithCount(iterationCount);
		}
		
		//Check for flora supported warning
		if (!canSupportFloraValue && canSupportFlora()) {
			if (!hasAchievedFlora) {
				AppDelegate.Instance.deliverGenesisPointsWasPurchase(10, false);
			}
			
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("LIFE TAKES ROOT"));
			popup.setSummary(GNLocalization.stringForKey("The first plants have begun to take root on the surface of %@!  Continue your terraforming efforts, and before long we'll be able to introduce animal life, including humans.  For now, humanity watches breathlessly as green begins to spread across a formerly dead world.", localizedPlanetName()));
			popup.setImage(null);
			popup.show();
			
			//Set achievement
			hasAchievedFlora = true;
			AppDelegate.Instance.LogCustom("Habitability Increased", new Dictionary<string, object>() {{ "Planet Name", planetName }, { "Population", population() }, { "Habitability", habitabilityDesc() }});
			Social.ReportProgress("ACHIEVEMENT_ID_FLORA", 100.0d, (bool success) => { });
		} else if (canSupportFloraValue && !canSupportFlora()) {
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("BIOSPHERE COLLAPSE"));
			popup.setSummary(GNLocalization.stringForKey("As the surface conditions of %@ spin out of control, the planet has been rendered unable to support plant life.  Massive die-offs have already begun, and only those plants, animals, and humans already safe in sealed habitations are safe.\n\n%@ has become a lifeless rock.", localizedPlanetName(), localizedPlanetName()));
			popup.setImage(null);
			popup.show();
		}
		
		//Check for fauna supported warning
		if (!canSupportFaunaValue && canSupportFauna()) {
			if (!hasAchievedFauna) {
				AppDelegate.Instance.deliverGenesisPointsWasPurchase(20, false);
			}
			
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("A NEW WORLD"));
			popup.setSummary(GNLocalization.stringForKey("It's been a long time coming, but %@ is finally capable of supporting human life!  As your colonists take their first unaided breaths on the surface of %@, a new era of civilization begins.\n\nAll that remains is to forge the colonies into a thriving community, and declare yourself an independent world.", localizedPlanetName(), localizedPlanetName()));
			popup.setImage(null);
			popup.show();
			
			//Set achievement
			hasAchievedFauna = true;
			AppDelegate.Instance.LogCustom("Habitability Increased", new Dictionary<string, object>() {{ "Planet Name", planetName }, { "Population", population() }, { "Habitability", habitabilityDesc() }});
			Social.ReportProgress("ACHIEVEMENT_ID_FAUNA", 100.0d, (bool success) => { });
		} else if (canSupportFaunaValue && !canSupportFauna()) {
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("ECOLOGICAL COLLAPSE"));
			popup.setSummary(GNLocalization.stringForKey("%@ is in crisis.  As conditions continue to deteriorate, animals and humans alike have become unable to survive on the surface.  The survivors huddle in sealed habitations, but if action isn't taken quickly, the next to go will be the remaining plantlife all across the planet.  By that point, %@ will be a dead world.\n\nAct quickly.", localizedPlanetName(), localizedPlanetName()));
			popup.setImage(null);
			popup.show();
			Social.ReportProgress("ACHIEVEMENT_ID_ECOLOGICAL_COLLAPSE", 100.0d, (bool success) => { });
		}
		
		//Check for warnings
		if (!deservesWaterWarningValue && deservesWaterWarning()) {
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Hidden Oceans"));
			popup.setSummary(GNLocalization.stringForKey("The water content of %@ is rising significantly. While the planet is still too hot to retain much liquid on the surface, this water will rain back down when the temperature is reduced.\n\nKeep an eye on the vapor in your atmosphere, and make sure it doesn't threaten to flood your world when the planet cools!", localizedPlanetName()));
			popup.setImage(null);
			popup.show();
		}
		
		//Check for money
		double moneyDiff = money - originalMoney;
		
		//Check for time traveler
		if (GraphicExtensions.timeIntervalSinceNow(previousIncrement) > 60) {
			Debug.Log("MISSING CODE - Answers tracking");
			// When this elapsed-time check passes, pressure is replaced by a random value between
			// 2000000 and 10000000 Pa. Money and this tick's earnings are both cut to 5 percent.
			airPressure = AWConstants.AWRandBetween(2000000, 10000000);
			money = money * 0.05;
			moneyDiff = moneyDiff * 0.05;
			
			//Popup
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Time Traveler"));
			popup.setSummary(GNLocalization.stringForKey("An eccentric scientist on %@ has developed a time machine! However, upon using it to go backwards in time, the scientist accidentally created a chain reaction that has devastated the atmosphere of %@, and nearly bankrupted the economy.\n\nPoliticians and indie game developers alike are now strongly cautioning against the use of time travel.", localizedPlanetName(), localizedPlanetName ()));
			popup.setImage(factionIcon());
			popup.show();
		}

		//Popup and adjust
		if (!AppDelegate.Instance.hasReturned && iterationCount > 1) {
			// On the first catch-up of a session, this tick's earnings are taken back out and paid
			// again only when the player presses Collect; hasReturned keeps it to once per
			// session.
			changeMoney(moneyDiff * -1);
			string broke = string.Empty;
			if (moneyDiff < 0) {
				// An extra hint is added only when the player's money fell during the absence.
				broke = GNLocalization.stringForKey("\n\nTo see where your credits are going, check the Money section of the Stats page, using the top left blue button.");
			}
			
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Welcome Back"));
			popup.setSummary(string.Empty);
			popup.setImage(factionIcon());
			popup.setYesTitle(GNLocalization.stringForKey("Ok"));
			
			//Add counter
			AWCountingLabel countingLabel = UIKit.addCountingLabel(popup.summaryLabel.gameObject.left(), popup.summaryLabel.gameObject.top(), popup.summaryLabel.gameObject.width(), popup.summaryLabel.gameObject.height(), popup.popupView.transform);
			countingLabel.text = string.Empty;
			countingLabel.GetComponent<LetterSpacing>().spacing = 0;
			countingLabel.color = Color.white;
			countingLabel.alignment = TextAnchor.MiddleLeft;
			UIKit.setLabelSize(countingLabel, 14);
			UIKit.setLabelFont(countingLabel, "Roboto-Light");
			countingLabel.startingValue = 0;
			countingLabel.currentValue = 0;
			// The label counts from zero up to moneyDiff times 1000 over 1.5 seconds and shows it
			// through the @valuec token in baseText.
			countingLabel.finalValue = moneyDiff * 1000;
			countingLabel.duration = 1.5f;
			countingLabel.baseText = GNLocalization.stringForKey("While you were gone, your colonists on %@ earned %@!%@", localizedPlanetName(), "@valuec", broke);
			countingLabel.spacing = 0;
			
			//Set positions
			popup.yesButton.gameObject.setLeft(popup.noButton.gameObject.left());
			// The Yes button is moved over the No button's slot and widened to the popup width
			// minus 20; the No button is then destroyed, leaving one button.
			popup.yesButton.gameObject.setWidth(popup.popupView.width() - 20);
			
			//Remove unused buttons
			UnityEngine.Object.Destroy(popup.noButton.gameObject);
			popup.setYesTitle(GNLocalization.stringForKey("Collect"));
			popup.setYesBlock(() => {
				changeMoney(moneyDiff);
			});
			// The popup cannot be dismissed, so Collect is the only way to close it and receive
			// the money.
			popup.setDismissable(false);
			popup.show();
			countingLabel.beginCounting();
			AppDelegate.Instance.hasReturned = true;
			
			//Check for Update
			Debug.Log("MISSING CODE - Test and Show 'Update Available' popup");
		}

		//Do stats
		if (genesisPoints > 2997 || genesisPoints > genesisPointsCheck + 1000) {
			Debug.Log("MISSING CODE - Answers tracking");
			// A balance above 2997, or more than 1000 above the previous tick's value, is reset to
			// zero and a popup is shown. For example, a balance of 100 that reads 1200 one tick
			// later is reset.
			genesisPoints = 0;
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Get Genesis Points"));
			popup.setSummary(GNLocalization.stringForKey("Hello, my name is Jordan Hale. I'm an indie developer, and I made TerraGenesis all on my own in my spare time. I'm glad you're enjoying it!\n\nIf you need some Genesis Points, I'd appreciate you purchasing them through the App Store. The money helps support me and my efforts to make more fun games, and every bit of support really does matter."));
			popup.setImage(factionIcon());
			popup.setYesTitle(GNLocalization.stringForKey("Ok"));
			popup.show();
			((Component)popup.yesButton).gameObject.setLeft(((Component)popup.noButton).gameObject.left());
			((Component)popup.yesButton).gameObject.setWidth(popup.popupView.width() - 20);
			UnityEngine.Object.Destroy(((Component)popup.noButton).gameObject);
		}

		// Updated on every unpaused tick, so the next comparison measures growth within a single
		// tick.
		genesisPointsCheck = genesisPoints;
		
		//Cap Resources
		if (airPressure <= 0) {
			// Without atmosphere there can be no oxygen, and without flora support there is no
			// biomass; the caps run after all the popups so those saw the unclamped values.
			oxygenContent = 0;
		}
		if (!canSupportFlora()) {
			biomass = 0;
		}
		if (!canSupportFauna()) {
			foreach (GNCity city in cities) {
				// Without fauna support, each colony's population is capped at its habitations;
				// moons are not in this list and are not capped.
				city.population = Mathf.Min((float)city.habitations, (float)city.population);
			}
		}
		baseHeat = Mathf.Max(0, (float)baseHeat);
		airPressure = Mathf.Max(0, (float)airPressure);
		// Oxygen is held between 0 and 1000000 ppm and biomass between 0 and GNGameMaximumBiomass;
		// the other fields are floored at zero.
		oxygenContent = AWConstants.AWMinMax(0, oxygenContent, 1000000);
		baseSeaLevel = Mathf.Max(0, (float)baseSeaLevel);
		biomass = AWConstants.AWMinMax(0, biomass, GNConstants.GNGameMaximumBiomass);
		money = Mathf.Max(0, (float)money);

		yield break;
	}
	
	//PUBLIC
	public void checkForCompletedConstruction()
	{
		// Finishes any construction or upgrade whose fire date has passed; only colonies are
		// scanned, not moons.
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				if (facility.constructionTimer.isActive()) {
					if (facility.constructionTimer.nextFireDate().Subtract(DateTime.Now).TotalSeconds <= 0) {
						facility.finishConstruction();
					}
				}
				if (facility.upgradeTimer.isActive()) {
					if (facility.upgradeTimer.nextFireDate().Subtract(DateTime.Now).TotalSeconds <= 0) {
						facility.finishUpgrade();
					}
				}
			}
		}
	}
	
	public GNCity randomCity()
	{
		// Returns the first colony or moon, in shuffled order, that isErisable accepts, or null
		// when none does.
		foreach (GNCity city in GraphicExtensions.shuffledArray<GNCity>(allCitiesAndMoons())) {
			if (city.isErisable()) {
				return city;
			}
		}
		return null;
	}
	
	public GNFacility randomFacility()
	{
		// Shuffles colonies and then each colony's facilities, returning the first facility that
		// is neither empty nor disabled; null if none qualifies.
		foreach (GNCity city in GraphicExtensions.shuffledArray<GNCity>(allCitiesAndMoons())) {
			if (city.isErisable()) {
				foreach (GNFacility facility in GraphicExtensions.shuffledArray<GNFacility>(city.facilities)) {
					if (facility.type != GNFacilityType.GNFacilityTypeEmpty && facility.isDisabled == false) {
						return facility;
					}
				}
			}
		}
		return null;
	}
	
	public GNOutpost randomOutpost()
	{
		// Any outpost, chosen by GraphicExtensions.randomObject.
		return GraphicExtensions.randomObject<GNOutpost>(outposts);
	}
	
	public GNMine randomModule()
	{
		// Returns a random mine that is not depleted, or null when every outpost is empty or fully
		// depleted.
		foreach (GNOutpost outpost in GraphicExtensions.shuffledArray(outposts)) {
			foreach (GNMine mine in GraphicExtensions.shuffledArray(outpost.modules)) {
				if (mine.isDepleted == false) {
					return mine;
				}
			}
		}
		return null;
	}
	
	public GNCity biggestCity()
	{
		// On ties the earlier colony is kept, because the comparison is strict; moons are not
		// considered.
		if (cities.Count > 0) {
			GNCity maximalCity = cities [0];
			foreach (GNCity city in cities) {
				if (maximalCity.population < city.population) {
					maximalCity = city;
				}
			}
			return maximalCity;
		}
		return null;
	}
	
	public GNCity equatorialCity()
	{
		if (cities.Count > 0) {
			// Returns the most populous equatorial colony, or null when no colony is equatorial.
			GNCity maximalCity = null;
			foreach (GNCity city in cities) {
				if ((maximalCity == null || maximalCity.population < city.population) && city.isEquatorial()) {
					maximalCity = city;
				}
			}
			return maximalCity;
		}
		return null;
	}
	
	public double newCityPrice()
	{
		// Reads the current game rather than this instance. With 3 colonies the next one costs
		// 15000, and the first costs 0.
		return AppDelegate.Instance.currentGame.cities.Count * 5000;
	}
	
	public double newOutpostPrice()
	{
		// One more than the current count, times 1000: with 2 outposts the next costs 3000.
		return (AppDelegate.Instance.currentGame.outposts.Count + 1) * 1000;
	}
	
	public List<GNCity> allCitiesAndMoons()
	{
		// A new list is built each call, so callers may remove colonies from the real list while
		// iterating it. Moons already present are skipped.
		List<GNCity> citiesAndMoons = new List<GNCity>(cities);
		foreach (GNMoon moon in orbit.moons) {
			citiesAndMoons.addObjectIfAbsent<GNCity>(moon);
		}
		return citiesAndMoons;
	}
	
	//Research
	public void addResearch(GNFacilityType researchID)
	{
		// Keeps researchLog free of duplicate types.
		researchLog.addObjectIfAbsent<GNFacilityType>(researchID);
	}
	
	public double researchTimeForType(GNFacilityType type)
	{
		// Base time times (1 − 0.5 × values) times the difficulty factor. With values at -0.6 a
		// 3600-second project takes 3600 × 1.3 = 4680 seconds, or 1170 on Beginner.
		Dictionary<string, string> info = GNFacility.infoForType(type);
		double researchTime = info ["researchTime"].doubleValue();
		double valuesBonus = 1f + (-1f * AppDelegate.Instance.currentGame.values * 0.5f);
		
		double difficultyModifier = 1;
		if (difficulty == GNGameDifficulty.GNGameDifficultyBeginner) {
			difficultyModifier = 0.25f;
		}
		
		researchTime = researchTime * valuesBonus * difficultyModifier;
		return researchTime;
	}
	
	public void beginResearchOfType(GNFacilityType type)
	{
		// The price is charged at the start; the countdown is non-repeating, and its action calls
		// finishResearch for whatever researchType holds when it fires.
		researchType = type;
		Dictionary<string, string> info = GNFacility.infoForType(type);
		changeMoney(info ["researchPrice"].doubleValue() * -1);
		double time = researchTimeForType(type);
		researchTimer = new AWCountdown((int)time, () => {
			finishResearch();
		}, false);
		researchTimer.startCountdown();
		NSNotificationCenter.postNotification("GNNotificationResearchChanged");
		
		//Make notification
		AppDelegate.Instance.ScheduleLocalNotificationWithID("Research_" + researchType, GNLocalization.stringForKey("Research Complete"), GNLocalization.stringForKey("Our research into %@ has had a breakthrough on %@!", info ["name"], planetName), (int)time);
		Debug.Log("MISSING - Adjust tracking");
	}
	
	public void finishResearch()
	{
		finishResearchOfType(researchType);
	}
	
	public void finishResearchOfType(GNFacilityType type)
	{
		// Types at or below Empty are ignored, so calling this with no research running does
		// nothing.
		if (type > GNFacilityType.GNFacilityTypeEmpty) {
			addResearch(type);

			//Remove message
			AppDelegate.Instance.RemoveLocalNotificationWithID("Research_" + type);
			
			researchTimer.stopCountdown();
			researchType = GNFacilityType.GNFacilityTypeEmpty;
			// The achievement is reported only when the log holds exactly 37 types.
			if (researchLog.Count == 37) {
				Social.ReportProgress("ACHIEVEMENT_ID_ALL_RESEARCH", 100.0d, (bool success) => { });
			}
			NSNotificationCenter.postNotification("GNNotificationResearchChanged");
			Dictionary<string, string> info = GNFacility.infoForType(type);
			
			//Success popup
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Research Complete"));
			popup.setSummary(GNLocalization.stringForKey("Our research into %@ has had a breakthrough!\n\nTo begin construction, tap \"Build New Facility\" in any colony with available space.", info ["name"]));
			popup.setImage(Resources.Load<Sprite>("Icon_Science"));
			// The log that follows reports Tier as ((type − 1) mod 3) + 1, so types 1 and 4 give
			// tier 1 and types 3 and 6 give tier 3.
			popup.show();
			
			//Log
			AppDelegate.Instance.LogCustom("Researched Tech", new Dictionary<string, object>() {
				{ "Planet Name", planetName }, 
				{ "Tech", info ["name"] }, 
				{ "Population", population() }, 
				{ "Habitability", habitabilityDesc() }, 
				{ "Money", money },
				{ "Tier", ((((int)type - 1) % 3) + 1).ToString() }
				});
		}
	}
	
	public int hurryResearchCost()
	{
		if (difficulty == GNGameDifficulty.GNGameDifficultyExpert) {
			// Cost in genesis points is the remaining seconds divided by the hurry interval,
			// rounded up, so any part of an interval costs a full point. Expert uses its own
			// interval.
			return Mathf.CeilToInt(researchTimer.timeIntervalToNextFireDate() / GNConstants.GNHurryTimeIntervalExpert);
		}
		return Mathf.CeilToInt(researchTimer.timeIntervalToNextFireDate() / GNConstants.GNHurryTimeInterval);
	}
	
	public bool canHurryResearch()
	{
		// No hurry is possible without an active research timer, or when the balance is below the
		// current cost.
		if (!researchTimer.isActive()) {
			Debug.Log("NOT ACTIVE");
			return false;
		} else if (genesisPoints >= hurryResearchCost()) {
			return true;
		} else {
			Debug.Log("NOT ENOUGH");
		}
		return false;
	}
	
	public void hurryResearch()
	{
		// The cost is taken before finishResearch clears researchType and stops the timer.
		if (canHurryResearch()) {
			changeGenesisPoints(-1 * hurryResearchCost());
			finishResearch();
		}
	}
	
	public void checkForCompletedResearch()
	{
		if (researchType != GNFacilityType.GNFacilityTypeEmpty) {
			// Catches research that finished while its timer could not fire, by comparing the fire
			// date with now.
			if (researchTimer.nextFireDate().Subtract(DateTime.Now).TotalSeconds <= 0) {
				finishResearch();
			}
		}
	}

	public void researchResourceType(GNMineResource type)
	{
		// Charges the resource's research price and appends the resource at once; there is no
		// timer for this kind of research.
		changeMoney(GNMine.researchPriceforResource(type) * -1);
		resourceLog.Add(type);
		NSNotificationCenter.postNotification("GNNotificationResearchChanged");
	}
	
	public void cancelResearch()
	{
		Dictionary<string, string> info = GNFacility.infoForType(researchType);
		// The refund is the price times the fraction of time still remaining. For a 1000 price
		// with a quarter of the interval left, 250 is returned.
		DateTime originalStart = researchTimer.nextFireDate().AddSeconds(researchTimer.timeInterval * -1);
		DateTime finish = researchTimer.nextFireDate();
		double ratio = Mathf.Abs((float)finish.Subtract(DateTime.Now).TotalSeconds / (float)originalStart.Subtract(finish).TotalSeconds);
		double result = info["researchPrice"].doubleValue() * ratio;
		changeMoney(result);
		
		//Success popup
		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Research Canceled"));
		popup.setSummary(GNLocalization.stringForKey("The research into %@ has officially been canceled. We were able to recover %@ of the research budget.", info ["name"], GNConstants.GNFormatCurrency(result)));
		popup.setImage(Resources.Load<Sprite>("Icon_Science"));
		popup.show();
		
		//Cancel research
		researchTimer.stopCountdown();
		AppDelegate.Instance.RemoveLocalNotificationWithID("Research_" + researchType);
		researchType = GNFacilityType.GNFacilityTypeEmpty;
		
		//Post Notification
		NSNotificationCenter.postNotification("GNNotificationResearchChanged");
	}

	//Culture
	public List<long> cultureLevels()
	{
		// Ascending population thresholds; each one the population reaches earns one culture
		// point.
		List<long> levels = new List<long>(){
			100, 250, 500, 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2500000, 5000000, 10000000, 25000000, 50000000,
			100000000, 200000000, 300000000, 400000000, 500000000, 600000000, 700000000, 800000000, 900000000, 1000000000, 2000000000, 3000000000,
			4000000000, 5000000000, 6000000000, 7000000000, 8000000000, 9000000000, 10000000000, 11000000000, 12000000000, 13000000000, 14000000000,
			15000000000, 16000000000, 17000000000, 18000000000, 19000000000, 20000000000, 30000000000, 40000000000, 50000000000, 60000000000,
			70000000000, 80000000000, 90000000000, 100000000000, 200000000000, 300000000000, 400000000000, 500000000000, 600000000000,
			700000000000, 800000000000, 900000000000, 1000000000000, 2000000000000, 3000000000000, 4000000000000, 5000000000000, 6000000000000,
			7000000000000, 8000000000000, 9000000000000, 10000000000000, 20000000000000, 30000000000000, 40000000000000, 50000000000000, 60000000000000,
			70000000000000, 80000000000000, 90000000000000, 100000000000000, 200000000000000, 300000000000000, 400000000000000, 500000000000000,
			600000000000000, 700000000000000, 800000000000000, 900000000000000, 1000000000000000
		};
		return levels;
	}
	
	public int cultureRemainingFromPopulation()
	{
		// Counts thresholds at or below the population and subtracts points already spent. For
		// example, 30000 people reach 8 thresholds, so with 3 spent 5 remain, never below zero.
		int cultureLimit = 0;
		foreach (long cultureThreshold in cultureLevels()) {
			if (population() >= cultureThreshold) {
				cultureLimit++;
			}
		}
		return Mathf.Max(0, (cultureLimit - cultureSpent));
	}
	
	public int cultureRemaining()
	{
		// Bonus points are added on top of those earned from population.
		return cultureRemainingFromPopulation() + cultureBonus;
	}
	
	public double cultureNextThreshold()
	{
		// Returns the first threshold above the population at an index of at least cultureSpent −
		// cultureBonus, or 0 once the population passes every threshold.
		int index = 0;
		foreach (long cultureThreshold in cultureLevels()) {
			if (population() < cultureThreshold && (index >= cultureSpent - cultureBonus)) {
				return cultureThreshold;
			}
			index++;
		}
		return 0;
	}
	
	public void changeCultureIndependence(double amount)
	{
		// Independence always costs a point, whether or not the academy is built.
		changeCultureIndependenceSpendPoint(amount, true);
	}
	
	public void changeCultureIndependenceSpendPoint(double amount, bool yesno)
	{
		// Spending takes from cultureBonus first and only then counts against population points;
		// independence is held between 0 and 1.
		independence += amount;
		if (yesno) {
			if (cultureBonus > 0) {
				cultureBonus--;
			} else {
				cultureSpent++;
			}
		}
		independence = AWConstants.AWMinMax(0, independence, 1);
		lastIndependenceSpent = DateTime.Now;
		AppDelegate.Instance.LogCustom("Culture Point Spent", new Dictionary<string, object>() {{ "Planet Name", planetName }, { "Type", "Independence" }, { "Habitability", habitabilityDesc() }});
	}
	
	public void changeCultureEconomy(double amount)
	{
		// Once the academy is built, the other four axes change without spending any point.
		changeCultureEconomySpendPoint(amount, !orbit.hasBuiltAcademy);
	}
	
	public void changeCultureEconomySpendPoint(double amount, bool yesno)
	{
		economy += amount;
		if (yesno) {
			if (cultureBonus > 0) {
				cultureBonus--;
			} else {
				cultureSpent++;
			}
		}
		// Each of these axes is held between -1 and 1 after the change.
		economy = AWConstants.AWMinMax(-1, economy, 1);
		AppDelegate.Instance.LogCustom("Culture Point Spent", new Dictionary<string, object>() {{ "Planet Name", planetName }, { "Type", "Economy" }, { "Habitability", habitabilityDesc() }});
	}
	
	public void changeCultureEnvironmentalism(double amount)
	{
		changeCultureEnvironmentalismSpendPoint(amount, !orbit.hasBuiltAcademy);
	}
	
	public void changeCultureEnvironmentalismSpendPoint(double amount, bool yesno)
	{
		environmentalism += amount;
		if (yesno) {
			if (cultureBonus > 0) {
				cultureBonus--;
			} else {
				cultureSpent++;
			}
		}
		environmentalism = AWConstants.AWMinMax(-1, environmentalism, 1);
		AppDelegate.Instance.LogCustom("Culture Point Spent", new Dictionary<string, object>() {{ "Planet Name", planetName }, { "Type", "Environmentalism" }, { "Habitability", habitabilityDesc() }});
	}
	
	public void changeCulturePolitics(double amount)
	{
		changeCulturePoliticsSpendPoint(amount, !orbit.hasBuiltAcademy);
	}
	
	public void changeCulturePoliticsSpendPoint(double amount, bool yesno)
	{
		politics += amount;
		if (yesno) {
			if (cultureBonus > 0) {
				cultureBonus--;
			} else {
				cultureSpent++;
			}
		}
		politics = AWConstants.AWMinMax(-1, politics, 1);
		AppDelegate.Instance.LogCustom("Culture Point Spent", new Dictionary<string, object>() {{ "Planet Name", planetName }, { "Type", "Politics" }, { "Habitability", habitabilityDesc() }});
	}
	
	public void changeCultureValues(double amount)
	{
		changeCultureValuesSpendPoint(amount, !orbit.hasBuiltAcademy);
	}
	
	public void changeCultureValuesSpendPoint(double amount, bool yesno)
	{
		values += amount;
		if (yesno) {
			if (cultureBonus > 0) {
				cultureBonus--;
			} else {
				cultureSpent++;
			}
		}
		values = AWConstants.AWMinMax(-1, values, 1);
		AppDelegate.Instance.LogCustom("Culture Point Spent", new Dictionary<string, object>() {{ "Planet Name", planetName }, { "Type", "Values" }, { "Habitability", habitabilityDesc() }});
	}
	
	//Resource manipulations
	public void changeHeat(double amount)
	{
		// These helpers add without clamping; the end of each simulated tick floors or clamps the
		// fields.
		baseHeat += amount;
	}
	
	public void changeAirPressure(double amount)
	{
		airPressure += amount;
	}
	
	public void changeOxygenRatio(double amount)
	{
		oxygenContent += amount;
	}
	
	public void changeSeaLevel(double amount)
	{
		baseSeaLevel += amount;
	}
	
	public void changeBiomass(double amount)
	{
		biomass += amount;
	}
	
	public void changeMoney(double amount)
	{
		money += amount;
	}
	
	public void changeGenesisPoints(int amount)
	{
		// Spending is recorded at its full size even when the balance floors at zero. Spending 8
		// from 5 leaves 0 points and adds 8 to genesisPointsSpent.
		genesisPoints += amount;
		if (amount < 0) {
			genesisPointsSpent += Mathf.Abs(amount);
		}
		genesisPoints = Math.Max(0, genesisPoints);
	}
	
	//Resources
	//Heat, pressure, oxygen, and seaLevel are related;
	//Heat, pressure, oxygen, seaLevel, and biomass are all inluenced by facilities, cities, and moons;
	//Population and money are influenced by facilities, cities, and moons;
	public double heat()
	{
		// Pressure adds heat: 100000 Pa adds 100000 × 0.046 = 4600 to baseHeat.
		return baseHeat + naturalHeatFromPressure();
	}
	
	public double seaLevel()
	{
		// Below 600 Pa no liquid water is shown; otherwise the stored water is scaled by the
		// temperature window.
		if (airPressure < 600) {
			return 0;
		}
		return baseSeaLevel * seaLevelHeatModifier();
	}
	
	public double seaLevelHeatModifier()
	{
		// Peaks at 1 when heat is 300000 and falls linearly to zero about 99500 either side. At
		// 250000 it gives (0.5 − 50 / 199) × 2 ≈ 0.497, and at 200000 it is floored to 0.
		double heatdouble = (heat() - 200000) / 1000;
		double retVal = Mathf.Max(0, (0.5f - Mathf.Abs((float)heatdouble - 100)/Mathf.Abs(199)) * 2);
		return retVal;
	}
	
	public double seaLevelChangeFromHeatChange()
	{
		// Outside 200000 to 400000, and exactly at 300000, heat change does not move the sea
		// level.
		if (heat() > 400000 || heat() < 200000 || heat() == 300000) {
			return 0;
		}
		
		double heatRatio = heatGrowthStatus() / 100000.0;
		double sealevelRatio = baseSeaLevel * heatRatio;
		
		// Above 300000 the sign is reversed, so added heat lowers the visible sea level instead of
		// raising it.
		if (heat() > 300000) {
			sealevelRatio *= -1;
		}
		
		return sealevelRatio;
	}
	
	public double heatChangeFromPressureChange()
	{
		// Applies the same 0.046-per-pascal factor as naturalHeatFromPressure, but to the pressure
		// growth rate.
		return  pressureGrowthStatus() * 0.000046 * 1000;
	}
	
	public double naturalHeatFromPressure()
	{
		return airPressure * 0.000046 * 1000;
	}
	
	public double naturalBiomassGrowthRate()
	{
		// Scaled by habitability and by two culture multipliers. With environmentalism 0.3 and
		// economy -0.6 the multipliers are 1.15 and 1.3.
		return biomass * GNConstants.GNBiomassNaturalGrowthRate * habitabilityScore() * (1 + (environmentalism * 0.5)) * (1 + (-1 * economy * 0.5));
	}
	
	public double naturalOxygenGrowthRate()
	{
		// Biomass produces oxygen only on Expert difficulty.
		if (difficulty == GNGameDifficulty.GNGameDifficultyExpert) {
			return biomass * 0.00004;
		}
		return 0;
	}
	
	public double heatGrowthStatus()
	{
		// Sums colony facilities and effects, planet effects, Soletta output, the pressure-derived
		// term and organism effects into a per-month heat rate; moons are not included.
		double heatAmount = 0;
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				heatAmount += facility.heat();
			}
			heatAmount += city.effects.totalEffectForZone("heat");
		}
		heatAmount += effects.totalEffectForZone("heat");
		if (orbit.hasBuiltSoletta) {
			heatAmount += orbit.solettaOutput();
		}
		heatAmount += heatChangeFromPressureChange();
		if (isUsingBiospheres) {
			List<GNOrganism> orgs = biosphere.allOrganisms();
			foreach (GNOrganism org in orgs) {
				heatAmount += org.heatEffect();
			}
		}
		return heatAmount;
	}
	
	public double pressureGrowthStatus()
	{
		double pressureAmount = 0;
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				pressureAmount += facility.airPressure();
			}
			pressureAmount += city.effects.totalEffectForZone("pressure");
		}
		pressureAmount += effects.totalEffectForZone("pressure");
		// A falling rate is reported as zero once pressure is already at or below zero; the same
		// pattern guards each growth-status method.
		if (airPressure <= 0 && pressureAmount < 0) {
			return 0;
		}
		return pressureAmount;
	}
	
	public double oxygenGrowthStatus()
	{
		double oxygenAmount = 0;
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				oxygenAmount += facility.oxygenContent();
			}
			oxygenAmount += city.effects.totalEffectForZone("oxygen");
		}
		oxygenAmount += effects.totalEffectForZone("oxygen");
		// Expert-only oxygen from biomass is included in the displayed oxygen rate.
		oxygenAmount += naturalOxygenGrowthRate();
		
		if (isUsingBiospheres) {
			List<GNOrganism> orgs = biosphere.allOrganisms();
			foreach (GNOrganism org in orgs) {
				oxygenAmount += org.oxygenEffect();
			}
		}
		
		if (oxygenContent <= 0 && oxygenAmount < 0) {
			return 0;
		}
		return oxygenAmount;
	}
	
	public double waterGrowthStatus()
	{
		double waterAmount = 0;
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				waterAmount += facility.seaLevel();
			}
			waterAmount += city.effects.totalEffectForZone("water");
		}
		waterAmount += effects.totalEffectForZone("water");
		// Includes the sea-level shift caused by this month's heat change.
		waterAmount += seaLevelChangeFromHeatChange();
		if (baseSeaLevel <= 0 && waterAmount < 0) {
			return 0;
		}
		return waterAmount;
	}
	
	public double biomassGrowthStatus()
	{
		double biomassAmount = 0;
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				biomassAmount += facility.biomass();
			}
			biomassAmount += city.effects.totalEffectForZone("biomass");
			// Colony consumption is added here with the sign it is given.
			biomassAmount += city.naturalPopulationConsumptionRate();
		}
		biomassAmount += effects.totalEffectForZone("biomass");
		biomassAmount += naturalBiomassGrowthRate();
		if (biomass <= 0 && biomassAmount < 0) {
			return 0;
		}
		return biomassAmount;
	}
	
	public double populationGrowthStatus()
	{
		double populationAmount = 0;
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				populationAmount += facility.population();
			}
			populationAmount += city.effects.totalEffectForZone("population");
			populationAmount += city.naturalPopulationGrowthRate();
			// Colonies that are evacuating show the full group size as a loss.
			if (city.isEvacuating()) {
				populationAmount -= city.evacuationGroupSize();
			}
		}
		populationAmount += effects.totalEffectForZone("population");
		if (isUsingBiospheres) {
			List<GNOrganism> orgs = biosphere.allOrganisms();
			foreach (GNOrganism org in orgs) {
				populationAmount += org.populationEffect();
			}
		}
		if (population() <= 0 && populationAmount < 0) {
			return 0;
		}
		return populationAmount;
	}
	
	public double moneyGrowthStatus()
	{
		double moneyAmount = 0;
		moneyAmount += effects.totalEffectForZone("money");
		// Money, unlike the other rates, also counts moons and outpost revenue and effects.
		foreach (GNCity city in allCitiesAndMoons()) {
			moneyAmount += city.effects.totalEffectForZone("money");
			moneyAmount += city.facilityMaintenanceCost();
			moneyAmount += city.populationMaintenanceCost();
			foreach (GNFacility facility in city.facilities) {
				moneyAmount += facility.money();
			}
		}
		foreach (GNOutpost outpost in outposts) {
			moneyAmount += outpost.outpostRevenue();
			moneyAmount += outpost.effects.totalEffectForZone("money");
		}
		if (isUsingBiospheres) {
			List<GNOrganism> orgs = biosphere.allOrganisms();
			foreach (GNOrganism org in orgs) {
				moneyAmount += org.moneyEffect();
			}
		}
		if (money <= 0 && moneyAmount < 0) {
			return 0;
		}
		return moneyAmount;
	}
	
	public double aquaticSpeciesSlots()
	{
		// Species slots are summed from facilities in both colonies and moons.
		double speciesCount = 0;
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				speciesCount += facility.aquaticSpecies();
			}
		}
		foreach (GNMoon moon in orbit.moons) {
			foreach (GNFacility facility in moon.facilities) {
				speciesCount += facility.aquaticSpecies();
			}
		}
		return speciesCount;
	}
	
	public double terrestrialSpeciesSlots()
	{
		double speciesCount = 0;
		foreach (GNCity city in cities) {
			foreach (GNFacility facility in city.facilities) {
				speciesCount += facility.terrestrialSpecies();
			}
		}
		foreach (GNMoon moon in orbit.moons) {
			foreach (GNFacility facility in moon.facilities) {
				speciesCount += facility.terrestrialSpecies();
			}
		}
		return speciesCount;
	}
	
	public double habitations()
	{
		// Reads the habitations cached on each colony and moon by the last tick, not a fresh
		// count.
		double habitationCount = 0;
		foreach (GNCity city in cities) {
			habitationCount += city.habitations;
		}
		foreach (GNMoon moon in orbit.moons) {
			habitationCount += moon.habitations;
		}
		return habitationCount;
	}
	
	public double population()
	{
		// Total population of all colonies and moons.
		double popCount = 0;
		foreach (GNCity city in cities) {
			popCount += city.population;
		}
		foreach (GNMoon moon in orbit.moons) {
			popCount += moon.population;
		}
		return popCount;
	}
	
	public string habitabilityDesc()
	{
		// Reporting the Paradise achievement is a side effect of this description, so any call
		// that logs habitability can report it.
		double habitabilityDouble = habitabilityScore();
		if (habitabilityDouble > 0.95 && canSupportFauna() && canSupportFlora()) {
			Social.ReportProgress("ACHIEVEMENT_ID_PARADISE", 100.0d, (bool success) => { });
			return "Paradise";
		} else if (canSupportFauna()) {
			return "Habitable";
		} else if (canSupportFlora()) {
			return "Plantlife";
		} else {
			return "Barren";
		}
	}
	
	public double habitabilityScore()
	{
		// Averages five scores from GNRatioAccuracy and clamps the result to 0..1. Oxygen is
		// scored against 0.2, that is 200000 ppm. With biospheres on, plant cover is capped at 1
		// instead of being scored.
		double tempScore = GNConstants.GNRatioAccuracy(seaLevelHeatModifier(), 1);
		double pressureScore = GNConstants.GNRatioAccuracy(airPressureRatio(), 1);
		double oxygenScore = GNConstants.GNRatioAccuracy(oxygenRatio(), 0.2);
		double oceanScore = GNConstants.GNRatioAccuracy(oceanIdealRatio(), 1);
		double plantScore = 0;
		if (isUsingBiospheres) {
			plantScore = Mathf.Min((float)biomassRatio(), 1);
		} else {
			plantScore = GNConstants.GNRatioAccuracy(biomassRatio(), 1);
		}
		double result = (tempScore + pressureScore + oxygenScore + oceanScore + plantScore) / 5;
		result = AWConstants.AWMinMax(0, result, 1);
		return result;
	}
	
	public bool canSupportFlora()
	{
		// Flora needs heat, pressure and oxygen inside their flora bands, and visible water above
		// the flora minimum.
		if (AWConstants.AWIsBetween(GNConstants.GNToleranceFloraHeatMinimum, heat(), GNConstants.GNToleranceFloraHeatMaximum)
		    && AWConstants.AWIsBetween(GNConstants.GNToleranceFloraPressureMinimum, airPressure, GNConstants.GNToleranceFloraPressureMaximum)
		    && AWConstants.AWIsBetween(GNConstants.GNToleranceFloraOxygenMinimum, oxygenContent, GNConstants.GNToleranceFloraOxygenMaximum)
		    && seaLevel() > GNConstants.GNToleranceFloraWaterMinimum()) {
			return true;
		}
		return false;
	}
	
	public bool canSupportFauna()
	{
		if (AWConstants.AWIsBetween(GNConstants.GNToleranceFaunaHeatMinimum, heat(), GNConstants.GNToleranceFaunaHeatMaximum)
		    && AWConstants.AWIsBetween(GNConstants.GNToleranceFaunaPressureMinimum, airPressure, GNConstants.GNToleranceFaunaPressureMaximum)
		    && AWConstants.AWIsBetween(GNConstants.GNToleranceFaunaOxygenMinimum, oxygenContent, GNConstants.GNToleranceFaunaOxygenMaximum)) {
			// A built sky farm waives both the water and the biomass requirement for fauna, but
			// not the heat, pressure or oxygen bands.
			if (seaLevel() > GNConstants.GNToleranceFaunaWaterMinimum() || orbit.hasBuiltSkyFarm) {
				if (biomassRatio() > GNConstants.GNMinBiomassPercentForFauna || orbit.hasBuiltSkyFarm) {
					return true;
				}
			}
		}
		return false;
	}

	//PUBLIC
	public string currentPriority()
	{
		//Return pause
		if(isPaused)
		{
			// The first check that applies wins, so the order sets which advice appears. Pausing
			// and losing money come before everything else.
			return GNLocalization.stringForKey("(Game Paused)");
		}

		//If we're losing money, that's priority
		if(moneyGrowthStatus() < 0)
		{
			return GNLocalization.stringForKey("Increase Mining Revenue");
		}
		
		//Check for Sons specific priorities
		if(factionID == GNFaction.GNFactionSons)
		{
			//If we have enough plants but can't support fauna check for habitations
			if(!canSupportFauna() && population() >= habitations())
			{
				// Sons of the faction skip every climate check; they are told to add habitations
				// only while fauna is unsupported and the population has filled them.
				return GNLocalization.stringForKey("Increase Habitations");
			}
			
			//If they don't have independence return it
			if(independence < 1)
			{
				// Earth and Lethe replace the generic independence goal; on Lethe the text changes
				// once independence passes the investigation threshold.
				if(planetName == "Earth")
				{
					return GNLocalization.stringForKey("Achieve Unification");
				}
				if(planetName == "Lethe")
				{
					if(independence <= GNConstants.GNLetheInvestigationBreakthroughThreshold)
					{
						return GNLocalization.stringForKey("Repopulate Lethe");
					}
					return GNLocalization.stringForKey("Find a Cure");
				}
				return GNLocalization.stringForKey("Achieve Independence");
			}
			
			//Colonization complete
			return GNLocalization.stringForKey("Colonization Complete!");
		}
		else
		{
			//If plants are possible start thinking about variables
			if(airPressure < GNConstants.GNToleranceFloraPressureMinimum)
			{
				// The flora bands are checked first in the order pressure, temperature, oxygen,
				// water; the stricter fauna bands follow in the same order.
				return GNLocalization.stringForKey("Increase Pressure");
			}
			if(airPressure > GNConstants.GNToleranceFloraPressureMaximum)
			{
				return GNLocalization.stringForKey("Decrease Pressure");
			}
			if(heat() < GNConstants.GNToleranceFloraHeatMinimum)
			{
				return GNLocalization.stringForKey("Increase Temperature");
			}
			if(heat() > GNConstants.GNToleranceFloraHeatMaximum)
			{
				return GNLocalization.stringForKey("Decrease Temperature");
			}
			if(oxygenContent < GNConstants.GNToleranceFloraOxygenMinimum)
			{
				return GNLocalization.stringForKey("Increase Oxygen");
			}
			if(oxygenContent > GNConstants.GNToleranceFloraOxygenMaximum)
			{
				return GNLocalization.stringForKey("Decrease Oxygen");
			}
			if(seaLevel() < GNConstants.GNToleranceFloraWaterMinimum())
			{
				return GNLocalization.stringForKey("Increase Sea Level");
			}
			
			//If we have enough plants but can't support fauna check for habitations
			if(!canSupportFlora() && population() >= habitations())
			{
				// This advice appears only while flora itself is unsupported and the population
				// has filled all habitations.
				return GNLocalization.stringForKey("Increase Habitations");
			}
			
			//If fauna is not possible continue, but with new, stricter variables
			//Heat
			if(airPressure < GNConstants.GNToleranceFaunaPressureMinimum)
			{
				return GNLocalization.stringForKey("Increase Pressure");
			}
			if(airPressure > GNConstants.GNToleranceFaunaPressureMaximum)
			{
				return GNLocalization.stringForKey("Decrease Pressure");
			}
			if(heat() < GNConstants.GNToleranceFaunaHeatMinimum)
			{
				return GNLocalization.stringForKey("Increase Temperature");
			}
			if(heat() > GNConstants.GNToleranceFaunaHeatMaximum)
			{
				return GNLocalization.stringForKey("Decrease Temperature");
			}
			if(oxygenContent < GNConstants.GNToleranceFaunaOxygenMinimum)
			{
				return GNLocalization.stringForKey("Increase Oxygen");
			}
			if(oxygenContent > GNConstants.GNToleranceFaunaOxygenMaximum)
			{
				return GNLocalization.stringForKey("Decrease Oxygen");
			}
			if(seaLevel() < GNConstants.GNToleranceFaunaWaterMinimum())
			{
				return GNLocalization.stringForKey("Increase Sea Level");
			}
			if(seaLevel() > GNConstants.GNToleranceFloraWaterMaximum())
			{
				// High water is checked against the flora maximum, after the fauna water minimum.
				return GNLocalization.stringForKey("Decrease Sea Level");
			}
			if(biomassRatio() < GNConstants.GNMinBiomassPercentForFauna)
			{
				if(isUsingBiospheres)
				{
					return GNLocalization.stringForKey("Increase Biosphere");
				}
				return GNLocalization.stringForKey("Increase Biomass");
			}
			
			//Check for resource status now
			if(Mathf.Round((float)heatGrowthStatus()) < 0f)
			{
				// The growth rates are rounded before comparison, so rates smaller than half a
				// unit count as stable.
				return GNLocalization.stringForKey("Reduce Heat Loss");
			}
			if(Mathf.Round((float)heatGrowthStatus()) > 0f)
			{
				return GNLocalization.stringForKey("Reduce Heat Growth");
			}
			if(Mathf.Round((float)pressureGrowthStatus()) < 0f)
			{
				return GNLocalization.stringForKey("Reduce Pressure Loss");
			}
			if(Mathf.Round((float)pressureGrowthStatus()) > 0f)
			{
				return GNLocalization.stringForKey("Reduce Pressure Growth");
			}
			if(Mathf.Round((float)oxygenGrowthStatus()) < 0f)
			{
				return GNLocalization.stringForKey("Reduce Oxygen Loss");
			}
			if(Mathf.Round((float)oxygenGrowthStatus()) > 0f)
			{
				return GNLocalization.stringForKey("Reduce Oxygen Growth");
			}
			if(Mathf.Round((float)waterGrowthStatus()) < 0f)
			{
				return GNLocalization.stringForKey("Reduce Sea Level Loss");
			}
			if(Mathf.Round((float)waterGrowthStatus()) > 0f)
			{
				return GNLocalization.stringForKey("Reduce Sea Level Growth");
			}
			if(Mathf.Round((float)biomassGrowthStatus()) < 0f && !isUsingBiospheres)
			{
				return GNLocalization.stringForKey("Reduce Biomass Loss");
			}
			
			//If they don't have independence return it
			if(independence < 1)
			{
				// Reached only when every band is met and every rate is stable.
				if(planetName == "Earth")
				{
					return GNLocalization.stringForKey("Achieve Unification");
				}
				if(planetName == "Lethe")
				{
					if(independence <= GNConstants.GNLetheInvestigationBreakthroughThreshold)
					{
						return GNLocalization.stringForKey("Repopulate Lethe");
					}
					return GNLocalization.stringForKey("Find a Cure");
				}
				return GNLocalization.stringForKey("Achieve Independence");
			}

			//Colonization complete
			return GNLocalization.stringForKey("Colonization Complete!");
		}
	}

	//Optimization: At a certain point offer a warning for high seas
	public bool deservesWaterWarning()
	{
		//Deserved
		if (baseSeaLevel > idealSeaLevel * 0.5f && heat() > 375000) {
			// True when stored water exceeds half the ideal and the planet is above 375000, so the
			// water is not yet visible.
			return true;
		}
		//Denied
		return false;
	}
	
	//Knowledge
	public bool hasResearchedType(GNFacilityType type)
	{
		// Plain membership test on researchLog.
		return researchLog.Contains(type);
	}
	
	public int canFoundCityAtCoordinatesXAndY(double xPos, double yPos)
	{
		// Returns 1 if the spot lies below sea level and 2 if it is within 0.1 ×
		// GNPlanetSizeModifier of a colony or outpost on both axes; otherwise returns 0.
		double elevation = GNSite.elevationForXPositionAndYPosition(xPos, yPos) * elevationRange;
		if (elevation < seaLevel()) {
			return 1;
		}
		foreach (GNCity city in cities) {
			if (Mathf.Abs((float)xPos - (float)city.x) < 0.1 * GNConstants.GNPlanetSizeModifier && Mathf.Abs((float)yPos - (float)city.y) < 0.1 * GNConstants.GNPlanetSizeModifier) {
				return 2;
			}
		}
		foreach (GNOutpost outpost in outposts) {
			if (Mathf.Abs((float)xPos - (float)outpost.x) < 0.1 * GNConstants.GNPlanetSizeModifier && Mathf.Abs((float)yPos - (float)outpost.y) < 0.1 * GNConstants.GNPlanetSizeModifier) {
				return 2;
			}
		}
		return 0;
	}
	
	public int canFoundOutpostAtCoordinatesXAndY(double xPos, double yPos)
	{
		// Uses exactly the same rules and codes as the colony check.
		double elevation = GNSite.elevationForXPositionAndYPosition(xPos, yPos) * elevationRange;
		if (elevation < seaLevel()) {
			return 1;
		}
		foreach (GNCity city in cities) {
			if (Mathf.Abs((float)xPos - (float)city.x) < 0.1 * GNConstants.GNPlanetSizeModifier && Mathf.Abs((float)yPos - (float)city.y) < 0.1 * GNConstants.GNPlanetSizeModifier) {
				return 2;
			}
		}
		foreach (GNOutpost outpost in outposts) {
			if (Mathf.Abs((float)xPos - (float)outpost.x) < 0.1 * GNConstants.GNPlanetSizeModifier && Mathf.Abs((float)yPos - (float)outpost.y) < 0.1 * GNConstants.GNPlanetSizeModifier) {
				return 2;
			}
		}
		return 0;
	}
	
	public bool cityExistsWithName(string name)
	{
		// Colonies and outposts share one set of names, so a name taken by either counts.
		List<GNSite> sites = new List<GNSite>();
		foreach (GNCity city in cities) {
			sites.Add(city);
		}
		foreach (GNOutpost outpost in outposts) {
			sites.Add(outpost);
		}
		foreach (GNSite site in sites) {
			if (site.name == name) {
				return true;
			}
		}
		return false;
	}

	public string cityNameSuggestion()
	{
		// Builds the candidate pool, adds extra names for a few bodies, shuffles it and returns
		// the first name not yet used.
		List<string> names = new List<string>();
		//First chance at uniqueness
		names.Add("Aldrin");
		names.Add("Anders");
		names.Add("Apollo");
		names.Add("Armstrong");
		names.Add("Challenger");
		names.Add("Clarke");
		names.Add("Collins");
		names.Add("Columbia");
		names.Add("Gregarin");
		names.Add("Haise");
		names.Add("Lovell");
		names.Add("Metropolis");
		names.Add("Neo Tokyo");
		names.Add("New Houston");
		names.Add("New Medina");
		names.Add("New Moscow");
		names.Add("New Mumbai");
		names.Add("Newton");
		names.Add("Nye");
		names.Add("Pacis");
		names.Add("Robinson");
		names.Add("Sagan");
		names.Add("Sapiens");
		names.Add("Tyson");
		names.Add("Weir");
		names.Add("Wells");
		//Second chance
		names.Add("Gaia's Landing");
		names.Add("Morgan's Drive");
		names.Add("Godwinson's Hope");
		names.Add("Zakharov's Wish");
		names.Add("Pravin's Dream");
		names.Add("Santiago's Stand");
		names.Add("Yang's Collective");
		//Third chance
		names.Add("Jedborourgh");
		names.Add("Wandermere");
		names.Add("Windy Field");
		names.Add("Narrow Bank");
		names.Add("Smooth Scar");
		names.Add("Rusty Bellow");
		names.Add("Stagflats");
		names.Add("Whiterun");
		names.Add("Sourpeaks");
		//Fourth chance
		names.Add("Ofeigsstaoir");
		names.Add("Hafnarfjoll");
		names.Add("Sjonafjoror");
		names.Add("Skorravik");
		names.Add("El Saltah");
		names.Add("Al-Mahashtun");
		names.Add("Surafira");
		names.Add("Klagenbrunn");
		names.Add("Claulingen");
		names.Add("Stühland");
		names.Add("Vatși");
		names.Add("Anandiansk");
		names.Add("Jõgelin");
		names.Add("Järvenni");
		names.Add("Hólnagil");
		names.Add("Þórsðir");
		names.Add("Rujieškile");
		names.Add("Kulnaži");
		names.Add("Halstrøm");
		names.Add("Samabas");
		names.Add("Mae Jothabat");
		names.Add("Hue Bình");
		names.Add("Bien Hà");
		names.Add("Etatiyawa");
		names.Add("Thasam");
		names.Add("Enshina");
		names.Add("Furukanai");
		names.Add("Shaoshui");
		names.Add("Qingzuishan");
		names.Add("Gwasong");
		names.Add("Taecheon");
		names.Add("Pelené");
		names.Add("Yégui");
		names.Add("Ogamibadan");
		names.Add("Oganugu");
		names.Add("Khobémer");
		names.Add("Usago");
		names.Add("Mganni");
		names.Add("Tlanextli");
		names.Add("Teoxihuitl");
		names.Add("Huitzilli");
		if (planetName == "Venus") {
			//First chance at uniqueness
			names.Add("Aino Minako");
			names.Add("Aphrodite");
			names.Add("Artemis");
			names.Add("Atalanta");
			names.Add("Athena");
			names.Add("Boudica");
			names.Add("Concord");
			names.Add("Cupid");
			names.Add("Daphne");
			names.Add("Demeter");
			names.Add("Diana");
			names.Add("Dido");
			names.Add("Eros");
			names.Add("Eris");
			names.Add("Freja");
			names.Add("Helen");
			names.Add("Hera");
			names.Add("Hesperus");
			names.Add("Hestia");
			names.Add("Ishtar");
			names.Add("Isis");
			names.Add("Kali");
			names.Add("Nefertiri");
			names.Add("Sappho");
			names.Add("Shukra");
			names.Add("Sif");
			names.Add("Theadora");
			names.Add("Vesta");
			names.Add("Victoria");
		}
		if (planetName == "Mars") {
			//First chance at uniqueness
			names.Add("Al-Qahira");
			names.Add("Ares");
			names.Add("Auqakuh");
			names.Add("Bahram");
			names.Add("Harmakhis");
			names.Add("Her Desher");
			names.Add("Hino Rei");
			names.Add("Hrad");
			names.Add("Huo Hsing");
			names.Add("Kasei");
			names.Add("Kratos");
			names.Add("Labou");
			names.Add("Ma'adim");
			names.Add("Maja");
			names.Add("Mamers");
			names.Add("Mangala");
			names.Add("Marte");
			names.Add("Mawrth");
			names.Add("Nicosia");
			names.Add("Nirgal");
			names.Add("Remus");
			names.Add("Rhea-Silvia");
			names.Add("Shalbatana");
			names.Add("Simud");
			names.Add("Tiu");
			names.Add("Underhill");
			names.Add("Watney Crater");
			//Third chance
			names.Add("Boone's Landing");
			names.Add("Ann's Revenge");
			names.Add("Hiroko's Seed");
			names.Add("Russel's Lab");
			names.Add("Arkady's Rise");
			names.Add("Coyote's Den");
			names.Add("Maya's Love");
			names.Add("Frank's Vision");
			names.Add("Nadia's Complex");
		}
		if (planetName == "Moon") {
			names.Add("Artemis");
			names.Add("Diana");
			names.Add("Luna Base");
			names.Add("Selene");
			names.Add("Tsukino");
			names.Add("Lake Armstrong");
			names.Add("New Berlin");
			names.Add("Tycho City");
		}
		if (planetName == "Bacchus") {
			names.Add("Comus");
			names.Add("Dionysus");
			names.Add("Eleutherios");
			names.Add("Liber");
			names.Add("Oenopion");
			names.Add("Papposilenus");
			names.Add("Phthonus");
			names.Add("Priapus");
			names.Add("Semele");
			names.Add("Silenus");
			names.Add("Staphylus");
			names.Add("Thaos");
		}
		if (planetName == "Ragnarok") {
			names.Add("Baldur");
			names.Add("Fenrir");
			names.Add("Freya");
			names.Add("Hati");
			names.Add("Hel");
			names.Add("Heimdall");
			names.Add("Jormungandr");
			names.Add("Lif");
			names.Add("Lifthrasir");
			names.Add("Loki");
			names.Add("Magni");
			names.Add("Odin");
			names.Add("Sif");
			names.Add("Skoll");
			names.Add("Thor");
			names.Add("Tyr");
			names.Add("Vafthrundir");
			names.Add("Valhalla");
			names.Add("Valkyire");
		}
		if (planetName == "Pontus") {
			names.Add("Aether");
			names.Add("Ceto");
			names.Add("Eurybia");
			names.Add("Neptune");
			names.Add("Nereus");
			names.Add("Phorcys");
			names.Add("Poseidon");
			names.Add("Telchinia");
			names.Add("Thalassa");
			names.Add("Thaumas");
			names.Add("Tomis");
			names.Add("Tridentia");
		}
		if (planetName == "Lethe") {
			names.Add("Acheron");
			names.Add("Algea");
			names.Add("Amphilogiai");
			names.Add("Androktasiai");
			names.Add("Asphodel");
			names.Add("Cocytus");
			names.Add("Dysnomia");
			names.Add("Elysion");
			names.Add("Erebus");
			names.Add("Horkos");
			names.Add("Hysminai");
			names.Add("Limos");
			names.Add("Makhai");
			names.Add("Neikea");
			names.Add("Phlegethon");
			names.Add("Phonoi");
			names.Add("Ponos");
			names.Add("Pseudologoi");
			names.Add("Styx");
			names.Add("Tartarus");
		}

		//Shuffle list
		GraphicExtensions.shuffle(names);

		//Return name
		foreach (string name in names) {
			// Repeated names across lists are harmless, because each one is checked against the
			// existing sites; null is returned when every candidate is taken.
			if (!cityExistsWithName(name))
				return name;
		}
		return null;
	}
	
	//Sites
	public List<GNSite> allSites()
	{
		// Colonies first, then outposts; moons are not included.
		List<GNSite> sites = new List<GNSite>();
		foreach (GNCity city in cities) {
			sites.Add(city);
		}
		foreach (GNOutpost outpost in outposts) {
			sites.Add(outpost);
		}
		return sites;
	}
	
	//Faction
	public Sprite factionIcon()
	{
		// Icons are looked up by the faction's numeric value, so the resource names must follow
		// the enum numbering.
		return Resources.Load<Sprite>("Faction_" + (int)factionID);
	}
	
	public Sprite factionIconTinted()
	{
		return Resources.Load<Sprite>("Faction_" + (int)factionID + "_Tinted");
	}
	
	public string factionName()
	{
		// Throws if the faction's numeric value falls outside the four-entry list.
		return factionNames() [(int)factionID];
	}

	public string localizedFactionName() {
		return GNLocalization.stringForKey(factionName());
	}
	
	public string factionAdjective()
	{
		return factionAdjectives() [(int)factionID];
	}

	public string localizedFactionAdjective() {
		return GNLocalization.stringForKey(factionAdjective());
	}
	
	public long currentYear()
	{
		return yearWithIncrements(increments);
	}
	
	//Connected to how often terraforming states produce an increment
	//Date starts when you show up
	//Also should work correctly at the time of the return, so it can Catch up
	public long yearWithIncrements(Int64 increments)
	{
		// 30 × 10 = 300 increments make a year: 900 increments on Mars give its base year plus 3.
		// Earth counts from the current calendar year.
		long years = increments / 30 / 10;
		//Earths Moon and Mars
		if (planetName == "Mars" || planetName == "Moon") {
			return 2035 + years;
		}
		//Venus and Mercury
		if (planetName == "Venus" || planetName == "Mercury") {
			return 2061 + years;
		}
		//Earth
		if (planetName == "Earth") {
			return DateTime.Now.Year + years;
		}
		//Everything else
		return 2247 + years;
	}
	
	//Planet Stuff
	public float maximumBiomass()
	{
		// Scales with the numeric value of planetSize; a value of 3 gives 900000.
		return 900000f * (int)planetSize / 3f;
	}
	
	public WorldSphere planetNodeInScene()
	{
		// A new scene object is made on every call, and the caller owns it.
		GameObject sphereObject = new GameObject("WorldSphere", typeof(WorldSphere));
		WorldSphere sphere = sphereObject.GetComponent<WorldSphere>();
		sphere.Populate(planetName, biomassRatio(), oceanTotalRatio(), 1 - iceLevel(), airPressureRatio(), oxygenRatio(), scienceLevel(), allSites());
		sphere.Resize(3f);
		return sphere;
	}
	
	//STATS
	public double airPressureRatio()
	{
		// 100000 Pa gives 1.0.
		return (airPressure / 100000);
	}
	
	public double oxygenRatio()
	{
		// Parts per million converted to a fraction: 210000 gives 0.21.
		return oxygenContent / 1000000;
	}
	
	//If using biosphere this value is different than getting biomass
	public double biomassRatioValue()
	{
		// With biospheres, plant cover comes from land-terrain plant support rather than the
		// biomass field.
		return biosphere.plantSupportOfferedForTerrain(GNOrganismTerrainType.GNOrganismTerrainTypeLand);
	}
	
	public double biomassRatio()
	{
		// The biosphere value is compared against maximumBiomass divided by 30000, while plain
		// biomass is compared with maximumBiomass itself.
		if (isUsingBiospheres) {
			double biomassAmount = biomassRatioValue();
			return biomassAmount / (maximumBiomass() / 30000);
		} else {
			return biomass / maximumBiomass();
		}
	}
	
	public double populationRatio()
	{
		// Population as a fraction of 5000000000.
		return population() / 5000000000;
	}
	
	public double cloudLevel()
	{
		// Cloud cover follows the pressure ratio directly.
		return airPressureRatio();
	}
	
	public double iceLevel()
	{
		//Mars can potentially freeze or thaw as it moves around, so that level needs to be calculated
		if (heat() <= 300000f && !(AppDelegate.Instance.iceWorlds().Contains(planetName))) {
			// Ice shows only at or below 300000 on bodies not listed as ice worlds. Above 600 Pa
			// the frozen share shrinks as heat rises: at 250000 half the water fraction is ice.
			if (airPressure < 600) {
				return baseSeaLevel / elevationRange;
			} else {
				return (1d - Mathf.Max(0f, (float)heat() - 200000f) / 100000f) * (baseSeaLevel / elevationRange);
			}
		}
		return 0;
	}
	
	public double oceanIdealRatio()
	{
		// Visible water against the ideal; unlike oceanTotalRatio it applies no 600 Pa cutoff.
		return baseSeaLevel * seaLevelHeatModifier() / idealSeaLevel;
	}
	
	public double oceanTotalRatio()
	{
		// Visible water as a fraction of the elevation range, zero below 600 Pa.
		if (airPressure < 600) {
			return 0;
		}
		return baseSeaLevel * seaLevelHeatModifier() / elevationRange;
	}
	
	public double scienceLevel()
	{
		// Researched count divided by 36.
		return researchLog.Count / 36d;
	}
	
	//STATIC
	public static Dictionary<string, string> infoForModuleType(GNModuleType type)
	{
		//Dvintek (D'vintek)
		if (type == GNModuleType.GNModuleTypeDefender) {
			// Returns localized name, tagline, summary and effect text for each module; an unknown
			// type is logged and gives null.
			return new Dictionary<string, string>() {  { "name", GNLocalization.stringForKey("Dvintek") },
				{ "tagline", GNLocalization.stringForKey("Defense forces capable of devastating strikes")},
				{ "summary", GNLocalization.stringForKey("According to the myths translated from the alien artifact, Dvintek was the name of the adventurer who sailed on the Tresuunak to find a new home among the stars. Undefeated in battle, she was known for her ferocity which bordered on mania, and she was the strongest warrior of her age. The artifact that bears her name seems to be a defense system, capable of targeting and destroying anything on the planet's surface in a single strike. It has been damaged, leading to a long charge-to-discharge ratio, but we believe it will be able to help us deal with other artifacts that we may encounter.") },
				{ "effect", GNLocalization.stringForKey("Delay next\nalien artifact effect") } };
		}
		//Qelsetk (Kelsettu)
		if (type == GNModuleType.GNModuleTypeChemist) {
			return new Dictionary<string, string>() {  { "name", GNLocalization.stringForKey("Qelsetk") },
				{ "tagline", GNLocalization.stringForKey("Atmospheric controls for pressure & oxygen")},
				{ "summary", GNLocalization.stringForKey("Qelsetk was a mythological figure in the saga of the Tresuunak, recruited by Dvintek for her mastery over the air. Either a chemist or a sorceress, depending on your interpretations, she's described as being able to change the weather and create (or dispel) clouds of poisonous gas. Her name has been given to an incredibly sophisticated atmospheric processor that our scientists still aren't able to fully understand. What we do know, however, is that we can program it to help aid us in our efforts to terraform these worlds.") },
				{ "effect", GNLocalization.stringForKey("Instant adjustment toward\npressure or oxygen goal") } };
		}
		if (type == GNModuleType.GNModuleTypeSailor) {
			return new Dictionary<string, string>() {  { "name", GNLocalization.stringForKey("Kivuunal") },
				{ "tagline", GNLocalization.stringForKey("Sea level management & water distribution")},
				{ "summary", GNLocalization.stringForKey("A sailor of considerable skill and renown, the mythological Kivuunal was recruited to serve as the Tresuunak's pilot (despite the Tresuunak being described explicitly as sailing 'through the sky.') He is described as having complete control of the seas, not so much piloting ships as riding them while he moved the waves around them. The aliens who built this device gave his name to it, as it allowed them to manage global sea levels with ease. Now that we have decrypted it, it should be able to do the same for us.") },
				{ "effect", GNLocalization.stringForKey("Instant adjustment toward\nwater goal") } };
		}
		if (type == GNModuleType.GNModuleTypeHealer) {
			return new Dictionary<string, string>() {  { "name", GNLocalization.stringForKey("Metuurein") },
				{ "tagline", GNLocalization.stringForKey("Medical nanobots to heal any wound")},
				{ "summary", GNLocalization.stringForKey("Metuurein was the medic or medicine man on board the mythological Tresuunak, charged with healing any wounds the adventurers encountered on their way. He is described almost like a necromancer, having mastery over the dead and dying. As such, he filled the requirement that Dvintek should recruit aid from 'the past' in order to suceed in his quest to find a new home among the stars. Since then, Metuurein's name has been closely associated with medicine in the alien language, so it comes as no surprise that the swarm of medical nanobots who tried so harmfully to 'heal' our colonists would bear his name. Now that they have been reprogrammed with human anatomy, the Metuurein swarm will be much more useful.") },
				{ "effect", GNLocalization.stringForKey("Population boom\nin all colonies") } };
		}
		if (type == GNModuleType.GNModuleTypeTeacher) {
			return new Dictionary<string, string>() {  { "name", GNLocalization.stringForKey("Vuuresal") },
				{ "tagline", GNLocalization.stringForKey("Alien database accelerates research speed")},
				{ "summary", GNLocalization.stringForKey("Vuuresal was a scholar who lived during the time of the Tresuunak, and who stars in many of his own myths as well. He was said to be able to solve any riddle and answer any question truthfully, so great was his knowledge and wisdom. It was Vuuresal who first told Dvintek that she would need to recruit the aid of 'the sea, the sky, the past, and the future' if she was to succeed in her quest. Dvintek, being clever as well as strong, said that Vuuresal's ability to offer the truest guidance made him the perfect representative of the future, and so Vuuresal joined her crew. He has since leant his name to the alien scientific archive, one which could be of great use to us in our future endeavors.") },
				{ "effect", GNLocalization.stringForKey("Instantly complete\ncurrent research") } };
		}
		Debug.Log("=================  ERROR: NO MODULE FOR THAT ID (" + type + ") =================");
		AppDelegate.Instance.LogCustom("ERROR: Module Lookup", new Dictionary<string, object>() {{ "ModuleID", type }});
		return null;
	}
	
	public void fireTresuunak(AWButton sender)
	{
		// A paused game shows the paused popup and fires nothing, and the charge is not reset.
		if(isPaused)
		{
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		// The module type is carried in the pressed button's buttonObject.
		GNModuleType type = (GNModuleType)sender.buttonObject;
		Dictionary<string, string> info = infoForModuleType(type);
		GNPopup popup = newTrappistPopup();
		popup.setTitle(info ["name"].ToUpper());
		if (type == GNModuleType.GNModuleTypeDefender) {
			//Dvintek
			trappistTimer.stopCountdown();
			// The defender replaces the artifact timer with a fresh full-length one; the old timer
			// is stopped, and trappistEvent ignores any call from it.
			trappistTimer = new AWCountdown(GNConstants.GNTrappistTimerInterval, () => {
				trappistEvent(trappistTimer);
			}, true);
			trappistTimer.shouldCatchUp = false;
			trappistTimer.startCountdown();
			popup.setSummary(GNLocalization.stringForKey("Direct hit! Dvintek has launched a devastating assault on the alien artifact, destroying key components and dispersing the charge it had built up.\n\nThe device is already self-repairing, but you've bought us some time before it fires again."));
		} else if (type == GNModuleType.GNModuleTypeChemist) {
			//Qelsetk - Pressure or Oxygen
			if (AWConstants.AWIsBetween(205000, oxygenContent, 215000) || (AWConstants.AWRand(1) == 0 && !AWConstants.AWIsBetween(99000, airPressure, 101000))) {
				// Pressure is adjusted when oxygen is already near 210000, or when a coin flip
				// succeeds while pressure is not near 100000. It moves 50 to 90 thousandths of the
				// gap: at 60000 Pa with a factor of 0.07, pressure rises by 2800.
				double desiredPressureDiff = 100000 - airPressure;
				double finalPressureDiff = desiredPressureDiff * (AWConstants.AWRandBetween(50, 90) / 1000d);
				changeAirPressure(finalPressureDiff);
				popup.setSummary(GNLocalization.stringForKey("With startling speed, Qelsetk has drawn in huge quantities of atmospheric gas and processed it according to our needs, resulting in a %@ Pa shift in global atmospheric pressure!", Mathf.Round((float)finalPressureDiff).ToString("N0")));
			} else {
				// Otherwise oxygen moves the same share of its gap to 210000 ppm.
				double desiredOxygenDiff = 210000 - oxygenContent;
				double finalOxygenDiff = desiredOxygenDiff * (AWConstants.AWRandBetween(50, 90) / 1000d);
				changeOxygenRatio(finalOxygenDiff);
				popup.setSummary(GNLocalization.stringForKey("With startling speed, Qelsetk has drawn in huge quantities of atmospheric gas and processed it according to our needs, resulting in a %@ ppm shift in global oxygen levels!", Mathf.Round((float)finalOxygenDiff).ToString("N0")));
			}
		} else if (type == GNModuleType.GNModuleTypeSailor) {
			//Kivuunal
			double desiredSealevelDiff = idealSeaLevel - seaLevel();
			// Moves the visible sea level part of the way toward idealSeaLevel; the change is
			// added to the stored water.
			double finalSealevelDiff = desiredSealevelDiff * (AWConstants.AWRandBetween(50, 90) / 1000d);
			changeSeaLevel(finalSealevelDiff);
			popup.setSummary(GNLocalization.stringForKey("Success! In a matter of hours, Kivuunal has adjusted global sea levels by %@ cm, moving us signficantly closer to our ideal sea level in a single stroke.", Mathf.Round((float)finalSealevelDiff).ToString("N0")));
		} else if (type == GNModuleType.GNModuleTypeHealer) {
			//Metuurein Calm
			foreach (GNCity city in allCitiesAndMoons()) {
				// Each colony and moon grows by 5 to 9 percent of its own population.
				city.changePopulation(city.population * (AWConstants.AWRandBetween(50, 90) / 1000d));
			}
			popup.setSummary(GNLocalization.stringForKey("As a swarm of nanobots washes over the planet's surface, your citizens everywhere feel themselves being rejuvinated and strengthened.\n\nThe sharp decline in mortality won't last long, but for now we're seeing a signficantly increased birthrate, and a mortality rate approaching zero!"));
		} else if (type == GNModuleType.GNModuleTypeTeacher) {
			//Vuuresal Research Complete
			GNFacilityType tmpFacility = researchType;
			// researchType is copied first because finishResearch resets it to Empty before the
			// popup text needs the name.
			finishResearch();
			popup.setSummary(GNLocalization.stringForKey("Eureka! Although it blew a few fuses along the way, Vuuresal has infused our databases with a wealth of new data!\n\nIt will take some time to sort through it all, but our experts say we can begin construction on the %@ immediately.", GNFacility.infoForType(tmpFacility) ["name"]));
		}
		//Reset countdown
		isTresuunakReady = false;
		// After any module fires, the charge flag is cleared and a fresh charge countdown starts.
		tresuunakTimer = new AWCountdown(GNConstants.GNTresuunakTimerInterval, () => {
			tresuunakCharged(tresuunakTimer);
		}, true);
		tresuunakTimer.shouldCatchUp = false;
		tresuunakTimer.startCountdown();
		AppDelegate.Instance.LogCustom("TRAPPIST: Tresuunak Fired", new Dictionary<string, object>() {{ "Planet", planetName }, { "Difficulty", difficulty.ToString() }, { "ModuleID", type.ToString() }});
	}
	
	public void tresuunakCharged(AWCountdown sender)
	{
		// The charge timer is stopped once ready, so it does not fire again until fireTresuunak
		// starts a new one.
		isTresuunakReady = true;
		tresuunakTimer.stopCountdown();
	}

	public void trappistEvent(AWCountdown sender)
	{
		// Calls are ignored once independence reaches 1, while paused, when the game is not
		// current, or when they come from a timer that has since been replaced.
		if(independence >= 1 || sender != trappistTimer || isPaused || AppDelegate.Instance.currentGame != this)
			return;

		if (sender == trappistTimer) {
			// Each TRAPPIST world maps to one event type; a world not listed here only logs the
			// event.
			if (planetName == "Damu") {
				//Warrior - Delete Facility
				trappistEventWarrior();
			} else if (planetName == "Aja") {
				//Chemist - Pressure or Oxygen
				trappistEventChemist();
			} else if (planetName == "Ruaumoko") {
				//Sailor - Sealevel up
				trappistEventSailor();
			} else if (planetName == "Asintmah") {
				//Healer - Kill human
				trappistEventHealer();
			} else if (planetName == "Ostara") {
				//Climax - Bad Stuff
				trappistEventClimax();
			} else if (planetName == "Aranyani") {
				//Teacher - Delete Facility Knowledge
				trappistEventTeacher();
			}
			AppDelegate.Instance.LogCustom("TRAPPIST: Trappist Event", new Dictionary<string, object>() {{ "Planet", planetName }, { "Difficulty", difficulty.ToString() }});
		}
	}
	
	public void trappistEventWarrior()
	{
		// Removes a random working facility from an eligible colony and reports it; nothing
		// happens when none exists.
		GNFacility facility = randomFacility();
		if (facility != null && facility.type != GNFacilityType.GNFacilityTypeEmpty) {
			GNPopup popup = newTrappistPopup();
			popup.setTitle(GNLocalization.stringForKey("Facility Destroyed"));
			popup.setSummary(GNLocalization.stringForKey("The alien artifact has fired! Defense systems kicked on across the world for a short time, destroying our Level %@ %@ in %@. The artifact appears to have depleted its power for now, but it is already recharging.", AWConstants.stringWithRomanNumeral(facility.level), facility.name(), facility.city().name));
			facility.removeFromCity();
		}
	}
	
	public void trappistEventChemist()
	{
		// With no oxygen, or on a coin flip, pressure rises by 10000 to 30000 Pa. Otherwise 5 to
		// 15 percent of the current oxygen is removed.
		if (oxygenContent == 0 || AWConstants.AWRand(1) == 0) {
			double pressureDiff = AWConstants.AWRandBetween(10000, 30000);
			GNPopup popup = newTrappistPopup();
			popup.setTitle(GNLocalization.stringForKey("Pressure Spiking"));
			popup.setSummary(GNLocalization.stringForKey("The alien artifact has released a huge cloud of new gases! Atmospheric pressure has risen by %@ Pa globally, a truly breathtaking increase for such a short time.", Mathf.Round((float)pressureDiff).ToString("N0")));
			changeAirPressure(pressureDiff);
		} else {
			double oxygenDiff = oxygenContent * (AWConstants.AWRandBetween(5, 15) / 100d);
			GNPopup popup = newTrappistPopup();
			popup.setTitle(GNLocalization.stringForKey("Oxygen Depletion"));
			popup.setSummary(GNLocalization.stringForKey("The alien artifact has removed a huge portion of oxygen from our atmosphere! Presumably using it to recharge, the artifact has created a %@ ppm drop in oxygen levels worldwide.", Mathf.Round((float)oxygenDiff).ToString("N0")));
			changeOxygenRatio(oxygenDiff * -1);
		}
	}
	
	public void trappistEventSailor()
	{
		// Water rises only while visible sea level is below the elevation range; the rise is a
		// share of the remaining gap.
		if (seaLevel() < elevationRange) {
			double sealevelDiff = (elevationRange - seaLevel()) * (AWConstants.AWRandRadius(5, 15) / 100d);
			GNPopup popup = newTrappistPopup();
			popup.setTitle(GNLocalization.stringForKey("Sea Levels Surging"));
			popup.setSummary(GNLocalization.stringForKey("The alien artifact has released a surge of new water! Sea levels have risen a shocking %@ cm in mere hours, and while the effect seems to have stabilized, we have no way of knowing when it will happen again.", Mathf.Round((float)sealevelDiff).ToString("N0")));
			changeSeaLevel(sealevelDiff);
		}
	}
	
	public void trappistEventHealer()
	{
		// A random eligible colony loses 30 to 70 percent of its population, which is set directly
		// rather than through changePopulation.
		GNCity city = randomCity();
		if (city != null && city.isErisable()) {
			GNPopup popup = newTrappistPopup();
			double deathDiff = city.population * (AWConstants.AWRandBetween(30, 70) / 100d);
			popup.setTitle(GNLocalization.stringForKey("Killing With Kindness"));
			popup.setSummary(GNLocalization.stringForKey("The alien artifact has released a swarm of nanobots near %@! Seemingly medical and designed for healing, these bots aren't calibrated for human physiology and have killed %@ people in and around the colony.", city.name, Mathf.Round((float)deathDiff).ToString("N0")));
			city.population = city.population - deathDiff;
		}
	}
	
	public void trappistEventTeacher()
	{
		// A random researched type is deleted from the log and has to be researched again.
		GNFacilityType removedFacility = GraphicExtensions.randomObject<GNFacilityType>(researchLog);
		if (researchLog.Count > 0) {
			GNPopup popup = newTrappistPopup();
			popup.setTitle(GNLocalization.stringForKey("Database Compromised"));
			popup.setSummary(GNLocalization.stringForKey("The alien artifact has accessed our databases! After downloading all our data on %@, it wiped the files completely. We're working on patching our systems, but we fear the plans have been completely lost.", GNFacility.infoForType(removedFacility) ["name"]));
			researchLog.Remove(removedFacility);
		}
	}
	
	public void trappistEventClimax()
	{
		// Dispatches to one of the five single events according to the rounded random value.
		int randNumber = Mathf.RoundToInt((float)AWConstants.AWRand(4));
		if (randNumber == 0) {
			trappistEventWarrior();
		} else if (randNumber == 1) {
			trappistEventChemist();
		} else if (randNumber == 2) {
			trappistEventSailor();
		} else if (randNumber == 3) {
			trappistEventHealer();
		} else if (randNumber == 4) {
			trappistEventTeacher();
		}
	}
	
	public GNPopup newTrappistPopup()
	{
		// Builds a fixed 400 by 175 artifact popup that cannot be dismissed and is shown at once;
		// callers set its title and text afterward.
		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();
		popup.initWithSize(new CGSize(400.0f, 175.0f));
		popup.setImage(Resources.Load<Sprite>("Icon_Tresuunak"));
		popup.setDismissable(false);
		popup.show();
		return popup;
	}

	public void startRewardTimer()
	{
		// Any earlier reward timer is stopped before it is replaced, so only one countdown can
		// offer rewards.
		if (rewardTimer != null) {
			rewardTimer.stopCountdown();
		}
		rewardTimer = new AWVariableCountdown(GNConstants.GNRewardTimerInterval, GNConstants.GNRewardTimerIntervalVariance, offerReward, false);
		rewardTimer.shouldCatchUp = false;
		rewardTimer.startCountdown();
	}
	
	public void offerReward()
	{
		// When an ad is cached, the offer is raised and the timer stopped until acceptReward
		// restarts it. Otherwise the timer restarts for another try.
		if (DravaRioSDK.Instance.RewardedAdReady) {
			Debug.Log("===========Reward Offered (" + DateTime.Now + ")");
			isRewardReady = true;
			NSNotificationCenter.postNotification("GNNotificationRewardOffered");
			rewardTimer.stopCountdown();
		} else {
			//Try again later
			Debug.Log("===========UNCACHED VIDEO (" + DateTime.Now + ")");
			startRewardTimer();
			AppDelegate.Instance.LogCustom("Uncached Video", new Dictionary<string, object>() {{ "App Version", Application.version }, { "Fail Point", "offerReward" }});
		}
	}
	
	public void acceptReward()
	{
		// The offer is consumed at once, whichever branch follows.
		isRewardReady = false;
		
		// randNumber picks one of five offers by the thresholds below. For example, 30 falls
		// between 10 and 45 and offers the mining boost.
		int randNumber = AWConstants.AWRand(100);
		
		GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Incoming Transmission"));
		popup.setSummary(string.Empty);
		popup.setImage(factionIcon());
		popup.setDismissable(false);
		
		//Add counter
		AWCountingLabel countingLabel = UIKit.addCountingLabel(popup.summaryLabel.gameObject.left(), popup.summaryLabel.gameObject.top(), popup.summaryLabel.gameObject.width(), popup.summaryLabel.gameObject.height(), popup.popupView.transform);
		countingLabel.text = string.Empty;
		countingLabel.GetComponent<LetterSpacing>().spacing = 0;
		countingLabel.color = Color.white;
		countingLabel.alignment = TextAnchor.MiddleLeft;
		UIKit.setLabelSize(countingLabel, 14);
		UIKit.setLabelFont(countingLabel, "Roboto-Light");
		countingLabel.startingValue = 0;
		countingLabel.currentValue = 0;
		countingLabel.spacing = 0;
		countingLabel.duration = 1;
		
		string transmissionIntro = GNLocalization.stringForKey("We have detected a transmission from a ship en route to %@.", localizedPlanetName());
		int freeGPThreshold = 2;
		int bothCreditsThreshold = 10;
		int mineCreditsThreshold = 45;
		int cultureCreditsThreshold = 75;
		// The logged percentages are the widths between thresholds: 2, 8, 35 and 30, with the
		// final branch logged as 99 − 75 = 24.
		if (randNumber < freeGPThreshold) {
			int rewardAmount = AWConstants.AWRandBetween(1, 3);
			// Most free offers are 1 to 3 points; a 10 percent chance raises them to 10 to 30.
			if (AWConstants.AWRandPercent(10)) {
				rewardAmount = AWConstants.AWRandBetween(10, 30);
			}
			countingLabel.finalValue = rewardAmount;
			countingLabel.baseText = GNLocalization.stringForKey("%@\n\nThey are offering us supplies worth %@ GP, free of charge!", transmissionIntro, "@value");
			popup.setYesTitle(GNLocalization.stringForKey("Collect"));
			popup.setNoTitle(GNLocalization.stringForKey("Decline"));
			popup.setYesBlock(()=> {
				changeGenesisPoints(rewardAmount);
				// The game is saved right after the points are granted.
				saveGame();
				Debug.Log("MISSING CODE - Adjust tracking");
				AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
					{ "Type", "Free GPs (" + freeGPThreshold.ToString("N0") + "%)" }, 
					{ "Language", Application.systemLanguage.ToString() }, 
					{ "Response", "Accepted" }, 
					{ "Difficulty", difficulty.ToString() }, 
					{ "Days Installed", (GraphicExtensions.timeIntervalSinceNow(Archiver.firstInstalled()) / 60 / 60 / 24) }, 
					{ "App Version", Application.version }
				});
			});
			popup.setNoBlock(()=> {
				AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
					{ "Response", "Declined" }, { "App Version", Application.version }, 
					{ "Language", Application.systemLanguage.ToString() }
					});
			});
			popup.show();
			countingLabel.beginCounting(); 
		} else if (randNumber < bothCreditsThreshold) {
			// The video offers appear only when an ad is ready; if none is, the offer is logged as
			// declined and no popup is shown.
			if (DravaRioSDK.Instance.RewardedAdReady) {
				string boost = string.Empty;
				// Both this branch and the mining branch describe any remaining time from
				// mineBoostEndDate.
				if (GraphicExtensions.timeIntervalSinceNow(mineBoostEndDate) > 0) {
					boost = GNLocalization.stringForKey("This will be added to the remaining %@ boost we are already enjoying.", AWConstants.stringWithDurationAndStyle((int)GraphicExtensions.timeIntervalSinceNow(mineBoostEndDate), AWDurationStringStyle.AWDurationStringStyleAbbreviated));
				}
				countingLabel.finalValue = 200;
				countingLabel.baseText = GNLocalization.stringForKey("%@\n\nIt consists of a short video, and we believe that viewing it could boost our mining AND culture revenue by %@%% for an hour! %@", transmissionIntro, "@value", boost);
				popup.setYesTitle(GNLocalization.stringForKey("Total Revenue Boost"));
				popup.setNoTitle(GNLocalization.stringForKey("Decline"));
				popup.setYesBlock(()=> {
					// The reward kind and amount are handed to AppDelegate, which shows the video
					// and applies the reward.
					AppDelegate.Instance.rewardType = GNVideoReward.GNVideoRewardCreditsBoostBoth;
					AppDelegate.Instance.rewardAmount = 2;
					AppDelegate.Instance.showRewardedVideo();
					AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
						{ "Type", "Total Boost Video (" + (bothCreditsThreshold - freeGPThreshold).ToString("N0") + "%)" }, 
						{ "Language", Application.systemLanguage.ToString() }, 
						{ "Response", "Accepted" }, 
						{ "Difficulty", difficulty.ToString() }, 
						{ "Days Installed", (GraphicExtensions.timeIntervalSinceNow(Archiver.firstInstalled()) / 60 / 60 / 24) }, 
						{ "App Version", Application.version }
					});
				});
				popup.setNoBlock(()=> {
					AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
						{ "Response", "Declined" }, 
						{ "App Version", Application.version }, 
						{ "Language", Application.systemLanguage.ToString() }
						});
				});
				popup.show();
				countingLabel.beginCounting();
			} else {
				AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
					{ "Response", "Declined" }, 
					{ "App Version", Application.version }, 
					{ "Language", Application.systemLanguage.ToString() }
					});
			}
		} else if (randNumber < mineCreditsThreshold) {
			if (DravaRioSDK.Instance.RewardedAdReady) {
				string boost = string.Empty;
				if (GraphicExtensions.timeIntervalSinceNow(mineBoostEndDate) > 0) {
					boost = GNLocalization.stringForKey("This will be added to the remaining %@ boost we are already enjoying.", AWConstants.stringWithDurationAndStyle((int)GraphicExtensions.timeIntervalSinceNow(mineBoostEndDate), AWDurationStringStyle.AWDurationStringStyleAbbreviated));
				}
				countingLabel.finalValue = 200;
				countingLabel.baseText = GNLocalization.stringForKey("%@\n\nIt consists of a short video, and we believe that viewing it could boost our mining revenue by %@%% for an hour! %@", transmissionIntro, "@value", boost);
				popup.setYesTitle(GNLocalization.stringForKey("Mining Revenue Boost"));
				popup.setNoTitle(GNLocalization.stringForKey("Decline"));
				popup.setYesBlock(()=> {
					AppDelegate.Instance.rewardType = GNVideoReward.GNVideoRewardCreditsBoostMines;
					AppDelegate.Instance.rewardAmount = 2;
					AppDelegate.Instance.showRewardedVideo();
					AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
						{ "Type", "Mining Boost Video (" + (mineCreditsThreshold - bothCreditsThreshold).ToString("N0") + "%)" }, 
						{ "Language", Application.systemLanguage.ToString() }, 
						{ "Response", "Accepted" }, 
						{ "Difficulty", difficulty.ToString() }, 
						{ "Days Installed", (GraphicExtensions.timeIntervalSinceNow(Archiver.firstInstalled()) / 60 / 60 / 24) }, 
						{ "App Version", Application.version }
					});
				});
				popup.setNoBlock(()=> {
					AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
						{ "Response", "Declined" }, 
						{ "App Version", Application.version }, 
						{ "Language", Application.systemLanguage.ToString() }
						});
				});
				popup.show();
				countingLabel.beginCounting();
			} else {
				AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
					{ "Response", "Declined" }, 
					{ "App Version", Application.version }, 
					{ "Language", Application.systemLanguage.ToString() }
					});
			}
		} else if (randNumber < cultureCreditsThreshold) {
			// Culture Boost
			if (DravaRioSDK.Instance.RewardedAdReady) {
				string boost = string.Empty;
				if (GraphicExtensions.timeIntervalSinceNow(cultureBoostEndDate) > 0) {
					// The culture branch describes any remaining time from cultureBoostEndDate.
					boost = GNLocalization.stringForKey("This will be added to the remaining %@ boost we are already enjoying.", AWConstants.stringWithDurationAndStyle((int)GraphicExtensions.timeIntervalSinceNow(cultureBoostEndDate), AWDurationStringStyle.AWDurationStringStyleAbbreviated));
				}
				countingLabel.finalValue = 200;
				countingLabel.baseText = GNLocalization.stringForKey("%@\n\nIt consists of a short video, and we believe that viewing it could boost our cultural revenue by %@%% for an hour! %@", transmissionIntro, "@value", boost);
				popup.setYesTitle(GNLocalization.stringForKey("Culture Revenue Boost"));
				popup.setNoTitle(GNLocalization.stringForKey("Decline"));
				popup.setYesBlock(()=> {
					AppDelegate.Instance.rewardType = GNVideoReward.GNVideoRewardCreditsBoostCulture;
					AppDelegate.Instance.rewardAmount = 2;
					AppDelegate.Instance.showRewardedVideo();
					AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
						{ "Type", "Culture Boost Video (" + (cultureCreditsThreshold - mineCreditsThreshold).ToString("N0") + "%)" }, 
						{ "Language", Application.systemLanguage.ToString() }, 
						{ "Response", "Accepted" }, 
						{ "Difficulty", difficulty.ToString() }, 
						{ "Days Installed", (GraphicExtensions.timeIntervalSinceNow(Archiver.firstInstalled()) / 60 / 60 / 24) }, 
						{ "App Version", Application.version }
					});
				});
				popup.setNoBlock(()=> {
					AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
						{ "Response", "Declined" }, 
						{ "App Version", Application.version }, 
						{ "Language", Application.systemLanguage.ToString() }
						});
				});
				popup.show();
				countingLabel.beginCounting();
			} else {
				AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>()
					{
						{ "Response", "Declined" }, 
						{ "App Version", Application.version }, 
						{ "Language", Application.systemLanguage.ToString() }
				});
			}
		} else {
			// Other Hard Currency
			if (DravaRioSDK.Instance.RewardedAdReady) {
				// The video offer in this branch gives 1 to 3 points, with no chance of the larger
				// amount.
				int rewardAmount = AWConstants.AWRandBetween(1, 3);
				countingLabel.finalValue = rewardAmount;
				countingLabel.baseText = GNLocalization.stringForKey("%@\n\nIt consists of a short video, and we believe that viewing it could provide us with %@ free GP immediately!", transmissionIntro, "@value");
				popup.setYesTitle(GNLocalization.stringForKey("Free Genesis Points"));
				popup.setNoTitle(GNLocalization.stringForKey("Decline"));
				popup.setYesBlock(()=> {
					AppDelegate.Instance.rewardType = GNVideoReward.GNVideoRewardGPs;
					AppDelegate.Instance.rewardAmount = rewardAmount;
					AppDelegate.Instance.showRewardedVideo();
					AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
						{ "Type", "GPs Video (" + (99 - cultureCreditsThreshold).ToString("N0") + "%)" }, 
						{ "Language", Application.systemLanguage.ToString() }, 
						{ "Response", "Accepted" }, 
						{ "Difficulty", difficulty.ToString() }, 
						{ "Days Installed", (GraphicExtensions.timeIntervalSinceNow(Archiver.firstInstalled()) / 60 / 60 / 24) }, 
						{ "App Version", Application.version }
					});
				});
				popup.setNoBlock(()=> {
					AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
						{ "Response", "Declined" }, 
						{ "App Version", Application.version }, 
						{ "Language", Application.systemLanguage.ToString() }
						});
				});
				popup.show();
				countingLabel.beginCounting(); 
				
			} else {
				AppDelegate.Instance.LogCustom("Reward Tapped", new Dictionary<string, object>() {
					{ "Response", "Declined" }, { "App Version", Application.version }, 
					{ "Language", Application.systemLanguage.ToString() }
					});
			}
		}
		// A new reward countdown starts after every accepted offer, whether a popup was shown or
		// not.
		startRewardTimer();
	}
	
	//Return to Desktop
	public void CloseApplication() {
		// Quits the application.
		Application.Quit();
	}

    //Serialization callbacks
    public void OnBeforeSerialize()
    {
        //Reformat DateTime values to longs.
		if (planetName != string.Empty) {
			// An empty planetName means an instance from the parameterless constructor whose
			// DateTime fields are still default. ToFileTimeUtc throws for dates before 1601, so
			// such instances are skipped.
			createdDateTimestamp = createdDate.ToFileTimeUtc();
		}
		if (planetName != string.Empty) {
			lastSavedDateTimestamp = lastSavedDate.ToFileTimeUtc();
		}
		if (planetName != string.Empty) {
			lastIncrementTimestamp = lastIncrement.ToFileTimeUtc();
		}
		if (planetName != string.Empty) {
			mineBoostEndDateTimestamp= mineBoostEndDate.ToFileTimeUtc();
		}
		if (planetName != string.Empty) {
			cultureBoostEndDateTimestamp = cultureBoostEndDate.ToFileTimeUtc();
		}
		if (planetName != string.Empty) {
			lastIndependenceSpentTimestamp = lastIndependenceSpent.ToFileTimeUtc();
		}
    }
    
    public void OnAfterDeserialize()
    {
        //Convert DateTime values from longs.
		createdDate = DateTime.FromFileTime(createdDateTimestamp);
		// Each stored file time becomes a local DateTime again, which restores the values the tick
		// and reward logic compare against now.
		lastSavedDate = DateTime.FromFileTime(lastSavedDateTimestamp);
		lastIncrement = DateTime.FromFileTime(lastIncrementTimestamp);
		mineBoostEndDate = DateTime.FromFileTime(mineBoostEndDateTimestamp);
		cultureBoostEndDate = DateTime.FromFileTime(cultureBoostEndDateTimestamp);
		lastIndependenceSpent = DateTime.FromFileTime(lastIndependenceSpentTimestamp);

		// Resets the jump check to the loaded balance so the first tick after a load does not
		// count it as a sudden gain.
		genesisPointsCheck = genesisPoints;

        //Set Various Constants information that may have changed
		mineBoostFactor = 2;
		// Both boost factors are forced back to 2 on every load.
		cultureBoostFactor = 2;

		//Restart video reward integration
		startRewardTimer();
		// Saved timers take their intervals from the current constants, so a changed constant
		// affects running games.
		trappistTimer.timeInterval = GNConstants.GNTrappistTimerInterval;
		tresuunakTimer.timeInterval = GNConstants.GNTresuunakTimerInterval;

		//Timer actions are not saved: give the running timers theirs back
		researchTimer.targetAction = () => { finishResearch(); };
		trappistTimer.targetAction = () => { trappistEvent(trappistTimer); };
		tresuunakTimer.targetAction = () => { tresuunakCharged(tresuunakTimer); };
		foreach (GNCity city in allCitiesAndMoons()) {
			foreach (GNFacility facility in city.facilities) {
				// Each facility gets its own copy so every action finishes the facility it belongs
				// to.
				GNFacility timerFacility = facility;
				facility.constructionTimer.targetAction = () => timerFacility.finishConstruction();
				facility.upgradeTimer.targetAction = () => timerFacility.finishUpgrade();
			}
		}
		// Each orbital construction timer is pointed back at its matching finish method on orbit.
		orbit.constructSpaceElevator.targetAction = () => { orbit.finishConstructionOfSpaceElevator(); };
		orbit.constructSoletta.targetAction = () => { orbit.finishConstructionOfSoletta(); };
		orbit.constructSkyFarm.targetAction = () => { orbit.finishConstructionOfSkyFarm(); };
		orbit.constructAcademy.targetAction = () => { orbit.finishConstructionOfAcademy(); };
		orbit.constructSurveyor.targetAction = () => { orbit.finishConstructionOfSurveyor(); };
    }
}
