/*
 * Succeeds when an upgrade or capture event names a tower that is now a Blue technology tower at
 * TowerLevel_2. It looks only at the tower passed in the event and never scans the tower list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOwnOneTopLevelTechnologyTower : FWAchievementBase
{
    public FWAchPveOwnOneTopLevelTechnologyTower()
    {
        AchievementType = FWAchievementType.PveOwnOneTopLevelTechnologyTower;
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
        // Win is not handled here, so a qualifying tower that gets no upgrade or capture event
        // never triggers success.
        if (eventType == PVEAchievementEventType.UpgradeTower || eventType == PVEAchievementEventType.OccupyTower)
        {
            if (param != null && param.ContainsKey("Tower") && param["Tower"] != null)
            {
                GameObject tower = (GameObject)param["Tower"];
                TowerEntity entity = tower.GetComponent<TowerEntity>();
                if (entity.towerInfo.faction == FWUIFactionColor.Blue && entity.towerInfo.type == FWUITowerType.TechnologyTower && entity.towerInfo.level == FWUITowerLevel.TowerLevel_2)
                {
                    Succeed = true;
                    Failed = false;
                    Logs.Log("FWAchPveOwnOneTopLevelTechnologyTower achieved !!!",LogLevel.NORMAL);
                }
            }
        }
    }
}
