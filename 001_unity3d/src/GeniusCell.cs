/*
 * Shows one row of three passive-skill buttons for a single skill tier and reports clicks to its
 * owner. The owning view calls updateCell with the tier and the per-button states. From those
 * states the cell sets the tier label, each skill sprite, the equipped marker and the lock
 * overlay. A click looks up the cached state for that position and passes it, with the tier and
 * the 0-based index, to buttonDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeniusCell : MonoBehaviour
{
	private FWPetPassiveSkillLevel level_;
	private Dictionary<int, FWPetSkillItem> data_;
	
	/// <summary>
	/// Cached from the last updateCell; each stays STATE_NONE until then, and clicks report
	/// whatever is cached.
	/// </summary>
	private State button1State_;
	private State button2State_;
	private State button3State_;

	public GameObject textSprite_;
	public GameObject ItemButton1_;
	public GameObject ItemButton2_;
	public GameObject ItemButton3_;

	/// <summary>
	/// Assigned by the owning view before updateCell; clicks are dropped while it is null.
	/// </summary>
	public IGeniusCellButtonClick buttonDelegate;

	public enum State
	{
		STATE_NONE,
		STATE_LEVEL_UNREACH,
		STATE_LOCK,
		STATE_EQUIPED,
		STATE_UN_EQUIPED,
	}

	// Use this for initialization
	void Start ()
	{
		registerButtonClickEvent();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void registerButtonClickEvent()
	{
		// Assigning onClick instead of adding to it leaves one handler per button, each tied to a
		// fixed index 0, 1 or 2.
		UIEventListener.Get(ItemButton1_).onClick = onButton1Click;
		UIEventListener.Get(ItemButton2_).onClick = onButton2Click;
		UIEventListener.Get(ItemButton3_).onClick = onButton3Click;
	}
	
	private void onButton1Click(GameObject obj)
	{
		handleButtonClicked(0);
	}
	
	private void onButton2Click(GameObject obj)
	{
		handleButtonClicked(1);
	}
	
	private void onButton3Click(GameObject obj)
	{
		handleButtonClicked(2);
	}

	private void handleButtonClicked(int index)
	{
		State state = State.STATE_NONE;
		if(index == 0)
		{
			state = button1State_;
		}
		else if(index == 1)
		{
			state = button2State_;
		}
		else if(index == 2)
		{
			state = button3State_;
		}

		if(buttonDelegate != null)
		{
			buttonDelegate.geniusCellButtonClick(level_, index, state);
		}
	}

	/// <summary>
	/// Positions are 0-based but the sprite helper takes 1-based skill numbers, so index 1 asks for
	/// skill 2. Locked and level-unreached states share the same name with "_lock" appended.
	/// </summary>
	private string getButtonSpriteName(State state, FWPetPassiveSkillLevel level, int index)
	{
		string str = string.Empty;
		if(state == State.STATE_LOCK || 
		   state == State.STATE_LEVEL_UNREACH)
		{
			string id = UITools.getPassiveSkillSpriteName(level, index + 1);
			str = id + "_lock";
		}
		else
		{
			str = UITools.getPassiveSkillSpriteName(level, index + 1);
		}
		return str;
	}

	private bool isShowButtonEquipedState(State state)
	{
		bool b = false;
		if(state == State.STATE_EQUIPED)
		{
			b = true;
		}
		return b;
	}

	/// <summary>
	/// Returns null for any index outside 0-2, so playButtonAnimation needs an index in that range.
	/// </summary>
	public GameObject getButton(int index)
	{
		GameObject button = null;
		if(index == 0)
		{
			button = ItemButton1_;
		}
		else if(index == 1)
		{
			button = ItemButton2_;
		}
		else if(index == 2)
		{
			button = ItemButton3_;
		}
		return button;
	}

	public void playButtonAnimation(int index)
	{
		GameObject button = getButton(index);
		GameObject equipedObj = button.transform.FindChild("ItemEquiped").gameObject;
		equipedObj.GetComponent<ItemEquiped>().playAnimation();
	}

	public State getButtonState(int index)
	{
		State state = State.STATE_NONE;
		if(index == 0)
		{
			state = button1State_;
		}
		else if(index == 1)
		{
			state = button2State_;
		}
		else if(index == 2)
		{
			state = button3State_;
		}
		return state;
	}

	/// <summary>
	/// Needs at least three states, used in button order; extra entries are ignored. A shorter list
	/// is logged and leaves the previous tier, data and states untouched.
	/// </summary>
	public void updateCell(FWPetPassiveSkillLevel level, Dictionary<int, FWPetSkillItem> data, List<State> buttonStateList)
	{
		if(buttonStateList.Count < 3)
		{
			Debug.LogError("GeniusCell updateCell buttonStateList count must >= 3");
			return;
		}
		level_ = level;
		data_ = data;
		button1State_ = buttonStateList[0];
		button2State_ = buttonStateList[1];
		button3State_ = buttonStateList[2];

		string spriteName = string.Empty;
		// The label number matches the pet level the view requires for the tier (10, 25 or 35);
		// any other tier leaves the label sprite unchanged.
		if(level == FWPetPassiveSkillLevel.Elementary)
		{
			spriteName = "Sprite_Pet_TextLv10";
		}
		else if(level == FWPetPassiveSkillLevel.Intermediate)
		{
			spriteName = "Sprite_Pet_TextLv25";
		}
		else if(level == FWPetPassiveSkillLevel.Deluxe)
		{
			spriteName = "Sprite_Pet_TextLv35";
		}

		if(spriteName.Length > 0)
		{
			textSprite_.GetComponent<UISprite>().spriteName = spriteName;
		}

		if(buttonStateList.Count >= 3)
		{
			// Each button needs children named "SkillSprite", "ItemEquiped" and "LockSprite"; the
			// equipped marker shows only for STATE_EQUIPED.
			ItemButton1_.transform.FindChild("SkillSprite").GetComponent<UISprite>().spriteName = getButtonSpriteName(buttonStateList[0], level, 0);
			ItemButton2_.transform.FindChild("SkillSprite").GetComponent<UISprite>().spriteName = getButtonSpriteName(buttonStateList[1], level, 1);
			ItemButton3_.transform.FindChild("SkillSprite").GetComponent<UISprite>().spriteName = getButtonSpriteName(buttonStateList[2], level, 2);

			(ItemButton1_.transform.FindChild("ItemEquiped")).gameObject.SetActive(isShowButtonEquipedState(buttonStateList[0]));
			(ItemButton2_.transform.FindChild("ItemEquiped")).gameObject.SetActive(isShowButtonEquipedState(buttonStateList[1]));
			(ItemButton3_.transform.FindChild("ItemEquiped")).gameObject.SetActive(isShowButtonEquipedState(buttonStateList[2]));

			// handle lock status
			List<GameObject> lockSpriteList = new List<GameObject>();
			GameObject lockObj1 = (ItemButton1_.transform.FindChild("LockSprite")).gameObject;
			lockSpriteList.Add(lockObj1);
			GameObject lockObj2 = (ItemButton2_.transform.FindChild("LockSprite")).gameObject;
			lockSpriteList.Add(lockObj2);
			GameObject lockObj3 = (ItemButton3_.transform.FindChild("LockSprite")).gameObject;
			lockSpriteList.Add(lockObj3);

			// The overlay shows only for STATE_LEVEL_UNREACH, while STATE_LOCK is conveyed by the
			// "_lock" skill sprite. So states [EQUIPED, LOCK, LEVEL_UNREACH] activate only the
			// third overlay.
			for(int i = 0; i != lockSpriteList.Count; ++i)
			{
				GameObject obj = lockSpriteList[i];
				if(buttonStateList[i] == State.STATE_LEVEL_UNREACH)
				{
					obj.SetActive(true);
				}
				else
				{
					obj.SetActive(false);
				}
			}
		}
	}
}
