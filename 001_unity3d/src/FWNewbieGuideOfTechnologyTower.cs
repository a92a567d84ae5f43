/*
 * Teaches capturing an altar: after the NPC's lines, if towers 9 and 8 exist, it repeats a
 * finger-drag hint from tower 9 to tower 8 every four seconds and starts play. Two coroutines then
 * run side by side. CheckArmy stops the drag hint once an object tagged ArmyController appears.
 * CheckTower8state waits for Blue to hold tower 8, flies the buff icon from the tower to its HUD
 * slot, then hides the NPC, saves the guide status and calls guideCompleted. The fields pass the
 * drag parameters to StartDispatchLoop, since InvokeRepeating calls it by name with no arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FWNewbieGuideOfTechnologyTower : FWNewbieGuideBase
{
    /// <summary>
    /// pos1, pos2 and dragSpeed are set just before InvokeRepeating starts; StartDispatchLoop reads
    /// them on each call.
    /// </summary>
    private Vector3 pos1;
    private Vector3 pos2;
    private float dragSpeed;

    public void StartGuide(System.Action guideCompleted)
    {
        IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
        npcManager.ShowNpc(() =>
        {
            npcManager.NpcTalk("[000000]干得不错！我的领主大人！[-]", true, () =>
            {
                var messages = new List<string>();
                messages.Add("[000000]你的学习速度非常快，我得说，这很了不起！[-]");
                messages.Add("[000000]而[FF6600]祭坛[-](jitan)能让你如虎添翼！[-]");
                messages.Add("[000000]占领(jitan)[FF6600]提升[-]士兵的[FF6600]攻防[-]属性！[-]");

                StartCoroutine(ShowMessages(messages, () =>
                {
                    // The drag starts at tower id 9, held in tower07GameObject, and ends at tower
                    // id 8.
                    GameObject tower07GameObject = TowersManager.GetInstance().GetTowerById(9);
                    GameObject tower08GameObject = TowersManager.GetInstance().GetTowerById(8);

                    if (tower08GameObject != null && tower07GameObject != null)
                    {
                        //初始化拖拽参数，开始地点，结束地点.....
                        this.pos1 = PVETools.Tk2dPosToNGUIPos(tower07GameObject.transform.position);
                        this.pos2 = PVETools.Tk2dPosToNGUIPos(tower08GameObject.transform.position);
                        // InvokeRepeating with 0 delay and a 4-second period calls
                        // StartDispatchLoop right away and then every 4 seconds. The string must
                        // match the method name, here and in CancelInvoke.
                        this.dragSpeed = 100;
                        //Show Finger
                        InvokeRepeating("StartDispatchLoop", 0.0F, 4f);

                        //Start Playing...
                        PVEManager.Instance.StartPlaying();
                    }

                    // Both checks start whether or not the two towers were found.
                    StartCoroutine(CheckTower8state(() => 
                    {
                        FWNewbieGuideBase.guideNpc.HideNpc(()=> 
                        {
                            //隐藏Npc同时引导的状态保存...
                            FWNewbieGuideBase.guideNpc.DestroySelf();
                            // The status is saved only after the NPC has been hidden and
                            // destroyed.
                            FWPlayerPrefs.SetNewbieGuideofTechnologyTowerStatus(true);

                            if (guideCompleted != null)
                            {
                                guideCompleted();
                            }
                        });
                    }));

                    StartCoroutine(CheckArmy(() =>
                   {
                       // Stops the repeating drag hint by the same method-name string used to
                       // start it.
                       this.CancelInvoke("StartDispatchLoop");

                       FWFingerManager.Instance.DestroySelf();
                   }));
                }, false));
            }, false);
        });
    }

    /// <summary>
    /// 检察祭坛状态
    /// </summary>
    /// <returns>The tower8state.</returns>
    /// <param name="completeCallback">Complete callback.</param>
    private IEnumerator CheckTower8state(System.Action completeCallback)
    {
        // Waits in 0.1-second steps until Blue holds tower 8. If tower 8 is missing or the buff icon
        // is not found, completeCallback never runs.
        GameObject tower8 = TowersManager.GetInstance().GetTowerById(8);
        if (tower8 != null)
        {
            TowerEntity tower = tower8.GetComponent<TowerEntity>();
            if (tower != null)
            {
                while (tower.towerInfo.faction != FWUIFactionColor.Blue)
                {
                    yield return new WaitForSeconds(.1f);
                }

                if (tower.towerInfo.faction == FWUIFactionColor.Blue)
                {
                    GameObject buff = GameObject.Find("UI Root/FW_Players_Icon_Panel(Clone)/UpperLeft/buff/attack1");
                    if (buff != null)
                    {
                        // The icon is moved to the tower's on-screen position and then tweened
                        // linearly back to its original HUD spot over 1.5 seconds.
                        Vector3 prePos = buff.transform.position;
                        buff.transform.position = PVETools.Tk2dPosToNGUIPos(tower8.transform.position);
                        iTween.MoveTo(buff, iTween.Hash(new object[]
                        {
                            "position" , prePos,
                            "time" , 1.5f,
                            "easetype" , iTween.EaseType.linear,
                        }));

                        // completeCallback runs right after the tween starts, not when it ends.
                        if (completeCallback != null)
                        {
                            completeCallback();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks every 0.1 seconds for an object tagged ArmyController, then calls checkCompleted
    /// once.
    /// </summary>
    private IEnumerator CheckArmy(System.Action checkCompleted)
    {
        while (GameObject.FindWithTag("ArmyController") == null)
        {
            yield return new WaitForSeconds(.1f);
        }

        if (checkCompleted != null)
        {
            checkCompleted();
            checkCompleted = null;
        }
    }

    private void StartDispatchLoop()
    {
        // Drags from pos1 to pos2 at dragSpeed; the finger is removed when each drag ends. The
        // first callback is empty.
        FWFingerManager.Instance.FingerDragWithCursorArrow(pos1, pos2, false, dragSpeed, 
            () =>
            {
            }, () =>
            {
                FWFingerManager.Instance.DestroySelf();
            });
    }
}
