// Stand-in for NGUI's UICenterOnChild: scrolls the enclosing scroll view so that the child nearest its centre sits at the centre.
using UnityEngine;

/// <summary>
/// Moves the scroll view at once onto the nearest active child; NGUI's version springs there
/// gradually.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public void Recenter()
    {
        UIScrollView view = null;
        for (Transform t = transform; t != null && view == null; t = t.parent) view = t.GetComponent<UIScrollView>();
        if (view == null) return;
        Transform space = view.transform.parent;
        Vector3 center = view.StartPosition;
        Vector3 best = Vector3.zero;
        float bestDistance = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            Vector3 p = space != null ? space.InverseTransformPoint(child.position) : child.position;
            Vector3 offset = new Vector3(p.x - center.x, p.y - center.y, 0f);
            if (offset.sqrMagnitude < bestDistance)
            {
                bestDistance = offset.sqrMagnitude;
                best = offset;
            }
        }
        if (bestDistance < float.MaxValue) view.MoveRelative(-best);
    }
}
