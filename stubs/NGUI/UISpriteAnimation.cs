// Stand-in for NGUI's UISpriteAnimation: flips the sprite through the atlas frames named namePrefix*. No atlas art is
// loaded, so the frame list is empty: a one-shot run ends at its first update, a looping one plays on.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    private int mFPS = 30;
    private string mPrefix = "";
    private bool mLoop = true;
    [System.NonSerialized] private bool mActive = true;

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public string namePrefix
    {
        get { return mPrefix; }
        set { mPrefix = value; }
    }

    public bool loop
    {
        get { return mLoop; }
        set { mLoop = value; }
    }

    public bool isPlaying
    {
        get { return mActive; }
    }

    /// <summary>Plays again from the first frame.</summary>
    public void Reset()
    {
        mActive = true;
    }

    private void Update()
    {
        if (mActive && mFPS > 0 && !mLoop) mActive = false;
    }
}
