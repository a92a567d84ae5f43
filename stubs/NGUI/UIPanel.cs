// Stand-in for NGUI's UIPanel: the alpha and draw depth of a group of widgets.
using UnityEngine;

public class UIPanel : UIRect
{
    private float mAlpha = 1f;
    private int mDepth = 0;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>Would rebuild the panel's draw calls; nothing is drawn, so there is nothing to rebuild.</summary>
    public void Refresh()
    {
    }
}
