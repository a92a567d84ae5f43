/*
 * Shows the rewards of a finished exploration and closes on confirm. Show fills the basic grid
 * with Basic plus DirectAward items and the extra grid with FallTreasure items, but only when the
 * pet id is non-zero, the state is ExploreComplete and all three award kinds are present;
 * otherwise both grids stay empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PetExploreResultPage : MonoBehaviour
{
	public GameObject confirmButton;

	public UIGrid basicRewardGrid;
	public UIGrid extraRewardGrid;

	public UITexture petTexture;

	public void Show(int petid, PetExploreResult result, Action callback = null)
	{
		if (petid != 0 && result!=null && result.Result != null && basicRewardGrid !=null && extraRewardGrid != null
            && result.state == PetExploreResultState.ExploreComplete
            &&result.Result.ContainsKey(PetExploreResultAwardType.Basic)
			&&result.Result.ContainsKey(PetExploreResultAwardType.DirectAward)
			&&result.Result.ContainsKey(PetExploreResultAwardType.FallTreasure))
		{
            List<FWPetMapBaseAwardItem> basicRewardList = new List<FWPetMapBaseAwardItem>();
            basicRewardList.AddRange(result.Result[PetExploreResultAwardType.Basic]);
            basicRewardList.AddRange(result.Result[PetExploreResultAwardType.DirectAward]);
			ShowSlots(basicRewardGrid,basicRewardList);

            List<FWPetMapBaseAwardItem> extraRewardList = new List<FWPetMapBaseAwardItem>();
            extraRewardList.AddRange(result.Result[PetExploreResultAwardType.FallTreasure]);
            ShowSlots(extraRewardGrid,extraRewardList);
		}

		// The confirm button is wired whether or not rewards were shown, so the page can always be
		// closed; the callback runs before the page is destroyed.
		UIEventListener.Get(confirmButton).onClick = (GameObject go)=>
		{
            if (callback != null)
            {
                callback();
            }
			Destroy(gameObject);
		};
	}

	void ShowSlots(UIGrid grid,IEnumerable<FWPetMapBaseAwardItem> dropList)
	{
		if (dropList != null && grid != null)
		{
			foreach (FWPetMapBaseAwardItem droppedAward in dropList)
			{
				GameObject rewardGO = Instantiate(Resources.Load("UI/PetPage/PetExploreRewardItem")) as GameObject;
				if (rewardGO != null)
				{
					rewardGO.transform.parent = grid.transform;
					rewardGO.transform.localPosition = Vector3.zero;
					rewardGO.transform.localScale = Vector3.one;

					PetExploreRewardItem itemshow = rewardGO.GetComponent<PetExploreRewardItem>();

					// Items whose goods id is missing from the item config are left as blank
					// prefabs in the grid.
					if (ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(droppedAward.GoodsId))
					{
						itemshow.Show(droppedAward.GoodsId,ConfigurationManager.Instance.ItemConfig.DicItemConfig[droppedAward.GoodsId].strItemName,droppedAward.Count);
					}
				}
			}

			grid.Reposition();
		}
	}
}
