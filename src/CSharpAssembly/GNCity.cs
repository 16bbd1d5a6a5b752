/*
 * Models a city site with a population, a housing capacity (habitations) and a list of facilities,
 * and derives its map size, growth and consumption rates, flood warnings, demolition price and
 * free facility slots from them. Most rates read shared game state through
 * AppDelegate.Instance.currentGame, such as biomass, politics, the sky farm, elevation range and
 * water growth. GNMoon instances are special-cased: their population is capped by habitations and
 * they consume no biomass. Facility slots come from a fixed ladder of population thresholds
 * compared against facilities.Count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GNCity : GNSite
{

  public List<GNFacility> facilities;
  public double habitations;
  public double population;
  public bool warnedAboutDrowning;
  public bool warnedAboutEvacuation;

  public GNCity() : base()
  {
    warnedAboutDrowning = false;
    warnedAboutEvacuation = false;
    population = 0;
    facilities = new List<GNFacility>();
  }

  public GNCity(string name, double xPos, double yPos) : base(name, xPos, yPos)
  {
    warnedAboutDrowning = false;
    warnedAboutEvacuation = false;
    population = 0;
    facilities = new List<GNFacility>();

    // A non-moon city starts with warnedAboutDrowning already set when the game has no planet name
    // yet or no cities yet.
    if (!(this is GNMoon))
    {
      if (AppDelegate.Instance.currentGame.planetName != string.Empty)
      {
        if (AppDelegate.Instance.currentGame.cities.Count > 0)
        {
        }
        else
        {
          warnedAboutDrowning = true;
        }
      }
      else
      {
        warnedAboutDrowning = true;
      }
    }
  }

  public override double mapRadius()
  {
    double visualPop = population;

    //don't allow sizing any larger than the city lights limit
    visualPop = Mathf.Min((float)population, (float)WorldSphere.cityLightsLimit());

    // Population is clamped to the city-lights limit and then raised to 0.3125 and rounded up; for
    // example, 1,000,000 gives 10^1.875 ≈ 74.99, which rounds up to 75 before the size modifier is
    // applied.
    return Mathf.Ceil((float)Math.Pow((float)visualPop, 0.3125f)) * GNConstants.GNPlanetSizeModifier;
  }

  public override double mapLightCount()
  {
    double visualPop = population;

    //don't allow sizing any larger than the city lights limit
    visualPop = Mathf.Min((float)population, (float)WorldSphere.cityLightsLimit());

    // Unlike mapRadius, the size modifier is applied before the exponent here; with a modifier of
    // 1, a population of 10,000 gives 10^1.8 ≈ 63.1, which rounds up to 64 lights.
    double result = Mathf.Ceil((float)Math.Pow((float)(visualPop * GNConstants.GNPlanetSizeModifier), 0.45f));
    return result;
  }

  public GNFacility addFacilityOfLevel(GNFacilityType facilityID, int level)
  {
    GNFacility newFacility = GNFacility.facilityOfTypeAndLevelInCity(facilityID, level, this);
    facilities.Add(newFacility);

    return newFacility;
  }

  public void changeHabitations(double amount)
  {
    habitations += amount;
    habitations = Mathf.Max(0, (float)habitations);
  }

  public void changePopulation(double amount)
  {
    population += amount;

    if (this is GNMoon)
    {
      // A moon can never hold more people than its habitations; the clamp to zero comes after this
      // cap.
      population = Mathf.Min((float)habitations, (float)population);
    }

    population = Mathf.Max(0, (float)population);
  }

  public double naturalPopulationGrowthRate()
  {
    // A city whose population rounds to zero does not grow, so an empty city stays empty.
    if (Mathf.Round((float)population) == 0)
    {
      return 0;
    }

    //higher biomass boosts growth, lower biomass lowers growth, 100% biomass has no effect
    //biomass ranges from 0 to 100% except this method could see biomass over 100% from higher tech levels

    //growth within the habitations, with a minimum of 0.1 per year
    double growthRate = (Mathf.Min((float)population, (float)habitations) * 0.0005);
    // With a population of 100 inside its habitations, 100 × 0.0005 = 0.05 is raised to the 0.1
    // floor.
    growthRate = Mathf.Max(0.1f, (float)growthRate);


    // Overflow is the number of people living beyond the habitations; it is zero when housing
    // suffices.
    double growthPopDanger = (Mathf.Max(0, (float)(population - habitations)));

    double biomassFactor = AppDelegate.Instance.currentGame.biomassRatio() * 2.0 - 1.0; //-1.0 .... 1.0


    // With a biomass ratio of 0.5 the factor is 0, so overflow adds nothing; below 0.5 it shrinks
    // growth.
    double extraGrowth = growthPopDanger * 0.0005 * biomassFactor;

    if (AppDelegate.Instance.currentGame.orbit.hasBuiltSkyFarm == true)
    {
      // A sky farm drops the biomass factor entirely, so overflow always adds growth.
      extraGrowth = growthPopDanger * 0.0005;
    }

    // Politics scales the total; 0 leaves it unchanged, 1 halves it, and 0.4 turns 0.75 into 0.6.
    return (growthRate + extraGrowth) * (1.0 + -1.0 * AppDelegate.Instance.currentGame.politics * 0.5);
  }

  public double naturalPopulationConsumptionRate()
  {
    //if we have a sky farm, then don't consume!
    if (AppDelegate.Instance.currentGame.orbit == null || AppDelegate.Instance.currentGame.orbit.hasBuiltSkyFarm == true || this is GNMoon)
    {
      return 0;
    }
    if (AppDelegate.Instance.currentGame.isUsingBiospheres == true)
    {
      return 0;
    }

    // Only the overflow above habitations consumes biomass.
    return Mathf.Max(0, (float)(population - habitations)) * GNConstants.GNPopulationBiomassConsumptionRate;
  }

  public bool isEvacuating()
  {
    double safetyBuffer = 10000;
    // The buffer is 10,000, or one tenth of the elevation range when that range is under 100,000;
    // for example, a range of 50,000 gives 5,000.
    if (AppDelegate.Instance.currentGame.elevationRange < 100000)
    {
      safetyBuffer = (AppDelegate.Instance.currentGame.elevationRange / 10);
    }

    //if at current sea level
    if (heightAboveSeaLevel() < safetyBuffer && AppDelegate.Instance.currentGame.waterGrowthStatus() > 0)
    {
      return true;
    }
    return false;
  }

  public bool isThreatened()
  {
    double safetyBuffer = 50000;
    if (AppDelegate.Instance.currentGame.elevationRange < 100000)
    {
      // Here the buffer is 50,000, or one twentieth of a range under 100,000. Like isEvacuating,
      // this needs a positive water growth status.
      safetyBuffer = (AppDelegate.Instance.currentGame.elevationRange / 20);
    }

    if (heightAboveSeaLevel() < safetyBuffer && AppDelegate.Instance.currentGame.waterGrowthStatus() > 0)
    {
      return true;
    }
    return false;
  }

  public bool isErisable()
  {
    if (Mathf.Round((float)population) > 0)
    {
      return true;
    }
    return false;
  }

  public bool isEquatorial()
  {
    return AWConstants.AWIsBetween(0.48, y, 0.52);
  }

  public double evacuationGroupSize()
  {
    return population * 0.01;
  }

  public override double demolishPrice()
  {
    // Even an empty city costs at least 1,000 to demolish.
    double cost = Mathf.Max(1000f, (float)population);

    //add in the cost of all the facilities for the destruction cost;
    foreach (GNFacility facility in facilities)
    {
      cost += facility.demolishPrice();
    }

    return cost;
  }

  public List<long> populationLevels()
  {
    // The ladder has 34 thresholds, and a new list is built on each call.
    List<long> levels = new List<long>() { 0L, 25L, 50L, 100L, 250L, 500L, 1000L, 2500L, 5000L, 10000L, 25000L, 50000L, 100000L, 250000L, 500000L, 1000000L, 2500000L, 5000000L, 10000000L, 25000000L, 50000000L, 100000000L, 250000000L, 500000000L, 1000000000L, 2500000000L, 5000000000L, 10000000000L, 25000000000L, 50000000000L, 100000000000L, 250000000000L, 500000000000L, 1000000000000L };
    return levels;
  }

  public bool anyFacilitiesUnderConstruction()
  {
    foreach (GNFacility facility in facilities)
    {
      // An Empty-type facility is counted as still under construction.
      if (facility.type == GNFacilityType.GNFacilityTypeEmpty)
      {
        return true;
      }
    }

    return false;
  }

  public virtual int facilitiesRemaining()
  {
    //no people, no facilities
    if (Mathf.Round((float)population) == 0 && !anyFacilitiesUnderConstruction())
      return 1;


    int facilityCounter = 0;
    // Each threshold the population reaches grants a slot; 300 reaches 0, 25, 50, 100 and 250, so
    // with 3 facilities 2 slots remain.
    foreach (long level in populationLevels())
    {
      if (population >= level)
      {
        facilityCounter += 1;
      }
    }

    return Mathf.Max(0, facilityCounter - facilities.Count);
  }

  public double facilityNextThreshold()
  {
    int facilityCounter = 0;
    // This returns the first threshold above the population whose ladder index is at least
    // facilities.Count. For a population of 300, 5 facilities give 500 and 7 facilities give
    // 2,500.
    foreach (long level in populationLevels())
    {
      if (population < level)
      {
        //did we skip any facility count levels?
        if (facilityCounter >= this.facilities.Count)
          return level;
      }
      facilityCounter += 1;
    }

    Debug.Log("ERROR: ERROR IN facilityNextThreshold");
    return 0;
  }

  public double facilityMaintenanceCost()
  {
    double cost = 0;

    foreach (GNFacility facility in facilities)
    {
      cost += facility.maintenanceCost();
    }

    return cost;
  }

  public double populationMaintenanceCost() {
    if (AppDelegate.Instance.currentGame.difficulty != GNGameDifficulty.GNGameDifficultyExpert)
      return 0;

    // On expert difficulty only, each 100,000,000 people add −1, so this cost is negative.
    return (population / 100000000.0 * -1.0);
  }
}
