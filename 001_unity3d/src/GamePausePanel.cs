/*
 * Pause menu with exit, continue and one mode-specific button: in PvE the restart button (child
 * "pveLose") stays and the PvP lose button is hidden, otherwise the reverse. Show binds each
 * visible button's click to its callback.
 */
using UnityEngine;
using System;

public class GamePausePanel : MonoBehaviour {
	
	public GameObject exitButton;
	public GameObject restartbutton;
	public GameObject beLosebutton;
	public GameObject goonButton;
	
	// Use this for initialization
	void OnEnable () {
		exitButton = this.transform.FindChild("exit").gameObject;
		restartbutton = this.transform.FindChild("pveLose").gameObject;
		beLosebutton = this.transform.FindChild("pvpLose").gameObject;
		goonButton = transform.FindChild("goon").gameObject;
	}
	
	
	public void Show(bool isPve, Action exitButtonCallBack, Action goonCallback, Action pveRestartCallBack = null, Action pvpLoseCallBack = null)
	{
		UIEventListener.Get(exitButton).onClick = (GameObject go) => {
			
			// The panel is destroyed only after a non-null callback runs; with a null callback the
			// click does nothing and the panel stays open.
			if(exitButtonCallBack != null)
			{
				exitButtonCallBack();
				Remove();
			}		
		};
		
		if(isPve == true)
		{
			beLosebutton.SetActive(false);
			
			// Only the button that stays visible gets a handler; the hidden one's listener is left
			// as it was.
			UIEventListener.Get(restartbutton).onClick = (GameObject go) => {
				if(pveRestartCallBack != null)
				{
					pveRestartCallBack();
					Remove();
				}		
			};
		}else
		{
			restartbutton.SetActive(false);
			UIEventListener.Get(beLosebutton).onClick = (GameObject go) => {
				if(pvpLoseCallBack != null)
				{
					pvpLoseCallBack();
					Remove();
				}		
			};
		}
		
		UIEventListener.Get(goonButton).onClick = (GameObject go) => {
			if(goonCallback != null)
			{
				goonCallback();
				Remove();
			}		
		};
		
		
		
	}
	
	public void Remove()
	{
		Destroy(this.gameObject);
	}
}
