/*
 * Shows an exploration preview for one map: its rewards, duration and coin cost, and one candidate
 * pet at a time with name, Spine render and explore skills. InitData fills the map parts at once
 * and stores the pet list; Start, which Unity runs after InitData when InitData is called right
 * after Instantiate, picks the first pet and decides whether the prev/next buttons show. Prev and
 * next cycle through the list with wrap-around. The explore button checks that the pet is idle and
 * the coin cost is met, sends the request, runs the close callback and destroys the page; the back
 * button does the same without the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PetExplorePreViewPage : MonoBehaviour
{
	public GameObject backbutton;

	public UIGrid exploreSkillGrid;
	public UIGrid baseRewardGrid;
	public UIGrid extraRewardGrid;

	public UITexture petTexture;

	public UILabel petnameLabel;

	public UILabel mapNameLabel;

    public UILabel timeLabel;

	public GameObject exploreButton;

    public UILabel exploreCostLabel;

	public GameObject prePetButton;
	public GameObject nextPetButton;

    /// <summary>
    /// The candidate pets passed to InitData, held by reference rather than copied.
    /// </summary>
    private List<FWPetCurrentState> currentstates;

	private FWPetCurrentState currentViewPet;

	/// <summary>
	/// Index of currentViewPet in currentstates, kept in step by ShowPrePet and ShowNextPet.
	/// </summary>
	private int currentViewPetIndex;

	private FWPetMap mapData;

    /// <summary>
    /// Runs on back and after a successful explore request, always before the page destroys itself.
    /// </summary>
    private Action closeCallback;

    public void InitData(List<FWPetCurrentState> pets,FWPetMap map, Action callBack = null)
	{
        closeCallback = callBack;
		currentstates = pets;
		mapData = map;
		// Map, reward and cost widgets are filled here at once; pet info waits for Start, once the
		// buttons can be wired.
		InitRewardInfo(map);
	}

	void Start()
	{
		if (currentstates != null && currentstates.Count >0)
		{
			// Picks the first pet only when none has been selected yet.
			if (currentViewPet == null)
			{
				currentViewPet = currentstates[0];
				currentViewPetIndex = 0;
			}

			ShowPetInfo(currentViewPet);
		}

		if (backbutton!= null)
		{
			UIEventListener.Get(backbutton).onClick = (GameObject go)=>
			{
                if(closeCallback != null)
                {
                   closeCallback();
                }

				Destroy(gameObject);
			};

		}

		if (prePetButton != null)
		{
			UIEventListener.Get(prePetButton).onClick = (GameObject go)=>
			{
				ShowPrePet();
			};
		}
		if (nextPetButton != null)
		{
			UIEventListener.Get(nextPetButton).onClick = (GameObject go)=>
			{
				ShowNextPet();
			};
		}


		if (exploreButton != null)
		{
			UIEventListener.Get(exploreButton).onClick += (GameObject go)=>
			{
				if (currentViewPet != null && mapData != null)
				{
					// A non-zero MapId means the pet is already exploring, so a tip is shown and
					// no request is sent.
					if (currentViewPet.MapId != 0)
					{
						TipsLayer.showTips("该宠物正在探险！",gameObject,false);
					}
					else    
					{
						// Entries with goods id -2 are checked against the player's coin; the
						// check passes if any such entry is affordable (e.g. cost 500 with 800
						// coin) and fails when there is no such entry.
						bool enoughUserCost = mapData.ExploreCostList
						.Where(item=>item.GoodsId == -2)
						.Any(item=>FWUserManager.GetInstance().SelfData.coin >= item.Count);
						if (enoughUserCost)
						{
							FWPetLogic.Instance.RequestPetExplore(currentViewPet.PetId,mapData.MapId);

                            if(closeCallback != null)
                            {
                               closeCallback();
                            }
                            Destroy(gameObject);
						}
						else
						{
							TipsLayer.showTips("探险所需材料不足！",gameObject,false);
						}
					}
				}
			};
		}


		// With zero or one pet there is nothing to cycle through, so both navigation buttons are
		// hidden.
		if (currentstates == null || currentstates.Count <=1)
		{
			if (prePetButton != null)
			{
				prePetButton.gameObject.SetActive(false);
			}
			if (nextPetButton != null)
			{
				nextPetButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Steps back one, wrapping from the first to the last, e.g. 3 pets at index 0 moves to 2; with
	/// a single pet the index is unchanged and nothing is redrawn.
	/// </summary>
	void ShowPrePet()
	{
		if (currentstates != null && currentstates.Count > 0)
		{
			int index = currentViewPetIndex;
			index--;
			if (index < 0 )
			{
				index = currentstates.Count - 1;
			}

			currentViewPet = currentstates[index];

			if (index != currentViewPetIndex)
			{
				ShowPetInfo(currentViewPet);
			}

			currentViewPetIndex = index;
		}
	}

	/// <summary>
	/// Steps forward one, wrapping from the last to the first, e.g. 3 pets at index 2 moves to 0.
	/// </summary>
	void ShowNextPet()
	{
		if (currentstates != null && currentstates.Count > 0)
		{
			int index = currentViewPetIndex;
			index++;
			if (index >= currentstates.Count)
			{
				index = 0;
			}

			currentViewPet = currentstates[index];

			if (index != currentViewPetIndex)
			{
				ShowPetInfo(currentViewPet);
			}

			currentViewPetIndex = index;
		}
	}

	/// <summary>
	/// Adds one reward item per base award and per random award, repositions each grid, then sets
	/// the duration and coin-cost labels; a null map leaves everything untouched.
	/// </summary>
	void InitRewardInfo(FWPetMap map)
	{
		if (map == null)
		{
			return;
		}

		if (mapNameLabel != null)
		{
			mapNameLabel.text = map.Name;
		}

		if (baseRewardGrid!= null)
		{
			foreach (FWPetMapBaseAwardItem awardItem in map.BasicAwardList)
			{
				GameObject rewardItemGO = Instantiate(Resources.Load("UI/PetPage/PetExploreRewardItem")) as GameObject;
				if (rewardItemGO != null)
				{
					rewardItemGO.transform.parent = baseRewardGrid.transform;
					rewardItemGO.transform.localScale = Vector3.one;
					// The grid's Reposition after the loop sets each item's final place.
					rewardItemGO.transform.position = Vector3.zero;

					PetExploreRewardItem rewardItem = rewardItemGO.GetComponent<PetExploreRewardItem>();
					// Items whose goods id is missing from the item config are still added but
					// left unfilled.
					if (rewardItem != null && ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(awardItem.GoodsId))
					{
					    string itemname = ConfigurationManager.Instance.ItemConfig.DicItemConfig[awardItem.GoodsId].strItemName;
						rewardItem.Show(awardItem.GoodsId,itemname,awardItem.Count);
					}
				}
			}

			baseRewardGrid.Reposition();
		}

		if (extraRewardGrid != null)
		{
			foreach (FWPetMapRandomAwardItem awardItem in map.RandomAwardList)
			{
				GameObject rewardItemGO = Instantiate(Resources.Load("UI/PetPage/PetExploreRewardItem")) as GameObject;
				if (rewardItemGO != null)
				{
					rewardItemGO.transform.parent = extraRewardGrid.transform;
					rewardItemGO.transform.localScale = Vector3.one;
					rewardItemGO.transform.position = Vector3.zero;

					PetExploreRewardItem rewardItem = rewardItemGO.GetComponent<PetExploreRewardItem>();
					if (rewardItem != null && ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(awardItem.GoodsId))
					{
						string itemname = ConfigurationManager.Instance.ItemConfig.DicItemConfig[awardItem.GoodsId].strItemName;
						rewardItem.Show(awardItem.GoodsId,itemname,awardItem.Count);
					}
				}
			}

			extraRewardGrid.Reposition();
		}

        if (timeLabel!= null)
        {
            timeLabel.text = UITools.GetFormatTime(map.CircleTime);
        }

        // Only the first cost entry with goods id -2 is shown; with none, the label keeps its
        // prefab text.
        foreach (FWPetMapBaseAwardItem item in map.ExploreCostList)
        {
            if (item.GoodsId == -2)
            {
                if (exploreCostLabel != null)
                {
                    exploreCostLabel.text = item.Count.ToString();
                }
                break;
            }
        }
	}

	/// <summary>
	/// Old items in exploreSkillGrid are removed before the new pet's skills are added, so only the
	/// current pet's skills are shown.
	/// </summary>
	void ShowPetInfo(FWPetCurrentState pet)
	{
		if (pet != null)
		{
			if (ConfigurationManager.Instance.PetConfig.PetBaseInfo.ContainsKey(pet.PetId))
			{
				FWPetBaseInfo info = ConfigurationManager.Instance.PetConfig.PetBaseInfo[pet.PetId];
				if (petnameLabel != null)
				{
					petnameLabel.text = string.Format("Lv.{0} {1}",pet.Level,info.Name);
				}
			}

			if (petTexture		 != null)
			{
				// The Spine asset path combines pet id and active combat skill id; the shared
				// UIPetSpineRender draws it into a render texture that the UITexture then shows.
				UIPetSpineRender.Instance.LoadDataAsset(Resources.Load<SkeletonDataAsset>("spine/skeletonSource/FireDragon/skeleton_SkeletonData_ID_"+pet.PetId+"_Level_"+pet.ActivedCombatSkillId));
				UIPetSpineRender.Instance.SetDefaultAnimation("stand");
				petTexture.mainTexture = UIPetSpineRender.Instance.CameraRenderTexture;
			}

			if (exploreSkillGrid != null)
			{
				// Each child is detached before Destroy because Destroy is deferred to the end of
				// the frame; detaching keeps it out of the Reposition below. The loop runs
				// backwards so unparenting does not shift the indices still to visit.
				for (int i = exploreSkillGrid.transform.childCount - 1; i >= 0; i--)
				{
					Transform child = exploreSkillGrid.transform.GetChild(i);
					child.parent = null;
					Destroy(child.gameObject);
				}
			}

			if (exploreSkillGrid != null && ConfigurationManager.Instance.PetConfig.ExploreSkill.ContainsKey(pet.PetId))
			{
				Dictionary<int,FWPetSkillItem> skillList = ConfigurationManager.Instance.PetConfig.ExploreSkill[pet.PetId];
				// Only the pet's active explore skill is shown, and only its
				// FWPetExploreSkillImpact entries; other impact types are skipped.
				if ( skillList.ContainsKey(pet.ActivedExploreSkillId))
				{
					FWPetSkillItem skillitem = skillList[pet.ActivedExploreSkillId];
					foreach(FWPetSkillImpact impact in skillitem.SkillImpactList)
					{
						FWPetExploreSkillImpact exploreimpact = impact as FWPetExploreSkillImpact;
						if (exploreimpact != null)
						{
							GameObject skillItemGO = Instantiate(Resources.Load("UI/PetPage/ExplorePageSkillItem")) as GameObject;
							if (skillItemGO != null)
							{
								skillItemGO.transform.parent = exploreSkillGrid.transform;
								skillItemGO.transform.localScale = Vector3.one;
								skillItemGO.transform.localPosition = Vector3.zero;

								ExplorePageSkillItem skillitemShow = skillItemGO.GetComponent<ExplorePageSkillItem>();
								if (skillitemShow != null)
								{
									// The first argument is true when the impact's map type is 0
									// or equals this map's type.
									skillitemShow.Show((int)exploreimpact.AffectedMapType == 0 || exploreimpact.AffectedMapType == mapData.MapType,exploreimpact.Desc);
								}
							}
						}
					}

                    exploreSkillGrid.Reposition();
				}
			}
		}
	}
}
