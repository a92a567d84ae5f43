// The start chain as the host runs it: sign-in through the SDK stand-in, the HTTP login chain and the gate login to the home screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using com.xd.FieldWarsEnterprise.msdk.unity3d;
using GameServer;
using UnityEngine;
using Xunit;

// The stand-in servers listen on the ports of StreamingAssets/DynamicConfigure.json: don't run these tests while the host runs.
[Collection("Engine")]
public class StartTests : IDisposable
{
    private const string OpenId = "TEST-QQ-0001"; // the QQ test account of StreamingAssets/msdk_test_account.json
    private const string Home = "UI Root/PanelMainHome";

    private readonly string data;
    private readonly StandInServers servers;

    public StartTests()
    {
        EngineLoop.Reset();
        ForgetGameProcess();
        data = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        servers = StandInServers.Start(new Uri(DynamicConfigure.Instance.GetServerHost()).Port, DynamicConfigure.Instance.GetServerGatePort());
    }

    public void Dispose()
    {
        EngineLoop.Reset(); // GameController.OnDestroy closes the gate connection
        ForgetGameProcess();
        StaticConfigure.AI_MODE = 0;
        servers.Dispose();
        try { Directory.Delete(data, true); } catch (IOException) { }
    }

    // A fresh process for the game: its per-process singletons and event listeners go.
    private static void ForgetGameProcess()
    {
        foreach (Type type in new[] { typeof(UIManager), typeof(FWNetworkManager), typeof(FWUserManager), typeof(MSDKHelper), typeof(MissionController), typeof(ConfigurationManager), typeof(SerializeHandler) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => f.FieldType == type))
                field.SetValue(null, null);
        ((System.Collections.IDictionary)typeof(Messenger).GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    // Frames on the real clock (the servers answer on their own threads) until cond holds.
    private static void RunUntil(Func<bool> cond, string what, double seconds = 20)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!cond())
        {
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
            EngineLoop.RunFrame();
            Thread.Sleep(5);
        }
    }

    private static void RunFor(double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds)
        {
            EngineLoop.RunFrame();
            Thread.Sleep(5);
        }
    }

    private static string Label(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    // Starts the game as the host does and signs in with the login page's QQ button.
    private static void StartAndSignIn()
    {
        Program.BuildScene();
        RunUntil(() => GameObject.Find("UI Root/LoginLogoPanel/loginbtn_qq") != null, "the login page");
        UICamera.Click(GameObject.Find("UI Root/LoginLogoPanel/loginbtn_qq"));
    }

    // A returning player the server knows: named, campaign far enough that the game stays on the home screen.
    private UserRecord KnownPlayer()
    {
        UserRecord user = servers.State.CreateUser(OpenId, "Server Hero", 1, false);
        user.Profile["changed_name"] = 1;
        user.Profile["pve_progress"] = 10;
        user.Profile["coin"] = 4321;
        return user;
    }

    [Fact]
    public void StartingTheGameReachesTheHomeScreenWithTheServersProfile()
    {
        UserRecord user = KnownPlayer();
        StartAndSignIn();

        RunUntil(() => Label(Home + "/PanelMainTop/LabelCoin") == "4321", "the home screen with the server's coins");
        Assert.Equal("Server Hero", Label(Home + "/PanelMainTop/LabelPlayerName"));
        Assert.Equal("50", Label(Home + "/PanelMainTop/LabelDiamond"));
        Assert.Contains(user.Uid, servers.Gate.OnlineUsers);
        RunFor(2); // the login page goes after 1 s; progress 10 keeps the home screen
        Assert.Null(GameObject.Find("UI Root/LoginLogoPanel"));
        Assert.NotNull(GameObject.Find(Home));
    }

    [Fact]
    public void GateError12GetsANewTokenAndLogsInAgain()
    {
        UserRecord user = KnownPlayer();
        servers.Gate.NextLoginError = GateServer.LoginNewToken;
        StartAndSignIn();

        RunUntil(() => GameObject.Find(Home) != null, "the home screen");
        Assert.Equal(2, servers.Http.ActionsReceived.Count(a => a == "login"));
        Assert.Contains(user.Uid, servers.Gate.OnlineUsers);
    }

    [Fact]
    public void ALostGateConnectionShowsTheOfflineWindowAndSigningInAgainWorks()
    {
        UserRecord user = KnownPlayer();
        StartAndSignIn();
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen");

        servers.Gate.Disconnect(user.Uid);
        RunUntil(() => GameObject.Find("UI Root/GameOfflineConfirmwindow") != null, "the offline window");
        RunFor(3.2); // its button stays disabled for 3 s
        UICamera.Click(GameObject.Find("UI Root/GameOfflineConfirmwindow/cancel"));
        RunUntil(() => GameObject.Find("UI Root/LoginLogoPanel/loginbtn_qq") != null, "the login page again");
        Assert.Null(GameObject.Find("UI Root/GameOfflineConfirmwindow"));

        UICamera.Click(GameObject.Find("UI Root/LoginLogoPanel/loginbtn_qq"));
        RunUntil(() => servers.Gate.OnlineUsers.Contains(user.Uid), "the second gate login");
        RunUntil(() => GameObject.Find(Home) != null && GameObject.Find("UI Root/LoginLogoPanel") == null, "the home screen again");
    }

    [Fact]
    public void AnHttpErrorReplyShowsItsTip()
    {
        KnownPlayer();
        servers.Http.FailNext("get_game_coin_balance", 1203, "coin balance too low");
        StartAndSignIn();

        RunUntil(() => UnityEngine.Object.FindObjectOfType<TipsLayer>() != null, "the tip");
        Assert.Contains("Not enough coins", UnityEngine.Object.FindObjectOfType<TipsLayer>().GetComponentInChildren<UILabel>().text);
    }

    [Fact]
    public void RobotModeSignsInAsAiAndQueuesForAMatch()
    {
        StaticConfigure.AI_MODE = 1;
        StartAndSignIn();

        RunUntil(() => servers.State.FindByOpenId(OpenId) != null && servers.Gate.QueuedUsers.Contains(servers.State.FindByOpenId(OpenId).Uid), "the match queue");
        Assert.Equal(1, servers.State.FindByOpenId(OpenId).Profile["is_ai"]);
    }
}
