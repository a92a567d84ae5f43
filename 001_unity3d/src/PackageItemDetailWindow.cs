/*
 * Popup showing one item's icon; InitItemDetail sets the sprite, and the close and confirm buttons
 * both just request the window's removal.
 */
using UnityEngine;

public class PackageItemDetailWindow : MonoBehaviour {

	public GameObject SpriteIcon;
	public GameObject CloseButton;
	public GameObject SureButton;
	// Use this for initialization
	void Start () {
		OnButtonRegister();
	}
	void OnButtonRegister()
	{
		UIEventListener.Get(CloseButton).onClick = HandleEvent;
 		UIEventListener.Get(SureButton).onClick = HandleEvent;
	}
	void HandleEvent(GameObject Button)
	{
	 	// The clicked button is not checked; any registered button closes the window.
	 	Messenger.Broadcast("U2U_RemoveItemDetailWindow");
	}
	

	public void InitItemDetail(ItemInfo ItemCon)
	{
		SpriteIcon.GetComponent<UISprite>().spriteName = ItemCon.strSpriteIcon;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
