/*
 * Runs the social screen. Start connects the inspector-assigned buttons to HandleEvent, which
 * closes the page, starts a Weibo login, or opens a share confirmation window. The DidComplete
 * methods take result strings. After authentication the page switches between its login and logout
 * views and requests user info, and that handler then requests friends and stores the avatar URL.
 * ShowFriendList builds a SocialFriendItem row for each friend from FWUserManager under the
 * PanelRanking grid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SocialPage : UIPageBase {
	
	private Transform myTransform;
	
	public GameObject closeButton;
	
	public GameObject loginView;
	public GameObject logoutView;
	public GameObject loginButton;
	public GameObject gcButton;
	public GameObject weiboButton;
	public GameObject shareButton;
	
	public GameObject friendListView;
	
	/// <summary>
	/// This list is created in Start, so ShowFriendList must not run before Start.
	/// </summary>
	private List<GameObject> _listFriendItems;

	
	void Start () {
		myTransform = transform;
		
		UIEventListener.Get (closeButton).onClick = HandleEvent;
		UIEventListener.Get (loginButton).onClick = HandleEvent;
		
		UIEventListener.Get (gcButton).onClick = HandleEvent;
		UIEventListener.Get (weiboButton).onClick = HandleEvent;
		UIEventListener.Get (shareButton).onClick = HandleEvent;
		
		_listFriendItems = new List<GameObject> ();
	}
	
	void RequestUserStates () {
		
	}
	
	/// <summary>
	/// Clicks are dispatched by GameObject name, so the share window's AcceptButton and
	/// RefuseButton arrive here too.
	/// </summary>
	void HandleEvent (GameObject obj) {
		if (obj.name.Equals ("CloseButton")) {
			UIManager.GetInstance ().HandleSocialPageEvent (SocialPageEvent.Close);
		} else if (obj.name.Equals ("LoginButton")) {
			WeiboTool.Login ("SocialPage");
		} else if (obj.name.Equals ("ShareButton")) {
			// show the share confirm window!
			GameObject confirmWindow = (GameObject)Instantiate (Resources.Load ("UI/ShareConfirmWindow"));
			confirmWindow.name = "ShareConfirmWindow";
			// The window is parented to the UI root rather than to this page, with its scale reset
			// to 1 and z set to -5.
			confirmWindow.transform.parent = UIManager.GetInstance ().GetUIRoot ().transform;
			confirmWindow.transform.localScale = new Vector3 (1, 1, 1);
			confirmWindow.transform.localPosition = new Vector3 (0, 0, -5);
			
			confirmWindow.transform.FindChild ("InfoLabel").GetComponent<UILabel> ().text = "是否分享‘我在玩领土战争，大家都来玩啊！’到新浪微博？";
			UIEventListener.Get (confirmWindow.transform.FindChild ("AcceptButton").gameObject).onClick = HandleEvent;
			UIEventListener.Get (confirmWindow.transform.FindChild ("RefuseButton").gameObject).onClick = HandleEvent;
		} else if (obj.name.Equals ("AcceptButton")) {
			WeiboTool.ShareGame ("SocialPage");
			// GameObject.Find looks the window up by the name given above and destroys only the
			// object it returns.
			Destroy (GameObject.Find ("ShareConfirmWindow"));
		} else if (obj.name.Equals ("RefuseButton")) {
			Destroy (GameObject.Find ("ShareConfirmWindow"));
		}
	}
	
	private void ShowLoginView () {
		loginView.SetActive (true);
		logoutView.SetActive (false);
	}
	
	private void ShowLogoutView () {
		loginView.SetActive (false);
		logoutView.SetActive (true);
	}
	
	public void DidCompleteAuth (string result) {
		// The stored token check decides which view is shown. The result string is not read.
		if (WeiboTool.CheckWeiboAccessToken ()) {
			ShowLoginView ();
			WeiboTool.RequestUserInfo ("SocialPage");
		} else {
			ShowLogoutView ();
		}
	}
	
	public void DidCompleteRequestUserInfo (string result) {
		if (result == null || result.Length == 0) {
			return ;
		}
		
		Dictionary<string, object> retObj = MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
		// A response with an "error" key clears the stored Weibo data and shows the logout view.
		if (retObj.ContainsKey("error")) {
			//token err
			FWPlayerPrefs.ClearWeibo();
			ShowLogoutView();
		} else {
			string name = retObj["name"] as string;
			
			// Friends are requested before the avatar URL is saved and the avatar is updated.
			WeiboTool.RequestFriends ("SocialPage");
			
			//update avatar
			string avatar_url = retObj["avatar_large"] as string;
			FWPlayerPrefs.SetWeiboAvatarUrl(avatar_url);
			WeiboTool.UpdateWeiboAvatar(null);
		}
	}
	
	public void DidCompleteRequestFriends (string result) {
		if (result == null || result.Length == 0) {
			return ;
		}
		Dictionary<string, object> retObj = MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
		if (retObj.ContainsKey("error")) {
			FWPlayerPrefs.ClearWeibo();
			ShowLogoutView();
			return ;
		}
		List<object> users = retObj["users"] as List<object>;
		if (users == null || users.Count == 0) {
			return ;
		}
		
		List<string> userNameList = new List<string>();
		users.ForEach ((object user) => {
			Dictionary<string, object> userObj = user as Dictionary<string, object>;
			string userName = userObj["name"] as string;
			// Users whose name is missing or empty are not added.
			if (userName != null && userName.Length > 0) {
				userNameList.Add (userName);
			}
		});
		if (userNameList.Count == 0) {
			return ;
		}
	}
	
	public void ShowFriendList (FWUIBindType bindType) {
		Dictionary<int, FWUIUserData> friendList = FWUserManager.GetInstance().GetMyFriends();
		GameObject parent = friendListView.transform.FindChild("PanelRanking").gameObject;
		// Each call instantiates new rows and adds them to _listFriendItems without removing
		// earlier rows, so a second call adds a second copy of every friend.
		foreach (KeyValuePair<int, FWUIUserData> userKeyValue in friendList) {
			FWUIUserData userInfo = userKeyValue.Value;
			GameObject listItemObj = (GameObject)Instantiate(Resources.Load("UI/SocialFriendItem"));
			listItemObj.GetComponent<SocialFriendItem> ().manager = gameObject;
			listItemObj.name = "item" + userInfo.id.ToString ();
			listItemObj.transform.parent = parent.transform;
			listItemObj.transform.localPosition = Vector3.zero;
			// The row keeps full depth on z and is half size on x and y.
			listItemObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			listItemObj.GetComponent<SocialFriendItem>().userData = userInfo;
			GameObject listItemNameLabel = listItemObj.transform.FindChild("NameUILabel").gameObject;
			// The name label is written again here, although the userData setter already filled it
			// with the same name.
			listItemNameLabel.GetComponent<UILabel>().text = userInfo.name;
			
			parent.GetComponent<UIGrid>().repositionNow = true;
			
			_listFriendItems.Add (listItemObj);
		}
		
		// repositionNow makes UIGrid lay out its children again. It is set after the loop as well,
		// so the grid is refreshed even when the friend list is empty.
		parent.GetComponent<UIGrid>().repositionNow = true;
		
	}
	
	void OnEnable () {
	}
	
	void OnDisable () {
	}
	
	void HandleeventUserStates (List<UIUserState> list) {
		
	}
	
	/// <summary>
	/// Only the page object is destroyed. The friend rows go with it because they are its children.
	/// </summary>
	override public void DestroySelf () {
		Destroy (gameObject);
	}
}
