// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays named clips over frames and calls AnimationCompleted when one ends.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    // Without clip data every clip is taken as ten frames at ten frames a second, played once.
    private const int ClipFrames = 10;
    private const float ClipFps = 10f;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    private string clipName = string.Empty;
    private tk2dSpriteAnimationClip clip;
    private float clipTime;
    private bool playing;

    public bool Playing
    {
        get { return playing; }
    }

    public tk2dBaseSprite Sprite
    {
        get { return GetComponent<tk2dBaseSprite>(); }
    }

    // Plays the current clip again (the default clip when none was played).
    public void Play()
    {
        Play(clipName);
    }

    public void Play(string name)
    {
        PlayFromFrame(name, 0);
    }

    public void PlayFromFrame(string name, int frame)
    {
        clipName = name;
        clip = new tk2dSpriteAnimationClip();
        clipTime = (frame % ClipFrames) / ClipFps;
        playing = true;
    }

    public bool IsPlaying(string name)
    {
        return playing && clipName == name;
    }

    public void Stop()
    {
        playing = false;
    }

    public void StopAndResetFrame()
    {
        playing = false;
        clipTime = 0f;
    }

    private void Update()
    {
        if (!playing)
        {
            return;
        }
        clipTime += Time.deltaTime;
        if (clipTime >= ClipFrames / ClipFps)
        {
            playing = false;
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, clip);
            }
        }
    }
}
