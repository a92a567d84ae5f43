using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a list of sprite names on the UISprite of its object, framesPerSecond frames a second,
/// loopTimes times over (0: without end), then calls AnimationCompleted. Runs on real time, so it
/// also plays while the battle is paused.
/// </summary>
public class FWUISpriteAnimation : MonoBehaviour
{
    public List<string> SpriteNames { get; set; }
    public int framesPerSecond { get; set; }
    public int loopTimes { get; set; }
    public Action AnimationCompleted { get; set; }

    private UISprite sprite;
    private bool playing;
    private int frameIndex;
    private int loopsDone;
    private float frameTime;

    public void Reset()
    {
        frameIndex = 0;
        loopsDone = 0;
        frameTime = 0f;
        ShowFrame();
    }

    public void Play()
    {
        sprite = GetComponent<UISprite>();
        playing = SpriteNames != null && SpriteNames.Count > 0 && framesPerSecond > 0;
        ShowFrame();
    }

    private void ShowFrame()
    {
        if (sprite != null && SpriteNames != null && frameIndex < SpriteNames.Count)
        {
            sprite.spriteName = SpriteNames[frameIndex];
        }
    }

    private void Update()
    {
        if (!playing)
        {
            return;
        }
        frameTime += Time.unscaledDeltaTime;
        float frameLength = 1f / framesPerSecond;
        while (playing && frameTime >= frameLength)
        {
            frameTime -= frameLength;
            frameIndex++;
            if (frameIndex >= SpriteNames.Count)
            {
                loopsDone++;
                if (loopTimes > 0 && loopsDone >= loopTimes)
                {
                    frameIndex = SpriteNames.Count - 1;
                    playing = false;
                    if (AnimationCompleted != null)
                    {
                        AnimationCompleted();
                    }
                    return;
                }
                frameIndex = 0;
            }
            ShowFrame();
        }
    }
}
