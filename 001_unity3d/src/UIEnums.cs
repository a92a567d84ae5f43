// Enums of the home-screen pages, market, bag, mail and buildings. Values are fixed only where the
// code casts them to or from numbers; the comments say where.

public enum HomePanelState
{
    STATE_BATTLE_ENTRANCE,
    STATE_PVP,
    STATE_PVE_BIGMAP,
    STATE_BUILDINGPAGE,
    STATE_ACTIVEPAGE
}

public enum PvPPanelState
{
    STATE_1V1,
    STATE_1V1_MATCHING,
    STATE_1VN,
    STATE_2V2_SHOP,
    STATE_2V2_SHOP_TEAM_MEMBER,
    STATE_RANK
}

public enum TeamMatchItemState
{
    CanInvite,
    Inviting,
    Invited,
    NoInvite,
    Playing,
    Rest,
    Offline
}

/// <summary>
/// Building of a building group; the value is the stage id of its pages (BuildIndex.StageId), and
/// the one before a building's value is the building it unlocks from, Militia being the first.
/// </summary>
public enum BuildInfoType
{
    Militia = 1,
    Infantry = 2,
    Reinstall = 3,
    Samurai = 4,
    Cavalry = 5,
    Tower = 6,
    Smithy = 7
}

public enum BuildActiveStatus
{
    Used,
    Free,
    Locked,
    CanUnLock,
    Unopen,
    Replaced
}

public enum FWItemType
{
    consumables,
    material,
    special,
    petFood
}

/// <summary>
/// Shop list kinds; sent to and read back from the server as numbers.
/// </summary>
public enum FWMarketType
{
    Shop = 0,
    Buffer = 1,
    Power = 2
}

public enum MarketGoodsType
{
    MaterialGoods,
    CoinGoods,
    BetaGoods
}

public enum MarketGoodsItemState
{
    Active,
    Disable
}

/// <summary>
/// Currency of a price; cast from the server's "currency_type"/"money_type" numbers.
/// </summary>
public enum UIPayment
{
    Coin = 1,
    Diamond = 2,
    RMB = 3
}

/// <summary>
/// Props and shop goods; the props keep the protocol's PropsType values and the coin goods are
/// goods ids of the market.
/// </summary>
public enum UIPropsType
{
    Nerve = 103,
    Volition = 104,
    Sprint = 105,
    NoFireToken = 106,
    WinToken = 108,
    Coin800 = 201,
    Coin9800 = 202,
    Coin100000 = 203
}

public enum FWDiamondBagType
{
    Bag1,
    Bag2,
    Bag3
}

public enum FWPackageAlterWindowType
{
}

/// <summary>
/// Mail state; cast from the server's "state" number.
/// </summary>
public enum UIMailState
{
    UnRead = 0
}

public enum UIMailType
{
    System,
    Friend,
    Notice
}

public enum FlashType
{
    Diamond,
    Gold,
    Heart
}

public enum PageAnimationType
{
    Scale_MinToMax,
    Pos_TToB,
    Pos_BToT,
    Pos_LToR,
    Pos_RToL
}

public enum CurveOrderType
{
    ASC,
    DESC
}

public enum ConfirmTileType
{
    TypeNone
}

public enum TipsRelative
{
    RelativeUp,
    RelativeDown
}

public enum RemarkType
{
    TitleContent,
    TitleContentValue,
    TitleContentPrice
}

public enum RemarkPositionType
{
    Up,
    Down,
    TOP
}
