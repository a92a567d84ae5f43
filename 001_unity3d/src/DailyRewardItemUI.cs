/*
 * A day slot that can show one or two rewards. As with DailyRewardItem, setData then refresh sets
 * the highlight and mask from the schedule, but this slot has no animation or click handling.
 * While enabled, it listens for the reward-received message and greys itself out when that message
 * matches its activity, reports success and finds the slot selected.
 */
using UnityEngine;

using System.Collections.Generic;
using com.xd.FieldWarsEnterprise.Active.unity3d;

public class DailyRewardItemUI : MonoBehaviour {

	public GameObject maskLayer;
	public GameObject shineBg;
	public GameObject rewardOne;
	public GameObject rewardTwo;
	public GameObject selected;
	public GameObject rewardType;
	public GameObject rewardCount;

	public GameObject rewardCountOne;
	public GameObject rewardTypeOne;
	public GameObject rewardCountTwo;
	public GameObject rewardTypeTwo;

	private ActiveItem _content;
	private int _day;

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
		Messenger.AddListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, OnReceiveActiveReward);
	}
	
	private void RemoveListener()
	{
		Messenger.RemoveListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, OnReceiveActiveReward);
	}
	
	private void OnReceiveActiveReward(NetWorkHttpError error, ActiveReceiveData data)
	{
		// Every slot of the activity receives the same message, so the selected check limits the
		// change to the slot that was claimable.
		if(this._content.activeID == data.activeID && error.nCode == 0  && this.selected.activeSelf)
		{		
			shineBg.SetActive(false);
			selected.SetActive(false);
			maskLayer.SetActive(true);
		}
	}
	
	public void setData(ActiveItem content, int day)
	{
		_content = content;
		_day = day;
	}
	
	private void SetCompleteDailyReward()
	{
		int day = _content.schedule.day;
		int tmpDay = _day - 1;
		// Same rules as DailyRewardItem: earlier days are masked, today's slot shines only in
		// state 1, and later days stay plain.
		if(tmpDay == day)
		{
			if(_content.schedule.state == 1)
			{
				shineBg.SetActive(true);
				selected.SetActive(true);
				maskLayer.SetActive(false);
			}
			else if(_content.schedule.state == 2)
			{
				shineBg.SetActive(false);
				selected.SetActive(false);
				maskLayer.SetActive(false);
			}
		}
		else if(day > tmpDay)
		{
			shineBg.SetActive(false);
			selected.SetActive(false);
			maskLayer.SetActive(true);
		}
		else if(day < tmpDay)
		{
			shineBg.SetActive(false);
			selected.SetActive(false);
			maskLayer.SetActive(false);
		}
	}
	
	public void refresh()
	{
		SetCompleteDailyReward();
		//get content list
		Dictionary<string, List<ActiveRewardInfo>> dicContentList = _content.activeContent.rewardDic;
		if(dicContentList != null)
		{
			List<ActiveRewardInfo> list = dicContentList[_day.ToString()];
			
			
			bool isTwo = false;
			if(list != null)
			{
				// Two or more rewards use the two-item layout. An empty list switches neither
				// layout and still reaches SetRewardUI, which then writes nothing.
				if(list.Count >= 2)
				{
					rewardTwo.SetActive(true);
					rewardOne.SetActive(false);
					isTwo = true;
				}
				else if(list.Count == 1)
				{
					rewardTwo.SetActive(false);
					rewardOne.SetActive(true);
					isTwo = false;
				}
				SetRewardUI(isTwo,list);
			}
		}
	}
	
	
	private void SetRewardUI(bool isTwo,List<ActiveRewardInfo> listInfo)
	{
		int i = 0;
		foreach(ActiveRewardInfo info in listInfo)
		{
			// At most two rewards are displayed; further entries are skipped.
			if(i > 1)
				break;
			
			if(isTwo)
			{
				if(i == 0)
				{
					(rewardCountOne.transform).GetComponent<UILabel>().text = "X " + info.rewardCount.ToString();
					(rewardTypeOne.transform).GetComponent<UISprite>().spriteName = info.itemInfo.strSpriteIcon;
				}
				else if(i == 1)
				{
					(rewardCountTwo.transform).GetComponent<UILabel>().text = "X " + info.rewardCount.ToString();
					(rewardTypeTwo.transform).GetComponent<UISprite>().spriteName = info.itemInfo.strSpriteIcon;
				}
			}
			else
			{
				(rewardCount.transform).GetComponent<UILabel>().text = "X " + info.rewardCount.ToString();

				if(info.itemInfo != null)
				{
					Logs.Log("item info sprite icon name is " + info.itemInfo.strSpriteIcon);
					(rewardType.transform).GetComponent<UISprite>().spriteName = info.itemInfo.strSpriteIcon;
				}
			}
			
			i++;
		}
	}
	
}
