using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System.Linq;

using Login;
using FWProtoPackage;
using com.xd.FieldWarsEnterprise.msdk.unity3d;
using com.xd.FieldWarsEnterprise.Active.unity3d;
using Ionic.Zlib;
using User;


public class GameController : MonoBehaviour , NoticePage.INoticePage{

	//Controller to control Gaming process.
	private GameObject _managerObj = null;
    private ClientGameState _clientState = ClientGameState.Starting;
    private bool _bLogout = true;			

	// Debug Switch
	public bool _bDebug = true;
	private bool bLocal = false;

    public FWIPropertiesPoolService PropertiesPoolService { get; private set; }


    private bool bFirstConnect = true;
    public float pauseHoldingTime = 5f;
    private System.DateTime pauseBegin;

    FWConfigsVersion newVersion;


    public GameController()
    {

    }

    void NoticePage.INoticePage.onViewClosed()
    {
        ConnectNetWork();
    }

    private void Awake()
    {
        Application.runInBackground = true;
        _bDebug = true;
        PropertiesPoolService = new FWPropertiesDataPoolServiceImpl();
        Logs.InitFilter();
    }

    // Use this for initialization
    void Start () {
        Logs.Log(this, "Start", LogLevel.NORMAL);
        _clientState = ClientGameState.Starting;

        InitUIManager();
        
        FWUserManager.GetInstance().bindType = FWUIBindType.QQ;
        InitMSDKAuthorize();

        FWViewAudioHandle.GetAudioVolume();
        FWViewAudioHandle.GetMusicVolume();

        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]Start[-]");
        }
    }

    private void InitUIManager()
    {
        UIManager.GetInstance().init();
    }

    private void InitGameCenterManager()
    {
        GameCenterManager.GetInstance().StartAuthenticate();
    }

    private void InitMSDKAuthorize()
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]InitMSDKAuthorize[-]");
        }

        MSDKHelper.Instance.setCallbackObjectName("MSDKContainer", "onActionCallback");
        if (MSDKHelper.Instance.hasAuthorized(PlatformType.TencentQQ) == false)
        {
            clearLocalInfo();
            Messenger.Broadcast<bool>(FWEventType.G2U_StartingPage_Authorize, MSDKHelper.Instance.hasAuthorized(PlatformType.TencentQQ));
        }
        else
        {
            OnMSDKGetInfoComplete(true);
        }
    }

    void clearLocalInfo()
    {
        FWPlayerPrefs.ClearNewbieGuideofPetFeedIfCompleted();
    }

    private void OnMSDKGetInfoComplete(bool bTrue)
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]InitMSDKAuthorize" + bTrue.ToString() + "[-]");
        }

        if (bTrue == true)
        {
            Messenger.Broadcast<bool>(FWEventType.G2U_StartingPage_Authorize, true);
            requestUserInfo();
        }
        else
        {
            InitMSDKAuthorize();
        }
    }

    private void OnConfigGetInfoComplete(bool bTrue)
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]OnConfigGetInfoComplete" + bTrue.ToString() + "[-]");
        }

        if (bTrue == true)
        {
            OnRequestBag();
            OnRequestBuild();
            OnRequestUserFriends(_userId, "GC");
            OnRequestRanking(_userId, "friend", 1, "GC");

            if (null != _noticePage)
            {
                _noticePage.GetComponent<NoticePage>().showOKButton(true);
            }
            else
            {
                ConnectNetWork();
            }
        }
        else
        {
            InitConfigUpdate();
        }
    }

    void requestUserInfo()
    {

        PersonInfo personInfo = FWUserManager.GetInstance().personInfo;
        if (personInfo != null)
        {
            Logs.Log(this, "Person Id:" + personInfo.openID + " Name:" + personInfo.nicName, LogLevel.NORMAL);

            FWUIUserSex userSex = FWUIUserSex.Other;
            if (string.Compare(personInfo.gender, "男") == 0)
            {
                userSex = FWUIUserSex.Male;
            }
            if (string.Compare(personInfo.gender, "女") == 0)
            {
                userSex = FWUIUserSex.Female;
            }

            if (FWUserManager.GetInstance().QExtendData != null)
            {
                CreateGameUser(personInfo.openID, personInfo.nicName, userSex, FWUserManager.GetInstance().QExtendData.openKey);
            }
            else
            {
                CreateGameUser(personInfo.openID, personInfo.nicName, userSex, "YOUR_DEFAULT_OPEN_KEY");
            }

        }
        else
        {
            onQQLogout(PlatformType.TencentQQ);
            TipsLayer.showError("获取缓存数据失败", UIManager.GetInstance().GetUIRoot(), true);
        }
    }

    GameObject _noticePage = null;
    private void OnHTTPGetInfoComplete(bool bTrue)
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]OnHTTPGetInfoComplete" + bTrue.ToString() + "[-]");
        }

        if (bTrue == true)
        {
            FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
            if (userData != null && userData.pveLevelProgress > 10)
            {
                _noticePage = NGUITools.AddChild(UIManager.GetInstance().GetUIRoot(), (GameObject)Resources.Load("UI/Notice/NoticePage"));
                _noticePage.GetComponent<NoticePage>().delegateCallback_ = this;
                _noticePage.GetComponent<NoticePage>().showOKButton(false);
            }

            List<string> listQQFriends = FWUserManager.GetInstance().listQQFriends;
            if (userData != null && listQQFriends != null && listQQFriends.Count > 0)
            {
                OnPostUserFriends(userData.id, listQQFriends);
            }

            InitConfigUpdate();
        }
        else
        {
            OnMSDKGetInfoComplete(true);
        }
    }

    private void OnProtoBufLoginGateComplete(bool bTrue)
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]OnProtoBufLoginGateComplete" + bTrue.ToString() + "[-]");
        }

        if (bTrue)
        {
            if (StaticConfigure.AI_MODE == 1)
            {
                Messenger.Broadcast(FWEventType.G2U_StartingPage_1V1_Matching);
            }
            else
            {
                Messenger.Broadcast<HomePanelState>(FWEventType.G2U_StartingPage_Main, HomePanelState.STATE_BATTLE_ENTRANCE);
            }
            MissionController.Instance.Init();

            _clientState = ClientGameState.Waiting;
            _bLogout = false;
        }
        else
        {
        }
    }

    private void CreateGameUser(string openID, string name, FWUIUserSex sex, string openKey = "YOUR_DEFAULT_OPEN_KEY")
    {
        if (StaticConfigure.AI_MODE == 1)
        {
            Messenger.Broadcast<string, FWUIBindType, string, FWUIUserSex, string>(FWEventType.U2G_RequestUserID, openID, FWUIBindType.AI, name, sex, openKey);
        }
        else
        {
            Messenger.Broadcast<string, FWUIBindType, string, FWUIUserSex, string>(FWEventType.U2G_RequestUserID, openID, FWUserManager.GetInstance().bindType, name, sex, openKey);
        }
    }

    public void ConnectNetWork()
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]ConnectNetWork[-]");
        }

        if (false == bLocal)
        {
            if (FWNetworkManager.GetInstance() != null)
            {
                if (StaticConfigure.TestCrash)
                {
                    OutPutLog.LogScreen("[FF0000]1[-]");
                }

                if (FWNetworkManager.GetInstance().NetWorkConnected() != true)
                {
                    if (StaticConfigure.TestCrash)
                    {
                        OutPutLog.LogScreen("[FF0000]2[-]");
                    }
                    FWNetworkManager.GetInstance().ConnectGameServer(_bDebug);
                }
            }
        }
    }

    public void DisconnectNetWork()
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]DisconnectNetWork[-]");
        }

        if (FWNetworkManager.GetInstance().NetWorkConnected())
        {
            if (StaticConfigure.TestCrash)
            {
                OutPutLog.LogScreen("[FF0000]1[-]");
            }
            FWNetworkManager.GetInstance().DisConnectGameServer();
        }
    }

    // For networks
    void Update()
    {
        if (FWNetworkManager.GetInstance() != null)
        {
            FWNetworkManager.GetInstance().HandleMessage();
        }
    }

    //--------------------

    void HandleNetworkManagereventStateChange(NetWorkStateData data)
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]HandleNetworkManagereventStateChange" + data.state.ToString() + "[-]");
        }

        switch (data.state)
        {
            case NetWorkState.Connecting:
                Logs.Log(this, "Connecting:" + data.serverID.ToString(), LogLevel.NORMAL);
                break;
            case NetWorkState.Connected:
                Logs.Log(this, "Connected:" + data.serverID.ToString(), LogLevel.NORMAL);
                if (data.serverID == ServerID.Gate)
                {
                    LoginGate();
                    DestroyPVPGameObj();
                }
                break;
            case NetWorkState.DisConnect:
                // monitor disconnect with GateServer
                if (data.serverID == ServerID.Gate && !_bLogout && PVEManager.IsNull())
                {
                    GameObject win = GameObject.Find("GameOfflineConfirmwindow");
                    if (StaticConfigure.AI_MODE != 1)
                    {

                        if (win == null)
                        {
                            GameObject window = (GameObject)Instantiate(Resources.Load("UI/Game/GameOfflineConfirmwindow"));
                            window.AddComponent<GameOfflineConfirmwindow>();
                            window.transform.parent = UIManager.GetInstance().GetUIRoot().transform;
                            window.transform.localScale = Vector3.one;
                            window.transform.localPosition = Vector3.zero;
                            window.name = "GameOfflineConfirmwindow";

                            window.GetComponent<GameOfflineConfirmwindow>().TempDisable();
                            window.GetComponent<GameOfflineConfirmwindow>().Show(() =>
                            {
                                if (!PVEManager.IsNull())
                                {
                                    PVEManager.Instance.GetFsm().ChangeState(PVEManager_StateDestroy.Instance);
                                }

                                GameObject gameObj = GameObject.Find("PVPManager");
                                if (gameObj != null)
                                {
                                    gameObj.GetComponent<PVPManager>().LeaveGameSense(FWUIGameTeamMode.TM1VN, true);
                                    DestroyPVPGameObj();
                                    if (FWNetworkManager.GetInstance() != null)
                                    {
                                        FWNetworkManager.GetInstance().UserExitGame();
                                    }
                                }

                                FWNewbieGuideManager.Instance.ClearLocalStatus();
                                FWNewbieGuideManager.Instance.ClearAllGuide();

                                Messenger.Broadcast(FWEventType.G2U_QQLogout);
                                InitMSDKAuthorize();

                                _clientState = ClientGameState.Starting;
                                _bLogout = true;
                                Destroy(window);
                            });

                        }
                    }
                }

                Logs.Log(this, "DisConnect:" + data.serverID.ToString(), LogLevel.NORMAL);

                if (StaticConfigure.AI_MODE == 1)
                {
                    if (!PVEManager.IsNull())
                    {
                        PVEManager.Instance.GetFsm().ChangeState(PVEManager_StateDestroy.Instance);
                    }

                    GameObject gameObj = GameObject.Find("PVPManager");
                    if (gameObj != null)
                    {
                        gameObj.GetComponent<PVPManager>().LeaveGameSense(FWUIGameTeamMode.TM1VN, true);
                        DestroyPVPGameObj();
                        if (FWNetworkManager.GetInstance() != null)
                        {
                            FWNetworkManager.GetInstance().UserExitGame();
                        }
                    }

                    FWNewbieGuideManager.Instance.ClearLocalStatus();
                    FWNewbieGuideManager.Instance.ClearAllGuide();

                    Messenger.Broadcast(FWEventType.G2U_QQLogout);
                    InitMSDKAuthorize();

                    _clientState = ClientGameState.Starting;
                    _bLogout = true;

                    OnMSDKGetInfoComplete(true);

                }

                break;
        }
    }

    void OnDestroy()
    {
        if (FWNetworkManager.GetInstance() != null)
        {
            DisconnectNetWork();
            DestroyPVPGameObj();
        }
    }

    void OnApplicationPause(bool pause)
    {
        bFirstConnect = false;
    }

    void OnApplicationQuit()
    {
        Logs.Log(this, "OnApplicationQuit", LogLevel.NORMAL);
    }

    private void CheckAppUpgrade()
    {
        if (!_bDebug)
        {
            return;
        }

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.AppUpgrade, (Dictionary<string, object> result) =>
            {
                if (!result.ContainsKey("Error"))
                {
                    string latestVersion = result["Now_Version"].ToString();
                    bool forceUpgrade = (bool)result["Force_Update"];

                    string upgradeURL = result["Now_Ver_URL"].ToString();
                    string description = result["Ver_Des"].ToString();

                    FWPlayerPrefs.SetLatestVersion(latestVersion);
                    FWPlayerPrefs.SetLatestVersionForceUpgrade(forceUpgrade);
                    FWPlayerPrefs.SetLatestVersionUpgradeDes(description);
                    FWPlayerPrefs.SetLatestVersionUpgradeURL(upgradeURL);

                    FWPlayerPrefs.SetLatestVersionUpgradeHinted(false);
                }

                string cachedVersion = FWPlayerPrefs.GetLatestVersion();
                if (GlobalConfig.CompareAppVersion(cachedVersion))
                {
                    bool cachedForceUpgrade = FWPlayerPrefs.GetLatestVersionForceUpgrade();
                    bool cachedUpgradeHinted = FWPlayerPrefs.GetLatestVersionUpgradeHinted();
                    if (cachedForceUpgrade || !cachedUpgradeHinted)
                    {
                        UpgradeTool.ShowUpgradeView(cachedForceUpgrade, FWPlayerPrefs.GetLatestVersionUpgradeURL());
                        FWPlayerPrefs.SetLatestVersionUpgradeHinted(true);
                    }
                }


            }, FWHTTPRequestMethod.Get, null);
    }

    //-------------------------------------------------------
    void OnEnable()
    {
        Logs.Log(this, "OnEnable", LogLevel.NORMAL);
        FWNetworkManager.GetInstance().eventStateChange += HandleNetworkManagereventStateChange;
        RegisterEvent_N2G();
        RegisterEvent_U2G();
    }

    void OnDisable()
    {
        Logs.Log(this, "OnDisable", LogLevel.NORMAL);
        FWNetworkManager.GetInstance().eventStateChange -= HandleNetworkManagereventStateChange;
        UnRegisterEvent_N2G();
        UnRegisterEvent_U2G();
    }

    void RegisterEvent_N2G()
    {
        Messenger.AddListener<NetWorkHttpError, FWUIUserData>(FWEventType.N2G_RespondUserID, OnRespondUserID);
        Messenger.AddListener<NetWorkHttpError, string, string>(FWEventType.N2G_RespondLoginToken, OnRespondLoginToken);
        Messenger.AddListener<NetWorkHttpError, FWUIUserData>(FWEventType.N2G_RespondUserData, OnRespondUserData);
        Messenger.AddListener<NetWorkHttpError, List<UIUserRankItem>, UIUserRankItem, string, string>(FWEventType.N2G_RespondRank, OnRespondRank);
        Messenger.AddListener<NetWorkHttpError, List<FWUIUserData>, string>(FWEventType.N2G_RespondFriends, OnRespondFriends);
        Messenger.AddListener<List<UIUserState>>(FWEventType.N2G_RespondUserState, OnRespondUserState);

        Messenger.AddListener<NetWorkHttpError, List<UIMail>, int>(FWEventType.N2G_RespondMail, OnRespondMail);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondSendMail, OnRespondSendMail);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondReadMail, OnRespondReadMail);

        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondPurchase, OnRespondPurchase);
        Messenger.AddListener<NetWorkHttpError, List<MissionData>>(FWEventType.N2G_RespondDT, OnRespondDailyTask);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondRefreshDT, OnRespondRefreshDailyTask);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondCommitDT, OnRespondCommitDailyTask);

        Messenger.AddListener<NetWorkHttpError, BuildGrowthData>(FWEventType.N2G_RespondBuild, OnRespondBuildData);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildUpgrade, OnRespondBuildUpgrade);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildUnlock, OnRespondBuildUnlock);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildChange, OnRespondBuildChange);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildConfig, OnRespondBuildConfig);
        Messenger.AddListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.N2G_RespondShopList, OnRespondShopList);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondMaterialConfig, OnRespondMaterialConfig);

        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondAvatarConfig, OnRespondAvatarConfig);
        Messenger.AddListener<NetWorkHttpError, List<int>, int>(FWEventType.N2G_RespondLockAvatar, OnRespondLockAvatar);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondSelectAvatar, OnRespondSelectAvatar);

        Messenger.AddListener<NetWorkHttpError, UIPackageBag>(FWEventType.N2G_RespondBag, OnRespondBag);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBagSell, OnRespondBagSell);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondUseInBag, OnRespondUseInBag);

        Messenger.AddListener<ReplyMessage>(FWEventType.N2G_ReplyMessage, OnServerReplyMessage);

        Messenger.AddListener<ReplyMessage>(FWEventType.N2G_ReplyLogin, OnServerReplyLogin);
        Messenger.AddListener<ReplyMessage>(FWEventType.N2G_RespondCreatGame, OnRespondCreatGame);

        Messenger.AddListener<ReplyMessage>(FWEventType.N2G_RespondJoinGame, OnRespondJoinGame);
        Messenger.AddListener<ReplyMessage>(FWEventType.N2G_RespondInviteGame, OnRespondInviteGame);
        Messenger.AddListener<int, long, int, long, FWUIGameMode, FWUIGameTeamMode, List<UserInformation>, int>(FWEventType.N2G_StartGame, OnStartGame);
        Messenger.AddListener<UINotifyJoinGame>(FWEventType.N2G_NotifyJoinGame, OnNotifyJoinGame);
        Messenger.AddListener<UICancelCreateGame>(FWEventType.N2G_CancelCreatGame, OnCancelCreateGame);

        Messenger.AddListener<int, int>(FWEventType.N2G_UserDisconnected, OnUserDisconnected);
        Messenger.AddListener<int, int>(FWEventType.N2G_UserExitGame, OnUserExitGame);
        Messenger.AddListener<int, int>(FWEventType.N2G_UserSurrender, OnUserSurrender);
        Messenger.AddListener<long, long, List<FWUIGameResultItem>>(FWEventType.N2G_GameOver, OnGameOver);

        Messenger.AddListener<List<UserInformation>>(FWEventType.N2G_UpdateGameUserInfo, OnRefreshPlayingUserInfo);

        Messenger.AddListener<int, int, FWUITowerLevel, TowerUpgradeAnimationState>(FWEventType.N2G_TowerUpgrade, OnTowerUpgrade);
        Messenger.AddListener<int, int, FWUITowerType, TowerChangeTypeAnimationState>(FWEventType.N2G_TowerChangeType, OnTowerChangeType);
        Messenger.AddListener<int, int, List<BasicArmy>>(FWEventType.N2G_TowerAttack, OnTowerAttack);
        Messenger.AddListener<int, List<FWUIDispatchInfo>>(FWEventType.N2G_TowerDispatchArmy, OnTowerDispatch);
        Messenger.AddListener<int, int, FWUITowerType, FWUITowerLevel, FWUIFactionColor, int>(FWEventType.N2G_TowerSync, OnTowerSyncAll);
        Messenger.AddListener<int>(FWEventType.N2G_RuneStartRefresh, OnRuneStartRefresh);
        Messenger.AddListener<int>(FWEventType.N2G_RuneProduction, OnRuneProduction);
        Messenger.AddListener<int, int, int>(FWEventType.N2G_RuneGet, OnRuneGet);

        Messenger.AddListener<List<FWUIPetFury>>(FWEventType.N2G_PetRefreshFury, OnPetRefreshFury);
        Messenger.AddListener<FWUIPetSkillResult>(FWEventType.N2G_PetReleaseSkill, OnPetReleaseSkill);


        Messenger.AddListener<CallBackStatus, PlatformType, QQExtendData>(FWEventType.N2G_MSDK_RespondAuthorize, RespondMSDKAuthorize);
        Messenger.AddListener<CallBackStatus, PlatformType, List<PersonInfo>>(FWEventType.N2G_MSDK_RespondUserInfo, RespondMSDKUserInfo);
        Messenger.AddListener<CallBackStatus, PlatformType, List<PersonInfo>>(FWEventType.N2G_MSDK_RespondFriendList, RespondMSDKUserList);

        Messenger.AddListener<NetWorkHttpError, ActiveData>(FWEventType.N2G_RespondGetActive, OnRespondGetActive);
        Messenger.AddListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.N2G_ReceiveActiveReward, OnReceiveActiveReward);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondInviteQQFriendRewardConfig, OnRespondGetInviteQQConfig);
        Messenger.AddListener<NetWorkHttpError, int>(FWEventType.N2G_ReportInviteQQFriend, OnRespondReportInviteQQFriend);
        Messenger.AddListener<NetWorkHttpError, int>(FWEventType.N2G_ReceiveInviteQQReward, OnRespondReciveInviteQQReward);

        Messenger.AddListener<NetWorkHttpError, QQAccountBalanceData>(FWEventType.N2G_PAY_GET_Balance_Respond, GetBalanceRespond);
        Messenger.AddListener<NetWorkHttpError, QQBillInfo>(FWEventType.N2G_EXPEND_GAME_CURRENCY, ExpendGameCurrency);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_Cancel_Expend_Game_Currency, CancelExpendGameCurrency);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_Present_Times, PresentTimes);
        Messenger.AddListener<NetWorkHttpError, string>(FWEventType.N2G_RespondRandomNickName, OnRespondGetRandomNickName);
        Messenger.AddListener<NetWorkHttpError, string>(FWEventType.N2G_RespondChangeNickName, OnRespondChangeNickName);


        Messenger.AddListener<NetWorkHttpError, Dictionary<string, object>>(FWEventType.N2G_RespondGetLaddersPersonsNum, OnRespondGetLaddersPersonsNum);

        Messenger.AddListener<NetWorkHttpError, int>(FWEventType.N2G_RespondGetAchievementScore, OnRespondGetAchievementScore);
        Messenger.AddListener<NetWorkHttpError, string>(FWEventType.N2G_RespondGetAchievementAward, OnRespondGetAchievementAward);
        Messenger.AddListener<NetWorkHttpError, AchievementAwardReceiveRecordData>(FWEventType.N2G_RespondGetAchievementAwardReceiveRecord, OnRespondGetAchievementAwardReceiveRecord);
        Messenger.AddListener<NetWorkHttpError, AchievementConfig>(FWEventType.N2G_RespondGetAchievementConfig, OnRespondGetAchievementConfig);
        Messenger.AddListener<NetWorkHttpError, AchievementInfoData>(FWEventType.N2G_RespondGetAchievementInfo, OnRespondGetAchievementInfoData);
    }

    void UnRegisterEvent_N2G()
    {
        Messenger.RemoveListener<NetWorkHttpError, FWUIUserData>(FWEventType.N2G_RespondUserID, OnRespondUserID);
        Messenger.RemoveListener<NetWorkHttpError, string, string>(FWEventType.N2G_RespondLoginToken, OnRespondLoginToken);
        Messenger.RemoveListener<NetWorkHttpError, FWUIUserData>(FWEventType.N2G_RespondUserData, OnRespondUserData);
        Messenger.RemoveListener<NetWorkHttpError, List<UIUserRankItem>, UIUserRankItem, string, string>(FWEventType.N2G_RespondRank, OnRespondRank);
        Messenger.RemoveListener<NetWorkHttpError, List<FWUIUserData>, string>(FWEventType.N2G_RespondFriends, OnRespondFriends);
        Messenger.RemoveListener<List<UIUserState>>(FWEventType.N2G_RespondUserState, OnRespondUserState);

        Messenger.RemoveListener<NetWorkHttpError, List<UIMail>, int>(FWEventType.N2G_RespondMail, OnRespondMail);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondSendMail, OnRespondSendMail);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondReadMail, OnRespondReadMail);

        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondPurchase, OnRespondPurchase);
        Messenger.RemoveListener<NetWorkHttpError, List<MissionData>>(FWEventType.N2G_RespondDT, OnRespondDailyTask);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondRefreshDT, OnRespondRefreshDailyTask);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondCommitDT, OnRespondCommitDailyTask);

        Messenger.RemoveListener<NetWorkHttpError, BuildGrowthData>(FWEventType.N2G_RespondBuild, OnRespondBuildData);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildUpgrade, OnRespondBuildUpgrade);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildUnlock, OnRespondBuildUnlock);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildChange, OnRespondBuildChange);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildConfig, OnRespondBuildConfig);
        Messenger.RemoveListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.N2G_RespondShopList, OnRespondShopList);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondMaterialConfig, OnRespondMaterialConfig);

        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondAvatarConfig, OnRespondAvatarConfig);
        Messenger.RemoveListener<NetWorkHttpError, List<int>, int>(FWEventType.N2G_RespondLockAvatar, OnRespondLockAvatar);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondSelectAvatar, OnRespondSelectAvatar);

        Messenger.RemoveListener<NetWorkHttpError, UIPackageBag>(FWEventType.N2G_RespondBag, OnRespondBag);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBagSell, OnRespondBagSell);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondUseInBag, OnRespondUseInBag);

        Messenger.RemoveListener<ReplyMessage>(FWEventType.N2G_ReplyMessage, OnServerReplyMessage);

        Messenger.RemoveListener<ReplyMessage>(FWEventType.N2G_ReplyLogin, OnServerReplyLogin);
        Messenger.RemoveListener<ReplyMessage>(FWEventType.N2G_RespondCreatGame, OnRespondCreatGame);

        Messenger.RemoveListener<ReplyMessage>(FWEventType.N2G_RespondJoinGame, OnRespondJoinGame);
        Messenger.RemoveListener<ReplyMessage>(FWEventType.N2G_RespondInviteGame, OnRespondInviteGame);
        Messenger.RemoveListener<int, long, int, long, FWUIGameMode, FWUIGameTeamMode, List<UserInformation>, int>(FWEventType.N2G_StartGame, OnStartGame);
        Messenger.RemoveListener<UINotifyJoinGame>(FWEventType.N2G_NotifyJoinGame, OnNotifyJoinGame);
        Messenger.RemoveListener<UICancelCreateGame>(FWEventType.N2G_CancelCreatGame, OnCancelCreateGame);

        Messenger.RemoveListener<int, int>(FWEventType.N2G_UserDisconnected, OnUserDisconnected);
        Messenger.RemoveListener<int, int>(FWEventType.N2G_UserExitGame, OnUserExitGame);
        Messenger.RemoveListener<int, int>(FWEventType.N2G_UserSurrender, OnUserSurrender);
        Messenger.RemoveListener<long, long, List<FWUIGameResultItem>>(FWEventType.N2G_GameOver, OnGameOver);

        Messenger.RemoveListener<List<UserInformation>>(FWEventType.N2G_UpdateGameUserInfo, OnRefreshPlayingUserInfo);

        Messenger.RemoveListener<int, int, FWUITowerLevel, TowerUpgradeAnimationState>(FWEventType.N2G_TowerUpgrade, OnTowerUpgrade);
        Messenger.RemoveListener<int, int, FWUITowerType, TowerChangeTypeAnimationState>(FWEventType.N2G_TowerChangeType, OnTowerChangeType);
        Messenger.RemoveListener<int, int, List<BasicArmy>>(FWEventType.N2G_TowerAttack, OnTowerAttack);
        Messenger.RemoveListener<int, List<FWUIDispatchInfo>>(FWEventType.N2G_TowerDispatchArmy, OnTowerDispatch);
        Messenger.RemoveListener<int, int, FWUITowerType, FWUITowerLevel, FWUIFactionColor, int>(FWEventType.N2G_TowerSync, OnTowerSyncAll);
        Messenger.RemoveListener<int>(FWEventType.N2G_RuneStartRefresh, OnRuneStartRefresh);
        Messenger.RemoveListener<int>(FWEventType.N2G_RuneProduction, OnRuneProduction);
        Messenger.RemoveListener<int, int, int>(FWEventType.N2G_RuneGet, OnRuneGet);

        Messenger.RemoveListener<List<FWUIPetFury>>(FWEventType.N2G_PetRefreshFury, OnPetRefreshFury);
        Messenger.RemoveListener<FWUIPetSkillResult>(FWEventType.N2G_PetReleaseSkill, OnPetReleaseSkill);

        Messenger.RemoveListener<CallBackStatus, PlatformType, QQExtendData>(FWEventType.N2G_MSDK_RespondAuthorize, RespondMSDKAuthorize);
        Messenger.RemoveListener<CallBackStatus, PlatformType, List<PersonInfo>>(FWEventType.N2G_MSDK_RespondUserInfo, RespondMSDKUserInfo);
        Messenger.RemoveListener<CallBackStatus, PlatformType, List<PersonInfo>>(FWEventType.N2G_MSDK_RespondFriendList, RespondMSDKUserList);

        Messenger.RemoveListener<NetWorkHttpError, ActiveData>(FWEventType.N2G_RespondGetActive, OnRespondGetActive);
        Messenger.RemoveListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.N2G_ReceiveActiveReward, OnReceiveActiveReward);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondInviteQQFriendRewardConfig, OnRespondGetInviteQQConfig);
        Messenger.RemoveListener<NetWorkHttpError, int>(FWEventType.N2G_ReportInviteQQFriend, OnRespondReportInviteQQFriend);
        Messenger.RemoveListener<NetWorkHttpError, int>(FWEventType.N2G_ReceiveInviteQQReward, OnRespondReciveInviteQQReward);

        Messenger.RemoveListener<NetWorkHttpError, QQAccountBalanceData>(FWEventType.N2G_PAY_GET_Balance_Respond, GetBalanceRespond);
        Messenger.RemoveListener<NetWorkHttpError, QQBillInfo>(FWEventType.N2G_EXPEND_GAME_CURRENCY, ExpendGameCurrency);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_Cancel_Expend_Game_Currency, CancelExpendGameCurrency);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_Present_Times, PresentTimes);
        Messenger.RemoveListener<NetWorkHttpError, string>(FWEventType.N2G_RespondRandomNickName, OnRespondGetRandomNickName);
        Messenger.RemoveListener<NetWorkHttpError, string>(FWEventType.N2G_RespondChangeNickName, OnRespondChangeNickName);


        Messenger.RemoveListener<NetWorkHttpError, Dictionary<string, object>>(FWEventType.N2G_RespondGetLaddersPersonsNum, OnRespondGetLaddersPersonsNum);

        Messenger.RemoveListener<NetWorkHttpError, int>(FWEventType.N2G_RespondGetAchievementScore, OnRespondGetAchievementScore);
        Messenger.RemoveListener<NetWorkHttpError, string>(FWEventType.N2G_RespondGetAchievementAward, OnRespondGetAchievementAward);
        Messenger.RemoveListener<NetWorkHttpError, AchievementAwardReceiveRecordData>(FWEventType.N2G_RespondGetAchievementAwardReceiveRecord, OnRespondGetAchievementAwardReceiveRecord);
        Messenger.RemoveListener<NetWorkHttpError, AchievementConfig>(FWEventType.N2G_RespondGetAchievementConfig, OnRespondGetAchievementConfig);
        Messenger.RemoveListener<NetWorkHttpError, AchievementInfoData>(FWEventType.N2G_RespondGetAchievementInfo, OnRespondGetAchievementInfoData);
    }

    /////////////////////////////////////////////////////////////////////////////////

    void OnRespondUserID(NetWorkHttpError error, FWUIUserData data)
    {
        if (error != null && error.nCode == 0 && data != null && data.id > 0)
        {
            Logs.Log(this, "ID:" + data.id.ToString() + " nickName:" + data.name, LogLevel.NORMAL);
            _userId = data.id;
            OnRequestUserData(data.id);
        }
        else if ((error != null && (error.nCode != 0 || data == null || data.id == -1 || data.id == 0)) || error == null)
        {
            Logs.Log("OnRespondUserID Code:" + (error != null ? error.nCode.ToString() + " Msg:" + error.strMsg : "null"), LogLevel.NORMAL);
            OnHTTPGetInfoComplete(false);
        }
    }

    void OnRespondUserData(NetWorkHttpError error, FWUIUserData data)
    {
        if (error.nCode == 0)
        {
            data.id = _userId;
            FWUserManager.GetInstance().SelfData = data;
            Logs.Log(this, "ID:" + data.id.ToString() + " nickName:" + data.name, LogLevel.NORMAL);
            // 获取用户最新数据，区分【用户注册成功后，获取用户最新信息后请求LOGIN，游戏中获取用户最新信息后直接广播】
            if (_clientState == ClientGameState.Starting)/*用户注册成功 -> 请求Login*/
            {
                OnRequestLoginToken(_userId);
            }
            else/*获取最新的用户信息*/
            {
                Messenger.Broadcast<FWUIUserData>(FWEventType.G2U_RespondUserData, data);
            }
        }
        else
        {
            Logs.Log(this, "error.nCode:" + error.nCode, LogLevel.NORMAL);
            OnRequestUserData(_userId);
        }
    }

    private void OnRespondLoginToken(NetWorkHttpError error, string token, string strTaskId)
    {
        if (error != null && error.nCode == 0)
        {
            _loginToken = token;
            Logs.Log(this, "_loginToken:" + _loginToken, LogLevel.NORMAL);
            if (strTaskId.Equals("Login"))
            {
                OnHTTPGetInfoComplete(true);
            }
            else
            {
                LoginGate();
            }

            Dictionary<string, object> reqParams = new Dictionary<string, object>();
            reqParams.Add("uid", FWUserManager.GetInstance().SelfData.id);

            FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetPveAchievement,
             (resultDic) =>
             {
                 FWHttpTool.ConvertResult(FWHTTPRequestType.GetPveAchievement, resultDic);
             },
             FWHTTPRequestMethod.Post, reqParams);

            //活动请求
            ActiveLogic.StartActiveLogic();

            //请求萌宠状态
            FWPetLogic petLogic = FWPetLogic.Instance;

        }
        else
        {
            Logs.Log(this, "error.nCode:" + error.nCode, LogLevel.NORMAL);
            OnRequestLoginToken(_userId);
        }
    }

    private void OnRespondRank(NetWorkHttpError error, List<UIUserRankItem> list, UIUserRankItem self, string rankType, string strTaskId = "GC")
    {
        if (strTaskId.Equals("GC"))
        {
        }
        else if (strTaskId.Equals("MainView"))
        {
            Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);
        }


        if (rankType.Equals("friend"))
        {
            FWUserManager.GetInstance().ListRankFriends = list;
            Messenger.Broadcast<List<UIUserRankItem>, UIUserRankItem, string>(FWEventType.G2U_RespondRank, list, self, "friend");
        }

        if (rankType.Equals("global"))
        {
            FWUserManager.GetInstance().ListRankGlobal = list;
            Messenger.Broadcast<List<UIUserRankItem>, UIUserRankItem, string>(FWEventType.G2U_RespondRank, list, self, "global");
        }
    }

    private void OnRespondFriends(NetWorkHttpError error, List<FWUIUserData> list, string strTaskId = "GC")
    {
        if (strTaskId.Equals("GC"))
        {
        }
        else if (strTaskId.Equals("MainView"))
        {
            Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);
        }

        FWUserManager.GetInstance().ListFriends = list;
        Messenger.Broadcast<List<FWUIUserData>>(FWEventType.G2U_RespondFriends, list);
    }

    private void OnRespondUserState(List<UIUserState> list)
    {
        Messenger.Broadcast<List<UIUserState>>(FWEventType.G2U_RespondUserState, list);
    }

    void OnRespondMail(NetWorkHttpError error, List<UIMail> list, int nowTime)
    {
        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        OnRequestUserData(userData.id, userData.deviceId);
        Messenger.Broadcast<List<UIMail>, int>(FWEventType.G2U_RespondMail, list, nowTime);
    }

    void OnRespondSendMail(NetWorkHttpError error)
    {
        OnRequestUserFriends(GetSelfUserID());
        Messenger.Broadcast(FWEventType.G2U_RespondSendMail);
    }

    void OnRespondReadMail(NetWorkHttpError error)
    {
        if (error.nCode == 0)
        {
            FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
            OnRequestUserData(GetSelfUserID(), userData.deviceId);
        }

        Messenger.Broadcast<NetWorkHttpError>(FWEventType.G2U_RespondReadMail, error);
    }

    private void OnRespondPurchase(NetWorkHttpError error)
    {
        OnRequestUserData(_userId);
        Messenger.Broadcast<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, error);
        Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);
    }

    void OnRespondDailyTask(NetWorkHttpError error, List<MissionData> listTask)
    {
        Messenger.Broadcast<NetWorkHttpError, List<MissionData>>(FWEventType.G2U_RespondDT, error, listTask);
    }

    void OnRespondRefreshDailyTask(NetWorkHttpError error)
    {
        OnRequestDailyTask();
    }

    void OnRespondCommitDailyTask(NetWorkHttpError error)
    {
        OnRequestDailyTask();
    }

    void OnRespondBuildData(NetWorkHttpError error, BuildGrowthData data)
    {
        PackageAndBuildData.GetInstance().buildGrowthData = data;
        Messenger.Broadcast<NetWorkHttpError, BuildGrowthData>(FWEventType.G2U_RespondBuildGrowth, error, data);
    }

    void OnRespondBuildUpgrade(NetWorkHttpError error)
    {
        if (error.nCode != 0 && ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary.ContainsKey(error.nCode))
        {
            GameObject gameObj = GameObject.Find("UI Root");
            if (null != gameObj)
            {
                TipsLayer.showError(ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary[error.nCode].Description, gameObj);
            }
        }

        OnRequestUserData(GetSelfUserID());
        OnRequestBuild();
    }

    void OnRespondBuildUnlock(NetWorkHttpError error)
    {
        if (error.nCode != 0 && ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary.ContainsKey(error.nCode))
        {
            GameObject gameObj = GameObject.Find("UI Root");
            if (null != gameObj)
            {
                TipsLayer.showError(ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary[error.nCode].Description, gameObj);
            }
        }

        OnRequestUserData(GetSelfUserID());
        OnRequestBuild();
    }

    void OnRespondBuildChange(NetWorkHttpError error)
    {
        if (error.nCode != 0 && ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary.ContainsKey(error.nCode))
        {
            GameObject gameObj = GameObject.Find("UI Root");
            if (null != gameObj)
            {
                TipsLayer.showError(ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary[error.nCode].Description, gameObj);
            }
        }

        OnRequestUserData(GetSelfUserID());
        OnRequestBuild();
    }

    void OnRespondBuildConfig(NetWorkHttpError error)
    {

    }

    void OnRespondShopList(NetWorkHttpError error, List<MarketGoods> list, FWMarketType type, List<MarketGoodsTitleData> listTitle)
    {
        Messenger.Broadcast<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.G2U_RespondShopList, error, list, type, listTitle);
    }

    void OnRespondMaterialConfig(NetWorkHttpError error)
    {
    }

    void OnRespondAvatarConfig(NetWorkHttpError error)
    {
        Messenger.Broadcast(FWEventType.G2U_RespondAvatarConfig);
    }

    void OnRespondLockAvatar(NetWorkHttpError error, List<int> listLockAvatarId, int selectId)
    {
        FWUserManager.GetInstance().GetUserData().avatarId = selectId;
        Messenger.Broadcast<List<int>, int>(FWEventType.G2U_RespondLockAvatar, listLockAvatarId, selectId);
    }

    void OnRespondSelectAvatar(NetWorkHttpError error)
    {
        Messenger.Broadcast(FWEventType.G2U_RespondSelectAvatar);
        OnRequestLockAvatar();
    }

    void OnRespondBag(NetWorkHttpError error, UIPackageBag bagInfo)
    {
        if (error.nCode == 0)
        {
            PackageAndBuildData.GetInstance().PackageData = bagInfo;
            Messenger.Broadcast<UIPackageBag>(FWEventType.G2U_RespondBag, bagInfo);
        }
    }

    void OnRespondBagSell(NetWorkHttpError error)
    {
        if (error.nCode == 0)
        {
            FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
            OnRequestUserData(userData.id, userData.deviceId);
            OnRequestBag();
        }

        Messenger.Broadcast<NetWorkHttpError>(FWEventType.G2U_RespondBagSell, error);
    }

    void OnRespondUseInBag(NetWorkHttpError error)
    {
        if (error.nCode == 0)
        {
            FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
            OnRequestUserData(userData.id, userData.deviceId);
            OnRequestBag();
        }

        Messenger.Broadcast<NetWorkHttpError>(FWEventType.G2U_RespondUseInBag, error);
    }

    void OnRespondGetRandomNickName(NetWorkHttpError error, string nickName)
    {
        Messenger.Broadcast<NetWorkHttpError, string>(FWEventType.G2U_RespondRandomNickName, error, nickName);
    }

    void OnRespondChangeNickName(NetWorkHttpError error, string nickName)
    {
        Messenger.Broadcast<NetWorkHttpError, string>(FWEventType.G2U_RespondChangeNickName, error, nickName);
    }

    void OnRespondGetLaddersPersonsNum(NetWorkHttpError error, Dictionary<string, object> result)
    {
        Messenger.Broadcast<NetWorkHttpError, Dictionary<string, object>>(FWEventType.G2U_RespondGetLaddersPersonsNum, error, result);
    }

    void OnRespondGetAchievementScore(NetWorkHttpError error, int score)
    {
        Messenger.Broadcast<NetWorkHttpError, int>(FWEventType.G2U_RespondGetAchievementScore, error, score);
    }

    void OnRespondGetAchievementAward(NetWorkHttpError error, string taskId)
    {
        Messenger.Broadcast<NetWorkHttpError, string>(FWEventType.G2U_RespondGetAchievementAward, error, taskId);
    }

    void OnRespondGetAchievementAwardReceiveRecord(NetWorkHttpError error, AchievementAwardReceiveRecordData data)
    {
        Messenger.Broadcast<NetWorkHttpError, AchievementAwardReceiveRecordData>(FWEventType.G2U_RespondGetAchievementAwardReceiveRecord, error, data);
    }

    void OnRespondGetAchievementConfig(NetWorkHttpError error, AchievementConfig data)
    {
        Messenger.Broadcast<NetWorkHttpError, AchievementConfig>(FWEventType.G2U_RespondGetAchievementConfig, error, data);
    }

    void OnRespondGetAchievementInfoData(NetWorkHttpError error, AchievementInfoData data)
    {
        Messenger.Broadcast<NetWorkHttpError, AchievementInfoData>(FWEventType.G2U_RespondGetAchievementInfo, error, data);
    }

    void RespondMSDKAuthorize(CallBackStatus status, PlatformType platform, QQExtendData data)
    {
        Logs.Log(this, "RespondMSDKAuthorize:" + status.ToString(), LogLevel.NORMAL);
        if (CallBackStatus.STATUS_SUCCESS == status)
        {
            FWUserManager.GetInstance().QExtendData = data;
            FWUserManager.GetInstance().bindType = (FWUIBindType)platform;
            RequestMSDKUserInfo(FWUserManager.GetInstance().bindType);
        }
        else
        {
            OnMSDKGetInfoComplete(false);
        }
    }

    void RespondMSDKUserInfo(CallBackStatus status, PlatformType platform, List<PersonInfo> friends)
    {
        foreach (PersonInfo pi in friends)
        {
            Logs.Log("PersonInfo ID:" + pi.openID, LogLevel.NORMAL);
            Logs.Log("PersonInfo Name:" + pi.nicName, LogLevel.NORMAL);
            FWUserManager.GetInstance().personInfo = pi;
            break;
        }

        Logs.Log(this, "RespondMSDKUserInfo:" + status.ToString(), LogLevel.NORMAL);

        RequestMSDKUserList(FWUserManager.GetInstance().bindType);
    }

    void RespondMSDKUserList(CallBackStatus status, PlatformType platform, List<PersonInfo> friends)
    {
        Logs.Log(this, "RespondMSDKUserList:" + status.ToString(), LogLevel.NORMAL);
        if (CallBackStatus.STATUS_SUCCESS == status)
        {
            if (friends != null && friends.Count > 0)
            {
                List<string> listFriends = new List<string>();
                foreach (PersonInfo pi in friends)
                {
                    listFriends.Add(pi.openID);
                    Logs.Log("ID:" + pi.openID + "Name:" + pi.nicName + " url:" + pi.avatarLarge, LogLevel.NORMAL);
                }

                if (listFriends.Count > 0)
                {
                    FWUserManager.GetInstance().listQQFriends = listFriends;
                }
            }
        }

        OnMSDKGetInfoComplete(true);
    }

    void OnRespondGetActive(NetWorkHttpError error, ActiveData activeData)
    {
        Messenger.Broadcast<NetWorkHttpError, ActiveData>(FWEventType.G2U_RespondGetActive, error, activeData);
    }

    void OnReceiveActiveReward(NetWorkHttpError error, ActiveReceiveData data)
    {
        if (error.nCode == 0)
        {
            //更新用户信息
            OnRequestUserData(_userId);
        }
        Messenger.Broadcast<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, error, data);
    }

    void OnRespondGetInviteQQConfig(NetWorkHttpError error)
    {
        Messenger.Broadcast<NetWorkHttpError>(FWEventType.G2U_RespondInviteQQFriendRewardConfig, error);
    }

    void OnRespondReportInviteQQFriend(NetWorkHttpError error, int count)
    {
        Messenger.Broadcast<NetWorkHttpError, int>(FWEventType.G2U_ReportInviteQQFriend, error, count);
    }

    void OnRespondReciveInviteQQReward(NetWorkHttpError error, int received)
    {
        if (error.nCode == 0)
        {
            FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
            userData.listReceived.Add("A" + received.ToString());
        }
        Messenger.Broadcast<NetWorkHttpError, int>(FWEventType.G2U_ReceiveInviteQQReward, error, received);
    }

    private void GetBalanceRespond(NetWorkHttpError error, QQAccountBalanceData data)
    {
        Messenger.Broadcast<NetWorkHttpError, QQAccountBalanceData>(FWEventType.G2U_Get_Balance, error, data);
    }

    private void ExpendGameCurrency(NetWorkHttpError error, QQBillInfo info)
    {
        Messenger.Broadcast<NetWorkHttpError, QQBillInfo>(FWEventType.G2U_Expend_Game_Currency, error, info);
    }

    private void CancelExpendGameCurrency(NetWorkHttpError error)
    {
        Messenger.Broadcast<NetWorkHttpError>(FWEventType.G2U_Cancel_Expend_Game_Currency, error);
    }

    private void PresentTimes(NetWorkHttpError error)
    {
        Messenger.Broadcast<NetWorkHttpError>(FWEventType.G2U_Present_Times, error);
    }

    void RegisterEvent_U2G()
    {
        Messenger.AddListener<string, FWUIBindType, string, FWUIUserSex, string>(FWEventType.U2G_RequestUserID, OnRequestUserId);
        Messenger.AddListener<int, string>(FWEventType.U2G_RequestUserData, OnRequestUserData);
        Messenger.AddListener<int, string, int, string>(FWEventType.U2G_RequestRank, OnRequestRanking);
        Messenger.AddListener<int, string>(FWEventType.U2G_RequestFriends, OnRequestUserFriends);
        Messenger.AddListener<int, List<string>>(FWEventType.U2G_PostFriends, OnPostUserFriends);

        Messenger.AddListener(FWEventType.U2G_GiveHeart, OnGiveHeart);

        Messenger.AddListener<int>(FWEventType.U2G_RequestMail, OnRequestMail);
        Messenger.AddListener<UIMail>(FWEventType.U2G_SendMail, OnSendMail);
        Messenger.AddListener<List<long>>(FWEventType.U2G_ReadMail, OnReadMail);

        Messenger.AddListener<int, int, int, int>(FWEventType.U2G_Purchase, OnPurchase);
        Messenger.AddListener(FWEventType.U2G_BuyPower, OnBuyPower);
        Messenger.AddListener(FWEventType.U2G_BuyDiamond, OnBuyDiamond);
        Messenger.AddListener(FWEventType.U2G_FlashCards, OnFlashCards);
        Messenger.AddListener<FWMarketType, string>(FWEventType.U2G_RequestShopList, OnRequestShopList);
        Messenger.AddListener(FWEventType.U2G_RequestMaterialConfig, OnRequestMaterialConfig);

        Messenger.AddListener(FWEventType.U2G_RequestDT, OnRequestDailyTask);
        Messenger.AddListener<int>(FWEventType.U2G_RequestRefreshDT, OnRequestRefreshDailyTask);
        Messenger.AddListener<List<MissionData>>(FWEventType.U2G_CommitDT, OnRequestCommitDailyTask);

        Messenger.AddListener<int>(FWEventType.U2G_RequestRandomNickName, OnGetRandomNickName);
        Messenger.AddListener<string>(FWEventType.U2G_RequestChangeNickName, OnChangeNickName);

        Messenger.AddListener(FWEventType.U2G_RequestBuild, OnRequestBuild);
        Messenger.AddListener<BuildLevelAttribute>(FWEventType.U2G_RequestBuildUpgrade, OnRequestBuildUpgrade);
        Messenger.AddListener<BuildLevelAttribute>(FWEventType.U2G_RequestBuildUnlock, OnRequestBuildUnlock);
        Messenger.AddListener<BuildLevelAttribute>(FWEventType.U2G_RequestBuildChange, OnRequestBuildChange);
        Messenger.AddListener(FWEventType.U2G_RequestBuildConfig, OnRequestBuildConfig);

        Messenger.AddListener(FWEventType.U2G_RequestAvatarConfig, OnRequestAvatarConfig);
        Messenger.AddListener(FWEventType.U2G_RequestLockAvatar, OnRequestLockAvatar);
        Messenger.AddListener<int>(FWEventType.U2G_RequestSelectAvatar, OnRequestSelectAvatar);

        Messenger.AddListener(FWEventType.U2G_RequestBag, OnRequestBag);
        Messenger.AddListener<int, int> (FWEventType.U2G_RequestBagSell, OnRequestBagSell);
        Messenger.AddListener<int, int> (FWEventType.U2G_RequestUseInBag, OnRequestUseInBag);

        Messenger.AddListener(FWEventType.U2G_LoginGate, LoginGate);
        Messenger.AddListener<int, List<int>>(FWEventType.U2G_RequestUserState, OnRequestUserStates);

        Messenger.AddListener<FWUIGameTeamMode, FWUIGameMode>(FWEventType.U2G_CreatGame, CreateGame);
        Messenger.AddListener(FWEventType.U2G_DestoryGame, DestroyPVPGameObj);
        Messenger.AddListener(FWEventType.U2G_CancelCreatGame, CancelCreatingGame);

        Messenger.AddListener<FWUIGameTeamMode, FWUIGameMode, List<int>>(FWEventType.U2G_InviteGame, InviteFriendGame);
        Messenger.AddListener<long, JoinGameType, int>(FWEventType.U2G_JoinGame, JoinGame);

        Messenger.AddListener(FWEventType.U2G_UserExitGame, UserExitGame);
        Messenger.AddListener(FWEventType.U2G_UserSurrender, UserSurrender);

        Messenger.AddListener(FWEventType.U2G_CheckGameResult, CheckPVPGameResult);

        Messenger.AddListener<int, FWUITowerLevel, BasicTower> (FWEventType.U2G_TowerUpgrade, TowerUpgrade);
        Messenger.AddListener<int, FWUITowerType, BasicTower>(FWEventType.U2G_TowerChangeType, TowerChangeType);
        Messenger.AddListener<int, List<BasicArmy>, BasicTower>(FWEventType.U2G_TowerAttack, TowerAttack);
        Messenger.AddListener<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.U2G_TowerDispatchArmy, TowerDispatch);
        Messenger.AddListener<BasicTower>(FWEventType.U2G_TowerSync, TowerSyncAll);

        Messenger.AddListener<FWUIBindType>(FWEventType.U2G_MSDK_RequestAuthorize, RequestMSDKAuthorize);
        Messenger.AddListener<FWUIBindType>(FWEventType.U2G_MSDK_RequestUserInfo, RequestMSDKUserInfo);
        Messenger.AddListener<FWUIBindType>(FWEventType.U2G_MSDK_RequestFriendList, RequestMSDKUserList);

        Messenger.AddListener(FWEventType.U2G_RequestActive, OnRequestGetActive);
        Messenger.AddListener<int, int>(FWEventType.U2G_ReceiveActiveReward, ReceiveAcitveReward);
        Messenger.AddListener(FWEventType.U2G_RequestInviteQQFriendRewardConfig, OnRequestGetInviteQQConfig);
        Messenger.AddListener<int>(FWEventType.U2G_ReportInviteQQFriend, OnReportInviteQQFriend);
        Messenger.AddListener<int>(FWEventType.U2G_ReceiveInviteQQReward, OnReciveInviteQQReward);

        Messenger.AddListener<PlatformType>(FWEventType.U2G_Logout, onQQLogout);

        Messenger.AddListener(FWEventType.U2G_PAY_GET_Balance, OnGetBalance);
        Messenger.AddListener<int>(FWEventType.U2G_Expend_Game_Currency, OnExtendGameCurrency);			//扣费
        Messenger.AddListener<int, string>(FWEventType.U2G_Cancel_Expend_Game_Currency, OnCancelExtendGameCurrency);		//取消扣费
        Messenger.AddListener<int>(FWEventType.U2G_Present_Times, OnPresentTimes);

        Messenger.AddListener(FWEventType.U2G_Update_User_Shadow, UpdateUserShadow);

        Messenger.AddListener(FWEventType.U2G_RequestLaddersPersonsNum, OnRequestLaddersPersonsNum);

        Messenger.AddListener<int>(FWEventType.U2G_RequestAchievementScore, OnRequestAchievementScore);
        Messenger.AddListener<int, AchievementAwardType, string, string>(FWEventType.U2G_GetAchievementAward, OnGetAchievementAward);
        Messenger.AddListener<int>(FWEventType.U2G_RequestAchievementAwardReceiveRecord, OnRequestAchievementAwardReceiveRecord);
        Messenger.AddListener<int>(FWEventType.U2G_RequestAchievementConfig, OnRequestAchievementConfig);
        Messenger.AddListener<int, AchievementType>(FWEventType.U2G_RequestAchievementInfo, OnRequestAchievementInfo);
    }

    void UnRegisterEvent_U2G()
    {
        Messenger.RemoveListener<string, FWUIBindType, string, FWUIUserSex, string>(FWEventType.U2G_RequestUserID, OnRequestUserId);
        Messenger.RemoveListener<int, string>(FWEventType.U2G_RequestUserData, OnRequestUserData);

        Messenger.RemoveListener<int, string, int, string>(FWEventType.U2G_RequestRank, OnRequestRanking);
        Messenger.RemoveListener<int, string>(FWEventType.U2G_RequestFriends, OnRequestUserFriends);
        Messenger.RemoveListener<int, List<string>>(FWEventType.U2G_PostFriends, OnPostUserFriends);

        Messenger.RemoveListener(FWEventType.U2G_GiveHeart, OnGiveHeart);

        Messenger.RemoveListener<int>(FWEventType.U2G_RequestMail, OnRequestMail);
        Messenger.RemoveListener<UIMail>(FWEventType.U2G_SendMail, OnSendMail);
        Messenger.RemoveListener<List<long>>(FWEventType.U2G_ReadMail, OnReadMail);

        Messenger.RemoveListener<int, int, int, int>(FWEventType.U2G_Purchase, OnPurchase);
        Messenger.RemoveListener(FWEventType.U2G_BuyPower, OnBuyPower);
        Messenger.RemoveListener(FWEventType.U2G_BuyDiamond, OnBuyDiamond);
        Messenger.RemoveListener(FWEventType.U2G_FlashCards, OnFlashCards);
        Messenger.RemoveListener<FWMarketType, string>(FWEventType.U2G_RequestShopList, OnRequestShopList);
        Messenger.RemoveListener(FWEventType.U2G_RequestMaterialConfig, OnRequestMaterialConfig);

        Messenger.RemoveListener(FWEventType.U2G_RequestDT, OnRequestDailyTask);
        Messenger.RemoveListener<int>(FWEventType.U2G_RequestRefreshDT, OnRequestRefreshDailyTask);
        Messenger.RemoveListener<List<MissionData>>(FWEventType.U2G_CommitDT, OnRequestCommitDailyTask);

        Messenger.RemoveListener<int>(FWEventType.U2G_RequestRandomNickName, OnGetRandomNickName);
        Messenger.RemoveListener<string>(FWEventType.U2G_RequestChangeNickName, OnChangeNickName);

        Messenger.RemoveListener(FWEventType.U2G_RequestBuild, OnRequestBuild);
        Messenger.RemoveListener<BuildLevelAttribute>(FWEventType.U2G_RequestBuildUpgrade, OnRequestBuildUpgrade);
        Messenger.RemoveListener<BuildLevelAttribute>(FWEventType.U2G_RequestBuildUnlock, OnRequestBuildUnlock);
        Messenger.RemoveListener<BuildLevelAttribute>(FWEventType.U2G_RequestBuildChange, OnRequestBuildChange);
        Messenger.RemoveListener(FWEventType.U2G_RequestBuildConfig, OnRequestBuildConfig);

        Messenger.RemoveListener(FWEventType.U2G_RequestAvatarConfig, OnRequestAvatarConfig);
        Messenger.RemoveListener(FWEventType.U2G_RequestLockAvatar, OnRequestLockAvatar);
        Messenger.RemoveListener<int>(FWEventType.U2G_RequestSelectAvatar, OnRequestSelectAvatar);

        Messenger.RemoveListener(FWEventType.U2G_RequestBag, OnRequestBag);
        Messenger.RemoveListener<int, int>(FWEventType.U2G_RequestBagSell, OnRequestBagSell);
        Messenger.RemoveListener<int, int>(FWEventType.U2G_RequestUseInBag, OnRequestUseInBag);

        Messenger.RemoveListener(FWEventType.U2G_LoginGate, LoginGate);
        Messenger.RemoveListener<int, List<int>>(FWEventType.U2G_RequestUserState, OnRequestUserStates);

        Messenger.RemoveListener<FWUIGameTeamMode, FWUIGameMode>(FWEventType.U2G_CreatGame, CreateGame);
        Messenger.RemoveListener(FWEventType.U2G_DestoryGame, DestroyPVPGameObj);
        Messenger.RemoveListener(FWEventType.U2G_CancelCreatGame, CancelCreatingGame);

        Messenger.RemoveListener<FWUIGameTeamMode, FWUIGameMode, List<int>>(FWEventType.U2G_InviteGame, InviteFriendGame);
        Messenger.RemoveListener<long, JoinGameType, int>(FWEventType.U2G_JoinGame, JoinGame);

        Messenger.RemoveListener(FWEventType.U2G_UserExitGame, UserExitGame);
        Messenger.RemoveListener(FWEventType.U2G_UserSurrender, UserSurrender);

        Messenger.RemoveListener(FWEventType.U2G_CheckGameResult, CheckPVPGameResult);

        Messenger.RemoveListener<int, FWUITowerLevel, BasicTower>(FWEventType.U2G_TowerUpgrade, TowerUpgrade);
        Messenger.RemoveListener<int, FWUITowerType, BasicTower>(FWEventType.U2G_TowerChangeType, TowerChangeType);
        Messenger.RemoveListener<int, List<BasicArmy>, BasicTower>(FWEventType.U2G_TowerAttack, TowerAttack);
        Messenger.RemoveListener<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.U2G_TowerDispatchArmy, TowerDispatch);
        Messenger.RemoveListener<BasicTower>(FWEventType.U2G_TowerSync, TowerSyncAll);

        Messenger.RemoveListener<FWUIBindType>(FWEventType.U2G_MSDK_RequestAuthorize, RequestMSDKAuthorize);
        Messenger.RemoveListener<FWUIBindType>(FWEventType.U2G_MSDK_RequestUserInfo, RequestMSDKUserInfo);
        Messenger.RemoveListener<FWUIBindType>(FWEventType.U2G_MSDK_RequestFriendList, RequestMSDKUserList);

        Messenger.RemoveListener(FWEventType.U2G_RequestActive, OnRequestGetActive);
        Messenger.RemoveListener<int, int>(FWEventType.U2G_ReceiveActiveReward, ReceiveAcitveReward);
        Messenger.RemoveListener(FWEventType.U2G_RequestInviteQQFriendRewardConfig, OnRequestGetInviteQQConfig);
        Messenger.RemoveListener<int>(FWEventType.U2G_ReportInviteQQFriend, OnReportInviteQQFriend);
        Messenger.RemoveListener<int>(FWEventType.U2G_ReceiveInviteQQReward, OnReciveInviteQQReward);

        Messenger.RemoveListener<PlatformType>(FWEventType.U2G_Logout, onQQLogout);

        Messenger.RemoveListener(FWEventType.U2G_PAY_GET_Balance, OnGetBalance);
        Messenger.RemoveListener<int>(FWEventType.U2G_Expend_Game_Currency, OnExtendGameCurrency);			//扣费
        Messenger.RemoveListener<int, string>(FWEventType.U2G_Cancel_Expend_Game_Currency, OnCancelExtendGameCurrency);		//取消扣费
        Messenger.RemoveListener<int>(FWEventType.U2G_Present_Times, OnPresentTimes);

        Messenger.RemoveListener(FWEventType.U2G_Update_User_Shadow, UpdateUserShadow);

        Messenger.RemoveListener(FWEventType.U2G_RequestLaddersPersonsNum, OnRequestLaddersPersonsNum);

        Messenger.RemoveListener<int>(FWEventType.U2G_RequestAchievementScore, OnRequestAchievementScore);
        Messenger.RemoveListener<int, AchievementAwardType, string, string>(FWEventType.U2G_GetAchievementAward, OnGetAchievementAward);
        Messenger.RemoveListener<int>(FWEventType.U2G_RequestAchievementAwardReceiveRecord, OnRequestAchievementAwardReceiveRecord);
        Messenger.RemoveListener<int>(FWEventType.U2G_RequestAchievementConfig, OnRequestAchievementConfig);
        Messenger.RemoveListener<int, AchievementType>(FWEventType.U2G_RequestAchievementInfo, OnRequestAchievementInfo);
    }

    ////////////////////////////////////////////////////////////

    void OnRequestUserId(string platformId, FWUIBindType bindType, string name, FWUIUserSex sex, string openKey)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("openid", platformId);
        reqParams.Add("openkey", openKey);
        reqParams.Add("device_id", SystemInfo.deviceUniqueIdentifier);
        reqParams.Add("name", name);
        reqParams.Add("gender", (int)sex);
        reqParams.Add("is_ai", (int)bindType == 0 ? 1 : 0);
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.SignUp,
          (resultDic) =>
          {
              Logs.Log(this, "OnRequestUserId", LogLevel.NORMAL);
              FWHttpTool.ConvertResult(FWHTTPRequestType.SignUp, resultDic);
          },
          FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestLoginToken(int userId, string taskId = "Login")
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userId);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.Login,
         (resultDic) =>
         {
             Logs.Log(this, "OnRequestLoginToken", LogLevel.NORMAL);
             FWHttpTool.ConvertResult(FWHTTPRequestType.Login, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, taskId);
    }

    void OnRequestUserData(int userId, string taskId = "0")
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userId);
        reqParams.Add("device_id", SystemInfo.deviceUniqueIdentifier);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetMyInfo,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetMyInfo, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, taskId);
    }

    void OnRequestRanking(int userId, string rankType, int page, string taskId = "GC")
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("type", rankType);
        reqParams.Add("page", page);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetRanking,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetRanking, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, taskId);

        if (taskId.Equals("MainView"))
        {
            Messenger.Broadcast(FWEventType.G2U_ShowWaitingLayer);
        }
    }

    void OnRequestUserFriends(int userId, string taskId = "GC")
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userId);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetFriends,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetFriends, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, taskId);

        if (taskId.Equals("MainView"))
        {
            Messenger.Broadcast(FWEventType.G2U_ShowWaitingLayer);
        }
    }

    void OnRequestLaddersPersonsNum()
    {
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetLaddersPersonsNum,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetLaddersPersonsNum, resultDic);
         },
         FWHTTPRequestMethod.Post, null, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestAchievementScore(int userId)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userId);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetAchievementScore,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetAchievementScore, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnGetAchievementAward(int userId, AchievementAwardType type, string achievementId, string tag)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userId);
        string typeStr = string.Empty;
        if (type == AchievementAwardType.AchievementAward_Summary)
        {
            typeStr = "pandect";
        }
        else if (type == AchievementAwardType.AchievementAward_PVE)
        {
            typeStr = "pve";
        }
        else if (type == AchievementAwardType.AchievementAward_PVP)
        {
            typeStr = "pvp";
        }
        else
        {
            Debug.LogError("API OnGetAchievementAward param type error !");
        }
        reqParams.Add("type", typeStr);
        reqParams.Add("id", achievementId);
        FWUserManager.GetInstance().GetQQExtendInfo(ref reqParams);
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetAchievementAward,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetAchievementAward, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, tag);
    }

    void OnRequestAchievementAwardReceiveRecord(int userID)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userID);
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.RequestAchievementAwardReceiveRecord,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.RequestAchievementAwardReceiveRecord, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestAchievementInfo(int userID, AchievementType type)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userID);
        string typeStr = string.Empty;

        if (type == AchievementType.Achievement_ALL)
        {
            typeStr = "all";
        }
        else if (type == AchievementType.Achievement_SUMMARY)
        {
            typeStr = "pandect";
        }
        else if (type == AchievementType.Achievement_PVE)
        {
            typeStr = "pve";
        }
        else if (type == AchievementType.Achievement_PVP)
        {
            typeStr = "pvp";
        }
        else
        {
            Debug.LogError("API OnGetAchievementAward param type error !");
        }

        reqParams.Add("type", typeStr);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.RequestAchievementInfo,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.RequestAchievementInfo, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestAchievementConfig(int userID)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userID);
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.RequestAchievementConfig,
                                              (resultDic) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.RequestAchievementConfig, resultDic);
        },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnPostUserFriends(int userId, List<string> listAccount)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", userId);
        reqParams.Add("friends", listAccount);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.UpdateFriends,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.UpdateFriends, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestMail(int lastGetedTime)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("start_time", lastGetedTime);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetMail,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetMail, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnSendMail(UIMail uiMail)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("type", uiMail.type.ToString().ToLower());
        reqParams.Add("message", uiMail.text);

        reqParams.Add("from", uiMail.from);
        reqParams.Add("to", uiMail.to);

        if (uiMail.listReword != null && uiMail.listReword.Count > 0)
        {
            List<object> listReword = new List<object>();
            foreach (UIMail.MailReceiveData item in uiMail.listReword)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("type", item.rewards);
                dic.Add("count", item.count);
                listReword.Add(dic);
            }
            reqParams.Add("award", listReword);
        }

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.SendMail,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.SendMail, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    int GetSelfUserID()
    {
        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        if (userData != null)
        {
            return userData.id;
        }
        else
        {
            return 0;
        }
    }

    void OnReadMail(List<long> mailIDs)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("mids", mailIDs);

        FWUserManager.GetInstance().GetQQExtendInfo(ref reqParams);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.ReadMail,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.ReadMail, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnPurchase(int shopType, int type, int price, int count)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("type", shopType);
        reqParams.Add("goods_id", type);
        reqParams.Add("price", price);
        reqParams.Add("count", count);

        FWUserManager.GetInstance().GetQQExtendInfo(ref reqParams);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.Purchase,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.Purchase, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, LogicNetWorkTask_Type.PVP_Buy_Buffer.ToString());
        Messenger.Broadcast(FWEventType.G2U_ShowWaitingLayer);
    }

    void OnBuyPower()
    {

    }

    void OnBuyDiamond()
    {

    }

    void OnFlashCards()
    {
    }

    void OnGiveHeart()
    {

    }

    void OnRequestShopList(FWMarketType type, string strTaskId = "TopBar")
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("type", (int)type);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetMarket,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetMarket, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, strTaskId);
    }

    void OnRequestMaterialConfig()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetAllMaterialConfiguration,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetAllMaterialConfiguration, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestDailyTask()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetTask,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetTask, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestRefreshDailyTask(int taskId)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("tid", taskId);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.RefreshTask,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.RefreshTask, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestCommitDailyTask(List<MissionData> listTask)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());

        if (listTask != null && listTask.Count > 0)
        {
            List<object> listMission = new List<object>();
            foreach (MissionData data in listTask)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("tid", data.missionID);
                dic.Add("count", data.missionCompleteCount);
                listMission.Add(dic);
            }
            reqParams.Add("task", listMission);
        }

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.CommitTask,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.CommitTask, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestBuild()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetGrowthStatus,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetGrowthStatus, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestBuildUpgrade(BuildLevelAttribute attr)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("page", attr.BuildIndex.Page);
        reqParams.Add("stage_type", attr.BuildIndex.BuildType.ToString());
        reqParams.Add("stage_id", attr.BuildIndex.StageId);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.UpdateBuilding,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.UpdateBuilding, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestBuildUnlock(BuildLevelAttribute attr)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("page", attr.BuildIndex.Page);
        reqParams.Add("stage_type", attr.BuildIndex.BuildType.ToString());
        reqParams.Add("stage_id", attr.PreIds);
        reqParams.Add("next_stage_id", attr.BuildIndex.StageId);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.UnlockBuilding,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.UnlockBuilding, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestBuildChange(BuildLevelAttribute attr)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("page", attr.BuildIndex.Page);
        reqParams.Add("stage_type", attr.BuildIndex.BuildType.ToString());
        reqParams.Add("select_stage_id", attr.BuildIndex.StageId);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.SelectBuilding,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.SelectBuilding, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestBuildConfig()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetAllBuildingConfig,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetAllBuildingConfig, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestAvatarConfig()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetAvatarConfig,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetAvatarConfig, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestLockAvatar()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetLockAvatar,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetLockAvatar, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestSelectAvatar(int avatarId)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("aid", avatarId);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.SelectAvatar,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.SelectAvatar, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestBag()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetBagInfo,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetBagInfo, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestBagSell(int sid, int count)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("sid", sid);
        reqParams.Add("count", count);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.SellBagItem,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.SellBagItem, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestUseInBag(int sid, int count)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("sid", sid);
        reqParams.Add("count", count);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.UseBagItem,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.UseBagItem, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestHttpErrorConfig()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetHttpErrorConfig,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GetHttpErrorConfig, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }


    private void OnGetRandomNickName(int gender)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>() { { "gender", gender.ToString() } };

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetRandomNickName,
            (resultDic) =>
            {
                FWHttpTool.ConvertResult(FWHTTPRequestType.GetRandomNickName, resultDic);
            },
            FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    private void OnChangeNickName(string nickName)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>() { { "nickname", nickName }, { "uid", GetSelfUserID().ToString() } };

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.ChangeNickName,
            (resultDic) =>
            {
                FWHttpTool.ConvertResult(FWHTTPRequestType.ChangeNickName, resultDic);
            },
            FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void InitConfigUpdate()
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]InitConfigUpdate[-]");
        }

        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        string version = string.Empty;
        string platform = string.Empty;
        version = MSDKHelper.Instance.getVersionCode();
        platform = "Android";//UNITY_ANDROID
        reqParams.Add("version", version);
        reqParams.Add("platform", platform);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetConfigurationsVersion, (Dictionary<string, object> resultDic) =>
        {
            if (!resultDic.ContainsKey("Error"))
            {
                newVersion = FWHttpTool.Convert_GetConfigurationsVersion(resultDic);
                StartCoroutine("UpdateAllConfigurationsCoroutine");
            }
        }, FWHTTPRequestMethod.Post, reqParams);
    }

    private IEnumerator UpdateAllConfigurationsCoroutine()
    {
        List<string> updateList = ConfigurationManager.Instance.GetConfigsNeedUpdate(newVersion);
        byte[] flags = new byte[15];

        if (updateList != null && updateList.Count != 0)
        {
            bool hasError = false;

            if (updateList.Contains("barracks") || updateList.Contains("smithy") || updateList.Contains("turret"))
            {
                flags[10] = 1;

                FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetAllBuildingConfig, (Dictionary<string, object> result) =>
                {
                    if (result.ContainsKey("Error"))
                    {
                        hasError = true;
                    }
                    else
                    {
                        FWHttpTool.ConvertResult(FWHTTPRequestType.GetAllBuildingConfig, result);
                        flags[10] = 0;
                    }
                }, FWHTTPRequestMethod.Post);
            }

            foreach (string configType in updateList)
            {
                switch (configType)
                {
                    case "pet":
                        flags[14] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetPetConfig, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetPetConfig, result);
                                flags[14] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "achievement":
                        flags[13] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.RequestAchievementConfig, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.RequestAchievementConfig, result);
                                flags[13] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "symbol":
                        flags[12] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetRuneConfig, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetRuneConfig, result);
                                flags[12] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "team_mode_map":
                        flags[11] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetTeamModeConfig, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetTeamModeConfig, result);
                                flags[11] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "props":
                        flags[9] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetAllMaterialConfiguration, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetAllMaterialConfiguration, result);
                                flags[9] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "avatar":
                        flags[8] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetAvatarConfig, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetAvatarConfig, result);
                                flags[8] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "error_code":
                        flags[3] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetHttpErrorConfig, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetHttpErrorConfig, result);
                                flags[3] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "invite_amount":
                        flags[2] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetInviteQQFriendRewardConfig, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetInviteQQFriendRewardConfig, result);
                                flags[2] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "send_power":
                        flags[1] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetSendPowerAwardRule, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetSendPowerAwardRule, result);
                                flags[1] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;

                    case "first_point":
                        flags[0] = 1;
                        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetPointFirstAwardRule, (Dictionary<string, object> result) =>
                        {
                            if (result.ContainsKey("Error"))
                            {
                                hasError = true;
                            }
                            else
                            {
                                FWHttpTool.ConvertResult(FWHTTPRequestType.GetPointFirstAwardRule, result);
                                flags[0] = 0;
                            }
                        }, FWHTTPRequestMethod.Post);
                        break;
                }
            }

            while (true)
            {
                if (hasError)
                {
                    StopCoroutine("UpdateAllConfigurationsCoroutine");
                    ConfigurationManager.Instance.SaveConfiguration(newVersion);
                    OnConfigGetInfoComplete(false);
                    break;
                }
                else
                {
                    bool completed = true;
                    foreach (byte flag in flags.Where(t => t != 0))
                    {
                        completed = false;
                        yield return null;
                    }

                    if (completed)
                    {
                        StopCoroutine("UpdateAllConfigurationsCoroutine");
                        ConfigurationManager.Instance.SaveConfiguration(newVersion);
                        OnConfigGetInfoComplete(true);
                        break;
                    }
                }
            }
        }
        else
        {
            StopCoroutine("UpdateAllConfigurationsCoroutine");
            ConfigurationManager.Instance.SaveConfiguration(newVersion);
            OnConfigGetInfoComplete(true);
        }
    }

    void RequestMSDKAuthorize(FWUIBindType type)
    {
        MSDKHelper.Instance.authorize((PlatformType)type);
    }

    void RequestMSDKUserInfo(FWUIBindType type)
    {
        MSDKHelper.Instance.getUserInfo((PlatformType)type);
    }

    void RequestMSDKUserList(FWUIBindType type)
    {
        MSDKHelper.Instance.getGameFriendsInfo((PlatformType)type);
    }

    void OnRequestGetActive()
    {
        //请求服务器活动信息，返回可以领取的活动信息
        Dictionary<string, object> dicParameter = new Dictionary<string, object>();
        dicParameter.Add("uid", GetSelfUserID());
        dicParameter.Add("is_opened_main", 0);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetActive, (Dictionary<string, object> result) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.GetActive, result);
        }, FWHTTPRequestMethod.Post, dicParameter, RandomStringGenerator.GetRandomString(9));
    }

    void ReceiveAcitveReward(int activeID, int amount)
    {
        Dictionary<string, object> dicParameter = new Dictionary<string, object>();
        dicParameter["uid"] = GetSelfUserID();
        dicParameter["aid"] = activeID;
        dicParameter["amount"] = amount;
        FWUserManager.GetInstance().GetQQExtendInfo(ref dicParameter);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.ReceiveActiveReward, (Dictionary<string, object> result) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.ReceiveActiveReward, result);
        }, FWHTTPRequestMethod.Post, dicParameter, RandomStringGenerator.GetRandomString(9));
    }

    void onQQLogout(PlatformType type)
    {
        FWNewbieGuideManager.Instance.ClearLocalStatus();
        FWNewbieGuideManager.Instance.ClearAllGuide();

        bool bLogoutTrue = MSDKHelper.Instance.logout(type);
        if (bLogoutTrue)
        {
            //PVE数据清空
            PVELevelsData.ClearPveDatas();
            FWUserManager.GetInstance().ClearMyUserInfoCache();//清空用户数据
            Messenger.Broadcast(FWEventType.G2U_QQLogout);
            DisconnectNetWork();

            _clientState = ClientGameState.Starting;
            _bLogout = true;
        }

        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]onQQLogout:MSDKHelper.Instance.logout(type):" + bLogoutTrue.ToString() + "[-]");
        }
    }

    void OnQQTest()
    {
        OnMSDKGetInfoComplete(true);
    }

    void OnRequestGetSendPowerRewardConfig()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetSendPowerAwardRule, (Dictionary<string, object> result) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.GetSendPowerAwardRule, result);
        }, FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnRequestGetInviteQQConfig()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetInviteQQFriendRewardConfig, (Dictionary<string, object> result) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.GetInviteQQFriendRewardConfig, result);
        }, FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnReportInviteQQFriend(int count)
    {
        Dictionary<string, object> dicParameter = new Dictionary<string, object>();
        dicParameter["uid"] = GetSelfUserID();
        dicParameter["count"] = count;

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.ReportInviteQQFriend, (Dictionary<string, object> result) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.ReportInviteQQFriend, result);
        }, FWHTTPRequestMethod.Post, dicParameter, RandomStringGenerator.GetRandomString(9));
    }

    void OnReciveInviteQQReward(int amount)
    {
        Dictionary<string, object> dicParameter = new Dictionary<string, object>();
        dicParameter["uid"] = GetSelfUserID();
        dicParameter["amount"] = amount;
        FWUserManager.GetInstance().GetQQExtendInfo(ref dicParameter);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.ReceiveInviteQQFriendReward, (Dictionary<string, object> result) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.ReceiveInviteQQFriendReward, result);
        }, FWHTTPRequestMethod.Post, dicParameter, RandomStringGenerator.GetRandomString(9));
    }

    void OnGetBalance()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        FWUserManager.GetInstance().GetQQExtendInfo(ref reqParams);

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetBalance,
                                              (resultDic) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.GetBalance, resultDic);
        },
        FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnExtendGameCurrency(int amt)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        FWUserManager.GetInstance().GetQQExtendInfo(ref reqParams);
        reqParams["amt"] = amt.ToString();

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.Expend_Game_Currency,
                                              (resultDic) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.Expend_Game_Currency, resultDic);
        },
        FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnCancelExtendGameCurrency(int amt, string billno)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        FWUserManager.GetInstance().GetQQExtendInfo(ref reqParams);
        reqParams["amt"] = amt.ToString();
        reqParams["billno"] = billno;
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.Cancel_Expend_Game_Currency,
                                              (resultDic) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.Cancel_Expend_Game_Currency, resultDic);
        },
        FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void OnPresentTimes(int presentTimes)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        FWUserManager.GetInstance().GetQQExtendInfo(ref reqParams);
        reqParams["presenttimes"] = presentTimes.ToString();
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.Present_Times,
                                              (resultDic) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.Present_Times, resultDic);
        },
        FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    void UpdateUserShadow()
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        FWUserManager.GetInstance().GetQQExtendInfo(ref reqParams);
        reqParams["platform"] = "TX";

        FWHttpController.Instance.SendRequest(FWHTTPRequestType.UpdateUserShadow,
                                              (resultDic) =>
        {
            FWHttpTool.ConvertResult(FWHTTPRequestType.UpdateUserShadow, resultDic);
        },
        FWHTTPRequestMethod.Post, reqParams, RandomStringGenerator.GetRandomString(9));
    }

    /////////////////////////////////////////////////////////////

    private string _loginToken;
    private int _userId;
    private UINotifyJoinGame notifyJoinGameMsgCache_;

    void LoginGate()
    {
        if (StaticConfigure.TestCrash)
        {
            OutPutLog.LogScreen("[FF0000]LoginGate[-]");
        }
        Logs.Log(this, "LoginGate", LogLevel.NORMAL);
        FWNetworkManager.GetInstance().LoginServer(_loginToken);
    }

    private void OnRequestUserStates(int userId, List<int> list)
    {
        FWNetworkManager.GetInstance().RequestUserStates(userId, list);
    }

    void OnServerReplyMessage(ReplyMessage msg)
    {
        if (null == msg)
        {
            return;
        }

        if (msg.errorNo == 14)
        {
            if (!PVEManager.IsNull())
            {
                PVEManager.Instance.GetFsm().ChangeState(PVEManager_StateDestroy.Instance);
            }

            GameObject gameObj = GameObject.Find("PVPManager");
            if (gameObj != null)
            {
                gameObj.GetComponent<PVPManager>().LeaveGameSense(FWUIGameTeamMode.TM1VN, true);
                DestroyPVPGameObj();
                if (FWNetworkManager.GetInstance() != null)
                {
                    FWNetworkManager.GetInstance().UserExitGame();
                }
            }

            onQQLogout((PlatformType)FWUserManager.GetInstance().bindType);
            GameObject win = GameObject.Find("GameOfflineConfirmwindow");
            if (win != null)
            {
                DestroyImmediate(win);
                win = null;
            }
            if (win == null)
            {
                GameObject window = (GameObject)Instantiate(Resources.Load("UI/Game/GameOfflineConfirmwindow"));
                window.AddComponent<GameOfflineConfirmwindow>();
                window.transform.parent = UIManager.GetInstance().GetUIRoot().transform;
                window.transform.localScale = Vector3.one;
                window.transform.localPosition = Vector3.zero;
                window.name = "GameOfflineConfirmwindow";

                window.GetComponent<GameOfflineConfirmwindow>().Show(() =>
                        {
                            Destroy(window);
                        });
            }
        }
        else
        {
            Messenger.Broadcast<ReplyMessage>(FWEventType.G2U_ReplyMessage, msg);
            Logs.Log(this, "OnRespondJoinGame ErrorID:" + msg.errorNo.ToString() + " Msg:" + msg.describeString, LogLevel.NORMAL);
        }
    }

    void OnServerReplyLogin(ReplyMessage msg)
    {
        if (null == msg)
        {
            return;
        }

        if (msg.errorNo == 0)
        {
            OnProtoBufLoginGateComplete(true);
        }
        else
        {
            if (msg.errorNo == 5)
            {
                Invoke("ConnectNetWork", 2.5f);
            }

            if (msg.errorNo == 12)
            {
                OnRequestLoginToken(_userId, "ReLogin");
            }
        }

        Logs.Log(this, "OnServerReplyLogin ErrorID:" + msg.errorNo.ToString() + " Msg:" + msg.describeString, LogLevel.NORMAL);
    }

    void OnRespondCreatGame(ReplyMessage msg)
    {
        Messenger.Broadcast<ReplyMessage>(FWEventType.G2U_RespondCreateGame, msg);
        Logs.Log(this, "OnRespondCreatGame ErrorID:" + msg.errorNo.ToString() + " Msg:" + msg.describeString, LogLevel.NORMAL);
    }

    void OnRespondJoinGame(ReplyMessage msg)
    {
        Messenger.Broadcast<ReplyMessage>(FWEventType.G2U_RespondJoinGame, msg);
        Logs.Log(this, "OnRespondJoinGame ErrorID:" + msg.errorNo.ToString() + " Msg:" + msg.describeString, LogLevel.NORMAL);
    }

    void OnRespondInviteGame(ReplyMessage msg)
    {
        Messenger.Broadcast<ReplyMessage>(FWEventType.G2U_RespondInviteGame, msg);
        Logs.Log(this, "OnRespondInviteGame ErrorID:" + msg.errorNo.ToString() + " Msg:" + msg.describeString, LogLevel.NORMAL);
    }

    void OnRefreshPlayingUserInfo(List<UserInformation> listInfo)
    {
        Messenger.Broadcast<List<UserInformation>>(FWEventType.G2U_UpdateGameUserInfo, listInfo);
    }

    void CreateGame(FWUIGameTeamMode teamMode, FWUIGameMode mode)
    {
        Logs.Log(this, "CreatePVPGame:" + teamMode.ToString() + " mode:" + mode.ToString(), LogLevel.NORMAL);
        if (FWUserManager.GetInstance().HasValidUserData() && FWNetworkManager.GetInstance() != null)
        {
            Logs.Log(this, "FWUserManager.GetInstance().HasValidUserData() && FWNetworkManager.GetInstance() != null", LogLevel.NORMAL);
            FWNetworkManager.GetInstance().CreateGame(mode, teamMode);

            DestroyPVPGameObj();
            Logs.Log(this, "匹配游戏开始", LogLevel.NORMAL);
        }
    }

    void OnStartGame(int userId, long gameSessionId, int mapId, long startTime, FWUIGameMode gameMode, FWUIGameTeamMode teamMode, List<UserInformation> listUser, int AILevel)
    {
        Dictionary<string, object> reqParams = new Dictionary<string, object>();
        reqParams.Add("uid", GetSelfUserID());
        reqParams.Add("type", "pvp");
        reqParams.Add("game_mode", gameMode.ToString().ToLower());
        if (teamMode == FWUIGameTeamMode.TM1V1)
        {
            reqParams.Add("team_mode", "1v1");
        }
        if (teamMode == FWUIGameTeamMode.TM1VN)
        {
            reqParams.Add("team_mode", "1vn");
        }
        if (teamMode == FWUIGameTeamMode.TM2V2)
        {
            reqParams.Add("team_mode", "2v2");
        }
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GameStart,
         (resultDic) =>
         {
             FWHttpTool.ConvertResult(FWHTTPRequestType.GameStart, resultDic);
         },
         FWHTTPRequestMethod.Post, reqParams, "rt");

        Messenger.Broadcast(FWEventType.G2U_OnCreateGameSuccess);
        CreatePVPGame(userId, gameSessionId, mapId, startTime, gameMode, teamMode, listUser, AILevel);
    }

    void CancelCreatingGame()
    {
        FWNetworkManager.GetInstance().CancelCreatingGame();
    }

    void OnCancelCreateGame(UICancelCreateGame cancel)
    {
        Messenger.Broadcast<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, cancel);
    }

    void CheckPVPGameResult()
    {
        FWNetworkManager.GetInstance().CheckPVPGameResult();
    }

    void OnGameOver(long startTime, long endTime, List<FWUIGameResultItem> listResult)
    {
        Messenger.Broadcast<long, long, List<FWUIGameResultItem>>(FWEventType.G2U_GameOver, startTime, endTime, listResult);
    }

    void InviteFriendGame(FWUIGameTeamMode teamMode, FWUIGameMode mode, List<int> friendList)
    {
        FWNetworkManager.GetInstance().InviteGame(friendList, mode, teamMode);
    }

    void JoinGame(long gameSessionId, JoinGameType joinType, int inviteUserId)
    {
        FWNetworkManager.GetInstance().JoinGame(gameSessionId, joinType, inviteUserId);
    }

    void OnNotifyJoinGame(UINotifyJoinGame notifyMsg)
    {
        bool queued = false;
        GameObject gameObject = _managerObj;
        if (gameObject != null)
        {
            WarManager warManager = gameObject.GetComponent<WarManager>();
            if (warManager != null && warManager.GetGameState() == FWUIGameState.Ending
                && notifyMsg.type == NotifyJoinGameType.Invite)
            {
                queued = true;
                notifyJoinGameMsgCache_ = notifyMsg;
                Invoke("checkNotifyJoinGameMsgCache", 10f);
            }
        }

        if (!queued)
        {
            Messenger.Broadcast<UINotifyJoinGame>(FWEventType.G2U_NotifyJoinGame, notifyMsg);
        }
    }

    private void checkNotifyJoinGameMsgCache()
    {
        if (notifyJoinGameMsgCache_ != null)
        {
            Messenger.Broadcast<long, JoinGameType, int>(FWEventType.U2G_JoinGame, notifyJoinGameMsgCache_.gameSessionId, JoinGameType.Refuse, notifyJoinGameMsgCache_.createUserId);
            notifyJoinGameMsgCache_ = null;
        }
    }

    public void handleNotifyJoinGameMsgCache()
    {
        if (notifyJoinGameMsgCache_ != null)
        {
            CancelInvoke("checkNotifyJoinGameMsgCache");
            Messenger.Broadcast<UINotifyJoinGame>(FWEventType.G2U_NotifyJoinGame, notifyJoinGameMsgCache_);
            notifyJoinGameMsgCache_ = null;
        }
    }

    void OnUserDisconnected(int userId, int mainClientUserId)
    {
        Messenger.Broadcast<int, int>(FWEventType.G2U_UserDisconnected, userId, mainClientUserId);
    }

    void UserSurrender()
    {
        FWNetworkManager.GetInstance().UserSurrender();
    }

    void OnUserSurrender(int userId, int mainClientUserId)
    {
        Messenger.Broadcast<int, int>(FWEventType.G2U_UserSurrender, userId, mainClientUserId);
    }

    void UserExitGame()
    {
        FWNetworkManager.GetInstance().UserExitGame();
    }

    void OnUserExitGame(int userId, int mainClientUserId)
    {
        Messenger.Broadcast<int, int>(FWEventType.G2U_UserExitGame, userId, mainClientUserId);
    }

    void TowerUpgrade(int towerId, FWUITowerLevel level, BasicTower syncTower = null)
    {
        FWNetworkManager.GetInstance().TowerUpgrade(towerId, level, syncTower, TowerUpgradeAnimationState.PVP_Start);
    }

    void OnTowerUpgrade(int towerId, int occurrenceTime, FWUITowerLevel level, TowerUpgradeAnimationState state)
    {
        Messenger.Broadcast<int, int, FWUITowerLevel, TowerUpgradeAnimationState>(FWEventType.G2U_TowerUpgrade, towerId, occurrenceTime, level, state);
    }

    void TowerChangeType(int towerId, FWUITowerType type, BasicTower syncTower = null)
    {
        FWNetworkManager.GetInstance().TowerChangeType(towerId, type, syncTower, TowerChangeTypeAnimationState.PVP_Start); ;
    }

    void OnTowerChangeType(int towerId, int occurrenceTime, FWUITowerType type, TowerChangeTypeAnimationState state)
    {
        Messenger.Broadcast<int, int, FWUITowerType, TowerChangeTypeAnimationState>(FWEventType.G2U_TowerChangeType, towerId, occurrenceTime, type, state);
    }

    void TowerAttack(int towerId, List<BasicArmy> listArmy, BasicTower syncTower = null)
    {
        FWNetworkManager.GetInstance().TowerAttack(towerId, listArmy, syncTower);
    }

    void OnTowerAttack(int towerId, int occurrenceTime, List<BasicArmy> listArmy)
    {
        Messenger.Broadcast<int, int, List<BasicArmy>>(FWEventType.G2U_TowerAttack, towerId, occurrenceTime, listArmy);
    }

    void TowerDispatch(int towerId, List<FWUIDispatchInfo> listDispatchInfo, BasicTower syncTower = null)
    {
        FWNetworkManager.GetInstance().TowerDispatchArmy(towerId, listDispatchInfo, syncTower);
    }

    void OnTowerDispatch(int occurrenceTime, List<FWUIDispatchInfo> listDispatchInfo)
    {
        Messenger.Broadcast<int, List<FWUIDispatchInfo>>(FWEventType.G2U_TowerDispatchArmy, occurrenceTime, listDispatchInfo);
    }

    void TowerSyncAll(BasicTower tower)
    {
        FWNetworkManager.GetInstance().TowerSync(tower);
    }

    void OnTowerSyncAll(int towerId, int occurrenceTime, FWUITowerType type, FWUITowerLevel level, FWUIFactionColor faction, int soldierCount)
    {
        Messenger.Broadcast<int, int, FWUITowerType, FWUITowerLevel, FWUIFactionColor, int>(FWEventType.G2U_TowerSync, towerId, occurrenceTime, type, level, faction, soldierCount);
    }

    void OnRuneStartRefresh(int countDown)
    {
        Messenger.Broadcast<int>(FWEventType.G2U_RuneStartRefresh, countDown);
    }

    void OnRuneProduction(int runeType)
    {
        Messenger.Broadcast<int>(FWEventType.G2U_RuneProduction, runeType);
    }

    void OnRuneGet(int countDown, int runeType, int targetUserId)
    {
        Messenger.Broadcast<int, int, int>(FWEventType.G2U_RuneGet, countDown, runeType, targetUserId);
    }

    void OnPetRefreshFury(List<FWUIPetFury> listFury)
    {
        Messenger.Broadcast<List<FWUIPetFury>>(FWEventType.G2U_PetRefreshFury, listFury);
    }

    void OnPetReleaseSkill(FWUIPetSkillResult result)
    {
        Messenger.Broadcast<FWUIPetSkillResult>(FWEventType.G2U_PetReleaseSkill, result);
    }

    void CreatePVPGame(int userId, long gameSessionId, int mapId, long startTime, FWUIGameMode gameMode, FWUIGameTeamMode teamMode, List<UserInformation> listUser, int AILevel)
    {
        if (_managerObj == null)
        {
            _managerObj = new GameObject("PVPManager");
            _managerObj.AddComponent<PVPManager>();
        }

        startTime = System.Math.Max(0L, startTime);
        _managerObj.GetComponent<PVPManager>().CreateGame(userId, gameSessionId, mapId, startTime, gameMode, teamMode, listUser, AILevel);
    }

    void DestroyPVPGameObj()
    {
        if (_managerObj != null)
        {
            WarManager warManager = _managerObj.GetComponent<WarManager>();
            if (warManager != null)
            {
                warManager.DestroySelf();
                Destroy(_managerObj.GetComponent<WarManager>());
            }

            Destroy(_managerObj);
            _managerObj = null;
        }
    }

    private static int TryParseInt(string str)
    {
        int value;
        int.TryParse(str, out value);
        return value;
    }

    void HandleLogicNetWorkTask(NetWorkHttpError error)
    {
        if (_clientState == ClientGameState.Starting)
        {
            return;
        }

        LogicNetWorkTask_Type taskType = (LogicNetWorkTask_Type)TryParseInt(error.strTaskId);
        if ((int)taskType < 100)
        {
            return;
        }

        switch (taskType)
        {
            case LogicNetWorkTask_Type.PVP_Buy_Buffer:
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, error);
                Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);
                break;
        }
    }

    public enum AchievementAwardType
    {
        AchievementAward_None = 0,
        AchievementAward_Summary = 1,
        AchievementAward_PVE = 2,
        AchievementAward_PVP = 3,
    }

    public enum AchievementType
    {
        Achievement_None = 0,
        Achievement_ALL = 1,
        Achievement_SUMMARY = 2,
        Achievement_PVE = 3,
        Achievement_PVP = 4,
    }
}
