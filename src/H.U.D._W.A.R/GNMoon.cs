/*
 * A moon is a GNCity placed at position 0,0 with a fixed elevation, whose facility capacity comes
 * from its size.
 */
using System;
using UnityEngine;

[Serializable]
public class GNMoon : GNCity
{
	public GNPlanetSize size;

	public GNMoon() {
	}

	public GNMoon(string name) : base(name, 0, 0) {
		elevation = 1000000000;
	}

	public Sprite moonMap() {
		return Resources.Load<Sprite>(@"Icon_Moon");
	}

	public override int facilitiesRemaining() {
		// Capacity is three facilities per step of the size enum's integer value, less those
		// already built; for example value 2 with one facility leaves 5. The result goes negative
		// if more facilities exist than the size allows.
		return (3 * (int)size) - facilities.Count;
	}
}
