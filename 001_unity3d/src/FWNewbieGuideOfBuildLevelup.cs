/*
 * Walks the player from the battle result screen to a building upgrade, locking the UI colliders
 * around the one control each step wants clicked. JudgeResult marks the confirm button, and its
 * click starts the StartGuide coroutine. Once the big map is ready, StartGuide chains NPC lines
 * and self-removing click handlers: back button, then camp button, then upgrade button. The last
 * step stores the guide flag, hides the NPC and runs the completion callback. SetOthersCanNotClick
 * is the shared lock and unlock switch called between steps.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FWNewbieGuideOfBuildLevelup : FWNewbieGuideBase
{
	public FWNewbieGuideOfBuildLevelup ()
	{
	}
	
	void Start ()
	{
		
	}
	
	
	/// <summary>
	/// 战斗结束，判断事件之后结果的开始教程
	/// </summary>
	/// <param name="callback">完成后回调</param>
	public void JudgeResult (Action callback)
	{
		// If the result menu is not found, nothing is subscribed, so the callback passed in is
		// never scheduled.
		GameObject resultMenu = GameObject.FindGameObjectWithTag ("PVEGameResultMenu");
		if (resultMenu != null) {
			Transform buttonLightTransform = resultMenu.transform.FindChild ("ButtonConfirm/ButtonLight");
			if (buttonLightTransform != null) {
				// The light child is turned off before the arrow goes onto the confirm button; a
				// missing child is skipped.
				buttonLightTransform.gameObject.SetActive (false);
			}
			GameObject btnconfirm = resultMenu.transform.FindChild ("ButtonConfirm").gameObject;
			FWArrowManager.Instance.ShowArrow (new Vector3 (0, -30f, 0), 30, FWArrowDirection.Up, true, btnconfirm);
			UIEventListener.Get (btnconfirm).onClick += delegate {
				// A null callback is replaced by an empty delegate, so StartGuide always receives
				// a non-null action.
				StartCoroutine (StartGuide (callback ?? delegate {
				}));
            };
			SetOthersCanNotClick (btnconfirm);
		}
	}
	
	/// <summary>
	/// With action false, this disables every collider under UI Root, inactive children included,
	/// and then enables the target's collider; with action true it does the reverse. A null target
	/// applies only the blanket setting, so (null, true) unlocks the whole UI.
	/// </summary>
	void SetOthersCanNotClick (GameObject targt, bool action = false)
	{
		Transform[] alltransform = GameObject.Find ("UI Root").transform.GetComponentsInChildren<Transform> (true);
		if (alltransform != null) {
			foreach (Transform _transform in alltransform) {
				if (_transform.GetComponent<Collider> () != null) {
					_transform.collider.enabled = action;
				}
				
			}
		}
		if (targt != null && targt.collider != null) {
			targt.collider.enabled = !action;
		}
	}
	
	IEnumerator StartGuide (Action guideCompleted)
	{
		// Polls once per frame until the big map state is active and its events are on. It also
		// keeps waiting while BigMapObj has not been created yet.
		while (true) {
			var fsm = PVEManager.Instance.GetFsm ();
			var state = fsm.CurrentState ();
			if (state.GetType () != typeof(PVEManager_StateBigMap)) {
				yield return null;
			} else {
				GameObject bigMapObj = PVEUIManager.Instance.BigMapObj;
				if (bigMapObj != null) {
					PVEBigMap bigMapScript = bigMapObj.GetComponent<PVEBigMap> ();
					if (bigMapScript.IsEventsEnabled ()) {
						break;
					}
				}
				yield return null;
			}
		}
		// Once the wait succeeds, big map events are switched off and every UI collider is locked,
		// with no exception, until the dialogue picks the next target.
		GameObject obj = PVEUIManager.Instance.BigMapObj;
		if (obj != null) {
			PVEBigMap bigmap = obj.GetComponent<PVEBigMap> ();
			bigmap.DisableBigMapEvents ();
		}
		SetOthersCanNotClick (null);
		FWArrowManager.Instance.DestroySelf ();
		IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
		npcManager.ShowNpc (delegate {
			npcManager.NpcTalk ("[000000]干得不错。\n是时候教你新东西了。[-]", true, delegate {
				GameObject obj1 = GameObject.Find ("PVEBigMapBackButton");
				
				if (obj1 != null) {
					SetOthersCanNotClick (obj1);
					
					// Sets the back button's background to its normal sprite before the arrow is
					// attached.
					obj1.transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = obj1.GetComponent<UIButton> ().normalSprite;
					FWArrowManager.Instance.DestroySelf ();
					FWArrowManager.Instance.ShowArrow (new Vector3 (0f, 40f, 0), 30, FWArrowDirection.Down, true, obj1);
					// The delegate is declared as null first so it can refer to itself and
					// unsubscribe after its first click; the camp and upgrade handlers follow the
					// same pattern.
					UIEventListener.VoidDelegate onBackClick = null;
					onBackClick = delegate {
						// The back button's own handler has usually destroyed it already.
						if (obj1 != null) {
							UIEventListener.Get (obj1).onClick -= onBackClick;
						}
						npcManager.NpcTalk ("[000000]让我们来看看这个。[-]", true, delegate {
							GameObject obj2 = GameObject.Find ("ButtonCamp");
							if (obj2 != null) {
								SetOthersCanNotClick (obj2);
								FWArrowManager.Instance.HideArrow ();
								FWArrowManager.Instance.ShowArrow (new Vector3 (0f, 60), 30, FWArrowDirection.Down, true, obj2);
								UIEventListener.VoidDelegate onCampClick = null;
								onCampClick = delegate(GameObject go) {
									// Clicks are ignored while the camp button has no child named
									// Arrow; only a click with that child present advances the
									// guide.
									if (go.transform.FindChild ("Arrow") == null) {
										return;
									}
									UIEventListener.Get (obj2).onClick -= onCampClick;
									SetOthersCanNotClick (null);
									npcManager.NpcTalk ("[000000]点击升级。[-]", true, delegate {
										GameObject levelObj = GameObject.Find ("funButton");
										if (levelObj != null) {
											SetOthersCanNotClick (levelObj);
											FWArrowManager.Instance.DestroySelf ();
											FWArrowManager.Instance.ShowArrow (new Vector3 (0f, 30), 30, FWArrowDirection.Down, true, levelObj);
											UIEventListener.VoidDelegate onUpgradeClick = null;
											onUpgradeClick = delegate {
												UIEventListener.Get (levelObj).onClick -= onUpgradeClick;
												// Stores the string "false" under this PlayerPrefs
												// key as soon as the upgrade button is clicked.
												PlayerPrefs.SetString ("FWNewbieGuideEventType.PVE_ResultGuide", "false");
												FWArrowManager.Instance.DestroySelf ();
												SetOthersCanNotClick (null);
												
												List<string> strings = new List<string> ();
												strings.Add ("[000000]嗯，干得不错！[-]");
												strings.Add ("[000000]农场升到顶级就可以解锁新的兵营。[-]");
												StartCoroutine (ShowMessages (strings, delegate {
													npcManager.HideNpc (delegate {
														SetOthersCanNotClick (null, true);
														// delay runs one second later and destroys the NPC
														// and unlocks the UI again; the completion callback
														// below runs before that.
														Invoke ("delay", 1f);

														if (guideCompleted != null) {
															guideCompleted ();
														}
													});
												}));
											};
											UIEventListener.Get (levelObj).onClick += onUpgradeClick;
										}
									});
								};
								UIEventListener.Get (obj2).onClick += onCampClick;
							}
						});
					};
					UIEventListener.Get (obj1).onClick += onBackClick;
				}
			});
		});
	}
	
	void delay ()
	{
		FWNewbieGuideBase.guideNpc.DestroySelf ();
		SetOthersCanNotClick (null, true);
	}
	
	/// <summary>
	/// Destroys the guide NPC and unlocks all UI colliders.
	/// </summary>
	void OnDisabel ()
	{
		FWNewbieGuideBase.guideNpc.DestroySelf ();
		SetOthersCanNotClick (null, true);
	}
}
