/*
 * Confirmation popup with one cancel button, found by child name on enable, which destroys the
 * popup and then runs the caller's callback; TempDisable greys the button out for a while.
 */
using UnityEngine;
using System;

public class GameOfflineConfirmwindow : MonoBehaviour {
	
	public GameObject cancelButton;
	public GameObject label;

	int counter = 0;

	// Use this for initialization
	void OnEnable () {
		cancelButton = this.transform.FindChild("cancel").gameObject;
	}

	public void TempDisable()
	{
		SetEnable (false);
		// Invoke finds TempEnable by name and turns the button back on after 3 seconds.
		Invoke ("TempEnable" , 3);
	}
	
	void TempEnable()
	{
		SetEnable (true);
	}
	
	void SetEnable(bool bTrue)
	{		
		cancelButton.GetComponent<UIButton>().isEnabled = bTrue;
	}
	
	public void Show(Action cancelCallback)
	{
		UIEventListener.Get(cancelButton).onClick = (GameObject go) => {
			Remove();
			
			if(cancelCallback != null)
			{
				cancelCallback();
			}		
		};
		
		PackageAndBuildData.AddTweenScale(this.gameObject, null);

	}
	
	public void Remove()
	{
		Destroy(this.gameObject);
	}
}
