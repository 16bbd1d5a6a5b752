/*
 * Models one mining module attached to an outpost: where it sits, which resource it extracts, how
 * much is left, and its upgrade level. The constructor links the mine to its outpost by ID.
 * outpost() later finds that outpost again by searching the current game's outposts, and name(),
 * fullName() and the elevation lookup all depend on it. Given an iteration count,
 * incrementWithCount asks the harvest methods for an amount capped by what remains, credits the
 * priced return to the game's money, subtracts the amount and flags depletion. Static helpers map
 * a resource enum to localized names, symbols, tags and prices, with prices scaled by difficulty
 * and any active boost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GNMine : ISerializationCallbackReceiver
{
	public string outpostID;
	public string moduleID;
	public int level;
	public GNMineResource resourceID;
	public double resourceQuantity;
	public double resourceScarcity;
	public bool isDepleted;
	public double x;
	public double y;
	public double elevation;
	public DateTime established;
	/// <summary>
	/// Before serialization established is copied into this long, and after deserialization it is
	/// rebuilt from it, so the date survives Unity serialization through this field.
	/// </summary>
	public long establishedTimestamp;

	public GNMine() {
	}

	/// <summary>
	/// outpostID is assigned before the elevation lookup because outpost() finds the parent by that
	/// ID in the current game's outposts, not through inputOutpost, so the outpost must already be
	/// in that list. Resource type, quantity and scarcity keep their default values here.
	/// </summary>
	public GNMine(GNOutpost inputOutpost, double xPosition, double yPosition) {
		outpostID = inputOutpost.siteID;
		moduleID = GraphicExtensions.RandomStringOfLength(String.Empty, 32);
		level = 1;
		isDepleted = false;
		x = xPosition;
		y = yPosition;
		elevation = calculateElevationForOutpost(outpost());
		established = System.DateTime.Now;
	}

	/// <summary>
	/// Beginner difficulty triples the per-mine cap; other difficulties use
	/// GNConstants.MaxKgPerMine unchanged.
	/// </summary>
	public static double maxKgPerMine() {
		double mineScarcityFactor = 1;
		if(AppDelegate.Instance.currentGame.difficulty == GNGameDifficulty.GNGameDifficultyBeginner) {
			mineScarcityFactor = 3;
		}
		double standardAmount = mineScarcityFactor * GNConstants.MaxKgPerMine;
		return standardAmount;
	}

	public static string nameForResource(GNMineResource resource) {
		if(resource == GNMineResource.GNMineResourceCarbon) {
			return GNLocalization.stringForKey("Carbon");
		} else if(resource == GNMineResource.GNMineResourceIron) {
			return GNLocalization.stringForKey("Iron");
		} else if(resource == GNMineResource.GNMineResourceSilver) {
			return GNLocalization.stringForKey("Silver");
		} else if(resource == GNMineResource.GNMineResourcePalladium) {
			return GNLocalization.stringForKey("Palladium");
		} else if(resource == GNMineResource.GNMineResourceRhodium) {
			return GNLocalization.stringForKey("Rhodium");
		}
		return String.Empty;
	}
		
	public static string lowercaseNameForResource(GNMineResource resource) {
		if(resource == GNMineResource.GNMineResourceCarbon) {
			return GNLocalization.stringForKey("carbon");
		} else if(resource == GNMineResource.GNMineResourceIron) {
			return GNLocalization.stringForKey("iron");
		} else if(resource == GNMineResource.GNMineResourceSilver) {
			return GNLocalization.stringForKey("silver");
		} else if(resource == GNMineResource.GNMineResourcePalladium) {
			return GNLocalization.stringForKey("palladium");
		} else if(resource == GNMineResource.GNMineResourceRhodium) {
			return GNLocalization.stringForKey("rhodium");
		}
		return String.Empty;
	}

	/// <summary>
	/// Price per unit harvested is a per-resource base × scarcity factor × boost index / 30. For
	/// example, iron in a beginner game with no active boost gives 0.075 × 2 × 1 / 30 = 0.005.
	/// Nitrogen, water and unlisted resources return 0.
	/// </summary>
	public static double priceForResource(GNMineResource resource) {
		double commodityPriceIndex = 1.0;
		// The boost factor applies only while the boost end date's interval from now is positive;
		// otherwise the index stays 1.
		if(AppDelegate.Instance.currentGame.mineBoostEndDate.timeIntervalSinceNow() > 0) {
			commodityPriceIndex = AppDelegate.Instance.currentGame.mineBoostFactor;
		}

		double mineScarcityFactor = 1;
		if(AppDelegate.Instance.currentGame.difficulty == GNGameDifficulty.GNGameDifficultyBeginner) {
			mineScarcityFactor = 2;
		}
		if(resource == GNMineResource.GNMineResourceCarbon) {
			return 0.04 * mineScarcityFactor * commodityPriceIndex / 30;
		} else if(resource == GNMineResource.GNMineResourceIron) {
			return 0.075 * mineScarcityFactor * commodityPriceIndex / 30;
		} else if(resource == GNMineResource.GNMineResourceSilver) {
			return 0.33 * mineScarcityFactor * commodityPriceIndex / 30;
		} else if(resource == GNMineResource.GNMineResourcePalladium) {
			return 0.6 * mineScarcityFactor * commodityPriceIndex / 30;
		} else if(resource == GNMineResource.GNMineResourceRhodium) {
			return 0.75 * mineScarcityFactor * commodityPriceIndex / 30;
		} else if(resource == GNMineResource.GNMineResourceNitrogen) {
			return 0;
		} else if(resource == GNMineResource.GNMineResourceWater) {
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// Scales linearly with the enum's integer value, so a resource whose value is 2 costs 4000 and
	/// one whose value is 0 costs nothing.
	/// </summary>
	public static double researchPriceforResource(GNMineResource resource) {
		return (((int)resource) * 2000);
	}

	public static string symbolForResource(GNMineResource resource) {
		if(resource == GNMineResource.GNMineResourceCarbon) {
			return GNLocalization.stringForKey("C");
		} else if(resource == GNMineResource.GNMineResourceIron) {
			return GNLocalization.stringForKey("Fe");
		} else if(resource == GNMineResource.GNMineResourceSilver) {
			return GNLocalization.stringForKey("Ag");
		} else if(resource == GNMineResource.GNMineResourcePalladium) {
			return GNLocalization.stringForKey("Pd");
		} else if(resource == GNMineResource.GNMineResourceRhodium) {
			return GNLocalization.stringForKey("Rh");
		}
		return String.Empty;
	}

	public static string tagForResource(GNMineResource resource) {
		if(resource == GNMineResource.GNMineResourceCarbon) {
			return GNLocalization.stringForKey("very common\nvery cheap");
		} else if(resource == GNMineResource.GNMineResourceIron) {
			return GNLocalization.stringForKey("common\ncheap");
		} else if(resource == GNMineResource.GNMineResourceSilver) {
			return GNLocalization.stringForKey("average\naverage");
		} else if(resource == GNMineResource.GNMineResourcePalladium) {
			return GNLocalization.stringForKey("rare\nvaluable");
		} else if(resource == GNMineResource.GNMineResourceRhodium) {
			return GNLocalization.stringForKey("very rare\nvery valuable");
		}
		return String.Empty;
	}

	/// <summary>
	/// x and y are fractions of the height map's width and height. The rect is 3×3 pixels
	/// (pointRange 1 gives 2·1+1) and starts one pixel before the point so it is centred on it. For
	/// a 512-wide map and x = 0.5 it covers columns 255 to 257.
	/// </summary>
	public double calculateElevationForOutpost(GNOutpost outpost) {
		Texture2D heightMap = outpost.heightMap();
		int pointRange = 1;
		double xPosition = Mathf.Floor((float)(heightMap.width * this.x - pointRange));
		double yPosition = Mathf.Floor((float)(heightMap.height * this.y - pointRange));
		Texture2D croppedArea = GraphicExtensions.cropAtRect(heightMap, new Rect((float)xPosition,(float)yPosition,pointRange*2+1,pointRange*2+1));
		Color32 averagedColor = GraphicExtensions.AverageColorFromTexture(croppedArea);
		// Only the red channel of the averaged colour is read, scaled from 0–255 to 0–1, so
		// elevation is a fraction later multiplied by the game's elevationRange.
		return averagedColor.r / 255.0f;
	}

	public GNOutpost outpost() {
		// Find our (parent) outpost
		foreach(GNOutpost outpost in AppDelegate.Instance.currentGame.outposts) {
			if(outpost.siteID == outpostID) {
				return outpost;
			}
		}
		return null;
	}

	public string fullName() {
		return outpost().name + @" " + name();
	}

	/// <summary>
	/// The name comes from the mine's position in its outpost's module list. Positions 0–23 give a
	/// single Greek letter. Later positions combine two letters: index 24 gives "Alpha Alpha", 25
	/// gives "Alpha Beta" and 48 gives "Beta Alpha". A mine not in the list gets an empty name.
	/// </summary>
	public string name() {
		List<string> greekAlphabet = new List<string>(){
			@"Alpha", @"Beta", @"Gamma", @"Delta", @"Epsilon", @"Zeta", @"Eta", @"Theta",
			@"Iota", @"Kappa", @"Lambda", @"Mu", @"Nu", @"Ksi", @"Omicron", @"Pi",
			@"Rho", @"Sigma", @"Tau", @"Upsilon", @"Phi", @"Chi", @"Psi", @"Omega"
		};
		// GNMine does not override Equals, so Contains and IndexOf match this exact instance.
		if(outpost().modules.Contains(this)) {
			int index = outpost().modules.IndexOf(this);
			if(index >= greekAlphabet.Count) {
				return greekAlphabet[Mathf.FloorToInt((float)(index/greekAlphabet.Count))-1] + @" " + greekAlphabet[index%greekAlphabet.Count];
			} else {
				return greekAlphabet[index];
			}
		} else {
			return String.Empty;
		}
	}

	public double levelModifier() {
		return levelModifierForLevel(level);
	}

	/// <summary>
	/// Level 1 gives 10 and each further level adds 5, so level 3 gives (1 + 2 × 0.5) × 10 = 20.
	/// </summary>
	public double levelModifierForLevel(int inputLevel) {
		return (1 + ((inputLevel - 1) * 0.5)) * 10;
	}

	public bool canBeUpgraded() {
		if(level >= GNConstants.GNModuleMaximumLevel) {
			return false;
		} else {
			return true;
		}
	}

	public void upgrade() {
		level += 1;
	}
	
	/// <summary>
	/// Both the harvest amount and its financial return are computed before resourceQuantity is
	/// reduced. harvestReturnWithCount recalculates the harvest from the current quantity, so
	/// subtracting first could shrink the payout of the final harvest. Once isDepleted is set, the
	/// guard and the harvest methods return nothing, so the depletion popup appears once.
	/// </summary>
	public void incrementWithCount(int iterationCount) {
		if(!isDepleted) {
			double harvestAmountForOneMinute = standardHarvestAmountForIterationCount(iterationCount);
			double financialReturn = harvestReturnWithCount(iterationCount);

			AppDelegate.Instance.currentGame.changeMoney(financialReturn);
			resourceQuantity -= harvestAmountForOneMinute;
			// The quantity is rounded before the test, so a remainder below 0.5 already counts as
			// depleted.
			if(Mathf.RoundToInt((float)resourceQuantity) <= 0) {
				// Mine is depleted. Eject!
				isDepleted = true;
				GameObject popupObject = new GameObject(@"GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Mine Depleted"));
				popup.setSummary(GNLocalization.stringForKey("The %@ mine at %@ has been depleted, and will no longer continue to generate revenue.", name(), outpost().name));
				popup.setImage(Resources.Load<Sprite>(@"Icon_Outpost"));
				popup.show();
			}
		}
	}
	
	/// <summary>
	/// The base return is harvest × unit price. It is multiplied by (1 + politics × 0.5) and then
	/// by (1 − values × 0.5); for example politics 1 and values 0 give 1.5 times the base.
	/// </summary>
	public double harvestReturnWithCount(int iterationCount) {
		double harvestThisIteration = standardHarvestAmountForIterationCount(iterationCount);
		double financialReturn = harvestThisIteration * priceForResource(resourceID);
		double factionBonus = financialReturn * (1 + AppDelegate.Instance.currentGame.politics * 0.5);
		double valueBonus = factionBonus * (1 + (-1 * AppDelegate.Instance.currentGame.values * 0.5));
		return valueBonus;
	}
	
	public double standardHarvestAmountForIterationCount(int iterationCount) {
		return harvestAmountForLevelAndIterationCount(level,iterationCount);
	}

	/// <summary>
	/// The amount is level modifier × iterationCount × resourceScarcity, capped at the remaining
	/// quantity and floored at 0. For example, level 2 (modifier 15) over 2 iterations at scarcity
	/// 0.5 gives 15, but only 10 if 10 remain. The arithmetic runs in float, so the result carries
	/// float precision.
	/// </summary>
	public double harvestAmountForLevelAndIterationCount(int level, int iterationCount) {
		if(isDepleted) {
			return 0;
		}
		double harvestAmount = Mathf.Min((float)(levelModifierForLevel(level) * iterationCount * resourceScarcity), (float)resourceQuantity);
		harvestAmount = Mathf.Max(0, (float)harvestAmount);
		return harvestAmount;
	}

	//	Functions to communicate with outpost

	public double heightAboveNadir() {
		// elevation is the 0–1 fraction read from the height map, turned into a height by the
		// game's elevation range; heightAboveSeaLevel then subtracts the current sea level, so it
		// can be negative.
		return elevation * AppDelegate.Instance.currentGame.elevationRange;
	}
	
	public double heightAboveSeaLevel() {
		return heightAboveNadir() - AppDelegate.Instance.currentGame.seaLevel();
	}

	/// <summary>
	/// Upgrade cost grows with level and resource enum value: level 1 on resource value 0 costs (1
	/// + 0.5) × 10 × 1 = 15.
	/// </summary>
	public double upgradePrice() {
		return (1 + level * 0.5) * 10 * (((int)resourceID) + 1);
	}

	/// <summary>
	/// A level 2 mine on resource value 3 costs 2 × 4 = 8 to demolish.
	/// </summary>
	public double demolishPrice() {
		return level * (((int)resourceID) + 1);
	}

	public void OnBeforeSerialize()
	{
		establishedTimestamp = established.ToFileTimeUtc();
	}

	public void OnAfterDeserialize()
	{
		established = DateTime.FromFileTime(establishedTimestamp);
	}
}
