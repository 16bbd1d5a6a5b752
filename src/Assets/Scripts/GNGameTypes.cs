// Game settings stored in saved games as ints.
public enum GNPlanetSize {
	GNPlanetSizeTiny = 1,
	GNPlanetSizeSmall = 2,
	GNPlanetSizeNormal = 3,
	GNPlanetSizeLarge = 4,
	GNPlanetSizeHuge = 5
}

// Index into GNGame.factionNames().
public enum GNFaction {
	GNFactionGaia = 0,
	GNFactionSons = 1,
	GNFactionUNSA = 2,
	GNFactionHorizon = 3
}

// {"Unknown", "Beginner", "Normal", "Expert"}[(int)difficulty]
public enum GNGameDifficulty {
	GNGameDifficultyBeginner = 1,
	GNGameDifficultyNormal = 2,
	GNGameDifficultyExpert = 3
}

// Tresuunak modules, unlocked by victories on Damu, Aja, Ruaumoko, Asintmah, Aranyani.
public enum GNModuleType {
	GNModuleTypeDefender = 0,
	GNModuleTypeChemist = 1,
	GNModuleTypeSailor = 2,
	GNModuleTypeHealer = 3,
	GNModuleTypeTeacher = 4
}

public enum GNVideoReward {
	GNVideoRewardCreditsBoostBoth,
	GNVideoRewardCreditsBoostMines,
	GNVideoRewardCreditsBoostCulture,
	GNVideoRewardGPs
}
