/*
 * Tracks, over one level's events, an achievement that fails as soon as an OccupyTower event
 * reports a tower now held by Blue, and succeeds on Win if that never happened.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveAllBuildingsNotBeOccupiedDuringGame : FWAchievementBase
{
    public FWAchPveAllBuildingsNotBeOccupiedDuringGame()
    {
        AchievementType = FWAchievementType.PveAllBuildingsNotBeOccupiedDuringGame;
    }

    public override void HandleEvent(PVEAchievementEventType eventType, Dictionary<string, object> param)
    {
        // Fail or Quit is applied before the guard, so it overrides even an earlier success.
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
            if (param != null && param.ContainsKey("Tower") && param["Tower"] != null)
            {
                GameObject tower = (GameObject)param["Tower"];
                TowerEntity entity = tower.GetComponent<TowerEntity>();
                // The faction is read after the capture, so this matches any capture that left the
                // tower Blue.
                if (entity.towerInfo.faction == FWUIFactionColor.Blue)
                {
                    Succeed = false;
                    Failed = true;
                    Logs.Log("FWAchPveAllBuildingsNotBeOccupiedDuringGame Failed !!!!",LogLevel.NORMAL);
                }
            }
        }

        if (eventType == PVEAchievementEventType.Win)
        {
            Succeed = true;
            Failed = false;
        }
    }
}
