/*
 * Succeeds once every tower returned by the manager's GetTowersforMode at Start is Blue, rechecked
 * on each OccupyTower event. Fail or Quit fails it and stops later handling. Start must run first,
 * since it fills crownTowerList, which is null until then.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************
 * 成功占领所有王冠（中间五座建筑）
 ************************************************/
public class FWAchPveOccupyAllCrownBuildings : FWAchievementBase
{
    private List<GameObject> crownTowerList = null;

    public FWAchPveOccupyAllCrownBuildings()
    {
        AchievementType = FWAchievementType.PveOccupyAllCrownBuildings;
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
            bool hasAllTowerOccupied = true;
            // Every listed tower must be Blue. With an empty list the flag stays true, and the
            // achievement succeeds on the first OccupyTower event.
            foreach (GameObject go in crownTowerList)
            {
                TowerEntity tEntity = go.GetComponent<TowerEntity>();
                if (tEntity.towerInfo.faction != FWUIFactionColor.Blue)
                {
                    hasAllTowerOccupied = false;
                }
            }
            if (hasAllTowerOccupied)
            {
                Succeed = true;
                Failed = false;
            }
        }
    }

    public override void Start()
    {
        base.Start();
        crownTowerList = new List<GameObject>(TowersManager.GetInstance().GetTowersforMode());
    } 
}
