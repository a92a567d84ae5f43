using System;
using System.Diagnostics;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class ZzScratchBuildTests : GameSession
{
    private readonly ITestOutputHelper output;
    public ZzScratchBuildTests(ITestOutputHelper o) { output = o; }
    private const string Build = Home + "/BuildPage";
    private const string Barracks = Build + "/BuildView/ScrollView/GridPage/barracks_Page_1";

    void TapUntil(Func<bool> cond, string what)
    {
        Stopwatch tapping = Stopwatch.StartNew();
        RunUntil(() =>
        {
            if (tapping.Elapsed.TotalSeconds > 1.2) { Click("UI Root/NPC_UI"); tapping.Restart(); }
            return cond();
        }, what, 40);
    }

    [Fact]
    public void Probe()
    {
        UserRecord user = KnownPlayer();
        ((System.Collections.Generic.Dictionary<string, object>)((System.Collections.Generic.Dictionary<string, object>)user.Buildings["barracks"])["P1"])["S1"] = 3;
        StartAndSignIn();
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen");
        RunFor(1.5);
        output.WriteLine("arrow on camp: " + (GameObject.Find(Home + "/PanelMainBottom/ButtonCamp/Arrow") != null));
        Click(Home + "/PanelMainBottom/ButtonCamp");
        TapUntil(() => GameObject.Find(Barracks + "/barracks_1_2/Arrow") != null, "arrow on stage 2");
        Click(Barracks + "/barracks_1_2");
        output.WriteLine("content " + Label(Build + "/LevelupPage/ContentLabel"));
        TapUntil(() => GameObject.Find(Build + "/LevelupPage/funButton").GetComponent<Collider>().enabled, "the unlock button");
        Click(Build + "/LevelupPage/funButton");
        TapUntil(() => servers.Http.ActionsReceived.Contains("select_stage"), "select");
        RunFor(3);
        output.WriteLine(string.Join(",", servers.Http.ActionsReceived));
        output.WriteLine(Label(Barracks + "/barracks_1_2/Level/LevelLabel"));
        output.WriteLine(Label(Build + "/LevelupPage/ContentLabel"));
        output.WriteLine(GameObject.Find(Barracks + "/barracks_1_2/UsedSprite")?.activeSelf.ToString());
        output.WriteLine(GameObject.Find(Build + "/LevelupPage/funButton").GetComponent<Collider>().enabled.ToString());
    }
}
