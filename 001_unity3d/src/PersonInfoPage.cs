/*
 * Page that caches the current user data on Start and finds its PersonInfoButton and CloseButton
 * children. Both clicks go to one handler that dispatches by object name, and both touch areas are
 * widened. Close sends PersonInfoPageEvent.Back to UIManager, and the end of this page's animation
 * unlocks the main menu. DestroySelf destroys the children it holds and then its own GameObject.
 */
using System;
using UnityEngine;

/// <summary>
/// 个人信息页面
/// </summary>
public class PersonInfoPage : UIPageBase 
{
    //个人信息按钮
    GameObject _personInfoButton;
    //关闭按钮
    GameObject _closeButton;
    //个人信息面板
    GameObject _personInfoWindow;
    //用户数据
    FWUIUserData _userData;

    /// <summary>
    /// 构造方法
    /// </summary>
    public PersonInfoPage()
    {

    }

    /// <summary>
    /// 开始
    /// </summary>
    void Start() 
    {
        // Read once at Start; HasUserData only reports whether this cached value was non-null.
        _userData = FWUserManager.GetInstance().GetUserData();
        _personInfoButton = transform.gameObject.transform.FindChild("PersonInfoButton").gameObject;
        _closeButton = transform.gameObject.transform.FindChild("CloseButton").gameObject;

        // Both buttons share one handler that tells them apart by GameObject name, so the child
        // names looked up above must stay as they are.
        UIEventListener.Get(_personInfoButton).onClick = HandleEvent;
        UIEventListener.Get(_closeButton).onClick = HandleEvent;

        AdjustButtonTouchRect();

    }

    /// <summary>
    /// 调整按钮的响应区域，原则上不能低于40*40px。
    /// </summary>
    void AdjustButtonTouchRect()
    {
        UITools.AdjustButtonTouchRect(_personInfoButton);
        UITools.AdjustButtonTouchRect(_closeButton);
    }

    /// <summary>
    /// 动画播放完毕回调
    /// </summary>
    public override void AnimationComplete()
    {
        // The main menu page is unlocked only after this page's animation has finished.
        UIManager.GetInstance().LockedUIforType(UIPageType.MainMenu, false);
    }

    /// <summary>
    /// 锁定按钮
    /// </summary>
    /// <param name="bLock"></param>
    public override void LockedUI(bool bLock)
    {
    }

    //销毁自己
    public override void DestroySelf()
    {
        Logs.AddLog(this, "DestroySelf");

        if (_personInfoWindow != null)
        {
            GameObject.Destroy(_personInfoWindow);
            _personInfoWindow = null;
        }
        if (_personInfoButton != null)
        {
            GameObject.Destroy(_personInfoButton);
            _personInfoButton = null;
        }
        if (_closeButton != null)
        {
            GameObject.Destroy(_closeButton);
            _closeButton = null;
        }

        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 处理事件
    /// </summary>
    /// <param name="button"></param>
    private void HandleEvent(GameObject button)
    {
        // A press on PersonInfoButton is matched but does nothing.
        if (button.name.Equals("PersonInfoButton"))
        {
        }
        if (button.name.Equals("CloseButton"))
        {
            UIManager.GetInstance().HandlePersonInfoPageEvent(PersonInfoPageEvent.Back);
        }
    }

    private bool HasUserData()
    {
        if (_userData != null)
            return true;

        return false;
    }
}
