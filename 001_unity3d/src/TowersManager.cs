/*
 * Keeps every tower object in the scene in one id-keyed table, and indexes the same objects per
 * faction into all-tower, attack-tower and technology-tower lists. Server-driven actions such as
 * upgrade, type change, dispatch, attack, growth and full sync are checked against the table and
 * then handed to each tower's TowerEntity component or broadcast through Messenger. Faction and
 * type changes update the per-faction lists first, while the entity still holds its old values,
 * then change the entity, then push fresh technology tower lists to the war manager. CreateTowers
 * rebuilds everything after DestroyAllTowers clears it, and warManager must be assigned before
 * CreateTowers or any query that consults it. A single shared instance is reached through
 * GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;
using FWProtoPackage;

/// <summary>
/// Towers manager. 炮塔管理器类
/// function:管理场景内所有的炮塔
/// </summary>
public class TowersManager
{
	/// <summary>
	/// 用来管理塔的战场类.
	/// </summary>
	private WarManager _warManager;
	/// <summary>
	/// The tower table. 管理场景内所有的炮塔以及实时信息
	/// </summary>
	private Dictionary<int,GameObject> towerTable = new Dictionary<int, GameObject>();	
	/// <summary>
	/// The dic faction max soldier count. 各阵营可最大驻扎数量
	/// </summary>
	private Dictionary<FWUIFactionColor,int> dicFactionMaxSoldierCount = new Dictionary<FWUIFactionColor, int>();	
	/// <summary>
	/// The dic faction towers. 阵营包含塔的字典
	/// </summary>
	private Dictionary<FWUIFactionColor,List<GameObject>> dicFactionTowers = new Dictionary<FWUIFactionColor, List<GameObject>> ();	
	/// <summary>
	/// The dic faction attack towers. 阵营攻击塔字典
	/// </summary>
	private Dictionary<FWUIFactionColor,List<GameObject>> dicFactionAttackTowers = new Dictionary<FWUIFactionColor, List<GameObject>> ();	
	/// <summary>
	/// The dic faction technology towers. 阵营科技塔字典
	/// </summary>
	private Dictionary<FWUIFactionColor,List<GameObject>> dicFactionTechnologyTowers = new Dictionary<FWUIFactionColor, List<GameObject>> ();

	//***********SCORE MODE **********************
	private List<GameObject> listModeTower;

	/// <summary>
	/// Initializes a new instance of the <see cref="TowersManager"/> class.
	/// </summary>
	private TowersManager()
	{
	}

	/// <summary>
	/// The instance.
	/// </summary>
	private static TowersManager instance;

	/// <summary>
	/// The _lock.
	/// </summary>
	private static object _lock = new object();

	#region Single instance
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static TowersManager GetInstance()
	{
		// Double-checked locking: the outer test skips the lock once the instance exists, and the
		// inner test stops a second instance when two threads pass the outer test together.
		if (instance == null) {
			lock(_lock){

				if (instance == null)
				{
					instance = new TowersManager();
				}
			}
		}
		return instance;
	}
	#endregion

	#region public method

	/// <summary>
	/// tower离线升级 : 直接修改客户端数据 不播放升级动画
	/// </summary>
	/// <param name="objTower">Object tower.</param>
	/// <param name="level">Level.</param>
	public void TowerUpgrade(GameObject objTower,FWUITowerLevel level,int occurrenceTime,int needCount,float upgradeTime,TowerUpgradeAnimationState state)
	{
		// Acts only on towers registered in towerTable; ContainsValue scans every tower.
		// occurrenceTime is in milliseconds and is taken off the remaining seconds, clamped at
		// zero. For example, upgradeTime 3.0 with occurrenceTime 1200 leaves 1.8, and
		// occurrenceTime 5000 gives -2, which becomes 0.
		if (TableIsAvaliable() && towerTable.ContainsValue (objTower)) {
			upgradeTime -= ((float)occurrenceTime)/1000;
			upgradeTime = Mathf.Max (upgradeTime,0f);
			TowerEntity towerCtrl = objTower.GetComponent<TowerEntity>();
			towerCtrl.Upgrade(level,needCount,upgradeTime,state);
		}
	}

	/// <summary>
	/// tower离线变塔 : 直接修改客户端数据 不播放升级动画
	/// </summary>
	/// <param name="objTower">Object tower.</param>
	/// <param name="type">Type.</param>
	public void TowerChangeType(GameObject objTower,FWUITowerType type,int occurrenceTime,int needCount,float changeTypeTime,TowerChangeTypeAnimationState state)
	{
		// Same catch-up as TowerUpgrade: changeTypeTime 2.0 with occurrenceTime 500 leaves 1.5
		// seconds, and anything of 2000 or more leaves 0.
		if (TableIsAvaliable() && towerTable.ContainsValue (objTower)) {
			changeTypeTime -= ((float)occurrenceTime)/1000;
			changeTypeTime = Mathf.Max (changeTypeTime,0f);
			TowerEntity towerCtrl = objTower.GetComponent<TowerEntity>();
			towerCtrl.ChangeType(type,needCount,changeTypeTime,state);
		}
	}

	/// <summary>
	/// tower离线派兵
	/// </summary>
	/// <param name="listDispatchInfo">Dispatch info list.</param>
	/// <param name="occurrenceTime">Occurrence time.</param>
	public void TowerDispatchArmys(List<FWUIDispatchInfo> listDispatchInfo,int occurrenceTime)
	{
		// Each entry is tried on its own and its result is dropped, so an entry naming an unknown
		// tower is skipped while the rest still run; a null list throws in the foreach once the
		// table has towers.
		if (TableIsAvaliable ()) {
			foreach (FWUIDispatchInfo dispatchInfo in listDispatchInfo)
			{
				TowerDispatchArmy(dispatchInfo,occurrenceTime);
			
			}
			
		}
	}

	/// <summary>
	/// tower离线派兵
	/// </summary>
	/// <param name="dispatchInfo">Dispatch info.</param>
	/// <param name="occurrenceTime">Occurrence time.</param>
	public bool TowerDispatchArmy(FWUIDispatchInfo dispatchInfo,int occurrenceTime)
	{
		bool ret = false;
		// Both the source and the target id must be in the table, or the method returns false.
		// Otherwise the result is whatever the source tower's DispatchToTower reports.
		if (TableIsAvaliable () && towerTable.ContainsKey (dispatchInfo.fromTowerId) && towerTable.ContainsKey (dispatchInfo.targetTowerId)) {
			Logs.Log ("Creat Army",LogLevel.NORMAL);
			GameObject fromTower = towerTable [dispatchInfo.fromTowerId];
			GameObject toTower = towerTable [dispatchInfo.targetTowerId];
			TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity> ();
			ret = fromTowerCtrl.DispatchToTower (toTower, dispatchInfo.dispatchCount,dispatchInfo.armyId,dispatchInfo.armyFaction,occurrenceTime);
		}
		return ret;
	}

	/// <summary>
	/// Tower the attack 攻击Toer 给塔赠兵 
	/// 调用塔内方法触发代理 --> BufferManager -->DecideBufferResult
	/// 解耦的方式传d递Buffer 触发结果
	/// </summary>
	/// <param name="objTower">Object tower.</param>
	public bool TowerAttack(GameObject objTower,List<FWUIBasicArmy> listArmy)
	{
		
		// The tower is not changed here. Its EntityId and the armies are broadcast on the
		// network-attack buffer event, and listeners decide the result, so true only means the
		// tower was registered and the event went out.
		if (TableIsAvaliable() && towerTable.ContainsValue (objTower))
		{
			TowerEntity fromTowerCtrl = objTower.GetComponent<TowerEntity>();
			Messenger.Broadcast<int,List<FWUIBasicArmy>>(FWEventType.BufferEvent_Tower_NetAttack,fromTowerCtrl.EntityId,listArmy);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 自增
	/// </summary>
	/// <returns><c>true</c>, if increase was towered, <c>false</c> otherwise.</returns>
	/// <param name="objTower">Object tower.</param>
	/// <param name="changeCount">Change count.</param>
	public bool TowerIncrease(GameObject objTower,int changeCount)
	{
		// true only tells the caller the tower was registered; what the count does to the garrison
		// is left to IncreaseSoldierBy.
		if (TableIsAvaliable() && towerTable.ContainsValue (objTower)) {
			TowerEntity fromTowerCtrl = objTower.GetComponent<TowerEntity>();
			fromTowerCtrl.IncreaseSoldierBy(changeCount);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Tower the sync all. 同步数据
	/// </summary>
	/// <returns><c>true</c>, if sync all was towered, <c>false</c> otherwise.</returns>
	/// <param name="objTower">Object tower.</param>
	/// <param name="type">Type.</param>
	/// <param name="level">Level.</param>
	/// <param name="faction">Faction.</param>
	/// <param name="soldierCount">Soldier count.</param>
	public bool TowerSyncAll(GameObject objTower,FWUITowerType type,FWUITowerLevel level,FWUIFactionColor faction,int soldierCount)
	{
		// Returns false for a tower not in the table; otherwise all four values go to the entity
		// in one call.
		if (TableIsAvaliable() && towerTable.ContainsValue (objTower)) {
			TowerEntity towerCtrl = objTower.GetComponent<TowerEntity>();
			towerCtrl.SyncTowerData(type,level,faction,soldierCount);
			return true;
		}
		return false;

	}

#endregion
	/// <summary>
	/// 改变塔类型字典内信息
	/// </summary>
	/// <param name="objTower">Object tower.</param>
	/// <param name="toType">To type.</param>
	private void ChangeTowerTypeToDic(GameObject objTower,FWUITowerType toType)
	{
		// The faction and type are read before the entity changes: ChangeTowerType calls this
		// first, so `type` is still the old type and `toType` the new one.
		if (TableIsAvaliable () && towerTable.ContainsValue (objTower)) {
			FWTower_Dynamic data = objTower.GetComponent<TowerEntity>().towerInfo;
			FWUIFactionColor faction = data.faction;
			FWUITowerType type = data.type;

			if(dicFactionAttackTowers != null){
				// The tower leaves the attack list only when its old type was attack; the Contains
				// test keeps a missing entry from being removed.
				if(dicFactionAttackTowers.ContainsKey(faction) && type == FWUITowerType.AttackTower && dicFactionAttackTowers[faction].Contains(objTower))
				{
					dicFactionAttackTowers[faction].Remove(objTower);
				}

				// Example: an attack tower turning into a technology tower is taken out of
				// dicFactionAttackTowers[faction] above and added to
				// dicFactionTechnologyTowers[faction] below; dicFactionTowers is not touched
				// because the faction stays the same.
				if(toType == FWUITowerType.AttackTower)
				{
					if(dicFactionAttackTowers.ContainsKey(faction))
					{
						// The Contains test keeps the tower from being listed twice when the new
						// type equals the old one.
						if(!dicFactionAttackTowers[faction].Contains(objTower))
						{
							dicFactionAttackTowers[faction].Add(objTower);

						}
					}
					else
					{
						// The first attack tower of a faction creates that faction's list.
						List<GameObject> ls = new List<GameObject>();
						ls.Add(objTower);
						dicFactionAttackTowers.Add(faction,ls);
					}
				}
			}
			
			// Same remove-then-add steps as for attack towers, applied to the technology lists.
			if(dicFactionTechnologyTowers != null){
				if(dicFactionTechnologyTowers.ContainsKey(faction) && type == FWUITowerType.TechnologyTower && dicFactionTechnologyTowers[faction].Contains(objTower))
				{
					dicFactionTechnologyTowers[faction].Remove(objTower);
				}
				
				if(toType == FWUITowerType.TechnologyTower)
				{
				
					if(dicFactionTechnologyTowers.ContainsKey(faction))
					{
						if(!dicFactionTechnologyTowers[faction].Contains(objTower))
						{
							dicFactionTechnologyTowers[faction].Add(objTower);
						}
					}
					else
					{
						List<GameObject> ls = new List<GameObject>();
						ls.Add(objTower);
						dicFactionTechnologyTowers.Add(faction,ls);
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves one tower from its current faction key to `faction` in each index. It reads
	/// data.faction as the old faction, so it must run before TowerEntity.ChangeTowerFaction writes
	/// the new one.
	/// </summary>
	private void ChangeTowerFactionToDic(GameObject objTower,FWUIFactionColor faction)
	{
		if (TableIsAvaliable () && towerTable.ContainsValue (objTower)) {
			TowerEntity towerCtrl = objTower.GetComponent<TowerEntity>();
			FWTower_Dynamic data = towerCtrl.towerInfo;
			// When old and new faction match, nothing moves, so a repeated call leaves the lists
			// as they are.
			if(data.faction != faction)
			{
				//general
				if(dicFactionTowers != null && dicFactionTowers.Count > 0){
					if(dicFactionTowers.ContainsKey (data.faction) && dicFactionTowers[data.faction].Contains(objTower))
					{
						dicFactionTowers[data.faction].Remove (objTower);
					}
					
					if(dicFactionTowers.ContainsKey(faction))
					{
						if(!dicFactionTowers [faction].Contains (objTower))
						{
							dicFactionTowers [faction].Add (objTower);
						}
					}
					else{
						List<GameObject> ls = new List<GameObject>();
						ls.Add(objTower);
						dicFactionTowers.Add (faction,ls);
					}
					
				}

				//atttack
				if(data.type == FWUITowerType.AttackTower && dicFactionAttackTowers != null)
				{
					if (dicFactionAttackTowers.ContainsKey (data.faction) && dicFactionAttackTowers [data.faction].Contains (objTower))
					{
						dicFactionAttackTowers [data.faction].Remove (objTower);
					}
					
					if (dicFactionAttackTowers.ContainsKey (faction))
					{
						if (!dicFactionAttackTowers [faction].Contains (objTower))
						{
							dicFactionAttackTowers [faction].Add (objTower);
						}
					} 
					else
					{
						List<GameObject> ls = new List<GameObject> ();
						ls.Add (objTower);
						dicFactionAttackTowers.Add (faction, ls);
					}
					
				}

				//technology
				if (data.type == FWUITowerType.TechnologyTower && dicFactionTechnologyTowers != null) {
					if (dicFactionTechnologyTowers.ContainsKey (data.faction) && dicFactionTechnologyTowers [data.faction].Contains (objTower))
					{
						dicFactionTechnologyTowers [data.faction].Remove (objTower);
					}
					
					if (dicFactionTechnologyTowers.ContainsKey (faction)) {
						if (!dicFactionTechnologyTowers [faction].Contains (objTower))
						{
							dicFactionTechnologyTowers [faction].Add (objTower);
						}
					} else {
						List<GameObject> ls = new List<GameObject> ();
						ls.Add (objTower);
						dicFactionTechnologyTowers.Add (faction, ls);
					}	
				}
			}
		}
	}

	public void ChangeTowersFaction(FWUIFactionColor fromFaction,FWUIFactionColor toFaction)
	{
		if (towerTable != null && towerTable.Keys.Count != 0) {
			
			// Each tower's faction is tested as the loop reaches it, and every tower of
			// fromFaction is passed to ChangeTowerFaction one at a time.
			foreach (KeyValuePair<int, GameObject> kvp in towerTable)
			{
				GameObject ele = kvp.Value;
				TowerEntity tower = ele.GetComponent<TowerEntity>();
				if(tower.towerInfo.faction == fromFaction)
				{
					ChangeTowerFaction(ele,fromFaction,toFaction);
				}
			}
		}
	}

	public void ChangeTowerFaction(GameObject tower,FWUIFactionColor fromFaction, FWUIFactionColor toFaction)
	{
		// 通知隐藏TypeBtn
		Messenger.Broadcast<GameObject>(FWEventType.UserAction_ShowChangeTypeBt, null);

		// Order matters: the indexes move while towerInfo still has the old faction, then the
		// entity changes, and only then are technology totals recomputed from the updated lists.
		// The null broadcast comes first.
		ChangeTowerFactionToDic(tower,toFaction);
		TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
		towerCtrl.ChangeTowerFaction (fromFaction, toFaction);
		if (towerCtrl.towerInfo.type == FWUITowerType.TechnologyTower) {
			RefreshTechnologyValue();
		}
	}

	public void ChangeTowerLevel(GameObject tower,FWUITowerLevel fromLevel, FWUITowerLevel toLevel)
	{
		// A level change moves nothing between indexes; only a technology tower's change needs the
		// technology values recomputed.
		TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
		towerCtrl.ChangeTowerLevel(fromLevel, toLevel);
		if (towerCtrl.towerInfo.type == FWUITowerType.TechnologyTower) {
			RefreshTechnologyValue();
		}
	}

	public void ChangeTowerType(GameObject tower, FWUITowerType fromType, FWUITowerType toType)
	{
		// 通知隐藏TypeBtn
		Messenger.Broadcast<GameObject>(FWEventType.UserAction_ShowChangeTypeBt, null);

		// The indexes are updated before the entity, for the reason given in ChangeTowerTypeToDic.
		ChangeTowerTypeToDic(tower,toType);
		TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
		towerCtrl.ChangeTowerType(fromType,toType);
		// A refresh is needed when a technology list gains or loses the tower. Attack to
		// Technology refreshes; Attack to ProducationTower does not.
		if (fromType == FWUITowerType.TechnologyTower  || toType == FWUITowerType.TechnologyTower) {
			RefreshTechnologyValue();
		}
	}




	/// <summary>
	/// 判断TowerDictory是否存在 是否被创建/赋值
	/// </summary>
	/// <returns><c>true</c>, if is avaliable was towered, <c>false</c> otherwise.</returns>
	private bool TableIsAvaliable()
	{
		// Most lookups treat an empty table as "no towers" and return false, null or an empty
		// list, so before CreateTowers or after DestroyAllTowers they do nothing.
		if (towerTable != null && towerTable.Count > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 生成塔
	/// </summary> 
	/// <returns><c>true</c>, if towers was created, <c>false</c> otherwise.</returns>
	public bool CreateTowers(List<FWTower_Static> towerList)
	{
		Logs.Log("CreateTowers Begin----- towerList.Count  "+(towerList == null ? 0 : towerList.Count),LogLevel.NORMAL);
		// A null or empty list returns before anything is destroyed, so the current towers stay.
		if (towerList == null || towerList.Count == 0) {
			return false;
		}
		// Creation is a full replace: the old towers and every index are cleared first.
		DestroyAllTowers ();
		Logs.Log (this,"000000 "+GetFaction(), LogLevel.NORMAL);


		foreach (FWTower_Static data in towerList) {
			// A failed instantiate returns false at once, and towers created earlier in the loop
			// stay registered.
			GameObject towerGo = GameObject.Instantiate(Resources.Load("Game/Prefab/Tower")) as GameObject;
			if(!towerGo)
				return false;

			FWTower_Dynamic dynamicData = new FWTower_Dynamic(data);
			towerGo.layer = LayerMask.NameToLayer("Tower");
			TowerEntity towerCtrl = towerGo.GetComponent<TowerEntity>();
			// x and y come from the static data; z is the fixed tower depth from
			// AdjustScreenHandler.
			towerCtrl.towerPos = new Vector3 (data.position.x, data.position.y, (float)AdjustScreenHandler.INDEX_Z_TOWER);
			towerCtrl.towerInfo = dynamicData;
			towerCtrl.towersManager = this; 
			// Keyed by the dynamic id; Dictionary.Add throws when two entries share an id.
			towerTable.Add (dynamicData.id, towerGo);

			// Buffs are looked up by faction and building type through warManager, so it must
			// already be set.
			towerCtrl.InitBuff(warManager.GetBuildingBuffListforFaction(data.faction, (BuildType)data.type), warManager.GetPotionBuffListforFaction(data.faction), FWBuffEventType.NULL, data.faction);


			// In Score mode, towers with IsModeScore are collected, and in Seize mode those with
			// IsModeSeize. The list is created on the first match, so GetTowersforMode returns
			// null until then.
			if(_warManager.GetGameMode()== FWUIGameMode.Score && data.IsModeScore())
			{
				if(listModeTower == null)
				{
					listModeTower = new List<GameObject>();
				}
				listModeTower.Add(towerGo);
			}

			if(_warManager.GetGameMode()== FWUIGameMode.Seize && data.IsModeSeize())
			{
				if(listModeTower == null)
				{
					listModeTower = new List<GameObject>();
				}
				listModeTower.Add(towerGo);
			}
 
			// The first tower of a faction creates its list. Example: towers Blue, Red, Blue give
			// Blue -> [t1, t3] and Red -> [t2].
			if(dicFactionTowers != null){
				bool hasAdd = false;
				if(dicFactionTowers.Count > 0 && dicFactionTowers.ContainsKey(dynamicData.faction))
				{
					dicFactionTowers[dynamicData.faction].Add(towerGo);
					hasAdd = true;

				}
				if(!hasAdd)
				{
					List<GameObject> ls = new List<GameObject>();
					ls.Add(towerGo);
					dicFactionTowers.Add(dynamicData.faction,ls);
				}

			}

			// Only attack towers are indexed here, in the same way.
			if(dicFactionAttackTowers != null && dynamicData.type == FWUITowerType.AttackTower){
				bool hasAdd = false;
				if(dicFactionAttackTowers.Count > 0 && dicFactionAttackTowers.ContainsKey(dynamicData.faction))
				{
					dicFactionAttackTowers[dynamicData.faction].Add(towerGo);
					hasAdd = true;
					
				}
				if(!hasAdd)
				{
					List<GameObject> ls = new List<GameObject>();
					ls.Add(towerGo);
					dicFactionAttackTowers.Add(dynamicData.faction,ls);
				}
				
			}
			
			// Only technology towers are indexed here, in the same way.
			if(dicFactionTechnologyTowers != null && dynamicData.type == FWUITowerType.TechnologyTower){
				bool hasAdd = false;
				if(dicFactionTechnologyTowers.Count > 0 && dicFactionTechnologyTowers.ContainsKey(dynamicData.faction))
				{
					dicFactionTechnologyTowers[dynamicData.faction].Add(towerGo);
					hasAdd = true;
					
				}
				if(!hasAdd)
				{
					List<GameObject> ls = new List<GameObject>();
					ls.Add(towerGo);
					dicFactionTechnologyTowers.Add(dynamicData.faction,ls);
				}

			}
			
		}
		// Technology values are pushed once, after every tower has been indexed.
		RefreshTechnologyValue ();

        // The player-icon hint is broadcast while the stored crown-guide counter is 3 or less;
        // Score and Seize modes then each record their own guide flag.
        if (warManager.GetGameMode() == FWUIGameMode.Score && FWPlayerPrefs.GetCrownGuide() <= 3)
        {
            Messenger.Broadcast("U2U_ScalePlayerIconFlag");
            FWPlayerPrefs.SetCrownGuide();
        }
        else if (warManager.GetGameMode() == FWUIGameMode.Seize && FWPlayerPrefs.GetCrownGuide() <= 3)
        {
            Messenger.Broadcast("U2U_ScalePlayerIconFlag");
            FWPlayerPrefs.SetStarGuide();
        }

		Logs.Log ("CreateTowers End----- towerTable.Count  "+ towerTable.Values.Count,LogLevel.NORMAL);
		return true;
	}

    private void RefreshTechnologyValue()
    {

        // A fresh map of faction to technology towers is built and sent only when it ends up with
        // at least one entry.
        Dictionary<FWUIFactionColor, List<GameObject>> technologyTowersByFaction = new Dictionary<FWUIFactionColor, List<GameObject>>();

        if (dicFactionTechnologyTowers != null && dicFactionTechnologyTowers.Count > 0)
		{
			// PVP walks every faction key, Colourless included. In 2v2 a faction gets its own and
			// its friend's towers, otherwise just its own; GetTechnologyTowers can give null for a
			// faction with no technology entry, and that null is stored as is.
			if(warManager.GetGameType() == FWUIGameType.PVP)
			{
				foreach (FWUIFactionColor faction in dicFactionTowers.Keys)
				{
					if (_warManager.GetGameTeamMode() == FWUIGameTeamMode.TM2V2)
					{
						technologyTowersByFaction.Add(faction, GetTeamTechnologyTowers(faction));
					}
					else {
						technologyTowersByFaction.Add(faction, GetTechnologyTowers(faction));
					}
				}
			}
			// PVE skips Colourless and treats warManager as a PVEManager. In 2v2, Blue and Green
			// share one pooled list and every other faction gets Yellow plus Red; `??` turns a
			// missing list into nothing. Example: Blue has 2 technology towers and Green has 1, so
			// Blue and Green each get a 3-element list.
			if(warManager.GetGameType() == FWUIGameType.PVE)
			{
				List<FWUIFactionColor> listFaction = GetFactionList();
				if(listFaction != null && listFaction.Count > 0)
				{
					foreach (FWUIFactionColor faction in listFaction)
					{
				 
						if(faction != FWUIFactionColor.Colourless)
						{
							PVEManager manager = (PVEManager) warManager;
							List<GameObject> technologyTowers = new List<GameObject>();
							if (manager.GetGameTeamMode() == FWUIGameTeamMode.TM2V2)
							{
								if (faction == FWUIFactionColor.Blue || faction == FWUIFactionColor.Green)
								{
									technologyTowers.AddRange(GetTechnologyTowers(FWUIFactionColor.Blue) ?? new List<GameObject>());
									technologyTowers.AddRange(GetTechnologyTowers(FWUIFactionColor.Green) ?? new List<GameObject>());

								} 
								else
								{
									technologyTowers.AddRange(GetTechnologyTowers(FWUIFactionColor.Yellow) ?? new List<GameObject>());
									technologyTowers.AddRange(GetTechnologyTowers(FWUIFactionColor.Red) ?? new List<GameObject>());
								}
							} else
							{
								technologyTowers.AddRange(GetTechnologyTowers(faction) ?? new List<GameObject>());

							}
							technologyTowersByFaction.Add(faction, technologyTowers);
							
						}
					}
				}
			}
		}
		if (technologyTowersByFaction != null && technologyTowersByFaction.Count > 0) {
			_warManager.RefreshTechnologyValue(technologyTowersByFaction);
		}	
	}

	public bool IsTopLevelTower(FWTower_Dynamic towerData)
	{
		// A tower counts as top level when the war manager reports that 0 soldiers are needed for
		// its next upgrade.
		int needTowerCount = warManager.GetTowerUpgradeNeedSoldierCount (towerData);
		
		return (needTowerCount==0);

	}

	/// <summary>
	/// 计算当前阵营最大驻扎数量
	/// </summary>
	/// <param name="faction">Faction.</param>
	public void CalcMaxSoldierCountForFaction(FWUIFactionColor faction)
	{
		// The result is cached per faction and read by GetMaxSoldierCountForFaction; it is
		// recomputed only when this method is called again. Example: production towers with caps
		// 20 and 30 plus an attack tower store 50. A faction with no towers stores 0.
		List<GameObject> towers = GetTowersforFaction (faction);
		int maxCount = 0;
		TowerEntity towerCtrl = null;

		// Only production towers add to the garrison capacity (only barracks have a soldier cap).
		// Attack, technology and other types count for nothing.
		towers.ForEach (delegate(GameObject tower) {
			towerCtrl = tower.GetComponent<TowerEntity>();
			if(towerCtrl.towerInfo.type == FWUITowerType.ProducationTower)
			{
				//可最大驻扎数量
				maxCount+=_warManager.GetMaxSoldierCount(towerCtrl.towerInfo);
			}

		});
		// Overwrites an earlier value for the faction or adds the first one.
		if (dicFactionMaxSoldierCount.ContainsKey (faction)) {
			
			dicFactionMaxSoldierCount [faction] = maxCount;
		} else {
			dicFactionMaxSoldierCount.Add(faction,maxCount);
		}
	}

	/// <summary>
	/// 返回当前阵营最大驻扎数量
	/// </summary>
	/// <returns>The max soldier count for faction.</returns>
	/// <param name="faction">Faction.</param>
	public int GetMaxSoldierCountForFaction(FWUIFactionColor faction)
	{

		// A faction never calculated, or cleared by DestroyAllTowers, reads as 0.
		if (dicFactionMaxSoldierCount.ContainsKey (faction)) {
			
			return dicFactionMaxSoldierCount [faction];
		}
		return 0;
	}

	public List<FWUIFactionColor> GetFactionList()
	{
		// Keys stay after a faction loses every tower, so this can list factions with empty lists,
		// and Colourless if it is present.
		return new List<FWUIFactionColor>(dicFactionTowers.Keys);
	}

	/// <summary>
	/// 获取场内阵营列表 是否剔除中立阵营.
	/// </summary>
	/// <returns>The faction list.</returns>
	/// <param name="ignoreColorless">If set to <c>true</c> ignore colorless.</param>
	public List<FWUIFactionColor> GetFactionListRealTime(bool ignoreColorless)
	{
		List<FWUIFactionColor> listFaction = new List<FWUIFactionColor>();
		// Empty lists are skipped because a faction key remains after its towers move to another
		// faction.
		foreach (KeyValuePair<FWUIFactionColor,List<GameObject>> kvp in dicFactionTowers) {
			if(ignoreColorless && kvp.Key == FWUIFactionColor.Colourless)
			{
				continue;
			}
			if(kvp.Value.Count == 0)
			{
				continue;
			}
			listFaction.Add(kvp.Key);
		}
		return listFaction;
	}

	/// <summary>
	/// Gets the enemy faction list real time.
	/// </summary>
	/// <returns>The enemy faction list real time.</returns>
	public List<FWUIFactionColor> GetEnemyFactionListRealTime()
	{
		List<FWUIFactionColor> listFaction = new List<FWUIFactionColor>();
		foreach (KeyValuePair<FWUIFactionColor,List<GameObject>> kvp in dicFactionTowers) {
			if(kvp.Key == FWUIFactionColor.Colourless)
			{
				continue;
			}
			// Enemies here are factions the war manager does not group with its own, so teammates
			// are left out.
			if(_warManager.IsSameGroup(kvp.Key))
			{
				continue;
			}

			//应为出生中的塔不添加到字典
			if(kvp.Value.Count == 0)
			{
				continue;
			}
			listFaction.Add(kvp.Key);
		}
		return listFaction;
	}

	/// <summary>
	/// Gets the enemy faction list real time.
	/// </summary>
	/// <returns>The enemy faction list real time.</returns>
	/// <param name="myFaction">My faction.</param>
	public List<FWUIFactionColor> GetEnemyFactionListRealTime(FWUIFactionColor myFaction)
	{
		// This overload compares only with myFaction and ignores teams, so a teammate counts as an
		// enemy.
		List<FWUIFactionColor> listFaction = new List<FWUIFactionColor>();
		foreach (KeyValuePair<FWUIFactionColor,List<GameObject>> kvp in dicFactionTowers) {
			if(kvp.Key == FWUIFactionColor.Colourless)
			{
				continue;
			}
			if (myFaction == kvp.Key)
			{
				continue;
			}
			
			//应为出生中的塔不添加到字典
			if(kvp.Value.Count == 0)
			{
				continue;
			}
			listFaction.Add(kvp.Key);
		}
		return listFaction;
	}


	#region Boolean value
	/// <summary>
	/// Determines whether this instance can change type the specified objTower.
	/// </summary>
	/// <returns><c>true</c> if this instance can change type the specified objTower; otherwise, <c>false</c>.</returns>
	/// <param name="objTower">Object tower.</param>
	public bool CanChangeType(GameObject objTower)
	{
		if (TableIsAvaliable() && towerTable.ContainsValue (objTower)) {
			TowerEntity towerCtrl = objTower.GetComponent<TowerEntity>();
			FWTower_Dynamic towerData = towerCtrl.towerInfo;
			return CanChangeType(towerData);
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance can change type the specified towerData.
	/// </summary>
	/// <returns><c>true</c> if this instance can change type the specified towerData; otherwise, <c>false</c>.</returns>
	/// <param name="towerData">Tower data.</param>
	public bool CanChangeType(FWTower_Dynamic towerData)
	{
		// No change is allowed while the tower is already changing. The cost comes from the
		// building config for the tower's faction and type; a missing entry or a cost of 0 gives
		// false. Example: cost 10 with 12 soldiers is true, and with 9 soldiers false.
		if (TableIsAvaliable() ) {
			if(towerData.IsChanging())
			{
				return false;
			}
			int needSoldier = 0;
			FWBuildIndex buildIndex = warManager.GetBuildingIndexforFaction(towerData.faction,(BuildType)towerData.type);
			if(ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIndex))
			{
				BuildLevelAttribute buildAtt = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIndex];
				needSoldier = buildAtt.ChangeTypeNeedSolider;
			}
			if(needSoldier > 0 &&  towerData.soldierCount >= needSoldier)
			{
				return true;
			}
		}


		return false;
	}

	/// <summary>
	/// Determines whether this instance can upgrade the specified objTower.
	/// </summary>
	/// <returns><c>true</c> if this instance can upgrade the specified objTower; otherwise, <c>false</c>.</returns>
	/// <param name="objTower">Object tower.</param>
	public bool CanUpgrade(GameObject objTower)
	{
		if (TableIsAvaliable() && towerTable.ContainsValue (objTower)) {
			TowerEntity towerCtrl = objTower.GetComponent<TowerEntity>();
			FWTower_Dynamic towerData = towerCtrl.towerInfo;
			return CanUpgrade(towerData);
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance can upgrade the specified towerData.
	/// </summary>
	/// <returns><c>true</c> if this instance can upgrade the specified towerData; otherwise, <c>false</c>.</returns>
	/// <param name="towerData">Tower data.</param>
	public bool CanUpgrade(FWTower_Dynamic towerData)
	{
		if (TableIsAvaliable() ) {
			if(towerData.IsChanging())
			{
				return false;
			}
			int needSoldier = 0;
			FWBuildIndex buildIndex = warManager.GetBuildingIndexforFaction(towerData.faction,(BuildType)towerData.type);
			if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIndex))
			{
				BuildLevelAttribute buildAtt = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIndex];
				// Levels are 1-based indexes into UpgradeNeedSoldiers. With three entries, level 3
				// reads index 2; level 4 has no entry, so the cost stays 0 and the method returns
				// false, as it does at top level.
				if (buildAtt.UpgradeNeedSoldiers != null && buildAtt.UpgradeNeedSoldiers.Count - 1 >= (int)towerData.level - 1)
				{
					needSoldier = buildAtt.UpgradeNeedSoldiers[(int)towerData.level - 1];
				}
			}
			if(needSoldier > 0 &&  towerData.soldierCount >= needSoldier)
			{
				return true;
			}
		}
		
		
		return false;
	}
	#endregion

	/// <summary>
	/// Gets the towers by ids.
	/// </summary>
	/// <returns>The towers.</returns>
	public List<GameObject> GetTowersByIds(params int [] ids)
	{
		// Unknown ids are skipped, the result follows the order of ids, and repeated ids repeat
		// the tower.
		List<GameObject> ret = new List<GameObject>();
		if (ids != null && ids.Length > 0) {
			for(int i=0;i<ids.Length;i++)
			{
				GameObject tower = GetTowerById(ids[i]);
				if(tower != null)
				{
					ret.Add(tower);
				}

			}

		}
		return ret;
	}

	public GameObject GetTowerById(int towerId)
	{
		if (TableIsAvaliable() && towerTable.ContainsKey(towerId)) {
			return towerTable[towerId];
		}
		return null;
	}

	/// <summary>
	/// Gets the faction soldier count.决定兵力值的自增
	/// </summary>
	/// <returns>The faction soldier count.</returns>
	/// <param name="faction">Faction.</param>
	public int GetFactionSoldierCount(FWUIFactionColor faction)
	{
		// Adds up the garrisons of the faction's indexed towers; a faction with none gives 0.
		List<GameObject> towers = GetTowersforFaction (faction);
		int soldierCount = 0;
		if (towers != null && towers.Count > 0) {
			towers.ForEach (delegate(GameObject tower) {
				TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
				soldierCount+=towerCtrl.towerInfo.soldierCount;


			});
		}
		return soldierCount;
	}

	public List<GameObject> GetTowersforMode()
	{
		// Returns the stored list itself, or null when no mode tower was created.
		return listModeTower;
	}


	public List<GameObject> GetEnemyTowers(FWUIFactionColor faction)
	{
		List<GameObject> towers = new List<GameObject> ();
		// Any faction outside the caller's group is included, Colourless too.
		if (dicFactionTowers != null && dicFactionTowers.Count > 0) {
			foreach(FWUIFactionColor kvpFaction in dicFactionTowers.Keys)
			{
				if (!_warManager.IsSameGroup(faction,kvpFaction))
				{
					towers.AddRange(GetTowersforFaction (kvpFaction));
				}
				
			}
		}
		return towers;
	}

	public List<GameObject> GetNoColourlessEnemyTowers(FWUIFactionColor faction)
	{
		List<GameObject> towers = new List<GameObject> ();
		if (dicFactionTowers != null && dicFactionTowers.Count > 0) {
			// Like GetEnemyTowers but without Colourless.
			foreach(FWUIFactionColor kvpFaction in dicFactionTowers.Keys)
			{
				if (kvpFaction == FWUIFactionColor.Colourless)
				{
					continue;
				}
				if (!_warManager.IsSameGroup(faction,kvpFaction))
				{
					towers.AddRange(GetTowersforFaction (kvpFaction));
				}
				
			}
		}
		return towers;
	}

	public List<GameObject> GetAllTowersOtherFaction(FWUIFactionColor faction)
	{
		List<GameObject> towers = new List<GameObject> ();
		// Every faction but the given one, whatever the team grouping.
		if (dicFactionTowers != null && dicFactionTowers.Count > 0) {
			foreach(FWUIFactionColor kvpFaction in dicFactionTowers.Keys)
			{
				if (kvpFaction != faction)
				{
					towers.AddRange(GetTowersforFaction (kvpFaction));
				}
			}
		}
		return towers;
	}

	public void SendTowerDispatchArmy(int towerId, List<FWUIDispatchInfo> listDispatchInfo, BasicTower syncTower = null)
	{
		// Only broadcasts the request; listeners perform the dispatch. syncTower may stay null.
		Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, towerId, listDispatchInfo, syncTower);
	}

	public void SendTowerUpgrade(int towerId, FWUITowerLevel level)
	{
		// Sends the upgrade request with no tower object and the PVE animation state.
		Messenger.Broadcast<int, FWUITowerLevel, BasicTower, TowerUpgradeAnimationState>(FWEventType.TowerAction_Upgrade, towerId, level, null, TowerUpgradeAnimationState.PVE);
	}

	public List<GameObject> GetTowersforFaction(FWUIFactionColor faction)
	{
		// Hands out the stored index list, so a caller changing it changes the index; an unknown
		// faction gets a new empty list.
		if (dicFactionTowers != null && dicFactionTowers.Count > 0 && dicFactionTowers.ContainsKey(faction))
		{
			return dicFactionTowers[faction];
		}
		return new List<GameObject>();
	}

	public List<GameObject> GetTowersForType(FWUITowerType type)
	{
		// Scans the whole table by each entity's current type, independent of the attack and
		// technology indexes.
		List<GameObject> ret = new List<GameObject>();
		if (TableIsAvaliable ()) {
			foreach (KeyValuePair<int,GameObject> kvp in towerTable) {
				TowerEntity towerCtrl = kvp.Value.GetComponent<TowerEntity>();
				if(towerCtrl.towerInfo.type == type)
				{
					ret.Add(kvp.Value);
				}
			}
		}
		return ret;
	}

	private List<GameObject> GetTeamTechnologyTowers(FWUIFactionColor faction)
	{
		FWUIFactionColor friendFaction = _warManager.GetFriendFaction(faction);
		// The friend's towers are appended to a copy, so the stored list of this faction stays as it
		// is.
		List<GameObject> technologyTowers = GetTechnologyTowers(faction);
		// The friend's towers are added only when the friend differs from the faction and is not
		// Colourless. The result is null when neither side has a list.
		if (friendFaction != faction && friendFaction != FWUIFactionColor.Colourless) {
			List<GameObject> technologyTowersFriend = GetTechnologyTowers (friendFaction);
			if (technologyTowersFriend != null) {
				if (technologyTowers != null) {
					technologyTowers = new List<GameObject>(technologyTowers);
					technologyTowers.AddRange (GetTechnologyTowers (friendFaction));
				} else {
					technologyTowers = GetTechnologyTowers (friendFaction);
				}
			}
		}
		return technologyTowers;
	}

	private List<GameObject> GetTechnologyTowers(FWUIFactionColor faction)
	{
		// Returns null rather than an empty list, so callers must handle null.
		if (dicFactionTechnologyTowers != null && dicFactionTechnologyTowers.Count > 0 && dicFactionTechnologyTowers.ContainsKey(faction))
		{
			return dicFactionTechnologyTowers[faction];
		}
		return null;
	}



	public List<GameObject> GetEnemyAttackTowers(FWUIFactionColor faction)
	{
		List<GameObject> towers = new List<GameObject> ();
		if (dicFactionAttackTowers != null && dicFactionAttackTowers.Count > 0) {
			// Skips the faction itself and any faction in its group.
			foreach(FWUIFactionColor kvpFaction in dicFactionAttackTowers.Keys)
			{
				if (kvpFaction != faction)
				{
					if(!_warManager.IsSameGroup(faction,kvpFaction))
					{
						towers.AddRange(GetAttackTowers (kvpFaction));
					}
				}
				
			}
		}
		return towers;
	}

	private List<GameObject> GetAttackTowers(FWUIFactionColor faction)
	{
		// Falls back to an empty list, unlike GetTechnologyTowers.
		if (dicFactionAttackTowers != null && dicFactionAttackTowers.Count > 0 && dicFactionAttackTowers.ContainsKey(faction))
		{
			return dicFactionAttackTowers[faction];
		}
		return new List<GameObject>();
	}



	/// <summary>
	/// 兵力之和
	/// </summary>
	/// <returns>The soldier total count.</returns>
	public int GetSoldierTotalCount()
	{
		// Sums the garrison of every registered tower across all factions, Colourless included.
		int total = 0;
		if (towerTable != null && towerTable.Count != 0)
		{
			
			foreach (KeyValuePair<int, GameObject> kvp in towerTable)
			{
				GameObject ele = kvp.Value;
				TowerEntity tower = ele.GetComponent<TowerEntity>();
				total += tower.towerInfo.soldierCount;
			}
		}
		return total;
	}

	/// <summary>
	/// Gets the tower dictory.
	/// </summary>
	/// <returns>The tower dictory.</returns>
	public Dictionary<int,GameObject> GetDicTowers()
	{
		// Returns the live table, not a copy.
		return towerTable;
	}

	public FWUIFactionColor GetFaction()
	{
		return _warManager.GetFaction();
	}

	/// <summary>
	/// 清除塔
	/// </summary>
	/// <returns><c>true</c>, if all towers was destroyed, <c>false</c> otherwise.</returns>
	public bool DestroyAllTowers()
	{
		Logs.Log ("DestroyAllTowers Begin---towerTable.Keys.Count : "+ towerTable.Keys.Count, LogLevel.NORMAL);
		// Each tower is deactivated, told to DestroySelf, then destroyed immediately, so none is
		// left when CreateTowers builds the new set.
		if (towerTable != null && towerTable.Keys.Count != 0) {
			
			foreach (KeyValuePair<int,GameObject> kvp in towerTable) {
				GameObject oneTowerGo = kvp.Value;
				oneTowerGo.SetActive(false);
				TowerEntity towerCtrl = oneTowerGo.GetComponent<TowerEntity>();
				Logs.Log ("tower ID: "+ towerCtrl.towerInfo.id+" faction: "+towerCtrl.towerInfo.faction, LogLevel.NORMAL);
				towerCtrl.DestroySelf();
				//定调销毁
				GameObject.DestroyImmediate(oneTowerGo);
				oneTowerGo = null;
			}
			// The table is cleared after the loop, since changing a Dictionary during its foreach
			// throws.
			towerTable.Clear ();
		}
		// Every index is emptied, including the cached maximum counts; the mode list object is
		// kept but emptied.
		if (dicFactionTowers != null && dicFactionTowers.Count > 0) {
			dicFactionTowers.Clear();
		}
		if (dicFactionMaxSoldierCount != null && dicFactionMaxSoldierCount.Count > 0) {
			dicFactionMaxSoldierCount.Clear();
		}
		if (dicFactionAttackTowers != null && dicFactionAttackTowers.Count > 0) {
			dicFactionAttackTowers.Clear();
		}
		if (dicFactionTechnologyTowers != null && dicFactionTechnologyTowers.Count > 0) {
			dicFactionTechnologyTowers.Clear();
		}

		if (listModeTower != null && listModeTower.Count > 0) {
			listModeTower.Clear();
		}

		Logs.Log ("DestroyAllTowers End---towerTable.Keys.Count : "+ towerTable.Keys.Count, LogLevel.NORMAL);
		return true;
	}

	#region Get & Set

	public WarManager warManager {
		get {
			
			return _warManager;
		}
		// The setter logs the new manager's faction, so assigning null throws at that call.
		set {
			_warManager = value;
			Logs.Log (this, "faction:----------"+_warManager.GetFaction(), LogLevel.NORMAL);
		}
	}

	public List<FWProtoPackage.BasicArmy> ConvertUIArmytoProto(List<FWUIBasicArmy> listArmy)
	{
		// Each UI army becomes a proto army with one Row per dicRows key, holding the soldier ids
		// read from each object's SoldierController. An army with no rows is still added, with no
		// rows.
		List<FWProtoPackage.BasicArmy> ret = new List<BasicArmy>();
		if (listArmy != null && listArmy.Count > 0) {
			foreach(FWUIBasicArmy army in listArmy)
			{
				BasicArmy protoArmy = new BasicArmy();
				protoArmy.id = army.id;
				if(army.dicRows !=null && army.dicRows.Count>0)
				{
					foreach(KeyValuePair<int,List<GameObject>> kvp in army.dicRows)
					{
						Row row = new Row();
						row.id = kvp.Key;
						List<GameObject> rs = kvp.Value;
						if(rs!=null && rs.Count >0)
						{
							foreach(GameObject go in rs)
							{
								SoldierController sc = go.GetComponent<SoldierController>();
								Soldier s = new Soldier();
								s.id = sc.soldierInfo.id;
								row.soldiers.Add(s);
							}
						}
						protoArmy.rows.Add(row);

					}
				}
				ret.Add(protoArmy);
			}


		}
		return ret;
	}

	public List<FWUIBasicArmy> ConvertProtoArmytoUI(List<FWProtoPackage.BasicArmy> listArmy)
	{
		// The reverse of ConvertUIArmytoProto: each soldier object is looked up by armyId, rowId
		// and soldierId through the armies manager.
		List<FWUIBasicArmy> ret = new List<FWUIBasicArmy>();
		if (listArmy != null && listArmy.Count > 0) {
			foreach(BasicArmy army in listArmy)
			{
				FWUIBasicArmy uiArmy = new FWUIBasicArmy();
				//army
				int armyId = army.id;
				uiArmy.id = armyId;
				//rows
				foreach(Row row in army.rows)
				{
					int rowId = row.id;
					List<GameObject> lsRow = null;

					//soldiers
					foreach(Soldier soldier in row.soldiers)
					{
						int soldierId = soldier.id;
						//根据 armyId rowId soldierId 标识唯一一个兵Obj
						GameObject soldierGo = _warManager.GetArmysManager().GetSoldierObjfromId(armyId,rowId,soldierId);
						// Soldiers that cannot be found are dropped, rows left empty are dropped,
						// and armies with no rows are dropped. Example: row 1 with ids 5 and 6 and
						// row 2 with id 7, where 7 is not found, give a UI army holding only row 1
						// with two objects.
						if(soldierGo != null)
						{
							if(lsRow == null)
							{
								lsRow = new List<GameObject>();
							}
							lsRow.Add(soldierGo);
						}

					}
					if(lsRow != null && lsRow.Count > 0)
					{
						uiArmy.dicRows.Add(rowId,lsRow);
					}

				}
				if(uiArmy.dicRows.Count > 0)
				{
					ret.Add(uiArmy);
				}
			}
		}
		return ret;
	}
	#endregion
}
