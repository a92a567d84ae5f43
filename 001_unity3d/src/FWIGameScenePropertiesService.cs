/*
 * Declares what a match-property service must answer: it sets and reads the mode, game type, team
 * mode, operation level, map id and session id. It looks up players by user id or by faction and
 * checks whether factions are grouped together. It also gives per-faction tower figures keyed by
 * building type and, where it matters, by tower level. FWIPropertiesPoolService is the interface
 * through which callers reach an implementation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The properties of the running match: mode, players, map and the tower values derived from the
/// players' buildings and buffs.
/// </summary>
public interface FWIGameScenePropertiesService
{
    FWUIFactionColor GetFaction();
    FWUIGameMode GetGameMode();
    void SetGameMode(FWUIGameMode gameMode);
    FWUIGameType GetGameType();
    void SetGameType(FWUIGameType gameType);
    OperationLevel GetOperationLevel();
    void SetOperationLevel(OperationLevel level);
    FWUIGameTeamMode GetGameTeamMode();
    void SetGameTeamMode(FWUIGameTeamMode teamMode);
    List<FWUserData_War_Static> GetUserList();
    /// <summary>
    /// The caller's own user id comes in with the list, since GetFaction takes no argument and has
    /// to answer for the local player.
    /// </summary>
    void SetUserList(List<FWUserData_War_Static> userList, int myUserId);
    FWUserData_War_Static GetUserDataByUserId(int userId);
    FWUserData_War_Static GetUserDataByFaction(FWUIFactionColor faction);
    void AddUserData(FWUserData_War_Static userData);
    FWUIFactionColor GetFriendlyFaction(FWUIFactionColor faction);
    bool IsSameGroup(FWUIFactionColor faction);
    bool IsSameGroup(FWUIFactionColor faction1, FWUIFactionColor faction2);
    void SetMapId(int mapId);
    int GetMapId();
    /// <summary>
    /// Returns nothing; the Map arrives through loadMapCompleted, so work that needs the map must
    /// continue inside that callback rather than after the call.
    /// </summary>
    void GetMapInfo(Action<Map> loadMapCompleted);
    List<FWUIFactionColor> GetFactionList();
    long GetGameSessionId();
    void SetGameSessionId(long sessionId);
    /// <summary>
    /// buildType defaults to BuildType.barracks, so a caller that leaves it out asks about the
    /// barracks.
    /// </summary>
    FWBuildIndex GetBuildingIndexForFaction(FWUIFactionColor faction, BuildType buildType = BuildType.barracks);
    FWUISoldierType GetSoldierTypeByFaction(FWUIFactionColor faction);
    int GetSoldierSpeedByFaction(FWUIFactionColor faction);
    float GetBuffAdditionForType(FWUIFactionColor faction, UIPropsType type);
    float GetTowerAttackDistance(FWUIFactionColor faction, BuildType buildType, int towerLevel);
    int GetTowerFireRate(FWUIFactionColor faction, BuildType buildType, int towerLevel);
    int GetTechnologyTowerAttackAddition(FWUIFactionColor faction, FWUITowerLevel level);
    /// <summary>
    /// The total-addition methods take the tower objects of both the faction and its friendly
    /// faction, so the total can depend on the towers that both allies hold, not only on the
    /// faction's own level.
    /// </summary>
    int GetTechnologyTowerAttackTotalAddition(FWUIFactionColor faction, FWUIFactionColor friendlyFaction,
        List<GameObject> myTowers, List<GameObject> friendlyTowers);
    int GetTechnologyTowerDefenseAddition(FWUIFactionColor faction, FWUITowerLevel level);
    int GetTechnologyTowerDefenseTotalAddition(FWUIFactionColor faction, FWUIFactionColor friendlyFaction,
        List<GameObject> myTowers, List<GameObject> friendlyTowers);
    int GetTowerAttackBaseValue(FWUIFactionColor faction);
    int GetTowerDefenseBaseValue(FWUIFactionColor faction);
    /// <summary>
    /// Upgrade and change-type costs are asked per faction and building type. The upgrade soldier
    /// count, the max soldier count, the fire rate, the attack distance and the increase interval
    /// also take the tower's level.
    /// </summary>
    float GetTowerUpgradeNeedTime(FWUIFactionColor faction, BuildType buildType);
    int GetTowerUpgradeNeedSoldierCount(FWUIFactionColor faction, BuildType buildType, int towerLevel);
    int GetTowerChangeTypeNeedTime(FWUIFactionColor faction, BuildType buildType);
    int GetTowerChangeTypeNeedSoldierCount(FWUIFactionColor faction, BuildType buildType);
    int GetTowerMaxSoldierCount(FWUIFactionColor faction, BuildType buildType, int towerLevel);
    int GetTowerIncreaseInterval(FWUIFactionColor faction, BuildType buildType, int towerLevel);
    FWTower_Static GetTowerDataById(int towerId);
    List<FWTower_Static> GetSpecialTowerDataListInCurrentMode();
    TextAnchor GetUserAnchorByFaction(FWUIFactionColor faction);
    bool CheckGameSceneStaticDataIsNull();
    void ClearData();
}

/// <summary>
/// Hands out the property services.
/// </summary>
public interface FWIPropertiesPoolService
{
    /// <summary>
    /// The game-scene service is the only one this interface exposes.
    /// </summary>
    FWIGameScenePropertiesService GameScenePropertiesService();
}
