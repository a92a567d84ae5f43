/*
 * Shows the supply activity, which grants power. SetData stores the ActiveItem and redraws the
 * timer, the claim button and the start hours. A click checks the player's current power: at 5 or
 * more a notice refuses, from 1 to 4 a confirm dialog asks first, and at 0 the claim request is
 * sent at once. While enabled, the view listens for the claim reply; on success it disables the
 * button, marks the schedule claimed and requests fresh user data.
 */
using UnityEngine;


using com.xd.FieldWarsEnterprise.Active.unity3d;

public class SupplyUI : MonoBehaviour {

	private const int POWER_LIMIT = 5;

	/// <summary>
	/// Copied from the item in SetData. The zero-power path sends this value, while the confirm
	/// path reads selfData directly.
	/// </summary>
	private int activeID;

	private bool isEnabled = false;

	public GameObject btnName;
	public GameObject timerLabel;
	public GameObject receiveBtn;

	public GameObject startLabel;

	private ActiveItem selfData;

	void OnEnable()
	{
		UIEventListener.Get(receiveBtn).onClick = new UIEventListener.VoidDelegate(HandleEvent);

		InitListener();
	}
	
	void OnDisable()
	{
		RemoveListener();
	}

	private void InitListener()
	{
		Messenger.AddListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, OnReceiveActiveReward);
	}
	
	private void RemoveListener()
	{
		Messenger.RemoveListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, OnReceiveActiveReward);
	}

	private void OnReceiveActiveReward(NetWorkHttpError error, ActiveReceiveData data)
	{
		Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);

		// The waiting layer is removed for every reply, but only replies for this activity are
		// handled further.
		if(selfData.activeID == data.activeID)
		{
			if(error.nCode == 0)
			{
				receiveBtn.transform.GetComponent<UIButton>().isEnabled = false;
				selfData.schedule.state = 2;

				Messenger.Broadcast<int, string>(FWEventType.U2G_RequestUserData, FWUserManager.GetInstance().GetUserData().id, string.Empty);
			}
			else
			{
				TipsLayer.showError(error.nCode,transform.parent.gameObject);
			}
		}
	}

	private void OnCancel(GameObject obj)
	{
		Destroy(obj);
	}

	private void OnConfirm(GameObject obj)
	{
		Destroy(obj);

		Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
		Messenger.Broadcast<int, int>(FWEventType.U2G_ReceiveActiveReward, selfData.activeID, 0);
	}

	private void HandleEvent(GameObject obj)
	{
		bool isConfirm = true;
		string strChoose = string.Empty;
		//body power
		FWUIUserData data = FWUserManager.GetInstance().GetUserData();
		
		// Example: power 3 shows the confirm dialog and claims only through OnConfirm, while power
		// 7 shows a notice whose only button closes it. A negative power matches no branch and
		// opens the confirm dialog with empty text.
		if(data.power >= 5)
		{
			strChoose = "您的体力已满，请消耗后再领取。";
			isConfirm = false;
		}
		else if(data.power < 5 && data.power > 0)
		{
			strChoose = "您还有体力没有使用，是否继续领取";
		}
		else if(data.power == 0)
		{
			Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
			Messenger.Broadcast<int, int>(FWEventType.U2G_ReceiveActiveReward, activeID, 0);
			return;
		}

		if(isConfirm)
		{
			ConfirmLayer.show(gameObject.transform.parent.gameObject, strChoose,OnConfirm,OnCancel,89);
		}
		else
		{
			ConfirmLayer.show(gameObject.transform.parent.gameObject, strChoose, OnCancel, null,89);
		}
	}

	public void SetData(ActiveItem content)
	{
		this.selfData = content;
		this.activeID = this.selfData.activeID;

		UpdateTime();
	}

	public void UpdateTime()
	{
		if(!this.timerLabel.activeSelf)
		{
			this.timerLabel.SetActive(true);
		}
		this.timerLabel.transform.GetComponent<UILabel>().text = this.selfData.RemainingTime;
		this.receiveBtn.SetActive(true);
		string spriteName;
		// Once claimed (state 2), the button is disabled whatever CanReceive says; only the sprite
		// still follows CanReceive.
		if(this.selfData.schedule.state == 2)
		{
			if (this.selfData.CanReceive)
				spriteName = "Sprite_Events_GetPower";
			else
				spriteName = "Sprite_Events_NoStart";
			this.receiveBtn.transform.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			if(this.selfData.CanReceive)
			{
				spriteName = "Sprite_Events_GetPower";
				this.receiveBtn.transform.GetComponent<UIButton>().isEnabled = true;
			}
			else
			{
				spriteName = "Sprite_Events_NoStart";
				this.receiveBtn.transform.GetComponent<UIButton>().isEnabled = false;
			}
		}
		this.btnName.GetComponent<UISprite>().spriteName = spriteName;

		string strTile = string.Empty;
		ActiveContent activeContent = this.selfData.activeContent;
		if(activeContent.enableTimeList != null && activeContent.enableTimeList.Count > 0)
		{
			int count = 1;
			foreach(com.xd.FieldWarsEnterprise.Active.unity3d.EnableTime time in activeContent.enableTimeList)
			{
				// Hours are formatted as in AdvanceThane but without the trailing space. Hours 12
				// and 20 give "12: 00, 20: 00".
				string hourString = time.startTime.ToString();
				
				string temp = hourString + ": 00";
				
				strTile += temp;
				
				if(count < activeContent.enableTimeList.Count)
					strTile += ", ";	
				
				count ++;
			}
		}
		this.startLabel.transform.GetComponent<UILabel>().text = strTile;
		
		//set state
		switch(this.selfData.schedule.state)
		{
		case 2:
			this.isEnabled = false;
			break;
		case 1:
			this.isEnabled = true;
			break;
		default:
			break;
		}
	}
}
