/*
 * Decides the outcome only on Win: it succeeds if any Blue AttackTower at TowerLevel_2 exists at
 * that moment, and otherwise fails. Fail or Quit also fails it, and after either outcome later
 * events are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************
 * 在胜利时拥有一座顶级攻击塔
 ************************************************/
public class FWAchPveOwnOneTopLevelAttackTowerWhenWin : FWAchievementBase
{
    public FWAchPveOwnOneTopLevelAttackTowerWhenWin()
    {
        AchievementType = FWAchievementType.PveOwnOneTopLevelAttackTowerWhenWin;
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
        if (eventType == PVEAchievementEventType.Win)
        {
            // The manager's list is filtered by type only here; faction and level are tested per
            // tower in the loop below.
            List<GameObject> towerList = TowersManager.GetInstance().GetTowersForType(FWUITowerType.AttackTower);
            if(towerList != null && towerList.Count > 0)
            {
                foreach(GameObject go in towerList)
                {
                    TowerEntity tEntity = go.GetComponent<TowerEntity>();
                    if (tEntity.towerInfo.faction == FWUIFactionColor.Blue && tEntity.towerInfo.type == FWUITowerType.AttackTower
                        && tEntity.towerInfo.level == FWUITowerLevel.TowerLevel_2)
                    {
                        Succeed = true;
                        Failed = false;
                        // Returning on the first match keeps the failure assignments after the
                        // loop from running.
                        return;
                    }
                }
                Succeed = false;
                Failed = true;
            }
            else
            {
                // A null or empty list means there is no attack tower at all, so the Win ends in
                // failure.
                Succeed = false;
                Failed = true;
            }
        }
    }
}
