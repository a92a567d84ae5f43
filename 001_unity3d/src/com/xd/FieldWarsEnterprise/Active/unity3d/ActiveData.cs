using System.Collections.Generic;

namespace com.xd.FieldWarsEnterprise.Active.unity3d
{
	public class ActiveData
	{
		/// <summary>
		/// 首页是否已点击过活动
		/// </summary>
		public bool IsFirstOpenActivityPage { get; set; }
		
		/// <summary>
		/// 每日活动是不是第一次显示小亮点，用于首页
		/// </summary>
		public bool IsFirstOpenMainPage { get; set; }
		
		/// <summary>
		/// 活动开始到活动结束最后一秒期间的每日活动是不是第一次显示小亮点，用于首页
		/// </summary>
		public bool IsFirstOpenMainPageDuringActivities { get; set; }
		
		/// <summary>
		/// 活动开始到活动结束最后一秒期间的第一次打开活动界面的每日活动是否有红点，用于活动界面小亮点
		/// </summary>
		public bool IsFirstOpenDailyActivePageDuringActivities { get; set; }
		
		/// <summary>
		/// The active item list.
		/// </summary>
		public List<ActiveItem> ActiveItemList { get; set; }
	}
}
