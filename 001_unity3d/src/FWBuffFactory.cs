/*
 * Turns game data into lists of FWBuffBase objects through one lazily created shared instance.
 * Potion and building-system buffs come from two JSON text assets. Each asset is parsed on first
 * use into nested string-keyed dictionaries, and each leaf is a list of string-to-string configs.
 * CreateBuffByConfig maps each config to a buff class through its BuffName. Pet buffs are built
 * from the pet configuration and the pet's current state, and one overload filters an existing
 * buff list by target type. Every CreateBuff overload returns a new list, which is empty when
 * nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWBuffFactory
{
    /// <summary>
    /// Private, so instances come only from Instance.
    /// </summary>
    private FWBuffFactory()
    { }

    private static FWBuffFactory _instance;
    /// <summary>
    /// Guards the creation of _instance, so that threads making concurrent first calls still share
    /// one factory.
    /// </summary>
    private static readonly object LockObj = new object();
    
    public static FWBuffFactory Instance
    {
        get
        {
            // The null check runs inside the lock, so a second thread waiting here sees the
            // instance the first thread made and does not replace it.
            lock (LockObj)
            {
                if (_instance == null)
                {
                    _instance = new FWBuffFactory();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Nesting order is build type name, then page, then stage id, all held as strings, ending in
    /// that stage's list of buff configs. It stays null until the BuildingSystemBuffDic getter
    /// fills it.
    /// </summary>
    private Dictionary<string, Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>>> _buildingSystemBuffDic;
    /// <summary>
    /// Maps a potion type name to its list of buff configs. It stays null until the PotionBuffDic
    /// getter fills it.
    /// </summary>
    private Dictionary<string, List<Dictionary<string, string>>> _potionBuffDic;

    /// <summary>
    /// Loads and parses the potion config on the first read only; later reads return the cached
    /// dictionary. The JSON root is expected to be an object whose values are arrays of objects,
    /// for example {"Sprint":[{"BuffName":"AllSelfArmySpeedAddition","AdditionValue":"10"}]}.
    /// </summary>
    private Dictionary<string, List<Dictionary<string, string>>> PotionBuffDic
    {
        get
        {
            if (_potionBuffDic == null)
            {
                string potionBuffStr = ((TextAsset)UnityEngine.Resources.Load("BuffConfig/PotionBuffConfig")).text;
                // If the root does not deserialize to a JSON object, an empty dictionary stands
                // in. The cache then ends up empty rather than null, so the file is not parsed
                // again.
                var spriteDic = MiniJSON.Json.Deserialize(potionBuffStr) as Dictionary<string, object> ?? new Dictionary<string, object>();

                _potionBuffDic = new Dictionary<string, List<Dictionary<string, string>>>();                
                foreach (var kvp in spriteDic)
                {
                    // Entries whose value is not a JSON array are dropped entirely and get no key
                    // in the cache.
                    var potionBuffList = kvp.Value as List<object>;
                    if (potionBuffList != null)
                    {
                        var buffConfigList = new List<Dictionary<string, string>>();
                        foreach (var potionBuffObj in potionBuffList)
                        {
                            // Array items that are not JSON objects are skipped, so the config
                            // list may be shorter than the array.
                            var potionBuff = potionBuffObj as Dictionary<string, object>;
                            if (potionBuff != null)
                            {
                                var buffConfig = new Dictionary<string, string>();
                                foreach (var buffKvp in potionBuff)
                                {
                                    // Values are stored as their ToString text, so numbers arrive
                                    // as strings and are turned back into ints by
                                    // PVETools.TryParseInt in CreateBuffByConfig.
                                    buffConfig.Add(buffKvp.Key, buffKvp.Value.ToString());
                                }
                                buffConfigList.Add(buffConfig);
                            }
                        }
                        _potionBuffDic.Add(kvp.Key, buffConfigList);
                    }                    
                }
            }
            return _potionBuffDic;
        }
    }

    /// <summary>
    /// Same lazy, cached load as PotionBuffDic, but three object levels deep: build type, then
    /// page, then stage, whose value is an array of buff objects. At every level, a value of the
    /// wrong JSON type is dropped, and so is everything beneath it.
    /// </summary>
    private Dictionary<string, Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>>> BuildingSystemBuffDic
    {
        get
        {
            if (_buildingSystemBuffDic == null)
            {
                string buildingSystemBuffStr = ((TextAsset)UnityEngine.Resources.Load("BuffConfig/BuildingSystemBuffConfig")).text;
                // As with the potion config, a root that is not an object leaves an empty but
                // non-null cache.
                var spriteDic = MiniJSON.Json.Deserialize(buildingSystemBuffStr) as Dictionary<string, object> ?? new Dictionary<string, object>();

                _buildingSystemBuffDic = new Dictionary<string, Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>>>();                
                foreach (var kvp in spriteDic)
                {
                    var buildingSystemBuffTypeUnit = kvp.Value as Dictionary<string, object>;
                    if (buildingSystemBuffTypeUnit!=null)
                    {
                        var buildingSystemBuffTypeDic = new Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>>();
                        foreach (var buildingSystemBuffPageUnitKvp in buildingSystemBuffTypeUnit)
                        {
                            // A page value that is not a JSON object is skipped, so its build type
                            // keeps only the pages that parsed.
                            var buildingSystemBuffPageUnit = buildingSystemBuffPageUnitKvp.Value as Dictionary<string, object>;
                            if (buildingSystemBuffPageUnit!=null)
                            {
                                var buildingSystemBuffPageDic = new Dictionary<string, List<Dictionary<string, string>>>();
                                foreach (var buildingSystemBuffStageUnitKvp in buildingSystemBuffPageUnit)
                                {
                                    // Stage values must be arrays; any other JSON type drops that
                                    // stage.
                                    var buildingSystemBuffConfigList = buildingSystemBuffStageUnitKvp.Value as List<object>;
                                    if (buildingSystemBuffConfigList != null)
                                    {
                                        var buffConfigList = new List<Dictionary<string, string>>();
                                        foreach (var buffConfigObj in buildingSystemBuffConfigList)
                                        {
                                            var buffUnit = buffConfigObj as Dictionary<string, object>;
                                            if (buffUnit != null)
                                            {
                                                var buffConfig = new Dictionary<string, string>();
                                                foreach (var kvpBuff in buffUnit)
                                                {
                                                    // Flattened to text in the same way as the potion
                                                    // configs, so both files share CreateBuffByConfig.
                                                    buffConfig.Add(kvpBuff.Key, kvpBuff.Value.ToString());
                                                }
                                                buffConfigList.Add(buffConfig);
                                            }
                                        }
                                        // Stage keys stay as the JSON's strings, which is why
                                        // CreateBuff(FWBuildIndex) looks them up with ToString.
                                        buildingSystemBuffPageDic.Add(buildingSystemBuffStageUnitKvp.Key, buffConfigList);
                                    }
                                }
                                buildingSystemBuffTypeDic.Add(buildingSystemBuffPageUnitKvp.Key, buildingSystemBuffPageDic);
                            }
                        }
                        // A build type is added even if none of its pages parsed, in which case it
                        // maps to an empty page dictionary.
                        _buildingSystemBuffDic.Add(kvp.Key, buildingSystemBuffTypeDic);
                    } 
                }
            }
            return _buildingSystemBuffDic;
        }
    }

    /// <summary>
    /// Builds one buff per config, in list order, and leaves out configs that CreateBuffByConfig
    /// returns null for. A null list gives an empty result.
    /// </summary>
    private List<FWBuffBase> CreateBuffByConfigList(List<Dictionary<string, string>> buffConfigList)
    {
        var buffList = new List<FWBuffBase>();
        if (buffConfigList != null)
        {
            foreach (var buffConfig in buffConfigList)
            {
                var buffBase = CreateBuffByConfig(buffConfig);
                if (buffBase != null)
                {
                    buffList.Add(buffBase);
                }
            }
        }
        return buffList;
    }

    /// <summary>
    /// Picks the buff class from the BuffName entry and fills that class's fields from the other
    /// entries. A field whose key is absent becomes 0. For example, {BuffName:
    /// AllSelfArmyAttackAddition, AdditionValue: "20"} yields AdditionValue 20, TotalTime 0 and
    /// BuffSource cast from 0. A null config, a config without BuffName, or an unlisted name
    /// returns null.
    /// </summary>
    private FWBuffBase CreateBuffByConfig(Dictionary<string,string> buffConfig)
    {
        if (buffConfig!=null&&buffConfig.ContainsKey("BuffName"))
        {
            string buffName = buffConfig["BuffName"];
            switch (buffName)
            {
                case "AllSelfArmyAttackAddition":
                    // BuffSource is parsed as an int and cast to the enum for the stat being
                    // raised, so the config must store the enum's numeric value.
                    var buffAllSelfArmyAttackAddition = new FWBuffAllSelfArmyAttackAddition
                    {
                        AdditionValue = buffConfig.ContainsKey("AdditionValue") ? PVETools.TryParseInt(buffConfig["AdditionValue"]) : 0,
                        TotalTime = buffConfig.ContainsKey("TotalTime") ? PVETools.TryParseInt(buffConfig["TotalTime"]) : 0,
                        BuffSource = (EntityBufferType_Attack)(buffConfig.ContainsKey("BuffSource") ? PVETools.TryParseInt(buffConfig["BuffSource"]) : 0)
                    };
                    return buffAllSelfArmyAttackAddition;
                case "AllSelfTowerDefenseAddition":
                    var buffAllSelfTowerDefenseAddition = new FWBuffAllSelfTowerDefenseAddition
                    {
                        AdditionValue = buffConfig.ContainsKey("AdditionValue") ? PVETools.TryParseInt(buffConfig["AdditionValue"]) : 0,
                        TotalTime = buffConfig.ContainsKey("TotalTime") ? PVETools.TryParseInt(buffConfig["TotalTime"]) : 0,
                        BuffSource = (EntityBufferType_Defense)(buffConfig.ContainsKey("BuffSource") ? PVETools.TryParseInt(buffConfig["BuffSource"]) : 0)
                    };
                    return buffAllSelfTowerDefenseAddition;
                case "AllSelfArmySpeedAddition":
                    var buffAllSelfArmySpeedAddition = new FWBuffAllSelfArmySpeedAddition
                    {
                        AdditionValue = buffConfig.ContainsKey("AdditionValue") ? PVETools.TryParseInt(buffConfig["AdditionValue"]) : 0,
                        TotalTime = buffConfig.ContainsKey("TotalTime") ? PVETools.TryParseInt(buffConfig["TotalTime"]) : 0,
                        BuffSource = (EntityBufferType_MoveSpeed)(buffConfig.ContainsKey("BuffSource") ? PVETools.TryParseInt(buffConfig["BuffSource"]) : 0)
                    };
                    return buffAllSelfArmySpeedAddition;
                // TowerProduce reads nothing from the config beyond its name; TowerTechAddition
                // below behaves the same way.
                case "TowerProduce":
                    var buffTowerProduce = new FWBuffTowerProduce();
                    return buffTowerProduce;
                case "AllSelfArmyHiding":
                    var buffAllSelfArmyHiding = new FWBuffAllSelfArmyHiding
                    {
                        TotalTime = buffConfig.ContainsKey("TotalTime") ? PVETools.TryParseInt(buffConfig["TotalTime"]) : 0
                    };
                    return buffAllSelfArmyHiding;
                case "TowerMultiShotAttack":
                    // Both TimesInOneCircle and TargetCount default to 0 when their keys are
                    // missing.
                    var buffTowerMultiShotAttack = new FWBuffTowerMultiShotAttack
                    {
                        TimesInOneCircle = buffConfig.ContainsKey("TimesInOneCircle") ? PVETools.TryParseInt(buffConfig["TimesInOneCircle"]) : 0,
                        TargetCount = buffConfig.ContainsKey("TargetCount") ? PVETools.TryParseInt(buffConfig["TargetCount"]) : 0
                    };
                    return buffTowerMultiShotAttack;
                case "TowerChainLightingAttack":
                    var buffTowerChainLightingAttackAddition = new FWBuffTowerChainLightingAttack
                    {
                        Probability = buffConfig.ContainsKey("Probability") ? PVETools.TryParseInt(buffConfig["Probability"]) : 0,
                        TargetCount = buffConfig.ContainsKey("TargetCount") ? PVETools.TryParseInt(buffConfig["TargetCount"]) : 0
                    };
                    return buffTowerChainLightingAttackAddition;
                case "TowerIceAttack":
                    var buffTowerIceAttack = new FWBuffTowerIceAttack
                    {
                        Percentage = buffConfig.ContainsKey("Percentage") ? PVETools.TryParseInt(buffConfig["Percentage"]) : 0
                    };
                    return buffTowerIceAttack;
                case "TowerTechAddition":
                    var buffTowerTechAddition = new FWBuffTowerTechAddition();
                    return buffTowerTechAddition;
                // This buff has no TotalTime; it takes only the addition and its source.
                case "ArmySpeedAdditionWhenSupportTechTower":
                    var buffArmySpeedAdditionWhenSupportTeachTower = new FWBuffArmySpeedAdditionWhenSupportTechTower
                    {
                        AdditionValue = buffConfig.ContainsKey("AdditionValue") ? PVETools.TryParseInt(buffConfig["AdditionValue"]) : 0,
                        BuffSource = (EntityBufferType_MoveSpeed)(buffConfig.ContainsKey("BuffSource") ? PVETools.TryParseInt(buffConfig["BuffSource"]) : 0)
                    };
                    return buffArmySpeedAdditionWhenSupportTeachTower;
                case "AllSelfTowerProduceSpeedAddition":
                    var buffAllSelfTowerProduceSpeedAddition = new FWBuffAllSelfTowerProduceSpeedAddition
                    {
                        AdditionValue = buffConfig.ContainsKey("AdditionValue") ? PVETools.TryParseInt(buffConfig["AdditionValue"]) : 0,
                        BuffSource = (EntityBufferType_Produce)(buffConfig.ContainsKey("BuffSource") ? PVETools.TryParseInt(buffConfig["BuffSource"]) : 0),
                    };
                    return buffAllSelfTowerProduceSpeedAddition;
                // BeatBack is true only when the key exists and its value parses to exactly 1. Any
                // other value, or a missing key, gives false.
                case "AllSelfArmyEvadeAttack":
                    var buffAllSelfArmyEvadeAttack = new FWBuffAllSelfArmyEvadeAttack
                    {
                        Percentage = buffConfig.ContainsKey("Percentage") ? PVETools.TryParseInt(buffConfig["Percentage"]) : 0,
                        BeatBack = buffConfig.ContainsKey("BeatBack") && PVETools.TryParseInt(buffConfig["BeatBack"]) == 1
                    };
                    return buffAllSelfArmyEvadeAttack;
                case "AllSelfArmyAttackTower":
                    var buffAllSelfArmyAttackTower = new FWBuffAllSelfArmyAttackTower
                    {
                        Percentage = buffConfig.ContainsKey("Percentage") ? PVETools.TryParseInt(buffConfig["Percentage"]) : 0,
                        Distance = buffConfig.ContainsKey("Distance") ? PVETools.TryParseInt(buffConfig["Distance"]) : 0
                    };
                    return buffAllSelfArmyAttackTower;
            }            
        }
        return null;
    }

    /// <summary>
    /// Maps the potion enum to its config key, then builds the buffs listed under that key. Only
    /// Nerve, Volition and Sprint are given a key name here.
    /// </summary>
    public List<FWBuffBase> CreateBuff(UIPropsType potionType)
    {
        var buffList = new List<FWBuffBase>();
        string potionTypeStr = string.Empty;
        switch (potionType)
        {
            case UIPropsType.Nerve:
                potionTypeStr = "Nerve";
                break;
            case UIPropsType.Volition:
                potionTypeStr = "Volition";
                break;
            case UIPropsType.Sprint:
                potionTypeStr = "Sprint";
                break;
        }
        // The first read of PotionBuffDic triggers the one-time load of the potion asset.
        if (PotionBuffDic!=null&&PotionBuffDic.ContainsKey(potionTypeStr))
        {
            buffList.AddRange(CreateBuffByConfigList(PotionBuffDic[potionTypeStr]));
        }
        return buffList;
    }

    /// <summary>
    /// Concatenates the buffs of each potion in list order. A potion listed twice adds its buffs
    /// twice, as separately built objects, because each call builds new ones. A null list gives an
    /// empty result.
    /// </summary>
    public List<FWBuffBase> CreateBuff(List<UIPropsType> potionList)
    {
        var buffList = new List<FWBuffBase>();
        if (potionList != null)
        {
            foreach (var potion in potionList)
            {
                buffList.AddRange(CreateBuff(potion));
            }
        }
        return buffList;
    }    

    /// <summary>
    /// Collects buffs from three parts of the pet's state: the active combat skill, the active
    /// explore skill, and each active passive skill. The combat and explore skills are looked up in
    /// PetConfig by pet id and then skill id, and either one is skipped when an id is absent. A
    /// null state returns an empty list.
    /// </summary>
    public List<FWBuffBase> CreateBuff(FWPetCurrentState currentState)
    {
        var buffList = new List<FWBuffBase>();
        var petCfg = ConfigurationManager.Instance.PetConfig;
        if (currentState != null)
        {
            #region 判断当前战斗技能
            //判断当前战斗技能
            if (petCfg.CombatSkill.ContainsKey(currentState.PetId) && petCfg.CombatSkill[currentState.PetId].ContainsKey(currentState.ActivedCombatSkillId))
            {
                var combatSkill = petCfg.CombatSkill[currentState.PetId][currentState.ActivedCombatSkillId];
                foreach (var skillImpact in combatSkill.SkillImpactList)
                {
                    // The exact type comparison means subclasses of FWPetCombatSkillImpact are
                    // ignored. Only Fire and ColdAir impacts produce a buff; any other damage type
                    // adds nothing.
                    if (skillImpact.GetType() == typeof(FWPetCombatSkillImpact))
                    {
                        var combatSkillImpact = (FWPetCombatSkillImpact)skillImpact;
                        switch (combatSkillImpact.DamangeType)
                        {
                            case FWPetCombatSkillDamageType.Fire:
                                // Fire becomes a buff that kills soldiers, taking its building
                                // count and per-building soldier count straight from the impact.
                                FWPetBuffKillSoldiersInBuilding buffTrigger = new FWPetBuffKillSoldiersInBuilding
                                        {
                                            BuildingCountAffected = combatSkillImpact.BuildingCountAffected,
                                            SoldierCountPerBuilding = combatSkillImpact.SoldierCountBeSkilledPerBuilding
                                        };
                                buffList.Add(buffTrigger);    
                                break;
                            case FWPetCombatSkillDamageType.ColdAir:
                                // ColdAir becomes a buff that stops soldier production; the
                                // impact's TotalTime becomes its StopTime.
                                FWPetBuffStopProduceSoldiers buffTrigger2 = new FWPetBuffStopProduceSoldiers
                                        {
                                            StopTime = combatSkillImpact.TotalTime,
                                            BuildingCountAffected = combatSkillImpact.BuildingCountAffected
                                        };
                                buffList.Add(buffTrigger2);    
                                break;
                        }
                    }
                }
            }            
            #endregion            

            //判断当前探宝技能            
            if (petCfg.ExploreSkill.ContainsKey(currentState.PetId) && petCfg.ExploreSkill[currentState.PetId].ContainsKey(currentState.ActivedExploreSkillId))
            {
                var exploreSkill = petCfg.ExploreSkill[currentState.PetId][currentState.ActivedExploreSkillId];
                foreach (var skillImpact in exploreSkill.SkillImpactList)
                {
                    // As with combat skills, only impacts whose type is exactly
                    // FWPetExploreSkillImpact are used.
                    if (skillImpact.GetType() == typeof(FWPetExploreSkillImpact))
                    {
                        var exploreSkillImpact = (FWPetExploreSkillImpact)skillImpact;
                        switch (exploreSkillImpact.ImpactType)
                        {
                            // ExploreTime impacts add no buff here.
                            case FWPetExploreSkillImpactType.ExploreTime:                                
                                break;
                            case FWPetExploreSkillImpactType.BasicAward:
                                var petBuffBaseAwardDropRateInMap = new FWPetBuffBaseAwardDropRateInMap();
                                // The BasicAward buff is added whatever the count type, but its
                                // Percent is set only for percent counts.
                                if (exploreSkillImpact.CountType == FWPetCountType.Percent)
                                {
                                    petBuffBaseAwardDropRateInMap.Percent = exploreSkillImpact.Count;
                                }
                                buffList.Add(petBuffBaseAwardDropRateInMap);
                                break;
                            case FWPetExploreSkillImpactType.FallTreasure:
                                var petBuffRandomAwardDropRateInMap = new FWPetBuffRandomAwardDropRateInMap();
                                // Unlike BasicAward, this buff is added only for percent counts,
                                // and it applies only to the single map type named by the impact.
                                if (exploreSkillImpact.CountType == FWPetCountType.Percent)
                                {
                                    petBuffRandomAwardDropRateInMap.Percent = exploreSkillImpact.Count;
                                    var affectedMapTypeList = new List<FWPetMapType>() { exploreSkillImpact.AffectedMapType };
                                    petBuffRandomAwardDropRateInMap.MapTypeList = affectedMapTypeList;
                                    buffList.Add(petBuffRandomAwardDropRateInMap);
                                }
                                break;
                            case FWPetExploreSkillImpactType.FallTreasureFromSkill:
                                var petBuffExploreAdditionalAward = new FWPetBuffExploreAdditionalAward();
                                // The additional-award buff is added only when the impact carries
                                // an award list.
                                if (exploreSkillImpact.AwardList != null)
                                {
                                    petBuffExploreAdditionalAward.AwardList = exploreSkillImpact.AwardList;
                                    buffList.Add(petBuffExploreAdditionalAward);    
                                }
                                break;                                
                        }
                    }
                }
            }
            //判断当前被动技能            
            foreach (var skill in currentState.ActivedPassiveSkillIdDic)
            {
                FWPetBuffPassiveSkillBenefit petBuffPassiveSkillBenefit = new FWPetBuffPassiveSkillBenefit
                    {
                        PropertyFire = currentState.PropertyFire,
                        PropertyWater = currentState.PropertyWater,
                        PropertyWind = currentState.PropertyWind
                    };
                // Within every level, values 1, 2 and 3 set Fire, Water and Wind as the special
                // property, paired with the technology, production and attack tower triggers. All
                // nine variants use TopValue 30 and TotalTime 5. A level or value not listed here
                // still adds a benefit, with only the three properties set.
                switch (skill.Key)
                {
                    // Elementary variants raise Defense, start from base 5, and are triggered by
                    // upgrading one's own towers.
                    case FWPetPassiveSkillLevel.Elementary:
                        switch (skill.Value)
                        {
                            case 1:
                                petBuffPassiveSkillBenefit.BaseValue = 5;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Defense };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Fire;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.UpgradeTechnologyTower;
                                break;
                            case 2:
                                petBuffPassiveSkillBenefit.BaseValue = 5;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Defense };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Water;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.UpgradeProductionTower;
                                break;
                            case 3:
                                petBuffPassiveSkillBenefit.BaseValue = 5;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Defense };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Wind;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.UpgradeAttackTower;
                                break;
                        }
                        break;
                    // Intermediate variants raise Attack, start from base 5, and are triggered by
                    // occupying enemy towers.
                    case FWPetPassiveSkillLevel.Intermediate:
                        switch (skill.Value)
                        {
                            case 1:
                                petBuffPassiveSkillBenefit.BaseValue = 5;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Fire;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.OccupyEnemyTechnologyTower;
                                break;
                            case 2:
                                petBuffPassiveSkillBenefit.BaseValue = 5;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Water;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.OccupyEnemyProductionTower;
                                break;
                            case 3:
                                petBuffPassiveSkillBenefit.BaseValue = 5;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Wind;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.OccupyEnemyAttackTower;
                                break;
                        }
                        break;
                    // Deluxe variants raise both Attack and Defense, start from base 1, and are
                    // triggered when one's own towers are occupied.
                    case FWPetPassiveSkillLevel.Deluxe:
                        switch (skill.Value)
                        {
                            case 1:
                                petBuffPassiveSkillBenefit.BaseValue = 1;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack, FWPetPassiveSkillImpactType.Defense };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Fire;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.SelfTechnologyTowerBeOccupied;
                                break;
                            case 2:
                                petBuffPassiveSkillBenefit.BaseValue = 1;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack, FWPetPassiveSkillImpactType.Defense };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Water;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.SelfProductionTowerBeOccupied;
                                break;
                            case 3:
                                petBuffPassiveSkillBenefit.BaseValue = 1;
                                petBuffPassiveSkillBenefit.TopValue = 30;
                                petBuffPassiveSkillBenefit.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack, FWPetPassiveSkillImpactType.Defense };
                                petBuffPassiveSkillBenefit.SpecialProperty = FWPetPropertyType.Wind;
                                petBuffPassiveSkillBenefit.TotalTime = 5;
                                petBuffPassiveSkillBenefit.TriggerType = FWPetPassiveSkillTriggerType.SelfAttackTowerBeOccupied;
                                break;
                        }
                        break;
                }
                buffList.Add(petBuffPassiveSkillBenefit);
            }
        }
        return buffList;
    }

    /// <summary>
    /// Looks up buffs by build type name, then by page and stage id converted with ToString, to
    /// match the string keys in the building config. For example, a barracks with integer Page 2
    /// and StageId 5 reads ["Barracks"]["2"]["5"]. If any level is missing, the result is an empty
    /// list.
    /// </summary>
    public List<FWBuffBase> CreateBuff(FWBuildIndex buildIndex)
    {
        List<FWBuffBase> buffList = new List<FWBuffBase>();        
        // The first read of BuildingSystemBuffDic loads and caches the building config asset.
        if (BuildingSystemBuffDic != null)
        {
            string buildingSystemBuildTypeStr = string.Empty;
            // Only barracks, smithery and turret are given a config key name.
            switch (buildIndex.BuildType)
            {
                case BuildType.barracks:
                    buildingSystemBuildTypeStr = "Barracks";
                    break;
                case BuildType.smithery:
                    buildingSystemBuildTypeStr = "Smithery";
                    break;
                case BuildType.turret:
                    buildingSystemBuildTypeStr = "Turret";
                    break;
            }

            if (BuildingSystemBuffDic.ContainsKey(buildingSystemBuildTypeStr))
            {
                if (BuildingSystemBuffDic[buildingSystemBuildTypeStr].ContainsKey(buildIndex.Page.ToString()))
                {
                    if (BuildingSystemBuffDic[buildingSystemBuildTypeStr][buildIndex.Page.ToString()].ContainsKey(buildIndex.StageId.ToString()))
                    {
                        buffList.AddRange(CreateBuffByConfigList(BuildingSystemBuffDic[buildingSystemBuildTypeStr][buildIndex.Page.ToString()][buildIndex.StageId.ToString()]));
                    }
                }
            }
        }
        return buffList;
    }

    /// <summary>
    /// Keeps, in their original order, the buffs whose TargetType equals the given type. The result
    /// holds the same buff objects as the input rather than new ones. A null input gives an empty
    /// list.
    /// </summary>
    public List<FWBuffBase> CreateBuff(List<FWBuffBase> originBuffList, FWEntityType targetEntityType)
    {
        var resultBuffList = new List<FWBuffBase>();
        if (originBuffList != null)
        {
            foreach (var buff in originBuffList)
            {
                if (buff.TargetType == targetEntityType)
                {
                    resultBuffList.Add(buff);
                }
            }    
        }        
        return resultBuffList;
    }
}
