/*
 * Succeeds when, after an upgrade, a capture or a win, Blue's tower list holds at least one
 * technology tower. Start and Update only forward to the empty base hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOwnOneTechnologyTower : FWAchievementBase
{
    public FWAchPveOwnOneTechnologyTower()
    {
        AchievementType = FWAchievementType.PveOwnOneTechnologyTower;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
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
        if (eventType == PVEAchievementEventType.UpgradeTower || eventType == PVEAchievementEventType.OccupyTower || eventType == PVEAchievementEventType.Win)
        {
            List<GameObject> towerList = TowersManager.GetInstance().GetTowersforFaction(FWUIFactionColor.Blue);
            if (towerList != null && towerList.Count > 0)
            {
                // The loop does not break, so with two technology towers the success lines and the
                // log run twice. The result is the same either way.
                foreach (GameObject keyGa in towerList)
                {
                    TowerEntity entity = keyGa.GetComponent<TowerEntity>();
                    if (entity.towerInfo.faction == FWUIFactionColor.Blue && entity.towerInfo.type == FWUITowerType.TechnologyTower)
                    {
                        Succeed = true;
                        Failed = false;
                        Logs.Log("FWAchPveOwnOneTechnologyTower achieved !!!",LogLevel.NORMAL);
                    }
                }
            }
        }
    }
}
