/*
 * Drives scripted PVE opponents: StartAI finds the PVEManager and starts a level-specific routine
 * by name, SendTowerUgrade is a coroutine that requests a delayed tower upgrade, and GetCenterPos
 * averages object positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PVEAICenter : MonoBehaviour {
	PVEManager pveManager;
	
	public PVEAICenter ()
	{
	
	}
	
	public void StartAI (int levelId)
	{
		//Begin the AI...
		pveManager = GameObject.Find("PVEManager").GetComponent<PVEManager>();
		
		if(pveManager == null)
		{
			Logs.LogError("PVEManager cannot be null !");
		}
			
		string String_MethodAppend = "StartAI_Level_" + levelId;
		// Unity's Invoke calls the method with this exact name on this component, so level 3 runs
		// StartAI_Level_3. A missing manager is only logged; the routine still starts.
		Invoke(String_MethodAppend, 0);
	}
	
	IEnumerator SendTowerUgrade(TowerEntity towerCtrl, FWUITowerLevel level, float delay)
	{
		yield return new WaitForSeconds (delay);
		
		// Blue towers and a missing manager get no broadcast, but willUpgrade is cleared in every
		// case once the delay ends.
		if(towerCtrl.towerInfo.faction != FWUIFactionColor.Blue)
		{
			if(pveManager != null)
			{
				Messenger.Broadcast<int, FWUITowerLevel,BasicTower,TowerUpgradeAnimationState>(FWEventType.TowerAction_Upgrade, 
					                                               	towerCtrl.towerInfo.id, 
					                                               	level,
					                                              	null,
					                                              	TowerUpgradeAnimationState.PVE);
			}
		}
		
		towerCtrl.willUpgrade = false;
	}
	
	Vector3 GetCenterPos(List<GameObject> listObj)
	{
		if(listObj == null || listObj.Count == 0)
			return Vector3.zero;
		
		// x and y are averaged, while z is taken from the last object; an empty or null list gives
		// the origin.
		float x, y, z = 0.0f;
		x = y = 0.0f;
		
		foreach (var item in listObj) 
		{
			x += item.transform.position.x;
			y += item.transform.position.y;
			z = item.transform.position.z;
		}
		x /= listObj.Count;
		y /= listObj.Count;
		
		return new Vector3(x,y,z);
	}
}
