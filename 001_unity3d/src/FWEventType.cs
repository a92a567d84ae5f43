/*
 * Holds the string keys that identify events, split into named regions by prefix (U2G, G2U, N2G,
 * U2U, MSDK, platform, HomePanel). Nothing here sends, routes or orders events; the class only
 * supplies the strings that other code uses to subscribe and dispatch. Most values repeat their
 * field name exactly, so a logged key usually reads as the field name. Where a value differs from
 * its name, code that spells the key out as a string literal must use the value, not the field
 * name. Related keys in different regions often share a suffix, such as U2G_RequestFriends,
 * G2U_RespondFriends and N2G_RespondFriends, but only the naming links them.
 */
using System;

/// <summary>
/// A static class, so it cannot be instantiated; every member is a public static string field with
/// an initializer, assigned no later than the first access to the class. The fields are not const
/// or readonly. They therefore cannot serve as switch case labels or attribute arguments, and any
/// code may reassign one, after which it no longer matches handlers registered under the earlier
/// value.
/// </summary>
public static class FWEventType
{
	#region 【U2】
	/// <summary>
	/// Keys in this region pair by suffix with G2U and N2G keys; for example, RequestUserID here
	/// lines up with G2U_RespondUserID and N2G_RespondUserID. The pairing is naming only: each key
	/// is a separate string, and a listener on one never sees the others.
	/// </summary>
	public static String U2G_RequestUserID = "U2G_RequestUserID";
	public static String U2G_RequestUserData = "U2G_RequestUserData";
	public static String U2G_RequestFriends = "U2G_RequestFriends";
	public static String U2G_RequestRank = "U2G_RequestRank";
	public static String U2G_PostFriends = "U2G_PostFriends";
	public static String U2G_RequestUserState = "U2G_RequestUserState";
    public static String U2G_RequestMail = "U2G_RequestMail";
    public static String U2G_SendMail = "U2G_SendMail";
    public static String U2G_ReadMail = "U2G_ReadMail";
    public static String U2G_Purchase = "U2G_Purchase";
    public static String U2G_BuyPower = "U2G_BuyPower";
    public static String U2G_BuyDiamond = "U2G_BuyDiamond";
    public static String U2G_FlashCards = "U2G_FlashCards";
    public static String U2G_GiveHeart = "U2G_GiveHeart";
	/// <summary>
	/// This key has a response partner only in the N2G region (N2G_RespondTeamModeMap); the G2U
	/// region defines no TeamModeMap key.
	/// </summary>
	public static String U2G_RequestTeamModeMap = "U2G_RequestTeamModeMap";
    public static String U2G_Update_User_Shadow = "U2G_Update_User_Shadow";
    public static String U2G_RequestMaterialConfig = "U2G_RequestMaterialConfig";
	public static String U2G_RequestShopList = "U2G_RequestShopList";
	public static String U2G_RequestBuild = "U2G_RequestBuild";
	public static String U2G_RequestBuildUpgrade = "U2G_RequestBuildUpgrade";
	public static String U2G_RequestBuildUnlock = "U2G_RequestBuildUnlock";
	public static String U2G_RequestBuildChange = "U2G_RequestBuildChange";
	public static String U2G_RequestBuildConfig = "U2G_RequestBuildConfig";
    /// <summary>
    /// The value spells out the name: it is "U2G_RequestDailyTask", not "U2G_RequestDT". A literal
    /// built from the field name would not match. The same holds for the refresh and commit keys
    /// below, whose values end in "RefreshDailyTask" and "CommitDailyTask".
    /// </summary>
    public static String U2G_RequestDT = "U2G_RequestDailyTask";
    public static string U2G_RequestRefreshDT = "U2G_RequestRefreshDailyTask";
    /// <summary>
    /// Although it sits in the U2G region, this key carries the U2U prefix in both its name and its
    /// value. Region placement has no effect on a field's value.
    /// </summary>
    public static string U2U_RequestRefreshDT = "U2U_RequestRefreshDT";
    public static String U2G_CommitDT = "U2G_CommitDailyTask";
    /// <summary>
    /// The value begins "U2_" rather than "U2U_", so a search of string values for "U2U_RefreshDT"
    /// does not find this key.
    /// </summary>
    public static string U2U_RefreshDT_UI_SET = "U2_RefreshDT_UI_SET";
    public static String U2G_RequestRandomNickName = "U2G_RequestRandomNickName";
    public static String U2G_RequestChangeNickName = "U2G_RequestChangeNickName";
    /// <summary>
    /// The matching response keys add "Get" to the name: G2U_RespondGetLaddersPersonsNum and
    /// N2G_RespondGetLaddersPersonsNum.
    /// </summary>
    public static string U2G_RequestLaddersPersonsNum = "U2G_RequestLaddersPersonsNum";
	//select
	public static String U2G_RequestAvatarConfig = "U2G_RequestAvatarConfig";
	public static String U2G_RequestLockAvatar = "U2G_RequestLockAvatar";
	public static String U2G_RequestSelectAvatar = "U2G_RequestSelectAvatar";
	//package
	public static String U2G_RequestBag = "U2G_RequestBag";
	public static String U2G_RequestBagSell = "U2G_RequestBagSell";
	public static String U2G_RequestUseInBag = "U2G_RequestUseInBag";
	//PVP!!!!!!!!!!
	public static string U2G_LoginGate = "U2G_LoginGate";		
	/// <summary>
	/// The spelling "Creat" appears in this key, in U2G_CancelCreatGame and in
	/// N2G_RespondCreatGame. The G2U response is "G2U_RespondCreateGame", so the two response
	/// strings differ by more than their prefix.
	/// </summary>
	public static string U2G_CreatGame = "U2G_CreatGame";
	public static string U2G_DestoryGame = "U2G_DestoryGame";
	public static string U2G_JoinGame = "U2G_JoinGame";
	public static string U2G_InviteGame = "U2G_InviteGame";
	public static string U2G_CancelCreatGame = "U2G_CancelCreatGame";
	public static string U2G_UserSurrender = "U2G_UserSurrender";
	public static string U2G_UserExitGame = "U2G_UserExitGame";
	public static string U2G_CheckGameResult = "U2G_CheckGameResult";
	public static string U2G_TowerUpgrade = "U2G_TowerUpgrade";
	//upgrade
	public static string U2G_TowerChangeType = "U2G_TowerChangeType";
	public static string U2G_TowerSync = "U2G_TowerSync";
	/// <summary>
	/// TowerIncrease exists here and as N2G_TowerIncrease, but the G2U region has no TowerIncrease
	/// key.
	/// </summary>
	public static string U2G_TowerIncrease = "U2G_TowerIncrease";
	public static string U2G_TowerForecast = "U2G_TowerForecast";
	public static string U2G_TowerAttack = "U2G_TowerAttack";
	public static string U2G_TowerDispatchArmy = "U2G_TowerDispatchArmy";
	public static string U2G_TowerAddRow = "U2G_TowerAddRow";
	public static string U2G_ArmyEnter = "U2G_ArmyEnter";
	public static string U2G_TowerCorrect = "U2G_TowerCorrect";
    //QQ空间活动相关
    public static string U2G_RequestActive = "U2G_RequestActive";
    public static string U2G_ReceiveActiveReward = "U2G_ReceiveActiveReward";
    public static string U2G_RequestInviteQQFriendRewardConfig = "U2G_RequestInviteQQFriendRewardConfig";
    public static string U2G_ReportInviteQQFriend = "U2G_ReportInviteQQFriend";
    public static string U2G_ReceiveInviteQQReward = "U2G_ReceiveInviteQQReward";
    /// <summary>
    /// The value is "U2G_Logout", which is distinct from the G2U_QQLogout key in the G2U region.
    /// </summary>
    public static string U2G_Logout = "U2G_Logout";

    //QQ充值相关
    public static string U2G_PAY_GET_Balance = "U2G_PAY_GET_Balance";
    /// <summary>
    /// The N2G partner is written in upper case as "N2G_EXPEND_GAME_CURRENCY". String equality in
    /// C# is case-sensitive by default, so the two suffixes do not compare equal.
    /// </summary>
    public static string U2G_Expend_Game_Currency = "U2G_Expend_Game_Currency";		// 道具购买
    public static string U2G_Cancel_Expend_Game_Currency = "U2G_Cancel_Expend_Game_Currency";
    
    /// <summary>
    /// Shares the suffix Present_Times with G2U_Present_Times and N2G_Present_Times. All three are
    /// distinct strings because their prefixes differ.
    /// </summary>
    public static string U2G_Present_Times = "U2G_Present_Times";	// 补送次数
    //成就系统
	public static String U2G_RequestAchievementScore = "U2G_RequestAchievementScore";
	/// <summary>
	/// The award request is "GetAchievementAward", while both response keys are
	/// "RespondGetAchievementAward", with "Get" kept after "Respond".
	/// </summary>
	public static String U2G_GetAchievementAward = "U2G_GetAchievementAward";
	public static String U2G_RequestAchievementAwardReceiveRecord = "U2G_RequestAchievementAwardReceiveRecord";

	public static String U2G_RequestAchievementConfig = "U2G_RequestAchievementConfig";

	public static String U2G_RequestAchievementInfo = "U2G_RequestAchievementInfo";
	#endregion

	#region 【G2U】
	/// <summary>
	/// Shares its suffix with N2G_NetStateChange, but the prefixes make them two separate keys.
	/// </summary>
	public static String G2U_NetStateChange = "G2U_NetStateChange";
	public static String G2U_RespondUserID = "G2U_RespondUserID";
	public static String G2U_RespondUserData = "G2U_RespondUserData";
	public static String G2U_RespondFriends = "G2U_RespondFriends";
	public static String G2U_RespondRank = "G2U_RespondRank";
	public static String G2U_RespondPostFriends = "G2U_RespondPostFriends";
	/// <summary>
	/// The G2U region has a ReplyMessage key but no ReplyLogin; only N2G_ReplyLogin exists.
	/// </summary>
	public static String G2U_ReplyMessage = "G2U_ReplyMessage";
	public static String G2U_RespondUserState = "G2U_RespondUserState";
    public static String G2U_RespondMail = "G2U_RespondMail";
    public static String G2U_RespondSendMail = "G2U_RespondSendMail";
    public static String G2U_RespondReadMail = "G2U_RespondReadMail";
	public static string G2U_RespondPurchase = "G2U_RespondPurchase";
    public static String G2U_RespondBuyPower = "G2U_RespondBuyPower";
    public static String G2U_RespondBuyDiamond = "G2U_RespondBuyDiamond";
    public static String G2U_RespondFlashCards = "G2U_RespondFlashCards";
	public static String G2U_RespondGiveHeart = "G2U_RespondGiveHeart";
	public static String G2U_RespondMaterialConfig = "G2U_RespondMaterialConfig";
	public static String G2U_RespondShopList = "G2U_RespondShopList";
	public static String G2U_RespondBuild = "G2U_RespondBuild";
    /// <summary>
    /// BuildGrowth appears only here. No U2G or N2G key in this class ends in BuildGrowth.
    /// </summary>
    public static String G2U_RespondBuildGrowth = "G2U_RespondBuildGrowth";
    public static String G2U_RespondBuildUpgrade = "G2U_RespondBuildUpgrade";
	public static String G2U_RespondBuildUnlock = "G2U_RespondBuildUnlock";
	public static String G2U_RespondBuildChange = "G2U_RespondBuildChange";
	public static String G2U_RespondBuildConfig = "G2U_RespondBuildConfig";
    /// <summary>
    /// As on the U2G side, the value spells out "DailyTask", so this one is "G2U_RespondDailyTask".
    /// The N2G daily-task keys keep "DT" in their values.
    /// </summary>
    public static String G2U_RespondDT = "G2U_RespondDailyTask";
    public static string G2U_RespondRefreshDT = "G2U_RespondRefreshDailyTask";
    public static String G2U_RespondCommitDT = "G2U_RespondCommitDailyTask";
    public static string G2U_RefreshUI_SET = "G2U_RefreshUI_SET";
    public static String G2U_RespondRandomNickName = "G2U_RespondRandomNickName";
    public static String G2U_RespondChangeNickName = "G2U_RespondChangeNickName";
    public static string G2U_RespondGetLaddersPersonsNum = "G2U_RespondGetLaddersPersonsNum";
	//select
	public static String G2U_RespondAvatarConfig = "G2U_RespondAvatarConfig";
	public static String G2U_RespondLockAvatar = "G2U_RespondLockAvatar";
	public static String G2U_RespondSelectAvatar = "G2U_RespondSelectAvatar";
	//package
	public static String G2U_RespondBag = "G2U_RespondBag";
	public static String G2U_RespondBagSell = "G2U_RespondBagSell";
	public static String G2U_RespondUseInBag = "G2U_RespondUseInBag";
	//PVP!!!!!!!!!!
	public static string G2U_StartGame = "G2U_StartGame";
	public static string G2U_NotifyJoinGame = "G2U_NotifyJoinGame";
	public static string G2U_RespondCreateGame = "G2U_RespondCreateGame";
	public static string G2U_RespondJoinGame = "G2U_RespondJoinGame";
	public static string G2U_RespondInviteGame = "G2U_RespondInviteGame";
	public static string G2U_CancelCreatGame = "G2U_CancelCreatGame";
	public static string G2U_UserSurrender = "G2U_UserSurrender";
	public static string G2U_UserExitGame = "G2U_UserExitGame";
	public static string G2U_GameOver = "G2U_GameOver";
    
    /// <summary>
    /// UserDisconnected exists as G2U and N2G keys only; there is no U2G key with this suffix.
    /// </summary>
    public static string G2U_UserDisconnected = "G2U_UserDisconnected";
	public static string G2U_UpdateGameUserInfo = "G2U_UpdateGameUserInfo";
	public static string G2U_TowerUpgrade = "G2U_TowerUpgrade";
	//upgrade
	public static string G2U_TowerChangeType = "G2U_TowerChangeType";
	public static string G2U_TowerSync = "G2U_TowerSync";
	public static string G2U_TowerForecast = "G2U_TowerForecast";
	public static string G2U_TowerAttack = "G2U_TowerAttack";
	public static string G2U_TowerDispatchArmy = "G2U_TowerDispatchArmy";
	public static string G2U_TowerAddRow = "G2U_TowerAddRow";
	public static string G2U_ArmyEnter = "G2U_ArmyEnter";
	public static string G2U_TowerCorrect = "G2U_TowerCorrect";
	/// <summary>
	/// The Rune and Pet keys appear in both the G2U and N2G regions but not in U2G.
	/// </summary>
	public static string G2U_RuneStartRefresh = "G2U_RuneStartRefresh";
	public static string G2U_RuneProduction = "G2U_RuneProduction";
	public static string G2U_RuneGet = "G2U_RuneGet";
	public static string G2U_PetRefreshFury = "G2U_PetRefreshFury";
	public static string G2U_PetReleaseSkill = "G2U_PetReleaseSkill";

	/// <summary>
	/// U2U_ShowWaitingLayer and U2U_RemoveWaitingLayer are separate strings, so a handler for one
	/// prefix does not fire for the other.
	/// </summary>
	public static string G2U_ShowWaitingLayer = "G2U_ShowWaitingLayer";
	public static string G2U_RemoveWaitingLayer = "G2U_RemoveWaitingLayer";

	/// <summary>
	/// The StartingPage keys have no counterparts in any other region of this class.
	/// </summary>
	public static String G2U_StartingPage_Main = "G2U_StartingPage_Main";
	public static String G2U_StartingPage_Authorize = "G2U_StartingPage_Authorize";
	public static String G2U_StartingPage_1V1_Matching = "G2U_StartingPage_1V1_Matching";

	public static String G2U_StartingPage_Building = "G2U_StartingPage_Building";
    public static String G2U_StartingPage_Active = "G2U_StartingPage_Active";

	public static string G2U_Remove_AllUIPanel = "G2U_Remove_AllUIPanel";
	public static string G2U_OnCreateGameSuccess = "G2U_OnCreateGameSuccess";
    //QQ空间活动相关
    public static string G2U_RespondGetActive = "G2U_RespondGetActive";
	/// <summary>
	/// The N2G partner, N2G_ReceiveActiveReward, shares this suffix, while the request uses
	/// U2G_ReceiveActiveReward. The active-data response adds "Get" (RespondGetActive) compared
	/// with U2G_RequestActive.
	/// </summary>
	public static string G2U_ReceiveActiveReward = "G2U_ReceiveActiveReward";
    public static string G2U_RespondInviteQQFriendRewardConfig = "G2U_RespondInviteQQFriendRewardConfig";
    public static string G2U_ReportInviteQQFriend = "G2U_ReportInviteQQFriend";
    public static string G2U_ReceiveInviteQQReward = "G2U_ReceiveInviteQQReward";


    //qq充值相关
    public static string G2U_Get_Balance = "G2U_Get_Balance";
    /// <summary>
    /// Mixed-case suffix; the N2G partner's suffix is upper case and differs under case-sensitive
    /// comparison.
    /// </summary>
    public static string G2U_Expend_Game_Currency = "G2U_Expend_Game_Currency";
    public static string G2U_Cancel_Expend_Game_Currency = "G2U_Cancel_Expend_Game_Currency";
    public static string G2U_Present_Times = "G2U_Present_Times";	// 补送次数

    //qq返回界面时请求退出游戏
    public static string G2U_QQLogout = "G2U_QQLogout";

    //手机上返回键按下
    public static string G2U_KeyEscapeUp = "G2U_KeyEscapeUp";
    //成就系统
    public static String G2U_RespondGetAchievementScore = "G2U_RespondGetAchievementScore";
	/// <summary>
	/// The achievement response keys insert "Get" after "Respond". The score request,
	/// U2G_RequestAchievementScore, answers to the suffix RespondGetAchievementScore.
	/// </summary>
	public static String G2U_RespondGetAchievementAward = "G2U_RespondGetAchievementAward";
	public static String G2U_RespondGetAchievementAwardReceiveRecord = "G2U_RespondGetAchievementAwardReceiveRecord";

	public static String G2U_RespondGetAchievementConfig = "G2U_RespondGetAchievementConfig";

    public static String G2U_RespondGetAchievementInfo = "G2U_RespondGetAchievementInfo";
	#endregion

	#region 【N2G】
	/// <summary>
	/// This region has keys with no G2U form: RespondLoginToken, ReplyLogin, RespondTeamModeMap,
	/// TowerIncrease and RespondLoginGate. Its field order also differs from the G2U region, which
	/// does not affect any value.
	/// </summary>
	public static String N2G_NetStateChange = "N2G_NetStateChange";
	public static String N2G_RespondUserID = "N2G_RespondUserID";
	public static String N2G_RespondLoginToken = "N2G_RespondLoginToken";
	public static String N2G_RespondUserData = "N2G_RespondUserData";
	public static String N2G_RespondFriends = "N2G_RespondFriends";
	public static String N2G_RespondRank = "N2G_RespondRank";
	public static String N2G_RespondPostFriends = "N2G_RespondPostFriends";
	public static String N2G_ReplyLogin = "N2G_ReplyLogin";
	public static String N2G_ReplyMessage = "N2G_ReplyMessage";
	public static String N2G_RespondUserState = "N2G_RespondUserState";
    public static String N2G_RespondMail = "N2G_RespondMail";
    public static String N2G_RespondSendMail = "N2G_RespondSendMail";
    public static String N2G_RespondReadMail = "N2G_RespondReadMail";
	public static string N2G_RespondPurchase = "N2G_RespondPurchase";
    public static String N2G_RespondBuyPower = "N2G_RespondBuyPower";
    public static String N2G_RespondBuyDiamond = "N2G_RespondBuyDiamond";
    public static String N2G_RespondFlashCards = "N2G_RespondFlashCards";
	public static String N2G_RespondGiveHeart = "N2G_RespondGiveHeart";
	public static String N2G_RespondTeamModeMap = "N2G_RespondTeamModeMap";
	public static String N2G_RespondMaterialConfig = "N2G_RespondMaterialConfig";
	public static String N2G_RespondShopList = "N2G_RespondShopList";
    /// <summary>
    /// Unlike the G2U and U2G daily-task keys, these N2G values keep "DT", for example
    /// "N2G_RespondDT".
    /// </summary>
    public static String N2G_RespondDT = "N2G_RespondDT";
    public static string N2G_RespondRefreshDT = "N2G_RespondRefreshDT";
    public static String N2G_RespondCommitDT = "N2G_RespondCommitDT";
    public static String N2G_RespondRandomNickName = "N2G_RespondRandomNickName";
    public static String N2G_RespondChangeNickName = "N2G_RespondChangeNickName";
    public static string N2G_RespondGetLaddersPersonsNum = "N2G_RespondGetLaddersPersonsNum";
	/// <summary>
	/// The build responses here have no BuildGrowth key, unlike the G2U region.
	/// </summary>
	public static String N2G_RespondBuild = "N2G_RespondBuild";
	public static String N2G_RespondBuildUpgrade = "N2G_RespondBuildUpgrade";
	public static String N2G_RespondBuildUnlock = "N2G_RespondBuildUnlock";
	public static String N2G_RespondBuildChange = "N2G_RespondBuildChange";
	public static String N2G_RespondBuildConfig = "N2G_RespondBuildConfig";
	//select
	public static String N2G_RespondAvatarConfig = "N2G_RespondAvatarConfig";
	public static String N2G_RespondLockAvatar = "N2G_RespondLockAvatar";
	public static String N2G_RespondSelectAvatar = "N2G_RespondSelectAvatar";
	//package
	public static String N2G_RespondBag = "N2G_RespondBag";
	public static String N2G_RespondBagSell = "N2G_RespondBagSell";
	public static String N2G_RespondUseInBag = "N2G_RespondUseInBag";
	//PVP!!!!!!!!!!
	public static string N2G_RespondLoginGate = "N2G_RespondLoginGate";		
	/// <summary>
	/// Spelled "Creat", while the G2U response is spelled "Create".
	/// </summary>
	public static string N2G_RespondCreatGame = "N2G_RespondCreatGame";
	public static string N2G_RespondJoinGame = "N2G_RespondJoinGame";		
	public static string N2G_RespondInviteGame = "N2G_RespondInviteGame";
	public static string N2G_StartGame = "N2G_StartGame";
	public static string N2G_NotifyJoinGame = "N2G_NotifyJoinGame";
	public static string N2G_CancelCreatGame = "N2G_CancelCreatGame";
	public static string N2G_UserSurrender = "N2G_UserSurrender";
	public static string N2G_UserExitGame = "N2G_UserExitGame";
	public static string N2G_UserDisconnected = "N2G_UserDisconnected";
	public static string N2G_GameOver = "N2G_GameOver";
	public static string N2G_UpdateGameUserInfo = "N2G_UpdateGameUserInfo";
	public static string N2G_TowerUpgrade = "N2G_TowerUpgrade";
	//upgrade
	public static string N2G_TowerChangeType = "N2G_TowerChangeType";
	public static string N2G_TowerAttack = "N2G_TowerAttack";
	public static string N2G_TowerDispatchArmy = "N2G_TowerDispatchArmy";
	public static string N2G_TowerSync = "N2G_TowerSync";
	public static string N2G_TowerForecast = "N2G_TowerForecast";
	public static string N2G_TowerIncrease = "N2G_TowerIncrease";
	public static string N2G_TowerAddRow = "N2G_TowerAddRow";
	public static string N2G_TowerCorrect = "N2G_TowerCorrect";
	public static string N2G_ArmyEnter = "N2G_ArmyEnter";
	public static string N2G_RuneStartRefresh = "N2G_RuneStartRefresh";
	public static string N2G_RuneProduction = "N2G_RuneProduction";
	public static string N2G_RuneGet = "N2G_RuneGet";
	public static string N2G_PetRefreshFury = "N2G_PetRefreshFury";
	public static string N2G_PetReleaseSkill = "N2G_PetReleaseSkill";
    //QQ空间活动相关
    public static String N2G_RespondGetActive = "N2G_RespondGetActive";
	public static String N2G_ReceiveActiveReward = "N2G_ReceiveActiveReward";
    public static string N2G_RespondInviteQQFriendRewardConfig = "N2G_RespondInviteQQFriendRewardConfig";
    public static string N2G_ReportInviteQQFriend = "N2G_ReportInviteQQFriend";
    public static string N2G_ReceiveInviteQQReward = "N2G_ReceiveInviteQQReward";

    //QQ充值相关
    public static string N2G_PAY_GET_Balance_Respond = "N2G_PAY_GET_Balance_Respond";
    /// <summary>
    /// The suffix is upper case, whereas the U2G and G2U partners use mixed case.
    /// </summary>
    public static string N2G_EXPEND_GAME_CURRENCY = "N2G_EXPEND_GAME_CURRENCY";	// 道具购买
    public static string N2G_Cancel_Expend_Game_Currency = "N2G_Cancel_Expend_Game_Currency";
    
    /// <summary>
    /// Same suffix as the U2G and G2U Present_Times keys.
    /// </summary>
    public static string N2G_Present_Times = "N2G_Present_Times";	// 补送次数
    //成就系统
    public static string N2G_RespondGetAchievementScore = "N2G_RespondGetAchievementScore";
    public static string N2G_RespondGetAchievementAward = "N2G_RespondGetAchievementAward";
	public static string N2G_RespondGetAchievementAwardReceiveRecord = "N2G_RespondGetAchievementAwardReceiveRecord";

	public static string N2G_RespondGetAchievementConfig = "N2G_RespondGetAchievementConfig";

	public static string N2G_RespondGetAchievementInfo = "N2G_RespondGetAchievementInfo";
	#endregion

	#region 【U2U】
    /// <summary>
    /// Most keys in this region come in Show/Remove or Open/Close pairs. U2U_RemoveMailInfoPage and
    /// U2U_RemoveAchievementPage have no Show key in this class.
    /// </summary>
    public static string U2U_ShowLotteryPage = "U2U_ShowLotteryPage";
    public static string U2U_RemoveLotteryPage = "U2U_RemoveLotteryPage";
    public static string U2U_RemovePetPage = "U2U_RemovePetPage";
    public static string U2U_ShowPetPage = "U2U_ShowPetPage";
    public static string U2U_RemoveMailPage = "U2U_RemoveMailPage";
    public static string U2U_ShowMailPage = "U2U_ShowMailPage";
    public static string U2U_RemoveMarketPage = "U2U_RemoveMarketPage";
    public static string U2U_ShowMarketPage = "U2U_ShowMarketPage";
    public static string U2U_RemoveCampPage = "U2U_RemoveCampPage";
    public static string U2U_ShowCampPage = "U2U_ShowCampPage";

    public static string U2U_RemoveMailInfoPage = "U2U_RemoveMailInfoPage";

	public static string U2U_RemovePackagePage = "U2U_RemovePackagePage";
	public static string U2U_ShowPackagePage = "U2U_ShowPackagePage";

	public static string U2U_RemoveAchievementPage = "U2U_RemoveAchievementPage";

	public static string U2U_ChangeBuildStatus = "U2U_ChangeBuildStatus";
	public static string U2U_ChangeBuildUsed = "U2U_ChangeBuildUsed";

	public static string U2U_LevelUpAndLockEvent = "U2U_LevelUpAndLockEvent";
	public static String U2U_Demo = "U2U_Demo";
    //PVP
	public static string U2U_Open_Single_Matching_Panel = "U2U_OpenSingleMatchingPanel";
	public static string U2U_Close_Single_Matching_Panel = "U2U_CloseSingleMatchingPanel";
	public static string U2U_Open_Double_Matching_Panel = "U2U_OpenDoubleMatchingPanel";
	public static string U2U_Close_Double_Matching_Panel = "U2U_CloseDoubleMatchingPanel";

	/// <summary>
	/// Open/Close pairs here are separate strings from the LocalShow/LocalClose keys below.
	/// Handling one pair does not cover the other.
	/// </summary>
	public static String U2U_OpenPVPMainPanel = "U2U_OpenPVPMainPanel";
	public static String U2U_ClosePVPMainPanel = "U2U_ClosePVPMainPanel";

	//menu panel
	public static String U2U_LocalShowPVPPanel = "U2U_LocalShowPVPPanel";
	public static String U2U_LocalClosePVPPanel = "U2U_LocalClosePVPPanel";
	public static String U2U_LocalShowPVEPanel = "U2U_LocalShowPVEPanel";
	public static String U2U_LocalClosePVEPanel = "U2U_LocalClosePVEPanel";

    public static String U2U_OpenPVEMainPanel = "U2U_OpenPVEMainPanel";
    public static String U2U_ClosePVEMainPanel = "U2U_ClosePVEMainPanel";

    //builds
    public static String U2U_OpenBuildingPanel = "U2U_OpenBuildingPanel";
	public static String U2U_CloseBuildingPanel = "U2U_CloseBuildingPanel";

    public static String U2U_AlertBuyGoodsPanel = "U2U_AlertBuyGoodsPanel";
	public static String U2U_RemoveAlertBuyGoodsPanel = "U2U_RemoveAlertBuyGoodsPanel";

    public static String U2U_CompleteAlert = "U2U_CompleteAlert";
    /// <summary>
    /// U2U_ShowHomeMaskLayer and U2U_RemoveHomeMaskLayer are distinct from this pair, even though
    /// the names are similar.
    /// </summary>
    public static String U2U_ShowMaskLayer = "U2U_ShowMaskLayer";
    public static String U2U_RemoveMaskLayer = "U2U_RemoveMaskLayer";
    //common
    public static String U2U_ShowHomeMaskLayer = "U2U_ShowHomeMaskLayer";
    public static String U2U_RemoveHomeMaskLayer = "U2U_RemoveHomeMaskLayer";

	//mission panel
	public static String U2U_RemoveMissionPanel = "U2U_RemoveMissionPanel";
    /// <summary>
    /// Shares the DailyTask wording with the U2G and G2U keys, but this key is U2U and its string
    /// is independent of theirs.
    /// </summary>
    public static String U2U_CommitDailyTask_PVPComplete = "U2U_CommitDailyTask_PVPComplete";

	//select panel
	public static String U2U_AvatarCellSelected = "U2U_AvatarCellSelected";
	public static String U2U_AvatarCellLocked = "U2U_AvatarCellLocked";
	public static String U2U_RemoveAvatarPanel = "U2U_RemoveAvatarPanel";

	//QQFriendPanel
	public static String U2U_InviteFriend = "U2U_InviteFriend";
	public static String U2U_CancelInviteFriend = "U2U_CancelInviteFriend";

	public static String U2U_BuyItem = "U2U_BuyItem";
    //active panel
    public static String U2U_RemoveActivePanel = "U2U_RemoveActivePanel";
	//1V1
	public static String U2U_JoinGame = "U2U_JoinGame";

	//main panel
	public static String U2U_RemovePlayerInfoPanel = "U2U_RemovePlayerInfoPanel";
	public static String U2U_RemoveLadderLevelInfoPanel = "U2U_RemoveLadderLevelInfoPanel";
	public static String U2U_RemoveFightStrengthInfoPanel = "U2U_RemoveFightStrengthInfoPanel";

	//waiting common
	public static string U2U_ShowWaitingLayer = "U2U_ShowWaitingLayer";
	public static string U2U_RemoveWaitingLayer = "U2U_RemoveWaitingLayer";

	//FrientPanel
	public static string U2U_ShowFriendPanel = "U2U_ShowFriendPanel";
	public static string U2U_RemoveFriendPanel = "U2U_RemoveFriendPanel";

	public static string U2U_RefreshMissionUnCompleteCount = "U2U_RefreshMissionUnCompleteCount";

	/// <summary>
	/// SendPower, ChallengeFriend and CancelChallengeFriend have no U2G or G2U partners in this
	/// class.
	/// </summary>
	public static string U2U_SendPower = "U2U_SendPower";
	public static string U2U_ChallengeFriend = "U2U_ChallengeFriend";
	public static string U2U_CancelChallengeFriend = "U2U_CancelChallengeFriend";

	/// <summary>
	/// The name and value both read "Firends", so a literal typed as "Friends" would not match.
	/// </summary>
	public static string U2U_FirendsDataUpdate = "U2U_FirendsDataUpdate";

	//游戏场景固定UIPanel的开关事件
	public static string U2U_OpenPVELayer = "U2U_OpenPVEPanel";
	/// <summary>
	/// The opener U2U_OpenPVELayer has the value "U2U_OpenPVEPanel", not its field name. That value
	/// is also different from U2U_OpenPVEMainPanel ("U2U_OpenPVEMainPanel").
	/// </summary>
	public static string U2U_PVELayerClosed = "U2U_PVELayerClosed";

    public static string U2U_OpenMainPanel = "U2U_OpenMainPanel";
    public static string U2U_DestroyMainPanel = "U2U_DestroyMainPanel";

    public static string U2U_OpenPowerShopInPVE = "U2U_OpenPowerShopInPVE";
    /// <summary>
    /// The B1, B2, B3 order noted below exists only in comments. Field order has no runtime meaning
    /// for these literals, so any required ordering of the three events must be kept by the code
    /// that raises them.
    /// </summary>
    public static string U2U_ClosePowerShopInPVE = "U2U_ClosePowerShopInPVE";

    //事件顺序：B1-->B2-->B3
    //B1
    public static string U2U_closeOptionPanel = "U2U_closeOptionPanel";
    //B2
    public static string U2U_closePowerShopPanel = "U2U_closePowerShopPanel";
    //B3
    public static string U2U_PowerPurchaseCellButtonClicked = "U2U_PowerPurchaseCellButtonClicked";
	/// <summary>
	/// These "To" keys (MissonToPvP, PackageToPvP, BuildToPVP and the others) keep their names'
	/// spelling and case in their values. "PvP" and "PVP" differ under case-sensitive comparison.
	/// </summary>
	public static string U2U_MissonToPvP = "U2U_MissonToPvP";
    public static string U2U_PackageToPvP = "U2U_PackageToPvP";
    public static string U2U_BuildToPVP = "U2U_BuildToPVP";
    public static string U2U_BuildToPVEBigMap = "U2U_BuildToPVEBigMap";
    public static string U2U_BuildToCoinShop = "U2U_BuildToCoinShop";
    public static string U2U_Active_GetLoginReward = "U2U_Active_GetLoginReward";
    public static string U2U_RefreshHomeBuildNotify = "U2U_RefreshHomeBuildNotify";

	public static string U2U_ShowPVPLoseGuide = "U2U_ShowPVPLoseGuide";
	public static string U2U_RemovePowerLackPage = "U2U_RemovePowerLackPage";
	public static string U2U_ClickGetButtonInAchievment = "U2U_ClickGetButtonInAchievment";
	public static string U2U_OpenAchievementPanelFromPVE = "U2U_OpenAchievementPanelFromPVE";

	public static string U2U_PetGuideToTalentView = "U2U_PetGuideToTalentView";
	//新手引导发送的UI操作消息
    public static string U2U_DoGoldPurchaseAnimation = "U2U_DoGoldPurchaseAnimation";
	public static string U2U_DoPowerPurchaseAnimation = "U2U_DoPowerPurchaseAnimation";
	/// <summary>
	/// The UserAction_, TowerAction_ and PetAction_ keys sit in the U2U region, but their strings
	/// carry no region prefix. Matching on a prefix would not group them with the U2U keys.
	/// </summary>
	public static string UserAction_ShowChangeTypeBt = "UserAction_ShowChangeTypeBt";
	public static string UserAction_Upgrade = "UserAction_Upgrade";
	public static string UserAction_ChangeType = "UserAction_ChangeType";
	public static string UserAction_Dispatch = "UserAction_Dispatch";
	public static string UserAction_DispatchInfo = "UserAction_DispatchInfo";

	//新手引导发送的Tower操作消息
	public static string TowerAction_Upgrade = "TowerAction_Upgrade";
	/// <summary>
	/// The TowerAction_ keys reuse suffixes from the U2G tower keys, but they are different
	/// strings.
	/// </summary>
	public static string TowerAction_Dispatch = "TowerAction_Dispatch";
	public static string TowerAction_Sync = "TowerAction_Sync";
	public static string TowerAction_Attack = "TowerAction_Attack";
	public static string TowerAction_AddRow = "TowerAction_AddRow";

	//新手引导发送的Pet操作消息
	public static string PetAction_RequestReleaseSkill = "PetAction_RequestReleaseSkill";
	
	//技能相关，与硬编码的buffer实现架构相区分开
	public static String WarPetBuffer_Event = "WarPetBuffer_Event";
	//bufferEvent定义 为需要触发的事件
	public static String BufferEvent_Tower_SlowDown = "BufferEvent_Tower_SlowDown";
	/// <summary>
	/// BufferEvent_ keys are separate from WarPetBuffer_Event; each name has a single value, and
	/// similar names, such as SpeedAddition and SpeedChanged, are distinct strings.
	/// </summary>
	public static String BufferEvent_Soldier2Tower_Attack = "BufferEvent_Soldier2Tower_Attack";
	public static String BufferEvent_SoldierRow_AttackAddition = "BufferEvent_SoldierRow_AttackAddition";
	public static String BufferEvent_Tower_DefenseAddition = "BufferEvent_Tower_DefenseAddition";
    public static String BufferEvent_Tower_AttackSpeedAddition = "BufferEvent_Tower_AttackSpeedAddition";
    public static String BufferEvent_Tower_ProduceSpeedAddition = "BufferEvent_Tower_ProduceSpeedAddition";
    public static String BufferEvent_Army_MoveSpeedAddition = "BufferEvent_Army_MoveSpeedAddition";

	public static String BufferEvent_Tower_AttackBuffAdded = "BufferEvent_Tower_AttackBuffAdded";
	public static String BufferEvent_Tower_ProduceBuffAdded = "BufferEvent_Tower_ProduceBuffAdded";
    public static String BufferEvent_Tower_TechBuffAdded = "BufferEvent_Tower_TechBuffAdded";
    public static String BufferEvent_Tower_TechBuffUnloaded = "BufferEvent_Tower_TechBuffUnloaded";
	public static String BufferEvent_Tower_NetAttack = "BufferEvent_Tower_NetAttack";
	public static String BufferEvent_Tower_Attack = "BufferEvent_Tower_Attack";
	public static String BufferEvent_Tower_Increase = "BufferEvent_Tower_Increase";
	public static String BufferEvent_Tower_IceAttack = "BufferEvent_Tower_IceAttack";
	public static String BufferEvent_Soldier_EvadeAttackOdds = "BufferEvent_Soldier_EvadeAttackOdds";
	public static String BufferEvent_Soldier_AttackTower = "BufferEvent_Soldier_AttackTower";
	/// <summary>
	/// AttackSpeedChanged and ProduceSpeedChanged are distinct from the AttackSpeedAddition and
	/// ProduceSpeedAddition keys above.
	/// </summary>
	public static String BufferEvent_Tower_AttackSpeedChanged = "BufferEvent_Tower_AttackSpeedChanged";
	public static String BufferEvent_Tower_ProduceSpeedChanged = "BufferEvent_Tower_ProduceSpeedChanged";
	public static String BufferEvent_Soldier_IntoAttackScope = "BufferEvent_Soldier_IntoAttackScope";
	public static String BufferEvent_Soldier_LeaveAttackScope = "BufferEvent_Soldier_LeaveAttackScope";
	public static String BufferEvent_Tower_TechInit = "BufferEvent_Tower_TechInit";
	public static String BufferEvent_Soldier_CanAttackTower = "BufferEvent_Soldier_CanAttackTower";
    #endregion

    #region 【MSDK】
    /// <summary>
    /// Only this request in the MSDK region has a value starting with "U2G_". The two requests
    /// below carry the N2G prefix in their values.
    /// </summary>
    public static String U2G_MSDK_RequestAuthorize = "U2G_MSDK_RequestAuthorize";
    /// <summary>
    /// The field is named U2G_ but its value is "N2G_MSDK_RequestUserInfo". It is still distinct
    /// from N2G_MSDK_RespondUserInfo, which differs at "Request" versus "Respond".
    /// </summary>
    public static String U2G_MSDK_RequestUserInfo = "N2G_MSDK_RequestUserInfo";
    public static String U2G_MSDK_RequestFriendList = "N2G_MSDK_RequestFriendList";

    /// <summary>
    /// The response keys keep the N2G prefix in both name and value.
    /// </summary>
    public static String N2G_MSDK_RespondAuthorize = "N2G_MSDK_RespondAuthorize";
    public static String N2G_MSDK_RespondUserInfo = "N2G_MSDK_RespondUserInfo";
    public static String N2G_MSDK_RespondFriendList = "N2G_MSDK_RespondFriendList";

    /// <summary>
    /// The two M2U keys use a prefix found nowhere else in this class.
    /// </summary>
    public static String M2U_MSDK_Share = "M2U_MSDK_Share";

    public static String M2U_MSDK_Purchase = "M2U_MSDK_Purchase";

    #endregion

    #region 【平台相关】
    /// <summary>
    /// These keys use the G2U prefix but sit outside the G2U region; where a field is placed does
    /// not change its value.
    /// </summary>
    public static String G2U_RespondPingTime = "G2U_RespondPingTime";				// 请求响应时间
    public static String G2U_RespondCurrentNetWorkType = "G2U_RespondCurrentNetWorkType";	// 网络类型

    #endregion

    #region 【HomePanel】
    
    /// <summary>
    /// The name and value are upper case, unlike every other daily-task key here, so this key
    /// matches none of them under case-sensitive comparison.
    /// </summary>
    public static String U2U_DAILY_TASK_RESPOND = "U2U_DAILY_TASK_RESPOND";						// 日常任务请求响应

    #endregion
}
