/*
 * Plain data records for towers. FWTower_Static copies a tower's setup from a protocol TowerData
 * with read-only setters. FWTower_Dynamic starts from that setup and holds the values that change
 * in play: state, faction and soldier count. Its state tests read bit flags. GetBasicTower copies
 * the current values into a BasicTower. TowerWarData holds tower values affected by buffs, split
 * by source.
 */
using UnityEngine;

[System.Serializable]
public class BasicTower
{
    public int id { get; set; }
    public FWUITowerType type { get; set; }
    public FWUITowerLevel level { get; set; }
    public FWUIFactionColor faction { get; set; }
    public int soldierCount { get; set; }

    public void Print()
    {
    }
}

[System.Serializable]
public class FWTower_Static {

    public FWTower_Static()
    {
    }

    public FWTower_Static(FWProtoPackage.TowerData towerData)
    {
        id = towerData.id;
        type = towerData.type;
        level = towerData.level;
        faction = towerData.faction;
        initSoldierCount = towerData.initSoldierCount;
        position = towerData.position;
        mode = towerData.mode;
        bHome = towerData.bHome;
    }

    public bool ModeIsNormal()
    {
        // The whole mode value is compared here, while the two checks below each test a single
        // bit. A combined mode can pass both IsModeScore and IsModeSeize, but it counts as Normal
        // only when it equals Normal exactly.
        return mode == (int)eTowerMode.Normal;
    }

    public bool IsModeScore()
    {
        return (mode & (int)eTowerMode.Score) > 0;
    }

    public bool IsModeSeize()
    {
        return (mode & (int)eTowerMode.Seize) > 0;
    }

    public int id { get; private set; }
    public FWUITowerType type { get; private set; }
    public FWUITowerLevel level { get; private set; }
    public FWUIFactionColor faction { get; private set; }
    public int initSoldierCount { get; private set; }
    public FWProtoPackage.Vector3D position { get; private set; }
    public int mode { get; private set; }
    public bool bHome { get; private set; }
}

[System.Serializable]
public class FWTower_Dynamic 
{
    //Constructor
    public FWTower_Dynamic()
    {
    }

    /// <summary>
    /// Starts in Normal state with the initial soldier count. preFaction starts equal to faction.
    /// </summary>
    public FWTower_Dynamic(FWTower_Static towerData)
    {
        id = towerData.id;
        type = towerData.type;
        level = towerData.level;
        state = FWUITowerState.Normal;
        faction = towerData.faction;
        preFaction = towerData.faction;
        soldierCount = towerData.initSoldierCount;
    }

    //Properity
    public int id { get; set; }
    public FWUITowerType type { get; set; }
    public FWUITowerLevel level { get; set; }
    public FWUITowerState state { get; set; }
    public FWUIFactionColor faction { get; set; }
    public FWUIFactionColor preFaction { get; set; }
    public int soldierCount { get; set; }

    public bool IsChanging()
    {
        // Either the Upgrading bit or the ChangTyping bit counts as changing.
        if (((int)state & (int)FWUITowerState.Upgrading) > 0 || ((int)state & (int)FWUITowerState.ChangTyping) > 0) {
            return true;
        }
        return false;
    }

    public bool IsSinking()
    {
        if (((int)state & (int)FWUITowerState.Sinking) > 0) {
            return true;
        }
        return false;
    }

    public bool IsDispatching()
    {
        return ((int)state & (int)FWUITowerState.Dispatching) > 0;
    }
    public bool IsFighting()
    {
        return ((int)state & (int)FWUITowerState.Fighting) > 0;
    }

    //Function
    public void ClearAnimationState() { state = FWUITowerState.Normal; }
    /// <summary>
    /// Takes a copy of the current id, type, level, faction and soldier count.
    /// </summary>
    public BasicTower GetBasicTower() 
    {
        BasicTower tower = new BasicTower();
        tower.id = id;
        tower.type = type;
        tower.level = level;
        tower.faction = faction;
        tower.soldierCount = soldierCount;
        tower.Print();
        return tower;
    }
}

//塔受到Buff等影响的数值
[System.Serializable]
public class TowerWarData
{
    //clinet local warManager use
    public float defense { get; set; }
    public float produceSpeed { get; set; }
    public float attackSpeed { get; set; }
    public int maxSoldierCount { get; set; }

    public TowerWarData()
    {
        // Props and pet defense default to 1 and the other defense sources to 0. Technology
        // produce speed defaults to 1 and basic produce speed to 0. AttackSpeed_basic and the
        // float properties keep their zero defaults.
        Defense_basic = 0;
        Defense_props = 1;
        Defense_technology = 0;
        Defense_rune = 0;
        Defense_pet = 1;

        ProduceSpeed_basic = 0;
        ProduceSpeed_technology = 1;
    }
    
    //属性加成
    //防御
    public int Defense_basic { get; set; }
    public int Defense_props { get; set; }
    public int Defense_technology { get; set; }
    public int Defense_rune { get; set; }
    public int Defense_pet { get; set; }
    
    //兵力生成速度
    public int ProduceSpeed_basic { get; set; }
    public int ProduceSpeed_technology { get; set; }
    
    //攻击速度
    public int AttackSpeed_basic { get; set; }
}
