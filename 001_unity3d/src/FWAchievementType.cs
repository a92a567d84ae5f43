/// <summary>
/// Achievement kinds. The controller casts config integers to this enum, so each number here must
/// match the level config. None is -1.
/// </summary>
public enum FWAchievementType
{
    None = -1,
    PveWinTheGame = 0,
    PveWipeOutAllEnemiesAndWin = 1,
    PveProtectAttackTowerTillWin = 2,
    PveOwnOriginalBuildingsDuringGame = 3,
    PveOccupyAllBuildings = 4,
    PveWinTheGameInTime = 5,
    PveAttackAndOccupyOneAttackTower = 6,
    PveOccupyAllCrownBuildings = 7,
    PveOwnOriginalBuildingsTillWin = 8,
    PveAllBuildingsNotBeOccupiedDuringGame = 9,
    PveOwnFiveTopLevelBuildings = 10,
    PveOwnOneTechnologyTower = 11,
    PveOwnOneTopLevelTechnologyTower = 12,
    PveOwnOneTopLevelAttackTower = 13,
    PveOwnTwoTopLevelAttackTower = 14,
    PveOwnOneTopLevelAttackTowerWhenWin = 15,
    PveOwnThreeTopLevelBuildings = 16,
    PveOwnTwoTopLevelBuildings = 17,
    PveCrownScoreTo300PointsAndWin = 18,
    PveWipeOutAllEnemiesBySelf = 19
}
