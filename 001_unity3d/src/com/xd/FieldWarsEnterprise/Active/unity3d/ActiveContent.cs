using System.Collections.Generic;

namespace com.xd.FieldWarsEnterprise.Active.unity3d
{
	/// <summary>
	/// Content of an activity as the server describes it. These four are value types: FWHttpTool
	/// fills them field by field without creating them.
	/// </summary>
	public struct ActiveContent
	{
		public int activeID;
		public string activeName;
		public string title;
		public string desc;
		public List<EnableTime> enableTimeList;
		public Dictionary<string, List<ActiveRewardInfo>> rewardDic;
	}

	/// <summary>
	/// One open-time window of an activity.
	/// </summary>
	public struct EnableTime
	{
		public int startTime;
		public int endTime;
	}

	/// <summary>
	/// The user's progress in an activity.
	/// </summary>
	public struct Schedule
	{
		public int day;
		public int finish;
		public int state;
		public int wcnt;
		public double serverTime;
	}

	public struct ActiveRewardInfo
	{
		public ItemInfo itemInfo;
		public int rewardCount;
	}
}
