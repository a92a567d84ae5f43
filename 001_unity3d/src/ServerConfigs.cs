/*
 * Holds the configurations ConfigurationManager keeps for avatars with their unlock requirements,
 * team modes, runes, QQ invite rewards and send-power rewards. Each top-level config derives from
 * ConfigurationBase and mostly holds a dictionary of items. Only AvatarConfig and
 * SendPowerRewardConfig set their ConfigType in a constructor here.
 */
using System;
using System.Collections.Generic;

// Configurations that FWHttpTool builds from the server's config replies and ConfigurationManager
// keeps (serialized like the other ConfigurationBase classes).

[Serializable]
public class AvatarConfig : ConfigurationBase
{
    public AvatarConfig()
    {
        ConfigType = FWConfigurationType.AvatarConfig;
    }

    public Dictionary<int, AvatarItem> AvatarItemDic { get; set; }
}

[Serializable]
public class AvatarItem
{
    public enum UnLockRequireMentType
    {
        SINGLE_PLAY,
        PVP,
        PVE
    }

    public int id;
    public string strSpriteFileName;
    /// <summary>
    /// Each pair is a requirement kind together with its number.
    /// </summary>
    public List<KeyValuePair<UnLockRequireMentType, int>> unLockRequireMentList;
}

[Serializable]
public class TeamModeConfig : ConfigurationBase
{
    [Serializable]
    public class TeamMode
    {
        public string Description;
        public string Entrance;
    }

    /// <summary>
    /// Keyed by a string and starts empty. AvatarItemDic and the two reward dictionaries below have
    /// no initializer, so they stay null until assigned.
    /// </summary>
    public Dictionary<string, TeamMode> config = new Dictionary<string, TeamMode>();
}

[Serializable]
public class RuneConfig : ConfigurationBase
{
    /// <summary>
    /// Effect of one rune: the addition it gives and how long it lasts (ms).
    /// </summary>
    [Serializable]
    public class RuneSymbolConfig
    {
        public int Addition;
        public int EffectTime;
    }

    public int FirstRefreshTime;
    public int RefreshCycleTime;
    public RuneSymbolConfig AttackConfig = new RuneSymbolConfig();
    public RuneSymbolConfig DefenseConfig = new RuneSymbolConfig();
    public RuneSymbolConfig SpeedConfig = new RuneSymbolConfig();
    public RuneSymbolConfig ProductConfig = new RuneSymbolConfig();
}

[Serializable]
public class QQInviteRwardConfig : ConfigurationBase
{
    public Dictionary<string, List<QQInviteRewardItem>> QQInviteRewardDic;
}

[Serializable]
public class QQInviteRewardItem
{
    public string itemID;
    public int rewardID;
    public int rewardCount;
    public int requiredInviteCount;
}

[Serializable]
public class SendPowerRewardConfig : ConfigurationBase
{
    public SendPowerRewardConfig()
    {
        ConfigType = FWConfigurationType.SendPowerRewardConfig;
    }

    /// <summary>
    /// PanelFriend puts every item of every list into a single friend mail. The string keys only
    /// group the items, and all groups are sent together.
    /// </summary>
    public Dictionary<string, List<SendPowerRewardItem>> SendPowerRewardDic;
}

[Serializable]
public class SendPowerRewardItem
{
    public int rewardID;
    public int rewardCount;
}
