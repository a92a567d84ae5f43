/// <summary>
/// Holds the message-name strings for the home panel: requests to show its layers (shop, friends,
/// tasks, pack, building, activity, achievements, mail, PvP, PvE, pets, lottery and others),
/// requests to close the PvE and middle layers, and the init and back-key messages. Each value
/// equals its field name. The fields are public static and not readonly, so any code can reassign
/// them.
/// </summary>
public class PanelHomeMessage
{
	public static string Msg_Init = "Msg_Init";
	public static string Msg_ShowShopLayer = "Msg_ShowShopLayer";
	public static string Msg_ShowFriendLayer = "Msg_ShowFriendLayer";
	public static string Msg_ShowTaskLayer = "Msg_ShowTaskLayer";
	public static string Msg_ShowPackLayer = "Msg_ShowPackLayer";
	public static string Msg_ShowBuildingLayer = "Msg_ShowBuildingLayer";
	public static string Msg_ShowActivityLayer = "Msg_ShowActivityLayer";
	public static string Msg_ShowAchievementLayer = "Msg_ShowAchievementLayer";
	public static string Msg_ShowMailLayer = "Msg_ShowMailLayer";
	public static string Msg_ShowPvPLayer = "Msg_ShowPvPLayer";
	public static string Msg_ShowQQPurchaseLayer = "Msg_ShowQQPurchaseLayer";
	public static string Msg_ShowPlayerInfoLayer = "Msg_ShowPlayerInfoLayer";
	public static string Msg_ShowPvELayer = "Msg_ShowPvELayer";
	public static string Msg_ShowLadderLevelInfoLayer = "Msg_ShowLadderLevelInfoLayer";
	public static string Msg_ShowFightStrengthInfoLayer = "Msg_ShowFightStrengthInfoLayer";
	public static string Msg_ClosePvELayer = "Msg_ClosePvELayer";
	public static string Msg_CloseMiddleLayer = "Msg_CloseMiddleLayer";
	public static string Msg_ShowPowerShopLayer = "Msg_ShowPowerShopLayer";
	public static string Msg_KeyBackPressed = "Msg_KeyBackPressed";
	public static string Msg_ShowPetLayer = "Msg_ShowPetLayer";
    public static string Msg_ShowLotteryLayer = "Msg_ShowLotteryLayer";    
}
