// Stand-in for NGUI's UIProgressBar and UISlider: a 0..1 value, and an alpha that fades the bar's widgets.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;

    private float mValue = 1f;
    private float mAlpha = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }

    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = value;
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
        }
    }
}

public class UISlider : UIProgressBar
{
}
