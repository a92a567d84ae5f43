/*
 * Drives one army marching between two towers. It builds the route, spawns soldier rows onto it,
 * and keeps the army's speed, soldier counts and buffs in step with those rows. StartFindPath
 * fills an FWPath from configured waypoints, and setting pathReady to true then asks the source
 * tower for the first row through AppendRow. Speed changes arrive as Messenger events, are summed
 * into speedData and turned into armyInfo.speed, while AppendRow and ResetArmySpeed(float) push
 * speed to the rows. Rows live in armyInfo.dicRow keyed by id; removing the last one makes
 * ArmyManager destroy the army, and DestroySelf tears down the rows and the listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmyController : FWBaseGameEntity
{
	/// <summary>
	/// Back reference set by ArmyManager.CreateArmyfromId. It is used to reach the war manager, to
	/// hand over rows entering a tower and to have this army destroyed.
	/// </summary>
	private ArmyManager _armyManager;
	private FWUIArmy _armyInfo;
	/// <summary>
	/// Last row id handed out. AppendRow pre-increments it, so the first row gets id 1.
	/// </summary>
	private int _increasRowId;
	private Seeker seeker;
	private FWPath path;
	private List<Vector3> pathPoints;
	private Vector3 fromTowerPos = Vector3.zero;
	private Vector3 targetTowerPos = Vector3.zero;
	private float dispatchRowGapLength = 50 * AdjustScreenHandler.ScreenScale;
	/// <summary>
	/// Towers currently slowing this army; each tower appears at most once.
	/// </summary>
	private List<GameObject> _listAttackSlowDownTowers;
	private float currentDispatchGapTime;
	private float dispatchGapTime;
	/// <summary>
	/// Dispatch delay in milliseconds, already scaled by SetOccurrenceTime. CalcMoveOccurrSpeed
	/// spends it once and then zeroes it.
	/// </summary>
	private int occurrenceTime;
	private bool _pathReady;
	public bool _occurringSpeed = true;
	public GameObject lastRow;
	public bool _targetIsTechnology;
	public bool _bRegularStarting;
	public float _fRuneSpeedAddtion;
	private bool _bSlowDownState;
    /// <summary>
    /// Created on the first move-speed event; until then CalcArmyOffsetSpeed falls back to a speed
    /// of 1.
    /// </summary>
    public ArmySpeedData speedData { set; get; }
    private IxleMexEntityManager _entiyManager;

	public bool bSlowDownState 
	{
		set
		{
			// Entering the slowed state tints every current row and leaving it restores white; the
			// flag is stored after recolouring.
			if (value)
			{
				ChangeSoldierColor(new Color(0.41960785f, 0.80784315f, 1f, 1f));
			}
			else
			{
				ChangeSoldierColor(Color.white);
			}
			_bSlowDownState = value;
		}
		get
		{
			return _bSlowDownState;
		}
	}

	public override void Awake ()
	{
		// Set ahead of base.Awake so it is already in place when the base initialisation runs.
		base.EntityType = FWEntityType.Army;
		base.Awake();
		_armyInfo = new FWUIArmy();
		path = new FWPath();
		// Goes through the pathReady setter; with false it only clears the flag and never asks the
		// tower for a row.
		pathReady = false;
		_entiyManager = IxleMexEntityManager.Instance;
		// Listens from here: InitBuff, which the tower calls before Start, sends the potions' speed.
		RegisterBuffEvent();
	}

	// Update is called once per frame
	public override void Update ()
	{		
		base.Update();
	}

	public override void Start ()
	{
		base.Start();
	}

	/// <summary>
	/// Collects buffs for this army in four passes. Potion buffs are applied directly, pet buffs
	/// are raised by eventType, and the faction's towers contribute their persistent buffs. Finally
	/// this army's own persistent buffs are spread as clones to every tower, army, row or active
	/// soldier of the faction, chosen by their target type. Only the first pass skips null entries.
	/// </summary>
	public void InitBuff(List<FWBuffBase> potionBuffList, FWBuffEventType eventType, FWUIFactionColor myFaction)
	{
		//初始化野怪特效，对Army结算
		foreach (FWBuffBase buff in potionBuffList)
		{
			if (buff == null)
			{
				continue;
			}

			//只能影响当前Army对象
			if (buff.BuffCategory == FWBuffCategory.PersistentBuffAffectedOthers && buff.TargetType == FWEntityType.Army)
			{
				// The potions' buffs (FWBuffAllSelf*) are PersistentBuffAffectedOthers; they are applied via
				// Apply(), while pet and tower buffs are cloned so the source entity keeps its own instance.
				BuffManager.AddBuff(buff.Apply());
			}
		}

		//初始化宠物特效
		List<FWBaseGameEntity> petList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Pet, myFaction);
		foreach (FWBaseGameEntity petEntity in petList)
		{
			// Each pet of the faction fires eventType; only the army-targeted self buffs it
			// returns are copied here.
			List<FWBuffBase> buffList = petEntity.BuffManager.TriggerBuffEvent(eventType);
			foreach (FWBuffBase buff in buffList)
			{
				if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf && buff.TargetType == FWEntityType.Army)
				{
					BuffManager.AddBuff(buff.Clone());
				}
			}
		}

		//初始化塔常驻增益效果
		List<FWBaseGameEntity> towerList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Tower, myFaction);
		foreach (FWBaseGameEntity entity in towerList)
		{
			List<FWBuffBase> buffList = entity.BuffManager.ApplyPersistentBuffAffectedOthers();
			foreach (FWBuffBase buff in buffList)
			{
				if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf && buff.TargetType == FWEntityType.Army)
				{
					BuffManager.AddBuff(buff.Clone());
				}
			}
		}
		
		//初始化塔常驻增益的效果
		List<FWBuffBase> list = BuffManager.ApplyPersistentBuffAffectedOthers();
		foreach (FWBuffBase buff in list)
		{
			if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf)
			{
				switch(buff.TargetType)
				{
				case FWEntityType.Tower:
					{
						foreach (FWBaseGameEntity entity in towerList)
						{
							entity.BuffManager.AddBuff(buff.Clone());
						}
					}
					break;
				case FWEntityType.Army:
					{
						//结算指定类型的全部Army
						List<FWBaseGameEntity> armyList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Army, myFaction);
						foreach (FWBaseGameEntity entity in armyList)
						{
							entity.BuffManager.AddBuff(buff.Clone());
						}
					}
					break;
				case FWEntityType.SoldierRow:
					{
						//结算指定类型的全部SoldierRow
						List<FWBaseGameEntity> soldierRowList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.SoldierRow, myFaction);
						foreach (FWBaseGameEntity entity in soldierRowList)
						{
							entity.BuffManager.AddBuff(buff.Clone());
						}
					}
					break;
				case FWEntityType.Soldier:
					{
						//结算指定类型的全部Soldier
						List<FWBaseGameEntity> soldierList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Soldier, myFaction);
						foreach (FWBaseGameEntity entity in soldierList)
						{
							//Soldier存在回收池的可能，因此激活状态的去结算
							if (entity != null && entity.gameObject != null && entity.gameObject.activeSelf)
							{
								entity.BuffManager.AddBuff(buff.Clone());
							}
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sends the faction's soldier speed from the war manager straight to the move-speed handler as
	/// the Basic value. It passes this army's own id so the id filter lets it through.
	/// </summary>
	public void InitBasicMoveSpeed()
	{
		HandleBufferEventChangeMoveSpeed(EntityId, EntityBufferType_MoveSpeed.Basic, armyManager.warManager.GetSoldierSpeed(armyInfo.faction));
	}

	//作战路线策划前端需要的路线
	public void StartFindPath()
	{
		path.targetTower = _armyInfo.targetTower;

		fromTowerPos = _armyInfo.fromTower.transform.position;
		targetTowerPos = _armyInfo.targetTower.transform.position;
		List<Vector3> pathNodes = new List<Vector3>();
		// The map id stays 0 for game types other than level and PVP, so the lookup then uses
		// whatever is stored under 0, if anything.
		int mapId = 0;
		//根据游戏类型选择查找对应的绘制路线配置表数据
		Dictionary<string, List<Vector3>> pathConfigDic = null;
		if (armyManager.warManager.GetGameType() == FWUIGameType.GAME_LEVEL)
		{
			mapId = PVEManager.Instance.CurrentLevelId;
		}
		else if (armyManager.warManager.GetGameType() == FWUIGameType.PVP)
		{
			mapId = armyManager.warManager.GetMapId();
		}
		if (FWPathConfig.PathDictionary.ContainsKey(mapId))
		{
			pathConfigDic = FWPathConfig.PathDictionary[mapId];
		}
		int fromTowerId = armyInfo.fromTower.GetComponent<TowerEntity>().towerInfo.id;
		int targetTowerId = armyInfo.targetTower.GetComponent<TowerEntity>().towerInfo.id;
		// The smaller id goes first so both directions share one entry. E.g. towers 7 to 3 give
		// "path3to7", and since 7 > 3 the waypoints are reversed to run from tower 7.
		string pathKey = "path"+Mathf.Min(fromTowerId, targetTowerId)+"to"+Mathf.Max(fromTowerId, targetTowerId);
		if (pathConfigDic != null && pathConfigDic.ContainsKey(pathKey))
		{
			pathNodes.AddRange(pathConfigDic[pathKey]);
			if (fromTowerId > targetTowerId)
			{
				pathNodes.Reverse();
			}
		}
		// Tower positions become the first and last nodes with z forced to 0; without a configured
		// path the route is one straight segment between them.
		pathNodes.Insert(0, new Vector3(fromTowerPos.x, fromTowerPos.y, 0));
		pathNodes.Add(new Vector3(targetTowerPos.x, targetTowerPos.y, 0));
		
		//逐个依次绘制路线点
		for (int i = 1; i < pathNodes.Count; ++i)
		{
			// Only the final segment is added with the end flag set to true.
			if (i == pathNodes.Count-1)
			{
				path.addNode(pathNodes[i-1], pathNodes[i], true);
			}
			else
			{
				path.addNode(pathNodes[i-1], pathNodes[i], false);
			}
		}
		// Must come after the nodes are added, because the setter asks the source tower for the
		// first row, whose speed is taken from the finished path's length.
		pathReady = true;
	}

	//是否有障碍物
	private bool HasObstacle()
	{
		// Line-casts between the two tower positions on the Obstacle layer; a hit on the target
		// tower itself does not count as an obstacle.
		RaycastHit hit;
		LayerMask mask = (LayerMask)(1<<LayerMask.NameToLayer("Obstacle"));
		bool hitSomething = Physics.Linecast(new Vector3(fromTowerPos.x, fromTowerPos.y, 0), new Vector3(targetTowerPos.x, targetTowerPos.y, 0), out hit, mask);
		if (hitSomething)
		{
			if (hit.collider.gameObject == _armyInfo.targetTower)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	// Find A Path
	private void AStarPathFinding()
	{
		// Does nothing when no Seeker is assigned; the result comes back later through
		// OnPathComplete.
		if (seeker)
		{
			seeker.StartPath(new Vector3(fromTowerPos.x, fromTowerPos.y, 0), 
			                 new Vector3(targetTowerPos.x, targetTowerPos.y, 0), 
			                 OnPathComplete);	
		}
	}

	private void OnPathComplete(Pathfinding.Path p) 
	{
		// A usable result needs at least two points, giving at least one segment.
		if (!p.error && p.vectorPath.Count > 1)
		{
			 pathPoints = p.vectorPath;

			OptimizePath();
			//逐个依次绘制路线点
			for (int i = 1; i < pathPoints.Count; ++i)
			{
				if (i == pathPoints.Count-1)
				{
					path.addNode(pathPoints[i-1], pathPoints[i], true);
				}
				else
				{
					path.addNode(pathPoints[i-1], pathPoints[i], false);
				}
			}
			pathReady = true;
		}
		else
		{
			Debug.Log("Cannot find a path : " + p.errorLog);
		}
	}

	// 化简路经
	private void OptimizePath()
	{
		AnalysePoint(0);
	}
	
	/// <summary>
	/// Shortens pathPoints in place. From index it tries points from the far end backwards and
	/// keeps the first one reachable by a clear line cast, where a hit on the target tower counts
	/// as clear. It deletes every point in between, then repeats from the next point. For A,B,C,D
	/// with A to D clear, B and C go and the path becomes A,D. It stops when even the neighbour is
	/// blocked or fewer than two points follow index.
	/// </summary>
	private void AnalysePoint(int index)
	{
		if (index < pathPoints.Count-2)
		{
			for(int i=pathPoints.Count-1 ; i>index ; --i)
			{
				RaycastHit hit;
				LayerMask mask = (LayerMask)(1<<LayerMask.NameToLayer("Obstacle"));
				bool hitSomething = Physics.Linecast(pathPoints[index], pathPoints[i], out hit, mask);
				if (hitSomething && hit.collider.gameObject != _armyInfo.targetTower)
				{
					continue;
				}
				// 从下一个点开始和i之间的直接删除
				for (int j = index + 1; j < i; ++j)
				{
					// Removing at index+1 each time works because the list shifts left; i-index-1
					// removals take out exactly the points in between.
					pathPoints.RemoveAt(index+1);
				}
				AnalysePoint (index + 1);
				break;
			}
		}

		_increasRowId = 0;
	}
	#region 监听BuffEvent事件
	//BuffEvent
	private void RegisterBuffEvent()
	{
		// Every army listens to the same broadcast event; the handler filters by entity id.
		Messenger.AddListener<int, EntityBufferType_MoveSpeed, int>(FWEventType.BufferEvent_Army_MoveSpeedAddition, HandleBufferEventChangeMoveSpeed);
	}

	//UnregisterBuffEvent
	private void UnRegisterBuffEvent()
	{
		Messenger.RemoveListener<int, EntityBufferType_MoveSpeed, int>(FWEventType.BufferEvent_Army_MoveSpeedAddition, HandleBufferEventChangeMoveSpeed);
	}
	//事件
	private void HandleBufferEventChangeMoveSpeed(int entityId, EntityBufferType_MoveSpeed bufferType, int value)
	{
		if (entityId != EntityId)
		{
			return;
		}

		Logs.Log(this, "HandleBufferEventChangeMoveSpeed:" + entityId + " Soldier Type:" + _armyInfo.soldierType + " bufferType:" + bufferType + " value:" + value, LogLevel.NORMAL);
		if (speedData == null)
		{
			speedData = new ArmySpeedData();
		}
		switch (bufferType)
		{
		//基础值设置不考虑增益，始终设置为原值
		case EntityBufferType_MoveSpeed.Basic:
			speedData.MoveSpeed_basic = value;
			break;
		case EntityBufferType_MoveSpeed.Props:
			//路障
			speedData.MoveSpeed_props += value;
			break;
		case EntityBufferType_MoveSpeed.Building:
			//筑塔
			// One slow at a time: a slow applies only when none is on, a restore only when one is.
			if ((value < 0) == (speedData.MoveSpeed_building == 1))
			{
				// With building at its default of 1, a -30 makes it -29. A second -30 is ignored
				// because the value is no longer 1. A +30 brings it back to 1, and a further +30
				// is ignored.
				speedData.MoveSpeed_building += value;
			}
			break;
		case EntityBufferType_MoveSpeed.Technology:
			//科技
			speedData.MoveSpeed_technology += value;
			break;
		case EntityBufferType_MoveSpeed.Rune:
			//符文
			speedData.MoveSpeed_rune += value;
			break;
		}

		ResetArmySpeed();
	}
	#endregion


	/// <summary>
	/// Stores 80% of the given time, e.g. 1000 becomes 800; negative input becomes 0.
	/// </summary>
	public void SetOccurrenceTime(int time)
	{
		occurrenceTime = time < 0 ? 0 : (int)(time*0.8f);
	}

	/// <summary>
	/// Shortens the army's travel time by the dispatch delay. E.g. length 600 at speed 100 takes 6
	/// s; with occurrenceTime 800 (0.8 s) the time drops to 5.2 s and the speed becomes about
	/// 115.4. The delay is used only when it is positive and shorter than the trip, and it is then
	/// cleared so later rows do not use it again. Otherwise, for a nonzero path length, the speed
	/// comes out equal to the current one. The new speed is pushed to all rows.
	/// </summary>
	private float CalcMoveOccurrSpeed()
	{
		float pathLen = GetPathLength();
		float travelTime = pathLen / _armyInfo.speed;
		float dispatchTime = occurrenceTime*1.0f / 1000;
		//不做异常判断的话super bomb的对地面的"释放技能"方式会导致错误的设置速度
		if (dispatchTime > 0 && dispatchTime < travelTime)
		{
			travelTime -= dispatchTime; 
			occurrenceTime = 0;
		}
		
		//重新设置当前Army的速度
		float occurrSpeed = pathLen / travelTime;
		ResetArmySpeed(occurrSpeed);
		
		// ResetArmySpeed(float) has just stored occurrSpeed here, so this returns that value.
		return _armyInfo.speed;
	}

	//转移部队
	public int AppendRow(int count)
	{
		GameObject rowObj = new GameObject();
		rowObj.transform.position = fromTowerPos;
		rowObj.AddComponent<SoldierRowController>();
		int rowId = ++_increasRowId;
		SoldierRowController rowController = rowObj.GetComponent<SoldierRowController>();
		rowController.SoldierCount = count;
		rowController.SoldierRowInfo.id = rowId;
		rowController.ArmyController = this;
		rowController.mPath = path;
		// Computed before the row is added to dicRow, so the speed pushed by ResetArmySpeed(float)
		// reaches the earlier rows while this one gets it through the return value.
		rowController.movePathSpeed = CalcMoveOccurrSpeed();
		//适配android设置速度
		float _scale = AdjustScreenHandler.ScreenScale;
		rowController.groupDefaultWidth = 84*_scale;
		rowController.initYGap = 2.13f*_scale;
		rowController.rotateSpeed = 1*_scale;
		rowController.shrinkSpeed = 100*_scale;
		rowController.StartLeaving();
		if (_bSlowDownState)
		{
			ChangeSoldierColor(new Color(0.41960785f, 0.80784315f, 1f, 1f));
		}
		_armyInfo.dicRow.Add(rowId, rowObj);

		// Adds the new soldiers to the current count only; the maximum count is unchanged.
		ChangeSoldierCount(count);

		lastRow = rowObj;
		return rowId;
	}

	//重置是否刚开始出兵的标记
	private void ResetRegularStartingState()
	{
		_bRegularStarting = false;
	}

	//获得速度加成状态
	public void GetedRuneSpeed(bool bGeted, float speedAddtion = 0)
	{
	}

	//计算移动速度
	private float CalcArmyOffsetSpeed()
	{
		// Starting from the basic value, the props, building and technology parts each scale the
		// speed by 1 plus Utils.Convert2Percent of their value. The rune part is added flat at the
		// end. Without speedData the result is 1.
		float speed = 1;
		if (speedData != null)
		{
			//基础速度
			speed = speedData.MoveSpeed_basic;
			Logs.Log(this, "1:" + speed, LogLevel.NORMAL);
			
			//路障
			speed *= (1 + Utils.Convert2Percent(speedData.MoveSpeed_props));
			Logs.Log(this, "2:" + speed, LogLevel.NORMAL);
			
			//筑塔
			speed *= (1 + Utils.Convert2Percent(speedData.MoveSpeed_building));
			Logs.Log(this, "3:" + speed, LogLevel.NORMAL);
			
			//(卡牌)科技
			speed *= (1 + Utils.Convert2Percent(speedData.MoveSpeed_technology));
			Logs.Log(this, "4:" + speed, LogLevel.NORMAL);
			
			//符文
			speed += speedData.MoveSpeed_rune;
			Logs.Log(this, "5:" + speed, LogLevel.NORMAL);

		}

		return speed;
	}

	//重置部队的移动速度
	private void ResetArmySpeed()
	{
		float speed = CalcArmyOffsetSpeed();
		Logs.Log(this, "ResetArmySpeed:" + speed, LogLevel.NORMAL);
		// A zero or negative result is ignored and the previous speed stays. Unlike
		// ResetArmySpeed(float), this does not touch the rows' movePathSpeed.
		if (speed > 0)
		{
			_armyInfo.speed = speed;
		}
	}

	//减速
	public void AttackSlowDown(GameObject towerObj, bool bInto)
	{
		// With bInto set, an unlisted tower is added and the slowed state is switched on;
		// otherwise removing a listed tower switches it off. Repeating an enter or a leave for the
		// same tower changes nothing.
		if (_listAttackSlowDownTowers == null)
		{
			_listAttackSlowDownTowers = new List<GameObject>();
		}
		if (bInto)
		{			
			if (_listAttackSlowDownTowers != null && !_listAttackSlowDownTowers.Contains(towerObj))
			{	
				_listAttackSlowDownTowers.Add(towerObj);
				bSlowDownState = true;
			}
		}
		else
		{
			if (_listAttackSlowDownTowers != null && _listAttackSlowDownTowers.Contains(towerObj))
			{
				_listAttackSlowDownTowers.Remove(towerObj);
				bSlowDownState = false;
			}
		}
	}

	public GameObject GetRowObj(int rowId)
	{
		// Returns null for unknown ids or when there are no rows.
		if(_armyInfo != null && _armyInfo.dicRow != null && _armyInfo.dicRow.Count > 0 && _armyInfo.dicRow.ContainsKey(rowId))
		{
			return _armyInfo.dicRow[rowId];
		}
		return null;
	}

	public GameObject GetSoldierObj(int rowId, int soldierId)
	{
		GameObject rowObj = GetRowObj(rowId);
		if (rowObj != null)
		{
			SoldierRowController rowController = rowObj.GetComponent<SoldierRowController>();
			return rowController.GetSoldierObj(soldierId);
		}
		return null;
	}

	public void EnterRow(int rowId)
	{
		if (_armyInfo != null && _armyInfo.dicRow != null && _armyInfo.dicRow.Count > 0 && _armyInfo.dicRow.ContainsKey(rowId))
		{
			GameObject row = _armyInfo.dicRow[rowId];
			EnterRow(row);
		}
	}

	public void EnterRow(GameObject row)
	{
		// Rows not owned by this army are ignored. The war manager is told first, then the row is
		// removed, which also lowers the soldier counts and can destroy the army.
		if (_armyInfo != null && _armyInfo.dicRow.ContainsValue(row))
		{
			//通过战争来判断是否可以加入
			armyManager.EnterRow(_armyInfo, row);
			RemoveSoldierRow(row);
		}
	}

	public void ChangeSoldierCount(int count)
	{
		if (_armyInfo != null)
		{
			// A loss lowers both the maximum and the current count, a gain only the current one,
			// each clamped at 0. E.g. max 10 and current 10 with -4 give 6 and 6; a following +5
			// gives max 6 and current 11.
			if (count < 0)
			{
				_armyInfo.maxSoldierCount += count;
				_armyInfo.maxSoldierCount = Mathf.Max(_armyInfo.maxSoldierCount, 0);
			}
			_armyInfo.currentSoldierCount += count;
			_armyInfo.currentSoldierCount = Mathf.Max(_armyInfo.currentSoldierCount, 0);
		}
	}

	public void RemoveSoldierRow(int rowId)
	{
		if (_armyInfo.dicRow.ContainsKey(rowId))
		{
			RemoveSoldierRow(_armyInfo.dicRow[rowId]);
		}
	}

	public void RemoveSoldierRow(GameObject rowObj)
	{
		if (_armyInfo != null && _armyInfo.dicRow.ContainsValue(rowObj))
		{
			SoldierRowController soldierRow = rowObj.GetComponent<SoldierRowController>();
			// Subtracts the soldiers still held in the row's soldierDic; a null dictionary leaves
			// the counts alone.
			if (soldierRow.SoldierRowInfo.soldierDic != null)
			{
				ChangeSoldierCount(soldierRow.SoldierRowInfo.soldierDic.Count * -1);
			}
			_armyInfo.dicRow.Remove(soldierRow.SoldierRowInfo.id);
			soldierRow.DestroySelf();
			soldierRow = null;
			//所有行都已经进塔了则销毁当前army
			if (_armyInfo.dicRow.Count <= 0) {
				// Once the last row is gone, the manager removes this army from its table and
				// calls DestroySelf.
				_armyManager.DestroyArmy(this.gameObject);
			}
		}
	}

	public override void DestroySelf()
	{
		base.DestroySelf();
		UnRegisterBuffEvent();
		// The colour is reset while the rows still exist, before they are destroyed below.
		ChangeSoldierColor(Color.white);
		if (_listAttackSlowDownTowers != null)
		{
			_listAttackSlowDownTowers.Clear();
			_listAttackSlowDownTowers = null;
		}
		//清除子兵
		if (_armyInfo.dicRow != null && _armyInfo.dicRow.Count > 0)
		{
			foreach (KeyValuePair<int, GameObject> element in _armyInfo.dicRow)
			{
				GameObject rowObject = element.Value;
				SoldierRowController rowController = rowObject.GetComponent<SoldierRowController>();
				rowController.DestroySelf();
				rowObject = null;
			}
			_armyInfo.dicRow.Clear();
		}
		//清除自己
		Destroy (this.gameObject);

	}

	/// <summary>
	/// Sets the army speed without the positive check and pushes it to every row's movePathSpeed.
	/// </summary>
	public void ResetArmySpeed(float speed)
	{
		_armyInfo.speed = speed;
		foreach (KeyValuePair<int, GameObject> element in _armyInfo.dicRow)
		{
			GameObject rowObject = element.Value;
			SoldierRowController rowController = rowObject.GetComponent<SoldierRowController>();
			rowController.movePathSpeed = speed;
		}
	}

	public bool UpgradeSoldierLevel(int count)
	{
		// The level arithmetic uses the enum's int value, and the result must stay within 1 to 4.
		// E.g. level 3 with +2 gives 5 and is rejected with nothing changed.
		if (((int)_armyInfo.soldierLevel) + count < 1 ||
			((int)_armyInfo.soldierLevel) + count > 4)
		{
			Debug.Log ("Invalid Increase Count!");
			return false;
		}
		_armyInfo.soldierLevel += count;
		foreach (KeyValuePair<int, GameObject> element in _armyInfo.dicRow)
		{
			GameObject rowObject = element.Value;
			SoldierRowController rowController = rowObject.GetComponent<SoldierRowController>();
			rowController.ResetSoldierLevel(_armyInfo.soldierLevel);
		}
		return true;
	}

	public bool UpgradeSoldierLevel(FWUISoldierLevel level)
	{
		// Sets the level directly without the 1 to 4 range check, then updates every row.
		_armyInfo.soldierLevel = level;
		foreach (KeyValuePair<int, GameObject> element in _armyInfo.dicRow)
		{
			GameObject rowObject = element.Value;
			SoldierRowController rowController = rowObject.GetComponent<SoldierRowController>();
			rowController.ResetSoldierLevel(_armyInfo.soldierLevel);
		}
		return true;
	}

	public void ChangeSoldierColor(Color c)
	{
		foreach (KeyValuePair<int, GameObject> element in _armyInfo.dicRow)
		{
			SoldierRowController rowController = element.Value.GetComponent<SoldierRowController>();
			if (rowController != null)
			{
				rowController.ChangeColor(c);
			}
		}
	}

	// 获取目的地路经长度
	public float GetPathLength()
	{
		// Returns 0 when no path object exists.
		if (path != null)
		{
			return path.GetPathLength();
		}

		return 0;
	}

	#region 成员Accessors
	public FWUIArmy armyInfo
	{
		get
		{
			return _armyInfo;
		}
		set
		{
			_armyInfo = value;
		}
	}

	public ArmyManager armyManager
	{
		get
		{
			return _armyManager;
		}
		set
		{
			_armyManager = value;
		}
	}

	public bool pathReady
	{
		get
		{
			return _pathReady;
		}
		set
		{
			if (value)
			{
				// Setting true while the army has no rows (null or empty) asks the source tower to
				// append the first row; this runs before the flag is stored.
				if ((_armyInfo.dicRow == null) || 
				    (_armyInfo.dicRow != null && _armyInfo.dicRow.Count == 0))
				{
					armyInfo.fromTower.GetComponent<TowerEntity>().AppendRowToArmy(_armyInfo.id);	
				}
			}
			_pathReady = value;
		}
	}

	/// <summary>
	/// Wraps the public _occurringSpeed field, which starts true;
	/// ArmyManager.GetArmysfromTargetTower only checks armies where it is false.
	/// </summary>
	public bool occurringSpeed
	{
		get
		{
			return _occurringSpeed;
		}
		set
		{
			_occurringSpeed = value;
		}
	}
	#endregion
}
