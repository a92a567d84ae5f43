// The pet page (view UI/PetPage/PetPage): the pets with their level and fighting mark, feeding, talents, choosing the fighting pet, and the exploration maps with their results.
using System.Collections.Generic;
using UnityEngine;

public class PetPage : MonoBehaviour
{
    public GameObject buttonClose;
    public GameObject buttonFeed;
    public GameObject buttonGenius;
    public GameObject buttonFight;
    public GameObject buttonPrePet;
    public GameObject buttonNextPet;
    public GameObject tabPet;
    public GameObject tabExploration;
    public GameObject tabs;
    public GameObject petInfoPage;
    public GameObject explorePage;

    public UILabel nameLabel;
    public UILabel levelLabel;
    public GameObject fightingSprite;
    public UITexture petTexture;

    /// <summary>
    /// Inactive parts of the view, copied each time one of them opens.
    /// </summary>
    public FoodView foodViewTemplate;
    public GeniusView geniusViewTemplate;
    public PetExploreResultPage exploreResultTemplate;

    public List<FWPetCurrentState> currentstates = new List<FWPetCurrentState>();
    public UIPetObverser dataObverser { get; private set; }

    private int currentPetIndex_;
    private int requestFightPetId_;
    private GeniusCloseObverser extraViewClose_;

    void Awake()
    {
        // Made here, before the map tiles are shown, since they add their timers to it.
        dataObverser = new UIPetObverser();
        dataObverser.PetDataRespondCallBack = OnPetData;
        dataObverser.PetExploreRespondDataCallback = OnPetExplore;
        dataObverser.PetSelectFightDataCallBack = OnPetSelectFight;
        dataObverser.PetExploreResultCallBack = OnPetExploreResult;
        extraViewClose_ = new GeniusCloseObverser();
        extraViewClose_.OnGeniusViewClose = OnExtraViewClose;
        FWPetLogic.Instance.AddObserver(dataObverser);
    }

    void Start()
    {
        UIEventListener.Get(buttonClose).onClick = (GameObject go) => { Messenger.Broadcast(FWEventType.U2U_RemovePetPage); };
        UIEventListener.Get(buttonFeed).onClick = OnButtonFeedClicked;
        UIEventListener.Get(buttonGenius).onClick = OnButtonGeniusClicked;
        UIEventListener.Get(buttonFight).onClick = OnButtonFightClicked;
        UIEventListener.Get(buttonPrePet).onClick = (GameObject go) => { ShowPet(currentPetIndex_ - 1); };
        UIEventListener.Get(buttonNextPet).onClick = (GameObject go) => { ShowPet(currentPetIndex_ + 1); };
        UIEventListener.Get(tabPet).onClick = (GameObject go) => { ShowTab(false); };
        UIEventListener.Get(tabExploration).onClick = (GameObject go) => { ShowTab(true); };
        ShowTab(false);
        FWPetLogic.Instance.RequestPetCurrentState();
        if (PlayerPrefs.GetString("FWNewbieGuideEventType.Guide_pet_explore", "false") == "false")
        {
            FWNewbieGuideManager.Instance.HandleEvent(FWNewbieGuideEventType.Guide_pet_explore);
        }
    }

    void OnDestroy()
    {
        FWPetLogic.Instance.RemoveObserver(dataObverser);
    }

    /// <summary>
    /// While a view opened from this page is up, the page's tabs and close button are hidden.
    /// </summary>
    public void OnExtraViewOpen()
    {
        tabs.SetActive(false);
    }

    /// <summary>
    /// The closed view may have shown another skeleton, so the page's pet is drawn again.
    /// </summary>
    public void OnExtraViewClose()
    {
        tabs.SetActive(true);
        ShowPet(currentPetIndex_);
    }

    private void ShowTab(bool exploration)
    {
        petInfoPage.SetActive(!exploration);
        explorePage.SetActive(exploration);
    }

    private void OnPetData(NetWorkHttpError error, Dictionary<int, FWPetCurrentState> petCurrentStateDic)
    {
        if (error.nCode != 0)
        {
            TipsLayer.showError(error.nCode, gameObject);
            return;
        }
        currentstates = new List<FWPetCurrentState>(petCurrentStateDic.Values);
        ShowPet(currentPetIndex_);
        ShowMaps();
    }

    /// <summary>
    /// Shows the pet at index, going round past either end of the list.
    /// </summary>
    private void ShowPet(int index)
    {
        if (currentstates.Count == 0)
        {
            return;
        }
        currentPetIndex_ = (index % currentstates.Count + currentstates.Count) % currentstates.Count;
        FWPetCurrentState pet = currentstates[currentPetIndex_];
        FWPetBaseInfo info = ConfigurationManager.Instance.PetConfig.GetPetBaseInfoById(pet.PetId);
        nameLabel.text = info != null ? info.Name : string.Empty;
        levelLabel.text = "Lv." + pet.Level;
        FWPetInfoInUserData petInfo = FWUserManager.GetInstance().SelfData.petInfo;
        fightingSprite.SetActive(petInfo != null && petInfo.FightingPetId == pet.PetId);
        UIPetSpineRender.Instance.LoadDataAsset(Resources.Load<SkeletonDataAsset>("spine/skeletonSource/FireDragon/skeleton_SkeletonData_ID_" + pet.PetId + "_Level_" + pet.ActivedCombatSkillId));
        UIPetSpineRender.Instance.SetDefaultAnimation("stand");
        petTexture.mainTexture = UIPetSpineRender.Instance.CameraRenderTexture;
    }

    /// <summary>
    /// Each map tile shows the pet exploring there, if any.
    /// </summary>
    private void ShowMaps()
    {
        foreach (PetExplorePageMapItem mapItem in explorePage.GetComponentsInChildren<PetExplorePageMapItem>(true))
        {
            FWPetCurrentState explorer = currentstates.Find(pet => pet.MapId == mapItem.mapId);
            mapItem.ShowContent(this, mapItem.mapId, explorer, this);
        }
    }

    private GameObject OpenExtraView(Component template)
    {
        OnExtraViewOpen();
        GameObject view = NGUITools.AddChild(gameObject, template.gameObject);
        view.SetActive(true);
        return view;
    }

    private void OnButtonFeedClicked(GameObject go)
    {
        if (currentstates.Count == 0)
        {
            return;
        }
        FoodView foodView = OpenExtraView(foodViewTemplate).GetComponent<FoodView>();
        foodView.initData(currentstates[currentPetIndex_], PackageAndBuildData.GetInstance().PackageData);
        foodView.obverser = dataObverser;
        foodView.delegateObj = extraViewClose_;
    }

    private void OnButtonGeniusClicked(GameObject go)
    {
        if (currentstates.Count == 0)
        {
            return;
        }
        GeniusView geniusView = OpenExtraView(geniusViewTemplate).GetComponent<GeniusView>();
        geniusView.initData(currentstates[currentPetIndex_], dataObverser, extraViewClose_);
    }

    private void OnButtonFightClicked(GameObject go)
    {
        if (currentstates.Count == 0)
        {
            return;
        }
        requestFightPetId_ = currentstates[currentPetIndex_].PetId;
        FWPetLogic.Instance.RequestPetSelectFight(requestFightPetId_);
    }

    private void OnPetSelectFight(NetWorkHttpError error, FWSelectPetGotoFightRespondData data)
    {
        if (error.nCode != 0)
        {
            TipsLayer.showError(error.nCode, gameObject);
            return;
        }
        FWUserManager.GetInstance().SelfData.petInfo.FightingPetId = requestFightPetId_;
        ShowPet(currentPetIndex_);
    }

    /// <summary>
    /// The pet has left: the pet states are fetched again to start its timer on the map.
    /// </summary>
    private void OnPetExplore(NetWorkHttpError error, FWPetExploreRespondData data)
    {
        if (error.nCode != 0)
        {
            TipsLayer.showError(error.nCode, gameObject);
            return;
        }
        FWPetLogic.Instance.RequestPetCurrentState();
    }

    /// <summary>
    /// One result page per pet back from its trip; confirming it fetches the pet states again.
    /// </summary>
    private void OnPetExploreResult(NetWorkHttpError error, FWPetExploreResultRespondData data)
    {
        if (error.nCode != 0)
        {
            TipsLayer.showError(error.nCode, gameObject);
            return;
        }
        foreach (KeyValuePair<int, PetExploreResult> result in data.Data)
        {
            if (result.Value.state == PetExploreResultState.ExploreComplete)
            {
                PetExploreResultPage resultPage = OpenExtraView(exploreResultTemplate).GetComponent<PetExploreResultPage>();
                resultPage.Show(result.Key, result.Value, () =>
                {
                    OnExtraViewClose();
                    FWPetLogic.Instance.RequestPetCurrentState();
                });
            }
        }
    }
}
