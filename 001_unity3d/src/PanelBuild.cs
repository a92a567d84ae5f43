/*
 * Runs the building upgrade panel: it requests growth data and the bag over Messenger, stays
 * invisible behind a waiting layer, and on the first growth response builds one tab per BuildType
 * in BuildingConfig, with pages laid out from the BuildItemConfigs JSON asset. Setting
 * CurrentToggleBuildItem redraws the attribute panel and the level-up page for that item. The
 * level-up button asks GetBuildProgress whether the stage can be unlocked or upgraded, then either
 * plays an effect and broadcasts the request or opens a window naming the shortfall. Server
 * replies request a build change, and that reply re-requests growth and bag data, which redraws
 * the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PanelBuild : MonoBehaviour
{
    public GameObject currentToggleTab;
    /// <summary>
    /// Rebuilt from scratch by GetTypePageItemData on each call, so it holds only one entry: the
    /// active tab mapped to page number and then to the BuildItem objects found on that page.
    /// </summary>
    private Dictionary<GameObject, Dictionary<int, List<GameObject>>> tabToPagestoStage = new Dictionary<GameObject, Dictionary<int, List<GameObject>>>();
    public GameObject currentTogglePage;
    /// <summary>
    /// Tab objects returned by InitTabs; an empty list is how G2UGrowthDataCallBack recognises the
    /// first growth response and builds the tabs instead of refreshing the items.
    /// </summary>
    private List<GameObject> Tabobjs = new List<GameObject>();
    /// <summary>
    /// Backing field of CurrentToggleBuildItem; the setter compares against it to decide whether
    /// the panels must be redrawn.
    /// </summary>
    GameObject currentToggleBuildItem;

    /// <summary>
    /// Scene references assigned in the Inspector; the methods below write sprites, labels and
    /// child objects into them and never create them.
    /// </summary>
    public GameObject closeButton;

    /// <summary>
    /// gridPageRoot holds the page containers, and its parent carries the UIScrollView that the
    /// arrows and the tab change move in steps of 750 units per page.
    /// </summary>
    public GameObject gridTabRoot;
    public GameObject gridPageRoot;

    public GameObject gridAttributePageRoot;

    public GameObject showDetailButton;

    public GameObject buildAttributeShowBuild;
    public GameObject buildAttributeShowBuildSoldier;
    public GameObject buildAttributeNameLabel;

    /// <summary>
    /// Children of this grid are rebuilt by ShowMaterial, one MaterialItem per material required
    /// for the next level.
    /// </summary>
    public GameObject gridLevelupMaterialRoot;
    public GameObject levelupPageContentLabel;
    public GameObject levelupPageFuncButtonCountLabel;
    public GameObject levelupPageFuncButton;
    public GameObject levelupPageFuncButtonTextSprite;

    public GameObject leftArrow;
    public GameObject rightArrow;
    /// <summary>
    /// One-based page the scroll view shows for the active tab; the arrows wrap it within
    /// 1..currentViewPageMax.
    /// </summary>
    private int currentViewPageIndex = 1;
    /// <summary>
    /// Page count of the active tab, taken from the selected item's MaxPage; at 1 both arrows are
    /// hidden.
    /// </summary>
    private int currentViewPageMax = 1;

    void Start()
    {
        // The reply arrives through G2U_RespondBuildGrowth, which OnEnable has already subscribed,
        // because Unity runs OnEnable before Start.
        Messenger.Broadcast(FWEventType.U2G_RequestBuild);
        // The bag is requested only when none is cached; otherwise PackageCallback does not run at
        // startup and the cached bag is used.
        if (PackageAndBuildData.GetInstance().PackageData == null)
        {
            Messenger.Broadcast(FWEventType.U2G_RequestBag);
        }
        // The panel stays transparent until the first growth response sets alpha to 1 and removes
        // the waiting layer.
        gameObject.GetComponent<UIPanel>().alpha = 0;
        Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
        UIEventListener.Get(closeButton).onClick += (GameObject go) =>
        {
            Messenger.Broadcast(FWEventType.U2U_RemoveCampPage);
        };
        // Invoke looks the method up by its string name, so renaming ShowPveLoseGuide silently
        // stops this delayed call.
        Invoke("ShowPveLoseGuide", 1f);

        // Plain assignment replaces any earlier click handlers on the arrows, unlike the += used
        // on the close button.
        UIEventListener.Get(leftArrow).onClick = OnLeftArrowClick;
        UIEventListener.Get(rightArrow).onClick = OnRightArrowClick;
    }

    /// <summary>
    /// Each listener's generic arguments must match the ones the broadcaster uses, and each
    /// subscription here has a matching removal in OnDisable.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener<NetWorkHttpError, BuildGrowthData>(FWEventType.G2U_RespondBuildGrowth, G2UGrowthDataCallBack);
        Messenger.AddListener<UIPackageBag>(FWEventType.G2U_RespondBag, PackageCallback);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildUpgrade, BuildUpgradeCallBcak);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildUnlock, BuildUnlockCallBcak);
        Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildChange, BuildSelectCallBack);

    }

    /// <summary>
    /// Removing the same delegates keeps a disabled or destroyed panel from receiving growth, bag
    /// or build replies.
    /// </summary>
    void OnDisable()
    {
        Messenger.RemoveListener<NetWorkHttpError, BuildGrowthData>(FWEventType.G2U_RespondBuildGrowth, G2UGrowthDataCallBack);
        Messenger.RemoveListener<UIPackageBag>(FWEventType.G2U_RespondBag, PackageCallback);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildUpgrade, BuildUpgradeCallBcak);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildUnlock, BuildUnlockCallBcak);
        Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildChange, BuildSelectCallBack);
    }

    /// <summary>
    /// A build change reply of any kind, error or not, triggers fresh growth and bag requests,
    /// whose replies land in G2UGrowthDataCallBack and PackageCallback and redraw the selection.
    /// </summary>
    void BuildSelectCallBack(NetWorkHttpError error)
    {
        Messenger.Broadcast(FWEventType.U2G_RequestBuild);
        Messenger.Broadcast(FWEventType.U2G_RequestBag);
    }

    /// <summary>
    /// An nCode of zero is treated as success; the newly unlocked stage is then sent as the build
    /// change, which leads on to BuildSelectCallBack.
    /// </summary>
    void BuildUnlockCallBcak(NetWorkHttpError error)
    {
        if (error.nCode == 0)
        {
            Messenger.Broadcast(FWEventType.U2G_RequestBuildChange, CurrentToggleBuildItem.GetComponent<BuildItem>().buildAttribute);
        }
    }

    /// <summary>
    /// Same chain as the unlock reply: a successful upgrade sends the selected item's attribute as
    /// a build change.
    /// </summary>
    void BuildUpgradeCallBcak(NetWorkHttpError error)
    {
        if (error.nCode == 0 && CurrentToggleBuildItem != null)
        {
            Messenger.Broadcast(FWEventType.U2G_RequestBuildChange, CurrentToggleBuildItem.GetComponent<BuildItem>().buildAttribute);
        }
    }

    /// <summary>
    /// The bag must be stored before redrawing, because ShowMaterial and GetBuildProgress read it
    /// from PackageAndBuildData rather than from the argument.
    /// </summary>
    void PackageCallback(UIPackageBag bag)
    {
        PackageAndBuildData.GetInstance().PackageData = bag;

        ShowBuildAttrbutesPages(CurrentToggleBuildItem);
        ShowLevelUpPage(CurrentToggleBuildItem);
    }

    /// <summary>
    /// Handles every growth reply: the first one builds the tabs and pages, later ones
    /// re-initialise the existing items at their current levels, and both paths redraw the selected
    /// item.
    /// </summary>
    void G2UGrowthDataCallBack(NetWorkHttpError error, BuildGrowthData data)
    {
        // No tabs yet means this is the first reply: show and tween in the panel, drop the waiting
        // layer and create the tabs.
        if (Tabobjs.Count == 0)
        {
            gameObject.GetComponent<UIPanel>().alpha = 1;
            PackageAndBuildData.AddTweenScale(gameObject, null);
            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
            Tabobjs = InitTabs();
            PackageAndBuildData.GetInstance().buildGrowthData = data;
        }
        else
        {
            // FindObjectsOfType returns only active objects, so only items on the pages currently
            // shown are re-initialised here.
            BuildItem[] objs = FindObjectsOfType<BuildItem>();
            if (objs != null)
            {
                foreach (BuildItem obj in objs)
                {
                    // Builds a level-specific key from the item's type, page and stage. For
                    // example, an item at barracks page 1 stage 2 whose growth entry reads 3 is
                    // looked up as (barracks, 1, 2, 3).
                    var index = new FWBuildIndex();
                    index.BuildType = obj.buildAttribute.BuildIndex.BuildType;
                    index.Page = obj.buildAttribute.BuildIndex.Page;
                    index.StageId = obj.buildAttribute.BuildIndex.StageId;

                    if (data.Buildgrowthdata.ContainsKey(obj.buildAttribute.BuildIndex.BuildType) && data.Buildgrowthdata[obj.buildAttribute.BuildIndex.BuildType].data.ContainsKey(obj.buildAttribute.BuildIndex.Page) && data.Buildgrowthdata[obj.buildAttribute.BuildIndex.BuildType].data[obj.buildAttribute.BuildIndex.Page].stageLevels.ContainsKey(obj.buildAttribute.BuildIndex.StageId))
                    {
                        index.Level = data.Buildgrowthdata[obj.buildAttribute.BuildIndex.BuildType].data[obj.buildAttribute.BuildIndex.Page].stageLevels[obj.buildAttribute.BuildIndex.StageId];
                    }

                    // Items whose key is missing from BuildingConfig keep their previous data
                    // untouched.
                    if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(index))
                    {
                        obj.InitItem(gameObject, ConfigurationManager.Instance.BuildConfig.BuildingConfig[index], data);
                    }
                }
            }
        }
        ShowBuildAttrbutesPages(CurrentToggleBuildItem);
        ShowLevelUpPage(CurrentToggleBuildItem);
    }

    /// <summary>
    /// Builds the level-1 key of the stage recorded as selectStage for the given type and page,
    /// using stage 0 when growth data has no entry for that page.
    /// </summary>
    void SelectCurrentUsedBuild(BuildType type, int page)
    {
        var stageId = 0;
        if (PackageAndBuildData.GetInstance().buildGrowthData.Buildgrowthdata.ContainsKey(type) && PackageAndBuildData.GetInstance().buildGrowthData.Buildgrowthdata[type].data.ContainsKey(page))
        {
            stageId = PackageAndBuildData.GetInstance().buildGrowthData.Buildgrowthdata[type].data[page].selectStage;
        }
        var index = new FWBuildIndex();
        index.BuildType = type;
        index.Page = page;
        index.StageId = stageId;
        index.Level = 1;
        if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(index))
        {
        }
    }

    /// <summary>
    /// Selecting an item redraws the attribute and level-up panels only when the item changes, but
    /// its toggle is switched on every time.
    /// </summary>
    public GameObject CurrentToggleBuildItem
    {
        get { return currentToggleBuildItem; }
        set
        {
            // The redraw uses value, not the field, because the field is assigned only afterwards.
            if (value != currentToggleBuildItem)
            {
                ShowBuildAttrbutesPages(value);
                ShowLevelUpPage(value);
            }
            // Setting the toggle value turns the item's UIToggle on, which keeps the visual
            // selection in step with the field.
            value.GetComponent<UIToggle>().value = true;
            currentToggleBuildItem = value;
        }
    }

    /// <summary>
    /// Creates one tab per distinct BuildType in BuildingConfig, each tab owning one page object
    /// per page number, and returns the tabs in creation order.
    /// </summary>
    List<GameObject> InitTabs()
    {
        List<GameObject> tabObjs = new List<GameObject>();

        if (ConfigurationManager.Instance.BuildConfig.BuildingConfig != null)
        {
            List<BuildType> existTypes = new List<BuildType>();

            // The Where filter is evaluated lazily while the loop adds types to existTypes, so
            // each type passes once. For example, key types barracks, barracks, turret, barracks
            // give existTypes of barracks, turret.
            foreach (BuildType type in ConfigurationManager.Instance.BuildConfig.BuildingConfig.Keys.Select(index =>
            {
                return index.BuildType;
            }).ToList().Where(type =>
            {
                return !existTypes.Contains(type);
            }))
            {
                existTypes.Add(type);
            }

            foreach (BuildType type in existTypes)
            {
                // Each tab is parented under gridTabRoot with identity position and scale, and the
                // grid is repositioned once all tabs exist.
                var tabGo = Instantiate(Resources.Load("UI/BuildPage/Pagetab")) as GameObject;
				if (tabGo != null)
				{
					tabGo.transform.parent = gridTabRoot.transform;
					tabGo.transform.localPosition = Vector3.zero;
					tabGo.transform.localScale = Vector3.one;

					// The tab label sprite is chosen by the enum name, so every BuildType needs a
					// matching Lable_Build_ sprite.
					UISprite textSprite = tabGo.transform.FindChild("textSprite").GetComponent<UISprite>();
					textSprite.spriteName = "Lable_Build_" + type;
                    textSprite.MakePixelPerfect();

					tabGo.name = type.ToString();

					// The tab's name is the enum name; it is later compared with
					// BuildType.ToString and parsed back with Enum.Parse, so it must stay equal to
					// the enum member name.
					if (tabGo.name == BuildType.barracks.ToString())
					{
						tabGo.GetComponent<UIToggle>().startsActive = true;
					}

					tabObjs.Add(tabGo);

					// All config entries of this type; only the first one is read, for its
					// MaxPage, so every entry of a type is expected to carry the same page count.
					List<KeyValuePair<FWBuildIndex, BuildLevelAttribute>> temp = ConfigurationManager.Instance.BuildConfig.BuildingConfig.Where(a => a.Key.BuildType.ToString() == tabGo.gameObject.name).ToList();
					if (temp.Count > 0)
					{
						// Pages run from 1 to MaxPage inclusive; with MaxPage 3, pages 1, 2 and 3
						// are built. Each is added to the tab's UIToggledObjects, so it is shown
						// only while that tab is on. InitOnePage returns null for a page without
						// configured stages.
						for (int i = 1; i <= temp[0].Value.MaxPage; i++)
						{
							if (tabGo.GetComponent<UIToggledObjects>().activate != null)
							{
                                tabGo.GetComponent<UIToggledObjects>().activate.Add(InitOnePage(gridPageRoot, (BuildType)Enum.Parse(typeof(BuildType), tabGo.gameObject.name), i));
                            }
						}
					}
					// Refreshes tabToPagestoStage from whatever tab toggle is currently active
					// while the tabs are still being created.
					GetTypePageItemData();

                    // On each change of this tab's toggle, the handler selects the first active
                    // BuildItem flagged useState, then scrolls to its page and sets up the arrows.
                    tabGo.GetComponent<UIToggle>().onChange.Add(new EventDelegate(() =>
                    {
                        GetTypePageItemData();

                        var buildItems = FindObjectsOfType<BuildItem>();
						foreach (var obj in buildItems)
						{
                            // Only the first item with useState set is used because of the break;
                            // if none is active and flagged, the selection and scroll position
                            // stay unchanged.
                            if (obj.useState == true)
                            {
								CurrentToggleBuildItem = obj.gameObject;
										
								gridPageRoot.GetComponent<UIGrid>().Reposition();

								UIScrollView scrollView = gridPageRoot.transform.parent.GetComponent<UIScrollView>();
								if (scrollView != null)
								{
									scrollView.ResetPosition();
									// While any object tagged NewbieGuideObject exists, the scroll
									// view stays at page 1 instead of jumping to the selected
									// item's page.
									var objs = GameObject.FindGameObjectsWithTag("NewbieGuideObject");
                                    if (objs == null || objs.Length == 0)
                                    {
                                        // ResetPosition returns to page 1 and each further page
                                        // lies 750 units to the left; page 3 gives an offset of (3
                                        // - 1) * -750 = -1500 on x.
                                        scrollView.MoveRelative(new Vector3((obj.buildAttribute.BuildIndex.Page - 1) * -750, 0));
                                    }

									currentViewPageIndex = obj.buildAttribute.BuildIndex.Page;
									currentViewPageMax = obj.buildAttribute.MaxPage;
									// The page index and count, and the arrow visibility, are
									// updated only when the page grid's parent has a UIScrollView.
									if (currentViewPageMax == 1)
									{
										leftArrow.gameObject.SetActive(false);
										rightArrow.gameObject.SetActive(false);
									}
									else
									{
										leftArrow.gameObject.SetActive(true);
										rightArrow.gameObject.SetActive(true);
									}
								}
								break;
							}
						}
					}));
				}               
			}
			// Laying out both grids and recentering the page grid after all tabs and pages exist
			// places the first page in view.
			gridTabRoot.GetComponent<UIGrid>().Reposition();
			gridPageRoot.GetComponent<UIGrid>().Reposition();
			gridPageRoot.GetComponent<UICenterOnChild>().Recenter();
        }

        return tabObjs;
    }

	private void UpdatePagePoint()
	{
		if (currentViewPageMax <= 1) return;
	}

	/// <summary>
	/// Steps one page back, wrapping from page 1 to the last page: with 3 pages, index 1 becomes 0
	/// and then 3, so the view moves to -1500.
	/// </summary>
	private void OnLeftArrowClick(GameObject go)
	{
        --currentViewPageIndex;
		if (currentViewPageIndex < 1)
		{
			currentViewPageIndex = currentViewPageMax;
		}

		if (currentViewPageIndex <= currentViewPageMax)
		{
			UIScrollView scrollView = gridPageRoot.transform.parent.GetComponent<UIScrollView>();
			if (scrollView != null)
			{
				scrollView.ResetPosition();
				// ResetPosition before MoveRelative turns the relative move into an absolute page
				// position, regardless of how far the user has dragged.
				scrollView.MoveRelative(new Vector3((currentViewPageIndex - 1) * -750, 0));
			}
		}
    }

	/// <summary>
	/// Steps one page forward, wrapping after the last page: with 3 pages, index 3 becomes 4 and
	/// then 1, so the view returns to offset 0.
	/// </summary>
	private void OnRightArrowClick(GameObject go)
	{
        ++currentViewPageIndex;
		if (currentViewPageIndex > currentViewPageMax)
		{
			currentViewPageIndex = 1;
		}

		if (currentViewPageIndex <= currentViewPageMax)
		{
			UIScrollView scrollView = gridPageRoot.transform.parent.GetComponent<UIScrollView>();
			if (scrollView != null)
			{
				scrollView.ResetPosition();
				scrollView.MoveRelative(new Vector3((currentViewPageIndex - 1) * -750, 0));
			}
		}
	}
    
	/// <summary>
	/// Groups the BuildItem objects by page under the active tab and stores the result as the only
	/// entry of tabToPagestoStage; it returns null and leaves the field as it was when no toggle of
	/// group 1 is active.
	/// </summary>
	private Dictionary<GameObject, Dictionary<int, List<GameObject>>> GetTypePageItemData()
    {
        // Group 1 is taken to be the tab toggle group; GetActiveToggle returns the toggle that is
        // on in it.
        var currentTab = UIToggle.GetActiveToggle(1);
        if (currentTab != null)
        {
            var currentKey = currentTab.gameObject;

            // Only active items are found, so pages hidden by an inactive tab do not contribute.
            var BuildItems = FindObjectsOfType<BuildItem>();
            Dictionary<int, List<GameObject>> pageTostages = new Dictionary<int, List<GameObject>>();
            foreach (var obj in BuildItems)
            {
                if (pageTostages.ContainsKey(obj.buildAttribute.BuildIndex.Page))
                {
                    pageTostages[obj.buildAttribute.BuildIndex.Page].Add(obj.gameObject);
                }
                else
                {
                    pageTostages.Add(obj.buildAttribute.BuildIndex.Page, new List<GameObject>() { obj.gameObject });
                }
            }

            // The field is replaced rather than merged, so earlier tabs' groupings are dropped.
            tabToPagestoStage = new Dictionary<GameObject, Dictionary<int, List<GameObject>>>
			{
				{currentKey, pageTostages}
			};

            return tabToPagestoStage;
        }
        return null;       
    }

    /// <summary>
    /// Builds one page container under parent with its build items, path arrows, name sprite and
    /// page-point sprites, all positioned from the BuildItemConfigs JSON; returns null when
    /// BuildingConfig has no entry for the type and page.
    /// </summary>
    GameObject InitOnePage(GameObject parent, BuildType type, int page)
    {
        List<BuildLevelAttribute> ls = ConfigurationManager.Instance.BuildConfig.BuildingConfig.Values.Where(index => { return index.BuildIndex.BuildType == type && index.BuildIndex.Page == page; }).ToList();
        ls.Sort((a, b) => { return a.BuildIndex.StageId.CompareTo(b.BuildIndex.StageId); });
        GameObject pageObj = null;
        // The config entries act only as a gate here; item placement comes from the JSON records,
        // not from ls.
        if (ls.Count > 0)
        {
            pageObj = Instantiate(Resources.Load("UI/BuildPage/BuildPageItemContainter")) as GameObject;

            if (pageObj != null)
            {
                // Container name format is type_Page_page, for example barracks_Page_2.
                pageObj.name = type + "_Page_" + page;
                if (parent != null)
                {
                    pageObj.transform.parent = parent.transform;
                }
                pageObj.transform.localPosition = Vector3.zero;
                pageObj.transform.localScale = Vector3.one;

                // Maps stageId to local position; stages with a JSON position but no level-1
                // config get an item object that is never initialised.
                var dic = GetBuildItemPos(type, page);
                if (dic != null)
                {
                    foreach (var item in dic)
                    {
                        GameObject go = Instantiate(Resources.Load("UI/BuildPage/BuildItem")) as GameObject;
                        if (go != null)
                        {
                            go.transform.parent = pageObj.transform;
                            go.transform.localScale = Vector3.one;
                            go.transform.localPosition = item.Value;
                            // Item name format is type_page_stageId; ShowPveLoseGuide finds items
                            // with GameObject.Find using the same format, so both must change
                            // together.
                            go.name = type + "_" + page + "_" + item.Key;
                            var buildItem = go.GetComponent<BuildItem>();
                            var index = new FWBuildIndex();
                            index.BuildType = type;
                            index.Page = page;
                            index.StageId = item.Key;
                            index.Level = 1;
                            // New items always start from the level-1 config and the growth data
                            // cached in PackageAndBuildData.
                            if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(index))
                            {
                                buildItem.InitItem(gameObject, ConfigurationManager.Instance.BuildConfig.BuildingConfig[index], PackageAndBuildData.GetInstance().buildGrowthData);
                            }
                        }
                    }
                }

                // Each path record becomes an arrow: pathType 0 uses pathArrow1 and any other
                // value uses pathArrow2, with the record's position, scale and z rotation applied.
                List<BuildItemPathData> pathData = GetBuildItemPathData(type, page);
                if (pathData != null)
                {
                    foreach (var pData in pathData)
                    {
                        GameObject go = null;
                        if ((int)pData.pathType == 0)
                        {
                            go = Instantiate(Resources.Load("UI/BuildPage/pathArrow1")) as GameObject;
                        }
                        else
                        {
                            go = Instantiate(Resources.Load("UI/BuildPage/pathArrow2")) as GameObject;
                        }

                        if (go != null)
                        {
                            go.transform.parent = pageObj.transform;
                            var pos = new Vector3(pData.posX, pData.posY);
                            go.transform.localPosition = pos;

                            var scale = new Vector3(pData.scaleX, pData.scaleY);
                            go.transform.localScale = scale;

                            var rotation = new Vector3(0, 0, pData.rotationZ);
                            go.transform.localRotation = Quaternion.Euler(rotation);
                        }
                    }
                }

                // When no name record exists, the default pair comes back, so the sprite name is
                // null and the sprite sits at the page origin.
                var nameText = GetBuildNameTextPos(type, page);
                var goName = Instantiate(Resources.Load("UI/BuildPage/BuildNameText")) as GameObject;
                if (goName != null)
                {
                    goName.transform.parent = pageObj.transform;
                    goName.transform.localScale = Vector3.one;
                    goName.transform.localPosition = nameText.Value;
                    
                    var nameSprite = goName.GetComponent<UISprite>();
                    if (nameSprite != null)
                    {
                        nameSprite.spriteName = nameText.Key;
                    }
                }
                // Page-point sprites are created in the order their records appear in the parsed
                // JSON.
                var pagePoints = GetBuildPagePointPos(type, page);
                if (pagePoints != null)
                {
                    foreach (var item in pagePoints)
                    {
                        var pointPageGo = Instantiate(Resources.Load("UI/BuildPage/BuildPagePoint")) as GameObject;
                        if (pointPageGo != null)
                        {
                            pointPageGo.transform.parent = pageObj.transform;
                            pointPageGo.transform.localScale = Vector3.one;
                            pointPageGo.transform.localPosition = item.Value;

                            var sprite = pointPageGo.GetComponent<UISprite>();
                            if (sprite != null)
                            {
                                sprite.spriteName = item.Key;
                            }
                        }
                    }
                }
            }
        }
        return pageObj;
    }

    /// <summary>
    /// Collects the path-arrow records for a type and page from the shared JSON asset; the asset is
    /// loaded and parsed again on every call, like the three lookups that follow.
    /// </summary>
    List<BuildItemPathData> GetBuildItemPathData(BuildType type, int page)
    {
        var pathInfo = new List<BuildItemPathData>();
        TextAsset asset = Resources.Load("UI/BuildPage/BuildPositions/BuildItemConfigs") as TextAsset;
        if (asset != null)
        {
            string json = asset.text;
            var dicAll = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            if (dicAll != null)
            {
                foreach (var keyValue in dicAll)
                {
                    // Records are told apart by the first letter of their top-level key: p for
                    // paths, b for build items, n for name text and a for page points.
                    if ("p" == keyValue.Key.Substring(0, 1))
                    {
                        var dic = keyValue.Value as Dictionary<string, object>;
                        // A record is used only when its inType and inPage text equal the enum
                        // name and page number and all six layout fields exist; otherwise it is
                        // skipped without error.
                        if (dic != null &&
                            dic.ContainsKey("inType") && dic["inType"].ToString() == type.ToString() &&
                            dic.ContainsKey("inPage") && dic["inPage"].ToString() == page.ToString() &&
                            dic.ContainsKey("pathType") &&
                            dic.ContainsKey("posX") &&
                            dic.ContainsKey("posY") &&
                            dic.ContainsKey("rotationZ") &&
                            dic.ContainsKey("scaleX") &&
                            dic.ContainsKey("scaleY"))
                        {
                            var tmpData = new BuildItemPathData();
                            // Enum.Parse accepts either a PathType member name or its numeric
                            // text, and throws on anything else.
                            tmpData.pathType = (BuildItemPathEditor.PathType)Enum.Parse(typeof(BuildItemPathEditor.PathType), dic["pathType"].ToString());
                            tmpData.posX = PVETools.TryParseInt(dic["posX"].ToString());
                            tmpData.posY = PVETools.TryParseInt(dic["posY"].ToString());
                            tmpData.rotationZ = PVETools.TryParseInt(dic["rotationZ"].ToString());
                            tmpData.scaleX = PVETools.TryParseInt(dic["scaleX"].ToString());
                            tmpData.scaleY = PVETools.TryParseInt(dic["scaleY"].ToString());
                            pathInfo.Add(tmpData);
                        }
                    }
                }
            }
        }
        return pathInfo;
    }

    /// <summary>
    /// Returns stageId mapped to local position for the build items of one type and page, read from
    /// the b records.
    /// </summary>
    Dictionary<int, Vector3> GetBuildItemPos(BuildType type, int page)
    {
        var posInfo = new Dictionary<int, Vector3>();
        TextAsset asset = Resources.Load("UI/BuildPage/BuildPositions/BuildItemConfigs") as TextAsset;
        if (asset != null)
        {
            string json = asset.text;
            var dicAll = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            if (dicAll != null)
            {
                foreach (var keyValue in dicAll)
                {
                    if ("b" == keyValue.Key.Substring(0, 1))
                    {
                        var dic = keyValue.Value as Dictionary<string, object>;
                        // Unlike the other lookups, item records use the keys buildType and page
                        // rather than inType and inPage.
                        if (dic != null && 
                            dic.ContainsKey("buildType") && dic["buildType"].ToString() == type.ToString() &&
                            dic.ContainsKey("page") && dic["page"].ToString() == page.ToString() &&
							dic.ContainsKey("stageId") && 
                            dic.ContainsKey("posX") && 
                            dic.ContainsKey("posY"))
                        {
                            var tempPosition = new Vector3();
                            tempPosition.x = PVETools.TryParseInt(dic["posX"].ToString());
                            tempPosition.y = PVETools.TryParseInt(dic["posY"].ToString());
							// Stage ids must be unique per type and page, because Dictionary.Add
							// throws on a repeated key.
							posInfo.Add(PVETools.TryParseInt(dic["stageId"].ToString()), tempPosition);
                        }
                    }
                }
            }
        }
        return posInfo;
    }

    /// <summary>
    /// Returns the name sprite and position of the first matching n record met while enumerating
    /// the parsed JSON.
    /// </summary>
    KeyValuePair<string, Vector3> GetBuildNameTextPos(BuildType type, int page)
    {
        TextAsset asset = Resources.Load("UI/BuildPage/BuildPositions/BuildItemConfigs") as TextAsset;
        if (asset != null)
        {
            string json = asset.text;
            var dicAll = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            if (dicAll != null)
            {
                foreach (var keyValue in dicAll)
                {
                    // Only inType and inPage are checked, so a matching record must also carry
                    // posX, posY and spriteName, or the indexers below throw.
                    if ("n" == keyValue.Key.Substring(0, 1))
                    {
                        var dic = keyValue.Value as Dictionary<string, object>;
                        if (dic != null && dic.ContainsKey("inType") && dic["inType"].ToString() == type.ToString() &&
                            dic.ContainsKey("inPage") && dic["inPage"].ToString() == page.ToString())
                        {
                            var tempPosition = new Vector3();
                            tempPosition.x = PVETools.TryParseInt(dic["posX"].ToString());
                            tempPosition.y = PVETools.TryParseInt(dic["posY"].ToString());
                            return new KeyValuePair<string, Vector3>(dic["spriteName"].ToString(), tempPosition);
                        }
                    }
                }
            }
        }
        // Fallback when nothing matches: a null sprite name at the zero vector.
        return new KeyValuePair<string, Vector3>();
    }

    /// <summary>
    /// Returns every matching a record as a sprite name and position pair; an empty list means the
    /// page gets no page points.
    /// </summary>
    List<KeyValuePair<string, Vector3>> GetBuildPagePointPos(BuildType type, int page)
    {
        var posInfo = new List<KeyValuePair<string, Vector3>>();
        TextAsset asset = Resources.Load("UI/BuildPage/BuildPositions/BuildItemConfigs") as TextAsset;
        if (asset != null)
        {
            string json = asset.text;
            var dicAll = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            if (dicAll != null)
            {
                foreach (var keyValue in dicAll)
                {
                    if ("a" == keyValue.Key.Substring(0, 1))
                    {
                        var dic = keyValue.Value as Dictionary<string, object>;
                        if (dic != null &&
                            dic.ContainsKey("inType") && dic["inType"].ToString() == type.ToString() &&
                            dic.ContainsKey("inPage") && dic["inPage"].ToString() == page.ToString())
                        {
                            var tempPosition = new Vector3();
                            tempPosition.x = PVETools.TryParseInt(dic["posX"].ToString());
                            tempPosition.y = PVETools.TryParseInt(dic["posY"].ToString());
                            posInfo.Add(new KeyValuePair<string, Vector3>(dic["spriteName"].ToString(), tempPosition));
                        }
                    }
                }
            }
        }
        return posInfo;
    }

    /// <summary>
    /// Walks the right spine iteratively and recurses into each left subtree, inserting the level-1
    /// config of every positive NextId of a node into that node.
    /// </summary>
    [Obsolete("droped binary tree")]
    void CreateNode(Tree.BinaryTree<BuildLevelAttribute> node)
    {
        var currentNode = node;
        while (currentNode != null)
        {
            {
                var aa = currentNode.NodeData.NextIds;
                foreach (var id in aa.Where(id =>
                {
                    return id > 0;
                }))
                {
                    var index = new FWBuildIndex();
                    index.BuildType = currentNode.NodeData.BuildIndex.BuildType;
                    index.Page = currentNode.NodeData.BuildIndex.Page;
                    index.StageId = id;
                    index.Level = 1;

                    if (ConfigurationManager.Instance.BuildConfig.BuildingConfig != null && ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(index))
                    {
                        Tree.BinaryTree<BuildLevelAttribute> nextNode = new Tree.BinaryTree<BuildLevelAttribute>(ConfigurationManager.Instance.BuildConfig.BuildingConfig[index]);
                        currentNode.Insert(nextNode.NodeData);
                    }
                }
            }
            
            CreateNode(currentNode.LeftTree);
            currentNode = currentNode.RightTree;
        }

    }

    /// <summary>
    /// Places one BuildItem per tree node: a left child shifts the position right by desparate, and
    /// a right child splits the vertical offset.
    /// </summary>
    [Obsolete("droped binary tree")]
    public void PreOrderTree(Tree.BinaryTree<BuildLevelAttribute> node, GameObject parentobj, Vector3 pos, float desparate, float y_des)
    {
        var tempNode = node;
        while (tempNode != null)
        {
            GameObject go = Instantiate(Resources.Load("UI/BuildPage/BuildItem")) as GameObject;

            if (go != null)
            {
                if (parentobj != null)
                {
                    go.transform.parent = parentobj.transform;
                }
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = pos;
                go.name = tempNode.NodeData.BuildIndex.BuildType + "_" + tempNode.NodeData.BuildIndex.Page + "_" + tempNode.NodeData.BuildIndex.StageId;
                var buildItem = go.GetComponent<BuildItem>();
                buildItem.InitItem(gameObject, tempNode.NodeData, PackageAndBuildData.GetInstance().buildGrowthData);
            }

            if (tempNode.LeftTree != null)
            {
                pos = new Vector3(pos.x + desparate, pos.y, pos.z);
            }
            // The left subtree is drawn y_des higher and the right child y_des lower, each with
            // half the offset, when a right child exists. With y_des 100 and both children, the
            // left starts at (x + d, y + 100) and the right at (x + d, y - 100), both with 50.
            PreOrderTree(tempNode.LeftTree, parentobj, pos + new Vector3(0, tempNode.RightTree == null ? 0 : y_des, 0), desparate, y_des * 1 / (tempNode.RightTree == null ? 1 : 2));
            var currentNode = tempNode;
            tempNode = tempNode.RightTree;
            // Without a right child the vertical offset and y_des stay unchanged, so a chain of
            // left children runs along one row.
            pos = pos + new Vector3(0, currentNode.RightTree == null ? 0 : -y_des, 0);
            y_des = y_des * 1 / (currentNode.RightTree == null ? 1 : 2);
        }
    }

    //展示右上角属性信息
    public void ShowBuildAttrbutesPages(GameObject buildItem)
    {
        // Fills the attribute panel for the item: icon and soldier, name, and the attribute rows
        // for its current level, compared with the next level when one remains. The growth data
        // must hold an entry for the item's type, page and stage, since it is read with indexers.
        if (buildItem == null)
        {
            return;
        }
        // Icon and soldier animation are redrawn before the attributes, from the same item.
        ShowIconAndSolder(buildItem);  
        BuildLevelAttribute attr = buildItem.GetComponent<BuildItem>().buildAttribute;
        BuildGrowthData growth = buildItem.GetComponent<BuildItem>().growthData;
        ShowName(attr.BuildName);
        // nextIndex carries the item's current level and curIndex the level after it; the names
        // are reversed relative to their contents.
        var curIndex = new FWBuildIndex();
		FWBuildIndex nextIndex = new FWBuildIndex();
		nextIndex.BuildType = attr.BuildIndex.BuildType;
		nextIndex.Page = attr.BuildIndex.Page;
		nextIndex.StageId = attr.BuildIndex.StageId;
		nextIndex.Level = growth.Buildgrowthdata[attr.BuildIndex.BuildType].data[attr.BuildIndex.Page].stageLevels[attr.BuildIndex.StageId];
		// Three cases: unlocked and below max compares this level with the next; at max shows the
		// max config alone; any other level shows the level-1 config alone.
		if (growth.Buildgrowthdata[attr.BuildIndex.BuildType].data[attr.BuildIndex.Page].stageLevels[attr.BuildIndex.StageId] > 0)
        {
            // For example, level 2 of max 5 shows the (type, page, stage, 2) config with (type,
            // page, stage, 3) beside it.
            if (growth.Buildgrowthdata[attr.BuildIndex.BuildType].data[attr.BuildIndex.Page].stageLevels[attr.BuildIndex.StageId] < attr.MaxLevel)
            {
                curIndex.BuildType = attr.BuildIndex.BuildType;
				curIndex.Level = growth.Buildgrowthdata[attr.BuildIndex.BuildType].data[attr.BuildIndex.Page].stageLevels[attr.BuildIndex.StageId] + 1;
                curIndex.Page = attr.BuildIndex.Page;
                curIndex.StageId = attr.BuildIndex.StageId;
                ShowAttributes(ConfigurationManager.Instance.BuildConfig.BuildingConfig[nextIndex], ConfigurationManager.Instance.BuildConfig.BuildingConfig[curIndex]);
                RegisterDetailButton(attr);             
            }
            else
            {
                // At exactly MaxLevel the max-level config is shown; a stored level above MaxLevel
                // falls back to level 1.
                nextIndex.Level = 1;
                if (growth.Buildgrowthdata[attr.BuildIndex.BuildType].data[attr.BuildIndex.Page].stageLevels[attr.BuildIndex.StageId] == attr.MaxLevel)
                {
                    nextIndex.Level = attr.MaxLevel;
                }
				ShowAttributes(ConfigurationManager.Instance.BuildConfig.BuildingConfig[nextIndex], null);
                RegisterDetailButton(attr);
            }            
        }
        else
        {
            // A level of 0 or less means the stage is still locked, so its level-1 config is shown
            // with no comparison.
            nextIndex.Level = 1;
            if (growth.Buildgrowthdata[attr.BuildIndex.BuildType].data[attr.BuildIndex.Page].stageLevels[attr.BuildIndex.StageId] == attr.MaxLevel)
            {
                nextIndex.Level = attr.MaxLevel;
            }
            ShowAttributes(ConfigurationManager.Instance.BuildConfig.BuildingConfig[nextIndex], null);
            RegisterDetailButton(attr);
        }
    }

    /// <summary>
    /// Sets the large icon from the item's icon with any _unlock suffix removed, and for barracks
    /// plays a soldier sprite animation that walks down across the icon.
    /// </summary>
    void ShowIconAndSolder(GameObject buildItem)
    {
        if (buildItem == null)
        {
            return;
        }
        buildAttributeShowBuild.GetComponent<UISprite>().spriteName = buildItem.GetComponent<BuildItem>().buildIcon.spriteName.Replace("_unlock", string.Empty);
        // Barracks shifts the icon up by 50 and restarts the soldier; every other type hides the
        // soldier and centres the icon.
        if (buildItem.GetComponent<BuildItem>().buildAttribute.BuildIndex.BuildType == BuildType.barracks)
        {
            // Removing the existing iTween immediately keeps an earlier walk from fighting the new
            // MoveTo.
            DestroyImmediate(buildAttributeShowBuildSoldier.GetComponent<iTween>());
            buildAttributeShowBuild.transform.localPosition = new Vector3(0, 50, 0);
            buildAttributeShowBuildSoldier.SetActive(true);
            buildAttributeShowBuildSoldier.transform.localPosition = new Vector3(0, 50, 0);
            buildAttributeShowBuildSoldier.transform.localScale = Vector3.one;
            // The soldier moves in local space from y 50 to y -50 over 3.5 seconds at constant
            // speed.
            iTween.MoveTo(buildAttributeShowBuildSoldier.gameObject, iTween.Hash("y", -50, "time", 3.5f, "easetype", iTween.EaseType.linear, "islocal", true));
            UISpriteAnimation sprite_animation = buildAttributeShowBuildSoldier.gameObject.GetComponent<UISpriteAnimation>() ?? buildAttributeShowBuildSoldier.gameObject.AddComponent<UISpriteAnimation>();
            sprite_animation.framesPerSecond = 4;


            // Animation frames are picked by the prefix page_stage_, so page 2 stage 3 plays the
            // sprites named 2_3_ followed by the frame suffix.
            sprite_animation.namePrefix = buildItem.GetComponent<BuildItem>().buildAttribute.BuildIndex.Page + "_" + buildItem.GetComponent<BuildItem>().buildAttribute.BuildIndex.StageId + "_";           
            sprite_animation.Reset();
        }
        else
        {
            buildAttributeShowBuildSoldier.SetActive(false);
            buildAttributeShowBuild.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Writes the building name into the attribute panel's label.
    /// </summary>
    public void ShowName(string buildName)
    {
        buildAttributeNameLabel.GetComponent<UILabel>().text = buildName;
    }

    /// <summary>
    /// Rebuilds the attribute rows for one config level, pairing each with the value from
    /// nextattribute, or 0 when there is none; rows depend on type, and types other than barracks,
    /// smithery and turret get no rows.
    /// </summary>
    public void ShowAttributes(BuildLevelAttribute attribute, BuildLevelAttribute nextattribute)
    {
        // DestroyImmediate is used so that the old rows are already gone when the grid is
        // repositioned at the end of this call.
        BuildAttributeItem[] objs = gridAttributePageRoot.GetComponentsInChildren<BuildAttributeItem>();
        foreach (BuildAttributeItem obj in objs)
        {
            DestroyImmediate(obj.gameObject);
        }

        // A single next marker lives under the grid's grandparent; it is created once when there
        // is a comparison and removed when there is none, found by its name.
        if (nextattribute != null)
        {
            if (gridAttributePageRoot.transform.parent.parent.FindChild("next") == null)
            {
                var go = Instantiate(Resources.Load("UI/BuildPage/next")) as GameObject;
                if (go != null)
                {
                    go.transform.parent = gridAttributePageRoot.transform.parent.parent;
                    go.transform.localPosition = new Vector3(50, -12);
                    go.transform.localScale = Vector3.one;
                    go.name = "next";
                }                
            }            
        }
        else
        {
            if (gridAttributePageRoot.transform.parent.parent.FindChild("next") != null)
            {
                Destroy(gridAttributePageRoot.transform.parent.parent.FindChild("next").gameObject);
            }            
        }

        // Barracks shows attack, defence, move speed and the first production speed; smithery the
        // first attack and defence additions; turret the first attack range and attack speed.
        if (attribute != null)
        {
            if (attribute.BuildIndex.BuildType == BuildType.barracks)
            {
                GameObject Attack_go = Instantiate(Resources.Load("UI/BuildPage/attributeitem")) as GameObject;
                if (Attack_go != null)
                {
                    Attack_go.GetComponent<BuildAttributeItem>().Show(BuildAttributeItem.AtttibuteType.Attack, attribute.Attack, nextattribute != null ? nextattribute.Attack : 0);
                    Attack_go.transform.parent = gridAttributePageRoot.transform;
                    Attack_go.transform.localScale = Vector3.one;
                }

                GameObject Defense_go = Instantiate(Resources.Load("UI/BuildPage/attributeitem")) as GameObject;
                if (Defense_go != null)
                {
                    Defense_go.GetComponent<BuildAttributeItem>().Show(BuildAttributeItem.AtttibuteType.Defense, attribute.Defense, nextattribute != null ? nextattribute.Defense : 0);
                    Defense_go.transform.parent = gridAttributePageRoot.transform;
                    Defense_go.transform.localScale = Vector3.one;
                }

                GameObject MoveSpeed_go = Instantiate(Resources.Load("UI/BuildPage/attributeitem")) as GameObject;
                if (MoveSpeed_go != null)
                {
                    MoveSpeed_go.GetComponent<BuildAttributeItem>().Show(BuildAttributeItem.AtttibuteType.Speed, attribute.MoveSpeed, nextattribute != null ? nextattribute.MoveSpeed : 0);
                    MoveSpeed_go.transform.parent = gridAttributePageRoot.transform;
                    MoveSpeed_go.transform.localScale = Vector3.one;
                }

                GameObject ProduceSpeed_go = Instantiate(Resources.Load("UI/BuildPage/attributeitem")) as GameObject;
                if (ProduceSpeed_go != null)
                {
                    // For list-valued stats the row is still created when the list is empty, but
                    // Show is not called on it.
                    if (attribute.ProduceSpeed.Count > 0)
                    {
                        ProduceSpeed_go.GetComponent<BuildAttributeItem>().Show(BuildAttributeItem.AtttibuteType.Time, attribute.ProduceSpeed[0], nextattribute != null ? nextattribute.ProduceSpeed[0] : 0);
                    }
                    ProduceSpeed_go.transform.parent = gridAttributePageRoot.transform;
                    ProduceSpeed_go.transform.localScale = Vector3.one;
                }
            }
            else if (attribute.BuildIndex.BuildType == BuildType.smithery)
            {
                GameObject AttackAddition_go = Instantiate(Resources.Load("UI/BuildPage/attributeitem")) as GameObject;
                if (AttackAddition_go != null)
                {
                    if (attribute.AttackAddition.Count > 0)
                    {
                        AttackAddition_go.GetComponent<BuildAttributeItem>().Show(BuildAttributeItem.AtttibuteType.AttackAddition, attribute.AttackAddition[0], nextattribute != null ? nextattribute.AttackAddition[0] : 0);
                    }
                    AttackAddition_go.transform.parent = gridAttributePageRoot.transform;
                    AttackAddition_go.transform.localScale = Vector3.one;
                }

                GameObject DefenseAddition_go = Instantiate(Resources.Load("UI/BuildPage/attributeitem")) as GameObject;
                if (DefenseAddition_go != null)
                {
                    if (attribute.DefenseAddition.Count > 0)
                    {
                        DefenseAddition_go.GetComponent<BuildAttributeItem>().Show(BuildAttributeItem.AtttibuteType.DefenseAddition, attribute.DefenseAddition[0], nextattribute != null ? nextattribute.DefenseAddition[0] : 0);
                    }
                    DefenseAddition_go.transform.parent = gridAttributePageRoot.transform;
                    DefenseAddition_go.transform.localScale = Vector3.one;
                }
            }
            else if (attribute.BuildIndex.BuildType == BuildType.turret)
            {
                GameObject AttackRange_go = Instantiate(Resources.Load("UI/BuildPage/attributeitem")) as GameObject;
                if (AttackRange_go != null)
                {
                    if (attribute.AttackArea.Count > 0)
                    {
                        AttackRange_go.GetComponent<BuildAttributeItem>().Show(BuildAttributeItem.AtttibuteType.DefenseAttackRange, attribute.AttackArea[0], nextattribute != null ? nextattribute.AttackArea[0] : 0);                        
                    }
                    AttackRange_go.transform.parent = gridAttributePageRoot.transform;
                    AttackRange_go.transform.localScale = Vector3.one;
                }

                GameObject AttackSpeed_go = Instantiate(Resources.Load("UI/BuildPage/attributeitem")) as GameObject;
                if (AttackSpeed_go != null)
                {
                    if (attribute.AttackSpeed.Count > 0)
                    {
                        AttackSpeed_go.GetComponent<BuildAttributeItem>().Show(BuildAttributeItem.AtttibuteType.AttackSpeed, attribute.AttackSpeed[0], nextattribute != null ? nextattribute.AttackSpeed[0] : 0);                        
                    }
                    AttackSpeed_go.transform.parent = gridAttributePageRoot.transform;
                    AttackSpeed_go.transform.localScale = Vector3.one;
                }
            }
        }
        // Lays out the rows created above inside the attribute grid.
        gridAttributePageRoot.GetComponent<UIGrid>().Reposition();


    }

    /// <summary>
    /// Replaces the detail button's handler with one that captures this attribute; each click opens
    /// a new BuildDetailWindow under this panel showing it.
    /// </summary>
    public void RegisterDetailButton(BuildLevelAttribute attr)
    {
		UIEventListener.Get(showDetailButton).onClick = (GameObject go) =>
        {
            GameObject goo = (GameObject)Instantiate(Resources.Load("UI/Main/BuildDetailWindow"));
            if (goo != null)
            {
                goo.transform.parent = transform;
                goo.transform.localScale = Vector3.one;
                goo.transform.localPosition = Vector3.zero;
                goo.GetComponent<BuildDetailWindow>().ShowContent(attr);
            }
        };
    }
    //升级界面信息
    void ShowLevelUpPage(GameObject buildItem)
    {
        // Nothing is drawn without a selection; otherwise the material list and the condition text
        // are both rebuilt for the item.
        if (buildItem == null)
        {
            return;
        }
        BuildLevelAttribute attr = buildItem.GetComponent<BuildItem>().buildAttribute;
        BuildGrowthData growth = buildItem.GetComponent<BuildItem>().growthData;
        ShowMaterial(attr, growth);
        ShowLevelUpContentText(attr, growth);
    }

    /// <summary>
    /// Lists the coin cost and the materials needed for the stage's next level, each showing owned
    /// over needed and a tooltip naming the item and where it drops.
    /// </summary>
    void ShowMaterial(BuildLevelAttribute attr, BuildGrowthData growth)
    {
        // Destroy is deferred to the end of the frame, which is why the grid is repositioned after
        // a short delay instead of right away.
        UISprite[] materialItems = gridLevelupMaterialRoot.GetComponentsInChildren<UISprite>();
        foreach (UISprite item in materialItems)
        {
            Destroy(item.gameObject);
        }

        var index = new FWBuildIndex();
        index.BuildType = attr.BuildIndex.BuildType;
        index.Page = attr.BuildIndex.Page;
        index.StageId = attr.BuildIndex.StageId;
        // Target level is current + 1, capped at MaxLevel only when the current level already
        // exceeds it. At level 5 of max 5 the key asks for level 6, and the list is filled only if
        // BuildingConfig holds that key.
        index.Level = growth.Buildgrowthdata[index.BuildType].data[index.Page].stageLevels[index.StageId] > attr.MaxLevel ? attr.MaxLevel : growth.Buildgrowthdata[index.BuildType].data[index.Page].stageLevels[index.StageId] + 1;

        if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(index))
        {
            var buildLevelConfig = ConfigurationManager.Instance.BuildConfig.BuildingConfig[index].BuildingLevelCondition;
            if (buildLevelConfig != null)
            {
                // The coin label is updated only when the target level's config is found.
                levelupPageFuncButtonCountLabel.GetComponent<UILabel>().text = buildLevelConfig.Coin + string.Empty;
                foreach (var packageBagItem in buildLevelConfig.MaterialNeed)
                {
                    GameObject go = Instantiate(Resources.Load("UI/Main/MaterialItem")) as GameObject;
                    if (go != null)
                    {
                        // Material icons are looked up as Sprite_material_ followed by the item
                        // id.
                        go.GetComponent<UISprite>().spriteName = "Sprite_material_" + packageBagItem.nItemId;
                        PackageBagItem item = PackageAndBuildData.GetInstance().FindBagItemByID(FWItemType.material, packageBagItem.nItemId);
                        // The counter reads owned/needed, with 0 owned when the bag has no such
                        // item; owning 3 of 5 shows 3/5.
                        go.transform.FindChild("PercentLabel").GetComponent<UILabel>().text = (item == null ? 0 : item.nItemCount) + "/" + packageBagItem.nItemCount;
                        // The label turns green only when the owned count reaches the required
                        // count.
                        if ((item == null ? 0 : item.nItemCount) >= packageBagItem.nItemCount)
                        {
                            go.transform.FindChild("PercentLabel").GetComponent<UILabel>().color = Color.green;
                        }
                        go.transform.parent = gridLevelupMaterialRoot.transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.localPosition = Vector3.zero;

                        // The tooltip listener shows the item name as its title, plus the drop
                        // source when the item config gives one.
                        var lisenter = go.AddComponent<RemarkLayerLisenter>();
                        lisenter.Size = new Vector2(76, 76);
                        lisenter.Type = RemarkType.TitleContentValue;
                        lisenter.Position = RemarkPositionType.Up;
                        if (ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(packageBagItem.nItemId))
                        {
                            var itemInfo = ConfigurationManager.Instance.ItemConfig.DicItemConfig[packageBagItem.nItemId];
                            lisenter.Title = itemInfo.strItemName;
                            // A drop value of "0" means no source text, so the tooltip keeps just
                            // the title.
                            if (itemInfo.drop != "0")
                            {
                                var drop = itemInfo.drop;
                                foreach (var item1 in ConfigurationManager.Instance.TeamModeConfig.config)
                                { 
                                    if (drop.Contains(item1.Key)) { 
                                        // Every TeamModeConfig key found in the drop text is
                                        // replaced with an NGUI url link to its Entrance,
                                        // underlined with its Description. Matching is plain
                                        // substring replacement, applied in the config's
                                        // enumeration order.
                                        drop = drop.Replace(item1.Key, "[url=" + item1.Value.Entrance + "][u]" + item1.Value.Description + "[/u][/url]");
                                    }                                           
                                }
                                lisenter.Content = "来源";
                                lisenter.value = drop;
                                // Each time the tooltip is shown, a click handler is added to its
                                // label that reads the link under the last touch position.
                                lisenter.showCallBack += (GameObject remarkGo) =>
                                {
                                    var contentLabel = remarkGo.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
                                    UIEventListener.Get(contentLabel.gameObject).onClick += (GameObject go1) =>
                                    {
                                        string url = contentLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
                                        if (url != null) { 
                                            // Link values 1, 2 and 3 open the PvP panel in its
                                            // 1v1, 2v2 shop and 1vN states; any other value does
                                            // nothing.
                                            switch (url) {
                                                case "1":
                                                    Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP, PvPPanelState.STATE_1V1);
                                                    break;
                                                case "2":
                                                    Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP, PvPPanelState.STATE_2V2_SHOP);
                                                    break;
                                                case "3":
                                                    Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP, PvPPanelState.STATE_1VN);
                                                    break;
                                            }
                                        }
                                        
                                    };
                                };
                                   
                            }
                        }

                        
                    }
                }

                // Waits 0.05 seconds so that the deferred destruction of old material items has
                // happened before the grid lays out the new ones.
                CallLaterMono.instance.delayCall(new Action(() =>
                {
                    gridLevelupMaterialRoot.GetComponent<UIGrid>().Reposition();
                }), 0.05f);
            }
        }
    }

    /// <summary>
    /// Writes the requirement text for the next level, sets the button to unlock or level up, and
    /// wires the button to check conditions at click time.
    /// </summary>
    void ShowLevelUpContentText(BuildLevelAttribute attr, BuildGrowthData growth)
    {
        FWBuildIndex index = new FWBuildIndex();
        index.BuildType = attr.BuildIndex.BuildType;
        index.Page = attr.BuildIndex.Page;
        index.StageId = attr.BuildIndex.StageId;
        // Same target level rule as ShowMaterial: current + 1, or MaxLevel when the current level
        // is already above it.
        index.Level = growth.Buildgrowthdata[index.BuildType].data[index.Page].stageLevels[index.StageId] > attr.MaxLevel ? attr.MaxLevel : growth.Buildgrowthdata[index.BuildType].data[index.Page].stageLevels[index.StageId] + 1;

        string labelString = string.Empty;
        bool locked = false;

        // True while the stored level is below MaxLevel; for example level 2 of max 5 gives target
        // 3 and 2 < 5. At level 5 the target is 6, 5 < 5 fails, and the button is hidden.
        if ((index.Level - 1) < attr.MaxLevel)
        {
            levelupPageFuncButton.SetActive(true);
            FWBuildingLevelCondition buildLevelConfig = ConfigurationManager.Instance.BuildConfig.BuildingConfig[index].BuildingLevelCondition;
            // A stored level of 0 or less is treated as locked, which switches the text, the
            // button sprite and the request sent on click.
            locked = growth.Buildgrowthdata[index.BuildType].data[index.Page].stageLevels[index.StageId] <= 0;

            // A zero PvP or PvE level in the config means no such requirement, so that part of the
            // text is left out.
            if (buildLevelConfig.PvpLevel != 0)
            {
                labelString += "达到多人模式 等级：" + Utils.getPvPLadderLevelNameByLevel(buildLevelConfig.PvpLevel);
            }
            if (buildLevelConfig.PveLevel != 0)
            {
                labelString += "通关单人模式 关卡：" + buildLevelConfig.PveLevel;
            }
            if (locked)
                labelString += "可解锁";
            else
                labelString += "可升级";

            levelupPageFuncButtonTextSprite.GetComponent<UISprite>().spriteName = locked ? "Lable_Build_Unlock" : "Lable_Build_LevelUp";
        }
        else
        {

            levelupPageFuncButton.SetActive(false);
            labelString += "恭喜领主，该建筑已满级！";
        }

        // The handler captures attr, index and locked from this call, but looks up progress with
        // the selection current at click time.
        UIEventListener.Get(levelupPageFuncButton).onClick = (GameObject go) =>
        {
            Dictionary<FWBuildIndex, Dictionary<string, object>> dicData = GetBuildProgress(PackageAndBuildData.GetInstance().buildGrowthData, PackageAndBuildData.GetInstance().PackageData);

            // Progress entries are keyed by the level-1 config key, so the lookup uses level 1
            // whatever the stored level is.
            var curIndex = new FWBuildIndex();
            curIndex.BuildType = CurrentToggleBuildItem.GetComponent<BuildItem>().buildAttribute.BuildIndex.BuildType;
            curIndex.Page = CurrentToggleBuildItem.GetComponent<BuildItem>().buildAttribute.BuildIndex.Page;
            curIndex.StageId = CurrentToggleBuildItem.GetComponent<BuildItem>().buildAttribute.BuildIndex.StageId;
            curIndex.Level = 1;
            // No entry means one of the following: a prerequisite is below its max, the stage is
            // already at max or has no growth record, or the next level has no config. Each of
            // these shows the error tip.
            if (dicData != null && dicData.ContainsKey(curIndex))
            {
                 // A can entry exists only when no coin, level or material shortfall was found;
                 // its value, unlock or levelup, picks the effect and sound.
                 if (dicData[curIndex].ContainsKey("can"))
                {
                    GameObject upgradeEffect = null;
                    if (dicData[curIndex]["can"].ToString() == "levelup")
                    {
                        upgradeEffect = (GameObject)Instantiate(Resources.Load("UI/FX/buildLevelup_animation"));
                        AudioController.Play("UIBuildUpgrade");
                    }
                    else if (dicData[curIndex]["can"].ToString() == "unlock")
                    {
                        upgradeEffect = (GameObject)Instantiate(Resources.Load("UI/FX/buildUnlock_animation"));
                        AudioController.Play("UIBuildUnlock");

                    }
                    if (upgradeEffect != null && CurrentToggleBuildItem != null)
                    {
                        upgradeEffect.transform.parent = CurrentToggleBuildItem.transform;
                        upgradeEffect.transform.localPosition = Vector3.zero;
                        upgradeEffect.transform.localScale = Vector3.one;
                        // isMax is set when this step reaches the maximum: with max 5, a stored
                        // level of 4 or more.
                        upgradeEffect.GetComponent<BuildLevelupUIFx>().isMax = growth.Buildgrowthdata[index.BuildType].data[index.Page].stageLevels[index.StageId] >= attr.MaxLevel - 1 ? true : false;

                        // The button's collider stays off until the effect finishes, so the
                        // request cannot be sent twice.
                        if (levelupPageFuncButton.collider != null)
                        {
                            levelupPageFuncButton.collider.enabled = false;
                        }
                        upgradeEffect.GetComponent<BuildLevelupUIFx>().callback = () =>
                            {
                                if (levelupPageFuncButton.collider != null)
                                {
                                    levelupPageFuncButton.collider.enabled = true;
                                }
                                // The request goes out only from the effect callback, so no
                                // request is sent when the effect prefab fails to load.
                                Messenger.Broadcast(locked ? FWEventType.U2G_RequestBuildUnlock : FWEventType.U2G_RequestBuildUpgrade, attr);
                            };
                    }
                }
                else
                {
                    // Only one shortfall window is shown at a time, recognised by its fixed name.
                    if (GameObject.Find("BuildActionLess_window") == null)
                    {
                        //未通过关卡
                        if (dicData[curIndex].ContainsKey("pvelevel"))
                        {
                            // Values have the form current#need, so 12#20 gives current 12 and
                            // need 20. Shortfalls are shown in the order PvE level, materials,
                            // coin; a shortfall that is only the PvP level opens no window.
                            var tmpInfo = dicData[curIndex]["pvelevel"].ToString().Split('#');
                            GameObject go1 = (GameObject)Instantiate(Resources.Load("UI/BuildPage/lesscondition/BuildActionLess_level"));
                            Dictionary<string, int> levelInfo = new Dictionary<string, int>();
                            if (tmpInfo.Length > 1)
                            {
                                levelInfo.Add("current", PVETools.TryParseInt(tmpInfo[0]));
                                levelInfo.Add("need", PVETools.TryParseInt(tmpInfo[1]));
                                if (go1 != null)
                                {
                                    go1.name = "BuildActionLess_window";
                                    go1.transform.parent = transform;
                                    go1.transform.localPosition = Vector3.one;
                                    go1.transform.localScale = Vector3.one;
                                    go1.GetComponent<BuildActionLess>().Show(levelInfo);
                                }
                            }
                        } 
                        //还缺少材料
                        else if (dicData[curIndex].ContainsKey("material"))
                        {
                            GameObject go1 = (GameObject)Instantiate(Resources.Load("UI/BuildPage/lesscondition/BuildActionLess_materal"));
                            if (go1 != null)
                            {
                                go1.name = "BuildActionLess_window";
                                go1.transform.parent = transform;
                                go1.transform.localPosition = Vector3.one;
                                go1.transform.localScale = Vector3.one;
                                go1.GetComponent<BuildActionLess>().Show(dicData[curIndex]["material"]);
                            }
                            
                        }
                        //还缺少金币
                        else if (dicData[curIndex].ContainsKey("coin"))
                        {
                            // The coin shortfall uses the same current#need form, owned coins
                            // first.
                            var tmpInfo = dicData[curIndex]["coin"].ToString().Split('#');
                            GameObject go1 = (GameObject)Instantiate(Resources.Load("UI/BuildPage/lesscondition/BuildActionLess_coin"));

                            Dictionary<string, int> levelInfo = new Dictionary<string, int>();
                            if (tmpInfo.Length > 1)
                            {
                                levelInfo.Add("current", PVETools.TryParseInt(tmpInfo[0]));
                                levelInfo.Add("need", PVETools.TryParseInt(tmpInfo[1]));
                                if (go1 != null)
                                {
                                    go1.name = "BuildActionLess_window";
                                    go1.transform.parent = transform;
                                    go1.transform.localPosition = Vector3.one;
                                    go1.transform.localScale = Vector3.one;
                                    go1.GetComponent<BuildActionLess>().Show(levelInfo);
                                }
                            }
                        }     
                    }
                }
            }
            else
            {
                TipsLayer.showError("请将前一建筑升至满级!", this.gameObject, false);
            }
        };
        levelupPageContentLabel.GetComponent<UILabel>().text = labelString;
    }

    public void ShowBuildPage(BuildType buildType)
    {

    }

    /// <summary>
    /// Called once, one second after Start: if the selected stage is at max, has a follow-up stage,
    /// and any barracks stage can be unlocked or upgraded, the first follow-up stage's item is
    /// selected.
    /// </summary>
    public void ShowPveLoseGuide()
    {
        if (CurrentToggleBuildItem != null)
        {
            BuildItem tmpBuild = CurrentToggleBuildItem.GetComponent<BuildItem>();
            if (tmpBuild != null && PackageAndBuildData.GetInstance().buildGrowthData != null)
            {
                // Reads the stored level with indexers, so the growth data must contain the
                // selected stage.
                var level = PackageAndBuildData.GetInstance().buildGrowthData.Buildgrowthdata[tmpBuild.buildAttribute.BuildIndex.BuildType].data[tmpBuild.buildAttribute.BuildIndex.Page].stageLevels[tmpBuild.buildAttribute.BuildIndex.StageId];
                var maxLevel = tmpBuild.buildAttribute.MaxLevel;
                if (level >= maxLevel && tmpBuild.buildAttribute.NextIds.Count > 0 && GetAnyCanOperation(BuildType.barracks))
                {
                    // Builds the type_page_stageId name that InitOnePage gives items;
                    // GameObject.Find only sees active objects, so an item on a hidden page is not
                    // selected.
                    var path = tmpBuild.buildAttribute.BuildIndex.BuildType + "_" + tmpBuild.buildAttribute.BuildIndex.Page + "_" + tmpBuild.buildAttribute.NextIds[0];
                    if (GameObject.Find(path) != null)
                    {
                        
                        CurrentToggleBuildItem = GameObject.Find(path);
                    }
                }
            }
        }
    }   

    /// <summary>
    /// Maps the level-1 key of each stage whose prerequisites are all at max and which is below its
    /// own max to BuildState's result: either shortfall entries or a single can entry. An empty map
    /// is returned when either argument is null.
    /// </summary>
    public static Dictionary<FWBuildIndex, Dictionary<string, object>> GetBuildProgress(BuildGrowthData growthData, UIPackageBag bagData)
    {
        Dictionary<FWBuildIndex, Dictionary<string, object>> dicData = new Dictionary<FWBuildIndex, Dictionary<string, object>>();
        if (growthData == null || bagData == null)
        {
            return dicData;
        }

        // Only entries of level 1 or lower are checked, so each stage is visited once.
        Dictionary<FWBuildIndex, BuildLevelAttribute> buildInfo = ConfigurationManager.Instance.BuildConfig.BuildingConfig;
        foreach (KeyValuePair<FWBuildIndex, BuildLevelAttribute> item in buildInfo)
        {
            var itemIndex = item.Key;
            if (itemIndex.Level > 1)
            {
                continue;
            }
            // Stages with no prerequisites get stage 0 added to their PreIds. This changes the
            // shared config object, so the list stays non-empty on later calls.
            if (item.Value.PreIds.Count == 0)
            {
                item.Value.PreIds.Add(0);
            }
            // Cleared by any prerequisite whose stored level differs from its max; the stage's
            // entry is then removed after the loop.
            bool canSelected = true;
            foreach (int stageID in item.Value.PreIds)
            {
                var index = new FWBuildIndex();
                index.BuildType = item.Value.BuildIndex.BuildType;
                index.Page = item.Value.BuildIndex.Page;
                index.StageId = stageID;
                index.Level = 1;
                // A prerequisite without a level-1 config counts as having max level 0.
                int maxvalue = 0;
                if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(index))
                {
                    maxvalue = ConfigurationManager.Instance.BuildConfig.BuildingConfig[index].MaxLevel;
                }

                // A prerequisite with no growth record counts as maxed and does not block the
                // stage.
                bool preBuildMax = true;
                if (growthData.Buildgrowthdata.ContainsKey(index.BuildType) && growthData.Buildgrowthdata[index.BuildType].data.ContainsKey(index.Page) && growthData.Buildgrowthdata[index.BuildType].data[index.Page].stageLevels.ContainsKey(index.StageId))
                {
                    preBuildMax = growthData.Buildgrowthdata[index.BuildType].data[index.Page].stageLevels[index.StageId] == maxvalue;
                    if (!preBuildMax)
                    {
                        canSelected = false;
                    }
                }

                var currentIndex = item.Value.BuildIndex;
                // The entry is added at most once: on the first prerequisite that passes, for a
                // recorded stage below its max. For example, with PreIds 1 and 2 where only stage
                // 1 is maxed, stage 1 adds the entry and stage 2 clears canSelected, so it is
                // removed below.
                if (growthData.Buildgrowthdata.ContainsKey(currentIndex.BuildType) && growthData.Buildgrowthdata[currentIndex.BuildType].data.ContainsKey(currentIndex.Page) && growthData.Buildgrowthdata[currentIndex.BuildType].data[currentIndex.Page].stageLevels.ContainsKey(currentIndex.StageId) && growthData.Buildgrowthdata[currentIndex.BuildType].data[currentIndex.Page].stageLevels[currentIndex.StageId] < item.Value.MaxLevel && preBuildMax)
                {
                    var checkIndex = new FWBuildIndex();
                    checkIndex.BuildType = item.Value.BuildIndex.BuildType;
                    checkIndex.Page = item.Value.BuildIndex.Page;
                    checkIndex.StageId = item.Value.BuildIndex.StageId;
                    // The conditions checked are those of the level after the stored one, and that
                    // level must exist in the config.
                    checkIndex.Level = growthData.Buildgrowthdata[currentIndex.BuildType].data[currentIndex.Page].stageLevels[currentIndex.StageId] + 1;
                    if (ConfigurationManager.Instance.BuildConfig.BuildingConfig.ContainsKey(checkIndex))
                    {
                        var buildInfoData = BuildState(item.Value, growthData, checkIndex);
                        if (!dicData.ContainsKey(item.Key))
                        {
                            dicData.Add(item.Key, buildInfoData);
                        }
                    }
                }
            }

            // Requires every prerequisite to be at max, not just one.
            if (!canSelected)
            {
                if (dicData.ContainsKey(item.Key))
                {
                    var info = dicData[item.Key];
                    if (info.ContainsKey("can"))
                    {
                        info.Remove("can");
                    }
                    dicData.Remove(item.Key);
                }
            }
        }
        return dicData;
    }

    /// <summary>
    /// Collects what blocks reaching the level given by index: coin, PvE level and PvP level as
    /// current#need, plus materials as item id mapped to owned#need. Only when nothing is missing
    /// does it add can.
    /// </summary>
    static Dictionary<string, object> BuildState(BuildLevelAttribute attribute, BuildGrowthData growthData, FWBuildIndex index)
    {
        Dictionary<string, object> buildInfo = new Dictionary<string, object>();
        // index is the target-level key, while attribute is the stage's level-1 config and is used
        // only to find its stored level.
        FWBuildingLevelCondition buildLevelConfig = ConfigurationManager.Instance.BuildConfig.BuildingConfig[index].BuildingLevelCondition;
        
        //需要金币
        if (buildLevelConfig.Coin > FWUserManager.GetInstance().GetUserData().coin)
        {
            // For example, 300 coins against a cost of 500 gives coin = 300#500.
            buildInfo.Add("coin", FWUserManager.GetInstance().GetUserData().coin + "#" + buildLevelConfig.Coin);
        }       
        if (buildLevelConfig.PveLevel != 0 && buildLevelConfig.PveLevel > FWUserManager.GetInstance().GetUserData().pveLevelProgress)
        {
            buildInfo.Add("pvelevel", FWUserManager.GetInstance().GetUserData().pveLevelProgress + "#" + buildLevelConfig.PveLevel);
        }
        if (buildLevelConfig.PvpLevel != 0 && buildLevelConfig.PvpLevel > FWUserManager.GetInstance().GetUserData().ladder_level)
        {
            buildInfo.Add("pvplevel", FWUserManager.GetInstance().GetUserData().ladder_level + "#" + buildLevelConfig.PvpLevel);
        }

        // Materials are counted from the bag cached in PackageAndBuildData; a repeated item id in
        // MaterialNeed would make Add throw.
        var dicMaterical = new Dictionary<int, string>();
        foreach (var packageBagItem in buildLevelConfig.MaterialNeed)
        {
            PackageBagItem item = PackageAndBuildData.GetInstance().FindBagItemByID(FWItemType.material, packageBagItem.nItemId);
            if (item != null)
            {
                if (packageBagItem.nItemCount > item.nItemCount)
                {
                    dicMaterical.Add(packageBagItem.nItemId, item.nItemCount + "#" + packageBagItem.nItemCount);
                }
            }
            else
            {
                // A material absent from the bag counts as 0 owned.
                dicMaterical.Add(packageBagItem.nItemId, 0 + "#" + packageBagItem.nItemCount);
            }
        }

        if (dicMaterical.Keys.Count > 0)
        {
            buildInfo.Add("material", dicMaterical);
        }

        // can is added only when no other key was added, so its presence means every condition is
        // met.
        if (buildInfo.Keys.Count == 0)
        {
            // A stored level of 0 marks the stage as locked, so the action is unlock; otherwise it
            // is levelup.
            buildInfo.Add("can", growthData.Buildgrowthdata[attribute.BuildIndex.BuildType].data[attribute.BuildIndex.Page].stageLevels[attribute.BuildIndex.StageId] == 0 ? "unlock" : "levelup");
        }
        return buildInfo;
    }

    /// <summary>
    /// Reports whether any stage can be unlocked or upgraded right now, using the cached growth and
    /// bag data, optionally limited to one BuildType.
    /// </summary>
    public static bool GetAnyCanOperation(BuildType? buildtype = null)
    {
        var geneData = GetBuildProgress(PackageAndBuildData.GetInstance().buildGrowthData, PackageAndBuildData.GetInstance().PackageData);
        // With no type every entry is considered; with a type, only entries of that type that also
        // hold can count.
        return buildtype == null ? (geneData != null && geneData.Any(item => { return item.Value.ContainsKey("can"); })) : (geneData != null && geneData.Any(item => { return item.Key.BuildType == buildtype && item.Value.ContainsKey("can"); }));
    }
}
