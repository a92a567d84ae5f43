/*
 * Checks only at Win whether Blue holds an attack tower at TowerLevel_2. A tower that reached that
 * level and was lost before the win does not count.
 */
using System.Collections.Generic;
using UnityEngine;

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
        // A Win with no matching tower leaves both flags false, so the achievement ends neither
        // succeeded nor failed unless a later Fail or Quit arrives.
        if (eventType == PVEAchievementEventType.Win)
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
                        Failed = false;
                        Logs.Log("FWAchPveOwnOneTopLevelAttackTowerWhenWin achieved !!!", LogLevel.NORMAL);
                    }
                }
            }
        }
    }
}
