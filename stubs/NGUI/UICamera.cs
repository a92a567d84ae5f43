// Stand-in for NGUI's UICamera: delivers touches to UI objects. Click(go) is what a tap on go does: OnPress(true),
// OnPress(false) and OnClick sent to the object's scripts (UIEventListener, UIButton, UIToggle, the game's own),
// then a FingerGestures tap at the object's world point (a battle object's world point is its screen point).
// A UI object under a covering layer is not reached: the tap lands on the front-most collider, as in Unity.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The world point of the last touch.</summary>
    public static Vector3 lastWorldPosition = Vector3.zero;

    /// <summary>
    /// Taps go, as the host's click command and tests do. An inactive object, one whose collider is off or one
    /// whose UIButton is disabled is not hit, so it receives nothing; nor is one that CoveredBy finds covered.
    /// </summary>
    public static void Click(GameObject go)
    {
        if (!CanBeHit(go) || CoveredBy(go) != null) return;
        lastWorldPosition = go.transform.position;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        if (!CanBeHit(go)) return;
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (!CanBeHit(go)) return;
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        FingerGestures.Tap(lastWorldPosition);
    }

    /// <summary>
    /// The enabled collider in front of UI object go, if any: one of a panel of higher depth than go's, not on go
    /// or above it, whose box holds go's point. A UI object is one under a UIRoot; with no UIPanel above it, it
    /// belongs to the root's panel, depth 0. Objects outside the UI are never covered and cover nothing.
    /// </summary>
    public static Collider CoveredBy(GameObject go)
    {
        int depth, front;
        if (go == null || !PanelDepth(go.transform, out depth)) return null;
        Vector3 p = go.transform.position;
        foreach (Collider c in Object.FindObjectsOfType<Collider>())
        {
            if (!c.enabled || !PanelDepth(c.transform, out front) || front <= depth || IsAbove(c.transform, go.transform)) continue;
            Bounds b = c.bounds;
            if (Mathf.Abs(p.x - b.center.x) <= b.size.x / 2f && Mathf.Abs(p.y - b.center.y) <= b.size.y / 2f) return c;
        }
        return null;
    }

    private static bool IsAbove(Transform above, Transform t)
    {
        for (; t != null; t = t.parent)
            if (t == above) return true;
        return false;
    }

    // The depth of the nearest UIPanel above t (0 with none); false when t is not under a UIRoot.
    private static bool PanelDepth(Transform t, out int depth)
    {
        depth = 0;
        bool panelFound = false;
        for (; t != null; t = t.parent)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null && !panelFound)
            {
                depth = panel.depth;
                panelFound = true;
            }
            if (t.GetComponent<UIRoot>() != null) return true;
        }
        return false;
    }

    private static bool CanBeHit(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        UIButton button = go.GetComponent<UIButton>();
        return button == null || button.isEnabled;
    }
}
