using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The drag arrow of a faction, drawn from a tower towards the dispatch target; one arrow per
/// faction is made from Game/Prefab/CursorArrow_&lt;faction&gt; and reused.
/// </summary>
public static class CursorArrowHandle
{
    private static readonly Dictionary<FWUIFactionColor, GameObject> arrows = new Dictionary<FWUIFactionColor, GameObject>();

    public static GameObject GetArrowObject(FWUIFactionColor faction)
    {
        GameObject arrow;
        if (!arrows.TryGetValue(faction, out arrow) || arrow == null)
        {
            Object prefab = Resources.Load("Game/Prefab/CursorArrow_" + faction);
            arrow = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("CursorArrow_" + faction);
            arrows[faction] = arrow;
        }
        return arrow;
    }
}
