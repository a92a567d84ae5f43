/*
 * Declares the callback signatures for tower changes, dispatches and attacks, game start and end,
 * player list refreshes, alerts, server replies, and player disconnect, exit and surrender. Tower
 * callbacks begin with towerId and occurrenceTime. The three user callbacks take userId and
 * mainClientUserId.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void ActionChangeType(int towerId, int occurrenceTime, FWUITowerType type);
public delegate void ActionTowerDispatchArmy(int towerId, int occurrenceTime, List<FWUIArmy> listArmy);
public delegate void ActionUpgrade(int towerId, int occurrenceTime, FWUITowerLevel level);

public delegate void CompleteAlert(AlertWindowEvent msg);
public delegate void GameOver(long startTime, long endTime, List<FWUIGameResultItem> listResult);
public delegate void RefreshPlayingUserInfo(List<FWUIUserData> listInfo);
public delegate void ServerReplyMessage(Login.ReplyMessage msg);
/// <summary>
/// Carries what a match needs to start: session id, map, start time, game and team mode, the
/// participant list and an AI level.
/// </summary>
public delegate void StartGameEvent(int userId, long gameSessionId, int mapId, long startTime, FWUIGameMode gameMode, FWUIGameTeamMode teamMode,List<FWUIUserData> listUser, int AILevel);

public delegate void TowerAttack(int towerId, int occurrenceTime, List<FWProtoPackage.BasicArmy> listArmy);
public delegate void TowerChangeType(int towerId, int occurrenceTime, FWUITowerType type,int state);
/// <summary>
/// TowerCorrect, TowerForecast and TowerSyncAll have identical parameters, but they are distinct
/// delegate types, so an instance of one cannot be assigned to another.
/// </summary>
public delegate void TowerCorrect(int towerId, int occurrenceTime, FWUITowerType type, FWUITowerLevel level, FWUIFactionColor faction, int soldierCount);
public delegate void TowerDispatch(int occurrenceTime, List<FWUIDispatchInfo> listDispatchInfo);
public delegate void TowerForecast(int towerId, int occurrenceTime, FWUITowerType type, FWUITowerLevel level, FWUIFactionColor faction, int soldierCount);
public delegate void TowerIncrease(int towerId, int occurrenceTime, int changeCount);
public delegate void TowerSyncAll(int towerId, int occurrenceTime, FWUITowerType type, FWUITowerLevel level, FWUIFactionColor faction, int soldierCount);
public delegate void TowerUpgrade(int towerId, int occurrenceTime, FWUITowerLevel level, int state);

public delegate void UserDisconnected(int userId, int mainClientUserId);
public delegate void UserExitGame(int userId, int mainClientUserId);
public delegate void UserSurrender(int userId, int mainClientUserId);
public delegate void ReplyCancelCreateGameMessage(UICancelCreateGame msg);
public delegate void NotifyJoinGameMessage(UINotifyJoinGame msg);
