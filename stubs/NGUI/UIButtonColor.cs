// Stand-in for NGUI's UIButtonColor: the state (normal, hover, pressed, disabled) of a button-like object.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    /// <summary>The object whose look follows the state; this object when left empty.</summary>
    public GameObject tweenTarget;

    [System.NonSerialized] protected State mState = State.Normal;

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }
}
