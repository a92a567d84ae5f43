/*
 * Plain data holders with public fields, plus two delegate types for network-state and user-state
 * notices, passed between the network code and the UI.
 */
using System.Collections.Generic;

// Small data objects of the network layer and the server's replies.

public delegate void NetWorkStateChangeEvent(NetWorkStateData data);
public delegate void UserStatesEvent(List<UIUserState> list);

public class NetWorkStateData
{
    public ServerID serverID;
    public NetWorkState state;
}

/// <summary>
/// A friend's online state as the gate reports it.
/// </summary>
public class UIUserState
{
    public int userId;
    public long state;
}

public static class FWHttpErrorCode
{
    /// <summary>
    /// Replies are checked against nCode != 0 elsewhere, so 0 means success.
    /// </summary>
    public const int NET_HTTP_SUCCESS = 0;
}

public class MissionData
{
    public class RewardInfo
    {
        public int itemId;
        public int rewardCount;
    }

    public int missionID;
    public DailyTaskType dailyTaskType;
    public int missionCount;
    /// <summary>
    /// A task stays open while this count is below missionCount.
    /// </summary>
    public int missionCompleteCount;
    public string missionDescribe;
    /// <summary>
    /// Decides whether MissionPanel shows the task's refresh button.
    /// </summary>
    public bool refreshStatus;
    /// <summary>
    /// MissionPanel draws only the first entry.
    /// </summary>
    public List<RewardInfo> rewardList;
}

public class UIUserRankItem
{
    public int userId;
    public string nickName;
    public int avatarId;
    public int score;
    public int rank;
    public int currentRank;
    public int beforeTodayLastRank;
    public int ladder_level;
}

public class QQAccountBalanceData
{
    public int balance;
    public int gen_balance;
    public int first_save;
    public int save_amt;
}

public class QQBillInfo
{
    public string billno;
    public int balance;
}
