/*
 * Drives the PvP lobby panel. It covers the world and friend ranking views, with ladder tier bars
 * and weekly rewards, and the preparation screens for 1v1, 1vN and 2v2 matching, including buff
 * buying and friend invites. The panel is a StateMachine: Start creates one object per state,
 * links them under a root, and chooses the opening state from initialState, which must be set
 * before Start runs. Button handlers and Messenger replies become StateMachineMessage values sent
 * through processMsg, and the active state either acts on them or returns true to leave them
 * unhandled. States share the panel's fields through panelPvP_, chiefly teamMateData_,
 * invitingUserID_, the friend and shop cell dictionaries and the rank cell cache, and they set or
 * reset these in their enter and exit methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using System.Linq;

public class PanelPvP : StateMachine
{
    // Mark - 元素定义
    public class PvPStateBase
    {
        /// <summary>
        /// Back-reference used by every nested state. Because the states are nested classes, they
        /// can read and write the panel's private fields and call its private methods through it.
        /// </summary>
        protected PanelPvP panelPvP_;

        /// <summary>
        /// Each derived state is constructed exactly once, in initStates, with the owning panel.
        /// </summary>
        protected PvPStateBase( PanelPvP panel )
        {
            panelPvP_ = panel;
        }
    }

    /// <summary>
    /// 进度条参数
    /// </summary>
    public class ProgressParam
    {
        /// <summary>
        /// Percentage that setProgressValue divides by 100 to get the bar fill and prints followed
        /// by a % sign.
        /// </summary>
        public int value;
        /// <summary>
        /// True for ladder groups at or below the player's own group, which selects the highlighted
        /// sprite instead of the grey one.
        /// </summary>
        public bool isHigher;

        public ProgressParam(int param1, bool param2)
        {
            value = param1;
            isHigher = param2;
        }
    }

    /// <summary>
    /// Methods test for RANK_GLOBAL and RANK_FRIEND. Some of them send every non-global value,
    /// RANK_NONE included, down the friend branch through a plain else.
    /// </summary>
    public enum RankType
    {
        RANK_NONE = 0,
        RANK_GLOBAL,
        RANK_FRIEND,
    };

    /// <summary>
    /// Gap in local units used when an arrow slides a left container out. The target x is the
    /// stored start x minus the container width minus this value.
    /// </summary>
    private const float offsetX = 15f;
    /// <summary>
    /// Duration in seconds of every arrow slide tween, in both directions and on both ranking
    /// panels.
    /// </summary>
    private const float arrowAnimationTime = 0.5f;
    
    /// <summary>
    /// Scene references assigned in the Unity inspector. States switch these widgets on in enter
    /// and off in exit, so each one must be assigned before the states that touch it are entered.
    /// </summary>
    public GameObject panelRanking_;
    public GameObject button1v1_;
    public GameObject button2v2_;
    public GameObject button1vN_;
    public GameObject buttonBack_;
    public GameObject scrollviewRankGlobal_;                // 排名滚动视图
    public GameObject scrollviewRankFriend_;                // 好友排名滚动视图
    public GameObject scrollviewFriend_;                    // 好友滚动视图
    public GameObject gridRank_;
    public GameObject friendGridRank_;
    public GameObject tabGlobalRank_;                       // 世界排名标签
    public GameObject tabFriendRank_;                       // 好友排名标签
    public GameObject buttonStart_;
    public GameObject buttonStartAnimation_;
    public GameObject panelPrepare_;
    public GameObject widget1v1_;
    public GameObject widget2v2_;
    public GameObject spriteNoTeam_;
    public GameObject buttonChooseFriend_;
    public GameObject buttonOpenShop_;
    public GameObject spriteTeamReady_;
    public GameObject labelFriendName_;
    public GameObject widget1vN_;
    public GameObject gridFriend_;
    public GameObject widgetDragScrollViewFriend_;
    public GameObject scrollviewShop_;
    public GameObject gridShop_;
    public GameObject widgetDragScrollViewShop_;
    public GameObject widgetItems_;
    public GameObject spriteItemBought1_;
    public GameObject spriteItemBought2_;
    public GameObject spriteItemBought3_;
    public GameObject spriteItemBought4_;
    public GameObject spriteItemBought5_;
    public GameObject spriteLabelStart_;
    public GameObject labelMatchingDuration_;
    public GameObject spriteAvatar_;
    public GameObject labelPlayerName_;
    public GameObject labelPalyerScore_;
    public GameObject inviteQQFriendInFriendLeftView_;
    public GameObject inviteQQFriendInFriendRightView_;

    /// <summary>
    /// PvP的初始化界面
    /// </summary>
    PvPPanelState initialState_;
    

    /// <summary>
    /// 滚动排名视图初始状态的Y值
    /// </summary>
    Vector3 initialPostionOfRankScrollView_;
    /// <summary>
    /// 快速开始匹配已经持续的时间
    /// </summary>
    int currentMatchingDuration_;

    /// <summary>
    /// 点击邀请的对象id
    /// </summary>
    private int invitingUserID_;

    /// <summary>
    /// PvP中队友的信息数据
    /// </summary>
    FWUIUserData teamMateData_;

    /// <summary>
    /// 缓存住排名显示Cell
    /// </summary>
    private BetterList<GameObject> cachedRankCelllist_ = new BetterList<GameObject>();

    /// <summary>
    /// 世界排名
    /// </summary>
    private int worldRank_;

    /// <summary>
    /// 好友排名
    /// </summary>
    private int friendRank_;

    /// <summary>
    /// 缓存住好友显示Cell信息
    /// </summary>
    private Dictionary<int, GameObject> DicFriendList = new Dictionary<int, GameObject>();

    /// <summary>
    /// 缓存住商品显示Cell信息
    /// </summary>
    private Dictionary<int, GameObject> DicShopList = new Dictionary<int, GameObject>();

    /// <summary>
    /// 已经购买过购买过Buff的点列表
    /// </summary>
    private List<GameObject> listBoughtDot = new List<GameObject>();

    /// <summary>
    /// 体力不足页面
    /// </summary>
    private GameObject panelPowerLack_ = null;

    /// <summary>
    /// Local x of the world panel's left container, read once in initWorldAndFriendRank. Arrow
    /// tweens and position resets on both the world and the friend panel return to this same value.
    /// </summary>
    private float initMainContentPositionX_;

    /// <summary>
    /// Local y of the first row in each rank scroll view, set in initWorldAndFriendRank.
    /// handleButtonSelfRankingItemClicked measures its scroll target from it.
    /// </summary>
    private float rankGlobalScrollStartY_;
    private float rankFriendScrollStartY_;

    //排行所需参数
    private List<int> ladderNumList_ = new List<int>();
    /// <summary>
    /// ladderNumList_ holds player counts for six ladder groups. isGetLaddersInfo_ becomes true
    /// once a successful reply has filled that list, and beyondPercent_ is the whole-number share
    /// of players ranked at or below the player.
    /// </summary>
    private bool isGetLaddersInfo_ = false;
    private float beyondPercent_ = 0f;
    /// <summary>
    /// Starting y of a ladder bar's percentage label. The first setProgressValue call captures it
    /// and all six bars reuse it, so every bar label is assumed to start at the same y.
    /// </summary>
    private float progressBarLabelInitY_ = 0f;
    private bool isInitProgressBarLabelY_ = false;

    /// <summary>
    /// Goods ids looked for in the power shop list. The full-refill and single-point prices come
    /// from the entries whose nGoodsId equals the first two constants.
    /// </summary>
    public static int GOODS_ID_FULL_POWER = 11;
    public static int GOODS_ID_ONE_POWER  = 12;
    public static int GOODS_ID_TEN_POWER  = 13;
    public static int GOODS_ID_UNLIMITED_POWER = 14;

	/// <summary>
	/// Becomes true when an invite is broadcast and false again in handleCancelInvitingState.
	/// </summary>
	private bool isInvitingFriend_ = false;

    // 状态
    private PvPStateRoot pvpStateRoot_;
    /// <summary>
    /// One instance per state. initStates builds them, initStateMachine wires them into a
    /// parent-child tree, and states move to one another through these fields.
    /// </summary>
    private PvPStateRank pvpStateRank_;
    private PvPStatePreparing pvpStatePreparing_;
    private PvPState1v1 pvpState1v1_;
    private PvPState1v1Shop pvpState1v1Shop_;
    private PvPState1v1ShopNoMatching pvpState1v1ShopNoMatching_;
    private PvPState1v1ShopMatching pvpState1v1ShopMatching_;
    private PvPState1vN pvpState1vN_;
    private PvPState1vNShop pvpState1vNShop_;
    private PvPState1vNShopNoMatching pvpState1vNShopNoMatching_;
    private PvPState1vNShopMatching pvpState1vNShopMatching_;
    private PvPState2v2 pvpState2v2_;
    private PvPState2v2Shop pvpState2v2Shop_;
    private PvPState2v2ShopNoTeam pvpState2v2ShopNoTeam_;
    private PvPState2v2ShopNoTeamMatching pvpState2v2ShopNoTeamMatching_;
    private PvPState2v2ShopPreparedTeamMember pvpState2v2ShopPreparedTeamMember_;
    private PvPState2v2ShopTeamMemberMatching pvpState2v2ShopTeamMemberMatching_;
    private PvPState2v2Friend pvpState2v2Friend_;
    private PvPState2v2FriendNoTeam pvpState2v2FriendNoTeam_;
    private PvPState2v2FriendInviting pvpState2v2FriendInviting_;
    private PvPState2v2FriendNoTeamMatching pvpState2v2FriendNoTeamMatching_;
    private PvPState2v2FriendPreparedTeamLeader pvpState2v2FriendPreparedTeamLeader_;
    private PvPState2v2FriendTeamLeaderMatching pvpState2v2FriendTeamLeaderMatching_;
    private PvPState2v2FriendPreparedTeamMember pvpState2v2FriendPreparedTeamMember_;
    private PvPState2v2FriendTeamMemberMatching pvpState2v2FriendTeamMemberMatching_;
    private PvPStateMatchPowerNotEnough pvpStateMatchPowerNotEnough_;

    // Mark - 组件响应函数
    private void Start ()
    {
        // 初始化玩家信息
        initPlayerInfo();

        // 初始化世界与好友排行榜本人信息
        initWorldAndFriendRank();

        // 设置各个按钮的事件
        registerUIEventListener();

        // 更新购买按钮显示列表
        initBoughtDotsList();

        // 初始化状态
        initStates();

        // 初始化状态机
        initStateMachine();

        // 显示第一个界面
        showFirstView();

        //更新玩家状态
        startUpdateFriendStatus();

        // This runs after the setup calls above. initStates has to come before initStateMachine
        // registers the states, listBoughtDot is filled before any state reaches updateBoughtDots,
        // and showFirstView needs the started machine. The entry animation runs as a coroutine so
        // it can wait frames.
        StartCoroutine( enterAnimate() );

        //请求排行榜相应人数信息
        requestLaddersPersonsNum();
        // When a GameObject with this exact name exists, every collider under UI Root is disabled,
        // inactive ones included. Nothing in this code turns them back on.
        if (GameObject.Find("FWNewbieGuideEventType.guideToPvp") != null)
        {
            // Passing true to GetComponentsInChildren also returns transforms on inactive objects,
            // so colliders on hidden widgets are switched off as well.
            Transform[] allChildren = GameObject.Find("UI Root").transform.GetComponentsInChildren<Transform>(true);
            if (allChildren != null)
            {
                IEnumerable<Transform> withCollider = allChildren.Where(item => item.collider != null);
                foreach (Transform transItem in withCollider)
                {
                    transItem.collider.enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Cancels the repeating updateFriendsStatus call by method name. PvPState2v2FriendInviting
    /// calls this when it sends an invite, and handleCancelInvitingState restarts polling
    /// afterwards.
    /// </summary>
    public void stopUpdateFriendStatus()
    {
        CancelInvoke("updateFriendsStatus");
    }
    /// <summary>
    /// Polls friend states immediately and then every 5 seconds through InvokeRepeating. The
    /// replies come back through onFriendsStatusUpdate.
    /// </summary>
    public void startUpdateFriendStatus()
    {
        InvokeRepeating("updateFriendsStatus", 0.0f, 5.0f);
    }
    
    /// <summary>
    /// Task id sent with the power shop list request in PvPStateMatchPowerNotEnough and checked in
    /// the reply handlers, so shop list replies that belong to other requests are ignored.
    /// </summary>
    private const string TAG_POWER_LACK_REQUEST = "TAG_POWER_LACK_REQUEST";

    /// <summary>
    /// 更新体力物品列表信息完成回调
    /// </summary>
    private void onShopListInfoUpdated(NetWorkHttpError error, List<MarketGoods> list, FWMarketType type, List<MarketGoodsTitleData> listTitle)
    {
        // Acts only on a reply carrying this task id and the Power market type. The price scan
        // stops once both wanted goods have been seen, and a missing item leaves its price at 0.
        if ( error.strTaskId.Equals(TAG_POWER_LACK_REQUEST) )
        {
            switch (type)
            {
                case FWMarketType.Power:
                    {
						// The waiting layer is removed for both success and error replies to this
						// request.
						Messenger.Broadcast (FWEventType.U2U_RemoveWaitingLayer);
                        if ( error.nCode != FWHttpErrorCode.NET_HTTP_SUCCESS )
                        {
                            TipsLayer.showError(error.nCode, gameObject, false);
                        }
                        else
                        {
                            int fullPowerPrice = 0;         // 购买全部体力的价格
                            int onePowerPrice = 0;          // 购买一个体力的价格
                            bool isFindFullPowerPrice = false;
                            bool isFindOnePowerPrice = false;
                            foreach (MarketGoods goods in list)
                            {
                                //查找满体力价格
                                if (PanelPvP.GOODS_ID_FULL_POWER == goods.nGoodsId)
                                {
                                    isFindFullPowerPrice = true;
                                    fullPowerPrice = goods.nGoods_Price;
                                }
                                else if (PanelPvP.GOODS_ID_ONE_POWER == goods.nGoodsId)
                                {
                                    isFindOnePowerPrice = true;
                                    onePowerPrice = goods.nGoods_Price;
                                }

                                // Stops the scan once both prices are known. If the list holds
                                // neither item, both prices stay 0 and the page still opens.
                                if (isFindFullPowerPrice && isFindOnePowerPrice)
                                    break;
                            }

                            // The purchase page is instantiated from Resources, parented to this
                            // panel at unit scale and zero offset, and then given the two prices.
                            GameObject panelPowerLack = (GameObject)GameObject.Instantiate(Resources.Load("UI/PowerPurchase/PowerLackPage"));
                            if (null != panelPowerLack)
                            {
                                panelPowerLack.transform.parent = this.transform;
                                panelPowerLack.transform.localScale = Vector3.one;
                                panelPowerLack.transform.localPosition = Vector3.zero;

                                PowerLackPage powerLackPage = panelPowerLack.GetComponent<PowerLackPage>();
                                powerLackPage.initData(fullPowerPrice, onePowerPrice);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Empty completion callback handed to the scale tween in enterAnimate.
    /// </summary>
    private void enterCallback()
    {

    }

    /// <summary>
    /// Each yield return 0 suspends for one frame, so the scale-in tween starts two frames after
    /// Start.
    /// </summary>
    private IEnumerator enterAnimate()
    {
        yield return 0;

        yield return 0;
        PackageAndBuildData.AddTweenScale(gameObject, new Callback(enterCallback));
    }

    private void Update ()
    {
        
    }

    /// <summary>
    /// Cells in cachedRankCelllist_ were detached with parent = null, which makes them scene roots
    /// that destroying this panel would not remove. They are destroyed one by one here, before the
    /// state machine is cleared.
    /// </summary>
    private void OnDestroy()
    {
        // 将对象池中的对象Destroy
        if (cachedRankCelllist_.size > 0)
        {
            for (int i = 0; i < cachedRankCelllist_.size; ++i )
            {
                GameObject item = cachedRankCelllist_[i];
                NGUITools.Destroy(item);
            }
        }

        clear();
    }

    /// <summary>
    /// Registers panel-level Messenger handlers each time the panel is enabled. OnDisable removes
    /// the same set with matching signatures, so any handler added here needs a matching removal
    /// there.
    /// </summary>
    void OnEnable()
    {
        //邀请好友
        Messenger.AddListener<int>(FWEventType.U2U_InviteFriend, onFriendCellInviteButtonClicked);
        //请求好友状态
        Messenger.AddListener<List<UIUserState>>(FWEventType.G2U_RespondUserState, onFriendsStatusUpdate);

        Messenger.AddListener<int>(FWEventType.U2U_CancelInviteFriend, onFriendCellCancelButtonClicked);
        Messenger.AddListener<int>(FWEventType.U2U_BuyItem, onShopCellButtonClicked);
        Messenger.AddListener<UINotifyJoinGame>(FWEventType.G2U_NotifyJoinGame, handleNotifyJoinGame);

        Messenger.AddListener<int, string>(FWEventType.U2U_JoinGame, joinGame); // 消息中心中暂且没有发送，为通过QQ好友邀请赋值预留

        Messenger.AddListener<Login.ReplyMessage>(FWEventType.G2U_RespondCreateGame, onRespondCreateGame);
        Messenger.AddListener<Login.ReplyMessage>(FWEventType.G2U_RespondInviteGame, onRespondInviteGame);
        Messenger.AddListener<Login.ReplyMessage>(FWEventType.G2U_RespondJoinGame, onRespondJoinGame);

        Messenger.AddListener(FWEventType.G2U_KeyEscapeUp, onKeyEscapeUp);

        Messenger.AddListener(FWEventType.U2U_RemovePowerLackPage, onPowerLackPageRemove);

        Messenger.AddListener<NetWorkHttpError, Dictionary<string, object>>(FWEventType.G2U_RespondGetLaddersPersonsNum, onRespondGetLaddersPersonsNum);
    }
    /// <summary>
    /// Mirror of OnEnable. Each removal uses the same event type, generic arguments and handler as
    /// its add.
    /// </summary>
    void OnDisable()
    {
        Messenger.RemoveListener<int>(FWEventType.U2U_InviteFriend, onFriendCellInviteButtonClicked);
        Messenger.RemoveListener<List<UIUserState>>(FWEventType.G2U_RespondUserState, onFriendsStatusUpdate);
        
        Messenger.RemoveListener<int>(FWEventType.U2U_CancelInviteFriend, onFriendCellCancelButtonClicked);
        Messenger.RemoveListener<int>(FWEventType.U2U_BuyItem, onShopCellButtonClicked);
        Messenger.RemoveListener<UINotifyJoinGame>(FWEventType.G2U_NotifyJoinGame, handleNotifyJoinGame);
        
        Messenger.RemoveListener<int, string>(FWEventType.U2U_JoinGame, joinGame);

        Messenger.RemoveListener<Login.ReplyMessage>(FWEventType.G2U_RespondCreateGame, onRespondCreateGame);
        Messenger.RemoveListener<Login.ReplyMessage>(FWEventType.G2U_RespondInviteGame, onRespondInviteGame);
        Messenger.RemoveListener<Login.ReplyMessage>(FWEventType.G2U_RespondJoinGame, onRespondJoinGame);

        Messenger.RemoveListener(FWEventType.G2U_KeyEscapeUp, onKeyEscapeUp);

        Messenger.RemoveListener(FWEventType.U2U_RemovePowerLackPage, onPowerLackPageRemove);

        Messenger.RemoveListener<NetWorkHttpError, Dictionary<string, object>>(FWEventType.G2U_RespondGetLaddersPersonsNum, onRespondGetLaddersPersonsNum);
    }

    /// <summary>
    /// Asks for player counts per ladder level. The answer arrives through
    /// onRespondGetLaddersPersonsNum, which OnEnable registers.
    /// </summary>
    public void requestLaddersPersonsNum()
    {
        //请求所有排位的信息
        Messenger.Broadcast(FWEventType.U2G_RequestLaddersPersonsNum);
    }

    /// <summary>
    /// 接收到signalr返回的排位人数
    /// </summary>
    public void onRespondGetLaddersPersonsNum(NetWorkHttpError error, Dictionary<string, object> result)
    {
        // On an error, ladderNumList_ and isGetLaddersInfo_ stay as they were. If no data has
        // arrived yet, the bottom view keeps showing its waiting widget.
        if (error.nCode != FWHttpErrorCode.NET_HTTP_SUCCESS)
        {
            return;
        }


        int total = 0;
        List<int> levelInfoGroupList = new List<int>();

        // Six group slots are created up front, one for each tier bar in
        // updateGlobalRightContentBottom.
        for (int indexL3 = 0; indexL3 < 6; indexL3++)
        {
            levelInfoGroupList.Add(0);
        }

        // Keys are ladder levels and values are player counts, both parsed with int.Parse, which
        // throws FormatException on non-numeric text. Every count adds to total, but counts for
        // level 0 or lower are left out of the groups.
        foreach (KeyValuePair<string, object> keyValue in result)
        {
            int level = int.Parse(keyValue.Key);                    //等级
            int levelNum = int.Parse(keyValue.Value.ToString());    //等级人数
            total += levelNum;
            if (level >= 1)
            {
                // Three levels per group. Levels 1 to 3 go to group 0, level 7 gives (7-1)/3 = 2,
                // and level 18 gives 5, the last slot.
                int levelGroup = (level - 1) / 3;
                levelInfoGroupList[levelGroup] += levelNum;
            }
        }

        ladderNumList_ = levelInfoGroupList;
        
        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        int globalRank = userData.globalRank;
        //计算超过万分比
        float beyondPercent = (total - globalRank + 1) * 1.0f / total * 100;

        // A nonzero share under 1 percent is raised to 1 so it never prints as 0. For example,
        // total 1000 and rank 995 give 6 / 1000 * 100 = 0.6, which is shown as 1. Total 1000 and
        // rank 500 give 50.1.
        if (beyondPercent > 0 && beyondPercent < 1)
        {
            beyondPercent = 1;
        }

        // The cast truncates, so 50.1 is stored as 50 and the label never shows decimals.
        beyondPercent_ = (int)beyondPercent;

        isGetLaddersInfo_ = true;

        // Refreshes the world right-hand view now that data is ready, which also rebuilds the
        // ladder bars.
        updateGlobalRightContentView();
    }

	/// <summary>
	/// Stores the inviting flag: true when an invite is sent, false when inviting ends.
	/// </summary>
	public void setInvitingFriendState(bool isInviting)
	{
		isInvitingFriend_ = isInviting;
	}
    
    /// <summary>
    /// Copies the name and score from the current user data into the header labels once, at Start.
    /// </summary>
    private void initPlayerInfo()
    {
        FWUIUserData data = FWUserManager.GetInstance().GetUserData();
        labelPlayerName_.GetComponent<UILabel>().text = data.name;
        labelPalyerScore_.GetComponent<UILabel>().text = data.score.ToString();
    }

    /// <summary>
    /// 计算周奖励 
    /// </summary>
    /// <param name="rank"> 排名 </param>
    /// <returns></returns>
    private int calculateAwardWeek(int rank)
    {
        // Weekly reward by rank: a fixed table for ranks 1 to 10, a linear slide from 2000 at rank
        // 11 down to 200 at rank 10000, and a flat 200 beyond that. Rank 0 or below falls to the
        // default case and returns 0. For example, rank 5005 gives 2000 - 4994 * 1800 / 9989 =
        // 1100.09, which truncates to 1100.
        int reward = 0;
        if (rank <= 10)
        {
            switch (rank)
            {
                case 1:
                    reward = 5000;
                    break;
                case 2:
                    reward = 4500;
                    break;
                case 3:
                    reward = 4000;
                    break;
                case 4:
                    reward = 3600;
                    break;
                case 5:
                    reward = 3200;
                    break;
                case 6:
                    reward = 2900;
                    break;
                case 7:
                    reward = 2600;
                    break;
                case 8:
                    reward = 2400;
                    break;
                case 9:
                    reward = 2200;
                    break;
                case 10:
                    reward = 2000;
                    break;
                default:
                    break;
            }
        }
        else if (rank <= 10000) 
	    {
            // At rank 11 the subtracted part is 0, giving 2000. At rank 10000 it is 9989 * 1800 /
            // 9989 = 1800, giving 200, so both ends meet the neighbouring branches.
            reward = (int)(2000f - (rank - 11) * (1800) * 1.0f / (9989f));
	    }
        else
        {
            reward = 200;
        }

        return reward;
    }

    /// <summary>
    /// Fills the world panel's right side from the current user: ladder icon, ladder name, star
    /// count, global rank, this week's reward and the reward for one place higher. It then rebuilds
    /// the ladder bars. Every child is found by a fixed hierarchy path, so renaming a node in the
    /// prefab breaks its lookup.
    /// </summary>
    private void updateGlobalRightContentView()
    {
        FWUIUserData user = FWUserManager.GetInstance().GetUserData();
        int myRank = user.globalRank;
        
        UISprite ladderSprite = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Left/LadderSprite").gameObject.GetComponent<UISprite>();
		ladderSprite.spriteName = Utils.getPvPLadderSpriteNameByLevel( user.ladder_level );
        
        UILabel ladderName = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Left/LadderDescriptionBkg/LadderName").gameObject.GetComponent<UILabel>();
		ladderName.text = Utils.getPvPLadderLevelPrefixNameByLevel(user.ladder_level);
        
        UILabel ladderLevel = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Left/LadderDescriptionBkg/LadeerLevel").gameObject.GetComponent<UILabel>();
		// The star count is shown followed by a literal suffix character.
		ladderLevel.text = Utils.getPvPLadderLevelStarByLevel(user.ladder_level) + "星";
        
        UILabel rank = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Middle/RankScoreBkg/ScoreText").gameObject.GetComponent<UILabel>();
        rank.text = myRank.ToString();
        
        UILabel awardWeek = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Right/TopContainer/NumLabel").gameObject.GetComponent<UILabel>();
        awardWeek.text = calculateAwardWeek(myRank).ToString();

        UILabel tomorrowAward = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Right/BottomContainer/NumLabel").gameObject.GetComponent<UILabel>();
        // Rank 1 has no higher place, so the next-reward block and the arrow are hidden and the
        // max-award text and star container are shown. No branch here turns them back for other
        // ranks.
        if (myRank == 1)
        {
            //第一名隐藏箭头 和 隐藏明天可升级的奖励信息
            GameObject bottomContainer = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Right/BottomContainer").gameObject;
            bottomContainer.SetActive(false);

            GameObject arrow = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Right/TopContainer/Arrow").gameObject;
            arrow.SetActive(false);

            //显示最高奖励
            GameObject MaxAward = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Right/TopContainer/MaxAwardDescription").gameObject;
            MaxAward.SetActive(true);

            GameObject StarContainer = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Middle/RankScoreBkg/StarContainer").gameObject;
            StarContainer.SetActive(true);
        }
        else if (myRank > 1 && myRank <= 10000)
        {
            // Shows what one place higher would pay. For example, rank 12 earns 1999 (2000 - 1800
            // / 9989, truncated), and this label shows 2000, the value for rank 11.
            tomorrowAward.text = calculateAwardWeek(myRank - 1).ToString();
        }
        else if (myRank > 10000)
        {
            // Past rank 10000 the next target is entry into that range, whose reward is the flat
            // 200 that calculateAwardWeek returns there.
            UILabel tomorrowAwardTitle = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/TopContainer/Right/BottomContainer/TitleLabel").gameObject.GetComponent<UILabel>();
            tomorrowAwardTitle.text = "达10000名内";
            tomorrowAward.text = "200";
        }

        updateGlobalRightContentBottom();
    }

    //更新世界排行的底部界面
    private void updateGlobalRightContentBottom()
    {
        // Builds the six ladder bars from ladderNumList_. Until a successful ladder reply has
        // arrived, only the waiting widget shows and the method returns early.
        GameObject bottomSpriteContainer = transform.FindChild("PanelRanking/WorldContentPanel/RightContainer/BkgSprite/BottomContainer/Bkg/ContentContainer").gameObject;

        GameObject contentContainer = bottomSpriteContainer.transform.FindChild("Content").gameObject;
        GameObject waitingContainer = bottomSpriteContainer.transform.FindChild("PanelWaiting").gameObject;

        if (isGetLaddersInfo_)
        {
            contentContainer.SetActive(true);
            waitingContainer.SetActive(false);
        }
        else
        {
            contentContainer.SetActive(false);
            waitingContainer.SetActive(true);

            return;
        }

        UILabel Tip = bottomSpriteContainer.transform.FindChild("Content/Tip/NumLabel").gameObject.GetComponent<UILabel>();
        Tip.text = beyondPercent_ + "%";

        GameObject ProgressBar_bronze = bottomSpriteContainer.transform.FindChild("Content/Graphics/RankLineSprite/Progress1").gameObject;
        GameObject ProgressBar_silver = bottomSpriteContainer.transform.FindChild("Content/Graphics/RankLineSprite/Progress2").gameObject;
        GameObject ProgressBar_gold = bottomSpriteContainer.transform.FindChild("Content/Graphics/RankLineSprite/Progress3").gameObject;
        GameObject ProgressBar_platinum = bottomSpriteContainer.transform.FindChild("Content/Graphics/RankLineSprite/Progress4").gameObject;
        GameObject ProgressBar_aetherx = bottomSpriteContainer.transform.FindChild("Content/Graphics/RankLineSprite/Progress5").gameObject;
        GameObject ProgressBar_aether = bottomSpriteContainer.transform.FindChild("Content/Graphics/RankLineSprite/Progress6").gameObject;    

        // Sum over all groups, used as the denominator below. It excludes counts for levels 0 or
        // lower, which the reply handler kept out of the groups.
        int levelNumSum = 0;
        for (int indexL3 = 0; indexL3 < ladderNumList_.Count; indexL3++)
        {
            levelNumSum += ladderNumList_[indexL3];
        }

        // Bars are listed in group order, so bar i shows ladderNumList_[i]. Both lists have to
        // stay six entries long.
        List<GameObject> progressBarList = new List<GameObject>();
        progressBarList.Add(ProgressBar_bronze);
        progressBarList.Add(ProgressBar_silver);
        progressBarList.Add(ProgressBar_gold);
        progressBarList.Add(ProgressBar_platinum);
        progressBarList.Add(ProgressBar_aetherx);
        progressBarList.Add(ProgressBar_aether);

        FWUIUserData user = FWUserManager.GetInstance().GetUserData();
        int myLevel = user.ladder_level;  //玩家当前段位
        List<ProgressParam> arrProgressParam = new List<ProgressParam>();

        for (int indexL3 = 0; indexL3 < progressBarList.Count; indexL3++)
        {
            arrProgressParam.Add(new ProgressParam(0, false));          
        }

        //计算进度条的值
        float maxNum = 0;
        int maxProgressBarIndex = -1;
        for (int indexL3 = 0; indexL3 < progressBarList.Count; indexL3++)
        {
            float levelPercent = (ladderNumList_[indexL3]) * 1.0f / levelNumSum;
            bool ishigher = false;
            // Groups up to the player's own group are marked as higher. For example, ladder level
            // 8 gives group (8-1)/3 = 2, so bars 0, 1 and 2 get the highlighted sprite.
            int maxLevelGroup = (myLevel - 1) / 3;

            if (indexL3 <= maxLevelGroup)
            {
                ishigher = true;
            }

            if (maxNum < levelPercent)
            {
                maxNum = levelPercent;
                maxProgressBarIndex = indexL3;
            }

            float progressValue = levelPercent * 100;

            // Any nonzero share under 1 percent is shown as 1, so a small group still gets a
            // visible bar.
            if (progressValue > 0 && progressValue < 1)
            {
                progressValue = 1;
            }

            int progressValueInt = (int)progressValue;
            arrProgressParam[indexL3].value = progressValueInt;
            arrProgressParam[indexL3].isHigher = ishigher;
        }

        //把最大值进度条填满
        if (maxProgressBarIndex != -1)
        {
            int sumTempTotal = 0;
            for (int indexL3 = 0; indexL3 < arrProgressParam.Count; indexL3++)
            {
                if (indexL3 == maxProgressBarIndex)    //除了当前进度条
                {
                    continue;
                }
                sumTempTotal += arrProgressParam[indexL3].value;
            }

            arrProgressParam[maxProgressBarIndex].value = 100 - sumTempTotal;
        }

        for (int indexL3 = 0; indexL3 < arrProgressParam.Count; indexL3++)
        {
            setProgressValue(progressBarList[indexL3], arrProgressParam[indexL3].value, arrProgressParam[indexL3].isHigher);
        }
    }

    /// <summary>
    /// Sets one bar's fill from a 0 to 100 value, chooses the highlighted or grey sprite, and
    /// writes the percent label. The label is then moved so it follows the top of the filled part.
    /// </summary>
    public void setProgressValue(GameObject progressObj, int value, bool isHigher)
    {
        UIProgressBar ProgressBar = progressObj.GetComponent<UIProgressBar>();
        ProgressBar.value = value / 100f;
        //ishigher为当前等级及以下的等级
        if (isHigher)
        {
            progressObj.GetComponent<UISprite>().spriteName = "Sprite_Rank_YWBox";
        }
        else
        {
            progressObj.GetComponent<UISprite>().spriteName = "Sprite_Rank_GYBox";
        }

        GameObject numLabelObj = progressObj.transform.FindChild("NumLabel").gameObject;
        numLabelObj.GetComponent<UILabel>().text = value.ToString() + "%";

        float numLabelHeight = numLabelObj.GetComponent<UILabel>().localSize.y; //替代值 25
        //进度条高
        UISprite progressObjSprite = progressObj.GetComponent<UISprite>();
        // Height of the unfilled part of the bar. For example, a 200-unit sprite at value 0.3
        // gives 200 * 0.7 = 140, so with a 20-unit label the label sits at start y - 140 + 10.
        float progressBarHeight = (progressObjSprite.localSize.y) * (1 - ProgressBar.value); //进度条占该条具体高度 * 进度条真实渲染比例

        // Only the first call records the label's starting y. Later calls reuse it, so repeated
        // refreshes do not stack offsets onto labels that have already moved.
        if (!isInitProgressBarLabelY_)
        {
            isInitProgressBarLabelY_ = true;
            progressBarLabelInitY_ = numLabelObj.transform.localPosition.y;
        }
        
        //Y值加上一个进度的百分比加上百分比一半的高度
        numLabelObj.transform.localPosition = new Vector3(numLabelObj.transform.localPosition.x, progressBarLabelInitY_ - progressBarHeight + numLabelHeight * 0.5f, numLabelObj.transform.localPosition.z);
    }
    
    /// <summary>
    /// 更新自己的排名的信息
    /// </summary>
    /// <param name="rankType"></param>
    public void updateSelfRankInfo(RankType rankType)
    {
        // Fills the self row above the chosen rank list, using worldRank_ or friendRank_ from
        // initWorldAndFriendRank. Any type other than RANK_GLOBAL uses the friend row.
        GameObject rankObj = null;
        int rank = 0;
        if (rankType == RankType.RANK_GLOBAL)
        {
            rankObj = transform.FindChild("PanelRanking/WorldContentPanel/LeftContainer/SelfRankingItem").gameObject;
            rank = worldRank_;
        }
        else
        {
            rankObj = transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer/SelfRankingItem").gameObject;
            rank = friendRank_;
        }

        if (null != rankObj)
        {
            FWUIUserData userData = FWUserManager.GetInstance().GetUserData();

            UILabel Labelrank = rankObj.transform.FindChild("LabelRank").gameObject.GetComponent<UILabel>();
            Labelrank.text = rank.ToString();

            string sprite = string.Empty;
            // Ranks 1 to 3 hide the number and set a medal background sprite. Other ranks leave
            // the number label and the background as they were.
            switch (rank)
            {
                case 1:
                    sprite = "Sprite_Rank_1st";
                    break;
                case 2:
                    sprite = "Sprite_Rank_2nd";
                    break;
                case 3:
                    sprite = "Sprite_Rank_3rd";
                    break;
                default:
                    break;
            }

            if (sprite.Length > 0)
            {
                Labelrank.gameObject.SetActive(false);
                UISprite rankingSprite = rankObj.transform.FindChild("RankingBkg").gameObject.GetComponent<UISprite>();
                rankingSprite.spriteName = sprite;
            }

            UILabel LabelName = rankObj.transform.FindChild("SpriteNameBg/LabelName").gameObject.GetComponent<UILabel>();
            LabelName.text = userData.name;

            UISprite Avatar = rankObj.transform.FindChild("SpriteAvatarBg/SpriteAvatar").gameObject.GetComponent<UISprite>();
            // The avatar sprite name is looked up in AvatarItemDic by avatarId, so the user's
            // avatarId must be a key there.
            Avatar.spriteName = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[userData.avatarId].strSpriteFileName;

            UISprite LadderLevel = rankObj.transform.FindChild("SpriteLadderLevel").gameObject.GetComponent<UISprite>();
            LadderLevel.spriteName = Utils.getPvPLadderSpriteNameByLevel(userData.ladder_level);

            UILabel Labelscore = rankObj.transform.FindChild("LabelScore").gameObject.GetComponent<UILabel>();
			Labelscore.text = userData.score.ToString();
        }
    }

    /// <summary>
    /// 重置到二级界面的中心位置
    /// </summary>
    /// <param name="rankType"></param>
    public void resetMainContentViewPosition(RankType rankType)
    {
        // Puts the chosen panel's left container back at the x stored at Start, undoing an arrow
        // slide, then refreshes that UIPanel. RANK_NONE changes nothing.
        GameObject panelWorld = transform.FindChild("PanelRanking/WorldContentPanel").gameObject;
        GameObject panelFriend = transform.FindChild("PanelRanking/FriendContentPanel").gameObject;
        if (rankType == RankType.RANK_GLOBAL)
        {
            GameObject leftContainerObj = panelWorld.transform.FindChild("LeftContainer").gameObject;
            leftContainerObj.transform.localPosition = new Vector3(initMainContentPositionX_, leftContainerObj.transform.localPosition.y, leftContainerObj.transform.localPosition.z);
            panelWorld.GetComponent<UIPanel>().Refresh();
        }
        else if (rankType == RankType.RANK_FRIEND)
        {
            GameObject leftContainerObj = panelFriend.transform.FindChild("LeftContainer").gameObject;
            leftContainerObj.transform.localPosition = new Vector3(initMainContentPositionX_, leftContainerObj.transform.localPosition.y, leftContainerObj.transform.localPosition.z);
            panelFriend.GetComponent<UIPanel>().Refresh();
        }
    }
   
    /// <summary>
    /// 重置主界面内容
    /// </summary>
    /// <param name="rankType"></param>
    public void resetMainContentView(RankType rankType)
    {
        // Shows one ranking panel and hides the other. It then shows the left arrow and hides the
        // right one, which matches the unslid layout.
        GameObject panelWorld = transform.FindChild("PanelRanking/WorldContentPanel").gameObject;
        GameObject panelFriend = transform.FindChild("PanelRanking/FriendContentPanel").gameObject;
        if (rankType == RankType.RANK_GLOBAL)
        {
            panelWorld.SetActive(true);
            panelFriend.SetActive(false);
        }
        else if (rankType == RankType.RANK_FRIEND)
        {
            panelWorld.SetActive(false);
            panelFriend.SetActive(true);
        }

        setVisibleLeftArrowButton(rankType, true);
        setVisibleRightArrowButton(rankType, false);
    }

    /// <summary>
    /// 显示好友相关的UI
    /// </summary>
    public void showFriendRankViewWithNoneFriend()
    {
        // The friend rank area shows the placeholder instead of the scroll view. Used when
        // isOwningFriends is false.
        transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer/TopContainer/NoneFriendContainer").gameObject.SetActive(true);
        transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer/TopContainer/ScrollViewRank").gameObject.SetActive(false);
    }

    public void showFriendRankViewWithOwnFriend()
    {
        transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer/TopContainer/NoneFriendContainer").gameObject.SetActive(false);
        transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer/TopContainer/ScrollViewRank").gameObject.SetActive(true);
    }

    /// <summary>
    /// 获取当前好友界面底部的前一位的信息
    /// </summary>
    /// <returns></returns>
    public UIUserRankItem getPreFriendInfo()
    {
        // Returns the friend ranked directly above the player in ListRankFriends. When the player
        // is first or absent, it returns a new default UIUserRankItem rather than null.
        UIUserRankItem preFriendInfo = new UIUserRankItem();

        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        int myIndex = -1;
        List<UIUserRankItem> listRankFriend = FWUserManager.GetInstance().ListRankFriends;
        if (null != listRankFriend && listRankFriend.Count > 0) 
        {
            for (int index = 0; index < listRankFriend.Count; ++index)
            {
                if (listRankFriend[index].userId == userData.id)
                {
                    myIndex = index;
                    break;
                }
            }
        }

        //排名大于一才有之前的排名
        if (myIndex > 0)
        {
            preFriendInfo = listRankFriend[myIndex - 1];
        }

        return preFriendInfo;
    }

    /// <summary>
    /// Fills up to five player slots at the bottom of the friend view. With five or more entries,
    /// all slots and the dots sprite show; with fewer, only the first friendCount slots show. The
    /// fill loop indexes slots by list position, so callers pass at most five entries, which
    /// getFriendInfoAfterFive guarantees.
    /// </summary>
    public void updateFriendRightContentBottom(List<UIUserRankItem> friendList)
    {
        GameObject containerObj = transform.FindChild("PanelRanking/FriendContentPanel/RightContainer/OwnFriendView/BottomContainer/Bkg/Bottom").gameObject;

        List<GameObject> playerItemList = new List<GameObject>();
        playerItemList.Add(containerObj.transform.FindChild("PlayerItem1").gameObject);
        playerItemList.Add(containerObj.transform.FindChild("PlayerItem2").gameObject);
        playerItemList.Add(containerObj.transform.FindChild("PlayerItem3").gameObject);
        playerItemList.Add(containerObj.transform.FindChild("PlayerItem4").gameObject);
        playerItemList.Add(containerObj.transform.FindChild("PlayerItem5").gameObject);
        GameObject dotSpriteObj = containerObj.transform.FindChild("DotsSprite").gameObject;

        int friendCount = friendList.Count;
        if (friendCount >= playerItemList.Count)
        {
            dotSpriteObj.SetActive(true);

            for (int index = 0; index < playerItemList.Count; ++index)
            {
                playerItemList[index].SetActive(true);
            }
        }
        else
        {
            dotSpriteObj.SetActive(false);

            for (int index = 0; index < playerItemList.Count; ++index)
            {
                if (index < friendCount)
                {
                    playerItemList[index].SetActive(true);
                }
                else
                {
                    playerItemList[index].SetActive(false);
                }
            }
        }

        for (int index = 0; index < friendCount; ++index)
        {
            GameObject playerItem = playerItemList[index];
            UIUserRankItem rankItem = friendList[index];

            UISprite avatarSprite = playerItem.transform.FindChild("AvatarFrame/Avatar").GetComponent<UISprite>();
            avatarSprite.spriteName = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[rankItem.avatarId].strSpriteFileName;

            UILabel nameLabel = playerItem.transform.FindChild("NameLabel").GetComponent<UILabel>();
            nameLabel.text = rankItem.nickName;

            UISprite ladderSprite = playerItem.transform.FindChild("LadderSprite").GetComponent<UISprite>();
            ladderSprite.spriteName = Utils.getPvPLadderSpriteNameByLevel(rankItem.ladder_level);
        }
    }

    /// <summary>
    /// 获取当前好友界面底部的前五位的信息
    /// </summary>
    /// <returns></returns>
    public List<UIUserRankItem> getFriendInfoAfterFive()
    {
        // Collects up to five friends ranked directly below the player. For example, eight entries
        // with the player at index 4 yield indexes 5, 6 and 7. If the player is not in the list,
        // the result is empty.
        List<UIUserRankItem> friendList = new List<UIUserRankItem>();

        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        int myIndex = -1;
        List<UIUserRankItem> listRankFriend = FWUserManager.GetInstance().ListRankFriends;
        int count = listRankFriend.Count;
        if (null != listRankFriend && count > 0)
        {
            for (int index = 0; index < count; ++index)
            {
                UIUserRankItem friend = listRankFriend[index];
                if (friend.userId == userData.id)
                {
                    myIndex = index;
                    break;
                }
            }
        }

        if (myIndex >= 0)
        {
            for (int index = 1; index <= 5; ++index)
            {
                int offsetIndex = myIndex + index;
                if (offsetIndex < count)
                {
                    friendList.Add(listRankFriend[offsetIndex]);
                }
                else
                {
                    break;
                }
            }
        }

        return friendList;
    }

    /// <summary>
    /// 是否显示排位变化,世界排行需要显示，好友排行不需要显示
    /// </summary>
    /// <param name="rankType"></param>
    /// <returns></returns>
    private bool isShowRankChange(RankType rankType)
    {
        // Only the world list passes true to its cells for the rank change display.
        return (RankType.RANK_GLOBAL == rankType) ? true : false;
    }
   
    
   
    /// <summary>
    /// 更新排行表
    /// </summary>
    public void updateRankList(RankType rankType, List<UIUserRankItem> list)
    {
        // Syncs the rank grid with list, reusing existing cells and the shared cache, and cuts
        // world lists to 100 rows. A null or empty list moves every child to the cache, and an
        // empty grid instantiates one new cell per row. With fewer children than rows, existing
        // cells are updated and new ones appended; otherwise surplus children go to the cache from
        // the end and the rest are updated.
        bool isShowChange = isShowRankChange(rankType);
        int num = (null == list) ? 0 : list.Count;

		if (rankType == RankType.RANK_GLOBAL && num > 100)
        {
            num = 100;
        }

        GameObject grid = null;
        if (rankType == RankType.RANK_GLOBAL)
        {
            grid = gridRank_;
        }
        else if (rankType == RankType.RANK_FRIEND)
        {
            grid = friendGridRank_;
        }

        Transform tran = grid.transform;
        UIGrid uiGrid   = grid.GetComponent<UIGrid>();
        // Get the current children
        BetterList<Transform> children = uiGrid.GetChildList();
        // Cells are hidden and detached before caching, so the grid no longer lists them. The
        // append branch reuses them later.
        if (null == list)
        {
            while (children.size > 0)
            {
                Transform node = children[children.size - 1];
                NGUITools.SetActive(node.gameObject, false);
                node.parent = null;
                cachedRankCelllist_.Add(node.gameObject);
                children.RemoveAt(children.size - 1);
            }
        }
        else
        {
            // With an empty grid, every cell is a new instance even if the cache holds cells, and
            // the grid is flagged to lay them out.
            if ( 0 == children.size)
            {
                for (int i = 0; i < num; i++)
                {
                    GameObject node = (GameObject)GameObject.Instantiate(Resources.Load("UI/PVP/RankListCell"));
                    node.name = "RankListCell" + i;
                    Transform trans = node.transform;
                    trans.parent = tran;
                    trans.localPosition = Vector3.zero;
                    trans.localScale = new Vector3(1f, 1f, 1f);
                    RankListCell cell = node.GetComponent<RankListCell>();
                    cell.updateCell(list[i], isShowChange);
                }
                tran.gameObject.GetComponent<UIGrid>().repositionNow = true;
            }
            else if (0 == num)
            {
                while (children.size > 0)
                {
                    Transform node = children[children.size - 1];
                    NGUITools.SetActive(node.gameObject, false);
                    node.parent = null;
                    cachedRankCelllist_.Add(node.gameObject);
                    children.RemoveAt(children.size - 1);
                }
            }
            else if ( children.size < num )
            {
                // For example, 3 children and 5 rows update rows 0 to 2 in place, then add rows 3
                // and 4. Each new row sits one cell height below the previous one and comes from
                // the cache when possible.
                int count = children.size;
                for (int i = 0; i < count; i++)
                {
                    children[i].gameObject.GetComponent<RankListCell>().updateCell(list[i], isShowChange);
                }

                int bgn = count;
                int end = num;

                // count is at least 1 here because the empty-grid case was handled first, so
                // children[count - 1] exists.
                Transform lastTran = children[count - 1];
                for (int i = bgn; i < end; i++)
                {
                    GameObject node = null;
                    // A cached cell is taken from the front, renamed for its new row and
                    // reactivated; with an empty cache a fresh cell is loaded instead. Both kinds
                    // are positioned by hand rather than through grid repositioning.
                    if (cachedRankCelllist_.size > 0)
                    {
                        node = cachedRankCelllist_[0];
                        cachedRankCelllist_.RemoveAt(0);
                        node.name = "RankListCell" + i;
                        Transform trans = node.transform;
                        trans.parent = tran;
                        trans.localPosition = lastTran.localPosition + new Vector3(0f, -lastTran.gameObject.GetComponent<UIWidget>().localSize.y, 0f);
                        trans.localScale = Vector3.one;

                        node.GetComponent<RankListCell>().updateCell(list[i], isShowChange);

                        NGUITools.SetActive(node, true);
                    }
                    else
                    {
                        node = (GameObject)GameObject.Instantiate(Resources.Load("UI/PVP/RankListCell"));
                        node.name = "RankListCell" + i;
                        Transform trans = node.transform;
                        trans.parent = tran;
                        trans.localPosition = lastTran.localPosition + new Vector3(0f, -lastTran.gameObject.GetComponent<UIWidget>().localSize.y, 0f);
                        trans.localScale = Vector3.one;

                        node.GetComponent<RankListCell>().updateCell(list[i], isShowChange);
                    }
                    
                    
                    lastTran = node.transform;
                }
            }
            else
            {
                // For example, 5 children and 2 rows move the last three cells to the cache, then
                // rewrite rows 0 and 1. When the counts are equal, the removal loop is skipped and
                // the rows are only rewritten.
                int count  = children.size - num;
                for (int index = 0; index < count; ++index)
                {
                    Transform node = children[children.size - 1];
                    NGUITools.SetActive(node.gameObject, false);
                    node.parent = null;
                    cachedRankCelllist_.Add(node.gameObject);
                    children.RemoveAt(children.size - 1);      
                }

                for (int i = 0; i < num; ++i)
                {
                    children[i].gameObject.GetComponent<RankListCell>().updateCell(list[i], isShowChange);
                }
            }
        }

        // The scroll view is reset after each rebuild so the list shows from its start.
        if (rankType == RankType.RANK_GLOBAL)
        {
            scrollviewRankGlobal_.GetComponent<UIScrollView>().ResetPosition();
        }
        else if (rankType == RankType.RANK_FRIEND)
        {
            scrollviewRankFriend_.GetComponent<UIScrollView>().ResetPosition();
        }
    }


    /// <summary>
    /// 初始化商店列表
    /// </summary>
    public void initShopList()
    {
        // Creates one shop cell per buff offer and indexes it by goods id in DicShopList.
        // Dictionary.Add throws on a repeated goods id, so offer ids must be unique.
        List<MarketGoods> bufferInfoList = UIBufferInfoHelper.getInstance().bufferInfoList;
        if (null != bufferInfoList && bufferInfoList.Count > 0)
        {
            for (int i = 0; i < bufferInfoList.Count; ++i)
            {
                GameObject node = (GameObject)GameObject.Instantiate(Resources.Load("UI/PVP/PvPShopListCell"));
                node.name = "PvPShopListCell" + i;
                Transform trans = node.transform;
                trans.parent = gridShop_.transform;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                PvPShopListCell cell = node.GetComponent<PvPShopListCell>();
                cell.updateCell(bufferInfoList[i]);

                DicShopList.Add(bufferInfoList[i].nGoodsId, node);
            }
            gridShop_.GetComponent<UIGrid>().repositionNow = true;
            scrollviewShop_.GetComponent<UIScrollView>().ResetPosition();
        }

        // The bought dots are refreshed even when the offer list is empty or null.
        updateBoughtDots(FWUserManager.GetInstance().GetUserData().listBuff);
    }

    /// <summary>
    /// 开始匹配计时
    /// </summary>
    public void startMatchingTiming()
    {
        // Resets the elapsed time and the label, then calls updateMatchingDuration once a second,
        // starting one second from now.
        currentMatchingDuration_ = 0;
        labelMatchingDuration_.GetComponent<UILabel>().text = "00:00";
        InvokeRepeating("updateMatchingDuration", 1.0f, 1.0f);
    }

    /// <summary>
    /// 结束匹配计时
    /// </summary>
    public void stopMatchingTiming()
    {
        // Stops the ticking and sets the label back to 00:00, so the next matching run starts from
        // zero.
        CancelInvoke("updateMatchingDuration");
        currentMatchingDuration_ = 0;
        labelMatchingDuration_.GetComponent<UILabel>().text = "00:00";
    }

    /// <summary>
    /// 初始化好友列表
    /// </summary>
    public void initFriendList()
    {
        // Creates one friend cell per friend and indexes it by user id in DicFriendList. Status
        // updates, invite marks and teammate resets all find cells by that id.
        List<FWUIUserData> listFriends = FWUserManager.GetInstance().ListFriends;
        if (null != listFriends)
        {
            for (int i = 0; i < listFriends.Count; ++i)
            {
                GameObject node = (GameObject)GameObject.Instantiate(Resources.Load("UI/PVP/PvPFriendListCell"));
                node.name = "PvPFriendListCell" + i;
                Transform trans = node.transform;
                trans.parent = gridFriend_.transform;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                PvPFriendListCell cell = node.GetComponent<PvPFriendListCell>();
                cell.updateCell(listFriends[i]);

                DicFriendList.Add(listFriends[i].id, node);
            }
            gridFriend_.GetComponent<UIGrid>().repositionNow = true;
            scrollviewFriend_.GetComponent<UIScrollView>().ResetPosition();
        }
    }
    

    // 设置初始的界面
    private void showFirstView()
    {
        // Chooses the opening state from initialState, which the opener sets before Start. The
        // rank and team-member cases also send a message so the target state does its first setup.
        // A value with no case changes nothing here.
        switch ( initialState)
        {
            case PvPPanelState.STATE_RANK:
            {
                StateMachineMessage msg = new StateMachineMessage(
                    PanelPvPMessage.Msg_ShowGlobalRank);
                transitionTo( pvpStateRank_ );
                processMsg(msg);
            }
            	break;
            case PvPPanelState.STATE_1V1:
                {
                    transitionTo(pvpState1v1ShopNoMatching_);
                }
                break;
            case PvPPanelState.STATE_1V1_MATCHING:
                {
                    transitionTo(pvpState1v1ShopMatching_);
                    // Starting directly in matching still sends the bag check, which the root
                    // state handles.
                    processMsg(new StateMachineMessage(PanelPvPMessage.Msg_CheckBagAndStartMatching));
                }
                break;
            case PvPPanelState.STATE_1VN:
                {
                    transitionTo(pvpState1vNShopNoMatching_);
                }
                break;
            case PvPPanelState.STATE_2V2_SHOP:
                {
                    transitionTo(pvpState2v2ShopNoTeam_);
                }
                break;
            case PvPPanelState.STATE_2V2_SHOP_TEAM_MEMBER:
                {
                    StateMachineMessage msg = new StateMachineMessage(
                        PanelPvPMessage.Msg_AcceptFriendInvation);
                    // Joining as a team member: AcceptFriendInvation makes the prepared-member
                    // base show the teammate's name, so teamMateData must already be set by the
                    // opener.
                    transitionTo(pvpState2v2ShopPreparedTeamMember_);
                    processMsg(msg);

                }
                break;
        }
    }
    
    /// <summary>
    /// Finds the player's world and friend rank by matching user ids in the cached rank lists; when
    /// the player is absent, the field keeps its prior value, 0 at first. Also stores the left
    /// container's x and the scroll start offsets, then fills the world self row.
    /// </summary>
    private void initWorldAndFriendRank()
    {
        // 设置世界排名
        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        List<UIUserRankItem> listWorldRank = FWUserManager.GetInstance().ListRankGlobal;
        if (null != listWorldRank && listWorldRank.Count > 0)
        {
            for (int index = 0; index < listWorldRank.Count; ++index )
            {
                UIUserRankItem rankItem = listWorldRank[index];
                if (rankItem.userId == userData.id)
                {
                    worldRank_ = rankItem.rank;
                    break;
                }
            }
        }
        
        // 设置好友排名
        List<UIUserRankItem> listFriendsRank = FWUserManager.GetInstance().ListRankFriends;
        if (null != listFriendsRank && listFriendsRank.Count > 0)
        {
            for (int index = 0; index < listFriendsRank.Count; ++index)
            {
                UIUserRankItem rankItem = listFriendsRank[index];
                if (rankItem.userId == userData.id)
                {
                    friendRank_ = rankItem.rank;
                    break;
                }
            }
        }

        GameObject panelWorld = transform.FindChild("PanelRanking/WorldContentPanel/LeftContainer").gameObject;
        initMainContentPositionX_ = panelWorld.transform.localPosition.x;

        // Fixed y offsets of the first row in the world and friend scroll views, used to compute
        // the scroll target for the player's row.
        rankGlobalScrollStartY_ = -13f;
        rankFriendScrollStartY_ = -71f;
        updateSelfRankInfo(RankType.RANK_GLOBAL);
    }

    /// <summary>
    /// Attaches click handlers for the mode buttons, back, start, tabs, arrows and self rows.
    /// Matching and prepared states later overwrite the back and start handlers and restore these
    /// in their exit methods.
    /// </summary>
    private void registerUIEventListener()
    {
        UIEventListener.Get(button1v1_).onClick = onButton1v1Clicked;
        UIEventListener.Get(button2v2_).onClick = onButton2v2Clicked;
        UIEventListener.Get(button1vN_).onClick = onButton1vNClicked;
        UIEventListener.Get(buttonBack_).onClick = onButtonBackClicked;

        tabGlobalRank_.GetComponent<FWCustomTabController>().setTabSelectDelegate(onTabGlobalRank);
        tabFriendRank_.GetComponent<FWCustomTabController>().setTabSelectDelegate(onTabFriendRank);

        UIEventListener.Get(buttonStart_).onClick = onButtonStartClicked;
        UIEventListener.Get(buttonChooseFriend_).onClick = onButtonChooseFriendClicked;
        UIEventListener.Get(buttonOpenShop_).onClick = onButtonOpenShopClicked;
        UIEventListener.Get(inviteQQFriendInFriendLeftView_).onClick = onButtonInviteQQFriendClicked;
        UIEventListener.Get(inviteQQFriendInFriendRightView_).onClick = onButtonInviteQQFriendClicked;

        // 世界的活跃按钮
        GameObject worldLeftarrowbutton = transform.FindChild("PanelRanking/WorldContentPanel/LeftArrowButton").gameObject;
        UIEventListener.Get(worldLeftarrowbutton).onClick = onButtonWorldLeftArrowClicked;
        GameObject worldRightarrowButton = transform.FindChild("PanelRanking/WorldContentPanel/RightArrowButton").gameObject;
        UIEventListener.Get(worldRightarrowButton).onClick = onButtonWorldRightArrowClicked;

        // 好友的活跃按钮
        GameObject friendLeftArrowButton = transform.FindChild("PanelRanking/FriendContentPanel/LeftArrowButton").gameObject;
        UIEventListener.Get(friendLeftArrowButton).onClick = onButtonFriendLeftArrowClicked;
        GameObject friendRightArrowButton = transform.FindChild("PanelRanking/FriendContentPanel/RightArrowButton").gameObject;
        UIEventListener.Get(friendRightArrowButton).onClick = onButtonFriendRightArrowClicked;

        // 自身排名活跃
        GameObject buttonWorldSelfRankItem = transform.FindChild("PanelRanking/WorldContentPanel/LeftContainer/SelfRankingItem").gameObject;
        UIEventListener.Get(buttonWorldSelfRankItem).onClick = onButtonWorldSelfRankingItemClicked;
        GameObject buttonFriendSelfRankItem = transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer/SelfRankingItem").gameObject;
        UIEventListener.Get(buttonFriendSelfRankItem).onClick = onButtonFriendSelfRankingItemClicked;
    }

    /// <summary>
    /// 是否拥有好友
    /// </summary>
    /// <returns></returns>
    public bool isOwningFriends()
    {
        // False only when the friend rank list has exactly one entry and that entry is the player.
        // A list of any other length returns true.
        bool isFriends = false;

        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        int count = FWUserManager.GetInstance().ListRankFriends.Count;
        if (count == 1)
        {
            if (FWUserManager.GetInstance().ListRankFriends[0].userId == userData.id)
            {
                isFriends = false;
            }
            else
            {
                isFriends = true;
            }
        }
        else
        {
            isFriends = true;
        }

        return isFriends;
    }

    /// <summary>
    /// Shows or hides the left arrow of the world or friend panel.
    /// </summary>
    private void setVisibleLeftArrowButton(RankType rankType, bool isVisibile)
    {
        GameObject worldLeftarrowbutton = null;
        if (rankType == RankType.RANK_GLOBAL)
        {
            worldLeftarrowbutton = transform.FindChild("PanelRanking/WorldContentPanel/LeftArrowButton").gameObject;
        }
        else if (rankType == RankType.RANK_FRIEND)
        {
            worldLeftarrowbutton = transform.FindChild("PanelRanking/FriendContentPanel/LeftArrowButton").gameObject;
        }
        
        worldLeftarrowbutton.SetActive(isVisibile);
    }

    /// <summary>
    /// Shows or hides the right arrow of the world or friend panel.
    /// </summary>
    private void setVisibleRightArrowButton(RankType rankType, bool isVisibile)
    {
        GameObject worldRightArrowButton = null;
        if (rankType == RankType.RANK_GLOBAL)
        {
            worldRightArrowButton = transform.FindChild("PanelRanking/WorldContentPanel/RightArrowButton").gameObject;
        }
        else if (rankType == RankType.RANK_FRIEND)
        {
            worldRightArrowButton = transform.FindChild("PanelRanking/FriendContentPanel/RightArrowButton").gameObject;
        }
        
        worldRightArrowButton.SetActive(isVisibile);
    }

    /// <summary>
    /// Slides the world left container out to the left to reveal the right content. If ladder data
    /// exists, the right content is refreshed first; otherwise a ladder request goes out and its
    /// reply does the refresh.
    /// </summary>
    private void onButtonWorldLeftArrowClicked(GameObject obj)
    {
        //动作向左
        if (isGetLaddersInfo_)
        {
            updateGlobalRightContentView();
        }
        else
        {
            requestLaddersPersonsNum();
        }
       
        // The left arrow hides at once, so it cannot be pressed again mid-slide. The right arrow
        // appears only when the tween completes.
        setVisibleLeftArrowButton(RankType.RANK_GLOBAL, false);
        //这儿计算出主体界面的对应的一半位置
        GameObject mainContent = transform.FindChild("PanelRanking/WorldContentPanel/LeftContainer").gameObject;
        UIWidget mainContentWidget = mainContent.GetComponent<UIWidget>();
        //这儿减去了15f是的界面进去后，左右边间距都是15f
        float posX = initMainContentPositionX_ - mainContentWidget.localSize.x - offsetX;
        //iTween扩展方法，传入没有动的对象，和一个ITween的一个哈希表类
        iTween.MoveTo(mainContentWidget.gameObject,
                iTween.Hash("x", posX,
                "islocal", true,
                "time", arrowAnimationTime,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "onLeftArrowMoveFinished",
                "oncompletetarget", this.gameObject,
                "oncompleteparams", RankType.RANK_GLOBAL));
    }

    /// <summary>
    /// Slides the world left container back to its start x. On completion, onRightArrowMoveFinished
    /// repositions the grid and swaps the arrows.
    /// </summary>
    private void onButtonWorldRightArrowClicked(GameObject obj)
    {
        setVisibleRightArrowButton(RankType.RANK_GLOBAL, false);
        GameObject mainContent = transform.FindChild("PanelRanking/WorldContentPanel/LeftContainer").gameObject;
        UIWidget mainContentWidget = mainContent.GetComponent<UIWidget>();
        float posX = initMainContentPositionX_;
        iTween.MoveTo(mainContentWidget.gameObject,
                iTween.Hash("x", posX,
                "islocal", true,
                "time", arrowAnimationTime,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "onRightArrowMoveFinished",
                "oncompletetarget", this.gameObject,
                "oncompleteparams", RankType.RANK_GLOBAL));
    }

    /// <summary>
    /// Friend version of the left slide. The friend right content is rebuilt straight away from
    /// cached lists, then the same slide runs. For example, start x 0 and container width 600 give
    /// a target of -615.
    /// </summary>
    private void onButtonFriendLeftArrowClicked(GameObject obj)
    {
        updateFriendRightContentView();

        setVisibleLeftArrowButton(RankType.RANK_FRIEND, false);
        //这儿计算出主体界面的对应的一半位置
        GameObject mainContent = transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer").gameObject;
        UIWidget mainContentWidget = mainContent.GetComponent<UIWidget>();
        //这儿减去了15f是的界面进去后，左右边间距都是15f
        float posX = initMainContentPositionX_ - mainContentWidget.localSize.x - offsetX;
        //iTween扩展方法，传入没有动的对象，和一个ITween的一个哈希表类
        iTween.MoveTo(mainContentWidget.gameObject,
                iTween.Hash("x", posX,
                "islocal", true,
                "time", arrowAnimationTime,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "onLeftArrowMoveFinished",
                "oncompletetarget", this.gameObject,
                "oncompleteparams", RankType.RANK_FRIEND));
    }

    /// <summary>
    /// Returns the friend left container to its start x, like the world right arrow does.
    /// </summary>
    private void onButtonFriendRightArrowClicked(GameObject obj)
    {
        setVisibleRightArrowButton(RankType.RANK_FRIEND, false);
        GameObject mainContent = transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer").gameObject;
        UIWidget mainContentWidget = mainContent.GetComponent<UIWidget>();
        float posX = initMainContentPositionX_;
        iTween.MoveTo(mainContentWidget.gameObject,
                iTween.Hash("x", posX,
                "islocal", true,
                "time", arrowAnimationTime,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "onRightArrowMoveFinished",
                "oncompletetarget", this.gameObject,
                "oncompleteparams", RankType.RANK_FRIEND));
    }

    /// <summary>
    /// 滚动滚动视图到自己的排名
    /// </summary>
    private void onButtonWorldSelfRankingItemClicked(GameObject obj)
    {
        // Both self-row taps share handleButtonSelfRankingItemClicked, each passing its own rank
        // type.
        handleButtonSelfRankingItemClicked(RankType.RANK_GLOBAL);
    }

    private void onButtonFriendSelfRankingItemClicked(GameObject obj)
    {
        handleButtonSelfRankingItemClicked(RankType.RANK_FRIEND);
    }

    /// <summary>
    /// Scrolls the rank list so the player's row comes into view. Friend taps are ignored when the
    /// player has no friends. Ranks above 100 have no row, since world lists are cut at 100 rows,
    /// so a tip shows instead.
    /// </summary>
    private void handleButtonSelfRankingItemClicked(RankType rankType)
    {
        if (rankType == RankType.RANK_FRIEND && !isOwningFriends())
        {
            return;
        }

        GameObject scrollviewRank = null;
        GameObject selfRankingItem = null;
        int selfRank = 0;
        float rankOffsetY = 0;

        if (rankType == RankType.RANK_GLOBAL)
        {
            scrollviewRank = scrollviewRankGlobal_;
            selfRankingItem = transform.FindChild("PanelRanking/WorldContentPanel/LeftContainer/SelfRankingItem").gameObject;
            selfRank = worldRank_;
            rankOffsetY = rankGlobalScrollStartY_;
        }
        else
        {
            scrollviewRank = scrollviewRankFriend_;
            selfRankingItem = transform.FindChild("PanelRanking/FriendContentPanel/LeftContainer/SelfRankingItem").gameObject;
            selfRank = friendRank_;
            rankOffsetY = rankFriendScrollStartY_;
        }

        bool hasRowInRankList = selfRank <= 100;

        if (hasRowInRankList)
        {
            // Row height is read from the self-row widget, so list cells are assumed to share that
            // height. For example, world rank 5, height 80 and start -13 give posY = -13 + 4 * 80
            // = 307, and the scroll view moves by 307 minus its current y.
            float cellHeight = selfRankingItem.GetComponent<UIWidget>().localSize.y;
            int index = selfRank - 1;
            float scrollViewPosY = scrollviewRank.transform.localPosition.y;
            float posY = rankOffsetY + index * cellHeight;
            float offsetY = posY - scrollViewPosY;
            scrollviewRank.GetComponent<UIScrollView>().MoveRelative(new Vector3(0f, offsetY, 0f));
        }
        else
        {
            TipsLayer.showTips("您还未上榜！", gameObject, true);
        }
    }

    /// <summary>
    /// iTween calls this by name on this object, passing the rank type from oncompleteparams.
    /// Afterwards only the right arrow is visible.
    /// </summary>
    private void onLeftArrowMoveFinished(RankType rankType)
    {
        setVisibleLeftArrowButton(rankType, false);
        setVisibleRightArrowButton(rankType, true);
    }

    /// <summary>
    /// Re-lays out the grid after sliding back, then leaves only the left arrow visible.
    /// </summary>
    private void onRightArrowMoveFinished(RankType rankType)
    {
        repositionNowGridView(rankType);

        setVisibleLeftArrowButton(rankType, true);
        setVisibleRightArrowButton(rankType, false);
    }

    /// <summary>
    /// 重置排行UI容器
    /// </summary>
    /// <param name="rankType"></param>
    private void repositionNowGridView(RankType rankType)
    {
        // Flags the chosen list's UIGrid to re-lay out its children on its next update.
        GameObject gridView = null;
        if (rankType == RankType.RANK_GLOBAL)
        {
            gridView = gridRank_;
        }
        else if (rankType == RankType.RANK_FRIEND)
        {
            gridView = friendGridRank_;
        }

        Transform uiGridTran = gridView.transform;
        uiGridTran.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Builds the friend panel's right side. With friends: if the player is rank 1 their own card
    /// shows, otherwise the friend one place above shows with the score gap, and the bottom row
    /// lists up to five friends below. Without friends, the empty view shows.
    /// </summary>
    private void updateFriendRightContentView()
    {
        GameObject noneFriendView = transform.FindChild("PanelRanking/FriendContentPanel/RightContainer/NoneFriendView").gameObject;
        GameObject ownFriendView = transform.FindChild("PanelRanking/FriendContentPanel/RightContainer/OwnFriendView").gameObject;
        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        if (isOwningFriends())
        {
            noneFriendView.SetActive(false);
            ownFriendView.SetActive(true);

            GameObject topContainerObj = ownFriendView.transform.FindChild("TopContainer/RankMaxView").gameObject;
            GameObject preTopContainerObj = ownFriendView.transform.FindChild("TopContainer/RankNoMaxView").gameObject;

            //这儿排名全班第一不一定有底部的内容，好友不足0个或者大于1个了
            bool isRankFirst = false;
            List<UIUserRankItem> listRankFriend = FWUserManager.GetInstance().ListRankFriends;
            foreach (UIUserRankItem item in listRankFriend)
            {
                if (item.userId == userData.id)
                {
                    if (item.rank == 1)
                    {
                        isRankFirst = true;
                    }
                    break;
                }
            }

            if (isRankFirst)
            {
                topContainerObj.SetActive(true);
                preTopContainerObj.SetActive(false);

                GameObject AvatarObj = topContainerObj.transform.FindChild("AvatarFrame/Avatar").gameObject;
                AvatarObj.GetComponent<UISprite>().spriteName = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[userData.avatarId].strSpriteFileName;

                GameObject LadderSpriteObj = topContainerObj.transform.FindChild("LadderSprite").gameObject;
                LadderSpriteObj.GetComponent<UISprite>().spriteName = Utils.getPvPLadderSpriteNameByLevel(userData.ladder_level);

                GameObject scoreLabelObj = topContainerObj.transform.FindChild("ScoreContainer/ScoreLabel").gameObject;
                scoreLabelObj.GetComponent<UILabel>().text = userData.score.ToString();
            }
            else
            {
                topContainerObj.SetActive(false);
                preTopContainerObj.SetActive(true);

                UIUserRankItem rankItem = getPreFriendInfo();

                UISprite avatarSprite = preTopContainerObj.transform.FindChild("AvatarFrame/Avatar").GetComponent<UISprite>();
                avatarSprite.spriteName = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[rankItem.avatarId].strSpriteFileName;

                UILabel nameLabel = preTopContainerObj.transform.FindChild("NameBkg/NameLabel").GetComponent<UILabel>();
                nameLabel.text = rankItem.nickName;

                UISprite ladderSprite = preTopContainerObj.transform.FindChild("LadderSprite").GetComponent<UISprite>();
                ladderSprite.spriteName = Utils.getPvPLadderSpriteNameByLevel(rankItem.ladder_level);

                UILabel scoreLabel = preTopContainerObj.transform.FindChild("OtherScoreLabel").GetComponent<UILabel>();
                scoreLabel.text = rankItem.score.ToString();

                UILabel scoreDifferenceLabel = preTopContainerObj.transform.FindChild("ScoreDifferenceLabel").GetComponent<UILabel>();
                // Score gap is that friend's score minus the player's; for example, 1500 and 1320
                // show 180.
                scoreDifferenceLabel.text = (rankItem.score - userData.score).ToString();
            }

            List<UIUserRankItem> friendList = getFriendInfoAfterFive();
            updateFriendRightContentBottom(friendList);
        }
        else
        {
            noneFriendView.SetActive(true);
            ownFriendView.SetActive(false);
        }
    }

    /// <summary>
    /// 按需要初始当前已购买 + 按钮
    /// </summary>
    private void initBoughtDotsList()
    {
        // Puts the five dot sprites in order so updateBoughtDots can switch them by index.
        listBoughtDot.Add(spriteItemBought1_);
        listBoughtDot.Add(spriteItemBought2_);
        listBoughtDot.Add(spriteItemBought3_);
        listBoughtDot.Add(spriteItemBought4_);
        listBoughtDot.Add(spriteItemBought5_);
    }

    /// <summary>
    /// Shows one dot per buff with a count above zero and hides the rest. For example, three such
    /// buffs light dots 0 to 2 and hide 3 and 4. The shop state refuses a purchase once five buffs
    /// are held.
    /// </summary>
    private void updateBoughtDots(List<UIPropsItem> list)
    {
        int num = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].count > 0)
            {
                num++;
            }
        }

        for (int i = 0; i < num; i++)
        {
            NGUITools.SetActive(listBoughtDot[i], true);
        }

        for (int i = num; i < 5; i++)
        {
            NGUITools.SetActive(listBoughtDot[i], false);
        }
    }
    
    /// <summary>
    /// 更新匹配后所经过的时间
    /// </summary>
    private void updateMatchingDuration()
    {
        // Adds one second per tick and formats the total as mm:ss. For example, 125 seconds gives
        // minute 2 and second 5, printed 02:05. Minutes are not wrapped, so 100 minutes print as
        // 100:00.
        currentMatchingDuration_ += 1;
        int seconds = currentMatchingDuration_ % 60;
        int minute = currentMatchingDuration_ / 60;

        string time = string.Format("{0:D2}:{1:D2}", minute, seconds);
        labelMatchingDuration_.GetComponent<UILabel>().text = time;
    }

    /// <summary>
    /// 响应服务端发过来的好友组队情况
    /// </summary>
    /// <param name="info"></param>
    private void handleNotifyJoinGame(UINotifyJoinGame info)
    {
        // Turns a server team notification into a state message. Join records the joined friend as
        // teammate and reports invite success, Start is acted on only by members, and Refuse
        // reports a refusal. A join from an id not in the friend list is ignored.
        switch (info.type)
        {
            case NotifyJoinGameType.Join:
                //收到好友接受组队可能出现的顺序问题：
                //假如从好友组队界面直接发送到正在匹配界面。
                //考虑服务端返回的<好友接受组队>可能没有按照正常流程，即先返回<队长开始组队>现象
                //则先在状态 [PvPState2v2FriendInviting] 中查找是否存在创建者id为info.createUserId
                List<FWUIUserData> friends = FWUserManager.GetInstance().ListFriends;
                FWUIUserData target = null;
                for (int i = 0; i < friends.Count; ++i)
                {
                    if (info.joinedUserId == friends[i].id)
                    {
                        target = friends[i];
                        break;
                    }
                }
                if (target != null)
                {
                    teamMateData_ = target;
                    StateMachineMessage msg = new StateMachineMessage(
                        PanelPvPMessage.Msg_InviteFriendSuccess);
                    processMsg( msg );
                }
                break;
            case NotifyJoinGameType.Start:
                //注意只有队员才会调用下边的流程。
                if (info.createUserId != FWUserManager.GetInstance().GetUserData().id)
                {
                    processMsg(new StateMachineMessage(PanelPvPMessage.Msg_TeamLeaderStartGame));
                }
                break;
            case NotifyJoinGameType.Refuse:
                processMsg(new StateMachineMessage(PanelPvPMessage.Msg_InviteFriendRefused));
                break;
            default:
                break;    
        }
    }

    /// <summary>
    /// Ends inviting: clears the flag and restarts the friend status polling that was stopped when
    /// the invite went out.
    /// </summary>
    private void handleCancelInvitingState()
    {
		setInvitingFriendState (false);
        startUpdateFriendStatus();
    }

    /// <summary>
    /// Accepts an invitation from friend id by setting the teammate and sending
    /// AcceptFriendInvation. The 2v2 friend layer or the root defers that message to a
    /// prepared-member state. Ids not in the friend list are ignored.
    /// </summary>
    private void joinGame(int id, string name)
    {
        List<FWUIUserData> listFriends = FWUserManager.GetInstance().ListFriends;

        FWUIUserData data = null;
        for (int i = 0; i < listFriends.Count; ++i)
        {

            if (id == listFriends[i].id)
            {
                data = listFriends[i];
                break;
            }
        }

        if (null != data)
        {
            teamMateData_ = data;
            StateMachineMessage msg = new StateMachineMessage(
                PanelPvPMessage.Msg_AcceptFriendInvation);
            processMsg(msg);

        }
    }

    /// <summary>
    /// 更新好友状态
    /// </summary>
    private void updateFriendsStatus()
    {
        // Broadcasts a status request carrying the player's id and every friend id. A null or
        // empty friend list sends nothing.
        List<FWUIUserData> friendList = FWUserManager.GetInstance().ListFriends;
        if (friendList != null && friendList.Count > 0)
        {
            List<int> listFriends = new List<int>();
            for (int i = 0; i < friendList.Count; ++i)
            {
                listFriends.Add(friendList[i].id);
            }
            Messenger.Broadcast<int, List<int>>(
                FWEventType.U2G_RequestUserState,
                FWUserManager.GetInstance().GetUserData().id,
                listFriends);
        }
    }

    /// <summary>
    /// Applies each returned status to its friend cell through ConvertState. Each user id in the
    /// reply is used as a key into DicFriendList.
    /// </summary>
    private void onFriendsStatusUpdate(List<UIUserState> list)
    {
        if (null != list && list.Count > 0)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                UIUserState state = list[i];
                TeamMatchItemState friendState = ConvertState(state.userId, state.state);
                DicFriendList[state.userId].GetComponent<PvPFriendListCell>().updateCellStatus(friendState);
            }
        }
    }

    /// <summary>
    /// Any cancel click becomes InviteFriendCanceled without the clicked id. Only the inviting
    /// state handles that message.
    /// </summary>
    private void onFriendCellCancelButtonClicked( int id )
    {
        processMsg(new StateMachineMessage(
            PanelPvPMessage.Msg_InviteFriendCanceled));
    }

    /// <summary>
    /// 好友的状态转换
    /// </summary>
    /// <param name="lState"></param>
    /// <returns></returns>
    private TeamMatchItemState ConvertState(int userId, long lState)
    {
        // Maps a friend's raw status to a cell state in priority order: current teammate, then the
        // friend being invited, then the single value treated as offline, then the value itself.
        // For example, 768 has bit 256 set, so it maps to Rest before the 512 test is reached. A
        // value that none of the tests match stays Playing.
        TeamMatchItemState state = TeamMatchItemState.Playing;

        if( CanInvited( userId ) )
        {
            state = TeamMatchItemState.Invited;
        }
        else if( invitingUserID_ == userId )
        {
            state = TeamMatchItemState.Inviting;
        }
        else if (4294967296 == lState)
        {
            //掉线状态
            state = TeamMatchItemState.Offline;
        }
        else
        {
            switch (lState)
            {
                // With status 0, friends show NoInvite once a teammate has been chosen and
                // CanInvite otherwise.
                case 0:
                    if (HasTeamFriend()) //如果已经选择了好友，把其他好友设置未未邀请状态
                    {
                        state = TeamMatchItemState.NoInvite;
                    }
                    else //如果未选择好友，把所有状态可用的好友设置为可邀请的状态
                    {
                        state = TeamMatchItemState.CanInvite;
                    }
                    break;
                case 1:
                    state = TeamMatchItemState.Playing;
                    break;
                case 2:
                    state = TeamMatchItemState.Playing;
                    break;
                case 3:
                    state = TeamMatchItemState.Playing;
                    break;
                default:
                    if ((lState & 256) > 0)
                    {
                        state = TeamMatchItemState.Rest;
                    }
                    else if ((lState & 512) > 0)
                    {
                        state = TeamMatchItemState.Playing;
                    }
                    else if ((lState & 1024) > 0)
                    {
                        state = TeamMatchItemState.Playing;
                    }
                    break;
            }
        }
        
        return state; //由于不同设备的状态有可能重叠，所以修改为一个用户只返回一个状态
    }

    /// <summary>
    /// 检查是否可以给该好友发送邀请
    /// </summary>
    /// <param name="inviteUserId"></param>
    /// <returns></returns>
    private bool CanInvited(int inviteUserId)
    {
        // True only for the chosen teammate, so that friend's cell shows Invited.
        return (teamMateData_!=null &&  //只有当已经选择了某个好友时，才有可能为true
            teamMateData_.id != 0 && //设置时用0标记为未设置过
            teamMateData_.id == inviteUserId ); //已经设置过，且id相等，返回真
    }

    /// <summary>
    /// 检查是否已经有组队好友了
    /// </summary>
    /// <returns></returns>
    private bool HasTeamFriend()
    {
        // Prepared states clear teamMateData_ back to null in exit, which makes this false again.
        return (teamMateData_ != null && //只有当已经选择了某个好友时，才有可能为true
            teamMateData_.id > 0); //已经设置过，返回真
    }

    /// <summary>
    /// 创建队伍失败
    /// </summary>
    /// <param name="msg"></param>
    private void onRespondCreateGame(Login.ReplyMessage msg)
    {
        // Any failure reply sends CreateGameFailed, which moves each create-game matching state
        // back to its idle state. Error 8 also shows a tip first.
        if (msg.errorNo != FWHttpErrorCode.NET_HTTP_SUCCESS)
        {
            //体力不足
            if (8 == msg.errorNo)
            {
                TipsLayer.showError("体力不足，请耐心等待", gameObject, false);
            }

            processMsg(new StateMachineMessage(
                PanelPvPMessage.Msg_CreateGameFailed));
        }
    }

    /// <summary>
    /// 邀请队员失败
    /// </summary>
    /// <param name="msg"></param>
    private void onRespondInviteGame(Login.ReplyMessage msg)
    {
        // 应该只用检查超时
        if (msg.errorNo == 2)
        {
            // Only error 2 is acted on; it sends InviteFriendTimeOut to the inviting state. Any
            // other code, success included, changes nothing here.
            processMsg(new StateMachineMessage(
                PanelPvPMessage.Msg_InviteFriendTimeOut));
        }
    }

    /// <summary>
    /// 加入队伍失败
    /// </summary>
    /// <param name="msg"></param>
    private void onRespondJoinGame(Login.ReplyMessage msg)
    {
        // Any failure reply sends JoinGameFailed. The member matching states and the inviting
        // state handle it by going back to a no-team state.
        if (msg.errorNo != FWHttpErrorCode.NET_HTTP_SUCCESS)
        {
            processMsg(new StateMachineMessage(
                PanelPvPMessage.Msg_JoinGameFailed));
        }
    }

    /// <summary>
    /// Escape runs whatever handler the back button holds right now, so it follows the current
    /// state: plain back, or cancel-and-back while matching or prepared.
    /// </summary>
    private void onKeyEscapeUp()
    {
        if (null != UIEventListener.Get(buttonBack_).onClick)
        {
            UIEventListener.Get(buttonBack_).onClick(buttonBack_.gameObject);
        }
    }

    /// <summary>
    /// 关掉体力不足页面
    /// </summary>
    private void onPowerLackPageRemove()
    {
        // Removes the power state that onButtonStartClicked attached. That state's exit destroys
        // the purchase page and resumes the shop purchase listener.
        removeState(pvpStateMatchPowerNotEnough_);
    }

    private void onButton1v1Clicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_Enter1v1Layer));
    }

    private void onButton2v2Clicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_Enter2v2Layer));
    }

    private void onButton1vNClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_Enter1vNLayer));
    }

    /// <summary>
    /// 开始匹配
    /// </summary>
    /// <param name="obj"></param>
    private void onButtonStartClicked(GameObject obj)
    {
        // Without power, the power state is attached as a child of the current state and entered,
        // and its message requests the power shop list. With power, the root state runs the bag
        // check and, if there is room, defers StartGame for the active state.
        FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
        if (userData.power <= 0)
        {
            addState(pvpStateMatchPowerNotEnough_, getCurrentState());
            transitionTo(pvpStateMatchPowerNotEnough_);
            processMsg(new StateMachineMessage(PanelPvPMessage.Msg_MatchPowerNotEnough));
        }
        else
        {
            processMsg(new StateMachineMessage(PanelPvPMessage.Msg_CheckBagAndStartMatching));
        }
    }
    
    /// <summary>
    /// 所有的BackButtonClick点击事件
    /// </summary>
    private void onButtonBackClicked(GameObject obj)
    {
        // Back is a state message, so its effect depends on the active state. From ranking it
        // closes the panel, and from an idle mode state it returns to ranking.
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_Back));
    }

    /// <summary>
    /// Used as the back handler while matching or prepared, so cancelling also leads back to
    /// ranking once the server confirms.
    /// </summary>
    private void onButtonCancelGameAndBackClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_CancelGameAndBack));
    }

    private void onTabGlobalRank(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_ShowGlobalRank));
    }

    private void onTabFriendRank(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_ShowFriendRank));
    }

    private void onButtonChooseFriendClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_ShowFriendList));
    }

    private void onButtonOpenShopClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_ShowShopList));
    }

    private void onButtonInviteQQFriendClicked(GameObject obj)
    {
        TipsLayer.showError("该功能暂未开放", gameObject, true);
    }

    /// <summary>
    /// Used as the start handler while matching. It asks to cancel, and the state changes when the
    /// reply arrives.
    /// </summary>
    private void onButtonCancelClicked(GameObject obj)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_CancelGame));
    }

    /// <summary>
    /// Purchases are forwarded only from the three idle shop states, so clicks during matching or
    /// team states do nothing. The ancestor shop base then handles BuyBuffer.
    /// </summary>
    private void onShopCellButtonClicked(int id)
    {
        State state = getCurrentState();
        //只有非匹配状态下才可以购买，1v1,1vN,2v2共用一个商店界面，因此可以判断3个状态即可
        if ( state == pvpState1v1ShopNoMatching_   ||
            state == pvpState1vNShopNoMatching_ ||
            state == pvpState2v2ShopNoTeam_ )
        {
            processMsg(new StateMachineMessage(PanelPvPMessage.Msg_BuyBuffer, id));
        }
    }

    /// <summary>
    /// Invite clicks carry the friend id. The friend no-team state defers the message and moves to
    /// the inviting state, which sends the invite.
    /// </summary>
    private void onFriendCellInviteButtonClicked(int id)
    {
        processMsg(new StateMachineMessage(PanelPvPMessage.Msg_InviteFriend, id));
    }

    // Mark - 公开属性
    public PvPPanelState initialState
    {
        // Opening state chosen before Start; only showFirstView reads it.
        get { return initialState_; }
        set { initialState_ = value; }
    }

    /// <summary>
    /// Lets callers set the teammate before the panel opens. The prepared states read it when
    /// AcceptFriendInvation or InviteFriendSuccess arrives.
    /// </summary>
    public FWUIUserData teamMateData
    {
        get { return teamMateData_; }
        set { teamMateData_ = value; }
    }
    /// <summary>
    /// Creates one object per state, all sharing this panel. The power state is created here but
    /// attached only when power runs out.
    /// </summary>
    private void initStates()
    {
        pvpStateRoot_ = new PvPStateRoot(this);
        pvpStateRank_ = new PvPStateRank(this);
        pvpStatePreparing_ = new PvPStatePreparing(this);
        pvpState1v1_ = new PvPState1v1(this);
        pvpState1v1Shop_ = new PvPState1v1Shop(this);
        pvpState1v1ShopNoMatching_ = new PvPState1v1ShopNoMatching(this);
        pvpState1v1ShopMatching_ = new PvPState1v1ShopMatching(this);
        pvpState1vN_ = new PvPState1vN(this);
        pvpState1vNShop_ = new PvPState1vNShop(this);
        pvpState1vNShopNoMatching_ = new PvPState1vNShopNoMatching(this);
        pvpState1vNShopMatching_ = new PvPState1vNShopMatching(this);
        pvpState2v2_ = new PvPState2v2(this);
        pvpState2v2Shop_ = new PvPState2v2Shop(this);
        pvpState2v2ShopNoTeam_ = new PvPState2v2ShopNoTeam(this);
        pvpState2v2ShopNoTeamMatching_ = new PvPState2v2ShopNoTeamMatching(this);
        pvpState2v2ShopPreparedTeamMember_ = new PvPState2v2ShopPreparedTeamMember(this);
        pvpState2v2ShopTeamMemberMatching_ = new PvPState2v2ShopTeamMemberMatching(this);
        pvpState2v2Friend_ = new PvPState2v2Friend(this);
        pvpState2v2FriendNoTeam_ = new PvPState2v2FriendNoTeam(this);
        pvpState2v2FriendInviting_ = new PvPState2v2FriendInviting(this);
        pvpState2v2FriendNoTeamMatching_ = new PvPState2v2FriendNoTeamMatching(this);
        pvpState2v2FriendPreparedTeamLeader_ = new PvPState2v2FriendPreparedTeamLeader(this);
        pvpState2v2FriendTeamLeaderMatching_ = new PvPState2v2FriendTeamLeaderMatching(this);
        pvpState2v2FriendPreparedTeamMember_ = new PvPState2v2FriendPreparedTeamMember(this);
        pvpState2v2FriendTeamMemberMatching_ = new PvPState2v2FriendTeamMemberMatching(this);
        pvpStateMatchPowerNotEnough_ = new PvPStateMatchPowerNotEnough(this);
    }
    /// <summary>
    /// Builds the state tree. The root sits over rank and preparing, and preparing sits over the
    /// 1v1, 1vN and 2v2 branches, each with a shop layer whose children are the idle and matching
    /// states. 2v2 also has a friend layer with inviting and team leader or member paths. Parents
    /// are added before their children, and the root is made initial before start.
    /// </summary>
    private void initStateMachine()
    {
        addState(pvpStateRoot_);
        addState(pvpStateRank_, pvpStateRoot_);
        addState(pvpStatePreparing_, pvpStateRoot_);
        addState(pvpState1v1_, pvpStatePreparing_);
        addState( pvpState1v1Shop_, pvpState1v1_ );
        addState( pvpState1v1ShopNoMatching_, pvpState1v1Shop_ );
        addState( pvpState1v1ShopMatching_, pvpState1v1Shop_ );
        addState( pvpState1vN_, pvpStatePreparing_ );
        addState( pvpState1vNShop_, pvpState1vN_ );
        addState( pvpState1vNShopNoMatching_, pvpState1vNShop_ );
        addState( pvpState1vNShopMatching_, pvpState1vNShop_ );
        addState( pvpState2v2_, pvpStatePreparing_ );
        addState( pvpState2v2Shop_, pvpState2v2_ );
        addState( pvpState2v2ShopNoTeam_, pvpState2v2Shop_ );
        addState( pvpState2v2ShopNoTeamMatching_, pvpState2v2ShopNoTeam_ );
        addState( pvpState2v2ShopPreparedTeamMember_, pvpState2v2Shop_ );
        addState( pvpState2v2ShopTeamMemberMatching_, pvpState2v2ShopPreparedTeamMember_ );
        addState( pvpState2v2Friend_, pvpState2v2_ );
        addState( pvpState2v2FriendNoTeam_, pvpState2v2Friend_ );
        addState( pvpState2v2FriendInviting_, pvpState2v2FriendNoTeam_ );
        addState( pvpState2v2FriendNoTeamMatching_, pvpState2v2FriendNoTeam_ );
        addState( pvpState2v2FriendPreparedTeamLeader_, pvpState2v2Friend_ );
        addState( pvpState2v2FriendTeamLeaderMatching_, pvpState2v2FriendPreparedTeamLeader_ );
        addState( pvpState2v2FriendPreparedTeamMember_, pvpState2v2Friend_ );
        addState( pvpState2v2FriendTeamMemberMatching_, pvpState2v2FriendPreparedTeamMember_ );

        setInitialState(pvpStateRoot_);
        start();
    }


    // Mark - PvpStates

    

    private class PvPStateRoot : PvPStateBase, State
    {
        public PvPStateRoot(PanelPvP panel)
            : base(panel)
        {

        }

        /// <summary>
        /// The root listens for user data updates while it is active, which spans every state
        /// beneath it.
        /// </summary>
        private void attachMessengerListeners()
        {
            Messenger.AddListener<FWUIUserData>(FWEventType.G2U_RespondUserData, onUserDataUpdated);
        }

        private void detachMessengerListeners()
        {
            Messenger.RemoveListener<FWUIUserData>(FWEventType.G2U_RespondUserData, onUserDataUpdated);
        }

        /// <summary>
        /// Uses new user data to refresh the bought dots, each shop cell's bought or buyable look,
        /// and the avatar. Buffs are matched to shop cells by item type against the goods id keys,
        /// and buffs without a cell are skipped.
        /// </summary>
        private void onUserDataUpdated(FWUIUserData data)
        {
            List<UIPropsItem> buffList = data.listBuff;
            //按需要更新当前已购买按钮
            panelPvP_.updateBoughtDots(buffList);
            //更新物品列表的状态
            for (int i = 0; i < buffList.Count; ++i)
            {
                UIPropsItem item = buffList[i];
                int type = item.type;
                if (null != panelPvP_.DicShopList 
                    && panelPvP_.DicShopList.ContainsKey(type))
                {
                    if (item.count > 0)
                    {
                        panelPvP_.DicShopList[type].GetComponent<PvPShopListCell>().itemBought();
                    }
                    else
                    {
                        panelPvP_.DicShopList[type].GetComponent<PvPShopListCell>().itemCanBuy();
                    }
                }
            }

            panelPvP_.spriteAvatar_.GetComponent<UISprite>().spriteName =
                ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[data.avatarId].strSpriteFileName;
        }

        /// <summary>
        /// Entering the root builds the shop cells, friend cells and world rank list, then applies
        /// the current user data so the dots, shop cells and avatar start in sync.
        /// </summary>
        public void enter()
        {
            Debug.Log("Enter State PvP Root" );
            attachMessengerListeners();
            panelPvP_.initShopList();
            panelPvP_.initFriendList( );
            panelPvP_.updateRankList(RankType.RANK_GLOBAL, FWUserManager.GetInstance().ListRankGlobal);

            onUserDataUpdated(FWUserManager.GetInstance().GetUserData());
        }

        /// <summary>
        /// Exit detaches only the user data listener; the cells built in enter remain.
        /// </summary>
        public void exit()
        {
            Debug.Log("Exit State PvP Root" );
            detachMessengerListeners();
        }

        /// <summary>
        /// Catches two messages from any child. An accepted invitation is deferred and the machine
        /// moves to the shop prepared-member state to handle it. The bag check defers StartGame
        /// only when the bag has room, and otherwise shows a full-bag tip.
        /// </summary>
        public bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_AcceptFriendInvation ))
            {
                panelPvP_.deferMessage( msg );
                panelPvP_.transitionTo( panelPvP_.pvpState2v2ShopPreparedTeamMember_ );
                return false;
            }
            else if (msg.message.Equals(PanelPvPMessage.Msg_CheckBagAndStartMatching))
            {
                if (FWUserManager.GetInstance().GetUserData().CanPlayGameforBagSize())
                {
                    panelPvP_.deferMessage(new StateMachineMessage(PanelPvPMessage.Msg_StartGame));
                }
                else
                {
                    TipsLayer.showError("您的背包已满，请整理背包后继续战斗", panelPvP_.gameObject, false);
                }

                return false;
            }

            return true;
        }

        public string getName()
        {
            return "PvPStateRoot";
        }


    }

    /// <summary>
    /// Ranking view state. It shows the ranking panel, switches tabs, and turns the mode buttons
    /// into transitions to the idle preparation states.
    /// </summary>
    private class PvPStateRank : PvPStateBase, State
    {
        public PvPStateRank(PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP Rank");
            // 更改显示全球排行
            if (!panelPvP_.tabGlobalRank_.GetComponent<FWCustomTabController>().selected())
            {
                // Entering always lands on the world tab. If the friend tab was showing, the
                // friend container is reset and the world panel shown; otherwise only the world
                // container is reset.
                panelPvP_.resetMainContentViewPosition(RankType.RANK_FRIEND);
                panelPvP_.resetMainContentView(RankType.RANK_GLOBAL);

                panelPvP_.tabGlobalRank_.GetComponent<FWCustomTabController>().tabSelect();
                panelPvP_.tabFriendRank_.GetComponent<FWCustomTabController>().tabUnselect();
            }
            else 
            {
                panelPvP_.resetMainContentViewPosition(RankType.RANK_GLOBAL);
            }
            NGUITools.SetActive(panelPvP_.panelRanking_, true);
        }

        /// <summary>
        /// Leaving the ranking view hides the whole ranking panel.
        /// </summary>
        public void exit()
        {
            Debug.Log("Exit State PvP Rank");
            NGUITools.SetActive(panelPvP_.panelRanking_, false);
        }

        public bool processMessage( StateMachineMessage msg )
        {
            // World tab: resets the friend slide, shows the world panel, rebuilds the list and
            // self row, and updates the tab looks.
            if( msg.message.Equals( PanelPvPMessage.Msg_ShowGlobalRank ))
            {
                panelPvP_.resetMainContentViewPosition(RankType.RANK_FRIEND);
                panelPvP_.resetMainContentView(RankType.RANK_GLOBAL);
                panelPvP_.updateRankList(RankType.RANK_GLOBAL, FWUserManager.GetInstance().ListRankGlobal);
                panelPvP_.updateSelfRankInfo(RankType.RANK_GLOBAL);
                panelPvP_.tabGlobalRank_.GetComponent<FWCustomTabController>().tabSelect();
                panelPvP_.tabFriendRank_.GetComponent<FWCustomTabController>().tabUnselect();

                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_ShowFriendRank ))
            {
                panelPvP_.resetMainContentViewPosition(RankType.RANK_GLOBAL);
                panelPvP_.resetMainContentView(RankType.RANK_FRIEND);
                panelPvP_.tabGlobalRank_.GetComponent<FWCustomTabController>().tabUnselect();
                panelPvP_.tabFriendRank_.GetComponent<FWCustomTabController>().tabSelect();

                // Without friends, the placeholder replaces the list and the friend grid is left
                // as it was.
                if(!panelPvP_.isOwningFriends())
                {
                    panelPvP_.showFriendRankViewWithNoneFriend();
                }
                else
                {
                    panelPvP_.showFriendRankViewWithOwnFriend();
                    panelPvP_.updateRankList(RankType.RANK_FRIEND, FWUserManager.GetInstance().ListRankFriends);
                }
                
                panelPvP_.updateSelfRankInfo(RankType.RANK_FRIEND);
                return false;
            }
            else if (msg.message.Equals(PanelPvPMessage.Msg_Back))
            {
                // Back from the ranking view asks for the whole panel to close instead of changing
                // state.
                Messenger.Broadcast(FWEventType.U2U_LocalClosePVPPanel);
                return false;
            }
            else if (msg.message.Equals(PanelPvPMessage.Msg_Enter1v1Layer))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState1v1ShopNoMatching_);
                return false;
            }
            else if (msg.message.Equals(PanelPvPMessage.Msg_Enter1vNLayer))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState1vNShopNoMatching_);
                return false;
            }
            else if (msg.message.Equals(PanelPvPMessage.Msg_Enter2v2Layer))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState2v2ShopNoTeam_);
                return false;
            }
                        
            return true;
        }

        public string getName()
        {
            return "PvPStateRank";
        }
    }

    /// <summary>
    /// Shows the prepare panel while any mode state is active; it passes every message on.
    /// </summary>
    private class PvPStatePreparing : PvPStateBase, State
    {
        public PvPStatePreparing(PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP Preparing");
            NGUITools.SetActive(panelPvP_.panelPrepare_, true);
        }

        public void exit()
        {
            Debug.Log("Exit State PvP Preparing");
            NGUITools.SetActive(panelPvP_.panelPrepare_, false);
        }

        public bool processMessage( StateMachineMessage msg )
        {
            return true;
        }

        public string getName()
        {
            return "PvPStatePreparing";
        }
    }

    /// <summary>
    /// Shows the 1v1 widget while the machine is inside the 1v1 branch; it handles no messages.
    /// </summary>
    private class PvPState1v1 : PvPStateBase, State
    {
        public PvPState1v1(PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP 1v1");
            NGUITools.SetActive(panelPvP_.widget1v1_, true);
        }
        
        public void exit()
        {
            Debug.Log("Exit State PvP 1v1");
            NGUITools.SetActive(panelPvP_.widget1v1_, false);
        }

        public bool processMessage( StateMachineMessage msg )
        {
            return true;
        }
        
        public string getName()
        {
            return "PvPState1v1";
        }
    }

    /// <summary>
    /// 1v1 shop layer: adds logging around the shared shop behaviour in PvPStateShopBase.
    /// </summary>
    private class PvPState1v1Shop : PvPStateShopBase
    {
        public PvPState1v1Shop(PanelPvP panel) : base(panel) { }

        public override void enter()
        {
            Debug.Log("Enter State PvP 1v1 Shop");
            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 1v1 Shop");
            base.exit();
        }

        public override string getName()
        {
            return "PvPState1v1Shop";
        }
    }

    /// <summary>
    /// Idle 1v1 state. Back returns to ranking, and a deferred StartGame begins matching.
    /// </summary>
    private class PvPState1v1ShopNoMatching : PvPStateBase, State
    {
        public PvPState1v1ShopNoMatching(PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP 1v1 Shop No Matching");
        }

        public void exit()
        {
            Debug.Log("Exit State PvP 1v1 Shop No Matching");
        }

        public bool processMessage( StateMachineMessage msg )
        {
            if(msg.message.Equals( PanelPvPMessage.Msg_Back ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
                return false;
            }
            else if (msg.message.Equals(PanelPvPMessage.Msg_StartGame))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState1v1ShopMatching_);
                return false;
            }

            return true;
        }
        
        public string getName()
        {
            return "PvPState1v1ShopNoMatching";
        }
    }

    /// <summary>
    /// 1v1 matching: after the shared matching setup, entering broadcasts a 1v1 create-game
    /// request. A failed create or a confirmed plain cancel returns to idle, and cancel-and-back
    /// returns to ranking.
    /// </summary>
    private class PvPState1v1ShopMatching : PvPStateMatchingBase
    {
        public PvPState1v1ShopMatching( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState1v1ShopNoMatching_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            base.enter();
            Debug.Log("Enter State PvP 1v1 Shop Matching");
            Messenger.Broadcast<FWUIGameTeamMode, FWUIGameMode>(FWEventType.U2G_CreatGame, FWUIGameTeamMode.TM1V1, FWUIGameMode.Normal);
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 1v1 Shop Matching");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if (msg.message.Equals(PanelPvPMessage.Msg_CreateGameFailed))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState1v1ShopNoMatching_);
                return false;
            }
            return base.processMessage(msg);
        }

        public string getName()
        {
            return "PvPState1v1ShopMatching";
        }
    }

    /// <summary>
    /// Shows the 1vN widget while the machine is inside the 1vN branch.
    /// </summary>
    private class PvPState1vN : PvPStateBase, State
    {
        public PvPState1vN( PanelPvP panel) : base(panel) { }
        
        public void enter()
        {
            Debug.Log("Enter State PvP 1vN");
            NGUITools.SetActive(panelPvP_.widget1vN_, true);
        }
        
        public void exit()
        {
            Debug.Log("Exit State PvP 1vN");
            NGUITools.SetActive(panelPvP_.widget1vN_, false);
        }

        public bool processMessage( StateMachineMessage msg )
        {
            return true;
        }
        
        public string getName()
        {
            return "PvPState1vN";
        }
    }

    /// <summary>
    /// 1vN shop layer using the shared shop behaviour.
    /// </summary>
    private class PvPState1vNShop : PvPStateShopBase
    {
        public PvPState1vNShop(PanelPvP panel) : base(panel) { }

        public override void enter()
        {
            Debug.Log("Enter State PvP 1vN Shop");
            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 1vN Shop");
            base.exit();
        }

        public override string getName()
        {
            return "PvPState1v1Shop";
        }
    }

    /// <summary>
    /// Idle 1vN state, with the same Back and StartGame handling as 1v1.
    /// </summary>
    private class PvPState1vNShopNoMatching : PvPStateBase, State
    {
        public PvPState1vNShopNoMatching(PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP 1vN Shop No Matching" );
        }

        public void exit()
        {
            Debug.Log("Exit State PvP 1vN Shop No Matching" );
        }

        public bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals(PanelPvPMessage.Msg_Back))
            {
                panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
                return false;
            }
            else if (msg.message.Equals(PanelPvPMessage.Msg_StartGame))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState1vNShopMatching_);
                return false;
            }
                
            return true;
        }
        
        public string getName()
        {
            return "PvPState1vNShopNoMatching";
        }
    }

    /// <summary>
    /// 1vN matching: same as 1v1 matching but requests TM1VN games.
    /// </summary>
    private class PvPState1vNShopMatching : PvPStateMatchingBase
    {
        public PvPState1vNShopMatching( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState1vNShopNoMatching_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            base.enter();
            Debug.Log("Enter State PvP 1vN Shop Matching");
            Messenger.Broadcast<FWUIGameTeamMode, FWUIGameMode>(FWEventType.U2G_CreatGame, FWUIGameTeamMode.TM1VN, FWUIGameMode.Normal);
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 1vN Shop Matching");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if (msg.message.Equals(PanelPvPMessage.Msg_CreateGameFailed))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState1vNShopNoMatching_);
                return false;
            }
            return base.processMessage(msg);
        }

        public override string getName()
        {
            return "PvPState1vNShopMatching";
        }
    }

    /// <summary>
    /// Shows the 2v2 widget while the machine is inside either the shop or the friend 2v2 branch.
    /// </summary>
    private class PvPState2v2 : PvPStateBase, State
    {
        public PvPState2v2( PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP 2v2");
            NGUITools.SetActive(panelPvP_.widget2v2_, true);
        }
        
        public void exit()
        {
            Debug.Log("Exit State PvP 2v2");
            NGUITools.SetActive(panelPvP_.widget2v2_, false);
        }

        public bool processMessage( StateMachineMessage msg )
        {
            return true;
        }

        public string getName()
        {
            return "PvPState2v2";
        }
    }

    /// <summary>
    /// 2v2 shop layer: also shows the choose-friend button and hides it again on exit.
    /// </summary>
    private class PvPState2v2Shop : PvPStateShopBase
    {
        public PvPState2v2Shop( PanelPvP panel) : base(panel) { }

        public override void enter()
        {
            Debug.Log("Enter State PvP 2v2 Shop");
            NGUITools.SetActive(panelPvP_.buttonChooseFriend_, true);
            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Shop");
            NGUITools.SetActive(panelPvP_.buttonChooseFriend_, false);
            base.exit();
        }

        public override string getName()
        {
            return "PvPState2v2Shop";
        }
    }

    /// <summary>
    /// 2v2 without a teammate in the shop view. Back goes to ranking, StartGame to solo 2v2
    /// matching, and ShowFriendList to the friend view.
    /// </summary>
    private class PvPState2v2ShopNoTeam : PvPStateBase, State
    {
        public PvPState2v2ShopNoTeam(PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP 2v2 Shop No Team" );
            NGUITools.SetActive(panelPvP_.spriteNoTeam_, true);
        }

        public void exit()
        {
            Debug.Log("Exit State PvP 2v2 Shop No Team");
            NGUITools.SetActive(panelPvP_.spriteNoTeam_, false);
        }

        public bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_Back ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_StartGame ))
            {
                panelPvP_.transitionTo( panelPvP_.pvpState2v2ShopNoTeamMatching_ );
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_ShowFriendList ))
            {
                panelPvP_.transitionTo( panelPvP_.pvpState2v2FriendNoTeam_ );
                return false;
            }
            return true;
        }
        
        public string getName()
        {
            return "PvPState2v2ShopNoTeam";
        }
    }

    /// <summary>
    /// 2v2 matching without a teammate from the shop view. A failed create or a plain cancel
    /// returns to the shop no-team state.
    /// </summary>
    private class PvPState2v2ShopNoTeamMatching : PvPStateMatchingBase
    {
        public PvPState2v2ShopNoTeamMatching( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2ShopNoTeam_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            base.enter();
            Debug.Log("Enter State PvP 2v2 Shop No Team Matching" );
            Messenger.Broadcast<FWUIGameTeamMode, FWUIGameMode>(FWEventType.U2G_CreatGame, FWUIGameTeamMode.TM2V2, FWUIGameMode.Normal);
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Shop No Team Matching");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_CreateGameFailed ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState2v2ShopNoTeam_);
                return false;
            }
            return base.processMessage( msg );
        }

        public override string getName()
        {
            return "PvPState2v2ShopNoTeamMatching";
        }
    }
    
    /// <summary>
    /// Team member waiting in the shop view. The leader's start notification moves it to member
    /// matching.
    /// </summary>
    private class PvPState2v2ShopPreparedTeamMember : PvPState2v2PreparedTeamMemberBase
    {
        public PvPState2v2ShopPreparedTeamMember( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2ShopNoTeam_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            Debug.Log("Enter State PvP 2v2 Shop Prepared Team Member" );
            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Shop Prepared Team Member");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_TeamLeaderStartGame ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState2v2ShopTeamMemberMatching_);
                return false;
            }
            return base.processMessage( msg );
        }

        public override string getName()
        {
            return "PvPState2v2ShopPreparedTeamMember";
        }
    }

    /// <summary>
    /// Member matching in the shop view. It sends no create-game request, and a failed join returns
    /// to the shop no-team state.
    /// </summary>
    private class PvPState2v2ShopTeamMemberMatching : PvPStateMatchingBase
    {
        public PvPState2v2ShopTeamMemberMatching( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2ShopNoTeam_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            Debug.Log("Enter State PvP 2v2 Shop Team Member Matching" );
            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Shop Team Member Matching" );
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_JoinGameFailed ))
            {
                panelPvP_.transitionTo( panelPvP_.pvpState2v2ShopNoTeam_ );
                return false;
            }
            return base.processMessage( msg );
        }

        public override string getName()
        {
            return "PvPState2v2ShopTeamMemberMatching";
        }
    }

    /// <summary>
    /// 2v2 friend layer: shows the friend list, its drag area and the open-shop button. An accepted
    /// invitation is caught here, so it ends in the friend prepared-member state rather than the
    /// shop one the root would choose.
    /// </summary>
    private class PvPState2v2Friend : PvPStateBase, State
    {
        public PvPState2v2Friend( PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP 2v2 Friend");
            NGUITools.SetActive(panelPvP_.buttonOpenShop_, true);
            NGUITools.SetActive(panelPvP_.scrollviewFriend_, true);
            NGUITools.SetActive(panelPvP_.widgetDragScrollViewFriend_, true);
            panelPvP_.scrollviewFriend_.GetComponent<UIScrollView>().ResetPosition();
        }

        public void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend");
            NGUITools.SetActive(panelPvP_.buttonOpenShop_, false);
            NGUITools.SetActive(panelPvP_.scrollviewFriend_, false);
            NGUITools.SetActive(panelPvP_.widgetDragScrollViewFriend_, false);
        }

        public bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_AcceptFriendInvation ))
            {
                panelPvP_.deferMessage( msg );
                panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendPreparedTeamMember_);
                return false;
            }

            return true;
        }

        public string getName()
        {
            return "PvPState2v2Friend";
        }
    }

    /// <summary>
    /// No teammate in the friend view. Back, StartGame and ShowShopList move to ranking, friend
    /// matching or the shop view, and InviteFriend is deferred to the inviting state, which sends
    /// it.
    /// </summary>
    private class PvPState2v2FriendNoTeam : PvPStateBase, State
    {
        public PvPState2v2FriendNoTeam( PanelPvP panel) : base(panel) { }

        public void enter()
        {
            Debug.Log("Enter State PvP 2v2 Friend No Team" );
            NGUITools.SetActive(panelPvP_.spriteNoTeam_, true);
        }

        public void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend No Team");
            NGUITools.SetActive(panelPvP_.spriteNoTeam_, false);
        }

        public bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_Back ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_StartGame ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeamMatching_);
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_ShowShopList ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState2v2ShopNoTeam_);
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_InviteFriend ))
            {
                panelPvP_.deferMessage( msg );
                panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendInviting_);
                return false;
            }
            return true;
        }

        public string getName()
        {
            return "PvPState2v2FriendNoTeam";
        }
    }

    /// <summary>
    /// 2v2 matching without a teammate from the friend view. A failed create or a plain cancel
    /// returns to the friend no-team state.
    /// </summary>
    private class PvPState2v2FriendNoTeamMatching : PvPStateMatchingBase
    {
        public PvPState2v2FriendNoTeamMatching( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            base.enter();
            Debug.Log("Enter State PvP 2v2 Friend No Team Matching");
            Messenger.Broadcast<FWUIGameTeamMode, FWUIGameMode>(FWEventType.U2G_CreatGame, FWUIGameTeamMode.TM2V2, FWUIGameMode.Normal);
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend No Team Matching");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_CreateGameFailed ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
                return false;
            }
            return base.processMessage( msg );
        }

        public override string getName()
        {
            return "PvPState2v2FriendNoTeamMatching";
        }
    }

    /// <summary>
    /// Invite in progress. Success defers to the prepared-leader state, while refusal, timeout and
    /// join failure return to no-team. A cancel only asks the server; the cancel reply then moves
    /// back to no-team.
    /// </summary>
    private class PvPState2v2FriendInviting : PvPStateBase, State
    {
        /// <summary>
        /// Keeps repeated cancel clicks to one cancel request per stay in this state; enter resets
        /// it.
        /// </summary>
        private bool waitInviteCancel = false;
        public PvPState2v2FriendInviting( PanelPvP panel) : base(panel) { }
        
        private void attachMessengerListeners()
        {
            Messenger.AddListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onStartGameCanceled);
        }

        private void detachMessengerListeners()
        {
            Messenger.RemoveListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onStartGameCanceled);
        }

        /// <summary>
        /// Any cancel reply returns to friend no-team, whatever its reply type.
        /// </summary>
        private void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
        }

        public void enter()
        {
            Debug.Log("Enter State PvP 2v2 Friend Inviting" );
            waitInviteCancel = false;
            attachMessengerListeners();
        }

        public void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend Inviting" );
            detachMessengerListeners();
            // Exit restores the invited friend's cell to CanInvite and clears invitingUserID_, so
            // that id must still be a key in DicFriendList.
            panelPvP_.DicFriendList[panelPvP_.invitingUserID_].GetComponent<PvPFriendListCell>().updateCellStatus(TeamMatchItemState.CanInvite);
            panelPvP_.invitingUserID_ = 0;
        }

        public bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_InviteFriend ))
            {
                // Sends the invite for the friend id in msg.data, pauses status polling, marks
                // that cell Inviting and hides the invite buttons on every other friend cell.
                List<int> params_ = new List<int>();
                params_.Add((int)msg.data);
				panelPvP_.setInvitingFriendState(true);
                panelPvP_.stopUpdateFriendStatus();
                Messenger.Broadcast<FWUIGameTeamMode, FWUIGameMode, List<int>>(FWEventType.U2G_InviteGame, FWUIGameTeamMode.TM2V2, FWUIGameMode.Normal, params_);
                panelPvP_.invitingUserID_ = (int)msg.data;
                panelPvP_.DicFriendList[panelPvP_.invitingUserID_].GetComponent<PvPFriendListCell>().updateCellStatus(TeamMatchItemState.Inviting);
                foreach (KeyValuePair<int, GameObject> item in panelPvP_.DicFriendList)
                {
                    if (item.Key != panelPvP_.invitingUserID_)
                    {
                        item.Value.GetComponent<PvPFriendListCell>().showInviteButton(false);
                    }
                }
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_InviteFriendSuccess ))
            {
                // Inviting ends before the deferred success reaches the prepared-leader state,
                // whose base shows the teammate set by handleNotifyJoinGame.
                panelPvP_.handleCancelInvitingState();
                panelPvP_.deferMessage( msg );
                panelPvP_.transitionTo( panelPvP_.pvpState2v2FriendPreparedTeamLeader_ );
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_InviteFriendRefused ))
            {
                panelPvP_.handleCancelInvitingState();
                panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_InviteFriendTimeOut ))
            {
                panelPvP_.handleCancelInvitingState();
                panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_InviteFriendCanceled ))
            {
                // 取消邀请
                panelPvP_.handleCancelInvitingState();
                // 只发送一次取消组队.防止用户连点.
                if( !waitInviteCancel )
                {
                    waitInviteCancel = true;
                    Messenger.Broadcast( FWEventType.U2G_CancelCreatGame );
                }
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_JoinGameFailed ))
            {
                panelPvP_.handleCancelInvitingState();
                panelPvP_.transitionTo( panelPvP_.pvpState2v2FriendNoTeam_ );
                return false;
            }

            return true;
        }

        public string getName()
        {
            return "PvPState2v2FriendInviting";
        }
    }

    /// <summary>
    /// Leader with a teammate in the friend view; StartGame moves to leader matching.
    /// </summary>
    private class PvPState2v2FriendPreparedTeamLeader : PvPState2v2PreparedTeamLeaderBase
    {
        public PvPState2v2FriendPreparedTeamLeader( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            Debug.Log("Enter State PvP 2v2 Friend Prepared Team Leader" );
            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend Prepared Team Leader");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_StartGame ))
            {
                panelPvP_.transitionTo( panelPvP_.pvpState2v2FriendTeamLeaderMatching_ );
                return false;
            }

            return base.processMessage( msg );
        }

        public override string getName()
        {
            return "PvPState2v2FriendPreparedTeamLeader";
        }
    }

    /// <summary>
    /// Leader matching: broadcasts a 2v2 create-game request. A failed create or a plain cancel
    /// returns to the friend no-team state.
    /// </summary>
    private class PvPState2v2FriendTeamLeaderMatching : PvPStateMatchingBase
    {
        public PvPState2v2FriendTeamLeaderMatching( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            base.enter();
            Debug.Log("Enter State PvP 2v2 Friend Team Leader Matching");
            Messenger.Broadcast<FWUIGameTeamMode, FWUIGameMode>(FWEventType.U2G_CreatGame, FWUIGameTeamMode.TM2V2, FWUIGameMode.Normal);
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend Team Leader Matching");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_CreateGameFailed ))
            {
                panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
                return false;
            }
            return base.processMessage( msg );
        }

        public override string getName()
        {
            return "PvPState2v2FriendTeamLeaderMatching";
        }
    }

    /// <summary>
    /// Member with a leader in the friend view; the leader's start moves it to member matching.
    /// </summary>
    private class PvPState2v2FriendPreparedTeamMember : PvPState2v2PreparedTeamMemberBase
    {
        public PvPState2v2FriendPreparedTeamMember( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            Debug.Log("Enter State PvP 2v2 Friend Prepared Team Member");
            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend Prepared Team Member");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_TeamLeaderStartGame ))
            {
                panelPvP_.transitionTo( panelPvP_.pvpState2v2FriendTeamMemberMatching_ );
                return false;
            }
            return base.processMessage( msg );
        }

        public override string getName()
        {
            return "PvPState2v2FriendPreparedTeamMember";
        }
    }

    /// <summary>
    /// Member matching in the friend view. Like its shop twin it sends no create request, and a
    /// failed join returns to friend no-team.
    /// </summary>
    private class PvPState2v2FriendTeamMemberMatching : PvPStateMatchingBase
    {
        public PvPState2v2FriendTeamMemberMatching( PanelPvP panel) : base(panel) { }

        protected override void onStartGameCanceled(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpState2v2FriendNoTeam_);
        }

        protected override void onStartGameCanceledAndBack(UICancelCreateGame data)
        {
            panelPvP_.transitionTo(panelPvP_.pvpStateRank_);
        }

        public override void enter()
        {
            Debug.Log("Enter State PvP 2v2 Friend Team Member Matching");
            base.enter();
        }

        public override void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend Team Member Matching");
            base.exit();
        }

        public override bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_JoinGameFailed ))
            {
                panelPvP_.transitionTo( panelPvP_.pvpState2v2FriendNoTeam_ );
                return false;
            }
            return base.processMessage( msg );
        }

        public override string getName()
        {
            return "PvPState2v2FriendTeamMemberMatching";
        }
    }

    /// <summary>
    /// Power-lack state, attached under the current state by onButtonStartClicked. It pauses the
    /// shop purchase listener, requests the power shop list and opens the purchase page from the
    /// reply; exit destroys the page and resumes the listener.
    /// </summary>
    private class PvPStateMatchPowerNotEnough : PvPStateBase, State
    {
        public PvPStateMatchPowerNotEnough(PanelPvP panel)
            : base(panel)
        {

        }

        /// <summary>
        /// Same price scan as the panel's handler, but the page is created with NGUITools.AddChild
        /// and kept in panelPowerLack_ so that exit can destroy it.
        /// </summary>
        private void onShopListInfoUpdated(NetWorkHttpError error, List<MarketGoods> list, FWMarketType type, List<MarketGoodsTitleData> listTitle)
        {
            if (error.strTaskId.Equals(TAG_POWER_LACK_REQUEST))
            {
                switch (type)
                {
                    case FWMarketType.Power:
                        {
                            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
                            if (error.nCode != FWHttpErrorCode.NET_HTTP_SUCCESS)
                            {
                                TipsLayer.showError(error.nCode, panelPvP_.gameObject, false);
                            }
                            else
                            {
                                int fullPowerPrice = 0;         // 购买全部体力的价格
                                int onePowerPrice = 0;          // 购买一个体力的价格
                                bool isFindFullPowerPrice = false;
                                bool isFindOnePowerPrice = false;
                                foreach (MarketGoods goods in list)
                                {
                                    //查找满体力价格
                                    if (PanelPvP.GOODS_ID_FULL_POWER == goods.nGoodsId)
                                    {
                                        isFindFullPowerPrice = true;
                                        fullPowerPrice = goods.nGoods_Price;
                                    }
                                    else if (PanelPvP.GOODS_ID_ONE_POWER == goods.nGoodsId)
                                    {
                                        isFindOnePowerPrice = true;
                                        onePowerPrice = goods.nGoods_Price;
                                    }

                                    if (isFindFullPowerPrice && isFindOnePowerPrice)
                                        break;
                                }

                                panelPvP_.panelPowerLack_ = NGUITools.AddChild(panelPvP_.gameObject, (GameObject)Resources.Load("UI/PowerPurchase/PowerLackPage"));
                                if (null != panelPvP_.panelPowerLack_)
                                {
                                    PowerLackPage powerLackPage = panelPvP_.panelPowerLack_.GetComponent<PowerLackPage>();
                                    powerLackPage.initData(fullPowerPrice, onePowerPrice);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }

            }
        }

        public void enter()
        {
            Debug.Log("Enter State PvP 2v2 Friend Team Member Matching");
            // Pause is sent as a state message so that the ancestor shop state, which owns the
            // purchase listener, detaches it.
            panelPvP_.processMsg(new StateMachineMessage(PanelPvPMessage.Msg_PauseShopBaseListener));
            Messenger.AddListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.G2U_RespondShopList, onShopListInfoUpdated);
        }

        public void exit()
        {
            Debug.Log("Exit State PvP 2v2 Friend Team Member Matching");
            Messenger.RemoveListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.G2U_RespondShopList, onShopListInfoUpdated);
            NGUITools.Destroy(panelPvP_.panelPowerLack_);
            // Destroying the page here covers both ways out: removal through onPowerLackPageRemove
            // and any transition away.
            panelPvP_.processMsg(new StateMachineMessage(PanelPvPMessage.Msg_ResumeShopBaseLlstener));
        }

        public bool processMessage(StateMachineMessage msg)
        {
            if (msg.message.Equals(PanelPvPMessage.Msg_MatchPowerNotEnough))
            {
                // Shows the waiting layer; the reply handler removes it for both outcomes.
                Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
                Messenger.Broadcast<FWMarketType, string>(FWEventType.U2G_RequestShopList, FWMarketType.Power, TAG_POWER_LACK_REQUEST);
                return false;
            }

            return true;
        }

        public string getName()
        {
            return "PvPStateMatchPowerNotEnough";
        }
    }

    #region 直接引用类

    /// <summary>
    /// Shared shop behaviour for the 1v1, 1vN and 2v2 shop layers. While active it shows the shop
    /// list, buys buffs on BuyBuffer and reacts to the purchase reply. Child states can pause and
    /// resume its purchase listener through messages.
    /// </summary>
    private class PvPStateShopBase : PvPStateBase,State
    {
        /// <summary>
        /// Goods id of the last purchase sent. The reply handler uses it to pick the cell and the
        /// payment type.
        /// </summary>
        private int idOfBufferToBuy_;

        public PvPStateShopBase(PanelPvP panel) : base(panel) { }

        private void attachMessengerListeners()
        {
            Messenger.AddListener<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, onPropPurchaseRespond);
        }

        private void detachMessengerListeners()
        {
            Messenger.RemoveListener<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, onPropPurchaseRespond);
        }

        /// <summary>
        /// Failure code 20 shows a coin or diamond shortage tip according to the item's payment
        /// type, and other failures show the generic error tip. On success, the bought cell is
        /// marked, the dots are recounted from user data and a balance update is requested.
        /// </summary>
        private void onPropPurchaseRespond(NetWorkHttpError error)
        {
            if (error.nCode != FWHttpErrorCode.NET_HTTP_SUCCESS)
            {
                if (error.nCode == 20)
                {
                    UIPayment payment = UIBufferInfoHelper.getInstance().bufferInfoDic[idOfBufferToBuy_].PayMent;
                    if (payment == UIPayment.Coin){
                        TipsLayer.showError("金币不够哦", panelPvP_.gameObject, false);
					}else if(payment == UIPayment.Diamond){
                        TipsLayer.showError("钻石不够哦", panelPvP_.gameObject, false);
					}
                }
                else
                {
                    TipsLayer.showError(error.nCode, panelPvP_.gameObject, false);
                }
            }
            else
            {
                //成功购买，作相应的界面处理
                if (error.nCode == TXHttpNetworkErrorCode.Err_TX)
                {
                    if (error.txError.errCode == TXHttpNetworkErrorCode.Err_Lack_Of_Balance)
                    {
                        TipsLayer.showError("钻石不够哦", panelPvP_.gameObject, false);
                    }
                    else
                    {
                        TipsLayer.showError(error.txError.msg, panelPvP_.gameObject, false);
                    }
                }
                else
                {
                    panelPvP_.DicShopList[idOfBufferToBuy_].GetComponent<PvPShopListCell>().itemBought();
                    panelPvP_.updateBoughtDots(FWUserManager.GetInstance().GetUserData().listBuff);

                    Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
                }
            }
        }

        /// <summary>
        /// Entering attaches the purchase listener and shows the shop scroll view, its drag area
        /// and the bought-items row, scrolled to the start.
        /// </summary>
        public virtual void enter()
        {
            attachMessengerListeners();
            NGUITools.SetActive(panelPvP_.scrollviewShop_, true);
            NGUITools.SetActive(panelPvP_.widgetDragScrollViewShop_, true);
            NGUITools.SetActive(panelPvP_.widgetItems_, true);

            panelPvP_.scrollviewShop_.GetComponent<UIScrollView>().ResetPosition();
        }

        public virtual void exit()
        {
            detachMessengerListeners();
            NGUITools.SetActive(panelPvP_.scrollviewShop_, false);
            NGUITools.SetActive(panelPvP_.widgetDragScrollViewShop_, false);
            NGUITools.SetActive(panelPvP_.widgetItems_, false);
        }

        /// <summary>
        /// BuyBuffer sends a single-item purchase for the goods id in msg.data only while fewer
        /// than five buffs have a positive count. At five, the click is dropped without a message.
        /// </summary>
        public virtual bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_BuyBuffer ))
            {
                //如果buffer已经有了五个，直接return
                int count = 0;
                List<UIPropsItem> bufferList = FWUserManager.GetInstance().GetUserData().listBuff;
                for (int i = 0; i < bufferList.Count; ++i )
                {
                    if (bufferList[i].count > 0)
                    {
                        count++;
                    }
                }

                if (count < 5)
                {
                    // The id is saved before the broadcast so the reply handler knows which cell
                    // to update.
                    idOfBufferToBuy_ = (int)msg.data;

                    MarketGoods goods = UIBufferInfoHelper.getInstance().bufferInfoDic[idOfBufferToBuy_];
                    Messenger.Broadcast<int, int, int, int>(FWEventType.U2G_Purchase, 1, goods.nGoodsId, goods.nGoods_Price,1);//1:单件购买
                }
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_PauseShopBaseListener ))
            {
                detachMessengerListeners();
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_ResumeShopBaseLlstener ))
            {
                attachMessengerListeners();
                return false;
            }

            return true;
        }

        public virtual string getName()
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// Shared matching behaviour. While active, the back and start buttons become cancel buttons,
    /// the matching timer runs and matching audio plays. A confirmed cancel calls one of two
    /// overrides, depending on whether Back asked for it.
    /// </summary>
    private class PvPStateMatchingBase : PvPStateBase, State
    {
        /// <summary>
        /// Set by CancelGameAndBack and reset on enter, so a plain cancel after re-entering does
        /// not go back to ranking.
        /// </summary>
        private bool cancelAndBack_;

        public PvPStateMatchingBase( PanelPvP panel) : base(panel) { }

        private void attachMessengerListeners()
        {
            Messenger.AddListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onGameCanceled);
        }

        private void detachMessengerListeners()
        {
            Messenger.RemoveListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onGameCanceled);
        }

        /// <summary>
        /// Removes the waiting layer for every reply, but only an OK reply changes state; any other
        /// reply leaves matching running.
        /// </summary>
        private void onGameCanceled(UICancelCreateGame data)
        {
            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
            if (data.type == UICancelCreateGame.ReplyType.OK)
            {
                if (cancelAndBack_)
                {
                    onStartGameCanceledAndBack(data);
                }
                else
                {
                    onStartGameCanceled(data);
                }
            }
        }

        protected virtual void onStartGameCanceled(UICancelCreateGame data) { }
        protected virtual void onStartGameCanceledAndBack(UICancelCreateGame data) { }

        /// <summary>
        /// Swaps the button handlers to cancel actions and replaces the start button with its
        /// animated twin. exit restores both.
        /// </summary>
        public virtual void enter()
        {
            cancelAndBack_ = false;
            attachMessengerListeners();
            UIEventListener.Get(panelPvP_.buttonBack_).onClick = panelPvP_.onButtonCancelGameAndBackClicked;
            UIEventListener.Get(panelPvP_.buttonStart_).onClick = panelPvP_.onButtonCancelClicked;
            UIEventListener.Get(panelPvP_.buttonStartAnimation_).onClick = panelPvP_.onButtonCancelClicked;
            
            NGUITools.SetActive(panelPvP_.spriteLabelStart_, false);
            NGUITools.SetActive(panelPvP_.labelMatchingDuration_, true);
            panelPvP_.buttonStart_.SetActive(false);
            panelPvP_.buttonStartAnimation_.SetActive(true);
            panelPvP_.startMatchingTiming();

			FWViewAudioHandle.PlayAudio_MatchingGame();
        }

        /// <summary>
        /// Restores the normal back and start handlers, stops and zeroes the timer, and swaps the
        /// buttons back.
        /// </summary>
        public virtual void exit()
        {
            detachMessengerListeners();
            UIEventListener.Get(panelPvP_.buttonBack_).onClick = panelPvP_.onButtonBackClicked;
            UIEventListener.Get(panelPvP_.buttonStart_).onClick = panelPvP_.onButtonStartClicked;
            
            panelPvP_.stopMatchingTiming();
            NGUITools.SetActive(panelPvP_.labelMatchingDuration_, false);
            NGUITools.SetActive(panelPvP_.spriteLabelStart_, true);
            panelPvP_.buttonStart_.SetActive(true);
            panelPvP_.buttonStartAnimation_.SetActive(false);

			FWViewAudioHandle.StopAudio_MatchingGame();
        }

        /// <summary>
        /// Cancel and cancel-and-back both show the waiting layer and ask the server to cancel. The
        /// state change waits for the reply in onGameCanceled.
        /// </summary>
        public virtual bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_CancelGame ))
            {
                Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
                Messenger.Broadcast( FWEventType.U2G_CancelCreatGame );
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_CancelGameAndBack ))
            {
                cancelAndBack_ = true;
                Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
                Messenger.Broadcast( FWEventType.U2G_CancelCreatGame );
                return false;
            }

            return true;
        }

        public virtual string getName()
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// Shared behaviour for a team member waiting for the leader. Back cancels the game and returns
    /// on confirmation, and the team-ready sprite shows. The accepted invitation fills in the
    /// teammate's name and marks their cell Invited.
    /// </summary>
    private class PvPState2v2PreparedTeamMemberBase : PvPStateBase, State
    {
        /// <summary>
        /// Reset on enter and set when Back asks to cancel, so the reply goes to
        /// onStartGameCanceledAndBack.
        /// </summary>
        private bool cancelAndBack_;
        public PvPState2v2PreparedTeamMemberBase( PanelPvP panel) : base(panel) { }

        private void attachMessengerListeners()
        {
            Messenger.AddListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onGameCanceled);
        }

        private void detachMessengerListeners()
        {
            Messenger.RemoveListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onGameCanceled);
        }

        /// <summary>
        /// Same cancel reply handling as the matching base: the waiting layer is always removed,
        /// and only an OK reply changes state.
        /// </summary>
        private void onGameCanceled(UICancelCreateGame data)
        {
            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
            if (data.type == UICancelCreateGame.ReplyType.OK)
            {
                if (cancelAndBack_)
                {
                    onStartGameCanceledAndBack(data);
                }
                else
                {
                    onStartGameCanceled(data);
                }
            }
        }

        protected virtual void onStartGameCanceled( UICancelCreateGame data ) { }
        protected virtual void onStartGameCanceledAndBack( UICancelCreateGame data ) { }

        /// <summary>
        /// Sets the back handler to cancel-and-back and shows the team-ready sprite; exit undoes
        /// both.
        /// </summary>
        public virtual void enter()
        {
            attachMessengerListeners();
            cancelAndBack_ = false;
            UIEventListener.Get(panelPvP_.buttonBack_).onClick =
                panelPvP_.onButtonCancelGameAndBackClicked;

            NGUITools.SetActive( panelPvP_.spriteTeamReady_, true );
        }

        /// <summary>
        /// Exit resets the teammate's friend cell to CanInvite and clears teamMateData_.
        /// teamMateData_ must therefore be set while this state is active, and its id must be a key
        /// in DicFriendList.
        /// </summary>
        public virtual void exit()
        {
            detachMessengerListeners();
            UIEventListener.Get(panelPvP_.buttonBack_).onClick = panelPvP_.onButtonBackClicked;
            panelPvP_.DicFriendList[panelPvP_.teamMateData_.id].GetComponent<PvPFriendListCell>().updateCellStatus(TeamMatchItemState.CanInvite);
            panelPvP_.teamMateData_ = null;
            NGUITools.SetActive( panelPvP_.spriteTeamReady_, false );
        }

        /// <summary>
        /// AcceptFriendInvation arrives deferred from the state that moved here. joinGame or the
        /// opener set teamMateData_ before that.
        /// </summary>
        public virtual bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_AcceptFriendInvation ))
            {
                panelPvP_.labelFriendName_.GetComponent<UILabel>().text = panelPvP_.teamMateData_.name;
                panelPvP_.DicFriendList[panelPvP_.teamMateData_.id].GetComponent<PvPFriendListCell>().updateCellStatus(TeamMatchItemState.Invited);
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_CancelGameAndBack ))
            {
                cancelAndBack_ = true;
                Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
                Messenger.Broadcast( FWEventType.U2G_CancelCreatGame );
                return false;
            }

            return true;
        }

        public virtual string getName()
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// Shared behaviour for a leader with a teammate. It works like the member base, but the
    /// teammate's name and Invited mark come from InviteFriendSuccess, which handleNotifyJoinGame
    /// sends.
    /// </summary>
    private class PvPState2v2PreparedTeamLeaderBase : PvPStateBase, State
    {
        /// <summary>
        /// Reset on enter and set when Back asks to cancel, which selects
        /// onStartGameCanceledAndBack for the reply.
        /// </summary>
        private bool cancelAndBack_;

        public PvPState2v2PreparedTeamLeaderBase( PanelPvP panel) : base(panel) { }

        private void attachMessengerListeners()
        {
            Messenger.AddListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onGameCanceled);
        }

        private void detachMessengerListeners()
        {
            Messenger.RemoveListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onGameCanceled);
        }

        /// <summary>
        /// Same reply handling as the member base: the waiting layer is always removed, and only an
        /// OK reply changes state.
        /// </summary>
        private void onGameCanceled(UICancelCreateGame data)
        {
            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
            if (data.type == UICancelCreateGame.ReplyType.OK)
            {
                if (cancelAndBack_)
                {
                    onStartGameCanceledAndBack(data);
                }
                else
                {
                    onStartGameCanceled(data);
                }
            }
        }

        protected virtual void onStartGameCanceled( UICancelCreateGame data ) { }
        protected virtual void onStartGameCanceledAndBack( UICancelCreateGame data ) { }

        /// <summary>
        /// Sets the back handler to cancel-and-back and shows the team-ready sprite; exit undoes
        /// both.
        /// </summary>
        public virtual void enter()
        {
            attachMessengerListeners();
            UIEventListener.Get( panelPvP_.buttonBack_ ).onClick =
                panelPvP_.onButtonCancelGameAndBackClicked;
            cancelAndBack_ = false;
            NGUITools.SetActive( panelPvP_.spriteTeamReady_, true );
        }

        /// <summary>
        /// Same exit cleanup as the member base. teamMateData_ is null afterwards, which
        /// HasTeamFriend and CanInvited read as no teammate.
        /// </summary>
        public virtual void exit()
        {
            detachMessengerListeners();
            UIEventListener.Get( panelPvP_.buttonBack_ ).onClick = panelPvP_.onButtonBackClicked;
            panelPvP_.DicFriendList[panelPvP_.teamMateData_.id].GetComponent<PvPFriendListCell>().updateCellStatus(TeamMatchItemState.CanInvite);
            panelPvP_.teamMateData_ = null;
            NGUITools.SetActive( panelPvP_.spriteTeamReady_, false );
        }

        /// <summary>
        /// Success arrives deferred from the inviting state after handleNotifyJoinGame set
        /// teamMateData_.
        /// </summary>
        public virtual bool processMessage( StateMachineMessage msg )
        {
            if( msg.message.Equals( PanelPvPMessage.Msg_InviteFriendSuccess ))
            {
                panelPvP_.labelFriendName_.GetComponent<UILabel>().text = panelPvP_.teamMateData_.name;
                panelPvP_.DicFriendList[panelPvP_.teamMateData_.id].GetComponent<PvPFriendListCell>().updateCellStatus(TeamMatchItemState.Invited);
                return false;
            }
            else if( msg.message.Equals( PanelPvPMessage.Msg_CancelGameAndBack ))
            {
                cancelAndBack_ = true;
                Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
                Messenger.Broadcast( FWEventType.U2G_CancelCreatGame );
                return false;
            }

            return true;
        }

        public virtual string getName()
        {
            return string.Empty;
        }
    }

    #endregion
}
