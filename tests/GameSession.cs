// Test helper: the game as the host starts it, on the stand-in servers at free loopback ports, in a fresh data folder.
using System;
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

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public abstract class GameSession : IDisposable
{
    protected const string OpenId = "TEST-QQ-0001"; // the QQ test account of StreamingAssets/msdk_test_account.json
    protected const string Home = "UI Root/PanelMainHome";

    protected readonly string data;
    protected readonly StandInServers servers;

    // The game's data folder and its own StreamingAssets, whose settings name free loopback ports for the stand-in servers.
    protected GameSession()
    {
        EngineLoop.Reset();
        data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        string assets = Path.Combine(data, "StreamingAssets");
        Directory.CreateDirectory(assets);
        foreach (string file in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(assets, Path.GetRelativePath(Application.streamingAssetsPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        int httpPort = FreePort(), gatePort;
        do gatePort = FreePort(); while (gatePort == httpPort); // a port just let go may come back at once
        File.WriteAllText(Path.Combine(assets, "DynamicConfigure.json"), "{ \"ENVIRONMENT\": \"TEST\", \"SERVER_HOST\": \"http://127.0.0.1:" + httpPort
            + "/\", \"CONFIG_HOST\": \"http://127.0.0.1:" + httpPort + "/\", \"SERVER_GATE_HOST\": \"127.0.0.1\", \"SERVER_GATE_PORT\": " + gatePort + ", \"UMENG_APP_KEY\": \"test\", \"CHANNEL_ID\": \"test\" }");
        Application.streamingAssetsPath = assets;
        Application.persistentDataPath = data;
        ForgetGameProcess();
        string serverData = Path.Combine(data, "ServerData"); // the servers' data files, which a test may change (PrepareNewUser)
        Directory.CreateDirectory(serverData);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data"))) File.Copy(file, Path.Combine(serverData, Path.GetFileName(file)));
        servers = StandInServers.Start(httpPort, gatePort, serverData);
    }

    // Prepares the players the servers make from now on, as the README's prepared run does: fields of Data/new_user.json's profile.
    protected void PrepareNewUser(string field, object value)
    {
        var template = servers.State.LoadData("new_user");
        ((System.Collections.Generic.Dictionary<string, object>)template["profile"])[field] = value;
        File.WriteAllText(Path.Combine(servers.State.DataDirectory, "new_user.json"), MiniJSON.Json.Serialize(template));
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset(); // GameController.OnDestroy closes the gate connection
        Application.streamingAssetsPath = null;
        ForgetGameProcess();
        StaticConfigure.AI_MODE = 0;
        servers.Dispose();
        try { Directory.Delete(data, true); } catch (IOException) { }
    }

    protected static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // A fresh process for the game: its per-process singletons and event listeners go.
    protected static void ForgetGameProcess()
    {
        foreach (Type type in new[] { typeof(DynamicConfigure), typeof(UIManager), typeof(FWNetworkManager), typeof(FWUserManager), typeof(MSDKHelper), typeof(MissionController), typeof(ConfigurationManager), typeof(SerializeHandler) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => f.FieldType == type))
                field.SetValue(null, null);
        ((System.Collections.IDictionary)typeof(Messenger).GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    // Frames on the real clock (the servers answer on their own threads) until cond holds.
    protected static void RunUntil(Func<bool> cond, string what, double seconds = 20)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!cond())
        {
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
            EngineLoop.RunFrame();
            Thread.Sleep(5);
        }
    }

    protected static void RunFor(double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds)
        {
            EngineLoop.RunFrame();
            Thread.Sleep(5);
        }
    }

    protected static string Label(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    // A tap on the object at path, as the host's click command does.
    protected static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "nothing to click at " + path);
        UICamera.Click(go);
    }

    // Starts the game as the host does and signs in with the login page's QQ button.
    protected static void StartAndSignIn()
    {
        Program.BuildScene();
        RunUntil(() => GameObject.Find("UI Root/LoginLogoPanel/loginbtn_qq") != null, "the login page");
        Click("UI Root/LoginLogoPanel/loginbtn_qq");
    }

    // A returning player the server knows: named, campaign far enough that the game stays on the home screen.
    protected UserRecord KnownPlayer()
    {
        UserRecord user = servers.State.CreateUser(OpenId, "Server Hero", 1, false);
        user.Profile["changed_name"] = 1;
        user.Profile["pve_progress"] = 10;
        user.Profile["coin"] = 4321;
        return user;
    }

    // Signs the known player in and waits for the home screen.
    protected UserRecord AtHome()
    {
        UserRecord user = KnownPlayer();
        SignInToHome(user);
        return user;
    }

    // Starts the game, signs the server's user in and waits for the home screen.
    protected void SignInToHome(UserRecord user)
    {
        StartAndSignIn();
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen");
        RunFor(1.5); // the login page goes after 1 s
    }
}
