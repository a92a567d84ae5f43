// The start chain as the host runs it: sign-in through the SDK stand-in, the HTTP login chain and the gate login to the home screen.
using System;
using System.IO;
using System.Linq;
using com.xd.FieldWarsEnterprise.msdk.unity3d;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The Engine collection keeps these tests from running in parallel with each other, since they all
/// drive the same static engine loop, scene and configuration.
/// </summary>
[Collection("Engine")]
public class StartTests : GameSession
{
    [Fact]
    public void StartingTheGameReachesTheHomeScreenWithTheServersProfile()
    {
        // The user is taken before starting so later asserts can match the server's record by Uid.
        UserRecord user = KnownPlayer();
        StartAndSignIn();

        // RunUntil steps the engine until the condition holds; the text names what is awaited. The
        // expected values are the server's, so they show the profile came from the login chain.
        RunUntil(() => Label(Home + "/PanelMainTop/ButtonCoinTips/LabelCoin") == "4321", "the home screen with the server's coins");
        Assert.Equal("Server Hero", Label(Home + "/PanelMainTop/LabelPlayerName"));
        RunUntil(() => Label(Home + "/PanelMainTop/ButtonDiamondTips/LabelDiamond") == "50", "the diamond balance");
        // The uid is in the gate's online list only after the gate login completes.
        Assert.Contains(user.Uid, servers.Gate.OnlineUsers);
        RunFor(2); // the login page goes after 1 s; progress 10 keeps the home screen
        Assert.Null(GameObject.Find("UI Root/LoginLogoPanel"));
        Assert.NotNull(GameObject.Find(Home));
    }

    [Fact]
    public void ASecondStartReachesHomeWithNoTapUntilLogout()
    {
        UserRecord user = AtHome();
        // No StartAndSignIn follows, so reaching home shows the stored sign-in is reused on its
        // own.
        EngineLoop.Reset(); // the program ends and starts again on the same data folder
        ForgetGameProcess();
        Program.BuildScene();
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen with no tap");

        // The logout clears that stored sign-in, so the next start stops at the QQ button.
        Messenger.Broadcast(FWEventType.U2G_Logout, PlatformType.TencentQQ);
        EngineLoop.Reset();
        ForgetGameProcess();
        Program.BuildScene();
        RunUntil(() => GameObject.Find("UI Root/LoginLogoPanel/loginbtn_qq") != null, "the login page");
        // The extra second gives the home screen time to appear if a sign-in were still kept.
        RunFor(1);
        Assert.Null(GameObject.Find(Home));
    }

    [Fact]
    public void ASignInTheSdkRefusesCanBeTriedAgain()
    {
        UserRecord user = KnownPlayer();
        string settings = Path.Combine(Application.streamingAssetsPath, MSDKHelper.SettingsFile);
        string accounts = File.ReadAllText(settings);
        File.WriteAllText(settings, "{}");
        StartAndSignIn();
        // An inactive loading indicator means the page is waiting for a tap again.
        RunUntil(() => !GameObject.Find("UI Root/LoginLogoPanel").transform.Find("loading").gameObject.activeSelf, "the login page again");

        // The accounts are put back before the retry so the second tap can succeed.
        File.WriteAllText(settings, accounts);
        Click("UI Root/LoginLogoPanel/loginbtn_qq");
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen");
    }

    [Fact]
    public void GateError12GetsANewTokenAndLogsInAgain()
    {
        UserRecord user = KnownPlayer();
        // The gate refuses the first login with the new-token code, so the HTTP login action is
        // sent twice in all.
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
        // Only the next get_game_coin_balance reply fails, with code 1203 and message "no".
        servers.Http.FailNext("get_game_coin_balance", 1203, "no");
        StartAndSignIn();

        // The tip's text is the error config's description of code 1203, not the reply's msg.
        Func<string> tip = () => UnityEngine.Object.FindObjectOfType<TipsLayer>() == null ? "" : UnityEngine.Object.FindObjectOfType<TipsLayer>().GetComponentInChildren<UILabel>().text;
        RunUntil(() => tip() != "", "the tip");
        // The prefix is the label's color markup around the configured description.
        Assert.Equal("[FFFF00FF]Not enough coins", tip());
    }

    [Fact]
    public void RobotModeSignsInAsAiAndQueuesForAMatch()
    {
        // The flag is static, so it is set before the start reads it.
        StaticConfigure.AI_MODE = 1;
        StartAndSignIn();

        // The player record exists only after sign-in, so it is checked for null before its Uid is
        // read.
        RunUntil(() => servers.State.FindByOpenId(OpenId) != null && servers.Gate.QueuedUsers.Contains(servers.State.FindByOpenId(OpenId).Uid), "the match queue");
        Assert.Equal(1, servers.State.FindByOpenId(OpenId).Profile["is_ai"]);
    }
}
