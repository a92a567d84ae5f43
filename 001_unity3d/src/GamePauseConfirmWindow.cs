/*
 * Two-button confirmation dialog: OnEnable finds the buttons, label and confirm sprites by child
 * path, so it must run before Show. Show fills the text, sets the confirm sprite, binds both
 * clicks and plays a scale tween; each button destroys the dialog, then calls its optional
 * callback.
 */
using UnityEngine;
using System;

public class GamePauseConfirmWindow : MonoBehaviour {
	
	public GameObject confirmButton;
	public GameObject cancelButton;
	
	public UILabel contentlabel;
	public UISprite confirmSprite;
	public UISprite confirmAniSprite;
	
	// Use this for initialization
	void OnEnable () {
		confirmButton = this.transform.FindChild("confirm").gameObject;
		cancelButton = this.transform.FindChild("cancel").gameObject;
		
		contentlabel = this.transform.FindChild("content/Label").GetComponent<UILabel>();
		confirmSprite = confirmButton.transform.FindChild("Sprite").GetComponent<UISprite>();
		confirmAniSprite = confirmButton.transform.FindChild("SpriteAni").GetComponent<UISprite>();
	}
	
	
	public void Show(string showConent, string confirmSpriteName, Action confirmCallback, Action cancelCallback, bool isAni = false)
	{
		contentlabel.text = showConent;
		// The sprite name is the given suffix after a fixed prefix, e.g. "OK" becomes
		// Sprite_Text_OK.
		confirmSprite.spriteName = "Sprite_Text_"+confirmSpriteName;
		
		// The animated sprite is only ever hidden here, so with isAni true it keeps the prefab's
		// active state.
		if(isAni == false)
		{
			confirmAniSprite.gameObject.SetActive(false);
		}
		
		UIEventListener.Get(cancelButton).onClick = (GameObject go) => {
			Remove();
			
			if(cancelCallback != null)
			{
				cancelCallback();
			}		
		};
		
		UIEventListener.Get(confirmButton).onClick = (GameObject go) => {
			Remove();
			
			if(confirmCallback != null)
			{
				confirmCallback();
			}		
		};
		
		PackageAndBuildData.AddTweenScale(this.gameObject, null);

	}
	
	public void Remove()
	{
		Destroy(this.gameObject);
	}
}
