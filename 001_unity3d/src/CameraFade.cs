/*
 * Draws a full-screen texture over the view with an alpha that moves from a start value to an end
 * value over a set time, then reports the end through a callback. FadeIn or FadeOut store the two
 * alphas, the length, the texture and a Hashtable, and set fading. Update then advances the alpha
 * each frame and OnGUI draws with it. Both act only while fading is set, the type isn't Normal, a
 * texture exists and the length is above zero.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 镜头渐入渐出
/// </summary>
public class CameraFade : MonoBehaviour
{
    /// <summary>
    /// Normal marks that no fade is in progress; Update sets the type back to Normal when a fade
    /// ends.
    /// </summary>
    private enum FadeType
    {
        Normal,
        FadeIn,
        FadeOut,
    }

    private FadeType fadeType = FadeType.Normal;

    /// <summary>
    /// While true, a second FadeIn call returns at once. Only Update clears it, when the target
    /// alpha is reached.
    /// </summary>
    private bool fading = false;

    private float targetAmount = 0; // 执行渐变的透明度最终数值
    private float fromAmount = 0;
    /// <summary>
    /// Alpha is Lerp(from, to, elapsed/time). With from 1, to 0 and time 2 s, alpha is 0.75
    /// at 0.5 s. The fade ends once alpha is within 0.01 of this value.
    /// </summary>
    private float toAmount = 0;
    private float time = 0;          // 设定的渐入渐出时间
    private float timeCounter = 0;   // 记录时间进度的计数器

    public delegate void OnFadeInComplete(Hashtable _params);
    public delegate void OnFadeOutComplete(Hashtable _params); 
    public OnFadeInComplete FadeInComplete { get; set; }
    public OnFadeOutComplete FadeOutComplete { get; set; }

    public Texture2D fadeTexture = null;    // 渐变的贴图
    /// <summary>
    /// Set once in Awake to the full screen size at that moment.
    /// </summary>
    private Rect m_Rect;                    // 渐变区域
    private Color m_Color;                  // 渐变色彩
    private Hashtable _params;

    void Awake()
    {
        // 本次渐入渐出时的相关数据
        m_Rect = new Rect(0, 0, Screen.width, Screen.height);
        fading = false;
        timeCounter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // 当处于渐入渐出过程中
        if (fading && fadeType != FadeType.Normal && fadeTexture != null && time > 0)
        {
            // 把色彩的透明度值设置在当前时间与总时间的比值上
            m_Color.a = Mathf.Lerp(fromAmount, toAmount, timeCounter/time);

            // 累计计数器时间
            timeCounter += Time.deltaTime;

            // 如果当前值被更新为接近目标值
            if (Mathf.Abs(m_Color.a - toAmount) <= 0.01f)
            {
                // 设置为确切的值
                m_Color.a = toAmount;

                // 结束本次渐变流程
                fading = false;

                // Before the callback runs, fading is already false and fadeType goes back to
                // Normal here, so a callback can start the next fade at once. The stored Hashtable
                // is passed on unchanged.
                if (fadeType == FadeType.FadeIn)
                {
                    fadeType = FadeType.Normal;
                    FadeInComplete(_params);
                }
                else if (fadeType == FadeType.FadeOut)
                {
                    fadeType = FadeType.Normal;
                    FadeOutComplete(_params);
                }
            }
        }
    }

    /// <summary>
    /// A GUI.depth of -100 puts this draw in front of GUI drawn at a higher depth. GUI.color tints
    /// the texture, so the alpha computed in Update sets how much of the view is covered.
    /// </summary>
    void OnGUI()
    {
        // 如果当前处于渐变过程中
        if (fading && fadeType != FadeType.Normal && fadeTexture != null && time > 0)
        {
            // 将深度调整到最前，防止被3DGUI遮挡
            GUI.depth = -100;
            // 将GUI的色彩上色
            GUI.color = m_Color;
            // 用设定好区域、图片、色彩绘制
            GUI.DrawTexture(m_Rect, fadeTexture);
        }
    }

    /// <summary>
    /// 镜头逐渐淡入
    /// </summary>
    /// <param name="fadeTexture">用来做过渡的贴图</param>
    /// <param name="fadeLength">渐变时间长度</param>
    /// <param name="from">起始时贴图覆盖的力度</param>
    /// <param name="to">结束时贴图覆盖的力度</param>
    public void FadeIn(Texture2D fadeTexture, float fadeLength, float from, float to, Hashtable _params)
    {
        if (fading)
        {
            Debug.Log("Error! Camera is Fading Now! ");
            return;
        }

        // With no texture, the call goes to the Color overload with white, which builds a white
        // texture to draw.
        if (null == fadeTexture)
        {
            FadeIn(Color.white, fadeLength, from, to, _params);
            return;
        }

        fading = true;
        fadeType = FadeType.FadeIn;
        fromAmount = from;
        toAmount = to;
        time = fadeLength;
        timeCounter = 0;
        // A white tint leaves the texture's own colors as they are, so only the alpha changes.
        m_Color = Color.white;  // 颜色为白色
        this.fadeTexture = fadeTexture;
        this._params = _params;
    }

    /// <summary>
    /// 镜头逐渐淡入
    /// </summary>
    /// <param name="color">用来做过渡的颜色块的颜色</param>
    /// <param name="fadeLength">渐变时间长度</param>
    /// <param name="from">起始时贴图覆盖的力度</param>
    /// <param name="to">结束时贴图覆盖的力度</param>
    public void FadeIn(Color color, float fadeLength, float from, float to, Hashtable _params)
    {
        if (fading)
        {
            Debug.Log("Error! Camera is Fading Now! ");
            return;
        }

        fading = true;
        fadeType = FadeType.FadeIn;
        fromAmount = from;
        toAmount = to;
        time = fadeLength;
        timeCounter = 0;
        m_Color = color;

        // OnGUI stretches this 1x1 texture filled with the color over the whole screen rect; Apply
        // uploads the pixel.
        fadeTexture = new Texture2D(1, 1);
        fadeTexture.SetPixel(0, 0, color);
        fadeTexture.Apply();
        this._params = _params;
    }

    public void FadeOut(float fadeLength, float from, float to, Hashtable _params)
    {
        // Keeps the current fadeTexture and m_Color. It has no fading check, so it overwrites the
        // values of a fade that is already running.
        fading = true;
        fadeType = FadeType.FadeOut;
        fromAmount = from;
        toAmount = to;
        time = fadeLength;
        timeCounter = 0;
        this._params = _params;
    }
}
