/*
 * While enabled, waits for the active-data response sent through Messenger, keeps its item list
 * and turns the server time into a local clock. It then moves that clock forward one second per
 * tick. On each tick, for Supply and AdvanceThane items only, it finds the enable window the clock
 * is in, or the gap before the next window, and sends the observer a hh:mm:ss countdown. The first
 * pass after a response sends nothing and sets each item's schedule.state instead.
 */
using UnityEngine;
using System.Collections.Generic;
using com.xd.FieldWarsEnterprise.Active.unity3d;
using System;
using System.Timers;

public class ActiveLogic2 : MonoBehaviour {

	public interface IActiveObserve
	{
		void UpdateViewWithType(List<ActiveType> list);
		void UpdateViewWithData(List<ActiveItem> activeList);
		void UpdateCountLabelWithDateTime(bool canReceive, string dateTime, ActiveType type);
	}
	private IActiveObserve _observer;

	List<ActiveType> listType;
    Timer timer;
    List<ActiveItem> _activeList;
    DateTime _supplyDateTime;
    /// <summary>
    /// Clock parts of _supplyDateTime, refreshed by CalculateServerTime before DealEnableTime
    /// compares them with whole-hour window bounds.
    /// </summary>
    int hour = 0, minutes = 0, seconds = 0;

	void OnEnable()
    {
		InitListener();
        // OnDisable cancels the ticks, so they are restarted here once a list has been received;
        // before the first response there is nothing to count.
        if (_activeList != null)
            InitTimerWith(_activeList);
    }

    void OnDisable()
    {
        RemoveListener();
    }

    public void InitListener()
    {
		// The waiting layer is removed only when a response reaches RespondNetWork.
		Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);

        Messenger.AddListener<NetWorkHttpError, ActiveData>(FWEventType.G2U_RespondGetActive, RespondNetWork);
    }

    public void RemoveListener()
    {
		Messenger.RemoveListener<NetWorkHttpError, ActiveData>(FWEventType.G2U_RespondGetActive, RespondNetWork);

        // The one-second ticks come from InvokeRepeating, which StopAllCoroutines does not
        // cancel, so they are cancelled here as well.
        if (timer != null)
            timer.Stop();

        CancelInvoke("DoTimerHandler");

        StopAllCoroutines();
    }

    private void RespondNetWork(NetWorkHttpError error, ActiveData activeData)
    {
        Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);

        if (error.nCode == 0)
        {
            // A null or empty response leaves the earlier list, clock and ticks unchanged, and
            // nothing happens while no observer is set.
            if (_observer != null && activeData != null && activeData.ActiveItemList.Count > 0)
            {
                _activeList = activeData.ActiveItemList;
                _supplyDateTime = new DateTime(1970, 1, 1, 0, 0, 0);
                // Index 1 is read when present, otherwise index 0. Server seconds since 1970 are
                // converted to local time.
                _supplyDateTime = _supplyDateTime.AddSeconds(activeData.ActiveItemList[activeData.ActiveItemList.Count > 1 ? 1 : 0].schedule.serverTime).ToLocalTime();
                // States are set from the fresh clock before the ticks start and before the view
                // is rebuilt from the list.
                CalculateServerTime(false);
                InitTimerWith(activeData.ActiveItemList);
               _observer.UpdateViewWithData(activeData.ActiveItemList);
            }
        }
        else
        {
            TipsLayer.showError(error.nCode, transform.gameObject, false);
        }
    }

    void InitTimerWith(List<ActiveItem> activeList)
    {
        CancelInvoke("DoTimerHandler");
        // The first tick comes after one second, then one every second; the CancelInvoke above
        // keeps repeated responses from stacking a second repeating call.
        InvokeRepeating("DoTimerHandler", 1, 1);
    }

    void CalculateServerTime(bool calculate)
    {
        // The base date has Unspecified kind, so the first ToLocalTime treats it as UTC; after
        // that the value is Local, ToLocalTime leaves it as is, and only the added second moves
        // the clock.
        if (calculate) _supplyDateTime = _supplyDateTime.AddSeconds(1).ToLocalTime();
        hour = _supplyDateTime.Hour;
        minutes = _supplyDateTime.Minute;
        seconds = _supplyDateTime.Second;

        foreach (ActiveItem data in _activeList)
        {
            List<EnableTime> timeList = data.activeContent.enableTimeList;
            switch (data.activeType)
            {
                //补给站
                case ActiveType.Supply:
                case ActiveType.AdvanceThane:
                    DealEnableTime(calculate, timeList, data);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Walks the windows in order, pairing each one with the next window's start and end (the last
    /// pairs with the first), and stops at the first window that contains the clock or whose
    /// following gap does. Example, windows 12-14 and 18-20 at 21:00:00: the first window fails
    /// every test. The second pairs with start 12, and its end 20 is above 12, so the target is
    /// 24+12 and the countdown is 15:00:00. If no window matches, nothing is sent or set.
    /// </summary>
    void DealEnableTime(bool calculate, List<EnableTime> list, ActiveItem data)
    {
        if (list != null && list.Count > 0)
        {
            int i = 0;
            foreach (EnableTime dateTime in list)
            {
                int endTime = 0;
                int startTime = 0;
                if (i + 1 >= list.Count)
                {
                    startTime = list[0].startTime;
                    endTime = list[0].endTime;
                }
                else
                {
                    startTime = list[i + 1].startTime;
                    endTime = list[i + 1].endTime;
                }

                int isOffset = 0;
                // Inside the window, or exactly at endTime:00:00, the countdown runs to endTime.
                if ((hour >= dateTime.startTime && hour < dateTime.endTime) || (hour == dateTime.endTime && minutes == 0 && seconds == 0))
                {
                    ActiveDate time = CalculateTime(hour, minutes, seconds, dateTime.endTime);
                    if (calculate)
                    {
                        if (_observer != null) _observer.UpdateCountLabelWithDateTime(true, FormatTimeToString(time.hour, time.minutes, time.seconds), data.activeType);
                    }
                    else
                    {
                        // State 2 is kept as it is; otherwise 1 marks inside a window and 0,
                        // further below, outside.
                        if (data.schedule.state != 2)
                            data.schedule.state = 1;
                    }
                    break;
                }
                else if ((hour == dateTime.endTime && (minutes > 0 || seconds > 0)) ||
                    (hour > dateTime.endTime && hour < startTime) ||
                    (hour > dateTime.endTime && hour > startTime && dateTime.endTime > startTime) ||
                    (hour < dateTime.endTime && hour < startTime && dateTime.endTime > startTime))
                {
                    ActiveDate time;

                    if (dateTime.endTime > startTime)
                    {
                        if (hour >= dateTime.endTime && hour > startTime)
                        {
                            //下一天的第二段开始
                            time = CalculateTime(hour, minutes, seconds, 24 + startTime);
                        }
                        else
                            time = CalculateTime(hour, minutes, seconds, startTime);
                    }
                    else
                        time = CalculateTime(hour, minutes, seconds, startTime);

                    if (calculate)
                    {
                        if (_observer != null) _observer.UpdateCountLabelWithDateTime(false, FormatTimeToString(time.hour, time.minutes, time.seconds), data.activeType);
                    }
                    else
                    {
                        if (data.schedule.state != 2)
                            data.schedule.state = 0;
                    }
                    break;
                }
                i++;
            }
        }
    }

	void DoTimerHandler()
	{
			CalculateServerTime(true);
	}

    /// <summary>
    /// D2 pads each part to two digits, so 2, 30, 0 becomes 02:30:00.
    /// </summary>
    string FormatTimeToString(int hour, int minutes, int seconds)
    {
        string temHour = hour.ToString("D2");
        string temMinutes = minutes.ToString("D2");
        string temSeconds = seconds.ToString("D2");
		string hms = temHour + ":" + temMinutes + ":" + temSeconds;
        return hms;
    }

    /// <summary>
    /// Gets the time left by borrowing a minute for any seconds and an hour for any minutes, then
    /// takes the hour part as an absolute difference. Example, 13:45:20 to target 14: the seconds
    /// give 40, minutes 59 and target 13; 59-45 leaves 14 minutes; |13-13| is 0, so the result is
    /// 00:14:40. A borrowed target below zero becomes 23.
    /// </summary>
    ActiveDate CalculateTime(int hour, int minutes, int seconds, int time)
    {
        int temSeconds = 0;
        int temMinutes = 0;
        int temTime = time;
        if (seconds > 0)
        {
            temSeconds = 60 - seconds;
            temMinutes = 59;
            temTime = time - 1;
        }
        else
        {
            temMinutes = 0;
            temTime = time;
        }

        if (minutes > 0)
        {
            temMinutes -= minutes;
            if (temMinutes < 0)
            {
                temTime -= 1;
                temMinutes = 60 - minutes;
            }
        }
        else
        {
            if (temMinutes == 0)
            {
                temMinutes = 0;
                temTime = time;
            }
        }

        if (temTime < 0)
        {
            temTime = 23;
        }
        temTime = Math.Abs(temTime - hour);
        return new ActiveDate(temTime, temMinutes, temSeconds);
    }

    /// <summary>
    /// Walks _activeList in order; a negative or too large index, or no list yet, returns null.
    /// </summary>
    public ActiveItem GetAcitveDataByIndex(int index)
    {
        if (_activeList != null)
        {
            int i = 0;
            foreach (ActiveItem item in _activeList)
            {
                if (index == i)
                    return item;
                i++;
            }
        }
        return null;
    }

	public class ActiveDate
    {
		public int hour;
		public int minutes;
		public int seconds;

		public ActiveDate(int hour, int minutes, int seconds)
        {
			this.hour = hour;
            this.minutes = minutes;
            this.seconds = seconds;
        }
    }
}
