/*
 * Holds the match state and wires player input, local tower actions and server replies together
 * through Messenger events. Awake takes the shared TowersManager instance and builds a separate
 * ArmyManager object, and PreparePlay, StartPlaying, EndingGame and EndGame are meant to run in
 * that order for each match. A player action arrives as a UserAction_* event, passes CanOperation
 * and the Playing check, becomes a TowerAction_* event, and is then sent to PVEServer in PVE or
 * broadcast as a U2G_* event otherwise. A G2U_* reply finds its tower by id and is applied through
 * TowersManager whatever the match state. Almost every number is read on demand from the scene
 * properties service of the "GameController" object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FWProtoPackage;

/// <summary>
/// Base of the PVE and PVP battle managers: owns the tower and army managers and the match state,
/// loads the map, answers the per-faction numbers from the scene properties, and turns the towers'
/// actions into server requests (PVEServer in the campaign, U2G_Tower* events in PVP) and the
/// server's G2U_Tower* replies into tower changes.
/// </summary>
public class WarManager : MonoBehaviour
{
    // Shares of a tower's soldiers sent by one dispatch.
    public static float DISPATCH_PERCENT_L1 = 0.25f;
    /// <summary>
    /// The default share of dispatchPercent: a tower of 9 soldiers sends (int)(9 * 0.5) = 4.
    /// </summary>
    public static float DISPATCH_PERCENT_L2 = 0.5f;
    /// <summary>
    /// Sends the whole garrison; even at this share the count is truncated to an int before it is
    /// sent.
    /// </summary>
    public static float DISPATCH_PERCENT_L3 = 1.0f;

    /// <summary>
    /// Copied from the static when the manager is created, so changing DISPATCH_PERCENT_L2 later
    /// leaves existing managers on their old share; OnUserActionDispatch is its only reader here.
    /// </summary>
    public float dispatchPercent = DISPATCH_PERCENT_L2;

    /// <summary>
    /// The shared tower manager; PreparePlay gives it this manager as its warManager before any
    /// tower event is handled.
    /// </summary>
    protected TowersManager _towersManager;
    /// <summary>
    /// A root object holding the ArmyManager component; it is not parented to this object, so
    /// DestroySelf and OnDestroy destroy it explicitly.
    /// </summary>
    protected GameObject _armyManager;
    protected GameObject _resultWindowObj;
    /// <summary>
    /// Exists only between PreparePlay and EndGame; PreparePlay creates it when it is null and
    /// EndGame destroys it and clears the field.
    /// </summary>
    private GameObject _fingerAction;
    /// <summary>
    /// Dispatch, upgrade and change-type requests are dropped unless this is Playing; server
    /// replies ignore it.
    /// </summary>
    protected FWUIGameState gameState = FWUIGameState.End;
    /// <summary>
    /// Searched by GetUserData_D; while it is null every lookup through it returns null.
    /// </summary>
    protected List<FWUserData_War_Dynamic> listUsers;

    /// <summary>
    /// Keeps registration idempotent: a second PreparePlay adds no duplicate listeners, and
    /// EndGame, DestroySelf and OnDestroy can all unregister without removing anything twice.
    /// </summary>
    private bool _towerEventsRegistered;

    /// <summary>
    /// While a newbie guide runs, the operations it allows; Null when no guide limits them.
    /// </summary>
    public OperationLevel OperationForceGuideControlLevel { get; set; }

    /// <summary>
    /// Searched for on every access rather than cached; callers in this class use the result
    /// without a null check, so the GameController object must be in the scene.
    /// </summary>
    protected FWIGameScenePropertiesService GameScenePropertiesService
    {
        get
        {
            GameObject gameControllerObj = GameObject.Find("GameController");
            if (gameControllerObj == null || gameControllerObj.GetComponent<GameController>() == null)
            {
                return null;
            }
            // The service is obtained from the properties pool each time, so it always reflects
            // the pool's current service.
            return gameControllerObj.GetComponent<GameController>().PropertiesPoolService.GameScenePropertiesService();
        }
    }

    public virtual void Awake()
    {
        _towersManager = TowersManager.GetInstance();
        _armyManager = new GameObject("ArmyManager");
        // Gives the army manager its back reference at once, before any match starts.
        _armyManager.AddComponent<ArmyManager>().warManager = this;
    }

    public virtual void Start()
    {
    }

    #region match flow
    /// <summary>
    /// Clears the match data of the last game, its map included, keeping the kind of game; the
    /// subclass sets the new game's properties after it.
    /// </summary>
    public virtual void ResetStates()
    {
        gameState = FWUIGameState.End;
        // Dropping the guide limit makes CanOperation fall back to the level's operation level
        // until a guide sets it again.
        OperationForceGuideControlLevel = OperationLevel.Null;
        // The type is read before ClearData and written back after it.
        FWUIGameType gameType = GameScenePropertiesService.GetGameType();
        GameScenePropertiesService.ClearData();
        GameScenePropertiesService.SetGameType(gameType);
    }

    public virtual void MatchingGame()
    {
        // Matching is done by the game gate; the battle has nothing to set up yet.
    }

    /// <summary>
    /// Readies the battle before the map loads: the armies' path table, the tower manager, the
    /// tower events and the player's finger actions.
    /// </summary>
    public virtual void PreparePlay()
    {
        // Runs for every match, so the path table is rebuilt before the new map's armies need it.
        FWPathConfig.Init();
        // Must be set before the map loads, since the tower manager reaches back through this
        // field.
        _towersManager.warManager = this;
        RegisterTowerEvents();
        // A match that calls PreparePlay twice keeps its single finger-action object.
        if (_fingerAction == null)
        {
            _fingerAction = new GameObject("FingerAction");
            _fingerAction.AddComponent<FingerActionController>();
        }
    }

    public virtual void StartPlaying()
    {
        // From here on, tower actions pass the Playing checks in the TowerAction_* and change-type
        // handlers.
        gameState = FWUIGameState.Playing;
    }

    public virtual void EndingGame()
    {
        // Ending already blocks new player actions, but G2U_* replies still change towers, because
        // their handlers do not check the state.
        gameState = FWUIGameState.Ending;
    }

    /// <summary>
    /// Removes the armies, towers, obstacles and finger actions of the match and leaves the game unpaused.
    /// </summary>
    public virtual void EndGame()
    {
        gameState = FWUIGameState.End;
        // Listeners go before the towers and armies are destroyed, so no late reply or action
        // reaches an object being removed.
        UnRegisterTowerEvents();
        if (_armyManager != null)
        {
            _armyManager.GetComponent<ArmyManager>().DestroyAllArmys();
        }
        _towersManager.DestroyAllTowers();
        // Obstacle colliders belong to the map, so they are cleared with the towers.
        CollidersManager.GetInstance().ClearColliders();
        Destroy(_fingerAction);
        _fingerAction = null;
        // Restores a time scale of 1 in case the match ended while a campaign level was paused.
        PauseGame(false);
    }

    public virtual void DestroySelf()
    {
        // Unlike EndGame this leaves the towers alone and only tears down the army manager.
        UnRegisterTowerEvents();
        if (_armyManager != null)
        {
            _armyManager.GetComponent<ArmyManager>().DestroySelf();
            Destroy(_armyManager);
            // After this GetArmysManager returns null, and the soldier counts then come from the
            // towers alone.
            _armyManager = null;
        }
    }

    private void OnDestroy()
    {
        // Unity calls this when the object is destroyed; unregistering keeps Messenger from
        // holding handlers of a dead manager.
        UnRegisterTowerEvents();
        if (_armyManager != null)
        {
            Destroy(_armyManager);
        }
    }

    /// <summary>
    /// Stops the clock of a campaign level; a PVP match goes on with the other players, so its
    /// clock runs on (its countdown and result window wait on it while "paused").
    /// </summary>
    public void PauseGame(bool pause)
    {
        // Read as (pause && type != PVP) ? 0 : 1: pausing a PVE, GAME_LEVEL or SinglePVP game
        // stops time, pausing PVP leaves it at 1, and unpausing always sets 1.
        Time.timeScale = pause && GetGameType() != FWUIGameType.PVP ? 0f : 1f;
    }

    /// <summary>
    /// Loads the map of mapId through the scene properties, builds its towers and obstacles, then
    /// calls loadCompleted. A map that cannot be loaded builds nothing.
    /// </summary>
    public void LoadMapInfo(int mapId, Action loadCompleted)
    {
        // The id is stored first so that the service and GetMapId see the new map while it loads.
        GameScenePropertiesService.SetMapId(mapId);
        GameScenePropertiesService.GetMapInfo(map =>
        {
            if (map != null)
            {
                LevelManager.GetInstance().GenerateMap(map);
            }
            else
            {
                Logs.LogError("LoadMapInfo: no map " + mapId);
            }
            // loadCompleted runs whether or not a map was built, so the caller's flow goes on
            // after a failed load.
            if (loadCompleted != null)
            {
                loadCompleted();
            }
        });
    }
    #endregion

    #region queries
    public TowersManager GetTowersManager()
    {
        return _towersManager;
    }

    public ArmyManager GetArmysManager()
    {
        // Null after DestroySelf; CreateArmyfromId dereferences it without a check.
        return _armyManager != null ? _armyManager.GetComponent<ArmyManager>() : null;
    }

    public GameObject CreateArmyfromId(int armyId)
    {
        return GetArmysManager().CreateArmyfromId(armyId);
    }

    public FWUIGameState GetGameState()
    {
        return gameState;
    }

    public FWUIGameType GetGameType()
    {
        // Read from the service each time, so after ResetStates it still gives the kept type.
        return GameScenePropertiesService.GetGameType();
    }

    public FWUIGameMode GetGameMode()
    {
        return GameScenePropertiesService.GetGameMode();
    }

    public FWUIGameTeamMode GetGameTeamMode()
    {
        return GameScenePropertiesService.GetGameTeamMode();
    }

    public int GetMapId()
    {
        return GameScenePropertiesService.GetMapId();
    }

    public FWUIFactionColor GetFaction()
    {
        return GameScenePropertiesService.GetFaction();
    }

    public FWUIFactionColor GetFriendFaction(FWUIFactionColor faction)
    {
        return GameScenePropertiesService.GetFriendlyFaction(faction);
    }

    public bool IsSameGroup(FWUIFactionColor faction)
    {
        return GameScenePropertiesService.IsSameGroup(faction);
    }

    public bool IsSameGroup(FWUIFactionColor faction1, FWUIFactionColor faction2)
    {
        return GameScenePropertiesService.IsSameGroup(faction1, faction2);
    }

    /// <summary>
    /// Operations are limited by a running newbie guide first, then, in the campaign, by the
    /// level's operation level; the levels allow features in rising order.
    /// </summary>
    public bool CanOperation(OperationLevel level)
    {
        // A guide limit applies in every game type, PVP included, and it takes precedence over the
        // level's limit.
        if (OperationForceGuideControlLevel != OperationLevel.Null)
        {
            // Example: with the guide at Upgrade (2), Dispatch (1) passes and TowerChangeType (3)
            // fails.
            return level <= OperationForceGuideControlLevel;
        }
        if (GetGameType() == FWUIGameType.PVE)
        {
            // Example: a level whose operation level is TowerChangeType allows dispatching,
            // upgrading and changing type, but not HideEnemyNum or HideEnemySOS.
            return level <= GameScenePropertiesService.GetOperationLevel();
        }
        // PVP, SinglePVP and GAME_LEVEL games without a guide allow every operation.
        return true;
    }

    public bool CanPlayAudio()
    {
        // A paused campaign level has a time scale of 0 and stays silent; a "paused" PVP match
        // keeps 1 and its sounds play on.
        return gameState == FWUIGameState.Playing && Time.timeScale > 0f;
    }

    protected TextAnchor CalcUserCorner(FWUIFactionColor faction)
    {
        return GameScenePropertiesService.GetUserAnchorByFaction(faction);
    }

    public FWUserData_War_Static GetUserData(int userId)
    {
        return GameScenePropertiesService.GetUserDataByUserId(userId);
    }

    public FWUserData_War_Static GetUserData(FWUIFactionColor faction)
    {
        return GameScenePropertiesService.GetUserDataByFaction(faction);
    }

    public FWUserData_War_Dynamic GetUserData_D(int userId)
    {
        if (listUsers != null)
        {
            // Linear search; the first user with the id wins, and an unknown id falls through to
            // null.
            foreach (FWUserData_War_Dynamic user in listUsers)
            {
                if (user.id == userId)
                {
                    return user;
                }
            }
        }
        return null;
    }

    public FWUserData_War_Dynamic GetUserData_D(FWUIFactionColor faction)
    {
        FWUserData_War_Static user = GetUserData(faction);
        // Goes from faction to static data to user id; a faction without a user gives null.
        return user != null ? GetUserData_D(user.id) : null;
    }

    /// <summary>
    /// The local player's match data.
    /// </summary>
    public FWUserData_War_Dynamic GetUserData_D()
    {
        return GetUserData_D(GetFaction());
    }

    public int GetFactionSoldierCount(FWUIFactionColor faction)
    {
        // Garrisons of the faction's towers plus its soldiers still on the march.
        int count = _towersManager.GetFactionSoldierCount(faction);
        if (GetArmysManager() != null)
        {
            count += GetArmysManager().GetFactionSoldierCount(faction);
        }
        return count;
    }

    public int GetSoldierTotalCount()
    {
        int count = _towersManager.GetSoldierTotalCount();
        if (GetArmysManager() != null)
        {
            count += GetArmysManager().GetSoldierTotalCount();
        }
        return count;
    }

    public FWTower_Static GetTowerById(int towerId)
    {
        return GameScenePropertiesService.GetTowerDataById(towerId);
    }

    public int GetTowerInitSoldierCount(int towerId)
    {
        FWTower_Static tower = GetTowerById(towerId);
        // An unknown tower id counts as 0 starting soldiers.
        return tower != null ? tower.initSoldierCount : 0;
    }

    public List<FWTower_Static> GetSTowersforMode()
    {
        return GameScenePropertiesService.GetSpecialTowerDataListInCurrentMode();
    }
    #endregion

    #region numbers of a faction
    public FWBuildIndex GetBuildingIndexforFaction(FWUIFactionColor faction, BuildType buildType)
    {
        return GameScenePropertiesService.GetBuildingIndexForFaction(faction, buildType);
    }

    public FWUISoldierType GetSoldierType(FWUIFactionColor faction)
    {
        return GameScenePropertiesService.GetSoldierTypeByFaction(faction);
    }

    /// <summary>
    /// The soldiers' level follows the level of the faction's barracks, from 1 to 4.
    /// </summary>
    public FWUISoldierLevel GetSoldierLevel(FWUIFactionColor faction)
    {
        // The faction must have a barracks index, since its Level is read without a null check.
        int level = GetBuildingIndexforFaction(faction, BuildType.barracks).Level;
        // Clamped between the numeric values of SoldierLevel_1 and SoldierLevel_4, so a barracks
        // level below that range gets SoldierLevel_1 and one above it gets SoldierLevel_4.
        return (FWUISoldierLevel)Math.Max((int)FWUISoldierLevel.SoldierLevel_1, Math.Min(level, (int)FWUISoldierLevel.SoldierLevel_4));
    }

    public int GetSoldierSpeed(FWUIFactionColor faction)
    {
        return GameScenePropertiesService.GetSoldierSpeedByFaction(faction);
    }

    public int GetMaxSoldierCount(FWTower_Dynamic tower)
    {
        // tower.type is cast to BuildType, so the tower type numbers must match barracks, turret
        // and smithery.
        return GameScenePropertiesService.GetTowerMaxSoldierCount(tower.faction, (BuildType)tower.type, (int)tower.level);
    }

    public int GetTowerIncrease(FWTower_Dynamic tower)
    {
        return GameScenePropertiesService.GetTowerIncreaseInterval(tower.faction, (BuildType)tower.type, (int)tower.level);
    }

    public float GetFireRate(FWTower_Dynamic tower)
    {
        return GameScenePropertiesService.GetTowerFireRate(tower.faction, (BuildType)tower.type, (int)tower.level);
    }

    public float GetTowerAttackDistance(FWTower_Dynamic tower)
    {
        return GameScenePropertiesService.GetTowerAttackDistance(tower.faction, (BuildType)tower.type, (int)tower.level);
    }

    public int GetTowerUpgradeNeedSoldierCount(FWTower_Dynamic tower)
    {
        // Uses the tower's current level, which is the level being left by the upgrade.
        return GameScenePropertiesService.GetTowerUpgradeNeedSoldierCount(tower.faction, (BuildType)tower.type, (int)tower.level);
    }

    public int GetTowerChangeTypeNeedSoldierCount(FWTower_Dynamic tower)
    {
        return GameScenePropertiesService.GetTowerChangeTypeNeedSoldierCount(tower.faction, (BuildType)tower.type);
    }

    public float GetTowerAttackValue(FWUIFactionColor faction)
    {
        return GameScenePropertiesService.GetTowerAttackBaseValue(faction);
    }

    public int GetTowerDefenseValue(FWUIFactionColor faction)
    {
        return GameScenePropertiesService.GetTowerDefenseBaseValue(faction);
    }

    public int GetTowerAttackTechnologyValue(FWUIFactionColor faction, FWUITowerLevel level)
    {
        return GameScenePropertiesService.GetTechnologyTowerAttackAddition(faction, level);
    }

    public int GetTowerDefenseTechnologyValue(FWUIFactionColor faction, FWUITowerLevel level)
    {
        return GameScenePropertiesService.GetTechnologyTowerDefenseAddition(faction, level);
    }

    /// <summary>
    /// The cap of the technology bonus: three level-1 technology towers.
    /// </summary>
    public float GetTowerMaxAttackAdditionforTechnology(FWUIFactionColor faction)
    {
        // Example: if one level-1 technology tower adds 5 attack, the cap is 15.
        return GameScenePropertiesService.GetTechnologyTowerAttackAddition(faction, FWUITowerLevel.TowerLevel_1) * 3;
    }

    public int GetTowerMaxDefenseAdditionforTechnology(FWUIFactionColor faction)
    {
        // The same cap for defense, kept in int: a level-1 defense addition of 4 caps at 12.
        return GameScenePropertiesService.GetTechnologyTowerDefenseAddition(faction, FWUITowerLevel.TowerLevel_1) * 3;
    }

    public List<FWBuffBase> GetBuildingBuffListforFaction(FWUIFactionColor faction, BuildType buildType)
    {
        return FWBuffFactory.Instance.CreateBuff(GetBuildingIndexforFaction(faction, buildType));
    }

    /// <summary>
    /// The buffs of the potions the faction's player brings into the match.
    /// </summary>
    public List<FWBuffBase> GetPotionBuffListforFaction(FWUIFactionColor faction)
    {
        List<UIPropsType> potionList = new List<UIPropsType>();
        FWUserData_War_Static user = GetUserData(faction);
        if (user != null && user.listBuff != null)
        {
            foreach (UIPropsItem item in user.listBuff)
            {
                // Items with a count of 0 are skipped, and an item with a count of 3 still adds
                // its type once.
                if (item.count > 0)
                {
                    potionList.Add((UIPropsType)item.type);
                }
            }
        }
        // A faction without a user or potion list still gets CreateBuff called with an empty list.
        return FWBuffFactory.Instance.CreateBuff(potionList);
    }

    /// <summary>
    /// Shows each faction's technology towers on the players' icons.
    /// </summary>
    public void RefreshTechnologyValue(Dictionary<FWUIFactionColor, List<GameObject>> technologyTowers)
    {
        FWPlayersIconsMgr.Instance.UpdateBuffs(technologyTowers);
    }
    #endregion

    #region armies entering towers
    /// <summary>
    /// A row that reached its target tower joins it: friendly soldiers add to the garrison, enemy
    /// soldiers kill defenders in the ratio of the row's attack to the tower's defense.
    /// </summary>
    public void EnterRow(FWUIArmy armyInfo, GameObject row)
    {
        // A row whose army has no target tower is dropped without touching any tower.
        if (armyInfo.targetTower == null)
        {
            return;
        }
        TowerEntity tower = armyInfo.targetTower.GetComponent<TowerEntity>();
        SoldierRowController rowController = row.GetComponent<SoldierRowController>();
        // The row's strength is its soldier dictionary's size; a missing dictionary counts as
        // zero, and such a row changes nothing.
        int count = rowController.SoldierRowInfo.soldierDic != null ? rowController.SoldierRowInfo.soldierDic.Count : 0;
        if (tower == null || count <= 0)
        {
            return;
        }
        // Called for friends and foes alike, before the garrison count changes.
        tower.EnterSoldiers(armyInfo.faction, count);
        // Same group includes allied factions, so a friend's soldiers join the garrison instead of
        // fighting it.
        if (IsSameGroup(armyInfo.faction, tower.towerInfo.faction))
        {
            tower.ChangeSoldierCount(count, armyInfo.faction, true);
        }
        else
        {
            float attack = rowController.GetWarAttack();
            float defense = tower.GetWarDefense();
            // Example: 10 soldiers, attack 3, defense 4 kill ceil(7.5) = 8 defenders; attack 6
            // kills 15. If either value is 0 or less, each soldier kills one.
            int killed = (attack > 0f && defense > 0f) ? (int)Math.Ceiling(count * attack / defense) : count;
            tower.ChangeSoldierCount(-killed, armyInfo.faction, true);
        }
    }
    #endregion

    #region tower actions and server replies
    private void RegisterTowerEvents()
    {
        if (_towerEventsRegistered)
        {
            return;
        }
        // The flag is set first, so the whole block runs at most once until UnRegisterTowerEvents
        // clears it.
        _towerEventsRegistered = true;
        // Local tower actions; each AddListener here has a RemoveListener below with the same type
        // arguments and handler, and a new event needs both lines.
        Messenger.AddListener<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, OnTowerActionDispatch);
        Messenger.AddListener<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_AddRow, OnTowerActionAddRow);
        Messenger.AddListener<int, FWUITowerLevel, BasicTower, TowerUpgradeAnimationState>(FWEventType.TowerAction_Upgrade, OnTowerActionUpgrade);
        Messenger.AddListener<FWTower_Dynamic>(FWEventType.TowerAction_Sync, OnTowerActionSync);
        Messenger.AddListener<int, List<FWUIBasicArmy>, BasicTower>(FWEventType.TowerAction_Attack, OnTowerActionAttack);

        // Server replies, applied to towers by id.
        Messenger.AddListener<int, List<FWUIDispatchInfo>>(FWEventType.G2U_TowerDispatchArmy, OnTowerDispatchArmy);
        Messenger.AddListener<int, int, FWUITowerLevel, TowerUpgradeAnimationState>(FWEventType.G2U_TowerUpgrade, OnTowerUpgrade);
        Messenger.AddListener<int, int, FWUITowerType, TowerChangeTypeAnimationState>(FWEventType.G2U_TowerChangeType, OnTowerChangeType);
        Messenger.AddListener<int, int, List<BasicArmy>>(FWEventType.G2U_TowerAttack, OnTowerAttack);
        Messenger.AddListener<int, int, FWUITowerType, FWUITowerLevel, FWUIFactionColor, int>(FWEventType.G2U_TowerSync, OnTowerSync);

        // Player input, checked here before it becomes a tower action.
        Messenger.AddListener<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, OnUserActionDispatch);
        Messenger.AddListener<List<FWUIDispatchInfo>>(FWEventType.UserAction_DispatchInfo, OnUserActionDispatchInfo);
        Messenger.AddListener<GameObject>(FWEventType.UserAction_Upgrade, OnUserActionUpgrade);
        Messenger.AddListener<GameObject, FWUITowerType>(FWEventType.UserAction_ChangeType, OnUserActionChangeType);
    }

    private void UnRegisterTowerEvents()
    {
        if (!_towerEventsRegistered)
        {
            return;
        }
        _towerEventsRegistered = false;
        // Mirrors RegisterTowerEvents one for one.
        Messenger.RemoveListener<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, OnTowerActionDispatch);
        Messenger.RemoveListener<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_AddRow, OnTowerActionAddRow);
        Messenger.RemoveListener<int, FWUITowerLevel, BasicTower, TowerUpgradeAnimationState>(FWEventType.TowerAction_Upgrade, OnTowerActionUpgrade);
        Messenger.RemoveListener<FWTower_Dynamic>(FWEventType.TowerAction_Sync, OnTowerActionSync);
        Messenger.RemoveListener<int, List<FWUIBasicArmy>, BasicTower>(FWEventType.TowerAction_Attack, OnTowerActionAttack);

        Messenger.RemoveListener<int, List<FWUIDispatchInfo>>(FWEventType.G2U_TowerDispatchArmy, OnTowerDispatchArmy);
        Messenger.RemoveListener<int, int, FWUITowerLevel, TowerUpgradeAnimationState>(FWEventType.G2U_TowerUpgrade, OnTowerUpgrade);
        Messenger.RemoveListener<int, int, FWUITowerType, TowerChangeTypeAnimationState>(FWEventType.G2U_TowerChangeType, OnTowerChangeType);
        Messenger.RemoveListener<int, int, List<BasicArmy>>(FWEventType.G2U_TowerAttack, OnTowerAttack);
        Messenger.RemoveListener<int, int, FWUITowerType, FWUITowerLevel, FWUIFactionColor, int>(FWEventType.G2U_TowerSync, OnTowerSync);

        Messenger.RemoveListener<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, OnUserActionDispatch);
        Messenger.RemoveListener<List<FWUIDispatchInfo>>(FWEventType.UserAction_DispatchInfo, OnUserActionDispatchInfo);
        Messenger.RemoveListener<GameObject>(FWEventType.UserAction_Upgrade, OnUserActionUpgrade);
        Messenger.RemoveListener<GameObject, FWUITowerType>(FWEventType.UserAction_ChangeType, OnUserActionChangeType);
    }

    /// <summary>
    /// The player's dispatch (his finger, or the robot playing for him): each source tower sends
    /// the dispatch share of its soldiers to the target.
    /// </summary>
    private void OnUserActionDispatch(List<GameObject> fromTowers, GameObject toTower)
    {
        if (!CanOperation(OperationLevel.Dispatch) || toTower == null)
        {
            return;
        }
        // The target's id is read from its TowerEntity, so the target must carry one.
        int targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
        List<FWUIDispatchInfo> listDispatchInfo = new List<FWUIDispatchInfo>();
        foreach (GameObject fromTower in fromTowers)
        {
            FWTower_Dynamic towerInfo = fromTower.GetComponent<TowerEntity>().towerInfo;
            // A source tower that is also the target is left out of the dispatch.
            if (towerInfo.id != targetTowerId)
            {
                // The count is truncated: a tower of 3 at a 0.25 share gives 0, and
                // OnTowerActionDispatch later drops that entry.
                listDispatchInfo.Add(new FWUIDispatchInfo { fromTowerId = towerInfo.id, targetTowerId = targetTowerId, dispatchCount = (int)(towerInfo.soldierCount * dispatchPercent) });
            }
        }
        OnUserActionDispatchInfo(listDispatchInfo);
    }

    private void OnUserActionDispatchInfo(List<FWUIDispatchInfo> listDispatchInfo)
    {
        // Sent with tower id 0 and no sync tower; in PVP the id is replaced by the first source
        // tower's id.
        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, listDispatchInfo, null);
    }

    private void OnUserActionUpgrade(GameObject tower)
    {
        // The state is not checked here; OnTowerActionUpgrade drops the request unless the match
        // is Playing.
        if (CanOperation(OperationLevel.Upgrade) && _towersManager.CanUpgrade(tower))
        {
            FWTower_Dynamic towerInfo = tower.GetComponent<TowerEntity>().towerInfo;
            TowerUpgradeAnimationState state = GetGameType() == FWUIGameType.PVE ? TowerUpgradeAnimationState.PVE : TowerUpgradeAnimationState.PVP_Start;
            // The requested level is the current level plus one, and every type but PVE uses
            // PVP_Start.
            Messenger.Broadcast<int, FWUITowerLevel, BasicTower, TowerUpgradeAnimationState>(FWEventType.TowerAction_Upgrade, towerInfo.id, towerInfo.level + 1, towerInfo.GetBasicTower(), state);
        }
    }

    private void OnUserActionChangeType(GameObject tower, FWUITowerType type)
    {
        // Changing type skips the TowerAction_ step, so the Playing check is made here.
        if (gameState != FWUIGameState.Playing || !CanOperation(OperationLevel.TowerChangeType) || !_towersManager.CanChangeType(tower))
        {
            return;
        }
        FWTower_Dynamic towerInfo = tower.GetComponent<TowerEntity>().towerInfo;
        if (GetGameType() == FWUIGameType.PVE)
        {
            PVEServer.GetInstance().TowerChangeType(towerInfo.id, type);
        }
        else
        {
            Messenger.Broadcast<int, FWUITowerType, BasicTower>(FWEventType.U2G_TowerChangeType, towerInfo.id, type, towerInfo.GetBasicTower());
        }
    }

    /// <summary>
    /// Gives each dispatch the army id and faction of its source tower; a tower still massing an
    /// army for the same target sends nothing new there.
    /// </summary>
    private void OnTowerActionDispatch(int towerId, List<FWUIDispatchInfo> listDispatchInfo, BasicTower syncTower)
    {
        // Dispatches that arrive while the match is Ending or End are dropped whole.
        if (gameState != FWUIGameState.Playing || listDispatchInfo == null)
        {
            return;
        }
        List<FWUIDispatchInfo> listSend = new List<FWUIDispatchInfo>();
        foreach (FWUIDispatchInfo info in listDispatchInfo)
        {
            GameObject fromTower = _towersManager.GetTowerById(info.fromTowerId);
            // Entries for unknown source towers or with no soldiers to send are skipped.
            if (fromTower == null || info.dispatchCount <= 0)
            {
                continue;
            }
            TowerEntity fromEntity = fromTower.GetComponent<TowerEntity>();
            // The entries are objects changed in place, so the caller's list also gets the faction
            // and army id.
            info.armyFaction = fromEntity.towerInfo.faction;
            info.armyId = fromEntity.CreateArmyId(info.targetTowerId);
            // An army id of 0 or less means the tower sends nothing new for this target.
            if (info.armyId > 0)
            {
                listSend.Add(info);
            }
        }
        // When every entry was filtered out, nothing is sent to the server.
        if (listSend.Count == 0)
        {
            return;
        }
        if (GetGameType() == FWUIGameType.PVE)
        {
            PVEServer.GetInstance().TowerDispatchArmy(towerId, listSend);
        }
        else
        {
            // The gate's players drop a tower event without a tower: one the caller leaves unnamed (0) goes under its first source tower.
            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.U2G_TowerDispatchArmy, towerId > 0 ? towerId : listSend[0].fromTowerId, listSend, syncTower);
        }
    }

    /// <summary>
    /// Rows added to a massing army are already on the field here; in PVP the other players learn of
    /// them through the tower's sync.
    /// </summary>
    private void OnTowerActionAddRow(int towerId, List<FWUIDispatchInfo> listDispatchInfo, BasicTower syncTower)
    {
        // Only PVP with a sync tower sends anything; in other games the added rows stay local.
        if (GetGameType() == FWUIGameType.PVP && syncTower != null)
        {
            Messenger.Broadcast<BasicTower>(FWEventType.U2G_TowerSync, syncTower);
        }
    }

    private void OnTowerActionUpgrade(int towerId, FWUITowerLevel level, BasicTower syncTower, TowerUpgradeAnimationState state)
    {
        // Upgrades requested while the match is not Playing go nowhere.
        if (gameState != FWUIGameState.Playing)
        {
            return;
        }
        if (GetGameType() == FWUIGameType.PVE)
        {
            PVEServer.GetInstance().TowerUpgrade(towerId, level);
        }
        else
        {
            Messenger.Broadcast<int, FWUITowerLevel, BasicTower>(FWEventType.U2G_TowerUpgrade, towerId, level, syncTower);
        }
    }

    private void OnTowerActionSync(FWTower_Dynamic towerInfo)
    {
        // Other game types keep tower syncs local.
        if (GetGameType() == FWUIGameType.PVP)
        {
            Messenger.Broadcast<BasicTower>(FWEventType.U2G_TowerSync, towerInfo.GetBasicTower());
        }
    }

    /// <summary>
    /// A tower's shots are played where it fires; in PVP they are sent to the other players too.
    /// </summary>
    private void OnTowerActionAttack(int towerId, List<FWUIBasicArmy> listArmy, BasicTower syncTower)
    {
        if (GetGameType() == FWUIGameType.PVP)
        {
            // The UI armies are converted to protocol armies; OnTowerAttack converts them back on
            // arrival.
            Messenger.Broadcast<int, List<BasicArmy>, BasicTower>(FWEventType.U2G_TowerAttack, towerId, _towersManager.ConvertUIArmytoProto(listArmy), syncTower);
        }
    }

    private void OnTowerDispatchArmy(int occurrenceTime, List<FWUIDispatchInfo> listDispatchInfo)
    {
        // The server's occurrence time is passed on with the whole dispatch list.
        _towersManager.TowerDispatchArmys(listDispatchInfo, occurrenceTime);
    }

    private void OnTowerUpgrade(int towerId, int occurrenceTime, FWUITowerLevel level, TowerUpgradeAnimationState state)
    {
        GameObject tower = _towersManager.GetTowerById(towerId);
        // Replies naming a tower no longer on the map are ignored, as in the other G2U handlers.
        if (tower == null)
        {
            return;
        }
        FWTower_Dynamic towerInfo = tower.GetComponent<TowerEntity>().towerInfo;
        int needCount = GetTowerUpgradeNeedSoldierCount(towerInfo);
        float upgradeTime = GameScenePropertiesService.GetTowerUpgradeNeedTime(towerInfo.faction, (BuildType)towerInfo.type);
        _towersManager.TowerUpgrade(tower, level, occurrenceTime, needCount, upgradeTime, state);
    }

    private void OnTowerChangeType(int towerId, int occurrenceTime, FWUITowerType type, TowerChangeTypeAnimationState state)
    {
        GameObject tower = _towersManager.GetTowerById(towerId);
        if (tower == null)
        {
            return;
        }
        FWTower_Dynamic towerInfo = tower.GetComponent<TowerEntity>().towerInfo;
        int needCount = GetTowerChangeTypeNeedSoldierCount(towerInfo);
        // The configured change time is scaled down by 1000 before use: 2500 becomes 2.5.
        float changeTime = GameScenePropertiesService.GetTowerChangeTypeNeedTime(towerInfo.faction, (BuildType)towerInfo.type) / 1000f;
        _towersManager.TowerChangeType(tower, type, occurrenceTime, needCount, changeTime, state);
    }

    private void OnTowerAttack(int towerId, int occurrenceTime, List<BasicArmy> listArmy)
    {
        GameObject tower = _towersManager.GetTowerById(towerId);
        if (tower != null)
        {
            _towersManager.TowerAttack(tower, _towersManager.ConvertProtoArmytoUI(listArmy));
        }
    }

    private void OnTowerSync(int towerId, int occurrenceTime, FWUITowerType type, FWUITowerLevel level, FWUIFactionColor faction, int soldierCount)
    {
        GameObject tower = _towersManager.GetTowerById(towerId);
        if (tower != null)
        {
            // Overwrites type, level, faction and soldier count at once with the server's values.
            _towersManager.TowerSyncAll(tower, type, level, faction, soldierCount);
        }
    }
    #endregion
}
