/*
 * Recounts Blue's top-level towers after every upgrade, capture or win, and succeeds once five are
 * found. CheckAchieved only ever sets Succeed, so failure can come only from Fail or Quit.
 */
using System.Collections.Generic;
using UnityEngine;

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
        if (eventType == PVEAchievementEventType.UpgradeTower || eventType == PVEAchievementEventType.OccupyTower || eventType == PVEAchievementEventType.Win)
        {
            CheckAchieved();
        }
    }

    /// <summary>
    /// Counts attack towers at TowerLevel_4 and towers of every other type at TowerLevel_2, and
    /// stops at five. Example: attack L4, attack L2, tech L2 and three other L2 towers count
    /// 1+0+1+1+1+1 = 5, which succeeds. Change one of those L2 towers to L1 and the count is 4.
    /// </summary>
    private void CheckAchieved()
    {
        List<GameObject> towerList = TowersManager.GetInstance().GetTowersforFaction(FWUIFactionColor.Blue);
        // With fewer than five Blue towers the threshold cannot be reached, so the scan is
        // skipped.
        if (towerList != null && towerList.Count >= 5)
        {
            int i = 0;
            foreach (GameObject keyGa in towerList)
            {
                TowerEntity entity = keyGa.GetComponent<TowerEntity>();
                if (entity.towerInfo.faction == FWUIFactionColor.Blue)
                {
                    if (entity.towerInfo.type == FWUITowerType.AttackTower)
                    {
                        if (entity.towerInfo.level == FWUITowerLevel.TowerLevel_4)
                        {
                            ++i;
                            if (i >= 5)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (entity.towerInfo.level == FWUITowerLevel.TowerLevel_2)
                        {
                            ++i;
                            if (i >= 5)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            if (i >= 5)
            {
                Succeed = true;
                Logs.Log(" FWAchPveOwnFiveTopLevelBuildings Achieved !!!",LogLevel.NORMAL);
            }
        }
    }
}
