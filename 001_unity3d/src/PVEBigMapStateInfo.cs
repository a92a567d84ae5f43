/*
 * Plain data holders for PVE map progress: totals of stars and won levels, an achievement item,
 * and per-level state keyed by an int, each level carrying win, star and unlock flags.
 */
using UnityEngine;
using System.Collections.Generic;


#region Data Definition

public class PVEBigMapStateInfo  
{

	public PVEBigMapStateInfo()
	{
		LevelsStateInfos = new Dictionary<int, PVELevelStateInfo>();
	}

	public int TotalStarCount
	{
		set;
		get;
	}

	public int TotalWonLevelCount
	{
		set;
		get;
	}

	public AchievementConfig.AchievementItem AchievementItem
	{
		set;
		get;
	}

	public Dictionary<int, PVELevelStateInfo> LevelsStateInfos
	{
		set;
		get;
	}
}


public class PVELevelStateInfo
{
	public PVELevelStateInfo()
	{

	}

	public int LevelId
	{
		set;
		get;
	}

	public bool WonBefore
	{
		set;
		get;
	}

	public int StarCount
	{
		set;
		get;
	}

	public bool Unlocked
	{
		set;
		get;
	}

}

#endregion
