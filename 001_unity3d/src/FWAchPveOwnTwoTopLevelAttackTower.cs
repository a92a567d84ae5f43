/*
 * Succeeds once Blue holds two attack towers at TowerLevel_2, checked after each upgrade, capture
 * and win. Towers of other types never count.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOwnTwoTopLevelAttackTower : FWAchievementBase
{
    public FWAchPveOwnTwoTopLevelAttackTower()
    {
        AchievementType = FWAchievementType.PveOwnTwoTopLevelAttackTower;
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
    /// Counts matching towers and stops at two. Example: attack L2, tech L2, attack L1, attack L2
    /// give 1, 1, 1, 2, so success. A list of fewer than two towers is skipped, since it cannot
    /// reach the count. Failed is left as it is.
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
                if (entity.towerInfo.faction == FWUIFactionColor.Blue && entity.towerInfo.type == FWUITowerType.AttackTower && entity.towerInfo.level == FWUITowerLevel.TowerLevel_2)
                {
                    ++i;
                    if (i >= 2)
                    {
                        break;
                    }
                }
            }
            if (i >= 2)
            {
                Succeed = true;
                Logs.Log(" FWAchPveOwnTwoTopLevelAttackTower Achieved !!!",LogLevel.NORMAL);
            }
        }
    }
}
