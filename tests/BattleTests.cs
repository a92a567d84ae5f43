// A campaign level played through the war manager. The level's map is a fixture written beside links
// to the shipped views; the player's dispatch goes out as a tower action, comes back from the PVE
// server as the army, and the army takes the enemy tower.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BattleTests
{
    [Fact]
    public void PlayersDispatchSendsAnArmyFromHisTower()
    {
        string shipped = Resources.root ?? Path.Combine(Application.streamingAssetsPath, "..", "Resources");
        string root = Path.Combine(Path.GetTempPath(), "battle-res-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "Map"));
        foreach (string dir in Directory.GetDirectories(shipped))
        {
            Directory.CreateSymbolicLink(Path.Combine(root, Path.GetFileName(dir)), dir);
        }
        FWProtoPackage.Map map = new FWProtoPackage.Map { id = 1, width = 480, height = 320, type = FWProtoPackage.MapType.PVE, factionCount = 2 };
        map.towerDatas.Add(Tower(1, FWProtoPackage.FactionColor.Blue, 20, 200));
        map.towerDatas.Add(Tower(2, FWProtoPackage.FactionColor.Red, 5, 700));
        using (FileStream file = File.Create(Path.Combine(root, "Map", "PVE_Level_001.bytes")))
        {
            new SockSerializer().Serialize(file, map);
        }
        string savedRoot = Resources.root;
        Resources.root = root;
        EngineLoop.Reset();
        try
        {
            new GameObject("UI Root").AddComponent<UIRoot>();
            new GameObject("GameController").AddComponent<GameController>().enabled = false;
            FWUserManager.GetInstance().SelfData = new FWUIUserData { id = 1, name = "me", pveLevelProgress = 0 };

            PVETools.CheckPveLevelProcess();
            EngineLoop.RunFor(0.5f);

            PVEManager pve = PVEManager.Instance;
            TowersManager towers = pve.GetTowersManager();
            TowerEntity blue = towers.GetTowerById(1).GetComponent<TowerEntity>();
            Assert.Equal(FWUIGameState.Playing, pve.GetGameState());

            towers.SendTowerDispatchArmy(1, new List<FWUIDispatchInfo> { new FWUIDispatchInfo { fromTowerId = 1, targetTowerId = 2, dispatchCount = 10 } });
            EngineLoop.RunFor(1f);

            List<GameObject> armies = pve.GetArmysManager().GetArmysforFaction(FWProtoPackage.FactionColor.Blue);
            Assert.Single(armies);
            Assert.True(blue.towerInfo.soldierCount < 20);

            // The army marches to the red tower and its 10 soldiers take it from the 5 defenders.
            TowerEntity red = towers.GetTowerById(2).GetComponent<TowerEntity>();
            Assert.True(EngineLoop.RunUntil(() => red.towerInfo.faction == FWProtoPackage.FactionColor.Blue, 30f));
        }
        finally
        {
            Resources.root = savedRoot;
            FWUserManager.GetInstance().ClearMyUserInfoCache();
            Directory.Delete(root, true);
        }
    }

    private static FWProtoPackage.TowerData Tower(int id, FWProtoPackage.FactionColor faction, int soldiers, float x)
    {
        return new FWProtoPackage.TowerData
        {
            id = id, type = FWProtoPackage.TowerType.ProducationTower, level = FWProtoPackage.TowerLevel.TowerLevel_1,
            state = FWProtoPackage.TowerState.Normal, faction = faction, soldierCount = soldiers, initSoldierCount = soldiers,
            position = new FWProtoPackage.Vector3D { x = x, y = 300, z = 0 }
        };
    }
}
