/*
 * Guides pet exploration in three taps: TabExploration, then map_1, then exploreButton. Each
 * button is shown with an arrow while every other collider is disabled. The first two handlers
 * remove themselves on click, so each of those steps runs once. The last handler re-enables all
 * colliders and calls completecallback. If any button is not found, the chain stops and the
 * callback never runs.
 */
using System;
using UnityEngine;

public class FWNewbieGuideOfPetExplore : MonoBehaviour
{
    public void StartGuide(System.Action completecallback)
    {
        GameObject btnTagExplore = GameObject.Find("TabExploration");
        if (btnTagExplore != null)
        {
            FWArrowManager.Instance.ShowArrow(new Vector3(0, 60, 0), 30, FWArrowDirection.Down, true, btnTagExplore);
            SetOtherCanNotClick(btnTagExplore);

            // Declared as null first so that the anonymous method can refer to itself and
            // unsubscribe inside its own body.
            UIEventListener.VoidDelegate onTabClick = null;
            UIEventListener.Get(btnTagExplore).onClick 
                += onTabClick = delegate(GameObject go) 
                    {
                        // Unsubscribes before anything else, so a second click on the tab does not
                        // restart the later steps.
                        UIEventListener.Get(btnTagExplore).onClick -= onTabClick;
                        FWArrowManager.Instance.DestroySelf();
                        GameObject btnFirstLevel = GameObject.Find("map_1");
                        if (btnFirstLevel != null)
                        {
                            FWArrowManager.Instance.ShowArrow(new Vector3(0, 60, 0), 30, FWArrowDirection.Down, true, btnFirstLevel);
                            SetOtherCanNotClick(btnFirstLevel);

                            UIEventListener.VoidDelegate onMapClick = null;
                            UIEventListener.Get(btnFirstLevel).onClick 
                                += onMapClick = delegate(GameObject go1) 
                                    {
                                        UIEventListener.Get(btnFirstLevel).onClick -= onMapClick;
                                        FWArrowManager.Instance.DestroySelf();
                                        GameObject exploreButton = GameObject.Find("exploreButton");
                                        if (exploreButton != null)
                                        {
                                            FWArrowManager.Instance.ShowArrow(new Vector3(0, -60, 0), 30, FWArrowDirection.Up, true, exploreButton);
                                            SetOtherCanNotClick(exploreButton);
                                            UIEventListener.Get(exploreButton).onClick += delegate(GameObject go2) 
                                                {
                                                    FWArrowManager.Instance.DestroySelf();

                                                    // With no target and targetValue false, every
                                                    // collider found is enabled again.
                                                    SetOtherCanNotClick(targetValue : false);

                                                    if (completecallback != null)
                                                    {
                                                        completecallback();
                                                    }
                                                };
                                        }
                                    };
                        }
                    };
        }
    }

    /// <summary>
    /// Scans the colliders returned by FindObjectsOfType, which covers active objects only. With
    /// targetValue true, each is disabled, and any whose GameObject name equals the target's name
    /// is enabled. Because the match is by name, other objects with the same name also stay
    /// clickable.
    /// </summary>
    private void SetOtherCanNotClick(GameObject target = null, bool targetValue = true)
    {
        Collider[] colliders = GameObject.FindObjectsOfType<Collider>();
        if (colliders != null)
        {
            foreach (Collider collider in colliders)
            {
                if (collider != null)
                {
                    collider.enabled = !targetValue;
                    if (target != null && collider.gameObject.name == target.name)
                    {
                        collider.enabled = targetValue;
                    }
                }
            }
        }
    }
}
