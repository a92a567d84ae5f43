/*
 * Runs the building screen. Start hides the panel, shows a waiting layer and broadcasts a build
 * request. The G2U_RespondBuild handler splits the reply into barracks, turret and smithery lists,
 * records each group's active entry in the PackageAndBuildData singleton, and shows the group
 * chosen by _SelectBuildType. Showing a group fills each BuildInfoPage, marks the active entry,
 * turns on one of three main pages and refreshes the attribute and level-up pages. Tab clicks and
 * Messenger events from child pages change the shared selection fields and repeat that refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildPage : UIPageBase {
    /// <summary>
    /// Decides which group is shown. It starts from the value set on the component and changes only
    /// through the tab buttons in HandEvent.
    /// </summary>
    public BuildType _SelectBuildType;
    public GameObject _BuildMainPage;
    public GameObject _BuildAttributePage;
    public GameObject _BuildLevelUpPage;
	
	/// <summary>
	/// Set only by ChangeBuildStatus from the event sender, and passed on to the level-up page in
	/// every InitLevelUpPage call.
	/// </summary>
	public GameObject	currentselectBuildinfoObj;		//当前选择建筑物对象。
   
    protected GameObject _CampButton;
    protected GameObject _CloseButton;
    protected GameObject _TowerButton;
    protected GameObject _SmithyButton;
    protected List<UIBuildData> _TestData = new List<UIBuildData>();
	
    /// <summary>
    /// Null until the first non-empty reply. After that each list is the BuildInfo list taken from
    /// the reply, not a copy of it.
    /// </summary>
    protected List<BuildData> _CampList;
    protected List<BuildData> _TowerList;
    protected List<BuildData> _SmithyList;
	
    /// <summary>
    /// Points at whichever group list ShowBuildUI last picked; it can be null if that group never
    /// arrived.
    /// </summary>
    protected List<BuildData> _BuildList;
	
	//主页面
	public GameObject MilitiaObj;
    public GameObject InfantryObj;
    public GameObject ReinstallObj;
    public GameObject CavalryObj;
    public GameObject TowerObj;
    public GameObject SmithyObj;
    public GameObject SamuraiObj;

    public GameObject CampMainPage;
    public GameObject TowerMainPage;
    public GameObject SmithyMainPage;
	
	public GameObject BuildDetailButton;

    /// <summary>
    /// The entry whose status is Used. Upgrade requests in LevelUpAndLockEvent send its Type.
    /// </summary>
    protected BuildData _CurrentBuildUsed;
    /// <summary>
    /// The entry shown in the attribute and level-up pages. It keeps its old value when a newly
    /// shown group has no Used entry.
    /// </summary>
    protected BuildData _CurrentBuildSelected;
    protected List<BuildInfo> _CampInfo = new List<BuildInfo>();
    /// <summary>
    /// Holds one instance of the detail window, created on first open and cleared after Destroy.
    /// </summary>
    private GameObject _BuildDetailWindow = null;

    protected bool IsFirstInit = false;
    /// <summary>
    /// Starts as a default instance. Only the barracks path in ShowBuildMainPage reloads it from
    /// ConfigurationManager, and the detail button reads whatever it holds at that moment.
    /// </summary>
    private BuildConfig _BuildConfigData = new BuildConfig();
    // Use this for initialization
    void Start() {
        // Children are found by exact name. The same names must match the strings tested in
        // HandEvent, or clicks fall through every branch.
        _CloseButton = transform.FindChild("CloseButton").gameObject;
        _CampButton = transform.FindChild("CampButton").gameObject;
        _TowerButton = transform.FindChild("TowerButton").gameObject;
        _SmithyButton = transform.FindChild("SmithyButton").gameObject;
        OnButtonRegister();
        InitTestData();
        RequsteBuildInfo();
        // Alpha 0 keeps the panel invisible until RespondBuildInfo sets it to 1.
        gameObject.GetComponent<UIPanel>().alpha = 0.0f;
        Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
    }

    private void RequsteBuildInfo() {
        Messenger.Broadcast(FWEventType.U2G_RequestBuild);
    }

    /// <summary>
    /// Handles the server reply. A non-zero error code shows a tip and returns, leaving the panel
    /// hidden and the group lists unchanged. On success the panel is shown, the whole reply is
    /// stored in the singleton, and each group replaces its list. The group's first Used entry is
    /// written into usedbuildIndex as an int keyed by building type.
    /// </summary>
    private void RespondBuildInfo(NetWorkHttpError httpError, List<UIBuildData> buildList) {
        if (httpError.nCode != 0) {
            TipsLayer.showError(httpError.nCode, gameObject, false);
            return;
        }
        // The scale tween runs only while the panel is still hidden, which is the first successful
        // reply after Start. Later replies update the lists without animating.
        if (gameObject.GetComponent<UIPanel>().alpha < 1.0f) {
            PackageAndBuildData.AddTweenScale(gameObject, delegate() { });
        }
		
        Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);
        gameObject.GetComponent<UIPanel>().alpha = 1.0f;
        PackageAndBuildData.GetInstance().BuildData = buildList;
        // A null or empty reply skips the split but still calls ShowBuildUI, which then works with
        // whatever lists are already held.
        if(buildList!=null&& buildList.Count>0)
        {
	        // These empty lists matter only for groups missing from the reply. A group that is
	        // present replaces its list outright.
	        if (_CampList == null) {
	            _CampList = new List<BuildData>();
	        }
	        if (_TowerList == null) {
	            _TowerList = new List<BuildData>();
	        }
	        if (_SmithyList == null) {
	            _SmithyList = new List<BuildData>();
	        }

	        foreach (UIBuildData buildinfo in buildList) {
	            if (buildinfo._BuildType == BuildType.barracks) {
	                _CampList = buildinfo.BuildInfo;
	                foreach (BuildData cmapinfo in _CampList) {
	                    if (cmapinfo.Status == BuildActiveStatus.Used) {
	                        // Adds the key on the first reply and overwrites it after that, so a
	                        // repeat reply never hits a duplicate-key insert.
	                        if (!PackageAndBuildData.GetInstance().usedbuildIndex.ContainsKey(buildinfo._BuildType)) {
	                            PackageAndBuildData.GetInstance().usedbuildIndex.Add(buildinfo._BuildType, (int)cmapinfo.Type);
	                        } else {
	                            PackageAndBuildData.GetInstance().usedbuildIndex[buildinfo._BuildType] = (int)cmapinfo.Type;
	                        }
	                        // Stops at the first Used entry, so with two Used camps only the
	                        // earlier one is recorded in usedbuildIndex.
	                        break;
	                    }
	                }

	            } else if (buildinfo._BuildType == BuildType.turret) {
	                _TowerList = buildinfo.BuildInfo;
	                foreach (BuildData tower in _TowerList) {
	                    if (tower.Status == BuildActiveStatus.Used) {
	                        if (!PackageAndBuildData.GetInstance().usedbuildIndex.ContainsKey(buildinfo._BuildType)) {
	                            PackageAndBuildData.GetInstance().usedbuildIndex.Add(buildinfo._BuildType, (int)tower.Type);
	                        } else {
	                            PackageAndBuildData.GetInstance().usedbuildIndex[buildinfo._BuildType] = (int)tower.Type;
	                        }

	                        break;
	                    }
	                }

	            } else if (buildinfo._BuildType == BuildType.smithery) {
	                _SmithyList = buildinfo.BuildInfo;
	                foreach (BuildData smithy in _SmithyList) {
	                    if (smithy.Status == BuildActiveStatus.Used) {
	                        if (!PackageAndBuildData.GetInstance().usedbuildIndex.ContainsKey(buildinfo._BuildType)) {
	                            PackageAndBuildData.GetInstance().usedbuildIndex.Add(buildinfo._BuildType, (int)smithy.Type);
	                        } else {
	                            PackageAndBuildData.GetInstance().usedbuildIndex[buildinfo._BuildType] = (int)smithy.Type;
	                        }
	                        break;

	                    }
	                }
	            }
	        }
    	}
        ShowBuildUI();
    }

    private void ShowBuildUI() {
        // Types other than the three groups match no case and leave the screen unchanged.
        switch (_SelectBuildType) {
            case BuildType.barracks:
                _BuildList = _CampList;
                ShowBuildMainPage();
                break;
            case BuildType.turret:
                _BuildList = _TowerList;
                ShowBuildMainPage();
                break;
            case BuildType.smithery:
                _BuildList = _SmithyList;
                ShowBuildMainPage();
                break;
        }
    }

    /// <summary>
    /// Runs for the selected group only. Every entry in that group is pushed to its page. An entry
    /// with status Used becomes both the used and the selected entry, and if several are Used the
    /// last one wins. For barracks it also looks up the config with index (StageId = the Used
    /// entry's type as int, Level = its build level) and copies FightingAddition into the
    /// singleton's nFight. A missing key leaves nFight as it was.
    /// </summary>
    void ShowBuildMainPage() {
        if (_SelectBuildType == BuildType.barracks && _CampList != null && _CampList.Count > 0) {
            foreach (BuildData data in _CampList) {
                if (data.Status == BuildActiveStatus.Used && _SelectBuildType == BuildType.barracks) {
                    _CurrentBuildUsed = data;
                    _CurrentBuildSelected = data;
                    _BuildConfigData = ConfigurationManager.Instance.GetConfigurationInfo<BuildConfig>(FWConfigurationType.BuildingConfig, true);
                    FWBuildIndex t = new FWBuildIndex();
                    t.StageId = (int)data.Type;
                    t.Level = data.nBuildLevel;
                    if (_BuildConfigData.CampAttributeData.ContainsKey(t)) {
                        PackageAndBuildData.GetInstance().nFight = _BuildConfigData.CampAttributeData[t].FightingAddition;
                    }
                }
                InitMainPageByBuildData(data);
            }
        }
        if (_SelectBuildType == BuildType.turret && _TowerList != null && _TowerList.Count > 0) {
            foreach (BuildData data in _TowerList) {
                if (data.Status == BuildActiveStatus.Used && _SelectBuildType == BuildType.turret) {
                    _CurrentBuildUsed = data;
                    _CurrentBuildSelected = data;
                }
                InitMainPageByBuildData(data);
            }
        }
        if (_SelectBuildType == BuildType.smithery && _SmithyList != null && _SmithyList.Count > 0) {
            foreach (BuildData data in _SmithyList) {
                if (data.Status == BuildActiveStatus.Used && _SelectBuildType == BuildType.smithery) {
                    _CurrentBuildUsed = data;
                    _CurrentBuildSelected = data;
                }
                InitMainPageByBuildData(data);
            }
            
        }
        // Highlights the page of the selected entry. Because each type has its own object, the
        // highlight follows Type, not the group.
        if (_CurrentBuildSelected != null) {
            switch (_CurrentBuildSelected.Type) {
                case BuildInfoType.Cavalry:
                    CavalryObj.GetComponent<BuildInfoPage>().SetBuildSelect();
                    break;
                case BuildInfoType.Infantry:
                    InfantryObj.GetComponent<BuildInfoPage>().SetBuildSelect();
                    break;
                case BuildInfoType.Reinstall:
                    ReinstallObj.GetComponent<BuildInfoPage>().SetBuildSelect();
                    break;
                case BuildInfoType.Militia:
                    MilitiaObj.GetComponent<BuildInfoPage>().SetBuildSelect();
                    break;
                case BuildInfoType.Samurai:
                    SamuraiObj.GetComponent<BuildInfoPage>().SetBuildSelect();
                    break;
                case BuildInfoType.Tower:
                    TowerObj.GetComponent<BuildInfoPage>().SetBuildSelect();
                    break;
                case BuildInfoType.Smithy:
                    SmithyObj.GetComponent<BuildInfoPage>().SetBuildSelect();
                    break;
            }
        }
        // Exactly one of the three main pages stays active, matching the selected group.
        switch (_SelectBuildType) {
            case BuildType.barracks:
                CampMainPage.SetActive(true);
                TowerMainPage.SetActive(false);
                SmithyMainPage.SetActive(false);
                break;
            case BuildType.turret:
                CampMainPage.SetActive(false);
                TowerMainPage.SetActive(true);
                SmithyMainPage.SetActive(false);
                break;
            case BuildType.smithery:
                CampMainPage.SetActive(false);
                TowerMainPage.SetActive(false);
                SmithyMainPage.SetActive(true);
                break;
        }
        InitUI();
    }

    /// <summary>
    /// Chooses the page object by entry type. The five camp types are passed as barracks, Smithy as
    /// smithery and Tower as turret, regardless of which list the entry came from.
    /// </summary>
    private void InitMainPageByBuildData(BuildData data) {
        switch (data.Type) {
            case BuildInfoType.Cavalry:
                CavalryObj.GetComponent<BuildInfoPage>().InitBuild(BuildType.barracks, data);
                break;
            case BuildInfoType.Militia:
                MilitiaObj.GetComponent<BuildInfoPage>().InitBuild(BuildType.barracks, data);
                break;
            case BuildInfoType.Infantry:
                InfantryObj.GetComponent<BuildInfoPage>().InitBuild(BuildType.barracks, data);
                break;
            case BuildInfoType.Reinstall:
                ReinstallObj.GetComponent<BuildInfoPage>().InitBuild(BuildType.barracks, data);
                break;
            case BuildInfoType.Samurai:
                SamuraiObj.GetComponent<BuildInfoPage>().InitBuild(BuildType.barracks, data);
                break;
            case BuildInfoType.Smithy:
                SmithyObj.GetComponent<BuildInfoPage>().InitBuild(BuildType.smithery, data);
                break;
            case BuildInfoType.Tower:
                TowerObj.GetComponent<BuildInfoPage>().InitBuild(BuildType.turret, data);
                break;
        }
    }

    /// <summary>
    /// Refreshes both side pages from the current selection. The attribute page always receives a
    /// fixed index of stage 1, level 1, together with the selected entry. Both calls pass
    /// _CurrentBuildSelected as it stands, so it should be set before this runs.
    /// </summary>
    private void InitUI() {
        FWBuildIndex test = new FWBuildIndex();
        test.StageId = 1;
        test.Level = 1;
        _BuildAttributePage.GetComponent<BuildAttributePage>().Refresh(_SelectBuildType, test, _CurrentBuildSelected);
        _BuildLevelUpPage.GetComponent<BuildLevelUpPage>().InitLevelUpPage(_CurrentBuildSelected, _SelectBuildType, currentselectBuildinfoObj);
    }
	
	/// <summary>
	/// Turns a level-status event into a server request. An upgrade sends the used entry's type. An
	/// unlock also sends the type one below the selected one: for a selected type with int value 3
	/// it sends 2, and any result below 1 is replaced by Militia.
	/// </summary>
	private void LevelUpAndLockEvent(LevelStatus lstatus)
	{
		switch(lstatus)
		{
			case LevelStatus.CanLevelUp:
				Messenger.Broadcast<BuildType,BuildInfoType>(FWEventType.U2G_RequestBuildUpgrade,_SelectBuildType,_CurrentBuildUsed.Type);
				break;
			case LevelStatus.CanUnLocked:
				Messenger.Broadcast<BuildType,BuildInfoType,BuildInfoType>(FWEventType.U2G_RequestBuildUnlock
					,_SelectBuildType,(int)_CurrentBuildSelected.Type-1 < 1 ? BuildInfoType.Militia : _CurrentBuildSelected.Type-1,_CurrentBuildSelected.Type);
				break;
		}
	}
	
    /// <summary>
    /// Called when a child page reports a new choice. The sender, the used entry and the selected
    /// entry are all replaced together. For barracks, exactly one of the five camp pages is set
    /// current and the other four are cleared. For smithery and turret only their single page is
    /// set, because each of those groups has one object.
    /// </summary>
    private void ChangeBuildStatus(BuildType type, BuildData data,GameObject sender) {
		currentselectBuildinfoObj = sender;
        _CurrentBuildUsed = data;
        _CurrentBuildSelected = data;
        switch (type) {
            case BuildType.barracks:
                if (data.Type == BuildInfoType.Cavalry) {
                    CavalryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(true);
                    MilitiaObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    InfantryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    ReinstallObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    SamuraiObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                }
                if (data.Type == BuildInfoType.Militia) {
                    CavalryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    MilitiaObj.GetComponent<BuildInfoPage>().SetCurrentStatus(true);
                    InfantryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    ReinstallObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    SamuraiObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                }
                if (data.Type == BuildInfoType.Infantry) {
                    CavalryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    MilitiaObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    InfantryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(true);
                    ReinstallObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    SamuraiObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                }
                if (data.Type == BuildInfoType.Reinstall) {
                    CavalryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    MilitiaObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    InfantryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    ReinstallObj.GetComponent<BuildInfoPage>().SetCurrentStatus(true);
                    SamuraiObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                }
                if (data.Type == BuildInfoType.Samurai) {
                    CavalryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    MilitiaObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    InfantryObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    ReinstallObj.GetComponent<BuildInfoPage>().SetCurrentStatus(false);
                    SamuraiObj.GetComponent<BuildInfoPage>().SetCurrentStatus(true);
                }
                break;
            case BuildType.smithery:
                SmithyObj.GetComponent<BuildInfoPage>().SetCurrentStatus(true);
                break;
            case BuildType.turret:
                TowerObj.GetComponent<BuildInfoPage>().SetCurrentStatus(true);
                break;
        }
        InitUI();
    }

    void ShowBuildAttribute() {

    }
    void ShowBuildLevelUp() {

    }
    /// <summary>
    /// Unity calls OnEnable before Start, so the reply listener is in place before Start broadcasts
    /// the request.
    /// </summary>
    void OnEnable() {
        OnEventRegister();
    }
    private void OnEventRegister() {
        // Every listener here has a matching RemoveListener in OnDisable, with the same generic
        // arguments and key. A change on one side needs the same change on the other.
        Messenger.AddListener<NetWorkHttpError, List<UIBuildData>>(FWEventType.G2U_RespondBuild, RespondBuildInfo);
        Messenger.AddListener<BuildType, BuildData,GameObject>(FWEventType.U2U_ChangeBuildStatus, ChangeBuildStatus);
        Messenger.AddListener<int, int, BuildInfoType>("U2U_CheckPreBuildStatus", CheckBuildStatus);
        Messenger.AddListener<bool>("U2U_BuildCanLevelUp", CheckBuildLevel);
        Messenger.AddListener<BuildDetailWindow.BuildDetail>("U2U_OpenBuildDetailWindow", OpenBuildDetailWindow);
        Messenger.AddListener("U2U_RemoveBuildDetailWindow", RemoveBuildDetailWindow);
		Messenger.AddListener<LevelStatus>(FWEventType.U2U_LevelUpAndLockEvent,LevelUpAndLockEvent);
    }


    void OnDisable() {
        Messenger.RemoveListener<NetWorkHttpError, List<UIBuildData>>(FWEventType.G2U_RespondBuild, RespondBuildInfo);
        Messenger.RemoveListener<BuildType, BuildData,GameObject>(FWEventType.U2U_ChangeBuildStatus, ChangeBuildStatus);
        Messenger.RemoveListener<int, int, BuildInfoType>("U2U_CheckPreBuildStatus", CheckBuildStatus);
        Messenger.RemoveListener<bool>("U2U_BuildCanLevelUp", CheckBuildLevel);
        Messenger.RemoveListener<BuildDetailWindow.BuildDetail>("U2U_OpenBuildDetailWindow", OpenBuildDetailWindow);
        Messenger.RemoveListener("U2U_RemoveBuildDetailWindow", RemoveBuildDetailWindow);
		Messenger.RemoveListener<LevelStatus>(FWEventType.U2U_LevelUpAndLockEvent,LevelUpAndLockEvent);
    }

    /// <summary>
    /// The prefab is loaded and instantiated only while no window is held; otherwise the existing
    /// one is re-parented. Scale and position are reset under this transform. The mask is drawn one
    /// depth below this panel, for example at depth 9 when the panel's depth is 10.
    /// </summary>
    void OpenBuildDetailWindow(BuildDetailWindow.BuildDetail detail) {
        if (_BuildDetailWindow == null) {
            _BuildDetailWindow = (GameObject)Instantiate(Resources.Load("UI/Main/BuildDetailWindow"));
        }
        _BuildDetailWindow.transform.parent = transform;
        _BuildDetailWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _BuildDetailWindow.transform.localPosition = new Vector3(0, 0, 0);
        Messenger.Broadcast<int>(FWEventType.U2U_ShowMaskLayer, gameObject.GetComponent<UIPanel>().depth - 1);
    }

    /// <summary>
    /// Destroys the window and drops the reference, so the next open loads a new instance from
    /// Resources.
    /// </summary>
    void RemoveBuildDetailWindow() {
        if (_BuildDetailWindow != null) {
            Destroy(_BuildDetailWindow);
            _BuildDetailWindow = null;
        }
    }

    /// <summary>
    /// For either value of isTrue, the level-up page is rebuilt from the current selection, group
    /// and sender object.
    /// </summary>
    void CheckBuildLevel(bool isTrue) {
        if (isTrue) {
            _BuildLevelUpPage.GetComponent<BuildLevelUpPage>().InitLevelUpPage(_CurrentBuildSelected, _SelectBuildType, currentselectBuildinfoObj);
        } else {
            _BuildLevelUpPage.GetComponent<BuildLevelUpPage>().InitLevelUpPage(_CurrentBuildSelected, _SelectBuildType, currentselectBuildinfoObj);
        }

    }

    /// <summary>
    /// Picks an entry's data by the numbers the case labels map to pages: 1 Militia, 2 Infantry, 3
    /// Reinstall, 4 Samurai, 5 Cavalry. Any other positive number keeps the new empty BuildData.
    /// All paths then rebuild the level-up page with the current selection.
    /// </summary>
    void CheckBuildStatus(int infoType, int nMaxLevel, BuildInfoType type) {
        BuildData _BuildInfoData = new BuildData();
        if (infoType > 0) {

            switch (infoType) {
                case 5:
                    _BuildInfoData = CavalryObj.GetComponent<BuildInfoPage>().GetBuildDataById();
                    break;
                case 2:
                    _BuildInfoData = InfantryObj.GetComponent<BuildInfoPage>().GetBuildDataById();
                    break;
                case 1:
                    _BuildInfoData = MilitiaObj.GetComponent<BuildInfoPage>().GetBuildDataById();
                    break;
                case 3:
                    _BuildInfoData = ReinstallObj.GetComponent<BuildInfoPage>().GetBuildDataById();
                    break;
                case 4:
                    _BuildInfoData = SamuraiObj.GetComponent<BuildInfoPage>().GetBuildDataById();
                    break;
            }

            if (_BuildInfoData.nBuildLevel == nMaxLevel) {
                _BuildLevelUpPage.GetComponent<BuildLevelUpPage>().InitLevelUpPage(_CurrentBuildSelected, _SelectBuildType, currentselectBuildinfoObj);
            } else {
                _BuildLevelUpPage.GetComponent<BuildLevelUpPage>().InitLevelUpPage(_CurrentBuildSelected, _SelectBuildType, currentselectBuildinfoObj);
            }
        } else {
            _BuildLevelUpPage.GetComponent<BuildLevelUpPage>().InitLevelUpPage(_CurrentBuildSelected, _SelectBuildType, currentselectBuildinfoObj);
        }
    }
    /// <summary>
    /// BuildDetailButton is a field set in the editor, not found by name, yet HandEvent identifies
    /// it by the name "DetailButton", so the object must have that name.
    /// </summary>
    private void OnButtonRegister() {
        UIEventListener.Get(_CloseButton).onClick = HandEvent;
        UIEventListener.Get(_CampButton).onClick = HandEvent;
        UIEventListener.Get(_SmithyButton).onClick = HandEvent;
        UIEventListener.Get(_TowerButton).onClick = HandEvent;
        UIEventListener.Get(BuildDetailButton).onClick = HandEvent;
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Each tab redraws only when it changes the selected
    /// group, so clicking the active tab does nothing.
    /// </summary>
    private void HandEvent(GameObject button) {
        if (button.name.Equals("CloseButton")) {
            Messenger.Broadcast(FWEventType.U2U_RemoveCampPage);
        } else if (button.name.Equals("CampButton")) {
            if (_SelectBuildType != BuildType.barracks) {
                _SelectBuildType = BuildType.barracks;
                ShowBuildUI();
            }
        }
        else if (button.name.Equals("SmithyButton")) {
            if (_SelectBuildType != BuildType.smithery) {
                _SelectBuildType = BuildType.smithery;
                ShowBuildUI();
            }
        } else if (button.name.Equals("TowerButton")) {
            if (_SelectBuildType != BuildType.turret) {
                _SelectBuildType = BuildType.turret;
                ShowBuildUI();
            }
        } else if (button.name.Equals("DetailButton")) {
            // The detail lookup index uses the selected entry's type as StageId and level 1, so
            // _CurrentBuildSelected must be set before this button is used.
            FWBuildIndex t = new FWBuildIndex();
            t.StageId=(int)_CurrentBuildSelected.Type;
            t.Level=1;
            BuildDetailWindow.BuildDetail detail = new BuildDetailWindow.BuildDetail();
            switch (_SelectBuildType) {
                case BuildType.barracks:
                    
                    detail.buildtype = _SelectBuildType;
                    if (_BuildConfigData.CampAttributeData.ContainsKey(t)) {
                        detail.des =_BuildConfigData.CampAttributeData[t].BuildDescription;
                        detail.feature =_BuildConfigData.CampAttributeData[t].FeatureTitle+"\n"+ _BuildConfigData.CampAttributeData[t].Feature;
                        detail.name =_BuildConfigData.CampAttributeData[t].BuildName;
                        detail.tip =_BuildConfigData.CampAttributeData[t].Tips;
                        detail.fundescription = _BuildConfigData.CampAttributeData[t].FunDescription;
                        detail.stageId = t.StageId;
                    }
                    break;
                // Smithy and tower configs are looked up at stage 1, level 1 whatever entry is
                // selected.
                case BuildType.smithery:
                    detail.buildtype = _SelectBuildType;
                    t.StageId=1;
                    if (_BuildConfigData.SmithyAttributeData.ContainsKey(t)) {
                        detail.des = _BuildConfigData.SmithyAttributeData[t].BuildDescription;
                        detail.feature = _BuildConfigData.SmithyAttributeData[t].FeatureTitle + "\n" + _BuildConfigData.SmithyAttributeData[t].Feature;
                        detail.name = _BuildConfigData.SmithyAttributeData[t].BuildName;
                        detail.tip = _BuildConfigData.SmithyAttributeData[t].Tips;
                        detail.fundescription = _BuildConfigData.SmithyAttributeData[t].FunDescription;
                        detail.stageId = 1;
                    }
                    break;
                case BuildType.turret:
                    detail.buildtype = _SelectBuildType;
                    t.StageId=1;
                    if (_BuildConfigData.TowerAttributeData.ContainsKey(t)) {
                        detail.des = _BuildConfigData.TowerAttributeData[t].BuildDescription;
                        detail.feature = _BuildConfigData.TowerAttributeData[t].FeatureTitle + "\n" + _BuildConfigData.TowerAttributeData[t].Feature;
                        detail.name = _BuildConfigData.TowerAttributeData[t].BuildName;
                        detail.tip = _BuildConfigData.TowerAttributeData[t].Tips;
                        detail.fundescription = _BuildConfigData.TowerAttributeData[t].FunDescription;
                        detail.stageId = 1;
                    }
                    break;
            }
            // The detail is broadcast even when no config key matched. In that case it carries
            // only the building type and default field values.
            Messenger.Broadcast<BuildDetailWindow.BuildDetail>("U2U_OpenBuildDetailWindow", detail);
        }

    }

    /// <summary>
    /// Builds an entry that holds only its level, status and type.
    /// </summary>
    BuildData InitBuildData(int buildId, int buildLevel, int maxLevel, BuildActiveStatus status,BuildInfoType type, List<int> nextIndex, List<int> preIndex) {
        BuildData d = new BuildData() { nBuildLevel = buildLevel, Status = status, Type = type };
        return d;
    }

    /// <summary>
    /// Fills _TestData with three groups. Barracks has five entries: Militia is Used at level 2,
    /// Infantry, Reinstall and Samurai are Free at level 1, and Cavalry is Locked. Turret and
    /// smithery each hold one Used entry at level 1.
    /// </summary>
    void InitTestData() {
        UIBuildData data = new UIBuildData();
        List<int> nextBuild = new List<int>();
        List<int> preBuild = new List<int>();

        nextBuild.Add(2);
        data.BuildInfo = new List<BuildData>();
        BuildData build = new BuildData();
        data._BuildType = BuildType.barracks;
        build = InitBuildData(1, 2, 5, BuildActiveStatus.Used, BuildInfoType.Militia, nextBuild, preBuild);
        data.BuildInfo.Add(build);

        nextBuild = new List<int>();
        preBuild = new List<int>();
        build = new BuildData();
        nextBuild.Add(3);
        preBuild.Add(1);
        data._BuildType = BuildType.barracks;
        build = InitBuildData(2, 1, 5, BuildActiveStatus.Free, BuildInfoType.Infantry, nextBuild, preBuild);
        data.BuildInfo.Add(build);

        nextBuild = new List<int>();
        preBuild = new List<int>();
        build = new BuildData();
        nextBuild.Add(4);
        preBuild.Add(2);
        data._BuildType = BuildType.barracks;
        build = InitBuildData(3, 1, 5, BuildActiveStatus.Free, BuildInfoType.Reinstall, nextBuild, preBuild);
        data.BuildInfo.Add(build);

        nextBuild = new List<int>();
        preBuild = new List<int>();
        build = new BuildData();
        preBuild.Add(3);
        data._BuildType = BuildType.barracks;
        build = InitBuildData(4, 1, 5, BuildActiveStatus.Free, BuildInfoType.Samurai, nextBuild, preBuild);
        data.BuildInfo.Add(build);

        nextBuild = new List<int>();
        preBuild = new List<int>();
        build = new BuildData();
        preBuild.Add(4);
        data._BuildType = BuildType.barracks;
        build = InitBuildData(5, 1, 5, BuildActiveStatus.Locked, BuildInfoType.Cavalry, nextBuild, preBuild);
        data.BuildInfo.Add(build);

        _TestData.Add(data);

        // A new UIBuildData and BuildInfo list start here, so the turret group does not add its
        // entry to the barracks list already stored in _TestData.
        data = new UIBuildData();
        nextBuild = new List<int>();
        preBuild = new List<int>();
        data.BuildInfo = new List<BuildData>();
        data._BuildType = BuildType.turret;
        build = InitBuildData(1, 1, 5, BuildActiveStatus.Used, BuildInfoType.Tower, nextBuild, preBuild);
        data.BuildInfo.Add(build);
        _TestData.Add(data);

        data = new UIBuildData();
        nextBuild = new List<int>();
        preBuild = new List<int>();
        data.BuildInfo = new List<BuildData>();
        data._BuildType = BuildType.smithery;
        build = InitBuildData(1, 1, 5, BuildActiveStatus.Used, BuildInfoType.Smithy, nextBuild, preBuild);
        data.BuildInfo.Add(build);
        _TestData.Add(data);

    }
}
