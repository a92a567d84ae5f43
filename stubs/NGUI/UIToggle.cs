// Stand-in for NGUI's UIToggle: an on/off switch (a radio button within a non-zero group) that runs onChange when it flips.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> list = new List<UIToggle>();

    public int group = 0;
    /// <summary>The value the toggle takes when it starts; setting value before then sets this.</summary>
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    /// <summary>The check mark, shown only while the toggle is on.</summary>
    public UIWidget activeSprite;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [System.NonSerialized] private bool mIsActive = true;
    [System.NonSerialized] private bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            // The one active toggle of a group goes off only when another is turned on.
            else if (group == 0 || value || optionCanBeNone || !mIsActive) Set(value);
        }
    }

    /// <summary>The toggle of that group that is on, or null.</summary>
    public static UIToggle GetActiveToggle(int group)
    {
        foreach (UIToggle toggle in list)
        {
            if (toggle != null && toggle.group == group && toggle.value) return toggle;
        }
        return null;
    }

    private void OnEnable() { list.Add(this); }

    private void OnDisable() { list.Remove(this); }

    private void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    private void OnClick()
    {
        if (enabled) value = !value;
    }

    private void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group && other.mStarted) other.Set(false);
            }
        }
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        EventDelegate.Execute(onChange);
    }
}
