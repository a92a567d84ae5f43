/*
 * Shows a Spine-animated tutorial instructor with a speech bubble. It uses one SkeletonAnimation
 * for the character, another for the bubble, and a UI object that holds the text label and a
 * texture. GetNpc finds or instantiates the render prefab and resets it. Awake locates the two
 * skeletons and finds or creates NPC_UI under "UI Root". Show, talk, smile and hide chain
 * animations through end callbacks, so each step starts when the previous one ends, and the
 * character falls back to a looping idle after show, talk and smile.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class FWSkeletenNpc : MonoBehaviour, IFWNpc
{
    /// <summary>
    /// Animation and bone names as they appear in the Spine data. They must match that data
    /// exactly, or nothing plays.
    /// </summary>
    private static class NewbieGuideAnimationNames
    {
        public static string POPText_BoneName = "bone";
        public static string POP_In = "paopao_in";
        public static string POP_Out = "paopao_in2";
        public static string POP_Touch = "paopao_touch";
        
        public static string NPC_HandAction = "bangbangbang";
        public static string NPC_In = "jiaoguan_in";

        public static string NPC_Out = "jiaoguan_out";
        public static string NPC_Smile = "smile";
        public static string NPC_Talk = "speak";
        public static string NPC_Idle = "stand";
    }

    public SkeletonAnimation NpcAnimation;
    public SkeletonAnimation PopAnimation;
    public GameObject NPC_UI;
    public UILabel PopLabel;
    public UITexture NpcTexture;

    /// <summary>
    /// Name of the looping animation last set by SetNPCDefaultAnimation.
    /// </summary>
    private string npcIdleAnimationName = string.Empty;

    /// <summary>
    /// Reuses an object named NpcRender or instantiates the prefab. It returns null only if the
    /// loaded asset is not a GameObject.
    /// </summary>
    public static FWSkeletenNpc GetNpc()
    {
        var npc = GameObject.Find("NpcRender") ?? Instantiate(Resources.Load("spine/newbieguide/NpcRender")) as GameObject;
        if (npc != null)
        {
            npc.name = "NpcRender";
            // Every call moves the NPC to local x = -100 with unit scale, and ResetNpc hides the
            // UI again, so the caller must call ShowNpc afterwards.
            npc.transform.localPosition = new Vector3(-100, 0, 0);
            npc.transform.localScale = Vector3.one;

            FWSkeletenNpc tmpNpc = npc.GetComponent<FWSkeletenNpc>() ?? npc.AddComponent<FWSkeletenNpc>();
            tmpNpc.ResetNpc();
            return tmpNpc;
        }

        return null;
    }

    private void Awake()
    {
        Transform tempTransform = transform.FindChild("NPC");
        if (tempTransform != null)
        {
            NpcAnimation = tempTransform.GetComponent<SkeletonAnimation>();
        }

        tempTransform = transform.FindChild("POP");
        if (tempTransform != null)
        {
            PopAnimation = tempTransform.GetComponent<SkeletonAnimation>();
        }

        // NPC_UI is placed under "UI Root" at the origin with unit scale. Its textLabel and
        // npcTexture children are required, because their components are read without null checks.
        NPC_UI = GameObject.Find("NPC_UI") ?? Instantiate(Resources.Load("spine/newbieguide/NPC_UI")) as GameObject;
        if(NPC_UI != null)
        {
            NPC_UI.name = "NPC_UI";
            NPC_UI.transform.parent = GameObject.Find("UI Root").transform;
            NPC_UI.transform.localScale = Vector3.one;
            NPC_UI.transform.localPosition = Vector3.zero;

            PopLabel = NPC_UI.transform.FindChild("textLabel").GetComponent<UILabel>();
            NpcTexture = NPC_UI.transform.FindChild("npcTexture").GetComponent<UITexture>();
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Reset clears the skeleton before a looping animation is set on track 0, which drops anything
    /// queued there. Null skeletons and empty names are ignored.
    /// </summary>
    private void SetNPCDefaultAnimation(string aniName)
    {
        if (NpcAnimation != null && !string.IsNullOrEmpty(aniName))
        {
            npcIdleAnimationName = aniName;
            NpcAnimation.Reset();
            NpcAnimation.state.SetAnimation(0, npcIdleAnimationName, true);
        }
    }

    /// <summary>
    /// Queues idle on track 0, waits a random 3 to 5 seconds, queues the hand action once and waits
    /// 1 s, then repeats.
    /// </summary>
    private IEnumerator NPCPlayIdleAndActionAnimation()
    {
        while (true)
        {
            if (NpcAnimation != null)
            {
                NpcAnimation.state.AddAnimation(0, NewbieGuideAnimationNames.NPC_Idle, true, 0.0f);
                float time = Random.Range(3.0f, 5.0f);
                yield return new WaitForSeconds(time);
                NpcAnimation.state.AddAnimation(0, NewbieGuideAnimationNames.NPC_HandAction, false, 0);
                yield return new WaitForSeconds(1.0f);
            }
        }
    }

    /// <summary>
    /// Resets the skeleton and queues a single non-looping animation on track 0, with the callback
    /// running from the track entry's end callback. With a null skeleton or an empty name nothing
    /// plays and the callback is never called, so any chain built on that callback stops there.
    /// </summary>
    private void PlaySpecialAnimation(SkeletonAnimation skeleton, string animationName, System.Action completeCallback = null)
    {
        if (skeleton != null && !string.IsNullOrEmpty(animationName))
        {
            skeleton.Reset();
            TrackEntry eEntry = skeleton.state.AddAnimation(0, animationName, false, 0);
            eEntry.EndCallBack = delegate(Spine.AnimationState state, int trackIndex)
            {
                if (completeCallback != null)
                {
                    completeCallback();
                }
            };
        }
    }

    public void DestroySelf()
    {
        // NPC_UI lives under UI Root, not under this object, so it has to be destroyed separately.
        DestroyImmediate(NPC_UI);
        DestroyImmediate(gameObject);
    }

    public void HideNpc(System.Action hideCompleted = null)
    {
        // Hides the label, plays the bubble's out animation and then the character's. The callback
        // runs before the texture is hidden. Without both skeletons nothing happens and the
        // callback is not called.
        if (PopAnimation != null && NpcAnimation != null)
        {
            if (PopLabel != null)
            {
                PopLabel.gameObject.SetActive(false);
            }

            PlaySpecialAnimation(
                PopAnimation, 
                NewbieGuideAnimationNames.POP_Out,
                () =>
                {
                    PlaySpecialAnimation(
                        NpcAnimation,
                        NewbieGuideAnimationNames.NPC_Out,
                        () =>
                        {
                            if (hideCompleted != null)
                            {
                                hideCompleted();
                            }

                            if (NpcTexture != null)
                            {
                                NpcTexture.gameObject.SetActive(false);
                            }
                        });
                });
        }       
    }

    public void NpcSmile(System.Action smileCompleted = null)
    {
        if (NpcAnimation != null)
        {
            PlaySpecialAnimation(NpcAnimation, NewbieGuideAnimationNames.NPC_Smile, () =>
            {
                // After the smile ends, the character goes back to looping idle.
                SetNPCDefaultAnimation(NewbieGuideAnimationNames.NPC_Idle);

                if (smileCompleted != null)
                {
                    smileCompleted();
                }
            });
        }

    }

    public void NpcTalk(string message, bool animated = false, System.Action talkCompleted = null, bool withShadow = false)
    {
        if (NpcAnimation != null && PopAnimation != null && PopLabel != null)
        {
            if (animated)
            {
                // The text is set before the speak animation starts, but the shadow style is
                // applied only after it ends.
                PopLabel.text = message;

                PlaySpecialAnimation(NpcAnimation, NewbieGuideAnimationNames.NPC_Talk,
                    () =>
                    {
                        SetNPCDefaultAnimation(NewbieGuideAnimationNames.NPC_Idle);
                        PopLabel.effectStyle = withShadow ? UILabel.Effect.Shadow : UILabel.Effect.None; 

                        if (talkCompleted != null)
                        {
                            talkCompleted();
                        }
                    });
            }
            else
            {
                // Without animation the character goes straight to idle, the text and style are
                // updated, and the callback runs synchronously.
                SetNPCDefaultAnimation(NewbieGuideAnimationNames.NPC_Idle);
                PopLabel.text = message;
                PopLabel.effectStyle = withShadow ? UILabel.Effect.Shadow : UILabel.Effect.None;

                if (talkCompleted != null)
                {
                    talkCompleted();
                }
            }
        }
    }

    public void ResetNpc()
    {
        // Plays the out animations on both skeletons with no callback and hides the label. NPC_UI
        // is hidden below even when the skeletons are missing.
        if (NpcAnimation != null && PopAnimation != null && PopLabel != null)
        {
            PlaySpecialAnimation(NpcAnimation, NewbieGuideAnimationNames.NPC_Out);
            PlaySpecialAnimation(PopAnimation, NewbieGuideAnimationNames.POP_Out);
            PopLabel.gameObject.SetActive(false);
        }


        if (NPC_UI != null)
        {
            NPC_UI.gameObject.SetActive(false);
        }
    }

    public void ShowNpc(System.Action showNpcCompleted = null)
    {
        // Shows NPC_UI and the texture first, then plays the character's in animation. When that
        // ends, the bubble's in animation starts, and after it ends the label appears and the
        // callback runs.
        if (NPC_UI != null)
        {
            NPC_UI.gameObject.SetActive(true);
        }

        if (NpcTexture != null)
        {
            NpcTexture.gameObject.SetActive(true);
        }

        if (NpcAnimation != null && PopAnimation != null && PopLabel != null)
        {
            PlaySpecialAnimation(NpcAnimation, NewbieGuideAnimationNames.NPC_In, () =>
            {
                Debug.Log("play specila aniamtion complete 1:" + NewbieGuideAnimationNames.NPC_In);
                //播放特殊动画，动画完成后，启用PopLabel
                PlaySpecialAnimation(PopAnimation, NewbieGuideAnimationNames.POP_In, () =>
                {
                    PopLabel.gameObject.SetActive(true);

                    if (showNpcCompleted != null)
                    {
                        showNpcCompleted();
                    }

                    Debug.Log("play specila aniamtion complete 2:" + NewbieGuideAnimationNames.NPC_In);
                });

#region 调用播放Npc的idle动画, 动画设计上，Npc的idle动画开始时间比In动画晚
                // Idle is set on the character's skeleton right after the bubble animation is
                // queued on the other skeleton, so the two play at the same time.
                SetNPCDefaultAnimation(NewbieGuideAnimationNames.NPC_Idle);
#endregion

                Debug.Log("play specila aniamtion complete 3:" + NewbieGuideAnimationNames.NPC_In);

            });
            
        }
    }

    #region Implementation of IFWNpc

    /**
     * NPC一次表情，不阻塞，说话完毕调用回调。
     */
    public void NpcTalkAnimation(System.Action talkComplete = null)
    {
        // Plays the bubble's touch animation without blocking. talkComplete runs when it ends, or
        // never if PopAnimation is null.
        PlaySpecialAnimation(PopAnimation, NewbieGuideAnimationNames.POP_Touch, talkComplete);
    }

    #endregion
}
