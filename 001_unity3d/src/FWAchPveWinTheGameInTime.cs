/*
 * Runs a level timer that starts on the LoadLevel event. It fails the achievement once totalTime
 * seconds of running game time pass before Win, and a Win that comes first stops the timer and
 * succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FWAchPveWinTheGameInTime : FWAchievementBase
{
    /// <summary>
    /// The limit in seconds, passed in by the controller from the level config.
    /// </summary>
    private readonly int totalTime;
    private bool gameStart;
    private DateTime startTime;
    private float timeCounter;

    public FWAchPveWinTheGameInTime(int time)
    {
        AchievementType = FWAchievementType.PveWinTheGameInTime;
        totalTime = time;
    }

    public override void HandleEvent(PVEAchievementEventType eventType, Dictionary<string, object> param)
    {
        if (eventType == PVEAchievementEventType.Fail || eventType == PVEAchievementEventType.Quit)
        {
            Succeed = false;
            Failed = true;
            gameStart = false;
        }

        if (Succeed || Failed)
        {
            return;
        }
        base.HandleEvent(eventType, param);
        if (eventType == PVEAchievementEventType.LoadLevel)
        {
            startTime = DateTime.Now;
            gameStart = true;
        }
        else if (eventType == PVEAchievementEventType.Win)
        {
            Succeed = true;
            Failed = false;
            gameStart = false;
        }
    }

    public override void Update()
    {
        base.Update();
        // Frames with timeScale near zero, as during a pause, add nothing. Time.deltaTime is
        // scaled, so a limit of 120 at timeScale 1 means 120 game seconds. If no LoadLevel event
        // arrives, the timer never runs.
        if (gameStart && Math.Abs(Time.timeScale) > 0.1f)
        {
            timeCounter += Time.deltaTime;
            if (timeCounter >= totalTime)
            {
                Succeed = false;
                Failed = true;
                gameStart = false;
            }
        }
    }
}
