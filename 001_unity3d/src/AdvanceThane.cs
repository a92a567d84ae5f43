/*
 * Shows one timed activity entry. SetData stores an ActiveItem and redraws at once: the
 * remaining-time label, the button's sprite and enabled state, and a comma-separated list of start
 * hours. Clicking the button broadcasts a request to show the PvP panel in its rank state. The
 * click handler is rebound each time the object is enabled.
 */
using UnityEngine;

using com.xd.FieldWarsEnterprise.Active.unity3d;

public class AdvanceThane : MonoBehaviour {

	public GameObject pvpBtn;
	public GameObject titleTime;
	public GameObject btnName;
	public GameObject countLabel;

	private ActiveItem selfData;

	void OnEnable()
	{
		UIEventListener.Get(pvpBtn).onClick = new UIEventListener.VoidDelegate(HandleEvent);
	}

	public void SetData(ActiveItem data)
	{
		this.selfData = data;
		UpdateTime();
	}

	private void HandleEvent(GameObject obj)
	{
		Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_LocalShowPVPPanel, PvPPanelState.STATE_RANK);
	}

	private void UpdateTime()
	{
		countLabel.GetComponent<UILabel>().text = this.selfData.RemainingTime;

		this.pvpBtn.SetActive(true);
		// The button stays visible but can only be clicked when the item reports CanReceive; the
		// sprite chosen below follows the same flag.
		this.pvpBtn.GetComponent<UIButton>().isEnabled = this.selfData.CanReceive;

		string spriteName = "Sprite_Events_NoStart";

		if (this.selfData.CanReceive) {
			spriteName = "Sprite_Events_GoTo";
		}

		this.btnName.GetComponent<UISprite>().spriteName = spriteName;

		string strTile = string.Empty;
		ActiveContent activeContent = this.selfData.activeContent;
		if(activeContent.enableTimeList != null && activeContent.enableTimeList.Count > 0)
		{
			int count = 1;
			foreach(com.xd.FieldWarsEnterprise.Active.unity3d.EnableTime time in activeContent.enableTimeList)
			{
				// Each start hour becomes text such as "20: 00 ", and a separator is added after
				// every entry except the last. Hours 12 and 20 give "12: 00 , 20: 00 ".
				string hourString = time.startTime.ToString();
				
				string temp = hourString + ": 00 ";
				
				strTile += temp;
				
				if(count < activeContent.enableTimeList.Count)
					strTile += ", ";	
				
				count ++;
			}
		}
		titleTime.transform.GetComponent<UILabel>().text = strTile;
	}
}
