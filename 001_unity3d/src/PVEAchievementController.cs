/*
 * Unity component that builds a level's achievements in Awake from the level config. It then
 * passes Unity's Start and Update, and every PVE achievement event, on to each of them. Key 1 is
 * always the plain win and key 2 the timed win. Key 3, when present, holds the achievement chosen
 * by the config. Awake runs before Start, so the achievements exist before their own Start calls
 * snapshot towers. All of them then see the same events in dictionary order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVEAchievementController : MonoBehaviour
{
    /// <summary>
    /// Keyed by slot, 1 to 3, not by achievement type.
    /// </summary>
    public Dictionary<int, FWAchievementBase> AchievementDic { get; private set; }
    public int CurrentLevelId { get; set; }

    private void Awake()
    {
        CurrentLevelId = PVEManager.Instance.CurrentLevelId;
        AchievementDic = new Dictionary<int, FWAchievementBase>();
        InitAchievementDic();
    }

    /// <summary>
    /// Forwards one event to every achievement with the same parameter dictionary. Each achievement
    /// decides for itself whether the event matters.
    /// </summary>
    public void HandleEvent(PVEAchievementEventType eventType, Dictionary<string, object> param)
    {
        foreach (KeyValuePair<int,FWAchievementBase> keyValuePair in AchievementDic)
        {
            keyValuePair.Value.HandleEvent(eventType, param);
        }
    }

    private void InitAchievementDic()
    {
        // Expected layout is three integers: index 1 is the time limit in seconds and index 2 an
        // FWAchievementType value. Index 0 is not read here.
        int[] idarray = PVELevelsConfig.Instance.GetAchievementsByLevelId(CurrentLevelId);
        // Any other length leaves the dictionary empty, so the level has no achievements and all
        // forwarding does nothing.
        if (idarray.Length == 3)
        {
            AchievementDic.Add(1, new FWAchPveWinTheGame());
            AchievementDic.Add(2, new FWAchPveWinTheGameInTime(idarray[1]));
            // Example: {4, 180, 7} gives a 180-second timer and FWAchPveOccupyAllCrownBuildings at
            // key 3. Values with no case, such as 0, 5 or -1, add nothing and leave only keys 1
            // and 2.
            switch ((FWAchievementType)idarray[2])
            {
                case FWAchievementType.PveAllBuildingsNotBeOccupiedDuringGame:
                    AchievementDic.Add(3, new FWAchPveAllBuildingsNotBeOccupiedDuringGame());
                    break;
                case FWAchievementType.PveAttackAndOccupyOneAttackTower:
                    AchievementDic.Add(3, new FWAchPveAttackAndOccupyOneAttackTower());
                    break;
                case FWAchievementType.PveCrownScoreTo300PointsAndWin:
                    AchievementDic.Add(3, new FWAchPveCrownScoreTo300PointsAndWin());
                    break;
                case FWAchievementType.PveOccupyAllBuildings:
                    AchievementDic.Add(3, new FWAchPveOccupyAllBuildings());
                    break;
                case FWAchievementType.PveOccupyAllCrownBuildings:
                    AchievementDic.Add(3, new FWAchPveOccupyAllCrownBuildings());
                    break;
                case FWAchievementType.PveOwnFiveTopLevelBuildings:
                    AchievementDic.Add(3, new FWAchPveOwnFiveTopLevelBuildings());
                    break;
                case FWAchievementType.PveOwnOneTechnologyTower:
                    AchievementDic.Add(3, new FWAchPveOwnOneTechnologyTower());
                    break;
                case FWAchievementType.PveOwnOneTopLevelAttackTower:
                    AchievementDic.Add(3, new FWAchPveOwnOneTopLevelAttackTower());
                    break;
                case FWAchievementType.PveOwnOneTopLevelAttackTowerWhenWin:
                    AchievementDic.Add(3, new FWAchPveOwnOneTopLevelAttackTowerWhenWin());
                    break;
                case FWAchievementType.PveOwnOneTopLevelTechnologyTower:
                    AchievementDic.Add(3, new FWAchPveOwnOneTopLevelTechnologyTower());
                    break;
                case FWAchievementType.PveOwnOriginalBuildingsDuringGame:
                    AchievementDic.Add(3, new FWAchPveOwnOriginalBuildingsDuringGame());
                    break;
                case FWAchievementType.PveOwnOriginalBuildingsTillWin:
                    AchievementDic.Add(3, new FWAchPveOwnOriginalBuildingsTillWin());
                    break;
                case FWAchievementType.PveOwnThreeTopLevelBuildings:
                    AchievementDic.Add(3, new FWAchPveOwnThreeTopLevelBuildings());
                    break;
                case FWAchievementType.PveOwnTwoTopLevelAttackTower:
                    AchievementDic.Add(3, new FWAchPveOwnTwoTopLevelAttackTower());
                    break;
                case FWAchievementType.PveOwnTwoTopLevelBuildings:
                    AchievementDic.Add(3, new FWAchPveOwnTwoTopLevelBuildings());
                    break;
                case FWAchievementType.PveProtectAttackTowerTillWin:
                    AchievementDic.Add(3, new FWAchPveProtectAttackTowerTillWin());
                    break;
                case FWAchievementType.PveWipeOutAllEnemiesAndWin:
                    AchievementDic.Add(3, new FWAchPveWipeOutAllEnemiesAndWin());
                    break;
                case FWAchievementType.PveWipeOutAllEnemiesBySelf:
                    AchievementDic.Add(3, new FWAchPveWipeOutAllEnemiesBySelf());
                    break;
            }
        }
    }
    /// <summary>
    /// Runs each achievement's Start once. The tower-snapshot achievements rely on this happening
    /// before any capture event is forwarded.
    /// </summary>
    private void Start()
    {
        foreach (KeyValuePair<int, FWAchievementBase> keyValuePair in AchievementDic)
        {
            keyValuePair.Value.Start();
        }
    }

    /// <summary>
    /// Ticks every achievement each frame; the timed achievement advances its timer here.
    /// </summary>
    private void Update()
    {
        foreach (KeyValuePair<int, FWAchievementBase> keyValuePair in AchievementDic)
        {
            keyValuePair.Value.Update();
        }
    }
}
