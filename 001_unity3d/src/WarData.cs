using System;
using System.Collections.Generic;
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

/// <summary>
/// A map of a match as the game uses it: size, towers and obstacles, read from the protocol's map.
/// </summary>
public class Map
{
    public Map(FWProtoPackage.Map mapInfo)
    {
        width = mapInfo.width;
        height = mapInfo.height;
        towerList = new List<FWTower_Static>();
        foreach (FWProtoPackage.TowerData towerData in mapInfo.towerDatas)
        {
            towerList.Add(new FWTower_Static(towerData));
        }
        colliderList = new List<ColliderInfo>();
        foreach (FWProtoPackage.Collider collider in mapInfo.colliders)
        {
            colliderList.Add(new ColliderInfo
            {
                colliderType = (FWColliderType)collider.colliderType,
                position = ToVector3(collider.position),
                center = ToVector3(collider.center),
                size = ToVector3(collider.size),
                rotation = ToVector3(collider.rotation),
                radius = collider.radius,
                height = collider.height
            });
        }
    }

    public int width { get; private set; }
    public int height { get; private set; }
    public List<FWTower_Static> towerList { get; private set; }
    public List<ColliderInfo> colliderList { get; private set; }

    private static Vector3 ToVector3(FWProtoPackage.Vector3D vector)
    {
        return vector == null ? Vector3.zero : new Vector3(vector.x, vector.y, vector.z);
    }
}
