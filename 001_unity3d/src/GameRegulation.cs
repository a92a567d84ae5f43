/*
 * Holds fixed tower rules in a static table keyed by tower type and level: upgrade soldier cost,
 * upgrade time, soldier capacity, and production or attack speed. Init fills the table through the
 * two Creat methods. Each per-level getter builds a TowerKey and returns the matching field, or a
 * negative sentinel when no row exists. The type-change cost and time are plain constants that do
 * not depend on the table.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRegulation
{
	


    /// <summary>
    /// Null until Init or one of the Creat methods runs; getters that look up a key throw if called
    /// before that.
    /// </summary>
    private static Dictionary<TowerKey, TowerRegulation> dicTowerRegulation;
    
    /// <summary>
    /// Shared by all tower types; GetChangeTowerTypeCount ignores its type argument.
    /// </summary>
    private static int changeTowerTypeNeedCount = 20;
    private static float changeTowerTypeNeedTime = 5;

    public GameRegulation()
    {

    }

    /// <summary>
    /// Call once: the table uses Dictionary.Add, so a second call throws on the keys already
    /// present.
    /// </summary>
    public static void Init()
    {
        CreatProducationTowerRegulation();

        CreatAttackTowerRegulation();
    }



    /// <summary>
    /// Returns -1 when the pair has no row: (ProducationTower, TowerLevel_3) gives 20, while
    /// (AttackTower, TowerLevel_3) gives -1. Last-level rows return 0, not -1.
    /// </summary>
    public static int GetUpgradeNeedSoldierCount(FWUITowerType type, FWUITowerLevel level)
    {
        TowerKey key = new TowerKey();
        key.level = level;
        key.type = type;
        if (dicTowerRegulation.ContainsKey(key))
        {
            TowerRegulation reg = dicTowerRegulation[key];
            return reg.constructUpLevelNeedSoldierCount;
        }
        return -1;
    }

    /// <summary>
    /// Same lookup as above. A missing pair gives -1.0f, and AttackTower TowerLevel_2 gives 5.0f
    /// even though its soldier cost is 0.
    /// </summary>
    public static float GetUpgradeNeedTime(FWUITowerType type, FWUITowerLevel level)
    {
        TowerKey key = new TowerKey();
        key.level = level;
        key.type = type;
        if (dicTowerRegulation.ContainsKey(key))
        {
            TowerRegulation reg = dicTowerRegulation[key];
            return reg.constructUpLevelNeedTime;
        }
        return -1.0f;
    }

    /// <summary>
    /// Capacity per level, e.g. 10, 30, 60 and 80 for production levels 1 to 4; -1 when absent.
    /// </summary>
    public static int GetMaxSoldierCount(FWUITowerType type, FWUITowerLevel level)
    {
        TowerKey key = new TowerKey();
        key.level = level;
        key.type = type;
        if (dicTowerRegulation.ContainsKey(key))
        {
            TowerRegulation reg = dicTowerRegulation[key];
            return reg.capacitySoldier;
        }
        return -1;
    }

    public static int GetChangeTowerTypeCount(FWUITowerType type)
    {
        return changeTowerTypeNeedCount;
    }

    public static float GetChangeTowerTypeTime()
    {
        return changeTowerTypeNeedTime;
    }

    /// <summary>
    /// Only ProducationTower rows set speedIncrease, so other types return -1.0f without a lookup.
    /// </summary>
    public static float GetIncreaseSpeed(FWUITowerType type, FWUITowerLevel level)
    {
        if (type == FWUITowerType.ProducationTower)
        {
            TowerKey key = new TowerKey();
            key.level = level;
            key.type = type;
            if (dicTowerRegulation.ContainsKey(key))
            {
                TowerRegulation reg = dicTowerRegulation[key];
                return reg.speedIncrease;
            }
        }
        return -1.0f;
    }

    /// <summary>
    /// Mirror of GetIncreaseSpeed: only AttackTower rows set speedAttack. TowerLevel_1 gives 0.8f
    /// and TowerLevel_2 gives 0.4f.
    /// </summary>
    public static float GetAttackSpeed(FWUITowerType type, FWUITowerLevel level)
    {
        if (type == FWUITowerType.AttackTower)
        {
            TowerKey key = new TowerKey();
            key.level = level;
            key.type = type;
            if (dicTowerRegulation.ContainsKey(key))
            {
                TowerRegulation reg = dicTowerRegulation[key];
                return reg.speedAttack;
            }
        }
        return -1.0f;
    }
    


    /// <summary>
    /// Adds four ProducationTower rows whose capacity rises 10, 30, 60, 80 while speedIncrease
    /// falls 2.4, 2.0, 1.6, 1.2.
    /// </summary>
    public static void CreatProducationTowerRegulation()
    {
        if (dicTowerRegulation == null)
        {
            dicTowerRegulation = new Dictionary<TowerKey, TowerRegulation>();
        }
        TowerRegulation tr;
        TowerKey key;
        key = new TowerKey();
        key.level = FWUITowerLevel.TowerLevel_1;
        key.type = FWUITowerType.ProducationTower;
        tr = new TowerRegulation();
        tr.towerKey = key;
        tr.constructUpLevelNeedSoldierCount = 5;
        tr.constructUpLevelNeedTime = 3.0f;
        tr.capacitySoldier = 10;
        // 120f/50f evaluates to 2.4f.
        tr.speedIncrease = (120f/50f);
        dicTowerRegulation.Add(key, tr);


        key = new TowerKey();
        key.level = FWUITowerLevel.TowerLevel_2;
        key.type = FWUITowerType.ProducationTower;
        tr = new TowerRegulation();
        tr.towerKey = key;
        tr.constructUpLevelNeedSoldierCount = 10;
        tr.constructUpLevelNeedTime = 3.0f;
        tr.capacitySoldier = 30;
        tr.speedIncrease = 2.0f;
        dicTowerRegulation.Add(key, tr);

        key = new TowerKey();
        key.level = FWUITowerLevel.TowerLevel_3;
        key.type = FWUITowerType.ProducationTower;
        tr = new TowerRegulation();
        tr.towerKey = key;
        tr.constructUpLevelNeedSoldierCount = 20;
        tr.constructUpLevelNeedTime = 7.0f;
        tr.capacitySoldier = 60;
        tr.speedIncrease = 1.6f;
        dicTowerRegulation.Add(key, tr);


        key = new TowerKey();
        key.level = FWUITowerLevel.TowerLevel_4;
        key.type = FWUITowerType.ProducationTower;
        tr = new TowerRegulation();
        tr.towerKey = key;
        // Level 4 is the last production row, so its upgrade cost and time are 0.
        tr.constructUpLevelNeedSoldierCount = 0;
        tr.constructUpLevelNeedTime = 0.0f;
        tr.capacitySoldier = 80;
        tr.speedIncrease = 1.2f;
        dicTowerRegulation.Add(key, tr);


    }



    /// <summary>
    /// Adds two AttackTower rows; neither sets speedIncrease.
    /// </summary>
    public static void CreatAttackTowerRegulation()
    {
        if (dicTowerRegulation == null)
        {
            dicTowerRegulation = new Dictionary<TowerKey, TowerRegulation>();
        }
        TowerRegulation tr;
        TowerKey key;


        key = new TowerKey();
        key.level = FWUITowerLevel.TowerLevel_1;
        key.type = FWUITowerType.AttackTower;
        tr = new TowerRegulation();
        tr.towerKey = key;
        tr.constructUpLevelNeedSoldierCount = 20;
        tr.constructUpLevelNeedTime = 5.0f;
        tr.capacitySoldier = 10;
        tr.speedAttack = 0.8f;
        dicTowerRegulation.Add(key, tr);

        key = new TowerKey();
        key.level = FWUITowerLevel.TowerLevel_2;
        key.type = FWUITowerType.AttackTower;
        tr = new TowerRegulation();
        tr.towerKey = key;
        tr.constructUpLevelNeedSoldierCount = 0;
        tr.constructUpLevelNeedTime = 5.0f;
        // Capacity 0 here means GetMaxSoldierCount returns 0 for attack level 2.
        tr.capacitySoldier = 0;
        tr.speedAttack = 0.4f;
        dicTowerRegulation.Add(key, tr);
    }


}
