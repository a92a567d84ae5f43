/*
 * Runs the client side of a PVP match on top of WarManager. CreateGame turns the server's user
 * list into static and dynamic player data, sets the scene properties and starts the loading, map
 * and countdown sequence, plus an AI controller when AI_MODE is 1. PreparePlay subscribes
 * Messenger handlers that apply server events for player departures, scores, runes and pet fury to
 * the shared listUsers data, towers and player icons; EndGame unsubscribes them before clearing
 * state. Update toggles a surrender hint, the pause button offers surrender and then exit, and
 * game over builds the result panel whose buttons end the match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using User;
using System;

public class PVPManager : WarManager {
    /// <summary>
    /// Host object for the PVPAIController. CreateGame creates it only when AI_MODE is 1, and
    /// ClearTools stops and destroys it; the game-over handler checks it for null before stopping
    /// the AI.
    /// </summary>
    private GameObject _pvpAIObj;
    /// <summary>
    /// Holds the PVPGameResultChecker. PrepareTools creates it at most once per match and
    /// ClearTools ends the check and destroys it; once the field is null, the pause button skips
    /// its lose check.
    /// </summary>
    private GameObject _resultChecker;
    //主客户端id
    private int _mainClientUserId;
	
    /// <summary>
    /// AI level passed to StartAI and SetRoomID. CreateGame assigns it only in AI mode, so outside
    /// that mode SetRoomID receives whatever the field already holds (the enum default on the first
    /// match).
    /// </summary>
    private PVPAIController.AI_LEVEL AILEVEL;
    /// <summary>
    /// Chooses the pause dialog: 0 offers surrender, 1 offers leaving the match. It becomes 1 after
    /// a confirmed surrender or, in 1VN mode, when the result checker reports a loss; Start and
    /// ResetStates set it to 0.
    /// </summary>
    private int _pauseState;

    /// <summary>
    /// Seconds accumulated in Update since the last soldier-count check; reset to 0 each time a
    /// check runs, giving roughly two checks per second while playing.
    /// </summary>
    private float desTime;
    /// <summary>
    /// The pause dialog currently open, if any; ShowResultWindow destroys it at game over.
    /// </summary>
    GameObject 	confirmWindow;
    /// <summary>
    /// Loading panel from ShowLoding. Unity's overloaded == makes a destroyed panel compare as
    /// null, so the next ShowLoding builds a fresh one even though the field is never cleared.
    /// </summary>
    GameObject loadingPanel;

    /// <summary>
    /// Passed to the surrender dialog's Show call as its last argument; nothing in this class sets
    /// it.
    /// </summary>
    public bool showLoseGuideAni = false;

    public PVPManager()
    {
    }

    /// <summary>
    /// 初始化，当类被加载时，调用一次
    /// </summary>
    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public override void Start()
    {
        base.Start();
        _pauseState = 0;
    }

    /// <summary>
    /// Subscribes the in-match handlers; PreparePlay calls it at the start of each match.
    /// UnRegisterEvent_Game, called from EndGame, must remove exactly the same event and delegate
    /// pairs, or a handler keeps firing into a later match.
    /// </summary>
    private void RegisterEvent_Game()
    {
        Messenger.AddListener<long, long, List<FWUIGameResultItem>>(FWEventType.G2U_GameOver, HandleNetworkManagereventGameOver);
		
        Messenger.AddListener<int, int>(FWEventType.G2U_UserDisconnected, HandleNetworkManagereventUserDisconnected);
		Messenger.AddListener<int, int>(FWEventType.G2U_UserSurrender, HandleNetworkManagereventUserSurrender);
        Messenger.AddListener<int, int>(FWEventType.G2U_UserExitGame, Handle_networkManagereventUserExitGame);
		Messenger.AddListener<List<User.UserInformation>>(FWEventType.G2U_UpdateGameUserInfo, HandleNetworkManagereventRefreshPlayingUserInfo);
		
        Messenger.AddListener<int>(FWEventType.G2U_RuneStartRefresh, HandleNetworkManagereventRuneStartRefresh);
        Messenger.AddListener<int>(FWEventType.G2U_RuneProduction, HandleNetworkManagereventRuneProduction);
        Messenger.AddListener<int, int, int>(FWEventType.G2U_RuneGet, HandleNetworkManagereventRuneGet);
		
        Messenger.AddListener<List<FWUIPetFury>>(FWEventType.G2U_PetRefreshFury, HandleNetworkManagereventPetRefreshFury);
        Messenger.AddListener<FWUIPetSkillResult>(FWEventType.G2U_PetReleaseSkill, HandleNetworkManagereventPetReleaseSkill);
        // Unlike the server events above, this one is a local request, which
        // SendPetRequestReleaseSkill forwards to the network.
        Messenger.AddListener(FWEventType.PetAction_RequestReleaseSkill, SendPetRequestReleaseSkill);
    }

    private void UnRegisterEvent_Game()
    {
        Messenger.RemoveListener<long, long, List<FWUIGameResultItem>>(FWEventType.G2U_GameOver, HandleNetworkManagereventGameOver);
		
        Messenger.RemoveListener<int, int>(FWEventType.G2U_UserDisconnected, HandleNetworkManagereventUserDisconnected);
		Messenger.RemoveListener<int, int>(FWEventType.G2U_UserSurrender, HandleNetworkManagereventUserSurrender);
        Messenger.RemoveListener<int, int>(FWEventType.G2U_UserExitGame, Handle_networkManagereventUserExitGame);
		Messenger.RemoveListener<List<User.UserInformation>>(FWEventType.G2U_UpdateGameUserInfo, HandleNetworkManagereventRefreshPlayingUserInfo);
		
        Messenger.RemoveListener<int>(FWEventType.G2U_RuneStartRefresh, HandleNetworkManagereventRuneStartRefresh);
        Messenger.RemoveListener<int>(FWEventType.G2U_RuneProduction, HandleNetworkManagereventRuneProduction);
        Messenger.RemoveListener<int, int, int>(FWEventType.G2U_RuneGet, HandleNetworkManagereventRuneGet);
		
        Messenger.RemoveListener<List<FWUIPetFury>>(FWEventType.G2U_PetRefreshFury, HandleNetworkManagereventPetRefreshFury);
        Messenger.RemoveListener<FWUIPetSkillResult>(FWEventType.G2U_PetReleaseSkill, HandleNetworkManagereventPetReleaseSkill);
        Messenger.RemoveListener(FWEventType.PetAction_RequestReleaseSkill, SendPetRequestReleaseSkill);
    }

    /// <summary>
    /// Copies each reported mode score into the matching dynamic player data, skipping unknown
    /// users and entries without userState, then hands the whole listUsers list and the number of
    /// mode towers to the player icons. A null or empty listInfo changes nothing, and a null tower
    /// list counts as 0 towers.
    /// </summary>
    private void HandleNetworkManagereventRefreshPlayingUserInfo(List<User.UserInformation> listInfo)
    {
        Logs.Log(this, "HandleNetworkManagereventRefreshPlayingUserInfo");
        if(listInfo != null && listInfo.Count > 0)
        {
            foreach(User.UserInformation info in listInfo)
            {
                var userD = GetUserData_D(info.userID);
                if(userD != null && info.userState != null)
                {
                    userD.modeScore = info.userState.modeScore;
                }
            }

            List<FWTower_Static> listModeTower = GetSTowersforMode();
            int towerCount = (listModeTower != null && listModeTower.Count > 0) ? listModeTower.Count : 0;
            RefreshUsersInfo(listUsers, towerCount);
        }
    }
	
    /// <summary>
    /// Clears a surrendering player's fury and turns all towers of their faction colourless, then
    /// adopts a new main client id if the server sent a non-zero one; 0 keeps the current id. The
    /// icon fury is reset through a one-entry map, e.g. {7: 0} for user 7. The exit and disconnect
    /// handlers below follow the same steps.
    /// </summary>
    private void HandleNetworkManagereventUserSurrender(int userId, int mainClientUserId)
    {
        FWUserData_War_Static findUser = GetUserData(userId);
        if (findUser != null)
        {
            // The dynamic data is used without a null check, so it must exist whenever GetUserData
            // found the user.
            GetUserData_D(userId).fury = 0;

            if (_towersManager != null)
            {
                _towersManager.ChangeTowersFaction(findUser.faction,FWUIFactionColor.Colourless);
            }
        }

        if (mainClientUserId != 0)
        {
            _mainClientUserId = mainClientUserId;
        }
        Logs.Log("UserSurrender-MainClientUserId:" + mainClientUserId.ToString());
        var furys = new Dictionary<int,float>{{userId,0}};
        FWPlayersIconsMgr.Instance.UpdateFury(furys);
    }

    /// <summary>
    /// Same steps as the surrender handler, triggered when a player leaves the match.
    /// </summary>
    private void Handle_networkManagereventUserExitGame(int userId, int mainClientUserId)
    {
        FWUserData_War_Static findUser = GetUserData(userId);
        if (findUser != null)
        {
            GetUserData_D(userId).fury = 0;

            if (_towersManager != null)
            {
                _towersManager.ChangeTowersFaction(findUser.faction,FWUIFactionColor.Colourless);
            }
        }

        if (mainClientUserId != 0)
        {
            _mainClientUserId = mainClientUserId;
        }
        Logs.Log("UserExitGame-MainClientUserId:" + mainClientUserId.ToString());
        var furys = new Dictionary<int,float>{{userId,0}};
        FWPlayersIconsMgr.Instance.UpdateFury(furys);
    }

    /// <summary>
    /// Same steps again for a dropped connection; only the log differs, printing the stored id
    /// rather than the argument.
    /// </summary>
    private void HandleNetworkManagereventUserDisconnected(int userId, int mainClientUserId)
    {
        FWUserData_War_Static findUser = GetUserData(userId);
        if (findUser != null)
        {
            GetUserData_D(userId).fury = 0;

            if(_towersManager != null)
            {
                _towersManager.ChangeTowersFaction(findUser.faction,FWUIFactionColor.Colourless);
            }
        }

        if (mainClientUserId != 0)
        {
            _mainClientUserId = mainClientUserId;
        }
        Logs.Log("UserDisconnected-MainClientUserId:" + _mainClientUserId.ToString());
        var furys = new Dictionary<int,float>{{userId,0}};
        FWPlayersIconsMgr.Instance.UpdateFury(furys);
    }

    /// <summary>
    /// Stops the AI before the results are shown, so it issues no further moves. listResult is
    /// dereferenced for the log, so it must not be null here.
    /// </summary>
    private void HandleNetworkManagereventGameOver(long startTime , long endTime , List<FWUIGameResultItem> listResult)
    {
        Logs.Log(this, "HandleNetworkManagereventGameOver listCount+" + listResult.Count);
        if(_pvpAIObj != null)
        {
            _pvpAIObj.GetComponent<PVPAIController>().StopAI();
        }
        ShowResult(startTime , endTime , listResult);
    }

    /// <summary>
    /// Resets every rune tower for a new round: prepare effect, old rune removed, countdown shown.
    /// countDown arrives in milliseconds and is reduced by integer division, e.g. 5500 becomes a
    /// 5-second display.
    /// </summary>
    private void HandleNetworkManagereventRuneStartRefresh(int countDown)
    {
        var towerList = _towersManager.GetTowersForType(FWUITowerType.Rune);
        foreach(var tower in towerList)
        {
            TowerEntity entity = tower.GetComponent <TowerEntity>();
            entity.ShowRuneFx("prepare");
            entity.DestroyRune();
            entity.ShowRuneCountDown(countDown / 1000);
        }
    }

    /// <summary>
    /// Places the rune of the given type on every rune tower and stops the countdown started by the
    /// refresh handler.
    /// </summary>
    private void HandleNetworkManagereventRuneProduction(int runeType)
    {
        var towerList = _towersManager.GetTowersForType(FWUITowerType.Rune);
        foreach(var tower in towerList)
        {
            TowerEntity entity = tower.GetComponent <TowerEntity>();
            entity.ShowRuneFx("Rune_Start");
            entity.ShowRune((RuneType)runeType);
            entity.StopRuneCountDown();
        }
    }

    /// <summary>
    /// Applies a picked-up rune: reads the bonus and duration for its type from the rune config,
    /// clears the rune from every rune tower, plays an effect on every tower of the picker's group
    /// (Population also adds soldiers), records the rune for the picker and teammate, then
    /// schedules its removal and the next countdown. A type outside the four cases leaves addition
    /// and effectTime at 0, so removal follows after a zero-second wait.
    /// </summary>
    private void HandleNetworkManagereventRuneGet(int countDown, int runeType , int targetUserId)
    {
        Logs.Log(this, "HandleNetworkManagereventRuneGet:" + runeType + " targetUID:" + targetUserId);
        var user = GetUserData(targetUserId);
        var towerDic = _towersManager.GetDicTowers();
        float effectTime = 0;
        float addition = 0;

        switch((RuneType)runeType)
        {
        case RuneType.Attack:
            addition = ConfigurationManager.Instance.RuneConfig.AttackConfig.Addition;
            // EffectTime is in milliseconds; dividing by 1000f keeps fractions, e.g. 12500 gives
            // 12.5 seconds for the removal coroutine.
            effectTime = ConfigurationManager.Instance.RuneConfig.AttackConfig.EffectTime / 1000f;
            break;
        case RuneType.Defense:
            addition = ConfigurationManager.Instance.RuneConfig.DefenseConfig.Addition;
            effectTime = ConfigurationManager.Instance.RuneConfig.DefenseConfig.EffectTime / 1000f;
            break;
        case RuneType.Population:
            addition = ConfigurationManager.Instance.RuneConfig.ProductConfig.Addition;
            effectTime = ConfigurationManager.Instance.RuneConfig.ProductConfig.EffectTime / 1000f;
            break;
        case RuneType.Speed:
            addition = ConfigurationManager.Instance.RuneConfig.SpeedConfig.Addition;
            effectTime = ConfigurationManager.Instance.RuneConfig.SpeedConfig.EffectTime / 1000f;
            break;
        }

        // Walks every tower, not just rune towers, because the group effect below applies to any
        // tower whose faction is in the picker's group.
        foreach(var key in towerDic)
        {
            TowerEntity entity = key.Value.GetComponent<TowerEntity>();
            if(entity.towerInfo.type == FWUITowerType.Rune)
            {
                entity.ShowRuneFx("Rune_Stop");
                entity.DestroyRune();
            }

            if(user != null &&  IsSameGroup(entity.towerInfo.faction , user.faction))
            {
                if(runeType == (int)RuneType.Population)
                {
                    // The Population bonus is the config Addition truncated to int and added to
                    // each group tower, e.g. an Addition of 5.7 adds 5 soldiers to every such
                    // tower.
                    entity.ChangeSoldierCount((int)ConfigurationManager.Instance.RuneConfig.ProductConfig.Addition, false);
                    Logs.Log(this, "HandleNetworkManagereventRuneGet: ChangeSoldierCount" + entity.towerInfo.id);
                }
                // The effect name comes from the enum name in lower case, e.g. RuneType.Speed
                // gives "Rune_building_speed".
                entity.ShowRuneFx("Rune_building_" + ((RuneType)runeType).ToString().ToLower(), null, 3);
            }
        }

        // The picker's dynamic data is looked up by faction here, while the removal coroutine
        // later looks it up by user id.
        FWUserData_War_Dynamic userD = GetUserData_D(user.faction);
        if(userD != null && userD.ListRune != null)
        {
            // Among the list updates, only Speed also changes live armies, applying the bonus to
            // the picker's and teammate's armies immediately.
            if(runeType == (int)RuneType.Speed)
            {
                SetSpeedAddition(user , true , addition);
            }
            userD.ListRune.Add((RuneType)runeType);
            // The teammate gets the same rune entry; a Colourless result is treated as having no
            // teammate.
            FWUIFactionColor friendFaction = GetFriendFaction(user.faction);
            if(friendFaction != FWUIFactionColor.Colourless)
            {
                FWUserData_War_Dynamic friendUserD = GetUserData_D(friendFaction);
                if(friendUserD != null)
                {
                    friendUserD.ListRune.Add((RuneType)runeType);
                }
            }

            if(listUsers != null)
            {
                FWPlayersIconsMgr.Instance.ShowRuneBuff(listUsers);
            }
        }

        // The two coroutines run independently: removal fires after the rune's effect time, the
        // countdown restart after one second.
        StartCoroutine(DelayCall_RemoveRuneFromList(effectTime , targetUserId , (RuneType)runeType));
        StartCoroutine(Delay_callRestartRefresh(countDown));
    }

    /// <summary>
    /// Restarts the rune countdown one second after a pickup, passing countDown - 1; the value is
    /// in milliseconds, so e.g. 10000 becomes 9999 and displays as 9.
    /// </summary>
    private IEnumerator Delay_callRestartRefresh(int countDown)
    {
        yield return new WaitForSeconds(1);
        HandleNetworkManagereventRuneStartRefresh(countDown - 1);
    }

    /// <summary>
    /// Ends a rune's effect after delayTime seconds: removes one matching entry from the picker's
    /// list and, if present, the teammate's, and for Speed takes the army bonus away. If the player
    /// is no longer found by then, nothing changes.
    /// </summary>
    private IEnumerator DelayCall_RemoveRuneFromList(float delayTime , int userId , RuneType runeType)
    {
        yield return new WaitForSeconds(delayTime);
        FWUserData_War_Static currentUser = GetUserData(userId);
        if(currentUser != null)
        {
            FWUserData_War_Dynamic currentUserD = GetUserData_D(userId);
            if(currentUserD.ListRune != null && currentUserD.ListRune.Contains(runeType))
            {
                // List.Remove drops only the first occurrence, so two pickups of the same type
                // leave one entry until the second removal fires.
                currentUserD.ListRune.Remove(runeType);
                // Without a teammate this looks up the Colourless faction, which has no data.
                FWUserData_War_Dynamic friendUserD = GetUserData_D(GetFriendFaction(currentUser.faction));
                if(friendUserD != null && friendUserD.ListRune.Contains(runeType))
                {
                    friendUserD.ListRune.Remove(runeType);
                }
            }
            if(runeType == RuneType.Speed)
            {
                SetSpeedAddition(currentUser , false);
            }
        }
    }

    /// <summary>
    /// Applies or removes the Speed bonus on every army of the player's faction and, when there is
    /// a teammate, on theirs as well. Removal passes isget false with the default addition of 0.
    /// Nothing happens without an army manager.
    /// </summary>
    private void SetSpeedAddition(FWUserData_War_Static currentUser , bool isget, float addition = 0)
    {
        if(_armyManager != null)
        {
            List<GameObject> listArmy = _armyManager.GetComponent<ArmyManager>().GetArmysforFaction(currentUser.faction);
            if(GetFriendFaction(currentUser.faction) != FWUIFactionColor.Colourless && listArmy != null)
            {
                List<GameObject> listFriendArmy = _armyManager.GetComponent<ArmyManager>().GetArmysforFaction(GetFriendFaction(currentUser.faction));
                if(listFriendArmy != null)
                {
                    listArmy.AddRange(listFriendArmy);
                }
            }
            
            if(listArmy != null)
            {
                foreach(var army in listArmy)
                {
                    army.GetComponent<ArmyController>().GetedRuneSpeed(isget , addition);
                }
            }
        }
    }

    /// <summary>
    /// Returns the Speed bonus for a faction only when the first rune in its list is Speed: [Speed]
    /// returns SpeedConfig.Addition, while [Attack, Speed] returns 0. Also returns 0 before the
    /// user list exists.
    /// </summary>
    public float GetRuneSpeedAddtionforFaction(FWUIFactionColor faction)
    {
        if(listUsers != null && listUsers.Count > 0)
        {
            FWUserData_War_Dynamic myUser = GetUserData_D(faction);

            if(myUser != null && myUser.ListRune != null && myUser.ListRune.Count > 0 && myUser.ListRune[0] == RuneType.Speed)
            {
                return ConfigurationManager.Instance.RuneConfig.SpeedConfig.Addition;
            }
        }
        return 0;
    }

    /// <summary>
    /// Stores each player's fury and, in AI mode, triggers the AI's pet skill once the local
    /// faction's fury reaches 100. ToDictionary throws if the list repeats a userId, so each user
    /// may appear only once per update.
    /// </summary>
    private void HandleNetworkManagereventPetRefreshFury(List<FWUIPetFury> listFury)
    {
        if(listUsers != null && listUsers.Count > 0 && listFury != null && listFury.Count > 0)
        {
            Logs.Log(this, "HandleNetworkManagereventPetRefreshFury fury.userId:" + listFury[0].userId + "fury.furyValue:" + listFury[0].furyValue);
            foreach(FWUIPetFury fury in listFury)
            {
                FWUserData_War_Dynamic userD = GetUserData_D(fury.userId);
                if(userD != null)
                {
                    userD.fury = fury.furyValue;
                    if(StaticConfigure.AI_MODE == 1 && fury.furyValue >= 100)
                    {
                        FWUserData_War_Static user = GetUserData(fury.userId);
                        if(user != null && user.faction == GetFaction())
                        {
                            // _pvpAIObj is created only in AI mode, which the AI_MODE test above
                            // also requires.
                            _pvpAIObj.GetComponent<PVPAIController>().StartPetSkill();        
                        }
                    }
                }
            }
            // furyValue*1.0f converts before dividing, so 75 gives 0.75 for the icons instead of
            // the 0 that integer division would give.
            var furys = listFury.ToDictionary(fury => fury.userId ,fury => fury.furyValue*1.0f/100.0f);
            FWPlayersIconsMgr.Instance.UpdateFury(furys);
        }
    }

    /// <summary>
    /// Plays the pet animation for the casting player and, when the animation invokes its callback,
    /// applies the skill to each target tower. A player without a pet state gets no animation and
    /// therefore no tower changes.
    /// </summary>
    private void HandleNetworkManagereventPetReleaseSkill(FWUIPetSkillResult result)
    {
        Logs.Log(this, "HandleNetworkManagereventPetReleaseSkill");
        if(result != null)
        {
            var user = GetUserData(result.userId);
            if(user != null)
            {
                var skillObj = Instantiate(Resources.Load("spine/spineobj")) as GameObject;
                if (skillObj != null)
                {
                    // The animation object is scheduled for destruction after 10 seconds whether
                    // or not it has finished.
                    Destroy(skillObj,10);
                    GamePetSpineRender render = skillObj.AddComponent<GamePetSpineRender>();
                    if(render != null)
                    {
                        if(user.listPetState.Count > 0)
                        {
                            render.Show(user.listPetState[0], FWPlayersIconsMgr.Instance.GetUserAnchor(user.id),()=>{
                                if(result.listSkillItem != null && result.listSkillItem.Count > 0)
                                {
                                    foreach(var item in result.listSkillItem)
                                    {
                                        GameObject targetTower = _towersManager.GetTowerById(item.targetTowerId);
                                        if(targetTower != null)
                                        {
                                            TowerEntity tower = targetTower.GetComponent<TowerEntity>();
                                            // changeCount is the number of soldiers removed, e.g.
                                            // 12 lowers the tower by 12 and floats -12 in red for
                                            // 1.5 seconds.
                                            tower.ChangeSoldierCount(-item.changeCount*1, false);
                                            tower.PlayAnimationforAttack(TowerFightingFireLevel.FireLevel_3);
                                            tower.PlayTowerUpCountAnimation(item.changeCount*-1, Color.red, 1.5f);
                                            // After 2 seconds the attack animation stops; the null
                                            // test uses Unity's destroyed-object check, so a tower
                                            // destroyed in the meantime is skipped.
                                            CallLaterMono.instance.delayCall(()=>{
                                                if(tower != null)
                                                {
                                                    tower.StopAttackAnimation();
                                                }
                                            }, 2f);
                                        }
                                        Logs.Log("-------------------------->"+result.userId + " play skill: " + result.skillId +" ,item tower :" + item.targetTowerId + ", count :" + item.changeCount);
                                    }
                                }
                            });
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Asks the server to release the local player's pet skill only when the player still has
    /// soldiers, a tower list and at least one pet state; the first pet's active combat skill id is
    /// sent.
    /// </summary>
    private void SendPetRequestReleaseSkill()
    {
        var user = GetUserData(GameScenePropertiesService.GetFaction());
        if(user != null&& _towersManager.warManager.GetFactionSoldierCount(user.faction) != 0)
        {
            var myTower = _towersManager.GetTowersforFaction(user.faction);
            if(myTower != null)
            {
                if(user.listPetState != null && user.listPetState.Count > 0)
                {
                    Logs.Log(this, "SendPetRequestReleaseSkill");
                    FWNetworkManager.GetInstance().RequestPetReleaseSkill(user.listPetState[0].ActivedCombatSkillId);
                }
            }
        }
    }
	
	/// <summary>
	/// Sets up a new match from server data: builds static and dynamic player data, resets state,
	/// stores scene properties, records the main client, starts the loading coroutine and, in AI
	/// mode, the AI controller. listUser must contain at least one user, since listUsers is
	/// iterated below without a null check.
	/// </summary>
	public void CreateGame(int userId, long gameSessionId, int mapId, long startTime, 
	                       FWUIGameMode gameMode, FWUIGameTeamMode teamMode, 
	                       List<User.UserInformation> listUser,
	                       int AILevel)
    {
        //属性从listUser中传入
        List<FWUserData_War_Static> userList = null;
        List<FWUserData_War_Dynamic> userList_D = null;
        if(listUser != null && listUser.Count > 0)
        {
            userList = new List<FWUserData_War_Static>();
            userList_D = new List<FWUserData_War_Dynamic>();
            foreach(User.UserInformation user in listUser)
            {
                FWUserData_War_Static newUser = new FWUserData_War_Static(user);
                userList.Add(newUser);

                FWUserData_War_Dynamic newUserD = new FWUserData_War_Dynamic(user);
                userList_D.Add(newUserD);
            }
        }

        // ResetStates must run before the loop below, because it sets _mainClientUserId to 0 and
        // would otherwise wipe the id found from the isMainClient flags.
        ResetStates();

        // listUsers keeps only the dynamic data; the static list goes to
        // GameScenePropertiesService through SetUserList.
        listUsers = userList_D;

        GameScenePropertiesService.SetMapId(mapId);
        GameScenePropertiesService.SetGameType(FWUIGameType.PVP);
        GameScenePropertiesService.SetGameMode(gameMode);
        GameScenePropertiesService.SetGameTeamMode(teamMode);
        GameScenePropertiesService.SetUserList(userList, userId);
        GameScenePropertiesService.SetGameSessionId(gameSessionId);

        foreach(FWUserData_War_Dynamic user in listUsers)
        {
            if(user.id == userId)
            {
                if(StaticConfigure.AI_MODE == 1)
                {
                    Logs.Log(this, "AILevel:" + AILevel);   
                }
            }

            // If several users carry isMainClient, the last one in the list wins; if none does,
            // the id stays 0 until a surrender, exit or disconnect event supplies one.
            if (user.isMainClient)
            {
                _mainClientUserId = user.id;
                Logs.Log(this, "_mainClientUserId:" + _mainClientUserId);
            }
        }
        
        //开始计时
        float realStartTime = (startTime * 1.0f) / 1000.0f;
        // startTime is in milliseconds, e.g. 3000 gives 3.0, and StartGame waits half of that.
        StartCoroutine(StartGame(mapId, realStartTime));

        Logs.Log(this, "HandleNetworkManagereventStartGame Time: " + Time.time);
        if(StaticConfigure.AI_MODE == 1)
        {
            if(_pvpAIObj == null)
            {
                _pvpAIObj = new GameObject("PVPAIController");
                _pvpAIObj.AddComponent<PVPAIController>();
            }

            // A negative AILevel keeps the simple level; any other value is cast straight to the
            // enum.
            AILEVEL = PVPAIController.AI_LEVEL.AL_Simple;
            if(AILevel >= 0)
            {
                AILEVEL = (PVPAIController.AI_LEVEL)AILevel;
                Logs.Log(this, "AILevel:" + AILEVEL);   
            }

            // The controller gets its back reference before StartAI runs.
            _pvpAIObj.GetComponent<PVPAIController>()._pvpManager = this;
            _pvpAIObj.GetComponent<PVPAIController>().StartAI(AILEVEL);
        }

        SetRoomID(gameSessionId , AILEVEL);
    }

    /// <summary>
    /// Prepares the match (events, result checker, delayed pause button), shows the loading panel
    /// and loads the map. When loading finishes, the callback shows player icons, starts play,
    /// removes the loading panel, picks battle music 1, 2 or 3 (the int Random.Range excludes 4)
    /// and keeps the game paused until the countdown completes. The final wait of delayTime / 2
    /// seconds does not hold back that callback, and CreateGame does not wait on this coroutine.
    /// </summary>
    public IEnumerator StartGame(int mapId, float delayTime)
    {
        PreparePlay();
        ShowLoding();
        LoadMapInfo(mapId, () =>
        {
            ShowUsersInfo();
           
            StartPlaying();
            DestroyLoadingPage();
            FWViewAudioHandle.PlayMusic_BattleLoop(UnityEngine.Random.Range(1, 4));
            PauseGame(true);
            //播放倒计时
            //播放倒计时:3,2,1;同时取消暂停
            ShowCountDown(() =>
            {
                PauseGame(false);
            });
        }
        );
        yield return StartCoroutine(TimerHandle.WaitAndPrint(delayTime / 2));
    }

    /// <summary>
    /// Shows the results at most once per match, skipping when gameState is already End. Unity runs
    /// ShowResultWindow up to its first yield inside StartCoroutine, so the outcome is decided and
    /// the daily task event sent before EndingGame is called.
    /// </summary>
    private void ShowResult(long startTime, long endTime, List<FWUIGameResultItem> listResult)
    {
        if (gameState != FWUIGameState.End)
        {
            PauseGame(true);
            StartCoroutine(ShowResultWindow(listResult));
            EndingGame();
        }
    }
	
    /// <summary>
    /// After the base reset, restores the PVP defaults (game type PVP, team mode TM1VN) and clears
    /// the main client id and pause state; CreateGame then overwrites the team mode with the
    /// match's own.
    /// </summary>
    public override void ResetStates()
    {
        base.ResetStates();

        GameScenePropertiesService.SetGameType(FWUIGameType.PVP);
        GameScenePropertiesService.SetGameTeamMode(FWUIGameTeamMode.TM1VN);

        _mainClientUserId = 0;
        _pauseState = 0;
    }

    /// <summary>
    /// Creates the result checker once and schedules the pause button for 12 seconds later;
    /// ClearTools cancels that schedule if the match ends sooner.
    /// </summary>
    private void PrepareTools()
    {
        float preUsedTime = 0f;

        if (_resultChecker == null)
        {
            _resultChecker = new GameObject("PVPGameResultChecker");
            _resultChecker.AddComponent<PVPGameResultChecker>();
            PVPGameResultChecker checker = _resultChecker.GetComponent<PVPGameResultChecker>();
            checker.pvpManager = this;
            checker.StartCheck();
        }

        Invoke("ShowPauseButton", 12f);
    }

    /// <summary>
    /// Undoes PrepareTools and CreateGame: clears and drops listUsers, cancels the pending pause
    /// button, removes the panel, stops and destroys the AI, and ends and destroys the result
    /// checker. Every step is guarded, so a second call (EndGame, then DestroySelf) finds nothing
    /// left to do.
    /// </summary>
    private void ClearTools()
    {
        if (listUsers != null && listUsers.Count > 0)
        {
            listUsers.Clear();
        }
        listUsers = null;

        if (IsInvoking("ShowPauseButton"))
        {
            CancelInvoke("ShowPauseButton");
        }

        RemovePauseButton();

        if (_pvpAIObj != null)
        {
            _pvpAIObj.GetComponent<PVPAIController>().StopAI();
            Destroy(_pvpAIObj);
            _pvpAIObj = null;
        }

        if (_resultChecker != null)
        {
            _resultChecker.GetComponent<PVPGameResultChecker>().EndCheck();
            Destroy(_resultChecker.GetComponent<PVPGameResultChecker>());
            Destroy(_resultChecker);
            _resultChecker = null;
        }
    }

    /// <summary>
    /// Reopens the PVP main panel on the page for the match's team mode, unless in AI mode or
    /// bShowUI is false, then ends the game. Team modes other than the three listed open no panel.
    /// </summary>
    public void LeaveGameSense(FWUIGameTeamMode teamMode = FWUIGameTeamMode.TM1VN, bool bShowUI = true)
    {
        if (bShowUI && StaticConfigure.AI_MODE != 1)
        {
            if(teamMode == FWUIGameTeamMode.TM2V2)
            {
                Messenger.Broadcast(FWEventType.U2U_OpenPVPMainPanel, PvPPanelState.STATE_2V2_SHOP);
            }
            else if(teamMode == FWUIGameTeamMode.TM1V1)
            {
                Messenger.Broadcast(FWEventType.U2U_OpenPVPMainPanel, PvPPanelState.STATE_1V1);
            }
            else if(teamMode == FWUIGameTeamMode.TM1VN)
            {
                Messenger.Broadcast(FWEventType.U2U_OpenPVPMainPanel, PvPPanelState.STATE_1VN);
            }
        }

        EndGame();
    }

    public override void MatchingGame()
    {
        base.MatchingGame();
    }

    /// <summary>
    /// Called from StartGame at the start of each match; this is where the in-match events get
    /// registered.
    /// </summary>
    public override void PreparePlay()
    {
        base.PreparePlay();
        
        PrepareTools();

        RegisterEvent_Game();
    }

	public override void StartPlaying()
    {
        base.StartPlaying();
	}
    
    public override void EndingGame()
    {
        base.EndingGame();
    }

    /// <summary>
    /// Unsubscribes first so no server event reaches the state being cleared, then removes the
    /// result window, resets state, tears down tools (which drops listUsers) and hides player icons
    /// before the base teardown.
    /// </summary>
    public override void EndGame()
    {
        UnRegisterEvent_Game();
        

        ClearResultWindow();
        ResetStates();
        ClearTools();
        FWPlayersIconsMgr.Instance.HidePVPPlayersIcons();
		
        base.EndGame();
    }

	/// <summary>
	/// While playing, every 0.5 s counts soldiers per faction and shows the surrender hint when any
	/// other coloured faction has at least ten times the local count. The test uses integer
	/// division: with 5 local soldiers, an opponent with 50 or 59 gives 5 &lt;= 5 and shows it,
	/// while 49 gives 4 and does not. With 0 local soldiers any opponent count qualifies. The hint
	/// is hidden before each test.
	/// </summary>
	private void Update()
	{
        desTime += Time.deltaTime;
	    if(desTime > 0.5f && GetGameState() == FWUIGameState.Playing)
	    {
            desTime = 0f;
            //检查比赛是否应该结束
            var counts = new Dictionary<FWUIFactionColor, int>();
            // Every enum value is counted, including factions not in the match and Colourless,
            // which the test below leaves out.
            foreach (var color in (FWUIFactionColor[])Enum.GetValues(typeof(FWUIFactionColor))){
                counts.Add(color, GetFactionSoldierCount(color));
            }
            Messenger.Broadcast(FWEventType.U2U_ShowPVPLoseGuide, false);
            if(counts.Where(pair=>pair.Key != GetFaction() && pair.Key != FWUIFactionColor.Colourless).Any(pair=> counts[GetFaction()] <= pair.Value / 10))
            {
                //发起认输图画
                Messenger.Broadcast(FWEventType.U2U_ShowPVPLoseGuide, true);
            }
        }
	}

	/// <summary>
	/// True when the local player's dynamic data carries the stored main client id; compares
	/// against 0 if no id has been set, and GetUserData_D() must return data.
	/// </summary>
	public bool IsMainClient()
	{
		FWUserData_War_Dynamic userData = GetUserData_D();
		return userData.id == _mainClientUserId;
	}
	
	/// <summary>
	/// ClearTools runs before the base teardown so the AI and result checker objects go away with
	/// the manager.
	/// </summary>
	public override void DestroySelf()
	{
        ClearTools();
		
		base.DestroySelf();
	}
	
	#region !--------------- 加载界面 ---------------!
	/// <summary>
	/// Creates the loading panel under the UI Root object only if none exists, resetting scale and
	/// position after reparenting.
	/// </summary>
	private void ShowLoding()
	{
		if (loadingPanel == null)
		{
			loadingPanel = Instantiate(Resources.Load("UI/LoginLogo/LoginLogoPanel")) as GameObject;			
			loadingPanel.name = "LoginLogoPanel";
			loadingPanel.transform.parent = GameObject.Find("UI Root").transform;
			loadingPanel.transform.localScale = Vector3.one;
			loadingPanel.transform.localPosition = Vector3.zero;

            loadingPanel.GetComponent<LoginLogo>().Show(true);
		}
    }
	
    /// <summary>
    /// DestroyImmediate removes the panel within this call rather than at the end of the frame.
    /// </summary>
    private void DestroyLoadingPage()
	{
		DestroyImmediate(loadingPanel);
    }
    #endregion
    #region !--------------- 按钮点击事件  ---------------!

    /// <summary>
    /// Single click handler for the result window's buttons and the pause button, chosen by
    /// GameObject name, so the prefab object names must match these strings.
    /// </summary>
    private void HandleEvent(GameObject button)
    {
        // buildbutton ends the game, then broadcasts destroy-game and opens the building start
        // page.
        if (button.name == "buildbutton")
        {
            EndGame();
            if (gameState != FWUIGameState.End)
            {
                EndGame();
            }
            Messenger.Broadcast(FWEventType.U2G_DestoryGame);
            Messenger.Broadcast(FWEventType.G2U_StartingPage_Building);
        }

        // Button_OK leaves through LeaveGameSense, which may reopen the PVP panel and ends the
        // game, before the destroy broadcast.
        if (button.name.Equals("Button_OK"))
        {
            LeaveGameSense(GetGameTeamMode());            
            
            Messenger.Broadcast(FWEventType.U2G_DestoryGame);
        }

        // Pauses the game and opens a confirmation dialog whose content depends on _pauseState;
        // the pause button is removed while the dialog is open and both answers put it back.
        if (button.name.Equals("PVP_PauseButton"))
        {
            //是否认输
            if(_resultChecker != null && GetGameTeamMode() == FWUIGameTeamMode.TM1VN && _resultChecker.GetComponent<PVPGameResultChecker>().CheckIsLose(GetFaction()))
            {
                // Once set to 1, the pause state stays 1 until ResetStates sets it back to 0 for the
                // next match. After a surrender, pressing pause offers exit instead.
                _pauseState = 1;
            }
            PauseGame(true);

            confirmWindow = Instantiate(Resources.Load("UI/Game/GamePauseConfirmwindow")) as GameObject;
            confirmWindow.transform.parent = UIManager.GetInstance().GetUIRoot().transform;
            confirmWindow.transform.localScale = Vector3.one;
            confirmWindow.transform.localPosition = Vector3.zero;

            if (_pauseState == 0)
            {
                // Confirming surrender notifies the game, switches later pauses to the exit dialog
                // and resumes; cancelling only resumes.
                confirmWindow.GetComponent<GamePauseConfirmWindow>().Show("认输不会有额外惩罚哦，\n是否认输？", "Lose", () =>
                {
                    Messenger.Broadcast(FWEventType.U2G_UserSurrender);
                    Destroy(confirmWindow);
                    _pauseState = 1;
                    ShowPauseButton();
                    PauseGame(false);
                }, () =>
                {
                    Destroy(confirmWindow);
                    ShowPauseButton();
                    PauseGame(false);
                },
                showLoseGuideAni);
            }
            else if (_pauseState == 1)
            {
                //退出战场
                confirmWindow.GetComponent<GamePauseConfirmWindow>().Show("是否离开战斗？", "Exit", () =>
                {
                    // Confirming exit notifies the game and leaves the scene; LeaveGameSense ends
                    // the game, and its ClearTools removes the pause button that ShowPauseButton
                    // has just created.
                    Messenger.Broadcast(FWEventType.U2G_UserExitGame);
                    Destroy(confirmWindow);
                    _pauseState = 1;
                    ShowPauseButton();
                    PauseGame(false);
                    LeaveGameSense(GetGameTeamMode());
                }, () =>
                {
                    Destroy(confirmWindow);
                    ShowPauseButton();
                    PauseGame(false);
                });
            }

            // Runs right after the dialog is built; the dialog callbacks fire on a later click, so
            // the button stays gone until then.
            RemovePauseButton();
        }
    }

    /// <summary>
    /// Creates the pause panel only when none named PVP_PausePanel exists, so the 12-second Invoke
    /// and the dialog callbacks do not stack copies. The panel's lose guide receives this manager
    /// and its PVP_PauseButton child is wired to HandleEvent.
    /// </summary>
    void ShowPauseButton()
    {
        //暂停按钮
        GameObject found = GameObject.Find("PVP_PausePanel");
        if (found == null)
        {
            float scalSize = UIManager.GetInstance().GetWidthScale();
            GameObject pausePanel = Instantiate(Resources.Load("UI/Game/PVP_PausePanel")) as GameObject;
            pausePanel.name = "PVP_PausePanel";
            pausePanel.tag = "PauseButton";
            pausePanel.transform.parent = UIManager.GetInstance().GetUIRoot().transform;
            pausePanel.transform.localScale = Vector3.one;
            pausePanel.GetComponent<PVPLoseGuide>().pvpmanager = this;

            GameObject back = pausePanel.transform.Find("PVP_PauseButton").gameObject;
            UIEventListener.Get(back).onClick = this.HandleEvent;
        }
    }

    /// <summary>
    /// Finds the panel by name and destroys it; does nothing if it is absent.
    /// </summary>
    void RemovePauseButton()
    {
        GameObject nCamera = GameObject.Find("PVP_PausePanel");

        if (nCamera != null)
        {
            Destroy(nCamera);
            nCamera = null;
        }
    }

    /// <summary>
    /// show CountDown
    /// </summary>
    /// <param name="completeCallBack"></param>
    void ShowCountDown(System.Action completeCallBack)
    {
        // Destroys the loading panel again if it still exists, then runs the countdown, which
        // calls completeCallBack when done; StartGame uses that to unpause.
        Destroy(loadingPanel);
        CountDownMgr.Show(completeCallBack);
    }
    #endregion
    #region !--------------- 战斗结果面板  ---------------!
    private void PreShowResultWindow(List<FWUIGameResultItem> list)
    {

    }

    /// <summary>
    /// 处理道具奖励
    /// </summary>
	private IEnumerator ShowResultWindow(List<FWUIGameResultItem> list)
    {
        // Clears the in-match UI (mode logos, pause button, any open pause dialog), decides
        // whether the local player won, reports the result as a daily-task event, then plays the
        // win or lose effect and sound; the result window opens when the sound's callback fires.
        FWPlayersIconsMgr.Instance.DestroyModeLogos();

        RemovePauseButton();

        Destroy(confirmWindow);

        FWUIUserData selfData = FWUserManager.GetInstance().GetUserData();

        bool bWinOrLose = false;
        if(list != null && list.Count > 0)
        {
            foreach(FWUIGameResultItem resultItem in list)
            {
                // Only the local player's row decides the outcome: in 2V2 rank 1 or 2 counts as a
                // win, in 1VN and 1V1 only rank 1 does; other team modes and a missing row count
                // as a loss.
                if(resultItem.id == selfData.id)
                {
                    if(GetGameTeamMode() == FWUIGameTeamMode.TM2V2)
                    {
                       if(resultItem.currentRank >= 1 && resultItem.currentRank <= 2) // 前两名算胜利
                        {
                            bWinOrLose = true;
                        }
                    }
                    else if(GetGameTeamMode() == FWUIGameTeamMode.TM1VN  || GetGameTeamMode() == FWUIGameTeamMode.TM1V1)
                    {
                        if(resultItem.currentRank == 1)
                        {
                            bWinOrLose = true;
                        }
                    }
                    break;
                }
            }
        }

        //所有比赛完成PVPComplete
        {
            var info = new DailyTask_EventType_PVPComplete();
            info.type = GetGameType();
            info.mode = GetGameMode();
            info.teamMode = GetGameTeamMode();
            info.resultWin = bWinOrLose;

            // bStreakWin is sent as true for every match.
            info.bStreakWin = true;
            Debug.Log("DailyTask_EventType_PVPComplete: type:" + info.type + " mode:" + info.mode+ " tmode:" + info.teamMode + " resultWin:" + info.resultWin + " bStreakWin:" + info.bStreakWin);
            Messenger.Broadcast<DailyTask_EventType_PVPComplete>(FWEventType.U2U_CommitDailyTask_PVPComplete, info);
        }

        PVPGameResultShowFX.ShowFX(bWinOrLose, 0f);
        if  (bWinOrLose )
        {
                FWViewAudioHandle.PlayAudio_GameWin((AudioObject obj) =>
                {
                    ShowresultWindow(list, bWinOrLose, selfData);
                });
        }
        else
        {
                FWViewAudioHandle.PlayAudio_GameLose((AudioObject obj) =>
                {
                    ShowresultWindow(list, bWinOrLose, selfData);
                });
        }
        // Waits 2 s after a win or 1 s after a loss; only the end of this coroutine is delayed,
        // since ShowResult does not wait for it.
        yield return new WaitForSeconds(bWinOrLose ? 2 : 1);
    }

    

    /// <summary>
    /// After half a second, shows the ladder level-up panel when changedFragment exceeds
    /// oldFragment, e.g. 12 against 10; equal or lower values show nothing.
    /// </summary>
    private IEnumerator ShowLadderFx(FWUIGameResultItem resultItem)
    {
        yield return new WaitForSeconds(0.5f);
        if(resultItem.changedFragment > resultItem.oldFragment)
        {
            GameObject ladder = Instantiate(Resources.Load("UI/GameResult/ladder_level_up")) as GameObject;
            if(ladder != null)
            {
                ladder.transform.parent = GameObject.Find("UI Root").transform;
                ladder.transform.localPosition = Vector3.zero;
                ladder.transform.localScale = Vector3.one;
                ladder.GetComponent<GameResultLadder>().Show(resultItem.changedFragment, resultItem.oldFragment);
            }
        }
    }

    /// <summary>
    /// Builds or reuses the result panel, animates it in, wires its buttons, picks win or lose art,
    /// adds one row per player and, for the local player's row, fills the reward slots and coin
    /// label. In AI mode the panel closes itself after 2 seconds.
    /// </summary>
    private void ShowresultWindow(List<FWUIGameResultItem> list, bool bWinOrLose, FWUIUserData selfData)
    {
       
        PVPGameResultShowFX.HideFX(GetGameType());

        if (_resultWindowObj == null)
        {
            float scalSize = UIManager.GetInstance().GetWidthScale();
            Logs.Log(this, "ShowRanking + _resultWindowObj == null");		
            _resultWindowObj = Instantiate(Resources.Load("UI/PVP/Panel_PVP_Result")) as GameObject;
            _resultWindowObj.transform.parent = UIManager.GetInstance().GetUIRoot().transform;
            _resultWindowObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _resultWindowObj.transform.localPosition = new Vector3(0, 0, -2);
        }
        
        TweenPosition tp = _resultWindowObj.AddComponent<TweenPosition>();
        if (tp != null)
        {
            // Slides in from 200 units up to Vector3.one over 0.5 s while fading from 0 to 1 over
            // the same time; each tween component is removed once it has finished.
            tp.from = new Vector3(0, 200, 0);
            tp.to = Vector3.one;
            tp.duration = 0.5f;
            tp.AddOnFinished(new EventDelegate(() =>
            {
                DestroyImmediate(tp);
            }));
        }

        TweenAlpha ta = _resultWindowObj.AddComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.from = 0.0f;
            ta.to = 1.0f;
            if (tp != null)
            {
                ta.duration = tp.duration;
                ta.AddOnFinished(new EventDelegate(() =>
                {
                    Destroy(tp);
                }));
            }
        }

        GameObject returnButton = _resultWindowObj.transform.FindChild("Button_OK").gameObject;
        UIButton btn = returnButton.GetComponent<UIButton>();
        // Button_OK is wired through UIButton.onClick and buildbutton through UIEventListener;
        // both end in HandleEvent, which tells them apart by name.
        EventDelegate.Add(btn.onClick, () => { HandleEvent(returnButton); });

        GameObject buildButton = _resultWindowObj.transform.FindChild("buildbutton").gameObject;
        GameObject notify = buildButton.transform.FindChild("notify").gameObject;

        notify.SetActive(PanelBuild.GetAnyCanOperation());
        UIEventListener.Get(buildButton).onClick += go =>
        {
            HandleEvent(buildButton);
        };

        GameObject bgWinLose = _resultWindowObj.transform.Find("SpriteBg_winOrlose").gameObject;
        bgWinLose.GetComponent<UISprite>().spriteName = bWinOrLose ? "sprite_result_win_bg" : "sprite_result_lose_bg";
        GameObject titleObj = _resultWindowObj.transform.FindChild("Sprite_Result_Label").gameObject;
        titleObj.GetComponent<UISprite>().spriteName = bWinOrLose ? "GameResultWinText" : "Sprite_War_Lose";
        titleObj.GetComponent<UISprite>().MakePixelPerfect();

        // Reward slots are keyed by the last character of their name: 1 to 4 are win slots, 5 to 8
        // become lose slots 1 to 4, e.g. a name ending in 6 is lose slot 2. Only one character is
        // read, so every slot name must end in a single digit.
        CommonItem[] array = _resultWindowObj.GetComponentsInChildren<CommonItem>();
        Dictionary<int, CommonItem> itemsWin = new Dictionary<int, CommonItem>();
        Dictionary<int, CommonItem> itemsLose = new Dictionary<int, CommonItem>();
        foreach(CommonItem item in array)
        {
           int id = int.Parse(item.name.Substring(item.name.Length - 1, 1));
           if(id <= 4)
           {
               itemsWin.Add(id, item);
           }
           else
           {
               itemsLose.Add(id-4, item);
           }
        }

        if(list != null && list.Count > 0)
        {
            GameObject scrollView = _resultWindowObj.transform.Find("ScrollViewRank").gameObject;
            var gridHandle = scrollView.transform.Find("GridRank").gameObject;
            foreach(FWUIGameResultItem resultItem in list)
            {
                // One ranking cell per result row, named by rank; the display name comes from the
                // matching dynamic player data, so each result id must belong to a player in
                // listUsers.
                FWUserData_War_Dynamic userD = GetUserData_D(resultItem.id);
                GameObject newObj = Instantiate(Resources.Load("UI/PVP/PVP_ResultCell")) as GameObject;
                newObj.name = "resultItem" + resultItem.currentRank;
                newObj.transform.parent = gridHandle.transform;
                newObj.transform.localPosition = Vector3.zero;
                newObj.transform.localScale = Vector3.one;
                newObj.GetComponent<PVPResultCell>().UpdateData(resultItem, userD.name);
                // Only the local player's row drives the ladder effect and the reward slots.
                if(userD.id == selfData.id)
                {
                    //tishengduan
                    StartCoroutine(ShowLadderFx(resultItem));

                    //item
                    if(itemsWin != null && itemsWin.Count > 0 && itemsLose != null && itemsLose.Count > 0)
                    {
                        // Next free slot of each kind, starting at 1 and advancing as slots fill;
                        // the loops below hide every slot from the next free one up to 4.
                        int indexWin = 1;
                        int indexLose = 1;

                        GameObject tip = _resultWindowObj.transform.FindChild("LabelTips").gameObject;
                        GameObject containerUsed = null;
                        GameObject containerLose = _resultWindowObj.transform.FindChild("Container_Lose").gameObject;
                        GameObject containerWin = _resultWindowObj.transform.FindChild("Container_Win").gameObject;
                        // Only the container for the outcome is shown and its coinLabel is used
                        // below; the tips label shows only after a loss.
                        if(bWinOrLose)
                        {
                            tip.GetComponent<UILabel>().enabled = false;
                            containerWin.SetActive(true);
                            containerLose.SetActive(false);
                            containerUsed = containerWin.transform.FindChild("coinLabel").gameObject;
                        }
                        else
                        {
                            tip.GetComponent<UILabel>().enabled = true;
                            containerWin.SetActive(false);
                            containerLose.SetActive(true);
                            containerUsed = containerLose.transform.FindChild("coinLabel").gameObject;
                        }

                                if (resultItem.listLoseStuff == null)
                                {
                                    Logs.Log("resultItem.listLoseStuff == null  ID:" + userD.id);
                                }
                                else
                                {
                                    foreach(UILoseStuff loseStuff in resultItem.listLoseStuff)
                                    {
                                        Logs.Log("UserID:" + userD.id + "stuff ID:" + loseStuff.id + " count:" + loseStuff.num);
                                        // The entry with id -2 goes to the coin label, counted up
                                        // from 0 to its number over 1.5 s; other entries fill the
                                        // next win slot when winOrLose is 0 or the next lose slot
                                        // when it is 1. Entries beyond the fourth slot of a kind
                                        // are dropped.
                                        if(loseStuff.id == -2)
                                        {
                                            containerUsed.GetComponent<UILabel>().text = "+" + loseStuff.num;
                                            PVETools.SetValueTo(containerUsed.GetComponent<UILabel>(), 0, loseStuff.num, 1.5f);
                                        }
                                        else if(loseStuff.winOrLose == 0)
                                        {
                                            if(itemsWin.ContainsKey(indexWin))
                                            {
                                                CommonItem item = itemsWin[indexWin];
                                                item.InitItem(loseStuff.id, loseStuff.num, true , 1);
                                                indexWin++;
                                                // The delay index is read after the increment, so
                                                // the first filled slot passes 2 and the second 3.
                                                PVETools.AddDelayScale(item.gameObject, indexWin,4);
                                            }
                                        }
                                        else if(loseStuff.winOrLose == 1)
                                        {
                                            if(itemsLose.ContainsKey(indexLose))
                                            {
                                                CommonItem item = itemsLose[indexLose];
                                                item.InitItem(loseStuff.id, loseStuff.num, true , 1);
                                                indexLose++;
                                                PVETools.AddDelayScale(item.gameObject, indexLose,4);
                                            }
                                        }
                                    }
                                }


                         // E.g. two win entries leave indexWin at 3, so win slots 3 and 4 are
                         // hidden.
                         for(int index = indexWin; index <= 4; index ++)
                         {
                               itemsWin[index].gameObject.SetActive(false);
                         }
                         
                         for(int index = indexLose; index <= 4; index ++)
                         {
                                itemsLose[index].gameObject.SetActive(false);
                         }
                    }
                }
            }

            // Repositions the grid once all cells are added and scrolls back to the start.
            gridHandle.GetComponent<UIGrid>().repositionNow = true;
            scrollView.GetComponent<UIScrollView>().ResetPosition();
        }
        if (StaticConfigure.AI_MODE == 1)
        {
            Invoke("AutoClosing",2);
        }
    }

    /// <summary>
    /// Destroys the result panel and clears the field, so the next ShowresultWindow instantiates a
    /// new one.
    /// </summary>
    void ClearResultWindow()
    {
        if (_resultWindowObj != null)
        {
            Destroy(_resultWindowObj);
            _resultWindowObj = null;
        }
    }

    /// <summary>
    /// Acts as if Button_OK were pressed, which leaves the game, and then asks for the 1V1 matching
    /// page; the broadcast is sent even when no panel exists.
    /// </summary>
    void AutoClosing()
    {
        if(_resultWindowObj != null)
        {
            GameObject returnButton = _resultWindowObj.transform.FindChild("Button_OK").gameObject;
            HandleEvent(returnButton);
        }
        Messenger.Broadcast(FWEventType.G2U_StartingPage_1V1_Matching);
    }

    #endregion

    #region 用户信息
    /// <summary>
    /// Shows the session id and AI level through the player icons.
    /// </summary>
    private void SetRoomID(long id, PVPAIController.AI_LEVEL level)
    {
         FWPlayersIconsMgr.Instance.SetRoomId(id, level);
    }

    /// <summary>
    /// Gives each player an icon corner from their faction via the base CalcUserCorner; when two
    /// players map to the same corner, the first in listUsers keeps it and the other gets no icon.
    /// </summary>
    private void ShowUsersInfo()
    {
        Logs.Log(this, "ShowUsersInfo");
        if (listUsers != null && listUsers.Count > 0)
        {
            Dictionary<TextAnchor, FWUserData_War_Dynamic> dicUsers = new Dictionary<TextAnchor, FWUserData_War_Dynamic>();
            foreach (FWUserData_War_Dynamic user in listUsers)
            {
                FWUserData_War_Static userS = GetUserData(user.id);
                TextAnchor roomAchor = base.CalcUserCorner(userS.faction);
                if (!dicUsers.ContainsKey(roomAchor))
                {
                    dicUsers.Add(roomAchor, user);
                }
            }
            FWPlayersIconsMgr.Instance.ShowPLayersIcons(dicUsers, GetGameMode(), this, GetGameType());
        }
    }

    /// <summary>
    /// Pushes the current player data and mode tower count to the icon manager.
    /// </summary>
    private void RefreshUsersInfo(List<FWUserData_War_Dynamic> list, int totalModeTowerCount = 0)
    {
        FWPlayersIconsMgr.Instance.ModeLogoCount = totalModeTowerCount;
        FWPlayersIconsMgr.Instance.UserDataList = list;
    }

    /// <summary>
    /// Returns the corner of the 2048 by 1536 area nearest to a home point, checking left-bottom,
    /// left-top, right-bottom and right-top in that order. Only a strictly shorter distance
    /// replaces the choice, so ties go to the earlier corner: the centre (1024, 768) gives
    /// LowerLeft. E.g. (1800, 200) is about 319 from right-bottom and gives LowerRight.
    /// ShowUsersInfo calls the base class's faction version, not this one.
    /// </summary>
    private TextAnchor CalcUserCorner(Vector2 ptHome)
    {
        //四个人的出生点位置,
        //left-bottom : 0,0
        //right-bottom : 2048,0
        //right-top : 2048, 1536
        //left-top : 0, 1536

        Vector2 LBPos = new Vector2(0, 0);
        Vector2 RBPos = new Vector2(2048, 0);
        Vector2 LTPos = new Vector2(0, 1536);
        Vector2 RTPos = new Vector2(2048, 1536);

        float va = 0;
        TextAnchor anchor;

        float interval = Vector2.Distance(ptHome, LBPos);
        va = interval;
        anchor = TextAnchor.LowerLeft;

        interval = Vector2.Distance(ptHome, LTPos);
        if (interval < va)
        {
            va = interval;
            anchor = TextAnchor.UpperLeft;
        }

        interval = Vector2.Distance(ptHome, RBPos);
        if (interval < va)
        {
            va = interval;
            anchor = TextAnchor.LowerRight;
        }

        interval = Vector2.Distance(ptHome, RTPos);
        if (interval < va)
        {
            va = interval;
            anchor = TextAnchor.UpperRight;
        }

        return anchor;
    }
    #endregion

    /// <summary>
    /// 点击按钮菜单下降
    /// </summary>
    void ShowClickBtnMenu()
    {
 
    }
}
