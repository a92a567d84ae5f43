/*
 * Represents one map building in a tower-war match: it tracks the tower's owner, type, level and
 * garrison, turns buff events into combat numbers, sends soldiers out as armies, and keeps the
 * sprites and effects in step with that state. Awake subscribes every handler to the global
 * Messenger, and each handler ignores events meant for another tower's id. Start builds the
 * dispatch collections and then runs InitTower, which places the object, works out production and
 * builds the view. Faction, type and level changes each remove all buffs, recompute production and
 * looks, and rebuild buffs through InitBuff. Several methods set and clear the flag bits in
 * towerInfo.state (Fighting, Dispatching, Upgrading, ChangTyping, Sinking), so those bits are the
 * coordination point between them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TowerEntity : FWBaseGameEntity
{
    /// <summary>
    /// Backing store for towerInfo, the live tower record: faction, type, level, soldierCount and
    /// the state flag bits. Nearly every method reads or writes it, so it must be set before Start
    /// runs.
    /// </summary>
    private FWTower_Dynamic _towerInfo;

    /// <summary>
    /// Sprite-name fragments that GetSpriteName joins with TOWER_UNDERLINE into names of the form
    /// building_&lt;type&gt;_&lt;colour&gt;_page&lt;n&gt;_stage&lt;n&gt;_level&lt;n&gt;. A rune
    /// tower uses building_rune_&lt;colour&gt;_level1 instead.
    /// </summary>
    private static string TOWER_NAME_BUILDING = "building";
    private static string TOWER_NAME_POPOLATION = "barracks";
    private static string TOWER_NAME_ATTACK = "turret";
    private static string TOWER_NAME_TECHNOLOGY = "smithery";
    private static string TOWER_NAME_RUNE = "rune";
    private static string TOWER_NAME_PAGE = "page";
    private static string TOWER_NAME_STAGE = "stage";
    private static string TOWER_COLOR_COLOURLESS = "gray";
    private static string TOWER_COLOR_YELLOW = "yellow";
    private static string TOWER_COLOR_RED = "red";
    private static string TOWER_COLOR_BLUE = "blue";
    private static string TOWER_COLOR_GREEN = "green";
    private static string TOWER_LEVEL = "level";
    private static string TOWER_UNDERLINE = "_";
    /// <summary>
    /// Largest number of soldiers moved from the garrison into an army in one AppendRowToArmy call.
    /// A smaller batch also ends that army's massing phase.
    /// </summary>
    private static int DISPATCH_ROW_COUNT = 8;


    /// <summary>
    /// Armies created by DispatchToTower that are still being filled or tracked. It stays null
    /// until Start runs, and StopHandleDispatchArmy empties it once no tracked army is still
    /// Massing.
    /// </summary>
    private List<GameObject> listDispatchArmy = null;
    /// <summary>
    /// Per-target-tower counter keyed by target tower id. CreateArmyId increments it so that
    /// repeated dispatches to the same target get different army ids. StopHandleDispatchArmy does
    /// not clear it, so the counter keeps rising for the whole match.
    /// </summary>
    private Dictionary<int, int> dicTargetTowerDispatchIndex = null;

    // 正在派兵的兵营士兵数锁定，防止派兵过程中不同派兵任务的冲突
    private Dictionary<GameObject, int> dicLockedTowerCount = null;

    /// <summary>
    /// Fight bookkeeping for EnterSoldiers. The start value is the garrison size when the first
    /// hostile row arrived; the lost value is the hostile rows counted since then, minus friendly
    /// reinforcements. Their ratio picks the fire level, and ClearFightCount resets both to zero.
    /// </summary>
    private int _fightStartSoldierCount = 0;
    private int _fightLostSoldierCount = 0;

    /// <summary>
    /// Aggregated combat numbers (defense parts, production and attack speed, max soldiers). Each
    /// handler creates it on first use because buff events can arrive before InitTower. The Get*
    /// readers return 0 while it is null.
    /// </summary>
    public TowerWarData warData { get; set; }
    /// <summary>
    /// Fire effect strength last picked by EnterSoldiers. ClearFightCount resets it to Smoke.
    /// </summary>
    public TowerFightingFireLevel _firelevel = TowerFightingFireLevel.Smoke;

    // The TowerEntity's datainfo of current logic.
    public FWTower_Dynamic towerInfo
    {
        get
        {
            return _towerInfo;
        }
        set
        {
            _towerInfo = value;
        }
    }

    /// <summary>
    /// Owner of all towers and the route to warManager. Start, InitTower and most handlers use it
    /// without a null check, so it must be assigned before Start.
    /// </summary>
    public TowersManager towersManager { get; set; }
    /// <summary>
    /// Map position of the tower. InitTower converts it to a screen position, and the shake and
    /// sink animations snap the transform back to it when they start and end.
    /// </summary>
    public Vector3 towerPos { get; set; }
    /// <summary>
    /// Set only in PVE games by casting warManager. Several checks treat a non-null value as
    /// meaning the game is PVE.
    /// </summary>
    private PVEManager pveManager = null;

    public bool willUpgrade;
    private FWBuffFactory _buffFactory;
    private IxleMexEntityManager _entiyManager;
    private tk2dBaseSprite _selfSprite;
    private GameObject textMesh;
    private tk2dTextMesh textMeshScript;
    private GameObject troopsBall;
    private tk2dClippedSprite troopsBallSprite;
    private GameObject _modeLogoObj;
    private GameObject _SOSObj;
    private GameObject _startCircleObj;
    private GameObject _attackRangeCircleRange;
    private GameObject supplyObj;
    private GameObject _fireTopObj;
    private GameObject _fireLeftObj;
    private GameObject _fireRightObj;
    private GameObject _blackSmokeObj;
    private GameObject _selectedLightObj;
    private GameObject _upgradeArrowObje;
    private GameObject _wordObj;
    private GameObject _lockedObj;
    private GameObject _rune_countdown;
    private GameObject _levelUpParticle;
    private GameObject _levelupAni;
    private bool isPlayingDisappearAnimation;
    /// <summary>
    /// Sink-animation state: totalMoveDistance is the sprite height to travel, y is the resting
    /// height, and targetY is the sunk height. ChangeClip reads y and totalMoveDistance on every
    /// tween update.
    /// </summary>
    private float totalMoveDistance;
    private float y;
    private float targetY;
    private Vector3 prePos;
    private bool isUpDownAni;


    /// <summary>
    /// EntityType is assigned before base.Awake runs. Subscribing here lets events reach the tower
    /// before Start, which is why the handlers create warData lazily. DestroySelf undoes the
    /// subscription.
    /// </summary>
    public override void Awake()
    {
        EntityType = FWEntityType.Tower;
        base.Awake();
        _buffFactory = FWBuffFactory.Instance;
        _entiyManager = IxleMexEntityManager.Instance;
        RegisterBuffEvent();
    }

    /// <summary>
    /// Only defers to the base entity update; this tower does no per-frame work of its own.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
    // 塔效果buff管理
    // 主要处理一些 主动 buff效果
    // 这是外观加成buff的功能--有哪些加成buff功能--各个加成buff功能的值--加成将永久地加在这个对象上
    // 外观加成buff--这是当这个物体 建造 被破坏 突变(技巧：升级 改变派系 改变总裁类型)时候触发的buff
    // 主要的功能是将外观加成的buff加在自己身上，然后加在其他 类型的实体上
    public void InitBuff(List<FWBuffBase> buildingSystemBuffList, List<FWBuffBase> potionBuffList, FWBuffEventType eventType, FWUIFactionColor myFaction)
    {
        // This first check only logs the count; the buffs are actually applied in the next block.
        if (buildingSystemBuffList != null)
        {
            if (buildingSystemBuffList.Count > 0)
            {
                Logs.Log(this, "InitBuff:buildingSystemBuffList:" + buildingSystemBuffList.Count + " Type:" + towerInfo.type, LogLevel.NORMAL);
            }
        }
        // 1)处理 塔 自己自身造成的效果
        // 1-0)处理 自己技巧作用的buff效果  这是就是--增加工兵生产速率 
        if (buildingSystemBuffList != null)
        {
            // Each building-system buff is cloned so that this tower's BuffManager never holds the
            // caller's shared buff objects.
            foreach (FWBuffBase buff in buildingSystemBuffList)
            {
                //1)处理 自身 附带的buffer
                //这是就是--增加工兵生产速率 
                BuffManager.AddBuff(buff.Clone());
            }
        }
        // potionBuffList is iterated without a null check, so callers must pass a list, even an
        // empty one. Only potion buffs that are PersistentBuffAffectedOthers and target towers are
        // applied, and the result of buff.Apply() is what gets added.
        foreach (FWBuffBase buff in potionBuffList)
        {
            // 2) 处理 药水带来的 作用于自身 的buff
            // 这些buff将商家的buff装在塔身上--加速了
            // 这是永久的数值--加成buff--从开始到结束
            if (buff != null)
            {
                // The potions' buffs (FWBuffAllSelf*) are PersistentBuffAffectedOthers; Apply gives the tower's own buff.
                if (buff.BuffCategory == FWBuffCategory.PersistentBuffAffectedOthers)
                {
                    if (buff.TargetType == FWEntityType.Tower)
                        BuffManager.AddBuff(buff.Apply());
                }
            }
        }
        // 3)处理除了了自己 能够作用于其他对象的 buff加成--作用于其他对象buff--数值会加到其他对象身上
        // 宠物造成的持久 建筑buff
        List<FWBaseGameEntity> petList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Pet, myFaction);
        // Every pet of the faction is asked which buffs fire for eventType. Only self-affecting
        // buffs aimed at towers are cloned onto this tower, so an event of NULL usually adds
        // nothing here.
        foreach (FWBaseGameEntity pet in petList)
        {
            List<FWBuffBase> buffs = pet.BuffManager.TriggerBuffEvent(eventType);
            foreach (FWBuffBase buff in buffs)
            {
                if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf)
                {
                    if (buff.TargetType == FWEntityType.Tower)
                    {
                        BuffManager.AddBuff(buff.Clone());
                    }
                }
            }
        }
        // 其他建筑造成的持久buff加成

        List<FWBaseGameEntity> towerList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Tower, myFaction);
        // Collects the persistent buffs that each tower of the same faction projects onto other
        // entities. The same towerList snapshot is reused in step 4 when this tower pushes its own
        // buffs outward.
        foreach (FWBaseGameEntity tower in towerList)
        {
            List<FWBuffBase> buffs = tower.BuffManager.ApplyPersistentBuffAffectedOthers();
            foreach (FWBuffBase buff in buffs)
            {
                if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf)
                {
                    if (buff.TargetType == FWEntityType.Tower)
                    {
                        BuffManager.AddBuff(buff.Clone());
                    }
                }
            }
        }
        //4)将产生的持久 作用于自身的buff 刷新到所有 对应 实体上
        // 刷新到每个相应的实体上面去--根据作用于类型刷新到 相应类型的实体身上去
        List<FWBuffBase> buffsSource = BuffManager.ApplyPersistentBuffAffectedOthers();
        // Pushes this tower's own outward persistent buffs onto every same-faction entity of the
        // buff's target type, one clone per entity. Soldiers are skipped unless their GameObject
        // exists and is active. Target types other than the four listed are ignored.
        foreach (FWBuffBase buff in buffsSource)
        {
            if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf)
            {
                switch (buff.TargetType)
                {
                    case FWEntityType.Tower:
                        foreach (FWBaseGameEntity tower in towerList)
                        {
                            tower.BuffManager.AddBuff(buff.Clone());
                        }
                        break;
                    case FWEntityType.Army:
                        List<FWBaseGameEntity> armyList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Army, myFaction);
                        foreach (FWBaseGameEntity army in armyList)
                        {
                            army.BuffManager.AddBuff(buff.Clone());
                        }
                        break;
                    case FWEntityType.SoldierRow:
                        List<FWBaseGameEntity> rowList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.SoldierRow, myFaction);
                        foreach (FWBaseGameEntity row in rowList)
                        {
                            row.BuffManager.AddBuff(buff.Clone());
                        }
                        break;
                    case FWEntityType.Soldier:
                        List<FWBaseGameEntity> soldierList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Soldier, myFaction);
                        foreach (FWBaseGameEntity soldier in soldierList)
                        {
                            if (soldier != null && soldier.gameObject != null && soldier.gameObject.activeSelf)
                            {
                                soldier.BuffManager.AddBuff(buff.Clone());
                            }
                        }
                        break;
                }
            }
        }

        // Basic defense is assigned rather than added in HandleBufferEventChangeDefenseValue, so
        // calling this again after each rebuild does not stack the base value.
        HandleBufferEventChangeDefenseValue(EntityId, EntityBufferType_Defense.Basic, towersManager.warManager.GetTowerDefenseValue(towerInfo.faction));
    }

    /// <summary>
    /// Clears every buff before a faction, type or level change. InitBuff then rebuilds the set
    /// from scratch, so old buffs are not stacked on top of new ones.
    /// </summary>
    private void RemoveBuffer()
    {
        BuffManager.RemoveAllBuffs();
    }

    // Called after Awake
    public override void Start()
    {
        // pveManager has to be set before InitTower because IsShowCountTextMesh, reached through
        // InitView, reads it. The dispatch collections are created last, and nothing in InitTower
        // touches them.
        base.Start();

        if (towersManager.warManager.GetGameType() == FWUIGameType.PVE)
        {
            pveManager = (PVEManager)towersManager.warManager;
        }
        InitTower();
        listDispatchArmy = new List<GameObject>();
        dicTargetTowerDispatchIndex = new Dictionary<int, int>();
        dicLockedTowerCount = new Dictionary<GameObject, int>();
    }

    // Init Basic Tower info
    private void InitTower()
    {
        // Set the tower default state is normal
        towerInfo.state = FWUITowerState.Normal;

        // 根据Map格子坐标绝对坐标 先放置兵营再Init
        gameObject.transform.position = AdjustScreenHandler.RelativePosToRealPos(towerPos);

        FWUIGameMode gamMode = towersManager.warManager.GetGameMode();
        // When the war manager has no static record for this tower id, setup stops here: type,
        // production, the view objects and the basic defense are all left unset.
        FWTower_Static sTower = GetSTower();
        if (sTower == null)
        {
            return;
        }

        // Tower type comes from static map data and overrides whatever towerInfo held before,
        // ahead of ResetIncrease, because max soldiers and production depend on type.
        towerInfo.type = sTower.type;

        // need inited tower Increase To calc Max Soldier, 
        ResetIncrease();

        //Init View
        InitView();

        // A zero change refreshes the count text, the troops ball fill and the upgrade arrow
        // without changing the garrison.
        ChangeSoldierCount(0);

        // Seeds warData.Defense_basic from the faction's defense value so GetWarDefense has a
        // base.
        HandleBufferEventChangeDefenseValue(EntityId, EntityBufferType_Defense.Basic, towersManager.warManager.GetTowerDefenseValue(towerInfo.faction));
    }

    /// <summary>
    /// Returns 0 until warData exists. ResetIncrease fills maxSoldierCount from the war manager.
    /// </summary>
    private int GetMaxSoldierCount()
    {
        if (warData != null)
        {
            return warData.maxSoldierCount;
        }
        return 0;
    }

    /// <summary>
    /// Combines the defense parts in a fixed order: basic scaled by props, plus technology and
    /// rune, then scaled by pet. For example, basic 100 with a props factor of 0.2 gives 120,
    /// adding technology 10 and rune 5 gives 135, and a pet factor of 0.1 gives 148.5.
    /// </summary>
    public float GetWarDefense()
    {
        float defense = 0;
        if (warData != null)
        {
            defense = warData.Defense_basic;
            Logs.Log(this, "GetWarDefense1:" + defense, LogLevel.NORMAL);
            defense *= (1 + Utils.Convert2Percent(warData.Defense_props));
            Logs.Log(this, "GetWarDefense2:" + defense, LogLevel.NORMAL);
            defense += warData.Defense_technology;
            Logs.Log(this, "GetWarDefense3:" + defense, LogLevel.NORMAL);
            defense += warData.Defense_rune;
            Logs.Log(this, "GetWarDefense4:" + defense, LogLevel.NORMAL);
            defense *= (1 + Utils.Convert2Percent(warData.Defense_pet));
            Logs.Log(this, "GetWarDefense5:" + defense, LogLevel.NORMAL);
        }
        return defense;
    }
    /// <summary>
    /// Production speed is the basic value converted by Utils.ConvertMs2S and then scaled by one
    /// plus the technology percentage. It is broadcast whenever HandleBufferEventChangeProduce
    /// runs.
    /// </summary>
    private float GetProduceSpeed()
    {
        float speed = 0;
        if (warData != null)
        {
            speed = Utils.ConvertMs2S(warData.ProduceSpeed_basic);
            speed *= (1 + Utils.Convert2Percent(warData.ProduceSpeed_technology));
        }
        return speed;
    }

    /// <summary>
    /// Attack speed uses only the basic value converted by Utils.ConvertMs2S; no other buff part is
    /// included.
    /// </summary>
    private float GetAttackSpeed()
    {
        float speed = 0;
        if (warData != null)
        {
            speed = Utils.ConvertMs2S(warData.AttackSpeed_basic);
        }
        return speed;
    }



    // 注册buff事件
    // 塔身上各个和 攻击速度 相关的buff加成
    // 对应的事件
    private void RegisterBuffEvent()
    {
        // Every tower subscribes to the same global events, so each handler first compares the id
        // in the event with its own EntityId (or towerInfo.id for soldier attacks) and ignores
        // everything else. Each line here has a matching RemoveListener in UnRegisterBuffEvent
        // with the same type arguments and handler.
        Messenger.AddListener<int/*entityId*/, int/* nSoldierCount */>(FWEventType.BufferEvent_Tower_Increase, HandleBufferEventTowerIncrease);
        Messenger.AddListener<int/*Entity TowerId*/, List<FWUIBasicArmy> /* List<FWUIBasicArmy> */, TowerAttack_Type>(FWEventType.BufferEvent_Tower_Attack, HandleBufferEventTowerAttack);
        Messenger.AddListener<int/*Entity TowerId*/ ,int /* ArmyId */, List<FWBuffBase> /* the original buff */>(FWEventType.BufferEvent_Tower_IceAttack, HandleBufferEventTowerIceAttack);
        Messenger.AddListener<int/*entityId*/>(FWEventType.BufferEvent_Tower_AttackBuffAdded, HandleBufferEventAttackBuffAdded);
        Messenger.AddListener<int/*entityId*/>(FWEventType.BufferEvent_Tower_ProduceBuffAdded, HandleBufferEventProduceBuffAdded);
        Messenger.AddListener<int/*entityId*/>(FWEventType.BufferEvent_Tower_TechBuffAdded, HandleBufferEventTechBuffAdded);
        Messenger.AddListener<int/*entityId*/>(FWEventType.BufferEvent_Tower_TechBuffUnloaded, HandleBufferEventTechBuffUnloaded);
        Messenger.AddListener<int/*entityId*/, EntityBufferType_Defense, int/*value*/>(FWEventType.BufferEvent_Tower_DefenseAddition, HandleBufferEventChangeDefenseValue);
        Messenger.AddListener<int/*entityId*/, EntityBufferType_Produce, int/*value*/>(FWEventType.BufferEvent_Tower_ProduceSpeedAddition, HandleBufferEventChangeProduce);
        Messenger.AddListener<int/*entityId*/, int /*value*/>(FWEventType.BufferEvent_Tower_AttackSpeedAddition, HandleBufferEventChangeAttackSpeed);
        // This event carries the static tower id, so HandleBufferEventSoldierAttack filters on
        // towerInfo.id rather than EntityId.
        Messenger.AddListener<GameObject/*Soldier Obj*/, int/*Entity TowerId*/, SoldierAttackBulletType, int/*deadcount*/>(FWEventType.BufferEvent_Soldier2Tower_Attack, HandleBufferEventSoldierAttack);
    }

    /// <summary>
    /// Mirrors RegisterBuffEvent line by line. When an event is added to one list it must be added
    /// to the other with identical generic arguments, or the handler will keep receiving events
    /// after DestroySelf.
    /// </summary>
    private void UnRegisterBuffEvent()
    {
        Messenger.RemoveListener<int/*entityId*/, int/* nSoldierCount */>(FWEventType.BufferEvent_Tower_Increase, HandleBufferEventTowerIncrease);
        Messenger.RemoveListener<int/*Entity TowerId*/, List<FWUIBasicArmy> /* List<FWUIBasicArmy> */, TowerAttack_Type>(FWEventType.BufferEvent_Tower_Attack, HandleBufferEventTowerAttack);
        Messenger.RemoveListener<int/*Entity TowerId*/, int /* ArmyId */, List<FWBuffBase> /* the original buff */>(FWEventType.BufferEvent_Tower_IceAttack, HandleBufferEventTowerIceAttack);
        Messenger.RemoveListener<int/*entityId*/>(FWEventType.BufferEvent_Tower_AttackBuffAdded, HandleBufferEventAttackBuffAdded);
        Messenger.RemoveListener<int/*entityId*/>(FWEventType.BufferEvent_Tower_ProduceBuffAdded, HandleBufferEventProduceBuffAdded);
        Messenger.RemoveListener<int/*entityId*/>(FWEventType.BufferEvent_Tower_TechBuffAdded, HandleBufferEventTechBuffAdded);
        Messenger.RemoveListener<int/*entityId*/>(FWEventType.BufferEvent_Tower_TechBuffUnloaded, HandleBufferEventTechBuffUnloaded);
        Messenger.RemoveListener<int/*entityId*/, EntityBufferType_Defense, int/*value*/>(FWEventType.BufferEvent_Tower_DefenseAddition, HandleBufferEventChangeDefenseValue);
        Messenger.RemoveListener<int/*entityId*/, EntityBufferType_Produce, int/*value*/>(FWEventType.BufferEvent_Tower_ProduceSpeedAddition, HandleBufferEventChangeProduce);
        Messenger.RemoveListener<int/*entityId*/, int /*value*/>(FWEventType.BufferEvent_Tower_AttackSpeedAddition, HandleBufferEventChangeAttackSpeed);
        Messenger.RemoveListener<GameObject/*Soldier Obj*/, int/*Entity TowerId*/, SoldierAttackBulletType, int/*deadcount*/>(FWEventType.BufferEvent_Soldier2Tower_Attack, HandleBufferEventSoldierAttack);

    }


    /// <summary>
    /// Recomputes basic attack speed from the war manager's fire rate for the tower's current data,
    /// truncated to int. HandleBufferEventChangeAttackSpeed then stores it and broadcasts the new
    /// speed in seconds.
    /// </summary>
    private void HandleBufferEventAttackBuffAdded(int entityId)
    {
        if (entityId != EntityId)
        {
            return;
        }
        if (warData == null)
        {
            warData = new TowerWarData();
        }
        HandleBufferEventChangeAttackSpeed(entityId, (int)(towersManager.warManager.GetFireRate(towerInfo)));
    }

    /// <summary>
    /// Same pattern for production: reads the war manager's increase value for this tower and
    /// stores it as the Basic production part, which also broadcasts the converted speed.
    /// </summary>
    private void HandleBufferEventProduceBuffAdded(int entityId)
    {
        if (entityId != EntityId)
        {
            return;
        }
        if (warData == null)
        {
            warData = new TowerWarData();
        }
        HandleBufferEventChangeProduce(entityId, EntityBufferType_Produce.Basic, (int)(towersManager.warManager.GetTowerIncrease(towerInfo)));
    }

    /// <summary>
    /// Applies the faction's technology bonus for this tower's level. It broadcasts the raw attack
    /// and defense values, then gives every same-faction tower a defense addition and every
    /// same-faction soldier row an attack addition.
    /// </summary>
    private void HandleBufferEventTechBuffAdded(int entityId)
    {
        if (entityId != EntityId)
        {
            return;
        }
        Logs.Log(this, "HandleBufferEventTechBuffAdded:" + entityId, LogLevel.NORMAL);
        // Both values depend on the current faction and level, so the unload handler has to be
        // called while those are unchanged to cancel exactly what this added.
        int defense = towersManager.warManager.GetTowerDefenseTechnologyValue(towerInfo.faction, towerInfo.level);
        int attack = towersManager.warManager.GetTowerAttackTechnologyValue(towerInfo.faction, towerInfo.level);
        Messenger.Broadcast<int/*entityId*/, int /*attack*/, int /*defense*/>(FWEventType.BufferEvent_Tower_TechInit, entityId, attack, defense);


        // TotalTime 0 is used for these additions, and each target receives its own clone of this
        // single template.
        FWBuffTowerDefenseAddition BuffDefenseAddition = new FWBuffTowerDefenseAddition
        {
            AdditionValue = defense,
            TotalTime = 0,
            BuffSource = EntityBufferType_Defense.Technology
        };
        FWBuffArmyAttackAddition BuffAttackAddition = new FWBuffArmyAttackAddition
        {
            AdditionValue = attack,
            TotalTime = 0,
            BuffSource = EntityBufferType_Attack.Technology_War,
            Decrease = false
        };

        // Towers are found through towersManager and rows through the base EntityManager. Towers
        // without a TowerEntity component are skipped.
        List<GameObject> towers = towersManager.GetTowersforFaction(towerInfo.faction);
        foreach (GameObject tower in towers)
        {
            TowerEntity tScript = tower.GetComponent<TowerEntity>();
            if (tScript != null)
            {
                tScript.BuffManager.AddBuff(BuffDefenseAddition.Clone());
            }
        }

        // Only SoldierRow entities receive the attack addition here; existing Army or Soldier
        // entities are not touched.
        List<FWBaseGameEntity> rows = EntityManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.SoldierRow, towerInfo.faction);
        foreach(FWBaseGameEntity row in rows)
        {
            if (row != null)
            {
                row.BuffManager.AddBuff(BuffAttackAddition.Clone());
            }
        }
    }
    /// <summary>
    /// Reverses HandleBufferEventTechBuffAdded by sending the same buffs with negated values to the
    /// same faction towers and rows. No TechInit broadcast is made on unload.
    /// </summary>
    private void HandleBufferEventTechBuffUnloaded(int entityId)
    {
        if (entityId != EntityId)
        {
            return;
        }
        Logs.Log(this, "HandleBufferEventTechBuffUnloaded:" + entityId, LogLevel.NORMAL);

        // The amounts are recomputed, not remembered, so they match the earlier addition only if
        // faction and level are unchanged since then.
        int defense = towersManager.warManager.GetTowerDefenseTechnologyValue(towerInfo.faction, towerInfo.level);
        int attack = towersManager.warManager.GetTowerAttackTechnologyValue(towerInfo.faction, towerInfo.level);

        FWBuffTowerDefenseAddition BuffDefenseAddition = new FWBuffTowerDefenseAddition
        {
            AdditionValue = -defense,
            TotalTime = 0,
            BuffSource = EntityBufferType_Defense.Technology
        };
        FWBuffArmyAttackAddition BuffAttackAddition = new FWBuffArmyAttackAddition
        {
            AdditionValue = -attack,
            TotalTime = 0,
            BuffSource = EntityBufferType_Attack.Technology_War,
            Decrease = false
        };

        List<GameObject> towers = towersManager.GetTowersforFaction(towerInfo.faction);
        foreach (GameObject tower in towers)
        {
            TowerEntity tScript = tower.GetComponent<TowerEntity>();
            if (tScript != null)
            {
                tScript.BuffManager.AddBuff(BuffDefenseAddition.Clone());
            }
        }

        List<FWBaseGameEntity> rows = EntityManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.SoldierRow, towerInfo.faction);
        foreach (FWBaseGameEntity row in rows)
        {
            if (row != null)
            {
                row.BuffManager.AddBuff(BuffAttackAddition.Clone());
            }
        }
    }
    /// <summary>
    /// Basic replaces the stored value, while every other source accumulates, so a negative value
    /// removes a bonus. Technology is additionally capped at the faction's maximum.
    /// </summary>
    private void HandleBufferEventChangeDefenseValue(int entityId, EntityBufferType_Defense bufferType, int value)
    {
        if (entityId != EntityId)
        {
            return;
        }
        Logs.Log(this, "HandleBufferEventChangeDefenseValue:" + entityId + " EntityBufferType_Defense:" + bufferType + " value:" + value, LogLevel.NORMAL);
        if (warData == null)
        {
            warData = new TowerWarData();
        }
        if (warData != null)
        {
            switch (bufferType)
            {
                case EntityBufferType_Defense.Basic:
                    warData.Defense_basic = value;
                    break;
                case EntityBufferType_Defense.Props:
                    warData.Defense_props += value;
                    break;
                // Example: a stored 40 plus 20 makes 60, and with a faction maximum of 50 the
                // stored value becomes 50. Negative values are not floored here.
                case EntityBufferType_Defense.Technology:
                    warData.Defense_technology += value;
                    int maxDefenseValue = towersManager.warManager.GetTowerMaxDefenseAdditionforTechnology(towerInfo.faction);
                    Logs.Log(this, "HandleBufferEventChangeDefenseValue: maxDefenseValue:" + maxDefenseValue, LogLevel.NORMAL);

                    if (warData.Defense_technology >= maxDefenseValue)
                    {
                        warData.Defense_technology = maxDefenseValue;
                    }
                    break;
                case EntityBufferType_Defense.Rune:
                    warData.Defense_rune += value;
                    break;
                case EntityBufferType_Defense.Pet:
                    warData.Defense_pet += value;
                    break;
            }
        }
    }
    /// <summary>
    /// Attack speed has a single part, so the value always replaces the old one before the seconds
    /// value is broadcast.
    /// </summary>
    private void HandleBufferEventChangeAttackSpeed(int entityId, int value)
    {
        if (entityId != EntityId)
        {
            return;
        }
        Logs.Log(this, "HandleBufferEventChangeAttackSpeed:" + entityId, LogLevel.NORMAL);
        if (warData == null)
        {
            warData = new TowerWarData();
        }
        if (warData != null)
        {
            warData.AttackSpeed_basic = value;
        }
        Logs.Log(this, "HandleBufferEventChangeAttackSpeed:" + entityId + " Speed:" + value, LogLevel.NORMAL);
        Messenger.Broadcast<int, float>(FWEventType.BufferEvent_Tower_AttackSpeedChanged, entityId, GetAttackSpeed());
    }
    /// <summary>
    /// Basic replaces the stored production, while Technology accumulates. Any other source leaves
    /// warData unchanged but still triggers the broadcast below.
    /// </summary>
    private void HandleBufferEventChangeProduce(int entityId, EntityBufferType_Produce bufferType, int value)
    {
        if (entityId != EntityId)
        {
            return;
        }
        if (warData == null)
        {
            warData = new TowerWarData();
        }
        if (warData != null)
        {
            switch (bufferType)
            {
                case EntityBufferType_Produce.Basic:
                    warData.ProduceSpeed_basic = value;
                    break;
                case EntityBufferType_Produce.Technology:
                    warData.ProduceSpeed_technology += value;
                    break;
            }
        }
        // Listeners receive the combined speed from GetProduceSpeed, not the raw value passed in.
        Messenger.Broadcast<int, float>(FWEventType.BufferEvent_Tower_ProduceSpeedChanged, entityId, GetProduceSpeed());
    }

    /// <summary>
    /// Production tick: adds nSoldierCount to this tower only while the game is Playing and the
    /// tower is not neutral.
    /// </summary>
    private void HandleBufferEventTowerIncrease(int entityId, int nSoldierCount)
    {
        if (entityId != EntityId)
        {
            return;
        }
        //if  当前塔不是中立
        //if 工兵还未满
        if (towersManager != null && towersManager.warManager.GetGameState() == FWUIGameState.Playing 
            && towerInfo.faction != FWUIFactionColor.Colourless)
        {
            // In PVE soldiers grow only after pveManager reports StartMoving. In PVP only the
            // local player's own towers grow here, and the result reaches other clients through
            // the sync in ChangeSoldierCount.
            if ((pveManager != null && pveManager.StartMoving && towersManager.warManager.GetGameType() == FWUIGameType.PVE) || 
                (towersManager.warManager.GetGameType() == FWUIGameType.PVP && towerInfo.faction == towersManager.GetFaction()))
            {
                // Only production towers grow, and only while below both their own cap and the
                // faction-wide cap. For example, with a cap of 30 and 30 soldiers nothing is
                // added, even though a single tick may push a tower at 29 past its cap.
                if (towerInfo.type == FWUITowerType.ProducationTower 
                    && towerInfo.soldierCount < GetMaxSoldierCount() 
                    && towersManager.warManager.GetFactionSoldierCount(towerInfo.faction) < towersManager.GetMaxSoldierCountForFaction(towerInfo.faction) )    //pvp上限判断
                {
                    IncreaseSoldierBy(nSoldierCount);
                }
            }
        }
    }

    /// <summary>
    /// Turret volley: one bullet is fired at every soldier row GameObject in the listed armies, and
    /// armies with no rows add nothing. The attack is broadcast once for the whole volley.
    /// </summary>
    private void HandleBufferEventTowerAttack(int entityTowerId, List<FWUIBasicArmy> listBasicArmy, TowerAttack_Type towerAttackType)
    {
        if (entityTowerId != EntityId)
        {
            return;
        }

        // Despite its name, this list collects the target soldier rows, flattened across all
        // armies.
        List<GameObject> targetTowers = new List<GameObject>();
        foreach (FWUIBasicArmy uiBasicArmy in listBasicArmy)
        {
            if (uiBasicArmy.dicRows != null && uiBasicArmy.dicRows.Count > 0)
            {
                foreach (List<GameObject> rowList in uiBasicArmy.dicRows.Values)
                {
                    if (rowList != null && rowList.Count > 0)
                    {
                        foreach (GameObject rowObj in rowList)
                        {
                            targetTowers.Add(rowObj);
                        }
                    }
                }
            }
        }

        if (targetTowers != null && targetTowers.Count > 0)
        {
            if (towersManager.warManager.CanPlayAudio())
            {
                FWViewAudioHandle.PlayAudio_towerAttack();
            }
            // Broadcast uses towerInfo.id and a null BasicTower, and only happens when at least
            // one row was found.
            Messenger.Broadcast<int, List<FWUIBasicArmy>, BasicTower>(FWEventType.TowerAction_Attack, towerInfo.id, listBasicArmy, null);

            foreach (GameObject tarTower in targetTowers)
            {
                // Each bullet spawns 100 scaled units above the tower and one unit nearer on z so
                // it draws in front. Its x and y scale are multiplied by the screen scale.
                float adjustScale = AdjustScreenHandler.ScreenScale;
                float yPosition = 100 * adjustScale;
                GameObject prefab = (GameObject)Resources.Load("Game/Prefab/TowerBullet");
                Vector3 newPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + yPosition, gameObject.transform.position.z - 1);
                GameObject bullet = (GameObject)GameObject.Instantiate(prefab, newPosition, Quaternion.identity);
                bullet.transform.localScale = new Vector3(bullet.transform.localScale.x * adjustScale, bullet.transform.localScale.y * adjustScale, bullet.transform.localScale.z);
                // The bullet receives the faction's turret page and stage along with the target
                // row, its current position and the tower id.
                FWBuildIndex index = towersManager.warManager.GetBuildingIndexforFaction(towerInfo.faction, BuildType.turret);
                bullet.GetComponent<TowerBullet>().SetTarget(tarTower, tarTower.transform.position, towerInfo.id, index.Page, index.StageId);
            }
        }
    }

    /// <summary>
    /// Hands the ice-attack buffs straight to the target army's BuffManager as one list, without
    /// cloning. Nothing happens if the army id no longer resolves or the list is empty.
    /// </summary>
    private void HandleBufferEventTowerIceAttack(int entityId, int armyId, List<FWBuffBase> listBuffer)
    {
        if (entityId != EntityId)
        {
            return;
        }

        Logs.Log(this, "HandleBufferEventTowerIceAttack:" + entityId + " armyId:" + armyId, LogLevel.NORMAL);
        GameObject armyObj = towersManager.warManager.GetArmysManager().GetArmyfromId(armyId);
        if (armyObj != null)
        {
            ArmyController armyController = armyObj.GetComponent<ArmyController>();
            if ((listBuffer != null) && (listBuffer.Count > 0) )
            {
                armyController.BuffManager.AddBuff(listBuffer);
            }
        }
    }

    // 士兵攻击建筑 士兵死亡之后增加 相应buff改变建筑状况
    private void HandleBufferEventSoldierAttack(GameObject soldierObj, int towerId, SoldierAttackBulletType bulletType, int deathCount)
    {
        // This event is keyed by the static tower id, not EntityId.
        if (towerId != towerInfo.id)
        {
            return;
        }

        Logs.Log(this, "HandleBufferEventSoldierAttack:" + bulletType + " entityTowerId:" + towerId + " deathCount:" + deathCount, LogLevel.NORMAL);
        SoldierController soldierController = soldierObj.GetComponent<SoldierController>();
        // Deaths are subtracted under the soldier's faction with sync on. In PVE, an enemy hit
        // that takes the count below zero flips the tower to that faction: 3 soldiers hit for 5
        // become 2 soldiers of the attacker.
        ChangeSoldierCount(deathCount * -1, soldierController.soldierInfo.faction, true);

        // If the garrison ends at zero or below, the count is zeroed so the red loss number is not
        // shown. The projectile effect still plays.
        if (towerInfo.soldierCount <= 0)
        {
            deathCount = 0;
        }
        else
        {
            StartCoroutine(PlaySoldierDeadAnimation(deathCount));
        }

        PlaySoldierAttackAnimation(bulletType, deathCount);
    }

    /// <summary>
    /// The arrow is shown or cleared only for the local player's non-neutral tower, driven by
    /// towersManager.CanUpgrade. For other towers the current arrow state is left as it is.
    /// </summary>
    private void TryShowUpgradeArrow()
    {
        if (towerInfo != null && towersManager != null)
        {
            if (towerInfo.faction == towersManager.GetFaction() && towerInfo.faction != FWUIFactionColor.Colourless)//如果是自己的兵营
            {
                if (towersManager.CanUpgrade(towerInfo))//显示升级/变身箭头
                {
                    PlayUpgradeArrowAnimation();
                }
                else
                {
                    ClearUpgradeArrowAnimation();
                }
            }
        }
    }



    /// <summary>
    /// Recomputes production limits in a fixed order: first this tower's max soldiers, then the
    /// faction-wide cap that depends on it, then basic production, which also broadcasts the new
    /// speed. It runs after every type, faction or level change.
    /// </summary>
    private void ResetIncrease()
    {
        if (warData == null)
        {
            warData = new TowerWarData();
        }
        if (warData != null)
        {
            // need inited tower Increase To calc Max Soldier, 
            warData.maxSoldierCount = towersManager.warManager.GetMaxSoldierCount(_towerInfo);
        }

        // The faction cap is recalculated only for the tower's current faction. After a capture,
        // the old owner's cap is not recomputed here.
        towersManager.CalcMaxSoldierCountForFaction(_towerInfo.faction);

        HandleBufferEventChangeProduce(EntityId, EntityBufferType_Produce.Basic, (int)(towersManager.warManager.GetTowerIncrease(towerInfo)));
    }
    /// <summary>
    /// Shows or hides the count text and troops ball together according to IsShowCountTextMesh.
    /// </summary>
    private void ResetCountTextMesh()
    {
        ShowCountTextMesh(IsShowCountTextMesh());
    }
    /// <summary>
    /// Decides whether the soldier count is visible. Any PVE game, friendly towers and neutral
    /// towers pass the first test, which leaves hidden only enemy towers in PVP. In PVE with
    /// HideEnemyNum active, every non-Blue, non-neutral tower is hidden except Green in a 2v2 team
    /// game.
    /// </summary>
    bool IsShowCountTextMesh()
    {
        if (pveManager != null || towersManager.warManager.IsSameGroup(towerInfo.faction) || towerInfo.faction == FWUIFactionColor.Colourless)//对方工兵	
        {
            // Trace: PVE with HideEnemyNum active and a Red tower returns false. A Blue or neutral
            // tower returns true. With HideEnemyNum inactive, every PVE tower returns true.
            if (towersManager.warManager.GetGameType() == FWUIGameType.PVE && towersManager.warManager.CanOperation(OperationLevel.HideEnemyNum))//隐藏对方工兵
            {
                if (towerInfo.faction != FWUIFactionColor.Blue && towerInfo.faction != FWUIFactionColor.Colourless)
                {
                    if (pveManager != null && pveManager.GetGameTeamMode() == FWUIGameTeamMode.TM2V2 && towerInfo.faction == FWUIFactionColor.Green)//友军2v2不隐藏
                    {
                        return true;
                    }
                    return false;
                }
                else
                    return true;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Maps the tower type to the building category used for building indexes and building buffs.
    /// Rune and any other unlisted type fall back to barracks.
    /// </summary>
    private BuildType GetBuildType()
    {
        BuildType type = BuildType.barracks;
        switch (towerInfo.type)
        {
            case FWUITowerType.ProducationTower:
                type = BuildType.barracks;
                break;
            case FWUITowerType.AttackTower:
                type = BuildType.turret;
                break;
            case FWUITowerType.TechnologyTower:
                type = BuildType.smithery;
                break;
        }
        return type;
    }

    /// <summary>
    /// Builds the sprite name from type, faction, page, stage and level. Example: a Blue barracks
    /// whose faction index is page 2, stage 3 at level value 2 becomes
    /// building_barracks_blue_page2_stage3_level2, and a neutral one always uses page1 and stage1.
    /// </summary>
    private string GetSpriteName()
    {
        string spriteName = TOWER_NAME_BUILDING + TOWER_UNDERLINE;

        switch (towerInfo.type)
        {
            case FWUITowerType.ProducationTower:
                spriteName += TOWER_NAME_POPOLATION;
                break;
            case FWUITowerType.AttackTower:
                spriteName += TOWER_NAME_ATTACK;
                break;
            case FWUITowerType.TechnologyTower:
                spriteName += TOWER_NAME_TECHNOLOGY;
                break;
            case FWUITowerType.Rune:
                spriteName += TOWER_NAME_RUNE;
                break;
        }
        spriteName += TOWER_UNDERLINE;
        switch (towerInfo.faction)
        {
            case FWUIFactionColor.Colourless:
                spriteName += TOWER_COLOR_COLOURLESS;
                break;
            case FWUIFactionColor.Blue:
                spriteName += TOWER_COLOR_BLUE;
                break;
            case FWUIFactionColor.Red:
                spriteName += TOWER_COLOR_RED;
                break;
            case FWUIFactionColor.Green:
                spriteName += TOWER_COLOR_GREEN;
                break;
            case FWUIFactionColor.Yellow:
                spriteName += TOWER_COLOR_YELLOW;
                break;
        }
        // Rune towers stop here with a fixed level1 suffix and carry no page or stage.
        if (towerInfo.type == FWUITowerType.Rune)
        {
            spriteName = spriteName + TOWER_UNDERLINE + TOWER_LEVEL + "1";
            return spriteName;
        }

        spriteName += TOWER_UNDERLINE;
        if (towerInfo.faction == FWUIFactionColor.Colourless)
        {
            spriteName = spriteName + TOWER_NAME_PAGE + "1";
        }
        else
        {
            // Page and stage come from the faction's chosen building style for this tower's build
            // type, so different owners of the same tower show different art.
            FWBuildIndex index = towersManager.warManager.GetBuildingIndexforFaction(towerInfo.faction, GetBuildType());
            spriteName = spriteName + TOWER_NAME_PAGE + index.Page;
        }

        spriteName += TOWER_UNDERLINE;
        if (towerInfo.faction == FWUIFactionColor.Colourless)
        {
            spriteName = spriteName + TOWER_NAME_STAGE + "1";
        }
        else
        {
            FWBuildIndex index = towersManager.warManager.GetBuildingIndexforFaction(towerInfo.faction, GetBuildType());
            spriteName = spriteName + TOWER_NAME_STAGE + index.StageId.ToString();
        }

        // The level suffix is the integer value of the level enum, not its name.
        spriteName = spriteName + TOWER_UNDERLINE + TOWER_LEVEL + ((int)towerInfo.level).ToString();

        return spriteName;
    }
    //create a new army dispatched to a target tower
    public int CreateArmyId(int towerId)
    {
        // 表示正在派兵中
        if (IsDispatchingArmytoTowerId(towerId))
        {
            // Returns -1 while an army from this tower to the same target is still Massing, so
            // callers must treat -1 as no army.
            return -1;
        }

        // Bumps the dispatch counter for the target: the first dispatch gets 1 and later ones
        // count upward.
        string id = string.Empty;
        if (dicTargetTowerDispatchIndex != null)
        {
            if (dicTargetTowerDispatchIndex.ContainsKey(towerId))
            {
                int index = dicTargetTowerDispatchIndex[towerId];
                dicTargetTowerDispatchIndex[towerId] = ++index;
            }
            else
            {
                dicTargetTowerDispatchIndex.Add(towerId, 1);
            }
        }

        // The id is built as the decimal string faction, own id padded to two digits, target id
        // padded to two digits, then the counter. Example: faction value 2, tower 5, target 12,
        // third dispatch gives 205123. Int32.Parse throws OverflowException if the joined digits
        // exceed Int32.MaxValue.
        id = ((int)towerInfo.faction).ToString() + towerInfo.id.ToString("00") + towerId.ToString("00") + dicTargetTowerDispatchIndex[towerId].ToString();
        return System.Int32.Parse(id);
    }

    //add soldier or take out soldier drom tower
    public void ChangeSoldierCount(int count, bool bSync = false)
    {
        // Uses the tower's own faction, which always counts as the same group, so this overload
        // never changes the owner and only floors the count at zero.
        ChangeSoldierCount(count, towerInfo.faction, bSync);
    }

    public void ChangeSoldierCount(int count, FWUIFactionColor faction, bool bSync = false)
    {
        // The count changes first, and the branches below then decide whether a negative result is
        // floored or turned into a capture.
        towerInfo.soldierCount += count;
        FWUIFactionColor preFaction = towerInfo.faction;
        // A same-group change, and any change in PVP, is floored at zero, so a PVP tower never
        // changes hands here.
        if (towersManager.warManager.IsSameGroup(faction, towerInfo.faction) || towersManager.warManager.GetGameType() == FWUIGameType.PVP)
        {
            towerInfo.soldierCount = Mathf.Max(towerInfo.soldierCount, 0);
        }
        else if (towerInfo.soldierCount < 0 && towersManager.warManager.GetGameType() == FWUIGameType.PVE)
        {
            // In PVE an enemy change that drives the count below zero hands the tower to that
            // faction and drops one level, but never below level 1. The overflow becomes the new
            // owner's garrison.
            towersManager.ChangeTowerFaction(gameObject, towerInfo.faction, faction);
            if (towerInfo.level > FWUITowerLevel.TowerLevel_1)
            {
                towerInfo.level--;
            }
            towerInfo.soldierCount *= -1;
        }
        // The fill is based on the new owner's max soldiers only if ResetIncrease has already run
        // during the capture.
        RefreshSoldierCountSprite(GetMaxSoldierCount());
        if (towersManager.warManager.CanOperation(OperationLevel.Upgrade)) TryShowUpgradeArrow();
        // PVP sync: the old owner, or the main client for a neutral tower, pushes the new state to
        // the other players. preFaction is read before any capture so the right client sends the
        // update.
        if (towersManager.warManager.GetGameType() == FWUIGameType.PVP && bSync)
        {
            if (preFaction == towersManager.GetFaction() || (((PVPManager)towersManager.warManager).IsMainClient() && preFaction == FWUIFactionColor.Colourless))// 如果是自己的塔或中立塔且当前是但数为服务器 则需向其他同步数据
            {
                // While the tower is dispatching, counts change row by row, so the broadcast is
                // delayed 0.5 s and the timer restarts on each change. Only the last change in a
                // burst is then sent.
                if (towerInfo.IsDispatching())
                {
                    if (this.IsInvoking("HandleDelaySyncCount"))
                    {
                        this.CancelInvoke("HandleDelaySyncCount");
                    }

                    this.Invoke("HandleDelaySyncCount", 0.5f);
                }
                else
                {
                    Messenger.Broadcast<FWTower_Dynamic>(FWEventType.TowerAction_Sync, towerInfo);
                }
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming this method breaks the delayed sync.
    /// IncreaseSoldierBy(0) goes back through ChangeSoldierCount with sync on: it broadcasts once
    /// dispatching has ended, otherwise it waits again.
    /// </summary>
    private void HandleDelaySyncCount()
    {
        IncreaseSoldierBy(0);
    }

    /// <summary>
    /// Shows the supply effect when a tower stops or starts being a technology tower: false when
    /// leaving and true when entering. supplyObj keeps only the most recent effect object.
    /// </summary>
    private void TechnologyTowerChange(FWUITowerType preType, FWUITowerType newType)
    {
        if (preType == newType)
        {
            return;
        }
        FWUIFactionColor faction = towerInfo.faction;
        if (preType == FWUITowerType.TechnologyTower)
        {
            supplyObj = PVPShowSupplyFX.Show(gameObject.transform.position, false, faction);
        }
        if (newType == FWUITowerType.TechnologyTower)
        {
            supplyObj = PVPShowSupplyFX.Show(gameObject.transform.position, true, faction);
        }
    }
    /// <summary>
    /// Shows the supply effect for faction changes of a technology tower. Several branches can fire
    /// on one change: going from neutral to a friendly faction shows the neutral-capture effect and
    /// then the friendly-gain effect, and supplyObj ends up holding the last one.
    /// </summary>
    private void TechnologyTowerChange(FWUIFactionColor preFaction, FWUIFactionColor newFaction)
    {
        if (newFaction == preFaction)
        {
            return;
        }
        if (preFaction == FWUIFactionColor.Colourless)
        {
            supplyObj = PVPShowSupplyFX.Show(gameObject.transform.position, true, newFaction);
        }
        if (towersManager.warManager.IsSameGroup(preFaction))
        {
            supplyObj = PVPShowSupplyFX.Show(gameObject.transform.position, false, towersManager.GetFaction());
        }
        if (towersManager.warManager.IsSameGroup(newFaction))
        {
            supplyObj = PVPShowSupplyFX.Show(gameObject.transform.position, true, towersManager.GetFaction());
        }
    }

    //To Level
    //changecount 本次升级所改变兵营中兵数量
    //第三参数 升级时换了皮肤情况下，皮肤延迟时间
    public void Upgrade(FWUITowerLevel toLevel, int changeCount, float delayTime, TowerUpgradeAnimationState state)
    {
        // The PVP start and complete steps arrive as separate calls, while PVE runs both steps
        // with a delay in between.
        Logs.Log(this, "Tower Upgrade TO :" + toLevel.ToString(), LogLevel.NORMAL);

        // The upgrade cost is deducted under the tower's own faction, so it is floored at zero and
        // never changes the owner. The level itself changes only in StopUpgradeAnimation.
        if (state == TowerUpgradeAnimationState.PVP_Start)
        {
            ChangeSoldierCount(-changeCount);
            StartUpgradeAnimation(toLevel);
        }
        else if (state == TowerUpgradeAnimationState.PVP_Complete)
        {
            StopUpgradeAnimation(toLevel);
        }
        else if (state == TowerUpgradeAnimationState.PVE)
        {
            // PVE deducts the cost at once and lets the Upgrading coroutine finish the level
            // change after delayTime.
            ChangeSoldierCount(-changeCount);
            StartCoroutine(Upgrading(toLevel, delayTime));
        }
    }

    //To Type
    //changecount 本次变身所改变兵营中兵数量
    //第三参数 变身时换了皮肤情况下，皮肤延迟时间
    public void ChangeType(FWUITowerType toType, int changeCount, float delayTime, TowerChangeTypeAnimationState state)
    {
        // Same split as Upgrade: PVP start deducts the cost and starts the effect, PVP complete
        // applies the new type, and PVE runs both through the ChangingType coroutine.
        if (state == TowerChangeTypeAnimationState.PVP_Start)
        {
            ChangeSoldierCount(-changeCount);
            StartChangeTypeAnimation(toType);
        }
        else if (state == TowerChangeTypeAnimationState.PVP_Complete)
        {
            StopChangeTypeAnimation(toType);
        }
        else if (state == TowerChangeTypeAnimationState.PVE)
        {
            ChangeSoldierCount(-changeCount);
            StartCoroutine(ChangingType(toType, delayTime));
        }
    }

    // 被战斗时
    public void ClearFightCount()
    {
        // Resets the numbers EnterSoldiers uses to pick a fire level, so the next hostile arrival
        // starts a fresh fight.
        _fightStartSoldierCount = 0;
        _fightLostSoldierCount = 0;
        _firelevel = TowerFightingFireLevel.Smoke;
        // Only the Fighting bit is cleared; Dispatching, Upgrading and the other bits are left as
        // they are.
        towerInfo.state &= ~FWUITowerState.Fighting;
    }

    //士兵进入建筑进行战斗
    public void EnterSoldiers(FWUIFactionColor armyFaction, int rowCount)
    {
        // A friendly row reduces the loss count, never below zero, which can lower the fire level.
        if (towersManager.warManager.IsSameGroup(armyFaction, towerInfo.faction))
        {
            _fightLostSoldierCount -= rowCount;
            _fightLostSoldierCount = Mathf.Max(0, _fightLostSoldierCount);
        }
        else
        {
            // 音效类
            if (towersManager.warManager.CanPlayAudio())
            {
                FWViewAudioHandle.PlayAudio_SoldidersFighting();
            }

            // The first hostile row of a fight sets the Fighting bit and records the garrison size
            // as the baseline for the loss ratio.
            if (!_towerInfo.IsFighting())
            {
                _towerInfo.state |= FWUITowerState.Fighting;
                _fightStartSoldierCount = _towerInfo.soldierCount;
            }
            _fightLostSoldierCount += rowCount;

            // Shows roughly one dying-soldier sprite per four lost, with at least one. For
            // example, 10 lost gives 2.
            StartCoroutine(PlaySoldierDeadAnimation(Mathf.Max(1, _fightLostSoldierCount / 4)));
        }

        // The loss ratio is capped at 1. With a baseline of 0 and at least one loss, float
        // division gives infinity, which the cap turns into 1.
        float persent = (float)_fightLostSoldierCount / (float)(_fightStartSoldierCount * 1.0f);
        persent = Mathf.Min(1, persent);
        // Each full 25 percent lost raises the fire level by one. For example, a baseline of 40
        // with 15 lost gives 0.375, then 37, then level 1; 40 lost gives level 4.
        int curLevel = (int)(persent * 100) / 25;
        if (curLevel >= 1)
        {
            _firelevel = (TowerFightingFireLevel)curLevel;
            // The fire effect is skipped only in PVE 2v2 when both the tower and the arriving army
            // are Blue or Green.
            if ( this.pveManager == null 
                || this.pveManager.GetGameTeamMode() != FWUIGameTeamMode.TM2V2 
                || (((this._towerInfo.faction != FWUIFactionColor.Blue && this._towerInfo.faction != FWUIFactionColor.Green)) || (armyFaction != FWUIFactionColor.Blue && armyFaction != FWUIFactionColor.Green)) )
            {
                PlayAnimationforAttack(_firelevel);
            }
            
        }
        else
        {
            // Below 25 percent lost, any fire effect is removed and the fighting sound stops.
            StopAttackAnimation();
            if (towersManager.warManager.CanPlayAudio())
            {
                FWViewAudioHandle.StopAudio_SoldiderFighting();
            }
        }
    }

    public int GetLostSoldierCount()
    {
        return _fightLostSoldierCount;
    }

    /// <summary>
    /// Range comes from the war manager for the tower's current data, and the range circle uses it
    /// as its radius.
    /// </summary>
    public float GetAttackDistance()
    {
        return towersManager.warManager.GetTowerAttackDistance(towerInfo);
    }

    // Handle Dispatch Soldiers Begin
    // Set Tower State to FWUITowerState.Dispatching
    private void StartHandleDispatchArmy()
    {
        // Sets the Dispatching bit once at least one army is tracked. ChangeSoldierCount checks
        // this bit to delay its PVP sync.
        if (listDispatchArmy != null && listDispatchArmy.Count > 0 && !towerInfo.IsDispatching())
        {
            //Set Tower State to FWUITowerState.Dispatching
            towerInfo.state |= FWUITowerState.Dispatching;
        }
    }

    // Clear the dispatch state
    // Clear the dictionary record dispatch army
    private void StopHandleDispatchArmy()
    {
        // Ends dispatching: forgets tracked armies and their locked counts and clears the
        // Dispatching bit. The per-target id counters are kept.
        if (listDispatchArmy != null && listDispatchArmy.Count > 0)
        {
            listDispatchArmy.Clear();
        }
        if (dicLockedTowerCount != null && dicLockedTowerCount.Count > 0)
        {
            dicLockedTowerCount.Clear();
        }
        // The bit is cleared even when the list was already empty.
        towerInfo.state &= ~FWUITowerState.Dispatching;
    }
    /// <summary>
    /// Soldiers still free to send: the garrison minus the counts locked by armies that are still
    /// filling. For example, 30 soldiers with locks of 8 and 5 leave 17.
    /// </summary>
    public int GetActiveDispatchSoldierCount()
    {
        if (null == dicLockedTowerCount || dicLockedTowerCount.Count == 0)
        {
            return towerInfo.soldierCount;
        }

        int count = towerInfo.soldierCount;
        foreach (int c in dicLockedTowerCount.Values)
        {
            Logs.Log(this, "cache Count:"+c, LogLevel.NORMAL);
            count -= c;
        }
        return count;
    }

    //派兵至 目标建筑
    public bool DispatchToTower(GameObject targetTower, int count, int armyId, FWUIFactionColor armyFaction, int occurrenceTime)
    {
        // Only the tower's own faction can dispatch from it; for any other faction nothing is
        // created and false is returned.
        bool bRet = false;
        if (armyFaction == towerInfo.faction)
        {
            TowerEntity targetTowerScript = targetTower.GetComponent<TowerEntity>();
            // In PVE a Blue dispatch to another tower of the same faction is counted as a support
            // in the level statistics. The current FSM state must be a PVEManager_StateGameScene
            // for this cast.
            if (towersManager.warManager.GetGameType() == FWUIGameType.PVE && targetTowerScript.towerInfo.faction == towerInfo.faction && ((PVEManager_StateGameScene)pveManager.GetFsm().CurrentState()).DataStatistics != null)//支援统计
            {
                if (towerInfo.faction == FWUIFactionColor.Blue)
                {
                    ((PVEManager_StateGameScene)pveManager.GetFsm().CurrentState()).DataStatistics.LevelInfo.SuppotTimes++;
                }
            }
            // A reinforcement beam appears on a Blue target of another faction when it receives a
            // non-empty army from PVE level 5 onward. In 2v2 it is suppressed when both sides are
            // Blue or Green.
            if (targetTowerScript.towerInfo.faction != towerInfo.faction && targetTowerScript.towerInfo.faction == FWUIFactionColor.Blue && pveManager && pveManager.CurrentLevelId >= 5 && count >0) //增援光柱
            {
                if (pveManager.GetGameTeamMode() != FWUIGameTeamMode.TM2V2 
                    || (this.towerInfo.faction != FWUIFactionColor.Blue && this.towerInfo.faction != FWUIFactionColor.Green) 
                    || targetTowerScript.towerInfo.faction != FWUIFactionColor.Blue && targetTowerScript.towerInfo.faction != FWUIFactionColor.Green )
                {
                    targetTowerScript.ReceiveSOSMessage();
                }
            }
            // The army is created empty in the Massing state with capacity count. AppendRowToArmy
            // then moves soldiers into it row by row.
            GameObject armyObj = towersManager.warManager.CreateArmyfromId(armyId);
            ArmyController armyController = armyObj.GetComponent<ArmyController>();
            ArmyController armyScript = armyController.GetComponent<ArmyController>();
            // Potion buffs of the tower's faction are applied to the new army with no triggering
            // event.
            armyScript.InitBuff(towersManager.warManager.GetPotionBuffListforFaction(towerInfo.faction), FWBuffEventType.NULL, towerInfo.faction);
            armyController.armyInfo.fromTower = gameObject;
            armyController.armyInfo.targetTower = targetTower;
            armyController.armyInfo.id = armyId;
            armyController.armyInfo.faction = armyFaction;
            armyController.armyInfo.soldierLevel = towersManager.warManager.GetSoldierLevel(armyFaction);
            armyController.armyInfo.soldierType = towersManager.warManager.GetSoldierType(armyFaction);
            armyController.armyInfo.maxSoldierCount = count;
            armyController.armyInfo.currentSoldierCount = 0;
            // Massing is the state IsDispatchingArmytoTowerId and AppendRowToArmy look for; an
            // army leaves it once it is full or the garrison runs short.
            armyController.armyInfo.state = FWUIArmyState.Massing;
            armyController.InitBasicMoveSpeed();
            armyController.SetOccurrenceTime(occurrenceTime);
            // The army is tracked before pathfinding starts and before the Dispatching bit is set.
            listDispatchArmy.Add(armyObj);
            armyController.StartFindPath();
            StartHandleDispatchArmy();
            bRet = true;
        }

        return bRet;
    }

    /// <summary>
    /// True if any tracked army of this tower's faction heading to the target tower id is still
    /// Massing. Destroyed armies compare equal to null in Unity and are skipped.
    /// </summary>
    private bool IsDispatchingArmytoTowerId(int towerId)
    {
        bool bDispatching = false;

        if (listDispatchArmy == null || listDispatchArmy.Count <= 0)
        {
            return bDispatching;
        }

        foreach (GameObject army in listDispatchArmy)
        {
            if (army == null)
            {
                continue;
            }

            ArmyController aScript = army.GetComponent<ArmyController>();
            // The army's target tower is read through its TowerEntity, so a target without that
            // component cannot be matched here.
            int targetTowerId = aScript.armyInfo.targetTower.GetComponent<TowerEntity>().towerInfo.id;
            if (aScript.armyInfo.faction == towerInfo.faction && targetTowerId == towerId && aScript.armyInfo.state == FWUIArmyState.Massing)
            {
                bDispatching = true;
                break;
            }
        }

        return bDispatching;
    }
    //派兵
    public void AppendRowToArmy(int armyId)
    {
        // With nothing tracked, the dispatch state is cleared and nothing else is done.
        if (listDispatchArmy == null || listDispatchArmy.Count <= 0)
        {
            StopHandleDispatchArmy();
            return;
        }

        List<FWUIDispatchInfo> dispathList = null;
        bool bFindArmy = false;
        foreach (GameObject armyObj in listDispatchArmy)
        {
            if (armyObj == null)
            {
                continue;
            }
            ArmyController aController = armyObj.GetComponent<ArmyController>();
            // Only the army with the requested id is advanced; other tracked armies are checked
            // again only in the final all-moving pass.
            if (aController.armyInfo.id != armyId)
            {
                continue;
            }
            // An army whose faction no longer matches, for example after this tower was captured,
            // is released to move with what it already has.
            if (aController.armyInfo.faction == towerInfo.faction)
            {
                if (aController.armyInfo.state == FWUIArmyState.Massing)
                {
                    // Each call adds one row of at most DISPATCH_ROW_COUNT soldiers, limited by
                    // the army's remaining room and the garrison.
                    if (towerInfo.soldierCount > 0 && aController.armyInfo.currentSoldierCount < aController.armyInfo.maxSoldierCount)
                    {
                        bFindArmy = true;
                        // Example: capacity 20, current 16 and garrison 30 give min(4, 8, 30) = 4
                        // soldiers for this row.
                        int addCount = aController.armyInfo.maxSoldierCount - aController.armyInfo.currentSoldierCount;
                        addCount = Mathf.Min(addCount, DISPATCH_ROW_COUNT);
                        addCount = Mathf.Min(addCount, towerInfo.soldierCount);
                        // Soldiers leave the garrison under the tower's own faction, so the count
                        // never goes negative here. No sync is requested.
                        ChangeSoldierCount(-addCount);

                        // Once soldiers are actually taken for this army, its reserved count is
                        // released so GetActiveDispatchSoldierCount does not subtract them twice.
                        if (dicLockedTowerCount != null && dicLockedTowerCount.ContainsKey(armyObj))
                        {
                            dicLockedTowerCount.Remove(armyObj);
                        }

                        // A row id above zero means the row was created. That row is reported as
                        // soldiers numbered 1 through addCount.
                        int rowId = aController.AppendRow(addCount);
                        if (rowId > 0 && aController.armyInfo.dicRow != null && aController.armyInfo.dicRow.Count > 0)
                        {
                            FWUIDispatchInfo dispatchInfo = null;
                            if (aController.armyInfo.dicRow.ContainsKey(rowId))
                            {
                                ArrayList soldiers = new ArrayList();
                                for (int i = 1; i <= addCount; i++)
                                {
                                    soldiers.Add(i);
                                }

                                int rowa = rowId;
                                if (soldiers.Count > 0)
                                {
                                    dispatchInfo = new FWUIDispatchInfo();
                                    dispatchInfo.armyId = aController.armyInfo.id;
                                    dispatchInfo.dicRow.Add(rowa, soldiers);
                                }
                            }

                            if (dispatchInfo != null)
                            {
                                if (dispathList == null)
                                {
                                    dispathList = new List<FWUIDispatchInfo>();
                                }
                                dispathList.Add(dispatchInfo);
                            }
                        }

                        // A row smaller than DISPATCH_ROW_COUNT means the army is full or the
                        // garrison ran dry, so massing ends and the army starts moving.
                        if (addCount < DISPATCH_ROW_COUNT)
                        {
                            aController.armyInfo.state = FWUIArmyState.Moving;
                        }
                    }
                    else
                    {
                        // A Massing army that is already full, or whose tower is empty, is also
                        // released to move.
                        aController.armyInfo.state = FWUIArmyState.Moving;
                    }
                }
            }
            else
            {
                aController.armyInfo.state = FWUIArmyState.Moving;
            }
        }

        // Only the local faction's own tower broadcasts the added rows, and only when a row was
        // actually created.
        if (bFindArmy && dispathList != null && towerInfo.faction == towersManager.warManager.GetFaction())
        {
            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_AddRow, towerInfo.id, dispathList, towerInfo.GetBasicTower());
        }

        // Dispatching ends once no tracked army is still Massing, which clears the list and the
        // Dispatching bit.
        bool bAllMoving = true;
        foreach (GameObject armyObj in listDispatchArmy)
        {
            if (armyObj == null)
            {
                continue;
            }
            ArmyController aController = armyObj.GetComponent<ArmyController>();
            if (aController != null && aController.armyInfo.state == FWUIArmyState.Massing)
            {
                bAllMoving = false;
            }
        }
        if (bAllMoving)
        {
            StopHandleDispatchArmy();
        }
    }
    // Handle Dispatch Soldiers End

    // Sync Tower From ServerData
    public void SyncTowerData(FWUITowerType type, FWUITowerLevel level, FWUIFactionColor faction, int soldierCount)
    {
        bool bChangeAnimal = false;

        if (towerInfo.level > level && towerInfo.faction != faction)
        {
            bChangeAnimal = true;
        }

        bool bChange = false;
        // Server values are applied through towersManager in a fixed order: type, faction, level,
        // then count.
        if (towerInfo.type != type)
        {
            towersManager.ChangeTowerType(gameObject, towerInfo.type, type);
            bChange = true;
        }
        if (towerInfo.faction != faction)
        {
            towersManager.ChangeTowerFaction(gameObject, towerInfo.faction, faction);
            bChange = true;
        }
        if (towerInfo.level != level)
        {
            towersManager.ChangeTowerLevel(gameObject, towerInfo.level, level);
            bChange = true;
        }
        if (towerInfo.soldierCount != soldierCount)
        {
            bChange = true;
            towerInfo.soldierCount = soldierCount;
        }

        // After any change, production is recomputed and the view refreshed. ChangeSoldierCount(0)
        // runs without sync, so applying server data does not echo it back.
        if (bChange)
        {
            ResetIncrease();
            ChangeSoldierCount(0);
        }
    }

    /// <summary>
    /// The sync-enabled entry point for adding soldiers, used by production ticks and the delayed
    /// sync.
    /// </summary>
    public void IncreaseSoldierBy(int num)
    {

        ChangeSoldierCount(num, true);
    }

    public void ChangeTowerFaction(FWUIFactionColor fromFaction, FWUIFactionColor toFaction)
    {
        // Clears buffs first so the rebuild at the end starts from the new owner's buffs alone.
        RemoveBuffer();

        //清空之前动画
        if (towerInfo.IsChanging())
        {
            // Stops every coroutine on this tower, including pending Upgrading and ChangingType
            // steps, so they cannot finish after the capture.
            StopAllCoroutines();
            towerInfo.ClearAnimationState();
        }

        // Fight counters and effects from the old owner's fight are cleared before the new faction
        // is assigned.
        ClearFightCount();
        StopAllAnimation();

        // The faction is assigned before the events, supply effect, production reset and buff
        // rebuild below, since all of them read the new faction.
        towerInfo.faction = toFaction;
        FWBuffEventType preEvent = FWBuffEventType.NULL;
        if (fromFaction != FWUIFactionColor.Colourless)
        {
            switch (towerInfo.type)
            {
                case FWUITowerType.ProducationTower:
                    preEvent = FWBuffEventType.SelfProductionTowerBeOccupied;
                    break;
                case FWUITowerType.AttackTower:
                    preEvent = FWBuffEventType.SelfAttackTowerBeOccupied;
                    break;
                case FWUITowerType.TechnologyTower:
                    preEvent = FWBuffEventType.SelfTechnologyTowerBeOccupied;
                    break;
                default:
                    break;
            }
        }

        // Only the new owner's event is passed to InitBuff. An event is produced only when the new
        // faction is not neutral and the type is production, attack or technology.
        FWBuffEventType newEvent = FWBuffEventType.NULL;
        if (toFaction != FWUIFactionColor.Colourless)
        {
            switch (towerInfo.type)
            {
                case FWUITowerType.ProducationTower:
                    newEvent = FWBuffEventType.OccupyEnemyProductionTower;
                    break;
                case FWUITowerType.AttackTower:
                    newEvent = FWBuffEventType.OccupyEnemyAttackTower;
                    break;
                case FWUITowerType.TechnologyTower:
                    newEvent = FWBuffEventType.OccupyEnemyTechnologyTower;
                    break;
                default:
                    break;
            }
        }

        // Technology and attack towers also update their faction-specific effects: the supply
        // effect and the range circle colour.
        if (towerInfo.type == FWUITowerType.TechnologyTower)
        {
            TechnologyTowerChange(fromFaction, toFaction);
        }
        if (towerInfo.type == FWUITowerType.AttackTower)
        {
            ChangeAttackRangeCircleColor(towerInfo.faction);
        }

        ResetIncrease();
        PlayFactionChangeAnimation();
        ClearSOSAnimation();

        // If a previous sink animation is still running it is finished at once, so the new one
        // starts from the resting position.
        if (towerInfo.IsSinking())
        {
            StopPlayappearAndDisappearAniAll();
        }
        PlayappearAndDisappearAni(PlayappearAndDisappearAniCompelete);

        // The recapture achievement is reported whenever a PVEManager instance exists, with this
        // tower attached.
        if (!PVEManager.IsNull())
        {
            PVEManager.Instance.HandleAchievementEvent(PVEAchievementEventType.ReocupyEnenyTower,
                                                        new Dictionary<string, object> { { "Tower", gameObject } });
        }
        // Buffs are rebuilt from the new faction's building buffs for this build type and its
        // potion buffs.
        InitBuff(towersManager.warManager.GetBuildingBuffListforFaction(towerInfo.faction, GetBuildType()), towersManager.warManager.GetPotionBuffListforFaction(towerInfo.faction), newEvent, towerInfo.faction);
        
    }
    public void ChangeTowerType(FWUITowerType fromType, FWUITowerType toType)
    {
        // Type change: buffs are cleared, the range circle follows the attack-tower type,
        // production and sprite are recomputed, supply effects are updated, and buffs are rebuilt
        // with no event.
        RemoveBuffer();

        if (fromType == FWUITowerType.AttackTower && fromType != toType)
        {
            DestoryAttackRangeCircle();
        }
        // The range circle is destroyed only when leaving AttackTower and shown when the new type
        // is AttackTower.
        towerInfo.type = toType;
        if (towerInfo.type == FWUITowerType.AttackTower)
        {
            ShowAttackRangeCircle();
        }
        ResetIncrease();
        ResetSprite();

        if ((fromType == FWUITowerType.TechnologyTower) || (toType == FWUITowerType.TechnologyTower))
        {
            TechnologyTowerChange(fromType, toType);
        }
        InitBuff(towersManager.warManager.GetBuildingBuffListforFaction(towerInfo.faction, GetBuildType()), towersManager.warManager.GetPotionBuffListforFaction(towerInfo.faction), FWBuffEventType.NULL, towerInfo.faction);
    }
    public void ChangeTowerLevel(FWUITowerLevel fromLevel, FWUITowerLevel toLevel)
    {
        // Level change: buffs are cleared, the new level is stored, and an upgrade event is chosen
        // only when the level rises. Downgrades and same-level calls rebuild with no event.
        RemoveBuffer();

        towerInfo.level = toLevel;

        FWBuffEventType event1 = FWBuffEventType.NULL;
        if(toLevel > fromLevel) // 这里绝不可以判断（toLevel - fromLevel == 1） 因为技巧塔兴建可能一开始就是TowerLevel_3
        {
            switch (towerInfo.type)
            {
                case FWUITowerType.ProducationTower:
                    event1 = FWBuffEventType.UpgradeProductionTower;
                    break;
                case FWUITowerType.AttackTower:
                    event1 = FWBuffEventType.UpgradeAttackTower;
                    break;
                case FWUITowerType.TechnologyTower:
                    event1 = FWBuffEventType.UpgradeTechnologyTower;
                    break;
                default:
                    break;
            }
        }
        // ResetIncrease runs before InitBuff, so buffs are rebuilt against the new max soldiers
        // and production.
        ResetIncrease();
        ResetSprite();
        InitBuff(towersManager.warManager.GetBuildingBuffListforFaction(towerInfo.faction, GetBuildType()), towersManager.warManager.GetPotionBuffListforFaction(towerInfo.faction), event1, towerInfo.faction);
    }

    /// <summary>
    /// Runs halfway through the sink animation, while the tower is hidden. It clears Sinking and
    /// swaps in the new sprite and count visibility so the tower rises with its new look.
    /// </summary>
    private void PlayappearAndDisappearAniCompelete()
    {
        towerInfo.state &= ~FWUITowerState.Sinking;
        StopTowerSmokeAnimation(false);
        ResetSprite();
        ResetCountTextMesh();
    }

    /// <summary>
    /// In PVE the SOS marker respects HideEnemySOS; in other game types it always plays.
    /// </summary>
    public void ReceiveSOSMessage()
    {
        if (towersManager != null && towersManager.warManager != null)
        {
            if (towersManager.warManager.GetGameType() == FWUIGameType.PVE)
            {
                if (!towersManager.warManager.CanOperation(OperationLevel.HideEnemySOS))//隐藏对方工兵光柱
                {
                    PlaySOSAnimation();
                }
            }
            else
            {
                PlaySOSAnimation();
            }
        }
    }

    /// <summary>
    /// Garrison divided by max soldiers, with no cap. For example, 15 of 30 gives 0.5, and a
    /// garrison above the cap gives more than 1.
    /// </summary>
    public float GetSoldierStockPercent()
    {
        float maxSoldierCount = towersManager.warManager.GetMaxSoldierCount(towerInfo);
        float persent = towerInfo.soldierCount * 1.0f / maxSoldierCount;
        return persent;
    }

    // Get TowerInfo from server.json
    public FWTower_Static GetSTower()
    {
        // Static data is looked up by tower id; null is returned if the manager chain is not set.
        if (towersManager != null && towersManager.warManager != null)
            return towersManager.warManager.GetTowerById(towerInfo.id);
        else
            return null;
    }

    // Destroy the GameObject and its sub resource
    public void DestroySelf()
    {

        // Unsubscribes first so no buff handler runs while the child objects are being destroyed.
        UnRegisterBuffEvent();

        if (_modeLogoObj != null)
        {
            DestroyImmediate(_modeLogoObj);
        }
        _modeLogoObj = null;

        StopAllAnimation();
        // The dispatch collections are cleared without a null check, so this must run after Start
        // has created them.
        listDispatchArmy.Clear();
        dicTargetTowerDispatchIndex.Clear();

        // Passing the sprite component removes only that component, not the tower GameObject. The
        // count text, troops ball, range circle and supply effect are separate objects destroyed
        // here.
        DestroyImmediate(_selfSprite);
        DestroyImmediate(textMesh);
        DestroyImmediate(troopsBall);
        DestroyImmediate(_attackRangeCircleRange);
        DestroyImmediate(supplyObj);

        DestroyRune();
        DestroyRuneFx();
        DestroyRuneCountDown();
    }

    // Init Tower SelfView---sprite.text.actionObj
    private void InitView()
    {
        //Sprite Init
        _selfSprite = GetComponent<tk2dBaseSprite>();

        // A scale of 1 leaves the tower scale unchanged; the multiplications only keep the same
        // pattern used by the overlays.
        float adjustScale = 1;
        gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * adjustScale, gameObject.transform.localScale.y * adjustScale, gameObject.transform.localScale.z);

        // The tower is named Tower<id> and tagged Tower for lookups elsewhere.
        gameObject.name = "Tower" + towerInfo.id.ToString();
        gameObject.tag = "Tower";

        //Soldier count Init
        textMesh = (GameObject)Instantiate(Resources.Load("Game/Prefab/SoldierCountMesh"));
        // The count text is placed at a fixed offset in world units and drawn 3 units nearer on z.
        // Its font scale is multiplied by 250.
        textMesh.transform.position = gameObject.transform.position + new Vector3(-77,110, -3);
        textMesh.transform.localScale = new Vector3(textMesh.gameObject.transform.localScale.x * adjustScale * 250, textMesh.gameObject.transform.localScale.y * adjustScale * 250, textMesh.gameObject.transform.localScale.z);
        textMeshScript = textMesh.GetComponent<tk2dTextMesh>();
        // The D1 format prints the integer with at least one digit, for example 7 as "7".
        textMeshScript.text = towerInfo.soldierCount.ToString("D1");
        textMeshScript.Commit();

        // The troops ball sits 13 units above the count text and one unit behind it, tinted by the
        // faction sprite.
        troopsBall = (GameObject)Instantiate(Resources.Load("UI/TroopsBall"));
        troopsBall.transform.position = textMesh.transform.position + new Vector3(0, 13 * adjustScale,1);
        troopsBall.transform.localScale = new Vector3(adjustScale, adjustScale, 1f);
        troopsBallSprite = troopsBall.GetComponent<tk2dClippedSprite>();
        troopsBallSprite.SetSprite("UI_TroopsBall_" + towerInfo.faction.ToString());

        // Visibility and the sprite are set before the fill, which comes directly below.
        ResetCountTextMesh();
        ResetSprite();

        // The clip height is the garrison fraction capped at 1. For example, 12 of 20 fills 0.6 of
        // the ball.
        troopsBallSprite.ClipRect = new Rect(0f, 0f, 1f, Mathf.Min((float)towerInfo.soldierCount / (float)GetMaxSoldierCount(), 1f));

        FWUIGameMode gamMode = towersManager.warManager.GetGameMode();
        FWTower_Static sTower = GetSTower();
        if (sTower == null)
        {
            return;
        }
        // In Score and Seize modes, towers whose static mode is not normal carry a crown or star
        // logo, won or lost depending on whether the tower is friendly.
        if (gamMode == FWUIGameMode.Score || gamMode == FWUIGameMode.Seize)//建筑上面显示奖杯或者星星标记
        {
            if (!sTower.ModeIsNormal())
            {
                string modeSpriteName = string.Empty;
                if (gamMode == FWUIGameMode.Score && sTower.IsModeScore())
                {
                    modeSpriteName = towersManager.warManager.IsSameGroup(towerInfo.faction) ? "GetCrown_0008" : "LoseCrown_0014";
                }
                if (gamMode == FWUIGameMode.Seize && sTower.IsModeSeize())
                {
                    modeSpriteName = towersManager.warManager.IsSameGroup(towerInfo.faction) ? "GetStar_0008" : "LoseStar_0014";
                }
                // Returning here also skips the start circle and attack range circle below for
                // this tower.
                if (modeSpriteName.Length == 0)
                {
                    return;
                }
                if (_modeLogoObj == null)
                {
                    _modeLogoObj = (GameObject)Instantiate(Resources.Load("Game/Prefab/TowerAniModeLogo"));
                    // The logo is placed higher above attack towers (200) than above the others
                    // (150).
                    _modeLogoObj.transform.position = gameObject.transform.position + new Vector3(0, towerInfo.type == FWUITowerType.AttackTower ? 200 : 150, -3);
                    _modeLogoObj.transform.localScale = new Vector3(_modeLogoObj.transform.localScale.x * adjustScale * 1, _modeLogoObj.transform.localScale.y * adjustScale * 1, _modeLogoObj.transform.localScale.z);
                }
                tk2dSprite modeLogo = _modeLogoObj.GetComponent<tk2dSprite>();
                modeLogo.SetSprite(modeSpriteName);
            }
        }

        //判断建筑 是否需要显示开始建筑Circle
        if (towerInfo.faction != FWUIFactionColor.Colourless && towersManager.warManager.IsSameGroup(towerInfo.faction))//如果是友方
        {
            float alpha = towerInfo.faction == towersManager.GetFaction() ? 1 : 0.3f;//如果是自己的建筑

            Destroy(_startCircleObj);
            _startCircleObj = (GameObject)ShowStartFactionCircle.Show();
            _startCircleObj.transform.parent = this.transform;
            _startCircleObj.transform.localScale = Vector3.one * 1.8f;
            _startCircleObj.transform.position = transform.position;
            Color color2 = Color.red;
            ShowStartFactionCircle script = _startCircleObj.GetComponent<ShowStartFactionCircle>();
            script.SetColor(towerInfo.faction == towersManager.GetFaction() ? FWUIFactionColor.Blue : FWUIFactionColor.Red);
            Destroy(_startCircleObj, 3.5f);
        }
        if (towerInfo.type == FWUITowerType.AttackTower)
        {
            ShowAttackRangeCircle();
        }
        // Sprite scale is reset after the sprite was set, and prePos records the starting
        // position.
        _selfSprite.scale = Vector3.one;
        prePos = towerPos;
    }

    /// <summary>
    /// Center point used by callers: 48 scaled units above the tower pivot.
    /// </summary>
    public Vector3 GetTowerCenterPos()
    {
        Vector3 pos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 48 * AdjustScreenHandler.ScreenScale, gameObject.transform.position.z);
        return pos;
    }

    /// <summary>
    /// The count text and troops ball are always shown and hidden together.
    /// </summary>
    private void ShowCountTextMesh(bool bTrue)
    {
        textMesh.SetActive(bTrue);
        troopsBall.SetActive(bTrue);
    }

    /// <summary>
    /// The float parameter keeps the division in floating point, so 12 and 20 give a fill of 0.6
    /// rather than 0.
    /// </summary>
    private void RefreshSoldierCountSprite(float maxSoldierCount)
    {
        textMeshScript.text = towerInfo.soldierCount.ToString("D1");
        textMeshScript.Commit();
        troopsBallSprite.ClipRect = new Rect(0f, 0f, 1f, Mathf.Min(towerInfo.soldierCount / maxSoldierCount, 1f));
    }

    /// <summary>
    /// Refreshes everything that depends on type, faction, level or building style: the body
    /// sprite, the troops ball colour, the top overlay and the mode logo.
    /// </summary>
    private void ResetSprite()
    {
        string spriteName = GetSpriteName();
        _selfSprite.SetSprite(spriteName);
        troopsBallSprite.SetSprite("UI_TroopsBall_" + towerInfo.faction.ToString());
        ChangeTopAnimation();
        ChangeModeLogo();
    }

    /// <summary>
    /// The circle is created only once. Later type or faction changes only recolour or destroy it,
    /// so a changed attack distance is not redrawn.
    /// </summary>
    public void ShowAttackRangeCircle()
    {
        if (_attackRangeCircleRange == null)
        {
            _attackRangeCircleRange = (GameObject)Instantiate(Resources.Load("Game/Prefab/TowerAttackRangeCircle"));
            // z 350 keeps the circle behind the tower sprites.
            _attackRangeCircleRange.transform.position = new Vector3(transform.position.x, transform.position.y, 350);
            _attackRangeCircleRange.transform.localScale = Vector3.one;
            _attackRangeCircleRange.GetComponent<TowerAttackRangeCircle>().ShowCircle(GetAttackDistance(), towerInfo.faction, 30);
        }
    }
    /// <summary>
    /// Nulling the field lets ShowAttackRangeCircle create a new circle later.
    /// </summary>
    public void DestoryAttackRangeCircle()
    {
        if (_attackRangeCircleRange != null)
        {
            Destroy(_attackRangeCircleRange);
            _attackRangeCircleRange = null;
        }
    }
    /// <summary>
    /// Recolours the existing circle, if there is one, after a capture.
    /// </summary>
    void ChangeAttackRangeCircleColor(FWUIFactionColor faction)
    {
        if (_attackRangeCircleRange != null)
            _attackRangeCircleRange.GetComponent<TowerAttackRangeCircle>().ChangeColor(faction);
    }

    //play tower disappear animation
    //////////////////////////
    //////移动位置方式实现躲避Sprite加入其他效果影响///////
    //////////////////////////
    public void PlayappearAndDisappearAni(System.Action completeCallback = null, float totaTweentime = 0.25f)
    {
        if (towerInfo.type == FWUITowerType.Rune)
        {
            PlayappearAndDisappearAniCompelete();
            return;
        }

        // Sinking stays set until PlayappearAndDisappearAniCompelete clears it, and
        // ChangeTowerFaction checks it to finish an earlier run.
        towerInfo.state |= FWUITowerState.Sinking;
		isUpDownAni = true;
        // Existing tweens are removed and the tower is snapped to towerPos so a restart always
        // shakes around the resting position.
        DestroyImmediate(this.GetComponent<TweenPosition>());
        DestroyImmediate(this.GetComponent<iTween>());
        this.transform.position = towerPos;
        // The tower ping-pongs between 5 units left and right of rest, 0.075 s per leg. The tween
        // is removed after 10 legs, 0.75 s.
        TweenPosition tp = this.gameObject.AddComponent<TweenPosition>();
        tp.from = this.transform.position + new Vector3(-5f, 0, 0);
        tp.to = this.transform.position + new Vector3(5f, 0, 0);
        tp.style = UITweener.Style.PingPong;
        tp.duration = 0.075f;
        tp.ignoreTimeScale = false;

        // Two stone effects, one on each side of the tower, are destroyed after the same 0.75 s.
        GameObject g = Instantiate(Resources.Load("Game/ParticleEffects/stones")) as GameObject;
        if (g != null)
        {
            g.transform.parent = this.transform;
            g.transform.localPosition = new Vector3(50f, 50f, 0f);
            g.transform.localScale = Vector3.one * 2f;
            Destroy(g, 10f * tp.duration);
        }

        GameObject g1 = Instantiate(Resources.Load("Game/ParticleEffects/stones")) as GameObject;
        if (g1 != null)
        {
            g1.transform.parent = this.transform;
            g1.transform.localPosition = new Vector3(-50f, 50f, 0f);
            g1.transform.localScale = Vector3.one * 2f;
            Destroy(g1, 10f * tp.duration);
        }

        Destroy(tp, 10f * tp.duration);

        // Started by name so OnDisable can stop it by name.
        StartCoroutine("PlayappearAndDisappearAni2");
    }

    /// <summary>
    /// Finishes any sink animation at once: the new look is applied, tweens are removed and the
    /// tower is put back at rest, unclipped.
    /// </summary>
    public void StopPlayappearAndDisappearAniAll()
    {
        PlayappearAndDisappearAniCompelete();
        DestroyImmediate(this.GetComponent<TweenPosition>());
        DestroyImmediate(this.GetComponent<iTween>());
        ReturnNormal();
    }

    /// <summary>
    /// Second phase of the capture animation. It waits out the shake, then sinks the tower by its
    /// own sprite height in 0.125 s, swaps its look at the bottom, and rises in another 0.125 s.
    /// </summary>
    public IEnumerator PlayappearAndDisappearAni2()
    {
        float totaTweentime = 0.25f;
        TweenPosition tp = this.GetComponent<TweenPosition>();
        // Waits the same 10 tween durations that the shake tween lives for.
        yield return new WaitForSeconds(10f * tp.duration);
        Destroy(tp);
        DestroyImmediate(this.GetComponent<iTween>());
        this.transform.position = towerPos;
        // The sprite's height is the travel distance, so the body is fully clipped away at the
        // bottom of the move.
        totalMoveDistance = _selfSprite.GetBounds().size.y;

        y = this.transform.position.y;
        targetY = this.transform.position.y - totalMoveDistance;
        
        ((tk2dClippedSprite)_selfSprite).ClipRect = new Rect(0f, 0f, 1f, 1f);

        // ChangeClip runs on every update of both moves, keeping the visible part above the
        // resting line.
        iTween.MoveTo(this.gameObject, iTween.Hash("y", this.transform.position.y - totalMoveDistance, "time", totaTweentime / 2, "easetype", iTween.EaseType.linear, "onupdate", "ChangeClip"));
        // Called by name at the halfway point, so the look changes while the tower is fully
        // hidden.
        this.Invoke("PlayappearAndDisappearAniCompelete", totaTweentime / 2);
        // The rise starts after the sink's duration and ends in ReturnNormal, which snaps the
        // tower back and removes the clip.
        iTween.MoveTo(this.gameObject, iTween.Hash("y", y, "time", totaTweentime / 2, "delay", totaTweentime / 2, "easetype", iTween.EaseType.linear, "onupdate", "ChangeClip", "oncomplete", "ReturnNormal"));
    }

    /// <summary>
    /// Restores the full sprite and the resting position and ends the up-down animation state.
    /// </summary>
    private void ReturnNormal()
    {
        ((tk2dClippedSprite)_selfSprite).ClipRect = new Rect(0f, 0f, 1f, 1f);
        this.transform.position = towerPos;
        isUpDownAni = false;
    }

    /// <summary>
    /// Sets the clip origin to the fraction of the travel covered so far. For example, after 50 of
    /// 200 units the origin is 0.25.
    /// </summary>
    private void ChangeClip()
    {
        ((tk2dClippedSprite)_selfSprite).ClipRect = new Rect(0f, Mathf.Abs(this.transform.position.y - y) / totalMoveDistance, 1f, 1f);
    }

    /// <summary>
    /// Replaces any existing child named rune with a new marker 20 units up. Its sprite is
    /// bufftower_ plus the lower-case rune type, outlined in the tower's faction colour.
    /// </summary>
    public void ShowRune(RuneType type)
    {
        Transform oldRune = transform.FindChild("rune");
        if (oldRune != null)
        {
            DestroyImmediate(oldRune.gameObject);
        }
        Color color = GetTowerColor();
        GameObject rune = (Instantiate(Resources.Load("Game/Prefab/TopLevelFX/rune"))) as GameObject;
        if (rune != null)
        {
            rune.transform.parent = this.transform;
            rune.transform.localPosition = Vector3.zero + new Vector3(0, 20, 0);
            rune.transform.localScale = Vector3.one;
            rune.name = "rune";
            tk2dSprite sprite = rune.GetComponent<tk2dSprite>();
            sprite.SetSprite("bufftower_" + type.ToString().ToLower());
            HighlightableObject ho = rune.AddComponent<HighlightableObject>();
            ho.ConstantOn(color);
        }
    }

    /// <summary>
    /// Looks up the rune child by name, so ShowRune's naming must stay in step with this.
    /// </summary>
    public void DestroyRune()
    {
        if (transform.FindChild("rune") != null)
        {
            Destroy(transform.FindChild("rune").gameObject);
        }
    }

    /// <summary>
    /// Shows the rune effect: type "prepare" shows only the prepare part, and any other type plays
    /// that clip on the runeFX part and hides prepare. A positive destroyTime removes the effect
    /// afterwards.
    /// </summary>
    public void ShowRuneFx(string type, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> callback = null, float destroyTime = 0)
    {
        if (transform.FindChild("RuneFx") != null)
        {
            Destroy(transform.FindChild("RuneFx").gameObject);
        }

        GameObject fx = (Instantiate(Resources.Load("Game/Prefab/TopLevelFX/Rune_fx"))) as GameObject;
        if (fx != null)
        {
            fx.transform.parent = this.transform;
            fx.transform.localPosition = Vector3.zero;
            fx.transform.localScale = Vector3.one;
            fx.name = "RuneFx";
            GameObject prepareFx = fx.transform.FindChild("prepare").gameObject;
            GameObject runeFX = fx.transform.FindChild("runeFX").gameObject;
            
            // The unused part is hidden by zero scale rather than deactivated.
            if (type != "prepare")
            {
                if (runeFX != null)
                {
                    tk2dSpriteAnimator sprAni = runeFX.GetComponent<tk2dSpriteAnimator>();
                    sprAni.Play(type);
                    if (callback != null)
                    {
                        sprAni.AnimationCompleted += callback;
                    }
                    HighlightableObject ho = runeFX.AddComponent<HighlightableObject>();
                    ho.ConstantOn(GetTowerColor());
                }
                prepareFx.transform.localScale = Vector3.zero;
            }
            else
            {
                runeFX.transform.localScale = Vector3.zero;
                prepareFx.transform.localScale = Vector3.one;
            }
        }
        // A destroyTime of zero or less keeps the effect until DestroyRuneFx is called elsewhere.
        if (destroyTime > 0)
        {
            Invoke("DestroyRuneFx", destroyTime);
        }
    }

    public void DestroyRuneFx()
    {
        if (this.transform.FindChild("RuneFx") != null)
        {
            Destroy(this.transform.FindChild("RuneFx").gameObject);
        }
    }

    /// <summary>
    /// Stops the ticking coroutine by name and removes the countdown text.
    /// </summary>
    public void DestroyRuneCountDown()
    {
        StopCoroutine("RuneCountDown");
        Destroy(_rune_countdown);
    }

    /// <summary>
    /// Restarts the countdown: the old one is cleared, destruction of the countdown object is
    /// scheduled after countDown seconds, and a fresh ticking coroutine starts.
    /// </summary>
    public void ShowRuneCountDown(int countDown)
    {
        DestroyRuneCountDown();
        Destroy(_rune_countdown, countDown);
        StartCoroutine("RuneCountDown", countDown);
    }
    public void StopRuneCountDown()
    {
        StopCoroutine("RuneCountDown");
    }

    /// <summary>
    /// Ticks once per second and starts showing the number only from 30 downward. For example, a 45
    /// s countdown stays hidden for 15 s, then shows 30, 29 and so on, and ends at 0.
    /// </summary>
    IEnumerator RuneCountDown(int countDown)
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            countDown--;
            if(countDown <=30)
                UpdateRuneCountDown(countDown);
            if (countDown <= 0)
                break;
        }
    }

    /// <summary>
    /// Creates the countdown text 30 units above the tower on first use and updates it each tick.
    /// At 1 or below the text is destroyed one second later.
    /// </summary>
    void UpdateRuneCountDown(int time)
    {
        if (_rune_countdown == null)
        {
            _rune_countdown = (GameObject)Instantiate(Resources.Load("Game/Prefab/Rune_BuffCountDown"));
            _rune_countdown.transform.position = towerPos + new Vector3(0, 30, 0);
            _rune_countdown.transform.localScale = Vector3.one;
        }
        tk2dTextMesh textMesh = _rune_countdown.GetComponent<tk2dTextMesh>();
        textMesh.text = time.ToString();
        if (time <= 1)
        {
            Destroy(_rune_countdown, 1);
            return;
        }
    }

    /// <summary>
    /// Hit effect for soldiers damaging the tower: a projectile drops from a random spot above and
    /// is removed after its 0.7 s flight. A red loss number follows when count is positive.
    /// </summary>
    public void PlaySoldierAttackAnimation(SoldierAttackBulletType bulletType, int count)
    {
        //攻击飞行物品
        GameObject bullet = (GameObject)(Instantiate(Resources.Load("Game/Prefab/SoldierAttackBullet")));
        if (bullet != null)
        {
            bullet.name = "SoldierAttackBullet";
            bullet.transform.parent = this.transform;
            // With integer arguments Random.Range excludes the upper bound, so the start x is -150
            // to 149 local units, 200 units up.
            bullet.transform.localPosition = Vector3.zero + new Vector3(Random.Range(-150, 150), 200f, 0f);
            bullet.transform.localScale = Vector3.one;
            bullet.transform.LookAt(transform.position);
            bullet.transform.Rotate(0f, -90f, 0f);
            tk2dSpriteAnimator animator = bullet.GetComponent<tk2dSpriteAnimator>();
            if (animator != null)
            {
                animator.Play("SoldierAttackTowerBullet_"+bulletType);
            }
            // Moves in local space to 50 units above the pivot over the same 0.7 s after which the
            // object is destroyed.
            iTween.MoveTo(bullet, iTween.Hash("position", Vector3.zero + new Vector3(0f, 50f, 0f), "time", 0.7f, "islocal", true, "easetype", iTween.EaseType.linear));

            Destroy(bullet, 0.7f);
        }

        //扣除士兵数量字体
        if (count > 0)
        {
            // The number is shown negative, for example 3 deaths as -3, in red for 1.5 s.
            PlayTowerUpCountAnimation((int)(-1 * count), Color.red, 1.5f);
        }
    }
    /// <summary>
    /// Floating number: the text rises 150 units over 1.5 s and is destroyed after destroyCountDown
    /// seconds. It is placed at z -5 to draw over the tower.
    /// </summary>
    public void PlayTowerUpCountAnimation(float count, Color textColor, float destroyCountDown)
    {
        GameObject countDown = (GameObject)(Instantiate(Resources.Load("Game/Prefab/Rune_BuffCountDown")));
        if (countDown != null)
        {
            countDown.transform.position = new Vector3(transform.position.x, transform.position.y, -5f);
            tk2dTextMesh textMesh = countDown.GetComponent<tk2dTextMesh>();
            if (textMesh != null)
            {
                textMesh.text = count + string.Empty;
                textMesh.color = textColor;
            }
            iTween.MoveTo(countDown, iTween.Hash("y", transform.position.y + 150, "time", 1.5f, "easetype", iTween.EaseType.linear));
            Destroy(countDown, destroyCountDown);
        }
    }

    /// <summary>
    /// Reuses the SOS marker if it exists, otherwise creates it at a scaled offset up and to the
    /// right. Each call schedules ClearSOSAnimation 6 s later.
    /// </summary>
    void PlaySOSAnimation()
    {
        if (_SOSObj == null)
        {
            float adjustScale = 1;
            _SOSObj = (GameObject)Instantiate(Resources.Load("Game/Prefab/TowerSOS"));
            _SOSObj.transform.position = gameObject.transform.position + new Vector3(64 * AdjustScreenHandler.ScreenScale, 100 * AdjustScreenHandler.ScreenScale, -3);
            _SOSObj.transform.localScale = new Vector3(_SOSObj.transform.localScale.x * adjustScale, _SOSObj.transform.localScale.y * adjustScale, _SOSObj.transform.localScale.z);
        }
        tk2dSprite sprite = _SOSObj.GetComponent<tk2dSprite>();
        sprite.SetSprite("SOS");

        Invoke("ClearSOSAnimation", 6);
    }
    /// <summary>
    /// Nulling the field makes the next PlaySOSAnimation create a fresh marker.
    /// </summary>
    public void ClearSOSAnimation()
    {
        if (_SOSObj != null)
        {
            Destroy(_SOSObj);
        }
        _SOSObj = null;
    }

    /// <summary>
    /// Lock marker above another faction's tower. The clip is restarted only if a different clip is
    /// playing, so repeated calls do not reset it.
    /// </summary>
    public void PlayLockedAnimation()
    {
        if (towerInfo.faction == towersManager.GetFaction())
        {
            return;
        }
        // The marker is 1.5 times screen scale in size, 100 scaled units above the tower.
        float adjustScale = 1.5f * AdjustScreenHandler.ScreenScale;
        float xOffset = 0 * adjustScale;
        float yOffset = 100 * adjustScale;

        if (_lockedObj == null)
        {
            GameObject prefab = (GameObject)Resources.Load("Game/Prefab/LockedTowerAnimation");
            Vector3 newPosition = new Vector3(transform.position.x + xOffset, transform.position.y + yOffset, transform.position.z - 1);
            _lockedObj = GameObject.Instantiate(prefab, newPosition, Quaternion.identity) as GameObject;
            _lockedObj.transform.parent = transform;
            _lockedObj.transform.localScale = new Vector3(_lockedObj.transform.localScale.x * adjustScale, _lockedObj.transform.localScale.y * adjustScale, _lockedObj.transform.localScale.z);
        }

        tk2dSpriteAnimator smokeAnimator = _lockedObj.GetComponentInChildren<tk2dSpriteAnimator>();
        if (smokeAnimator != null)
        {
            string smokeStr = string.Empty;
            if (towerInfo.faction == towersManager.GetFaction())
                smokeStr = "Einforce";
            else
                smokeStr = "Attack";
            if (smokeAnimator.Playing)
            {
                if (smokeAnimator.IsPlaying(smokeStr))
                    return;
                else
                    smokeAnimator.Stop();
            }
            smokeAnimator.Play(smokeStr);
        }

    }
    /// <summary>
    /// Stops the clip before destroying the marker, and nulls the field so it can be created again.
    /// </summary>
    public void ClearLockedAnimation()
    {
        if (_lockedObj != null)
        {
            tk2dSpriteAnimator smokeAnimator = _lockedObj.GetComponentInChildren<tk2dSpriteAnimator>();
            if (smokeAnimator != null)
            {
                if (smokeAnimator.Playing)
                    smokeAnimator.Stop();
            }
            Destroy(_lockedObj);
        }
        _lockedObj = null;
    }

    /// <summary>
    /// Upgrade arrow to the upper right of the tower. On creation it plays the success sound for
    /// the player's own tower and starts a 15-unit bob.
    /// </summary>
    private void PlayUpgradeArrowAnimation()
    {
        float adjustScale = 1 * AdjustScreenHandler.ScreenScale;
        float xOffset = 45 * adjustScale;
        float yOffset = 30 * adjustScale;

        if (_upgradeArrowObje == null)
        {
            if (towerInfo.faction == towersManager.GetFaction() && towersManager.warManager.CanPlayAudio())
            {
                FWViewAudioHandle.PlayAudio_SuccessOccupy();
            }

            GameObject prefab = (GameObject)Resources.Load("Game/Prefab/TowerUpgradeArrowAnimation");
            Vector3 newPosition = new Vector3(transform.position.x + xOffset, transform.position.y + yOffset, transform.position.z - 1);
            _upgradeArrowObje = GameObject.Instantiate(prefab, newPosition, Quaternion.identity) as GameObject;
            _upgradeArrowObje.transform.parent = transform;
            _upgradeArrowObje.transform.localScale = new Vector3(_upgradeArrowObje.transform.localScale.x * adjustScale, _upgradeArrowObje.transform.localScale.y * adjustScale, _upgradeArrowObje.transform.localScale.z);
            // The bob ping-pongs between the arrow's starting local position and 15 units above
            // it, one second each way.
            TweenPosition tp = _upgradeArrowObje.AddComponent<TweenPosition>();
            tp.from = _upgradeArrowObje.transform.localPosition;
            tp.to = _upgradeArrowObje.transform.localPosition + new Vector3(0, 15, 0);
            tp.duration = 1;
            tp.style = UITweener.Style.PingPong;
        }

        tk2dSpriteAnimator smokeAnimator = _upgradeArrowObje.GetComponentInChildren<tk2dSpriteAnimator>();
        // The faction-coloured clip starts only when nothing is playing, so repeated calls leave a
        // running arrow alone.
        if (smokeAnimator != null && !smokeAnimator.Playing)
        {
            string colorStr = "UpgradeArrow_" + towerInfo.faction.ToString();
            smokeAnimator.Play(colorStr);
        }
    }

    /// <summary>
    /// Clearing nulls the field so the next arrow is created fresh, with its sound.
    /// </summary>
    public void ClearUpgradeArrowAnimation()
    {
        if (_upgradeArrowObje != null)
        {
            tk2dSpriteAnimator smokeAnimator = _upgradeArrowObje.GetComponentInChildren<tk2dSpriteAnimator>();
            if (smokeAnimator != null)
            {
                if (smokeAnimator.Playing)
                    smokeAnimator.Stop();
            }
            Destroy(_upgradeArrowObje);
        }
        _upgradeArrowObje = null;
    }

    /// <summary>
    /// Stretches a light sprite between two points and removes it after durationTime.
    /// </summary>
    private void CreateLight(Vector3 fromPos, Vector3 toPos, float durationTime = 0.1f)
    {
        GameObject lightObj = (GameObject)Instantiate(Resources.Load("Game/Prefab/light"));
        if (lightObj != null)
        {
            lightObj.transform.localScale = Vector3.one;
            lightObj.transform.position = fromPos;
            lightObj.transform.LookAt(toPos);
            lightObj.transform.Rotate(0f, 90f, 0f);
            // The x scale is the distance divided by the sprite's own width. For example, 300
            // units apart with a 100-unit-wide sprite gives scale 3.
            lightObj.transform.localScale = new Vector3(Vector3.Distance(fromPos, toPos) / ((float)(lightObj.GetComponent<tk2dSprite>().GetBounds().size.x) * 1f), 1f, 1f);
            Destroy(lightObj, durationTime);
        }
    }

    /// <summary>
    /// Updates the mode logo after a faction change: the won or lost animation plays only when the
    /// logo does not already show that outcome's final frame, so an unchanged outcome is not
    /// replayed.
    /// </summary>
    private void ChangeModeLogo()
    {
        if (_modeLogoObj == null)
        {
            return;
        }

        FWTower_Static sTower = GetSTower();
        if (sTower == null)
        {
            return;
        }
        if (towersManager.warManager.GetGameMode() == FWUIGameMode.Score && sTower.IsModeScore())
        {
            string aniName = string.Empty;
            aniName = towersManager.warManager.IsSameGroup(towerInfo.faction) ? "ModeLogo_GetCrown" : "ModeLogo_LoseCrown";
            // The final-frame names are the same ones InitView sets directly.
            if ((_modeLogoObj.GetComponent<tk2dSprite>().CurrentSprite.name != "LoseCrown_0014" && aniName == "ModeLogo_LoseCrown") 
                || (_modeLogoObj.GetComponent<tk2dSprite>().CurrentSprite.name != "GetCrown_0008" && aniName == "ModeLogo_GetCrown"))
            {
                _modeLogoObj.GetComponent<tk2dSpriteAnimator>().Play(aniName);
            }
        }
        if (towersManager.warManager.GetGameMode() == FWUIGameMode.Seize && sTower.IsModeSeize())
        {
            string aniName = string.Empty;
            aniName = towersManager.warManager.IsSameGroup(towerInfo.faction) ? "ModeLogo_GetStar" : "ModeLogo_LoseStar";
            if ((_modeLogoObj.GetComponent<tk2dSprite>().CurrentSprite.name != "LoseStar_0014" && aniName == "ModeLogo_LoseStar")
                || (_modeLogoObj.GetComponent<tk2dSprite>().CurrentSprite.name != "GetStar_0008" && aniName == "ModeLogo_GetStar"))
            {
                _modeLogoObj.GetComponent<tk2dSpriteAnimator>().Play(aniName);
            }
        }
    }

    /// <summary>
    /// Returns the child named top, creating it from the prefab if missing. If loading fails an
    /// empty new GameObject is returned, so callers never get null.
    /// </summary>
    public GameObject GetTopAniamtionObj()
    {
        GameObject top = transform.FindChild("top") == null ? Instantiate(Resources.Load("Game/Prefab/TopLevelFX/TopTowerFX")) as GameObject : transform.FindChild("top").gameObject;
        if (top != null)
        {
            top.name = "top";
            top.transform.parent = transform;
            top.transform.localPosition = Vector3.zero;
            top.transform.localScale = Vector3.one;
        }
        return top ?? new GameObject();
    }

    /// <summary>
    /// Finds or creates the top overlay, resets it, and turns on at most one piece matching the
    /// tower's type, level and building style. Nothing is turned on when no case matches.
    /// </summary>
    private void ChangeTopAnimation()
    {
        GameObject top = transform.FindChild("top") == null ? (Instantiate(Resources.Load("Game/Prefab/TopLevelFX/TopTowerFX")) as GameObject) : transform.FindChild("top").gameObject;
        if (top != null)
        {
            top.name = "top";
            top.transform.parent = transform;
            top.transform.localPosition = Vector3.zero;
            top.transform.localScale = Vector3.one;
            // Without a TopAnimation component the overlay object stays but nothing is reset or
            // turned on.
            TopAnimation t = top.GetComponent<TopAnimation>();
            if (t == null)
            {
                return;
            }
            t.ReSetState();
            // The stage stays 0 if the manager chain is missing, and stage 0 matches no case
            // below.
            int stageId = 0;
            if (towersManager != null && towersManager.warManager != null)
            {
                stageId = towersManager.warManager.GetBuildingIndexforFaction(_towerInfo.faction, GetBuildType()).StageId;
            }

            // Only level 2 attack and technology towers and level 4 production towers carry an
            // overlay. Attack and technology use stages 1 to 5 in a normal or gray variant.
            switch (towerInfo.type)
            {
                case FWUITowerType.AttackTower:
                    if (towerInfo.level != FWUITowerLevel.TowerLevel_2)
                    {
                        break;
                    }
                    if (towerInfo.faction != FWUIFactionColor.Colourless)
                    {
                        switch (stageId)
                        {
                            case 1:
                                t.attackTowerStage1Normal.SetActive(true);
                                break;
                            case 2:
                                t.attackTowerStage2Normal.SetActive(true);
                                break;
                            case 3:
                                t.attackTowerStage3Normal.SetActive(true);
                                break;
                            case 4:
                                t.attackTowerStage4Normal.SetActive(true);
                                break;
                            case 5:
                                t.attackTowerStage5Normal.SetActive(true);
                                break;
                        }
                    }
                    else
                    {
                        switch (stageId)
                        {
                            case 1:
                                t.attackTowerStage1Gray.SetActive(true);
                                break;
                            case 2:
                                t.attackTowerStage2Gray.SetActive(true);
                                break;
                            case 3:
                                t.attackTowerStage3Gray.SetActive(true);
                                break;
                            case 4:
                                t.attackTowerStage4Gray.SetActive(true);
                                break;
                            case 5:
                                t.attackTowerStage5Gray.SetActive(true);
                                break;
                        }
                    }
                    break;
                case FWUITowerType.TechnologyTower:
                    if (towerInfo.level != FWUITowerLevel.TowerLevel_2)
                    {
                        break;
                    }
                    if (towerInfo.faction != FWUIFactionColor.Colourless)
                    {
                        switch (stageId)
                        {
                            case 1:
                                t.smithyStage1Normal.SetActive(true);
                                break;
                            case 2:
                                t.smithyStage2Normal.SetActive(true);
                                break;
                            case 3:
                                t.smithyStage3Normal.SetActive(true);
                                break;
                            case 4:
                                t.smithyStage4Normal.SetActive(true);
                                break;
                            case 5:
                                t.smithyStage5Normal.SetActive(true);
                                break;
                        }
                    }
                    else
                    {
                        switch (stageId)
                        {
                            case 1:
                                t.smithyStage1Gray.SetActive(true);
                                break;
                            case 2:
                                t.smithyStage2Gray.SetActive(true);
                                break;
                            case 3:
                                t.smithyStage3Gray.SetActive(true);
                                break;
                            case 4:
                                t.smithyStage4Gray.SetActive(true);
                                break;
                            case 5:
                                t.smithyStage5Gray.SetActive(true);
                                break;
                        }
                    }
                    break;
                case FWUITowerType.ProducationTower:
                    if (towerInfo.level != FWUITowerLevel.TowerLevel_4)
                    {
                        break;
                    }

                    // Production towers read the barracks index directly. Page 1 covers stages 1
                    // to 5 with a per-faction stage 4, and page 2 covers stages 1 to 6 with a
                    // per-faction stage 5.
                    FWBuildIndex index = towersManager.warManager.GetBuildingIndexforFaction(towerInfo.faction, BuildType.barracks);
                    #region page 1 5 style

                    if (index.Page == 1)
                    {
                        switch (index.StageId)
                        {
                            case 1:
                                t.campStage1.SetActive(true);
                                break;
                            case 2:
                                t.campStage2.SetActive(true);
                                break;
                            case 3:
                                t.campStage3.SetActive(true);
                                break;
                            case 4:
                                switch (towerInfo.faction)
                                {
                                    case FWUIFactionColor.Blue:
                                        t.campStage4blue.SetActive(true);
                                        break;
                                    case FWUIFactionColor.Colourless:
                                        t.campStage4gray.SetActive(true);
                                        break;
                                    case FWUIFactionColor.Green:
                                        t.campStage4green.SetActive(true);
                                        break;
                                    case FWUIFactionColor.Red:
                                        t.campStage4red.SetActive(true);
                                        break;
                                    case FWUIFactionColor.Yellow:
                                        t.campStage4yellow.SetActive(true);
                                        break;
                                }
                                break;
                            case 5:
                                t.campStage5.SetActive(true);
                                break;
                        }
                    }
                    #endregion

                    #region page 2 6 style

                    if (index.Page == 2)
                    {
                        switch (index.StageId)
                        {
                            case 1:
                                t.campP2Stage1.SetActive(true);
                                break;
                            case 2:
                                t.campP2Stage2.SetActive(true);
                                break;
                            case 3:
                                t.campP2Stage3.SetActive(true);
                                break;
                            case 4:
                                t.campP2Satge4.SetActive(true);
                                break;
                            case 5:
                                switch (towerInfo.faction)
                                {
                                    case FWUIFactionColor.Blue:
                                        t.campP2Stage5_blue.SetActive(true);
                                        break;
                                    case FWUIFactionColor.Colourless:
                                        t.campP2Stage5_colorless.SetActive(true);
                                        break;
                                    case FWUIFactionColor.Green:
                                        t.campP2Stage5_green.SetActive(true);
                                        break;
                                    case FWUIFactionColor.Red:
                                        t.campP2Stage5_red.SetActive(true);
                                        break;
                                    case FWUIFactionColor.Yellow:
                                        t.campP2Stage5_yellow.SetActive(true);
                                        break;
                                }
                                break;
                            case 6:
                                t.campP2Stage6.SetActive(true);
                                break;
                        }
                    }
                    #endregion
                    break;
            }
        }
    }

    /// <summary>
    /// Limits tower upgrade sounds to one per 5 seconds; ChangePlayAudioBool re-enables them
    /// through Invoke.
    /// </summary>
    bool canPlayupgradeAudio = true;

    void ChangePlayAudioBool()
    {
        canPlayupgradeAudio = true;
    }

    /// <summary>
    /// PVE upgrade sequence: start effects, wait delayTime, then apply the level. The achievement
    /// is reported only if a PVEManager instance exists.
    /// </summary>
    public IEnumerator Upgrading(FWUITowerLevel toLevel, float delayTime)
    {
        StartUpgradeAnimation(toLevel);
        // ChangeTowerFaction stops all coroutines, so a capture during this wait cancels the level
        // change.
        yield return StartCoroutine(TimerHandle.WaitAndPrint(delayTime));
        StopUpgradeAnimation(toLevel);
        if (!PVEManager.IsNull())
        {
            PVEManager.Instance.HandleAchievementEvent(PVEAchievementEventType.TowerLevelUpgrade,
                                                        new Dictionary<string, object> { { "Tower", gameObject } });
        }
    }

    /// <summary>
    /// Marks the tower as Upgrading, starts the smoke and removes the upgrade arrow while the
    /// upgrade runs.
    /// </summary>
    public void StartUpgradeAnimation(FWUITowerLevel toLevel)
    {
        towerInfo.state |= FWUITowerState.Upgrading;
        PlayTowerSmokeAnimation();
        ClearUpgradeArrowAnimation();
    }

    /// <summary>
    /// Applies the level through towersManager, clears the Upgrading bit, and lets the smoke
    /// finish.
    /// </summary>
    public void StopUpgradeAnimation(FWUITowerLevel toLevel)
    {
        if (towersManager.warManager.CanPlayAudio())
        {
            FWViewAudioHandle.PlayAudio_towerUpgradeComplete();
        }
        towersManager.ChangeTowerLevel(gameObject, towerInfo.level, toLevel);
        towerInfo.state &= ~FWUITowerState.Upgrading;
        StopTowerSmokeAnimation(true);
        // A zero soldier change refreshes the count and re-evaluates the upgrade arrow for the new
        // level.
        ChangeSoldierCount(0);
    }

    /// <summary>
    /// Starts the construction smoke, creating the particle object at z -10 on first use and
    /// otherwise restarting its looping emitters. islevelup also adds the level-up effect and
    /// allows the upgrade sound.
    /// </summary>
    private void PlayTowerSmokeAnimation(bool islevelup = true)
    {
        StopTowerSmokeAnimation(islevelup);
        float adjustScale = AdjustScreenHandler.ScreenScale;
        float yOffset = 100f * adjustScale;
        Vector3 newPosition = new Vector3(this.transform.position.x, this.transform.position.y + yOffset, this.transform.position.z - 1);

        // The particle object is created at scale 135 and reused for later upgrades.
        if (_levelUpParticle == null)
        {
            _levelUpParticle = GameObject.Instantiate(Resources.Load("Game/ParticleEffects/shengjiyanwu") as GameObject, this.transform.position + new Vector3(0, 0, -10), Quaternion.identity) as GameObject;
            _levelUpParticle.transform.localScale = Vector3.one * 135;
        }
        else  //开启粒子发射
        {
            ParticleSystem[] lupps = _levelUpParticle.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem lupp in lupps)
            {
                lupp.loop = true;
                lupp.Play();
            }
        }
        if (_levelUpParticle != null)
        {
            _levelUpParticle.transform.localScale = new Vector3(_levelUpParticle.transform.localScale.x * adjustScale, _levelUpParticle.transform.localScale.y * adjustScale, _levelUpParticle.transform.localScale.z);
        }

        // A new level-up effect object is created on each call; StopTowerSmokeAnimation completes
        // only the most recent one.
        if (islevelup)
        {
            _levelupAni = Instantiate(Resources.Load("Game/ParticleEffects/levelupAni")) as GameObject;
            if (_levelupAni != null)
            {
                _levelupAni.transform.position = transform.position;
                _levelupAni.transform.localScale = Vector3.one;
            }
        }
        // Only the first call in a 5 s window can play a sound, and only for the local player's
        // tower when islevelup is true. The sound is chosen by tower type.
        if (canPlayupgradeAudio)
        {
            canPlayupgradeAudio = false;
            Invoke("ChangePlayAudioBool", 5 );
            if (towersManager.warManager.CanPlayAudio() && towerInfo.faction == towersManager.GetFaction() && islevelup)
            {
                if (towerInfo.type == FWUITowerType.AttackTower)
                {
                    FWViewAudioHandle.PlayAudio_AttackTowerUpgrade();
                }
                if (towerInfo.type == FWUITowerType.ProducationTower)
                {
                    FWViewAudioHandle.PlayAudio_ProducationTowerUpgrade();
                }
                if (towerInfo.type == FWUITowerType.TechnologyTower)
                {
                    FWViewAudioHandle.PlayAudio_TechnologyTowerUpgrade();
                }
            }
        }
    }

    /// <summary>
    /// Ends the smoke by switching its emitters to non-looping, so existing particles finish, and
    /// completes the level-up effect. The top-level check goes to that effect.
    /// </summary>
    private void StopTowerSmokeAnimation(bool islevelup = true)
    {
        if (_levelUpParticle != null)
        {
            ParticleSystem[] towerparticles = _levelUpParticle.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem towerparticle in towerparticles)
            {
                towerparticle.loop = false;
            }
        }
        if (_levelupAni != null)
        {
            BuildLevelUpInGameFX script = _levelupAni.GetComponent<BuildLevelUpInGameFX>();
            script.islevelup = islevelup;
            // islevelup is set on the effect before Complete runs, so the effect can tell an
            // upgrade from a type change.
            script.Complete(towersManager.IsTopLevelTower(towerInfo));
        }
    }

    /// <summary>
    /// Unlike StopTowerSmokeAnimation, this also destroys the particle object, so the next smoke
    /// creates a new one.
    /// </summary>
    public void ClearTowerSmokeAnimation(bool islevelup = true)
    {
        StopTowerSmokeAnimation(islevelup);
        Destroy(_levelUpParticle);
    }

    /// <summary>
    /// PVE type-change sequence: start effects, wait delayTime, then apply the type. Reported as an
    /// achievement if a PVEManager instance exists.
    /// </summary>
    private IEnumerator ChangingType(FWUITowerType toType, float delayTime)
    {
        StartChangeTypeAnimation(toType);
        yield return StartCoroutine(TimerHandle.WaitAndPrint(delayTime));
        StopChangeTypeAnimation(toType);
        if (!PVEManager.IsNull())
        {
            PVEManager.Instance.HandleAchievementEvent(PVEAchievementEventType.ChangeTowerType,
                                                        new Dictionary<string, object> { { "Tower", gameObject } });
        }
    }

    /// <summary>
    /// Marks the tower as ChangTyping, starts the smoke and removes the upgrade arrow.
    /// </summary>
    public void StartChangeTypeAnimation(FWUITowerType toType)
    {
        towerInfo.state |= FWUITowerState.ChangTyping;
        PlayTowerSmokeAnimation();
        ClearUpgradeArrowAnimation();
    }

    /// <summary>
    /// A real type change resets the level to 1 before ChangeTowerType runs, so production and
    /// buffs are rebuilt for a level-1 tower of the new type.
    /// </summary>
    public void StopChangeTypeAnimation(FWUITowerType toType)
    {
        FWUITowerType preType = towerInfo.type;
        if (toType != towerInfo.type)
        {
            towerInfo.level = FWUITowerLevel.TowerLevel_1;
        }
        towersManager.ChangeTowerType(gameObject, preType, toType);
        towerInfo.state &= ~FWUITowerState.ChangTyping;
        StopTowerSmokeAnimation(false);
        ChangeSoldierCount(0);
    }

    /// <summary>
    /// Selection highlight; by default it clears itself after 100 s.
    /// </summary>
    public void HighLight(float alpha = 1f, float delayTime = 100f)
    {
        this.StartCoroutine(PlaySelectedLight(alpha, delayTime));
    }

    /// <summary>
    /// Ignored while a highlight is already playing. A neutral tower is lit in the local player's
    /// colour, and the highlight clears after delayTime.
    /// </summary>
    public IEnumerator PlaySelectedLight(float alpha, float delayTime)
    {
        bool bGoon = true;

        if (_selectedLightObj != null)
        {
            tk2dSpriteAnimator smokeAnimator = _selectedLightObj.GetComponentInChildren<tk2dSpriteAnimator>();
            if (smokeAnimator.Playing)
            {
                // 如果在动画播放中再次产生Select则无效
                bGoon = false;
            }
        }

        if (bGoon)
        {
            if (towerInfo.faction == FWUIFactionColor.Colourless)
            {
                PlaySelectedLightAnimation(towersManager.GetFaction(), alpha);
            }
            else
            {
                PlaySelectedLightAnimation(towerInfo.faction, alpha);
            }

            // A capture's StopAllCoroutines cancels this wait, and StopAllAnimation clears the
            // light directly.
            yield return StartCoroutine(TimerHandle.WaitAndPrint(delayTime));
            ClearLightAnimation();
        }
    }

    public void ClearLightAnimation()
    {
        if (_selectedLightObj != null)
        {
            tk2dSpriteAnimator smokeAnimator = _selectedLightObj.GetComponentInChildren<tk2dSpriteAnimator>();
            if (smokeAnimator.Playing)
            {
                smokeAnimator.Stop();
            }
            Destroy(_selectedLightObj);
            _selectedLightObj = null;
        }
    }
    /// <summary>
    /// Only alpha values from 0 to 1 are accepted; anything else does nothing.
    /// </summary>
    private void PlaySelectedLightAnimation(FWUIFactionColor faction, float alpha)
    {
        if (alpha > 1 || alpha < 0)
        {
            return;
        }
        float adjustScale = AdjustScreenHandler.ScreenScale;

        if (_selectedLightObj == null)
        {
            Vector3 newPosition = this.transform.position + new Vector3(5 * AdjustScreenHandler.ScreenScale, 0, 1);
            _selectedLightObj = GameObject.Instantiate(Resources.Load("Game/Prefab/TowerSelectedAnimation"), newPosition, Quaternion.identity) as GameObject;
            _selectedLightObj.transform.localScale = new Vector3(_selectedLightObj.transform.localScale.x * adjustScale * 4, _selectedLightObj.transform.localScale.y * adjustScale * 4, _selectedLightObj.transform.localScale.z);
        }

        tk2dSpriteAnimator smokeAnimator = _selectedLightObj.GetComponent<tk2dSpriteAnimator>();
        // Keeps the sprite's RGB and only replaces the alpha before playing the faction clip
        // SelectedLight_<faction>.
        Color color = new Color(smokeAnimator.Sprite.color.r, smokeAnimator.Sprite.color.g, smokeAnimator.Sprite.color.b, alpha);
        smokeAnimator.Sprite.color = color;
        string colorStr = "SelectedLight_" + faction.ToString();
        smokeAnimator.Play(colorStr);
    }

    /// <summary>
    /// Cycles 1 to 4 so consecutive dying-soldier sprites spread across four slots above the tower.
    /// </summary>
    int soldierDeadAnimationIndex = 0; //士兵数量清除动画依次偏移序数
    /// <summary>
    /// Returns offsets at x -40, -15, 15 and 40, each 100 up, in turn, and wraps after the fourth.
    /// The caller adds the offset to the tower position.
    /// </summary>
    private Vector3 GetSoldierDeadAnimationPos()
    {
        soldierDeadAnimationIndex += 1;
        Vector3 pos = transform.position;
        if (soldierDeadAnimationIndex == 1)
        {
            pos = new Vector3(-40f, 100f, 0f);
        }
        if (soldierDeadAnimationIndex == 2)
        {
            pos = new Vector3(-15f, 100f, 0f);
        }
        if (soldierDeadAnimationIndex == 3)
        {
            pos = new Vector3(15f, 100f, 0f);
        }
        if (soldierDeadAnimationIndex == 4)
        {
            pos = new Vector3(40f, 100f, 0f);
            soldierDeadAnimationIndex = 0;
        }
        return pos;
    }

    /// <summary>
    /// Spawns nCount dying-soldier sprites 0.5 s apart; each floats 100 units up and is destroyed
    /// after its 0.8 to 1 s tween. For example, 3 sprites appear at 0, 0.5 and 1 s.
    /// </summary>
    public IEnumerator PlaySoldierDeadAnimation(int nCount)
    {
        for (int i = 0; i < nCount; i++)
        {
            Vector3 pos = transform.position + GetSoldierDeadAnimationPos();
            GameObject soldier = Instantiate(Resources.Load("Game/Prefab/soldierDeadAnimation")) as GameObject;
            if (soldier != null)
            {
                soldier.transform.position = pos;
                soldier.transform.localScale = Vector3.one;
                TweenPosition tp = soldier.AddComponent<TweenPosition>();
                tp.from = pos;
                tp.to = pos + new Vector3(0, 100, 0);
                tp.duration = Random.Range(0.8f, 1f);
                Destroy(soldier, tp.duration);
            }
            yield return (new WaitForSeconds(0.5f));
        }
    }

    /// <summary>
    /// Restarting the coroutine by name resets the 5 s timer, so the fire lasts until 5 s after the
    /// last hit that reached a fire level.
    /// </summary>
    public void PlayAnimationforAttack(TowerFightingFireLevel level)
    {
        StopCoroutine("PlayingAnimationforAttack");
        StartCoroutine("PlayingAnimationforAttack", level);
    }

    /// <summary>
    /// If no new hit restarts it within 5 s, the fight is considered over: counters reset and the
    /// fire is removed.
    /// </summary>
    private IEnumerator PlayingAnimationforAttack(TowerFightingFireLevel level)
    {
        PlayAttackAnimation(level);
        yield return StartCoroutine(TimerHandle.WaitAndPrint(5));
        ClearFightCount();
        StopAttackAnimation();
    }

    /// <summary>
    /// Reuses the child named hitFire or creates it, then plays the clip for the level's integer
    /// value. For example, level 3 plays Fx_Hit_Fire_3.
    /// </summary>
    private void PlayAttackAnimation(TowerFightingFireLevel level)
    {
        GameObject fxObj;
        if (transform.FindChild("hitFire") != null)
        {
            fxObj = transform.FindChild("hitFire").gameObject;
        }
        else
        {
            fxObj = (GameObject)GameObject.Instantiate(Resources.Load("Game/ParticleEffects/Fx_Hit_fire"));
            fxObj.transform.parent = transform;
            fxObj.name = "hitFire";
            fxObj.transform.localPosition = Vector3.zero;
            fxObj.transform.localScale = Vector3.one;
        }

        if (fxObj != null)
        {
            tk2dSpriteAnimator animator = fxObj.GetComponent<tk2dSpriteAnimator>();
            if (animator != null)
            {
                animator.Play("Fx_Hit_Fire_" + ((int)level));
            }
        }
    }

    /// <summary>
    /// Capture flash: the same hitFire child plays the strongest clip, Fx_Hit_Fire_4, and is
    /// destroyed after 5 s.
    /// </summary>
    private void PlayFactionChangeAnimation()
    {
        GameObject fxObj;
        if (transform.FindChild("hitFire") != null)
        {
            fxObj = transform.FindChild("hitFire").gameObject;
        }
        else
        {
            fxObj = (GameObject)GameObject.Instantiate(Resources.Load("Game/ParticleEffects/Fx_Hit_fire"));
            fxObj.transform.parent = transform;
            fxObj.name = "hitFire";
            fxObj.transform.localPosition = Vector3.zero;
            fxObj.transform.localScale = Vector3.one;
        }

        if (fxObj != null)
        {
            tk2dSpriteAnimator animator = fxObj.GetComponent<tk2dSpriteAnimator>();
            if (animator != null)
            {
                animator.Play("Fx_Hit_Fire_4");
            }
        }

        Destroy(fxObj, 5);
    }

    

    /// <summary>
    /// Spawns a short effect 80 units above the tower and destroys it after 3 s.
    /// </summary>
    private void PlayAttackSoldierCountFX()
    {
        GameObject fxObj;

        fxObj = GameObject.Instantiate(Resources.Load("Game/ParticleEffects/FX_paota_skill")) as GameObject;
        if (fxObj != null)
        {
            fxObj.transform.position = transform.position + new Vector3(0, 80, 0);
            fxObj.transform.localScale = Vector3.one;

            Destroy(fxObj, 3);
        }
    }

    /// <summary>
    /// The fire child is destroyed one second later rather than at once.
    /// </summary>
    public void StopAttackAnimation()
    {
        Transform fireFxTransform = transform.FindChild("hitFire");
        if (fireFxTransform != null)
        {
            Destroy(fireFxTransform.gameObject, 1);
        }
    }

    /// <summary>
    /// True if any of the smoke or fire overlay objects that exist has a playing animator.
    /// </summary>
    public bool IsPlayAttackAnimation()
    {
        if (_blackSmokeObj != null)
        {
            tk2dSpriteAnimator smokeAnimator = _blackSmokeObj.GetComponentInChildren<tk2dSpriteAnimator>();
            if (smokeAnimator != null)
            {
                if (smokeAnimator.Playing)
                    return true;
            }
        }

        if (_fireTopObj != null)
        {
            tk2dSpriteAnimator animator = _fireTopObj.GetComponentInChildren<tk2dSpriteAnimator>();
            if (animator != null)
            {
                if (animator.Playing)
                    return true;
            }
        }

        if (_fireLeftObj != null)
        {
            tk2dSpriteAnimator animator = _fireLeftObj.GetComponentInChildren<tk2dSpriteAnimator>();
            if (animator != null)
            {
                if (animator.Playing)
                    return true;
            }
        }

        if (_fireRightObj != null)
        {
            tk2dSpriteAnimator animator = _fireRightObj.GetComponentInChildren<tk2dSpriteAnimator>();
            if (animator != null)
            {
                if (animator.Playing)
                    return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Same as StopAttackAnimation; it is the name StopAllAnimation calls.
    /// </summary>
    public void ClearAttackAnimation()
    {
        StopAttackAnimation();
    }

    /// <summary>
    /// Clears every overlay the tower can show: SOS, lock, upgrade arrow, smoke (destroying its
    /// particles), fire, and selection light. Faction changes and DestroySelf rely on it.
    /// </summary>
    public void StopAllAnimation()
    {
        ClearSOSAnimation();
        ClearLockedAnimation();
        ClearUpgradeArrowAnimation();
        ClearTowerSmokeAnimation();
        ClearAttackAnimation();
        ClearLightAnimation();
    }

    /// <summary>
    /// Stops the sink coroutine when the tower is disabled; it was started by name so it can be
    /// stopped by name.
    /// </summary>
    private void OnDisable()
    {
        StopCoroutine("PlayappearAndDisappearAni2");
    }

    /// <summary>
    /// Faction tint used for rune outlines. Neutral towers, and a missing towerInfo, get white.
    /// </summary>
    Color GetTowerColor()
    {
        if (towerInfo != null)
        {
            if (towerInfo.faction == FWUIFactionColor.Blue)
            {
                return new Color(12f / 255f, 189 / 255f, 226 / 255f, 1f);
            }
            if (towerInfo.faction == FWUIFactionColor.Green)
            {
                return new Color(151 / 255f, 1f, 100f / 255f, 1f);
            }
            if (towerInfo.faction == FWUIFactionColor.Red)
            {
                return new Color(255 / 255f, 0f, 0, 1f);
            }
            if (towerInfo.faction == FWUIFactionColor.Yellow)
            {
                return new Color(226f / 255f, 213 / 255f, 12f/255f, 1f);
            }
        }
        return Color.white;
    }
}
