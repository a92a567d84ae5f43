/*
 * Runs the pet-unlock guide. First, all colliders are disabled for one second. Then an arrow is
 * placed on ButtonPet and only that button is left clickable. Its click, accepted only while the
 * guide NPC exists and some object named "Arrow" is in the scene, shows the NPC and its lines.
 * After the lines, colliders are re-enabled, the NPC is hidden, callback runs, and the NPC is
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FWNewbieGuideOfPetUnlock : FWNewbieGuideBase
{
    /// <summary>
    /// 在此播放宠物解锁的动画....
    /// </summary>
    /// <returns>The pet unlock ani.</returns>
    private IEnumerator PlayPetUnlockAni(System.Action callback)
    {
        // A null target with true disables every collider during the one-second wait.
        SetOtherColliderState(null, true);
        yield return new WaitForSeconds(1f);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 开始引导，入口...
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void StartGuide(System.Action callback)
    {
        StartCoroutine(PlayPetUnlockAni(delegate() 
           {
               GameObject petBtn = GameObject.Find("ButtonPet");
               if (petBtn != null)
               {
                   // Leaves ButtonPet as the only collider enabled.
                   SetOtherColliderState(petBtn, true);

                   FWArrowManager.Instance.DestroySelf();
                   FWArrowManager.Instance.ShowArrow(new Vector3(0, 60, 0), 10f, FWArrowDirection.Down, true, petBtn);

                   UIEventListener.Get(petBtn).onClick += delegate(GameObject go) 
                   {
                       // GameObject.Find("Arrow") searches the whole scene for any active object
                       // with that name, not just ButtonPet's children.
                       if (FWNewbieGuideBase.guideNpc != null && GameObject.Find("Arrow") != null)
                       {
                           // Disables every collider again while the NPC talks.
                           SetOtherColliderState(null, true);

                           FWArrowManager.Instance.DestroySelf();
                           FWNewbieGuideBase.guideNpc.ShowNpc(
                               delegate()
                               {
                                   FWNewbieGuideBase.guideNpc.NpcTalk("[000000]你竟然孵化了龙蛋，真了不起！", true, delegate() 
                                   {
                                       List<string> tempPetMessages = new List<string>();
                                       tempPetMessages.Add("[000000]龙不仅能助你战斗，还能搜集资源！");
                                       tempPetMessages.Add("[000000]只要你精心喂养，就会发现更多惊喜！");
                                       tempPetMessages.Add("[000000]好了，快带着你的龙去战场吧！");

                                       StartCoroutine(ShowMessages(tempPetMessages, delegate() 
                                       {
                                           // A call with false and no target enables every
                                           // collider, so input is restored before the NPC is
                                           // hidden.
                                           SetOtherColliderState(null, false);
                                           FWNewbieGuideBase.guideNpc.HideNpc(delegate() 
                                           {
                                               // callback runs before the NPC is destroyed, inside
                                               // the HideNpc completion.
                                               if (callback != null)
                                               {
                                                   callback();
                                               }

                                               FWNewbieGuideBase.guideNpc.DestroySelf();
                                           });
                                       }, false));
                                   }, false);
                               });
                       }
                   };
               }
           }));
    }

    /// <summary>
    /// 给场景设置碰撞..
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="targetValue">If set to <c>true</c> target value.</param>
    private void SetOtherColliderState(GameObject target, bool targetValue)
    {
        // For a collider on an object named like the target, the target's own collider is set to
        // targetValue. Every other collider gets the opposite value.
        Collider[] allCollider = GameObject.FindObjectsOfType<Collider>();
        if (allCollider != null)
        {
            foreach (Collider pCollider in allCollider)
            {
                if (target != null && pCollider.gameObject.name == target.name)
                {
                    target.collider.enabled = targetValue;
                }
                else
                {//屏蔽其他碰撞...
                    pCollider.enabled = !targetValue;
                }
            }
        }
    }
}
