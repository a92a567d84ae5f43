using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle of one campaign level: sets up the level's players and rules, loads its map, starts
/// the enemy AI, the result checker and the level's achievements, and handles pause, restart,
/// leaving and the result view.
/// </summary>
public class PVEManager_StateGameScene : PVEState<PVEManager>
{
    private static PVEManager_StateGameScene instance;

    // Ids of the computer players of a level.
    private const int AI_USER_ID_RED = -1;
    private const int AI_USER_ID_GREEN = -2;
    private const int AI_USER_ID_YELLOW = -3;

    private GameObject aiObj;
    private GameObject resultCheckerObj;
    private GameObject achievementObj;
    private GameObject amountBarObj;

    public PVEManager_StateGameScene()
    {
    }

    public static PVEManager_StateGameScene Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PVEManager_StateGameScene();
            }
            return instance;
        }
    }

    /// <summary>
    /// Statistics of the level being played; null outside a level.
    /// </summary>
    public PVEDataStatistics DataStatistics { get; private set; }

    public override void Enter(PVEManager manager)
    {
        int levelId = manager.CurrentSelectedLevelId;
        manager.CurrentLevelId = levelId;
        FWPlayerPrefs.SetPVELevelEntered(levelId);

        manager.ResetStates();
        manager.SetGameMode(PVELevelsConfig.Instance.GetGameModeByLevelId(levelId));
        manager.SetOperationLevel(PVELevelsConfig.Instance.GetOperationLevelByLevelId(levelId));
        manager.PreparePlay();

        List<User.UserInformation> players = CreatePlayers(manager.GetGameTeamMode());
        List<FWUserData_War_Static> staticUsers = new List<FWUserData_War_Static>();
        List<FWUserData_War_Dynamic> dynamicUsers = new List<FWUserData_War_Dynamic>();
        foreach (User.UserInformation player in players)
        {
            staticUsers.Add(new FWUserData_War_Static(player));
            dynamicUsers.Add(new FWUserData_War_Dynamic(player));
        }
        manager.SetStaticUserList(staticUsers);
        manager.SetDynamicUserList(dynamicUsers);

        manager.LoadMapInfo(levelId, () => StartLevel(manager, levelId));
    }

    public override void Execute(PVEManager manager)
    {
    }

    public override void Exit(PVEManager manager)
    {
        if (aiObj != null)
        {
            aiObj.GetComponent<PVEAIController>().CancelInvoke();
            GameObject.Destroy(aiObj);
            aiObj = null;
        }
        if (resultCheckerObj != null)
        {
            GameObject.Destroy(resultCheckerObj);
            resultCheckerObj = null;
        }
        if (achievementObj != null)
        {
            GameObject.Destroy(achievementObj);
            achievementObj = null;
        }
        if (amountBarObj != null)
        {
            GameObject.Destroy(amountBarObj);
            amountBarObj = null;
        }
        // The result view's guide (FWNewbieGuideOfPVEResultViewNoAction) goes with the level; the big map starts its idle arrow only when no guide object is left.
        GameObject resultGuideObj = GameObject.Find(typeof(FWNewbieGuideOfPVEResultViewNoAction).Name);
        if (resultGuideObj != null)
        {
            GameObject.DestroyImmediate(resultGuideObj);
        }
        manager.AchievementController = null;
        manager.StartMoving = false;
        DataStatistics = null;

        manager.EndGame();
        manager.UIManager.DestroyPauseButton(true);
        manager.UIManager.DestroyGamePauseMenu(true);
        manager.UIManager.DestroyGameResultView(true);
    }

    /// <summary>
    /// The local player is Blue; the computer is Red, joined in 2v2 by Yellow against Blue and its
    /// computer ally Green.
    /// </summary>
    private List<User.UserInformation> CreatePlayers(FWUIGameTeamMode teamMode)
    {
        FWUIUserData self = FWUserManager.GetInstance().SelfData;
        User.UserInformation me = CreatePlayer(self.id, self.name, self.avatarId, FWUIFactionColor.Blue, 1);
        if (self.listBuff != null)
        {
            foreach (UIPropsItem item in self.listBuff)
            {
                me.Buffs.Add(new User.PropsItem { Props = item.type, Count = item.count });
            }
        }

        List<User.UserInformation> players = new List<User.UserInformation> { me };
        if (teamMode == FWUIGameTeamMode.TM2V2)
        {
            players.Add(CreatePlayer(AI_USER_ID_GREEN, string.Empty, 0, FWUIFactionColor.Green, 1));
            players.Add(CreatePlayer(AI_USER_ID_RED, string.Empty, 0, FWUIFactionColor.Red, 2));
            players.Add(CreatePlayer(AI_USER_ID_YELLOW, string.Empty, 0, FWUIFactionColor.Yellow, 2));
        }
        else
        {
            players.Add(CreatePlayer(AI_USER_ID_RED, string.Empty, 0, FWUIFactionColor.Red, 2));
        }
        return players;
    }

    private User.UserInformation CreatePlayer(int userId, string name, int avatarId, FWUIFactionColor faction, int groupId)
    {
        return new User.UserInformation
        {
            userID = userId,
            name = name,
            avatarId = avatarId,
            userState = new User.UserGameState { faction = faction, groupId = groupId, isMainClient = userId > 0 }
        };
    }

    private void StartLevel(PVEManager manager, int levelId)
    {
        manager.StartMoving = true;
        manager.UIManager.ShowPauseButton();

        DataStatistics = new PVEDataStatistics();
        DataStatistics.LevelInfo.LevelId = levelId;
        DataStatistics.LevelInfo.StartTime = DateTime.Now;

        achievementObj = new GameObject("PVEAchievementController");
        manager.AchievementController = achievementObj.AddComponent<PVEAchievementController>();

        amountBarObj = new GameObject("SoldierAmountBar");
        amountBarObj.tag = "SoldierAmountBar";
        amountBarObj.AddComponent<AmountBarController>();

        resultCheckerObj = new GameObject("PVEGameResultChecker");
        resultCheckerObj.AddComponent<PVEGameResultChecker>();

        aiObj = new GameObject("PVEAIController");
        aiObj.AddComponent<PVEAIController>().StartAI(levelId);

        FWViewAudioHandle.PlayMusic_BattleLoop(UnityEngine.Random.Range(1, 4));

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("LevelId", levelId);
        // A level's guide starts the battle itself once its general has talked (FWNewbieGuideOf*: StartPlaying);
        // without one the completion comes at once.
        bool noGuide = false;
        FWNewbieGuideManager.Instance.HandleEvent(FWNewbieGuideEventType.PVE_EnterGameScene, param, () => noGuide = true);
        if (noGuide)
        {
            manager.StartPlaying();
        }
    }

    /// <summary>
    /// Pausing stops the battle and opens the pause menu; unpausing is ResumeGame.
    /// </summary>
    public void PauseGame(bool pause)
    {
        if (pause)
        {
            Target.PauseGame(true);
            Target.UIManager.HidePauseButton();
            Target.UIManager.ShowGamePauseMenu();
        }
        else
        {
            ResumeGame();
        }
    }

    public void ResumeGame()
    {
        Target.UIManager.HideGamePauseMenu();
        Target.UIManager.ShowPauseButton();
        Target.PauseGame(false);
    }

    public void RestartGame()
    {
        Target.ChangeState(Instance, PVESwitchType.GameSceneToGameScene);
    }

    public void BackToBigMap()
    {
        Target.ChangeState(PVEManager_StateBigMap.Instance, PVESwitchType.GamePauseToBigMap);
    }

    /// <summary>
    /// Ends the level: its goals are judged and each one reached is kept (PVETools.CompletePVEAchievement)
    /// and reported with the level's end; a win records the level as won and unlocks the next one before
    /// the win view opens; a loss opens the lose view.
    /// </summary>
    public void ShowResultView(bool win)
    {
        int levelId = Target.CurrentLevelId;
        Target.EndingGame();
        if (aiObj != null)
        {
            aiObj.GetComponent<PVEAIController>().CancelInvoke();
        }
        Target.HandleAchievementEvent(win ? PVEAchievementEventType.Win : PVEAchievementEventType.Fail, null);
        List<object> achievements = new List<object>();
        if (Target.AchievementController != null)
        {
            foreach (KeyValuePair<int, FWAchievementBase> pair in Target.AchievementController.AchievementDic)
            {
                if (pair.Value.Succeed)
                {
                    PVETools.CompletePVEAchievement(levelId, pair.Key);
                    achievements.Add(pair.Key);
                }
            }
        }
        if (DataStatistics != null)
        {
            DataStatistics.LevelInfo.EndTime = DateTime.Now;
            DataStatistics.LevelInfo.PassedTime = (DataStatistics.LevelInfo.EndTime - DataStatistics.LevelInfo.StartTime).TotalSeconds;
            DataStatistics.LevelInfo.GameResult = win ? 1 : 0;

            // The level's end goes to the server (FWHTTPRequestType.PVEStatistics, "game_finish"): a
            // first win raises the campaign progress get_my_info hands back and gives the level's drops;
            // the goals reached ("achievement", slots 1 to 3) become the level's stars get_achievement_pve hands back.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("uid", DataStatistics.UserId);
            param.Add("point", levelId);
            param.Add("result", DataStatistics.LevelInfo.GameResult);
            param.Add("passed_time", DataStatistics.LevelInfo.PassedTime);
            param.Add("achievement", achievements);
            FWHttpController.Instance.SendRequest(FWHTTPRequestType.PVEStatistics, null, FWHTTPRequestMethod.Post, param, RandomStringGenerator.GetRandomString(9));
        }

        if (win)
        {
            bool winBefore = PVELevelsData.GetLevelWon(levelId);
            FWPlayerPrefs.SetPVELevelWon(levelId);
            if (levelId < PVELevelsData._maxLevels)
            {
                PVELevelsData.UpdateLevel(new PVELevel(levelId + 1, FWPVELevelLockedStatus.UnLocked));
            }
            Target.UIManager.ShowWinView(winBefore);
        }
        else
        {
            Target.UIManager.ShowLoseView();
        }
        Dictionary<string, object> guideParam = new Dictionary<string, object>();
        guideParam.Add("win", win);
        FWNewbieGuideManager.Instance.HandleEvent(FWNewbieGuideEventType.PVE_ShowGameResultView, guideParam);
    }
}
