/*
 * Renders one map tile on the pet exploration page and wires its hint and click behaviour.
 * ShowContent looks up the map config and picks a status: inExplore when a pet is passed,
 * otherwise canExplore or locked by comparing the player's total combat power with the map's
 * TotalCombatForce condition. It then toggles the lock, pet icon and timer widgets to match.
 * Locked and exploring tiles get a RemarkLayerLisenter hint, exploring tiles also subscribe to the
 * page observer's time updates, and explorable tiles show reward slots and open a preview page on
 * click. exploreShowVersion is bumped on every ShowContent, so time handlers from earlier calls
 * stop acting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetExplorePageMapItem : MonoBehaviour
{
	public int mapId;
    public UILabel positionNameLabel;
    
    public GameObject lockSprite;

	/// <summary>
	/// Persists between calls: ShowContent only overwrites it when map data exists and either a pet
	/// is given or a TotalCombatForce condition is found; otherwise the previous status still
	/// drives the widgets.
	/// </summary>
	public MapItemStatus currentStatus;
	public UISprite petIcon;
	public UISlider timeScrollBar;
	public UILabel timeLabel;

    public UISprite mapTypeSprite;

    public GameObject slotsGrid;

    /// <summary>
    /// Incremented at the start of each ShowContent; time handlers capture its value when added and
    /// ignore updates once it has moved on.
    /// </summary>
    private int exploreShowVersion;
    /// <summary>
    /// The click delegate added for the canExplore state, kept so the next ShowContent can detach
    /// exactly that delegate.
    /// </summary>
    private UIEventListener.VoidDelegate previewClick;

    public enum MapItemStatus{
        locked, // 锁定
        canExplore,
        inExplore,
    }

    public void ShowContent(PetPage petpage,int mapID,FWPetCurrentState pet = null,PetPage parentPage = null)
    {
        // Bumping the version first turns every time handler from an earlier call into a no-op
        // before any new one is added.
        exploreShowVersion++;
        // Only this tile's preview handler is taken off; RemarkLayerLisenter's hint handler on the
        // same onClick is added once, in its Start, and must stay.
        if (previewClick != null)
        {
            UIEventListener.Get(gameObject).onClick -= previewClick;
            previewClick = null;
        }

        // The exploring widgets start hidden; only the inExplore branch below turns them back on.
        if (petIcon!= null)
        {
            petIcon.gameObject.SetActive(false);
        }

        if (timeScrollBar != null)
        {
            timeScrollBar.gameObject.SetActive(false);
        }

        if (timeLabel != null)
        {
            timeLabel.gameObject.SetActive(false);
        }

		mapId = mapID;
		FWPetMap mapData = null;
		if (ConfigurationManager.Instance.PetConfig.Map.ContainsKey(mapId))
		{
			mapData = ConfigurationManager.Instance.PetConfig.Map[mapId];
		}

		FWPetBaseInfo petBaseInfo = null;
		if (pet != null && ConfigurationManager.Instance.PetConfig.PetBaseInfo.ContainsKey(pet.PetId))
		{
			petBaseInfo = ConfigurationManager.Instance.PetConfig.PetBaseInfo[pet.PetId];
		}

		int totalCombatForceNeeded = 0;

		if (mapData != null)
    	{
			if (pet !=null)
			{
				currentStatus = MapItemStatus.inExplore;
			}
			else
			{
	        	// Only the first TotalCombatForce condition decides; e.g. power 1200 against
	        	// CountNeeded 1500 gives locked and a hint quoting 1500. Other condition types are
	        	// skipped, and with none found the needed value stays 0.
	        	foreach (FWPetUnlockCondition condition in mapData.UnlockConditionList)
	        	{
	        		if (condition.ConditionType == FWPetUnlockConditionType.TotalCombatForce)
	        		{
						currentStatus = FWUserManager.GetInstance().SelfData.totalCombatPower >= condition.CountNeeded? MapItemStatus.canExplore : MapItemStatus.locked;
						totalCombatForceNeeded = condition.CountNeeded;
						break;
	        		}
	        	}
			}
        	
        	positionNameLabel.text = mapData.Name;
		}

        if (lockSprite != null)
        {
            lockSprite.gameObject.SetActive(currentStatus == MapItemStatus.locked);
        }

        if (mapData != null && mapTypeSprite != null) 
        {  
            // The sprite name is built from the map type, e.g. MapType 3 gives
            // "PetExploreMapItemIcon_3".
            mapTypeSprite.spriteName = "PetExploreMapItemIcon_"+mapData.MapType;
        }

        if (currentStatus == MapItemStatus.locked)
        {
            // An existing RemarkLayerLisenter is reused and one is added only when absent, so
            // repeated ShowContent calls do not stack components.
            RemarkLayerLisenter l = gameObject.GetComponent<RemarkLayerLisenter>()?? gameObject.AddComponent<RemarkLayerLisenter>();
            if (l != null)
            {
                // The hint content quotes totalCombatForceNeeded, the CountNeeded found in the
                // condition loop above.
                l.Init(RemarkType.TitleContent, RemarkPositionType.Up,"达到",string.Format("战力{0}可解锁。",totalCombatForceNeeded),string.Empty);
            }
        }
        else if (currentStatus == MapItemStatus.inExplore)
        {
			if (petIcon != null)
			{
				petIcon.gameObject.SetActive(true);
				if (pet != null)
				{
					// The icon name combines pet id and active combat skill id, e.g. pet 5 with
					// skill 2 gives "PetIcon_id_5_level_2".
					petIcon.spriteName = "PetIcon_id_"+pet.PetId+"_level_"+pet.ActivedCombatSkillId;
				}
			}

            if (timeLabel!= null)
            {
                timeLabel.gameObject.SetActive(true);
            }

            if (timeScrollBar!= null)
            {
                timeScrollBar.gameObject.SetActive(true);
            }

            RemarkLayerLisenter l = gameObject.GetComponent<RemarkLayerLisenter>()?? gameObject.AddComponent<RemarkLayerLisenter>();
            // The hint is only re-initialised when the pet's base info was found; otherwise the
            // component keeps whatever text it had before.
            if (l != null && petBaseInfo!= null)
            {
                l.Init(RemarkType.TitleContent, RemarkPositionType.Up,petBaseInfo.Name,"正在探险。",string.Empty);
            }
            if (petpage != null)
			{
				// This handler is added with += on every inExplore call and never removed; a
				// handler from an earlier call does nothing once the tile is shown again.
				int version = exploreShowVersion;
				// The lambda captures pet, version and mapId, so each call's handler keeps
				// updating its own pet until a later ShowContent changes exploreShowVersion.
				petpage.dataObverser.UpdateTimeCallBack += (states)=>
				{
					if (pet != null && version == exploreShowVersion)
                	{
                    	// Acts only when the broadcast dictionary contains this pet's id; the
                    	// remaining time is read from the captured pet object, not from the
                    	// dictionary entry.
                    	if (timeLabel != null && timeScrollBar != null && states.ContainsKey(pet.PetId))
                    	{
							timeLabel.text = UITools.GetFormatTime(pet.ExploreTimeRemaining);
							if(ConfigurationManager.Instance.PetConfig.Map.ContainsKey(mapId))
							{
								// Fill is remaining time over the map's CircleTime, e.g. 300 left
								// of 600 gives 0.5, so the bar empties as the exploration runs
								// down.
								timeScrollBar.value = pet.ExploreTimeRemaining*1.0f/(ConfigurationManager.Instance.PetConfig.Map[mapId].CircleTime)*1.0f;
							}

                            if (pet.ExploreTimeRemaining == 1)
                            {
                                // When the remaining time reads 1, the explore result is requested
                                // 3 seconds later through CallLaterMono.
                                CallLaterMono.instance.delayCall(()=>{FWPetLogic.Instance.RequestPetExploreResult();},3.0f);
                            }
                    	}
                	}
				};
			}
        }
        else if (currentStatus == MapItemStatus.canExplore)
        {
            ShowSlots(mapData);

            // The same delegate goes into previewClick so the next ShowContent can remove it with
            // -=.
            UIEventListener.Get(gameObject).onClick = previewClick = (GameObject go)=>
            {
                if (parentPage!= null){
                    // OnExtraViewOpen here is paired with OnExtraViewClose, which the preview page
                    // calls through the callback given to InitData.
                    parentPage.OnExtraViewOpen();
                }
                GameObject explorePreviewViewGO = Instantiate(Resources.Load("UI/PetPage/PetExplorePreViewPage")) as GameObject;
                if (explorePreviewViewGO != null)
                {
                    // The preview is placed under the pet page's explore page with unit scale at
                    // the local origin.
                    explorePreviewViewGO.transform.parent = petpage.explorePage.transform;
                    explorePreviewViewGO.transform.localScale = Vector3.one;
                    explorePreviewViewGO.transform.localPosition = Vector3.zero;

                    PetExplorePreViewPage previewViewPage = explorePreviewViewGO.GetComponent<PetExplorePreViewPage>();
                    // InitData is only called when parentPage and mapData are both non-null;
                    // otherwise the preview opens without data.
                    if (previewViewPage != null && mapData != null && parentPage!= null)
                    {
                        previewViewPage.InitData(petpage.currentstates,mapData,() => {parentPage.OnExtraViewClose();});
                    }
                }
            };
        }
    }

    private void DelayGetExploreResult()
    {
    }

    IEnumerator StartCountDown(FWPetCurrentState pet)
    {
        int delayTime = 0;
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Splits seconds into fields without zero padding, e.g. 3725 gives "1:2:5", 125 gives "00:2:5"
    /// and 60 gives "00:00:60".
    /// </summary>
    private string GetTimeFormat(long time)
    {
        if (time <= 60)
        {
            return string.Format("00:00:{0}",time);
        }
        else if (time > 60 && time <= 3600)
        {
            return string.Format("00:{0}:{1}",time/60,time%60);
        }
        else
        {
            return string.Format("{0}:{1}:{2}",time/3600,(time%3600)/60,time%60);
        }
    }

    /// <summary>
    /// Clears old CommonItem children, then adds one slot per base award scaled to 0.75 under
    /// slotsGrid and repositions the grid; a null map leaves the tile unchanged.
    /// </summary>
    private void ShowSlots(FWPetMap mapData)
    {
        if (mapData != null)
        {
            int index = 0;
            CommonItem[] commitems = GetComponentsInChildren<CommonItem>();
            foreach (CommonItem c in commitems)
            {
                // DestroyImmediate removes the items at once, whereas Destroy waits until the end
                // of the frame, by which time Reposition below would already have laid them out.
                DestroyImmediate(c.gameObject);
            }

            foreach (FWPetMapBaseAwardItem awardItem in  mapData.BasicAwardList)
            {
                GameObject slotItemGO = Instantiate(Resources.Load("UI/PetPage/exploreSlotsItems")) as GameObject;
                if (slotItemGO != null)
                {
                    if (slotsGrid != null)
                    {
                        // Without slotsGrid the slot is left at the scene root.
                        slotItemGO.transform.parent = slotsGrid.transform;
                    }
                    slotItemGO.transform.localScale = Vector3.one*0.75f;
                    slotItemGO.transform.localPosition = Vector3.zero;

                    // Expects a UISprite on the slot prefab's root; the icon name comes from the
                    // award's goods id.
                    slotItemGO.GetComponent<UISprite>().spriteName = UITools.getGoodsIconSpriteName(awardItem.GoodsId);
                }
            }
            if (slotsGrid != null)
            {
                slotsGrid.GetComponent<UIGrid>().Reposition();
            }
        }
    }

    /// <summary>
    /// Shows or hides the whole reward slot grid; a null slotsGrid is ignored.
    /// </summary>
    public void ActionShowSlots(bool show)
    {
        if(slotsGrid != null)
        {
            slotsGrid.gameObject.SetActive(show);
        }
    }
}
