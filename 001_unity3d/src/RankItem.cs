/*
 * One row of a ranking list that shows rank, nickname and score, with a gift button that has a
 * cooldown. Start caches the gift button, hooks its click and calls Refresh, so rankItem and
 * selfUserId must be assigned before Start. Refresh colours the player's own row red and hides the
 * gift button for some rows. For the other rows it derives the remaining cooldown from the user's
 * stored value minus the time since friends were last fetched. SwitchGiftButtonState toggles
 * between an enabled button and a disabled one with a countdown that RefreshTime ticks once a
 * second until it re-enables the button at 0.
 */
using UnityEngine;
using System;

public class RankItem : MonoBehaviour {

	/// <summary>
	/// Seconds left before another gift can be sent; set by Refresh and decremented by RefreshTime.
	/// </summary>
	private int _countDown;
	private UIUserRankItem _rankItem;
	private GameObject _manager;
	private GameObject _giveGiftButton;

	/// <summary>
	/// Id of the viewing player, compared with rankItem.userId to mark the own row.
	/// </summary>
	public int selfUserId;

	public UIUserRankItem rankItem
	{
		get { return _rankItem; }
		set { _rankItem = value; }
	}
	
	public GameObject manager
	{
		get { return _manager; }
		set { _manager = value;}
	}

	// Use this for initialization
	void Start () {
		_giveGiftButton = gameObject.transform.FindChild("GiveGiftButton").gameObject;
		UIEventListener.Get(_giveGiftButton).onClick = HandleEvent;
		Refresh();
	}

	/// <summary>
	/// Builds a friend mail carrying one gift from selfUserId to this row's user and logs its id,
	/// type and state.
	/// </summary>
	private void SendHeart()
	{
		UIMail uimail;
		UIMail.MailReceiveData data;
		data = new UIMail.MailReceiveData();
		data.rewards = -3;//-3代表心朋友,4代表体力朋友
		data.count = 1;
		uimail = new UIMail(UIMailType.Friend, selfUserId, _rankItem.userId, data);
		
		Logs.Log(this,string.Empty + uimail.id + " " + uimail.type  + " " + uimail.state + " userID:" +   _rankItem.userId, LogLevel.NORMAL);
	}

	private void HandleEvent(GameObject button)
	{
		if (button.name.Equals("GiveGiftButton"))
		{
			// A click only clears the button's enabled flag; it does not start the cooldown
			// display.
			_giveGiftButton.GetComponent<UIButton>().isEnabled = false;
				
			SendHeart();
		}
	}

	// switch between countdown and gift button when set bActive
	private void SwitchGiftButtonState(bool bActive = true)
	{
		// true shows the Up icon and hides the time background and label; false shows the CD icon
		// and the time widgets and starts RefreshTime.
		_giveGiftButton.GetComponent<UIButton>().isEnabled = bActive;
		if (_giveGiftButton.GetComponent<UIButton>().isEnabled)
		{
			_giveGiftButton.GetComponentInChildren<UISprite>().spriteName = "UI_Icon_PhysicalDelivery_Up";
		} else {
			_giveGiftButton.GetComponentInChildren<UISprite>().spriteName = "UI_Icon_PhysicalDelivery_CDing";
		}
			
		GameObject sprite = _giveGiftButton.transform.FindChild("TimeBg").gameObject;
		if (sprite != null && sprite.activeSelf == bActive) {
			sprite.SetActive(!bActive);
		}

		GameObject giftCDTimeUILabel = _giveGiftButton.transform.FindChild("TimeLabel").gameObject;			
		// RefreshTime is started or cancelled only when the label's visibility actually changes,
		// and the IsInvoking checks prevent a second repeat.
		if (giftCDTimeUILabel != null && giftCDTimeUILabel.activeSelf == bActive) {
			giftCDTimeUILabel.SetActive(!bActive);

			if (bActive) {
				if(this.IsInvoking("RefreshTime"))	this.CancelInvoke("RefreshTime"); 
			} else if (!this.IsInvoking("RefreshTime")) {
				this.InvokeRepeating("RefreshTime", 0.0F, 1.0F);
			}
		}
	}

	private void RefreshTime() 
	{
		if (_countDown > 0) {
			GameObject lblCDTime = _giveGiftButton.transform.FindChild("TimeLabel").gameObject;
			if (lblCDTime != null) {
				// The label shows the value before the decrement, as mm:ss: 125 gives Floor(2.08)
				// = 02 and 125 % 60 = 05, shown as 02:05, and _countDown then becomes 124. Minutes
				// are not wrapped at 60.
				int seconds = _countDown--;
				TimeSpan ts = new TimeSpan(0, 0, seconds);
				string time = ((int)Math.Floor(ts.TotalMinutes)).ToString("D2")
					+ ":" + ((int)Math.Floor(ts.TotalSeconds % 60)).ToString("D2");
				lblCDTime.GetComponent<UILabel>().text = time;
			}
		} else {
			// When the countdown is finished, the default argument re-enables the button, which
			// also cancels this repeat.
			SwitchGiftButtonState();
		}
	}

	private void Refresh()
	{
		// Rows with userId 0 or below keep their prefab labels and gift button as they are.
		if (_rankItem.userId > 0)
		{
			// Each label first gets a colour tag, red for the player's own row and [ECD69A]
			// otherwise, and then has its value appended.
			string red = "[FF0000]";
			GameObject nickNameUILabel = gameObject.transform.FindChild("RankLabel").gameObject;
			nickNameUILabel.GetComponent<UILabel>().text = string.Empty;
			if (selfUserId == _rankItem.userId) {
				nickNameUILabel.GetComponent<UILabel>().text = red;
			} else {
				nickNameUILabel.GetComponent<UILabel>().text ="[ECD69A]";
			}
			nickNameUILabel.GetComponent<UILabel>().text += _rankItem.rank.ToString();

			GameObject rankUILabel = gameObject.transform.FindChild("NameUILabel").gameObject;
			rankUILabel.GetComponent<UILabel>().text = string.Empty;
			if (selfUserId == _rankItem.userId) {
				rankUILabel.GetComponent<UILabel>().text = red;
			} else {
				rankUILabel.GetComponent<UILabel>().text = "[ECD69A]";
			}
			rankUILabel.GetComponent<UILabel>().text += _rankItem.nickName;

			GameObject scoreUILabel = gameObject.transform.FindChild("ScoreUILabel").gameObject;
			scoreUILabel.GetComponent<UILabel>().text = string.Empty;
			if (selfUserId == _rankItem.userId) {
				scoreUILabel.GetComponent<UILabel>().text = red;
			} else {
				scoreUILabel.GetComponent<UILabel>().text = "[ECD69A]";
			}
			scoreUILabel.GetComponent<UILabel>().text += _rankItem.score.ToString();

			// The gift button is hidden for the own row and for odd user ids, and no cooldown is
			// computed for them.
			if (selfUserId == _rankItem.userId || _rankItem.userId % 2 == 1)
			{
				_giveGiftButton.SetActive(false);
				return ;
			}
			else
			{
				FWUIUserData userData = FWUserManager.GetInstance().GetUserData(_rankItem.userId);
				// Without cached data for this user, the button keeps its prefab state.
				if (userData != null) {
					Logs.Log(this,("userData.sendHeartRemainTime:" + userData.id + " " + userData.sendHeartRemainTime.ToString()), LogLevel.NORMAL);
					// The stored remaining time was captured when friends were fetched, so the
					// game time elapsed since then is subtracted: 300 stored and a fetch 120.5 s
					// ago give 300 - 120 = 180.
					float timeRemain = Time.time - FWUserManager.GetInstance().LastGetUserFriendsTime;
					_countDown = userData.sendHeartRemainTime - (int)timeRemain;
					SwitchGiftButtonState((_countDown <= 0));
				}
			}
		}
	} // end Refresh

	void OnEnable() {
		
	}

	void OnDisable() {
		
	}
}
