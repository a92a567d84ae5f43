/*
 * Drives the main menu page: Start finds the child buttons and currency panels by name, routes
 * every click to HandleEvent, fills the coin and diamond labels from the cached user data, and
 * starts a repeating flash animation on the diamond and gold icons. HandleEvent turns each click
 * into a MainMenuEvent for UIManager based only on the clicked object's name. PlayAnimation and
 * StopAnimation schedule each other through CallLaterMono, so the flashes loop without an Update
 * method. LockedUI, the user-info handler and DestroySelf let outside code lock the buttons,
 * refresh the labels and tear the page down.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : UIPageBase 
{
	private GameObject _rankingButton = null;
	private GameObject _equipmentButton = null;
	private GameObject _marketButton = null;
	private GameObject _backButton = null;
	private GameObject _powerMenu = null;
	private GameObject _timeLabel = null;
	private GameObject _goldCoinMenu = null;
	private GameObject _goldCoinLabel = null;
	private GameObject _diamondMenu = null;
	private GameObject _diamondLabel = null;

	private GameObject _flashCoin = null;
	private GameObject _flashDiamond = null;
	private GameObject _flashHeart = null;

	private GameObject _buyPowerButton = null;
	private GameObject _buyCoinButton = null;
	private GameObject _buyDiamondButton = null;

	/// <summary>
	/// Snapshot of the user's data taken in Start and replaced whenever user info arrives; the
	/// label and button methods skip their work while it is null.
	/// </summary>
	private FWUIUserData _selfUserData = null;
	private int _countDown = 0;
	/// <summary>
	/// Every child path here is looked up by exact name, so renaming an object in the scene makes
	/// FindChild return null and the following .gameObject throws.
	/// </summary>
	void Start()
	{
		_selfUserData = FWUserManager.GetInstance().GetUserData();
		_rankingButton = gameObject.transform.FindChild("rankingButton").gameObject;
		_equipmentButton = gameObject.transform.FindChild("equipmentButton").gameObject;
		_marketButton = gameObject.transform.FindChild("marketButton").gameObject;
		_backButton = gameObject.transform.FindChild("returnButton").gameObject;
		
		//event of main menu buttons
		UIEventListener.Get(_rankingButton).onClick = this.HandleEvent;
		UIEventListener.Get(_equipmentButton).onClick = this.HandleEvent;
		UIEventListener.Get(_marketButton).onClick = this.HandleEvent;
		UIEventListener.Get(_backButton).onClick = this.HandleEvent;

		//event for power button
		_powerMenu = gameObject.transform.FindChild("PowerMenu").gameObject;
		_buyPowerButton = _powerMenu.transform.FindChild ("BuyPowerButton").gameObject;
		_flashHeart = _powerMenu.transform.FindChild ("Flash").gameObject;

		UIEventListener.Get (_buyPowerButton).onClick = this.HandleEvent;

		// All three currency panels contain a child called ScaleBg, so each is renamed before its
		// listener is attached; HandleEvent tells them apart only by name.
		GameObject bg = _powerMenu.transform.FindChild ("ScaleBg").gameObject;
		bg.name = "ScaleBg_Heart";
		UIEventListener.Get (bg).onClick = this.HandleEvent;
		//event for diamond button
		_diamondMenu = gameObject.transform.FindChild("DiamondMenu").gameObject;
		_diamondLabel = _diamondMenu.transform.FindChild("CountLabel").gameObject;
		_flashDiamond = _diamondMenu.transform.FindChild("Flash").gameObject;

		bg = _diamondMenu.transform.FindChild ("ScaleBg").gameObject;
		bg.name = "ScaleBg_Diamond";
		UIEventListener.Get (bg).onClick = this.HandleEvent;

		//event for gold coin button
		_goldCoinMenu = gameObject.transform.FindChild("GoldCoinMenu").gameObject;
		_goldCoinLabel = _goldCoinMenu.transform.FindChild("CountLabel").gameObject;

		_buyCoinButton = _goldCoinMenu.transform.FindChild("BuyCoinButton").gameObject;

		bg = _goldCoinMenu.transform.FindChild ("ScaleBg").gameObject;
		bg.name = "ScaleBg_Coin";
		UIEventListener.Get (bg).onClick = this.HandleEvent;

		_buyDiamondButton = _diamondMenu.transform.FindChild ("BuyDiamondButton").gameObject;
		_flashCoin = _goldCoinMenu.transform.FindChild ("Flash").gameObject;


		UIEventListener.Get(_buyCoinButton).onClick = this.HandleEvent;

		// The coin purchase button keeps its click listener but starts disabled, so it sends
		// nothing until something re-enables it.
		_buyCoinButton.GetComponent<UIButton> ().isEnabled = false;
		UIEventListener.Get(_buyDiamondButton).onClick = this.HandleEvent;

		//防止按钮由于active，发生偏移
		AdjustButtonTouchRect();

		RequestData();

		// Staggered first flashes: diamond starts at 3 s and gold at 6 s after Start, after which
		// each loops on its own timing in StopAnimation.
		CallLaterMono.instance.delayCall (PlayAnimation(FlashType.Diamond, 3f));
		CallLaterMono.instance.delayCall (PlayAnimation(FlashType.Gold, 6f));
	}

	public void RequestData()
	{
		RefreshData();
	}

	/// <summary>
	/// Applied to the four navigation buttons plus the coin and power purchase buttons.
	/// </summary>
	private void AdjustButtonTouchRect()
	{
		UITools.AdjustButtonTouchRect(_rankingButton);
		UITools.AdjustButtonTouchRect(_equipmentButton);
		UITools.AdjustButtonTouchRect(_marketButton);
		UITools.AdjustButtonTouchRect(_backButton);

		UITools.AdjustButtonTouchRect(_buyCoinButton);
		UITools.AdjustButtonTouchRect(_buyPowerButton);
	}

	/// <summary>
	/// Waits for the delay, then turns on the chosen flash object as a simple sprite driven by a
	/// new UISpriteAnimation at 12 frames per second, and schedules its own stop.
	/// </summary>
	private IEnumerator PlayAnimation(FlashType type,float delay)
	{
		yield return new WaitForSeconds (delay);
		if (type == FlashType.Diamond) {
			if (_flashDiamond != null) {
				_flashDiamond.SetActive (true);
				_flashDiamond.GetComponent<UISprite> ().type = UIBasicSprite.Type.Simple;
				// A fresh animation component is added on every play; StopAnimation destroys it so
				// repeated cycles do not stack components.
				_flashDiamond.AddComponent<UISpriteAnimation> ();
				_flashDiamond.GetComponent<UISpriteAnimation> ().namePrefix = "Diamond_";
				_flashDiamond.GetComponent<UISpriteAnimation> ().framesPerSecond = 12;
				// Diamond plays for 2.5 s, while gold and heart play for 2.6 s.
				CallLaterMono.instance.delayCall (StopAnimation (type, 2.5f));
			}
		} 
		if(type == FlashType.Gold) {
			if (_flashCoin != null) {
				_flashCoin.SetActive (true);
				_flashCoin.GetComponent<UISprite> ().type = UIBasicSprite.Type.Simple;
				_flashCoin.AddComponent<UISpriteAnimation> ();
				_flashCoin.GetComponent<UISpriteAnimation> ().namePrefix = "Gold_";
				_flashCoin.GetComponent<UISpriteAnimation> ().framesPerSecond = 12;
				CallLaterMono.instance.delayCall (StopAnimation (type, 2.6f));
			}
		} 
		if(type == FlashType.Heart) {
			if (_flashHeart != null) {
				_flashHeart.SetActive (true);
				_flashHeart.GetComponent<UISprite> ().type = UIBasicSprite.Type.Simple;
				_flashHeart.AddComponent<UISpriteAnimation> ();
				_flashHeart.GetComponent<UISpriteAnimation> ().namePrefix = "Heart";
				_flashHeart.GetComponent<UISpriteAnimation> ().framesPerSecond = 12;
				CallLaterMono.instance.delayCall (StopAnimation (type, 2.6f));
			}
		} 
	}

	/// <summary>
	/// Hides the flash object, removes its animation component, and for diamond and gold schedules
	/// the next play.
	/// </summary>
	private IEnumerator StopAnimation(FlashType type,float delay)
	{
		yield return new WaitForSeconds (delay);
		if (type == FlashType.Diamond) {
			if (_flashDiamond != null) {
				_flashDiamond.SetActive (false);
				UnityEngine.Object.Destroy (_flashDiamond.GetComponent<UISpriteAnimation> ());
			}
		} 
		if(type == FlashType.Gold) {
			if (_flashCoin != null) {
				_flashCoin.SetActive (false);
				UnityEngine.Object.Destroy (_flashCoin.GetComponent<UISpriteAnimation> ());
			}
		} 
		if(type == FlashType.Heart) {
			if (_flashHeart != null) {
				_flashHeart.SetActive (false);
				UnityEngine.Object.Destroy (_flashHeart.GetComponent<UISpriteAnimation> ());
			}
		} 
		// Worked cycle: diamond shows at 3 s, hides at 5.5 s and shows again at 11.5 s, repeating
		// every 8.5 s; gold repeats every 8.6 s. Heart is not rescheduled.
		if (type != FlashType.Heart) {
			CallLaterMono.instance.delayCall (PlayAnimation (type, 6f));
		}
	}

	public void RefreshData()
	{
		RefreshGoldInfo();
		RefreshDiamondInfo();
	}

	/// <summary>
	/// Values below 10000 are shown in full after a color tag; larger values are divided by 10000
	/// and given a "w" suffix, so 10000 becomes "1w" while 9999 stays "9999".
	/// </summary>
	private void RefreshGoldInfo()
	{
		if( _goldCoinLabel != null && _selfUserData != null )
		{
			if (_selfUserData.coin < 10000) {
				_goldCoinLabel.GetComponent<UILabel> ().text = "[FEB729]" + _selfUserData.coin;
			} else {
				_goldCoinLabel.GetComponent<UILabel> ().text = "[FEB729]" + _selfUserData.coin / 10000 + "w";
			}
		}
	}

	/// <summary>
	/// Same formatting rule as the gold label, with its own color tag.
	/// </summary>
	public void RefreshDiamondInfo()
	{
		if (_diamondLabel != null && _selfUserData != null)
		{
			if (_selfUserData.diamond < 10000) {
				_diamondLabel.GetComponent<UILabel> ().text = "[41DAFF]" + _selfUserData.diamond;
			} else {
				_diamondLabel.GetComponent<UILabel> ().text = "[41DAFF]" + _selfUserData.diamond / 10000 + "w";
			}
		}
	}


	/// <summary>
	/// Locking is the inverse of enabling: LockedUI(true) disables the buttons.
	/// </summary>
	public override void LockedUI(bool bLock)
	{
		SetButtonState(!bLock);
	}

	/// <summary>
	/// Each button is null-checked, so this is harmless before Start or after DestroySelf has
	/// cleared the fields. The diamond and coin purchase buttons are not touched here.
	/// </summary>
	public void SetButtonState(bool bTrue)
	{
		if (_backButton != null)
		{
			_backButton.GetComponent<UIButton>().isEnabled = bTrue;
		}

		if (_equipmentButton != null)
		{
			_equipmentButton.GetComponent<UIButton>().isEnabled = bTrue;
		}

		if (_marketButton != null)
		{
			_marketButton.GetComponent<UIButton>().isEnabled = bTrue;
		}

		if (_rankingButton != null)
		{
			_rankingButton.GetComponent<UIButton>().isEnabled = bTrue;
		}

		if (_buyPowerButton != null)
		{
			if (_selfUserData != null && _selfUserData.coin >= 200 && bTrue) {
				_buyPowerButton.GetComponent<UIButton>().isEnabled = bTrue;
			} else {
				_buyPowerButton.GetComponent<UIButton>().isEnabled = bTrue;
			}
		}
	}

	/// <summary>
	/// Every branch compares the clicked object's name, so names changed in Start or the scene must
	/// match these strings or the click is silently ignored.
	/// </summary>
	private void HandleEvent(GameObject button)
	{
		if( button.name.Equals("rankingButton") )
		{
			UIManager.GetInstance().HandleMainMenuEvent( MainMenuEvent.Ranking , null );
		}

		if( button.name.Equals("equipmentButton") )
		{
			UIManager.GetInstance().HandleMainMenuEvent(MainMenuEvent.Equipment, null);
		}

		if( button.name.Equals("marketButton") )
		{
			UIManager.GetInstance().HandleMainMenuEvent(MainMenuEvent.Market, null);
		}

		if( button.name.Equals("returnButton") )
		{
			UIManager.GetInstance().HandleMainMenuEvent(MainMenuEvent.Back, null);
		}

		if (button.name.Equals ("BuyPowerButton")) {
			UIManager.GetInstance ().HandleMainMenuEvent (MainMenuEvent.BuyPower, null);
		}

		// Only the two purchase names are chained with else; the other checks are independent ifs,
		// and each name matches at most one of them anyway.
		if (button.name.Equals ("BuyCoinButton")) {
			UIManager.GetInstance ().HandleMainMenuEvent (MainMenuEvent.BuyGoldCoin, null);
		} else if (button.name.Equals ("BuyDiamondButton")) {
			UIManager.GetInstance ().HandleMainMenuEvent (MainMenuEvent.BuyDiamond, null);
		}

		// The info events pass the clicked background object to UIManager, while the navigation
		// and purchase events pass null.
		if (button.name.Equals ("ScaleBg_Diamond")) {
			UIManager.GetInstance ().HandleMainMenuEvent (MainMenuEvent.ShowInfoDiamond, button);
		}

		if (button.name.Equals ("ScaleBg_Coin")) {
			UIManager.GetInstance ().HandleMainMenuEvent (MainMenuEvent.ShowInfoCoin, button);
		}

		if (button.name.Equals ("ScaleBg_Heart")) {
			UIManager.GetInstance ().HandleMainMenuEvent (MainMenuEvent.ShowInfoPower, button);
		}
	}
	
	/// <summary>
	/// The argument only gates the refresh; the fresh values are read back from FWUserManager, not
	/// from data.
	/// </summary>
	void HandleNetworkManagereventUserInfo( FWUIUserData data )
	{
		if(data != null)
		{
			_selfUserData = FWUserManager.GetInstance().GetUserData();
			RefreshData();
		}
	}
	
	/// <summary>
	/// Destroys the tracked child objects and nulls their fields so later null checks skip them,
	/// then destroys the whole page object.
	/// </summary>
	public override void DestroySelf()
	{
		if (_rankingButton != null)
		{
			Destroy(_rankingButton);
			_rankingButton = null;
		}

		if (_equipmentButton != null)
		{
			Destroy(_equipmentButton);
			_equipmentButton = null;
		}

		if (_marketButton != null)
		{
			Destroy(_marketButton);
			_marketButton = null;
		}

		if (_backButton != null)
		{
			Destroy(_backButton);
			_backButton = null;
		}

		if (_powerMenu != null)
		{
			Destroy(_powerMenu);
			_powerMenu = null;
		}
		if (_timeLabel != null)
		{
			Destroy(_timeLabel);
			_timeLabel = null;
		}

		// Destroying the page object also destroys any children not released above, such as the
		// diamond and gold panels.
		Destroy(gameObject);
	}
}
