/*
 * Guides the unlocking of a new barracks type through three clicks: the camp button, the
 * barracks_1_2 entry, then the level-up button, with NPC lines between them. StartGuide returns at
 * once if no guide NPC exists. Each step advances only while the clicked button has an Arrow
 * child. SetOthersCanNotClick locks the colliders around each target, and they are fully restored
 * when the NPC hides or the component is disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 解锁兵营类型的引导
/// </summary>
public class FWNewbieGuideOfBuildUnlock : FWNewbieGuideBase
{	
	public FWNewbieGuideOfBuildUnlock ()
	{
	}
	
	
	public void StartGuide (Action callback)
	{
		if (FWNewbieGuideBase.guideNpc == null) {
			return;
		}
		
		Transform uiRoot = GameObject.Find ("UI Root").transform;
		GameObject buildButton = GameObject.Find ("ButtonCamp");
		if (buildButton != null) {
			FWArrowManager.Instance.DestroySelf ();
			FWArrowManager.Instance.ShowArrow (new Vector3 (0f, 60f), 30, FWArrowDirection.Down, true, buildButton);
			// The Arrow check means a click advances the guide only while the arrow shown just
			// above is attached to this button.
			UIEventListener.Get (buildButton).onClick += delegate(GameObject go) {
				if (buildButton.transform.FindChild ("Arrow") == null) {
					return;
				}
				FWArrowManager.Instance.DestroySelf ();
				// The guide stops here unless a GameObject with exactly this name exists in the
				// scene.
				if (GameObject.Find ("FWNewbieGuideEventType.buildUnclok") == null) {
					return;
				}
				
				var npc = FWNewbieGuideBase.guideNpc;
				// Every UI collider is locked, with no exception, while the NPC talks.
				SetOthersCanNotClick (null);
				npc.ShowNpc (delegate {
					npc.NpcTalk ("[000000]嘿，想我了吗？[-]", true, delegate {
						
						SetOthersCanNotClick (null);
						
						List<string> strings = new List<string> ();
						strings.Add ("[000000]看来你收集了不少好东西。[-]");
						strings.Add ("[000000]哦！这玩意可真不错。[-]");
						strings.Add ("[000000]让我们来看看能做什么。[-]");
						
						StartCoroutine (ShowMessages (strings, delegate {
							GameObject buildstage2Button = GameObject.Find ("barracks_1_2");
							if (buildstage2Button != null) {
								FWArrowManager.Instance.DestroySelf ();
								FWArrowManager.Instance.ShowArrow (new Vector3 (0f, 60), 30, FWArrowDirection.Down, true, buildstage2Button);
								
								SetOthersCanNotClick (buildstage2Button);
								UIEventListener.Get (buildstage2Button).onClick += delegate(GameObject go1) {
									if (buildstage2Button.transform.FindChild ("Arrow") == null) {
										return;
									}
									
										// The arrow moves to the level-up button before the two
										// lines are shown, but that button becomes clickable only
										// after they finish.
										GameObject levelUpbutton = GameObject.Find ("funButton");
									if (levelUpbutton != null) {
										FWArrowManager.Instance.DestroySelf ();
										FWArrowManager.Instance.ShowArrow (new Vector3 (0f, 30), 30, FWArrowDirection.Down, true, levelUpbutton);

										List<string> strings5 = new List<string> ();
										strings5.Add ("[000000]没错，就是他们。[-]");
										strings5.Add ("[000000]真是一群好战的家伙。[-]");

										StartCoroutine (ShowMessages (strings5, delegate {
											SetOthersCanNotClick (levelUpbutton);
											
											
											
											UIEventListener.Get (levelUpbutton).onClick += delegate(GameObject go2) {
												if (levelUpbutton.transform.FindChild ("Arrow") == null) {
													return;
												}
												FWArrowManager.Instance.DestroySelf ();
												SetOthersCanNotClick (null);
												
												List<string> strings4 = new List<string> ();
												strings4.Add ("[000000]他们不会令你失望的。[-]");
												strings4.Add ("[000000]我现在没什么可教你的了。[-]");
												strings4.Add ("[000000]祝你好运，我的领主大人！[-]");
												
												// The arrow is destroyed as soon as the messages
												// end, while NPC destruction, the UI unlock and the
												// callback wait for HideNpc to finish.
												StartCoroutine (ShowMessages (strings4, delegate {
													npc.HideNpc (delegate {
														npc.DestroySelf ();
														SetOthersCanNotClick (null, true);
														
														if (callback != null) {
															callback ();
														}
													});
													
													FWArrowManager.Instance.DestroySelf ();
												}));
											};
										}));
									}
								};
							}
						}));
					});
				});
			};
		}
	}
	
	/// <summary>
	/// 设置其他物件不能点击
	/// </summary>
	/// <param name="targt">目标.</param>
	void SetOthersCanNotClick (GameObject targt, bool action = false)
	{
		// Same rule as in the level-up guide: action false disables all colliders under UI Root
		// and enables the target's, and action true does the reverse.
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
	
	/// <summary>
	/// Unlocks every UI collider if this component is disabled partway through the guide.
	/// </summary>
	void OnDisable ()
	{
		SetOthersCanNotClick (null, true);
	}
}
