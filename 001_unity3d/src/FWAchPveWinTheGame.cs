/*
 * Succeeds on Win and fails on Fail or Quit. The first of these fixes the outcome, except that a
 * later Fail or Quit still overrides a success.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveWinTheGame : FWAchievementBase
{
    public FWAchPveWinTheGame()
    {
        AchievementType = FWAchievementType.PveWinTheGame;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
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
            Succeed = true;
            Failed = false;
        }
    }
}
