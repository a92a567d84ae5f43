// PVP: the panel, queueing over the gate, invitations, a match to its result, surrender, robot mode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs alone with the other "Engine" tests, which never run in parallel: every test here changes
/// process-wide state such as Application's paths, the game's singletons and Messenger's event
/// table.
/// </summary>
[Collection("Engine")]
public class PvpTests : GameSession
{
    /// <summary>
    /// Paths for GameObject.Find, which returns null while the object is not in the scene, so a
    /// null for Panel means the PVP panel is closed.
    /// </summary>
    private const string PvpButton = Home + "/PanelBattleEntrance/ButtonPVP";
    private const string Panel = Home + "/PanelMainPVP";

    /// <summary>
    /// Every opponent made through NewOpponent, kept so that Dispose can close its socket.
    /// </summary>
    private readonly List<Opponent> opponents = new List<Opponent>();

    /// <summary>
    /// The base constructor has already run here, so the servers are up. Clearing the battle
    /// singletons first means a match never starts on the towers, colliders or level of an earlier
    /// test's match.
    /// </summary>
    public PvpTests()
    {
        ForgetBattle();
    }

    // The battle's plain singletons go with the game process as well (ForgetGameProcess leaves them), before and after a match.
    private static void ForgetBattle()
    {
        // Only the non-public static fields whose type is the class itself are set to null, which
        // are the instance fields; static fields of any other type keep their values.
        foreach (Type type in new[] { typeof(TowersManager), typeof(CollidersManager), typeof(LevelManager) })
            foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Where(f => f.FieldType == type))
                field.SetValue(null, null);
    }

    /// <summary>
    /// The opponents' sockets are closed first, which ends their reader threads, and then the base
    /// teardown stops the engine and the servers and deletes the folder. The battle singletons are
    /// cleared again last, so a later test never sees this match's instances.
    /// </summary>
    public override void Dispose()
    {
        foreach (Opponent o in opponents) o.Close();
        base.Dispose();
        ForgetBattle();
    }

    // A second player on the gate: a plain protocol client (FWPackage frames, SockSerializer bodies) that keeps what it hears.
    private sealed class Opponent
    {
        /// <summary>
        /// The server-side record for this opponent, made through the same ServerState as the
        /// signed-in player, so friendship, scores and the profile totals can be set and read
        /// directly.
        /// </summary>
        public readonly UserRecord User;
        private readonly TcpClient client;
        /// <summary>
        /// Written by the reader thread and read by the test thread, so every access takes a lock
        /// on it.
        /// </summary>
        private readonly List<FWPackage.LogicPackage> heard = new List<FWPackage.LogicPackage>();

        /// <summary>
        /// Makes the account and its token on the server, connects to the gate port that the base
        /// constructor wrote into the settings, starts reading, and then logs in with that uid and
        /// token. NewOpponent waits for the gate to list the uid as online, so a test does not
        /// queue or invite before the login is taken.
        /// </summary>
        public Opponent(StandInServers servers, string data, string name)
        {
            User = servers.State.CreateUser("OPPONENT-" + name, name, 1, false);
            User.Token = "token-" + name;
            string settings = File.ReadAllText(Path.Combine(data, "StreamingAssets", "DynamicConfigure.json"));
            // The port is cut out of the JSON text. For example, with ..."SERVER_GATE_PORT":
            // 54321, "UMENG_APP_KEY"..., the text after the key is " 54321, ..." and the text
            // before the first comma, trimmed, is "54321". This depends on the key being followed
            // by a comma, as it is in the settings the base constructor writes.
            int port = int.Parse(settings.Split("\"SERVER_GATE_PORT\":")[1].Split(',')[0].Trim());
            client = new TcpClient("127.0.0.1", port);
            // A background thread, so a reader still blocked on its socket cannot keep the test
            // process alive.
            new Thread(Read) { IsBackground = true }.Start();
            Send(FWProtocol.FW_PLAYER_LOGIN, new Login.LoginServer { UserID = User.Uid, Token = User.Token });
        }

        /// <summary>
        /// Writes one whole frame built by FWPackage.Package. The test thread writes on the stream
        /// while the reader thread reads from it, one of each, which NetworkStream allows.
        /// </summary>
        public void Send<T>(uint id, T message)
        {
            byte[] frame = FWPackage.Package(id, message);
            client.GetStream().Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// Asks the gate for a normal-mode game in the given team mode. Tests then poll the gate's
        /// QueuedUsers for this uid, or wait for the match itself.
        /// </summary>
        public void Queue(Login.TeamMode mode)
        {
            Send(FWProtocol.FW_CS_CREATE_GAME, new Login.CreateGame { UserID = User.Uid, GameTeamMode = mode, Mode = Login.GameMode.Normal });
        }

        /// <summary>
        /// Decodes every stored package with that protocol id on each call, in arrival order, so
        /// each call returns new objects. Decoding happens under the lock, so the reader waits
        /// briefly meanwhile.
        /// </summary>
        public List<T> All<T>(uint id)
        {
            lock (heard) return heard.Where(p => p.ProtocolID == id).Select(p => FWPackage.UnPackage<T>(p.byteContent)).ToList();
        }

        /// <summary>
        /// Null until a package with that id has arrived, which is why the tests read its fields
        /// through ?. inside their waits.
        /// </summary>
        public T Last<T>(uint id) where T : class
        {
            return All<T>(id).LastOrDefault();
        }

        /// <summary>
        /// Rebuilds packages from a byte stream that may split or join them. The loop ends when
        /// Read returns 0 because the gate closed the socket. The I/O, disposal and socket
        /// exceptions that Close causes while a Read is blocked are caught and end the thread
        /// quietly.
        /// </summary>
        private void Read()
        {
            byte[] pending = new byte[0], buffer = new byte[4096];
            try
            {
                int read;
                while ((read = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    // New bytes go after whatever tail the last pass left unparsed.
                    pending = pending.Concat(buffer.Take(read)).ToArray();
                    int index = 0;
                    while (true)
                    {
                        // A protocol id of 0 is taken to mean that no whole package starts at
                        // index yet.
                        FWPackage.LogicPackage package = FWPackage.SplitLogicPackage(pending, index);
                        if (package.ProtocolID == 0) break;
                        // The next package starts right after this one's header and body. For
                        // example, a body of 10 bytes moves index by PROTOCOL_HEADER_LENGTH + 10.
                        index += FWPackage.PROTOCOL_HEADER_LENGTH + package.byteContent.Length;
                        lock (heard) heard.Add(package);
                    }
                    // Only the unparsed tail is kept. If 4096 bytes arrive and the whole packages
                    // in them end at 3000, the remaining 1096 bytes wait for the next read to
                    // complete them.
                    pending = pending.Skip(index).ToArray();
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
        }

        /// <summary>
        /// Closing the client makes the reader's blocked Read throw, which ends that thread.
        /// </summary>
        public void Close()
        {
            client.Close();
        }
    }

    /// <summary>
    /// Registers the opponent for Dispose and returns only once the gate lists it as online.
    /// </summary>
    private Opponent NewOpponent(string name)
    {
        var o = new Opponent(servers, data, name);
        opponents.Add(o);
        RunUntil(() => servers.Gate.OnlineUsers.Contains(o.User.Uid), "the opponent on the gate");
        return o;
    }

    // The player on the home screen, with a friend on the gate.
    private (UserRecord user, Opponent friend) AtHomeWithAFriend()
    {
        // The friend logs in on the gate before the player signs in.
        Opponent friend = NewOpponent("Friend");
        UserRecord user = KnownPlayer();
        // The friendship is set on both server records before sign-in, so the friend data the game
        // fetches after signing in already includes it.
        user.Friends.Add(friend.User.Uid);
        friend.User.Friends.Add(user.Uid);
        SignInToHome(user);
        return (user, friend);
    }

    /// <summary>
    /// Icons ends with a slash so that corner names can be appended. Where the panel itself is
    /// looked up, the slash is trimmed.
    /// </summary>
    private const string Result = "UI Root/Panel_PVP_Result(Clone)";
    private const string PauseButton = "UI Root/PVP_PausePanel/PVP_PauseButton";
    private const string Icons = "UI Root/FW_Players_Icon_Panel(Clone)/";

    // The player on the PVP panel, with a second player on the gate who signed up first (at equal score he leads the ladder).
    private (UserRecord user, Opponent rival) AtPvpPanel()
    {
        // The rival's record is created before the player's, which sets the order the comment
        // above relies on.
        Opponent rival = NewOpponent("Rival");
        UserRecord user = AtHome();
        Click(PvpButton);
        // Waiting only for the panel is not enough: it shows before the ladder reply arrives, so
        // the wait is for the player's own score of 1000 to be filled in.
        RunUntil(() => GameObject.Find(Panel) != null && Label(Panel + "/PanelRanking/WorldContentPanel/LeftContainer/SelfRankingItem/LabelScore") == "1000", "the PVP panel with the ladder");
        // Two rows, the rival and the player, the only two accounts on the server.
        Assert.Equal(2, GameObject.Find(Panel + "/PanelRanking/WorldContentPanel/LeftContainer/ScrollViewRank/GridRank").transform.childCount);
        string right = Panel + "/PanelRanking/WorldContentPanel/RightContainer/BkgSprite/";
        RunUntil(() => Label(right + "BottomContainer/Bkg/ContentContainer/Content/Tip/NumLabel") == "50%", "the share of players he is ahead of");
        // Both players have 1000 and the rival leads, so the player's rank is 2.
        Assert.Equal("2", Label(right + "TopContainer/Middle/RankScoreBkg/ScoreText"));
        return (user, rival);
    }

    // From the panel: 1v1, start; the rival queues too and the gate starts the game; the map, the players' icons and the countdown.
    private void QueueAndPlay(UserRecord user, Opponent rival)
    {
        // The 1v1 button opens the prepare view, and the half second lets its shop list fill
        // before the goods are counted.
        Click(Panel + "/Button1v1");
        RunFor(0.5);
        Assert.Equal(2, GameObject.Find(Panel + "/PanelPrepare/ScrollViewShop/GridShop").transform.childCount); // the buff shop's goods
        Click(Panel + "/PanelPrepare/ButtonStart");
        // The rival queues only once the gate holds the player, so the gate pairs the two of them.
        RunUntil(() => servers.Gate.QueuedUsers.Contains(user.Uid), "the player in the 1v1 queue");
        rival.Queue(Login.TeamMode.TM1V1);
        // The lower-left corner is the player's, with his name in that corner's colour code. The
        // wait ends once the match scene and its icons exist.
        RunUntil(() => Label(Icons + "LowerLeft/name_bg/name_label") == "[0281e2]Server Hero[-]", "the match and its players");
        Assert.Null(GameObject.Find(Panel));
        Assert.Equal(9, TowersManager.GetInstance().GetDicTowers().Count); // PVP_0001: four homes, four neutral towers, a rune tower
        Assert.Equal("[e63217]Rival[-]", Label(Icons + "UpperRight/name_bg/name_label"));
        // The countdown is gone before a test dispatches or taps anything in the match.
        RunUntil(() => GameObject.Find("UI Root/CountDownPanel(Clone)") == null, "the end of the countdown");
    }

    // From the panel: 1vN, start; the rivals queue too, and the gate's next round starts the match with the players it has.
    private void QueueOneAgainstMany(UserRecord user, params Opponent[] rivals)
    {
        // The same steps as QueueAndPlay, but in 1vN mode and without checks of the shop.
        Click(Panel + "/Button1vN");
        RunFor(0.5);
        Click(Panel + "/PanelPrepare/ButtonStart");
        RunUntil(() => servers.Gate.QueuedUsers.Contains(user.Uid), "the player in the 1vN queue");
        foreach (Opponent o in rivals)
        {
            o.Queue(Login.TeamMode.TM1VN);
            // Each rival is waited for in turn, so all of them are queued before the gate is
            // allowed to start a round.
            RunUntil(() => servers.Gate.QueuedUsers.Contains(o.User.Uid), o.User.Uid + " queued");
        }
        // A zero wait is set only after everyone is queued, so the round the gate starts next
        // includes all of them.
        servers.Gate.MatchWait = TimeSpan.Zero;
    }

    /// <summary>
    /// The surrender is sent in the session the gate records for the player, which is the rival's
    /// own session as long as both are in one match. The gate then decides whether the match is
    /// over.
    /// </summary>
    private void RivalSurrenders(UserRecord user, Opponent rival)
    {
        rival.Send(FWProtocol.FW_P_GAME_EVENT, new FWProtoPackage.GameEvent { userId = rival.User.Uid, eventType = FWProtoPackage.GameEventType.UserSurrender, gameSessionID = servers.Gate.GameSessionOf(user.Uid) });
    }

    [Fact]
    public void OneOnOneMatchFromThePanelToItsResult()
    {
        var (user, rival) = AtPvpPanel();
        // Set before the match starts, so the first rune appears on the rune tower five seconds
        // in.
        servers.Gate.FirstRuneAfter = TimeSpan.FromSeconds(5);
        QueueAndPlay(user, rival);

        // The player's dispatch goes to the gate and comes back to both players: an army leaves his home tower.
        GameObject home = TowersManager.GetInstance().GetTowerById(1), neutral = TowersManager.GetInstance().GetTowerById(5);
        // Sends the same Messenger event a drag from tower 1 to tower 5 would raise, so the game
        // treats it as the player's own dispatch.
        Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, new List<GameObject> { home }, neutral);
        // Tower events without dispatches are skipped, and the first one carrying any dispatch is
        // taken.
        Func<FWProtoPackage.TowerEvent> relayed = () => rival.All<FWProtoPackage.TowerEvent>(FWProtocol.FW_P_TOWER_EVENT).FirstOrDefault(e => e.dispatchInfos.Count > 0);
        RunUntil(() => relayed() != null, "the dispatch relayed to the rival");
        FWProtoPackage.TowerEvent.DispatchTowerInfo dispatch = relayed().dispatchInfos.Single();
        // Origin, target and faction are checked in one comparison: from tower 1 to tower 5, in
        // the player's blue colour.
        Assert.Equal((1, 5, FWProtoPackage.FactionColor.Blue), (dispatch.fromTowerId, dispatch.targetTowerId, dispatch.armyFaction));
        RunUntil(() => GameObject.Find("PVPManager").GetComponent<PVPManager>().GetArmysManager().GetSoldierTotalCount() > 0, "the army on the field");

        // The gate's first rune shows on the rune tower; the player's army takes the tower, and the rune with it.
        GameObject runeTower = TowersManager.GetInstance().GetTowerById(9);
        RunUntil(() => runeTower.transform.Find("rune") != null, "the rune on the rune tower");
        // Set once the rune is showing but before the tower is taken, so the buff the capture
        // gives lasts one second.
        ConfigurationManager.Instance.RuneConfig.AttackConfig.EffectTime = 1000; // ms, for a short test
        Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, new List<GameObject> { home }, runeTower);
        RunUntil(() => GameObject.Find(Icons + "LowerLeft/buff/rune").GetComponent<UISprite>().spriteName == "RuneBuffIcon_Attack", "the rune buff on the player's icon");
        Assert.Null(runeTower.transform.Find("rune"));

        // The rune runs out; he has no teammate to take it from.
        PVPManager pvp = GameObject.Find("PVPManager").GetComponent<PVPManager>();
        // Console output is captured while the rune runs out, and the finally block restores it
        // even if the wait times out. The check is that this name never appears in what the game
        // printed.
        TextWriter console = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        try { RunUntil(() => pvp.GetUserData_D(user.Uid).ListRune.Count == 0, "the rune's end"); }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("DelayCall_RemoveRuneFromList", log.ToString());

        RivalSurrenders(user, rival);
        RunUntil(() => GameObject.Find(Result) != null, "the result window");
        Assert.Equal("sprite_result_win_bg", GameObject.Find(Result + "/SpriteBg_winOrlose").GetComponent<UISprite>().spriteName);
        // The first result row shows the old score followed by the gain in green, 1000 and +10.
        // The server record agrees at 1010.
        Assert.Equal("1000[00FF00]+10", Label(Result + "/ScrollViewRank/GridRank/resultItem1/scoreLabel"));
        Assert.Equal(1010, Convert.ToInt32(user.Profile["score"]));

        Click(Result + "/Button_OK");
        RunUntil(() => GameObject.Find(Panel) != null, "back on the PVP panel");
        // Leaving the result window also removes the match's manager.
        Assert.Null(GameObject.Find("PVPManager"));

        // The match counts as played by both and won by him, in all, in 1v1 and in the normal mode; he now leads the ladder.
        FWUIUserData mine = null;
        // The assignment inside the wait keeps the user data that met the condition, so the next
        // check reads those same counters.
        RunUntil(() => (mine = FWUserManager.GetInstance().GetUserData()).winnerCount == 1, "his counted win");
        // Order: total, 1v1 played, 1v1 won, normal played, normal won, team played, and global
        // rank, which is now 1.
        Assert.Equal((1, 1, 1, 1, 1, 0, 1), (mine.totalCount, mine.singledTotalCount, mine.singledWonCount, mine.normalTotalCount, mine.normalWonCount, mine.teamTotalCount, mine.globalRank));
        // The rival's profile counts the match as played (1) but not won (0).
        Assert.Equal((1, 0), (Convert.ToInt32(rival.User.Profile["total"]), Convert.ToInt32(rival.User.Profile["won"])));
    }

    [Fact]
    public void ThePetsFuryFillsAndATapOnItsIconReleasesItsSkill()
    {
        var (user, rival) = AtPvpPanel();
        // Set before the match starts, so the fury the gate reports reaches full within the wait.
        servers.Gate.FuryPerSecond = 25;
        QueueAndPlay(user, rival);
        const string Fury = Icons + "LowerLeft/petFuryBar";

        // The gate's fury fills the player's bar (the left half of the sprite, 0.5 to 0.85) and lights it when full.
        RunUntil(() => GameObject.Find(Fury + "/FxAni") != null, "the full fury bar");
        // The precision argument compares the two values rounded to 3 decimals, so 0.85 is the
        // full mark for this half of the sprite.
        Assert.Equal(0.85f, GameObject.Find(Fury + "/base/bar").GetComponent<UISprite>().fillAmount, 3);

        // A tap on it: the gate tells both players the skill is released, the pet plays on the field and the bar empties.
        Click(Fury);
        // The last release-skill pet event the rival heard; other pet events are skipped.
        Func<FWProtoPackage.PetEvent> release = () => rival.All<FWProtoPackage.PetEvent>(FWProtocol.FW_P_PETS_EVENT).LastOrDefault(e => e.eventType == FWProtoPackage.PETEventType.ReleaseSkill);
        RunUntil(() => release() != null, "the pet skill at the rival");
        Assert.Equal(user.Uid, release().skillResult.skillOwnerUserId);
        RunUntil(() => GameObject.Find("spineobj(Clone)") != null, "the skill played on the player's field");
        Assert.Null(GameObject.Find(Fury + "/FxAni"));
        // Below 0.85 means the bar has started emptying, without depending on how far it has gone.
        Assert.True(GameObject.Find(Fury + "/base/bar").GetComponent<UISprite>().fillAmount < 0.85f);
    }

    [Fact]
    public void ACancelledQueueLeavesTheGateQueue()
    {
        var (user, rival) = AtPvpPanel();
        Click(Panel + "/Button1v1");
        RunFor(0.5);
        Click(Panel + "/PanelPrepare/ButtonStart");
        RunUntil(() => servers.Gate.QueuedUsers.Contains(user.Uid), "the player in the 1v1 queue");
        // While the player is queued, the start button leaves the scene and the animated button in
        // its place cancels the queue.
        Assert.Null(GameObject.Find(Panel + "/PanelPrepare/ButtonStart"));

        Click(Panel + "/PanelPrepare/ButtonStartAnimation");
        RunUntil(() => GameObject.Find(Panel + "/PanelPrepare/ButtonStart") != null, "the start button again");
        Assert.DoesNotContain(user.Uid, servers.Gate.QueuedUsers);

        // A rival queueing now finds nobody to play.
        rival.Queue(Login.TeamMode.TM1V1);
        RunFor(1);
        Assert.Equal(0, servers.Gate.GameSessionOf(user.Uid));
        Assert.Null(GameObject.Find("PVPManager"));
    }

    [Fact]
    public void AFriendsInvitationAcceptedAndOneRefused()
    {
        var (user, friend) = AtHomeWithAFriend();
        // This layer hangs under its own handler object rather than under UI Root.
        const string Invitation = "InviteRequestHandler/InviteConfirmLayer(Clone)";

        // Refused: the friend hears REFUSE and the player stays on the home screen.
        friend.Send(FWProtocol.FW_CS_INVITE_GAME, new Login.InviteGame { UserID = friend.User.Uid, GameTeamMode = Login.TeamMode.TM2V2, Mode = Login.GameMode.Normal, FriendIDs = { user.Uid } });
        RunUntil(() => GameObject.Find(Invitation) != null, "the invitation");
        // The layer runs a few frames before it is tapped.
        RunFor(0.2);
        Click(Invitation + "/ButtonCancel");
        // The refusal reaches the friend as a join-game notification of type REFUSE.
        RunUntil(() => friend.Last<Login.NotifyUserInviteState>(FWProtocol.FW_SC_NOTIFY_JOIN_GAME)?.Type == Login.NotifyUserInviteState.NotifyType.REFUSE, "the refusal at the friend");
        RunFor(0.5);
        Assert.Null(GameObject.Find(Invitation));
        Assert.Null(GameObject.Find(Panel));

        // Accepted: the player joins the friend's team and his PVP panel opens as a team member.
        friend.Send(FWProtocol.FW_CS_INVITE_GAME, new Login.InviteGame { UserID = friend.User.Uid, GameTeamMode = Login.TeamMode.TM2V2, Mode = Login.GameMode.Normal, FriendIDs = { user.Uid } });
        RunUntil(() => GameObject.Find(Invitation) != null, "the second invitation");
        RunFor(0.2);
        Click(Invitation + "/ButtonConfirm");
        RunUntil(() => friend.Last<Login.NotifyUserInviteState>(FWProtocol.FW_SC_NOTIFY_JOIN_GAME)?.Type == Login.NotifyUserInviteState.NotifyType.JOIN, "the join at the friend");
        RunUntil(() => GameObject.Find(Panel) != null, "the PVP panel of the team member");
        RunFor(1);
        // The team view is checked after a second, once the panel has filled in the member's data.
        Assert.True(GameObject.Find(Panel + "/PanelPrepare/Widget2v2").activeInHierarchy);
        Assert.Contains("Friend", Label(Panel + "/PanelPrepare/Widget2v2/LabelFriendName"));
    }

    [Fact]
    public void APlayerInvitesAFriendToHisTeamAndTheyWinATwoAgainstTwo()
    {
        var (user, friend) = AtHomeWithAFriend();
        Click(PvpButton);
        RunUntil(() => GameObject.Find(Panel) != null, "the PVP panel");
        RunFor(0.5);

        Click(Panel + "/Button2v2");
        RunFor(0.5);
        // The 2v2 prepare view offers a friend list, and the only friend fills its first cell.
        Click(Panel + "/PanelPrepare/Widget2v2/ButtonChooseFriend");
        RunUntil(() => GameObject.Find(Panel + "/PanelPrepare/ScrollViewFriend/GridFriend/PvPFriendListCell0/buttonInvite") != null, "the friend list");
        RunFor(0.2);
        Assert.Equal("Friend", Label(Panel + "/PanelPrepare/ScrollViewFriend/GridFriend/PvPFriendListCell0/labelName"));
        Click(Panel + "/PanelPrepare/ScrollViewFriend/GridFriend/PvPFriendListCell0/buttonInvite");
        // The invitation reaches the friend as an INVITE notification that carries the new
        // session.
        RunUntil(() => friend.Last<Login.NotifyUserInviteState>(FWProtocol.FW_SC_NOTIFY_JOIN_GAME)?.Type == Login.NotifyUserInviteState.NotifyType.INVITE, "the invitation at the friend");

        Login.NotifyUserInviteState invite = friend.Last<Login.NotifyUserInviteState>(FWProtocol.FW_SC_NOTIFY_JOIN_GAME);
        Assert.Equal(user.Uid, invite.CreateUserID);
        // The friend answers with the session id and inviter taken from that notification, as the
        // game would.
        friend.Send(FWProtocol.FW_CS_JOIN_GAME, new Login.JoinGame { UserID = friend.User.Uid, GameSessionID = invite.GameSessionID, Type = Login.JoinGame.JoinType.JOIN, InviteUserID = user.Uid });
        // The label can be missing, so ?. gives null, and only an explicit true ends the wait.
        RunUntil(() => Label(Panel + "/PanelPrepare/Widget2v2/LabelFriendName")?.Contains("Friend") == true, "the friend in the team");

        Click(Panel + "/PanelPrepare/ButtonStart");
        // The player's start queues both team members, and the friend then hears START.
        RunUntil(() => servers.Gate.QueuedUsers.Contains(user.Uid) && servers.Gate.QueuedUsers.Contains(friend.User.Uid), "the team in the 2v2 queue");
        RunUntil(() => friend.Last<Login.NotifyUserInviteState>(FWProtocol.FW_SC_NOTIFY_JOIN_GAME)?.Type == Login.NotifyUserInviteState.NotifyType.START, "the start at the friend");

        // Two players queued alone make the other team: a corner's icon for each of the four, then the other team gives up.
        Opponent rival = NewOpponent("Rival"), second = NewOpponent("Second");
        foreach (Opponent o in new[] { rival, second })
        {
            o.Queue(Login.TeamMode.TM2V2);
            // Either state ends the wait: the last of the two may be matched straight away and
            // leave the queue before the check.
            RunUntil(() => servers.Gate.QueuedUsers.Contains(o.User.Uid) || servers.Gate.GameSessionOf(o.User.Uid) != 0, o.User.Uid + " queued");
        }
        // The upper-left corner is the last one filled, so its name shows that all four icons are
        // set.
        RunUntil(() => Label(Icons + "UpperLeft/name_bg/name_label") == "[fdd300]Second[-]", "the four players' icons");
        Assert.Equal(new[] { "[0281e2]Server Hero[-]", "[e63217]Rival[-]", "[06d001]Friend[-]" }, new[] { "LowerLeft", "UpperRight", "LowerRight" }.Select(c => Label(Icons + c + "/name_bg/name_label")));
        RivalSurrenders(user, rival);
        // The match ends only after both members of the other team have surrendered.
        RivalSurrenders(user, second);
        RunUntil(() => GameObject.Find(Result) != null, "the result window");
        Assert.Equal("sprite_result_win_bg", GameObject.Find(Result + "/SpriteBg_winOrlose").GetComponent<UISprite>().spriteName);
        // The teammate who was invited gains the same +10 as the winner who created the team.
        Assert.Equal(1010, Convert.ToInt32(friend.User.Profile["score"]));
    }

    [Fact]
    public void AOneAgainstManyMatchGoesOnUntilTheLastRivalIsOut()
    {
        var (user, rival) = AtPvpPanel();
        Opponent second = NewOpponent("Second");
        QueueOneAgainstMany(user, rival, second);

        // A longer wait, since the 1vN round starts on the gate's own schedule.
        RunUntil(() => Label(Icons + "LowerRight/name_bg/name_label") == "[06d001]Second[-]", "the third player's icon", 15);
        Assert.Equal("[e63217]Rival[-]", Label(Icons + "UpperRight/name_bg/name_label"));
        // Waits until the third player's bar has received fury, so the match is fully running
        // before anyone surrenders.
        RunUntil(() => GameObject.Find(Icons + "LowerRight/petFuryBar/base/bar").GetComponent<UISprite>().fillAmount > 0, "the third player's fury (its update passes the empty corner)");
        RivalSurrenders(user, rival);
        // With one rival out and one left, no result shows in the next second and a half.
        RunFor(1.5);
        Assert.Null(GameObject.Find(Result));
        RivalSurrenders(user, second);
        RunUntil(() => GameObject.Find(Result) != null, "the result window");
        Assert.Equal("sprite_result_win_bg", GameObject.Find(Result + "/SpriteBg_winOrlose").GetComponent<UISprite>().spriteName);
        // One result row for each of the three players.
        Assert.Equal(3, GameObject.Find(Result + "/ScrollViewRank/GridRank").transform.childCount);
    }

    [Fact]
    public void WithoutStaminaTheStartOffersStaminaInsteadOfAMatch()
    {
        UserRecord user = KnownPlayer();
        // No stamina, so the start opens the purchase page instead of sending a queue request.
        user.Profile["power"] = 0;
        SignInToHome(user);
        Click(PvpButton);
        RunUntil(() => GameObject.Find(Panel) != null, "the PVP panel");
        RunFor(0.5);

        Click(Panel + "/Button1v1");
        RunFor(0.5);
        Click(Panel + "/PanelPrepare/ButtonStart");
        RunUntil(() => GameObject.Find(Panel + "/PowerLackPage(Clone)") != null, "the stamina page");
        RunFor(1);
        // A second later, the gate has still not queued the player.
        Assert.DoesNotContain(user.Uid, servers.Gate.QueuedUsers);
    }

    [Fact]
    public void SurrenderingEndsTheMatchAsLost()
    {
        var (user, rival) = AtPvpPanel();
        QueueAndPlay(user, rival);
        // A longer wait, since the pause button appears only some time into the match.
        RunUntil(() => GameObject.Find(PauseButton) != null, "the pause button", 15);

        Click(PauseButton);
        RunUntil(() => GameObject.Find("UI Root/GamePauseConfirmwindow(Clone)") != null, "the surrender window");
        Click("UI Root/GamePauseConfirmwindow(Clone)/confirm");
        RunUntil(() => GameObject.Find(Result) != null, "the result window");
        Assert.Equal("sprite_result_lose_bg", GameObject.Find(Result + "/SpriteBg_winOrlose").GetComponent<UISprite>().spriteName);
        // The loser's score stays at 1000 while the rival gains 10, and the rival is told the game
        // is over.
        Assert.Equal(1000, Convert.ToInt32(user.Profile["score"]));
        Assert.Equal(1010, Convert.ToInt32(rival.User.Profile["score"]));
        Assert.Equal(FWProtoPackage.GameEventType.GameOver, rival.Last<FWProtoPackage.GameEvent>(FWProtocol.FW_P_GAME_EVENT).eventType);
        // The task record is polled, since the server counts the match after the result.
        RunUntil(() => Convert.ToInt32(((Dictionary<string, object>)user.Tasks[1])["complete"]) == 1, "the match counted toward the PVP task"); // lost, yet played
    }

    // Opened a second time, the panel again waits for its four replies (ladder, friends' ladder, friends, buff shop).
    [Fact]
    public void ThePvpPanelOpenedAgainWaitsForAllItsData()
    {
        AtHome();
        Click(PvpButton);
        RunUntil(() => GameObject.Find(Panel) != null, "the PVP panel");
        RunFor(0.5);
        Click(Panel + "/ButtonBack");
        RunUntil(() => GameObject.Find(Panel) == null, "the home screen");
        RunFor(0.5);

        // Null until the first of these replies arrives. ??= stores only the first value, whether
        // the panel already existed at that moment.
        bool? panelAtFirstReply = null;
        // These listeners are added after the first visit, and the event table is cleared between
        // tests, so only the second opening's replies are recorded.
        Messenger.AddListener<List<UIUserRankItem>, UIUserRankItem, string>(FWEventType.G2U_RespondRank, (list, self, type) => panelAtFirstReply ??= GameObject.Find(Panel) != null);
        Messenger.AddListener<List<FWUIUserData>>(FWEventType.G2U_RespondFriends, list => panelAtFirstReply ??= GameObject.Find(Panel) != null);
        Messenger.AddListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.G2U_RespondShopList, (error, list, type, titles) => panelAtFirstReply ??= GameObject.Find(Panel) != null);
        Click(PvpButton);
        RunUntil(() => GameObject.Find(Panel) != null, "the PVP panel again");
        // False means the panel was still absent at the first reply. Null, when no reply was
        // heard, fails as well.
        Assert.False(panelAtFirstReply);
    }

    // He surrenders in a 1vN of three and leaves from the pause button, which then offers only exit; the match's
    // pause button and players' icons go with it. His next match, a friend's 2v2 he joins, starts as a new one.
    [Fact]
    public void AfterSurrenderingHeLeavesTheMatchAndHisNextMatchStartsAsNew()
    {
        var (user, friend) = AtHomeWithAFriend();
        Opponent rival = NewOpponent("Rival"), second = NewOpponent("Second");
        Click(PvpButton);
        RunUntil(() => GameObject.Find(Panel) != null, "the PVP panel");
        RunFor(0.5);
        // The friend stays out of the 1vN; only the rival and the second player queue with the
        // player.
        QueueOneAgainstMany(user, rival, second);

        const string Window = "UI Root/GamePauseConfirmwindow(Clone)";
        RunUntil(() => GameObject.Find(PauseButton) != null, "the pause button", 30);
        Click(PauseButton);
        RunUntil(() => GameObject.Find(Window) != null, "the surrender window");
        RunFor(0.5);
        Click(Window + "/confirm");
        // After the confirm, the pause button stays and the window closes, since the match goes on
        // for the others.
        RunUntil(() => GameObject.Find(PauseButton) != null && GameObject.Find(Window) == null, "the pause button after surrendering");
        Click(PauseButton);
        RunUntil(() => GameObject.Find(Window) != null, "the exit window");
        // The confirm now shows the exit sprite instead of the surrender one.
        Assert.Equal("Sprite_Text_Exit", GameObject.Find(Window + "/confirm/Sprite").GetComponent<UISprite>().spriteName);
        RunFor(0.5);
        Click(Window + "/confirm");
        RunUntil(() => GameObject.Find(Panel) != null, "back on the PVP panel");
        RunFor(0.5);
        // Once he is back on the panel, no pause panel or icon panel is left from the match he
        // left.
        Assert.Null(GameObject.Find("UI Root/PVP_PausePanel"));
        Assert.Null(GameObject.Find(Icons.TrimEnd('/')));

        const string Invitation = "InviteRequestHandler/InviteConfirmLayer(Clone)";
        friend.Send(FWProtocol.FW_CS_INVITE_GAME, new Login.InviteGame { UserID = friend.User.Uid, GameTeamMode = Login.TeamMode.TM2V2, Mode = Login.GameMode.Normal, FriendIDs = { user.Uid } });
        RunUntil(() => GameObject.Find(Invitation) != null, "the invitation");
        RunFor(0.2);
        Click(Invitation + "/ButtonConfirm");
        RunUntil(() => friend.Last<Login.NotifyUserInviteState>(FWProtocol.FW_SC_NOTIFY_JOIN_GAME)?.Type == Login.NotifyUserInviteState.NotifyType.JOIN, "the join at the friend");
        // The friend starts the team's queue, and the two new opponents fill the other team.
        friend.Queue(Login.TeamMode.TM2V2);
        foreach (Opponent o in new[] { NewOpponent("Third"), NewOpponent("Fourth") }) o.Queue(Login.TeamMode.TM2V2);
        // In this match the player is the friend's teammate, so he is in the lower-right corner
        // with its green colour code.
        RunUntil(() => Label(Icons + "LowerRight/name_bg/name_label") == "[06d001]Server Hero[-]", "the 2v2 and his icon as the friend's teammate", 30);
        RunUntil(() => GameObject.Find(PauseButton) != null, "the pause button", 30);
        Click(PauseButton);
        RunUntil(() => GameObject.Find(Window) != null, "the pause window");
        // The pause window offers surrender again, so the earlier surrender did not carry over
        // into this match.
        Assert.Equal("Sprite_Text_Lose", GameObject.Find(Window + "/confirm/Sprite").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void RobotModePlaysAMatchUnattendedAndQueuesAgain()
    {
        // Robot mode is reset to 0 by the base Dispose.
        StaticConfigure.AI_MODE = 1;
        UserRecord user = KnownPlayer();
        Opponent rival = NewOpponent("Rival");
        StartAndSignIn();
        // No taps: in robot mode, signing in alone leads to the player being queued for 1v1.
        RunUntil(() => servers.Gate.QueuedUsers.Contains(user.Uid), "the robot in the 1v1 queue", 30);

        rival.Queue(Login.TeamMode.TM1V1);
        // Only the robot's match has a PVPAIController object, so its presence shows the match is
        // driven unattended.
        RunUntil(() => GameObject.Find("PVPAIController") != null, "the robot's match");
        RunUntil(() => rival.Last<FWProtoPackage.TowerEvent>(FWProtocol.FW_P_TOWER_EVENT) != null, "the robot's first move at the rival", 30);

        RivalSurrenders(user, rival);
        RunUntil(() => GameObject.Find(Result) != null, "the result window");
        // The result window closes without a tap, and the robot is back in the queue.
        RunUntil(() => GameObject.Find(Result) == null && servers.Gate.QueuedUsers.Contains(user.Uid), "the robot queued again", 15);
    }
}
