/*
 * Holds building configuration: BuildConfig tags itself as the building config type and keeps four
 * dictionaries that map a building index to that level's attributes. There is one each for camp,
 * tower and smithy, plus a general one. BuildLevelAttribute carries the per-level data (texts,
 * upgrade costs and stat lists) and sorts by stage. FWBuildIndex is a struct with no custom
 * equality, so dictionary lookups match on all four of its fields.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BuildConfig : ConfigurationBase
{
    /// <summary>
    /// Each dictionary starts empty, so the getters return a non-null map until a setter replaces
    /// it. The setters swap in the whole map rather than merging into it.
    /// </summary>
    private Dictionary< FWBuildIndex, BuildLevelAttribute> _CampAttributeData = new Dictionary< FWBuildIndex, BuildLevelAttribute>();
    private Dictionary< FWBuildIndex, BuildLevelAttribute> _TowerAttributeData = new Dictionary< FWBuildIndex, BuildLevelAttribute>();
    private Dictionary< FWBuildIndex, BuildLevelAttribute> _SmithyAttributeData = new Dictionary< FWBuildIndex, BuildLevelAttribute>();
    private Dictionary<FWBuildIndex, BuildLevelAttribute> _buildingConfig = new Dictionary<FWBuildIndex, BuildLevelAttribute>();


    public BuildConfig()
    {
        // Sets the inherited type tag so the instance reports itself as the building
        // configuration.
        ConfigType = FWConfigurationType.BuildingConfig;
    }
    public Dictionary<FWBuildIndex, BuildLevelAttribute> CampAttributeData
    { 
        get 
        { 
            return _CampAttributeData; 
        } 
        set 
        { 
            _CampAttributeData = value; 
        } 
    }
    public Dictionary<FWBuildIndex, BuildLevelAttribute> TowerAttributeData
    { 
        get 
        { 
            return _TowerAttributeData; 
        }
        set
        { 
            _TowerAttributeData = value; 
        }
    }
    public Dictionary<FWBuildIndex, BuildLevelAttribute> SmithyAttributeData
    {
        get 
        { 
            return _SmithyAttributeData;
        }
        set
        { 
            _SmithyAttributeData = value; 
        } 
    }

    public Dictionary<FWBuildIndex, BuildLevelAttribute> BuildingConfig
    {
        get { return _buildingConfig; }
        set { _buildingConfig = value; }
    }
}

[Serializable]
public class BuildLevelAttribute : IComparable<BuildLevelAttribute>
{
    /// <summary>
    /// Orders by stage id alone, ascending; for example, stages 2 and 5 sort with 2 first. Two
    /// attributes on the same stage compare equal even if their type, page or level differ.
    /// </summary>
    public int CompareTo(BuildLevelAttribute other)
    {
        return BuildIndex.StageId.CompareTo(other.BuildIndex.StageId);
    }

    public FWBuildIndex BuildIndex { get; set; }
    public int MaxStage { get; set; }
    public int MaxPage { get; set; }
    public List<int> PreIds { get; set; }
    public List<int> NextIds { get; set; }
    public int MaxLevel { get; set; }
    public string BuildName { get; set; }
    public string FeatureTitle { get; set; }
    public string Feature { get; set; }
    public string Tips { get; set; }
    public string BuildDescription { get; set; }
    public string FunDescription { get; set; }
    public int BuildLevel { get; set; }
    /// <summary>
    /// Holds the coin, PvE/PvP level and material requirements for this level.
    /// </summary>
    public FWBuildingLevelCondition BuildingLevelCondition { get; set; }
    public int FightingAddition { get; set; }
    public List<int> UpgradeNeedSoldiers { get; set; }
    public int UpgradeNeedTimes { get; set; }
    public int ChangeTypeNeedTime { get; set; }
    public int ChangeTypeNeedSolider { get; set; }
    public List<int> BarracksCaps { get; set; }
    public List<int> ProduceSpeed { get; set; }
    public int MoveSpeed { get; set; }
    public int Attack { get; set; }
    public int Defense { get; set; }
    public List<int> AttackAddition { get; set; }
    public List<int> DefenseAddition { get; set; }
    public List<int> AttackArea { get; set; }
    public List<int> AttackSpeed { get; set; }
    public List<int> MoveSpeedAddition { get; set; }
    public List<int> MoveSpeedDeduction { get; set; }
    public string StrExplain { get; set; }
    public string StrSpriteName { get; set; }
    public List<int> ProduceAddition { get; set; }
    public int Fight { get; set; }
}
