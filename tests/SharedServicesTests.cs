// The game's shared services and the user-profile rules, through the game code that
// uses them (ExpBarController) or as their callers use them (PanelHome, PanelPvP, FWPetLogic,
// FWHttpController and FWNetworkManager).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Engine collection makes xUnit run these tests one after another with the other engine tests,
/// since they change shared singletons and Application state.
/// </summary>
[Collection("Engine")]
public class SharedServicesTests
{
    [Fact]
    public void DynamicConfigureReadsTheShippedSettingsPointingAtThisMachine()
    {
        // The singleton reads the settings shipped with the game. The asserts expect the
        // local-machine endpoints and the LOCAL environment.
        DynamicConfigure settings = DynamicConfigure.Instance;

        Assert.Equal("http://127.0.0.1:18080/", settings.GetServerHost());
        Assert.Equal("127.0.0.1", settings.GetServerGateHost());
        Assert.Equal(18090, settings.GetServerGatePort());
        Assert.Equal("LOCAL", settings.ENVIRONMENT.ToString());
    }

    [Fact]
    public void ExpBarStartsAtTheShareOfTheCurrentLevelGained()
    {
        // The engine loop is reset and SelfData replaced with an empty FWUIUserData before the bar
        // is made; the finally block clears that cache again for later tests.
        EngineLoop.Reset();
        FWUserManager.GetInstance().SelfData = new FWUIUserData();
        try
        {
            ExpBarController bar = new GameObject("ExpBar").AddComponent<ExpBarController>();

            // Level 3 runs from 300 to 500 experience, so 400 fills half the bar.
            bar.AnimateExp(3, 3, 400, 400);

            // The expected share is (400 - 300) / (500 - 300) = 0.5 of ExpBarLength, compared to
            // three decimal places.
            Assert.Equal(bar.ExpBarLength * 0.5f, bar.transform.localScale.x, 3);
        }
        finally
        {
            FWUserManager.GetInstance().ClearMyUserInfoCache();
        }
    }

    [Fact]
    public void BattleNeedsAFreeCellInTheFullestBag()
    {
        // Twenty material items with a count of 1 each fill twenty bag cells.
        PackageAndBuildData.GetInstance().PackageData = new UIPackageBag
        {
            MaterialBag = Enumerable.Range(1, 20).Select(id => new PackageBagItem { nItemId = id, nItemCount = 1 }).ToList()
        };
        try
        {
            // With 20 cells used, a bag size of 20 leaves no free cell and is refused. Size 21
            // leaves one and passes.
            Assert.False(new FWUIUserData { bagSize = 20 }.CanPlayGameforBagSize());
            Assert.True(new FWUIUserData { bagSize = 21 }.CanPlayGameforBagSize());
        }
        finally
        {
            // The bag data is reset to null even when an assert fails, so other tests don't see
            // the twenty items.
            PackageAndBuildData.GetInstance().PackageData = null;
        }
    }

    [Fact]
    public void PvpOpensAfterTenPveLevels()
    {
        // The boundary sits between 9 (refused) and 10 (allowed).
        Assert.False(new FWUIUserData { pveLevelProgress = 9 }.CanOpenPVP());
        Assert.True(new FWUIUserData { pveLevelProgress = 10 }.CanOpenPVP());
    }

    [Fact]
    public void TotalCombatPowerAddsTheThreeBuildingsAndThePets()
    {
        FWUIUserData friend = new FWUIUserData
        {
            listBuildingCombatPower = new List<FWBuildingCombatPower>
            {
                new FWBuildingCombatPower { BuildType = BuildType.barracks, CombatPower = 100 },
                new FWBuildingCombatPower { BuildType = BuildType.smithery, CombatPower = 30 },
                new FWBuildingCombatPower { BuildType = BuildType.turret, CombatPower = 50 }
            },
            listPetCombatPower = new List<FWPetCombatPower> { new FWPetCombatPower { PetId = 5, CombatPower = 20 } }
        };

        // 100 + 30 + 50 from the buildings plus the pet's 20 gives 200.
        Assert.Equal(200, friend.CalcTotalCombatPower());
    }

    [Fact]
    public void CampaignProgressStoredByFWPlayerPrefsReadsBackAfterARestart()
    {
        string before = Application.persistentDataPath;
        // A fresh Guid in "N" form (32 hex digits, no hyphens) gives each run its own folder under
        // the temp path.
        string saved = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SharedServicesTests-" + System.Guid.NewGuid().ToString("N"));
        try
        {
            Application.persistentDataPath = saved;
            FWUserManager.GetInstance().SelfData = new FWUIUserData { pveLevelProgress = 3 };
            // InitLevelsData writes the campaign progress from SelfData, here 3 won levels,
            // through FWPlayerPrefs into the current data folder.
            PVELevelsData.InitLevelsData();

            Application.persistentDataPath = saved + "-other"; // a restart: PlayerPrefs is read again from the data folder
            Application.persistentDataPath = saved;

            Assert.Equal(3, PVELevelsData.GetLevelsCountWon());
            // 3 won levels plus the next one to play gives 4 unlocked, so level 5 is still locked.
            Assert.Equal(4, PVELevelsData.GetUnlockedLevelsCount());
            Assert.Equal(FWPVELevelLockedStatus.Locked, FWPlayerPrefs.GetLevelLockedStatus(5));
        }
        finally
        {
            // The data path, SelfData and the temp folder are all restored or removed even when an
            // assert fails.
            Application.persistentDataPath = before;
            FWUserManager.GetInstance().SelfData = null;
            System.IO.Directory.Delete(saved, true);
        }
    }
}
