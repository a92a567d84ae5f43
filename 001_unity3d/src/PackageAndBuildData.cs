/*
 * Lazily created shared store for the player's build selections, build growth data and bag
 * contents. It reads these together with the configuration tables to work out unlock progress,
 * combat power, bag size and item lookups. It also provides a helper that adds a scale-in tween.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PackageAndBuildData
{
	
	//背包最大的item容量
	public static int MAX_BAG_SIZE = 100;
	//背包最大数量限制
	public static int MAX_BAG_PlIE_COUNT = 999;
	//用户选中的Build列表信息
	public Dictionary<BuildType,int> usedbuildIndex = new Dictionary<BuildType, int>();	
	//战力
	public int nFight;
	//需要更新服务器的Build数据
	public List<UIBuildData> BuildData { get; set; }
	//成长值
	public BuildGrowthData buildGrowthData{get;set;}
	//主角背包
	public UIPackageBag PackageData { get; set; }

	//PackageAndBuildData实例
	private static PackageAndBuildData m_Instance;
	public static PackageAndBuildData GetInstance()
	{
		// The instance is created on the first call and reused afterwards. Nothing here resets it.
		if (m_Instance == null) 
		{
			m_Instance = new PackageAndBuildData();
		}
		return m_Instance;
	}

	/// <summary>
	/// 自动适配scale
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="callback">Callback.</param>
	public static void AddTweenScale(GameObject go, Callback callback = null)
	{
		TweenScale ts = go.AddComponent<TweenScale>();
		// The curve key at 0.25 with value 1.1 makes the scale overshoot before it settles at full
		// size, going 0.8 → over 1 → 1.
		ts.from = Vector3.one * 0.8f;
		ts.to = Vector3.one;
		ts.duration = 0.3f;
		ts.animationCurve.AddKey (0.25f, 1.1f);

		if(callback != null)
		{
			// The callback runs when the tween finishes. Each call adds a new TweenScale component
			// to the object.
			ts.AddOnFinished(new EventDelegate.Callback(callback));
		}
	}

	/// <summary>
	/// 计算角色总战力
	/// </summary>
	/// <returns>The fight.</returns>
	public int CalcFight()
	{
		FWUIUserData data = FWUserManager.GetInstance().GetUserData();
		if (data != null) 
		{
			// Returns 0 when no user data is loaded yet.
			return data.totalCombatPower;
		}
		return 0;
	}

	/// <summary>
	/// 获取建筑解锁进度 [当前的建筑成长和等级及比例]
	/// </summary>
	/// <returns>The build unlock progress.</returns>
	public List<int> GetBuildUnLockProgress(BuildType buildType)
	{
		List<int> ll = new List<int> ();
		//成长
		int growth = buildGrowthData.Buildgrowthdata[buildType].data.Sum(i => (i.Value.stageLevels.Sum(j => j.Value)));
		// Sums MaxLevel over the config entries of this build type at level 1, which gives the
		// total reachable growth that progress is compared against.
		int lv = ConfigurationManager.Instance.BuildConfig.BuildingConfig.Where (pair => (pair.Value.BuildIndex.BuildType == buildType && pair.Value.BuildIndex.Level == 1)).Sum (pair => pair.Value.MaxLevel);
		ll.Add (growth);
		ll.Add (lv);
		return ll;
	}

	/// <summary>
	/// 查找解锁阶段后 第一个总成长值属性 [根据建筑索引]->int 类型修正
	/// </summary>
	/// <param name="loIdx">Lo index.</param>
	public int FindBuildConfigFight(int id,int level)
	{
		FWBuildIndex loIdx;
		loIdx = new FWBuildIndex ();
		// Only StageId and Level are set on the lookup key. Its other fields keep their defaults.
		loIdx.StageId = id;
		loIdx.Level = level;
		if (ConfigurationManager.Instance.BuildConfig.CampAttributeData != null && ConfigurationManager.Instance.BuildConfig.CampAttributeData.Count > 0) 
		{
			return ConfigurationManager.Instance.BuildConfig.CampAttributeData[loIdx].FightingAddition; 
		}
		// Returns 0 when the attribute table is null or empty.
		return 0;
	}

	/// <summary>
	/// 获取到当前玩家拥有的背包最大值
	/// </summary>
	/// <returns>The current max bag size.</returns>
	public int GetCurrMaxBagSize()
	{
		if (PackageData == null) 
		{
			return 0;
		}
		int max = 0;
		if (PackageData.ConsumablesBag != null) 
		{
			// Returns the largest count among the three bags and skips any bag that is null. For
			// bags of 5, 12 and null items the result is 12.
			max = Mathf.Max(max, PackageData.ConsumablesBag.Count);
		}
		if (PackageData.MaterialBag != null) 
		{
			max = Mathf.Max(max, PackageData.MaterialBag.Count);
		}
		if (PackageData.SpecialBag != null) 
		{
			max = Mathf.Max(max, PackageData.SpecialBag.Count);
		}
		return max;
	}

	/// <summary>
	/// 更具ID查询背包数据
	/// </summary>
	/// <returns>The bag item by I.</returns>
	/// <param name="Type">Type.</param>
	/// <param name="id">Identifier.</param>
	public PackageBagItem FindBagItemByID(FWItemType Type,int id)
	{
		PackageBagItem BagItem = new PackageBagItem(); 
		if(PackageData == null)
		{
			Debug.Log("-----------package null");
			// Returns an empty new item, not null, when no package is loaded or when the chosen
			// bag is empty.
			return BagItem;
		}
		switch(Type)
		{
		case FWItemType.consumables:
			if(PackageData.ConsumablesBag.Count == 0)
			{
				return BagItem;
			}
			// List.Find returns null when a bag has items but none with this id, unlike the
			// empty-bag case above.
			BagItem = PackageData.ConsumablesBag.Find((PackageBagItem obj)=>obj.nItemId == id);
			break;
		case FWItemType.material:
			if(PackageData.MaterialBag.Count == 0)
			{
				return BagItem;
			}
			BagItem = PackageData.MaterialBag.Find((PackageBagItem obj)=>obj.nItemId == id);
			break;
		case FWItemType.special:
			if(PackageData.SpecialBag.Count == 0)
			{
				return BagItem;
			}
			BagItem = PackageData.SpecialBag.Find((PackageBagItem obj)=>obj.nItemId == id);
			break;
		}
		return BagItem;
	}
	/// <summary>
	/// 查找用户当前选中的建筑
	/// </summary>
	/// <returns>The used build index.</returns>
	/// <param name="type">Type.</param>
	public FWBuildIndex GetCurrentUserSelectBuildIndex(BuildType type)
	{
		FWBuildIndex BuildIndex;
		BuildIndex = new FWBuildIndex ();

		if (buildGrowthData != null) 
		{
			if(buildGrowthData.Buildgrowthdata!=null&&buildGrowthData.Buildgrowthdata.ContainsKey(type))
			{

				BuildIndex.BuildType = type;

				BuildIndex.Page = buildGrowthData.Buildgrowthdata[type].selectpage;

				// The selected stage is read from the selected page, and the level is read from
				// that stage.
				BuildIndex.StageId = buildGrowthData.Buildgrowthdata[type].data[BuildIndex.Page].selectStage;

				BuildIndex.Level = buildGrowthData.Buildgrowthdata [type].data [BuildIndex.Page].stageLevels [BuildIndex.StageId];
			}
		}
		// When no growth data exists for the type, a default-constructed index is returned.
		return BuildIndex;
	}
}
