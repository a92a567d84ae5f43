/*
 * Creates, shows, hides and destroys the PVE screens as prefab instances loaded from Resources and
 * parented under the scene's "UI Root" object, all through one lazily created shared instance. A
 * cached view goes through the same cycle: its Show method instantiates the prefab the first time
 * or reactivates the kept object, sets its name, parent and transform, and registers it with
 * PVEUIEventManager. A Hide method, where one exists, only deactivates the object, and a Destroy
 * method unregisters it and then destroys it. The win, lose and alert views are instantiated fresh
 * on each call instead of being cached, and the result views are found again by tag when
 * destroyed. The pause, win and lose views read the current level's achievement config and
 * PVEManager's achievement controller to light or lock three star rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVEUIManager
{
    /// <summary>
    /// Shared instance, created on the first read of Instance.
    /// </summary>
    private static PVEUIManager instance = null;
    
    /// <summary>
    /// Cached view objects: each is null until its Show method first instantiates it, and after its
    /// Destroy method runs, Unity's overloaded null check treats the stale reference as null, so
    /// the next Show builds the view again.
    /// </summary>
    private GameObject _backToHomeButtonObj;
    private GameObject _starAndLevelCountViewObj;
    private GameObject _achievementViewObj;
    private GameObject _bigMapObj;
    /// <summary>
    /// Cached "UI Root" lookup, filled lazily by the UIRoot property.
    /// </summary>
    private GameObject _uiRoot;
    
    
    private GameObject _levelDetailObj;
    private GameObject pauseButtonObj;
    private GameObject pauseMenuObj;
    
    /// <summary>
    /// Private, so Instance is the only way to obtain an object of this type.
    /// </summary>
    private PVEUIManager()
    {
    }

    private static readonly object lockObj = new object();
    /// <summary>
    /// Builds the instance on first access and returns that same object on later reads.
    /// </summary>
    public static PVEUIManager Instance{
        get{
            if (instance == null){
                lock(lockObj){
                    instance = new PVEUIManager();
                }
            }
            return instance;
        }
    }

    public GameObject BackToHomeButtonObj
    {
        get
        {
            return _backToHomeButtonObj;
        }
    }

    public GameObject AchievementViewObj
    {
        get
        {
            return _achievementViewObj;
        }
    }

    public GameObject StarAndLevelCountViewObj
    {
        get
        {
            return _starAndLevelCountViewObj;
        }
    }
    
    public GameObject BigMapObj
    {
        get
        {
            // Searches the scene for an object tagged PVEBigMap, the tag ShowBigMapView gives its
            // map. The ?? operator tests the plain reference, so the search runs only while the
            // field was never assigned or was set to null through the setter.
            return _bigMapObj ?? (_bigMapObj = GameObject.FindWithTag("PVEBigMap"));
        }

        set
        {
            // Lets ShowBigMapView store a freshly instantiated map.
            _bigMapObj = value;
        }
    }
    
    public GameObject LevelDetailObj
    {
        get
        {
            return _levelDetailObj;
        }
    }

    private PVEUIEventManager EventManager{
        get
        {
            return PVEUIEventManager.Instance;
        }
    }

    private GameObject UIRoot
    {
        get
        {
            // Unity's overloaded != makes a destroyed root, as well as an unset field, trigger a
            // new GameObject.Find by name; Find only returns active objects.
            return _uiRoot != null ? _uiRoot : (_uiRoot = GameObject.Find("UI Root"));
        }
    }

    #region DestroyViews
    /// <summary>
    /// 销毁大地图界面中的返回按钮
    /// </summary>
    public void DestroyBackToHomeButton(bool now)
    {
        // Unregisters first, while the object still exists, and passes the same flag its Show
        // method registered with. With now false, Destroy defers removal to the end of the frame;
        // otherwise DestroyImmediate removes it at once.
        EventManager.UnRegister(_backToHomeButtonObj, false);
        if (now)
            GameObject.DestroyImmediate(_backToHomeButtonObj);
        else
            GameObject.Destroy(_backToHomeButtonObj);
    }

    public void DestroyBigMapView(bool now)
    {
        // Goes through the BigMapObj property, so a map found only by its tag is unregistered and
        // destroyed as well.
        EventManager.UnRegister(BigMapObj, true);
        if (now)
            GameObject.DestroyImmediate(BigMapObj);
        else
            GameObject.Destroy(BigMapObj);
    }

    public void DestroyGamePauseMenu(bool now)
    {
        EventManager.UnRegister(pauseMenuObj, true);
        if (now)
            GameObject.DestroyImmediate(pauseMenuObj);
        else
            GameObject.Destroy(pauseMenuObj);
    }

    public void DestroyGameResultView(bool now)
    {
        // The win and lose views are not cached; both are tagged PVEGameResultMenu when shown, and
        // FindWithTag returns a single active object carrying that tag.
        var obj = GameObject.FindWithTag("PVEGameResultMenu");
        EventManager.UnRegister(obj, true);
        if (now)
            GameObject.DestroyImmediate(obj);
        else
            GameObject.Destroy(obj);
    }

    public void DestroyLevelDetailView(bool now)
    {
        EventManager.UnRegister(_levelDetailObj, true);
        if (now)
            GameObject.DestroyImmediate(_levelDetailObj);
        else
            GameObject.Destroy(_levelDetailObj);
    }

    public void DestroyPauseButton(bool now)
    {
        // Flag false, matching ShowPauseButton, while the full views are registered and
        // unregistered with true.
        EventManager.UnRegister(pauseButtonObj, false);
        if (now)
            GameObject.DestroyImmediate(pauseButtonObj);
        else
            GameObject.Destroy(pauseButtonObj);
    }

    public void DestroyStarAndLevelCountView(bool now)
    {
        EventManager.UnRegister(_starAndLevelCountViewObj, true);
        if (now)
            GameObject.DestroyImmediate(_starAndLevelCountViewObj);
        else
            GameObject.Destroy(_starAndLevelCountViewObj);
    }

    public void DestroyAchievementView(bool now)
    {
        EventManager.UnRegister(_achievementViewObj, true);
        if (now)
            GameObject.DestroyImmediate(_achievementViewObj);
        else
            GameObject.Destroy(_achievementViewObj);
    }
    #endregion

    #region HideViews
    /// <summary>
    /// 隐藏大地图界面中的返回按钮
    /// </summary>
    public void HideBackToHomeButton()
    {
        // Hide methods only deactivate the object: it stays cached and registered, so the matching
        // Show reactivates it instead of loading the prefab again.
        if (_backToHomeButtonObj != null)
        {
            _backToHomeButtonObj.SetActive(false);
        }
    }

    public void HideBigMapView()
    {
        // The property may search by tag here, and that search only finds an active map.
        if (BigMapObj != null)
        {
            BigMapObj.SetActive(false);
        }
    }

    public void HideGamePauseMenu()
    {
        if (pauseMenuObj != null)
        {
            pauseMenuObj.SetActive(false);
        }
    }

    public void HideLevelDetailView()
    {
        if (_levelDetailObj != null)
        {
            _levelDetailObj.SetActive(false);
        }
    }

    public void HidePauseButton()
    {
        if (pauseButtonObj != null)
        {
            pauseButtonObj.SetActive(false);
        }
    }
    #endregion

    #region ShowView
    /// <summary>
    /// 显示大地图界面中的返回按钮
    /// </summary>
    public void ShowBackToHomeButton()
    {
        // Unity's == treats a destroyed object as null, so after DestroyBackToHomeButton this
        // loads and instantiates the prefab again.
        if (_backToHomeButtonObj == null)
        {
            _backToHomeButtonObj = GameObject.Instantiate(Resources.Load("UI/PVE/ButtonBackToHome")) as GameObject;
        }
        else
        {
            _backToHomeButtonObj.SetActive(true);
        }
        // Name, tag, parent, scale and position are set on both paths, so a reactivated button is
        // placed the same way as a new one.
        _backToHomeButtonObj.name = "PVEBigMapBackButton";
        _backToHomeButtonObj.tag = "PVEBigMapBackButton";
        // Assigning transform.parent keeps the world position, which is why localScale and
        // localPosition are reset right after it.
        _backToHomeButtonObj.transform.parent = UIRoot.transform;
        _backToHomeButtonObj.transform.localScale = new Vector3(1, 1, 1);
        // Adds (-10, 10, 0) to the point PVETools.AnchorToRightBottom(100, 100) returns, moving it
        // 10 units left and 10 units up.
        _backToHomeButtonObj.transform.localPosition = PVETools.AnchorToRightBottom(100, 100)+new Vector3(-10, 10, 0);
        // Register runs again on every reactivation, not only when the button is created.
        EventManager.Register(_backToHomeButtonObj, false);
    }

    public void ShowBigMapView()
    {
        if (BigMapObj == null)
        {
            // Goes through the setter; the position is zeroed only for a new map, so a reused map
            // keeps its last position.
            BigMapObj = GameObject.Instantiate(Resources.Load("UI/PVE/PVEBigMap")) as GameObject;
            BigMapObj.transform.localPosition = Vector3.zero;
        }
        else
        {
            BigMapObj.SetActive(true);
        }
        BigMapObj.name = "BigMap";
        // This tag is what the BigMapObj getter searches for.
        BigMapObj.tag = "PVEBigMap";
        BigMapObj.transform.parent = UIRoot.transform;
        BigMapObj.transform.localScale = new Vector3(1, 1, 1);
        EventManager.Register(BigMapObj, true);
    }

    public void ShowGamePauseMenu()
    {
        if (pauseMenuObj == null)
        {
            pauseMenuObj = GameObject.Instantiate(Resources.Load("UI/PVE/PVEGamePauseMenu")) as GameObject;
        }
        else
        {
            pauseMenuObj.SetActive(true);
        }
        pauseMenuObj.name = "PVEGamePauseMenu";
        pauseMenuObj.tag = "PVEGamePauseMenu";
        pauseMenuObj.transform.parent= UIRoot.transform;
        pauseMenuObj.transform.localPosition = Vector3.zero;
        pauseMenuObj.transform.localScale = new Vector3(1, 1, 1);
        // Shows the current level id as text, for example level 7 gives "7"; the update is skipped
        // if the child path is missing.
        var label = pauseMenuObj.transform.FindChild("LevelName/Label");
        if (label != null)
        {
            label.GetComponent<UILabel>().text = PVEManager.Instance.CurrentLevelId + string.Empty;
        }

        // The stars are filled in only when this config has exactly three entries and an
        // achievement controller exists; otherwise the menu keeps the prefab's star state.
        var achievements = PVELevelsConfig.Instance.GetAchievementsByLevelId(PVEManager.Instance.CurrentLevelId);

        if (PVEManager.Instance.AchievementController != null && achievements.Length == 3)
        {
            var achievement = pauseMenuObj.transform.FindChild("Achievement");
            if (achievement != null)
            {
                // Each key of AchievementDic selects the child named "Achieve" plus the key, for
                // example key 2 updates Achievement/Achieve2; keys without such a child, or with a
                // null value, are skipped.
                foreach (KeyValuePair<int, FWAchievementBase> kv in PVEManager.Instance.AchievementController.AchievementDic)
                {
                    var ach = achievement.transform.FindChild("Achieve" + kv.Key);
                    if (ach != null )
                    {
                        if (kv.Value != null)
                        {
                            var starLight = ach.FindChild("StarLight");
                            var starLock = ach.FindChild("StarLock");

                            if (starLight != null && starLock != null)
                            {
                                // Succeed lights the star, Failed shows the lock, and an
                                // achievement that is neither hides both.
                                if (kv.Value.Succeed)
                                {
                                    starLight.gameObject.SetActive(true);
                                    starLock.gameObject.SetActive(false);
                                }
                                else if(kv.Value.Failed)
                                {
                                    starLight.gameObject.SetActive(false);
                                    starLock.gameObject.SetActive(true);
                                }
                                else
                                {
                                    starLight.gameObject.SetActive(false);
                                    starLock.gameObject.SetActive(false);
                                }
                            }

                            var achName = ach.FindChild("AchieveName");
                            if (achName != null)
                            {
                                // Keys other than 1, 2 and 3 leave the label empty.
                                string description = string.Empty;
                                if (kv.Key == 1)
                                {
                                    description = PVEAchievementInfo.GetAchieveDescriptionByType(FWAchievementType.PveWinTheGame);
                                }
                                else if (kv.Key == 2)
                                {
                                    // Prefixes the PveWinTheGameInTime text with the config's
                                    // second entry; for example, a value of 90 there gives "90"
                                    // followed by that text.
                                    description = achievements[1] +
                                                  PVEAchievementInfo.GetAchieveDescriptionByType(
                                                      FWAchievementType.PveWinTheGameInTime);
                                }
                                else if (kv.Key == 3)
                                {
                                    // The third config entry is cast to FWAchievementType to
                                    // choose which description to show.
                                    description = PVEAchievementInfo.GetAchieveDescriptionByType(
                                        (FWAchievementType) achievements[2]);
                                }

                                achName.GetComponent<UILabel>().text = description;
                            }

                        }
                    }
                }





            }
        }


        // Registered after the content is filled in, on both the new and the reactivated path.
        EventManager.Register(pauseMenuObj, true);
    }

    public void ShowLevelDetailView(int levelId)
    {
        if (_levelDetailObj == null)
        {
            _levelDetailObj = GameObject.Instantiate(Resources.Load("UI/PVE/PVELevelDetail")) as GameObject;
        }
        else
        {
            _levelDetailObj.SetActive(true);
        }
        _levelDetailObj.name = "PVELevelDetail";
        _levelDetailObj.tag = "PVELevelDetail";
        _levelDetailObj.transform.parent = UIRoot.transform;
        _levelDetailObj.transform.localPosition = new Vector3(0, 0, 0);
        _levelDetailObj.transform.localScale = new Vector3(1, 1, 1);

        // Each call replaces the PVELevelDetail component, so the new one's Start builds the view
        // for this level.
        var oldDetail = _levelDetailObj.GetComponent<PVELevelDetail>();
        // DestroyImmediate removes the old component now, whereas Destroy would leave it attached
        // beside the new one until the end of the frame.
        if (oldDetail != null)
            GameObject.DestroyImmediate(oldDetail);
        var pveLevelDetail = _levelDetailObj.AddComponent<PVELevelDetail>();
        // Set in the same call as AddComponent, so the value is in place before Unity calls the
        // component's Start.
        pveLevelDetail.LevelId = levelId;
     
        EventManager.Register(_levelDetailObj, true);
    }

    public void ShowLoseView()
    {
        var currentLevelId = PVEManager.Instance.CurrentLevelId;
        // Counts this loss and stores it before the view is built, for example 2 stored failures
        // become 3.
        int lostCount = FWPlayerPrefs.GetPveLevelFailedTimes(currentLevelId)+1;
        FWPlayerPrefs.SetPveLevelFailedTimes(currentLevelId, lostCount);
        
        GameObject gameResultView = GameObject.Instantiate(Resources.Load("UI/GameResult/PVEGameResultLose")) as GameObject;

        string failTipString;
        Transform transform;
        // Worked example: on level 12 with 2 earlier failures, lostCount is 3, so unless
        // PVETools.UsedMaxStageBuildingInPve() returns true, the restart button's light is hidden
        // and the fixed tip is chosen. On level 10 the else branch runs whatever the count, hiding
        // ButtonBuilding and taking the tip from the level config.
        if (currentLevelId >= 11 && lostCount >= 3 && !PVETools.UsedMaxStageBuildingInPve())
        {
            transform = gameResultView.transform.FindChild("ButtonRestart/ButtonLight");
            if (transform != null)
            {
                transform.gameObject.SetActive(false);
            }
            failTipString = "使用高级的建筑更容易获胜哦！";
        }
        else
        {
            transform = gameResultView.transform.FindChild("ButtonBuilding");
            if (transform != null)
            {
                transform.gameObject.SetActive(false);
            }
            failTipString = PVELevelsConfig.Instance.GetFailTipByLevelId(currentLevelId);
        }

        gameResultView.name = "PVEGameResultLoseView";
        // Same tag as the win view, which is how DestroyGameResultView finds it.
        gameResultView.tag = "PVEGameResultMenu";
        gameResultView.transform.parent = UIRoot.transform;
        gameResultView.transform.localScale = new Vector3(1,1,1);
        gameResultView.transform.localPosition = Vector3.zero;

        var achievements = PVELevelsConfig.Instance.GetAchievementsByLevelId(PVEManager.Instance.CurrentLevelId);

        if (PVEManager.Instance.AchievementController != null && achievements.Length == 3)
        {
            var achievement = gameResultView.transform.FindChild("Achievement");
            if (achievement != null)
            {
                foreach (KeyValuePair<int, FWAchievementBase> kv in PVEManager.Instance.AchievementController.AchievementDic)
                {
                    var ach = achievement.transform.FindChild("Achieve" + kv.Key);
                    if (ach != null)
                    {
                        if (kv.Value != null)
                        {
                            // Unlike the pause menu, each matched achievement gets its light
                            // hidden and its lock shown, whatever its Succeed or Failed state.
                            var satrLight = ach.FindChild("StarLight");
                            if (satrLight != null)
                            {
                                satrLight.gameObject.SetActive(false);
                            }
                            var starLock = ach.FindChild("StarLock");
                            if (starLock!=null)
                            {
                                starLock.gameObject.SetActive(true);
                            }

                            var achName = ach.FindChild("AchieveName");
                            if (achName != null)
                            {
                                // Descriptions are built exactly as in ShowGamePauseMenu, with an
                                // empty label for unknown keys.
                                string description = string.Empty;
                                if (kv.Key == 1)
                                {
                                    description = PVEAchievementInfo.GetAchieveDescriptionByType(FWAchievementType.PveWinTheGame);
                                }
                                else if (kv.Key == 2)
                                {
                                    description = achievements[1] +
                                                  PVEAchievementInfo.GetAchieveDescriptionByType(
                                                      FWAchievementType.PveWinTheGameInTime);
                                }
                                else if (kv.Key == 3)
                                {
                                    description = PVEAchievementInfo.GetAchieveDescriptionByType(
                                        (FWAchievementType) achievements[2]);
                                }

                                achName.GetComponent<UILabel>().text = description;
                            }
                        }
                    }
                    
                }
            }
        }

        EventManager.Register(gameResultView, true);
    }

    public void ShowPauseButton()
    {
        if (pauseButtonObj == null)
        {
            pauseButtonObj = GameObject.Instantiate(Resources.Load("UI/PVE/PauseButton")) as GameObject;
        }
        else
        {
            pauseButtonObj.SetActive(true);
        }
        pauseButtonObj.name = "PVEPauseButton";
        pauseButtonObj.tag = "PauseButton";
        pauseButtonObj.transform.parent = UIRoot.transform;
        // Scaled to 1.5 and placed 290 units below the root's centre, unlike the other views,
        // which use unit scale.
        pauseButtonObj.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        pauseButtonObj.transform.localPosition = new Vector3(0,-290,0);
        EventManager.Register(pauseButtonObj, false);
    }
    
    public void ShowStarAndLevelCount()
    {
        if (_starAndLevelCountViewObj == null)
        {
            _starAndLevelCountViewObj = GameObject.Instantiate(Resources.Load("UI/PVE/StarAndLevelCount")) as GameObject;
        }
        else
        {
            _starAndLevelCountViewObj.SetActive(true);
        }
        _starAndLevelCountViewObj.name = "PVEBigMapStarAndLevelCountView";
        _starAndLevelCountViewObj.tag = "PVEBigMapStarAndLevelCountView";
        _starAndLevelCountViewObj.transform.parent = UIRoot.transform;
        _starAndLevelCountViewObj.transform.localScale = new Vector3(1, 1, 1);
        // Adds (-10, 10, 0) to the point AnchorToRightTop(400, 100) returns.
        _starAndLevelCountViewObj.transform.localPosition = PVETools.AnchorToRightTop(400, 100) + new Vector3(-10, 10, 0);
        EventManager.Register(_starAndLevelCountViewObj, true);
    }

    public void ShowAchievementView(string description)
    {
        if (_achievementViewObj == null)
        {
            _achievementViewObj = GameObject.Instantiate(Resources.Load("UI/PVE/AchievementInPVE")) as GameObject;
        }
        else
        {
            _achievementViewObj.SetActive(true);
        }
        // The description is set before the view is reparented and placed, on both the new and the
        // reused path.
        _achievementViewObj.GetComponent<AchievementInPVE>().setDescription(description);
        _achievementViewObj.name = "AchievementInPVE";
        _achievementViewObj.transform.parent = UIRoot.transform;
        _achievementViewObj.transform.localScale = new Vector3(1, 1, 1);
        // Shifts the point AnchorToLeftTop(100, 100) returns 120 units to the right.
        _achievementViewObj.transform.localPosition = PVETools.AnchorToLeftTop(100, 100) + new Vector3(120, 0, 0);
        // Retags the child button rather than the view itself; the view keeps whatever tag its
        // prefab carries.
        _achievementViewObj.transform.FindChild("ButtonAchievement").tag = "ButtonAchievementInPVE";
        EventManager.Register(_achievementViewObj, true);
    }

    public void ShowWinView(bool winBefore)
    {
        // A new view is created on every call; it starts 300 units up, and the tween at the end
        // slides it to the origin.
        var gameResultWinObj = GameObject.Instantiate(Resources.Load("UI/GameResult/PVEGameResultWin")) as GameObject;
        gameResultWinObj.name = "PVEGameResultWinView";
        gameResultWinObj.tag = "PVEGameResultMenu";
        gameResultWinObj.transform.parent = UIRoot.transform;
        gameResultWinObj.transform.localScale = new Vector3(1, 1, 1);
        gameResultWinObj.transform.localPosition = new Vector3(0, 300, 0);

        var buttonBack = gameResultWinObj.transform.FindChild("ButtonBack");
        if (buttonBack != null)
        {
            // winBefore chooses between the two back-button tags, and ButtonConfirm below receives
            // the same one.
            buttonBack.gameObject.tag = winBefore ? "PVEGameResultNotFirstWinBackButton" : "PVEGameResultFirstWinBackButton";
        }

        // The result of PVELevelsData.GetLevelWon(5) decides whether the restart and building
        // buttons are shown and where the confirm button sits.
        bool isStageBuildUsed = PVELevelsData.GetLevelWon(5);
        
        var buttonRestart = gameResultWinObj.transform.FindChild("ButtonRestart");
        if (buttonRestart != null)
        {
            buttonRestart.gameObject.SetActive(isStageBuildUsed);
            // ButtonBuilding is only looked up when ButtonRestart exists, and its Icon child is
            // shown only when PanelBuild.GetAnyCanOperation() returns true.
            var buttonBuilding = gameResultWinObj.transform.FindChild("ButtonBuilding");
            if (buttonBuilding != null)
            {
                buttonBuilding.gameObject.SetActive(isStageBuildUsed);
                if (isStageBuildUsed)
                {
                    var iconNode = buttonBuilding.FindChild("Icon");
                    if (iconNode != null)
                    {
                        iconNode.gameObject.SetActive(PanelBuild.GetAnyCanOperation());
                    }
                }
            }

        }

        var buttonConfirm = gameResultWinObj.transform.FindChild("ButtonConfirm");
        if (buttonConfirm != null)
        {
            buttonConfirm.gameObject.tag = winBefore
                ? "PVEGameResultNotFirstWinBackButton"
                : "PVEGameResultFirstWinBackButton";
            // Keeps y and z, and sets x to 100 when the extra buttons are visible, otherwise to 0.
            buttonConfirm.localPosition = isStageBuildUsed
                ? new Vector3(100, buttonConfirm.localPosition.y, buttonConfirm.localPosition.z)
                : new Vector3(0, buttonConfirm.localPosition.y, buttonConfirm.localPosition.z);
        }

        var coinNode = gameResultWinObj.transform.FindChild("Coin");
        var randomDropNode1 = gameResultWinObj.transform.FindChild("DropItem1");
        var randomDropNode2 = gameResultWinObj.transform.FindChild("DropItem2");
        var randomDropNode3 = gameResultWinObj.transform.FindChild("DropItem3");
        // Drop items are set up only if the coin node and all three drop nodes exist.
        if (coinNode != null && randomDropNode1 != null && randomDropNode2 != null && randomDropNode3 != null)
        {
            var coin = coinNode.gameObject;
            var itemList = new List<GameObject>
            {
                randomDropNode1.gameObject,
                randomDropNode2.gameObject,
                randomDropNode3.gameObject,
            };
            
            PVETools.SetupDropItems(coin, itemList, PVEManager.Instance.CurrentLevelId, true);
        }
        
        var achievements = PVELevelsConfig.Instance.GetAchievementsByLevelId(PVEManager.Instance.CurrentLevelId);

        if (PVEManager.Instance.AchievementController != null && achievements.Length == 3)
        {
            var achievement = gameResultWinObj.transform.FindChild("Achievement");
            if (achievement != null)
            {
                foreach (KeyValuePair<int, FWAchievementBase> kv in PVEManager.Instance.AchievementController.AchievementDic)
                {
                    var ach = achievement.transform.FindChild("Achieve" + kv.Key);
                    if (ach != null && kv.Value != null)
                    {
                        var satrLight = ach.FindChild("StarLight");
                        if (satrLight != null)
                        {
                            // Here the star simply mirrors Succeed, lit when true and locked
                            // otherwise, so Failed is never read.
                            satrLight.gameObject.SetActive(kv.Value.Succeed);
                        }
                        var starLock = ach.FindChild("StarLock");
                        if (starLock != null)
                        {
                            starLock.gameObject.SetActive(!kv.Value.Succeed);
                        }

                        var achName = ach.FindChild("AchieveName");
                        if (achName != null)
                        {
                            string description = string.Empty;
                            if (kv.Key == 1)
                            {
                                description = PVEAchievementInfo.GetAchieveDescriptionByType(FWAchievementType.PveWinTheGame);
                            }
                            else if (kv.Key == 2)
                            {
                                description = achievements[1] +
                                              PVEAchievementInfo.GetAchieveDescriptionByType(
                                                  FWAchievementType.PveWinTheGameInTime);
                            }
                            else if (kv.Key == 3)
                            {
                                description = PVEAchievementInfo.GetAchieveDescriptionByType(
                                        (FWAchievementType) achievements[2]);
                            }

                            achName.GetComponent<UILabel>().text = description;
                        }
                    }
                }
            }
        }

        // Moves the view from the y of 300 set above to the origin over 0.5 seconds; registration
        // follows in the same call.
        var tweenPosition = TweenPosition.Begin(gameResultWinObj, 0.5f, Vector3.zero);
        EventManager.Register(gameResultWinObj, true);
    }

    /// <summary>
    /// 显示PVE提示框
    /// </summary>
    /// <param name="content">内容</param>
    /// <param name="confirmButtonText">确定按钮文本</param>
    /// <param name="cancelButtonText">取消按钮文本</param>
    /// <param name="confirmAction">点击确定后的回调</param>
    /// <param name="cancelAction">点击取消按钮后的回调</param>
    public void ShowPveAlertView(string content, string confirmButtonText, string cancelButtonText, System.Action confirmAction, System.Action cancelAction)
    {
        // Not cached: each call creates a separate alert, which removes itself when either of its
        // buttons is clicked.
        var alertView = GameObject.Instantiate(Resources.Load("UI/PVE/PVEAlertView")) as GameObject;
        alertView.name = "PVEAlertView";
        alertView.tag = "PVEAlertView";
        alertView.transform.parent = UIRoot.transform;
        alertView.transform.localScale = Vector3.one;
        alertView.transform.localPosition = Vector3.zero;

        // Each label is set only if both its child path and its UILabel component exist.
        var content_label = alertView.transform.FindChild("Content/Label");
        if (content_label != null)
        {
            var label = content_label.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = content;
            }
        }

        var confirmButton = alertView.transform.FindChild("ConfirmButton/Label");
        if (confirmButton != null)
        {
            var label = confirmButton.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = confirmButtonText;
            }
        }
        var cancelButton = alertView.transform.FindChild("CancelButton/Label");
        if (cancelButton != null)
        {
            var label = cancelButton.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = cancelButtonText;
            }
        }

        var ConfirmButton = alertView.transform.FindChild("ConfirmButton");
        if (ConfirmButton != null)
        {
            // Handlers are added with +=, and the callback runs before DestroyImmediate, so the
            // alert's objects still exist while the callback executes.
            UIEventListener.Get(ConfirmButton.gameObject).onClick += (GameObject a) =>
            {
                confirmAction();
                GameObject.DestroyImmediate(alertView);
            };
        }
        var CancelButton = alertView.transform.FindChild("CancelButton");
        if (CancelButton != null)
        {
            UIEventListener.Get(CancelButton.gameObject).onClick += (GameObject a) =>
            {
                cancelAction();
                GameObject.DestroyImmediate(alertView);
            };
        }

    }

    #endregion

}
