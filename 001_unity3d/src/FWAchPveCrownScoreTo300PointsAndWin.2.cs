/*
 * Decides on Win whether PVEManager's crown score reached 300. The first Win, Fail or Quit fixes
 * the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveCrownScoreTo300PointsAndWin : FWAchievementBase
{
    public FWAchPveCrownScoreTo300PointsAndWin()
    {
        AchievementType = FWAchievementType.PveCrownScoreTo300PointsAndWin;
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
            int score = PVEManager.Instance.CrownScore;
            // The bound is inclusive: a score of 300 succeeds and 299 fails.
            if (score >= 300)
            {
                Succeed = true;
                Failed = false;
            }
            else
            {
                Failed = true;
                Succeed = false;
            }
        }
    }
}
