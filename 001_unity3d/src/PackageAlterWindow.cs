/*
 * Lets the player choose how many of one bag item to sell and shows the running total price.
 * InitAlterWindow must be given the item and its config before any count or sell button is
 * clicked, since every handler and label refresh reads them. Start wires all six buttons to one
 * handler that dispatches on the clicked GameObject's name. Selling broadcasts the item id and
 * chosen count, then asks for the window to be removed.
 */
using UnityEngine;


public class PackageAlterWindow : MonoBehaviour {

 	public GameObject  SellButton;
 	public GameObject  CloseButton;
    public GameObject cancelButton;

 	public GameObject  NameLabel;
 	public GameObject  SpriteIcon;
 	public GameObject  CountLabel;
 	public GameObject  PriceLabel;

 	public GameObject  MaxPercentLabel;
 	public GameObject  AddButton;
 	public GameObject  DelButton;
 	public GameObject  MaxButton;
 	public GameObject TotalPriceLabel;	


	public FWPackageAlterWindowType  _WindowType ;
	/// <summary>
	/// Chosen quantity; Add and Del keep it between 1 and the item's stack count, while Max sets it
	/// straight to the stack count.
	/// </summary>
	private int _CurrentSellCount = 1;
	public ItemInfo  _ItemCon ;
	public PackageBagItem _Item ;
	public int _nPrice;

	// Use this for initialization
	void Start () {
		OnRegisterButton();
	}
	void OnRegisterButton()
	{
		UIEventListener.Get(CloseButton).onClick = HandleEvent;
 		UIEventListener.Get(SellButton).onClick = HandleEvent;
 		UIEventListener.Get(AddButton).onClick = HandleEvent;
 		UIEventListener.Get(DelButton).onClick = HandleEvent;
 		UIEventListener.Get(MaxButton).onClick = HandleEvent;
		UIEventListener.Get(cancelButton).onClick = HandleEvent;
	}
	void HandleEvent(GameObject Button)
	{
		// Cases match GameObject names, so the cancel button's object must be named "Cancelbtn"
		// for its click to do anything.
		switch(Button.name )
		{
		case "CloseButton":
				Messenger.Broadcast("U2U_RemoveAlterWindow");
			break;
        case "Cancelbtn":
            Messenger.Broadcast("U2U_RemoveAlterWindow");
            break;
		case "SellButton":
			Messenger.Broadcast<int,int>(FWEventType.U2G_RequestBagSell,_Item.nItemId,_CurrentSellCount);
				Messenger.Broadcast("U2U_RemoveAlterWindow");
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
		MaxPercentLabel.GetComponent<UILabel>().text = _CurrentSellCount.ToString() + "/" + _Item.nItemCount.ToString();
		// Total is quantity times unit sell price, e.g. 3 × 50 shows 150.
		TotalPriceLabel.GetComponent<UILabel>().text = (_CurrentSellCount*_ItemCon.SellPrice).ToString();
	}
	public void InitAlterWindow(PackageBagItem Item,ItemInfo ItemCon)
	{
		_Item = Item;
		_ItemCon = ItemCon;
		FreshPercentLabel();
		NameLabel.GetComponent<UILabel>().text = _ItemCon.strItemName;
		CountLabel.GetComponent<UILabel>().text = _Item.nItemCount.ToString();
		PriceLabel.GetComponent<UILabel>().text = _ItemCon.SellPrice.ToString();
		SpriteIcon.GetComponent<UISprite>().spriteName = _ItemCon.strSpriteIcon;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
