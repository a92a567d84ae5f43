// The start chain as the host runs it: sign-in through the SDK stand-in, the HTTP login chain and the gate login to the home screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using com.xd.FieldWarsEnterprise.msdk.unity3d;
using GameServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StartTests : IDisposable
{
    private const string OpenId = "TEST-QQ-0001"; // the QQ test account of StreamingAssets/msdk_test_account.json
    private const string Home = "UI Root/PanelMainHome";

    private readonly string data;
    private readonly StandInServers servers;

    // The game's data folder and its own StreamingAssets, whose settings name free loopback ports for the stand-in servers.
    public StartTests()
    {
        EngineLoop.Reset();
        data = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        string assets = Path.Combine(data, "StreamingAssets");
        Directory.CreateDirectory(assets);
        foreach (string file in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(assets, Path.GetRelativePath(Application.streamingAssetsPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        int httpPort = FreePort(), gatePort = FreePort();
        File.WriteAllText(Path.Combine(assets, "DynamicConfigure.json"), "{ \"ENVIRONMENT\": \"TEST\", \"SERVER_HOST\": \"http://127.0.0.1:" + httpPort
            + "/\", \"SERVER_GATE_HOST\": \"127.0.0.1\", \"SERVER_GATE_PORT\": " + gatePort + ", \"UMENG_APP_KEY\": \"test\", \"CHANNEL_ID\": \"test\" }");
        Application.streamingAssetsPath = assets;
        Application.persistentDataPath = data;
        ForgetGameProcess();
        servers = StandInServers.Start(httpPort, gatePort);
    }

    public void Dispose()
    {
        EngineLoop.Reset(); // GameController.OnDestroy closes the gate connection
        Application.streamingAssetsPath = null;
        ForgetGameProcess();
        StaticConfigure.AI_MODE = 0;
        servers.Dispose();
        try { Directory.Delete(data, true); } catch (IOException) { }
    }

    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // A fresh process for the game: its per-process singletons and event listeners go.
    private static void ForgetGameProcess()
    {
        foreach (Type type in new[] { typeof(DynamicConfigure), typeof(UIManager), typeof(FWNetworkManager), typeof(FWUserManager), typeof(MSDKHelper), typeof(MissionController), typeof(ConfigurationManager), typeof(SerializeHandler) })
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

        RunUntil(() => Label(Home + "/PanelMainTop/ButtonCoinTips/LabelCoin") == "4321", "the home screen with the server's coins");
        Assert.Equal("Server Hero", Label(Home + "/PanelMainTop/LabelPlayerName"));
        RunUntil(() => Label(Home + "/PanelMainTop/ButtonDiamondTips/LabelDiamond") == "50", "the diamond balance");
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

        // The SDK still holds the sign-in, so OK signs in again at once: a new token and a new gate login.
        RunUntil(() => servers.Http.ActionsReceived.Count(a => a == "login") == 2 && servers.Gate.OnlineUsers.Contains(user.Uid), "the second sign-in");
        RunUntil(() => GameObject.Find(Home) != null && GameObject.Find("UI Root/LoginLogoPanel") == null, "the home screen again");
        Assert.Null(GameObject.Find("UI Root/GameOfflineConfirmwindow"));
    }

    [Fact]
    public void AnHttpErrorReplyShowsItsTip()
    {
        KnownPlayer();
        servers.Http.FailNext("get_game_coin_balance", 1203, "no");
        StartAndSignIn();

        // The tip's text is the error config's description of code 1203, not the reply's msg.
        Func<string> tip = () => UnityEngine.Object.FindObjectOfType<TipsLayer>() == null ? "" : UnityEngine.Object.FindObjectOfType<TipsLayer>().GetComponentInChildren<UILabel>().text;
        RunUntil(() => tip() != "", "the tip");
        Assert.Equal("[FFFF00FF]coin balance too low", tip());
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
