/*
 * Lets the player choose how many of one bag item to use. InitAlterWindow must receive the item
 * and its config before any button is clicked. Clicks are dispatched on the GameObject name, and
 * confirming broadcasts the item id and count as a use request before asking for the window's
 * removal.
 */
using UnityEngine;

public class PackageItemUseWindow : MonoBehaviour {
	
	
	public GameObject  CloseButton;
	public GameObject  UseButton;
	public GameObject  CancelButton;
	
	public GameObject  NameLabel;
	public GameObject  SpriteIcon;
	public GameObject  CountLabel;

	public GameObject   MaxPercentLabel;
	public GameObject   AddButton;
	public GameObject   DelButton;
	public GameObject   MaxButton;
	
	public ItemInfo  _ItemCon ;
	public PackageBagItem _Item ;
	/// <summary>
	/// Holds the quantity to use despite its name; Add and Del keep it between 1 and the stack
	/// count, while Max copies the stack count.
	/// </summary>
	private int _CurrentSellCount = 1;

	// Use this for initialization
	void Start () {
		OnRegisterButton();
	}
	void OnRegisterButton()
	{
		UIEventListener.Get(CloseButton).onClick = HandleEvent;
		UIEventListener.Get(UseButton).onClick = HandleEvent;
		UIEventListener.Get(AddButton).onClick = HandleEvent;
		UIEventListener.Get(DelButton).onClick = HandleEvent;
		UIEventListener.Get(MaxButton).onClick = HandleEvent;
		UIEventListener.Get(CancelButton).onClick = HandleEvent;
	}
	void HandleEvent(GameObject Button)
	{
		switch(Button.name )
		{
		case "CancelButton":
				Messenger.Broadcast("U2U_RemoveItemUseWindow");
			break;
		case "CloseButton":
			Messenger.Broadcast("U2U_RemoveItemUseWindow");
			break;
		case "UseButton":
			 Messenger.Broadcast<int,int>(FWEventType.U2G_RequestUseInBag,_Item.nItemId,_CurrentSellCount);
			Messenger.Broadcast("U2U_RemoveItemUseWindow");
			break;
		case "AddButton":
			if(_CurrentSellCount+1 <= _Item.nItemCount)
			{
				_CurrentSellCount ++;
			}
			FreshPercentLabel();
			break;
		case "DelButton":
			if(_CurrentSellCount-1 >= 1)
			{
				_CurrentSellCount --;
			}
			FreshPercentLabel();
			break;
		case "MaxButton":
			_CurrentSellCount = _Item.nItemCount;
			FreshPercentLabel();
			break;
		}
	}
	void FreshPercentLabel()
	{
		// Shows the chosen amount over the owned amount, e.g. "2/5"; unlike the sell window, no
		// price is shown.
		MaxPercentLabel.GetComponent<UILabel>().text = _CurrentSellCount.ToString() + "/" + _Item.nItemCount.ToString();
	}
	public void InitAlterWindow(PackageBagItem Item,ItemInfo ItemCon)
	{
		_Item = Item;
		_ItemCon = ItemCon;
		// Refreshes the count label right away so it shows the current quantity over the new stack
		// size.
		FreshPercentLabel();
		NameLabel.GetComponent<UILabel>().text = _ItemCon.strItemName;
		CountLabel.GetComponent<UILabel>().text = _Item.nItemCount.ToString();
		SpriteIcon.GetComponent<UISprite>().spriteName = _ItemCon.strSpriteIcon;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
