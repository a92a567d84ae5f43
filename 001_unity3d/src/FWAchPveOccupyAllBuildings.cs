/*
 * Succeeds once every tower captured at Start is Blue, checked after each OccupyTower event. Fail
 * or Quit fails it. The list is copied from the manager's tower values when Start runs, so Start
 * must come before any OccupyTower event, and towers added later are not checked.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************
 * 成功占领全部建筑
 ************************************************/
public class FWAchPveOccupyAllBuildings : FWAchievementBase
{
    private List<GameObject> allTowerList = null;

    public FWAchPveOccupyAllBuildings()
    {
        AchievementType = FWAchievementType.PveOccupyAllBuildings;
    }

    public override void Start()
    {
        base.Start();
        allTowerList = new List<GameObject>(TowersManager.GetInstance().GetDicTowers().Values);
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
        if(eventType == PVEAchievementEventType.OccupyTower)
        {
            bool hasAllTowerOccupied = true;
            // The loop does not stop at the first non-Blue tower but scans the whole list. An
            // empty list leaves the flag true and counts as all occupied.
            foreach(GameObject go in allTowerList)
            {
                TowerEntity tEntity = go.GetComponent<TowerEntity>();
                if (tEntity.towerInfo.faction != FWUIFactionColor.Blue)
                {
                    hasAllTowerOccupied = false;
                }
            }
            if(hasAllTowerOccupied)
            {
                Succeed = true;
                Failed = false;
            }
        }
    }
}
