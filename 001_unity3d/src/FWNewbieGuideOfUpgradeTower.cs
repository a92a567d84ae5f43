/*
 * Teaches upgrading the barracks with tower id 4. After the NPC's lines, a double-tap hint is
 * shown at the tower in UI Root local space, repeated every 1.5 seconds, and play starts.
 * CheckUpgrading waits each frame for an object tagged TowerLevelUpAnimation. Then the finger is
 * removed, all coroutines stop, the NPC is hidden, the status is saved and guideCompleted runs. A
 * missing tower makes guideCompleted run at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FWNewbieGuideOfUpgradeTower : FWNewbieGuideBase
{
    public void StartGuide(System.Action guideCompleted)
    {
        IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
        npcManager.ShowNpc(() =>
        {
            npcManager.NpcTalk("[000000]战斗中可以[FF6600]升级[-]兵营，高级兵营[FF6600]产兵更快[-]！[-]", true, () =>
            {
                var messages = new List<string>();
                messages.Add("[000000]升级需要[FF6600]消耗士兵[-]，但绝对物超所值！[-]");
                messages.Add("[000000][FF6600]双击[-](bingying)升级！[-]");

                StartCoroutine(ShowMessages(messages, () =>
                {
                    TowersManager tw = TowersManager.GetInstance();
                    GameObject towerToUpgrade = tw.GetTowerById(4);

                    if (towerToUpgrade != null)
                    {
                        // The tower's world position is converted to NGUI space, then into UI Root
                        // local coordinates, and shifted by (-10, 10, 0). For example, a local
                        // point of (200, -50, 0) becomes (190, -40, 0).
                        Vector3 pos4 = GameObject.Find("UI Root").transform.InverseTransformPoint(PVETools.Tk2dPosToNGUIPos(towerToUpgrade.transform.position)) + new Vector3(-10, 10, 0);

                        FWFingerManager.Instance.FingerDoubleTap(pos4, true, () =>
                        {
                            // The hint uses isLocal true because pos4 is already in UI Root local
                            // coordinates.
                            StartCoroutine(StartDoubleTapLoop(pos4, true));

                            //Start Playing...
                            PVEManager.Instance.StartPlaying();

                            StartCoroutine(CheckUpgrading(() =>
                            {
                                FWFingerManager.Instance.DestroySelf();
                                // StopAllCoroutines ends StartDoubleTapLoop and any other
                                // coroutine on this component.
                                StopAllCoroutines();

                                FWNewbieGuideBase.guideNpc.HideNpc(() =>
                                {
                                    FWNewbieGuideBase.guideNpc.DestroySelf();
                                    FWPlayerPrefs.SetNewbieGuideofUpgradeTowerStatus(true);
                                    if (guideCompleted != null)
                                    {
                                        guideCompleted();
                                    }
                                });
                            }));
                        });
                    }
                    else
                    {
                        if (guideCompleted != null)
                        {
                            guideCompleted();
                        }
                    }
                }, false));
            }, false);
        });
    }

    /// <summary>
    /// 检查塔升级的状况...
    /// </summary>
    private IEnumerator CheckUpgrading(System.Action checkCompleted)
    {
        while (GameObject.FindWithTag("TowerLevelUpAnimation") == null)
        {
            yield return null;
        }

        if (checkCompleted != null)
        {
            checkCompleted();
            checkCompleted = null;
        }
    }

    /// <summary>
    /// Loops forever every 1.5 seconds until the coroutines are stopped or the component is
    /// destroyed.
    /// </summary>
    private IEnumerator StartDoubleTapLoop(Vector3 pos, bool isLocal)
    {
        while (true)
        {
            FWFingerManager.Instance.FingerDoubleTap(pos, isLocal, null);
            yield return new WaitForSeconds(1.5f);
        }
    }
}
