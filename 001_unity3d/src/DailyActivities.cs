/*
 * Routes each ActiveItem in the given list to the view for its activity type. Supply, WarMachine
 * and AdvanceThane items go to the SetData of the matching component, and other types are ignored.
 * A null or empty list leaves every view untouched.
 */
using UnityEngine;

using System.Collections.Generic;
using com.xd.FieldWarsEnterprise.Active.unity3d;

/// <summary>
/// 详细活动列表
/// </summary>
public class DailyActivities : MonoBehaviour {

	public GameObject warMachineView;

	public GameObject supplyView;

	public GameObject advanceThaneView;

	private List<ActiveItem> activeDataList = null;

	public void SetData(List<ActiveItem> activeList)
	{
		this.activeDataList = activeList;
		if(this.activeDataList != null && this.activeDataList.Count != 0)
		{
			foreach(ActiveItem data in activeDataList)
			{
				// If the list holds two items of the same type, the later one overwrites the
				// earlier in that view.
				switch(data.activeType)
				{
					case ActiveType.Supply:
						this.supplyView.GetComponent<SupplyUI>().SetData(data);
						break;
					case ActiveType.WarMachine:
						this.warMachineView.GetComponent<WarMachine>().SetData(data);
						break;
					case ActiveType.AdvanceThane:
						this.advanceThaneView.GetComponent<AdvanceThane>().SetData(data);
						break;
					default:
						break;
				}
			}
		}
	}
}
