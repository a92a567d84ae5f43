/*
 * Data shapes for pet configuration and pet responses: base info, skills, skill effects,
 * exploration maps and food, plus a feeding response. A skill item holds lists of unlock
 * conditions, unlock costs and effects. Effects are declared as an empty base class with combat,
 * explore and passive subclasses, which use public fields where the other classes use properties.
 * Constructors create every list and dictionary they own, so new objects expose empty collections.
 * The remaining response payloads have no members.
 */
using System;
using System.Collections.Generic;

#region 宠物配置数据结构

/// <summary>
/// 宠物基本信息项
/// </summary>
[Serializable]
public class FWPetBaseInfo
{
  public FWPetBaseInfo() {
    
  }
  
  public int PetId { get; set; }
  public string NameId { get; set; }
  public string Kind { get; set; }
  public string Race { get; set; }
  public string Name { get; set; }
  public string Description { get; set; }
}

/// <summary>
/// 宠物技能细节基类
/// </summary>
[Serializable]
public class FWPetSkillItem {
  /// <summary>
  /// All three lists start empty so a skill with no conditions, costs or effects needs no null
  /// handling.
  /// </summary>
  public FWPetSkillItem () {
    this.UnlockConditionList = new List<FWPetUnlockCondition> ();
    this.UnlockCostList = new List<FWPetSkillUnlockCost> ();
    this.SkillImpactList = new List<FWPetSkillImpact> ();
  }
  
  public string Name { get; set; }
  public string Description { get; set; }
  public int SkillId { get; set; }
  public List<FWPetUnlockCondition> UnlockConditionList { get; set; }
  public List<FWPetSkillUnlockCost> UnlockCostList { get; set; }
  public List<FWPetSkillImpact> SkillImpactList { get; set; }
}

/// <summary>
/// 宠物技能效果基类
/// </summary>
[Serializable]
public class FWPetSkillImpact {
  /// <summary>
  /// Declares no members, so code reading SkillImpactList must cast each entry to the combat,
  /// explore or passive subclass to reach any data.
  /// </summary>
  public FWPetSkillImpact () {
    
  }
}

/// <summary>
/// 宠物战斗技能效果
/// </summary>
[Serializable]
public class FWPetCombatSkillImpact : FWPetSkillImpact {
  /// <summary>
  /// BuildingTypeAffected starts as an empty list of tower types; the other fields default to zero
  /// until set.
  /// </summary>
  public FWPetCombatSkillImpact() {
    this.BuildingTypeAffected = new List<FWProtoPackage.TowerType>();
  }
  
  public int BuildingCountAffected;
  public FWPetCombatSkillDamageType DamangeType;
  public int SoldierCountBeSkilledPerBuilding;
  public int TotalTime;
  public List<FWProtoPackage.TowerType> BuildingTypeAffected;
}

/// <summary>
/// 宠物探索技能效果
/// </summary>
[Serializable]
public class FWPetExploreSkillImpact : FWPetSkillImpact {
  /// <summary>
  /// AwardList starts empty; it uses the same item shape as a map's basic awards.
  /// </summary>
  public FWPetExploreSkillImpact () {
    this.AwardList = new List<FWPetMapBaseAwardItem>();
  }
  
  public int Count;
  public FWPetCountType CountType;
  public FWPetExploreSkillImpactType ImpactType;
  public int BaseAddition;
  public int TopAddition;
  public FWPetPropertyType PropertyType;
  public int TimeValidity;
  public FWPetMapType AffectedMapType;
  public List<FWPetMapBaseAwardItem> AwardList;    
  public string Desc;
}

/// <summary>
/// 宠物被动技能效果
/// </summary>
[Serializable]
public class FWPetPassiveSkillImpact : FWPetSkillImpact {
  public FWPetPassiveSkillImpact () {
    
  }
  
  public int Count;
  public FWPetCountType CountType;
  public FWPetPassiveSkillImpactType ImpactType;
  public int BaseValue;
  public int TopValue;
  public FWPetPropertyType SpecialProperty;
  public int TotalTime;
  public FWPetPassiveSkillTriggerType TriggerType;
}

/// <summary>
/// 宠物地图配置项
/// </summary>
[Serializable]
public class FWPetMap {
  /// <summary>
  /// Explore costs and basic awards share the FWPetMapBaseAwardItem shape, while random awards use
  /// their own type. All four lists start empty.
  /// </summary>
  public FWPetMap () {
    this.ExploreCostList = new List<FWPetMapBaseAwardItem>();
    this.UnlockConditionList = new List<FWPetUnlockCondition>();
    this.BasicAwardList = new List<FWPetMapBaseAwardItem>();
    this.RandomAwardList = new List<FWPetMapRandomAwardItem>();
  }
  
  public int MapId { get; set; }
  public string Name { get; set; }
  public FWPetMapType MapType { get; set; }
  public FWPetMapQuality MapQuality { get; set; }
  public int Order{ get; set; }
  public int CircleTime { get; set; }
  public List<FWPetMapBaseAwardItem> ExploreCostList { get; set; }
  public List<FWPetUnlockCondition> UnlockConditionList{ get; set; }
  public List<FWPetMapBaseAwardItem> BasicAwardList { get; set; }
  public List<FWPetMapRandomAwardItem> RandomAwardList{ get; set; }
}

/// <summary>
/// 宠物食物Item项
/// </summary>
[Serializable]
public class FWPetFoodItem
{
  public FWPetFoodItem() {
    
  }
  
  public int FoodId { get; set; }
  public int Exp { get; set; }
  public int PropertyFire { get; set; }
  public int PropertyWater { get; set; }
  public int PropertyWind { get; set; }
  public int DigestTime { get; set; }
}

#endregion

#region 宠物info数据结构

/// <summary>
/// 宠物喂宠物rpc返回负载
/// </summary>
[Serializable]
public class FWFeedPetRespondData {
  /// <summary>
  /// Both dictionaries are keyed by passive skill level. The first maps each level to one active
  /// skill id, and the second to the list of skill ids unlocked at that level.
  /// </summary>
  public FWFeedPetRespondData() {
    ActivedPassiveSkillIdDic = new Dictionary<FWPetPassiveSkillLevel, int>();
    UnlockedPassiveSkillDic = new Dictionary<FWPetPassiveSkillLevel, List<int>>();
  }
  
  public bool CanUpgrade { get; set; }
  public int PetId { get; set; }
  public int Exp { get; set; }
  public int Level { get; set; }
  public int PropertyFire { get; set; }
  public int PropertyWind { get; set; }
  public int PropertyWater { get; set; }
  public int ActivedCombatSkillId { get; set; }
  public int ActivedExploreSkillId { get; set; }
  public Dictionary<FWPetPassiveSkillLevel, int> ActivedPassiveSkillIdDic { get; set; }
  public Dictionary<FWPetPassiveSkillLevel, List<int>> UnlockedPassiveSkillDic { get; set; }
  /// <summary>
  /// Left unset, these DateTime fields hold DateTime.MinValue.
  /// </summary>
  public DateTime EatStartTime { get; set; }
  public long DigestTime { get; set; }
  public long DigestTimeRemaining { get; set; }
  public DateTime ExploreStartTime { get; set; }
  public long ExploreTimeRemaining { get; set; }
  public int MapId { get; set; }
}

/// <summary>
/// 宠物探索rpc返回负载
/// </summary>
[Serializable]
public class FWPetExploreRespondData {
  
  /// <summary>
  /// Has no fields, like the three payload classes that follow, so an instance holds no response
  /// data.
  /// </summary>
  public FWPetExploreRespondData () {
    
  }
}

/// <summary>
/// 探索结束CGI负载
/// </summary>
[Serializable]
public class FWSelectPetGotoFightRespondData {
  
  public FWSelectPetGotoFightRespondData () {
    
  }
}

/// <summary>
/// 解锁宠物属性值CGI负载
/// </summary>
[Serializable]
public class FWUnlockPetEfficiencyRespondData {
  
  public FWUnlockPetEfficiencyRespondData () {
    
  }
}

/// <summary>
/// 切换宠物属性值CGI负载
/// </summary>
[Serializable]
public class FWChangePetEfficiencyRespondData {
  
  public FWChangePetEfficiencyRespondData () {
    
  }
}

#endregion
