/*
 * Shows an incoming join-game invitation with accept and refuse buttons. The owner assigns
 * joinGameData before Start. Start connects both buttons to HandleEvent, writes the text built by
 * ParseJoinGameData and schedules an automatic refusal after 10 seconds. HandleEvent copies the
 * ids into a UIJoinGame and passes it to UIManager with an Accept or Refuse event. While the
 * window is enabled it also listens for cancel-create-game replies.
 */
using UnityEngine;

public class NotifyWindow : UIPageBase {
	
	GameObject _acceptButton;
	GameObject _refuseButton;
	GameObject _infoLabel;
	
	UINotifyJoinGame _joinGameData;
	
	void Start () {
		_acceptButton = gameObject.transform.FindChild ("AcceptButton").gameObject;
		_refuseButton = gameObject.transform.FindChild ("RefuseButton").gameObject;
		_infoLabel = gameObject.transform.FindChild ("InfoLabel").gameObject;
		
		UIEventListener.Get (_acceptButton).onClick = HandleEvent;
		UIEventListener.Get (_refuseButton).onClick = HandleEvent;
		
		RefreshData ();
		AdjustButtonTouchRect ();
		// When the timer fires it calls HandleEvent with the refuse button, the same path a user's
		// refusal takes.
		Invoke ("AutoRefuseJoin", 10f);
	}
	
	void AdjustButtonTouchRect () {
		UITools.AdjustButtonTouchRect (_acceptButton);
		UITools.AdjustButtonTouchRect (_refuseButton);
	}
	
	void AutoRefuseJoin () {
		HandleEvent (_refuseButton);
	}
	
	void RefreshData () {
		if (_infoLabel != null) {
			_infoLabel.GetComponent<UILabel>().text = "[ECD69A]" + ParseJoinGameData ();
		}
	}
	
	/// <summary>
	/// Convert.ToDateTime gives an Unspecified kind, and ToLocalTime treats that as UTC. For
	/// example, 3600 becomes 01:00 UTC on 1970-01-01, shifted to the local zone.
	/// </summary>
	System.DateTime ParseIntToDate (int timeSecs) {
		System.DateTime dtStart = System.Convert.ToDateTime ("1970-01-01 00:00:00");
		System.DateTime dtResult = dtStart.AddSeconds (timeSecs);
		dtResult = dtResult.ToLocalTime ();
		
		return dtResult;
	}
	
	/// <summary>
	/// Returns null if no data was assigned. Otherwise the text is the sender's name, or the
	/// numeric id when FWUserManager does not know the sender, then an optional time, then the
	/// invite wording.
	/// </summary>
	string ParseJoinGameData () {
		string result = null;
		if (_joinGameData != null) {
			FWUIUserData formUser = FWUserManager.GetInstance ().GetUserData (_joinGameData.createUserId);
			string formUserName = null;
			if (formUser != null) {
				formUserName = formUser.name;
			} else {
				formUserName = _joinGameData.createUserId.ToString ();
			}
			
			string localTime = null;
			if (_joinGameData.createTime > 0) {
				System.DateTime time = ParseIntToDate (_joinGameData.createTime);
				// "{0:T}" is the current culture's long time pattern, so only the time of day is
				// shown.
				localTime = string.Format ("{0:T}", time);
			}
			
			string text = "Invite";
			if (_joinGameData.type == NotifyJoinGameType.Invite) {
				text = "邀请";
			}
			
			result = formUserName;
			// When createTime is 0 or negative, the whole time segment is left out.
			result += localTime == null ? string.Empty : " 在 "+localTime+" "; 
			result += text;
			result += "你一起游戏";
		}
		
		return result;
	}
	
	override public void DestroySelf () {
		Logs.AddLog (this, "DestroySelf");
		if (_acceptButton != null) {
			Destroy (_acceptButton);
			_acceptButton = null;
		}
		if (_refuseButton != null) {
			Destroy (_refuseButton);
			_refuseButton = null;
		}
		if (_infoLabel != null) {
			Destroy (_infoLabel);
			_infoLabel = null;
		}
		Destroy (gameObject);
	}
	
	void HandleEvent (GameObject button) {
		// Accept is the default event. _joinGameData must be set before this runs, because its
		// fields are read before the button name is checked.
		NotifyWindowEvent windowEvent = NotifyWindowEvent.Accept;
		UIJoinGame joinData = new UIJoinGame ();
		joinData.gameSessionId = _joinGameData.gameSessionId;
		joinData.userId = _joinGameData.userId;
		joinData.inviteUserId = _joinGameData.createUserId;
		
		if (button.name.Equals ("AcceptButton")) {
			joinData.type = JoinGameType.Join;
			windowEvent = NotifyWindowEvent.Accept;
		}
		if (button.name.Equals ("RefuseButton")) {
			joinData.type = JoinGameType.Refuse;
			windowEvent = NotifyWindowEvent.Refuse;
		}
		UIManager.GetInstance ().HandleNotifyWindowEvent (windowEvent, joinData);
	}
	
	public UINotifyJoinGame joinGameData {
		get { return _joinGameData; }
		set { _joinGameData = value; }
	}
	
	void Handle_networkManagereventReplyCancelCreateGameMessage (UICancelCreateGame msg) {
		if (msg == null) {
			return ;
		}
		
		// Any reply other than Fail triggers the same refusal as the timer.
		if (msg.type == UICancelCreateGame.ReplyType.Fail) {
			Logs.AddLog (this, "退出创建游戏失败");
		} else {
			AutoRefuseJoin ();
		}
	}
	
	/// <summary>
	/// The handler is added in OnEnable and removed in OnDisable, so it stays attached only while
	/// the window is enabled.
	/// </summary>
	void OnEnable () {
		FWNetworkManager.GetInstance ().eventReplyCancelCreateGameMessage += Handle_networkManagereventReplyCancelCreateGameMessage;
	}
	
	void OnDisable () {
		FWNetworkManager.GetInstance ().eventReplyCancelCreateGameMessage -= Handle_networkManagereventReplyCancelCreateGameMessage;
	}
}
