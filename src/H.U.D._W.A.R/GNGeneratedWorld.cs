/*
 * Serializable data holder for a generated planet's name, size, climate and elevation parameters
 * and its list of moons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GNGeneratedWorld
{
    public string planetName;
    public GNPlanetSize planetSize;
    public double elevationRange;
    public double idealSeaLevel;
    public double baseHeat;
    public double airPressure;
    public double oxygenContent;
    public double baseSeaLevel;
    public List<GNMoon> moons;
}
