// Stand-in for NGUI's UIGrid: lays its children out in cells, row by row (or column by column), in the order its sorting gives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    /// <summary>Cells per row (or column); 0 puts them all on one line.</summary>
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = false;
    [NonSerialized] public Comparison<Transform> onCustomSort;

    [NonSerialized] private bool mReposition;

    /// <summary>Set to lay the children out again on the next update.</summary>
    public bool repositionNow
    {
        get { return mReposition; }
        set { if (value) mReposition = true; }
    }

    private void Start() { Reposition(); }

    private void Update()
    {
        if (mReposition) Reposition();
    }

    /// <summary>The children (active ones only with hideInactive), in layout order.</summary>
    public BetterList<Transform> GetChildList()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
        }
        Comparison<Transform> order = null;
        switch (sorting)
        {
            case Sorting.Alphabetic: order = (a, b) => string.CompareOrdinal(a.name, b.name); break;
            case Sorting.Horizontal: order = (a, b) => a.localPosition.x.CompareTo(b.localPosition.x); break;
            case Sorting.Vertical: order = (a, b) => b.localPosition.y.CompareTo(a.localPosition.y); break;
            case Sorting.Custom: order = onCustomSort; break;
        }
        if (order != null) children = children.OrderBy(t => t, Comparer<Transform>.Create(order)).ToList();
        BetterList<Transform> result = new BetterList<Transform>();
        foreach (Transform child in children) result.Add(child);
        return result;
    }

    public void Reposition()
    {
        mReposition = false;
        BetterList<Transform> children = GetChildList();
        int x = 0, y = 0;
        for (int i = 0; i < children.size; i++)
        {
            Transform t = children[i];
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
