/*
 * Runs the pet-feeding screen: the player moves food from a scrolling bag grid of ItemWithNum
 * cells into four FoodItem slots, sees a preview of the experience and property gains, and sends a
 * feed request. The bag entries live in specialBagList_, which initData supplies. The data of
 * filled slots lives in foodItemDataList_, whose index i is drawn by slot foodButtonList_[i].
 * initData and the obverser field must be set before Start runs, because Start reads the pet state
 * and the bag list and subscribes to obverser. Server replies come back through obverser:
 * RespondFeedPet moves placed slots through SPRITE, SPRITE_FEED and DIGEST, and
 * onRespondUpdateTime refreshes the digest timer and resizes the run of digesting slots. On a
 * first feed, a guide sequence of particle flashes and arrows walks the player from the NPC bubble
 * to the first food cell and then to the feed button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bag cells, food slots and the upgrade window all report clicks and closes back into this one
/// component through the interfaces it implements.
/// </summary>
public class FoodView : MonoBehaviour, ItemWithNum.IItemCallback, FoodItem.IItemCallback, PetUpgradeWindow.IPetUpgradeWindow
{
    /// <summary>
    /// Hooks supplied by whoever runs the feeding guide; may be null, and every use checks for that
    /// first.
    /// </summary>
    public FoodView.IFoodViewGuide foodViewGuideCallback;
    /// <summary>
    /// Told in onButtonBackClicked that the view is closing, just before it destroys itself; null
    /// is allowed.
    /// </summary>
    public IViewClose delegateObj;
    #region Object
    /// <summary>
    /// These widget references are resolved by path in initView, so any method that touches them
    /// must run after Start.
    /// </summary>
    private GameObject buttonBackObj_;
    private GameObject scrollView_;
    private GameObject feedButton_;
    private GameObject petPreviewInfoButton_;
    /// <summary>
    /// Resolved lazily on the first updateRemainedTime call, because a time update can arrive
    /// through obverser at any point.
    /// </summary>
    private GameObject remainedTimeLabel_;
    private GameObject remainedTimeProgressBar_;

    private GameObject expAddProgress_;
    private GameObject expAddLabel_;
    private GameObject propertyFireAddLabel_;
    private GameObject propertyWaterAddLabel_;
    private GameObject propertyWindAddLabel_;

    /// <summary>
    /// Set in initPetTexture; ShowTextureFx checks it for null before fading it.
    /// </summary>
    private GameObject petTextureObj;
    #endregion

    #region Variable
    /// <summary>
    /// Replaced wholesale by updatePetState; most readers dereference it without a null check, so
    /// it must be set before Start.
    /// </summary>
    private FWPetCurrentState petCurrentState_;

    /// <summary>
    /// Bag food list handed over by initData; clicks decrement counts on it, remove emptied
    /// entries, and returned food is added back.
    /// </summary>
    private List<PackageBagItem> specialBagList_ = null;
    /// <summary>
    /// Bag cells created once by updateItemList, in grid order; cell i shows specialBagList_[i] or
    /// stays empty.
    /// </summary>
    private List<UnityEngine.GameObject> itemList_ = new List<UnityEngine.GameObject>();

    /// <summary>
    /// The four slots FoodItem_1 to FoodItem_4 in that order; the position in this list is the slot
    /// index used throughout.
    /// </summary>
    private List<UnityEngine.GameObject> foodButtonList_ = new List<UnityEngine.GameObject>();
    /// <summary>
    /// Data of occupied slots in slot order, including blank placeholders that
    /// handleDigestExpireFoodItem adds for digesting slots; slots past Count are cleared by
    /// updateFoodView.
    /// </summary>
    private List<PackageBagItem> foodItemDataList_ = new List<PackageBagItem>();

    /// <summary>
    /// -1 means the full bar width has not been captured yet; the first preview records it, so
    /// later cuts scale from the full width rather than from an already shrunk sprite.
    /// </summary>
    private float expAddProgressOriginWidth_ = -1;

    /// <summary>
    /// Level and properties recorded just before a feed request, so the upgrade window can show the
    /// before and after values.
    /// </summary>
    private int originLevel_ = 0;
    private PetUpgradeWindow.PetUpgradeWindowData.PetProperty originProperty_ = new PetUpgradeWindow.PetUpgradeWindowData.PetProperty();
    /// <summary>
    /// Source of the feed-response and timer events; must be assigned before Start, because
    /// registerCallbackEvent dereferences it.
    /// </summary>
    public UIPetObverser obverser = null;
    #endregion

    #region Guide
    /// <summary>
    /// Set once in Start and cleared when the guide's final NPC talk completes.
    /// </summary>
    private bool isGuide_ = false;
    /// <summary>
    /// Lets the food-to-button flash run only on the first qualifying click of the first bag cell.
    /// </summary>
    private bool feedPetGuideClickItem = true;
    #endregion


    #region
    /// <summary>
    /// A bag-cell click ignores empty cells and refuses when no slot is free. Otherwise it takes
    /// one unit out of the bag, refreshes the grid, and places the item in the first free slot.
    /// Example: the bag holds [A x2, B x1] and B is clicked. B is found at index 1, its count drops
    /// to 0 and the entry is removed, leaving [A x2]. B's bag object then goes into the first NONE
    /// slot and the preview is recomputed.
    /// </summary>
    void ItemWithNum.IItemCallback.itemClickedCallback(GameObject obj)
    {
        ItemWithNum.State state = obj.GetComponent<ItemWithNum>().getCurrentState();

        if (state == ItemWithNum.State.STATE_NONE)
        {
            return;
        }
        //检查喂食容器满了
        if (isFoodItemsFull())
        {
            // Nothing moves when all four slots are occupied, whatever their state.
            TipsLayer.showTips("喂食数量已达上限", gameObject, true);
            return;
        }
        if (isGuide_)
        {
            // Only the cell named item_0, which updateItemList also tags for the guide, advances
            // the guide; the flag keeps it to one time.
            if ("item_0" == obj.name && feedPetGuideClickItem)
            {
                feedPetGuideClickItem = false;
                GameObject particleObj = getFlashParticleObj();
                particleObj.SetActive(true);
                GameObject flashPos1 = transform.FindChild("FlashPos_2").gameObject;
                GameObject flashPos2 = transform.FindChild("FlashPos_3").gameObject;
                particleObj.transform.position = flashPos1.transform.position;
                List<Vector3> path = new List<Vector3>();
                path.Add(flashPos1.transform.position);
                path.Add(flashPos2.transform.position);
                // The string names the completion handler defined below and must stay in step with
                // that method's name.
                UITools.playItemCurveAnimation(particleObj, path, 2.0f, 0f, gameObject, "onCurveAnimationTotalCompleteFromFoodToButton", false);
            }
        }
        //更新背包UI
        PackageBagItem targetItemData = null;
        // targetItemData stays null when the cell count is not positive or no bag entry has the
        // clicked id.
        ItemWithNum itemTarget = obj.GetComponent<ItemWithNum>();
        var targetItemNum = itemTarget.getNum();
        if (targetItemNum > 0)
        {
            int targetIndex = -1;
            for (int i = 0; i < specialBagList_.Count; ++i)
            {
                PackageBagItem packageBagItem = specialBagList_[i];
                if (packageBagItem.nItemId == itemTarget.getItemID())
                {
                    targetIndex = i;
                    targetItemData = packageBagItem;
                    break;
                }
            }
            // The count is decremented only when a bag entry with the same id was found.
            if (targetIndex >= 0)
            {
                itemTarget.decreaseNum();
            }
            targetItemNum = itemTarget.getNum();
            if (targetItemNum <= 0)
            {
                specialBagList_.RemoveAt(targetIndex);
            }
        }
        // Rebinding every cell from specialBagList_ makes later entries shift left after a
        // removal.
        updateItemList();
        //放入到宠物食物容器里
        handleFoodContainer(FoodItem.State.STATE_SPRITE, null, targetItemData);
        updatePetPreviewInfo();
    }

    /// <summary>
    /// FoodItem.IItemCallback.itemPressCallBack
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isPress"></param>
    void FoodItem.IItemCallback.itemPressCallBack(GameObject go, bool isPress)
    {
        
    }


    /// <summary>
    /// Builds a throwaway PackageBagItem from the cell's id and count only to feed the tooltip;
    /// ShowItemRemark acts only while the press is down.
    /// </summary>
    void ItemWithNum.IItemCallback.ItemPressCallBack(GameObject go, bool isPress)
    {

        if (go != null)
        {
            PackageBagItem item = new PackageBagItem();
            item.nItemId = go.GetComponent<ItemWithNum>().getItemID();
            item.nItemCount = go.GetComponent<ItemWithNum>().getNum();
            ShowItemRemark(item, go, isPress);
        }
    }

    /// <summary>
    /// Only a slot still in SPRITE (placed but not yet fed) can be taken back; fed and digesting
    /// slots ignore clicks. The item goes back to the bag through the STATE_NONE branch of
    /// handleFoodContainer.
    /// </summary>
    void FoodItem.IItemCallback.itemClickedCallback(GameObject obj)
    {
        FoodItem foodItem = obj.GetComponent<FoodItem>();
        FoodItem.State foodItemState = foodItem.getCurrentState();
        if (foodItemState != FoodItem.State.STATE_SPRITE)
        {
            return;
        }
        handleFoodContainer(FoodItem.State.STATE_NONE, obj, null);
    }

    /// <summary>
    /// IPetUpgradeWindow
    /// </summary>
    /// <param name="upgradeType"></param>
    void PetUpgradeWindow.IPetUpgradeWindow.onViewClosed(PetUpgradeWindow.UpgradeType upgradeType)
    {
        // After a new-skill upgrade, the evolution effect and the old-to-new skeleton flash play.
        // The equip-genius guide type closes this view as well, through the same path as the back
        // button.
        if (upgradeType == PetUpgradeWindow.UpgradeType.UPGRADE_NEW_SKILL)
        {
            UIPetSpineRender.Instance.ShowEvolutionFX();
            StartCoroutine(ShowTextureFx());
        }
        else if (upgradeType == PetUpgradeWindow.UpgradeType.UPGRADE_GUIDE_EQUIP_GENIUS)
        {
            this.onButtonBackClicked(null);
        }
        
    }
    #endregion

    private void Start()
    {
        // Order matters: initView must resolve the widgets before the other steps use them, and
        // registerCallbackEvent needs obverser. The digest check runs last, so digesting slots are
        // laid over the freshly drawn empty slots.
        initView();
        initPetTexture();
        registerCallbackEvent();
        registerClickEvent();
        updatePetInfo();
        updateItemList();
        updateFoodView();
        var time = petCurrentState_.DigestTimeRemaining;
        updateRemainedTime(time);
        //初始化判断是否食物超时过期
        handleDigestExpireFoodItem();

        //新手指导
        isGuide_ = FWPlayerPrefs.GetNewbieGuideofPetFeedIfCompleted() ? false : (petCurrentState_.Exp == 0 && specialBagList_ != null && specialBagList_.Count > 0);
        // The guide runs only if it has not been completed before, the pet has zero experience,
        // and the bag has food. It is marked completed as soon as it starts, so leaving halfway
        // does not replay it.
        if (isGuide_)
        {
            FWPlayerPrefs.SetNewbieGuideofPetFeedIfCompleted(true);
            handleGuide();
        }
        else
        {
            // Keeps the feed button's frame animation off outside the guide.
            showFeedButtonFlashAnimation(false);
        }
    }

    void handleGuide()
    {
        // The guide manager calls back when its Guide_Pet_Feed step starts; the first flash then
        // waits 2 seconds.
        FWNewbieGuideManager.Instance.HandleEvent(FWNewbieGuideEventType.Guide_Pet_Feed, null, () =>
        {
            StartCoroutine(waitShowFlashFromBubbleToFood(2f));
        }, gameObject);
    }

    /// <summary>
    /// 开始引导
    /// </summary>
    IEnumerator waitShowFlashFromBubbleToFood(float seconds)
    {
        // Moves the shared particle from the NPC bubble label to FlashPos_2 over 2 seconds.
        // GameObject.Find searches the whole scene, so the NPC_UI object must exist at this point.
        yield return new WaitForSeconds(seconds);
        GameObject particleObj = getFlashParticleObj();
        particleObj.SetActive(true);
        GameObject flashPos1 = GameObject.Find("NPC_UI/textLabel");
        GameObject flashPos2 = transform.FindChild("FlashPos_2").gameObject;
        particleObj.transform.position = flashPos1.transform.position;
        List<Vector3> path = new List<Vector3>();
        path.Add(flashPos1.transform.position);
        path.Add(flashPos2.transform.position);
        UITools.playItemCurveAnimation(particleObj, path, 2.0f, 0f, gameObject, "onCurveAnimationTotalCompleteFromBubbleToFood", false);
    }

    GameObject getFlashParticleObj()
    {
        // The one particle object used for both guide flashes; each completion handler hides it
        // again.
        return transform.FindChild("ui_liuying").gameObject;
    }
    void onCurveAnimationTotalCompleteFromBubbleToFood()
    {
        // Ends the first flash and points a downward arrow at ArrowPos_1; the guide then waits for
        // the player to click item_0.
        GameObject particleObj = getFlashParticleObj();
        particleObj.SetActive(false);
        Vector3 pos = transform.FindChild("ArrowPos_1").localPosition;
        FWArrowManager.Instance.ShowArrow(pos, 30f, FWArrowDirection.Down, true, gameObject);
    }

    void onCurveAnimationTotalCompleteFromFoodToButton()
    {
        // Removes the previous arrow before showing the one at ArrowPos_2 and turning on the feed
        // button's frame animation.
        GameObject particleObj = getFlashParticleObj();
        particleObj.SetActive(false);
        FWArrowManager.Instance.DestroySelf();
        Vector3 pos = transform.FindChild("ArrowPos_2").localPosition;
        FWArrowManager.Instance.ShowArrow(pos, 30f, FWArrowDirection.Down, true, gameObject);
        showFeedButtonFlashAnimation(true);
    }

    /// <summary>
    /// 初始化宠物纹理Texture
    /// </summary>
    private void initPetTexture()
    {
        // Loads the Spine skeleton chosen by pet id and active combat skill id; for example, pet 3
        // with skill 2 loads the asset ending in _ID_3_Level_2. The shared renderer's camera
        // texture is then shown on the PetTexture widget.
        int petPageId = petCurrentState_.PetId;
        int activedSkillId = petCurrentState_.ActivedCombatSkillId;
        UIPetSpineRender.Instance.LoadDataAsset(Resources.Load<SkeletonDataAsset>("spine/skeletonSource/FireDragon/skeleton_SkeletonData_ID_" + petPageId + "_Level_" + activedSkillId));
        UIPetSpineRender.Instance.SetDefaultAnimation("stand");
        petTextureObj = transform.FindChild("BkgSprite/LeftContainer/PetTexturePage/PetTexture").gameObject;
        petTextureObj.GetComponent<UITexture>().mainTexture = UIPetSpineRender.Instance.CameraRenderTexture;
    }

    

    private void Update()
    {

    }

    #region
    /// <summary>
    /// Must be called before Start: stores the pet state and takes the bag's pet-food list.
    /// </summary>
    public void initData(FWPetCurrentState petCurrentState, UIPackageBag packageBag)
    {
        updatePetState(petCurrentState);
        specialBagList_ = packageBag.PetFoodsBag;
    }
    /// <summary>
    /// Only swaps the state reference; no widgets are refreshed here.
    /// </summary>
    public void updatePetState(FWPetCurrentState petCurrentState)
    {
        this.petCurrentState_ = petCurrentState;
    }
    #endregion

    /// <summary>
    /// Unsubscribes from obverser, then sends every slot still in SPRITE back to the bag, so that
    /// placed but unfed food reappears in specialBagList_.
    /// </summary>
    private void OnDestroy()
    {
        //反注册事件
        unregisterCallbackEvent();

        // index advances only past slots that are not in SPRITE. After a slot is returned, the
        // same position is read again, because the removal from foodItemDataList_ and
        // updateFoodView rebind the slots from the shortened list.
        int index = 0;
        for (int i = 0; i < foodButtonList_.Count; ++i)
        {
            GameObject obj = foodButtonList_[index];
            FoodItem food = obj.GetComponent<FoodItem>();
            FoodItem.State state = food.getCurrentState();
            if (state != FoodItem.State.STATE_SPRITE)
            {
                ++index;
            }
            else
            {
                handleFoodContainer(FoodItem.State.STATE_NONE, obj, null);
            }
        }
    }

    void onRespondUpdateTime(Dictionary<int, FWPetCurrentState> dataDic)
    {
        // The dictionary must contain the current pet id; indexing a missing key throws
        // KeyNotFoundException.
        int petId = petCurrentState_.PetId;
        var time = dataDic[petId].DigestTimeRemaining;
        handleRespondUpdateTime(time);
    }

    private void handleRespondUpdateTime(long remainedTime)
    {
        // The label and bar are refreshed first, then the digesting slots are reconciled against
        // the unlocked-grid count.
        updateRemainedTime(remainedTime);

        handleDigestExpireFoodItem();
    }

    /// <summary>
    /// 时间到期处理
    /// </summary>
    private void handleDigestExpireFoodItem()
    {
        // The target number of digesting slots is grid = 4 - unlocked count, and it is compared
        // with the slots now in DIGEST or SPRITE_FEED. Example: 3 unlocked gives grid 1. With 2
        // digesting slots, one is removed: its data leaves foodItemDataList_, every slot's state
        // shifts one place left, and the last slot is cleared. Example: 1 unlocked gives grid 3;
        // with 0 digesting, three placeholders are appended as DIGEST.
        int petId = petCurrentState_.PetId;
        int canFeedGridCount = FWPetLogic.Instance.GetUnlockedGridCountToFeedPet(petId);

        // 4 matches the four slots that initView collects.
        int grid = 4 - canFeedGridCount;
        int foodCount = 0;
        for (int i = 0; i < foodButtonList_.Count; ++i)
        {
            FoodItem food = foodButtonList_[i].GetComponent<FoodItem>();
            FoodItem.State state = food.getCurrentState();

            if (state == FoodItem.State.STATE_DIGEST || state == FoodItem.State.STATE_SPRITE_FEED)
            {
                ++foodCount;
            }
        }
        if (grid < foodCount)//位置太多
        {
            int removeCount = foodCount - grid;
            for (int i = 0; i < removeCount; i++)
            {
                FoodItem food = foodButtonList_[i].GetComponent<FoodItem>();
                FoodItem.State state = food.getCurrentState();
                if (state == FoodItem.State.STATE_DIGEST || state == FoodItem.State.STATE_SPRITE_FEED)
                {
                    PackageBagItem itemData = food.getData();
                    foodItemDataList_.Remove(itemData);

                    //重排Icon
                    for (int j = 0; j < foodButtonList_.Count; j++)
                    {
                        // Only the states move here; the slot data is rebound from
                        // foodItemDataList_ by the updateFoodView call after the loop.
                        int next = j + 1;
                        if (next < foodButtonList_.Count)
                        {
                            FoodItem currentFood = foodButtonList_[j].GetComponent<FoodItem>();
                            FoodItem nextFood = foodButtonList_[next].GetComponent<FoodItem>();
                            currentFood.setCurrentState(nextFood.getCurrentState());
                        }
                        else
                        {
                            FoodItem food2 = foodButtonList_[j].GetComponent<FoodItem>();
                            food2.setCurrentState(FoodItem.State.STATE_NONE);
                            food2.updateData(null);
                        }
                    }
                }
            }

            updateItemList();
            updatePetInfo();
            updateFoodView();
        }
        else if (grid > foodCount)
        {
            int count = grid - foodCount;
            for (int i = 0; i < count; ++i)
            {
                // A default PackageBagItem stands in for a digesting slot. The slot marked is the
                // one at the list's new last index, so placeholders follow the existing entries,
                // and the list must stay within four entries.
                foodItemDataList_.Add(new PackageBagItem());
                FoodItem food = foodButtonList_[foodItemDataList_.Count - 1].GetComponent<FoodItem>();
                food.setCurrentState(FoodItem.State.STATE_DIGEST);
            }
            updateFoodView();
        }
    }

    /// <summary>
    /// 喂食宠物请求完成
    /// </summary>
    /// <param name="error"></param>
    /// <param name="data"></param>
    private void RespondFeedPet(NetWorkHttpError error, FWFeedPetRespondData data)
    {
        // A nonzero error code only shows the error, and the placed slots stay in SPRITE. On
        // success, isFindNewSkill compares originLevel_, recorded before the request, with the
        // returned level. That result, together with CanUpgrade, decides whether the eat animation
        // starts from the older skeleton. The upgrade window opens one second later.
        if (error.nCode != 0)
        {
            TipsLayer.showError(error.nCode, gameObject, false);
        }
        else
        {
            if (isGuide_)
            {
                // Ends the guide's button stage: stops the flash and removes the arrow, then the
                // NPC talk follows after 1 second.
                showFeedButtonFlashAnimation(false);
                FWArrowManager.Instance.DestroySelf();
                StartCoroutine(delayShowGuideNpcTalkAboutDigest(1f));
            }

            int newSkillId = 0;
            bool isFindNewSkill = FWPetLogic.Instance.GetPetNewCombatSkillIdWhenUpgrade(data.PetId, originLevel_, data.Level, out newSkillId);
            handleRequestFeedPetSuccess((petCurrentState_ != null) && (data.CanUpgrade && isFindNewSkill));

            if (data.CanUpgrade)
            {
                StartCoroutine(waitShowPetUpgradeWindows(1f, data));
            }

            TipsLayer.showTips("喂食成功", gameObject, false);
        }
    }

    IEnumerator delayShowGuideNpcTalkAboutDigest(float seconds)
    {
        // The guide is finished only through the callback's completion action; with no callback
        // assigned, isGuide_ stays set.
        yield return new WaitForSeconds(seconds);
        if (foodViewGuideCallback != null)
        {
            foodViewGuideCallback.showNpcTalkAboutDigest(delegate ()
            {
                isGuide_ = false;
                StartCoroutine(delayFinishGuide(2f));
            });
        }
    }

    IEnumerator delayFinishGuide(float seconds)
    {
        // The flag is cleared before the wait, so a feed during these seconds no longer runs guide
        // steps; the NPC is removed and colliders restored afterwards.
        isGuide_ = false;
        yield return new WaitForSeconds(seconds);
        if (foodViewGuideCallback != null)
        {
            foodViewGuideCallback.destroyNpc();
            foodViewGuideCallback.restoreColliderEnable();
        }
    }

    IEnumerator waitShowPetUpgradeWindows(float seconds, FWFeedPetRespondData data)
    {
        // The window opens only after the delay, so the feed animations have already started.
        yield return new WaitForSeconds(seconds);
        showPetUpgradeWindows(data);
    }

    /// <summary>
    /// 处理收到成功后的状态变化
    /// </summary>
    private void handleRequestFeedPetSuccess(bool isEvolution = false)
    {
        // Only the first foodItemDataList_.Count slots hold data. Each of them in SPRITE goes to
        // SPRITE_FEED, plays its button animation, and turns to DIGEST when that ends. Example:
        // slots [DIGEST, SPRITE, SPRITE, NONE] with Count 3 feed slots 1 and 2. foodItem is
        // declared inside the loop, so each callback changes its own slot.
        for (int i = 0; i < foodItemDataList_.Count; ++i)
        {
            GameObject obj = foodButtonList_[i];
            var foodItem = obj.GetComponent<FoodItem>();
            if (foodItem.getCurrentState() == FoodItem.State.STATE_SPRITE)
            {
                foodItem.setCurrentState(FoodItem.State.STATE_SPRITE_FEED);
                // Redrawing here turns the feed button off once no slot remains in SPRITE.
                updateFoodView();
                obj.GetComponent<FoodItem>().playButtonAnimation(()=>
                {
                    foodItem.setCurrentState(FoodItem.State.STATE_DIGEST);
                    updateFoodView();
                });
                // Called once for every slot that is fed in this pass.
                playPetEatAnimation(isEvolution);
            }
        }

        updatePetInfo();
    }

    /// <summary>
    /// 展开预览信息
    /// </summary>
    /// <param name="pet"></param>
    void ShowPreViewInfoPage(FWPetCurrentState pet)
    {
        // Instantiates the preview prefab under this view, resets its local position and scale,
        // and adds a scale tween. It is filled only when both the component and the pet state are
        // present.
        GameObject preWindow = Instantiate(Resources.Load("UI/PetPage/PetPreviewPage")) as GameObject;

        if (preWindow != null)
        {
            preWindow.name = "PetPreviewPage";
            preWindow.transform.parent = transform;
            preWindow.transform.localPosition = Vector3.zero;
            preWindow.transform.localScale = Vector3.one;
            PackageAndBuildData.AddTweenScale(preWindow);
            PetPreviewPage previewPage = preWindow.GetComponent<PetPreviewPage>();
            if (previewPage != null && pet != null)
            {
                previewPage.ShowPetPreViewPage(pet);
            }
        }
    }

    /// <summary>
    /// 展示宠物升级弹窗
    /// </summary>
    private void showPetUpgradeWindows(FWFeedPetRespondData dataParam)
    {
        // Fills the window with the recorded origin level and properties and with the new values
        // from the response. The PetBaseInfo lookup throws if the id is missing. The window gets
        // this view as its delegate, so its close reaches onViewClosed.
        GameObject upgradeWindow = NGUITools.AddChild(this.gameObject, (GameObject)Resources.Load("UI/PetPage/PetUpgradeWindow"));
        if (null != upgradeWindow)
        {
            PetUpgradeWindow.PetUpgradeWindowData data = new PetUpgradeWindow.PetUpgradeWindowData();
            data.petID = dataParam.PetId;
            var name = ConfigurationManager.Instance.PetConfig.PetBaseInfo[dataParam.PetId].Name;
            data.petName = name;
            data.newLevel = dataParam.Level;
            data.newPetProperty.propertyFire = dataParam.PropertyFire;
            data.newPetProperty.propertyWater = dataParam.PropertyWater;
            data.newPetProperty.propertyWind = dataParam.PropertyWind;

            data.originLevel = originLevel_;
            data.originPetProperty = originProperty_;

            upgradeWindow.GetComponent<PetUpgradeWindow>().delegateObj = this;
            upgradeWindow.GetComponent<PetUpgradeWindow>().initData(data);
        }
    }
    /// <summary>
    /// 播放喂食动画
    /// </summary>
    private void playPetEatAnimation(bool isEvolution = false)
    {
        // On evolution, the skeleton one skill level back is loaded first, with a floor of 1, so
        // the eat plays on the earlier form. Example: active skill 3 loads level 2, and active
        // skill 1 stays at 1. ShowTextureFx later switches to the current one.
        if (petCurrentState_ != null && isEvolution)
        {
            int actSkillId = petCurrentState_.ActivedCombatSkillId - 1 < 1 ? 1 : petCurrentState_.ActivedCombatSkillId - 1;
            UIPetSpineRender.Instance.LoadDataAsset(Resources.Load<SkeletonDataAsset>("spine/skeletonSource/FireDragon/skeleton_SkeletonData_ID_" + petCurrentState_.PetId + "_Level_" + actSkillId));
            UIPetSpineRender.Instance.SetDefaultAnimation("stand");
        }
        UIPetSpineRender.Instance.PlaySpecialAnimation("skill_eat");
    }

    private void registerCallbackEvent()
    {
        // Paired with unregisterCallbackEvent in OnDestroy; without that, obverser would keep
        // calling into a destroyed view.
        obverser.FeedPetRespondDataCallback += RespondFeedPet;
        obverser.UpdateTimeCallBack += onRespondUpdateTime;
    }

    private void unregisterCallbackEvent()
    {
        obverser.FeedPetRespondDataCallback -= RespondFeedPet;
        obverser.UpdateTimeCallBack -= onRespondUpdateTime;
    }

    /// <summary>
    /// 注册点击事件
    /// </summary>
    private void registerClickEvent()
    {
        // onClick is assigned, not added, so each button gets exactly these handlers.
        UIEventListener.Get(buttonBackObj_).onClick = onButtonBackClicked;
        UIEventListener.Get(feedButton_).onClick = onButtonFeedClicked;
        UIEventListener.Get(petPreviewInfoButton_).onClick = onButtonPetPreviewInfoClicked;
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void initView()
    {
        // The slot order added here defines the slot index used by every other method. Each slot's
        // itemDelegate is set to this view, so its clicks return through FoodItem.IItemCallback.
        buttonBackObj_ = transform.FindChild("ButtonBack").gameObject;
        scrollView_ = transform.FindChild("BkgSprite/RightContainer/ContentBkgSprite/ScrollView").gameObject;
        petPreviewInfoButton_ = transform.FindChild("BkgSprite/LeftContainer/PetTexturePage/InfoBtton").gameObject;
        GameObject foodGridContainer = transform.FindChild("BkgSprite/RightContainer/ContentBkgSprite/FoodContainer").gameObject;

        foodButtonList_.Add(foodGridContainer.transform.FindChild("FoodItem_1").gameObject);
        foodButtonList_.Add(foodGridContainer.transform.FindChild("FoodItem_2").gameObject);
        foodButtonList_.Add(foodGridContainer.transform.FindChild("FoodItem_3").gameObject);
        foodButtonList_.Add(foodGridContainer.transform.FindChild("FoodItem_4").gameObject);
        for (int i = 0; i < foodButtonList_.Count; ++i)
        {
            foodButtonList_[i].GetComponent<FoodItem>().itemDelegate = this;
        }
        feedButton_ = foodGridContainer.transform.FindChild("FeedButton").gameObject;

        GameObject attributes = transform.FindChild("BkgSprite/LeftContainer/PetTexturePage/Attributes").gameObject;
        propertyFireAddLabel_ = attributes.transform.FindChild("fire/AddLabel").gameObject;
        propertyWaterAddLabel_ = attributes.transform.FindChild("water/AddLabel").gameObject;
        propertyWindAddLabel_ = attributes.transform.FindChild("wind/AddLabel").gameObject;
        expAddProgress_ = transform.FindChild("BkgSprite/LeftContainer/PetTexturePage/ExpProgress/Middleground").gameObject;
        expAddLabel_ = transform.FindChild("BkgSprite/LeftContainer/PetTexturePage/ExpProgress/AddLabel").gameObject;
    }

    /// <summary>
    /// 更新宠物信息
    /// </summary>
    private void updatePetInfo()
    {
        // The current values are drawn first, then the preview overlay built on them.
        updatePetCurrentInfo();
        updatePetPreviewInfo();
    }

    /// <summary>
    /// 更新物品包内的物品数量
    /// </summary>
    private void updateItemList()
    {
        // The cells are created only when the grid is still empty. The count is MAX_BAG_SIZE with
        // a floor of 12, so a bag size of 8 still gives 12 cells. Every call then binds the first
        // specialBagList_.Count cells and clears the rest. Example: 3 bag entries and 12 cells
        // leave cells 0 to 2 in SPRITE and 3 to 11 in NONE.
        GameObject gridView = scrollView_.transform.FindChild("GridView").gameObject;
        UIGrid grid = gridView.GetComponent<UIGrid>();
        BetterList<Transform> childList = grid.GetChildList();

        if (childList.size == 0)
        {
            int totalBagItemSize = PackageAndBuildData.MAX_BAG_SIZE;
            int totalItemSize = totalBagItemSize >= 12 ? totalBagItemSize : 12;
            for (int i = 0; i < totalItemSize; ++i)
            {
                string itemWithNumPrefabPath = "UI/CommonWidget/ItemWithNum";
                GameObject itemWithNumObj = NGUITools.AddChild(gridView, (GameObject)Resources.Load(itemWithNumPrefabPath));
                if(i == 0)
                { 
                    // The first cell carries the guide tag, and the item_i names are what the
                    // guide's item_0 check matches.
                    itemWithNumObj.tag = "FW_Pet_Feed_First_Item";
                }
                itemList_.Add(itemWithNumObj);
                itemWithNumObj.name = "item_" + i;
                ItemWithNum item = itemWithNumObj.GetComponent<ItemWithNum>();
                item.itemDelegate = this;
            }

            // Asks UIGrid to lay the new cells out and scrolls the view back to its start.
            grid.repositionNow = true;
            scrollView_.GetComponent<UIScrollView>().ResetPosition();
        }

        // Read again so the binding loop covers the cells just created.
        childList = grid.GetChildList();

        int specialBagCount = specialBagList_.Count;
        for (int i = 0; i < childList.size; ++i)
        {
            // Cells are taken from itemList_ by the grid's child index, so itemList_ needs at
            // least as many entries as the grid has children.
            GameObject itemWithNumObj = itemList_[i];
            ItemWithNum itemWithNum = itemWithNumObj.GetComponent<ItemWithNum>();
            if (i < specialBagCount)
            {
                itemWithNum.setCurrentState(ItemWithNum.State.STATE_SPRITE);
                itemWithNum.updateData(specialBagList_[i]);
            }
            else
            {
                itemWithNum.setCurrentState(ItemWithNum.State.STATE_NONE);
                itemWithNum.updateData(null);
            }
        }
    }

    /// <summary>
    /// 更新喂食界面的食物数据
    /// </summary>
    private void updateFoodView()
    {
        // Rebinds data for slots below foodItemDataList_.Count without touching their state, and
        // resets all later slots to NONE with no data. The feed button is enabled only when some
        // filled slot is still in SPRITE.
        bool isFeedFoodContainSprite = false;
        for (int i = 0; i < foodButtonList_.Count; ++i)
        {
            GameObject obj = foodButtonList_[i];
            FoodItem foodItem = obj.GetComponent<FoodItem>();
            if (i < foodItemDataList_.Count)
            {
                if (foodItem.getCurrentState() == FoodItem.State.STATE_SPRITE)
                {
                    isFeedFoodContainSprite = true;
                }

                var itemData = foodItemDataList_[i];
                foodItem.updateData(itemData);
            }
            else
            {
                foodItem.setCurrentState(FoodItem.State.STATE_NONE);
                foodItem.updateData(null);
            }
        }
        setFeedButtonEnable(isFeedFoodContainSprite);
    }

    /// <summary>
    /// The label uses UITools.GetFormatTime, and the bar fills against 12 * 60 * 60 = 43200. For
    /// example, 21600 remaining gives 0.5.
    /// </summary>
    private void updateRemainedTime(long time)
    {
        if (null == remainedTimeLabel_)
        {
            remainedTimeLabel_ = transform.FindChild("BkgSprite/RightContainer/ContentBkgSprite/ProgressView/TimeContainer/TimeLabel").gameObject;
        }

        remainedTimeLabel_.GetComponent<UILabel>().text = UITools.GetFormatTime(time);

        if (null == remainedTimeProgressBar_)
        {
            remainedTimeProgressBar_ = transform.FindChild("BkgSprite/RightContainer/ContentBkgSprite/ProgressView/ProgressBar").gameObject;
        }
        long maxTime = 12 * 60 * 60;
        remainedTimeProgressBar_.GetComponent<UIProgressBar>().value = time * 1.0f / maxTime;
    }

    private string getFormatTime(long time)
    {
        // Fields are not zero-padded: 3725 gives "1:2:5", and zero or a negative time gives
        // "0:0:0".
        string text = "0:0:0";
        if (time > 0)
        {
            long remainSecond = time % 60;
            long remainMinute = (time / 60) % 60;
            long remainHour = time / 3600;
            text = remainHour + ":" + remainMinute + ":" + remainSecond;
        }

        return text;
    }

    private void setFeedButtonEnable(bool isEnable)
    {
        // Drives the UIButton's enabled state, which NGUI also shows visually.
        UIButton button = feedButton_.GetComponent<UIButton>();
        button.isEnabled = isEnable;
    }

    #region 按钮响应
    private void onButtonBackClicked(GameObject obj)
    {
        // The delegate is told before Destroy; OnDestroy then unsubscribes and returns unfed food
        // to the bag.
        if (this.delegateObj != null)
        {
            this.delegateObj.onViewClose();
        }
        Destroy(gameObject);
    }

    private void onButtonFeedClicked(GameObject obj)
    {
        // Collects the ids of SPRITE slots only, so fed and digesting slots are never sent again.
        // Two units of the same food send the id twice. Nothing is requested when no slot is in
        // SPRITE. The reply arrives later through RespondFeedPet.
        List<int> tmpFoodList = new List<int>();
        for (int i = 0; i < foodItemDataList_.Count; i++)
        {
            FoodItem.State state = foodButtonList_[i].GetComponent<FoodItem>().getCurrentState();
            if (state == FoodItem.State.STATE_SPRITE)
            {
                PackageBagItem item = foodItemDataList_[i];
                tmpFoodList.Add(item.nItemId);
            }
        }

        if (tmpFoodList.Count > 0)
        {
            //喂食宠物记录原始值
            recordOriginProperty();
            // The snapshot must come before the request, because showPetUpgradeWindows and the
            // new-skill check read it when the reply arrives.
            int petId = petCurrentState_.PetId;
            FWPetLogic.Instance.RequestFeedPet(petId, tmpFoodList);
        }
    }

    private void onButtonPetPreviewInfoClicked(GameObject obj)
    {
        // Opens a fresh preview page on every click.
        ShowPreViewInfoPage(petCurrentState_);
    }

    /// <summary>
    /// 喂食宠物记录等级和属性的原始值
    /// </summary>
    private void recordOriginProperty()
    {
        // Copies the values rather than keeping the state, so later updates to the state do not
        // change the before values.
        originLevel_ = petCurrentState_.Level;
        originProperty_.propertyFire = petCurrentState_.PropertyFire;
        originProperty_.propertyWater = petCurrentState_.PropertyWater;
        originProperty_.propertyWind = petCurrentState_.PropertyWind;
    }
    #endregion

    #region 数据逻辑处理
    /// <summary>
    /// 更新宠物当前信息
    /// </summary>
    private void updatePetCurrentInfo()
    {
        // expMax stays 0 when the level has no entry in ExpNeededToUpgrade; the slider shows exp /
        // expMax as a fraction.
        GameObject left = transform.FindChild("BkgSprite/LeftContainer/PetTexturePage").gameObject;

        string petName = ConfigurationManager.Instance.PetConfig.PetBaseInfo[petCurrentState_.PetId].Name;
        GameObject labelName = left.transform.FindChild("Name/Label").gameObject;
        labelName.GetComponent<UILabel>().text = petName;

        int level = petCurrentState_.Level;
        GameObject labelLevel = left.transform.FindChild("Level/Label").gameObject;
        labelLevel.GetComponent<UILabel>().text = "Lv." + level;

        int expMax = 0;
        if (ConfigurationManager.Instance.PetConfig.ExpNeededToUpgrade.ContainsKey(level))
        {
            expMax = ConfigurationManager.Instance.PetConfig.ExpNeededToUpgrade[level];
        }

        var exp = petCurrentState_.Exp;
        GameObject expProgress = left.transform.FindChild("ExpProgress").gameObject;
        var expProgressValue = exp * 1.0f / expMax;
        expProgress.GetComponent<UISlider>().value = expProgressValue;

        int propertyFire = petCurrentState_.PropertyFire;
        GameObject fire = left.transform.FindChild("Attributes/fire/Label").gameObject;
        fire.GetComponent<UILabel>().text = propertyFire.ToString();

        int propertyWater = petCurrentState_.PropertyWater;
        GameObject water = left.transform.FindChild("Attributes/water/Label").gameObject;
        water.GetComponent<UILabel>().text = propertyWater.ToString();

        int propertyWind = petCurrentState_.PropertyWind;
        GameObject wind = left.transform.FindChild("Attributes/wind/Label").gameObject;
        wind.GetComponent<UILabel>().text = propertyWind.ToString();
    }

    /// <summary>
    /// 更新宠物浏览信息（即点击喂食后预览信息）
    /// </summary>
    private void updatePetPreviewInfo()
    {
        // Sums the experience and properties of every SPRITE slot and draws them as an overlay. If
        // any food id is missing from PetFood, it logs and returns, leaving the overlay as it was.
        // The bar width is the full width times min(1, previewExp / expMax). Example: full width
        // 200, exp 30, foods adding 20 and expMax 100 give 0.5, so a bar 100 wide and the label
        // "+20%". The percentage is truncated to an int.
        List<int> foodItemList = new List<int>();
        for (int index = 0; index < foodItemDataList_.Count; ++index)
        {
            int foodId = foodItemDataList_[index].nItemId;
            FoodItem.State foodItemState = foodButtonList_[index].GetComponent<FoodItem>().getCurrentState();
            if (foodItemState == FoodItem.State.STATE_SPRITE)
            {
                foodItemList.Add(foodId);
            }
        }
        if (foodItemList.Count > 0)
        {
            int petId = petCurrentState_.PetId;
            FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
            int propertyFire = 0;
            int propertyWater = 0;
            int propertyWind = 0;
            var exp = petCurrentState_.Exp;
            int originExp = exp;
            float previewExp = originExp;
            for (int i = 0; i < foodItemList.Count; ++i)
            {
                int foodId = foodItemList[i];
                if (!petConfig.PetFood.ContainsKey(foodId))
                {
                    Debug.LogError("PetConfig PetFood dictionary do not contain the key = " + foodId);
                    return;
                }
                FWPetFoodItem foodItem = petConfig.PetFood[foodId];
                propertyFire += foodItem.PropertyFire;
                propertyWater += foodItem.PropertyWater;
                propertyWind += foodItem.PropertyWind;
                previewExp += foodItem.Exp;
            }

            int expMax = 0;
            var petLevel = petCurrentState_.Level;
            if (ConfigurationManager.Instance.PetConfig.ExpNeededToUpgrade.ContainsKey(petLevel))
            {
                expMax = ConfigurationManager.Instance.PetConfig.ExpNeededToUpgrade[petLevel];
            }
            float percentValue = previewExp * 1.0f / expMax;
            UISprite sprite = expAddProgress_.GetComponent<UISprite>();
            float x = sprite.transform.localPosition.x;
            float y = sprite.transform.localPosition.y;
            if (expAddProgressOriginWidth_ == -1)
            {
                expAddProgressOriginWidth_ = sprite.localSize.x;
            }
            float cutX = expAddProgressOriginWidth_ * (percentValue > 1 ? 1.0f : percentValue);
            float cutY = sprite.localSize.y;

            sprite.SetRect(x, y, cutX, cutY);
            sprite.transform.localPosition = new Vector3(x, y, 1);

            // previewExp includes the current experience, so the added bar covers the total after
            // feeding, while the label shows only the gain.
            if (previewExp > exp)
            {
                expAddProgress_.SetActive(true);
                expAddLabel_.SetActive(true);
                int expAddPercent = (int)((previewExp - exp) * 1.0f / expMax * 100);
                expAddLabel_.GetComponent<UILabel>().text = "+" + expAddPercent.ToString() + "%";
            }
            else
            {
                expAddProgress_.SetActive(false);
                expAddLabel_.SetActive(false);
            }

            // Each property label shows only when the summed gain is positive; otherwise it is
            // hidden.
            if (propertyFire > 0)
            {
                propertyFireAddLabel_.SetActive(true);
                propertyFireAddLabel_.GetComponent<UILabel>().text = "+" + propertyFire.ToString();
            }
            else
            {
                propertyFireAddLabel_.SetActive(false);
            }
            if (propertyWater > 0)
            {
                propertyWaterAddLabel_.SetActive(true);
                propertyWaterAddLabel_.GetComponent<UILabel>().text = "+" + propertyWater.ToString();
            }
            else
            {
                propertyWaterAddLabel_.SetActive(false);
            }
            if (propertyWind > 0)
            {
                propertyWindAddLabel_.SetActive(true);
                propertyWindAddLabel_.GetComponent<UILabel>().text = "+" + propertyWind.ToString();
            }
            else
            {
                propertyWindAddLabel_.SetActive(false);
            }
        }
        else
        {
            // With nothing placed, every preview widget is hidden.
            expAddProgress_.SetActive(false);
            expAddLabel_.SetActive(false);
            propertyFireAddLabel_.SetActive(false);
            propertyWaterAddLabel_.SetActive(false);
            propertyWindAddLabel_.SetActive(false);
        }
    }

    private void handleFoodContainer(FoodItem.State nextState, GameObject targetObj, PackageBagItem targetItemData)
    {
        // For STATE_SPRITE, the first NONE slot takes the data and its entry is appended to
        // foodItemDataList_. The two indexes match only while the filled slots are packed from
        // slot 0. If no slot is NONE, nothing happens, which is why callers check isFoodItemsFull
        // first.
        if (nextState == FoodItem.State.STATE_SPRITE)
        {
            for (int i = 0; i < foodButtonList_.Count; ++i)
            {
                GameObject obj = foodButtonList_[i];
                FoodItem item = obj.GetComponent<FoodItem>();
                FoodItem.State state = item.getCurrentState();
                if (state == FoodItem.State.STATE_NONE)
                {
                    item.setData(targetItemData);
                    item.setCurrentState(FoodItem.State.STATE_SPRITE);
                    foodItemDataList_.Add(item.getData());
                    updateFoodView();
                    break;
                }
            }
        }
        else if (nextState == FoodItem.State.STATE_NONE)
        {
            // For STATE_NONE, the slot's item goes back to the bag by id. A matching bag entry
            // gets one more count; otherwise the slot's own object is re-added with a count of 1.
            // Its entry then leaves foodItemDataList_ and every view is redrawn.
            FoodItem item = targetObj.GetComponent<FoodItem>();
            PackageBagItem itemData = item.getData();
            int targetIndex = -1;
            for (int i = 0; i < specialBagList_.Count; ++i)
            {
                PackageBagItem packageBagItem = specialBagList_[i];
                if (packageBagItem.nItemId == itemData.nItemId)
                {
                    targetIndex = i;
                    break;
                }
            }
            if (targetIndex >= 0)
            {
                specialBagList_[targetIndex].nItemCount++;
            }
            else
            {
                itemData.nItemCount = 1;
                specialBagList_.Add(itemData);
            }
            foodItemDataList_.Remove(itemData);
            updateItemList();
            updatePetInfo();
            updateFoodView();
        }
    }

    /// <summary>
    /// 判断喂食容器食物栏是否有位置
    /// </summary>
    /// <returns></returns>
    private bool isFoodItemsFull()
    {
        // Full means no slot is NONE; SPRITE, SPRITE_FEED and DIGEST all count as occupied.
        bool hasNoneState = true;
        for (int i = 0; i < foodButtonList_.Count; ++i)
        {
            GameObject obj = foodButtonList_[i];
            FoodItem item = obj.GetComponent<FoodItem>();
            FoodItem.State state = item.getCurrentState();
            if (state == FoodItem.State.STATE_NONE)
            {
                hasNoneState = false;
                break;
            }
        }
        return hasNoneState;
    }

    private void showFeedButtonFlashAnimation(bool isShow)
    {
        // Shows or hides the FrameAnimation child under the feed button.
        feedButton_.transform.FindChild("FrameAnimation").gameObject.SetActive(isShow);
    }

    #endregion

    /// <summary>
    /// 展示物品详情
    /// </summary>
    /// <param name="itemData"></param>
    /// <param name="go"></param>
    /// <param name="isPress"></param>
    private void ShowItemRemark(PackageBagItem itemData_, GameObject go, bool isPress)
    {
        // Acts only on press down. The collider size, read as a BoxCollider, is passed for placing
        // the tooltip. The item id must exist in both the pet-food and item configs. The value
        // line is overwritten in the order fire, water, wind, so only the last nonzero one shows:
        // a food with fire 5 and wind 2 shows only the wind text.
        if (itemData_ != null && go != null && isPress)
        {
            Vector2 colliderWH;
            colliderWH = new Vector2();
            if (go.collider != null)
            {
                colliderWH.x = ((BoxCollider)go.collider).size.x;
                colliderWH.y = ((BoxCollider)go.collider).size.y;
            }

            FWPetFoodItem foodConfig = null;
            if (itemData_ != null && ConfigurationManager.Instance.PetConfig.PetFood.ContainsKey(itemData_.nItemId))
            {
                foodConfig = ConfigurationManager.Instance.PetConfig.PetFood[itemData_.nItemId];
            }
            ItemInfo itemInfo = null;
            if (itemData_ != null && ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(itemData_.nItemId))
            {
                itemInfo = ConfigurationManager.Instance.ItemConfig.DicItemConfig[itemData_.nItemId];
            }

            if (foodConfig != null && itemInfo != null)
            {
                string title = string.Empty;
                string content = string.Empty;
                string value = string.Empty;

                title = itemInfo.strItemName;
                content = "成长值+" + foodConfig.Exp;
                if (foodConfig.PropertyFire != 0)
                {
                    value = "火属性+" + foodConfig.PropertyFire;
                }
                if (foodConfig.PropertyWater != 0)
                {
                    value = "水属性+" + foodConfig.PropertyWater;
                }
                if (foodConfig.PropertyWind != 0)
                {
                    value = "风属性+" + foodConfig.PropertyWind;
                }
                RemarkLayer.showRemark(RemarkType.TitleContentValue, RemarkPositionType.Down, go, colliderWH, title, content, value, true);

                // The cell sits under GridView, which sits under ScrollView, so going two parents
                // up reaches the scroll view, and its position is reset after the tooltip opens.
                UIScrollView uiScrollView = go.transform.parent.parent.gameObject.GetComponent<UIScrollView>();
                if (uiScrollView != null) { uiScrollView.ResetPosition(); }
            }
        }
    }

    /// <summary>
    /// 0.5秒闪切图 (PetTexture)
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowTextureFx()
    {
        // Fades the pet texture with a 0.5 second alpha ping-pong and removes the tween after both
        // legs, at 1 second. During the first leg the skeleton one skill back is shown, then the
        // current one is loaded. Example: active skill 4 shows level 3, then level 4.
        if (petTextureObj != null && petCurrentState_ != null)
        {
            UITexture petTexture = petTextureObj.GetComponent<UITexture>();
            int preskillId = petCurrentState_.ActivedCombatSkillId - 1 < 1 ? 1 : petCurrentState_.ActivedCombatSkillId - 1;
            int currentskillId = petCurrentState_.ActivedCombatSkillId;
            if (petTexture != null)
            {
                petTexture.mainTexture = UIPetSpineRender.Instance.CameraRenderTexture;

                TweenAlpha ta = petTexture.gameObject.AddComponent<TweenAlpha>();
                ta.from = 1.0f;
                ta.to = 0f;
                ta.style = UITweener.Style.PingPong;
                ta.duration = 0.5f;
                Destroy(ta, ta.duration * 2);

                UIPetSpineRender.Instance.LoadDataAsset(Resources.Load<SkeletonDataAsset>("spine/skeletonSource/FireDragon/skeleton_SkeletonData_ID_" + petCurrentState_.PetId + "_Level_" + preskillId));
                UIPetSpineRender.Instance.SetDefaultAnimation("stand");
                yield return new WaitForSeconds(ta.duration);

                UIPetSpineRender.Instance.LoadDataAsset(Resources.Load<SkeletonDataAsset>("spine/skeletonSource/FireDragon/skeleton_SkeletonData_ID_" + petCurrentState_.PetId + "_Level_" + currentskillId));
                UIPetSpineRender.Instance.SetDefaultAnimation("stand");
            }
        }
    }

    /// <summary>
    /// 小金岤喂宠物引导要用的接口
    /// </summary>
    public interface IFoodViewGuide
    {
        /// <summary>
        /// The completion callback is what clears the guide and schedules delayFinishGuide; the
        /// other two methods run at the end to clean up.
        /// </summary>
        void showNpcTalkAboutDigest(System.Action completeCallback = null);
        void restoreColliderEnable();
        void destroyNpc();
    }
}
