/*
 * Counts Blue's top-level buildings after upgrades, captures and wins, and succeeds at two.
 * Failure comes only from Fail or Quit, since the count only ever sets Succeed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOwnTwoTopLevelBuildings : FWAchievementBase
{
    public FWAchPveOwnTwoTopLevelBuildings()
    {
        AchievementType = FWAchievementType.PveOwnTwoTopLevelBuildings;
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

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Top level means TowerLevel_4 for attack towers and TowerLevel_2 for any other type. The loop
    /// breaks once two are counted. Example: attack L2, attack L4, tech L1, other L2 count 0, 1, 1,
    /// 2, so success. With fewer than two Blue towers the scan is skipped.
    /// </summary>
    private void CheckAchieved()
    {
        List<GameObject> towerList = TowersManager.GetInstance().GetTowersforFaction(FWUIFactionColor.Blue);
        if (towerList != null && towerList.Count >= 2)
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
                            if (i >= 2)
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
                            if (i >= 2)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            if (i >= 2)
            {
                Succeed = true;
                Logs.Log(" FWAchPveOwnTwoTopLevelBuildings Achieved !!!",LogLevel.NORMAL);
            }
        }
    }
}
