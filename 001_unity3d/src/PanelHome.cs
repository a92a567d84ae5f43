/*
 * Runs the home screen as a hierarchical state machine. Each nested state class owns one middle
 * page: it builds the page from a Resources prefab on enter or on a deferred message, and on exit
 * it destroys the page and removes the mask layer it showed. Button clicks and Messenger events
 * become StateMachineMessage values sent through processMsg, and Root maps most of them to
 * transitions. Server requests go out as Messenger broadcasts. While a reply is awaited, a
 * temporary network state is grafted under the current state and removed once the reply arrives.
 * Top-bar labels, badges, power countdowns and purchase fly-in animations are refreshed from user,
 * bag, pet and lottery data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.xd.FieldWarsEnterprise.msdk.unity3d;


/// <summary>
/// Derives from StateMachine. The nested state objects call back into its transitionTo,
/// deferMessage, processMsg and getCurrentState, and they read PanelHome's private fields directly
/// because nested classes may do so.
/// </summary>
public class PanelHome : StateMachine
{
    /// <summary>
    /// Each state has one instance, created in initStates and linked into a parent tree in
    /// initStatemachine. Checks such as getCurrentState() == homeStateNetWork_ compare against
    /// these exact references.
    /// </summary>
    private PanelHome.HomeStateRoot homeStateRoot_;
    private PanelHome.HomeStatePvP homeStatePvP_;
    private PanelHome.HomeStatePvE homeStatePvE_;
    private PanelHome.HomeStateIdle homeStateIdle_;
    private PanelHome.HomeStateBattleEntrance homeStateBattleEntrance_;
    private PanelHome.HomeStateShop homeStateShop_;
    private PanelHome.HomeStateFriend homeStateFriend_;
    private PanelHome.HomeStateTask homeStateTask_;
    private PanelHome.HomeStatePack homeStatePack_;
    private PanelHome.HomeStateBuilding homeStateBuilding_;
    private PanelHome.HomeStateActivity homeStateActivity_;
    private PanelHome.HomeStateMail homeStateMail_;
    private PanelHome.HomeStatePvEBigMap homeStatePvEBigMap_;
    private PanelHome.HomeStatePvEShop homeStatePvEShop_;
    private PanelHome.HomeStateAchievement homeStateAchievement_;
    private PanelHome.HomeStatePlayerInfo homeStatePlayerInfo_;
    private PanelHome.HomeStateLadderLevelInfo homeStateLadderLevel_;
    private PanelHome.HomeStateFightStrengthInfo homeStateFightStrength_;
    /// <summary>
    /// This state is not part of the fixed tree. It is added under whatever state is current when a
    /// request starts and removed when the reply arrives, so its waiting layer appears over
    /// whichever page was open.
    /// </summary>
    private PanelHome.HomeStateNetWork homeStateNetWork_;
    private PanelHome.HomeStatePowerShop homeStatePowerShop_;
    private PanelHome.HomeStatePvEPowerShop homeStatePvEPowerShop_;

    private PanelHome.HomeStatePet homeStatePet;

    private PanelHome.HomeStateLottery homeStateLottery;

    /// <summary>
    /// Read once by HomeStateRoot.showInitLayer when Start sends Msg_Init. A value set through the
    /// initialState property after Start has run has no effect on the first page.
    /// </summary>
    private HomePanelState initialState_;
    /// <summary>
    /// Holds the tab the PvP page opens on. openPVPMainPanel stores it before the network wait,
    /// HomeStatePvP.enter reads it, and HomeStatePvP.exit resets it to STATE_RANK.
    /// </summary>
    private PvPPanelState initialPvPState_;

    /// <summary>
    /// These four flags gate opening PvP. openPVPMainPanel clears all of them and fires four
    /// requests, each reply handler sets its own flag, and preparedIntoPVPStatus needs all four.
    /// For example, if the global rank, friend rank and friends list have arrived but the buffer
    /// shop list has not, the machine stays in the network state.
    /// </summary>
    private bool globalRankDataPrepared_;
    private bool friendRankDataPrepared_;
    private bool friendUserDataPrepared_;
    private bool buffferDataPrepared_;

    private GameObject tipsView_;

    /// <summary>
    /// Registered with FWPetLogic in attachU2UMessengerListeners. Its UpdateTimeCallBack feeds
    /// OnPetDataRespond, and HomeStateRoot.exit removes it from FWPetLogic.
    /// </summary>
    private UIPetObverser petDataObverser;

    /// <summary>
    /// Holds whichever middle page the active state built. Each state overwrites it when it builds
    /// its page and destroys it on exit. The shop, PvE shop and friend states first check the
    /// GameObject name, so they only destroy a page they created.
    /// </summary>
    public GameObject panelMiddle_;
    /// <summary>
    /// These scene references are assigned in the inspector. Start rescales five of the buttons,
    /// and registerUIEventListener attaches click handlers to the button objects, so all of them
    /// are read as soon as Start runs.
    /// </summary>
    public GameObject buttonShop_;
    public GameObject buttonFriend_;
    public GameObject buttonMail_;
    public GameObject buttonActivity_;
    public GameObject buttonPack_;
    public GameObject buttonCamp_;
    public GameObject buttonDailyTask_;
    public GameObject buttonStrengthTips_;
    public GameObject labelStrength_;
    public GameObject buttonAddStrength_;
    public GameObject buttonCoinTips_;
    public GameObject labelCoin_;
    public GameObject buttonAddCoin_;
    public GameObject buttonDiamondTips_;
    public GameObject labelDiamond_;
    public GameObject buttonAddDiamond_;
    public GameObject labelPlayerName_;
    public GameObject spriteAvatar_;
    public GameObject panelTop_;
    public GameObject panelBottom_;
    public GameObject panelRight_;
    public GameObject buttonAvatar_;
    /// <summary>
    /// updateStrengthCD or updateUnlimitedStrengthCD rewrites this text every second. updatePowerCD
    /// toggles its background, labelStrengthCDBkg_.
    /// </summary>
    public GameObject labelStrengthCD_;
    public GameObject labelStrengthCDBkg_;
    public GameObject panelBattleEntrance_;
    public GameObject widgetBattleEntrance_;
    public GameObject buttonPVE_;
    public GameObject buttonPVP_;
    public GameObject buttonAchievement_;
    public GameObject spriteLadderLevel_;
    public GameObject spriteFightStrength_;
    public GameObject labelPvEProgress_;
    public GameObject labelPvPProgress_;
    public GameObject spriteSky_;
    /// <summary>
    /// Each of these badges has a child named countLabel. updateUnreadMailCount and
    /// updateUncompleteTaskCount activate the badge with the count, or hide it when the count is
    /// zero or below.
    /// </summary>
    public GameObject spriteMailNotify;
    public GameObject spriteTaskNotify;

    /// <summary>
    /// OnPetDataRespond activates this badge when at least one pet can unlock a passive skill or
    /// can be fed.
    /// </summary>
    public GameObject spritePetNotify;
    public GameObject buttonPet;
    /// <summary>
    /// HomeStateBattleEntrance.enter swaps this egg sprite's art according to the pet countdown,
    /// and onButtonPetClicked shakes it while the pet is still locked.
    /// </summary>
    public GameObject petEgg;

    public GameObject buttonLottery;
    /// <summary>
    /// OnLotteryCanKind_1Free shows this badge when the lottery countdown it receives is zero or
    /// below.
    /// </summary>
    public GameObject LotteryNotify;

    #region StateMachine Actions

    /// <summary>
    /// The order matters. Buttons are rescaled and click handlers bound first, then the state tree
    /// is built and started, and only then does showFirstView send Msg_Init to Root. The balance,
    /// DT and bag requests go out after that; their reply listeners were already attached in
    /// OnEnable, which Unity calls before Start.
    /// </summary>
    void Start()
    {
        adjustMainUIButton();

        registerUIEventListener();
        initStates();
        initStatemachine();
        showFirstView();

        //获取账户余额  
        Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);

        PlayMainPageBg();

        updateDatas();

        //请求个人武器包数据
        Messenger.Broadcast(FWEventType.U2G_RequestBag);
    }

    void adjustMainUIButton()
    {
        repositionMainUIButton(buttonLottery);
        repositionMainUIButton(buttonCamp_);
        repositionMainUIButton(buttonPet);
        repositionMainUIButton(buttonPVE_);
        repositionMainUIButton(buttonPVP_);
    }

    /// <summary>
    /// Multiplies the x and y of both local position and local scale by
    /// LoginBgAutoScale.loginBgScale and leaves z unchanged. For example, position (200, -100) and
    /// scale (1, 1) with loginBgScale (1.2, 0.9) become position (240, -90) and scale (1.2, 0.9).
    /// Calling it twice on the same object applies the factor twice.
    /// </summary>
    void repositionMainUIButton(GameObject obj)
    {
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x * LoginBgAutoScale.loginBgScale.x, obj.transform.localPosition.y * LoginBgAutoScale.loginBgScale.y, obj.transform.localPosition.z);
        obj.transform.localScale = new Vector3(obj.transform.localScale.x * LoginBgAutoScale.loginBgScale.x, obj.transform.localScale.y * LoginBgAutoScale.loginBgScale.y, obj.transform.localScale.z);
    }

    void PlayMainPageBg()
    {
        //播放主页面背景音乐
        FWViewAudioHandle.PlayMusic_MainpageBg();
    }

    void updateDatas()
    {
        Messenger.Broadcast(FWEventType.U2G_RequestDT);
    }

    void Update()
    {
    }

    /// <summary>
    /// Messenger listeners are added here and removed in OnDisable with the same event types and
    /// handlers, so a disabled panel receives none of these broadcasts. Because Unity runs OnEnable
    /// before Start, the replies to Start's broadcasts already have listeners.
    /// </summary>
    void OnEnable()
    {
        attachU2UMessengerListeners();
        attachG2UMessengerListeners();
        attachM2UMessengerListeners();
    }

    void OnDisable()
    {
        detachU2UMessengerListeners();
        detachG2UMessengerListeners();
        detachM2UMessengerListeners();
    }

    /// <summary>
    /// CancelInvoke with no arguments stops every pending Invoke on this component, including the
    /// one-second power timers started by updatePowerCD.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
    }

    #region Attach and Detach Messenger Listeners

    /// <summary>
    /// Most page-close events share onMiddlePanelClose, which sends Msg_CloseMiddleLayer into the
    /// machine. Bag and build-growth replies are also caught here, so CheckAnybuildCanOperation
    /// runs after whichever of the two arrives last.
    /// </summary>
    void attachU2UMessengerListeners()
    {
        Messenger.AddListener(FWEventType.U2U_RemoveLotteryPage, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemovePetPage, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveMarketPage, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveMailPage, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveAchievementPage, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveCampPage, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveMissionPanel, onMiddlePanelClose);
        Messenger.AddListener<PvPPanelState>(FWEventType.U2U_LocalShowPVPPanel, openPVPMainPanel);
        Messenger.AddListener(FWEventType.U2U_LocalClosePVPPanel, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_LocalShowPVEPanel, openPVEMainPanel);
        Messenger.AddListener(FWEventType.U2U_RemovePackagePage, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveActivePanel, onMiddlePanelClose);
        Messenger.AddListener<int, string>(FWEventType.U2U_JoinGame, joinGame);
        Messenger.AddListener(FWEventType.U2U_RemoveAvatarPanel, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveLadderLevelInfoPanel, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveFightStrengthInfoPanel, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_RemoveFriendPanel, onMiddlePanelClose);
        Messenger.AddListener(FWEventType.U2U_PVELayerClosed, onPVELayerClosed);
        Messenger.AddListener(FWEventType.U2U_OpenAchievementPanelFromPVE, openAchievementPanelFromPve);
        Messenger.AddListener<int>(FWEventType.U2U_RefreshMissionUnCompleteCount, updateUncompleteTaskCount);
        Messenger.AddListener(FWEventType.U2U_closePowerShopPanel, onMiddlePanelClose);
        Messenger.AddListener<bool>(FWEventType.U2U_RefreshHomeBuildNotify, RefreshBuildNotify);
        Messenger.AddListener<UIPackageBag>(FWEventType.G2U_RespondBag, BagDataCallBack);
        Messenger.AddListener<NetWorkHttpError,BuildGrowthData>(FWEventType.G2U_RespondBuildGrowth,BuildGrowthsDataCallBack);

        Messenger.AddListener<UIPropsType, Vector3>(FWEventType.U2U_DoGoldPurchaseAnimation, doGoldPurchaseAnimation);
        Messenger.AddListener<int, Vector3>(FWEventType.U2U_DoPowerPurchaseAnimation, doPowerPurchaseAnimation);

        // A fresh observer is created on each enable and handed to FWPetLogic before its time
        // callback is hooked. Its removal from FWPetLogic happens in HomeStateRoot.exit, not in
        // the detach method below.
        petDataObverser = new UIPetObverser();
        FWPetLogic.Instance.AddObserver(petDataObverser);
        petDataObverser.UpdateTimeCallBack += OnPetDataRespond;

        // Each enable asks the lottery logic for rewards and costs and subscribes
        // OnLotteryCanKind_1Free to its countdown. Neither call has a counterpart in
        // detachU2UMessengerListeners.
        FWLotteryLogic.Instance.RequestRewardsAndCost();

        FWLotteryLogic.Instance.OnWishKind_1_TimeUpdate += OnLotteryCanKind_1Free;

    }

    void detachU2UMessengerListeners()
    {
        Messenger.RemoveListener(FWEventType.U2U_RemoveLotteryPage, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemovePetPage, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveMarketPage, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveMailPage, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveAchievementPage, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveCampPage, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveMissionPanel, onMiddlePanelClose);
        Messenger.RemoveListener<PvPPanelState>(FWEventType.U2U_LocalShowPVPPanel, openPVPMainPanel);
        Messenger.RemoveListener(FWEventType.U2U_LocalClosePVPPanel, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_LocalShowPVEPanel, openPVEMainPanel);
        Messenger.RemoveListener(FWEventType.U2U_RemovePackagePage, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveActivePanel, onMiddlePanelClose);
        Messenger.RemoveListener<int, string>(FWEventType.U2U_JoinGame, joinGame);
        Messenger.RemoveListener(FWEventType.U2U_RemoveAvatarPanel, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveLadderLevelInfoPanel, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveFightStrengthInfoPanel, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_RemoveFriendPanel, onMiddlePanelClose);
        Messenger.RemoveListener(FWEventType.U2U_PVELayerClosed, onPVELayerClosed);
        Messenger.RemoveListener(FWEventType.U2U_OpenAchievementPanelFromPVE, openAchievementPanelFromPve);
        Messenger.RemoveListener<int>(FWEventType.U2U_RefreshMissionUnCompleteCount, updateUncompleteTaskCount);
        Messenger.RemoveListener(FWEventType.U2U_closePowerShopPanel, onMiddlePanelClose);
        Messenger.RemoveListener<bool>(FWEventType.U2U_RefreshHomeBuildNotify, RefreshBuildNotify);
        Messenger.RemoveListener<UIPackageBag>(FWEventType.G2U_RespondBag, BagDataCallBack);
        Messenger.RemoveListener<NetWorkHttpError, BuildGrowthData>(FWEventType.G2U_RespondBuildGrowth, BuildGrowthsDataCallBack);

        Messenger.RemoveListener<UIPropsType, Vector3>(FWEventType.U2U_DoGoldPurchaseAnimation, doGoldPurchaseAnimation);
        Messenger.RemoveListener<int, Vector3>(FWEventType.U2U_DoPowerPurchaseAnimation, doPowerPurchaseAnimation);

    }

    /// <summary>
    /// Shows the badge when the remaining time is zero or negative and hides it while time remains.
    /// For example, 120 hides it and 0 shows it. Nothing happens if the badge object is missing.
    /// </summary>
    void OnLotteryCanKind_1Free(long time)
    {
        if (LotteryNotify != null)
        {
            LotteryNotify.gameObject.SetActive(time <= 0);
        }
    }

    /// <summary>
    /// Scans pets until one qualifies. A pet qualifies if FWPetLogic reports a self-unlockable
    /// passive skill for it, or if it has unlocked feeding slots and the cached bag holds at least
    /// one pet food. Because the loop breaks on the first qualifying pet, the badge ends up shown
    /// exactly when some pet qualifies. Null entries are skipped, an empty dictionary hides the
    /// badge, and a null dictionary or badge changes nothing.
    /// </summary>
    void OnPetDataRespond(Dictionary<int, FWPetCurrentState> pets)
    {
        if (pets != null && spritePetNotify != null)
        {
            bool canLevelUp = false;
            
            foreach (KeyValuePair<int, FWPetCurrentState> petData in pets)
            {
                if (petData.Value != null)
                {
                    bool hasPassiveSkillCanUnlock = false;
                    bool hasFoodToFeed = false;

                    hasPassiveSkillCanUnlock = FWPetLogic.Instance.HasSelfUnlockablePassiveSkill(petData.Key);

                    // Bag data comes from the cache that BagDataCallBack fills. Before the first
                    // bag reply it is null, and feeding then cannot make a pet qualify.
                    UIPackageBag bag = PackageAndBuildData.GetInstance().PackageData;
                    if (bag != null)
                    {
                        List<PackageBagItem> foodList = bag.PetFoodsBag;
                        if (foodList != null)
                        {
                            hasFoodToFeed = FWPetLogic.Instance.GetUnlockedGridCountToFeedPet(petData.Key) > 0 && foodList.Count > 0;
                        }
                    }

                    canLevelUp = hasPassiveSkillCanUnlock || hasFoodToFeed;

                    if (canLevelUp)
                    {
                        break;
                    }
                }
            }
            spritePetNotify.gameObject.SetActive(canLevelUp);
        }
    }

    /// <summary>
    /// Caches the bag in PackageAndBuildData, the store that OnPetDataRespond and the build check
    /// also read. It then retries the build check, which gets past its guard only once build growth
    /// data is cached too.
    /// </summary>
    void BagDataCallBack(UIPackageBag bag)
    {
        PackageAndBuildData.GetInstance().PackageData = bag;

        //判断军营数据是否请求了
        CheckAnybuildCanOperation();
    }

    /// <summary>
    /// The error argument is not inspected. Whatever growth data is passed is cached as is, and
    /// then the build check is retried.
    /// </summary>
    void BuildGrowthsDataCallBack(NetWorkHttpError error, BuildGrowthData data)
    {
        PackageAndBuildData.GetInstance().buildGrowthData = data;

        //判断武器包数据是否请求了
        CheckAnybuildCanOperation();
    }

    /// <summary>
    /// 检查建筑物是否有可建造主武器的
    /// </summary>
    void CheckAnybuildCanOperation()
    {
        // Returns early until both cached values are present, so the bag and growth replies may
        // arrive in either order. The result goes out as U2U_RefreshHomeBuildNotify, which this
        // class's own RefreshBuildNotify turns into the camp badge.
        if(PackageAndBuildData.GetInstance().buildGrowthData == null
            || PackageAndBuildData.GetInstance().PackageData == null)
        {
            return;
        }

        Dictionary<FWBuildIndex, Dictionary<string, object>> dic = PanelBuild.GetBuildProgress(PackageAndBuildData.GetInstance().buildGrowthData, PackageAndBuildData.GetInstance().PackageData);

        bool haveCanOperation = false;

        foreach (KeyValuePair<FWBuildIndex, Dictionary<string, object>> kv in dic)
        {
            // Any progress entry that has a can key counts toward haveCanOperation, whatever its
            // value. Only the value unlock is examined further, and only for the newbie guide.
            if(kv.Value.ContainsKey("can"))
            {
                if(kv.Value["can"].ToString() == "unlock")
                {
                    if(kv.Key.BuildType== BuildType.barracks)
                    {
                        if (kv.Key.Page == 1)
                        {
                            // Fires the build-unlock guide event only for the barracks page 1,
                            // stage 2 entry, and only while the growth data's level at
                            // data[1].stageLevels[2] for barracks is still 0.
                            if (kv.Key.StageId == 2
                                && PackageAndBuildData.GetInstance().buildGrowthData.Buildgrowthdata[BuildType.barracks].data[1].stageLevels[2] == 0)
                            {
                                FWNewbieGuideManager.Instance.HandleEvent(FWNewbieGuideEventType.buildUnclok);
                            }
                        }
                    }
                }

                haveCanOperation = true;
            }
        }

        Messenger.Broadcast(FWEventType.U2U_RefreshHomeBuildNotify, haveCanOperation);
    }



    /// <summary>
    /// These listeners receive replies from the game layer. The friends and rank handlers act only
    /// while the network state is current, and the shop-list handler acts only on replies tagged
    /// TopBar, so replies meant for other pages pass through.
    /// </summary>
    void attachG2UMessengerListeners()
    {
        Messenger.AddListener<List<FWUIUserData>>(FWEventType.G2U_RespondFriends, onFriendDataUpdate);
        Messenger.AddListener<FWUIUserData>(FWEventType.G2U_RespondUserData, onUserDataUpdated);
        Messenger.AddListener<List<int>, int>(FWEventType.G2U_RespondLockAvatar, onAvatarUpdated);
        Messenger.AddListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.G2U_RespondShopList, onShopListInfoUpdated);
        Messenger.AddListener<List<UIUserRankItem>, UIUserRankItem, string>(FWEventType.G2U_RespondRank, onRankDataUpdate);
        Messenger.AddListener<NetWorkHttpError, QQAccountBalanceData>(FWEventType.G2U_Get_Balance, onQQAccountBalanceDataUpdated);
        Messenger.AddListener<NetWorkHttpError, AchievementInfoData>(FWEventType.G2U_RespondGetAchievementInfo, onResultGetAchievementInfoData);
    }

    void detachG2UMessengerListeners()
    {
        Messenger.RemoveListener<List<FWUIUserData>>(FWEventType.G2U_RespondFriends, onFriendDataUpdate);
        Messenger.RemoveListener<FWUIUserData>(FWEventType.G2U_RespondUserData, onUserDataUpdated);
        Messenger.RemoveListener<List<int>, int>(FWEventType.G2U_RespondLockAvatar, onAvatarUpdated);
        Messenger.RemoveListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.G2U_RespondShopList, onShopListInfoUpdated);
        Messenger.RemoveListener<List<UIUserRankItem>, UIUserRankItem, string>(FWEventType.G2U_RespondRank, onRankDataUpdate);
        Messenger.RemoveListener<NetWorkHttpError, QQAccountBalanceData>(FWEventType.G2U_Get_Balance, onQQAccountBalanceDataUpdated);
        Messenger.RemoveListener<NetWorkHttpError, AchievementInfoData>(FWEventType.G2U_RespondGetAchievementInfo, onResultGetAchievementInfoData);
    }

    /// <summary>
    /// Receives the platform SDK's purchase result. On success, onQQPurchaseFinished asks for the
    /// balance again.
    /// </summary>
    void attachM2UMessengerListeners()
    {
        Messenger.AddListener<CallBackStatus, PlatformType, PurchaseInfo>(FWEventType.M2U_MSDK_Purchase, onQQPurchaseFinished);
    }

    void detachM2UMessengerListeners()
    {
        Messenger.RemoveListener<CallBackStatus, PlatformType, PurchaseInfo>(FWEventType.M2U_MSDK_Purchase, onQQPurchaseFinished);
    }

    #endregion Attach and Detach Messenger Listeners

    /// <summary>
    /// Every state receives this panel as its owner. Construction order does not matter here
    /// because nothing is linked until initStatemachine.
    /// </summary>
    void initStates()
    {
        homeStateRoot_ = new HomeStateRoot(this);
        homeStateBattleEntrance_ = new HomeStateBattleEntrance(this);
        homeStateShop_ = new HomeStateShop(this);
        homeStateFriend_ = new HomeStateFriend(this);
        homeStateTask_ = new HomeStateTask(this);
        homeStatePack_ = new HomeStatePack(this);
        homeStateBuilding_ = new HomeStateBuilding(this);
        homeStateActivity_ = new HomeStateActivity(this);
        homeStateMail_ = new HomeStateMail(this);
        homeStatePvP_ = new HomeStatePvP(this);
        homeStatePvE_ = new HomeStatePvE(this);
        homeStatePvEBigMap_ = new HomeStatePvEBigMap(this);
        homeStatePvEShop_ = new HomeStatePvEShop(this);
        homeStateAchievement_ = new HomeStateAchievement(this);
        homeStatePlayerInfo_ = new HomeStatePlayerInfo(this);
        homeStateLadderLevel_ = new HomeStateLadderLevelInfo(this);
        homeStateFightStrength_ = new HomeStateFightStrengthInfo(this);
        homeStateNetWork_ = new HomeStateNetWork(this);
        homeStatePowerShop_ = new HomeStatePowerShop(this);
        homeStatePvEPowerShop_ = new HomeStatePvEPowerShop(this);
        homeStateIdle_ = new HomeStateIdle(this);
        homeStatePet = new HomeStatePet(this);
        homeStateLottery = new HomeStateLottery(this);

    }

    /// <summary>
    /// Builds the fixed tree. PvP, PvE and Idle hang under Root; the big map and both PvE shops
    /// hang under PvE; the battle entrance and all page states hang under Idle. homeStateNetWork_
    /// is left out and attached only at runtime.
    /// </summary>
    void initStatemachine()
    {
        addState(homeStateRoot_);
        addState(homeStatePvP_, homeStateRoot_);
        addState(homeStateLottery, homeStateIdle_);
        addState(homeStatePet, homeStateIdle_);
        addState(homeStatePvE_, homeStateRoot_);
        addState(homeStatePvEBigMap_, homeStatePvE_);
        addState(homeStatePvEShop_, homeStatePvE_);
        addState(homeStatePvEPowerShop_, homeStatePvE_);
        addState(homeStateIdle_, homeStateRoot_);
        addState(homeStateBattleEntrance_, homeStateIdle_);
        addState(homeStatePowerShop_, homeStateIdle_);
        addState(homeStateShop_, homeStateIdle_);
        addState(homeStateFriend_, homeStateIdle_);
        addState(homeStateTask_, homeStateIdle_);
        addState(homeStatePack_, homeStateIdle_);
        addState(homeStateBuilding_, homeStateIdle_);
        addState(homeStateActivity_, homeStateIdle_);
        addState(homeStateMail_, homeStateIdle_);
        addState(homeStateAchievement_, homeStateIdle_);
        addState(homeStatePlayerInfo_, homeStateIdle_);
        addState(homeStateLadderLevel_, homeStateIdle_);
        addState(homeStateFightStrength_, homeStateIdle_);
 
        // Root is the initial state, and start() runs after the whole fixed tree has been added.
        setInitialState(homeStateRoot_);
        start();
    }

    /// <summary>
    /// Calls the StateMachine's clear() first and then destroys this panel's GameObject through
    /// NGUITools.
    /// </summary>
    public void clearAndDestroySelf()
    {
        clear();
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// Root handles Msg_Init. It fills the top bar, requests fresh user data and opens the page
    /// chosen through initialState_.
    /// </summary>
    void showFirstView()
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_Init));
    }

    /// <summary>
    /// Each onClick is assigned with =, not +=, so registering again replaces a handler rather than
    /// adding a second one. The strength, coin and diamond tip buttons get empty handlers.
    /// </summary>
    void registerUIEventListener()
    {
        UIEventListener.Get(buttonShop_).onClick = onButtonShopClicked;
        UIEventListener.Get(buttonFriend_).onClick = onButtonFriendClicked;
        UIEventListener.Get(buttonMail_).onClick = onButtonMailClicked;
        UIEventListener.Get(buttonActivity_).onClick = onButtonActivityClicked;
        UIEventListener.Get(buttonCamp_).onClick = onButtonCampClicked;
        UIEventListener.Get(buttonDailyTask_).onClick = onButtonDailyTaskClicked;
        UIEventListener.Get(buttonPack_).onClick = onButtonPackClicked;


        UIEventListener.Get(buttonStrengthTips_).onClick = onButtonStrengthTipsClicked;
        UIEventListener.Get(buttonAddStrength_).onClick = onButtonAddStrengthClicked;
        UIEventListener.Get(buttonCoinTips_).onClick = onButtonCoinTipsClicked;
        UIEventListener.Get(buttonAddCoin_).onClick = onButtonAddCoinClicked;
        UIEventListener.Get(buttonDiamondTips_).onClick = onButtonDiamondTipsClicked;
        UIEventListener.Get(buttonAddDiamond_).onClick = onButtonAddDiamondClicked;
        UIEventListener.Get(buttonAvatar_).onClick = onButtonAvatarClicked;
        UIEventListener.Get(buttonPVP_).onClick = onButtonPVPClicked;
        UIEventListener.Get(buttonPVE_).onClick = onButtonPVEClicked;
        UIEventListener.Get(buttonAchievement_).onClick = onButtonAchievementClicked;
        UIEventListener.Get(spriteLadderLevel_).onClick = onButtonLadderLevelClicked;
        UIEventListener.Get(spriteFightStrength_).onClick = onButtonFightStrengthClicked;
        UIEventListener.Get(buttonPet).onClick = onButtonPetClicked;
        UIEventListener.Get(buttonLottery).onClick = onButtonLotteryClick;
    }

    //建筑提示
    void RefreshBuildNotify(bool show)
    {
        // Finds the camp badge by a fixed child path on every call and scales it to one or zero
        // instead of toggling it active. If nothing exists at that path, the call does nothing.
        UnityEngine.Transform buildNotify = transform.FindChild("PanelMainBottom/ButtonCamp/SpriteMailNotify");

        if (null != buildNotify)
        {
            GameObject gameObject = buildNotify.gameObject;
            gameObject.transform.localScale = show ? Vector3.one : Vector3.zero;
        }
    }

    /// <summary>
    /// Reads the cached user from FWUserManager rather than taking a parameter. While
    /// unlimited_power_expires is positive, power shows as a star. Otherwise it shows power/max,
    /// for example 37/60.
    /// </summary>
    void updateNamePowerCoin()
    {
        FWUIUserData data = FWUserManager.GetInstance().GetUserData();

        UILabel playerNameLabel = labelPlayerName_.GetComponent<UILabel>();
        playerNameLabel.text = data.name;

        UILabel strengthLabel = labelStrength_.GetComponent<UILabel>();
        if (data.unlimited_power_expires <= 0)
            strengthLabel.text = data.power.ToString() + "/" + data.maxPower.ToString();
        else
            strengthLabel.text = "*";

        UILabel coinLabel = labelCoin_.GetComponent<UILabel>();
        coinLabel.text = data.coin.ToString();
    }

    /// <summary>
    /// Writes the balance field straight into the diamond label. Its only caller reaches it after
    /// both error checks in the balance handler pass.
    /// </summary>
    void updateDiamond(QQAccountBalanceData data)
    {
        UILabel diamondLabel = labelDiamond_.GetComponent<UILabel>();
        diamondLabel.text = data.balance.ToString();
    }

    /// <summary>
    /// Keeps the current sprite when the avatar config dictionary is missing or has no entry for
    /// the user's avatarId.
    /// </summary>
    void updateAvatar()
    {
        FWUIUserData data = FWUserManager.GetInstance().GetUserData();
        Dictionary<int, AvatarItem> dic = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic;
        
        if (dic != null && dic.ContainsKey(data.avatarId))
        {
            UISprite sprite = spriteAvatar_.GetComponent<UISprite>();
            sprite.spriteName = dic[data.avatarId].strSpriteFileName;
        }
    }

    /// <summary>
    /// Runs once per second through InvokeRepeating. The remaining time is power_recover_time minus
    /// power_past_time, and power_past_time is incremented locally on each tick. For example,
    /// recover 300 and past 175 give 125 seconds, shown as 02:05. At zero, power goes up by one
    /// locally, the label shows 00:00, the timer cancels itself and fresh user data is requested.
    /// </summary>
    void updateStrengthCD()
    {
        FWUIUserData data = FWUserManager.GetInstance().GetUserData();
        int remainSeconds = data.power_recover_time - data.power_past_time;
        data.power_past_time++;
        if (remainSeconds > 0)
        {
            int seconds = remainSeconds % 60;
            int minutes = remainSeconds / 60;
            string rct = string.Format("{0:D2}:{1:D2}", minutes, seconds);
            UILabel strengthCDLabel = labelStrengthCD_.GetComponent<UILabel>();
            strengthCDLabel.text = rct;
        }
        else
        {
            data.power++;
            UILabel strengthCDLabel = labelStrengthCD_.GetComponent<UILabel>();
            strengthCDLabel.text = "00:00";

            UILabel strengthLabel = labelStrength_.GetComponent<UILabel>();
            strengthLabel.text = data.power.ToString() + "/" + data.maxPower.ToString();

            CancelInvoke("updateStrengthCD");
            Messenger.Broadcast<int, string>(FWEventType.U2G_RequestUserData, data.id, String.Empty);
        }
    }

    /// <summary>
    /// At one hour or more the label shows hours:minutes; below that it shows minutes:seconds. For
    /// example, 5400 gives 5400/3600 = 1 and (5400 % 3600)/60 = 30, shown as 01:30, while 125 gives
    /// 02:05. The local counter drops by one per tick. At zero or below, the timer stops and user
    /// data is requested again.
    /// </summary>
    void updateUnlimitedStrengthCD()
    {
        FWUIUserData data = FWUserManager.GetInstance().GetUserData();
        int remainSeconds = data.unlimited_power_expires;
        int rctHeightestPosition = 60 * 60;

        if (remainSeconds >= rctHeightestPosition)
        {
            int seconds = (remainSeconds % rctHeightestPosition) / 60;
            int minutes = remainSeconds / rctHeightestPosition;
            string rct = string.Format("{0:D2}:{1:D2}", minutes, seconds);
            UILabel strengthCDLabel = labelStrengthCD_.GetComponent<UILabel>();
            strengthCDLabel.text = rct;
            data.unlimited_power_expires--;
        }
        else if (remainSeconds > 0)
        {
            int seconds = remainSeconds % 60;
            int minutes = remainSeconds / 60;
            string rct = string.Format("{0:D2}:{1:D2}", minutes, seconds);
            UILabel strengthCDLabel = labelStrengthCD_.GetComponent<UILabel>();
            strengthCDLabel.text = rct;
            data.unlimited_power_expires--;
        }
        else
        {
            UILabel strengthCDLabel = labelStrengthCD_.GetComponent<UILabel>();
            strengthCDLabel.text = "00:00";

            CancelInvoke("updateUnlimitedStrengthCD");
            Messenger.Broadcast<int, string>(FWEventType.U2G_RequestUserData, data.id, String.Empty);
        }
    }

    /// <summary>
    /// Every page-close event ends up here. Root maps Msg_CloseMiddleLayer to the battle entrance,
    /// while HomeStatePvEShop and HomeStatePvEPowerShop map it to the PvE big map instead.
    /// </summary>
    void onMiddlePanelClose()
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
    }

    /// <summary>
    /// Unless StaticConfigure.AI_MODE is 1, a user whose CanOpenPVP returns false gets an error tip
    /// and nothing opens; a null user skips that check. If no request is already pending, the
    /// method enters the network state, clears the four flags and sends four requests. The PvP page
    /// opens only after all four replies are in.
    /// </summary>
    void openPVPMainPanel(PvPPanelState status)
    {
        FWUIUserData data = FWUserManager.GetInstance().GetUserData();
        if (StaticConfigure.AI_MODE != 1)
        {
            if (data != null && data.CanOpenPVP() == false)
            {
                TipsLayer.showError("需要单人模式完成10关", UIManager.GetInstance().GetUIRoot(), false);
                return;
            }
        }

        State currentState = getCurrentState();

        if (currentState != homeStateNetWork_)
        {
            // getCurrentState() is read before the transition, so the network state becomes a
            // child of the page that was active and its waiting layer covers that page.
            addState(homeStateNetWork_, getCurrentState());
            transitionTo(homeStateNetWork_);

            // The target tab is stored now, but HomeStatePvP.enter reads it only after the replies
            // arrive.
            initialPvPState_ = status;
            globalRankDataPrepared_ = friendRankDataPrepared_ = friendUserDataPrepared_ = buffferDataPrepared_ = false;

            // The replies are told apart by the type strings global and friend, and by the TopBar
            // task id that onShopListInfoUpdated checks.
            int userId = FWUserManager.GetInstance().GetUserData().id;
            Messenger.Broadcast<int, string, int, string>(FWEventType.U2G_RequestRank, userId, "global", 1, "MainView");
            Messenger.Broadcast<int, string, int, string>(FWEventType.U2G_RequestRank, userId, "friend", 1, "MainView");
            Messenger.Broadcast<int, string>(FWEventType.U2G_RequestFriends, userId, "MainView");
            Messenger.Broadcast<FWMarketType, string>(FWEventType.U2G_RequestShopList, FWMarketType.Buffer, "TopBar");
        }
    }

    /// <summary>
    /// Sends the same message as the PvE button. HomeStateBattleEntrance maps it to the PvE big
    /// map.
    /// </summary>
    void openPVEMainPanel()
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowPvELayer));
    }

    /// <summary>
    /// Replies that arrive outside the network state are ignored, so rank requests made by other
    /// pages do not touch the flags. A type other than global or friend sets nothing. Whichever of
    /// the four replies comes last moves the machine to PvP and then removes the network state.
    /// </summary>
    void onRankDataUpdate(List<UIUserRankItem> list, UIUserRankItem item, string type)
    {
        if (getCurrentState() == homeStateNetWork_)
        {
            if (type.Equals("global"))
            {
                globalRankDataPrepared_ = true;
            }
            if (type.Equals("friend"))
            {
                friendRankDataPrepared_ = true;
            }

            if (preparedIntoPVPStatus())
            {
                transitionTo(homeStatePvP_);
                removeState(homeStateNetWork_);
            }
        }
    }

    /// <summary>
    /// Any friends reply counts while waiting, without looking at the list, so an empty list still
    /// marks friends as ready.
    /// </summary>
    void onFriendDataUpdate(List<FWUIUserData> list)
    {
        if (getCurrentState() == homeStateNetWork_)
        {
            friendUserDataPrepared_ = true;
            if (preparedIntoPVPStatus())
            {
                transitionTo(homeStatePvP_);
                removeState(homeStateNetWork_);
            }
        }
    }

    /// <summary>
    /// Handles only replies tagged TopBar, which are the buffer request from openPVPMainPanel and
    /// the power request from openPowerShop. Buffer lists feed UIBufferInfoHelper and the PvP
    /// readiness check. Power lists end the wait: either the error code is shown or
    /// Msg_ShowPowerShopLayer carries the list into the power shop state. Other market types are
    /// ignored.
    /// </summary>
    void onShopListInfoUpdated(NetWorkHttpError error,	List<MarketGoods> list,FWMarketType type,	List<MarketGoodsTitleData> listTitle)
    {
        if (!error.strTaskId.Equals("TopBar"))
        {
            return;
        }
        switch (type)
        {
            case FWMarketType.Buffer:
                {
                    buffferDataPrepared_ = true;
                    UIBufferInfoHelper.getInstance().updateInfos(list);
                    if (preparedIntoPVPStatus())
                    {
                        transitionTo(homeStatePvP_);
                        removeState(homeStateNetWork_);
                    } 
                }
                break;
            case FWMarketType.Power:
                {
                    // The network state is removed before the error check, so both outcomes leave
                    // the waiting state.
                    removeState(homeStateNetWork_);
                    
                    if (error.nCode != 0)
                    {
                        TipsLayer.showError(error.nCode, gameObject, false);
                    }
                    else
                    {
                        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowPowerShopLayer, list));
                    } 
                }
                break;
            default: 
                break;
        }
    }

    /// <summary>
    /// Returns true only when all four flags are set. A single missing reply keeps the machine
    /// waiting.
    /// </summary>
    bool preparedIntoPVPStatus()
    {
        if (globalRankDataPrepared_ && friendRankDataPrepared_ && friendUserDataPrepared_ && buffferDataPrepared_)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// For example, 3 unread mails show the badge with 3, while 0 or a negative count hides it.
    /// </summary>
    void updateUnreadMailCount(FWUIUserData data)
    {
        if (data.unreadMailCount > 0)
        {
            spriteMailNotify.SetActive(true);
            UILabel countLabel = spriteMailNotify.transform.FindChild("countLabel").GetComponent<UILabel>();
            countLabel.text = data.unreadMailCount.ToString();
        }
        else
        {
            spriteMailNotify.SetActive(false);
        }
    }

    /// <summary>
    /// Chooses which one-second timer runs. Unlimited power takes precedence: while it lasts, the
    /// unlimited timer runs and the regeneration timer is left as it is. Otherwise the unlimited
    /// timer is cancelled. Power below max then shows the countdown background and starts
    /// updateStrengthCD, and full power hides the background and stops that timer. The IsInvoking
    /// guards stop repeated user-data replies from stacking duplicate timers.
    /// </summary>
    void updatePowerCD(FWUIUserData data)
    {
        if (data.unlimited_power_expires > 0)
        {
            if (!IsInvoking("updateUnlimitedStrengthCD"))
            {
                InvokeRepeating("updateUnlimitedStrengthCD", 1f, 1f);
            }
        }
        else
        {
            if (IsInvoking("updateUnlimitedStrengthCD"))
            {
                CancelInvoke("updateUnlimitedStrengthCD");
            }

            if (data.power < data.maxPower)
            {
                if (labelStrengthCDBkg_.activeSelf == false)
                {
                    NGUITools.SetActive(labelStrengthCDBkg_, true);
                }

                if (!IsInvoking("updateStrengthCD"))
                {
                    InvokeRepeating("updateStrengthCD", 1f, 1f);
                }
            }
            else
            {
                if (labelStrengthCDBkg_.activeSelf == true)
                {
                    NGUITools.SetActive(labelStrengthCDBkg_, false);
                }

                if (IsInvoking("updateStrengthCD"))
                {
                    CancelInvoke("updateStrengthCD");
                }
            }
        }
    }

    /// <summary>
    /// The ladder name is read from the cached user in FWUserManager, while the PvE progress and
    /// the ladder sprite come from the data argument.
    /// </summary>
    void updateGameProgress(FWUIUserData data)
    {
        String pveProgress = data.pveLevelProgress.ToString() + "关";
        
        String pvpProgress = Utils.getPvPLadderLevelNameByLevel(FWUserManager.GetInstance().GetUserData().ladder_level);

        labelPvEProgress_.GetComponent<UILabel>().text = pveProgress;
        labelPvPProgress_.GetComponent<UILabel>().text = pvpProgress;

        spriteLadderLevel_.GetComponent<UISprite>().spriteName = Utils.getPvPLadderSpriteNameByLevel(data.ladder_level);

    }

    /// <summary>
    /// Receives MissionController's count on Msg_Init and later counts through
    /// U2U_RefreshMissionUnCompleteCount.
    /// </summary>
    void updateUncompleteTaskCount(int count)
    {
        if (count > 0)
        {
            spriteTaskNotify.SetActive(true);
            UILabel countLabel = spriteTaskNotify.transform.FindChild("countLabel").GetComponent<UILabel>();
            countLabel.text = count.ToString();
        }
        else
        {
            spriteTaskNotify.SetActive(false);
        }
    }

    /// <summary>
    /// Checks two error layers in order. A nonzero nCode shows that code; otherwise a txError code
    /// other than Err_Default or Err_OK shows its message. The diamond label is updated only when
    /// both checks pass.
    /// </summary>
    void onQQAccountBalanceDataUpdated(NetWorkHttpError error, QQAccountBalanceData data)
    {
        if (error.nCode != 0)
        {
            TipsLayer.showError(error.nCode, gameObject, false);
        }
        else
        {
            if (error.txError.errCode != TXHttpNetworkErrorCode.Err_Default && error.txError.errCode != TXHttpNetworkErrorCode.Err_OK)
            {
                TipsLayer.showError(error.txError.msg, gameObject, false);
            } 
            else
            {
                updateDiamond(data);
            }
        }
    }

    /// <summary>
    /// Acts only while the network state is current. The network state is removed first. On code 0
    /// the data is handed to the achievement state before the transition, so its enter can build
    /// the page from it; any other code opens no page.
    /// </summary>
    void onResultGetAchievementInfoData(NetWorkHttpError error, AchievementInfoData data)
    {
        if (getCurrentState() == homeStateNetWork_)
        {
            removeState(homeStateNetWork_);
            if (error.nCode == 0)
            {
                homeStateAchievement_.initData(data);
                transitionTo(homeStateAchievement_);
            }
        }
    }

    /// <summary>
    /// On success the balance is requested again so the diamond label refreshes. Error and cancel
    /// do nothing.
    /// </summary>
    void onQQPurchaseFinished(CallBackStatus status, PlatformType platform, PurchaseInfo info)
    {
        switch (status)
        {
            case CallBackStatus.STATUS_SUCCESS:
                {
                    Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
                    break;
                }
            case CallBackStatus.STATUS_ERROR:
            case CallBackStatus.STATUS_CANCEL:
                break;
            default:
                break;
        }
    }

    void expandButtonBoxCollider()
    {
    }

    /// <summary>
    /// Stops UISprite from resizing the collider, then stretches the collider to 2.4 times its
    /// height and moves its centre up by 0.6 of the old height. For example, a height of 100
    /// centred at 0 spans -50 to 50; afterwards it is 240 tall, centred at 60, and spans -60 to
    /// 180, so most of the added area lies above the button.
    /// </summary>
    void _expandButtonBoxCollider(GameObject obj)
    {
        obj.GetComponent<UISprite>().autoResizeBoxCollider = false;
        BoxCollider boxCollider = obj.GetComponent<BoxCollider>();
        Vector3 size = boxCollider.size;
        float deltaHeight = size.y * 0.6f;
        Vector3 center = boxCollider.center;
        center.y += deltaHeight;
        boxCollider.center = center;
        size.y *= 2.4f;
        boxCollider.size = size;
    }

    void initSky()
    {
    }

    /// <summary>
    /// Refreshes the whole top bar from one user reply. Name, power, coin and avatar read the
    /// cached user from FWUserManager; mail, power timers and progress use the argument.
    /// </summary>
    void onUserDataUpdated(FWUIUserData data)
    {

        updateNamePowerCoin();
        updateAvatar();
        updateUnreadMailCount(data);
        updatePowerCD(data);
        updateGameProgress(data);

        // Starts the pet countdown at 86400 minus (serverTime - createTime). For example, a
        // difference of 3600 gives 82800. A result that is zero or negative is passed on
        // unchanged.
        FWPetLogic.Instance.StarCountDownOpenPet(86400L - (data.serverTime - data.createTime));
    }

    /// <summary>
    /// Ignores both arguments and rereads the avatar from the cached user data.
    /// </summary>
    void onAvatarUpdated(List<int> list, int id)
    {
        updateAvatar();
    }

    /// <summary>
    /// Does nothing while the PvP page is current. Otherwise it stores the inviter for
    /// HomeStatePvP.enter, which looks the id up among friends, and opens PvP on the 2v2
    /// team-member tab.
    /// </summary>
    void joinGame(int id, string name)
    {
        State currentState = getCurrentState();

        if (currentState != homeStatePvP_)
        {
            inviterId = id;
            inviterName = name;
            openPVPMainPanel(PvPPanelState.STATE_2V2_SHOP_TEAM_MEMBER);
        }
    }

    void onPVELayerClosed()
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ClosePvELayer));
    }

    /// <summary>
    /// Opens achievements on the PvE tab through the same network wait that the achievement button
    /// uses.
    /// </summary>
    void openAchievementPanelFromPve()
    {
        handleEnterAchievementView(AchievementPage.State.STATE_PVE);
    }

    /// <summary>
    /// Uses the same network-state wait as openPVPMainPanel, but sends a single request, and the
    /// Power case in onShopListInfoUpdated ends the wait. A click while a request is pending does
    /// nothing.
    /// </summary>
    void openPowerShop()
    {
        State currentState = getCurrentState();

        if (currentState != homeStateNetWork_)
        {
            addState(homeStateNetWork_, getCurrentState());
            transitionTo(homeStateNetWork_);

            Messenger.Broadcast<FWMarketType, string>(FWEventType.U2G_RequestShopList, FWMarketType.Power, "TopBar");
        }
    }

    /// <summary>
    /// Spawns one ItemGold per delta entry and flies each along a three-point curve from pos to the
    /// object tagged Tag_Home_Gold. Coin9800 gives 3 items, Coin100000 gives 8 and Coin800 gives 1;
    /// any other type returns without animating. Item i starts after delay * i, for example 0,
    /// 0.067 and 0.134 seconds for three items.
    /// </summary>
    void doGoldPurchaseAnimation(UIPropsType purchasedItemType, Vector3 pos)
    {
        float animationTime = 0f;   
        int itemCount = 0;
        float delay = 0f;
        List<Vector3> delta = new List<Vector3>();
       
        if (purchasedItemType == UIPropsType.Coin9800)
        {
            animationTime = 0.7f;
            delay = 0.067f;
            delta.Add(new Vector3(0f, -0.4f, 1f));
            delta.Add(new Vector3(0f, 0.5f, 1f));
            delta.Add(new Vector3(0f, -0.2f, 1f));
        }
        else if (purchasedItemType == UIPropsType.Coin100000)
        {
            animationTime = 1.1f;
            delay = 0.075f;
            delta.Add(new Vector3(0f, -0.8f, 1f));
            delta.Add(new Vector3(0f, 0.8f, 1f));
            delta.Add(new Vector3(0f, -0.2f, 1f));
            delta.Add(new Vector3(0f, 0.4f, 1f));
            delta.Add(new Vector3(0f, -0.6f, 1f));
            delta.Add(new Vector3(0f, -0.2f, 1f));
            delta.Add(new Vector3(0f, 0.4f, 1f));
            delta.Add(new Vector3(0f, -0.6f, 1f));
        }
        else if (purchasedItemType == UIPropsType.Coin800)
        {
            animationTime = 0.5f;
            delay = 0;
            delta.Add(new Vector3(0f, -0.5f, 1f));
        }
        else
        {
            return;
        }

     

        itemCount = delta.Count;
        GameObject gold = GameObject.FindGameObjectWithTag("Tag_Home_Gold");

        for (int i = 0; i < itemCount; i++)
        {
            Vector3 posA = pos;
            Vector3 posB = new Vector3(gold.transform.position.x, gold.transform.position.y, 0f);
            // The middle control point moves the midpoint by delta times half the span. Every
            // delta here has x = 0, so x stays at the midpoint. For example, going from (0, 0) to
            // (2, 4) with delta.y = -0.4 gives (1, 2 + 2 * -0.4) = (1, 1.2). The delta's z value
            // is not used.
            float x = (posB.x + posA.x) / 2 + (posB.x - posA.x) / 2 * delta[i].x;
            float y = (posB.y + posA.y) / 2 + (posB.y - posA.y) / 2 * delta[i].y;
            Vector3 posC = new Vector3(x, y, 0f);
            List<Vector3> posArray = new List<Vector3>();
            posArray.Add(posA);
            posArray.Add(posC);
            posArray.Add(posB);

            // Naming the clone ItemGold and parenting it under PanelMainTop lets
            // HomeStatePvE.enter find and remove leftover items by that name.
            GameObject item = Instantiate(Resources.Load("UI/Item/ItemGold")) as GameObject;
            item.transform.name = "ItemGold";
            item.transform.parent = transform.Find("PanelMainTop");
            item.transform.position = posA;
            item.transform.localScale = Vector3.one;
            item.GetComponent<UIPanel>().depth = 100;

            if (i == itemCount - 1)
            {
                // Only the last item uses the total-complete callback. It has the largest start
                // delay and the same duration as the others, so it lands last.
                UITools.playItemCurveAnimation(item, posArray, animationTime, delay * i, gameObject, "onCurveAnimationTotalComplete");
            }
            else
            {
                UITools.playItemCurveAnimation(item, posArray, animationTime, delay * i, gameObject, "onCurveAnimationComplete");
            }
        }
    }

    void onCurveAnimationComplete(GameObject targetObject)
    {
        Destroy(targetObject);
    }

    /// <summary>
    /// Plays the gold sound once per purchase, because only the final item reports here.
    /// </summary>
    void onCurveAnimationTotalComplete(GameObject targetObject)
    {
        Destroy(targetObject);
        AudioController.Play("gold");
    }

    /// <summary>
    /// Uses the same curve logic as the gold version, aimed at Tag_Home_Power. Item id 11 switches
    /// the prefab to ItemFullPower. Ids 13 and 14 give 3 and 8 items, and every other id falls back
    /// to a single item instead of returning.
    /// </summary>
    void doPowerPurchaseAnimation(int purchasedItemID, Vector3 pos)
    {
        String itemName = "ItemPower";
        if(purchasedItemID == 11)
        {
            itemName = "ItemFullPower";
        }

        GameObject power = GameObject.FindGameObjectWithTag("Tag_Home_Power");
        
        float animationTime = 0f;
        int itemCount = 0;
        float delay = 0f;
        List<Vector3> delta = new List<Vector3>();

        if (purchasedItemID == 13)
        {
            animationTime = 0.7f;
            delay = 0.067f;
            delta.Add(new Vector3(0f, -0.4f, 1f));
            delta.Add(new Vector3(0f, 0.5f, 1f));
            delta.Add(new Vector3(0f, -0.2f, 1f));
        }
        else if (purchasedItemID == 14)
        {
            animationTime = 1.1f;
            delay = 0.075f;
            delta.Add(new Vector3(0f, -0.8f, 1f));
            delta.Add(new Vector3(0f, 0.8f, 1f));
            delta.Add(new Vector3(0f, -0.2f, 1f));
            delta.Add(new Vector3(0f, 0.4f, 1f));
            delta.Add(new Vector3(0f, -0.6f, 1f));
            delta.Add(new Vector3(0f, -0.2f, 1f));
            delta.Add(new Vector3(0f, 0.4f, 1f));
            delta.Add(new Vector3(0f, -0.6f, 1f));
        }
        else
        {
            animationTime = 0.5f;
            delay = 0;
            delta.Add(new Vector3(0f, -0.5f, 1f));
        }

        itemCount = delta.Count;

        for (int i = 0; i < itemCount; i++)
        {
            Vector3 posA = pos;
            Vector3 posB = new Vector3(power.transform.position.x, power.transform.position.y, 0f);
            float x = (posB.x + posA.x) / 2 + (posB.x - posA.x) / 2 * delta[i].x;
            float y = (posB.y + posA.y) / 2 + (posB.y - posA.y) / 2 * delta[i].y;
            Vector3 posC = new Vector3(x, y, 0f);
            List<Vector3> posArray = new List<Vector3>();
            posArray.Add(posA);
            posArray.Add(posC);
            posArray.Add(posB);
            GameObject item = Instantiate(Resources.Load("UI/Item/" + itemName)) as GameObject;
            // The clone is named ItemPower even when the full-power prefab is used, so
            // HomeStatePvE.enter finds every power item under that one name.
            item.transform.name = "ItemPower";
            item.transform.parent = transform.Find("PanelMainTop");
            item.transform.position = posA;
            item.transform.localScale = Vector3.one;
            item.GetComponent<UIPanel>().depth = 100;

           

            if (i == itemCount - 1)
            {
                UITools.playItemCurveAnimation(item, posArray, animationTime, delay * i, gameObject, "onPowerCurveAnimationTotalComplete");
            }
            else
            {
                UITools.playItemCurveAnimation(item, posArray, animationTime, delay * i, gameObject, "onPowerCurveAnimationComplete");
            }
        }
    }

    void onPowerCurveAnimationComplete(GameObject targetObject)
    {
        Destroy(targetObject);
    }

    /// <summary>
    /// Runs when the last power item lands. It plays the sound, then requests user data and balance
    /// again so the top-bar labels catch up with the purchase.
    /// </summary>
    void onPowerCurveAnimationTotalComplete(GameObject targetObject)
    {
        Destroy(targetObject);
        AudioController.Play("power");
        Messenger.Broadcast<int, string>(FWEventType.U2G_RequestUserData, FWUserManager.GetInstance().GetUserData().id, String.Empty);

        //获取账户余额  
        Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
    }
    #endregion StateMachine Actions

    #region UI Events Handle And Responed

    /// <summary>
    /// The shop opens on material goods. The goods type travels in msg.data until HomeStateShop
    /// builds the page.
    /// </summary>
    void onButtonShopClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowShopLayer, MarketGoodsType.MaterialGoods));
    }

    void onButtonFriendClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowFriendLayer));
    }

    void onButtonMailClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowMailLayer));
    }

    void onButtonActivityClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowActivityLayer));
    }

    void onButtonPackClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowPackLayer));
    }
    void onButtonCampClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowBuildingLayer));
    }

    void onButtonDailyTaskClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowTaskLayer));
    }

    void onButtonStrengthTipsClicked(GameObject obj)
    {
    }

    /// <summary>
    /// Requests the power list before anything opens, rather than messaging the state machine
    /// directly.
    /// </summary>
    void onButtonAddStrengthClicked(GameObject obj)
    {
        openPowerShop();
    }

    void onButtonCoinTipsClicked(GameObject obj)
    {
    }

    /// <summary>
    /// Sends the same shop message as the shop button, but the page opens on BetaGoods.
    /// </summary>
    void onButtonAddCoinClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowShopLayer, MarketGoodsType.BetaGoods));
    }

    void onButtonDiamondTipsClicked(GameObject obj)
    {
    }

    void onButtonAddDiamondClicked(GameObject obj)
    {
        TipsLayer.showError("该功能暂未开放", gameObject, true);
    }

    void onButtonAvatarClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowPlayerInfoLayer));
    }

    /// <summary>
    /// The PvP button always opens on the rank tab.
    /// </summary>
    void onButtonPVPClicked(GameObject obj)
    {
        openPVPMainPanel(PvPPanelState.STATE_RANK);
    }

    void onButtonPVEClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowPvELayer));
    }

    void onButtonAchievementClicked(GameObject obj)
    {
        handleEnterAchievementView(AchievementPage.State.STATE_SUMMARY);
    }

    /// <summary>
    /// The tab is stored on the achievement state right away, but the page is built only after
    /// onResultGetAchievementInfoData supplies the data. A second call while waiting is ignored.
    /// </summary>
    void handleEnterAchievementView(AchievementPage.State initedState)
    {
        State currentState = getCurrentState();

        if (currentState != homeStateNetWork_)
        {
            addState(homeStateNetWork_, getCurrentState());
            transitionTo(homeStateNetWork_);

            homeStateAchievement_.initState(initedState);

            FWUIUserData data = FWUserManager.GetInstance().GetUserData();
            Messenger.Broadcast<int, GameController.AchievementType>(FWEventType.U2G_RequestAchievementInfo,data.id,GameController.AchievementType.Achievement_ALL);
        }
    }

    void onButtonLadderLevelClicked(GameObject obj)
    {
        // The page is not opened on the click itself. The message is sent from
        // ButtonScaleAnimate.completeCallback, which is attached here with +=.
        obj.GetComponent<ButtonScaleAnimate>().completeCallback += delegate()
        {
            processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowLadderLevelInfoLayer));
        };
    }

    void onButtonFightStrengthClicked(GameObject obj)
    {
        obj.GetComponent<ButtonScaleAnimate>().completeCallback += delegate()
        {
            processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowFightStrengthInfoLayer));
        };
    }

    #region Lottery Click
    /// <summary>
    /// When the pet cannot open yet and the button has a collider, a tip anchored above the button
    /// shows the formatted remaining countdown, and an active egg shakes 30 degrees around its
    /// local z axis for 0.5 seconds.
    /// </summary>
    void onButtonPetClicked(GameObject obj)
    {
        //打开宠物面板
        if (FWPetLogic.Instance.CanOpenPet)
        {
            processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowPetLayer));
        }
        else if (obj != null && obj.collider != null)
        {
            RemarkLayer.showRemark(RemarkType.TitleContent, RemarkPositionType.Up, obj, obj.collider.bounds.size, "神秘的龙蛋", UITools.GetFormatTime(FWPetLogic.Instance.CanOpenPetCountDown) + "后孵化");
            if (petEgg != null && petEgg.activeInHierarchy)
            {
                iTween.ShakeRotation(petEgg, iTween.Hash("z", 30, "time", 0.5f, "islocal", true));
            }
        }
    }

    void onButtonLotteryClick(GameObject go)
    {
        processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowLotteryLayer));
    }
    #endregion Lottery Click

    #endregion UI Events Handle And Responed

    #region State Machine

    /// <summary>
    /// Public setters let whoever creates the panel pick the first page and the PvP tab;
    /// showInitLayer and HomeStatePvP.enter consume them.
    /// </summary>
    public HomePanelState initialState
    {
        get { return initialState_; }
        set { initialState_ = value; }
    }

    public PvPPanelState initialPvPState
    {
        get { return initialPvPState_; }
        set { initialPvPState_ = value; }
    }

    /// <summary>
    /// joinGame sets these, and HomeStatePvP.enter uses inviterId to pick the 2v2 teammate from the
    /// friend list.
    /// </summary>
    public int inviterId { get; set; }

    public string inviterName { get; set; }

    /// <summary>
    /// Base of every nested state. It only stores the owning panel, which the states use to reach
    /// PanelHome's private fields and state-machine calls.
    /// </summary>
    public class HomeState
    {
        protected PanelHome panelHome_;

        public HomeState(PanelHome panel)
        {
            panelHome_ = panel;
        }
    }

    /// <summary>
    /// Top of the tree and the initial state. Its processMessage maps show messages to their page
    /// states and the close message back to the battle entrance. It returns false for the messages
    /// it handles and true for any other.
    /// </summary>
    private class HomeStateRoot : HomeState, State
    {
        public HomeStateRoot(PanelHome panel) : base(panel) { }

        /// <summary>
        /// Opens the page selected by initialState_. STATE_PVP goes through openPVPMainPanel, so
        /// the same permission check and network wait apply. Unlisted values leave the machine
        /// where Msg_Init found it.
        /// </summary>
        void showInitLayer()
        {
            switch (panelHome_.initialState_)
            {
                case HomePanelState.STATE_BATTLE_ENTRANCE:
                    panelHome_.transitionTo(panelHome_.homeStateBattleEntrance_);
                    break;
                case HomePanelState.STATE_PVP:
                    panelHome_.openPVPMainPanel(panelHome_.initialPvPState);
                    break;
                case HomePanelState.STATE_PVE_BIGMAP:
                    panelHome_.transitionTo(panelHome_.homeStatePvEBigMap_);
                    break;
                case HomePanelState.STATE_BUILDINGPAGE:
                    panelHome_.transitionTo(panelHome_.homeStateBuilding_);
                    break;
                case HomePanelState.STATE_ACTIVEPAGE:
                    panelHome_.transitionTo(panelHome_.homeStateActivity_);
                    break;
                default:
                    break;
            }
        }

        public void enter()
        {
            Debug.Log("Enter State Root");
        }

        /// <summary>
        /// Root's exit is the one place where the pet observer is detached from FWPetLogic.
        /// </summary>
        public void exit()
        {
            Debug.Log("Exit State Root");
            FWPetLogic.Instance.RemoveObserver(panelHome_.petDataObverser);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            // Fills the top bar from the cached user and the mission count, then requests fresh
            // user data. The initial page opens last, after the bar is populated.
            if (msg.message.Equals(PanelHomeMessage.Msg_Init))
            {
                panelHome_.expandButtonBoxCollider();
                panelHome_.initSky();
                panelHome_.onUserDataUpdated(FWUserManager.GetInstance().GetUserData());
                panelHome_.updateUncompleteTaskCount(MissionController.Instance.GetUnCompleteCount());
                Messenger.Broadcast<int, string>(FWEventType.U2G_RequestUserData, FWUserManager.GetInstance().GetUserData().id, String.Empty);

                showInitLayer();
            }

            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowShopLayer))
            {
                // The shop page is built only in HomeStateShop.processMessage on
                // Msg_ShowShopLayer, not in its enter. The message is therefore deferred before
                // the transition, and the goods type in msg.data reaches the page only this way.
                panelHome_.deferMessage(msg);
                panelHome_.transitionTo(panelHome_.homeStateShop_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowFriendLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateFriend_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowMailLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateMail_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowTaskLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateTask_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowPackLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStatePack_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowBuildingLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateBuilding_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowActivityLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateActivity_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowAchievementLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateAchievement_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_CloseMiddleLayer))
            {
                // Closing any middle page through Root returns to the battle entrance state.
                panelHome_.transitionTo(panelHome_.homeStateBattleEntrance_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowPowerShopLayer))
            {
                // The market list from the power reply is in msg.data. HomeStatePowerShopBase
                // builds its page only on this message, so it is deferred before the transition.
                panelHome_.deferMessage(msg);
                panelHome_.transitionTo(panelHome_.homeStatePowerShop_);
            }

            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowPetLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStatePet);
            }

            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowLotteryLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateLottery);
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateRoot";
        }
    }

    /// <summary>
    /// Parent of the battle entrance and every page state. Its enter attaches an escape listener
    /// and its exit detaches it. The listener turns escape into Msg_KeyBackPressed, which page
    /// states answer by deferring a close and the battle entrance answers with a quit prompt.
    /// </summary>
    private class HomeStateIdle : HomeState, State
    {
        public HomeStateIdle(PanelHome panel) : base(panel) { }

        void attachG2UMessengerListeners()
        {
            Messenger.AddListener(FWEventType.G2U_KeyEscapeUp, onKeyEscapeUp);
        }

        void detachG2UMessengerListeners()
        {
            Messenger.RemoveListener(FWEventType.G2U_KeyEscapeUp, onKeyEscapeUp);
        }

        void onKeyEscapeUp()
        {
            panelHome_.processMsg(new StateMachineMessage(PanelHomeMessage.Msg_KeyBackPressed));
        }

        public void enter()
        {
            Debug.Log("Enter State Idle");
            attachG2UMessengerListeners();
        }

        public void exit()
        {
            Debug.Log("Exit State Idle");
            detachG2UMessengerListeners();
        }

        /// <summary>
        /// Handles nothing and returns true for every message.
        /// </summary>
        public bool processMessage(StateMachineMessage msg)
        {
            return true;
        }

        public string getName()
        {
            return "HomeStateIdle";
        }
    }

    /// <summary>
    /// The resting state when no middle page is open. It reacts to the PvE, purchase, player-info,
    /// ladder, fight-strength, back-key, activity and achievement messages.
    /// </summary>
    public class HomeStateBattleEntrance : HomeState, State
    {
        /// <summary>
        /// Keeps repeated back presses from stacking quit dialogs. Either dialog button clears it.
        /// </summary>
        bool isShowingQuitConfirmWindows_ = false;
        public HomeStateBattleEntrance(PanelHome panel) : base(panel) { }

        void onExitOk(GameObject obj)
        {
            isShowingQuitConfirmWindows_ = false;
            NGUITools.Destroy(obj);
            Application.Quit();
        }

        void onExitCancel(GameObject obj)
        {
            isShowingQuitConfirmWindows_ = false;
            NGUITools.Destroy(obj);
        }

        /// <summary>
        /// Every entry requests user data again. Unless an object named GetNamePanel or
        /// LoginLogoPanel exists, it also reports the main page to the server with a 30-second
        /// request and an empty callback. It then sets the pet egg art.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State Battle Entrance");

            // 如果玩家信息还没有获取到,就再获取一次
            Messenger.Broadcast<int, string>(FWEventType.U2G_RequestUserData, FWUserManager.GetInstance().GetUserData().id, String.Empty);

            if (GameObject.Find("GetNamePanel") == null && GameObject.Find("LoginLogoPanel") == null)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("uid", FWUserManager.GetInstance().SelfData.id);
                parameters.Add("the_page", "main");
                FWHttpController.Instance.SendRequest(FWHTTPRequestType.TellOpenThePage,
                (Dictionary<string, object> result) => { }, FWHTTPRequestMethod.Post, parameters, String.Empty, null, 30);
            }

            // While the pet is locked with time left, a delayed call fires the pet guide when the
            // countdown ends, but only if the current state's name is still
            // HomeStateBattleEntrance at that moment. The egg then uses the ShackEgg art;
            // otherwise it uses ShackEgg_half.
            if (!FWPetLogic.Instance.CanOpenPet && FWPetLogic.Instance.CanOpenPetCountDown > 0)
            {
                CallLaterMono.instance.delayCall(delegate()
                {
                    if (panelHome_ != null && panelHome_.getCurrentState().getName() == "HomeStateBattleEntrance")
                    {
                        FWNewbieGuideManager.Instance.HandleEvent(FWNewbieGuideEventType.Guide_Unlock_Pet);
                    }
                }, FWPetLogic.Instance.CanOpenPetCountDown);

                if (panelHome_ != null && panelHome_.petEgg != null)
                {
                    UISprite egg = panelHome_.petEgg.GetComponent<UISprite>();
                    if (egg != null)
                    {
                        egg.spriteName = "ShackEgg";
                        egg.MakePixelPerfect();
                    }
                }
            }
            else if (panelHome_ != null && panelHome_.petEgg != null)
            {
                UISprite egg = panelHome_.petEgg.GetComponent<UISprite>();
                if (egg != null)
                {
                    egg.spriteName = "ShackEgg_half";
                    egg.MakePixelPerfect();
                }
            }

            // Fires the pet guide at once when the pet can open, the PlayerPrefs key still reads
            // false (false is also the default when the key is absent) and PvE progress is at
            // least 10.
            if (FWPetLogic.Instance.CanOpenPet
                && PlayerPrefs.GetString("FWNewbieGuideEventType.Guide_Unlock_Pet", "false") == "false"
                && FWUserManager.GetInstance().SelfData.pveLevelProgress >= 10)
            {
                FWNewbieGuideManager.Instance.HandleEvent(FWNewbieGuideEventType.Guide_Unlock_Pet);
            }
        }

        public void exit()
        {
            Debug.Log("Exit State Battle Entrance");
        }

        /// <summary>
        /// The activity and achievement cases return true after transitioning, while the other
        /// handled messages return false.
        /// </summary>
        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_ShowPvELayer))
            {
                panelHome_.transitionTo(panelHome_.homeStatePvEBigMap_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowQQPurchaseLayer))
            {
                MSDKHelper.Instance.purchase(PlatformType.TencentQQ);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowPlayerInfoLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStatePlayerInfo_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowLadderLevelInfoLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateLadderLevel_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowFightStrengthInfoLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateFightStrength_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                // Shows the quit confirmation once. Confirming destroys the dialog and calls
                // Application.Quit; cancelling only destroys the dialog.
                if (!isShowingQuitConfirmWindows_)
                {
                    isShowingQuitConfirmWindows_ = true;
                    ConfirmLayer.show(panelHome_.gameObject, 
                        "是否退出领土战争", 
                        onExitOk, 
                        onExitCancel, 
                        89
                        );
                }
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowActivityLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateActivity_);
                return true;
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowAchievementLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateAchievement_);
                return true;
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateBattleEntrance";
        }
    }

    /// <summary>
    /// Shows the mask on enter but builds the market page only on Msg_ShowShopLayer, reading the
    /// goods type from msg.data. On exit it destroys panelMiddle_ only if that object is named
    /// New_MarketPage, so a different page stored there is left alone.
    /// </summary>
    private class HomeStateShop : HomeState, State
    {
        public HomeStateShop(PanelHome panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State Shop");
            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Shop");

            if (panelHome_.panelMiddle_ != null && panelHome_.panelMiddle_.name.Equals("New_MarketPage"))
            {
                NGUITools.Destroy(panelHome_.panelMiddle_);
            }
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_ShowShopLayer))
            {
                panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/Main/New_MarketPage") as GameObject);
                // Setting name on the UIPanel component renames its GameObject, which is the name
                // that exit checks.
                panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "New_MarketPage";
                panelHome_.panelMiddle_.GetComponent<MarketPage>().goodsType = (MarketGoodsType)msg.data;
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                // The back key is answered by deferring a close message instead of transitioning
                // from inside this handler.
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateShop";
        }
    }

    /// <summary>
    /// Builds the friend page and the mask on enter. On exit it removes the page only if
    /// panelMiddle_ is still named PanelFriend.
    /// </summary>
    private class HomeStateFriend : HomeState, State
    {
        public HomeStateFriend(PanelHome panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State Friend");
            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/Friend/PanelFriend") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "PanelFriend";
            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Friend");
            if (panelHome_.panelMiddle_ != null && panelHome_.panelMiddle_.name.Equals("PanelFriend"))
            {
                NGUITools.Destroy(panelHome_.panelMiddle_);
            }
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateFriend";
        }
    }

    private class HomeStateTask : HomeState, State
    {
        public HomeStateTask(PanelHome panel) : base(panel) { }

        /// <summary>
        /// Records the requested tab, then opens PvP through the usual permission check and network
        /// wait.
        /// </summary>
        void onMissionToPvP(PvPPanelState state)
        {
            panelHome_.initialPvPState = state;
            panelHome_.openPVPMainPanel(state);
        }

        /// <summary>
        /// The U2U_MissonToPvP listener exists only while the mission page is open. It is added on
        /// enter and removed on exit, before the page is destroyed.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State Task");

            Messenger.AddListener<PvPPanelState>(FWEventType.U2U_MissonToPvP, onMissionToPvP);

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/Mission/missionPanel") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "MissionPanel";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Task");

            Messenger.RemoveListener<PvPPanelState>(FWEventType.U2U_MissonToPvP, onMissionToPvP);

            // Destroys whatever panelMiddle_ holds, without a name check.
            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateTask";
        }
    }

    private class HomeStatePack : HomeState, State
    {
        public HomeStatePack(PanelHome panel) : base(panel) { }

        void onPackToPvP(PvPPanelState state)
        {
            panelHome_.initialPvPState = state;
            panelHome_.openPVPMainPanel(state);
        }

        /// <summary>
        /// Like the task state, this one listens for U2U_PackageToPvP only while the package page
        /// is open, and that event opens PvP on the tab it carries.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State Pack");

            Messenger.AddListener<PvPPanelState>(FWEventType.U2U_PackageToPvP, onPackToPvP);

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/Main/PackagePage") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "PackagePage";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Pack");

            Messenger.RemoveListener<PvPPanelState>(FWEventType.U2U_PackageToPvP, onPackToPvP);

            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStatePack";
        }
    }

    /// <summary>
    /// While the build page is open, it listens for three jumps: to PvP on a given tab, to the PvE
    /// big map, and to the material-goods shop.
    /// </summary>
    private class HomeStateBuilding : HomeState, State
    {
        public HomeStateBuilding(PanelHome panel) : base(panel) { }

        public void OnBuildToPVP(PvPPanelState state)
        {
            panelHome_.initialPvPState = state;
            panelHome_.openPVPMainPanel(state);
        }

        /// <summary>
        /// Goes through processMsg, so the shop opens by the same deferred-message path as the shop
        /// button.
        /// </summary>
        public void OnBuildToShop()
        {
            panelHome_.processMsg(new StateMachineMessage(PanelHomeMessage.Msg_ShowShopLayer, MarketGoodsType.MaterialGoods));
        }

        /// <summary>
        /// Jumps straight to the big-map state with transitionTo instead of sending the PvE
        /// message.
        /// </summary>
        public void OnBuildToPVEBigMap()
        {
            panelHome_.transitionTo(panelHome_.homeStatePvEBigMap_);
        }

        public void enter()
        {
            Debug.Log("Enter State Building");
            Messenger.AddListener<PvPPanelState>(FWEventType.U2U_BuildToPVP, OnBuildToPVP);
            Messenger.AddListener(FWEventType.U2U_BuildToPVEBigMap, OnBuildToPVEBigMap);
            Messenger.AddListener(FWEventType.U2U_BuildToCoinShop, OnBuildToShop);
            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/BuildPage/buildPage") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "BuildPage";
            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Building");
            Messenger.RemoveListener<PvPPanelState>(FWEventType.U2U_BuildToPVP, OnBuildToPVP);
            Messenger.RemoveListener(FWEventType.U2U_BuildToPVEBigMap, OnBuildToPVEBigMap);
            Messenger.RemoveListener(FWEventType.U2U_BuildToCoinShop, OnBuildToShop);

            // DestroyImmediate removes the page within this call rather than at the end of the
            // frame, before the mask is removed.
            DestroyImmediate(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateBuilding";
        }
    }

    private class HomeStateActivity : HomeState, State
    {
        public HomeStateActivity(PanelHome panel) : base(panel) { }

        /// <summary>
        /// Builds the activity page and the mask. On exit the page is destroyed without a name
        /// check.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State Activity");

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/ActiveUI/ActiveUIPanel") as GameObject);

            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "ActivePanel";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Activity");

            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateActivity";
        }
    }

    #region New Lottery Class
    /// <summary>
    /// Names the page's GameObject directly rather than through UIPanel. On exit it asks
    /// LotteryPage to unregister its callbacks before the page is destroyed.
    /// </summary>
    private class HomeStateLottery : HomeState, State
    {
        public HomeStateLottery(PanelHome panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("enter state Lottery");
            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/LotteryPage/LotteryPage") as GameObject);
            panelHome_.panelMiddle_.name = "Lottery";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit state Lottery");

            LotteryPage lp = panelHome_.panelMiddle_.GetComponent<LotteryPage>();
            if (lp != null)
            {
                lp.UnRegisterCallbacks();
            }
            UnityEngine.Object.Destroy(panelHome_.panelMiddle_);

            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateLottery";
        }
    }
    #endregion

    private class HomeStateMail : HomeState, State
    {
        public HomeStateMail(PanelHome panel) : base(panel) { }

        /// <summary>
        /// Builds the mail page and the mask; the back key is handled the same way as on the other
        /// pages.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State Mail");

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/Main/MailPage") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "MailPage";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Mail");

            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateMail";
        }
    }

    /// <summary>
    /// Serves as the page's delegate. The close button broadcasts U2U_RemoveAchievementPage, which
    /// PanelHome routes to onMiddlePanelClose. initedState_ defaults to the summary tab, and the
    /// stored data stays until the next initData call.
    /// </summary>
    private class HomeStateAchievement : HomeState, State, AchievementPage.IAchievementPage
    {
        AchievementInfoData achievementInfoData_;
        AchievementPage.State initedState_ = AchievementPage.State.STATE_SUMMARY;

        public HomeStateAchievement(PanelHome panel) : base(panel) { }

        void AchievementPage.IAchievementPage.onButtonCloseClicked(GameObject obj)
        {
            Messenger.Broadcast(FWEventType.U2U_RemoveAchievementPage);
        }

        public void initState(AchievementPage.State state)
        {
            initedState_ = state;
        }

        public void initData(AchievementInfoData data)
        {
            achievementInfoData_ = data;
        }

        /// <summary>
        /// Both stored values are read here, so handleEnterAchievementView and
        /// onResultGetAchievementInfoData set them before this state is entered.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State Achievement");
            GameObject achievementPage = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/Achievement/AchievementPage") as GameObject);
            achievementPage.GetComponent<AchievementPage>().delegateObj = this;
            achievementPage.GetComponent<AchievementPage>().initData(achievementInfoData_, initedState_);

            panelHome_.panelMiddle_ = achievementPage;
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "AchievementPage";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Achievement");

            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStateAchievement";
        }
    }

    private class HomeStatePvP : HomeState, State
    {
        public HomeStatePvP(PanelHome panel) : base(panel) { }

        /// <summary>
        /// Builds the PvP page and passes the stored tab to PanelPvP. For the 2v2 team-member tab,
        /// it looks up inviterId among friends and sets the teammate only when a match is found.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State PvP");

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/PVP/PanelMainPVP") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "PanelMainPVP";

            PvPPanelState state = panelHome_.initialPvPState_;
            PanelPvP panel = panelHome_.panelMiddle_.GetComponent<PanelPvP>();
            panel.initialState = state;

            if (state == PvPPanelState.STATE_2V2_SHOP_TEAM_MEMBER)
            {
                List<FWUIUserData> list = FWUserManager.GetInstance().ListFriends;
                FWUIUserData findRet = FWUserManager.GetInstance().GetFriendDataById(panelHome_.inviterId);
                if (findRet != null)
                {
                    panel.teamMateData = findRet;
                }
            }

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State PvP");

            // Resets the tab so that the next plain PvP entry starts on rank.
            panelHome_.initialPvPState = PvPPanelState.STATE_RANK;
            NGUITools.Destroy(panelHome_.panelMiddle_);

            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            return true;
        }

        public string getName()
        {
            return "HomeStatePvP";
        }
    }

    /// <summary>
    /// Parent of the big map and both PvE shops. Entering hides the four home panels, makes sure
    /// PVEManager is in its big-map state and clears leftover purchase-animation items; exit shows
    /// the panels again.
    /// </summary>
    private class HomeStatePvE : HomeState, State
    {
        public HomeStatePvE(PanelHome panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvE");
            Messenger.Broadcast(FWEventType.G2U_ShowWaitingLayer);
            NGUITools.SetActive(panelHome_.panelRight_, false);
            NGUITools.SetActive(panelHome_.panelBottom_, false);
            NGUITools.SetActive(panelHome_.panelBattleEntrance_, false);
            NGUITools.SetActive(panelHome_.panelTop_, false);

            // When PVEManager.IsNull() returns true, the instance is fetched and initialized with
            // PVEManager_StateBigMap, unless its FSM already has a current state of that type.
            if (PVEManager.IsNull())
            {
                PVEManager pveManager = PVEManager.Instance;
                if (pveManager.GetFsm().CurrentState() == null || pveManager.GetFsm().CurrentState().GetType() != typeof(PVEManager_StateBigMap))
                {
                    pveManager.Init(PVEManager_StateBigMap.Instance);
                }
            }

            Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);

            // Removes each ItemGold, and then each ItemPower, under PanelMainTop, repeating the
            // lookup until none is found. The purchase animations create items with exactly these
            // names.
            Transform goldItem = panelHome_.transform.Find("PanelMainTop").Find("ItemGold");
            while (goldItem != null)
            {
                NGUITools.Destroy(goldItem.gameObject);
                goldItem = panelHome_.transform.Find("PanelMainTop").Find("ItemGold");
            }

            Transform powerItem = panelHome_.transform.Find("PanelMainTop").Find("ItemPower");
            while (powerItem != null)
            {
                NGUITools.Destroy(powerItem.gameObject);
                powerItem = panelHome_.transform.Find("PanelMainTop").Find("ItemPower");
            }
        }

        public void exit()
        {
            Debug.Log("Exit State PvE");
            NGUITools.SetActive(panelHome_.panelRight_, true);
            NGUITools.SetActive(panelHome_.panelBottom_, true);
            NGUITools.SetActive(panelHome_.panelBattleEntrance_, true);
            NGUITools.SetActive(panelHome_.panelTop_, true);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            return true;
        }

        public string getName()
        {
            return "HomeStatePvE";
        }
    }

    /// <summary>
    /// Routes PvE messages. Shop and power-shop requests are deferred and sent to the PvE variants,
    /// close returns to the battle entrance, and the purchase message calls the purchase helper
    /// directly.
    /// </summary>
    private class HomeStatePvEBigMap : HomeState, State
    {
        public HomeStatePvEBigMap(PanelHome panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvE Big Map");
        }

        public void exit()
        {
            Debug.Log("Exit State PvE Big Map");
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_ShowShopLayer))
            {
                panelHome_.deferMessage(msg);
                panelHome_.transitionTo(panelHome_.homeStatePvEShop_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ClosePvELayer))
            {
                panelHome_.transitionTo(panelHome_.homeStateBattleEntrance_);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowQQPurchaseLayer))
            {
                MSDKHelper.Instance.purchase(PlatformType.TencentQQ);
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_ShowPowerShopLayer))
            {
                panelHome_.deferMessage(msg);
                panelHome_.transitionTo(panelHome_.homeStatePvEPowerShop_);
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStatePvEBigMap";
        }
    }

    /// <summary>
    /// Works like HomeStateShop, but Msg_CloseMiddleLayer returns to the big map instead of the
    /// battle entrance, and it has no back-key case of its own.
    /// </summary>
    private class HomeStatePvEShop : HomeState, State
    {
        public HomeStatePvEShop(PanelHome panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvE Shop");
            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State PvE Shop");
            if (panelHome_.panelMiddle_ != null && panelHome_.panelMiddle_.name.Equals("New_MarketPage"))
            {
                NGUITools.Destroy(panelHome_.panelMiddle_);
            }
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_ShowShopLayer))
            {
                panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/Main/New_MarketPage") as GameObject);
                panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "New_MarketPage";
                panelHome_.panelMiddle_.GetComponent<MarketPage>().goodsType = (MarketGoodsType)msg.data;
            }
            else if (msg.message.Equals(PanelHomeMessage.Msg_CloseMiddleLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStatePvEBigMap_);
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStatePvEShop";
        }
    }

    private class HomeStatePlayerInfo : HomeState, State
    {
        public HomeStatePlayerInfo(PanelHome panel) : base(panel) { }

        /// <summary>
        /// Builds the player-info page and the mask; the back key defers a close message.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State Player Info");

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/Avatar/PanelPlayerInfo") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "PanelPlayerInfo";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State Player Info");

            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStatePlayerInfo";
        }
    }

    private class HomeStateLadderLevelInfo : HomeState, State
    {
        public HomeStateLadderLevelInfo(PanelHome panel) : base(panel) { }

        /// <summary>
        /// Builds the ladder page and the mask. It has no back-key case, and processMessage returns
        /// true for every message.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State LadderLevel Info");

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/LadderLevel/LadderLevelPage") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "LadderLevelPage";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State LadderLevel Info");
            
            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            return true;
        }

        public string getName()
        {
            return "HomeStateLadderLevelInfo";
        }
    }

    private class HomeStateFightStrengthInfo : HomeState, State
    {
        public HomeStateFightStrengthInfo(PanelHome panel) : base(panel) { }

        /// <summary>
        /// Built the same way as the ladder info state, with no message handling.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State FightStrength Info");

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/FightingStrength/FightingStrengthPage") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "FightingStrengthPage";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public void exit()
        {
            Debug.Log("Exit State FightStrength Info");

            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            return true;
        }

        public string getName()
        {
            return "HomeStateFightStrengthInfo";
        }
    }

    /// <summary>
    /// Temporary waiting state. Enter shows the waiting layer and exit removes it, and
    /// processMessage returns true for every message.
    /// </summary>
    private class HomeStateNetWork : HomeState, State
    {
        public HomeStateNetWork(PanelHome panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State Net Work");
            Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
        }

        public void exit()
        {
            Debug.Log("Exit State Net Work");
            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            return true;
        }

        public string getName()
        {
            return "HomeStateNetWork";
        }
    }

    /// <summary>
    /// Shared by the home and PvE power shops. Enter shows the mask, Msg_ShowPowerShopLayer builds
    /// the purchase page with the market list from msg.data, and exit destroys panelMiddle_ and
    /// removes the mask. Its getName returns an empty string, and both subclasses override it.
    /// </summary>
    private class HomeStatePowerShopBase: HomeState, State
    {
        public HomeStatePowerShopBase(PanelHome panel) : base(panel) { }

        public virtual void enter()
        {
            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);
        }

        public virtual void exit()
        {
            NGUITools.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public virtual bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_ShowPowerShopLayer))
            {
                panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/PowerPurchase/PanelPowerPurchase") as GameObject);
                panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "PanelPowerPurchase";
                panelHome_.panelMiddle_.GetComponent<PanelPowerPurchase>().powerList = (List<MarketGoods>)msg.data;
            }
            else
            {
                return true;
            }

            return false;
        }

        public virtual string getName()
        {
            return String.Empty;
        }
    }

    /// <summary>
    /// Adds back-key handling and passes every other message to the base class.
    /// </summary>
    private class HomeStatePowerShop : HomeStatePowerShopBase
    {
        public HomeStatePowerShop(PanelHome panel) : base(panel) { }

        public override void enter()
        {
            Debug.Log("Enter State Power Shop");

            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State Power Shop");

            base.exit();
        }

        public override bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return base.processMessage(msg);
            }

            return false;
        }

        public override string getName()
        {
            return "HomeStatePowerShop";
        }
    }

    /// <summary>
    /// Attaches its own escape listener after base.enter and detaches it before base.exit. Escape
    /// and close both go straight back to the big map. Opening and closing are announced with
    /// U2U_OpenPowerShopInPVE and U2U_ClosePowerShopInPVE.
    /// </summary>
    private class HomeStatePvEPowerShop : HomeStatePowerShopBase
    {
        public HomeStatePvEPowerShop(PanelHome panel) : base(panel) { }

        void attachG2UMessengerListeners()
        {
            Messenger.AddListener(FWEventType.G2U_KeyEscapeUp, onKeyEscapeUp);
        }

        void detachG2UMessengerListeners()
        {
            Messenger.RemoveListener(FWEventType.G2U_KeyEscapeUp, onKeyEscapeUp);
        }

        void onKeyEscapeUp()
        {
            panelHome_.transitionTo(panelHome_.homeStatePvEBigMap_);
        }

        public override void enter()
        {
            Debug.Log("Enter State PvE Power Shop");

            base.enter();

            attachG2UMessengerListeners();

            Messenger.Broadcast(FWEventType.U2U_OpenPowerShopInPVE);
        }

        public override void exit()
        {
            Debug.Log("Exit State PvE Power Shop");

            detachG2UMessengerListeners();

            Messenger.Broadcast(FWEventType.U2U_ClosePowerShopInPVE);

            base.exit();
        }

        public override bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_CloseMiddleLayer))
            {
                panelHome_.transitionTo(panelHome_.homeStatePvEBigMap_);
            }
            else
            {
                return base.processMessage(msg);
            }

            return false;
        }

        public override string getName()
        {
            return "HomeStatePvEPowerShop";
        }
    }

    /// <summary>
    /// Builds the pet page and the mask. Exit destroys the page with UnityEngine.Object.Destroy and
    /// removes the mask.
    /// </summary>
    private class HomeStatePet : HomeState, State
    {
        public HomeStatePet(PanelHome panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State pet");

            panelHome_.panelMiddle_ = NGUITools.AddChild(panelHome_.gameObject, Resources.Load("UI/PetPage/PetPage") as GameObject);
            panelHome_.panelMiddle_.GetComponent<UIPanel>().name = "PetPage";

            Messenger.Broadcast<int>(FWEventType.U2U_ShowHomeMaskLayer, panelHome_.panelBottom_.GetComponent<UIPanel>().depth + 1);

        }

        public void exit()
        {
            Debug.Log("Exit state Pet");

            UnityEngine.Object.Destroy(panelHome_.panelMiddle_);
            Messenger.Broadcast(FWEventType.U2U_RemoveHomeMaskLayer);
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelHomeMessage.Msg_KeyBackPressed))
            {
                panelHome_.deferMessage(new StateMachineMessage(PanelHomeMessage.Msg_CloseMiddleLayer));
            }
            else
            {
                return true;
            }

            return false;
        }

        public string getName()
        {
            return "HomeStatePet";
        }
    
    }
    #endregion
}
