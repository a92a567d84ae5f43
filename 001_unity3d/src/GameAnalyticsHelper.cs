/*
 * Forwards game analytics calls to the Umeng SDK through static methods, using its GA class for
 * payments, items, levels, users and bonuses, and its Analytics class for startup, custom events
 * and page tracking. Apart from the initializer, each method passes its arguments through
 * unchanged, and the class keeps no fields, so calls share no state.
 */
using UnityEngine;
using System.Collections.Generic;

using Umeng;

public class GameAnalyticsHelper : MonoBehaviour
{
	/// <summary>
	/// Reads the app key and channel ID from the DynamicConfigure singleton, starts the SDK with
	/// them, and only then requests the online configuration.
	/// </summary>
	public static void InitGameAnalyticsWithKeyAndChannel()
	{
        Analytics.StartWithAppKeyAndChannelId(DynamicConfigure.Instance.GetUmengAppKey(), DynamicConfigure.Instance.GetChannelID());
		Analytics.UpdateOnlineConfig();
	}

	/// <summary>
	/// Reports a payment as cash plus a coin amount; the next overload reports an item with its
	/// amount and unit price instead.
	/// </summary>
	public static void Pay(double cash, GA.PaySource source, double coin)
	{
		GA.Pay(cash, source, coin);
	}

	public static void Pay(double cash, GA.PaySource source, string item, int amount, double price)
	{
		GA.Pay(cash, source, item, amount, price);
	}

	public static void Buy(string item, int amount, double price)
	{
		GA.Buy(item, amount, price);
	}

	public static void Use(string item, int amount, double price)
	{
		GA.Use(item, amount, price);
	}

	public static void StartLevel(string level) 
	{ 
		GA.StartLevel(level);
	}

	public static void FinishLevel(string level) 
	{ 
		GA.FinishLevel(level);
	}

	public static void FailLevel(string level) 
	{ 
		GA.FailLevel(level);
	}
	
	public static void SetUserLevel(string level) 
	{ 
		GA.SetUserLevel(level);
	}
	
	public static void SetUserInfo(string userId, GA.Gender gender, int age, string platform) 
	{
		GA.SetUserInfo(userId, gender, age, platform);
	}
		 
	 
	public static void Bonus(double coin, GA.BonusSource source)
	{
		GA.Bonus(coin, source);
	}

	public static void Bonus(string item, int amount, double price, GA.BonusSource sourceType)
	{
		GA.Bonus(item, amount, price, sourceType);
	}

	public static void Event(string eventId)
	{
		Analytics.Event(eventId);
	}

	public static void Event(string eventId, string label)
	{
		Analytics.Event(eventId, label);
	}

	public static void Event(string eventId, Dictionary<string, string> attributes)
	{
		Analytics.Event(eventId, attributes);
	}
	
	/// <summary>
	/// Nothing here tracks open events, so callers must pass EventEnd the same eventId they gave
	/// EventBegin.
	/// </summary>
	public static void EventBegin(string eventId)
	{
		Analytics.EventBegin(eventId);
	}
	
	public static void EventEnd(string eventId)
	{
		Analytics.EventEnd(eventId);
	}
	/// <summary>
	/// Keyed by eventId and primaryKey together, so EventEndWithPrimarykey must repeat both values.
	/// </summary>
	public static void EventBeginWithPrimarykeyAndAttributes(string eventId,string primaryKey,Dictionary<string,string> attributes)
	{
		Analytics.EventBeginWithPrimarykeyAndAttributes(eventId,primaryKey,attributes);
	}
	public static void EventEndWithPrimarykey(string eventId,string primaryKey)
	{
		Analytics.EventEndWithPrimarykey(eventId,primaryKey);
	}

	public static void Event(string eventId, Dictionary<string, string> attributes, int value)
	{
		Analytics.Event(eventId, attributes, value);
	}

	/// <summary>
	/// PageBegin and PageEnd are likewise matched only by the uiPanel string the caller passes.
	/// </summary>
	public static void PageBegin(string uiPanel)
	{
		Analytics.PageBegin(uiPanel);
	}

	public static void PageEnd(string uiPanel)
	{
		Analytics.PageEnd(uiPanel);
	}

}
