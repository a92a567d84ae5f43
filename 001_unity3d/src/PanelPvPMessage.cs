/*
 * Holds the message names used by the PvP panels; each value is identical to its field name.
 * Because the fields are static but not readonly, any code can reassign them.
 */
using UnityEngine;

public class PanelPvPMessage
{
    public static string Msg_ShowGlobalRank = "Msg_ShowGlobalRank"; // 显示全服排名
    public static string Msg_ShowFriendRank = "Msg_ShowFriendRank"; // 显示好友排名
    public static string Msg_Back = "Msg_Back"; // 返回
    public static string Msg_CancelGameAndBack = "Msg_CancelGameAndBack"; //取消游戏并且返回
    public static string Msg_Enter1v1Layer = "Msg_Enter1v1Layer"; // 进入1vs1界面
    public static string Msg_Enter1vNLayer = "Msg_Enter1vNLayer"; // 进入1vsN界面
    public static string Msg_Enter2v2Layer = "Msg_Enter2v2Layer"; // 进入2vs2界面
    public static string Msg_StartGame = "Msg_StartGame"; // 开始游戏
    public static string Msg_CheckBagAndStartMatching = "Msg_CheckBagAndStartMatching"; //检查背包并开始匹配;
    public static string Msg_CancelGame = "Msg_CancelGame"; // 取消匹配游戏
    public static string Msg_BuyBuffer = "Msg_BuyBuffer"; // 购买buff
    public static string Msg_ShowFriendList = "Msg_ShowFriendList"; // 邀请好友
    public static string Msg_ShowShopList = "Msg_ShowShopList"; // 打开商店
    /// <summary>
    /// Senders and listeners must use the same string, so passing these fields avoids mismatches
    /// from retyped literals.
    /// </summary>
    public static string Msg_InviteFriend = "Msg_InviteFriend";
    public static string Msg_InviteFriendSuccess = "Msg_InviteFriendSuccess";
    public static string Msg_InviteFriendRefused = "Msg_InviteFriendRefused";
    public static string Msg_InviteFriendTimeOut = "Msg_InviteFriendTimeOut";
    public static string Msg_InviteFriendCanceled = "Msg_InviteFriendCanceled";
    public static string Msg_AcceptFriendInvation = "Msg_AcceptFriendInvation";
    public static string Msg_TeamLeaderStartGame = "Msg_TeamLeaderStartGame";
    public static string Msg_JoinGameFailed = "Msg_JoinGameFailed";
    public static string Msg_CreateGameFailed = "Msg_CreateGameFailed";
    public static string Msg_MatchPowerNotEnough = "Msg_MatchPowerNotEnough";
    /// <summary>
    /// These two names must be used exactly as declared, including "Llstener", because a listener
    /// that spells it differently receives nothing.
    /// </summary>
    public static string Msg_PauseShopBaseListener = "Msg_PauseShopBaseListener";
    public static string Msg_ResumeShopBaseLlstener = "Msg_ResumeShopBaseLlstener";
}
