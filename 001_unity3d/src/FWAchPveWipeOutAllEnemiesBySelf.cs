/*
 * Fails when an enemy faction is wiped out by a side other than Blue. On each capture that leaves
 * a tower non-Blue, it checks whether the tower's previous faction, if not Colourless, still has
 * towers. With neither towers nor soldiers left, it fails at once. If that faction still has
 * soldiers, it is marked. Marks are re-checked on every event, and Win fails if any mark remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveWipeOutAllEnemiesBySelf : FWAchievementBase
{
    /// <summary>
    /// Factions with no towers but surviving soldiers; a faction marked again stays marked.
    /// </summary>
    private readonly Dictionary<FWUIFactionColor, bool> mayFailedDic = new Dictionary<FWUIFactionColor, bool>();

    public FWAchPveWipeOutAllEnemiesBySelf()
    {
        AchievementType = FWAchievementType.PveWipeOutAllEnemiesBySelf;
    }

    public override void HandleEvent(PVEAchievementEventType eventType, Dictionary<string, object> param)
    {
        if (eventType == PVEAchievementEventType.Fail || eventType == PVEAchievementEventType.Quit)
        {
            Succeed = false;
            Failed = true;
        }

        // Runs before the guard, so a marked faction whose soldier count drops to zero turns even
        // an earlier success into failure.
        foreach (KeyValuePair<FWUIFactionColor, bool> keyValuePair in mayFailedDic)
        {
            if (keyValuePair.Value)
            {
                int count = TowersManager.GetInstance().GetFactionSoldierCount(keyValuePair.Key);
                if (count == 0)
                {
                    Succeed = false;
                    Failed = true;
                    return;
                }
            }
        }

        if (Succeed || Failed)
        {
            return;
        }
        base.HandleEvent(eventType, param);
        if (eventType == PVEAchievementEventType.OccupyTower)
        {
            if (param != null && param.ContainsKey("Tower") && param["Tower"] != null)
            {
                GameObject ga = (GameObject)param["Tower"];
                TowerEntity entity = ga.GetComponent<TowerEntity>();
                // Only captures that leave the tower with a faction other than Blue are
                // considered.
                if (entity.towerInfo.faction != FWUIFactionColor.Blue && entity.towerInfo.preFaction != FWUIFactionColor.Colourless)
                {
                    List<GameObject> list = TowersManager.GetInstance().GetTowersforFaction(entity.towerInfo.preFaction);
                    if (list == null || list.Count == 0)
                    {
                        int count = TowersManager.GetInstance().GetFactionSoldierCount(entity.towerInfo.preFaction);
                        if (count == 0)
                        {
                            Succeed = false;
                            Failed = true;
                        }
                        else
                        {
                            // The indexer sets rather than adds, so marking the same faction twice
                            // does not throw.
                            mayFailedDic[entity.towerInfo.preFaction] = true;
                        }
                    }
                }
            }
        }
        else if (eventType == PVEAchievementEventType.Win)
        {
            // Any mark left at Win means failure, even if that faction's soldiers are still alive.
            foreach (KeyValuePair<FWUIFactionColor, bool> keyValuePair in mayFailedDic)
            {
                if (keyValuePair.Value)
                {
                    Succeed = false;
                    Failed = true;
                    return;
                }
            }
            Succeed = true;
            Failed = false;
        }
    }
}
