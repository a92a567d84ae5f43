using System;
using UnityEngine;

// Small data objects of the battle scene.

public static class FWUIDefine
{
    public const int INVALID_ID = -1;
}

/// <summary>
/// Key of GameRegulation's tower rules; a value type, so equal type and level find the same rule.
/// </summary>
public struct TowerKey
{
    public FWUITowerType type;
    public FWUITowerLevel level;
}

/// <summary>
/// The client's rule for one tower type and level.
/// </summary>
public class TowerRegulation
{
    public TowerKey towerKey;
    public int constructUpLevelNeedSoldierCount;
    public float constructUpLevelNeedTime;
    public int capacitySoldier;
    public float speedAttack;
    public float speedIncrease;
}

/// <summary>
/// An obstacle collider of a map, in engine coordinates.
/// </summary>
public class ColliderInfo
{
    public FWColliderType colliderType;
    public Vector3 position;
    public Vector3 center;
    public Vector3 size;
    public Vector3 rotation;
    public float radius;
    public float height;
}

public class FWCircle
{
    public Vector3 center;
    public int radius;

    public FWCircle(Vector3 center, int radius)
    {
        this.center = center;
        this.radius = radius;
    }
}

public class FWSplitingInfo
{
    public float Length;
    public float distanceToCircleBound;
}

[Serializable]
public class Vector3Serializer
{
    public float x;
    public float y;
    public float z;
}

public class UILoseStuff
{
    public int id;
    public int num;
    public int winOrLose;
}

/// <summary>
/// Result of a PVP match, broadcast for the daily tasks.
/// </summary>
public class DailyTask_EventType_PVPComplete
{
    public FWUIGameType type;
    public FWUIGameMode mode;
    public FWUIGameTeamMode teamMode;
    public bool resultWin;
    public bool bStreakWin;
}
