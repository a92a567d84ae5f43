using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Runs the PVE mode as a scene component built on WarManager, with one shared instance. Awake
/// loads level progress, creates the state machine and marks the game type as PVE. Init then sets
/// the starting and global states, and Update ticks the machine every frame, so Init must come
/// before the first Update. Start asks the server for the first-award rule and listens for the
/// escape key, whose handler acts on the current state. DestroySelf removes the PVE views, drops
/// that listener and destroys the object.
/// </summary>
public class PVEManager : WarManager {
    private static PVEManager instance;
    
    // 添加这个manager的StateMachine
    private PVEStateMachine<PVEManager> mStateMachine;
    public bool StartMoving { get; set; }

    PVEManager() { }

    private static readonly object lockObj = new object();

    public static PVEManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (lockObj)
                {
                    // An existing object tagged PVEManager is reused; if it carries no PVEManager
                    // component, instance stays null and the next access searches again.
                    GameObject obj = GameObject.FindWithTag("PVEManager");
                    if (obj == null)
                    {
                        obj = new GameObject("PVEManager");
                        obj.tag = "PVEManager";
                        obj.name = "PVEManager";
                        // AddComponent runs Awake at once on this new active object, so the state
                        // machine and level data exist before Instance returns.
                        instance = obj.AddComponent<PVEManager>();
                    }
                    else
                    {
                        instance = obj.GetComponent<PVEManager>();
                    }
                }
            }
            return instance;
        }

    }

    /// <summary>
    /// Lets callers test for the manager without the Instance getter creating one.
    /// </summary>
    public static bool IsNull()
    {
        return instance == null;
    }
    //每次启动PVE模式记录所进入关卡
    public int CurrentLevelId { get; set; }
    public int CurrentSelectedLevelId { get; set; }

    public PVEUIEventManager EventManager
    {
        get { return PVEUIEventManager.Instance; }
    }
    //每次该值都会赋值
    public PVESwitchType SwitchType { get; private set; }

    public PVEUIManager UIManager
    {
        get { return PVEUIManager.Instance; }
    }
    public PVEAchievementController AchievementController { get; set; }

    /// <summary>
    /// 转换PVE状态
    /// </summary>
    /// <param name="pNewState">P new state.</param>
    /// <param name="switchType">Switch type.</param>
    public void ChangeState(PVEState<PVEManager> pNewState,PVESwitchType switchType)
    {
        // Stored before the switch, so the value is already in place while the state machine
        // changes state.
        SwitchType = switchType;
        mStateMachine.ChangeState(pNewState);
    }

    public override void EndGame()
    {
        base.EndGame();
        DestroyImmediate(GameObject.Find("Obstacles"));
    }

    /// <summary>
    /// Needs mStateMachine from Awake; the global state is the shared PVEManager_GlobalState
    /// instance.
    /// </summary>
    public void Init(PVEState<PVEManager> initState)
    {
        mStateMachine.SetCurrentState(initState);
        mStateMachine.SetGlobalStateState(PVEManager_GlobalState.Instance);
    }

    /// <summary>
    /// 获取PVE角色的有限状态机
    /// </summary>
    /// <returns>状态机对象.</returns>
    public PVEStateMachine<PVEManager> GetFsm()
    {
        return mStateMachine;
    }

    public override void PreparePlay()
    {
        base.PreparePlay();
        // CurrentLevelId must already be set; a missing or unrecognised teamMode in the config
        // gives TM1V1.
        GameScenePropertiesService.SetGameTeamMode(PVELevelsConfig.Instance.GetTeamModeByLevelId(CurrentLevelId));
    }

    public override void Start()
    {
        base.Start();
        // The reply arrives later through the callback, where it is converted and saved as
        // PVEDropConfig.
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetPointFirstAwardRule, (Dictionary<string, object> result) =>
            {
                var pveAward = FWHttpTool.Convert_GetPointFirstAwardRule(result);
                ConfigurationManager.Instance.SaveConfiguration<PVEDropConfig>(pveAward);
            }, FWHTTPRequestMethod.Post);
        RegisterKeyEvents ();
    }
	
    public override void StartPlaying()
    {
        // The game is unpaused before the base class starts play.
        PauseGame(false);
        base.StartPlaying();
        // The level's goals start here, the "win within N seconds" one its clock.
        HandleAchievementEvent(PVEAchievementEventType.LoadLevel);
    }

    public void DestroySelf()
    {
        UIManager.DestroyBigMapView(true);
        UIManager.DestroyBackToHomeButton(true);
        UIManager.DestroyStarAndLevelCountView(true);
        UIManager.DestroyAchievementView(true);
        UIManager.DestroyLevelDetailView(true);
        UIManager.DestroyGameResultView(true);
        UIManager.DestroyGamePauseMenu(true);
        UIManager.DestroyPauseButton(true);
        // The escape listener is removed before the object goes, so it is not called on a
        // destroyed manager.
        UnRegisterKeyEvents ();
        DestroyImmediate(gameObject);
    }

    public void HandleAchievementEvent(PVEAchievementEventType eventType, Dictionary<string, object> param = null)
    {
        // Events raised before AchievementController is assigned are dropped.
        if(AchievementController != null) {
            AchievementController.HandleEvent(eventType, param);
        }
    }

    public void SetOperationLevel(OperationLevel operationLevel)
    {
        GameScenePropertiesService.SetOperationLevel(operationLevel);
    }

    public void SetStaticUserList(List<FWUserData_War_Static> userList)
    {
        GameScenePropertiesService.SetUserList (userList, FWUserManager.GetInstance().SelfData.id);
    }

    public void SetDynamicUserList(List<FWUserData_War_Dynamic> userList)
    {
        listUsers = userList;
    }
    
    public void SetGameMode(FWUIGameMode gameMode)
    {
        GameScenePropertiesService.SetGameMode(gameMode);
    }

    public List<FWBuildIndex> GetMyBuildingConfig()
    {
        // Always the blue faction, in the order barracks, smithery, turret.
        List<FWBuildIndex> buildingConfig = new List<FWBuildIndex>
        {
            GetBuildingIndexforFaction(FWUIFactionColor.Blue,BuildType.barracks),
            GetBuildingIndexforFaction(FWUIFactionColor.Blue,BuildType.smithery),
            GetBuildingIndexforFaction(FWUIFactionColor.Blue,BuildType.turret),
        };
        return buildingConfig;
    }

    /// <summary>
    /// Declared with new, hiding WarManager.Awake, so it calls base.Awake itself before setting up
    /// level data and the state machine.
    /// </summary>
    public new void Awake ()
    {
        base.Awake();
        PVELevelsData.InitLevelsData();
        mStateMachine = new PVEStateMachine<PVEManager>(this);
        GameScenePropertiesService.SetGameType(FWUIGameType.PVE);
    }

    void Update() {
        mStateMachine.SMUpdate();
    }

    void RegisterKeyEvents()
    {
        Messenger.AddListener(FWEventType.G2U_KeyEscapeUp, OnKeyEscapeUp);
    }

    void UnRegisterKeyEvents()
    {
        Messenger.RemoveListener(FWEventType.G2U_KeyEscapeUp, OnKeyEscapeUp);
    }

    private void OnKeyEscapeUp()
    {
        // On the big map, escape closes the level detail view if visible, otherwise the
        // achievement page, and with neither open it returns home. In the game scene it pauses
        // only when no result effect, result menu or pause menu is shown. Other states ignore it.
        PVEState<PVEManager> state = GetFsm().CurrentState();

        // Exact type comparison, so a subclass of a state does not match.
        if (state.GetType() == typeof(PVEManager_StateBigMap))
        {
            GameObject levelDetailObj = PVEUIManager.Instance.LevelDetailObj;
            GameObject pveAchievementPage = GameObject.FindWithTag("AchievementPage");
            if ((levelDetailObj == null || !levelDetailObj.activeSelf) && (pveAchievementPage == null || !pveAchievementPage.activeSelf))
            {
                ((PVEManager_StateBigMap)state).BackToMainHome();
            }
            else
            {
                if(levelDetailObj != null && levelDetailObj.activeSelf){
                    ((PVEManager_StateBigMap)state).CloseLevelDetailView();
                }
                else if(pveAchievementPage != null && pveAchievementPage.activeSelf){
                    ((PVEManager_StateBigMap)state).CloseAchievementPage();
                }
            }
        }
        else if (state.GetType() == typeof(PVEManager_StateGameScene))
        {
            GameObject resultTip = GameObject.Find("PVPGameResultShowFXPanel");
            GameObject victoryMenu = GameObject.FindGameObjectWithTag ("PVEGameResultMenu");
            GameObject pauseMenu = GameObject.FindGameObjectWithTag ("PVEGamePauseMenu");

            if ((resultTip == null || !resultTip.activeSelf) && (pauseMenu == null || !pauseMenu.activeSelf)
                && (victoryMenu == null || !victoryMenu.activeSelf))
            {   
                //暂停游戏
                ((PVEManager_StateGameScene) state).PauseGame(true);
            }
        }
    }
}
