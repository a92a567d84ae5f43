/*
 * Walks the player from the PVE result menu to the start of a 1v1 PVP match, one highlighted
 * button at a time. JudgeResult arms the result menu's confirm button, and a click on it starts
 * the StartGuide coroutine. StartGuide waits until the big map is shown with its events enabled,
 * turns those events off, and then runs a chain of NPC lines and button steps. The steps are: back
 * button, ButtonPVP, Button1v1, ButtonStart. Each step is nested in the previous step's completion
 * callback, so they run strictly in that order. At every step SetOthersCanNotClick leaves only the
 * current button clickable, and the shared arrow is moved onto it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FWNewbieGuideOfGoToPvp : FWNewbieGuideBase
{
    void Start()
    {
    }

    /// <summary>
    /// Does nothing when no object tagged PVEGameResultMenu exists; in that case the guide never
    /// starts and callback never runs.
    /// </summary>
    public void JudgeResult(System.Action callback)
    {
        GameObject go = GameObject.FindGameObjectWithTag("PVEGameResultMenu");
        if (go != null)
        {
            // The ButtonLight child is switched off when present; a missing child is simply
            // skipped.
            Transform tempTrans = go.transform.FindChild("ButtonConfirm/ButtonLight");
            if (tempTrans != null)
            {
                tempTrans.gameObject.SetActive(false);
            }

            GameObject tempGameObject = go.transform.FindChild("ButtonConfirm").gameObject;
            FWArrowManager.Instance.ShowArrow(new Vector3(0, -30, 0), 30, FWArrowDirection.Up, true, tempGameObject);
            UIEventListener.Get(tempGameObject).onClick += delegate(GameObject go2)
            {
                // A null callback is replaced with an empty lambda, so StartGuide always receives
                // a non-null action to call at the end.
                StartCoroutine(StartGuide(callback ?? (() => { })));
            };

            // Runs after the click handler is attached, so the confirm button is the only UI
            // collider left enabled when this method returns.
            SetOthersCanNotClick(tempGameObject);
        }
    }

    /// <summary>
    /// With the defaults (no target, action false), every collider under "UI Root" is disabled;
    /// passing action true enables them all. A target gets the opposite of action, so
    /// SetOthersCanNotClick(button) leaves only that button clickable. Only objects beneath "UI
    /// Root" are affected.
    /// </summary>
    private void SetOthersCanNotClick(GameObject targt = null, bool action = false)
    {
        //set others is can not be clicked
        Transform root = GameObject.Find("UI Root").transform;
        // Passing true includes inactive children, so colliders on panels that are hidden now are
        // also switched off before they appear.
        Transform[] otherButtons = root.GetComponentsInChildren<Transform>(true);
        if (otherButtons != null)
        {
            for (int i = 0; i < otherButtons.Length; ++i)
            {
                Transform buttonTran = otherButtons[i];
                if (buttonTran.GetComponent<Collider>() != null)
                {
                    buttonTran.collider.enabled = action;
                }
            }
        }

        // The target is set after the loop so that its value overrides the one the loop just gave
        // it, since the target normally lies under UI Root as well.
        if (targt != null && targt.collider != null)
        {
            targt.collider.enabled = !action;
        }
    }

    /// <summary>
    /// The loop checks once per frame and exits only when the FSM is in PVEManager_StateBigMap,
    /// BigMapObj exists and the map reports its events as enabled. Until then it keeps yielding.
    /// </summary>
    private IEnumerator StartGuide(System.Action guideCompleted)
    {
        while (true)
        {
            var state = PVEManager.Instance.GetFsm().CurrentState();
            if (state.GetType() == typeof(PVEManager_StateBigMap))
            {
                GameObject go = PVEUIManager.Instance.BigMapObj;
                if (go != null)
                {
                    PVEBigMap bigMapScript = go.GetComponent<PVEBigMap>();
                    if (bigMapScript.IsEventsEnabled())
                    {
                        break;
                    }
                    else
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return null;
                }
            }
            else
            {
                yield return null;
            }
        }

        // Disable BigMap Events
        GameObject bigmap = PVEUIManager.Instance.BigMapObj;
        // Turns off the big map's own event handling before the guided steps begin, so map input
        // does not run alongside them.
        if (bigmap != null)
        {
            PVEBigMap bigMapScript = bigmap.GetComponent<PVEBigMap>();
            bigMapScript.DisableBigMapEvents();
        }

        // The no-argument call disables every UI collider while the NPC speaks, so no button can
        // be pressed during the dialogue.
        SetOthersCanNotClick();

        //clear arrowsEffect
        FWArrowManager.Instance.DestroySelf();

        // guideNpc is static state held by the base class, so all later steps and every guide of
        // this kind talk through the same NPC.
        IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
        npcManager.ShowNpc(() =>
        {
            npcManager.NpcTalk("[000000]很好。[-]", true, () =>
            {
                var messages = new List<string>();
                messages.Add("[000000]是时候去和其他玩家一较高下了。[-]");

                StartCoroutine(ShowMessages(messages, () =>
                {
                    // When the back button is not found, the chain stops here and guideCompleted
                    // is never called.
                    GameObject tempGameObject = GameObject.Find("PVEBigMapBackButton");
                    if (tempGameObject != null)
                    {
                        SetOthersCanNotClick(tempGameObject);

                        // Copies the button's normalSprite onto its Background sprite, so the
                        // button is drawn with its normal look while it is highlighted.
                        tempGameObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = tempGameObject.GetComponent<UIButton>().normalSprite;
                        FWArrowManager.Instance.DestroySelf();
                        FWArrowManager.Instance.ShowArrow(new Vector3(0, 40, 0), 30, FWArrowDirection.Down, true, tempGameObject);
                        UIEventListener.Get(tempGameObject).onClick +=
                            delegate(GameObject go)
                            {
                                npcManager.NpcTalk("[000000]让我们进入战场。[-]", true, () =>
                                {
                                    GameObject multiPlay = GameObject.Find("ButtonPVP");
                                    if (multiPlay != null)
                                    {
                                        SetOthersCanNotClick(multiPlay);

                                        FWArrowManager.Instance.DestroySelf();
                                        FWArrowManager.Instance.ShowArrow(new Vector3(0, 70, 0), 30, FWArrowDirection.Down, true, multiPlay);

                                        UIEventListener.Get(multiPlay).onClick += delegate(GameObject go5)
                                        {
                                            // The click continues only while ButtonPVP has a
                                            // direct child named "Arrow"; a click when that child
                                            // is absent does nothing.
                                            if (multiPlay.transform.FindChild("Arrow") == null)
                                            {
                                                return;
                                            }
                                            npcManager.NpcTalk("[000000]多人战场可以获得大量材料。[-]", true, () =>
                                            {
                                                // All UI colliders stay off while the next message
                                                // is shown.
                                                SetOthersCanNotClick();
                                                var tempMssages = new List<string>();
                                                tempMssages.Add("[000000]让我们来试试单挑模式。[-]");
                                                StartCoroutine(ShowMessages(tempMssages, () =>
                                                {
                                                    // Colliders are cleared again before Button1v1 is
                                                    // looked up, so that only the new target ends up
                                                    // enabled.
                                                    SetOthersCanNotClick();
                                                    GameObject pvp1V1 = GameObject.Find("Button1v1");
                                                    if (pvp1V1 != null)
                                                    {
                                                        SetOthersCanNotClick(pvp1V1);

                                                        FWArrowManager.Instance.DestroySelf();
                                                        // Places the arrow to the right of Button1v1,
                                                        // pointing left, unlike the earlier steps, which
                                                        // point up or down.
                                                        FWArrowManager.Instance.ShowArrow(new Vector3(70, 0, 0), 30, FWArrowDirection.Left, true, pvp1V1);
                                                        UIEventListener.Get(pvp1V1).onClick += delegate(GameObject go6)
                                                        {
                                                            var messages3 = new List<string>();
                                                            messages3.Add("[000000]别紧张。[-]");
                                                            messages3.Add("[000000]你不会让我失望的。[-]");

                                                            StartCoroutine(ShowMessages(messages3, () =>
                                                            {
                                                                FWArrowManager.Instance.DestroySelf();
                                                                // If ButtonStart is not found after the messages,
                                                                // the guide stops and guideCompleted is not called.
                                                                GameObject pvpStartButton = GameObject.Find("ButtonStart");
                                                                if (pvpStartButton != null)
                                                                {
                                                                    SetOthersCanNotClick(pvpStartButton);

                                                                    FWArrowManager.Instance.DestroySelf();
                                                                    FWArrowManager.Instance.ShowArrow(new Vector3(60, 0, 0), 30, FWArrowDirection.Left, true, pvpStartButton);
                                                                    // This is the last step: the click on ButtonStart
                                                                    // ends the guide.
                                                                    UIEventListener.Get(pvpStartButton).onClick += delegate(GameObject go2)
                                                                    {
                                                                        FWArrowManager.Instance.DestroySelf();
                                                                        npcManager.HideNpc(() =>
                                                                        {
                                                                            npcManager.DestroySelf();
                                                                        });
                                                                        // A call with action true and no target re-enables
                                                                        // every collider under UI Root, returning the UI to
                                                                        // normal input.
                                                                        SetOthersCanNotClick(action: true);

                                                                        if (guideCompleted != null)
                                                                        {
                                                                            guideCompleted();
                                                                        }
                                                                        // Destroying this guide's own GameObject also stops
                                                                        // any coroutines still running on it.
                                                                        Destroy(gameObject);
                                                                    };
                                                                }
                                                            }, false));
                                                        };
                                                    }
                                                }, false));
                                            }, false);
                                        };
                                    }
                                }, false);
                            };
                        }
                    }, false));
            }, false);
        });


    }
}
