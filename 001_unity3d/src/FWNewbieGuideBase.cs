/*
 * Base behaviour for guide steps that show scripted NPC lines one tap at a time. While enabled, it
 * listens to FingerGestures taps, which only set the tapped flag. ShowMessages polls that flag
 * once per frame as a coroutine. The NPC sits in a static field shared by all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FWNewbieGuideBase : MonoBehaviour
{

    protected bool tapped = false;

    public static IFWNpc guideNpc;
    public static void DestroyNpc()
    {
        if (guideNpc != null)
        {
            guideNpc.DestroySelf();
            guideNpc = null;
        }
    }

    // Use this for initialization
    void Start() { }

    void OnDisable()
    {
        FingerGestures.OnFingerTap -= OnFingerTap;
    }

    void OnEnable()
    {
        FWSkeletenNpc npc = FWSkeletenNpc.GetNpc();
        if (npc != null)
        {
            guideNpc = npc;
        }
        FingerGestures.OnFingerTap += OnFingerTap;
    }

    void OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
        tapped = true;
    }

    /// <summary>
    /// messageList不为null时表示剧本对话文本，需要触屏后才能继续下一条文本；
    /// showCompleted不为null时最后执行之
    /// </summary>
    public virtual IEnumerator ShowMessages(List<string> messageList, Action showCompleted = null, bool withShadow = false)
    {
        tapped = false;
        if (messageList != null)
        {
            int i = 0;
            while (i <= messageList.Count)
            {
                while (!tapped)
                {
                    yield return null;
                }
                
                if(i < messageList.Count)
                {
                    if (guideNpc != null)
                    {
                        guideNpc.NpcTalk(messageList[i], false, null, withShadow);
                    }
                    if (guideNpc != null)
                    {
                        guideNpc.NpcTalkAnimation();
                    }
                }
                tapped = false;
                i++;
            }
        }

        if (showCompleted != null)
        {
            showCompleted();
        }
    }
}
