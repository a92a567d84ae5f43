// Stand-in for NGUI's UIWidget: colour, alpha, size and depth of a UI element (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    private Color mColor = Color.white;
    private int mWidth = 100;
    private int mHeight = 100;
    private int mDepth = 0;

    /// <summary>When set, a BoxCollider on the object follows the widget's size.</summary>
    public bool autoResizeBoxCollider = false;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = Mathf.Clamp01(value); }
    }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (autoResizeBoxCollider)
        {
            BoxCollider box = GetComponent<BoxCollider>();
            if (box != null) box.size = new Vector3(w, h, box.size.z);
        }
    }

    /// <summary>Places the widget (pivot at its centre) over the rectangle whose lower left corner is x, y in the parent's space.</summary>
    public void SetRect(float x, float y, float w, float h)
    {
        transform.localPosition = new Vector3(Mathf.RoundToInt(x + w * 0.5f), Mathf.RoundToInt(y + h * 0.5f), transform.localPosition.z);
        SetDimensions(Mathf.RoundToInt(w), Mathf.RoundToInt(h));
    }

    /// <summary>Would snap the widget to its art's native pixel size; there is no art, so it keeps its size.</summary>
    public virtual void MakePixelPerfect()
    {
    }
}
