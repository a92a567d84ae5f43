/*
 * Points the player at the newest unlocked level on the PVE big map after three idle seconds. A
 * coroutine checks every 0.1 seconds while the big-map state is active and map events are enabled.
 * An open level detail panel resets the idle timer and removes the arrow; otherwise one arrow is
 * shown over the level named after the unlocked count. When the PVE manager is gone or the state
 * leaves the big map, the arrow and this object are destroyed.
 */
using UnityEngine;
using System.Collections;
using System;

public class FWNewbieGuideOfBigMapNoAction : MonoBehaviour {

    /// <summary>
    /// The arrow is cached after it is found by its ArrowManager tag, so it is not created again on
    /// every check.
    /// </summary>
    private GameObject arrowObj;

    public void StartGuide()
    {
        StartCoroutine(CheckLevelClick());
    }

    IEnumerator CheckLevelClick()
    {
        // Start of the idle period; it is reset whenever the level detail panel is open.
        DateTime time = DateTime.Now;
        while (true)
        {
            if (!PVEManager.IsNull())
            {
                var cState = PVEManager.Instance.GetFsm().CurrentState();
                if (cState != null && cState.GetType() == typeof(PVEManager_StateBigMap))
                {
                    GameObject bigMapObj = PVEUIManager.Instance.BigMapObj;
                    if (bigMapObj != null)
                    {
                        PVEBigMap bigMapScript = bigMapObj.GetComponent<PVEBigMap>();

                        if (bigMapScript.IsEventsEnabled() == true)
                        {
                            if (PVEUIManager.Instance.LevelDetailObj != null
                                && PVEUIManager.Instance.LevelDetailObj.activeSelf == true)
                            {
                                time = DateTime.Now;
                                FWArrowManager.Instance.DestroySelf();
                            }
                            else
                            {
                                TimeSpan span = DateTime.Now.Subtract(time);
                                // Example: the panel closes at 10.0 s. Checks from 10.1 to 12.9 do
                                // nothing, and the first check at 13.0 or later shows the arrow.
                                if (span.TotalSeconds >= 3)
                                {
                                    if (arrowObj == null)
                                    {
                                        arrowObj = GameObject.FindWithTag("ArrowManager");
                                    }
                                    // Still null means no arrow exists, so one is created; an
                                    // arrow that already exists is left as it is.
                                    if (arrowObj == null)
                                    {

                                        GameObject bigMap = PVEUIManager.Instance.BigMapObj;
                                        // Level children are named with a two-digit count, so 5
                                        // unlocked levels gives Levels/Level05. If that child is
                                        // missing, no arrow is shown and the next check tries
                                        // again.
                                        string levelName = "Level" + PVELevelsData.GetUnlockedLevelsCount().ToString("D2");
                                        Transform levelTran = bigMap.transform.FindChild("Levels/" + levelName);
                                        if (levelTran != null)
                                        {
                                            FWArrowManager.Instance.ShowArrow(levelTran.localPosition, -50, FWArrowDirection.Up, true, bigMap);
                                            arrowObj = GameObject.FindWithTag("ArrowManager");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (arrowObj == null)
                    {
                        arrowObj = GameObject.FindWithTag("ArrowManager");
                    }
                    GameObject.DestroyImmediate(arrowObj);
                    // Destroying this object also stops the coroutine, so the loop ends here.
                    GameObject.DestroyImmediate(this.gameObject);
                }
            }
            else
            {
                if (arrowObj == null)
                {
                    arrowObj = GameObject.FindWithTag("ArrowManager");
                }
                GameObject.DestroyImmediate(arrowObj);
                GameObject.DestroyImmediate(this.gameObject);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
