// Stand-in for Spine's SkeletonAnimation (with this game's timeScaleType): advances its AnimationState every frame.
using UnityEngine;

public class SkeletonAnimation : SkeletonRenderer
{
    public enum TimeScaleType
    {
        GameTimeScale,
        RealTimeScale
    }

    public Spine.AnimationState state = new Spine.AnimationState();

    public TimeScaleType timeScaleType;

    private float lastRealtime = -1f;

    // A new skeleton gets a new state; entries of the old one are dropped without callbacks.
    public override void Reset()
    {
        base.Reset();
        state = new Spine.AnimationState();
    }

    private void Update()
    {
        float now = Time.realtimeSinceStartup;
        float delta = timeScaleType == TimeScaleType.RealTimeScale && lastRealtime >= 0f ? now - lastRealtime : Time.deltaTime;
        lastRealtime = now;
        state.Update(delta);
    }
}
