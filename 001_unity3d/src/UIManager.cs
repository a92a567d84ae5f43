/*
 * A lazily created singleton that owns the top-level UI: it finds the scene's "UI Root" once, then
 * creates, reuses and destroys the home and login panels under it. init subscribes its handlers to
 * Messenger events, so panels open and close when the UI and game sides broadcast. The Handle*
 * methods route older page buttons onto the same handlers or broadcast to the game side.
 * panelMainHome_ and panelAuthorize_ hold the live panels; opening the home panel removes the
 * login panel, and the destroy handlers null the home panel so the next open builds a fresh one.
 * Static helpers turn design coordinates and the root's manual height into screen values.
 */
using UnityEngine;
using System.Collections;

public class UIManager
{
    private GameObject _UIRoot;
    private UnloadUnusedAssets _unloadUnusedAssets;
    public static float ScreenPercentStandard = 1.5f;
    /// <summary>
    /// This is computed once, when the class is first used, so later resizes or rotations do not
    /// update it; a 960 by 640 screen gives 1.5.
    /// </summary>
    public static float _screenPercent = Screen.width * 1.0f / Screen.height * 1.0f;
    /// <summary>
    /// Together with _fixedWidthScale, this switches GetUIScale and GetWidthScale from 1 to the
    /// stored scale.
    /// </summary>
    public static bool _bFixedWidth = false;
    /// <summary>
    /// This is the design resolution that GetScalePosX and GetScalePosY map onto real pixels.
    /// </summary>
    public static float _UIWidthStandard = 960.0f;
    public static float _UIHeightStandard = 640.0f;
    public static float _fixedWidthScale = 1.0f;
    private static UIManager instance;
    /// <summary>
    /// The lock is taken only while the instance is first built, so two threads calling GetInstance
    /// together still create one UIManager.
    /// </summary>
    private static object _lock = new object();

    /// <summary>
    /// These cache the results of getManualWidth and getManualHeight; zero means not computed yet.
    /// </summary>
    private static float manualWidth_;
    private static float manualHeight_;

    public static UIManager GetInstance()
    {
        // The instance is checked once without the lock and again inside it, so only the first
        // callers pay for locking and a thread that waited on the lock does not build a second
        // instance.
        if (instance == null)
        {
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new UIManager();
                }
            }
        }
        return instance;
    }

    private UIManager()
    {
        // The root is looked up only here and never again, so GetInstance must first be called
        // after the "UI Root" object exists in the scene.
        _UIRoot = GameObject.Find("UI Root");
    }

    public void init()
    {
        // Each of the two handler sets has a matching unregister method that detaches the same
        // handlers.
        RegisterMainUIEvent();
		registerG2UEventListener();
    }

    public GameObject GetUIRoot()
    {
        return _UIRoot;
    }

    /// <summary>
    /// Only SwitchUIState changes this; HandleMainPageEvent sets SingleMatching before opening 1v1
    /// matching.
    /// </summary>
    private UIState _uiState = UIState.Normal;

    public UIState GetUIState()
    {
        return _uiState;
    }

    public void SwitchUIState(UIState state)
    {
        _uiState = state;
    }

    /// <summary>
    /// True while the user has stamina left or unlimited stamina running.
    /// </summary>
    public bool HasPower()
    {
        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        // Missing user data counts as no stamina, so this returns false before login data exists.
        return userData != null && (userData.power > 0 || userData.unlimited_power_expires > 0);
    }

    public Vector3 GetUIScale()
    {
        // The scale is uniform in x and y with z left at 1; with fixed width off, it is the
        // identity scale.
        if (_bFixedWidth == true)
        {
            return new Vector3(_fixedWidthScale, _fixedWidthScale, 1.0f);
        }

        return new Vector3(1.0f, 1.0f, 1.0f);
    }

    public float GetWidthScale()
    {
        if (_bFixedWidth == true)
        {
            return _fixedWidthScale;
        }

        return 1.0f;
    }

    /// <summary>
    /// This maps a design x to pixels: on a 1920-pixel-wide screen with the 960 standard, originX
    /// 480 gives 1920 * 480 / 960 = 960.
    /// </summary>
    public float GetScalePosX(float originX)
    {
        return (Screen.width * originX * 1.0f / UIManager._UIWidthStandard * 1.0f);
    }

    /// <summary>
    /// This is the same mapping for y: on a 1080-pixel-high screen with the 640 standard, originY
    /// 320 gives 1080 * 320 / 640 = 540.
    /// </summary>
    public float GetScalePosY(float originY)
    {
        return (Screen.height * originY * 1.0f / UIManager._UIHeightStandard * 1.0f);
    }

    public void UnloadAssets(bool bShowLoadingPage = true)
    {
        // The release is requested on the component from the lazy property below; the completion
        // handler assigned afterwards only writes a log line.
        UnloadUnusedAssets.ReleaseAssets();
        Logs.Log(this, "this.UnloadUnusedAssets.ReleaseAssets");
        UnloadUnusedAssets.onReleaseCompleted = delegate() 
        {
            Logs.Log(this, "this.UnloadUnusedAssets.onReleaseCompleted");
        };
    }

    public UnloadUnusedAssets UnloadUnusedAssets{
        get
        {
            // The helper is built on first use. If a GameObject tagged UnloadUnusedAssets exists,
            // it is reused; otherwise a new one is created, so the tag must be defined in the
            // project's tag list. A tagged object without the component yields null.
            if(_unloadUnusedAssets == null){
                GameObject go = GameObject.FindWithTag("UnloadUnusedAssets");
                if(go == null){
                    go = new GameObject();
                    go.name = "UnloadUnusedAssets";
                    go.tag = "UnloadUnusedAssets";
                    _unloadUnusedAssets = go.AddComponent<UnloadUnusedAssets>();
                }else{
                    _unloadUnusedAssets = go.GetComponent<UnloadUnusedAssets>();
                }
            }
            return _unloadUnusedAssets;
        }
    }
    /// <summary>
    /// UIManager is not a MonoBehaviour, so this coroutine must be run through some component's
    /// StartCoroutine. After delayTime seconds, it has the page's UIPageBase destroy the page, and
    /// Unity's null check skips an object already destroyed.
    /// </summary>
    public IEnumerator ClearObjPage(GameObject obj,float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (obj != null) {
            Logs.Log(this,"ClearObjPage:" + obj.ToString());
            obj.GetComponent<UIPageBase>().DestroySelf();
            obj = null;
        }
    }
    public static float getManualWidth() {
        // The width is computed once from the cached height and the current aspect ratio: a manual
        // height of 640 on a 1136 by 640 screen gives 640 * 1136 / 640 = 1136.
        if (manualWidth_ == 0) {
            manualWidth_ = UIManager.getManualHeight() * Screen.width / Screen.height;
        }
        return manualWidth_;
    }

    public static float getManualHeight() {
        // The height is read from the root's UIRoot component; a manual height of 0 is not kept,
        // so it is read again on every call.
        if (manualHeight_ == 0) {
            manualHeight_ = UIManager.GetInstance().GetUIRoot().GetComponent<UIRoot>().manualHeight;
        }
        return manualHeight_;
    }

    /// <summary>
    /// These are the live home and login panels; null means none exists, and the open methods below
    /// build one on demand.
    /// </summary>
    private GameObject panelMainHome_;
    private GameObject panelAuthorize_;

    public void RegisterMainUIEvent()
    {
        // showWaitingLayer, removeWaitingLayer and openMainPanel also serve G2U events registered
        // below, so each is subscribed under two event names.
        Messenger.AddListener<PvPPanelState>(FWEventType.U2U_OpenPVPMainPanel, openPVPMainPanel);
        Messenger.AddListener<int>(FWEventType.U2U_ShowMaskLayer, showMaskLayer);
        Messenger.AddListener (FWEventType.U2U_RemoveMaskLayer, removeMaskLayer);
        Messenger.AddListener<int>(FWEventType.U2U_ShowHomeMaskLayer, showHomeMaskLayer);
        Messenger.AddListener (FWEventType.U2U_RemoveHomeMaskLayer, removeHomeMaskLayer);
        Messenger.AddListener (FWEventType.U2U_ShowWaitingLayer, showWaitingLayer);
        Messenger.AddListener (FWEventType.U2U_RemoveWaitingLayer, removeWaitingLayer);
        Messenger.AddListener (FWEventType.U2U_DestroyMainPanel, destroyUIPanelToPvE);
        Messenger.AddListener<HomePanelState>(FWEventType.U2U_OpenMainPanel, openMainPanel);
    }

    public void UnregisterMainUIEvent()
    {
        Messenger.RemoveListener<PvPPanelState>(FWEventType.U2U_OpenPVPMainPanel, openPVPMainPanel);
        Messenger.RemoveListener<int>(FWEventType.U2U_ShowMaskLayer, showMaskLayer);
        Messenger.RemoveListener (FWEventType.U2U_RemoveMaskLayer, removeMaskLayer);
        Messenger.RemoveListener<int>(FWEventType.U2U_ShowHomeMaskLayer, showHomeMaskLayer);
        Messenger.RemoveListener (FWEventType.U2U_RemoveHomeMaskLayer, removeHomeMaskLayer);
        Messenger.RemoveListener (FWEventType.U2U_ShowWaitingLayer, showWaitingLayer);
        Messenger.RemoveListener (FWEventType.U2U_RemoveWaitingLayer, removeWaitingLayer);
        Messenger.RemoveListener (FWEventType.U2U_DestroyMainPanel, destroyUIPanelToPvE);
        Messenger.RemoveListener<HomePanelState>(FWEventType.U2U_OpenMainPanel, openMainPanel);
    }

    public void registerG2UEventListener()
    {
        Messenger.AddListener (FWEventType.G2U_ShowWaitingLayer, showWaitingLayer);
        Messenger.AddListener (FWEventType.G2U_RemoveWaitingLayer, removeWaitingLayer);
        Messenger.AddListener (FWEventType.G2U_Remove_AllUIPanel, destroyUIPanels);
        Messenger.AddListener (FWEventType.G2U_OnCreateGameSuccess, onCreateGameSuccess);
        Messenger.AddListener<bool>(FWEventType.G2U_StartingPage_Authorize, showAuthorizePanel);
        Messenger.AddListener<HomePanelState>(FWEventType.G2U_StartingPage_Main, openMainPanel);
        Messenger.AddListener (FWEventType.G2U_StartingPage_1V1_Matching, openMainPanelWith1v1Matching);
        Messenger.AddListener (FWEventType.G2U_StartingPage_Building, openMainPanelWithBuilding);
        Messenger.AddListener (FWEventType.G2U_StartingPage_Active, openMainPanelWithActive);
        Messenger.AddListener (FWEventType.G2U_QQLogout, onQQLogout);

    }

    public void unregisterG2UEventListener()
    {
        Messenger.RemoveListener (FWEventType.G2U_ShowWaitingLayer, showWaitingLayer);
        Messenger.RemoveListener (FWEventType.G2U_RemoveWaitingLayer, removeWaitingLayer);
        Messenger.RemoveListener (FWEventType.G2U_Remove_AllUIPanel, destroyUIPanels);
        Messenger.RemoveListener (FWEventType.G2U_OnCreateGameSuccess, onCreateGameSuccess);
        Messenger.RemoveListener<bool>(FWEventType.G2U_StartingPage_Authorize, showAuthorizePanel);
        Messenger.RemoveListener<HomePanelState>(FWEventType.G2U_StartingPage_Main, openMainPanel);
        Messenger.RemoveListener (FWEventType.G2U_QQLogout, onQQLogout);
        Messenger.RemoveListener (FWEventType.G2U_StartingPage_1V1_Matching, openMainPanelWith1v1Matching);
        Messenger.RemoveListener (FWEventType.G2U_StartingPage_Building, openMainPanelWithBuilding);
        Messenger.RemoveListener (FWEventType.G2U_StartingPage_Active, openMainPanelWithActive);
        
    }

    public void showAuthorizePanel(bool hasAuthored) {
        // The login panel is built once and then reused; each call reparents it under the root and
        // resets its scale and position before showing it.
        if (panelAuthorize_ == null) {
            panelAuthorize_ = (GameObject)GameObject.Instantiate(Resources.Load("UI/LoginLogo/LoginLogoPanel"));
            
        }
        panelAuthorize_.name = "LoginLogoPanel";
        panelAuthorize_.transform.parent = _UIRoot.transform;
        panelAuthorize_.transform.localScale = Vector3.one;
        panelAuthorize_.transform.localPosition = Vector3.zero;
        LoginLogo loadingPage = panelAuthorize_.GetComponent<LoginLogo>();
        loadingPage.Show (hasAuthored);
    }

    public void destroyUIPanels(){
        // This clears both overlays, destroys the home panel and nulls its reference so the next
        // open builds a new one. It also destroys the PvE big map, which destroyUIPanelToPvE
        // leaves in place.
        removeMaskLayer ();
        removeWaitingLayer ();
        if (panelMainHome_ != null) {
            panelMainHome_.GetComponent<PanelHome>().clearAndDestroySelf();
            panelMainHome_ = null;
        }

        PVEUIManager.Instance.DestroyBigMapView (true);
    }

    public void onCreateGameSuccess(){
        // The match-complete sound plays first, then every panel is torn down.
        FWViewAudioHandle.PlayAudio_MatchComplete ();
        destroyUIPanels ();
    }

    public void showMaskLayer(int depth)
    {
        MaskLayer.showWithDepth(_UIRoot, depth, false);
    }

    public void removeMaskLayer()
    {
        MaskLayer.remove();
    }

    /// <summary>
    /// This differs from showMaskLayer only in passing true to showWithDepth; both layers are
    /// removed through the same MaskLayer.remove call.
    /// </summary>
    public void showHomeMaskLayer(int depth)
    {
        MaskLayer.showWithDepth(_UIRoot, depth, true);
    }
    
    public void removeHomeMaskLayer()
    {
        MaskLayer.remove();
    }

    private void openPVPMainPanel(PvPPanelState status)
    {
        // Unlike openMainPanel, this reuses an existing home panel and rewrites its initial and
        // PvP states on every call, after removing the mask and the login panel.
        removeMaskLayer ();
        if (panelAuthorize_ != null) {
            panelAuthorize_.GetComponent<LoginLogo>().Remove(null);
            panelAuthorize_ = null;
        }
        
        if (panelMainHome_ == null)
        {
            panelMainHome_ = (GameObject)GameObject.Instantiate(Resources.Load("UI/Main/PanelMainHome"));
        }
        panelMainHome_.name = "PanelMainHome";
        panelMainHome_.transform.parent = _UIRoot.transform;
        panelMainHome_.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

        // The scale and position are reset on every call, reused panel included, with the panel
        // one unit forward on z.
        panelMainHome_.transform.localPosition = new Vector3 (0.0f, 0.0f, -1.0f);
        
        PanelHome panelHome = panelMainHome_.GetComponent<PanelHome>();

        panelHome.initialState = HomePanelState.STATE_PVP;
        panelHome.initialPvPState = status;
        
        // Once the home panel is set up, any join-game notice that GameController cached is
        // handled; nothing happens if the scene has no GameController object.
        handleNotifyJoinGameMsg ();
    }

    private void handleNotifyJoinGameMsg(){
        GameObject gameControllerObj = GameObject.Find("GameController");
        if(null != gameControllerObj){
            GameController gameController = gameControllerObj.GetComponent<GameController>();
            gameController.handleNotifyJoinGameMsgCache();
        }
    }

    /// <summary>
    /// Only a newly built panel receives a state. If a home panel already exists, this only drops
    /// the login panel and leaves the current state unchanged, so the Back handlers below do not
    /// switch an open home panel.
    /// </summary>
    private void openMainPanel(HomePanelState state)
    {
        if (panelAuthorize_ != null) {
            panelAuthorize_.GetComponent<LoginLogo>().Remove(null);
            panelAuthorize_ = null;
        }
        if (panelMainHome_ == null)
        {
            // NGUITools.AddChild parents the new instance to the root, so no manual transform
            // setup follows as in openPVPMainPanel.
            panelMainHome_ = NGUITools.AddChild(_UIRoot, (GameObject)Resources.Load("UI/Main/PanelMainHome"));
            panelMainHome_.name = "PanelMainHome";
            PanelHome panelHome = panelMainHome_.GetComponent<PanelHome>();

            panelHome.initialState = state;
        }
    }

    /// <summary>
    /// When no home panel exists, this builds one straight into 1v1 matching; an existing panel is
    /// left unchanged, as in the two methods below.
    /// </summary>
    private void openMainPanelWith1v1Matching()
    {
        if (panelAuthorize_ != null) {
            panelAuthorize_.GetComponent<LoginLogo>().Remove(null);
            panelAuthorize_ = null;
        }
        if (panelMainHome_ == null)
        {
            panelMainHome_ = NGUITools.AddChild(_UIRoot, (GameObject)Resources.Load("UI/Main/PanelMainHome"));
            panelMainHome_.name = "PanelMainHome";
            PanelHome panelHome = panelMainHome_.GetComponent<PanelHome>();
            
            panelHome.initialState = HomePanelState.STATE_PVP;
            panelHome.initialPvPState = PvPPanelState.STATE_1V1_MATCHING;
        }
    }

    private void openMainPanelWithBuilding()
    {
        if (panelAuthorize_ != null) {
            panelAuthorize_.GetComponent<LoginLogo>().Remove(null);
            panelAuthorize_ = null;
        }
        if (panelMainHome_ == null)
        {
            panelMainHome_ = NGUITools.AddChild(_UIRoot, (GameObject)Resources.Load("UI/Main/PanelMainHome"));
            PanelHome panelHome = panelMainHome_.GetComponent<PanelHome>();
            
            panelHome.initialState = HomePanelState.STATE_BUILDINGPAGE;
        }
    }

    private void openMainPanelWithActive()
    {
        if (panelAuthorize_ != null) {
            panelAuthorize_.GetComponent<LoginLogo>().Remove(null);
            panelAuthorize_ = null;
        }
        if (panelMainHome_ == null)
        {
            panelMainHome_ = NGUITools.AddChild(_UIRoot, (GameObject)Resources.Load("UI/Main/PanelMainHome"));
            panelMainHome_.name = "PanelMainHome";
            PanelHome panelHome = panelMainHome_.GetComponent<PanelHome>();
            
            panelHome.initialState = HomePanelState.STATE_ACTIVEPAGE;
        }
    }

    /// <summary>
    /// Logout tears down every panel, then shows the login panel with false as its authorization
    /// flag.
    /// </summary>
    private void onQQLogout()
    {
        destroyUIPanels ();
        showAuthorizePanel (false);
    }

    private void showWaitingLayer()
    {
        PanelWaitingScript.show(_UIRoot);
    }

    private void removeWaitingLayer()
    {
        PanelWaitingScript.remove();
    }

    /// <summary>
    /// This does the same teardown as destroyUIPanels, except that the PvE big map view is kept.
    /// </summary>
    private void destroyUIPanelToPvE()
    {
        removeMaskLayer();
        removeWaitingLayer();
        if (panelMainHome_ != null) {
            panelMainHome_.GetComponent<PanelHome>().clearAndDestroySelf();
            panelMainHome_ = null;
        }
    }

    // The older pages report their buttons through the methods below. Each event goes where the
    // current panels already handle the same thing; an event that has no such place does nothing.

    /// <summary>
    /// Locks or unlocks a page found by its object name, which callers give as the page type
    /// (MainMenu is named "MainMenu", as BuyDiamondPage finds it).
    /// </summary>
    public void LockedUIforType(UIPageType pageType, bool bLock)
    {
        // A page missing from the scene is ignored; a page that is found must carry a UIPageBase
        // component.
        GameObject page = GameObject.Find(pageType.ToString());
        if (page != null) {
            page.GetComponent<UIPageBase>().LockedUI(bLock);
        }
    }

    public void HandleStartPageEvent(StartPageEvent pageEvent)
    {
        if (pageEvent == StartPageEvent.GotoPVE) {
            openMainPanel(HomePanelState.STATE_PVE_BIGMAP);
        } else if (pageEvent == StartPageEvent.GotoPVP) {
            openPVPMainPanel(PvPPanelState.STATE_RANK);
        }
    }

    public void HandleMainPageEvent(MainPageEvent pageEvent, GameObject button, UIPropsType propsType)
    {
        switch (pageEvent) {
        case MainPageEvent.GotoPVPSingle:
            // The UI state is switched first, before the panel opens and any cached join notice is
            // handled.
            SwitchUIState(UIState.SingleMatching);
            openPVPMainPanel(PvPPanelState.STATE_1V1_MATCHING);
            break;
        case MainPageEvent.GotoPVPMulti:
            openPVPMainPanel(PvPPanelState.STATE_2V2_SHOP);
            break;
        case MainPageEvent.GotoMail:
            // Mail and shop requests reach the home panel as state machine messages, and
            // processHomeMessage drops them when no home panel exists.
            processHomeMessage(new StateMachineMessage(PanelHomeMessage.Msg_ShowMailLayer));
            break;
        }
    }

    public void HandleMainMenuEvent(MainMenuEvent menuEvent, GameObject button)
    {
        switch (menuEvent) {
        case MainMenuEvent.Ranking:
            openPVPMainPanel(PvPPanelState.STATE_RANK);
            break;
        case MainMenuEvent.Market:
            // Both shop entries open the same layer and differ only in the goods type carried with
            // the message.
            processHomeMessage(new StateMachineMessage(PanelHomeMessage.Msg_ShowShopLayer, MarketGoodsType.MaterialGoods));
            break;
        case MainMenuEvent.BuyGoldCoin:
            processHomeMessage(new StateMachineMessage(PanelHomeMessage.Msg_ShowShopLayer, MarketGoodsType.BetaGoods));
            break;
        case MainMenuEvent.BuyPower:
            // Purchases are broadcast to the game side rather than handled in the UI.
            Messenger.Broadcast(FWEventType.U2G_BuyPower);
            break;
        case MainMenuEvent.BuyDiamond:
            Messenger.Broadcast(FWEventType.U2G_BuyDiamond);
            break;
        case MainMenuEvent.Back:
            openMainPanel(HomePanelState.STATE_BATTLE_ENTRANCE);
            break;
        }
    }

    public void HandleSettingsPageEvent(SettingsPageEvent pageEvent)
    {
        if (pageEvent == SettingsPageEvent.Back) {
            openMainPanel(HomePanelState.STATE_BATTLE_ENTRANCE);
        }
    }

    public void HandleSocialPageEvent(SocialPageEvent pageEvent)
    {
        // Every social, person info and buy diamond event, whatever its value, returns to the
        // battle entrance.
        openMainPanel(HomePanelState.STATE_BATTLE_ENTRANCE);
    }

    public void HandlePersonInfoPageEvent(PersonInfoPageEvent pageEvent)
    {
        openMainPanel(HomePanelState.STATE_BATTLE_ENTRANCE);
    }

    public void HandleBuyDiamondPageEvent(BuyDiamondPageEvent pageEvent)
    {
        openMainPanel(HomePanelState.STATE_BATTLE_ENTRANCE);
    }

    /// <summary>
    /// Team play is the 2v2 game of the PvP panel; leaving while invited refuses the invitation, as
    /// GameController does for an invitation it drops.
    /// </summary>
    public void HandleTeamMatchPageEvent(TeamMatchPageEvent pageEvent, UINotifyJoinGame joinGameData, System.Collections.Generic.List<int> invitedUsers)
    {
        switch (pageEvent) {
        case TeamMatchPageEvent.Start:
            // Start and Invite both create a normal-mode 2v2 game; Invite also passes the invited
            // user ids.
            Messenger.Broadcast<FWUIGameTeamMode, FWUIGameMode>(FWEventType.U2G_CreatGame, FWUIGameTeamMode.TM2V2, FWUIGameMode.Normal);
            break;
        case TeamMatchPageEvent.Invite:
            Messenger.Broadcast<FWUIGameTeamMode, FWUIGameMode, System.Collections.Generic.List<int>>(FWEventType.U2G_InviteGame, FWUIGameTeamMode.TM2V2, FWUIGameMode.Normal, invitedUsers);
            break;
        case TeamMatchPageEvent.CancelInvite:
            Messenger.Broadcast(FWEventType.U2G_CancelCreatGame);
            break;
        case TeamMatchPageEvent.Back:
            if (joinGameData != null) {
                // The refusal carries the session id and the creator's user id from the pending
                // invitation.
                Messenger.Broadcast<long, JoinGameType, int>(FWEventType.U2G_JoinGame, joinGameData.gameSessionId, JoinGameType.Refuse, joinGameData.createUserId);
            }
            openMainPanel(HomePanelState.STATE_BATTLE_ENTRANCE);
            break;
        }
    }

    public void HandleMatchingWindowEvent(MatchingWindowEvent windowEvent, UISenseStyle senseStyle)
    {
        // Any matching window event, with any sense style, cancels game creation.
        Messenger.Broadcast(FWEventType.U2G_CancelCreatGame);
    }

    public void HandleNotifyWindowEvent(NotifyWindowEvent windowEvent, UIJoinGame joinData)
    {
        // The join type comes from joinData, so the window decides the answer; joinData must not
        // be null.
        Messenger.Broadcast<long, JoinGameType, int>(FWEventType.U2G_JoinGame, joinData.gameSessionId, joinData.type, joinData.inviteUserId);
    }

    /// <summary>
    /// Sends the answer the way the window's own buttons send it.
    /// </summary>
    public void HandleAlertWindowEvent(AlertWindowEvent windowEvent, AlertWindowType windowType)
    {
        Messenger.Broadcast<AlertWindowEvent>(FWEventType.U2U_CompleteAlert, windowEvent);
    }

    private void processHomeMessage(StateMachineMessage msg)
    {
        // Messages are dropped when no home panel exists.
        if (panelMainHome_ != null) {
            panelMainHome_.GetComponent<PanelHome>().processMsg(msg);
        }
    }
}
