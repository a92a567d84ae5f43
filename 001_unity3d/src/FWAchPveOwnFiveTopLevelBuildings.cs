/*
 * Counts Blue-owned top-level towers after each UpgradeTower, OccupyTower or Win event and
 * succeeds once five are found. Fail or Quit fails it and freezes the outcome. Top level depends
 * on type: a TechnologyTower must be at TowerLevel_4, and every other type at TowerLevel_2. The
 * Start and Update overrides only forward to the base class.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************
 * 拥有5座顶级建筑
 ************************************************/ 
public class FWAchPveOwnFiveTopLevelBuildings : FWAchievementBase
{

    public FWAchPveOwnFiveTopLevelBuildings()
    {
        AchievementType = FWAchievementType.PveOwnFiveTopLevelBuildings;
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
        if (eventType == PVEAchievementEventType.UpgradeTower || eventType == PVEAchievementEventType.OccupyTower
            || eventType == PVEAchievementEventType.Win)
        {
            CheckAchieved();
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Reads the current Blue towers from the manager on every check instead of keeping a running
    /// count, so a tower lost between checks simply lowers the next count.
    /// </summary>
    private void CheckAchieved()
    {
        List<GameObject> ownedTowerList = TowersManager.GetInstance().GetTowersforFaction(FWUIFactionColor.Blue);
        int ownedTopLevelTowerCount = 0;
        // With fewer than five Blue towers the count cannot reach five, so the scan is skipped and
        // the outcome stays open.
        if (ownedTowerList != null && ownedTowerList.Count >= 5)
        {
            foreach (GameObject go in ownedTowerList)
            {
                TowerEntity tEntity = go.GetComponent<TowerEntity>();
                if (tEntity.towerInfo.faction == FWUIFactionColor.Blue)
                {
                    if (tEntity.towerInfo.type == FWUITowerType.TechnologyTower)
                    {
                        if (tEntity.towerInfo.level == FWUITowerLevel.TowerLevel_4)
                        {
                            ownedTopLevelTowerCount++;
                            // Stops counting at five. For example, with seven qualifying towers
                            // the loop breaks on the fifth.
                            if (ownedTopLevelTowerCount >= 5)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (tEntity.towerInfo.level == FWUITowerLevel.TowerLevel_2)
                        {
                            ownedTopLevelTowerCount++;
                            if (ownedTopLevelTowerCount >= 5)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            if (ownedTopLevelTowerCount >= 5)
            {
                // Only Succeed is set here, and Failed is left as it was.
                Succeed = true;
                Logs.Log(" FWAchPveOwnFiveTopLevelBuildings Achieved !!!");
            }
        }
    }
}
