/*
 * The big-map state of the PVE state machine. On Enter it either shows the map at once (when
 * coming back from a game) or first fetches PVE achievement data behind a loading panel and then
 * builds the map view, the star and level counters, the achievement banner and the level flags.
 * Map input is turned off while a level-detail view or achievement page is open, and turned back
 * on when that overlay closes or the achievement request fails. The achievement-info listener is
 * added in Enter and removed in Exit, and Exit also tears down the views Enter created. The
 * bigMapScript field, set in EnterBigMap, carries the map across calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 类功能描述: 管理RPG_PVE游戏大世界地图逻辑
/// </summary>
public class PVEManager_StateBigMap : PVEState<PVEManager>,AchievementPage.IAchievementPage
{
    /// <summary>
    /// Called through the page's delegateObj, which onResultGetAchievementInfoData sets to this
    /// state, when the achievement page's close button is pressed.
    /// </summary>
    void AchievementPage.IAchievementPage.onButtonCloseClicked(GameObject obj)
    {
        CloseAchievementPage();
    }
	/// <summary>
	/// entityType的单件 
	/// <summary>
	private static PVEManager_StateBigMap instance;
	
	/// 大地图游戏对象脚本
	/// <summary>
	private PVEBigMap bigMapScript;
	
	/// <summary>
	/// 构造函数
	/// <summary>
	public PVEManager_StateBigMap()
	{
	}
	
	/// <summary>
	/// 属性封装
	/// <summary>
	public static PVEManager_StateBigMap Instance
	{
		// Created on first access and reused afterwards, so bigMapScript keeps its value across
		// Enter/Exit cycles.
		get
		{
			if (instance == null)
			{
				instance = new PVEManager_StateBigMap();
			}
			return instance;
		}
	}

    public void CloseAchievementPage()    //关闭成就窗口
    {
        // The page is looked up by tag, and map input is re-enabled after it is destroyed.
        GameObject AchievementPageObj = GameObject.FindWithTag("AchievementPage");
        GameObject.Destroy(AchievementPageObj);
        if (bigMapScript != null)
        {
            bigMapScript.EnableBigMapEvents();
        }
    }
    public void CloseLevelDetailView()   //关闭关卡详情窗口
    {
        PVEUIManager.Instance.DestroyLevelDetailView(true);
        if (bigMapScript != null)
        {
            bigMapScript.EnableBigMapEvents();
        }
    }
	
	//进入状态切换
	public override void Enter (PVEManager manager)
	{
        // Coming back from a game (first win, later win, loss or pause) skips the achievement
        // refresh. Every other switch type refreshes achievements first and enters the map only in
        // the request callback.
        if (manager.SwitchType == PVESwitchType.GameFirstWinToBigMap
            || manager.SwitchType == PVESwitchType.GameNotFirstWinToBigMap
            || manager.SwitchType == PVESwitchType.GameLoseToBigMap
            || manager.SwitchType == PVESwitchType.GamePauseToBigMap)
        {
            Messenger.Broadcast<HomePanelState>(FWEventType.U2U_OpenMainPanel, HomePanelState.STATE_PVE_BIGMAP);
            EnterBigMap(manager);
        }
        else
        {
            UpdateAchievement(() => { EnterBigMap(manager); });
        }

        // Registered on every Enter and removed in Exit, so repeated Enter/Exit pairs leave
        // exactly one handler.
        Messenger.AddListener<NetWorkHttpError, AchievementInfoData>(FWEventType.G2U_RespondGetAchievementInfo, onResultGetAchievementInfoData);
	}			
	
	//进入状态后更新
	public override void Execute (PVEManager manager)
	{
	}
	
	//退出状态切换	   
	public override void Exit (PVEManager manager)
	{
        manager.UIManager.HideBigMapView();
        manager.UIManager.DestroyBackToHomeButton(true);
        manager.UIManager.DestroyStarAndLevelCountView(true);
        manager.UIManager.DestroyAchievementView(true);
        manager.UIManager.DestroyLevelDetailView(false);
        Messenger.RemoveListener<NetWorkHttpError, AchievementInfoData>(FWEventType.G2U_RespondGetAchievementInfo, onResultGetAchievementInfoData);  
	}

    /// <summary>
    /// 显示关卡详情
    /// <summary>
    public void ShowLevelDetailView(int levelId)
    {
        // Map input stays off while the detail view is open. CloseLevelDetailView turns it back
        // on.
        if (bigMapScript != null)
        {
            bigMapScript.DisableBigMapEvents();
        }

        // 设置当前选择关卡ID
        PVEManager.Instance.CurrentSelectedLevelId = levelId;

        PVEUIManager.Instance.ShowLevelDetailView(levelId);
    }

    public void handleButtonAchievementClicked()
    {
        if (bigMapScript != null)
        {
            bigMapScript.DisableBigMapEvents();
        }

        // The answer comes back as G2U_RespondGetAchievementInfo and is handled by
        // onResultGetAchievementInfoData.
        FWUIUserData userInfo = FWUserManager.GetInstance().GetUserData();
        Messenger.Broadcast<int, GameController.AchievementType>(FWEventType.U2G_RequestAchievementInfo,
            userInfo.id, GameController.AchievementType.Achievement_ALL);
    }

    private void onResultGetAchievementInfoData(NetWorkHttpError error, AchievementInfoData data)
    {
        // An nCode of 0 is treated as success. On any other code no page opens, so map input is
        // re-enabled here, or the map would stay locked.
        if (error.nCode == 0)
        {
            GameObject pageObj = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)Resources.Load("UI/Achievement/AchievementPage"));
            pageObj.name = "AchievementPage";
            // Lets the page call back into this state so CloseAchievementPage can destroy it and
            // unlock the map.
            pageObj.GetComponent<AchievementPage>().delegateObj = this;
            pageObj.GetComponent<AchievementPage>().initData(data, AchievementPage.State.STATE_PVE);
        }
        else
        {
            EnableBigMapEvents();
        }
    }

    /// <summary>
    /// 禁用大地图相关事件
    /// <summary>
    public void DisableBigMapEvents()
    {
        if (bigMapScript != null)
        {
            bigMapScript.DisableBigMapEvents();
        }
    }

    /// <summary>
    /// 启用大地图相关事件
    /// <summary>
    public void EnableBigMapEvents()
    {
        if (bigMapScript != null)
        {
            bigMapScript.EnableBigMapEvents();
        }
    }

    /// <summary>
    /// 返回主界面
    /// <summary>
    public void BackToMainHome()
    {
        PVEManager.Instance.ChangeState(PVEManager_StateDestroy.Instance, PVESwitchType.BigMapToDestroy);
        Messenger.Broadcast(FWEventType.U2U_PVELayerClosed);
    }
    private void UpdateAchievement(System.Action onCompleted)
    {
        // The loading panel covers the screen while the request is in flight and is removed in the
        // response callback.
        GameObject loadingPage = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/LoginLogo/LoginLogoPanel"));
        loadingPage.name = "LoginLogoPanel";
        loadingPage.transform.parent = GameObject.Find("UI Root").transform;
        loadingPage.transform.localScale = Vector3.one;
        loadingPage.transform.localPosition = Vector3.zero;
        loadingPage.GetComponent<LoginLogo>().Show(true);

        System.Collections.Generic.Dictionary<string, object> dic =
            new System.Collections.Generic.Dictionary<string, object>();
        dic.Add("uid", FWUserManager.GetInstance().SelfData.id);
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetPveAchievement, (result) =>
        {
            // The result is converted before the loading panel is removed and before onCompleted
            // enters the map.
            FWHttpTool.ConvertResult(FWHTTPRequestType.GetPveAchievement, result);
            UnityEngine.Object.DestroyImmediate(loadingPage);
            if (onCompleted != null)
            {
                onCompleted();
            }
        }, FWHTTPRequestMethod.Post,
        dic, string.Empty, null, 30);
    }
    private void EnterBigMap(PVEManager manager)
    {
		manager.UIManager.ShowBigMapView();
        {
            GameObject bigMapObj = manager.UIManager.BigMapObj;
            if (bigMapObj != null)
            {
                // If the object has no PVEBigMap, the view setup is skipped, but the object is
                // still registered with the event manager and the newbie-guide event still fires.
                bigMapScript = bigMapObj.GetComponent<PVEBigMap>();
                if (bigMapScript != null)
                {
                    bigMapScript.RefreshState();
                    bigMapScript.SetCurrentLevelToCenter();
                    ShowStarAndLevelCount(manager);
                    handleAchievementView(manager);
                    // The back button and map input are enabled only after the flags finish
                    // showing, so the map cannot be used mid-animation.
                    bigMapScript.ShowFlags(() =>
                    {
                        // 增加没有通过二级界面标志的情况，进入一级界面标志显示后，返回，按钮不显示
                        manager.UIManager.ShowBackToHomeButton();
                        bigMapScript.EnableBigMapEvents();
                    });
                }

                manager.EventManager.Register(bigMapObj, true);
                // 跑一下新手引导的触发事件
                FWNewbieGuideManager.Instance.HandleEvent(FWNewbieGuideEventType.PVE_EnterBigMap, null, null, null);
            }
        }
    }

    private void ShowStarAndLevelCount(PVEManager manager)
    {
        manager.UIManager.ShowStarAndLevelCount();

        if (manager.UIManager.StarAndLevelCountViewObj != null)
        {
            // 星数
            Transform starLabelTransform = manager.UIManager.StarAndLevelCountViewObj.transform.FindChild("StarCount/Label");
            if (starLabelTransform != null)
            {
                // The maximum is three stars per level. For example, with _maxLevels 20 and 35
                // stars earned, the label reads "35 / 60".
                starLabelTransform.GetComponent<UILabel>().text = bigMapScript.PreStateInfo.TotalStarCount + " / " + (3 * PVELevelsData._maxLevels);
            }
            // 关卡数
            Transform levelLabelTransform = manager.UIManager.StarAndLevelCountViewObj.transform.FindChild("LevelCount/Label");
            if (levelLabelTransform != null)
            {
                // For example, 12 levels won out of 20 shows "12 / 20".
                levelLabelTransform.GetComponent<UILabel>().text = bigMapScript.PreStateInfo.TotalWonLevelCount + " / " + PVELevelsData._maxLevels;
            }
        }

    }

    private void handleAchievementView(PVEManager manager)
    {
        // The banner appears only when the previous-state info holds an achievement item. With a
        // null item, nothing is shown.
        AchievementConfig.AchievementItem item = bigMapScript.PreStateInfo.AchievementItem;
        if (item != null)
        {
            // 成就
            manager.UIManager.ShowAchievementView(item.desc);
        }
    }
}
