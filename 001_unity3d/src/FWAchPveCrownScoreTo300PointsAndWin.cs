/*
 * Records whether a ScoreTo300 event has arrived and, if so, succeeds on the next Win. Fail or
 * Quit fails it and ends further handling. Start clears the flag, so each new game needs its own
 * ScoreTo300 event.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************
 * 皇冠积分达到300分以上的玩法胜利一次
 ************************************************/
public class FWAchPveCrownScoreTo300PointsAndWin : FWAchievementBase
{
    /// <summary>
    /// Set by a ScoreTo300 event and cleared only in Start.
    /// </summary>
    private bool hasScoreTo300 = false;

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

        if (eventType == PVEAchievementEventType.ScoreTo300)
        {
            hasScoreTo300 = true;
        }
        else if (eventType == PVEAchievementEventType.Win)
        {
            // A Win with no earlier ScoreTo300 leaves the outcome open rather than failing it.
            if (hasScoreTo300)
            {
                Succeed = true;
                Failed = false;
            }
        }
    }

    public override void Start()
    {
        base.Start();
        hasScoreTo300 = false;
    }
}
