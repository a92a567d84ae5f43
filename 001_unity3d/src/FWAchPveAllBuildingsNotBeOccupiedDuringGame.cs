/*
 * Tracks a PVE achievement that succeeds only if a Win event arrives before any Blue tower has
 * been taken by another faction. A Fail or Quit event marks it failed. Once Succeed or Failed is
 * set, every later event is ignored.
 */
using System.Collections.Generic;
/************************************************
 * 在整个游戏中所有建筑都没有被敌人占领过
 ************************************************/
public class FWAchPveAllBuildingsNotBeOccupiedDuringGame : FWAchievementBase
{
    public FWAchPveAllBuildingsNotBeOccupiedDuringGame()
    {
        AchievementType = FWAchievementType.PveAllBuildingsNotBeOccupiedDuringGame;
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
            if (param != null && param.ContainsKey("Tower") && param["Tower"] != null)
            {
                UnityEngine.GameObject tower = (UnityEngine.GameObject)param["Tower"];
                TowerEntity tEntity = tower.GetComponent<TowerEntity>();
                // A tower whose previous faction was Blue and whose current faction is not Blue
                // means a Blue building was lost, so the achievement is failed for the rest of the
                // game.
                if (tEntity.towerInfo.preFaction == FWUIFactionColor.Blue && tEntity.towerInfo.faction != FWUIFactionColor.Blue)
                {
                    Succeed = false;
                    Failed = true;
                    Logs.Log("FWAchPveAllBuildingsNotBeOccupiedDuringGame Failed !!!");
                }
            }
        }
        //如果没有建筑被敌人占领，则跟朋加完成
        else if (eventType == PVEAchievementEventType.Win)
        {
            Succeed = true;
            Failed = false;
        }
    }
}
