// A campaign level played through the war manager on its shipped map (Resources/Map/PVE_Level_001.json);
// the player's dispatch goes out as a tower action, comes back from the PVE server as the army, and the
// army takes the enemy tower.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BattleTests
{
    // The battle's process singletons; a new game process starts without the last test's towers, views and states.
    internal static void ForgetTowers()
    {
        foreach (System.Type type in new[] { typeof(TowersManager), typeof(PVEUIManager), typeof(PVEManager_StateBigMap), typeof(PVEManager_StateGameScene), typeof(FWNewbieGuideManager) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                if (field.FieldType == type) field.SetValue(null, null);
        PrefabObjectPool.ClearAll();
    }

    public BattleTests()
    {
        ForgetTowers();
    }

    [Fact]
    public void PlayersDispatchSendsAnArmyFromHisTower()
    {
        EngineLoop.Reset();
        try
        {
            new GameObject("UI Root").AddComponent<UIRoot>();
            new GameObject("GameController").AddComponent<GameController>().enabled = false;
            FWUserManager.GetInstance().SelfData = new FWUIUserData { id = 1, name = "me", pveLevelProgress = 0 };
            PVETools.ShowGuide = false; // level 1's guide would hold the battle until its general has talked

            PVETools.CheckPveLevelProcess();
            EngineLoop.RunFor(0.5f);

            PVEManager pve = PVEManager.Instance;
            TowersManager towers = pve.GetTowersManager();
            TowerEntity blue = towers.GetTowerById(1).GetComponent<TowerEntity>();
            Assert.Equal(FWUIGameState.Playing, pve.GetGameState());

            towers.SendTowerDispatchArmy(1, new List<FWUIDispatchInfo> { new FWUIDispatchInfo { fromTowerId = 1, targetTowerId = 2, dispatchCount = 20 } });
            EngineLoop.RunFor(1f);

            List<GameObject> armies = pve.GetArmysManager().GetArmysforFaction(FWProtoPackage.FactionColor.Blue);
            Assert.Single(armies);
            Assert.True(blue.towerInfo.soldierCount < 20);

            // The army marches to the red tower and its 20 soldiers take it from the 10 defenders.
            TowerEntity red = towers.GetTowerById(2).GetComponent<TowerEntity>();
            Assert.True(EngineLoop.RunUntil(() => red.towerInfo.faction == FWProtoPackage.FactionColor.Blue, 30f));
        }
        finally
        {
            PVETools.ShowGuide = true;
            FWUserManager.GetInstance().ClearMyUserInfoCache();
        }
    }

    // A timed attack bonus (a pet's passive skill hands one to each soldier row) is given at once and taken back when its time is up.
    [Fact]
    public void ATimedAttackBonusIsGivenAtOnceAndTakenBackWhenItsTimeIsUp()
    {
        EngineLoop.Reset();
        float bonus = 0;
        Callback<int, EntityBufferType_Attack, float> rowAttack = (entityId, source, value) => bonus += value;
        Messenger.AddListener(FWEventType.BufferEvent_SoldierRow_AttackAddition, rowAttack);
        FWBaseGameEntity row = new GameObject("SoldierRow").AddComponent<FWBaseGameEntity>();
        try
        {
            row.BuffManager.AddBuff(new FWBuffArmyAttackAddition { AdditionValue = 10, TotalTime = 2, BuffSource = EntityBufferType_Attack.Pet, Decrease = false });
            Assert.Equal(10, bonus);
            EngineLoop.RunFor(1f);
            Assert.Equal(10, bonus);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(0, bonus);
        }
        finally
        {
            row.DestroySelf();
            Messenger.RemoveListener(FWEventType.BufferEvent_SoldierRow_AttackAddition, rowAttack);
        }
    }
}

// The campaign as the player meets it: from the home screen's PVE button to the big map, a level's
// detail and its battle, played by taps on the towers (a tap on his tower selects it, a tap on
// another tower sends its army there, a second tap on the selected tower upgrades it).
[Collection("Engine")]
public class PveCampaignTests : GameSession
{
    public PveCampaignTests()
    {
        BattleTests.ForgetTowers();
    }

    private static void EnterLevel(string flag)
    {
        Click(Home + "/PanelBattleEntrance/ButtonPVE");
        RunUntil(() => GameObject.Find("UI Root/BigMap/Levels/" + flag) != null, "the big map");
        Click("UI Root/BigMap/Levels/" + flag);
        RunUntil(() => GameObject.Find("UI Root/PVELevelDetail/ButtonBattle") != null, "the level detail");
        Click("UI Root/PVELevelDetail/ButtonBattle");
        RunUntil(() => GameObject.Find("Tower1") != null && (PVEManager.Instance.GetGameState() == FWUIGameState.Playing || FWNewbieGuideManager.Instance.HasGuideShowing()), "the battle");
    }

    private static void Dispatch(int from, int to)
    {
        Click("Tower" + from);
        Click("Tower" + to);
    }

    private static TowerEntity Tower(int id)
    {
        return TowersManager.GetInstance().GetTowerById(id).GetComponent<TowerEntity>();
    }

    // A new player is sent straight into level 1; its first win goes to the server ("game_finish"), which
    // keeps his campaign progress: after he leaves the map and comes back, level 1 is still won.
    [Fact]
    public void LevelOneIsANewPlayersFirstWinAfterTheGuideWaitsForTheFirstDispatch()
    {
        UserRecord user = KnownPlayer();
        user.Profile["pve_progress"] = 0;
        user.Buffs[(int)UIPropsType.Volition] = 1;
        int material = user.Bag[1001];
        StartAndSignIn();
        RunUntil(() => !PVEManager.IsNull() && GameObject.Find("Tower1") != null, "level 1", 30);

        // The Volition potion he brings (BuffConfig/PotionBuffConfig) adds 10 % to his towers' defense, not to the enemy's.
        Assert.Equal(Tower(2).warData.Defense_props + 10, Tower(1).warData.Defense_props);

        // The general talks a line per tap until his finger shows the drag the player must make.
        Stopwatch tapping = Stopwatch.StartNew();
        RunUntil(() =>
        {
            if (tapping.Elapsed.TotalSeconds > 1.2) { Click("UI Root/NPC_UI"); tapping.Restart(); }
            return GameObject.Find("Finger") != null;
        }, "the guide's dispatch demo", 30);
        Assert.Equal(FWUIGameState.Playing, PVEManager.Instance.GetGameState()); // the guide starts the battle as it shows the move
        Assert.False(FWPlayerPrefs.GetNewbieGuideofDispatchStatus());

        Dispatch(1, 2);
        RunUntil(() => FWPlayerPrefs.GetNewbieGuideofDispatchStatus(), "the guide to step on after the dispatch");

        // His production towers train soldiers (their barracks' TowerProduce buff, BuffConfig/BuildingSystemBuffConfig).
        RunUntil(() => Tower(3).towerInfo.soldierCount > 20, "tower 3 to train a soldier", 5);
        Dispatch(3, 2);
        Dispatch(4, 2);

        RunUntil(() => GameObject.Find("UI Root/PVEGameResultWinView") != null, "the win view", 60);
        Assert.Equal(FWProtoPackage.FactionColor.Blue, Tower(2).towerInfo.faction);
        Assert.True(GameObject.Find("UI Root/PVEGameResultWinView/Achievement/Achieve1").transform.FindChild("StarLight").gameObject.activeSelf); // "win the level" completed
        RunUntil(() => Convert.ToInt32(user.Profile["pve_progress"]) == 1, "the server to record the first win");
        Assert.Equal(material + 2, user.Bag[1001]); // level 1's first-win drop (get_point_first_award_rule)

        Click("UI Root/PVEGameResultWinView/ButtonBack");
        RunUntil(() => GameObject.Find("UI Root/BigMap") != null && GameObject.Find("UI Root/BigMap").activeInHierarchy, "the big map again");
        RunFor(1); // the home screen under the map starts

        // He leaves the map for the home screen, which asks the server for his data again, and comes back.
        Click("UI Root/PVEBigMapBackButton");
        RunUntil(() => PVEManager.IsNull() && GameObject.Find(Home + "/PanelBattleEntrance/ButtonPVE") != null && FWUserManager.GetInstance().SelfData.pveLevelProgress == 1, "the home screen with his progress");
        Click(Home + "/PanelBattleEntrance/ButtonPVE");
        RunUntil(() => GameObject.Find("UI Root/BigMap/Levels/Level02") != null, "the big map");
        Assert.True(PVELevelsData.GetLevelWon(1));
        Assert.Equal(FWPVELevelLockedStatus.UnLocked, FWPlayerPrefs.GetLevelLockedStatus(2));

        // Level 1's ranking (the detail's rank tab, get_ranking_by_pve) lists him with his winning time.
        Click("UI Root/BigMap/Levels/Level01");
        RunUntil(() => GameObject.Find("UI Root/PVELevelDetail/ButtonRank") != null, "the level detail");
        // Its first-win drop (get_point_first_award_rule) in the detail.
        RunUntil(() => GameObject.Find("UI Root/PVELevelDetail/LevelView/DropItem1").GetComponent<UISprite>().spriteName == "Sprite_material_1001", "level 1's drop");
        Click("UI Root/PVELevelDetail/ButtonRank");
        Transform global = GameObject.Find("UI Root/PVELevelDetail/RankView/GlobalRank/Panel").transform;
        RunUntil(() => global.childCount == 1, "his row in the level's ranking");
        Assert.Equal("Server Hero", global.GetChild(0).FindChild("NameLabel").GetComponent<UILabel>().text);
        Assert.Matches(@"^00 : [0-5]\d \. \d{3}$", global.GetChild(0).FindChild("TimeLabel").GetComponent<UILabel>().text);
    }

    // Level 4's guide (FWNewbieGuideOfUpgradeTower) talks, then its finger double-taps tower 4; the player's
    // double tap upgrades it, and the guide saves its flag and leaves.
    [Fact]
    public void LevelFoursGuideEndsWhenThePlayerUpgradesTheTowerItShows()
    {
        AtHome();
        EnterLevel("Level04");
        Stopwatch tapping = Stopwatch.StartNew();
        RunUntil(() =>
        {
            if (tapping.Elapsed.TotalSeconds > 1.2) { Click("UI Root/NPC_UI"); tapping.Restart(); }
            return GameObject.Find("Finger") != null;
        }, "the guide's double-tap demo", 30);

        // The upgrade costs more soldiers than the tower starts with: he double-taps again until it has trained them.
        RunUntil(() =>
        {
            if (tapping.Elapsed.TotalSeconds > 1.5) { Click("Tower4"); Click("Tower4"); tapping.Restart(); }
            return FWPlayerPrefs.GetNewbieGuideofUpgradeTowerStatus();
        }, "the guide to end after the upgrade");
        Assert.Equal(FWProtoPackage.TowerLevel.TowerLevel_2, Tower(4).towerInfo.level);
        Assert.False(FWNewbieGuideManager.Instance.HasGuideShowing());
        Assert.Null(GameObject.Find("UI Root/NPC_UI"));
    }

    // Level 10's guide (FWNewbieGuideOfTechnologyTower) watches the altar, tower 8: it ends when his army holds it,
    // also when the enemy took it first.
    [Fact]
    public void LevelTensGuideEndsWhenHeTakesTheAltarAfterTheEnemy()
    {
        AtHome();
        EnterLevel("Level10");
        Stopwatch tapping = Stopwatch.StartNew();
        RunUntil(() =>
        {
            if (tapping.Elapsed.TotalSeconds > 1.2) { Click("UI Root/NPC_UI"); tapping.Restart(); }
            return GameObject.Find("Finger") != null;
        }, "the guide's drag demo", 30);

        TowersManager.GetInstance().SendTowerDispatchArmy(1, new List<FWUIDispatchInfo> { new FWUIDispatchInfo { fromTowerId = 1, targetTowerId = 8, dispatchCount = 20 } });
        RunUntil(() => Tower(8).towerInfo.faction == FWProtoPackage.FactionColor.Red, "the enemy on the altar", 40);
        RunUntil(() =>
        {
            if (tapping.Elapsed.TotalSeconds > 2) { Dispatch(9, 8); Dispatch(4, 8); tapping.Restart(); }
            return FWPlayerPrefs.GetNewbieGuideofTechnologyTowerStatus();
        }, "the guide to end when he holds the altar", 60);
        Assert.Equal(FWProtoPackage.FactionColor.Blue, Tower(8).towerInfo.faction);
    }

    private static float ArmySpeed(FWProtoPackage.FactionColor faction)
    {
        List<GameObject> armies = PVEManager.Instance.GetArmysManager().GetArmysforFaction(faction);
        return armies.Count == 0 ? 0 : armies[0].GetComponent<ArmyController>().armyInfo.speed;
    }

    [Fact]
    public void LevelSixIsLostWhenTheLevelsAiTakesThePlayersTowers()
    {
        UserRecord user = KnownPlayer();
        user.Buffs[(int)UIPropsType.Nerve] = 1;
        SignInToHome(user);
        EnterLevel("Level06");
        TowerEntity aiTower = Tower(1);
        Dispatch(2, 1);
        RunUntil(() => ArmySpeed(FWProtoPackage.FactionColor.Blue) > 0, "his army");
        float speed = ArmySpeed(FWProtoPackage.FactionColor.Blue);

        // The level's AI upgrades its tower and sends its armies against towers 2 and 6.
        RunUntil(() => aiTower.towerInfo.level > FWProtoPackage.TowerLevel.TowerLevel_1, "the AI's upgrade");
        RunUntil(() => PVEManager.Instance.GetArmysManager().GetFactionSoldierCount(FWProtoPackage.FactionColor.Red) > 0, "the AI's army");
        // The Nerve potion he brings (BuffConfig/PotionBuffConfig) makes his armies march 10 % faster than the enemy's.
        Assert.Equal(1.1, speed / ArmySpeed(FWProtoPackage.FactionColor.Red), 2);
        RunUntil(() => GameObject.Find("UI Root/PVEGameResultLoseView") != null, "the lose view", 60);
        Assert.Equal(FWProtoPackage.FactionColor.Red, Tower(2).towerInfo.faction);
        Assert.False(GameObject.Find("UI Root/PVEGameResultLoseView/Achievement/Achieve1").transform.FindChild("StarLight").gameObject.activeSelf); // "win the level" failed
        Assert.Equal(1, FWPlayerPrefs.GetPveLevelFailedTimes(6));

        Click("UI Root/PVEGameResultLoseView/ButtonBack");
        RunUntil(() => GameObject.Find("UI Root/BigMap") != null && GameObject.Find("UI Root/BigMap").activeInHierarchy, "the big map again");
    }

    private static bool StarLit(string view, int goal)
    {
        return GameObject.Find(view + "/Achieve" + goal).transform.FindChild("StarLight").gameObject.activeSelf;
    }

    // Level 2 won in time with no enemy left lights its three goals; they go to the server with the level's
    // end and come back after he leaves the map and returns. The result view's guide points at its button
    // and goes with it, so the map's idle arrow starts again.
    [Fact]
    public void LevelTwosThreeGoalsAreKeptAsStars()
    {
        UserRecord user = AtHome();
        EnterLevel("Level02");
        Stopwatch tapping = Stopwatch.StartNew();
        RunUntil(() =>
        {
            if (tapping.Elapsed.TotalSeconds > 1) { Dispatch(2, 1); Dispatch(4, 1); Dispatch(4, 3); tapping.Restart(); }
            return GameObject.Find("UI Root/PVEGameResultWinView") != null;
        }, "the win view", 60);
        Assert.True(StarLit("UI Root/PVEGameResultWinView/Achievement", 1) && StarLit("UI Root/PVEGameResultWinView/Achievement", 2) && StarLit("UI Root/PVEGameResultWinView/Achievement", 3));
        RunUntil(() => user.PveStars.ContainsKey(2), "the server to keep the stars");
        Assert.Equal(7, user.PveStars[2]);
        RunUntil(() => GameObject.Find("UI Root/PVEGameResultWinView/Arrow") != null, "the result view's guide arrow");

        Click("UI Root/PVEGameResultWinView/ButtonConfirm");
        RunUntil(() => Label("UI Root/PVEBigMapStarAndLevelCountView/StarCount/Label") == "3 / 90", "the map's star count");
        Assert.Equal("Sprite_War_Checkpoint_passed", GameObject.Find("UI Root/BigMap/Levels/Level02/Flag").GetComponent<UISprite>().spriteName);
        RunUntil(() => GameObject.Find("UI Root/BigMap/Arrow") != null, "the map's idle arrow");

        Click("UI Root/PVEBigMapBackButton");
        RunUntil(() => PVEManager.IsNull() && GameObject.Find(Home + "/PanelBattleEntrance/ButtonPVE") != null, "the home screen");
        Click(Home + "/PanelBattleEntrance/ButtonPVE");
        RunUntil(() => Label("UI Root/PVEBigMapStarAndLevelCountView/StarCount/Label") == "3 / 90", "the map's star count from the server");
        Click("UI Root/BigMap/Levels/Level11");
        RunUntil(() => GameObject.Find("UI Root/PVELevelDetail/ButtonBattle") != null, "the detail of the level he has not played");
        Assert.False(StarLit("UI Root/PVELevelDetail/LevelView/AchieveAndTip", 1) || StarLit("UI Root/PVELevelDetail/LevelView/AchieveAndTip", 2) || StarLit("UI Root/PVELevelDetail/LevelView/AchieveAndTip", 3));

        // The star count opens the PVE achievements: "Win 3 campaign levels" is reached by his ten won levels.
        Click("UI Root/PVELevelDetail/ButtonClose");
        Click("UI Root/PVEBigMapStarAndLevelCountView/StarCount");
        RunUntil(() => GameObject.Find(Home + "/AchievementPage/ScrollView/Grid/a1/StateView/GetAvailableState") != null, "the reached PVE achievement");
    }

    // The level's clock starts with its play (level 1's AI waits): past its 180 seconds the pause menu shows
    // the timed goal lost and the win goal still open.
    [Fact]
    public void TheTimedGoalIsLostPastTheLevelsTime()
    {
        AtHome();
        EnterLevel("Level01");
        RunUntil(() =>
        {
            if (GameObject.Find("UI Root/NPC_UI") != null) Click("UI Root/NPC_UI");
            return PVEManager.Instance.GetGameState() == FWUIGameState.Playing;
        }, "the guide to start the battle", 30);
        EngineLoop.RunFor(181, 0.1f);
        Click("UI Root/PVEPauseButton");
        RunUntil(() => GameObject.Find("UI Root/PVEGamePauseMenu") != null, "the pause menu");
        Assert.True(GameObject.Find("UI Root/PVEGamePauseMenu/Achievement/Achieve2").transform.FindChild("StarLock").gameObject.activeSelf);
        Assert.False(GameObject.Find("UI Root/PVEGamePauseMenu/Achievement/Achieve1").transform.FindChild("StarLock").gameObject.activeSelf);
    }
}
