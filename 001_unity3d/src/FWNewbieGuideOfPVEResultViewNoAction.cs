/*
 * Points an arrow at the result menu's next button after three seconds, and removes itself once
 * the result screen is gone. StartGuide starts CheckResultView, which checks every 0.1 seconds
 * whether the PVE manager exists, its FSM is in the game-scene state and the tagged result menu is
 * active. While all three hold and three seconds have passed since the start, it shows at most one
 * arrow. The button depends on win: confirm on a win, otherwise the building or restart button. In
 * any other case it immediately destroys the arrow and its own GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FWNewbieGuideOfPVEResultViewNoAction : MonoBehaviour
{
    /// <summary>
    /// Holds the object tagged ArrowManager; once it is non-null, no further arrow is created.
    /// </summary>
    private GameObject arrowObj;

    public void StartGuide(bool win)
    {
        StartCoroutine(CheckResultView(win));
    }

    private IEnumerator CheckResultView(bool win)
    {
        // The three seconds are measured from when the coroutine started, not from when the menu
        // became visible.
        DateTime preDate = DateTime.Now;

        while (true)
        {
            if (!PVEManager.IsNull())
            {
                PVEState<PVEManager> fsmState = PVEManager.Instance.GetFsm().CurrentState();
                if (fsmState != null && fsmState.GetType() == typeof(PVEManager_StateGameScene))
                {
                    GameObject goGameResultView = GameObject.FindWithTag("PVEGameResultMenu");
                    if (goGameResultView != null && goGameResultView.activeSelf == true)
                    {
                        TimeSpan timeSpan = DateTime.Now.Subtract(preDate);
                        if (timeSpan.TotalSeconds >= 3)
                        {
                            if (arrowObj == null)
                            {
                                arrowObj = GameObject.FindWithTag("ArrowManager");
                            }
                            if (arrowObj == null)
                            {
                                Transform tempTran;
                                // On a win the arrow targets ButtonConfirm. On a loss it targets
                                // ButtonBuilding, or ButtonRestart when ButtonBuilding exists but
                                // is inactive. If ButtonBuilding is missing, tempTran is null and
                                // no arrow is shown.
                                if (win)
                                {
                                    tempTran = goGameResultView.transform.FindChild("ButtonConfirm");
                                }
                                else
                                {
                                    tempTran = goGameResultView.transform.FindChild("ButtonBuilding");
                                    if (tempTran != null && tempTran.gameObject.activeSelf == false)
                                    {
                                        tempTran = goGameResultView.transform.FindChild("ButtonRestart");
                                    }
                                }

                                if (tempTran != null)
                                {
                                    // The arrow is placed at the button's local position with -50
                                    // and parented to the result view, so the button's local
                                    // coordinates fit that parent.
                                    FWArrowManager.Instance.ShowArrow(tempTran.localPosition, -50, FWArrowDirection.Up, true, goGameResultView);
                                    arrowObj = GameObject.FindWithTag("ArrowManager");
                                }
                            }
                        }
                    }
                    else
                    {
                        // Destroying its own GameObject ends this coroutine.
                        GameObject.DestroyImmediate(arrowObj != null ? arrowObj : GameObject.FindWithTag("ArrowManager"));
                        GameObject.DestroyImmediate(gameObject);
                    }
                }
                else
                {
                    GameObject.DestroyImmediate(arrowObj != null ? arrowObj : GameObject.FindWithTag("ArrowManager"));
                    GameObject.DestroyImmediate(gameObject);
                }
            }
            else
            {
                GameObject.DestroyImmediate(arrowObj != null ? arrowObj : GameObject.FindWithTag("ArrowManager"));
                GameObject.DestroyImmediate(gameObject);
            }

            // Checks run every 0.1 seconds, not every frame.
            yield return new WaitForSeconds(0.1f);
        }
    }
}
