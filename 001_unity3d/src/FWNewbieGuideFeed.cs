/*
 * Runs the pet-feeding tutorial step. The shared guide NPC appears and speaks, and every collider
 * under UI Root is disabled except the one on the item tagged as the first food item. A FoodView
 * that holds this object as its guide callback can later make the NPC speak again, destroy the NPC
 * and clear the shared reference, and turn every collider back on.
 */
using System;
using UnityEngine;

public class FWNewbieGuideFeed : FWNewbieGuideBase, FoodView.IFoodViewGuide
{
	void FoodView.IFoodViewGuide.showNpcTalkAboutDigest (System.Action completeCallback = null)
	{
		IFWNpc guideNpc = FWNewbieGuideBase.guideNpc;
		guideNpc.NpcTalk("[000000]喂食后需要[0DC91F]消化[-]，请把握好喂食时间![-]", true, completeCallback);
	}
	
	void FoodView.IFoodViewGuide.destroyNpc ()
	{
		IFWNpc guideNpc = FWNewbieGuideBase.guideNpc;
		guideNpc.DestroySelf();
		FWNewbieGuideBase.guideNpc = null;
	}
	
	void FoodView.IFoodViewGuide.restoreColliderEnable ()
	{
		SetOthersCanNotClick (null, true);
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void StartGuide (System.Action completed)
	{
		IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
		npcManager.ShowNpc (() => {
			npcManager.NpcTalk ("[000000]给龙[0DC91F]喂食[-]可以让它变得更强![-]", true, completed);
		});

		// 暂时根据tag找物体即可
		GameObject flashButton = GameObject.FindWithTag ("FW_Pet_Feed_First_Item");
		
		if (null != flashButton) {
			SetOthersCanNotClick (flashButton, false);
		}
	}
	
	/// <summary>
	/// With action false, this turns off every collider under UI Root, inactive children included,
	/// then turns the target's collider back on. With action true, it turns them all on and turns
	/// off the target's collider if a target is given.
	/// </summary>
	private void SetOthersCanNotClick (GameObject targt, bool action = false)
	{
		GameObject uiRoot = GameObject.Find ("UI Root");
		Transform[] trans = uiRoot.transform.GetComponentsInChildren<Transform> (true);
		
		if (trans != null) {
			foreach (var tran in trans) {
				if (tran.GetComponent<Collider> () != null) {
					tran.collider.enabled = action;
				}
			}
		} 
		
		if (null != targt && null != targt.collider) {
			targt.collider.enabled = ! action;
		}	
	}
}
