/*
 * Drives one friend row in a team-match list. Start finds the name label, the state label and the
 * invite button among its children, and sends the button's clicks to HandleEvent. The owner
 * assigns userData and manager, then calls SetData or RefreshState with a TeamMatchItemState.
 * RefreshState decides whether the button or the label is visible, whether the button is enabled,
 * and which sprites it uses. A click passes the stored user data to the manager object through
 * SendMessage, and the last stored state chooses between invite and cancel.
 */
using UnityEngine;


public class FriendMatchItem : MonoBehaviour {
	
	FWUIUserData _userData;
	
	GameObject _inviteButton;
	GameObject _manager;
	GameObject _nameLabel;
	GameObject _stateLabel;
	
	/// <summary>
	/// Holds the last state passed to RefreshState. SetButtonSprite and HandleEvent both read it.
	/// </summary>
	TeamMatchItemState _state;
	
	void Start () {
		_nameLabel = gameObject.transform.FindChild ("NameUILabel").gameObject;
		_stateLabel = gameObject.transform.FindChild ("StateUILabel").gameObject;
		_inviteButton = gameObject.transform.FindChild ("InviteButton").gameObject;
		
		// Assigning with = replaces any earlier click delegate on this button instead of adding
		// another one.
		UIEventListener.Get (_inviteButton).onClick = HandleEvent;
		AdjustButtonTouchRect ();
	}
	
	void AdjustButtonTouchRect () {
		UITools.AdjustButtonTouchRect (_inviteButton);
	}
	
	/// <summary>
	/// The name is only written if userData was assigned first. The labels are found in Start, so
	/// this must run after Start.
	/// </summary>
	public void SetData (TeamMatchItemState state) {
		if (_userData != null) {
			_nameLabel.GetComponent<UILabel>().text = "[ECD69A]"+_userData.name;
		}
		RefreshState (state);
	}
	
	/// <summary>
	/// SwitchUIState(true) shows the button and hides the state label, and false does the reverse.
	/// newStateText stays empty unless the label is the visible part.
	/// </summary>
	public void RefreshState (TeamMatchItemState state) {
		//设置状态
		_state = state;
		string newStateText = string.Empty;
		switch (_state) {
			case TeamMatchItemState.CanInvite :
				// While the manager's TeamMatchPage reports Matching, the button is visible but
				// disabled. Without a manager it is enabled.
				if (manager != null && manager.GetComponent<TeamMatchPage>().TMState == TeamMatchState.Matching) {
					SetButtonState (false);
				} else {
					SetButtonState (true);
				}
				SwitchUIState (true);
				break;
			case TeamMatchItemState.Inviting :
				if (manager != null && manager.GetComponent<TeamMatchPage>().TMState == TeamMatchState.Matching) {
					SetButtonState (false);
				} else {
					SetButtonState (true);
				}
				SwitchUIState (true);
				break;
			case TeamMatchItemState.Invited :
				if (manager != null && manager.GetComponent<TeamMatchPage>().TMState == TeamMatchState.Matching) {
					SetButtonState (false);
				} else {
					SetButtonState (true);
				}
				// In the Invited state the label replaces the button only when the page's
				// bSelfInvite is false. Otherwise the button stays, carrying the cancel sprites.
				if (manager != null && !manager.GetComponent<TeamMatchPage>().bSelfInvite) {
					newStateText = "已组队";
					SwitchUIState (false);
				} else {
					SwitchUIState (true);
				}
				break;
			case TeamMatchItemState.NoInvite :
				SetButtonState (false);
				SwitchUIState (true);
				break;
			// Playing leaves the button's enabled flag as the previous state set it.
			case TeamMatchItemState.Playing :
				SwitchUIState (true);
				break;
			case TeamMatchItemState.Offline :
				SwitchUIState (false);
				newStateText = "离线";
				break;
		}
		
		// The label text is written last, so every state that shows the button also clears the old
		// label text.
		SetButtonSprite ();
		_stateLabel.GetComponent<UILabel>().text = newStateText;
	}
	
	public void SetButtonState (bool bTrue) {
		if (_inviteButton != null) {
			_inviteButton.GetComponent<UIButton>().isEnabled = bTrue;
		}
	}
	
	void SwitchUIState (bool bTrue) {
		_inviteButton.SetActive (bTrue);
		_stateLabel.SetActive (!bTrue);
	}
	
	void SetButtonSprite () {
		if (_inviteButton == null) {
			return ;
		}
		// Inviting and Invited change only the UIButton state sprites and leave the child
		// UISprite's name as it was. Offline reaches default and keeps the earlier sprites.
		switch (_state) {
			case TeamMatchItemState.CanInvite :
			case TeamMatchItemState.Playing :
				_inviteButton.GetComponentInChildren<UISprite>().spriteName = "UI_TeamMatch_Button_TeamInvite_Up";
				_inviteButton.transform.GetComponent<UIButton>().normalSprite = "UI_TeamMatch_Button_TeamInvite_Up";
				_inviteButton.transform.GetComponent<UIButton>().hoverSprite = "UI_TeamMatch_Button_TeamInvite_Up";
				_inviteButton.transform.GetComponent<UIButton>().pressedSprite = "UI_TeamMatch_Button_TeamInvite_Down";
				_inviteButton.transform.GetComponent<UIButton>().disabledSprite = "UI_TeamMatch_Button_TeamInvite_Up";
				break;
			case TeamMatchItemState.Inviting :
			case TeamMatchItemState.Invited :
				_inviteButton.transform.GetComponent<UIButton>().normalSprite = "UI_TeamMatch_Button_Cancel_Up";
				_inviteButton.transform.GetComponent<UIButton>().hoverSprite = "UI_TeamMatch_Button_Cancel_Up";
				_inviteButton.transform.GetComponent<UIButton>().pressedSprite = "UI_TeamMatch_Button_Cancel_Down";
				_inviteButton.transform.GetComponent<UIButton>().disabledSprite = "UI_TeamMatch_Button_Cancel_Up";
				break;
			case TeamMatchItemState.NoInvite :
			case TeamMatchItemState.Rest :
				_inviteButton.GetComponentInChildren<UISprite>().spriteName = "UI_TeamMatch_Button_TeamInvite_Disable";
				_inviteButton.transform.GetComponent<UIButton>().normalSprite = "UI_TeamMatch_Button_TeamInvite_Up";
				_inviteButton.transform.GetComponent<UIButton>().hoverSprite = "UI_TeamMatch_Button_TeamInvite_Up";
				_inviteButton.transform.GetComponent<UIButton>().pressedSprite = "UI_TeamMatch_Button_TeamInvite_Down";
				_inviteButton.transform.GetComponent<UIButton>().disabledSprite = "UI_TeamMatch_Button_TeamInvite_Disable";
				break;
			default :
				break;
		}
	}
	
	public FWUIUserData userData {
		get { return _userData; }
		set { _userData = value; }
	}
	
	public GameObject manager {
		get { return _manager; }
		set { _manager = value; }
	}
	
	void HandleEvent (GameObject button) {
		// Every state except CanInvite sends CancelInviteFriend. With no manager the click does
		// nothing.
		if (button.name.Equals ("InviteButton") && manager != null) {
			if (_state == TeamMatchItemState.CanInvite) {
				manager.SendMessage ("InviteFriend", _userData);
			} else {
				manager.SendMessage ("CancelInviteFriend", _userData);
			}
		}
	}
}
