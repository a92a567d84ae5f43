/*
 * A lazily created singleton that routes NGUI button clicks in the PVE screens to the PVE state
 * machine. Register sets one shared handler as the onClick of a button, or of every UIButton under
 * an object, and UnRegister clears it. The handler switches on the clicked object's tag. Most
 * cases first check that PVEManager's current FSM state is the expected type, so a click in the
 * wrong state does nothing. Others call PVEManager.ChangeState with a PVESwitchType that names the
 * transition.
 */
using System;
using UnityEngine;


public class PVEUIEventManager
{
    private static PVEUIEventManager instance;
    private PVEUIEventManager() { }
    private static readonly object lockObj = new object();

    /// <summary>
    /// Created on first access. All callers share the single instance.
    /// </summary>
    public static PVEUIEventManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (lockObj)
                {
                    instance = new PVEUIEventManager();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Assigning onClick replaces any handler the listener already had rather than adding to it. In
    /// hierarchy mode, every UIButton found by GetComponentsInChildren under the object is wired.
    /// By default that leaves out inactive children.
    /// </summary>
    public void Register(GameObject registerObj, bool inHierarchy)
    {
        if(registerObj != null)
        {
            if (inHierarchy)
            {
                UIButton[] btns = registerObj.GetComponentsInChildren<UIButton>();

                foreach (UIButton btn in btns)
                {
                    UIEventListener.Get(btn.gameObject).onClick = HandleEvent;
                }
            }
            else
            {
                // In single-object mode the object is wired only if it has a UIButton itself.
                UIButton btn = registerObj.GetComponent<UIButton>();

                if(btn != null)
                {
                    UIEventListener.Get(registerObj).onClick = HandleEvent;
                }
                
            }
        }
    }

    /// <summary>
    /// Clears onClick entirely, so any handler set elsewhere on the same listener is removed as
    /// well.
    /// </summary>
    public void UnRegister(GameObject registerObj, bool inHierarchy)
    {
        if (registerObj != null)
        {
            if (inHierarchy)
            {
                UIButton[] btns = registerObj.GetComponentsInChildren<UIButton>();

                foreach (UIButton btn in btns)
                {
                    UIEventListener.Get(btn.gameObject).onClick = null;
                }
            }
            else
            {
                // Unlike Register, this branch clears the listener without checking for a
                // UIButton.
                UIEventListener.Get(registerObj).onClick = null;
            }
        }
    }

    private void HandleEvent(GameObject eventObj)
    {
        // The dispatch uses the clicked object's tag, so every wired button needs one of these
        // tags. A button with any other tag is ignored.
        switch (eventObj.tag)
        {
            case "PVELevelDetailCloseButton":
                AudioController.Play("ViewClick");
                // The detail view can only be closed from the big-map state. In any other state
                // the click does nothing.
                PVEState<PVEManager> curDetailBackState = PVEManager.Instance.GetFsm().CurrentState();

                if (curDetailBackState.GetType() == typeof(PVEManager_StateBigMap))
                {
                    ((PVEManager_StateBigMap)curDetailBackState).CloseLevelDetailView();
                }
                break;
            case "PVELevelDetailLevelViewButton":
                GameObject levelDetailObj = GameObject.FindWithTag("PVELevelDetail");

                if (levelDetailObj != null)
                {
                    levelDetailObj.GetComponent<PVELevelDetail>().HandleEvent(eventObj);
                }
                break;
            case "PVELevelDetailRankViewButton":
                GameObject rankDetailObj = GameObject.FindWithTag("PVELevelDetail");

                if (rankDetailObj != null)
                {
                    rankDetailObj.GetComponent<PVELevelDetail>().HandleEvent(eventObj);
                }
                break;
            case "PVELevelDetailBattleButton":
				// Battle starts only when the bag has room. Otherwise an alert opens, and both of
				// its callbacks close the level detail view if the big map is current.
				if(FWUserManager.GetInstance().GetUserData().CanPlayGameforBagSize())
				{
                 	Messenger.Broadcast(FWEventType.U2U_DestroyMainPanel);

                    PVEManager.Instance.ChangeState(PVEManager_StateGameScene.Instance, PVESwitchType.BigMapToGameScene);
				}
				else
				{
					PVEUIManager.Instance.ShowPveAlertView("您的背包已满，请整理背包后继续战斗", "确认", "整理背包", () =>
					{
						 		PVEState<PVEManager> detailState = PVEManager.Instance.GetFsm().CurrentState();
								
								if (detailState.GetType() == typeof(PVEManager_StateBigMap))
								{
									((PVEManager_StateBigMap)detailState).CloseLevelDetailView();
								}
					},() =>
					{
						
						PVEState<PVEManager> detailState = PVEManager.Instance.GetFsm().CurrentState();
								
								if (detailState.GetType() == typeof(PVEManager_StateBigMap))
								{
									((PVEManager_StateBigMap)detailState).CloseLevelDetailView();
								}
					});
					
				}
                break;
            case "PVEMainMenuLevelFlagButton":
                // The level id is the object name after its first five characters, so a name like
                // "Level3" gives 3. If that text does not parse, levelId is 0. A name shorter than
                // five characters makes Substring throw.
                string levelIdStr = eventObj.name.Substring(5);
                int levelId;
                int.TryParse(levelIdStr, out levelId);

                PVEState<PVEManager> curState = PVEManager.Instance.GetFsm().CurrentState();

                if (curState.GetType() == typeof(PVEManager_StateBigMap))
                {
                    ((PVEManager_StateBigMap)curState).ShowLevelDetailView(levelId);
                }
                break;
            case "PauseButton":
                AudioController.Play("ViewClick");
                PVEState<PVEManager> curPauseState = PVEManager.Instance.GetFsm().CurrentState();

                if (curPauseState.GetType() == typeof(PVEManager_StateGameScene))
                {
                    ((PVEManager_StateGameScene)curPauseState).PauseGame(true);
                }
                break;
            case "PVEGamePauseBackButton":
                // Before returning to the big map, a Quit achievement event is reported. The
                // restart button below does the same.
                PVEManager.Instance.HandleAchievementEvent(PVEAchievementEventType.Quit, null);
                PVEState<PVEManager> curBackState = PVEManager.Instance.GetFsm().CurrentState();

                if (curBackState.GetType() == typeof(PVEManager_StateGameScene))
                {
                    ((PVEManager_StateGameScene)curBackState).BackToBigMap();
                }
                break;
            case "PVEGamePauseResumeButton":
                AudioController.Play("ViewClick");
                PVEState<PVEManager> curResumeState = PVEManager.Instance.GetFsm().CurrentState();

                if (curResumeState.GetType() == typeof(PVEManager_StateGameScene))
                {
                    ((PVEManager_StateGameScene)curResumeState).ResumeGame();
                }
                break;
            case "PVEGamePauseRestartButton":
                PVEManager.Instance.HandleAchievementEvent(PVEAchievementEventType.Quit, null);
                AudioController.Play("ViewClick");
                PVEState<PVEManager> curRestartState = PVEManager.Instance.GetFsm().CurrentState();

                if (curRestartState.GetType() == typeof(PVEManager_StateGameScene))
                {
                    ((PVEManager_StateGameScene)curRestartState).RestartGame();
                }
                break;
            case "PVEBigMapBackButton":
                PVEState<PVEManager> curupdatePlayerState = PVEManager.Instance.GetFsm().CurrentState();

                if (curupdatePlayerState.GetType() == typeof(PVEManager_StateBigMap))
                {
                    ((PVEManager_StateBigMap)curupdatePlayerState).BackToMainHome();
                }
                break;
            case "PVEBigMapStarCountButton":
                AudioController.Play("ViewClick");
                //切换到详细成就面板
                Messenger.Broadcast(FWEventType.U2U_OpenAchievementPanelFromPVE);
                // The achievement panel is announced first, then the PVE state machine moves to
                // its destroy state.
                PVEManager.Instance.ChangeState(PVEManager_StateDestroy.Instance, PVESwitchType.BigMapToDestroy);
                break;

            // The three result-screen back buttons all go to the big map. They differ only in the
            // switch type: first win, repeat win or loss.
            case "PVEGameResultFirstWinBackButton":
                PVEManager.Instance.ChangeState(PVEManager_StateBigMap.Instance, PVESwitchType.GameFirstWinToBigMap);
                break;
            case "PVEGameResultNotFirstWinBackButton":
                PVEManager.Instance.ChangeState(PVEManager_StateBigMap.Instance, PVESwitchType.GameNotFirstWinToBigMap);
                break;
            case "PVEGameResultLoseBackButton":
                PVEManager.Instance.ChangeState(PVEManager_StateBigMap.Instance, PVESwitchType.GameLoseToBigMap);
                break;
            case "PVEGameResultRestartButton":
                AudioController.Play("ViewClick");
                PVEManager.Instance.ChangeState(PVEManager_StateGameScene.Instance, PVESwitchType.GameSceneToGameScene);
                break;
            case "PVEGameResultBuildingButton":

                // A building button whose parent is the lose view also resets the failure count of
                // the current level to 0. Then the building page is announced and PVE moves to its
                // destroy state.
                string currentPanelName = eventObj.transform.parent.name;
                if (currentPanelName.Equals("PVEGameResultLoseView"))
                {
                    FWPlayerPrefs.SetPveLevelFailedTimes(PVEManager.Instance.CurrentLevelId, 0);
                }
                AudioController.Play("ViewClick");
                //点击主菜单按钮默认跳到建筑面板
                Messenger.Broadcast(FWEventType.G2U_StartingPage_Building);
                PVEManager.Instance.ChangeState(PVEManager_StateDestroy.Instance, PVESwitchType.GameSceneToDestroy);
                break;
            case "PVEGameResultNextButton":
                AudioController.Play("ViewClick");
                int curLevelId = PVEManager.Instance.CurrentLevelId;

                // Below the last level, the next level is selected and loaded. At the last level
                // the same transition runs with the selected level left unchanged.
                if (curLevelId < PVELevelsData._maxLevels)
                {
                    PVEManager.Instance.CurrentSelectedLevelId = ++curLevelId;
                    PVEManager.Instance.ChangeState(PVEManager_StateGameScene.Instance, PVESwitchType.GameSceneToGameScene);
                }
                else
                {
                    PVEManager.Instance.ChangeState(PVEManager_StateGameScene.Instance, PVESwitchType.GameSceneToGameScene);
                }
                break;
            case "ButtonAchievementInPVE":
                PVEState<PVEManager> currentState = PVEManager.Instance.GetFsm().CurrentState();

                if (currentState.GetType() == typeof(PVEManager_StateBigMap))
                {
                    ((PVEManager_StateBigMap)currentState).handleButtonAchievementClicked();
                }
                break;
        }
    }
	
}
