/*
 * Drives the seven-slot weekly login reward panel. SetData stores the ActiveItem, and refresh
 * passes it to each day's DailyRewardItem with days 1 to 7. A claim broadcast from a slot is
 * caught here and sent on as a network request while the waiting layer shows. The reply hides the
 * waiting layer. For this activity it then either marks the day claimed, advances the schedule and
 * redraws, or shows the error. Listeners exist only while the object is enabled.
 */
using UnityEngine;

using com.xd.FieldWarsEnterprise.Active.unity3d;

public class DayRewardUI : MonoBehaviour {

	public GameObject _receiveBtn;

	public GameObject monday;
	public GameObject tuesday;
	public GameObject wednesday;
	public GameObject thursday;
	public GameObject friday;
	public GameObject saturday;
	public GameObject sunday;
	public GameObject allCollected;

	private ActiveItem _content;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		InitListener();
	}

	void OnDisable()
	{
		RemoveListener();
	}

	private void InitListener()
	{
		Messenger.AddListener(FWEventType.U2U_Active_GetLoginReward, OnGetActiveLoginReward);
		Messenger.AddListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, OnReceiveActiveReward);
	}

	private void RemoveListener()
	{
		Messenger.RemoveListener(FWEventType.U2U_Active_GetLoginReward, OnGetActiveLoginReward);
		Messenger.RemoveListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, OnReceiveActiveReward);
	}

	private void OnGetActiveLoginReward()
	{
		Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);

		// The activity id is read from activeContent, while replies are matched against the item's
		// own activeID.
		Messenger.Broadcast<int, int>(FWEventType.U2G_ReceiveActiveReward, _content.activeContent.activeID, 0);
	}

	private void OnReceiveActiveReward(NetWorkHttpError error, ActiveReceiveData data)
	{
		Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);

		if(data.activeID == _content.activeID)
		{
			if(error.nCode == 0)
			{
					//update ui
					_content.schedule.state = 2;
					// State 2 with the counter advanced makes the just-claimed slot draw as a
					// completed earlier day. The next slot then draws plain rather than claimable.
					_content.schedule.day ++;
					refresh();
					
					// After a successful claim the balance is requested again.
					Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
			}
			else if(TXHttpNetworkErrorCode.Err_TX == error.nCode)
			{
				// Err_TX errors carry their own message text; other errors are shown by code.
				TipsLayer.showError(error.txError.msg, transform.parent.gameObject, false);
			}
			else
			{
				TipsLayer.showError(error.nCode,transform.parent.gameObject);
			}
		}
	}

	private void HandleEvent(GameObject obj)
	{
		Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);

		Messenger.Broadcast<int, int>(FWEventType.U2G_ReceiveActiveReward, _content.activeContent.activeID, 0);
	}

	public void SetData(ActiveItem data)
	{
		_content = data;
		refresh();
	}

	public void refresh()
	{

		monday.GetComponent<DailyRewardItem>().setData(_content,1);
		monday.GetComponent<DailyRewardItem>().refresh();

		tuesday.GetComponent<DailyRewardItem>().setData(_content,2);
		tuesday.GetComponent<DailyRewardItem>().refresh();

		wednesday.GetComponent<DailyRewardItem>().setData(_content,3);
		wednesday.GetComponent<DailyRewardItem>().refresh();

		thursday.GetComponent<DailyRewardItem>().setData(_content,4);
		thursday.GetComponent<DailyRewardItem>().refresh();

		friday.GetComponent<DailyRewardItem>().setData(_content,5);
		friday.GetComponent<DailyRewardItem>().refresh();

		saturday.GetComponent<DailyRewardItem>().setData(_content,6);
		saturday.GetComponent<DailyRewardItem>().refresh();

		sunday.GetComponent<DailyRewardItem>().setData(_content,7);
		sunday.GetComponent<DailyRewardItem>().refresh();

		// The all-collected overlay is visible only once the day counter reaches 7.
		allCollected.transform.GetComponent<UITexture>().alpha = _content.schedule.day == 7 ? 1:0;
	}
}
