/*
 * Teaches upgrading the attack tower with id 4. After the NPC's lines, a double-tap hint is shown
 * at the tower, repeated every 1.5 seconds, and play starts. CheckUpgrading waits each frame for
 * an object tagged TowerLevelUpAnimation. When it appears, the finger is removed, all coroutines
 * stop, the NPC is hidden and destroyed, the status is saved and guideCompleted runs. If tower 4
 * is absent, guideCompleted runs at once and play is not started here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FWNewbieGuideOfUpgradeAttackTower : FWNewbieGuideBase
{
    public void StartGuide(System.Action guideCompleted)
    {
        IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
        npcManager.ShowNpc(() =>
        {
            npcManager.NpcTalk("[000000]这次的敌人来头可不简单。[-]", true, () =>
            {
                var messages = new List<string>();
                messages.Add("[000000]不过，我们有了强力的[FF6600]防御塔[-] (ta)！[-]");
                messages.Add("[000000]防御塔会攻击[FF6600]行进中[-]的敌人！[-]");
                messages.Add("[000000][FF6600]守住[-](ta)，寻找机会[FF6600]反击[-]！[-]");

                StartCoroutine(ShowMessages(messages, () =>
                {
                    TowersManager tw = TowersManager.GetInstance();
                    GameObject towerToUpgrade = tw.GetTowerById(4);

                    if (towerToUpgrade != null)
                    {
                        // Converts the tower's localPosition and passes isLocal false to
                        // FingerDoubleTap.
                        Vector3 pos4 = PVETools.Tk2dPosToNGUIPos(towerToUpgrade.transform.localPosition);

                        FWFingerManager.Instance.FingerDoubleTap(pos4, false, () =>
                        {
                            // The repeating tap hint starts only after the first double tap
                            // finishes.
                            StartCoroutine(StartTapLoop(pos4, false));

                            //Start Playing...
                            PVEManager.Instance.StartPlaying();

                            StartCoroutine(CheckUpgrading(() =>
                            {
                                FWFingerManager.Instance.DestroySelf();
                                // StopAllCoroutines ends StartTapLoop and any other coroutine on
                                // this component.
                                StopAllCoroutines();

                                FWNewbieGuideBase.guideNpc.HideNpc(() =>
                                {
                                    FWNewbieGuideBase.guideNpc.DestroySelf();
                                    FWPlayerPrefs.SetNewbieGuideofUpgradeAttackTowerStatus(true);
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
    /// Loops forever with a 1.5-second pause; only StopAllCoroutines or destroying the component
    /// stops it.
    /// </summary>
    private IEnumerator StartTapLoop(Vector3 pos, bool isLocal)
    {
        while (true)
        {
            FWFingerManager.Instance.FingerDoubleTap(pos, isLocal, null);
            yield return new WaitForSeconds(1.5f);
        }
    }
}
