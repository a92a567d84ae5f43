/*
 * Fills one achievement row in the UI from an AchievementConfig item and a State, and reports
 * clicks on its claim button. updateItem sets the score icon, the description, one or two award
 * slots and which state child is shown. Start hooks the GetAvailableState child's click so that it
 * broadcasts U2U_ClickGetButtonInAchievment carrying key, so key has to be assigned before a click
 * for listeners to know which row was pressed. Every part of the row is reached by looking up
 * child objects by name under the prefab.
 */
using UnityEngine;

public class AchievementCellItem : MonoBehaviour {
	/// <summary>
	/// Display state passed to updateItem; ACHIEVEMENT_NONE matches no branch there, so the three
	/// state children stay as they were.
	/// </summary>
	public enum State{
		ACHIEVEMENT_NONE,
		ACHIEVEMENT_HAS_GOT,
		ACHIEVEMENT_GET_AVAILABLE,
		ACHIEVEMENT_UNREACH,

	};

	public GameObject descriptionLabel_;

	public GameObject awardOneView_;
	public GameObject awardTwoView_;

	public GameObject stateView_;

	/// <summary>
	/// Sent as the broadcast payload on click; it stays null unless a caller assigns it.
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
		// Listeners receive this row's key, not the clicked object.
		Messenger.Broadcast<string>(FWEventType.U2U_ClickGetButtonInAchievment, key);
	}

	public GameObject getButtonView()
	{
		var button_obj = stateView_.transform.FindChild("GetAvailableState").gameObject;
		return button_obj;
	}

	/// <summary>
	/// Steps run as icon, description, awards, then state. Award slots and state children that no
	/// branch matches keep their previous content, which matters when a row object is reused for
	/// another item.
	/// </summary>
	public void updateItem(AchievementConfig.AchievementItem itemData, State state)
	{

		var backgroud_tran = this.transform.FindChild("BkgSprite/IconSprite");
		if(backgroud_tran)
		{
			var backgroud_obj = backgroud_tran.gameObject;
			if(backgroud_obj)
			{
				string spriteName = string.Empty;
				// Only scores 10, 15 and 20 pick an icon; for example, score 25 leaves spriteName
				// empty, so the current sprite is kept.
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

		// Lists of length 0 or 3 and above touch neither award view, so whatever was shown before
		// stays.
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
			// Index 0 fills slot _1 and index 1 fills slot _2 of the two-award view.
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

		// Each handled state turns exactly one of the three state children on and the other two
		// off.
		if(state == State.ACHIEVEMENT_HAS_GOT)
		{
			var has_got_view = stateView_.transform.FindChild("HaseGotState").gameObject;
			has_got_view.SetActive(true);
			var un_reach_view = stateView_.transform.FindChild("UnReachState").gameObject;
			un_reach_view.SetActive(false);
			var get_available_view = stateView_.transform.FindChild("GetAvailableState").gameObject;
			get_available_view.SetActive(false);
		}
		else if(state == State.ACHIEVEMENT_GET_AVAILABLE)
		{
			var has_got_view = stateView_.transform.FindChild("HaseGotState").gameObject;
			has_got_view.SetActive(false);
			var un_reach_view = stateView_.transform.FindChild("UnReachState").gameObject;
			un_reach_view.SetActive(false);
			var get_available_view = stateView_.transform.FindChild("GetAvailableState").gameObject;
			get_available_view.SetActive(true);
		}
		else if(state == State.ACHIEVEMENT_UNREACH)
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
	private void showTwoAward()
	{
		awardOneView_.SetActive(false);
		awardTwoView_.SetActive(true);
	}
}
