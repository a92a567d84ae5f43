/*
 * Holds pet configuration tables keyed by pet, skill, level, map or food id, read by
 * ConfigurationManager.PetConfig. Its lookups return null, -1 or 0 when a key is absent instead of
 * throwing. Skill tables are two-level: pet id, or passive-skill level, maps to a table from skill
 * id to skill item.
 */
using System;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// 宠物配置文件
/// </summary>
[Serializable]
public class FWPetConfig : ConfigurationBase {
  
  /// <summary>
  /// Every table starts empty, so the lookups below can probe them without null checks.
  /// </summary>
  public FWPetConfig () {
    this.PetBaseInfo = new Dictionary<int, FWPetBaseInfo>();
    this.ExpNeededToUpgrade = new Dictionary<int, int>();
    this.CombatSkill = new Dictionary<int, Dictionary<int, FWPetSkillItem>>();
    this.ExploreSkill = new Dictionary<int, Dictionary<int, FWPetSkillItem>>();
    this.PassiveSkill = new Dictionary<FWPetPassiveSkillLevel, Dictionary<int, FWPetSkillItem>>();
    this.Map = new Dictionary<int, FWPetMap>();
    this.PropertyValuePerLevel = new Dictionary<int, Dictionary<string, int>>();
    this.PetFood = new Dictionary<int, FWPetFoodItem>();
  }
  
  public Dictionary<int, FWPetBaseInfo> PetBaseInfo { get; set; }
  public Dictionary<int, int> ExpNeededToUpgrade { get; set; }
  public Dictionary<int, Dictionary<int, FWPetSkillItem>> CombatSkill { get; set; }
  public Dictionary<int, Dictionary<int, FWPetSkillItem>> ExploreSkill { get; set; }
  public Dictionary<FWPetPassiveSkillLevel, Dictionary<int, FWPetSkillItem>> PassiveSkill { get; set; }
  public Dictionary<int, FWPetMap> Map { get; set; }
  public Dictionary<int, Dictionary<string, int>> PropertyValuePerLevel { get; set; }
  public Dictionary<int, FWPetFoodItem> PetFood { get; set; }
  
  /// <summary>
  /// Both levels are checked with ContainsKey before indexing, so a missing pet or a missing skill
  /// each give null.
  /// </summary>
  public FWPetSkillItem GetCombatSkillOfPetById(int petId, int skillId) {
    if(this.CombatSkill.ContainsKey(petId) && this.CombatSkill[petId].ContainsKey(skillId)) {
      return this.CombatSkill[petId][skillId];
    }
    return null;
  }
  
  public FWPetSkillItem GetExploreSkillOfPetById(int petId, int skillId) {
    if(this.ExploreSkill.ContainsKey(petId) && this.ExploreSkill[petId].ContainsKey(skillId)) {
      return this.ExploreSkill[petId][skillId];
    }
    return null;
  }
  
  /// <summary>
  /// The outer key here is the passive skill level, not a pet id.
  /// </summary>
  public FWPetSkillItem GetPassiveSkillOfPetById(FWPetPassiveSkillLevel level, int skillId) {
    if(this.PassiveSkill.ContainsKey(level) && this.PassiveSkill[level].ContainsKey(skillId)) {
      return this.PassiveSkill[level][skillId];
    }
    return null;
  }
  
  public FWPetMap GetMapById(int mapId) {
    if(this.Map.ContainsKey(mapId)) {
      return this.Map[mapId];
    }
    return null;
  }
  
  public FWPetBaseInfo GetPetBaseInfoById(int petId) {
    if(this.PetBaseInfo.ContainsKey(petId)) {
      return this.PetBaseInfo[petId];
    }
    return null;
  }
  
  /// <summary>
  /// Returns -1 for an unknown level, so callers must check for it before using the value as an
  /// amount.
  /// </summary>
  public int GetExpNeededToUpgradeByLevelId(int levelId) {
    if(this.ExpNeededToUpgrade.ContainsKey(levelId)) {
      return this.ExpNeededToUpgrade[levelId];
    }
    return -1;
  }
  
  /// <summary>
  /// Per-pet values sit under the string keys Total, Fire, Wind and Water. This and the three
  /// methods after it return -1 when the pet or the key is missing.
  /// </summary>
  public int GetTotalPropertyValuePerLevelOfPet(int petId) {
    if(this.PropertyValuePerLevel.ContainsKey(petId) && this.PropertyValuePerLevel[petId].ContainsKey("Total")) {
      return this.PropertyValuePerLevel[petId]["Total"];
    }
    return -1;
  }
  
  public int GetFirePropertyValuePerLevelOfPet(int petId) {
    if(this.PropertyValuePerLevel.ContainsKey(petId) && this.PropertyValuePerLevel[petId].ContainsKey("Fire")) {
      return this.PropertyValuePerLevel[petId]["Fire"];
    }
    return -1;
  }
  
  public int GetWindPropertyValuePerLevelOfPet(int petId) {
    if(this.PropertyValuePerLevel.ContainsKey(petId) && this.PropertyValuePerLevel[petId].ContainsKey("Wind")) {
      return this.PropertyValuePerLevel[petId]["Wind"];
    }
    return -1;
  }
  
  public int GetWaterPropertyValuePerLevelOfPet(int petId) {
    if(this.PropertyValuePerLevel.ContainsKey(petId) && this.PropertyValuePerLevel[petId].ContainsKey("Water")) {
      return this.PropertyValuePerLevel[petId]["Water"];
    }
    return -1;
  }
  
  /// <summary>
  /// Returns the DigestTime of whichever food entry the dictionary enumerates first; e.g. a single
  /// food with DigestTime 600 gives 600. An empty table gives 0.
  /// </summary>
  public int GetDigesetTimeOfOnePetFood() {
    return this.PetFood.Count == 0 ? 0 : this.PetFood.Select (kv => kv.Value.DigestTime).FirstOrDefault ();
  }
}
