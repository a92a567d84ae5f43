/*
 * Keeps one shared copy of the goods list, sorted by nGoodsId, and a lookup from nGoodsId to
 * entry. getInstance creates the instance on first use under double-checked locking.
 */
using System;
using System.Collections.Generic;

public class UIBufferInfoHelper
{
	private List<MarketGoods> infoList_;

	private Dictionary<int, MarketGoods> infoDic_ = new Dictionary<int, MarketGoods>();

	public List<MarketGoods> bufferInfoList
	{
		get
		{
			return this.infoList_;
		}
		set
		{
			this.infoList_ = value;
		}
	}

	public Dictionary<int, MarketGoods> bufferInfoDic
	{
		get
		{
			return this.infoDic_;
		}
	}

	private UIBufferInfoHelper()
	{
	}

	private static UIBufferInfoHelper s_manager = null;

	private static object lock_ = new object();

	public static UIBufferInfoHelper getInstance()
	{
		if (UIBufferInfoHelper.s_manager == null)
		{
			lock (UIBufferInfoHelper.lock_)
			{
				if (UIBufferInfoHelper.s_manager == null)
				{
					UIBufferInfoHelper.s_manager = new UIBufferInfoHelper();
				}
			}
		}
		return UIBufferInfoHelper.s_manager;
	}

	/// <summary>
	/// Stores the caller's own list and sorts it in place, then rebuilds the dictionary. A null
	/// list throws, and a duplicate nGoodsId makes Dictionary.Add throw after the earlier entries
	/// are added.
	/// </summary>
	public void updateInfos(List<MarketGoods> list)
	{
		this.infoDic_.Clear();
		this.infoList_ = list;
		this.infoList_.Sort((MarketGoods left, MarketGoods right) => left.nGoodsId.CompareTo(right.nGoodsId));
		for (int i = 0; i < list.Count; i++)
		{
			MarketGoods marketGoods = list[i];
			this.infoDic_.Add(marketGoods.nGoodsId, marketGoods);
		}
	}
}
