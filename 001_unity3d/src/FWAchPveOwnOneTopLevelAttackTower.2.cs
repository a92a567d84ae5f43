/*
 * Re-scans Blue's towers after upgrades, captures and wins, and succeeds once it finds an attack
 * tower at TowerLevel_2. Start and Update add nothing to the base.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveOwnOneTopLevelAttackTower : FWAchievementBase
{
    public FWAchPveOwnOneTopLevelAttackTower()
    {
        AchievementType = FWAchievementType.PveOwnOneTopLevelAttackTower;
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
            CheckAchieved();
        }
    }

    /// <summary>
    /// Only Succeed is set here. Failed is already false, because HandleEvent returns earlier when
    /// it is true. The scan stops at the first matching tower. A null or empty list leaves the
    /// state unchanged.
    /// </summary>
    private void CheckAchieved()
    {
        List<GameObject> towerList = TowersManager.GetInstance().GetTowersforFaction(FWUIFactionColor.Blue);
        if (towerList != null && towerList.Count > 0)
        {
            foreach (GameObject keyGa in towerList)
            {
                TowerEntity entity = keyGa.GetComponent<TowerEntity>();
                if (entity.towerInfo.faction == FWUIFactionColor.Blue && entity.towerInfo.type == FWUITowerType.AttackTower && entity.towerInfo.level == FWUITowerLevel.TowerLevel_2)
                {
                    Succeed = true;
                    Logs.Log(" FWAchPveOwnOneTopLevelAttackTower Achieved !!!",LogLevel.NORMAL);
                    break;
                }
            }
        }
    }
}
