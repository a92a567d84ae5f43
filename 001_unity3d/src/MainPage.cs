using UnityEngine;

/// <summary>
/// UI界面类型
/// </summary>
public enum UIPageType
{
    /// <summary>
    /// Numbering starts at 1; 0 is not a page.
    /// </summary>
    StartPage = 1,
    PVPMain = 2,
    Equipment = 3,
    TeamMatch = 4,
    SocialPage = 5,
    MailPage = 6,
    MarketPage = 7,
    EquipmentLottery = 8,
    MainMenu = 9,
    BuyDiamondPage = 10
}

/// <summary>
/// 请求接收队友界面类型
/// </summary>
public enum UISenseStyle
{
    SinglePlayerMatch = 1,
    MultiplayerMtach = 2,
    InviteMtach = 3
}

/// <summary>
/// 主界面事件
/// </summary>
public enum MainPageEvent
{
    GotoPVPSingle = 1,
    GotoPVPMulti = 2,
    GotoMail = 3,
    EnableButton = 4,
    DisableButton = 5,
    TestMail = 6,
    ShowBuffInfo = 7,
    Back = 8,
    OpenMarketWindow = 9
}

/// <summary>
/// 主菜单事件
/// </summary>
public enum MainMenuEvent
{
    Ranking = 1,
    Equipment = 2,
    Market = 3,
    Back = 4,
    BuyPower = 5,
    BuyGoldCoin = 6,
    BuyDiamond = 7,
    ShowInfoPower = 8,
    ShowInfoCoin = 9,
    ShowInfoDiamond = 10
}

public enum MainPannelType
{
    Main = 1,
    PVP = 2,
    PVE = 3
}

#region 账户管理
/// <summary>
/// 账户页面事件
/// </summary>
public enum PersonInfoPageEvent
{
    Back = 1
}
/// <summary>
/// 设置页面事件
/// </summary>
public enum SettingsPageEvent
{
    /// <summary>
    /// Unlike most events here, this one starts at 0.
    /// </summary>
    Back = 0,
    Bind =  1
}
#endregion

/// <summary>
/// UI状态
/// </summary>
public enum UIState
{
    Normal = 1,
    SingleMatching = 2,
    TeamMatching = 3,
    TeamInviting = 4,
}

public enum MatchingWindowEvent
{
    Back = 0,
}

/// <summary>
/// 消息提示框的展示内容类型
/// </summary>
public enum AlertWindowType
{
    BuyPower = 1,
    PVPLimit = 2,
    NetWorkError = 3,
    PowerIsNull = 4,
    PVPSurrender = 5,
    BuyProps = 6,
}

/// <summary>
/// 消息提示框接收的事件类型
/// </summary>
public enum AlertWindowEvent
{
    Accept = 1,
    Refuse = 2
}

/// <summary>
/// 组队匹配
/// </summary>
public enum TeamMatchPageEvent
{
    Start = 1,
    Invite = 2,
    CancelInvite = 3,
    Back = 4
}

/// <summary>
/// 社交页面事件
/// </summary>
public enum SocialPageEvent
{
    Close = 0
}

/// <summary>
/// PVP匹配状态
/// </summary>
public enum TeamMatchState
{
    /// <summary>
    /// Values start at 1, so 0 is not a valid state.
    /// </summary>
    None = 1,//未匹配状态
    Inviting = 2,//正在邀请好友
    Invited = 3,//收到组队邀请
    Matching = 4,//正在匹配
}

/// <summary>
/// 开始页面事件
/// </summary>
public enum StartPageEvent
{
    /// <summary>
    /// SettingName has no handler in StartUIPage.
    /// </summary>
    GotoPVE = 1,
    GotoPVP = 2,
    SettingName = 3,
    Settings = 4,
}

/// <summary>
/// 购买钻石页面
/// </summary>
public enum BuyDiamondPageEvent
{
    Close = 0
}

/// <summary>
/// 邀请提示框事件
/// </summary>
public enum NotifyWindowEvent
{
    Accept = 1,
    Refuse = 2
}
