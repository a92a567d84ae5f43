// Stand-in for NGUI's UIButton: runs its onClick delegates when clicked while enabled, and shows the sprite of its state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private string mNormalSprite;
    private bool mDisabled;

    private UISprite TargetSprite
    {
        get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>(); }
    }

    /// <summary>The sprite shown in the normal state; until set, the one the target sprite shows.</summary>
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null && TargetSprite != null) mNormalSprite = TargetSprite.spriteName;
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    /// <summary>Whether clicks reach the button: the component is enabled and its collider (or, without one, its own flag) is on.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col != null ? col.enabled : !mDisabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            mDisabled = !value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public override void SetState(State state, bool instant)
    {
        string normal = normalSprite;
        base.SetState(state, instant);
        switch (state)
        {
            case State.Normal: SetSprite(normal); break;
            case State.Hover: SetSprite(hoverSprite); break;
            case State.Pressed: SetSprite(pressedSprite); break;
            case State.Disabled: SetSprite(disabledSprite); break;
        }
    }

    private void SetSprite(string sprite)
    {
        UISprite target = TargetSprite;
        if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
    }

    private void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    private void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
