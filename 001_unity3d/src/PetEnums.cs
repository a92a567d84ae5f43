// Enums of the pets (skills, explore maps, unlock conditions) and the lottery.

public enum FWPetPropertyType
{
    Fire,
    Water,
    Wind
}

/// <summary>
/// Passive skill grades in rising order.
/// </summary>
public enum FWPetPassiveSkillLevel
{
    Elementary,
    Intermediate,
    Deluxe
}

public enum FWPetPassiveSkillImpactType
{
    Attack,
    Defense
}

public enum FWPetPassiveSkillTriggerType
{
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

public enum FWPetCombatSkillDamageType
{
    Fire,
    ColdAir
}

public enum FWPetCountType
{
    Percent,
    Quantity
}

public enum FWPetExploreSkillImpactType
{
    ExploreTime,
    BasicAward,
    FallTreasure,
    FallTreasureFromSkill
}

public enum FWPetMapType
{
    All,
    Boscage,
    Water,
    Valley,
    Desert
}

public enum FWPetMapQuality
{
    A,
    B
}

public enum FWPetUnlockConditionType
{
    None,
    Level,
    TotalCombatForce,
    PetCombatForce,
    PropertyFire,
    PropertyWater,
    PropertyWind
}

public enum PetExploreResultAwardType
{
    Basic,
    FallTreasure,
    DirectAward
}

/// <summary>
/// State of a pet's exploration; cast from the server's "explore_state" number.
/// </summary>
public enum PetExploreResultState
{
    ExploreComplete = 1
}

public enum LotteryWishKind
{
    kind1,
    kind2,
    kind3
}

public enum LotteryRewardLevel
{
    level1,
    level2,
    level3
}
