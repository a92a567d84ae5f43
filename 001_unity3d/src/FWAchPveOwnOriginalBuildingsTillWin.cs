/*
 * Records Blue's towers when Start runs and fails the achievement if an OccupyTower event names
 * one of them. A Win that comes first counts as success.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOwnOriginalBuildingsTillWin : FWAchievementBase
{
    List<GameObject> originalTowerList;

    public FWAchPveOwnOriginalBuildingsTillWin()
    {
        AchievementType = FWAchievementType.PveOwnOriginalBuildingsTillWin;
    }

    public override void Start()
    {
        base.Start();
        // Copies the list so the snapshot keeps the starting set. Start must run before any
        // capture event, because HandleEvent reads this list.
        originalTowerList = new List<GameObject>(TowersManager.GetInstance().GetTowersforFaction(FWUIFactionColor.Blue));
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
                // Any capture of a starting tower fails the achievement; the tower's new faction
                // is not checked.
                if (originalTowerList.Contains(tower))
                {
                    Succeed = false;
                    Failed = true;
                    Logs.Log("FWAchPveOwnOriginalBuildingsTillWin Failed !!!!",LogLevel.NORMAL);
                }
            }
        }
        else if (eventType == PVEAchievementEventType.Win)
        {
            Succeed = true;
            Failed = false;
        }
    }
}
