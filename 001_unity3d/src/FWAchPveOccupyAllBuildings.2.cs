/*
 * Each time an OccupyTower event leaves a tower in Blue hands, checks whether Blue still has any
 * enemy towers. No enemy towers left means success.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOccupyAllBuildings : FWAchievementBase
{
    public FWAchPveOccupyAllBuildings()
    {
        AchievementType = FWAchievementType.PveOccupyAllBuildings;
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
                    // A null or empty enemy list counts as everything taken. The guard above
                    // ignores all later events, so the first Blue capture made while enemy towers
                    // still stand fails the achievement for the rest of the level.
                    if (enemyTowers != null && enemyTowers.Count > 0)
                    {
                        Succeed = false;
                        Failed = true;
                    }
                    else
                    {
                        Succeed = true;
                        Failed = false;
                        Logs.Log("FWAchPveOccupyAllBuildings achieved !!!",LogLevel.NORMAL);
                    }
                }
            }
        }
    }
}
