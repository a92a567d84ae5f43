/*
 * Marks a PVE achievement as succeeded the first time an OccupyTower event reports a tower that is
 * now Blue and of AttackTower type. Fail or Quit marks it failed, and after either outcome later
 * events are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************
 * 攻击并且占领一座初级攻击塔
 ************************************************/
public class FWAchPveAttackAndOccupyOneAttackTower : FWAchievementBase
{


    public FWAchPveAttackAndOccupyOneAttackTower()
    {
        AchievementType = FWAchievementType.PveAttackAndOccupyOneAttackTower;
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
        // The base class sees only events that arrive while the outcome is still open, because the
        // guard above returns first.
        base.HandleEvent(eventType, param);
        if (eventType == PVEAchievementEventType.OccupyTower)
        {
            if (param != null && param.ContainsKey("Tower") && param["Tower"] != null)
            {
                GameObject tower = (GameObject)param["Tower"];
                TowerEntity tEntity = tower.GetComponent<TowerEntity>();
                // Any tier of attack tower counts here, since the level is not checked.
                if (tEntity.towerInfo.faction == FWUIFactionColor.Blue && tEntity.towerInfo.type == FWUITowerType.AttackTower)
                {
                    Succeed = true;
                    Failed = false;
                    Logs.Log("FWAchPveAttackAndOccupyOneAttackTower achieved !!!");
                }
            }
        }
    }
}
