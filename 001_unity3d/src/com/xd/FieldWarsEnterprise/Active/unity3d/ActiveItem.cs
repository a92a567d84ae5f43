/*
 * Holds one activity entry plus RemainingTime and CanReceive, which start as 00:00:00 and false
 * until ActiveLogic's timer fills them.
 */
using System.Collections.Generic;

namespace com.xd.FieldWarsEnterprise.Active.unity3d
{
	public class ActiveItem
	{
		public ActiveContent activeContent;
		public int activeID;
		public int index;
		public Schedule schedule;
		public ActiveType activeType;
		public List<int> warMachineRewardList;

		// new params
		public string RemainingTime;
		public bool CanReceive;

		public ActiveItem()
		{
			RemainingTime = "00:00:00";
			CanReceive = false;
		}
	}
}
