// Satellites in GNOrbit.infoForSatelliteType order; mine resources by research price ((int)resource * 2000, Carbon free).
public enum GNSatelliteType {
	GNSatelliteTypeSpaceElevator = 0,
	GNSatelliteTypeSoletta = 1,
	GNSatelliteTypeSkyFarm = 2,
	GNSatelliteTypeLagrangeAcademy = 3,
	GNSatelliteTypeOrbitalSurveyor = 4
}

public enum GNMineResource {
	GNMineResourceCarbon = 0,
	GNMineResourceIron = 1,
	GNMineResourceSilver = 2,
	GNMineResourcePalladium = 3,
	GNMineResourceRhodium = 4,
	GNMineResourceNitrogen = 5,
	GNMineResourceWater = 6
}
