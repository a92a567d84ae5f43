/*
 * Defines two plain data holders. FWUISoldier stores a soldier's id, disabled flag, faction, army
 * id, level and type, with no constructor. Because of that, every field starts at the C# default:
 * 0 for the ints, false for the flag, and the zero value of each enum. SoldierAttackData holds
 * dodge, counterattack and damage values, all cleared to zero or false by its constructor.
 */
using UnityEngine;

public class FWUISoldier
{
    int _id;
    bool _bDisable;
    FWUIFactionColor _faction;
    /// <summary>
    /// With no constructor, this stays 0 until set, unlike FWUIDispatchInfo, whose army id starts
    /// at -1.
    /// </summary>
    int _armyId;

    FWUISoldierLevel _level;
    FWUISoldierType _type;

    public int id
    {
        set
        {
            _id = value;
        }
        get
        {
            return _id;
        }
    }

    public bool bDisable
    {
        set
        {
            _bDisable = value;
        }
        get
        {
            return _bDisable;
        }
    }

    public FWUIFactionColor faction
    {
        set 
        {
            _faction = value;
        }
        get 
        {
            return _faction;
        }
    }

    public int armyId
    {
        set
        {
            _armyId = value;
        }
        get
        {
            return _armyId;
        }
    }
    
    /// <summary>
    /// The property is named Level with a capital letter, while the other properties here start in
    /// lower case.
    /// </summary>
    public FWUISoldierLevel Level
    {
        set 
        {
            _level = value;
        }
        get 
        {
            return _level;
        }
    }
    
    public FWUISoldierType type
    {
        set 
        {
            _type = value;
        }
        get 
        {
            return _type;
        }
    }
}
public class SoldierAttackData
{
    public SoldierAttackData()
    {
        // These assignments give the same values C# would supply by default; dodge and damage are
        // ints, while the counterattack is a yes or no flag.
        AttackOdds_DodgeBack = 0;
        AttackOdds_IsBack = false;
        AttackOdds_Attack = 0;
    }
    /// <summary>
    /// 闪避
    /// </summary>
    public int AttackOdds_DodgeBack { get; set; }
    /// <summary>
    /// 反击
    /// </summary>
    public bool AttackOdds_IsBack { get; set; }
    /// <summary>
    /// 伤害
    /// </summary>
    public int AttackOdds_Attack { get; set; }
}
