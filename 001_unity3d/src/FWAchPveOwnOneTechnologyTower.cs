/*
 * Succeeds when a ChangeTowerType or OccupyTower event reports a tower that is now Blue and of
 * TechnologyTower type. Fail or Quit fails it, and after either outcome later events are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************
 * 拥有一座科技塔
 ************************************************/ 
public class FWAchPveOwnOneTechnologyTower : FWAchievementBase
{
    public FWAchPveOwnOneTechnologyTower()
    {
        AchievementType = FWAchievementType.PveOwnOneTechnologyTower;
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

        if (eventType == PVEAchievementEventType.ChangeTowerType || eventType == PVEAchievementEventType.OccupyTower)
        {
            // Events without a non-null "Tower" entry in param are passed over without changing
            // the outcome.
            if (param != null && param.ContainsKey("Tower") && param["Tower"] != null)
            {
                GameObject tower = (GameObject)param["Tower"];
                TowerEntity tEntity = tower.GetComponent<TowerEntity>();
                // The level is not checked, so a technology tower of any tier counts.
                if (tEntity.towerInfo.faction == FWUIFactionColor.Blue && tEntity.towerInfo.type == FWUITowerType.TechnologyTower)
                {
                    Succeed = true;
                    Failed = false;
                    Logs.Log("FWAchPveOwnOneTechnologyTower achieved !!!");
                }
            }
        }
    }
}
