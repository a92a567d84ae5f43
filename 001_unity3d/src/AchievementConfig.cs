/*
 * Serializable configuration holding achievement definitions in three category lists. Each item
 * carries a key, its award list, a threshold, a description, a score and a type.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AchievementConfig : ConfigurationBase {
	[System.Serializable]
	public class AchievementItem {
		[System.Serializable]
		public class Award
		{
			public int goodsID;
			public int count;
		};

		public string key;
		public List<Award>awardList;
		public int threshold;
		public string desc;
		public int score;
		public string type;
		
		public AchievementItem()
		{
			awardList = new List<Award>();
		}

	}

    public List<AchievementItem> summaryList;
    public List<AchievementItem> pveList;
    public List<AchievementItem> pvpList;
	
	/// <summary>
	/// Sets ConfigType and starts each list empty, so none is null after construction.
	/// </summary>
	public AchievementConfig() {
		ConfigType = FWConfigurationType.AchievementConfig;
        summaryList = new List<AchievementItem>();
        pveList = new List<AchievementItem>();
        pvpList = new List<AchievementItem>();
	}

}
