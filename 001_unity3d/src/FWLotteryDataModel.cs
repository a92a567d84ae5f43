/*
 * Data shapes for lottery responses. Item entries hold an id and a count, extended with a reward
 * level or with a wish kind and refresh countdown. Container classes carry score, cost and
 * timestamp fields plus lists of rewards and wish costs. Constructors create the nested containers
 * and lists, so new objects expose empty collections rather than null.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 物品信息类
/// </summary>
[Serializable]
public class FWLotteryItem
{
	public FWLotteryItem() { }

	public int itemId { get; set; }

	public int itemCount { get; set; }

}

/// <summary>
/// 奖励信息类
/// </summary>
[Serializable]
public class FWLotteryRewardItem : FWLotteryItem
{
	public FWLotteryRewardItem() { }

	public LotteryRewardLevel lotteryLevel { get; set; }
}

/// <summary>
/// 许愿信息类
/// </summary>
[Serializable]
public class FWLotteryWishItemCostData : FWLotteryItem
{
	public FWLotteryWishItemCostData() { }

	public LotteryWishKind WishKind { get; set; }

	public long NextRefreshCountDown { get; set; }
}

/// <summary>
/// 任务类信息类
/// </summary>
[Serializable]
public class FWLotteryRespondRewardsAndCostsData
{
	/// <summary>
	/// Both nested containers are built here, and each builds its own empty list, so
	/// Rewards.candidateItems and WishesCosts.Costs can be added to straight away.
	/// </summary>
	public FWLotteryRespondRewardsAndCostsData()
	{
		this.Rewards = new FWLotteryRewardsData();
		this.WishesCosts = new FWLotteryWishesCostsData();
	}

	public int CurrentScore { get; set; }
	public int CurrentMaxScore { get; set; }
	public int nextDiamondCost { get; set; }
	public long nextAutoRefrshTimeStamp { get; set; }
	public long serverTimeStamp { get; set; }
	public long freeCoinWaittingTime { get; set; }
	public FWLotteryRewardsData Rewards { get; set; }
	public FWLotteryWishesCostsData WishesCosts { get; set; }
}

/// <summary>
/// 奖励信息列表
/// </summary>
public class FWLotteryRewardsData
{
	public FWLotteryRewardsData()
	{
		this.candidateItems = new List<FWLotteryRewardItem>();
	}

	public List<FWLotteryRewardItem> candidateItems { get; set; }
}

/// <summary>
/// 愿望信息列表
/// </summary>
[Serializable]
public class FWLotteryWishesCostsData
{
	public FWLotteryWishesCostsData()
	{
		this.Costs = new List<FWLotteryWishItemCostData>();
	}
	public List<FWLotteryWishItemCostData> Costs { get; set; }
}

/// <summary>
/// 请求执行许愿数据
/// </summary>
[Serializable]
public class FWLotteryMakeWishRespondData
{
	public FWLotteryMakeWishRespondData()
	{
		// Loots starts as an empty reward list instead of null.
		this.Loots = new FWLotteryRewardsData();
	}

	public FWLotteryRewardsData Loots { get; set; }
}

/// <summary>
/// 请求刷新许愿
/// </summary>
[Serializable]
public class FWLotteryRefreshRewardsRespondData
{
	public FWLotteryRefreshRewardsRespondData()
	{
	}
}
