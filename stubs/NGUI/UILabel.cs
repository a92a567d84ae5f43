// Stand-in for NGUI's UILabel: a widget showing text (with [url=...] links), and its shadow/outline effect settings.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    private string mText = "";
    private Effect mEffectStyle = Effect.None;
    private Color mEffectColor = Color.black;
    private Vector2 mEffectDistance = new Vector2(1f, 1f);

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public Vector2 effectDistance
    {
        get { return mEffectDistance; }
        set { mEffectDistance = value; }
    }

    /// <summary>
    /// The url of the [url=...] link under a world point, or null. The printed text (markup removed) is taken as
    /// one line of equal-width characters spread over the label's width around its centre.
    /// </summary>
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        StringBuilder printed = new StringBuilder();
        List<string> urlOfChar = new List<string>();
        string url = null;
        string s = mText;
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '[')
            {
                int close = s.IndexOf(']', i);
                if (close > i)
                {
                    string tag = s.Substring(i + 1, close - i - 1);
                    if (tag.StartsWith("url=")) { url = tag.Substring(4); i = close; continue; }
                    if (tag == "/url") { url = null; i = close; continue; }
                    if (IsMarkup(tag)) { i = close; continue; }
                }
            }
            printed.Append(s[i]);
            urlOfChar.Add(url);
        }
        if (printed.Length == 0 || width <= 0) return null;
        Vector3 local = transform.InverseTransformPoint(worldPos);
        float across = (local.x + width * 0.5f) / width;
        if (across < 0f || across >= 1f || Mathf.Abs(local.y) > height * 0.5f) return null;
        return urlOfChar[(int)(across * printed.Length)];
    }

    // Colour ([rrggbb], [-]) and style ([b], [i], [u], [s], [sub], [sup] and their closings) tags print nothing.
    private static bool IsMarkup(string tag)
    {
        if (tag == "-") return true;
        string t = tag.StartsWith("/") ? tag.Substring(1) : tag;
        if (t == "b" || t == "i" || t == "u" || t == "s" || t == "sub" || t == "sup") return true;
        if (tag.Length != 6 && tag.Length != 8) return false;
        foreach (char c in tag)
        {
            if (!System.Uri.IsHexDigit(c)) return false;
        }
        return true;
    }
}
