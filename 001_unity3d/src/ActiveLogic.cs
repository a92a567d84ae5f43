/*
 * Keeps the daily and login activities' countdowns and the main-page notify markers in step with a
 * clock taken from the server. A response to the broadcast activity request stores ActiveData,
 * seeds the clock from the second item's server time and starts a one-second UpdateTime timer.
 * Each tick walks the items and finds the daily window the clock lies in, or the next one to open.
 * It writes RemainingTime, CanReceive and schedule state into the items and notifies the Observer.
 * It then chooses whether the main page shows the light, the icon or neither, may open the
 * activity layer once on the home page, and advances the clock by one second.
 */
using com.xd.FieldWarsEnterprise.Active.unity3d;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
public class ActiveLogic : MonoBehaviour {

	/// <summary>
	/// Implemented by the page that shows the activity list; UpdateTime calls it with the same list
	/// it has just updated.
	/// </summary>
	public interface IActiveObserve
	{
		void UpdateViewWithData(List<ActiveItem> activeList);
	}

	/// <summary>
	/// Gets or sets the active data.
	/// </summary>
	/// <value>The active data.</value>
	public ActiveData ActiveData { get; set; }

	/// <summary>
	/// Local-time clock seeded from the server response and advanced by one second per UpdateTime
	/// tick rather than read from the device.
	/// </summary>
	private System.DateTime CurrentTimeUpToServer { get; set; }

	public IActiveObserve Observer;

	/// <summary>
	/// Cached tagged objects; they stay null until a scene object with the tag exists, so the
	/// setters retry the lookup on each assignment.
	/// </summary>
	private GameObject notifyIconObj;

	private GameObject notifyLightObj;

	private bool showIconInMainPage;

	public bool ActiveStarted;

	public bool HasLoginReward;
	
	/// <summary>
	/// Setting the flag also shows or hides the tagged icon through its UISprite alpha (1 or 0); if
	/// no object carries the tag, only the field changes.
	/// </summary>
	public bool ShowIconInMainPage 
	{ 
		get{ return showIconInMainPage;}
		set 
		{ 
			showIconInMainPage = value; 

			if(notifyIconObj == null)
			{
				notifyIconObj = GameObject.FindWithTag("MainHomeActivityNotifyIcon");
			}

			if(notifyIconObj != null)
			{
				notifyIconObj.GetComponent<UISprite>().alpha = showIconInMainPage ? 1 : 0;
			}
		}
	}

	private bool showLightInMainPage;
	
	public bool ShowLightInMainPage 
	{ 
		get{ return showLightInMainPage;}
		set 
		{ 
			showLightInMainPage = value; 

			if(notifyLightObj == null)
			{
				notifyLightObj = GameObject.FindWithTag("MainHomeActivityNotifyLight");
			}
			
			if(notifyLightObj != null)
			{
				notifyLightObj.GetComponent<UISprite>().alpha = showLightInMainPage ? 1 : 0;
			}
		}
	}

	/// <summary>
	/// Tells the activity page which tab to open first; true selects the login reward tab.
	/// </summary>
	public bool ShowLoginRewardViewOrNot { get; set; }

	/// <summary>
	/// The prefab is created only when no object tagged ActiveLogic exists, so repeated calls keep
	/// a single instance.
	/// </summary>
	public static void StartActiveLogic()
	{
		GameObject activeLogicObj = GameObject.FindWithTag("ActiveLogic");
		
		if(activeLogicObj == null)
		{
			activeLogicObj = (GameObject)Instantiate(Resources.Load("Game/Prefab/ActiveLogic"));
			activeLogicObj.name = "ActiveLogic";
		}
	}

	public static void StopActiveLogic()
	{
		DestroyImmediate(GameObject.FindWithTag("ActiveLogic"));
	}

	/// <summary>
	/// Hides both markers before any data arrives. Awake runs before OnEnable, so the request is
	/// broadcast before RespondGetActive is registered, and only a response broadcast after that
	/// registration reaches it.
	/// </summary>
	private void Awake () 
	{
		ShowIconInMainPage = false;
		ShowLightInMainPage = false;
		ShowLoginRewardViewOrNot = true;
		Messenger.Broadcast(FWEventType.U2G_RequestActive);
	}

	void OnEnable()
	{
		Messenger.AddListener<NetWorkHttpError, ActiveData>(FWEventType.G2U_RespondGetActive, RespondGetActive);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<NetWorkHttpError, ActiveData>(FWEventType.G2U_RespondGetActive, RespondGetActive);
	}

	private void RespondGetActive(NetWorkHttpError error, ActiveData activeData)
	{
		// nCode 0 means success here; any other code is shown through TipsLayer and leaves the
		// previous ActiveData in place.
		if (error.nCode == 0)
		{
			ActiveData = activeData;

			if(ActiveData != null && ActiveData.ActiveItemList != null && ActiveData.ActiveItemList.Count != 0)
			{
				// The server time is read from the item at index 1, so at least two items are
				// needed; with only one, nothing is timed and an error is logged.
				if (activeData.ActiveItemList.Count > 1)
				{
					// serverTime is seconds since the Unix epoch; the epoch is built without a
					// kind, which ToLocalTime treats as UTC before converting to local time.
					CurrentTimeUpToServer = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(activeData.ActiveItemList[1].schedule.serverTime).ToLocalTime();

					// The guard keeps repeated responses from stacking timers; a later response
					// only reseeds the clock.
					if(!IsInvoking("UpdateTime"))
					{
						InvokeRepeating("UpdateTime", 0f, 1f); // update time status every second
					}
				}
				else
				{
					Logs.LogError("Invalid active data count !");
				}
			}
		}
		else
		{
			TipsLayer.showError(error.nCode, gameObject, false);
		}
	}

	private void UpdateTime() 
	{
		try 
		{
			if(ActiveData == null || ActiveData.ActiveItemList == null)
			{
				return;
			}

			// Both flags are recomputed from scratch on every tick.
			ActiveStarted = false;

			HasLoginReward = false;

			bool needRemind = false;

			foreach(ActiveItem item in ActiveData.ActiveItemList)
			{
				if(item != null)
				{
					List<EnableTime> enableTimes = item.activeContent.enableTimeList;
					
					// Only these three types are timed by daily windows, whose startTime and
					// endTime are whole hours of the local clock.
					if(item.activeType == ActiveType.Supply || item.activeType == ActiveType.WarMachine || item.activeType == ActiveType.AdvanceThane)
					{
						if(enableTimes != null && enableTimes.Count != 0)
						{
							for(int i = 0; i < enableTimes.Count; i++)
							{
								EnableTime enableTime = enableTimes[i];
								
								// The window after the last one is the first, so the schedule
								// wraps into the next day.
								int nextStartTime = i + 1 >= enableTimes.Count ? enableTimes[0].startTime : enableTimes[i + 1].startTime;
								
								// Inside a window when the hour is in [startTime, endTime), or
								// exactly at endTime:00:00, so the closing second still counts as
								// open.
								if((CurrentTimeUpToServer.Hour >= enableTime.startTime && CurrentTimeUpToServer.Hour < enableTime.endTime) || 
								   (CurrentTimeUpToServer.Hour == enableTime.endTime && CurrentTimeUpToServer.Minute == 0 && CurrentTimeUpToServer.Second == 0))
								{
									// At the exact opening second both first-open flags are raised
									// again, so the light can reappear for each new window.
									if(CurrentTimeUpToServer.Hour == enableTime.startTime)
									{
										if(CurrentTimeUpToServer.Minute == 0)
										{
											if(CurrentTimeUpToServer.Second == 0)
											{
												ActiveData.IsFirstOpenDailyActivePageDuringActivities = true;
												
												ActiveData.IsFirstOpenMainPageDuringActivities = true;
											}
										}	
									}
									
									ActiveDate remainingTime = CalculateRemainingTime(CurrentTimeUpToServer, enableTime.endTime);
									
									item.RemainingTime = FormatTimeToString(remainingTime.Hour, remainingTime.Minutes, remainingTime.Seconds);
									
									item.CanReceive = true;
									
									ActiveStarted = true;
									
									// State 2 is left untouched; otherwise the item is marked 1
									// inside a window and 0 outside.
									if(item.schedule.state != 2)
									{
										item.schedule.state = 1;
									}
									
									if(item.activeType == ActiveType.Supply && item.schedule.state == 1)
									{
										needRemind = true;
									}
									else if(item.activeType == ActiveType.WarMachine && item.warMachineRewardList != null)
									{
										// wcnt is compared with the tiers 3, 5 and 10; a reminder
										// is needed when any reached tier is missing from
										// warMachineRewardList, e.g. wcnt 6 with only 3 recorded
										// sets needRemind.
										if(item.schedule.wcnt >= 3 && item.schedule.wcnt < 5)
										{
											needRemind = !item.warMachineRewardList.Contains(3);
										}
										else if(item.schedule.wcnt >= 5 && item.schedule.wcnt < 10)
										{
											needRemind = !item.warMachineRewardList.Contains(3) || !item.warMachineRewardList.Contains(5);
										}
										else if(item.schedule.wcnt >= 10)
										{
											needRemind = !item.warMachineRewardList.Contains(3) || !item.warMachineRewardList.Contains(5) || !item.warMachineRewardList.Contains(10);
										}
									}
									
									// Stops at the first matching window, so earlier windows take
									// precedence.
									break;
								}
								else if((CurrentTimeUpToServer.Hour == enableTime.endTime && (CurrentTimeUpToServer.Minute > 0 || CurrentTimeUpToServer.Second > 0)) || 
								        (CurrentTimeUpToServer.Hour > enableTime.endTime && CurrentTimeUpToServer.Hour < nextStartTime) || 
								        (CurrentTimeUpToServer.Hour > enableTime.endTime && CurrentTimeUpToServer.Hour > nextStartTime && enableTime.endTime > nextStartTime) || 
								        (CurrentTimeUpToServer.Hour < enableTime.endTime && CurrentTimeUpToServer.Hour < nextStartTime && enableTime.endTime > nextStartTime))
								{
									// Outside every window the countdown targets the next start.
									// The cases cover the gap after this window on the same day
									// and, when endTime exceeds nextStartTime (the day's last
									// window), the hours after it or before the first one.
									ActiveDate remainingTime;
									
									if(enableTime.endTime > nextStartTime)
									{
										if(CurrentTimeUpToServer.Hour >= enableTime.endTime && CurrentTimeUpToServer.Hour > nextStartTime)
										{
											// Past the last window the target is nextStartTime
											// plus 24, e.g. windows 12-14 and 18-20 at 21:00:00
											// count to hour 36 and give 15:00:00.
											remainingTime = CalculateRemainingTime(CurrentTimeUpToServer, 24 + nextStartTime);
										}
										else
										{
											remainingTime = CalculateRemainingTime(CurrentTimeUpToServer, nextStartTime);
										}
									}
									else
									{
										remainingTime = CalculateRemainingTime(CurrentTimeUpToServer, nextStartTime);
									}
									
									item.RemainingTime = FormatTimeToString(remainingTime.Hour, remainingTime.Minutes, remainingTime.Seconds);
									
									item.CanReceive = false;
									
									if(item.schedule.state != 2)
									{
										item.schedule.state = 0;
									}
									
									break;
								}
							}
						}
						
						// The observer is notified once for each timed item, after that item is
						// updated.
						if(Observer != null)
						{
							Observer.UpdateViewWithData(ActiveData.ActiveItemList);
						}
					}
					else if(item.activeType == ActiveType.LoginReward)
					{
						// A login reward item in state 1 makes HasLoginReward true for this tick.
						if(item.schedule.state == 1)
						{
							HasLoginReward = true;
						}
					}
				}
			}
			
			if(FWUserManager.GetInstance().SelfData != null)
			{
				int pveLevel = FWUserManager.GetInstance().SelfData.pveLevelProgress; 
				
				// The light wins over the icon: it needs level 10, a running window and both
				// first-open flags still set. The icon needs a pending reminder and the daily page
				// already opened during the window; otherwise both are hidden and the login tab is
				// preferred only if a reward is waiting.
				if(pveLevel >= 10 && ActiveStarted && ActiveData.IsFirstOpenMainPageDuringActivities && ActiveData.IsFirstOpenDailyActivePageDuringActivities)
				{
					ShowLightInMainPage = true;
					
					ShowIconInMainPage = false;
					
					ShowLoginRewardViewOrNot = false;
				}
				else if(pveLevel >= 10 && needRemind && !ActiveData.IsFirstOpenDailyActivePageDuringActivities)
				{
					ShowLightInMainPage = false;
					
					ShowIconInMainPage = true;
					
					ShowLoginRewardViewOrNot = false;
				}
				else
				{
					ShowLightInMainPage = false;
					
					ShowIconInMainPage = false;
					
					ShowLoginRewardViewOrNot = HasLoginReward;
				}
				
				GameObject panelMainHomeObject = GameObject.Find("PanelMainHome");
				
				if(panelMainHomeObject != null)
				{
					PanelHome panelMainHome = panelMainHomeObject.GetComponent<PanelHome>();
					
					// The automatic popup is considered only in the home panel's battle entrance
					// state, with no naming, logo or NPC objects present and the pet-unlock guide
					// recorded as true in PlayerPrefs.
					if(panelMainHome.getCurrentState() != null && 
					   panelMainHome.getCurrentState().GetType().Equals(typeof(PanelHome.HomeStateBattleEntrance)) && 
					   GameObject.Find("GetNamePanel") == null && 
					   GameObject.Find("LoginLogoPanel") == null && 
					   GameObject.FindWithTag("NpcManager") == null && PlayerPrefs.GetString("FWNewbieGuideEventType.Guide_Unlock_Pet", "false") == "true")
					{
						GameObject[] objectsWithNewbieGuide = GameObject.FindGameObjectsWithTag("NewbieGuideObject");
						
						if(objectsWithNewbieGuide == null || objectsWithNewbieGuide.Length == 0)
						{
							// IsFirstOpenMainPage is cleared on the first tick that gets here with
							// no guide objects, so the activity layer opens at most once per
							// ActiveData.
							if(ActiveData.IsFirstOpenMainPage && HasLoginReward && pveLevel >= 1)
							{
								panelMainHome.processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowActivityLayer));
								
								ShowLoginRewardViewOrNot = true;
							}
							
							ActiveData.IsFirstOpenMainPage = false;
						}
					}
				}
			}
			
			// The clock is already local, so ToLocalTime leaves it unchanged and only the added
			// second matters.
			CurrentTimeUpToServer = CurrentTimeUpToServer.AddSeconds(1).ToLocalTime();
		}
		catch(Exception ex) 
		{
			// Exceptions are only shown on screen; the repeating invoke keeps running.
			OutPutLog.LogScreen(ex.Message);
		}
	}

	/// <summary>
	/// Returns the hours, minutes and seconds from currentTime to the given whole hour. E.g.
	/// 14:20:30 to 18 gives seconds 30, minutes 59-20 = 39 and hours 17-14 = 3, so 03:39:30; at
	/// 14:20:00 the minutes go below zero, one hour is borrowed and 03:40:00 results.
	/// </summary>
	private ActiveDate CalculateRemainingTime(DateTime currentTime, int time)
	{
		int leftOverSeconds = 0; // 剩余秒数
		int leftOverMinutes = 0; // 剩余分钟数
		
		int changeTime;
		
		if(currentTime.Second > 0)
		{
			leftOverSeconds = 60 - currentTime.Second;
			
			leftOverMinutes = 59;
			
			changeTime = time - 1;
		}
		else
		{
			leftOverMinutes = 0;
			
			changeTime = time;
		}
		
		if(currentTime.Minute > 0)
		{
			leftOverMinutes -= currentTime.Minute;
			
			if(leftOverMinutes < 0)
			{
				changeTime -= 1;
				
				leftOverMinutes = 60 - currentTime.Minute;
			}
		}
		else
		{
			if(leftOverMinutes == 0)
			{
				leftOverMinutes = 0;
				
				changeTime = time;
			}
		}

		// Borrowing from hour 0 gives -1, which becomes 23 before the hour difference is taken as
		// an absolute value.
		if(changeTime < 0)
		{
			changeTime = 23;
		}

		changeTime = System.Math.Abs(changeTime - currentTime.Hour);

		return new ActiveDate(changeTime, leftOverMinutes, leftOverSeconds);
	}

	/// <summary>
	/// Pads each part to two digits, e.g. 3, 39 and 30 become 03:39:30.
	/// </summary>
	private string FormatTimeToString(int hour, int minutes, int seconds)
	{
		string formattedTime = hour.ToString("D2") + ":" + minutes.ToString("D2") + ":" + seconds.ToString("D2");
		
		return formattedTime;
	}
	
	/// <summary>
	/// Plain holder for a remaining-time result.
	/// </summary>
	public class ActiveDate
	{
		public int Hour;	
		public int Minutes;		
		public int Seconds;
		
		public ActiveDate(int hour, int minutes, int seconds)
		{
			Hour = hour;
			Minutes = minutes;
			Seconds = seconds;
		}
	}
}
