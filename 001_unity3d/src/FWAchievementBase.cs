/*
 * Shared state for achievements: both flags start false and subclasses set them through protected
 * setters. The controller drives the three empty virtual hooks.
 */
using System.Collections.Generic;

public class FWAchievementBase
{
    public FWAchievementBase()
    {
        this.Failed = false;
        this.Succeed = false;
    }

    public bool Failed { get; protected set; }

    public bool Succeed { get; protected set; }

    public FWAchievementType AchievementType { get; protected set; }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void HandleEvent(PVEAchievementEventType eventType, Dictionary<string, object> param)
    {

    }
}
