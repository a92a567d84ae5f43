/*
 * Pairs an activity ID with its list of integer receive logs.
 */
using System.Collections.Generic;

namespace com.xd.FieldWarsEnterprise.Active.unity3d
{
	public class ActiveReceiveData
	{
		public List<int> receiveLogs;
		public int activeID;
	}
}
