/*
 * A lazily created singleton that passes obstacle creation and clearing on to a MapManager
 * component, which it makes on demand.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds and clears the obstacles of the current map through one MapManager.
/// </summary>
public class CollidersManager
{
    private static CollidersManager instance;
    private MapManager mapManager;

    private CollidersManager() { }

    public static CollidersManager GetInstance()
    {
        if (instance == null)
        {
            instance = new CollidersManager();
        }
        return instance;
    }

    /// <summary>
    /// Unity's null test is also true for a destroyed component, so if the MapManager object is
    /// gone (for example after a scene load), the next create or clear call builds a new one.
    /// </summary>
    private MapManager GetMapManager()
    {
        if (mapManager == null)
        {
            mapManager = new GameObject("MapManager").AddComponent<MapManager>();
        }
        return mapManager;
    }

    public void CreateColliders(List<ColliderInfo> colliders)
    {
        GetMapManager().CreateColliders(colliders);
    }

    public void ClearColliders()
    {
        GetMapManager().ClearColliders();
    }
}
