// Stand-in for NGUI's NGUITools: adding a prefab copy under a parent, activating and destroying UI objects.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of prefab under parent, at the parent's origin with unit scale, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Turns the object on or off. Turning on also turns on its children when none of them is on (an object
    /// switched off as a whole, the older way), and so on down.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    private static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf) return;
        }
        foreach (Transform child in t) Activate(child);
    }

    /// <summary>Destroys the object; a GameObject leaves its parent at once, so lists of children no longer see it.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
