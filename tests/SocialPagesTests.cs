// Home screen pages of issue 10: activities and login rewards, daily tasks, achievements, mail, friends, rankings, notice, nickname, ladder level, lottery.
using System;
using System.Collections.Generic;
using System.Linq;
using com.xd.FieldWarsEnterprise.Active.unity3d;
using GameServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SocialPagesTests : GameSession
{
    private const string TaskBadge = Home + "/PanelMainBottom/ButtonDailyTask/SpriteTaskNotify";

    private static Dictionary<string, object> Schedule(UserRecord user, int aid)
    {
        return (Dictionary<string, object>)((List<object>)user.Activities["activity"]).Cast<Dictionary<string, object>>().First(a => Convert.ToInt32(a["id"]) == aid)["schedule"];
    }

    [Fact]
    public void TheLoginRewardPopsUpOnTheHomeScreenAndIsReceivedOnce()
    {
        PlayerPrefs.SetString("FWNewbieGuideEventType.Guide_Unlock_Pet", "true"); // the pet guide is done
        UserRecord user = AtHome();
        RunUntil(() => GameObject.Find(Home + "/ActivePanel") != null, "the activity page popping up");

        string monday = Home + "/ActivePanel/Background/ContentBg/LoginRewardView/Monday";
        RunUntil(() => GameObject.Find(monday + "/SelectedMark") != null, "today's reward marked");
        Click(monday);
        RunUntil(() => GameObject.Find(monday + "/CompleteMark") != null, "the reward marked as received");
        Assert.Equal(60, Convert.ToInt32(user.Profile["diamond"])); // 50 + the first day's 10
        Assert.Equal(2, Convert.ToInt32(Schedule(user, 1)["state"]));

        // A second claim of the same day is refused.
        int code = -1;
        Callback<NetWorkHttpError, ActiveReceiveData> onReceived = (e, data) => code = e.nCode;
        Messenger.AddListener(FWEventType.G2U_ReceiveActiveReward, onReceived);
        Messenger.Broadcast<int, int>(FWEventType.U2G_ReceiveActiveReward, 1, 0);
        RunUntil(() => code != -1, "the refusal");
        Messenger.RemoveListener(FWEventType.G2U_ReceiveActiveReward, onReceived);
        Assert.Equal(1602, code);
        Assert.Equal(60, Convert.ToInt32(user.Profile["diamond"]));

        Click(Home + "/ActivePanel/Background/CloseButton");
        RunUntil(() => GameObject.Find(Home + "/ActivePanel") == null, "the activity page closing");
    }

    [Fact]
    public void ActiveLogicRunsTheActivityClockOnTheServerTimeAndWaitsForThePetGuideBeforePoppingUp()
    {
        AtHome(); // the pet guide is not done: no pop-up
        ActiveLogic logic = null;
        RunUntil(() => (logic = GameObject.FindWithTag("ActiveLogic")?.GetComponent<ActiveLogic>()) != null && logic.ActiveData != null, "the activities");
        RunFor(1.2);
        var war = logic.ActiveData.ActiveItemList.First(i => i.activeType == ActiveType.WarMachine);
        Assert.True(war.CanReceive); // its window is the whole day
        Assert.Equal(1, war.schedule.state);
        Assert.True(logic.HasLoginReward);
        Assert.Null(GameObject.Find(Home + "/ActivePanel"));

        // The supply's windows (12-14 h, 18-20 h) follow the server's clock, in local time.
        int hour = DateTime.Now.Hour;
        Assert.Equal(hour >= 12 && hour < 14 || hour >= 18 && hour < 20, logic.ActiveData.ActiveItemList.First(i => i.activeType == ActiveType.Supply).CanReceive);
    }

    [Fact]
    public void DailyTasksAreListedCommittedAndRefreshedOnce()
    {
        UserRecord user = AtHome();
        RunUntil(() => Label(TaskBadge + "/countLabel") == "2", "the task badge");
        Click(Home + "/PanelMainBottom/ButtonDailyTask");
        RunUntil(() => GameObject.Find(Home + "/MissionPanel") != null, "the task page");

        List<MissionData> listed = null;
        Callback<NetWorkHttpError, List<MissionData>> onTasks = (e, list) => listed = list;
        Messenger.AddListener(FWEventType.G2U_RespondDT, onTasks);
        Messenger.Broadcast<List<MissionData>>(FWEventType.U2G_CommitDT, new List<MissionData> { new MissionData { missionID = 1, missionCompleteCount = 3 } });
        RunUntil(() => Label(TaskBadge + "/countLabel") == "1", "one task left on the badge");
        Assert.Equal(3, listed.First(m => m.missionID == 1).missionCompleteCount);

        Messenger.Broadcast<int>(FWEventType.U2G_RequestRefreshDT, 1);
        RunUntil(() => servers.Http.ActionsReceived.Count(a => a == "get_task") >= 3 && Label(TaskBadge + "/countLabel") == "2", "the refreshed task counting again");
        Messenger.Broadcast<int>(FWEventType.U2G_RequestRefreshDT, 1); // a task refreshes once: refused, the list is asked again
        RunUntil(() => servers.Http.ActionsReceived.Count(a => a == "get_task") >= 4, "the list after the refusal");
        Assert.Equal("False", ((Dictionary<string, object>)user.Tasks[0])["refresh"].ToString());
        Messenger.RemoveListener(FWEventType.G2U_RespondDT, onTasks);

        Messenger.Broadcast(FWEventType.G2U_KeyEscapeUp);
        RunUntil(() => GameObject.Find(Home + "/MissionPanel") == null, "the task page closing on the back key");
    }

    [Fact]
    public void TheAchievementPageOpensOnItsDataAndAnAwardIsReceivedOnce()
    {
        UserRecord user = AtHome();
        user.Profile["achievement_score"] = 20;
        Click(Home + "/PanelMainRight/ButtonAchievement");
        string cell = Home + "/AchievementPage/ScrollView/Grid/a1/StateView/";
        RunUntil(() => GameObject.Find(cell + "GetAvailableState") != null, "the claimable achievement");
        Assert.Contains("get_achievement_view", servers.Http.ActionsReceived);
        EngineLoop.RunFrame(); // the cells wire their buttons in Start

        Click(cell + "GetAvailableState");
        Click(cell + "GetAvailableState");
        RunUntil(() => GameObject.Find(cell + "HaseGotState") != null && servers.Http.ActionsReceived.Count(a => a == "get_achievement_award") == 2, "the award");
        Assert.Equal(new[] { "pandect:a1" }, user.AchievementAwards);

        Click(Home + "/AchievementPage/ButtonClose");
        RunUntil(() => GameObject.Find(Home + "/AchievementPage") == null, "the achievement page closing");
    }

    [Fact]
    public void TheAchievementTabsSwitchListsAndAPvpAwardIsClaimedAsPvp()
    {
        UserRecord user = AtHome();
        user.Profile["won"] = 1;
        Click(Home + "/PanelMainRight/ButtonAchievement");
        string page = Home + "/AchievementPage", cell = page + "/ScrollView/Grid/a1";
        RunUntil(() => GameObject.Find(cell + "/StateView/UnReachState") != null, "the summary list");

        Click(page + "/ButtonTabPvp");
        RunFor(0.3); // the new cell wires its button in Start
        Assert.Equal("Win a PVP match", Label(cell + "/DescriptionLabel"));
        Assert.Equal(new[] { "1", "1" }, new[] { Label(cell + "/NumLabel1"), Label(cell + "/NumLabel2") });
        Click(cell + "/StateView/GetAvailableState");
        RunUntil(() => GameObject.Find(cell + "/StateView/HaseGotState") != null, "the PVP award");
        Assert.Equal(new[] { "pvp:a1" }, user.AchievementAwards);

        Click(page + "/ButtonTabPve");
        Assert.Equal("Win 3 campaign levels", Label(cell + "/DescriptionLabel"));
        Assert.Null(GameObject.Find(cell).GetComponent<AchievementCellItem_PVP>());
        Click(page + "/ButtonTabPvp");
        Assert.NotNull(GameObject.Find(cell + "/StateView/HaseGotState")); // the page keeps the claim
    }

    [Fact]
    public void MailIsListedReadForItsAwardAndSentToAFriend()
    {
        UserRecord friend = servers.State.CreateUser("TEST-QQ-0002", "Friend", 1, false);
        UserRecord user = KnownPlayer();
        servers.State.AddMail(user, new Dictionary<string, object> { { "type", "system" }, { "icon_id", "1" }, { "message", "gift" }, { "expire", ServerState.Now() + 3600 },
            { "from", 0 }, { "to", user.Uid }, { "state", 0 }, { "title", "Welcome" }, { "award", new List<object> { new Dictionary<string, object> { { "type", 1001 }, { "count", 3 } } } } });
        SignInToHome(user);
        Click(Home + "/PanelMainBottom/ButtonMail");
        RunUntil(() => GameObject.Find(Home + "/MailPage") != null, "the mail page");

        List<UIMail> mails = null;
        Callback<List<UIMail>, int> onMail = (list, now) => mails = list;
        Messenger.AddListener(FWEventType.G2U_RespondMail, onMail);
        Messenger.Broadcast<int>(FWEventType.U2G_RequestMail, 0);
        RunUntil(() => mails != null, "the mail list");
        Messenger.RemoveListener(FWEventType.G2U_RespondMail, onMail);
        Assert.Equal("Welcome", mails.Single().title);

        int bagBefore = user.Bag[1001];
        bool read = false, sent = false;
        Callback<NetWorkHttpError> onRead = e => read = e.nCode == 0;
        Callback onSent = () => sent = true;
        Messenger.AddListener(FWEventType.G2U_RespondReadMail, onRead);
        Messenger.AddListener(FWEventType.G2U_RespondSendMail, onSent);
        Messenger.Broadcast<List<long>>(FWEventType.U2G_ReadMail, new List<long> { mails[0].id });
        Messenger.Broadcast<UIMail>(FWEventType.U2G_SendMail, new UIMail { type = UIMailType.Friend, from = user.Uid, to = friend.Uid, text = "hello" });
        RunUntil(() => read && sent, "the read and send answers");
        Messenger.RemoveListener(FWEventType.G2U_RespondReadMail, onRead);
        Messenger.RemoveListener(FWEventType.G2U_RespondSendMail, onSent);
        Assert.Equal(bagBefore + 3, user.Bag[1001]);
        Assert.Equal("hello", friend.Mail.Single()["message"]);
    }

    [Fact]
    public void TheFriendPageListsFriendsByScoreAndTheInviteRewardNeedsEnoughInvitations()
    {
        UserRecord low = servers.State.CreateUser("TEST-QQ-0002", "Low", 1, false);
        UserRecord high = servers.State.CreateUser("TEST-QQ-0003", "High", 1, false);
        high.Profile["score"] = 2000;
        UserRecord user = KnownPlayer();
        user.Friends.AddRange(new[] { low.Uid, high.Uid });
        SignInToHome(user);

        Click(Home + "/PanelMainBottom/ButtonFriend");
        RunUntil(() => GameObject.Find(Home + "/PanelFriend") != null, "the friend page");
        FriendListCell[] rows = null;
        RunUntil(() => (rows = GameObject.Find(Home + "/PanelFriend/ScrollView/Grid").GetComponentsInChildren<FriendListCell>()).Length == 2, "the friend rows");
        Assert.Equal(new[] { "High", "Low" }, rows.Select(r => r.labelName_.GetComponent<UILabel>().text));
        Assert.Equal("sprite_friend_rank_2", rows[1].spriteRank_.GetComponent<UISprite>().spriteName);

        var answers = new List<string>();
        Callback<NetWorkHttpError, int> onReport = (e, n) => answers.Add("report " + e.nCode + " " + n);
        Callback<NetWorkHttpError, int> onReceive = (e, n) => answers.Add("receive " + e.nCode);
        Messenger.AddListener(FWEventType.G2U_ReportInviteQQFriend, onReport);
        Messenger.AddListener(FWEventType.G2U_ReceiveInviteQQReward, onReceive);
        Messenger.Broadcast<int>(FWEventType.U2G_ReceiveInviteQQReward, 1);
        RunUntil(() => answers.Count == 1, "the refused reward");
        Messenger.Broadcast<int>(FWEventType.U2G_ReportInviteQQFriend, 2);
        RunUntil(() => answers.Count == 2, "the report");
        Messenger.Broadcast<int>(FWEventType.U2G_ReceiveInviteQQReward, 1);
        RunUntil(() => answers.Count == 3, "the reward");
        Messenger.RemoveListener(FWEventType.G2U_ReportInviteQQFriend, onReport);
        Messenger.RemoveListener(FWEventType.G2U_ReceiveInviteQQReward, onReceive);
        Assert.Equal(new[] { "receive 1801", "report 0 2", "receive 0" }, answers);

        Click(Home + "/PanelFriend/ButtonClose");
        RunUntil(() => GameObject.Find(Home + "/PanelFriend") == null, "the friend page closing");
    }

    [Fact]
    public void StaminaIsSentToAFriendOnceADay()
    {
        UserRecord friend = servers.State.CreateUser("TEST-QQ-0002", "Friend", 1, false);
        UserRecord user = KnownPlayer();
        user.Friends.Add(friend.Uid);
        SignInToHome(user);
        string page = Home + "/PanelFriend", button = page + "/ScrollView/Grid/FriendListCell(Clone)/ButtonSendPower";
        Click(Home + "/PanelMainBottom/ButtonFriend");
        RunUntil(() => GameObject.Find(button) != null, "the send-power button");
        RunFor(0.3); // the row wires its buttons in Start

        Click(button);
        RunUntil(() => friend.Mail.Count == 1 && GameObject.Find(button) == null, "the stamina mail and the row marked sent");
        var award = (Dictionary<string, object>)((List<object>)friend.Mail[0]["award"]).Single();
        Assert.Equal(new object[] { "friend", 12L, 1L }, new[] { friend.Mail[0]["type"], award["type"], award["count"] });

        // The next day's gift waits: the reopened page leaves the button off, and a second mail today is refused.
        RunUntil(() => FWUserManager.GetInstance().ListFriends.Single().sendHeartRemainTime > 0, "the friends read again");
        Click(page + "/ButtonClose");
        RunUntil(() => GameObject.Find(page) == null, "the friend page closing");
        Click(Home + "/PanelMainBottom/ButtonFriend");
        RunUntil(() => GameObject.Find(page + "/ScrollView/Grid/FriendListCell(Clone)") != null, "the friend row");
        Assert.Null(GameObject.Find(button));
        Messenger.Broadcast<int>(FWEventType.U2U_SendPower, friend.Uid);
        RunUntil(() => servers.Http.ActionsReceived.Count(a => a == "send_mail") == 2, "the second mail");
        RunFor(0.5);
        Assert.Single(friend.Mail);

        // A row's challenge (its button is never shown by the row) opens the PVP panel's 2v2 team page.
        Messenger.Broadcast<int>(FWEventType.U2U_ChallengeFriend, friend.Uid);
        RunUntil(() => GameObject.Find(Home + "/PanelMainPVP/PanelPrepare/Widget2v2") != null && GameObject.Find(page) == null, "the 2v2 team page");
    }

    [Fact]
    public void TheLadderRankingAndItsPlayerCountsComeFromTheServer()
    {
        UserRecord other = servers.State.CreateUser("TEST-QQ-0002", "Top", 1, false);
        other.Profile["score"] = 5000;
        UserRecord user = AtHome();

        List<UIUserRankItem> ranking = null;
        Dictionary<string, object> counts = null;
        Callback<List<UIUserRankItem>, UIUserRankItem, string> onRank = (list, self, type) => { if (type == "global") ranking = list; };
        Callback<NetWorkHttpError, Dictionary<string, object>> onCounts = (e, result) => counts = result;
        Messenger.AddListener(FWEventType.G2U_RespondRank, onRank);
        Messenger.AddListener(FWEventType.G2U_RespondGetLaddersPersonsNum, onCounts);
        Messenger.Broadcast<int, string, int, string>(FWEventType.U2G_RequestRank, user.Uid, "global", 1, "test");
        Messenger.Broadcast(FWEventType.U2G_RequestLaddersPersonsNum);
        RunUntil(() => ranking != null && counts != null, "the ranking and the counts");
        Messenger.RemoveListener(FWEventType.G2U_RespondRank, onRank);
        Messenger.RemoveListener(FWEventType.G2U_RespondGetLaddersPersonsNum, onCounts);
        Assert.Equal(new[] { "Top", "Server Hero" }, ranking.Select(r => r.nickName));
        Assert.NotEmpty(counts);
    }

    [Fact]
    public void ANoticeComesBeforeTheGateLoginOfAnAdvancedPlayerAndItsOkConnects()
    {
        UserRecord user = KnownPlayer();
        user.Profile["pve_progress"] = 11;
        StartAndSignIn();
        RunUntil(() => GameObject.Find("UI Root/NoticePage(Clone)/ButtonOK") != null, "the notice's OK button once the configs are in");
        Assert.DoesNotContain(user.Uid, servers.Gate.OnlineUsers);
        Click("UI Root/NoticePage(Clone)/ButtonOK");
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the gate login and the home screen");
        Assert.Null(GameObject.Find("UI Root/NoticePage(Clone)"));
    }

    [Fact]
    public void ANewPlayerIsShownTheNamingViewAndChoosesARandomNameOnce()
    {
        servers.State.CreateUser("TEST-QQ-0002", "Taken", 1, false);
        StartAndSignIn(); // a new account: changed_name 0
        RunUntil(() => GameObject.Find("UI Root/GetNamePanel") != null, "the naming view");

        var answers = new List<string>();
        Callback<NetWorkHttpError, string> onRandom = (e, name) => answers.Add(name);
        Callback<NetWorkHttpError, string> onChange = (e, name) => answers.Add(e.nCode + " " + name);
        Messenger.AddListener(FWEventType.G2U_RespondRandomNickName, onRandom);
        Messenger.AddListener(FWEventType.G2U_RespondChangeNickName, onChange);
        Messenger.Broadcast<int>(FWEventType.U2G_RequestRandomNickName, 2);
        RunUntil(() => answers.Count == 1, "a random name");
        Assert.StartsWith("Lady", answers[0]);
        Messenger.Broadcast<string>(FWEventType.U2G_RequestChangeNickName, "Taken");
        RunUntil(() => answers.Count == 2, "the refusal");
        Messenger.Broadcast<string>(FWEventType.U2G_RequestChangeNickName, answers[0]);
        RunUntil(() => answers.Count == 3, "the change");
        Messenger.RemoveListener(FWEventType.G2U_RespondRandomNickName, onRandom);
        Messenger.RemoveListener(FWEventType.G2U_RespondChangeNickName, onChange);
        Assert.StartsWith("1102", answers[1]);
        Assert.Equal("0 " + answers[0], answers[2]);
        UserRecord me = servers.State.FindByOpenId(OpenId);
        Assert.Equal(answers[0], me.Profile["name"]);
        Assert.Equal(1, Convert.ToInt32(me.Profile["changed_name"]));
    }

    [Fact]
    public void TheLadderLevelPageOpensFromTheLadderSprite()
    {
        AtHome();
        Click(Home + "/PanelBattleEntrance/SpriteLadderLevel");
        RunUntil(() => GameObject.Find(Home + "/LadderLevelPage") != null, "the ladder level page");
    }

    [Fact]
    public void ALotteryWishIsMadeForDiamondsAndOneWithoutEnoughIsRefused()
    {
        UserRecord user = AtHome();
        Click(Home + "/PanelBattleEntrance/ButtonLottery");
        string page = Home + "/Lottery";
        RunUntil(() => Label(page + "/Deluxe/LabelCost") == "50", "the prizes and costs");
        RunFor(1.2);
        Assert.Equal(string.Empty, Label(page + "/LabelFreeWishTime")); // the free wish is ready now
        Assert.Equal("Sprite_material_2001", GameObject.Find(page + "/Deluxe/SpritePrize").GetComponent<UISprite>().spriteName);

        Click(page + "/Intermediate/ButtonWish");
        RunUntil(() => Label(page + "/LabelResult") == "Nerve x1", "the loot");
        RunUntil(() => Label(Home + "/PanelMainTop/ButtonDiamondTips/LabelDiamond") == "40", "the balance after the wish");
        Assert.Equal(1, user.Bag[103]);

        Click(page + "/Deluxe/ButtonWish"); // 50 diamonds, 40 left
        Func<string> tip = () => GameObject.Find(page).GetComponentInChildren<TipsLayer>()?.GetComponentInChildren<UILabel>().text;
        RunUntil(() => !string.IsNullOrEmpty(tip()), "the refusal");
        Assert.Equal("[FFFF00FF]diamond balance too low", tip());
        Assert.Equal(40, Convert.ToInt32(user.Profile["diamond"]));
        Assert.False(user.Bag.ContainsKey(2001));

        Click(page + "/ButtonClose");
        RunUntil(() => GameObject.Find(page) == null, "the lottery page closing");
    }
}
