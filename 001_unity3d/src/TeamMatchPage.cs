/*
 * Drives the team-match screen: it lists the player's friends, lets the player invite one, and
 * turns server join-game notices into one of four page states (None, Inviting, Invited, Matching).
 * Start finds the child widgets, fills one friend item per friend and starts polling friend states
 * every 5 seconds. SwitchState is the one place that repaints the start button and circle for a
 * state, while SetButtonState and SetFriendListState only toggle input. RefreshFriendList rebuilds
 * each item's look from _listStates, _teamUserId and _listInvitedUser, so it runs after any of
 * them change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TeamMatchPage : UIPageBase 
{
	GameObject _startButton;
	GameObject _circleSprite;
	GameObject _closeButton;
	GameObject _myNameLabel;
	GameObject _friendNameLabel;

	FWUIUserData _userData;

	/// <summary>
	/// Friends keyed by user id; ShowFriendList builds items in this dictionary's order.
	/// </summary>
	Dictionary<int, FWUIUserData> _dicFriends;
	/// <summary>
	/// Latest friend states; RefreshFriendList pairs its entries with _listFriendItems by index.
	/// </summary>
	List<UIUserState> _listStates;

	/// <summary>
	/// Ids the player is inviting; InviteFriend keeps at most one id here, and ConvertState shows
	/// these users as Invited.
	/// </summary>
	List<int> _listInvitedUser;
	List<GameObject> _listFriendItems;

	TeamMatchState _state;

	// join game
	UINotifyJoinGame _joinGameData;
	/// <summary>
	/// User id of the teammate who joined or created the game; 0 means no teammate, which
	/// HasTeamFriend and CanInvited rely on.
	/// </summary>
	int _teamUserId;
	/// <summary>
	/// True when the local user created the game in the latest join-game notice; SetButtonState
	/// reads it to decide about the close button.
	/// </summary>
	bool _bSelfInvite;
	bool _bAdjustList;

	void Start()
	{
		_state = TeamMatchState.None;

		_userData = FWUserManager.GetInstance().GetUserData();
		// UI init
		_closeButton = gameObject.transform.FindChild("CloseButton").gameObject;
		_startButton = gameObject.transform.FindChild("StartButton").gameObject;
		_circleSprite = _startButton.transform.FindChild("Circle").gameObject;
		_myNameLabel = gameObject.transform.FindChild("MyNameLabel").gameObject;
		_friendNameLabel = gameObject.transform.FindChild("FriendNameLabel").gameObject;

		// show my name
		_myNameLabel.GetComponent<UILabel>().text = _userData.name;

		AdjustButtonTouchRect();

		RegisterUIEvent();

		// show friend List
		_dicFriends = FWUserManager.GetInstance().GetMyFriends();

		// With no friends, no items are built and no polling starts, so the friend-list methods
		// later return early.
		if (_dicFriends != null && _dicFriends.Count > 0)
		{
			ShowFriendList();
			SetFriendListState(UIManager.GetInstance().HasPower());

			//update FriendState
			InvokeRepeating("RequestUserStates", 0, 5);
		}
	}

	void RegisterUIEvent()
	{
		UIEventListener.Get(_closeButton).onClick = HandleEvent;
		UIEventListener.Get(_startButton).onClick = HandleEvent;
	}

	void AdjustButtonTouchRect()
	{
		UITools.AdjustButtonTouchRect(_closeButton);
		UITools.AdjustButtonTouchRect(_startButton);
	}

	public override void AnimationComplete()
	{
	}

	/// <summary>
	/// The buttons and name label are destroyed and nulled first so later SetButtonState calls skip
	/// them, then the whole page object goes.
	/// </summary>
	public override void DestroySelf()
	{
		Logs.AddLog(this, "DestroySelf");
	
		if (_closeButton != null)
		{
			GameObject.Destroy(_closeButton);
			_closeButton = null;
		}
		if (_startButton != null)
		{
			GameObject.Destroy(_startButton);
			_startButton = null;
		}
		if (_myNameLabel != null)
		{
			GameObject.Destroy(_myNameLabel);
			_myNameLabel = null;
		}
		GameObject.Destroy(gameObject);
	}

	/// <summary>
	/// Locking the page disables its input; unlocking enables it.
	/// </summary>
	public override void LockedUI(bool bLock)
	{
		SetButtonState(!bLock);
	}

	public void SetButtonState(bool bTrue)
	{
		Logs.AddLog(this, "SetButtonState:" + bTrue);
		// Enabling always reaches the close button, but disabling only does when the player
		// created the game or a match is running. Example: an invitee in Invited gets
		// SetButtonState(false), so start and friend items lock while close stays usable.
		if (bTrue || (!bTrue && (_bSelfInvite || _state == TeamMatchState.Matching)))
		{
			if (_closeButton != null)
			{
				_closeButton.GetComponent<UIButton>().isEnabled = bTrue;
			}
		}
		if (_startButton != null)
		{
			_startButton.GetComponent<UIButton>().isEnabled = bTrue;
		}
		SetFriendListState(bTrue);
	}

	/// <summary>
	/// Re-applies the stored join-game notice 0.1 s later through the overload with no arguments;
	/// nothing happens if no notice is stored.
	/// </summary>
	public void DelayRefresh()
	{
		Logs.AddLog(this, "----------0000000000");
		Invoke("RefreshJoinGameState", 0.1f);
	}

	void RefreshJoinGameState()
	{
		if (_joinGameData != null)
			RefreshJoinGameState(_joinGameData);
	}

	public void RefreshJoinGameState(UINotifyJoinGame data)
	{
		_joinGameData = data;
		var _myData = FWUserManager.GetInstance().GetUserData();
		// Decides whether the local user is the creator, which picks the branches below and
		// SetButtonState's close-button rule.
		_bSelfInvite = (data.createUserId == _myData.id);

		switch (data.type)
		{
			case NotifyJoinGameType.Invite:
				break;
			case NotifyJoinGameType.Start:		
				// SwitchState(Matching) enables the start button as Cancel, and the
				// SetButtonState(false) after it disables it again, so a start pushed from the
				// server leaves the whole page locked.
				SwitchState(TeamMatchState.Matching);
				SetButtonState(false);
				break;
			case NotifyJoinGameType.Join:
			{
				Logs.AddLog("User.NotifyUserJoinGame.NotifyType.JOIN");
				// Both sides store the other user as _teamUserId, so that friend shows as Invited
				// and other idle friends as NoInvite in the refresh below.
				SwitchState(TeamMatchState.Invited);
				if (_bSelfInvite)
				{
					if (data.joinedUserId > 0)
					{
						_teamUserId = data.joinedUserId;
						FWUIUserData joinUser = FWUserManager.GetInstance().GetUserData(data.joinedUserId);
						_friendNameLabel.GetComponent<UILabel>().text = joinUser.name;
					}
					SetButtonState(true);
				}
				else
				{
					if (data.createUserId > 0)
					{
						_teamUserId = data.createUserId;
						FWUIUserData created = FWUserManager.GetInstance().GetUserData(data.createUserId);
						_friendNameLabel.GetComponent<UILabel>().text = created.name;
					}
					Logs.AddLog(this, "-----------99999999");
					// An invitee cannot start or cancel; only the creator's buttons are enabled.
					SetButtonState(false);
				}
			    break;
			}
			case NotifyJoinGameType.Refuse:
				Logs.AddLog("User.NotifyUserJoinGame.NotifyType.REFUSE");
				if (_bSelfInvite)
				{
					if (_teamUserId == 0)
					{
						SetButtonState(true);
					}
				}
				else
				{
					SetButtonState(true);
				}
				_bSelfInvite = false;
				// SwitchState(None) clears the teammate and invite list and unlocks the page,
				// whatever the branches above set.
				SwitchState(TeamMatchState.None);
			    break;
		}

		// Runs after every notice type so item states follow the new _teamUserId and invite list.
		RefreshFriendList();
	}

	public void ReleaseState()
	{
		SwitchState(TeamMatchState.None);
	}

	void SwitchState(TeamMatchState state)
	{
		_state = state;
		// _state is stored before the switch, so SetButtonState called from these branches already
		// sees the new state.
		switch(_state)
		{
		case TeamMatchState.None:
			// Unlocking goes through SetButtonState(true), which enables the close button, the
			// start button and the friend items.
			LockedUI(false);
			if (_joinGameData != null)
			{
				_joinGameData = null;
			}

			if (_listInvitedUser != null)
			{
				_listInvitedUser.Clear();
			}

			_teamUserId = 0;

			_friendNameLabel.GetComponent<UILabel>().text = string.Empty;
			
			RefreshFriendList();
			
			_circleSprite.GetComponent<UISlicedSprite>().spriteName = "UI_TeamMatch_Circle_Dark";
			_circleSprite.GetComponent<Spin>().enabled = false;
			_startButton.transform.FindChild("ScaleObject").gameObject.SetActive(false);
			_startButton.GetComponent<UIButton>().isEnabled = true;
			_startButton.transform.GetComponentInChildren<UISprite>().spriteName = "UI_TeamMatchPage_Button_StartGame_Up";
			_startButton.transform.GetComponent<UIButton>().normalSprite = "UI_TeamMatchPage_Button_StartGame_Up";
			_startButton.transform.GetComponent<UIButton>().hoverSprite = "UI_TeamMatchPage_Button_StartGame_Up";
			_startButton.transform.GetComponent<UIButton>().pressedSprite = "UI_TeamMatchPage_Button_StartGame_Down";
			_startButton.transform.GetComponent<UIButton>().disabledSprite = "UI_TeamMatchPage_Button_StartGame_Seal";
			break;
		case TeamMatchState.Inviting:
			_circleSprite.GetComponent<UISlicedSprite>().spriteName = "UI_TeamMatch_Circle_Seal";
			_circleSprite.GetComponent<Spin>().enabled = false;
			_startButton.transform.FindChild("ScaleObject").gameObject.SetActive(false);
			_startButton.GetComponent<UIButton>().isEnabled = false;
			_startButton.transform.GetComponentInChildren<UISprite>().spriteName = "UI_TeamMatchPage_Button_StartGame_Seal";
			_startButton.transform.GetComponent<UIButton>().normalSprite = "UI_TeamMatchPage_Button_StartGame_Up";
			_startButton.transform.GetComponent<UIButton>().hoverSprite = "UI_TeamMatchPage_Button_StartGame_Up";
			_startButton.transform.GetComponent<UIButton>().pressedSprite = "UI_TeamMatchPage_Button_StartGame_Down";
			_startButton.transform.GetComponent<UIButton>().disabledSprite = "UI_TeamMatchPage_Button_StartGame_Seal";
			break;
		case TeamMatchState.Invited:
			_circleSprite.GetComponent<UISlicedSprite>().spriteName = "UI_TeamMatch_Circle_Seal";
			_circleSprite.GetComponent<Spin>().enabled = false;
			_startButton.transform.FindChild("ScaleObject").gameObject.SetActive(false);
			_startButton.GetComponent<UIButton>().isEnabled = true;
			_startButton.transform.GetComponentInChildren<UISprite>().spriteName = "UI_TeamMatchPage_Button_StartGame_Up";
			_startButton.transform.GetComponent<UIButton>().normalSprite = "UI_TeamMatchPage_Button_StartGame_Up";
			_startButton.transform.GetComponent<UIButton>().hoverSprite = "UI_TeamMatchPage_Button_StartGame_Up";
			_startButton.transform.GetComponent<UIButton>().pressedSprite = "UI_TeamMatchPage_Button_StartGame_Down";
			_startButton.transform.GetComponent<UIButton>().disabledSprite = "UI_TeamMatchPage_Button_StartGame_Seal";
			break;
		case TeamMatchState.Matching:
			// Disabling first locks close and the friend items (the state is already Matching),
			// then the start button is enabled again below so it can act as Cancel.
			SetButtonState(false);
			_circleSprite.GetComponent<UISlicedSprite>().spriteName = "UI_TeamMatch_Circle_Light";
			_circleSprite.GetComponent<Spin>().enabled = true;
			_startButton.transform.FindChild("ScaleObject").gameObject.SetActive(true);
			_startButton.GetComponent<UIButton>().isEnabled = true;
			_startButton.transform.GetComponentInChildren<UISprite>().spriteName = "UI_TeamMatchPage_Button_Cancel_Up";
			_startButton.transform.GetComponent<UIButton>().normalSprite = "UI_TeamMatchPage_Button_Cancel_Up";
			_startButton.transform.GetComponent<UIButton>().hoverSprite = "UI_TeamMatchPage_Button_Cancel_Up";
			_startButton.transform.GetComponent<UIButton>().pressedSprite = "UI_TeamMatchPage_Button_Cancel_Down";
			_startButton.transform.GetComponent<UIButton>().disabledSprite = "UI_TeamMatchPage_Button_Cancel_Up";
			break;
		}
	}

	/// <summary>
	/// Never returns null: an unknown id gets a new entry with state -1.
	/// </summary>
	UIUserState GetUserState(int userId)
	{
		if (_listStates != null && _listStates.Count > 0)
		{
			foreach (UIUserState item in _listStates)
			{
				if (item.userId == userId)
				{
					return item;
				}
			}
		}
		return new UIUserState() { userId = userId, state = -1 };
	}

	// init friend list
	void ShowFriendList()
	{
		if (_dicFriends == null || _dicFriends.Count <= 0)
		{
			Logs.AddLog("Friends is Null");
			return;
		}

		if (_listFriendItems == null)
		{
			_listFriendItems = new List<GameObject>();
		}

		// Items are parented under FriendList/PanelRanking, and the UIGrid there lays them out
		// once repositionNow is set.
		GameObject friendList = gameObject.transform.FindChild("FriendList").gameObject;
		GameObject scrollList = friendList.transform.FindChild("PanelRanking").gameObject;
		foreach (KeyValuePair<int, FWUIUserData> info in _dicFriends)
		{
			FWUIUserData infoData = info.Value;
			UIUserState userState = GetUserState(infoData.id);
			GameObject anItem = (GameObject)GameObject.Instantiate(Resources.Load("UI/TeamMatchFriendItem"));
			anItem.AddComponent<FriendMatchItem>();
			anItem.GetComponent<FriendMatchItem>().manager = gameObject;
			anItem.name = "item" + infoData.id;
			anItem.transform.parent = scrollList.transform;
			anItem.transform.localPosition = Vector3.zero;
			anItem.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			anItem.GetComponent<FriendMatchItem>().userData = infoData;

			GameObject name = anItem.transform.FindChild("NameUILabel").gameObject;
			name.GetComponent<UILabel>().text = "[ECD69A]" + infoData.name;

			GameObject level = anItem.transform.FindChild("LevelLabel").gameObject;
			level.GetComponent<UILabel>().text = "LV." + infoData.GetUserLevel();

			scrollList.GetComponent<UIGrid>().repositionNow = true;

			_listFriendItems.Add(anItem);
		}
		scrollList.GetComponent<UIGrid>().repositionNow = true;
	}

	void SetListPanel()
	{
		gameObject.SendMessage("SetPanel");
	}

	void RefreshFriendList()
	{
		// Does nothing until both friend states and friend items exist.
		if (_listStates == null || _listStates.Count <= 0 || _listFriendItems == null || _listFriendItems.Count <= 0)
		{
			Logs.AddLog("_listStates is Null");
			return;
		}

		GameObject friendList = gameObject.transform.FindChild("FriendList").gameObject;
		GameObject scrollList = friendList.transform.FindChild("PanelRanking").gameObject;

		//set item state
		int num = _listStates.Count;
		for (int i = 0; i < num; i++)
		{
			UIUserState stateInfo = _listStates[i];
			FWUIUserData infoData = null;
			if (_dicFriends.ContainsKey(stateInfo.userId))
			{
				infoData = _dicFriends[stateInfo.userId];
			}

			// Assumes _listStates[i] and _listFriendItems[i] belong to the same friend, as the
			// lookup only checks the dictionary key.
			GameObject anItem = _listFriendItems[i];
			
			if (anItem != null && infoData != null)
			{
				anItem.GetComponent<FriendMatchItem>().userData = infoData;
				anItem.GetComponent<FriendMatchItem>().SetData(ConvertState(infoData.id, stateInfo.state));
			}
		}
		Logs.AddLog("RefreshFriendList End--------");
	}

	/// <summary>
	/// Order of checks: teammate or invited user first, then the exact value 0x100000000, then the
	/// raw state. Example: with no teammate, 0 gives CanInvite; 768 reaches default and 768 &amp;
	/// 256 is set, so Rest; 4 matches no flag and keeps the initial Playing.
	/// </summary>
	TeamMatchItemState ConvertState(int userId, long lState)
	{
		TeamMatchItemState iState = TeamMatchItemState.Playing;
		
		if (CanInvited(userId) || (_listInvitedUser != null && _listInvitedUser.Contains(userId)))
		{			
			iState = TeamMatchItemState.Invited;
		} 
		else if (lState == 0x100000000)
		{
			iState = TeamMatchItemState.Offline;
		}
		else
		{
			switch (lState)
			{
				case 0:
				{
					if (HasTeamFriend())
					{
						iState = TeamMatchItemState.NoInvite;
					}
					else
					{
						iState = TeamMatchItemState.CanInvite;
					}
					break;
				}				
				case 1:
				case 2:
				case 3:
					iState = TeamMatchItemState.Playing;
					break;
				default:
					if ((lState & 256L) > 0)
					{
						iState = TeamMatchItemState.Rest;
					}
					else if ((lState & 512L) > 0)
					{
						iState = TeamMatchItemState.Playing;
					}
					else if ((lState & 1024L) > 0)
					{
						iState = TeamMatchItemState.Playing;
					}
					break;
			}			
		}
		return iState;
	}

	void SetFriendListState(bool bTrue)
	{
		if (_listStates == null || _listStates.Count <= 0 || _listFriendItems == null || _listFriendItems.Count <= 0)
		{
			Logs.AddLog("_listStates is Null");
			return;
		}

		// Toggles the invite buttons on every item; it returns early, like RefreshFriendList, when
		// states or items are missing.
		foreach (GameObject anItem in _listFriendItems)
		{
			anItem.GetComponent<FriendMatchItem>().SetButtonState(bTrue);
		}
	}

	bool HasTeamFriend()
	{
		return _teamUserId > 0;
	}

	/// <summary>
	/// Despite the name, true only for the current teammate, which ConvertState shows as Invited.
	/// </summary>
	bool CanInvited(int inviteUserId)
	{
		return _teamUserId != 0 && _teamUserId == inviteUserId;
	}

	void Handle_networkManagereventReplyCancelCreateGameMessage(UICancelCreateGame msg)
	{
		if (msg == null)
		{
			return;
		}
		// Only success resets the page to None; a failure is just logged and the state stays.
		if (msg.type == UICancelCreateGame.ReplyType.Fail)
		{
			Logs.AddLog(this, "退出创建游戏失败");
		}
		else
		{
			if (_joinGameData != null)
			{
			}
			Logs.AddLog(this, "退出创建游戏Success");
			SwitchState(TeamMatchState.None);
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable limits cancel replies to when the page is
	/// active.
	/// </summary>
	void OnEnable()
	{
		FWNetworkManager.GetInstance().eventReplyCancelCreateGameMessage += Handle_networkManagereventReplyCancelCreateGameMessage;
	}

	void OnDisable()
	{
		FWNetworkManager.GetInstance().eventReplyCancelCreateGameMessage -= Handle_networkManagereventReplyCancelCreateGameMessage;
	}

	public void InviteFriend(FWUIUserData user)
	{
		// No power means no invite, no list change and no state change.
		if (!UIManager.GetInstance().HasPower())
		{
			Logs.AddLog(this, "Power == 0");
			return;
		}

		Logs.AddLog(this, "Invite Friend:" + user.id);

		if (_listInvitedUser == null)
		{
			_listInvitedUser = new List<int>();
		}
		// Clearing before adding keeps one invitee; this same list object goes to UIManager and
		// later to the Start event.
		_listInvitedUser.Clear();
		_listInvitedUser.Add(user.id);

		UIManager.GetInstance().HandleTeamMatchPageEvent(TeamMatchPageEvent.Invite, null, _listInvitedUser);
		// Refreshing before the state switch shows the chosen friend as Invited through
		// _listInvitedUser.
		RefreshFriendList();
		_friendNameLabel.GetComponent<UILabel>().text = "正在邀请: " + user.name;

		SwitchState(TeamMatchState.Inviting);
	}

	public void CancelInviteFriend(FWUIUserData user)
	{
		Logs.AddLog(this, "CancelInviteFriend:" + user.id);

		if (_listInvitedUser == null)
		{
			_listInvitedUser = new List<int>();
		}
		_listInvitedUser.Clear();
		//notify service cancel invite

		UIManager.GetInstance().HandleTeamMatchPageEvent(TeamMatchPageEvent.CancelInvite, null, null);
		RefreshFriendList();

		_friendNameLabel.GetComponent<UILabel>().text = string.Empty;

		// Going to None also clears _teamUserId and refreshes the list again.
		SwitchState(TeamMatchState.None);
	}

	void HandleEvent(GameObject button)
	{
		// Buttons are told apart by GameObject name, matching the names looked up in Start.
		if (button.name.Equals("CloseButton"))
		{
			UIManager.GetInstance().HandleTeamMatchPageEvent(TeamMatchPageEvent.Back, _joinGameData, null);
		}
		if (button.name.Equals("StartButton"))
		{
			// In Matching the start button cancels; in Invited or None it starts with the current
			// invite list; in Inviting it does nothing.
			if (_state == TeamMatchState.Matching)
			{
				UIManager.GetInstance().HandleTeamMatchPageEvent(TeamMatchPageEvent.CancelInvite, null, null);
				SwitchState(TeamMatchState.None);
			}
			else if (_state == TeamMatchState.Invited || _state == TeamMatchState.None)
			{
				UIManager.GetInstance().HandleTeamMatchPageEvent(TeamMatchPageEvent.Start, null, _listInvitedUser);

				// state
				SwitchState(TeamMatchState.Matching);
			}
		}
	}

	/// <summary>
	/// The setter changes the stored state only, with no repaint or input change; SwitchState,
	/// reached through ReleaseState, does both.
	/// </summary>
	public TeamMatchState TMState
	{
		get { return _state; }
		set { _state = value; }
	}

	public bool bSelfInvite
	{
		get { return _bSelfInvite; }
		set { _bSelfInvite = value; }
	}

	public UINotifyJoinGame joinGameData
	{
		get { return _joinGameData; }
		set { _joinGameData = value; }
	}
}
