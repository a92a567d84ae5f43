/*
 * After each capture that leaves a tower Blue, scans Blue's remaining enemy towers for crown
 * towers. None left means success and any left means failure. Both outcomes stick, because later
 * events stop at the guard.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOccupyAllCrownBuildings : FWAchievementBase
{
    public FWAchPveOccupyAllCrownBuildings()
    {
        AchievementType = FWAchievementType.PveOccupyAllCrownBuildings;
    }

    public override void HandleEvent(PVEAchievementEventType eventType, Dictionary<string, object> param)
    {
        if (eventType == PVEAchievementEventType.Fail || eventType == PVEAchievementEventType.Quit)
        {
            Succeed = false;
            Failed = true;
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
                GameObject tower = (GameObject)param["Tower"];
                TowerEntity entity = tower.GetComponent<TowerEntity>();
                if (entity.towerInfo.faction == FWUIFactionColor.Blue)
                {
                    List<GameObject> enemyTowers = TowersManager.GetInstance().GetEnemyTowers(FWUIFactionColor.Blue);
                    if (enemyTowers != null && enemyTowers.Count > 0)
                    {
                        // Returns on the first crown tower found and skips the success lines
                        // below. A null or empty enemy list falls through to success. Example:
                        // enemies holding two plain towers and no crown tower still give success.
                        foreach (GameObject keyGa in enemyTowers)
                        {
                            TowerEntity ent = keyGa.GetComponent<TowerEntity>();
                            if (ent.towerInfo.isCrownTower)
                            {
                                Succeed = false;
                                Failed = true;
                                return;
                            }
                        }
                    }
                    Succeed = true;
                    Failed = false;
                    Logs.Log("FWAchPveOccupyAllCrownBuildings achieved !!!",LogLevel.NORMAL);
                }
            }
        }
    }
}
