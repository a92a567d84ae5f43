/*
 * Activity popup page that shows the daily activities and login reward tabs and registers itself
 * as ActiveLogic's observer, so the one-second timer refreshes its views. Awake finds the child
 * views and picks the first tab from the data ActiveLogic already holds. Start posts a fresh
 * GetActive request, plays the scale-in tween and wires the buttons. Closing broadcasts the
 * removal event and detaches the observer.
 */
using com.xd.FieldWarsEnterprise.Active.unity3d;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActivePage : UIPageBase, ActiveLogic.IActiveObserve {
	private ActiveLogic _activeLogic;

	/// <summary>
	/// Finds the tagged ActiveLogic object, adding the component if it is missing, or creates a new
	/// tagged object with it; either way this page becomes its Observer. The result is cached, so
	/// the lookup runs once.
	/// </summary>
	private ActiveLogic ActiveLogic
	{
		get
		{
			if(_activeLogic == null)
			{
				GameObject activeLogicObj = GameObject.FindWithTag("ActiveLogic");

				if(activeLogicObj != null)
				{
					_activeLogic = activeLogicObj.GetComponent<ActiveLogic>() ?? activeLogicObj.AddComponent<ActiveLogic>();
				}
				else
				{
					activeLogicObj = new GameObject("ActiveLogic");
					activeLogicObj.tag = "ActiveLogic";
					_activeLogic = activeLogicObj.AddComponent<ActiveLogic>();
				}
				
				_activeLogic.Observer = this;
			}
			
			return _activeLogic;
		}
	}

	private Transform mTransform;

	private GameObject tabDailyButton;

	private GameObject tabLoginButton;

	private GameObject dailyActivitesView;

	private GameObject loginRewardView;

	private GameObject closeButton;

	/// <summary>
	/// Both views must have been found; the login reward view always gets the first list item, so
	/// the list must not be empty.
	/// </summary>
	public void UpdateViewWithData(List<ActiveItem> activeList)
	{
		if(dailyActivitesView != null && loginRewardView != null)
		{
			dailyActivitesView.GetComponent<DailyActivities>().SetData(activeList);
			
			loginRewardView.GetComponent<DayRewardUI>().SetData(activeList[0]);
		}
	}

	private void Awake()
	{
		mTransform = transform;
		
		GetSubViews();
		
		InitView();
	}

	private void GetSubViews()
	{
		Transform backgroundTransform = null;
		
		// Children are looked up under Background; one that is missing leaves its field null.
		Transform viewTransform = mTransform.FindChild("Background");
		
		if(viewTransform != null)
		{
			backgroundTransform = viewTransform;
		}
		
		if(backgroundTransform != null)
		{
			viewTransform = backgroundTransform.FindChild("TabDailyActivties");
			
			if(viewTransform != null)
			{
				tabDailyButton = viewTransform.gameObject;
			}
			
			viewTransform = backgroundTransform.FindChild("TabLoginReward");
			
			if(viewTransform != null)
			{
				tabLoginButton = viewTransform.gameObject;
			}
			
			viewTransform = backgroundTransform.FindChild("ContentBg/LoginRewardView");
			
			if(viewTransform != null)
			{
				loginRewardView = viewTransform.gameObject;
			}
			
			viewTransform = backgroundTransform.FindChild("ContentBg/DailyActivitiesView");
			
			if(viewTransform != null)
			{
				dailyActivitesView = viewTransform.gameObject;
			}
			
			viewTransform = backgroundTransform.FindChild("CloseButton");
			
			if(viewTransform != null)
			{
				closeButton = viewTransform.gameObject;
			}
		}
	}

	/// <summary>
	/// Dispatches on the clicked object's name, so the button names must match those looked up in
	/// GetSubViews.
	/// </summary>
	private void HandleEvent(GameObject eventObj)
	{
		string eventName = eventObj.name;

		switch (eventName) 
		{
			case "CloseButton":
				Messenger.Broadcast(FWEventType.U2U_RemoveActivePanel);

				ActiveLogic.Observer = null;

				break;

			case "TabDailyActivties":
				ShowLoginRewardView(false);

				break;

			case "TabLoginReward":
				ShowLoginRewardView(true);

				break;
		}
	}

	private void InitView()
	{
		// Expects ActiveLogic to hold ActiveData already; with no items the login reward tab is
		// shown.
		List<ActiveItem> activeList = ActiveLogic.ActiveData.ActiveItemList;
		
		if(activeList != null && activeList.Count != 0)
		{
			ShowLoginRewardView(ActiveLogic.ShowLoginRewardViewOrNot);
			
			UpdateViewWithData(activeList);
		}
		else
		{
			ShowLoginRewardView(true);
		}
	}

	private IEnumerator PlayEnterAnimation()
	{
		yield return new WaitForSeconds(0.01f);
		
		PackageAndBuildData.AddTweenScale(gameObject);
	}

	private void RegisterButtonEvents()
	{
		UIEventListener.Get(closeButton).onClick = HandleEvent;
		
		UIEventListener.Get(tabDailyButton).onClick = HandleEvent;
		
		UIEventListener.Get(tabLoginButton).onClick = HandleEvent;
	}

	/// <summary>
	/// true shows the login reward view and its tab highlight, false the daily view. Opening the
	/// daily tab clears the daily first-open flag, which the timer uses to drop the main-page
	/// light. Each switch also reports the opened page to the server and ignores the reply.
	/// </summary>
	private void ShowLoginRewardView(bool showOrNot)
	{
		loginRewardView.GetComponent<UIWidget>().alpha = showOrNot ? 1 : 0;

		dailyActivitesView.GetComponent<UIWidget>().alpha = showOrNot ? 0 : 1;
		
		tabDailyButton.transform.FindChild("Selected").GetComponent<UISprite>().alpha = showOrNot ? 0 : 1;
		
		tabLoginButton.transform.FindChild("Selected").GetComponent<UISprite>().alpha = showOrNot ? 1 : 0;

		if(!showOrNot)
		{
			ActiveLogic.ActiveData.IsFirstOpenDailyActivePageDuringActivities = false;
		}

		Dictionary<string, object> parameter = new Dictionary<string, object>();
		parameter.Add("uid", FWUserManager.GetInstance().SelfData.id);
		parameter.Add("the_page", showOrNot ? "7d_activity" : "daily_activity");

		FWHttpController.Instance.SendRequest(FWHTTPRequestType.TellOpenThePage, delegate (Dictionary<string, object> result) {
		}, FWHTTPRequestMethod.Post, parameter, string.Empty, null, 30);
	}

	private void Start()
	{
		RequestActive();

		StartCoroutine(PlayEnterAnimation());
		
		RegisterButtonEvents();
	}

	private void RequestActive()
	{
		Dictionary<string, object> parameter = new Dictionary<string, object>();
		// is_opened_main is sent as 1 with a random 9-character token, and the reply is handed to
		// FWHttpTool.ConvertResult.
		parameter["uid"] = FWUserManager.GetInstance().GetUserData().id;
		parameter["is_opened_main"] = 1;
		string UpdateToken = RandomStringGenerator.GetRandomString(9);
		FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetActive , delegate(Dictionary<string, object> result)
		{
			FWHttpTool.ConvertResult(FWHTTPRequestType.GetActive , result);
		} , FWHTTPRequestMethod.Post , parameter ,UpdateToken, null , 30);
	}
}
