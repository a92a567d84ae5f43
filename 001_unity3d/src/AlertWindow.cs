/*
 * Shows a modal alert whose message, title and button sprites are chosen by its AlertWindowType
 * and, for BuyProps, by strInfo. Callers set type, and manager or strInfo if needed, before Unity
 * runs Start. Start caches the child objects, wires both buttons to HandleEvent and calls
 * RefreshInfo once to render the text, sprites and timer. Clicking a button broadcasts
 * U2U_CompleteAlert through Messenger with Accept or Refuse. The PowerIsNull type instead hides
 * both buttons, counts down three seconds in AutoClosing and then reports Refuse to UIManager.
 * DestroySelf tears down the cached children and the window object.
 */
using UnityEngine;

public class AlertWindow : UIPageBase
{

    /// <summary>
    /// Raised only in the fall-through path of HandleEvent, which clicks on AcceptButton or
    /// RefuseButton never reach.
    /// </summary>
    public event CompleteAlert eventCompleteAlert;                               // 回调事件

    private GameObject _manager;                                                    // 管理对象
    private string _strInfo;                                                        // 窗口内部信息

    private GameObject _acceptButton;                                               // 确认按钮
    private GameObject _refuseButton;                                              // 取消按钮
    private GameObject _infoLabel;                                                  // 消息内部文本
    private GameObject _tipsLabel;                                                  // 提示性文字,会自动关闭的消息框才会出现

    /// <summary>
    /// Title label; only PVPSurrender rewrites its text.
    /// </summary>
    private GameObject _titleWord;

    private AlertWindowType _type;                                                  // 消息框类型
    /// <summary>
    /// Set to 3 for PowerIsNull and decremented once per AutoClosing call until it reaches 0.
    /// </summary>
    private int _timeCounter;                                                        // 自动关闭记时


    /// <summary>
    /// Receives a CompleteAlert message through SendMessage in the same fall-through path as
    /// eventCompleteAlert.
    /// </summary>
    public GameObject manager
    {
        get
        {
            return _manager;
        }
        set
        {
            _manager = value;
        }
    }

    /// <summary>
    /// Read only for BuyProps, where a non-empty value replaces the placeholder message.
    /// </summary>
    public string strInfo
    {
        get
        {
            return _strInfo;
        }
        set
        {
            _strInfo = value;
        }
    }


    /// <summary>
    /// Each named child must exist, since FindChild returns null and .gameObject on it throws.
    /// RefreshInfo is called here and nowhere else, so later changes to type or strInfo do not
    /// update the window.
    /// </summary>
    void Start()
    {
        GameObject textInfos = this.gameObject.transform.FindChild("TitleObject").gameObject;
        _titleWord = this.gameObject.transform.FindChild("TitleLabel").gameObject;
        _acceptButton = this.gameObject.transform.FindChild("AcceptButton").gameObject;
        _refuseButton = this.gameObject.transform.FindChild("RefuseButton").gameObject;
        _infoLabel = this.gameObject.transform.FindChild("InfoLabel").gameObject;
        _tipsLabel = this.gameObject.transform.FindChild("TipsLabel").gameObject;
        // Both buttons share one handler, which tells them apart by GameObject name.
        UIEventListener.Get(_acceptButton).onClick = HandleEvent;
        UIEventListener.Get(_refuseButton).onClick = HandleEvent;
        RefreshInfo();
        AdjustButtonTouchRect();
    }

    private void AdjustButtonTouchRect()
    {
        UITools.AdjustButtonTouchRect(_acceptButton);
        UITools.AdjustButtonTouchRect(_refuseButton);
    }


    public AlertWindowType type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }

    /// <summary>
    /// InvokeRepeating calls this every second, starting at t=0. With the counter at 3, the label
    /// reads 3s, 2s and 1s at t=0, 1 and 2. At t=3 the counter is 0, so the repeat is cancelled and
    /// UIManager receives Refuse for this type.
    /// </summary>
    private void AutoClosing()
    {
        if (_timeCounter > 0)
        {
            if (_tipsLabel != null)
            {
                _tipsLabel.GetComponent<UILabel>().text = _timeCounter.ToString() + "s后自动关闭";
            }
            _timeCounter -= 1;
        }
        else
        {
            this.CancelInvoke("AutoClosing");
            UIManager.GetInstance().HandleAlertWindowEvent(AlertWindowEvent.Refuse, _type);
        }
    }

    // 根据类型配置相应的按钮
    private void RefreshInfo()
    {
        if (_infoLabel != null)
        {
            // The [ECD69A] prefix is an NGUI color tag applied to the message returned by GetInfo.
            _infoLabel.GetComponent<UILabel>().text = ("[ECD69A]" + GetInfo());
        }

        // Types without a case here keep the prefab's button sprites and only get their message
        // text.
        switch (_type)
        {
            case AlertWindowType.PowerIsNull:
                {
                    if (_acceptButton != null)
                    {
                        _acceptButton.SetActive(false);
                    }
                    if (_refuseButton != null)
                    {
                        _refuseButton.SetActive(false);
                    }

                    if (_tipsLabel != null)
                    {
                        _tipsLabel.SetActive(true);
                    }
                    _timeCounter = 3;
                    this.InvokeRepeating("AutoClosing", 0, 1);
                }
                break;
            case AlertWindowType.PVPLimit:
            case AlertWindowType.PVPSurrender:
                {
                    // PVPLimit shares the Yes/No sprites but keeps the prefab's title text.
                    if (type == AlertWindowType.PVPSurrender && _titleWord != null)
                    {
                        _titleWord.GetComponent<UILabel>().text = "[FEB729]投降";
                    }
                    if (_acceptButton != null)
                    {
                        SetButtonSpriteforName(_acceptButton, "UI_Button_Prompt_Yes_Up", "UI_Button_Prompt_Yes_Down");
                    }
                    if (_refuseButton != null)
                    {
                        SetButtonSpriteforName(_refuseButton, "UI_Button_Prompt_No_Up", "UI_Button_Prompt_No_Down");
                    }
                }
                break;
            case AlertWindowType.BuyPower:
            case AlertWindowType.NetWorkError:
            case AlertWindowType.BuyProps:
                {
                    if (_acceptButton != null)
                    {
                        SetButtonSpriteforName(_acceptButton, "UI_Button_Prompt_Determine_Up", "UI_Button_Prompt_Determine_Down");
                    }
                    if (_refuseButton != null)
                    {
                        SetButtonSpriteforName(_refuseButton, "UI_Button_Prompt_Cancel_Up", "UI_Button_Prompt_Cancel_Down");
                    }

                }
                break;
        }
    }


    /// <summary>
    /// Expects a Background child and a UIButton on the button. Normal, hover and disabled states
    /// all use strNormalName, so only pressing changes the look. The Background sprite is also set
    /// directly to the normal image.
    /// </summary>
    private void SetButtonSpriteforName(GameObject button, string strNormalName, string strPressedName)
    {
        GameObject bk = button.transform.FindChild("Background").gameObject;
        if (bk != null)
        {
            bk.GetComponent<UISprite>().spriteName = strNormalName;
        }
        button.GetComponent<UIButton>().normalSprite = strNormalName;
        button.GetComponent<UIButton>().hoverSprite = strNormalName;
        button.GetComponent<UIButton>().pressedSprite = strPressedName;
        button.GetComponent<UIButton>().disabledSprite = strNormalName;
    }

    // 根据类型得到相应的消息
    private string GetInfo()
    {
        switch (_type)
        {
            case AlertWindowType.PowerIsNull:
                return "没有体力了噢！";

            case AlertWindowType.BuyPower:
                return "确定花费200金币购买一个体力吗？";

            case AlertWindowType.PVPLimit:
                return "通关战役可获得更多装备、金币、经验等丰厚奖励......\n主人是否先去完成战役？";

            case AlertWindowType.NetWorkError:
                return "啊哦，网络貌似出问题鸟，请稍后再试。";

            case AlertWindowType.PVPSurrender:
                return "投降会提前结束该场战斗";
            case AlertWindowType.BuyProps:
                // An empty or null strInfo falls back to a fixed placeholder message.
                if (string.IsNullOrEmpty(_strInfo))
                {
                    return "确认花费***购买1个**吗？";
                }
                else
                {
                    return _strInfo;
                }

            // Any other type yields an empty message, so the info label gets only the color
            // prefix.
            default:
                return string.Empty;
        }
    }

    // 注销消息框
    public override void DestroySelf()
    {
        // Each cached child is destroyed and its field cleared before the window GameObject itself
        // is destroyed.
        Logs.AddLog(this, "DestroySelf");
        if (_acceptButton != null)
        {
            UnityEngine.Object.Destroy(_acceptButton);
            _acceptButton = null;
        }

        if (_refuseButton != null)
        {
            UnityEngine.Object.Destroy(_refuseButton);
            _refuseButton = null;
        }

        if (_infoLabel != null)
        {
            UnityEngine.Object.Destroy(_infoLabel);
            _infoLabel = null;
        }

        if (_tipsLabel != null)
        {
            UnityEngine.Object.Destroy(_tipsLabel);
            _tipsLabel = null;
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }

    // 按钮点击事件
    private void HandleEvent(GameObject button)
    {
        // Refuse is the fallback result for a click from any object not named below.
        AlertWindowEvent e = AlertWindowEvent.Refuse;

        // Both named buttons broadcast through Messenger and return, skipping eventCompleteAlert,
        // manager and UIManager.
        if (button.name.Equals("AcceptButton"))
        {
            e = AlertWindowEvent.Accept;
            Messenger.Broadcast<AlertWindowEvent>(FWEventType.U2U_CompleteAlert, e);
            return;
        }
        else if (button.name.Equals("RefuseButton"))
        {
            e = AlertWindowEvent.Refuse;
            Messenger.Broadcast<AlertWindowEvent>(FWEventType.U2U_CompleteAlert, e);
            return;
        }

        // Reached only for other names: the Refuse result goes to event subscribers, then the
        // manager object, then UIManager.
        if (eventCompleteAlert != null)
        {
            eventCompleteAlert(e);
        }
        if (_manager != null)
        {
            _manager.SendMessage("CompleteAlert", e);
        }
        UIManager.GetInstance().HandleAlertWindowEvent(e, _type);
    }
}
