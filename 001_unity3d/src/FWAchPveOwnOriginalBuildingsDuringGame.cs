/*
 * Snapshots Blue's towers at Start and fails if any of them is later named in an OccupyTower
 * event. Reaching Win without that succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOwnOriginalBuildingsDuringGame : FWAchievementBase
{
    /// <summary>
    /// A copy made in Start, so later changes to TowersManager's list do not alter it. It stays
    /// null until Start runs, and HandleEvent needs it on the first capture.
    /// </summary>
    List<GameObject> originalTowerList;
    public FWAchPveOwnOriginalBuildingsDuringGame()
    {
        AchievementType = FWAchievementType.PveOwnOriginalBuildingsDuringGame;
    }

    public override void Start()
    {
        base.Start();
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
                // Membership is by GameObject reference, whichever faction took the tower.
                if (originalTowerList.Contains(tower))
                {
                    Succeed = false;
                    Failed = true;
                    Logs.Log("FWAchPveOwnOriginalBuildingsDuringGame Failed !!!!",LogLevel.NORMAL);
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
