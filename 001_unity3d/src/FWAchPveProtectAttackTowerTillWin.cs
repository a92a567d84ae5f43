/*
 * Remembers Blue's attack towers at Start. On every capture anywhere, it fails if any of them no
 * longer belongs to Blue; a Win that comes first succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveProtectAttackTowerTillWin : FWAchievementBase
{
    /// <summary>
    /// Filled in Start and read by HandleEvent, so Start must run before the first OccupyTower
    /// event.
    /// </summary>
    private List<GameObject> myAttackTowerList;

    public FWAchPveProtectAttackTowerTillWin()
    {
        AchievementType = FWAchievementType.PveProtectAttackTowerTillWin;
    }

    public override void Start()
    {
        base.Start();
        myAttackTowerList = new List<GameObject>();
        // Keeps only towers that are Blue and of attack type at Start. Attack towers Blue gains
        // later are not protected.
        List<GameObject> attackers = TowersManager.GetInstance().GetTowersForType(FWUITowerType.AttackTower);
        if (attackers != null && attackers.Count > 0)
        {
            foreach (GameObject ga in attackers)
            {
                TowerEntity entity = ga.GetComponent<TowerEntity>();
                if (entity.towerInfo.faction == FWUIFactionColor.Blue && entity.towerInfo.type == FWUITowerType.AttackTower)
                {
                    myAttackTowerList.Add(ga);
                }
            }
        }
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
            // Each capture re-checks the whole saved list, not the captured tower, so a loss is
            // seen on the next capture event of any tower.
            foreach (GameObject keyGa in myAttackTowerList)
            {
                TowerEntity towerEntity = keyGa.GetComponent<TowerEntity>();
                if (towerEntity.towerInfo.faction != FWUIFactionColor.Blue)
                {
                    Succeed = false;
                    Failed = true;
                    Logs.Log("FWAchPveProtectAttackTowerTillWin Failed !!!",LogLevel.NORMAL);
                    break;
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
