/*
 * Requirement records for buildings: a stage condition of coins and PvP level, and a level
 * condition that adds a PvE level and material items.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct FWBuildingStageCondition
{
    public int Coin;
    public int PvpLevel;
    public FWBuildingStageCondition( int coin,int level)
    {
        Coin = coin;
        PvpLevel = level;
    }
}

[Serializable]
public class FWBuildingLevelCondition
{
    public int Coin;
    public int PveLevel;
    public int PvpLevel;
    public List<PackageBagItem> MaterialNeed=new List<PackageBagItem>();
    public FWBuildingLevelCondition( int ncoin,int nPveLevel,int nPvpLevel,List<PackageBagItem>nMaterialNeed)
    {
        Coin = ncoin;
        PveLevel = nPveLevel;
        PvpLevel = nPvpLevel;
        // Stores the caller's list reference in place of the initial empty list, so a null
        // argument leaves MaterialNeed null.
        MaterialNeed = nMaterialNeed;
    }
}
