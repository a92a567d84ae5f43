/*
 * Teaches sending troops. After the NPC dialogue it looks up towers 1 to 4, converts their
 * positions to NGUI space, starts the battle and loops a finger demo. Every 8 seconds the demo
 * drags from towers 1, 3 and 4 to tower 2. CheckArmy polls until an object tagged ArmyController
 * appears; then the loop stops, the NPC is hidden and destroyed, the status is saved and the
 * callback runs. If any of the four towers is missing, the callback runs at once, with the NPC
 * still shown and nothing saved.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class FWNewbieGuideOfDispatch : FWNewbieGuideBase
{
	
	/// <summary>
	/// Speed for every demo drag; it is set to 200 only when all four towers are found.
	/// </summary>
	private int dragSpeed;
	/// <summary>
	/// NGUI positions of towers 1 to 4; pos2 is the target of all three drags.
	/// </summary>
	private Vector3 pos1;
	private Vector3 pos2;
	private Vector3 pos3;
	private Vector3 pos4;
	
	public FWNewbieGuideOfDispatch ()
	{
	}
	
	
	public void StartGuide (Action guideCompleted)
	{
		IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
		npcManager.ShowNpc (delegate {
			npcManager.NpcTalk ("[000000]你好，我是你父亲的好友雷蒙德将军。[-]", true, delegate {
				List<string> strings = new List<string> ();
				strings.Add ("[000000]下面就由我来教授你战斗的技巧！[-]");
				strings.Add ("[000000][FF6600]蓝色兵营[-](bingying)中驻扎着我们的军队！[-]");
				strings.Add ("[000000][FF6600]拖动箭头[-]派兵[FF6600]攻打[-]敌方兵营！[-]");
				
				StartCoroutine (ShowMessages (strings, delegate {
					TowersManager towersManager = TowersManager.GetInstance ();
					GameObject tower1 = towersManager.GetTowerById (1);
					GameObject tower2 = towersManager.GetTowerById (2);
					GameObject tower3 = towersManager.GetTowerById (3);
					GameObject tower4 = towersManager.GetTowerById (4);
					
					if (tower1 != null && tower2 != null && tower3 != null && tower4 != null) {
						pos1 = PVETools.Tk2dPosToNGUIPos (tower1.transform.localPosition);
						pos2 = PVETools.Tk2dPosToNGUIPos (tower2.transform.localPosition);
						pos3 = PVETools.Tk2dPosToNGUIPos (tower3.transform.localPosition);
						pos4 = PVETools.Tk2dPosToNGUIPos (tower4.transform.localPosition);
						dragSpeed = 200;
						
						// The first demo starts immediately, with 8 seconds between starts.
						InvokeRepeating ("StartDispatchLoop", 0, 8f);
						
						PVEManager.Instance.StartPlaying ();
						
						StartCoroutine (CheckArmy (delegate {
							CancelInvoke ("StartDispatchLoop");
							FWFingerManager.Instance.DestroySelf ();
							
							FWNewbieGuideBase.guideNpc.HideNpc (delegate {
								FWNewbieGuideBase.guideNpc.DestroySelf ();
								FWPlayerPrefs.SetNewbieGuideofDispatchStatus (true);
								
								if (guideCompleted != null) {
									guideCompleted ();
								}
							});
						}));
					} else {
						if (guideCompleted != null) {
							guideCompleted ();
						}
					}
				}));
			});
		});
	}
	
	
	/// <summary>
	/// 检查出兵
	/// </summary>
	/// <returns>The army.</returns>
	/// <param name="checkCompleted">Check completed.</param>
	private IEnumerator CheckArmy (Action checkCompleted)
	{
		// Checks every 0.1 seconds of scaled game time.
		while (GameObject.FindWithTag ("ArmyController") == null) {
			yield return new WaitForSeconds (0.1f);
		}
		
		if (checkCompleted != null) {
			checkCompleted ();
			checkCompleted = null;
		}
	}
	
	/// <summary>
	/// 点击出兵
	/// </summary>
	private void StartDispatchLoop ()
	{
		// The three drags are chained through their completion callbacks: 1 to 2, then 3 to 2,
		// then 4 to 2, after which the finger hides until the next repeat.
		FWFingerManager.Instance.FingerDragWithCursorArrow (pos1, pos2, false, dragSpeed, delegate {
		}, delegate {
			FWFingerManager.Instance.FingerDragWithCursorArrow (pos3, pos2, false, dragSpeed, delegate {
			}, delegate {
				FWFingerManager.Instance.FingerDragWithCursorArrow (pos4, pos2, false, dragSpeed, delegate {
				}, delegate {
					FWFingerManager.Instance.HideFinger ();
				});
			});
		});
	}
}
