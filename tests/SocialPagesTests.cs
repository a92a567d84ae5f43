// Home screen pages: activities and login rewards, daily tasks, achievements, mail, friends, rankings, notice, nickname, ladder level, lottery.
using System;
using System.Collections.Generic;
using System.Linq;
using com.xd.FieldWarsEnterprise.Active.unity3d;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// GameSession supplies the servers, the sign-in helpers and the Click, Label and RunUntil steps;
/// the Engine collection keeps these tests from running in parallel with the other engine tests.
/// </summary>
[Collection("Engine")]
public class SocialPagesTests : GameSession
{
    /// <summary>
    /// This is the badge on the daily-task button; its count label shows how many tasks can be
    /// claimed.
    /// </summary>
    private const string TaskBadge = Home + "/PanelMainBottom/ButtonDailyTask/SpriteTaskNotify";

    private static Dictionary<string, object> Schedule(UserRecord user, int aid)
    {
        // Finds the activity with the given id in the user's server-side list and returns its
        // schedule dictionary. First throws if no such activity exists, and Convert.ToInt32
        // accepts the id whether it was stored boxed as int or long.
        return (Dictionary<string, object>)((List<object>)user.Activities["activity"]).Cast<Dictionary<string, object>>().First(a => Convert.ToInt32(a["id"]) == aid)["schedule"];
    }

    [Fact]
    public void TheLoginRewardPopsUpOnTheHomeScreenAndIsReceivedOnce()
    {
        // Marking the pet guide as done matters because the activity pop-up waits for that guide,
        // as the next test shows.
        PlayerPrefs.SetString("FWNewbieGuideEventType.Guide_Unlock_Pet", "true"); // the pet guide is done
        UserRecord user = AtHome();
        RunUntil(() => GameObject.Find(Home + "/ActivePanel") != null, "the activity page popping up");

        string monday = Home + "/ActivePanel/Background/ContentBg/LoginRewardView/Monday";
        // Today's reward has to be marked before it can be tapped; the tap is only made once the
        // mark exists.
        RunUntil(() => GameObject.Find(monday + "/SelectedMark") != null, "today's reward marked");
        Click(monday);
        RunUntil(() => GameObject.Find(monday + "/CompleteMark") != null, "the reward marked as received");
        Assert.Equal(60, Convert.ToInt32(user.Profile["diamond"])); // 50 + the first day's 10
        // The server-side schedule of activity 1 records the claim as state 2.
        Assert.Equal(2, Convert.ToInt32(Schedule(user, 1)["state"]));

        // A second claim of the same day is refused.
        int code = -1;
        // code starts at -1 so the wait below can tell when any reply has arrived, whatever its
        // code.
        Callback<NetWorkHttpError, ActiveReceiveData> onReceived = (e, data) => code = e.nCode;
        Messenger.AddListener(FWEventType.G2U_ReceiveActiveReward, onReceived);
        // This sends the same request the page sends for activity 1, the activity whose schedule
        // was checked above.
        Messenger.Broadcast<int, int>(FWEventType.U2G_ReceiveActiveReward, 1, 0);
        RunUntil(() => code != -1, "the refusal");
        // The listener is removed so it does not stay subscribed for later tests.
        Messenger.RemoveListener(FWEventType.G2U_ReceiveActiveReward, onReceived);
        // The second claim is refused with code 1602, and the diamond balance stays at 60.
        Assert.Equal(1602, code);
        Assert.Equal(60, Convert.ToInt32(user.Profile["diamond"]));

        Click(Home + "/ActivePanel/Background/CloseButton");
        RunUntil(() => GameObject.Find(Home + "/ActivePanel") == null, "the activity page closing");
    }

    [Fact]
    public void ActiveLogicRunsTheActivityClockOnTheServerTimeAndWaitsForThePetGuideBeforePoppingUp()
    {
        UserRecord user = KnownPlayer();
        user.Profile["won"] = 3;
        SignInToHome(user); // the pet guide is not done: no pop-up
        ActiveLogic logic = null;
        // The loop waits for both the tagged ActiveLogic object and its data, since the component
        // exists before the server reply fills ActiveData.
        RunUntil(() => (logic = GameObject.FindWithTag("ActiveLogic")?.GetComponent<ActiveLogic>()) != null && logic.ActiveData != null, "the activities");
        // More than a second of the activity clock passes before CanReceive is read.
        RunFor(1.2);
        var war = logic.ActiveData.ActiveItemList.First(i => i.activeType == ActiveType.WarMachine);
        Assert.True(war.CanReceive); // its window is the whole day
        // wcnt carries the 3 PVP wins set on the profile above.
        Assert.Equal(3, war.schedule.wcnt); // his PVP wins
        Assert.Equal(1, war.schedule.state);
        Assert.True(logic.HasLoginReward);
        // Although a login reward is waiting, the page stays shut because the pet guide is not
        // done.
        Assert.Null(GameObject.Find(Home + "/ActivePanel"));

        // The supply's windows (12-14 h, 18-20 h) follow the server's clock, in local time.
        int hour = DateTime.Now.Hour;
        // The expected value is worked out from the same local hour, for example true at 13:30 or
        // 18:10 and false at 14:00 or 20:00.
        Assert.Equal(hour >= 12 && hour < 14 || hour >= 18 && hour < 20, logic.ActiveData.ActiveItemList.First(i => i.activeType == ActiveType.Supply).CanReceive);
    }

    [Fact]
    public void TheTaskPageListsTheTasksRefreshesClaimsAFinishedOneAndGoesToPvp()
    {
        // Marking the second task complete makes it the only claimable one, which the badge count
        // of 1 below reflects.
        UserRecord user = KnownPlayer();
        ((Dictionary<string, object>)user.Tasks[1])["complete"] = 1; // the PVP match is played
        SignInToHome(user);
        RunUntil(() => Label(TaskBadge + "/countLabel") == "1", "the task badge");
        Click(Home + "/PanelMainBottom/ButtonDailyTask");
        string rows = Home + "/MissionPanel/ScrollView/Grid/";
        // The first row's progress of 0/3 shows the rows are filled from the server's task data.
        RunUntil(() => Label(rows + "MissionItem0/LabelProgress") == "0/3", "the task rows");
        RunFor(0.5);
        Assert.Equal("Play a PVP match", Label(rows + "MissionItem1/LabelText"));
        Assert.Equal("Sprite_material_103", GameObject.Find(rows + "MissionItem1/Award/SpriteGoods").GetComponent<UISprite>().spriteName);
        // The first task has no go button, while the PVP task's row has one.
        Assert.Null(GameObject.Find(rows + "MissionItem0/ButtonGo"));

        Click(rows + "MissionItem0/ButtonCommit"); // not finished: a tip, nothing sent
        RunUntil(() => Label(Home + "/MissionPanel/TipsLayer(Clone)/Label") == "[FFFF00FF]任务还未完成", "the tip");
        Click(rows + "MissionItem1/ButtonCommit");
        RunUntil(() => servers.Http.ActionsReceived.Contains("commit_task"), "the claim");
        // Exactly one commit_task must reach the server for the single claim.
        Assert.Equal(1, servers.Http.ActionsReceived.Count(a => a == "commit_task"));

        Click(rows + "MissionItem0/ButtonRefresh");
        RunUntil(() => GameObject.Find(rows + "MissionItem0/LabelText") != null && GameObject.Find(rows + "MissionItem0/ButtonRefresh") == null, "the task refreshed once");
        // The task's refresh flag is stored as a bool, so false prints as "False" and a second
        // refresh is no longer offered.
        Assert.Equal("False", ((Dictionary<string, object>)user.Tasks[0])["refresh"].ToString());

        // This gives the rebuilt rows time before the go button is tapped.
        RunFor(0.5);
        Click(rows + "MissionItem1/ButtonGo");
        RunUntil(() => GameObject.Find(Home + "/PanelMainPVP") != null && GameObject.Find(Home + "/MissionPanel") == null, "the PVP panel");
    }

    [Fact]
    public void TheAchievementPageOpensOnItsDataAndAnAwardIsReceivedOnce()
    {
        UserRecord user = AtHome();
        // The score starts at 20 so the PVP award's 10 points can be checked later as 30.
        user.Profile["achievement_score"] = 20;
        Click(Home + "/PanelMainRight/ButtonAchievement");
        string cell = Home + "/AchievementPage/ScrollView/Grid/a1/StateView/";
        RunUntil(() => GameObject.Find(cell + "GetAvailableState") != null, "the claimable achievement");
        Assert.Contains("get_achievement_view", servers.Http.ActionsReceived);
        EngineLoop.RunFrame(); // the cells wire their buttons in Start

        // The second tap is answered "already received" (1701).
        var codes = new List<int>();
        // Codes are collected in arrival order; the check below sorts them because the two replies
        // to the double tap may come back in either order.
        Callback<NetWorkHttpError, string> onAward = (e, id) => codes.Add(e.nCode);
        Messenger.AddListener(FWEventType.G2U_RespondGetAchievementAward, onAward);
        Click(cell + "GetAvailableState");
        Click(cell + "GetAvailableState");
        RunUntil(() => GameObject.Find(cell + "HaseGotState") != null && codes.Count == 2, "the award");
        Assert.Equal(new[] { 0, 1701 }, codes.OrderBy(c => c));
        // The server records the claim under the summary list's key "pandect:a1", exactly once.
        Assert.Equal(new[] { "pandect:a1" }, user.AchievementAwards);
        Assert.Equal(60, Convert.ToInt32(user.Profile["diamond"])); // 50 + its 10

        // "Win a PVP match" is refused before his first win, and after it gives its Nerve and its 10 achievement points.
        Messenger.Broadcast(FWEventType.U2G_GetAchievementAward, user.Uid, GameController.AchievementAwardType.AchievementAward_PVP, "a1", "a1");
        RunUntil(() => codes.Count == 3, "the refusal");
        // One PVP win makes the same request succeed.
        user.Profile["won"] = 1;
        Messenger.Broadcast(FWEventType.U2G_GetAchievementAward, user.Uid, GameController.AchievementAwardType.AchievementAward_PVP, "a1", "a1");
        RunUntil(() => codes.Count == 4, "the PVP award");
        Messenger.RemoveListener(FWEventType.G2U_RespondGetAchievementAward, onAward);
        // Skip(2) leaves the two PVP replies: 1702 before the win, then 0.
        Assert.Equal(new[] { 1702, 0 }, codes.Skip(2));
        // The tuple compares the single Nerve item (id 103) and the score, which went from 20 to
        // 30.
        Assert.Equal((1, 30), (user.Bag[103], Convert.ToInt32(user.Profile["achievement_score"])));

        Click(Home + "/AchievementPage/ButtonClose");
        RunUntil(() => GameObject.Find(Home + "/AchievementPage") == null, "the achievement page closing");
    }

    [Fact]
    public void TheAchievementTabsSwitchListsAndAPvpAwardIsClaimedAsPvp()
    {
        UserRecord user = AtHome();
        // The win is set before the page opens, so the PVP tab's a1 cell is claimable from the
        // start.
        user.Profile["won"] = 1;
        Click(Home + "/PanelMainRight/ButtonAchievement");
        string page = Home + "/AchievementPage", cell = page + "/ScrollView/Grid/a1";
        // The page opens on the summary list, where a1 is not yet reached.
        RunUntil(() => GameObject.Find(cell + "/StateView/UnReachState") != null, "the summary list");

        Click(page + "/ButtonTabPvp");
        RunFor(0.3); // the new cell wires its button in Start
        Assert.Equal("Win a PVP match", Label(cell + "/DescriptionLabel"));
        Assert.Equal(new[] { "1", "1" }, new[] { Label(cell + "/NumLabel1"), Label(cell + "/NumLabel2") });
        Click(cell + "/StateView/GetAvailableState");
        RunUntil(() => GameObject.Find(cell + "/StateView/HaseGotState") != null, "the PVP award");
        // A claim made on the PVP tab is stored as "pvp:a1", not under the summary key.
        Assert.Equal(new[] { "pvp:a1" }, user.AchievementAwards);

        Click(page + "/ButtonTabPve");
        Assert.Equal("Win 3 campaign levels", Label(cell + "/DescriptionLabel"));
        // The PVE tab reuses the same a1 cell path without the PVP cell component.
        Assert.Null(GameObject.Find(cell).GetComponent<AchievementCellItem_PVP>());
        Click(page + "/ButtonTabPvp");
        Assert.NotNull(GameObject.Find(cell + "/StateView/HaseGotState")); // the page keeps the claim
    }

    [Fact]
    public void TheMailPageListsTheMailAndReadingOneReceivesItsAwardAndMailIsSentToAFriend()
    {
        // The friend account exists on the server before sign-in, so the mail below has a real
        // recipient.
        UserRecord friend = servers.State.CreateUser("TEST-QQ-0002", "Friend", 1, false);
        UserRecord user = KnownPlayer(); // a new player's welcome mail: 3 iron
        SignInToHome(user);
        Click(Home + "/PanelMainBottom/ButtonMail");
        string row = Home + "/MailPage/ScrollView/Grid/MailItem0";
        RunUntil(() => Label(row + "/LabelTitle") == "Welcome", "the mail rows");
        Assert.Equal("3", Label(row + "/Award/LabelCount"));
        RunFor(0.5);

        // The iron count is taken before reading, so the +3 can be checked against it.
        int bagBefore = user.Bag[1001];
        Click(row + "/ButtonRead");
        // GameObject.Find does not return inactive objects, so the hidden button is reached
        // through its parent's transform.
        RunUntil(() => !GameObject.Find(row).transform.FindChild("ButtonRead").gameObject.activeSelf, "the mail read");
        Assert.Equal(bagBefore + 3, user.Bag[1001]);
        // The badge is looked up the same way, through its button's transform, because it is
        // hidden rather than destroyed.
        RunUntil(() => !GameObject.Find(Home + "/PanelMainBottom/ButtonMail").transform.FindChild("SpriteMailNotify").gameObject.activeSelf, "the unread badge gone");

        bool sent = false;
        Callback onSent = () => sent = true;
        Messenger.AddListener(FWEventType.G2U_RespondSendMail, onSent);
        // The request the mail page would send is broadcast directly, as a friend mail from this
        // user to the other account.
        Messenger.Broadcast<UIMail>(FWEventType.U2G_SendMail, new UIMail { type = UIMailType.Friend, from = user.Uid, to = friend.Uid, text = "hello" });
        RunUntil(() => sent, "the send answer");
        Messenger.RemoveListener(FWEventType.G2U_RespondSendMail, onSent);
        Assert.Equal("hello", friend.Mail.Last()["message"]);

        Click(Home + "/MailPage/ButtonClose");
        RunUntil(() => GameObject.Find(Home + "/MailPage") == null, "the mail page closing");
    }

    [Fact]
    public void TheFriendPageListsFriendsByScoreAndTheInviteRewardNeedsEnoughInvitations()
    {
        UserRecord low = servers.State.CreateUser("TEST-QQ-0002", "Low", 1, false);
        UserRecord high = servers.State.CreateUser("TEST-QQ-0003", "High", 1, false);
        // Only the second account gets a score, so the order of the rows shows the list sorted by
        // score.
        high.Profile["score"] = 2000;
        UserRecord user = KnownPlayer();
        user.Friends.AddRange(new[] { low.Uid, high.Uid });
        SignInToHome(user);

        Click(Home + "/PanelMainBottom/ButtonFriend");
        RunUntil(() => GameObject.Find(Home + "/PanelFriend") != null, "the friend page");
        FriendListCell[] rows = null;
        // The rows are looked up again on each step until both friends' cells exist.
        RunUntil(() => (rows = GameObject.Find(Home + "/PanelFriend/ScrollView/Grid").GetComponentsInChildren<FriendListCell>()).Length == 2, "the friend rows");
        // The higher score comes first even though that friend was added second.
        Assert.Equal(new[] { "High", "Low" }, rows.Select(r => r.labelName_.GetComponent<UILabel>().text));
        // The second row shows the rank-2 sprite.
        Assert.Equal("sprite_friend_rank_2", rows[1].spriteRank_.GetComponent<UISprite>().spriteName);

        var answers = new List<string>();
        // Both events write into one list as text, so a single assert checks their order and codes
        // together.
        Callback<NetWorkHttpError, int> onReport = (e, n) => answers.Add("report " + e.nCode + " " + n);
        Callback<NetWorkHttpError, int> onReceive = (e, n) => answers.Add("receive " + e.nCode);
        Messenger.AddListener(FWEventType.G2U_ReportInviteQQFriend, onReport);
        Messenger.AddListener(FWEventType.G2U_ReceiveInviteQQReward, onReceive);
        // The reward is asked for before any invitation is reported, and the server refuses it
        // with 1801.
        Messenger.Broadcast<int>(FWEventType.U2G_ReceiveInviteQQReward, 1);
        RunUntil(() => answers.Count == 1, "the refused reward");
        // Reporting 2 invitations succeeds with code 0, and the count is passed back with it.
        Messenger.Broadcast<int>(FWEventType.U2G_ReportInviteQQFriend, 2);
        RunUntil(() => answers.Count == 2, "the report");
        // After the report, the same reward request succeeds.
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
        // The button path sits inside the row clone, so its disappearing shows the row was marked
        // as sent.
        string page = Home + "/PanelFriend", button = page + "/ScrollView/Grid/FriendListCell(Clone)/ButtonSendPower";
        Click(Home + "/PanelMainBottom/ButtonFriend");
        RunUntil(() => GameObject.Find(button) != null, "the send-power button");
        RunFor(0.3); // the row wires its buttons in Start

        int welcome = friend.Mail.Count; // a new player's welcome mail
        Click(button);
        // The wait needs both the friend's new mail and the button gone.
        RunUntil(() => friend.Mail.Count == welcome + 1 && GameObject.Find(button) == null, "the stamina mail and the row marked sent");
        var award = (Dictionary<string, object>)((List<object>)friend.Mail.Last()["award"]).Single();
        // The award numbers arrive boxed as long, so the expected values are 12L and 1L; a boxed
        // int would not compare equal.
        Assert.Equal(new object[] { "friend", 12L, 1L }, new[] { friend.Mail.Last()["type"], award["type"], award["count"] });

        // The next day's gift waits: the reopened page leaves the button off, and a second mail today is refused.
        RunUntil(() => FWUserManager.GetInstance().ListFriends.Single().sendHeartRemainTime > 0, "the friends read again");
        Click(page + "/ButtonClose");
        RunUntil(() => GameObject.Find(page) == null, "the friend page closing");
        RunFor(0.2); // the home mask goes at the frame's end
        Click(Home + "/PanelMainBottom/ButtonFriend");
        RunUntil(() => GameObject.Find(page + "/ScrollView/Grid/FriendListCell(Clone)") != null, "the friend row");
        // The reopened row leaves the send button off while the next gift waits.
        Assert.Null(GameObject.Find(button));
        // The row's event is broadcast directly. The server receives the second send_mail, but the
        // friend's mail count stays the same.
        Messenger.Broadcast<int>(FWEventType.U2U_SendPower, friend.Uid);
        RunUntil(() => servers.Http.ActionsReceived.Count(a => a == "send_mail") == 2, "the second mail");
        // Half a second more lets any late mail arrive before the count is checked.
        RunFor(0.5);
        Assert.Equal(welcome + 1, friend.Mail.Count);

        // A row's challenge (its button is never shown by the row) opens the PVP panel's 2v2 team page.
        Messenger.Broadcast<int>(FWEventType.U2U_ChallengeFriend, friend.Uid);
        RunUntil(() => GameObject.Find(Home + "/PanelMainPVP/PanelPrepare/Widget2v2") != null && GameObject.Find(page) == null, "the 2v2 team page");
    }

    [Fact]
    public void TheLadderRankingAndItsPlayerCountsComeFromTheServer()
    {
        UserRecord other = servers.State.CreateUser("TEST-QQ-0002", "Top", 1, false);
        // A score of 5000 places this account first in the global ranking.
        other.Profile["score"] = 5000;
        UserRecord user = AtHome();

        List<UIUserRankItem> ranking = null;
        Dictionary<string, object> counts = null;
        // Only the reply for the "global" type is kept.
        Callback<List<UIUserRankItem>, UIUserRankItem, string> onRank = (list, self, type) => { if (type == "global") ranking = list; };
        Callback<NetWorkHttpError, Dictionary<string, object>> onCounts = (e, result) => counts = result;
        Messenger.AddListener(FWEventType.G2U_RespondRank, onRank);
        Messenger.AddListener(FWEventType.G2U_RespondGetLaddersPersonsNum, onCounts);
        Messenger.Broadcast<int, string, int, string>(FWEventType.U2G_RequestRank, user.Uid, "global", 1, "test");
        Messenger.Broadcast(FWEventType.U2G_RequestLaddersPersonsNum);
        RunUntil(() => ranking != null && counts != null, "the ranking and the counts");
        Messenger.RemoveListener(FWEventType.G2U_RespondRank, onRank);
        Messenger.RemoveListener(FWEventType.G2U_RespondGetLaddersPersonsNum, onCounts);
        // The 5000-score account comes first, ahead of the other entry.
        Assert.Equal(new[] { "Top", "Server Hero" }, ranking.Select(r => r.nickName));
        // The counts are only required to be present and non-empty.
        Assert.NotEmpty(counts);
    }

    [Fact]
    public void ANoticeComesBeforeTheGateLoginOfAnAdvancedPlayerAndItsOkConnects()
    {
        UserRecord user = KnownPlayer();
        // Progress 11 makes this the advanced player the notice is shown to.
        user.Profile["pve_progress"] = 11;
        StartAndSignIn();
        RunUntil(() => GameObject.Find("UI Root/NoticePage(Clone)/ButtonOK") != null, "the notice's OK button once the configs are in");
        // While the notice is up, the player is not yet online at the gate.
        Assert.DoesNotContain(user.Uid, servers.Gate.OnlineUsers);
        Click("UI Root/NoticePage(Clone)/ButtonOK");
        // Pressing OK starts the gate login, and the home screen follows.
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the gate login and the home screen");
        Assert.Null(GameObject.Find("UI Root/NoticePage(Clone)"));
    }

    [Fact]
    public void ANewPlayerNamesHimselfOnTheNamingPageAndIsSentIntoLevelOne()
    {
        StartAndSignIn(); // a new account: changed_name 0
        string page = "UI Root/GetNamePanel";
        RunUntil(() => GameObject.Find(page + "/ButtonOK") != null, "the naming page");
        // Half a second passes before the buttons are tapped.
        RunFor(0.5);
        Click(page + "/ButtonOK"); // no name yet: refused, the page stays
        RunUntil(() => Label(page + "/TipsLayer(Clone)/Label") == "[FFFF00FF]Please enter a name", "the error tip");

        Click(page + "/ButtonRandom");
        // A random name has to be filled in before it can be read and sent.
        RunUntil(() => Label(page + "/LabelName") != "", "a random name");
        string name = Label(page + "/LabelName");
        Click(page + "/ButtonOK");
        // The page closing, the home screen absent and a live PVEManager together mark the move
        // into the first level.
        RunUntil(() => GameObject.Find(page) == null && GameObject.Find(Home) == null && !PVEManager.IsNull(), "the page closing and level 1");
        Assert.Equal(1, PVEManager.Instance.CurrentSelectedLevelId);
        // The account was created at sign-in, so it is looked up by its OpenId.
        UserRecord me = servers.State.FindByOpenId(OpenId);
        Assert.Equal(name, me.Profile["name"]);
        // The client's own user data takes the new name after the server has stored it.
        RunUntil(() => FWUserManager.GetInstance().SelfData.name == name, "the user data refreshed");
    }

    [Fact]
    public void TheLadderLevelPageShowsTheLadderLevelOfTheHomeSpriteAndCloses()
    {
        UserRecord user = KnownPlayer();
        // A fragment value of 7 shows up below as ladder level 7 on both sprites.
        user.Profile["fragment"] = 7;
        SignInToHome(user);
        Click(Home + "/PanelBattleEntrance/SpriteLadderLevel");
        string page = Home + "/LadderLevelPage";
        RunUntil(() => GameObject.Find(page + "/ButtonBack") != null, "the ladder level page");
        RunFor(0.5);
        // The page copies the sprite shown on the home screen's ladder icon.
        Assert.Equal(GameObject.Find(Home + "/PanelBattleEntrance/SpriteLadderLevel").GetComponent<UISprite>().spriteName, GameObject.Find(page + "/SpriteLadderLevel").GetComponent<UISprite>().spriteName);
        Assert.Equal("sprite_ladder_level_7", GameObject.Find(page + "/SpriteLadderLevel").GetComponent<UISprite>().spriteName);
        // The label is compared with the same name lookup for level 7, not with fixed text.
        Assert.Equal(Utils.getPvPLadderLevelNameByLevel(7), Label(page + "/LabelLadderLevel"));
        Click(page + "/ButtonBack");
        RunUntil(() => GameObject.Find(page) == null, "the ladder level page closing");
    }

    [Fact]
    public void ALotteryWishIsMadeForDiamondsAndOneWithoutEnoughIsRefused()
    {
        UserRecord user = AtHome();
        Click(Home + "/PanelBattleEntrance/ButtonLottery");
        string page = Home + "/Lottery";
        // The wait ends once the deluxe cost of 50 is shown, meaning prizes and costs have
        // arrived.
        RunUntil(() => Label(page + "/Deluxe/LabelCost") == "50", "the prizes and costs");
        // More than a second passes before the free-wish label is read.
        RunFor(1.2);
        Assert.Equal(string.Empty, Label(page + "/LabelFreeWishTime")); // the free wish is ready now
        Assert.Equal("Sprite_material_2001", GameObject.Find(page + "/Deluxe/SpritePrize").GetComponent<UISprite>().spriteName);

        Click(page + "/Intermediate/ButtonWish");
        RunUntil(() => Label(page + "/LabelResult") == "Nerve x1", "the loot");
        // The top bar's balance reads 40 once the wish is paid.
        RunUntil(() => Label(Home + "/PanelMainTop/ButtonDiamondTips/LabelDiamond") == "40", "the balance after the wish");
        Assert.Equal(1, user.Bag[103]);

        Click(page + "/Deluxe/ButtonWish"); // 50 diamonds, 40 left
        // tip returns null until a TipsLayer appears on the page, so the wait just loops.
        Func<string> tip = () => GameObject.Find(page).GetComponentInChildren<TipsLayer>()?.GetComponentInChildren<UILabel>().text;
        RunUntil(() => !string.IsNullOrEmpty(tip()), "the refusal");
        Assert.Equal("[FFFF00FF]Not enough diamonds", tip());
        // The refused wish leaves the balance at 40 and adds no deluxe prize (item 2001) to the
        // bag.
        Assert.Equal(40, Convert.ToInt32(user.Profile["diamond"]));
        Assert.False(user.Bag.ContainsKey(2001));

        Click(page + "/ButtonClose");
        RunUntil(() => GameObject.Find(page) == null, "the lottery page closing");
    }
}
