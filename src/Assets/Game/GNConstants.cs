/*
 * Holds shared storage keys, notification names, tuning numbers, display formatters and small
 * derived values for the game. Most members are constants, but the planet-scaled biomass and size
 * modifier, the water and biomass tolerance methods and the screen size methods are recomputed on
 * every call. They read the current game through AppDelegate.Instance or the "Canvas" canvas
 * through UIKit, so they give usable results only once those exist.
 */
using UnityEngine;

public class GNConstants : MonoBehaviour
{
    public const string GNSavedGamesUDKey = "GNSavedGames";
    public const string GNGeneratedPlanetsUDKey = "GNGeneratedPlanetsUDKey";
    public const string GNTotalPlanetsUDKey = "GNTotalPlanets";
    public const string GNAvailablePlanetsUDKey = "GNAvailablePlanets";
    public const string GNVictoryHistoryUDKey = "GNVictoryHistoryUDKey";
    public const string GNVictoryHistoryBeginnerUDKey = "GNVictoryHistoryBeginnerUDKey";
    public const string GNVictoryHistoryNormalUDKey = "GNVictoryHistoryNormalUDKey";
    public const string GNVictoryHistoryExpertUDKey = "GNVictoryHistoryExpertUDKey";
    public const string GNVictoryHistoryBiosphereUDKey = "GNVictoryHistoryBiosphereUDKey";
    public const string GNPromoCodesUDKey = "GNPromoCodesUDKey";
    public const string GNPromoCodesHistoryUDKey = "GNPromoCodesHistoryUDKey";
    public const string GNPurchaseHistoryUDKey = "GNPurchaseHistoryUDKey";
    public const string GNPurchaseFailedHistoryUDKey = "GNPurchaseFailedHistoryUDKey";
    
    public const string GNPlayerIDUDKey = "GNPlayerIDUDKey";
    public const string GNMusicPreferenceUDKey = "GNMusicPreferenceUDKey";
    public const string GNBeepsPreferenceUDKey = "GNBeepsPreferenceUDKey";
    public const string GNHasSeenOrganismCreatorPopupUDKey = "GNHasSeenOrganismCreatorPopupUDKey";
    public const string GNHasLikedOnFacebookUDKey = "GNHasLikedOnFacebookUDKey";
    public const string GNHasFollowedOnTwitterUDKey = "GNHasFollowedOnTwitterUDKey";
    public const string GNHasFollowedOnInstagramUDKey = "GNHasFollowedOnInstagramUDKey";
    public const string GNHasBoughtSoundtrackUDKey = "GNHasBoughtSoundtrackUDKey";
    public const string GNPreferredResourceUDKey = "GNPreferredResourceUDKey";
    public const string GNHasBoughtAllPlanetsUDKey = "GNHasBoughtAllPlanetsUDKey";
    
    public const string GNTransferredGPsSaveDictKey = "GNTransferredGPsSaveDictKey";
    public const string GNTransferrableGPsSaveDictKey = "GNTransferrableGPsSaveDictKey";
    public const string GNTotalGPsSaveDictKey = "GNTotalGPsSaveDictKey";
    public const string GNTutorialStepsUDKey = "TutorialSteps";
    public const string GNVideosWatchedUDKey = "GNVideosWatchedUDKey";
    
    public const string GNNotificationAvailablePlanetsChanged = "GNNotificationAvailablePlanetsChanged";
    public const string GNNotificationBackgroundEffectAdded = "GNNotificationBackgroundEffectAdded";
    public const string GNNotificationSatelliteChanged = "GNNotificationSatelliteChanged";
    public const string GNNotificationFacilityChanged = "GNNotificationFacilityChanged";
    public const string GNNotificationResearchChanged = "GNNotificationResearchChanged";
    public const string GNNotificationRewardOffered = "GNNotificationRewardOffered";
    
    public const double MinMineRadius = 0.15;
    public const double MaxKgPerMine = 1000000;
    
    /// <summary>
    /// Scales base biomass by the planet size read as an int divided by 3, so size 6 gives 900000 *
    /// 2 = 1,800,000. A game with no planet name uses the unscaled 900000.
    /// </summary>
    public static double GNGameMaximumBiomass { get { return 900000 * (AppDelegate.Instance.currentGame.planetName != string.Empty ? ((int)AppDelegate.Instance.currentGame.planetSize / 3.0) : 1); } }
	/// <summary>
	/// The inverse of the biomass scale: size 6 gives 3.0 / 6 = 0.5, and a game with no planet name
	/// gives 1.
	/// </summary>
	public static double GNPlanetSizeModifier { get { return AppDelegate.Instance.currentGame.planetName != string.Empty ? (3.0 / (int)AppDelegate.Instance.currentGame.planetSize) : 1; } }
    public const int GNGameIncrementTimeInterval = 2;
	public const double GNOrbitSolettaPercentPerMinute = .1;
    public const double GNConservationCost = 10;
    public const double GNTutorialBracketTag = 27835458;
    
    public static string GNFormatCurrency(double x) {
        // Shows values in thousands of display currency, with the factor of 1000 hard-coded here:
        // 2.5 becomes 2500 and prints as "2,500c" under a culture that groups with commas.
        return Mathf.Round((float)x * 1000.0f).ToString("N0") + "c";
    }
    
    public static string GNFormatCurrencyWithPlus(double x) {
        // Only negative inputs drop the plus, since they already carry a minus, so zero prints as
        // "+0c".
        return (x < 0 ? "" : "+") + Mathf.Round((float)x * 1000.0f).ToString("N0") + "c";
    }
	
	public static string GNFormatPopulation(double x) {
		// Floors rather than rounds, so 12.9 shows as "12" and -0.5 shows as "-1".
		return Mathf.Floor((float)x).ToString("N0");
	}
	
	public static string GNFormatGenesisPoints(double x) {
		return Mathf.Round((float)x).ToString("N0") + " GP";
	}
    
    public static double GNRatioAccuracy(double ratio, double target) {
        // Bullseye is the distance from the target to whichever of 0 or 1 lies farther away. With
        // target 0.3, round(0.7) = 1 gives -0.7 (magnitude 0.7), so ratio 0.3 scores 1 and ratio
        // 1.0 scores 1 - 0.7/0.7 = 0. For targets in 0..1 and ratios in 0..1, the score falls
        // linearly from 1 to 0.
        float bullseye = Mathf.Round(1.0f - (float)target) * (- 1.0f) + (float)target;
        return 1.0f - Mathf.Abs((float)ratio - (float)target) / Mathf.Abs(bullseye);
    }
    
    public static string GNAddPlusIfNecessary(double x) {
        // A value that rounds to zero, even a small negative one, passes the sign test and prints
        // as "+0".
        return (Mathf.Round((float)x) < 0 ? "" : "+") + (Mathf.Round((float)x) == 0 ? "0" : Mathf.Round((float)x).ToString("N0"));
    }
    
    public static Color GNWorldMakerWaterColor = new Color(.004f, .212f, .349f, 1);
    public static Color GNWorldMakerIceColor = new Color(.8f, .8f, .8f, 1);
    
    public static Color GNColorBlueGlow = new Color(.506f, .804f, 1, 1);
    
    public const int GNErisTimeInterval = 90;
    public const int GNErisRandRadius = 30;
    
    public const int GNTresuunakTimerInterval = 3600;
    public const int GNTrappistTimerInterval = 1800;
    public const int GNRewardTimerInterval = 90;
    public const int GNRewardTimerIntervalVariance = 60;
    
    public const double GNCurrencyModifier = 1000;
    public const float GNHurryTimeInterval = 1800.0f;
    public const float GNHurryTimeIntervalExpert = 900.0f;
    public const double GNGameBiosphereRatioDivisor = 30000;
    
    public const double GNFacilityMaximumLevel = 5;
    public const double GNModuleMaximumLevel = 5;
    
    public const double GNCultureEffectRange = .5;
    
    /// <summary>
    /// Static ints, not constants, so any code may change them at runtime. Each fauna range lies
    /// inside the matching flora range for heat, pressure and oxygen.
    /// </summary>
    public static int GNToleranceFloraHeatMinimum = 200000;
    public static int GNToleranceFloraHeatMaximum = 374000;
    public static int GNToleranceFloraPressureMinimum = 10000;
    public static int GNToleranceFloraPressureMaximum = 190000;
    public static int GNToleranceFloraOxygenMinimum = 100000;
    public static int GNToleranceFloraOxygenMaximum = 320000;
    
    public static int GNToleranceFaunaHeatMinimum = 237000;
    public static int GNToleranceFaunaHeatMaximum = 337000;
    public static int GNToleranceFaunaPressureMinimum = 50000;
    public static int GNToleranceFaunaPressureMaximum = 150000;
    public static int GNToleranceFaunaOxygenMinimum = 180000;
    public static int GNToleranceFaunaOxygenMaximum = 240000;
    
    public const double GNBiomassNaturalGrowthRate = .00005;
    
    public const double GNMinBiomassPercentForFauna = .3;
    public const double GNMinSeaLevelPercentForFlora = .25;
    public const double GNMinSeaLevelPercentForFauna = .5;
    
    public const double GNPopulationNaturalGrowthRate = .0005;
    public const double GNPopulationBiomassConsumptionRate = .0000005;
    
    public const double GNOrbitSpaceElevatorBaseMoneyBonus = 50;
    public const double GNOrbitSpaceElevatorBasePopulationBonus = 250;
    public const double GNOrbitSpaceElevatorOtherPopulationBonus = 100;
    
    public const double GNLetheInvestigationBreakthroughThreshold = .33;
    
    /// <summary>
    /// Water bounds are multiples of the current game's ideal sea level: an ideal of 1000 gives
    /// flora 250 to 1750 and fauna 500 to 1500.
    /// </summary>
    public static double GNToleranceFloraWaterMinimum() { return AppDelegate.Instance.currentGame.idealSeaLevel * GNMinSeaLevelPercentForFlora; }
    public static double GNToleranceFloraWaterMaximum() { return AppDelegate.Instance.currentGame.idealSeaLevel * 1.75f; }
    public static double GNToleranceFaunaWaterMinimum() { return AppDelegate.Instance.currentGame.idealSeaLevel * GNMinSeaLevelPercentForFauna; }
    public static double GNToleranceFaunaWaterMaximum() { return AppDelegate.Instance.currentGame.idealSeaLevel * 1.5f; }
    /// <summary>
    /// With the unscaled maximum of 900000, fauna needs at least 270000 biomass.
    /// </summary>
    public static double GNToleranceFaunaBiomassMinimum() { return GNMinBiomassPercentForFauna * GNGameMaximumBiomass; }
    
    /// <summary>
    /// Returns the canvas's reference width, not the device's pixel width.
    /// </summary>
    public static float ScreenWidth() { return UIKit.GetCanvas("Canvas").GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution.x; }
    
    public static float ScreenHeight() { 
		 // Gives the height in reference units that matches the device aspect: a reference width
		 // of 1024 on a 1920x1080 landscape screen yields 1024 * 0.5625 = 576.
		 float aspect = (float)Screen.height / (float)Screen.width;
    	return UIKit.GetCanvas("Canvas").GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution.x * aspect; 
    }
    
}
