/*
 * Shows short fading text messages through one shared TipsLayer instance, created from a prefab
 * under the given parent. Each message fades in over 0.3 s, stays for 1 s and fades out over 1 s.
 * A different message that arrives meanwhile is queued and plays in order, while a repeat of the
 * current one restarts it. The object destroys itself once the queue is empty. Error and tip
 * messages differ only in the NGUI colour prefix placed before the text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipsLayer : MonoBehaviour
{
#region statics

    /// <summary>
    /// The single live instance; once it is destroyed, Unity's null check reports it as null, so
    /// the next show builds a new one.
    /// </summary>
    private static GameObject ObjTipsLayer_;
    #endregion
    #region members

    private string strContent_;

    public GameObject labelTipsLayer_;

    private TweenAlpha tween_;

    /// <summary>
    /// Messages waiting for the current one to fade out, oldest first; duplicates are allowed.
    /// </summary>
    private List<string> cachedCotentList_ = new List<string>();

    #endregion
    #region Method
    public static GameObject showError(string errorStr, GameObject parent, bool isShowImmediately = false)
    {
        return show(errorStr, parent, "[FFFF00FF]", isShowImmediately);
    }

    public static GameObject showError(int errorCode, GameObject parent, bool isShowImmediately = false)
    {
        string errorStr = string.Empty;
        // An unknown code or a missing table shows an empty message with only the colour prefix.
        Dictionary<int, FWHttpErrorItem> dic = ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary;
        if (dic != null && dic.ContainsKey(errorCode))
        {
            errorStr = dic[errorCode].Description;
        }
        return show(errorStr, parent, "[FFFF00FF]", isShowImmediately);
    }

    public static GameObject showTips(string content, GameObject parent, bool isShowImmediately = false)
    {
        return show(content, parent, "[7FFF00FF]", isShowImmediately);
    }

    private static GameObject show(string content, GameObject parent, string color, bool isShowImmediately = false)
    {
        if (ObjTipsLayer_ != null)
        {
            if (isShowImmediately)
            {
                ObjTipsLayer_.GetComponent<TipsLayer>().restart(color + content);
        }
            else
            {
                ObjTipsLayer_.GetComponent<TipsLayer>().checkAddOrRestart(color + content);
            }
        }
        else
        {
            ObjTipsLayer_ = NGUITools.AddChild(parent, (GameObject)Resources.Load("UI/TipsLayer/TipsLayer"));
            // Only the text is stored here; Start shows it after a 0.01 s delay.
            ObjTipsLayer_.GetComponent<TipsLayer>().content = color + content;
        }

        return ObjTipsLayer_;
    }

    /// <summary>
    /// 如果当前播放的内容和新的内容不一样则心塞等当前内容播放完。
    /// 如果当前的内容和新的内容一样则重新开始当前的播放内容
    /// </summary>
    private void checkAddOrRestart(string content)
    {
        // The comparison includes the colour prefix, so the same text shown once as a tip and once
        // as an error counts as different.
        if (content.Equals(strContent_))
        {
            restart(content);
        }
        else
        {
            cachedCotentList_.Add(content);
        }
    }
    /// <summary>
    /// 直接重新播放一条信息
    /// </summary>
    private void restart(string content)
    {
        // Stops a pending hold or next-frame fade-in, so the old timer cannot fade out the
        // restarted message early.
        StopAllCoroutines();
        strContent_ = content;
        labelTipsLayer_.GetComponent<UILabel>().text = strContent_;
        animationIn();
    }
    #endregion
    #region Coroutine

    private IEnumerator delay()
    {
        yield return new WaitForSeconds(0.01f);
        NGUITools.SetActive(labelTipsLayer_, true);
        labelTipsLayer_.GetComponent<UILabel>().text = strContent_;
        animationIn();
    }

    private IEnumerator waitForOut(float duration)
    {
        yield return new WaitForSeconds(duration);
        animationOut();
    }

    private IEnumerator animationInNextFrame()
    {
        yield return null;
        animationIn();
    }

    #endregion
    #region Animation

    private void animationIn()
    {
        tween_ = TweenAlpha.Begin(gameObject, 0.3f, 1);
        tween_.method = UITweener.Method.Linear;
        tween_.SetOnFinished(onAnimationInFinished);
    }

    private void animationOut()
    {
        tween_ = TweenAlpha.Begin(gameObject, 1f, 0);
        tween_.method = UITweener.Method.Linear;
        tween_.SetOnFinished(onAnimationOutFinished);
    }

    #endregion
    #region AnimationCallback

    private void onAnimationInFinished()
    {
        StartCoroutine(waitForOut(1f));
    }

    private void onAnimationOutFinished()
    {
        if (cachedCotentList_.Count > 0)
        {
            // The text is swapped while the layer is fully transparent, and the fade-in waits one
            // frame.
            strContent_ = cachedCotentList_[0];
            cachedCotentList_.RemoveAt(0);
            labelTipsLayer_.GetComponent<UILabel>().text = strContent_;
            StartCoroutine(animationInNextFrame());
        }
        else
        {
            NGUITools.Destroy(gameObject);
        }
    }

    #endregion
    #region performance



    public string content
    {
        get { return strContent_; }
        set { strContent_ = value; }
    }
    #endregion
    #region unity
    void Start()
    {
        StartCoroutine(delay());
    }

    void Update()
    {

    }
    #endregion
}
