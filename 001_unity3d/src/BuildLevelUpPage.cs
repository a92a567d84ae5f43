/*
 * Shows the cost and requirements for upgrading or unlocking the selected building, and runs the
 * upgrade. InitLevelUpPage records the sender slot and clears the old material icons. For a
 * max-level slot it reuses the cached bag at once; otherwise it broadcasts U2G_RequestBag and
 * shows a loading sprite. The reply reaches GetBagData through G2U_RespondBag while the page is
 * enabled. GetBagData looks up the next level's config and lets CheckCanPress and InitMaterialItem
 * clear CanPressButton for any unmet coin, PvE, PvP or material need. It then turns the result
 * into a LevelStatus for RefreshLevelUpPage. The function button plays an effect whose callback
 * broadcasts that status and, half a second later, requests the building change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildLevelUpPage : MonoBehaviour
{
    // FuncButton
    public GameObject FuncButton;
    /// <summary>
    /// Holds the last bag received. Material lookups read the shared copy in PackageAndBuildData,
    /// not this field.
    /// </summary>
    private UIPackageBag _PackageData = new UIPackageBag();
    // FuncButton Label
    public GameObject ButtonLabel;
    public GameObject ButtonSprite;
    // MaskSprite
    public GameObject MaskSprite;
    public GameObject loadingSprite;
    public GameObject notifySprite;
    // Price Label
    public GameObject PriceLabel;
    public GameObject PveORPvpLabel;
    public GameObject LevelLabel;
    /// <summary>
    /// The building whose next level is shown. InitLevelUpPage sets it on the non-max path, and
    /// GetBagData and Change read it.
    /// </summary>
    public BuildData _CurrentBuild = new BuildData();
    public BuildType _currentbuildType;
    private BuildConfig _BuildConfigData = new BuildConfig();
    /// <summary>
    /// The slot that opened the page. CheckCanPress reads its BuildInfoPage and PlayFx parents the
    /// effect under it, so it must be set before either runs.
    /// </summary>
    public GameObject currentselectObj;
    /// <summary>
    /// Sets the button sprite and mask, and decides which effect PlayFx plays.
    /// </summary>
    public LevelStatus _CurrentStatus = LevelStatus.CanLevelUp;

    /// <summary>
    /// Reset to true on each bag reply and only cleared by the checks that follow, so a single
    /// unmet requirement is enough to block the button.
    /// </summary>
    protected bool CanPressButton = true;
    // Use this for initialization
    private void Start()
    {
        OnButtonRegister();
        // GetBagData reads this config, so it expects Start to have run before the first bag
        // reply.
        _BuildConfigData = ConfigurationManager.Instance.GetConfigurationInfo<BuildConfig>(FWConfigurationType.BuildingConfig, true);

    }

    private void OnEnable()
    {
        // Listens only while the page is enabled, so a reply that arrives while the page is
        // disabled is not received.
        Messenger.AddListener<UIPackageBag>(FWEventType.G2U_RespondBag, this.GetBagData);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<UIPackageBag>(FWEventType.G2U_RespondBag, this.GetBagData);
    }


    /// <summary>
    /// Runs on each bag reply, and also directly from InitLevelUpPage for max-level slots. It
    /// rebuilds the whole page from the bag and the next level's config.
    /// </summary>
    private void GetBagData(UIPackageBag bag)
    {
        if (bag == null||_CurrentBuild == null)
        {
            return;
        }
        loadingSprite.SetActive(false);
        FuncButton.SetActive(false);
        PveORPvpLabel.SetActive(true);
        CanPressButton = true;
        FWBuildIndex index = new FWBuildIndex();
        BuildLevelAttribute data = new BuildLevelAttribute();
        // Stored before the checks, because InitMaterialItem counts owned materials through this
        // shared instance rather than the bag parameter.
        PackageAndBuildData.GetInstance().PackageData = bag;
        _PackageData = bag;
        switch (_currentbuildType)
        {
            case BuildType.barracks:
                index.StageId = (int)this._CurrentBuild.Type;
                // Looks up the next level: a barracks at level 3 reads key (type, 4), while turret
                // and smithery use stage 1. Without a matching key, no materials are drawn and
                // data keeps its default-constructed values for the checks below.
                index.Level = this._CurrentBuild.nBuildLevel + 1;
                if (_BuildConfigData.CampAttributeData.ContainsKey(index))
                {
                    // Removes the old material icons before CheckCanPress lays out the new ones.
                    ClearMaterialList();
                    data = this._BuildConfigData.CampAttributeData[index];
                    CheckCanPress(data);
                }
                break;
            case BuildType.turret:
                index.StageId = 1;
                index.Level = this._CurrentBuild.nBuildLevel + 1;
                if (_BuildConfigData.TowerAttributeData.ContainsKey(index))
                {
                    ClearMaterialList();
                    data = this._BuildConfigData.TowerAttributeData[index];
                    CheckCanPress(data);
                }
                break;
            case BuildType.smithery:
                index.StageId = 1;
                index.Level = this._CurrentBuild.nBuildLevel + 1;
                if (_BuildConfigData.SmithyAttributeData.ContainsKey(index))
                {
                    ClearMaterialList();
                    data = this._BuildConfigData.SmithyAttributeData[index];
                    CheckCanPress(data);
                }
                break;
        }

        // Hides the level label in every outcome.
        LevelLabel.transform.localScale = Vector3.zero;
        // At the cap, this hides the button, replaces any requirement text with the max-level text
        // and removes the material icons. InitMaterialItem names those icons 0 to 2 after their
        // index.
        if ((int)data.BuildLevel == (int)data.MaxLevel)
        {
            FuncButton.SetActive(false);
            PveORPvpLabel.GetComponent<UILabel>().text = "恭喜指挥官，该建筑已满级！";
            notifySprite.transform.localScale=Vector3.zero;
            if (transform.FindChild("2") != null)
            {
                Destroy(transform.FindChild("2").gameObject);
            }
            if (transform.FindChild("1") != null)
            {
                Destroy(transform.FindChild("1").gameObject);
            }
            if (transform.FindChild("0") != null)
            {
                Destroy(transform.FindChild("0").gameObject);
            }
            CanPressButton = false;
        }
        else
        {
            FuncButton.SetActive(true);
        }
        // The numeric casts pick LevelStatus values by enum order. One pair applies when the
        // build's status is 0 and another otherwise, and CanPressButton chooses within each pair.
        _CurrentStatus = LevelStatus.NoLevelUp;
        if ((int)_CurrentBuild.Status == 0)//未解锁
        {
            _CurrentStatus = (LevelStatus)(CanPressButton ? 1 : 0);
        }
        else//已解锁
        {
            _CurrentStatus = (LevelStatus)(CanPressButton ? 2 : 3);
        }
        // Checked after the status is picked, so reaching the cap overrides whatever
        // CanPressButton chose.
        if ((int)data.BuildLevel >= (int)data.MaxLevel)
        {
            _CurrentStatus = LevelStatus.NoLevelUp;
        }
        RefreshLevelUpPage(_CurrentStatus);
    }

    /// <summary>
    /// Only ever clears CanPressButton, so the caller must reset it first. When both PvE and PvP
    /// levels are required, both are checked, but the PvP text overwrites the PvE text.
    /// </summary>
    private void CheckCanPress(BuildLevelAttribute buildAttribute)
    {
        // Show Coin needed
        PriceLabel.GetComponent<UILabel>().text = buildAttribute.BuildingLevelCondition.Coin.ToString();
        FWUIUserData user_data = FWUserManager.GetInstance().GetUserData();
        // The comparison is strict, so having exactly the required coins passes.
        if (user_data.coin < buildAttribute.BuildingLevelCondition.Coin)
        {
            CanPressButton = false;
        }
        if (buildAttribute.BuildingLevelCondition.PvpLevel != 0 || buildAttribute.BuildingLevelCondition.PveLevel != 0)
        {
            
            if (buildAttribute.BuildingLevelCondition.PveLevel != 0)
            {
                if (user_data.pveLevelProgress < buildAttribute.BuildingLevelCondition.PveLevel)
                {
                    CanPressButton = false;
                }
                // The suffix depends on whether this config's BuildLevel is at least 1.
                PveORPvpLabel.GetComponent<UILabel>().text = "通关[FDCB01]单人模式：关卡 " + buildAttribute.BuildingLevelCondition.PveLevel + "[-]"
                                                             + ((buildAttribute.BuildLevel >= 1) ? "可解锁" : "可升级");
                notifySprite.transform.localScale = Vector3.one;
            }
            if (buildAttribute.BuildingLevelCondition.PvpLevel != 0)
            {
                if (user_data.ladder_level < buildAttribute.BuildingLevelCondition.PvpLevel)
                {
                    CanPressButton = false;
                }
                PveORPvpLabel.GetComponent<UILabel>().text = "达到[FDCB01]多人模式：等级 " + Utils.getPvPLadderLevelNameByLevel(buildAttribute.BuildingLevelCondition.PvpLevel) + "[-]"
                                                             + ((buildAttribute.BuildLevel >= 1) ? "可解锁" : "可升级");
                notifySprite.transform.localScale = Vector3.one;
            }
            
        }
        else
        {
            notifySprite.transform.localScale = Vector3.zero;
            PveORPvpLabel.GetComponent<UILabel>().text = string.Empty;

        }

        // Show Materials Needed
        if (buildAttribute.BuildingLevelCondition.MaterialNeed.Count != 0 && !currentselectObj.GetComponent<BuildInfoPage>().isMaxLevel)
        {
            // Init
            for (int i = 0; i < buildAttribute.BuildingLevelCondition.MaterialNeed.Count; i++)
            {
                // Each item is placed by its index within the total count, and each one clears
                // CanPressButton when stock is short. Material icons are skipped for slots marked
                // as max level.
                InitMaterialItem(buildAttribute.BuildingLevelCondition.MaterialNeed[i], buildAttribute.BuildingLevelCondition.MaterialNeed.Count, i);
            }
        }
    }

    #region Public Init Function

    // Init LevelUpPage
    public void InitLevelUpPage(BuildData build, BuildType type, GameObject sender)
    {
        // Stored first, because CheckCanPress and PlayFx read it later.
        currentselectObj = sender;
        if (sender != null)
        {
            BuildInfoPage buildPage = sender.GetComponent<BuildInfoPage>();
            // A max-level slot needs no fresh bag. The cached bag is replayed through GetBagData,
            // then the max-level text and hidden button are forced regardless of what GetBagData
            // showed.
            if (buildPage != null && buildPage.isMaxLevel)
            {
                GetBagData(PackageAndBuildData.GetInstance().PackageData);
                loadingSprite.SetActive(false);
                FuncButton.SetActive(false);
                PveORPvpLabel.SetActive(true);
                PveORPvpLabel.GetComponent<UILabel>().text = "恭喜指挥官，该建筑已满级！";
                notifySprite.transform.localScale = Vector3.zero;
            }
            else
            {
                // Request BagData
                Messenger.Broadcast(FWEventType.U2G_RequestBag);
                // A null build returns here, before the old material icons below are removed.
                if (build == null)
                {
                    return;
                }
                _currentbuildType = type;
                _CurrentBuild = build;
                // Switch Load
                loadingSprite.SetActive(true);
                FuncButton.SetActive(false);
                PveORPvpLabel.SetActive(false);
            }
        }
        // DestroyImmediate removes the old icons at once, so a FindChild for 0, 1 or 2 in the same
        // frame no longer finds them. Destroy would wait until the end of the frame.
        if (transform.FindChild("2") != null)
        {
            DestroyImmediate(transform.FindChild("2").gameObject);
        }
        if (transform.FindChild("1") != null)
        {
            DestroyImmediate(transform.FindChild("1").gameObject);
        }
        if (transform.FindChild("0") != null)
        {
            DestroyImmediate(transform.FindChild("0").gameObject);
        }
    }
    /// <summary>
    /// Creates one material icon as a child named after its index and tagged so ClearMaterialList
    /// can find it. The icon carries a tooltip listing where the item drops and a have/need label.
    /// </summary>
    private void InitMaterialItem(PackageBagItem materialItem, int count, int index)
    {
        GameObject tempgo = (GameObject)Instantiate(Resources.Load("UI/main/MaterialItem"));
        tempgo.transform.parent = transform;
        tempgo.name = index.ToString();
        // Handles layouts for up to three items at y 60: one at x 0, two at -50 and 50, and three
        // at -100, 0 and 100. Any other count keeps the position left by parenting.
        if (count == 1)
        {
            tempgo.transform.localPosition = new Vector3(0f, 60f, 0f);
        }
        if (count == 2)
        {
            if (index == 0)
            {
                tempgo.transform.localPosition = new Vector3(-50f, 60f, 0f);
            }
            else if (index == 1)
            {
                tempgo.transform.localPosition = new Vector3(50f, 60f, 0f);
            }
        }
        if (count == 3)
        {
            if (index == 0)
            {
                tempgo.transform.localPosition = new Vector3(-100f, 60f, 0f);
            }
            else if (index == 1)
            {
                tempgo.transform.localPosition = new Vector3(0f, 60f, 0f);
            }
            else if (index == 2)
            {
                tempgo.transform.localPosition = new Vector3(100f, 60f, 0f);
            }
        }

        tempgo.transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject percent;
        percent = tempgo.transform.FindChild("PercentLabel").gameObject;
        tempgo.GetComponent<UISprite>().spriteName = "Sprite_material_" + materialItem.nItemId;
        tempgo.tag = "UI_ItemPageItem";

        // The owned count comes from the shared bag that GetBagData stored, and a missing entry
        // counts as zero owned.
        PackageBagItem materialtemp = PackageAndBuildData.GetInstance().FindBagItemByID(FWItemType.material, materialItem.nItemId);
        RemarkLayerLisenter remark = tempgo.AddComponent<RemarkLayerLisenter>();
        remark.Size = new Vector2(76f, 76f);
        remark.Type = RemarkType.TitleContentValue;
        remark.Position = RemarkPositionType.Up;
        // Without an item config entry, the tooltip gets no title or source text.
        if (ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(materialItem.nItemId))
        {
            ItemInfo temp = ConfigurationManager.Instance.ItemConfig.DicItemConfig[materialItem.nItemId];
            remark.Title = temp.strItemName;
            // A drop value of "0" gives no source text. Otherwise, every TeamModeConfig key found
            // in the text becomes a clickable link.
            if (temp.drop != "0")
            {
                string dropText = temp.drop;
                List<string> marks = new List<string>();
                List<string> links = new List<string>();
                foreach (KeyValuePair<string, TeamModeConfig.TeamMode> item in ConfigurationManager.Instance.TeamModeConfig.config)
                {
                    if (dropText.Contains(item.Key))
                    {
                        // Keys are first swapped for placeholders in a local copy, so the shared
                        // ItemInfo from config keeps its text and inserted links are not matched again.
                        string mark = "\u0001" + new string('\u0003', marks.Count + 1) + "\u0002";
                        dropText = dropText.Replace(item.Key, mark);
                        marks.Add(mark);
                        links.Add("[url=" + item.Value.Entrance + "][u]" + item.Value.Description + "[/u][/url]");
                    }
                }
                // Marks are swapped back in insertion order, each paired with the link built for
                // the same key.
                for (int m = 0; m < marks.Count; m++)
                {
                    dropText = dropText.Replace(marks[m], links[m]);
                }
                remark.Content = "来源";
                remark.value = dropText;
                // Hooked when the tooltip shows. Clicks on its Label resolve the url under the
                // pointer, and Entrance values 1, 2 and 3 open the PvP panel in the 1v1, 2v2 shop
                // or 1vN state.
                remark.showCallBack += (GameObject go) =>
                {
                    UILabel content = go.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
                    UIEventListener.Get(content.gameObject).onClick += (GameObject go1)=>{
                        string url = content.GetUrlAtPosition(UICamera.lastWorldPosition);
                        Debug.Log("----------------------------------------" + url);
                        if(url != null) {
                            if(url == "1") {
                                Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP, PvPPanelState.STATE_1V1);
                            } else if(url == "2") {
                                Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP, PvPPanelState.STATE_2V2_SHOP);
                            } else if(url == "3") {
                                Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP, PvPPanelState.STATE_1VN);
                            }
                        }
                    };
                };
            }
        }
        int materialCount = 0;
        if (materialtemp != null)
        {
            materialCount = materialtemp.nItemCount;
        }
        // Shows owned over needed. For example, owning 3 of 5 gives 3/5 in the default colour and
        // blocks the button, while owning 5 or more turns the label green.
        percent.GetComponent<UILabel>().text = materialCount + "/" + materialItem.nItemCount;
        if (materialCount >= materialItem.nItemCount)
        {
            percent.GetComponent<UILabel>().color = Color.green;
        }
        if (materialItem.nItemCount > materialCount)
        {
            CanPressButton = false;
        }
    }

    #endregion

    #region Switch Page Function

    // Switch LevelUp Page  Action
    public void RefreshLevelUpPage(LevelStatus status)
    {
        // Public, so callers can force a state. It only swaps the label sprite and the mask and
        // does not touch CanPressButton.
        _CurrentStatus = status;
        // Locked and NoLevelUp show MaskSprite over the button. The two unlock states share one
        // label sprite and the two level-up states share the other.
        switch (status)
        {
            case LevelStatus.Locked:
                ButtonLabel.GetComponent<UISprite>().spriteName = "Lable_Build_Unlock";
                MaskSprite.SetActive(true);
                break;
            case LevelStatus.CanUnLocked:
                ButtonLabel.GetComponent<UISprite>().spriteName = "Lable_Build_Unlock";
                MaskSprite.SetActive(false);
                break;
            case LevelStatus.CanLevelUp:
                ButtonLabel.GetComponent<UISprite>().spriteName = "Lable_Build_LevelUp";
                MaskSprite.SetActive(false);
                break;
            case LevelStatus.NoLevelUp:
                ButtonLabel.GetComponent<UISprite>().spriteName = "Lable_Build_LevelUp";
                MaskSprite.SetActive(true);
                break;
        }
    }
    #endregion

    // Clear MaterialList
    private void ClearMaterialList()
    {
        // Finds every active object with this tag anywhere in the scene, not just this page's
        // children.
        GameObject[] deleteList = GameObject.FindGameObjectsWithTag("UI_ItemPageItem");
        for (int i = 0, max = deleteList.Length; i < max; ++i)
        {
            // Destroy waits until the end of the frame. Deactivating hides the icon immediately
            // and keeps a second search in the same frame from returning it.
            Destroy(deleteList[i]);
            deleteList[i].SetActive(false);
            deleteList[i] = null;
        }
    }


    #region Button Event
    // Button Register
    private void OnButtonRegister()
    {
        UIEventListener.Get(FuncButton).onClick = FuncButtonEvent;
    }

    private void PlayFx()
    {
        GameObject go = null;
        // Only the two actionable states play an effect. For any other status no effect is made,
        // so the callback never fires and nothing is broadcast.
        if (_CurrentStatus == LevelStatus.CanUnLocked)
        {
            go = Instantiate(Resources.Load("UI/FX/buildUnlock_animation")) as GameObject;
        }
        else if (_CurrentStatus == LevelStatus.CanLevelUp)
        {
            go = Instantiate(Resources.Load("UI/FX/buildLevelup_animation")) as GameObject;
        }

        if (go != null)
        {
            go.transform.parent = currentselectObj.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // The callback reads _CurrentStatus when the effect finishes, not when the button was
            // pressed, so a bag reply in between changes what is broadcast.
            go.GetComponent<BuildLevelupUIFx>().callback = () =>
            {
                Messenger.Broadcast<LevelStatus>(FWEventType.U2U_LevelUpAndLockEvent, _CurrentStatus);
                // Invoke resolves Change by name, so the method must keep that name.
                Invoke("Change", .5f);
            };
        }
    }
    // Function Button
    private void FuncButtonEvent(GameObject button)
    {
        PlayFx();
    }

    private void Change()
    {
        // Requests the change for the building recorded by the last non-max InitLevelUpPage call.
        Messenger.Broadcast<BuildType, BuildInfoType>(FWEventType.U2G_RequestBuildChange, _currentbuildType, _CurrentBuild.Type);
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
    }
}
