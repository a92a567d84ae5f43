using System.Diagnostics;
using UnityEngine;
using Xunit;
[Collection("Engine")]
public class ScratchGuidesTmp : GameSession
{
    public ScratchGuidesTmp() { BattleTests.ForgetTowers(); }
    [Theory]
    [InlineData(4)] [InlineData(7)] [InlineData(10)] [InlineData(14)]
    public void Guide(int level)
    {
        KnownPlayer().Profile["pve_progress"] = 13;
        StartAndSignIn();
        RunUntil(() => GameObject.Find("UI Root/NoticePage(Clone)/ButtonOK") != null, "notice", 30);
        Click("UI Root/NoticePage(Clone)/ButtonOK");
        RunUntil(() => GameObject.Find(Home) != null, "home");
        RunFor(1.5);
        Click(Home + "/PanelBattleEntrance/ButtonPVE");
        string flag = "Level" + level.ToString("D2");
        RunUntil(() => GameObject.Find("UI Root/BigMap/Levels/" + flag) != null, "map");
        Click("UI Root/BigMap/Levels/" + flag);
        RunUntil(() => GameObject.Find("UI Root/PVELevelDetail/ButtonBattle") != null, "detail");
        Click("UI Root/PVELevelDetail/ButtonBattle");
        RunUntil(() => PVEManager.Instance.GetGameState() == FWUIGameState.Playing && GameObject.Find("Tower1") != null, "battle");
        Stopwatch w = Stopwatch.StartNew(); Stopwatch tap = Stopwatch.StartNew();
        string seen = "";
        while (w.Elapsed.TotalSeconds < 25)
        {
            RunFor(0.2);
            foreach (string n in new[] { "NPC_UI", "Finger", "Arrow", "FWNewbieGuideOfUpgradeTower", "FWNewbieGuideOfUpgradeAttackTower", "FWNewbieGuideOfTechnologyTower", "FWNewbieGuideOfChangeTowerType" })
                if (GameObject.Find(n) != null && !seen.Contains(n)) { seen += n + " @" + w.Elapsed.TotalSeconds.ToString("F1") + "; "; }
            if (tap.Elapsed.TotalSeconds > 1.2 && GameObject.Find("UI Root/NPC_UI") != null) { Click("UI Root/NPC_UI"); tap.Restart(); }
        }
        System.Console.WriteLine("GUIDE " + level + " seen: " + seen + " guide-go-still: " + (GameObject.FindWithTag("NewbieGuideObject") != null) + " state " + PVEManager.Instance.GetGameState() + " op " + PVEManager.Instance.OperationForceGuideControlLevel);
    }
}
