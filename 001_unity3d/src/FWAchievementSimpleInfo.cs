/*
 * Holds an achievement's id, description and type, plus a static list of them that stays null
 * until something assigns it.
 */
using System.Collections.Generic;

 public class FWAchievementSimpleInfo
{
    public FWAchievementSimpleInfo(int id, string des, FWAchievementType achievementType)
    {
        this.ID = id;
        this.Des = des;
        this.AchievementType = achievementType;
    }

    public int ID { get; private set; }
    public string Des { get; private set; }
    public FWAchievementType AchievementType { get; private set; }
}


public class FWAchievementSimpleInfoList
{
    public static List<FWAchievementSimpleInfo> AchievementSimpleList;
}
