/*
 * Drives a sprite-based tutorial instructor on the UI. It slides the character in and out with
 * position tweens, plays frame sequences through FWUISpriteAnimation, and scales a speech bubble
 * whose label shows the current message. Awake caches the child objects and the two positions,
 * then resets. ShowNpc, NpcTalk, NpcSmile and HideNpc each replace the animation's sprite list and
 * completion callback, so a later call overrides the pending callback of an earlier one. An idle
 * sword-and-shield loop runs through InvokeRepeating; it is stopped while other sequences play and
 * restarted after some of them.
 */
using UnityEngine;

public class FWNpcManager : MonoBehaviour, IFWNpc
{
    /// <summary>
    /// Cached component returned by Instance. It is filled on the first access and reused
    /// afterwards.
    /// </summary>
    private static FWNpcManager instance;
    /// <summary>
    /// Shown position the NPC tweens to in ShowNpc. Awake computes it through
    /// PVETools.AnchorToLeftBottom.
    /// </summary>
    private Vector3 endPos;
    private GameObject instructorObj;
    private UISprite mSprite;
    private FWUISpriteAnimation mSpriteAnimation;
    private Transform mTransform;
    private GameObject messagePopLabelObj;
    private GameObject messagePopObj;
    /// <summary>
    /// Hidden position the NPC is placed at by ResetNpc and returns to in HideNpc. Awake sets it to
    /// a fixed local point.
    /// </summary>
    private Vector3 startPos;

    private FWNpcManager()
    {
    }

    private static readonly object LockObj = new object();
    /// <summary>
    /// Looks for an object tagged NpcManager, or instantiates the Npc prefab from Resources if none
    /// exists. It then takes the FWNpcManager component on that object, or adds one, and caches it.
    /// </summary>
    public static FWNpcManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (LockObj)
                {
                    var nmgo = GameObject.FindWithTag("NpcManager") ?? (GameObject)Instantiate(Resources.Load("Game/Prefab/NewbieGuide/Npc"));
                    instance = nmgo.GetComponent<FWNpcManager>() ?? nmgo.AddComponent<FWNpcManager>();
                }
            }

            return instance;
        }
    }

    /**
     * 销毁自身
     */
    public void DestroySelf()
    {
        // Removes the whole NPC object at once rather than at the end of the frame.
        DestroyImmediate(gameObject);
    }

    /**
     * 隐藏NPC
     */
    public void HideNpc(System.Action hideCompleted = null)
    {
        // Shrinks the bubble to zero over 0.5 s. When that finishes, the NPC moves from endPos
        // back to startPos over another 0.5 s while the closing frames play.
        messagePopObj.SetActive(true);
        var ts = TweenScale.Begin(messagePopObj, 0.5f, Vector3.zero);
        ts.AddOnFinished(() =>
            {
                // Snapping to endPos first makes the slide always start from the shown position.
                gameObject.transform.localPosition = endPos;
                var tp = TweenPosition.Begin(gameObject, 0.5f, startPos);
                tp.AddOnFinished(() =>
                    {
                        // ResetNpc runs only when a callback was given, so hiding without one
                        // leaves the bubble text as it was.
                        if (hideCompleted != null)
                        {
                            ResetNpc();
                            hideCompleted();
                        }
                    });

                mSpriteAnimation.framesPerSecond = 6;
                mSpriteAnimation.loopTimes = 1;
                mSpriteAnimation.SpriteNames = new System.Collections.Generic.List<string>
                    {
                        "Npc0006",
                        "Npc0005",
                        "Npc0004"
                    };
                mSpriteAnimation.Play();
                // Clearing the completion callback stops an earlier sequence's callback from
                // firing when these closing frames end.
                mSpriteAnimation.AnimationCompleted = null;
            });
    }

    public void NpcSmile(System.Action smileCompleted = null)
    {
        // IsInvoking reports whether the idle loop was scheduled, so it can be restarted after the
        // smile.
        var wasIdle = IsInvoking("DoSwordShieldHitAnimation");
        EndSwordShieldHitAnimation();

        mSpriteAnimation.framesPerSecond = 12;
        mSpriteAnimation.loopTimes = 1;
        mSpriteAnimation.SpriteNames = new System.Collections.Generic.List<string>
                    {
                        "Npc0006",
                        "Npc0011"
                    };
        mSpriteAnimation.Play();
        // When the two frames end, the NPC shows its default frame, resumes the idle loop if it
        // had been running, and then calls back.
        mSpriteAnimation.AnimationCompleted = () =>
            {
                SetDefaultSpriteOfNpc();

                if (wasIdle)
                {
                    StartSwordShieldHitAnimation();
                }

                if (smileCompleted != null)
                {
                    smileCompleted();
                }
            };
    }

    /**
     * 让NPC说话
     */
    public void NpcTalk(string message, bool animated = false, System.Action talkCompleted = null, bool withShadow = false)
    {
        // The click sound plays on every call, whether animated or not.
        AudioController.Play("ButtonClick");

        if (animated)
        {
            SetMessagePopText(message, withShadow);

            //固定播放剑盾拍打动画
            EndSwordShieldHitAnimation();

            mSpriteAnimation.framesPerSecond = 12;
            mSpriteAnimation.loopTimes = 6;
            mSpriteAnimation.SpriteNames = new System.Collections.Generic.List<string>
                    {
                        "Npc0006",
                        "Npc0007",
                        "Npc0008",
                        "Npc0007"
                    };
            mSpriteAnimation.Play();
            // Only when talkCompleted is given does the NPC return to the default frame and
            // restart the idle loop. Without a callback, the idle loop stays stopped after
            // talking.
            mSpriteAnimation.AnimationCompleted = () =>
                {
                    if (talkCompleted != null)
                    {
                        SetDefaultSpriteOfNpc();

                        //恢复播放剑盾拍打动画
                        StartSwordShieldHitAnimation();

                        talkCompleted();
                    }
                };
        }
        else
        {
            // Without animation the text changes at once, and any callback runs synchronously
            // before NpcTalk returns.
            SetMessagePopText(message, withShadow);
            if (talkCompleted != null)
            {
                SetDefaultSpriteOfNpc();
                talkCompleted();
            }
        }
    }

    /**
     * 重置NPC
     */
    public void ResetNpc()
    {
        // Puts the NPC back at startPos with unit scale, hides the bubble and clears its text.
        // messagePopLabelObj must exist, because SetMessagePopText reads it without a null check.
        mTransform.localPosition = startPos;
        mTransform.localScale = Vector3.one;

        if (messagePopObj != null)
        {
            messagePopObj.SetActive(false);
        }

        SetMessagePopText(string.Empty);
    }

    /**
     * 显示NPC
     */
    public void ShowNpc(System.Action showNpcCompleted = null)
    {
        // Remembers whether the idle loop was running, since the next line cancels it.
        var wasIdle = IsInvoking("DoSwordShieldHitAnimation");
        EndSwordShieldHitAnimation();

        // The slide to endPos and the six opening frames start together.
        TweenPosition.Begin(gameObject, 0.5f, endPos);

        mSpriteAnimation.framesPerSecond = 12;
        mSpriteAnimation.loopTimes = 1;
        mSpriteAnimation.SpriteNames = new System.Collections.Generic.List<string>
                {
                    "Npc0001",
                    "Npc0002",
                    "Npc0003",
                    "Npc0004",
                    "Npc0005",
                    "Npc0006"
                };
        mSpriteAnimation.Play();
        mSpriteAnimation.AnimationCompleted = () =>
            {
                // With a completion callback, the idle loop is restarted later, after the bubble
                // has grown. Without one, it restarts here only if it was running before.
                if (wasIdle && showNpcCompleted == null)
                {
                    StartSwordShieldHitAnimation();
                }

                // The bubble starts at zero width and height but z = 1, then tweens to full scale
                // over 0.5 s.
                messagePopObj.transform.localScale = new Vector3(0, 0, 1);
                messagePopObj.SetActive(true);
                var ts = TweenScale.Begin(messagePopObj, 0.5f, Vector3.one);

                ts.AddOnFinished(() =>
                    {
                        if (showNpcCompleted != null)
                        {
                            SetDefaultSpriteOfNpc();

                            //播放剑盾拍打动画
                            StartSwordShieldHitAnimation();

                            showNpcCompleted();
                            // Cleared so that the callback cannot run a second time from this
                            // handler.
                            showNpcCompleted = null;
                        }
                    });
            };
    }

    private void Awake()
    {
        // The NPC is reparented under the object named "UI Root", which must exist.
        gameObject.name = "Npc";

        mTransform = transform;
        mTransform.parent = GameObject.Find("UI Root").transform;

        // Expects an Instructor child holding UISprite and FWUISpriteAnimation, with a MessagePop
        // child under it and a Label child under that. Any missing piece leaves the matching
        // fields null.
        var tempTransform = mTransform.FindChild("Instructor");
        if (tempTransform != null)
        {
            instructorObj = tempTransform.gameObject;
            mSprite = instructorObj.GetComponent<UISprite>();
            mSpriteAnimation = instructorObj.GetComponent<FWUISpriteAnimation>();

            tempTransform = tempTransform.FindChild("MessagePop");
            if (tempTransform != null)
            {
                messagePopObj = tempTransform.gameObject;
                messagePopObj.SetActive(false);

                tempTransform = tempTransform.FindChild("Label");
                if (tempTransform != null)
                {
                    messagePopLabelObj = tempTransform.gameObject;
                }
            }
        }

        startPos = new Vector3(-704, -203, 0);
        endPos = PVETools.AnchorToLeftBottom(188, 234);
        // ResetNpc places the NPC at startPos before it is first shown.
        ResetNpc();
    }

    /// <summary>
    /// One idle burst: four frames at 8 fps with loopTimes 3, then a return to the default frame.
    /// </summary>
    private void DoSwordShieldHitAnimation()
    {
        mSpriteAnimation.framesPerSecond = 8;
        mSpriteAnimation.loopTimes = 3;
        mSpriteAnimation.SpriteNames = new System.Collections.Generic.List<string>
                {
                    "Npc0006",
                    "Npc0009",
                    "Npc0010",
                    "Npc0009"
                };
        mSpriteAnimation.Play();
        mSpriteAnimation.AnimationCompleted = SetDefaultSpriteOfNpc;
    }

    private void EndSwordShieldHitAnimation()
    {
        CancelInvoke("DoSwordShieldHitAnimation");
    }

    private void SetDefaultSpriteOfNpc()
    {
        if (mSprite != null)
        {
            mSprite.spriteName = "Npc0011";
        }
    }

    private void SetMessagePopText(string text, bool withShadow = false)
    {
        // Shadow distance and colour are written only when a shadow is requested. Without one,
        // only the effect style is turned off.
        UILabel label = messagePopLabelObj.GetComponent<UILabel>();
        if (withShadow)
        {
            label.effectStyle = UILabel.Effect.Shadow;
            label.effectDistance = new Vector2(2, 2);
            label.effectColor = Color.white;
        }
        else
        {
            label.effectStyle = UILabel.Effect.None;    
        }

        messagePopLabelObj.GetComponent<UILabel>().text = text;
    }

    private void StartSwordShieldHitAnimation()
    {
        CancelInvoke("DoSwordShieldHitAnimation");
        // Runs the first burst at once and repeats every 8 seconds. Cancelling first avoids two
        // repeats running side by side.
        InvokeRepeating("DoSwordShieldHitAnimation", 0, 8f);
    }

    #region Implementation of IFWNpc

    /// <summary>
    /// Empty here, so callers get no animation and talkComplete is never called.
    /// </summary>
    public void NpcTalkAnimation(System.Action talkComplete = null)
    {
    }

    #endregion
}
