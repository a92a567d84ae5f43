/*
 * Succeeds when an UpgradeTower or OccupyTower event reports a Blue AttackTower at TowerLevel_2.
 * Fail or Quit fails it, and after either outcome the result is frozen.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************
 * 拥有一座顶级攻击塔
 ************************************************/
public class FWAchPveOwnOneTopLevelAttackTower : FWAchievementBase
{
    public FWAchPveOwnOneTopLevelAttackTower()
    {
        AchievementType = FWAchievementType.PveOwnOneTopLevelAttackTower;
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
        if (eventType == PVEAchievementEventType.UpgradeTower || eventType == PVEAchievementEventType.OccupyTower)
        {
            // The tower arrives in param under the key "Tower" as a GameObject. Without that entry
            // the event changes nothing.
            if (param != null && param.ContainsKey("Tower") && param["Tower"] != null)
            {
                GameObject tower = (GameObject)param["Tower"];
                TowerEntity tEntity = tower.GetComponent<TowerEntity>();
                // Only the tower named in the event is examined, not every tower the player owns,
                // and all three conditions must hold together.
                if (tEntity.towerInfo.faction == FWUIFactionColor.Blue && tEntity.towerInfo.type == FWUITowerType.AttackTower 
                    && tEntity.towerInfo.level == FWUITowerLevel.TowerLevel_2)
                {
                    Succeed = true;
                    Failed = false;
                    Logs.Log("FWAchPveOwnOneTopLevelAttackTower achieved !!!");
                }
            }
        }
    }
}
