/*
 * One day slot in a weekly login-reward row. The owner calls setData with the shared ActiveItem
 * and a 1-based day number, then refresh. Refresh compares that day with the schedule's day
 * counter to choose the background, masks, marks and flashing animation, then shows the first
 * reward listed for that day. Clicking the slot while its selected mark is showing broadcasts a
 * request to claim the login reward.
 */
using UnityEngine;

using System.Collections.Generic;
using com.xd.FieldWarsEnterprise.Active.unity3d;

public class DailyRewardItem : MonoBehaviour {

	public GameObject _maskLayer;
	public GameObject _completeMark;
	public GameObject _selecetedMark;
	public GameObject _rewardCount;
	public GameObject _rewardImg;
	public GameObject _bg;
	public GameObject _currentFlash;

	private ActiveItem _content;
	/// <summary>
	/// 1-based position in the week; the schedule day is compared against this value minus one.
	/// </summary>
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
		UIEventListener.Get(transform.gameObject).onClick = OnItemClick;
	}

	void OnDisable()
	{
		RemoveListener();
	}

	private void OnItemClick(GameObject obj)
	{
		// Only the slot currently marked as claimable reacts to clicks.
		if(_selecetedMark.activeSelf)
		{
			Messenger.Broadcast(FWEventType.U2U_Active_GetLoginReward);
		}
	}

	private void InitListener()
	{
	}

	private void RemoveListener()
	{
	}

	private void OnReceiveActiveReward(NetWorkHttpError error)
	{
		if(error.nCode == 0)
		{

			SetItemBg(false);
			_selecetedMark.SetActive(false);
			_maskLayer.SetActive(true);
		}
	}

	public void setData(ActiveItem content, int day)
	{
		_content = content;
		_day = day;
	}

	private void PlayAnimate()
	{
		_currentFlash.SetActive(true);

		_currentFlash.GetComponent<UISprite>().type = UIBasicSprite.Type.Simple;

		// The animation component is added only when absent, so repeated calls reuse it;
		// StopAnimate destroys it again.
		if(null == _currentFlash.GetComponent<UISpriteAnimation>())
		{
			_currentFlash.AddComponent<UISpriteAnimation>();
		}

		UISpriteAnimation frameAni = _currentFlash.GetComponent<UISpriteAnimation>();
		frameAni.namePrefix = "Active_SignIn";
		frameAni.loop = true;
		frameAni.framesPerSecond = 7;
	}

	private void StopAnimate()
	{
		Destroy(_currentFlash.GetComponent<UISpriteAnimation>());
		_currentFlash.SetActive(false);
	}

	private void SetCompleteDailyReward()
	{
		// Example with schedule.day 2: slots 1 and 2 (tmpDay 0 and 1) are masked and marked
		// complete, slot 3 (tmpDay 2) is today's slot, and slots 4 to 7 are plain. Today's slot is
		// highlighted and animated for state 1 and plain for state 2. Any other state leaves it as
		// it was.
		int day = _content.schedule.day;

		int tmpDay = _day - 1;
		if(tmpDay == day)
		{
			if(_content.schedule.state == 1)
			{
				SetItemBg(true);

				_selecetedMark.SetActive(true);
				_maskLayer.SetActive(false);
				_completeMark.SetActive(false);

				PlayAnimate();
			}
			else if(_content.schedule.state == 2)
			{
				SetItemBg(false);

				_selecetedMark.SetActive(false);
				_maskLayer.SetActive(false);
				_completeMark.SetActive(false);

				StopAnimate();
			}
		}
		else if(day > tmpDay)
		{
			SetItemBg(false);

			_selecetedMark.SetActive(false);

			_maskLayer.SetActive(true);
			_completeMark.SetActive(true);

			StopAnimate();
		}
		else if(day < tmpDay)
		{
			SetItemBg(false);

			_selecetedMark.SetActive(false);


			_maskLayer.SetActive(false);
			_completeMark.SetActive(false);


			StopAnimate();
		}
	}

	private void SetItemBg(bool isSelected)
	{
		string spriteName = string.Empty;

		if(isSelected)
		{
			spriteName = "Sprite_Mission_TodayBG";
		}
		else
		{
			spriteName = "Sprite_Mission_BG";
		}
		_bg.GetComponent<UISprite>().spriteName = spriteName;
	}

	public void refresh()
	{
		SetCompleteDailyReward();

		//get content list
		Dictionary<string, List<ActiveRewardInfo>> dicContentList = _content.activeContent.rewardDic;

		if(dicContentList != null)
		{
			// Rewards are keyed by the day number as a string; the dictionary indexer throws if
			// that day has no entry.
			List<ActiveRewardInfo> list = dicContentList[_day.ToString()];

			SetRewardUI(list);
		}
	}


	private void SetRewardUI(List<ActiveRewardInfo> listInfo)
	{
		if(listInfo != null)
		{
			ActiveRewardInfo info = listInfo[0];
			int count = info.rewardCount;
			
			string spriteName = string.Empty;
			// The icon tier depends on the first reward's count: 1–29, 30–50, above 50. A count of
			// zero or below leaves the sprite name empty. An empty list throws on the index above.
			if(count > 0 && count < 30)
			{
				spriteName = "Sprite_Friend_Prize1";
			}
			else if(count >= 30 && count <= 50)
			{
				spriteName = "Sprite_Friend_Prize2";
			}
			else if(count > 50)
			{
				spriteName = "Sprite_Friend_Prize3";
			}
			(_rewardImg.transform).GetComponent<UISprite>().spriteName = spriteName;
			(_rewardCount.transform).GetComponent<UILabel>().text = "* " + info.rewardCount.ToString();
		}
	}

}
