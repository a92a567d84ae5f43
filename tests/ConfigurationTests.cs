// The server configs cached by ConfigurationManager/SerializeHandler (BinaryFormatter files in the
// data folder). A "restart" drops both singletons, as a new process would.
using System;
using System.Collections.Generic;
using System.IO;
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
}
