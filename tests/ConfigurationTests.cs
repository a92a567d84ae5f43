// The server configs cached by ConfigurationManager/SerializeHandler (BinaryFormatter files in the
// data folder; a "restart" drops both singletons, as a new process would), their downloads at the
// game's start, the Lua configs and the tables the battle reads from Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ConfigurationTests : IDisposable
{
    readonly string savedDataPath = Application.persistentDataPath;
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "ConfigurationTests", Guid.NewGuid().ToString("N"));

    public ConfigurationTests()
    {
        Application.persistentDataPath = dataPath;
        Restart();
    }

    public void Dispose()
    {
        Application.persistentDataPath = savedDataPath;
        Restart();
        Directory.Delete(dataPath, true);
    }

    static void Restart()
    {
        typeof(SerializeHandler).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ConfigurationManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void SavedConfigsReadBackAfterARestart()
    {
        var stage = new FWBuildIndex { BuildType = BuildType.barracks, Page = 1, StageId = 1, Level = 1 };
        var buildConfig = new BuildConfig { Version = "1" };
        buildConfig.BuildingConfig.Add(stage, new BuildLevelAttribute { BuildIndex = stage, BuildName = "Barracks I", NextIds = new List<int> { 2 } });
        var skill = new FWPetSkillItem { SkillId = 1 };
        skill.UnlockCostList = new List<FWPetSkillUnlockCost> { new FWPetSkillUnlockCost { GoodsId = 1001, CountNeeded = 2 } };
        skill.UnlockConditionList = new List<FWPetUnlockCondition> { new FWPetUnlockCondition { CountNeeded = 3 } };
        // FWHttpTool's pet config reader sets the type; FWPetConfig itself does not.
        var petConfig = new FWPetConfig { ConfigType = FWConfigurationType.PetConfig };
        petConfig.CombatSkill = new Dictionary<int, Dictionary<int, FWPetSkillItem>> { { 1, new Dictionary<int, FWPetSkillItem> { { 1, skill } } } };

        Assert.True(ConfigurationManager.Instance.SaveConfiguration(buildConfig));
        Assert.True(ConfigurationManager.Instance.SaveConfiguration(petConfig));
        Restart();

        BuildConfig readBuild = ConfigurationManager.Instance.BuildConfig;
        Assert.Equal("1", readBuild.Version);
        Assert.Equal("Barracks I", readBuild.BuildingConfig[new FWBuildIndex { BuildType = BuildType.barracks, Page = 1, StageId = 1, Level = 1 }].BuildName);
        FWPetSkillItem readSkill = ConfigurationManager.Instance.PetConfig.GetCombatSkillOfPetById(1, 1);
        Assert.Equal(1001, readSkill.UnlockCostList[0].GoodsId);
        Assert.Equal(3, readSkill.UnlockConditionList[0].CountNeeded);
    }

    [Fact]
    public void AMissingOrCorruptCacheFileGivesAnEmptyConfig()
    {
        Assert.Empty(ConfigurationManager.Instance.BuildConfig.BuildingConfig);

        string folder = Path.Combine(dataPath, "SerializeFolder", "Configuration");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "BuildingConfig.dat"), "not a cached config");
        Restart();

        Assert.Empty(ConfigurationManager.Instance.BuildConfig.BuildingConfig);
    }

    [Fact]
    public void OnlyVersionsThatChangedSinceTheStoredOnesAreDownloaded()
    {
        var stored = new FWConfigsVersion { ConfigsVersionDictionary = new Dictionary<string, int> { { "barracks", 1 }, { "pet", 2 }, { "avatar", 1 } } };
        ConfigurationManager.Instance.SaveConfiguration(stored);
        Restart();

        var incoming = new FWConfigsVersion { ConfigsVersionDictionary = new Dictionary<string, int> { { "barracks", 2 }, { "pet", 2 }, { "symbol", 1 } } };

        Assert.Equal(new List<string> { "barracks", "symbol" }, ConfigurationManager.Instance.GetConfigsNeedUpdate(incoming));
    }

    [Fact]
    public void TheLevelPathAndBuffTablesParseIntoWhatTheBattleReads()
    {
        PVELevelsConfig levels = PVELevelsConfig.Instance;
        Assert.NotEqual(0, levels.GetLevelsCount());
        for (int id = 1; id <= levels.GetLevelsCount(); id++)
        {
            Assert.NotEqual(string.Empty, levels.GetLevelNameByLevelId(id));
            Assert.Equal(3, levels.GetAchievementsByLevelId(id).Length); // the three stars of the level's result
        }

        // The shipped path table may be empty; a table of the same form, keyed by level, then by the towers joined.
        string root = Path.Combine(dataPath, "Resources");
        Directory.CreateDirectory(Path.Combine(root, "PathConfig"));
        File.WriteAllText(Path.Combine(root, "PathConfig", "PathConfig.json"), "{\"3\": {\"path2to5\": [{\"x\": 10, \"y\": -20}, {\"x\": 7}, {\"x\": 30, \"y\": 40}]}}");
        string shipped = Resources.root;
        Resources.root = root;
        EngineLoop.Reset();
        FWPathConfig.PathDictionary = null;
        try
        {
            FWPathConfig.Init();
            // A point without y is left out.
            Assert.Equal(new List<Vector3> { new Vector3(10, -20, 0), new Vector3(30, 40, 0) }, FWPathConfig.PathDictionary[3]["path2to5"]);
        }
        finally
        {
            Resources.root = shipped;
            EngineLoop.Reset();
            FWPathConfig.PathDictionary = null;
        }

        var nerve = Assert.IsType<FWBuffAllSelfArmySpeedAddition>(Assert.Single(FWBuffFactory.Instance.CreateBuff(UIPropsType.Nerve)));
        Assert.Equal(10, nerve.AdditionValue);
        Assert.Equal(EntityBufferType_MoveSpeed.Props, nerve.BuffSource);
        var stage = new FWBuildIndex { BuildType = BuildType.barracks, Page = 1, StageId = 2, Level = 1 };
        var produce = Assert.Single(FWBuffFactory.Instance.CreateBuff(stage).OfType<FWBuffAllSelfTowerProduceSpeedAddition>());
        Assert.Equal(EntityBufferType_Produce.Technology, produce.BuffSource);
    }
}

// The config downloads and the Lua configs as the program's start runs them.
[Collection("Engine")]
public class ConfigurationUpdateTests : GameSession
{
    static readonly string[] ConfigActions =
    {
        "get_building_all_config", "get_pet_config", "get_achievement_system", "get_symbol_config", "get_team_mode_map", "get_material",
        "get_avatar_config", "get_error_code_list", "get_invite_friend_award_rule", "get_send_power_award_rule", "get_point_first_award_rule",
    };

    List<string> ConfigDownloads(int from)
    {
        return servers.Http.ActionsReceived.Skip(from).Where(ConfigActions.Contains).OrderBy(a => a).ToList();
    }

    // GameController asks for the bag once the downloads are done.
    void RunUntilTheDownloadsEnd(int from)
    {
        RunUntil(() => servers.Http.ActionsReceived.Skip(from).Contains("get_bag"), "the end of the config downloads");
    }

    [Fact]
    public void AChangedVersionIsDownloadedAtTheNextStartAndUnchangedOnesAreNot()
    {
        AtHome();
        RunUntilTheDownloadsEnd(0);
        Assert.Equal(ConfigActions.OrderBy(a => a), ConfigDownloads(0));

        // A new process on the same data folder, after the server raised the pet config's version.
        EngineLoop.Reset();
        ForgetGameProcess();
        servers.State.ConfigVersions["pet"] = 2;
        int mark = servers.Http.ActionsReceived.Count;
        StartAndSignIn();
        RunUntilTheDownloadsEnd(mark);

        Assert.Equal(new List<string> { "get_pet_config" }, ConfigDownloads(mark));
        Assert.Equal(2, ConfigurationManager.Instance.ConfigsVersion.ConfigsVersionDictionary["pet"]);
        Assert.NotEmpty(ConfigurationManager.Instance.BuildConfig.BuildingConfig); // from the cache of the first start
    }

    [Fact]
    public void AnErrorReplyDuringTheDownloadsStoresTheNewVersionsSoTheFailedConfigIsNotFetchedAgain()
    {
        KnownPlayer();
        servers.Http.FailNext("get_pet_config", 1000, "busy");
        StartAndSignIn();
        RunUntilTheDownloadsEnd(0);

        // The code's own path: the version list is saved anyway and asked for again, and now nothing differs.
        Assert.Equal(2, servers.Http.ActionsReceived.Count(a => a == "get_configs_version"));
        Assert.Equal(1, servers.Http.ActionsReceived.Count(a => a == "get_pet_config"));
        Assert.Equal(1, ConfigurationManager.Instance.ConfigsVersion.ConfigsVersionDictionary["pet"]);
        Assert.Null(ConfigurationManager.Instance.GetConfigurationInfo<FWPetConfig>(FWConfigurationType.PetConfig));
    }

    [Fact]
    public void TheLuaConfigFilesReachGlobalConfigAsTheProgramStarts()
    {
        string lua = Path.Combine(Application.streamingAssetsPath, "LuaRoot");
        File.WriteAllText(Path.Combine(lua, "config.lua"), "return { AI_MODE = 0, LISTEN_ADDR = \"127.0.0.1\", LISTEN_PORT = 4242, MOVE_SPEED_L1 = 7 }");
        File.WriteAllText(Path.Combine(lua, "config_equipment.lua"), "return { D_WEAPON_S_1_ATTACK = 1.5 }");

        Program.BuildScene();
        RunFor(0.1);

        Assert.Equal(4242, GlobalConfig.LISTEN_PORT);
        Assert.Equal(7, GlobalConfig.MOVE_SPEED_L1);
        Assert.Equal("127.0.0.1", GlobalConfig.LISTEN_ADDR);
        Assert.Equal(0, GlobalConfig.HP); // a key the file leaves out
        Assert.Equal(1.5f, GlobalConfig.D_WEAPON_S_1_ATTACK);
    }
}
