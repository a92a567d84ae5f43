/*
 * Succeeds the first time an OccupyTower event carries a non-crown attack tower that now belongs
 * to Blue. Fail or Quit fails it, and no other event is checked.
 */
using System.Collections.Generic;
using UnityEngine;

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
        base.HandleEvent(eventType, param);
        if (eventType == PVEAchievementEventType.OccupyTower)
        {
            // Events without a non-null "Tower" entry are ignored. The entry is cast to
            // GameObject, so an object of any other type throws.
            if (param != null && param.ContainsKey("Tower") && param["Tower"] != null)
            {
                GameObject tower = (GameObject)param["Tower"];
                TowerEntity entity = tower.GetComponent<TowerEntity>();
                if (entity.towerInfo.isCrownTower == false && entity.towerInfo.type == FWUITowerType.AttackTower && entity.towerInfo.faction == FWUIFactionColor.Blue)
                {
                    Succeed = true;
                    Failed = false;
                    Logs.Log("FWAchPveAttackAndOccupyOneAttackTower achieved !!!",LogLevel.NORMAL);
                }
            }
        }
    }
}
