// Stand-in for NGUI's UITweener: the base of the tweens; advances each frame, eases the factor, applies it, and reports the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = LinearCurve();
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    /// <summary>Object sent the callWhenFinished message, with this tween as its argument, when a run ends.</summary>
    public GameObject eventReceiver;
    public string callWhenFinished;
    /// <summary>Called after each sample with the eased factor.</summary>
    public System.Action<float> onUpdateCallback;

    [System.NonSerialized] private bool started;
    [System.NonSerialized] private float delayLeft;
    [System.NonSerialized] private float factor;
    [System.NonSerialized] private float direction = 1f;

    private static AnimationCurve LinearCurve()
    {
        return new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    }

    private void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started)
        {
            started = true;
            delayLeft = delay;
        }
        if (delayLeft > 0f)
        {
            delayLeft -= delta;
            if (delayLeft > 0f) return;
            delta = -delayLeft;
        }
        factor += duration > 0f ? direction * delta / duration : direction;

        if (style == Style.Loop)
        {
            if (factor > 1f || factor < 0f) factor -= (float)System.Math.Floor(factor);
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f) { factor = 2f - factor; direction = -direction; }
            else if (factor < 0f) { factor = -factor; direction = -direction; }
            factor = Mathf.Clamp01(factor);
        }

        if (style == Style.Once && (duration <= 0f || (direction > 0f ? factor >= 1f : factor <= 0f)))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Sample(factor, false);
        }
    }

    /// <summary>Applies the tween at factor (0 = from, 1 = to) through the easing method and the curve.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
            case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
            case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
            case Method.BounceIn: val = 1f - BounceOut(1f - val); break;
            case Method.BounceOut: val = BounceOut(val); break;
        }
        val = animationCurve != null ? animationCurve.Evaluate(val) : val;
        OnUpdate(val, isFinished);
        if (onUpdateCallback != null) onUpdateCallback(val);
    }

    // A ball dropped on the floor: rises to 1 in four shrinking bounces.
    private static float BounceOut(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Plays towards `to` (forward) or back towards `from`, from where the tween stands now.</summary>
    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void Play() { Play(true); }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    /// <summary>Puts the tween back at the start of its current direction; its delay counts again.</summary>
    public void ResetToBeginning()
    {
        started = false;
        factor = direction < 0f ? 1f : 0f;
        Sample(factor, false);
    }

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    /// <summary>The object's tween of that kind (added if missing), reset to run once forward over duration; the caller sets from and to.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.started = false;
        comp.factor = 0f;
        comp.direction = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.animationCurve = LinearCurve();
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }

    /// <summary>A Begin with no duration lands on the end value at once and does not run.</summary>
    protected void EndIfInstant()
    {
        if (duration > 0f) return;
        Sample(1f, true);
        enabled = false;
    }
}
