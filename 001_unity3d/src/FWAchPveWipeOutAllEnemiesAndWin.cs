/*
 * At Win, checks that Blue has no enemy tower left and that Red, Yellow and Green have no soldiers
 * left. A leftover of either kind fails the achievement.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveWipeOutAllEnemiesAndWin : FWAchievementBase
{
    public FWAchPveWipeOutAllEnemiesAndWin()
    {
        AchievementType = FWAchievementType.PveWipeOutAllEnemiesAndWin;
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
            List<GameObject> enemyTowerList = TowersManager.GetInstance().GetEnemyTowers(FWUIFactionColor.Blue);
            // Towers are checked first and return early, so soldier counts are read only when no
            // enemy tower stands.
            if (enemyTowerList != null && enemyTowerList.Count > 0)
            {
                Succeed = false;
                Failed = true;
                return;
            }

            int enemySoldier = TowersManager.GetInstance().GetFactionSoldierCount(FWUIFactionColor.Red);
            enemySoldier += TowersManager.GetInstance().GetFactionSoldierCount(FWUIFactionColor.Yellow);
            enemySoldier += TowersManager.GetInstance().GetFactionSoldierCount(FWUIFactionColor.Green);
            // Example: Red 0, Yellow 2, Green 0 sum to 2, which fails.
            if (enemySoldier > 0)
            {
                Succeed = false;
                Failed = true;
                return;
            }
            Succeed = true;
            Failed = false;
        }
    }
}
