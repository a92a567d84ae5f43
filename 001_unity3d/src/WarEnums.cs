// Enums of the battle scene (towers, armies, soldiers, buffs, PVE flow). Values are fixed only
// where the code casts them to or from numbers; the comments say where.

/// <summary>
/// Building groups of the home base. A tower's FWUITowerType is cast straight to BuildType, and
/// server names and object names are parsed by name.
/// </summary>
public enum BuildType
{
    none = -1,
    barracks = 0,
    turret = 1,
    smithery = 2
}

/// <summary>
/// Tower state bits. The bits shared with the protocol's TowerState keep its values.
/// </summary>
[System.Flags]
public enum FWUITowerState
{
    None = 0,
    Normal = 1,
    Upgrading = 4,
    ChangTyping = 8,
    Fighting = 16,
    Sinking = 32,
    Dispatching = 512,
    Constructing_Up = 1024,
    Constructing_Down = 2048,
    Exiting = 4096
}

/// <summary>
/// Mode bits of a map tower (TowerData.mode); Seize and Score are the GameMode values.
/// </summary>
public enum eTowerMode
{
    Normal = 0,
    Seize = 2,
    Score = 4
}

/// <summary>
/// Fire shown on a tower in a fight: the lost share of its soldiers in 25% steps (1 to 4) names the
/// "Fx_Hit_Fire_N" clip.
/// </summary>
public enum TowerFightingFireLevel
{
    NoFire = 0,
    Smoke = 1,
    FireLevel2 = 2,
    FireLevel_3 = 3
}

public enum FWUIGameType
{
    GAME_LEVEL,
    PVE,
    PVP,
    SinglePVP
}

public enum FWUIGameState
{
    Playing,
    Ending,
    End
}

/// <summary>
/// Soldier kinds; cast from the building index's soldier type number.
/// </summary>
public enum FWUISoldierType
{
    P1S1 = 1,
    P1S2 = 2,
    P1S3 = 3,
    P1S4 = 4,
    P1S5 = 5
}

/// <summary>
/// Features a PVE level or the newbie guide allows, in rising order; cast from the level config's
/// "operationLevel" number.
/// </summary>
public enum OperationLevel
{
    Null = 0,
    Dispatch = 1,
    Upgrade = 2,
    TowerChangeType = 3,
    HideEnemyNum = 4,
    HideEnemySOS = 5
}

/// <summary>
/// Runes of a PVP rune map; cast from the rune number of the server's rune event.
/// </summary>
public enum RuneType
{
    Attack = 1,
    Defense = 2,
    Speed = 3,
    Population = 4
}

/// <summary>
/// The user id that PVE dispatches carry.
/// </summary>
public enum GAME_TYPE
{
    PVE = 0
}

public enum FWColliderType
{
    Box_Collider = 1,
    Sphere_Colllider = 2,
    Capsule_Collider = 3
}

public enum FWEntityType
{
    Tower,
    Army,
    SoldierRow,
    Soldier,
    Pet
}

public enum FWBuffCategory
{
    BuffAffectSelf,
    BuffAffectedSelf,
    BuffWithLogic,
    PersistentBuffAffectedOthers,
    TriggerBuffAffectedOthers,
    PotionAffectedSelf
}

public enum FWBuffEventType
{
    NULL,
    SelfProductionTowerBeOccupied,
    SelfAttackTowerBeOccupied,
    SelfTechnologyTowerBeOccupied,
    OccupyEnemyProductionTower,
    OccupyEnemyAttackTower,
    OccupyEnemyTechnologyTower,
    UpgradeProductionTower,
    UpgradeAttackTower,
    UpgradeTechnologyTower
}

/// <summary>
/// Sources of an attack buff; the buff config's "BuffSource" number is cast to it (as to the other
/// EntityBufferType enums).
/// </summary>
public enum EntityBufferType_Attack
{
    Basic,
    Technology_War,
    Technology_Building,
    SoldierType,
    Props,
    Pet,
    Rune
}

public enum EntityBufferType_Defense
{
    Basic,
    Technology,
    Props,
    Pet,
    Rune
}

public enum EntityBufferType_MoveSpeed
{
    Basic,
    Technology,
    Building,
    Props,
    Rune
}

public enum EntityBufferType_Produce
{
    Basic,
    Technology
}

public enum EntityBufferType_SoldierAttackTower
{
    Attack,
    EvadeAttack
}

public enum TowerAttack_Type
{
    Basic,
    ChainLighting
}

public enum TowerUpgradeAnimationState
{
    PVE,
    PVP_Start,
    PVP_Stop,
    PVP_Complete
}

public enum TowerChangeTypeAnimationState
{
    PVE,
    PVP_Start,
    PVP_Stop,
    PVP_Complete
}

public enum TowerSortType
{
    Distance,
    SoldierCount,
    AttackValue
}

public enum FWDirection
{
    Left,
    Left_Front,
    Left_Back,
    Right
}

public enum FWRowState
{
    Walking,
    SplitStarting,
    SplitEnding,
    EnteringTower
}

public enum FWRowCompressState
{
    Normal,
    LeftShift,
    RightShift,
    Compress
}

public enum SoldierAttackBulletType
{
    Null,
    P2S2,
    P2S3,
    P2S4,
    P2S5,
    P2S6Active,
    P2S6Passive
}

public enum SoldierBuffType
{
    Null,
    Speed,
    SpeedAttack,
    Attack,
    Hide
}

public enum PVEAchievementEventType
{
    LoadLevel,
    Win,
    Fail,
    Quit,
    OccupyTower,
    ReocupyEnenyTower,
    UpgradeTower,
    FinishUpgradeTower,
    TowerLevelUpgrade,
    ChangeTowerType,
    ScoreTo300
}

public enum PVESwitchType
{
    BigMapToGameScene,
    BigMapToDestroy,
    GameFirstWinToBigMap,
    GameNotFirstWinToBigMap,
    GameLoseToBigMap,
    GamePauseToBigMap,
    GameSceneToGameScene,
    GameSceneToDestroy
}

public enum FWPVELevelLockedStatus
{
    Locked,
    UnLocked
}

public enum FWArrowDirection
{
    Up,
    Down,
    Left,
    Right
}

public enum FWNewbieGuideEventType
{
    PVE_EnterBigMap,
    PVE_EnterGameScene,
    DispatchBar,
    PVE_ShowGameResultView,
    PVE_ResultGuide,
    buildUnclok,
    guideToPvp,
    Guide_Unlock_Pet,
    Guide_Pet_Feed,
    Guide_pet_explore
}
