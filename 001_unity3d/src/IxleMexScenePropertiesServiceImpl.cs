/*
 * Holds the static properties of one game scene (mode, type, team mode, players, factions, map and
 * session id) and answers gameplay questions from them. The plain getters check whether the
 * properties object exists and fall back to fixed defaults, while every setter except AddUserData
 * creates the object on demand, so setters may run first. SetUserList derives the local faction,
 * group and faction list that the faction and grouping queries read. Tower and soldier figures are
 * looked up in the shared building configuration under a per-faction index chosen by
 * GetBuildingIndexForFaction. GetMapInfo fetches the map through a callback once and caches it for
 * the tower and anchor queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IxleMexScenePropertiesServiceImpl : FWIGameScenePropertiesService
{
	/// <summary>
	/// The reference may be null; if so, the first setter creates a separate object and the
	/// caller's reference no longer matches the one used here.
	/// </summary>
	public IxleMexScenePropertiesServiceImpl (IxleMexSceneProperties data)
	{
		_gameSceneProperties = data;
	}
	
	/// <summary>
	/// Only SetUserList fills in the local faction, so this stays at the properties object's
	/// initial value until then.
	/// </summary>
	public FWUIFactionColor GetFaction ()
	{
		if (!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.Faction;
		
		return FWUIFactionColor.Colourless;
	}
	
	public FWUIGameMode GetGameMode ()
	{
		if(!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.GameMode;
		
		return FWUIGameMode.Normal;
	}
	
	public void SetGameMode(FWUIGameMode gameMode)
	{
		// Created lazily so the setter also works before any data was given and after ClearData.
		if(CheckGameSceneStaticDataIsNull())
			_gameSceneProperties = new IxleMexSceneProperties();
		_gameSceneProperties.GameMode = gameMode;
	}
	
	public FWUIGameType GetGameType()
	{
		if(!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.GameType;
		return FWUIGameType.PVE;		
	}
	
	public void SetGameType(FWUIGameType gameType)
	{
		if(CheckGameSceneStaticDataIsNull())
			_gameSceneProperties = new IxleMexSceneProperties();
		
		_gameSceneProperties.GameType = gameType;
	}
	
	public OperationLevel GetOperationLevel()
	{
		if(!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.OperationLevel;
		return OperationLevel.Null;
	}
	
	public void SetOperationLevel(OperationLevel level)
	{
		if(CheckGameSceneStaticDataIsNull())
			_gameSceneProperties = new IxleMexSceneProperties();
		
		_gameSceneProperties.OperationLevel = level;	
	}
	
	public FWUIGameTeamMode GetGameTeamMode()
	{
		if(!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.TeamMode;
		return FWUIGameTeamMode.TM1V1;
	}
	
	public void SetGameTeamMode(FWUIGameTeamMode teamMode)
	{
		if(CheckGameSceneStaticDataIsNull())
			_gameSceneProperties = new IxleMexSceneProperties();
		
		_gameSceneProperties.TeamMode = teamMode;
	}
	
	/// <summary>
	/// Returns the stored list itself, which can be null if SetUserList received null; the empty
	/// list given without properties is not kept, so adding to it has no effect.
	/// </summary>
	public List<FWUserData_War_Static> GetUserList()
	{
		if (!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.UserList;
		
		return new List<FWUserData_War_Static>();	
	}
	
	/// <summary>
	/// The list is stored by reference and scanned once: the entry whose id equals myUserId sets
	/// the local Faction and GroupId, and each entry's faction is appended to FactionList if
	/// absent. FactionList is not cleared first, so a second call adds to the old factions, and
	/// with no matching id the previous Faction and GroupId stay. Example: ids 1 (faction F1, group
	/// 1) and 2 (F2, group 2) with myUserId 2 give Faction F2, GroupId 2 and FactionList [F1, F2].
	/// </summary>
	public void SetUserList(List<FWUserData_War_Static> userList,int myUserId)
	{
		if (CheckGameSceneStaticDataIsNull())
			_gameSceneProperties = new IxleMexSceneProperties();
		
		_gameSceneProperties.UserList = userList;
		if (userList != null)
		{
			foreach (FWUserData_War_Static item in userList) 
			{
				if (item.id == myUserId)
				{
					_gameSceneProperties.Faction = item.faction;
					_gameSceneProperties.GroupId = item.groupId;
				}
				
				if (!_gameSceneProperties.FactionList.Contains(item.faction)) 
					_gameSceneProperties.FactionList.Add(item.faction);
			}
		}
	}
	
	public FWUserData_War_Static GetUserDataByUserId ( int userId )
	{
		
		if (!CheckGameSceneStaticDataIsNull())
		{
			// The first entry with that id, or null when none matches.
			return _gameSceneProperties.UserList.FirstOrDefault<FWUserData_War_Static>(userData=>userData.id == userId);
		}
		return null;
	}
	
	public FWUserData_War_Static GetUserDataByFaction ( FWUIFactionColor faction )
	{
		if (!CheckGameSceneStaticDataIsNull())
		{
			return _gameSceneProperties.UserList.FirstOrDefault<FWUserData_War_Static>(userData=>userData.faction == faction);
		}
		return null;
	}
	
	public void AddUserData(FWUserData_War_Static userData)
	{
		if (!CheckGameSceneStaticDataIsNull()) 
		{
			// Unlike the setters this never creates the properties object, so a user added before
			// any data exists is dropped. Contains uses the element type's default equality.
			if(!_gameSceneProperties.UserList.Contains(userData))
				_gameSceneProperties.UserList.Add(userData);
		}
	}
	
	public FWUIFactionColor GetFriendlyFaction ( FWUIFactionColor faction )
	{
		//由阵营获取队友阵营
		if(!CheckGameSceneStaticDataIsNull() && _gameSceneProperties.TeamMode == FWUIGameTeamMode.TM2V2)
		{
			// Only 2v2 has teammates. A faction missing from the list leaves groupId at 0, so the
			// first player in group 0 with another faction would be returned. Example: F1 group 1,
			// F2 group 2, F3 group 1 makes F1 return F3; outside 2v2 or without a teammate the
			// answer is Colourless.
			int groupId = 0;
			foreach (FWUserData_War_Static item in GetUserList()) 
			{
				if (faction == item.faction) 
				{
					groupId = item.groupId;
					break;
				}
			}
			
			foreach (FWUserData_War_Static item in GetUserList()) 
			{
				if(item.groupId == groupId && item.faction != faction )
				{
					return item.faction;
				}
			}
		}
		return FWUIFactionColor.Colourless;
	}

	/// <summary>
	/// 判断阵营是否同局
	/// </summary>
	/// <returns><c>true</c>, if same group was ised, <c>false</c> otherwise.</returns>
	/// <param name="faction">Faction.</param>
	public bool IsSameGroup( FWUIFactionColor faction )
	{
		// Compares against the local faction set by SetUserList.
		return IsSameGroup(GetFaction(),faction);
	}
	
	/// <summary>
	/// 判断阵营1和阵营2是否同阵营
	/// </summary>
	/// <returns><c>true</c>, if same group was ised, <c>false</c> otherwise.</returns>
	/// <param name="faction1">Faction1.</param>
	/// <param name="faction2">Faction2.</param>
	public bool IsSameGroup( FWUIFactionColor faction1,FWUIFactionColor faction2)
	{
		// Equal factions always count as one group, in any mode; distinct factions can only match
		// in 2v2, elsewhere the answer is false.
		if (faction1 == faction2)
			return true;
		
		if(!CheckGameSceneStaticDataIsNull() && _gameSceneProperties.TeamMode == FWUIGameTeamMode.TM2V2)
		{
			// Factions absent from the user list keep id 0, so two absent factions compare equal.
			// The else-if is enough because faction1 differs from faction2 at this point.
			int myTeamId = 0;
			int targetTeamId = 0;
			foreach (FWUserData_War_Static item in GetUserList()) 
			{
				if (item.faction == faction1)
					myTeamId = item.groupId;
				else if (item.faction == faction2)
					targetTeamId = item.groupId;
			}
			
			return myTeamId == targetTeamId;
		}
		
		return false;
	}
	
	public void SetMapId ( int mapId )
	{
		if(CheckGameSceneStaticDataIsNull())
			_gameSceneProperties = new IxleMexSceneProperties();
		
		_gameSceneProperties.MapId = mapId;
	}
	
	public int GetMapId ()
	{
		if (!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.MapId;
		return 0;
	}
	
	/// <summary>
	/// A cached map is returned at once. Otherwise the file name is built from the stored MapId and
	/// GameType, loaded through FileIOHandler, wrapped in a Map, cached and then passed on. Without
	/// properties, or when no name can be built, the callback gets null; a null callback is allowed
	/// on every path.
	/// </summary>
	public void GetMapInfo(Action<Map> loadMapCompleted)
	{
		if (!CheckGameSceneStaticDataIsNull())
		{
			if(_gameSceneProperties.MapInfo != null)
			{
				if (loadMapCompleted != null)
					loadMapCompleted.Invoke(_gameSceneProperties.MapInfo);
			}
			else
			{
				// GetMapName depends on GameType, so the game type must be set before the map is
				// requested.
				string mapName = GetMapName(_gameSceneProperties.MapId);
				if(!string.IsNullOrEmpty(mapName))
				{
					FileIOHandler.GetInstance().LoadMapInfo(mapName,
					                                        mapInfo =>{
															
						Map map = new Map(mapInfo);
						_gameSceneProperties.MapInfo = map;
						if (loadMapCompleted != null)
							loadMapCompleted.Invoke(map);
					});
				}
				else
				{
					if(loadMapCompleted != null)
						loadMapCompleted.Invoke(null);
				}
			}
		}
		else
		{
			if(loadMapCompleted != null)
				loadMapCompleted.Invoke(null);
		}
	}
	
	/// <summary>
	/// Returns the stored list by reference, so callers see later additions from SetUserList.
	/// </summary>
	public List<FWUIFactionColor> GetFactionList()
	{
		if(!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.FactionList;
		
		return new List<FWUIFactionColor>();
	}
	
	public long GetGameSessionId()
	{
		if(!CheckGameSceneStaticDataIsNull())
			return _gameSceneProperties.GameSessionId;
		return 0;
	}
	
	public void SetGameSessionId(long sessionId)
	{
		if(CheckGameSceneStaticDataIsNull())
			_gameSceneProperties = new IxleMexSceneProperties();
		_gameSceneProperties.GameSessionId = sessionId;
	}
	
	/// <summary>
	/// 根据阵营获取建筑索引信息
	/// </summary>
	/// <returns>The building index for faction.</returns>
	/// <param name="faction">Faction.</param>
	/// <param name="buildType">Build type.</param>
	public FWBuildIndex GetBuildingIndexForFaction ( FWUIFactionColor faction,BuildType buildType = BuildType.barracks )
	{
		
		// Default index of the requested type at stage 1, page 1, level 1. In PVE the Blue faction
		// takes the player's current selection from PackageAndBuildData; every other case takes
		// the first building of that type from the faction's user entry, keeping the default if
		// none matches. GetGameType reports PVE when no properties exist, so Blue then also uses
		// the selection.
		FWBuildIndex buildIndex = new FWBuildIndex()
		{
			BuildType = buildType,
			StageId = 1,
			Page = 1,
			Level = 1
		};
		
		if(GetGameType() == FWUIGameType.PVE && faction == FWUIFactionColor.Blue)
		{
			buildIndex = PackageAndBuildData.GetInstance().GetCurrentUserSelectBuildIndex(buildType);
		}
		else
		{
			FWUserData_War_Static userData = GetUserDataByFaction(faction);
			if(userData != null && userData.listBuilding != null && userData.listBuilding.Count > 0)
			{
				foreach (var item in userData.listBuilding) 
				{
					if(item.BuildType == buildType)
					{
						return item;
					}
				}
			}
		}
		
		return buildIndex;
	}
	
	public FWUISoldierType GetSoldierTypeByFaction ( FWUIFactionColor faction )
	{
		FWBuildIndex buildIndex = GetBuildingIndexForFaction(faction);
		// The barracks index is encoded as Page * 10 + StageId and cast to the enum: page 2, stage
		// 3 gives 23 and the default index gives 11. A value the enum does not define still casts
		// without error.
		int type = buildIndex.Page * 10 + buildIndex.StageId;
		FWUISoldierType soldierType = ((FWUISoldierType)(type));
		return soldierType;
	}
	
	public int GetSoldierSpeedByFaction ( FWUIFactionColor faction )
	{
		// 80 is used when the configuration has no entry for the faction's barracks index.
		int moveSpeed = 80;
		FWBuildIndex buildIndex = GetBuildingIndexForFaction(faction);
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIndex))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIndex];
			moveSpeed = item.MoveSpeed;
		}
		return moveSpeed;
	}
	
	public float GetBuffAdditionForType( FWUIFactionColor faction,UIPropsType type )
	{
		// Stays 1.0 when no buff of the type is found. Within a user only the first matching buff
		// counts, but the outer loop does not stop, so if several users share the faction the last
		// one with a match wins.
		float retValue = 1.0f;
		if(!CheckGameSceneStaticDataIsNull())
		{
			List<FWUserData_War_Static> userDataList = _gameSceneProperties.UserList;
			if(userDataList != null)
			{
				foreach (var item in userDataList) 
				{
					if(item.faction == faction &&
					   item.listBuff != null &&
					   item.listBuff.Count > 0)
					{
						foreach (var propItem in item.listBuff) 
						{
							if(propItem.type == ((int)type))
							{
								retValue = propItem.GetPropsValue();
								break;
							}
						}
					}
				}
			}
		}
		
		return retValue;
	}
	
	public float GetTowerAttackDistance( FWUIFactionColor faction, BuildType buildType, int towerLevel)
	{
		// 350 is the fallback distance; the configured or fallback value is then multiplied by
		// ScreenScale in both cases.
		float attackDistance = 350f;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, buildType);
		
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			
			// towerLevel is 1-based: level 3 reads AttackArea[2] and needs at least three entries,
			// and a higher level than the list covers keeps the default.
			if (item.AttackArea.Count - 1 >= towerLevel - 1)
			{
				attackDistance = item.AttackArea[towerLevel - 1];
			}
		}
		
		attackDistance *= AdjustScreenHandler.ScreenScale;
		
		return attackDistance;
	}
	
	public int GetTowerFireRate( FWUIFactionColor faction, BuildType buildType, int towerLevel)
	{
		// Same 1-based lookup as the attack distance but into AttackSpeed, with 0 as the fallback
		// and no screen scaling.
		int fireRate = 0;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, buildType);
		
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			
			if (item.AttackSpeed.Count - 1 >= towerLevel - 1)
			{
				fireRate = item.AttackSpeed[towerLevel - 1];
			}
		}
		
		return fireRate;
	}
	
	public int GetTechnologyTowerAttackAddition(FWUIFactionColor faction, FWUITowerLevel level)
	{
		// Enum values above 2 become TowerLevel_3; the enum's integer value is then used directly
		// as the index into the faction's smithery AttackAddition list, and an index past the list
		// returns 0.
		level = (int)level > 2 ? FWUITowerLevel.TowerLevel_3 : level;
		int retValue = 0;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, BuildType.smithery);
		
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			
			if (item.AttackAddition.Count > (int)level)
			{
				retValue = item.AttackAddition[(int)level];
			}
		}
		
		return retValue;
	}
	
	public int GetTechnologyTowerAttackTotalAddition(FWUIFactionColor faction, FWUIFactionColor friendlyFaction,
		List<GameObject> myTowers, List<GameObject> friendlyTowers)
	{
		int retValue = 0;
		// The cap is three times the TowerLevel_1 addition of this faction's smithery. Own
		// technology towers are summed first; friendly ones are added only while the sum is under
		// the cap and a friendly faction is given, and the result is clamped. Example: a level-1
		// addition of 5 gives a cap of 15; own towers worth 5 and 10 reach 15, so friendly towers
		// are skipped and 15 is returned.
		int maxAttackAddition = GetTechnologyTowerAttackAddition(faction, FWUITowerLevel.TowerLevel_1) * 3;
		
		if(myTowers != null && myTowers.Count > 0)
		{
			foreach (var trans in myTowers) 
			{
				// Every GameObject in the list must carry a TowerEntity; each tower's addition is
				// looked up with its own faction and level.
				FWTower_Dynamic towerInfo = trans.GetComponent<TowerEntity>().towerInfo;
				if(towerInfo.faction == faction && 
				   towerInfo.type == FWUITowerType.TechnologyTower)
				{
					retValue += GetTechnologyTowerAttackAddition(towerInfo.faction,towerInfo.level);
				}
			}
		}
		
		if(retValue < maxAttackAddition)
		{
			if(friendlyFaction != FWUIFactionColor.Colourless)
			{
				if(friendlyTowers != null && friendlyTowers.Count > 0)
				{
					foreach (var tran in friendlyTowers) 
					{
						FWTower_Dynamic towerInfo = tran.GetComponent<TowerEntity>().towerInfo;
						if(towerInfo.faction == friendlyFaction && 
						   towerInfo.type == FWUITowerType.TechnologyTower)
						{
							retValue += GetTechnologyTowerAttackAddition(towerInfo.faction, towerInfo.level);
						}
					}
				}
			}
		}
		
		retValue = retValue < maxAttackAddition ? retValue : maxAttackAddition;
		return retValue;
	}
	
	public int GetTechnologyTowerDefenseAddition(FWUIFactionColor faction, FWUITowerLevel level)
	{
		// Same clamping and indexing as the attack addition, reading DefenseAddition instead.
		level = (int)level > 2 ? FWUITowerLevel.TowerLevel_3 : level;
		int retValue = 0;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, BuildType.smithery);
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			
			if (item.DefenseAddition.Count > (int)level)
			{
				retValue = item.DefenseAddition[(int)level];
			}
		}

		return retValue;
	}
	
	public int GetTechnologyTowerDefenseTotalAddition(FWUIFactionColor faction, FWUIFactionColor friendlyFaction,
		List<GameObject> myTowers, List<GameObject> friendlyTowers)
	{
		int retValue = 0;
		// Same cap, order and clamping as the attack total, using the defense additions.
		int maxDefenseAddition = GetTechnologyTowerDefenseAddition(faction, FWUITowerLevel.TowerLevel_1) * 3;
		
		if(myTowers != null && myTowers.Count > 0)
		{
			foreach (var trans in myTowers) 
			{
				FWTower_Dynamic towerInfo = trans.GetComponent<TowerEntity>().towerInfo;
				if(towerInfo.faction == faction && 
				   towerInfo.type == FWUITowerType.TechnologyTower)
				{
					retValue += GetTechnologyTowerDefenseAddition(towerInfo.faction, towerInfo.level);
				}
			}
		}
		
		if(retValue < maxDefenseAddition)
		{
			if(friendlyFaction != FWUIFactionColor.Colourless)
			{
				if(friendlyTowers != null && friendlyTowers.Count > 0)
				{
					foreach (var trans in friendlyTowers) 
					{
						FWTower_Dynamic towerInfo = trans.GetComponent<TowerEntity>().towerInfo;
						if(towerInfo.faction == friendlyFaction &&
						   towerInfo.type == FWUITowerType.TechnologyTower)
						{
							retValue += GetTechnologyTowerDefenseAddition(towerInfo.faction, towerInfo.level);
						}
					}
				}
			}
		}
		
		retValue = retValue < maxDefenseAddition ? retValue : maxDefenseAddition;
		return retValue;
	}
	
	public int GetTowerAttackBaseValue( FWUIFactionColor faction )
	{
		int retValue = 0;
		// Base values read the faction's barracks index and fall back to 0.
		FWBuildIndex buildIndex = GetBuildingIndexForFaction(faction);
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIndex))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIndex];
			retValue = item.Attack;
		}
		return retValue;
	}
	
	public int GetTowerDefenseBaseValue( FWUIFactionColor faction )
	{
		int retValue = 0;
		FWBuildIndex buildIndex = GetBuildingIndexForFaction(faction);
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIndex))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIndex];
			retValue = item.Defense;
		}
		return retValue;
	}
	
	public float GetTowerUpgradeNeedTime ( FWUIFactionColor faction, BuildType buildType )
	{
		float retValue = 0;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, buildType);
		
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			// The configured value is divided by 1000, so 2500 becomes 2.5.
			retValue = ((float)item.UpgradeNeedTimes) / 1000;
		}
		
		return retValue;
	}
	
	public int GetTowerUpgradeNeedSoldierCount( FWUIFactionColor faction, BuildType buildType,int towerLevel )
	{
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, buildType);
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx)) 
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			// Returns 0 when the list is missing or shorter than the 1-based towerLevel.
			if(item.UpgradeNeedSoldiers != null && 
			   item.UpgradeNeedSoldiers.Count - 1 >= towerLevel - 1)
			{
				int retValue = item.UpgradeNeedSoldiers[towerLevel - 1];
				return retValue;
			}
		}
		return 0;
	}
	
	public  int GetTowerChangeTypeNeedTime ( FWUIFactionColor faction, BuildType buildType )
	{
		// Read from the same per-faction index as the other tower queries, defaulting to 0 when
		// the configuration has no entry.
		int retValue = 0;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, buildType);
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			retValue = item.ChangeTypeNeedTime;
		}
		
		return retValue;
	}
	
	public int GetTowerChangeTypeNeedSoldierCount( FWUIFactionColor faction, BuildType buildType )
	{
		int retValue = 0;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, buildType);
		if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx)) 
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			retValue = item.ChangeTypeNeedSolider;
		}
	
		return retValue;
	}
	
	public int GetTowerMaxSoldierCount ( FWUIFactionColor faction, BuildType buildType, int towerLevel )
	{
		int retValue = 0;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction, buildType);
		// Only a barracks index reads BarracksCaps; any other type keeps 0, which the scaling
		// below leaves at 0.
		if (buildIdx.BuildType == BuildType.barracks &&
		    ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx))
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			if(item.BarracksCaps.Count - 1 >= towerLevel - 1)
			{
				retValue = item.BarracksCaps[towerLevel - 1];
			}
		}
		
		FWUserData_War_Static myUserData = GetUserDataByFaction(faction);
		if(myUserData != null)
		{
			int combatPower = myUserData.CalcTotalCombatPower();
			// combatPower / 300 is integer division before the float cast, so each full 300 adds 4
			// percent. Example: base 100 and power 650 give 2, a coefficient of 0.08 and a result
			// of 108.
			float coefficient = ((float)(combatPower / 300)) * 0.04f;
			retValue = (int)(((float)retValue) * (1.0f + coefficient));
		}
		
		return retValue;
	}
	
	public int GetTowerIncreaseInterval ( FWUIFactionColor faction, BuildType buildType, int towerLevel )
	{
		int retValue = 0;
		FWBuildIndex buildIdx = GetBuildingIndexForFaction(faction,buildType);
		// Like the soldier cap, production timing is only read for a barracks index, with 1-based
		// levels and 0 as the fallback.
		if (buildIdx.BuildType == BuildType.barracks &&
		    ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(buildIdx)) 
		{
			BuildLevelAttribute item = ConfigurationManager.Instance.BuildConfig.BuildingConfig[buildIdx];
			
			if(item.ProduceSpeed.Count - 1 >= towerLevel - 1)
			{
				retValue = item.ProduceSpeed[towerLevel - 1];
			}
		}
		return retValue;
	}
	
	public FWTower_Static GetTowerDataById( int towerId )
	{
		// Linear search of the cached map, so this returns null until GetMapInfo has loaded one.
		if(!CheckGameSceneStaticDataIsNull())
		{
			if(_gameSceneProperties.MapInfo != null)
			{
				foreach (var item in _gameSceneProperties.MapInfo.towerList) 
				{
					if(item.id == towerId)
						return item;
				}
			}
		}
		return null;
	}
	
	public List<FWTower_Static> GetSpecialTowerDataListInCurrentMode()
	{
		// Score mode collects score towers and Seize mode collects seize towers; any other mode,
		// or no cached map, gives an empty list.
		List<FWTower_Static> retValue = new List<FWTower_Static>();
		if(!CheckGameSceneStaticDataIsNull())
		{
			if(_gameSceneProperties.MapInfo != null)
			{
				foreach (var item in _gameSceneProperties.MapInfo.towerList) 
				{
					if((_gameSceneProperties.GameMode == FWUIGameMode.Score && item.IsModeScore()) ||
					   (_gameSceneProperties.GameMode == FWUIGameMode.Seize && item.IsModeSeize()))
					{
						retValue.Add(item);
					}
				}
			}
		}
		return retValue;
	}
	
	/// <summary>
	/// 根据阵营获取气泡锚点位置
	/// </summary>
	/// <returns>The user anchor by faction.</returns>
	/// <param name="faction">Faction.</param>
	public TextAnchor GetUserAnchorByFaction( FWUIFactionColor faction )
	{
		if(!CheckGameSceneStaticDataIsNull())
		{
			// Needs a cached map whenever properties exist. The corners span twice the map width
			// and height, and the answer names the opposite vertical side of the nearest corner.
			// No home tower or no properties gives UpperLeft.
			Vector2 vTopLeft = new Vector2 (0.0f, 0.0f);
			Vector2 vTopRight = new Vector2 ((float)(_gameSceneProperties.MapInfo.width * 2), 0.0f);
			
			Vector2 vBottomLeft = new Vector2 (0.0f, (float)(_gameSceneProperties.MapInfo.height * 2));
			Vector2 vBottomRight = new Vector2 ((float)(_gameSceneProperties.MapInfo.width * 2), (float)(_gameSceneProperties.MapInfo.height * 2));
			
			FWTower_Static towerInfo = GetHomeTowerDataByFaction(faction);
			
			if(towerInfo != null)
			{
				Vector2 vHome = new Vector2(towerInfo.position.x,towerInfo.position.y);
				
				// Corners are tried as top-left, bottom-left, top-right, bottom-right with strict
				// less-than, so ties keep the earlier one. Example: width 10, height 8, home at
				// (18, 2) gives distances of about 18.1, 22.8, 2.8 and 14.1, so top-right wins and
				// LowerRight is returned.
				float fMin = Vector2.Distance(vHome,vTopLeft);
				TextAnchor Anchor = TextAnchor.LowerLeft;
				
				float tempDis = Vector2.Distance(vHome,vBottomLeft);
				if(tempDis<fMin)
				{
					fMin = tempDis;
					Anchor = TextAnchor.UpperLeft;
				}
				
				tempDis = Vector2.Distance(vHome,vTopRight);
				if(tempDis<fMin)
				{
					fMin = tempDis;
					Anchor = TextAnchor.LowerRight;
				}
				
				tempDis = Vector2.Distance(vHome,vBottomRight);
				if(tempDis < fMin)
				{
					Anchor = TextAnchor.UpperRight;
				}	
				
				return Anchor;
			}
		}
		
		return TextAnchor.UpperLeft;
	}
	
	public bool CheckGameSceneStaticDataIsNull ()
	{
		return _gameSceneProperties == null;
	}
	
	public void ClearData()
	{
		// Also drops the cached map; getters fall back to defaults and the next setter starts a
		// fresh object.
		_gameSceneProperties = null;
	}
	
	private FWTower_Static GetHomeTowerDataByFaction( FWUIFactionColor faction )
	{
		// The first tower of the faction flagged bHome, or null without a cached map.
		if(!CheckGameSceneStaticDataIsNull())
		{
			if(_gameSceneProperties.MapInfo != null)
			{
				foreach (var item in _gameSceneProperties.MapInfo.towerList) 
				{
					if(item.faction == faction && 
					   item.bHome)
						return item;
				}
			}
		}
		return null;
	}
	
	private string GetMapName(int mapId)
	{
		// Uses the mapId argument, not the stored MapId. Id 7 gives PVP_0007 or PVE_Level_007; any
		// other game type gives an empty string, which makes GetMapInfo report null.
		if(!CheckGameSceneStaticDataIsNull())
		{
			if(_gameSceneProperties.GameType == FWUIGameType.PVP)
			{
				string mapName = _gameSceneProperties.GameType.ToString();
				mapName += "_";
				mapName += mapId.ToString("0000");
				
				Logs.Log(mapName);
				return mapName;
			}
			else if(_gameSceneProperties.GameType == FWUIGameType.PVE)
			{
				string mapName = _gameSceneProperties.GameType.ToString();
				mapName += "_Level_";
				mapName += mapId.ToString("D3");
				
				Logs.Log(mapName);
				return mapName;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Null until a setter runs and again after ClearData; most methods test it before reading.
	/// </summary>
	private IxleMexSceneProperties _gameSceneProperties;
}
