/*
 * Maps each achievement type to the Chinese description text shown for it. Also holds a static
 * nested dictionary of int-keyed flags that stays null until assigned. The lookup is a plain
 * switch with no state, so it can be called before any level loads.
 */
using System.Collections.Generic;

public class PVEAchievementInfo
{
    /// <summary>
    /// Outer int keys map to inner dictionaries of int to bool; nothing in this class fills or
    /// reads it.
    /// </summary>
    public static Dictionary<int, Dictionary<int, bool>> AchievementsDictionary;

    public static string GetAchieveDescriptionByType(FWAchievementType achType)
    {
        // Starts empty and is overwritten by every branch, including default.
        string result = string.Empty;
        switch (achType)
        {
            case FWAchievementType.PveWinTheGame:
                result = "获得胜利";
                break;
            case FWAchievementType.PveWipeOutAllEnemiesAndWin:
                result = "消灭所有敌人获得胜利";
                break;
            case FWAchievementType.PveProtectAttackTowerTillWin:
                result = "成功守护防御塔直至获得胜利";
                break;
            case FWAchievementType.PveOwnOriginalBuildingsDuringGame:
                result = "起始建筑没有被攻占过";
                break;
            case FWAchievementType.PveOccupyAllBuildings:
                result = "占领所有建筑";
                break;
            // This text starts with the seconds unit and has no number. The method has no access
            // to the time limit, so a caller has to supply it.
            case FWAchievementType.PveWinTheGameInTime:
                result = "s内获得胜利";
                break;
            case FWAchievementType.PveAttackAndOccupyOneAttackTower:
                result = "攻占一座防御塔";
                break;
            case FWAchievementType.PveOccupyAllCrownBuildings:
                result = "占领所有皇冠建筑";
                break;
            case FWAchievementType.PveOwnOriginalBuildingsTillWin:
                result = "初始建筑没有被攻占获得胜利";
                break;
            case FWAchievementType.PveAllBuildingsNotBeOccupiedDuringGame:
                result = "整局游戏中没有建筑被攻陷过";
                break;
            case FWAchievementType.PveOwnFiveTopLevelBuildings:
                result = "拥有5座顶级建筑";
                break;
            case FWAchievementType.PveOwnOneTechnologyTower:
                result = "拥有一座祭坛";
                break;
            case FWAchievementType.PveOwnOneTopLevelTechnologyTower:
                result = "拥有一座顶级的祭坛";
                break;
            case FWAchievementType.PveOwnOneTopLevelAttackTower:
                result = "拥有1座顶级的防御塔";
                break;
            case FWAchievementType.PveOwnTwoTopLevelAttackTower:
                result = "拥有两座顶级的防御塔";
                break;
            case FWAchievementType.PveOwnOneTopLevelAttackTowerWhenWin:
                result = "胜利时拥有1座顶级的防御塔";
                break;
            case FWAchievementType.PveOwnThreeTopLevelBuildings:
                result = "拥有3个顶级建筑";
                break;
            case FWAchievementType.PveOwnTwoTopLevelBuildings:
                result = "拥有2个顶级建筑";
                break;
            case FWAchievementType.PveCrownScoreTo300PointsAndWin:
                result = "皇冠积分达到300分获得胜利";
                break;
            case FWAchievementType.PveWipeOutAllEnemiesBySelf:
                result = "亲自消灭所有敌人";
                break;
            // None, and any value outside the enum, give an empty string rather than an exception.
            default:
                result = "";
                break;
        }
        return result;
    }
}
