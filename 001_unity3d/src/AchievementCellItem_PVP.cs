/*
 * Runs the same row logic as AchievementCellItem for PvP achievements, with a progress readout
 * added: updateItem also writes completedValue and the item's threshold into two labels. It reuses
 * AchievementCellItem.State rather than declaring its own enum. Start wires the claim button to
 * the same U2U_ClickGetButtonInAchievment broadcast carrying key, so listeners cannot tell the two
 * row types apart by the event alone. All row parts are found by child name under the prefab.
 */
using UnityEngine;

public class AchievementCellItem_PVP : MonoBehaviour {

	public GameObject descriptionLabel_;
	/// <summary>
	/// numLabel1_ shows the caller-supplied completed count; numLabel2_ shows the item's target
	/// threshold.
	/// </summary>
	public GameObject numLabel1_;
	public GameObject numLabel2_;
	
	public GameObject awardOneView_;
	public GameObject awardTwoView_;
	
	public GameObject stateView_;

	/// <summary>
	/// Broadcast as the click payload; it stays null unless the code filling the list assigns it.
	/// </summary>
	public string key = null;
	
	// Use this for initialization
	void Start () 
	{
		var button_obj = getButtonView();
		// Assigning onClick replaces any handler already on the button rather than adding another
		// one.
		UIEventListener.Get(button_obj).onClick = onStateGetButtonClick;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	private void onStateGetButtonClick(GameObject obj)
	{
		Messenger.Broadcast<string>(FWEventType.U2U_ClickGetButtonInAchievment, key);
	}
	
	public GameObject getButtonView()
	{
		var button_obj = stateView_.transform.FindChild("GetAvailableState").gameObject;
		return button_obj;
	}
	
	/// <summary>
	/// completedValue is shown as given and not clamped to threshold; for example, 7 with threshold
	/// 5 displays 7 and 5 side by side.
	/// </summary>
	public void updateItem(AchievementConfig.AchievementItem itemData, AchievementCellItem.State state, int completedValue)
	{
		var backgroud_tran = this.transform.FindChild("BkgSprite/IconSprite");
		if(backgroud_tran)
		{
			var backgroud_obj = backgroud_tran.gameObject;
			if(backgroud_obj)
			{
				string spriteName = string.Empty;
				// Only scores 10, 15 and 20 pick an icon; any other score leaves spriteName empty
				// and the current sprite unchanged.
				if(itemData.score == 10)
				{
					spriteName = "Sprite_Achievement_Icon10Dot";
				}else if(itemData.score == 15)
				{
					spriteName = "Sprite_Achievement_Icon15Dot";
				}else if(itemData.score == 20)
				{
					spriteName = "Sprite_Achievement_Icon20Dot";
				}
				if(spriteName.Length > 0)
				{
					UISprite icon_sprite_view = backgroud_obj.GetComponent<UISprite>();
					icon_sprite_view.spriteName = spriteName;
				}
			}
		}
		
		UILabel description_label_view = descriptionLabel_.GetComponent<UILabel>();
		description_label_view.text = itemData.desc;

		UILabel numLabel_1_view = numLabel1_.GetComponent<UILabel>();
		numLabel_1_view.text = completedValue.ToString();

		UILabel numLabel_2_view = numLabel2_.GetComponent<UILabel>();
		numLabel_2_view.text = itemData.threshold.ToString();
		
		// Award lists of length 0 or 3 and above touch neither award view, so a reused row keeps
		// its old awards.
		if(itemData.awardList.Count == 1)
		{
			showOneAward();
			var award_data_1 = itemData.awardList[0];
			var numLabel_obj = awardOneView_.transform.FindChild("GoodsBkgSprite_1/NumBkgSprite/NumLabel");
			UILabel num_label_1 = numLabel_obj.GetComponent<UILabel>();
			num_label_1.text = award_data_1.count.ToString();
			
			var goodBkg_obj = awardOneView_.transform.FindChild("GoodsBkgSprite_1");
			UISprite good_bkg_sprite_1 = goodBkg_obj.GetComponent<UISprite>();
			good_bkg_sprite_1.spriteName = UITools.getGoodsIconSpriteName( award_data_1.goodsID );
		}
		else if(itemData.awardList.Count == 2)
		{
			// Index 0 goes to slot _1 and index 1 to slot _2 of the two-award view.
			showTwoAward();
			var award_data_1 = itemData.awardList[0];
			var award_data_2 = itemData.awardList[1];
			var numLabel_obj_1 = awardTwoView_.transform.FindChild("GoodsBkgSprite_1/NumBkgSprite/NumLabel");
			UILabel num_label_1 = numLabel_obj_1.GetComponent<UILabel>();
			num_label_1.text = award_data_1.count.ToString();
			var numLabel_obj_2 = awardTwoView_.transform.FindChild("GoodsBkgSprite_2/NumBkgSprite/NumLabel");
			UILabel num_label_2 = numLabel_obj_2.GetComponent<UILabel>();
			num_label_2.text = award_data_2.count.ToString();
			
			var goodBkg_obj_1 = awardTwoView_.transform.FindChild("GoodsBkgSprite_1");
			UISprite good_bkg_sprite_1 = goodBkg_obj_1.GetComponent<UISprite>();
			good_bkg_sprite_1.spriteName = UITools.getGoodsIconSpriteName( award_data_1.goodsID );
			var goodBkg_obj_2 = awardTwoView_.transform.FindChild("GoodsBkgSprite_2");
			UISprite good_bkg_sprite_2 = goodBkg_obj_2.GetComponent<UISprite>();
			good_bkg_sprite_2.spriteName = UITools.getGoodsIconSpriteName( award_data_2.goodsID );
			
		}
		
		// Any other state value, such as ACHIEVEMENT_NONE, changes none of the three state
		// children.
		if(state == AchievementCellItem.State.ACHIEVEMENT_HAS_GOT)
		{
			var has_got_view = stateView_.transform.FindChild("HaseGotState").gameObject;
			has_got_view.SetActive(true);
			var un_reach_view = stateView_.transform.FindChild("UnReachState").gameObject;
			un_reach_view.SetActive(false);
			var get_available_view = stateView_.transform.FindChild("GetAvailableState").gameObject;
			get_available_view.SetActive(false);
		}
		else if(state == AchievementCellItem.State.ACHIEVEMENT_GET_AVAILABLE)
		{
			var has_got_view = stateView_.transform.FindChild("HaseGotState").gameObject;
			has_got_view.SetActive(false);
			var un_reach_view = stateView_.transform.FindChild("UnReachState").gameObject;
			un_reach_view.SetActive(false);
			var get_available_view = stateView_.transform.FindChild("GetAvailableState").gameObject;
			get_available_view.SetActive(true);
		}
		else if(state == AchievementCellItem.State.ACHIEVEMENT_UNREACH)
		{
			var has_got_view = stateView_.transform.FindChild("HaseGotState").gameObject;
			has_got_view.SetActive(false);
			var un_reach_view = stateView_.transform.FindChild("UnReachState").gameObject;
			un_reach_view.SetActive(true);
			var get_available_view = stateView_.transform.FindChild("GetAvailableState").gameObject;
			get_available_view.SetActive(false);
		}
		
	}
	
	private void showOneAward()
	{
		awardOneView_.SetActive(true);
		awardTwoView_.SetActive(false);
	}
	/// <summary>
	/// After either helper runs, exactly one of the two award containers is visible.
	/// </summary>
	private void showTwoAward()
	{
		awardOneView_.SetActive(false);
		awardTwoView_.SetActive(true);
	}
}
