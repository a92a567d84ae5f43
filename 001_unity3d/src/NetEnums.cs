// Enums of the network, session and server-data layer. Values are fixed only where the code casts
// them to or from numbers; the comments say where.

public enum FWHTTPRequestMethod
{
    Post,
    Get
}

public enum FWHTTPRequestType
{
    PVEStatistics,
    PVELevelRank,
    AppUpgrade,
    GlobalConfig,
    EquipmentConfig,
    PVEFriendsRank,
    WeiboAvatar,
    UploadWeiboAvatar,
    GetWeiboAvatarFromJYServer,
    IAP,
    SignUp,
    Login,
    GetMyInfo,
    UpdateFriends,
    GetFriends,
    GetRanking,
    GetMail,
    ReadMail,
    SendMail,
    GameStart,
    Purchase,
    GetTask,
    RefreshTask,
    CommitTask,
    GetGrowthStatus,
    GetBuildingConfig,
    GetAllBuildingConfig,
    UpdateBuilding,
    UnlockBuilding,
    SelectBuilding,
    GetBagInfo,
    SellBagItem,
    UseBagItem,
    GetAllMaterialConfiguration,
    GetLockAvatar,
    SelectAvatar,
    GetAvatarConfig,
    GetMarket,
    GetActive,
    ReceiveActiveReward,
    GetHttpErrorConfig,
    GetConfigurationsVersion,
    GetBalance,
    Expend_Game_Currency,
    Cancel_Expend_Game_Currency,
    Present_Times,
    ReportInviteQQFriend,
    ReceiveInviteQQFriendReward,
    GetInviteQQFriendRewardConfig,
    GetSendPowerAwardRule,
    GetPointFirstAwardRule,
    GetRankingByPve,
    GetRandomNickName,
    ChangeNickName,
    UpdateUserShadow,
    GetTeamModeConfig,
    GetRuneConfig,
    TellOpenThePage,
    GetLaddersPersonsNum,
    GetAchievementScore,
    GetAchievementAward,
    RequestAchievementAwardReceiveRecord,
    RequestAchievementInfo,
    RequestAchievementConfig,
    GetPveAchievement,
    GetPetConfig,
    GetPetInfo,
    FeedThePet,
    PetGoExplore,
    PetGoFightSelect,
    UnlockPetEfficiency,
    ChangePetEfficiency,
    GetPetExploreResult,
    GetLotteryRewardsData,
    LotteryMakeWishes,
    LotteryRefreshRewards
}

public enum FWConfigurationType
{
    ConfigsVersion,
    ItemConfig,
    AvatarConfig,
    BuildingConfig,
    HttpErrorConfig,
    PVEDropConfig,
    QQInviteRwardConfig,
    SendPowerRewardConfig,
    TeamModeConfig,
    RuneConfig,
    AchievementConfig,
    PetConfig,
    LotteryConfig
}

public enum NetWorkState
{
    Connecting,
    Connected,
    DisConnect
}

public enum ServerID
{
    Gate
}

public enum ClientGameState
{
    Starting,
    Waiting
}

/// <summary>
/// Answer to a game invitation; the values are those of the protocol's JoinGame.JoinType.
/// </summary>
public enum JoinGameType
{
    Join = 1,
    Refuse = 2
}

/// <summary>
/// Kind of a join-state notice; the values are those of the protocol's
/// NotifyUserInviteState.NotifyType.
/// </summary>
public enum NotifyJoinGameType
{
    Invite = 1,
    Join = 2,
    Refuse = 3,
    Start = 4
}

/// <summary>
/// Tasks whose HTTP errors GameController handles; task numbers below 100 are not handled.
/// </summary>
public enum LogicNetWorkTask_Type
{
    PVP_Buy_Buffer = 100
}

/// <summary>
/// Activity kinds: activity ids 1 to 4 are cast straight to it, any other id is Other.
/// </summary>
public enum ActiveType
{
    Other = 0,
    LoginReward = 1,
    Supply = 2,
    WarMachine = 3,
    AdvanceThane = 4
}

/// <summary>
/// Daily task kind: the mission id cast to the enum. A finished PVP match counts toward
/// PVPComplete.
/// </summary>
public enum DailyTaskType
{
    PVPComplete = 2
}

/// <summary>
/// How the user signed in. The MSDK platform number is cast to it, and 0 marks an AI user.
/// </summary>
public enum FWUIBindType
{
    AI = 0,
    QQ = 1,
    WX = 2
}

/// <summary>
/// Gender sent with a new user.
/// </summary>
public enum FWUIUserSex
{
    Other = 0,
    Male = 1,
    Female = 2
}

public enum LogLevel
{
    NORMAL
}
