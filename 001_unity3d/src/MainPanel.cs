/*
 * Main menu panel that hooks three buttons in Start. Each button broadcasts a request to show its
 * page with a min-to-max scale animation. Other listeners decide how that page is actually opened.
 */
using UnityEngine;

public class MainPanel : UIPageBase 
{
	// Buttons
	#region ButtonObject

	public GameObject Mail_Btn;
	public GameObject Market_Btn;
	public GameObject Camp_Btn;
	
	protected GameObject _mailPage;
	protected GameObject _marketPage;
	protected GameObject _CampPage;
	
	protected GameObject _mailInfoPageObj;
	
	protected GameObject _packagePage;
	
	#endregion


	// Use this for initialization
	void Start () 
	{
		OnButtonRegister();
	}

	#region Private Methods

	// 按钮侦听注册
	void OnButtonRegister()
	{
		// Setting onClick replaces any handler already on the button instead of adding a second
		// one.
		UIEventListener.Get(this.Mail_Btn).onClick = MainPanelOpenMail;
		UIEventListener.Get(this.Market_Btn).onClick = MainPanelOpenMarket;
		UIEventListener.Get(this.Camp_Btn).onClick = MainPanelOpenCamp;
	}

	private void MainPanelOpenCamp(GameObject Button)
	{
		Messenger.Broadcast<PageAnimationType>(FWEventType.U2U_ShowCampPage, PageAnimationType.Scale_MinToMax); 
	}
	private void MainPanelOpenMarket(GameObject Button)
	{
		Messenger.Broadcast<PageAnimationType>(FWEventType.U2U_ShowMarketPage, PageAnimationType.Scale_MinToMax); 
	}
	private void MainPanelOpenMail(GameObject Button)
	{
		Messenger.Broadcast<PageAnimationType>(FWEventType.U2U_ShowMailPage, PageAnimationType.Scale_MinToMax);
	}
	
	#endregion
}
