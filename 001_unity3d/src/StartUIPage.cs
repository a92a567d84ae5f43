/*
 * Start page that on Start finds NGUIAnchor and scales the background and logo by a zoom factor
 * based on screen height. It moves the logo to a scaled position. It wires the PVE and PVP buttons
 * to a handler that matches on object name and forwards StartPageEvent values to UIManager.
 * LockedUI switches both buttons off or on. DestroySelf removes them and then the page object.
 */
using System;
using UnityEngine;

public class StartUIPage : UIPageBase 
{
    // 主界面GameObj
    GameObject _mainUIObj;
    // pve按钮
    GameObject _pveButton;
    // pvp按钮
    GameObject _pvpButton;
    // 设置按钮
    GameObject _settingsButton;
    // 栓1图片
    GameObject _shackle1Sprite;
    // 栓2图片
    GameObject _shackle2Sprite;
    // 栓3图片
    GameObject _shackle3Sprite;
    // 栓4图片
    GameObject _shackle4Sprite;
    // 背景图
    GameObject _bgSprite;
    // logo图
    GameObject _logoSprite;

    // 构造
    public StartUIPage() { }

    void Start() 
    {
        _mainUIObj = UnityEngine.GameObject.Find("NGUIAnchor");

        // The zoom multiplies the screen scale by the ratio of the standard UI height to the
        // actual screen height, so a taller screen gives smaller sprites.
        float zoomScale = AdjustScreenHandler.ScreenScale * (UIManager._UIHeightStandard / Screen.height * 1f);
        float widthScale = UIManager.GetInstance().GetWidthScale();

        Logs.AddLog(this, "zoomScale:" + zoomScale);

        _bgSprite = transform.gameObject.transform.FindChild("BgSprite").gameObject;
        _logoSprite = transform.gameObject.transform.FindChild("LogoSprite").gameObject;

        // Only x and y are scaled; z is left as it was.
        _bgSprite.transform.localScale = new Vector3(_bgSprite.transform.localScale.x * zoomScale ,_bgSprite.transform.localScale.y * zoomScale,_bgSprite.transform.localScale.z);
        _logoSprite.transform.localScale = new Vector3(_logoSprite.transform.localScale.x * zoomScale,_logoSprite.transform.localScale.y * zoomScale, _logoSprite.transform.localScale.z);

        _logoSprite.transform.localPosition = new Vector3(UIManager.GetInstance().GetScalePosX(_logoSprite.transform.localPosition.x), UIManager.GetInstance().GetScalePosY(_logoSprite.transform.localPosition.y), _logoSprite.transform.localPosition.z);

        _pveButton = transform.gameObject.transform.FindChild("PVEButton").gameObject;
        _pvpButton = transform.gameObject.transform.FindChild("PVPButton").gameObject;
        // Only the PVE and PVP buttons get click handlers and wider touch areas below.
        _settingsButton = transform.gameObject.transform.FindChild("SettingsButton").gameObject;

        UIButton button = _pveButton.GetComponent<UIButton>();
        // EventDelegate.Add appends to the button's onClick list; the lambda reads the field at
        // click time.
        EventDelegate.Add(button.onClick, () => { HandleEvent(_pveButton);});

        button = _pvpButton.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, () => { HandleEvent(_pvpButton);});

        AdjustButtonTouchRect();
    }

    /// <summary>
    /// 调整按钮的响应区域，原则上不能低于40*40px。
    /// </summary>
    void AdjustButtonTouchRect()
    {
        UITools.AdjustButtonTouchRect(_pveButton);
        UITools.AdjustButtonTouchRect(_pvpButton);
    }

    /// <summary>
    /// 锁定PVP与PVE按钮
    /// </summary>
    /// <param name="bLock"></param>
    public override void LockedUI(bool bLock)
    {
        // Locking disables both buttons, and unlocking enables them.
        SetButtonState(!bLock);
    }

    /// <summary>
    /// 根据判断设置是否激活
    /// </summary>
    /// <param name="bTrue"></param>
    public void SetButtonState(bool bTrue)
    {
        // The null checks let this run before Start has found the buttons or after DestroySelf has
        // cleared them.
        if (_pveButton != null)
            _pveButton.GetComponent<UIButton>().isEnabled = bTrue;
        if (_pvpButton != null)
            _pvpButton.GetComponent<UIButton>().isEnabled = bTrue;
    }

    //销毁自己
    public override void DestroySelf()
    {
        Logs.AddLog(this, "StartPage DestroySelf");
        if (_pveButton != null)
        {
            GameObject.Destroy(_pveButton);
            _pveButton = null;
        }
        if (_pvpButton != null)
        {
            GameObject.Destroy(_pvpButton);
            _pvpButton = null;
        }

        GameObject.Destroy(gameObject);
    }

    private void HandleEvent(GameObject button)
    {
        // The PVE test is a separate if from the PVP/Settings chain; the names differ, so at most
        // one event is sent per click.
        if (button.name.Equals("PVEButton"))
        {
            UIManager.GetInstance().HandleStartPageEvent(StartPageEvent.GotoPVE);
        }
        if (button.name.Equals("PVPButton"))
        {
            UIManager.GetInstance().HandleStartPageEvent(StartPageEvent.GotoPVP);
        }
        else if (button.name.Equals("SettingsButton"))
        {
            UIManager.GetInstance().HandleStartPageEvent(StartPageEvent.Settings);
        }
    }
}
