/*
 * Shows one social friend entry. Setting userData writes the name label and setting userState
 * writes the state label. Each setter finds its label itself if Start has not run yet.
 */
using UnityEngine;


public class SocialFriendItem : MonoBehaviour {
	
	private FWUIUserData _userData;
	private GameObject _manager;
	private GameObject _nameLabel;
	private GameObject _stateLabel;
	
	private UIUserState _userState;
	
	public SocialFriendItem () {
		
	}
	
	// Use this for initialization
	void Start () {
		_nameLabel = gameObject.transform.FindChild ("NameUILabel").gameObject;
		_stateLabel = gameObject.transform.FindChild ("StateUILabel").gameObject;
	}
	
	void ShowState () {
		string textState = string.Empty;
		// The checks run in order: the exact value 4294967296, then 0 to 3, then bits 256, 512 and
		// 1024. The first match wins, and any other value leaves the text empty. For example, 768
		// has bit 256 set, so it gets the grey text even though bit 512 is also set.
		long state = userState.state;
		
		if (state == 4294967296L) {
			textState = "离线";
		} else if (state >= 0 && state <= 3) {
			switch ((int)state) {
			case 0:
				textState = "[B1EF4E]在线";
				break;
			case 1:
				textState = "[FF0000]游戏中";
				break;
			case 2:
				textState = "[FF0000]游戏中";
				break;
			case 3:
				textState = "[FF0000]游戏中";
				break;
			}
		} else if ((state & 256L) > 0) {
			textState = "[9F9F9F]休息中";
		} else if ((state & 512L) > 0) {
			textState = "[FF0000]游戏中";
		} else if ((state & 1024L) > 0) {
			textState = "[FF0000]游戏中";
		}
			
		// Looking the label up here lets the setter work right after Instantiate, before Start has
		// run.
		if (_stateLabel == null) {
			_stateLabel = gameObject.transform.FindChild ("StateUILabel").gameObject;
		}
		_stateLabel.GetComponent<UILabel>().text = textState;
	}
	
	void ShowName () {
		if (_nameLabel == null) {
			_nameLabel = gameObject.transform.FindChild ("NameUILabel").gameObject;
		}
		_nameLabel.GetComponent<UILabel>().text = userData.name;
	}
	
	public FWUIUserData userData {
		get { return _userData; }
		set { 
			_userData = value;
			ShowName ();
		}
	}
	
	public UIUserState userState {
		get { return _userState; }
		set { 
			_userState = value;
			ShowState ();
		}
	}
	
	public GameObject manager {
		get { return _manager; }
		set { _manager = value; }
	}
}
