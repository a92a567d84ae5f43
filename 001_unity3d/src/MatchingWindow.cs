/*
 * Shows a waiting window during matchmaking. Start finds the close button and two labels, sets the
 * loading text from _senseStyle and starts rotating the tips. Pressing close reports a Back event
 * to UIManager together with the style. DestroySelf removes the children first and then the window
 * itself.
 */
using UnityEngine;

public class MatchingWindow : UIPageBase {
	
	GameObject _closeButton;
	GameObject _loadingLabel;
	GameObject _tipLabel;
	string[] listTips;
	
	/// <summary>
	/// This is public so it can be set before Start. The loading text is chosen from it only once,
	/// so later changes leave the label as it is.
	/// </summary>
	public UISenseStyle _senseStyle = UISenseStyle.SinglePlayerMatch;
	
	void Start () {
		_closeButton = gameObject.transform.FindChild ("CloseButton").gameObject;
		UIEventListener.Get (_closeButton).onClick += HandleEvent;
		
		_tipLabel = gameObject.transform.FindChild ("TipLabel").gameObject;
		_loadingLabel = gameObject.transform.FindChild ("LoadingLabel").gameObject;
		switch (_senseStyle) {
			case UISenseStyle.SinglePlayerMatch :
				_loadingLabel.GetComponent<UILabel> ().text = "[ECD69A]匹配中...";
				break;
			case UISenseStyle.MultiplayerMtach :
				_loadingLabel.GetComponent<UILabel> ().text = "[ECD69A]匹配中...";
				break;
			case UISenseStyle.InviteMtach :
				_loadingLabel.GetComponent<UILabel> ().text = "[ECD69A]邀请中...";
				break;
		}

		listTips = new string[17] {
		"除兵营以外其他建筑自身无法产兵。", "经常看看兵力条，更容易掌握时机。", "遭遇攻击时，不能盲目升级。", "适时建筑升级，会让你变得更强。", "兵营，会让你会获得更多的兵力。", "铁匠铺，会让你会拥有更强的兵种。", "炮塔，会让你拥有更好的防御能力。", "铁匠铺的效果最多叠加3次。", "炮塔升级会更猛。", "建筑被占领后会掉级。",
		"升级天赋会让你逐渐变强。", "进攻敌方的同时也要做好防守！", "建造铁匠铺，你会拥有更强的兵种。", "有时候最好的防守，就是进攻！", "时机！时机！非常重要。", "体力每15分钟恢复1点。", "每天中午积分翻倍。"
		};
		RandomShowTip ();

		AdjustButtonTouchRect ();
	}
	
	void AdjustButtonTouchRect () {
		UITools.AdjustButtonTouchRect (_closeButton);
	}

	void RandomShowTip () 
	{
		int length = listTips.Length;
		// Random.Range with int arguments excludes the upper bound, so with 17 tips nIndex runs
		// from 0 to 16.
		int nIndex = Random.Range (0, length);
		_tipLabel.GetComponent<UILabel> ().text = "[ECD69A]小技巧：" + listTips [nIndex];
		
		// The method schedules itself again after 3 seconds, so a new random tip appears every 3
		// seconds while the window exists.
		Invoke( "RandomShowTip",3f );
	} 
	
	void HandleEvent (GameObject button) {
		if (button.name.Equals ("CloseButton")) {
			Logs.AddLog (this, "HandleEvent");
			// The button is disabled before the event is reported and is not enabled again here.
			_closeButton.GetComponent<UIButton>().isEnabled = false;
			UIManager.GetInstance ().HandleMatchingWindowEvent (MatchingWindowEvent.Back, _senseStyle);
		}
	}
	
	override public void DestroySelf () {
		if (_closeButton != null) {
			Destroy (_closeButton);
			_closeButton = null;
		}
		if (_tipLabel != null) {
			Destroy (_tipLabel);
			_tipLabel = null;
		}
		if (_loadingLabel != null) {
			Destroy (_loadingLabel);
			_loadingLabel = null;
		}
		Destroy (gameObject);
	}
}
