/*
 * Runs the pet talent screen: a scrolling list of three-button cells, one per passive-skill tier,
 * plus a right panel describing the selected skill with the action its state allows.
 * updateCellList derives each button's state from the pet's level and its unlocked and equipped
 * dictionaries. Cells report clicks through geniusCellButtonClick, which highlights the button and
 * rebuilds the panel. The unlock and equip buttons store the pending tier and index and send a
 * request through FWPetLogic. Replies arrive through observer callbacks, which update the local
 * dictionaries and rebuild both the list and the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeniusView : MonoBehaviour, IGeniusCellButtonClick
{

	private GameObject skillNameObj_;
	private GameObject skillDescriptionObj_;
	private GameObject rightBottomViewObj_;
	private GameObject buttonBackObj_;

	private GameObject addLabel1_;
	private GameObject addLabel2_;

	private GameObject confirmWindow_;

	private FWPetCurrentState petCurrentState_;
	/// <summary>
	/// Supplied by initData and subscribed to in Start, so initData must run before this
	/// component's Start.
	/// </summary>
	private UIPetObverser obverser_;

	/// <summary>
	/// Tier and 0-based index of the unlock awaiting confirmation or a reply; written by
	/// setRequestData and read when the reply succeeds.
	/// </summary>
	private FWPetPassiveSkillLevel requestUnlockSkillLevel_;
	private int requestUnlockSkillIndex_;

	/// <summary>
	/// Pending equip target, written when the equip button is pressed; a second press before the
	/// reply overwrites it.
	/// </summary>
	private FWPetPassiveSkillLevel requestEquipSkillLevel_;
	private int requestEquipSkillIndex_;

	private IViewClose delegate_;
	private bool isGuide_ = false;

	/// <summary>
	/// Cells in grid order; positions 0, 1 and 2 stand for the Elementary, Intermediate and Deluxe
	/// tiers throughout this class.
	/// </summary>
	private List<GameObject> skillItemList_ = new List<GameObject>();

	// Use this for initialization
	void Start ()
	{
		registerCallbackEvent();
		buttonBackObj_ = base.transform.FindChild("ButtonBack").gameObject;
		UIEventListener.Get(buttonBackObj_).onClick = onButtonBackClicked;

		skillNameObj_ = base.transform.FindChild("BkgSprite/BkgTexture/RightContainer/TitleBkg/TitleLabel").gameObject;
		skillDescriptionObj_ = base.transform.FindChild("BkgSprite/BkgTexture/RightContainer/ContentBkgSprite/DescriptionLabel").gameObject;
		rightBottomViewObj_ = base.transform.FindChild("BkgSprite/BkgTexture/RightContainer/BottomContainer").gameObject;

		addLabel1_ = base.transform.FindChild("BkgSprite/BkgTexture/RightContainer/ContentBkgSprite/AddLabel_1").gameObject;
		addLabel2_ = base.transform.FindChild("BkgSprite/BkgTexture/RightContainer/ContentBkgSprite/AddLabel_2").gameObject;

		// Builds the cells, then selects the first Elementary button with its current state so the
		// right panel is filled on opening.
		updateCellList();
		if(skillItemList_.Count > 0)
		{
			GeniusCell.State state = skillItemList_[0].GetComponent<GeniusCell>().getButtonState(0);
			geniusCellButtonClick(FWPetPassiveSkillLevel.Elementary, 0, state);
		}
		
		// setGuideMode must be called before Start for this animation to play.
		if(isGuide_)
		{
			playGuideUnlockAnimation();
		}
	}

	void registerCallbackEvent()
	{
		this.obverser_.UnLockPetEfficiencyCallabck += RespondUnlockPetSkill;
		this.obverser_.ChangePetEfficiencyCallback += RespondChangePetSkill;
	}

	void unregisterCallbackEvent()
	{
		this.obverser_.UnLockPetEfficiencyCallabck -= RespondUnlockPetSkill;
		this.obverser_.ChangePetEfficiencyCallback -= RespondChangePetSkill;
	}

	/// <summary>
	/// Unsubscribing stops the observer from calling back into a destroyed view.
	/// </summary>
	void OnDestroy()
	{
		unregisterCallbackEvent();
	}

	public void RespondUnlockPetSkill(NetWorkHttpError error, FWUnlockPetEfficiencyRespondData data)
	{
		// A nonzero nCode shows an error and leaves local state alone; only code 0 applies the
		// pending unlock.
		if (error.nCode != 0)
		{
			TipsLayer.showError(error.nCode, gameObject);
		}
		else
		{
			handleRequestUnlockSkillSuccess();
			// Sent after the local update, so listeners can refresh the balance the unlock spent.
			Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
			TipsLayer.showTips("购买成功", gameObject);
		}
	}

	public void RespondChangePetSkill(NetWorkHttpError error, FWChangePetEfficiencyRespondData data)
	{
		if(error.nCode != 0)
		{
			TipsLayer.showError(error.nCode, gameObject);
		}
		else
		{
			handleRequestEquipSkillSuccess();
			TipsLayer.showTips("装备成功", gameObject);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void setGuideMode()
	{
		isGuide_ = true;
	}

	public void initData(FWPetCurrentState petCurrentState, UIPetObverser obverser, IViewClose callback = null)
	{
		petCurrentState_ = petCurrentState;
		obverser_ = obverser;
		delegate_ = callback;
	}
	
	/// <summary>
	/// Calls SetOthersCanNotClick with false and attaches an unlock effect to each of the first
	/// cell's three buttons. Both last 3 seconds: the effects through Destroy's delay, and the
	/// click setting through the coroutine, which passes true.
	/// </summary>
	void playGuideUnlockAnimation()
	{
		UITools.SetOthersCanNotClick(null, false);
		if(skillItemList_ != null &&
		   skillItemList_.Count > 0)
		{
			GameObject item = skillItemList_[0];
			for(int i = 0; i != 3; ++i)
			{
				GameObject button = item.GetComponent<GeniusCell>().getButton(i);
				GameObject obj = Instantiate(Resources.Load("UI/FX/packageUnlockAn")) as GameObject;
				
				if(obj != null)
				{
					obj.transform.parent = button.transform;
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = Vector3.zero;
					Destroy(obj, 3.0f);
				}
			}
		}
		
		StartCoroutine(delayRestoreColliderEnable(3.0f));
	}
	
	IEnumerator delayRestoreColliderEnable(float seconds )
	{
		yield return new WaitForSeconds(seconds);
		UITools.SetOthersCanNotClick(null, true);
	}

	/// <summary>
	/// Appends the 1-based skill number to the pet's unlocked list for the pending tier (index 1
	/// adds 2). It then rebuilds the cells and shows the panel as unlocked but not equipped.
	/// </summary>
	void handleRequestUnlockSkillSuccess()
	{
		Dictionary<FWPetPassiveSkillLevel, List<int>> dic = petCurrentState_.UnlockedPassiveSkillDic;
		List<int> list = dic[requestUnlockSkillLevel_];
		int unlockedIndex = requestUnlockSkillIndex_ + 1;
		list.Add(unlockedIndex);
		updateCellList();
		updateRightContentView(requestUnlockSkillLevel_, requestUnlockSkillIndex_, GeniusCell.State.STATE_UN_EQUIPED);
		
	}
	
	void handleRequestEquipSkillSuccess()
	{
		FWPetPassiveSkillLevel level = requestEquipSkillLevel_;
		int equipedIndex = requestEquipSkillIndex_;
		Dictionary<FWPetPassiveSkillLevel, int> dic = petCurrentState_.ActivedPassiveSkillIdDic;
		int equipedSkillIndex = equipedIndex + 1;
		// Remove comes first because Dictionary.Add throws on an existing key. The tier ends with
		// one active skill, the pressed button's 1-based number.
		dic.Remove(level);
		dic.Add(level, equipedSkillIndex);
		updateCellList();
		GameObject item = null;
		
		// Picks the cell by its fixed grid position, the same order updateCellList uses.
		if(level == FWPetPassiveSkillLevel.Elementary)
		{
			item = skillItemList_[0];
		}
		else if(level == FWPetPassiveSkillLevel.Intermediate)
		{
			item = skillItemList_[1];
		}
		else if(level == FWPetPassiveSkillLevel.Deluxe)
		{
			item = skillItemList_[2];
		}
		
		item.GetComponent<GeniusCell>().playButtonAnimation(equipedIndex);
		updateRightContentView(level, equipedIndex, GeniusCell.State.STATE_EQUIPED);
	}

	private void onButtonBackClicked(GameObject obj)
	{
		if(delegate_ != null)
		{
			delegate_.onViewClose();
		}
		Destroy(this.gameObject);		
	}

	/// <summary>
	/// Creates cells only while the grid is empty, one per tier in the config. It refreshes every
	/// cell on each call, so later calls after unlocking or equipping reuse the same cells.
	/// </summary>
	private void updateCellList()
	{
		FWPetConfig config = ConfigurationManager.Instance.PetConfig;
		GameObject scrollObj = base.transform.FindChild("BkgSprite/BkgTexture/LeftContainer/ContentView/ScrollView").gameObject;
		GameObject gridObj = scrollObj.transform.FindChild("GridView").gameObject;
		UIGrid grid = gridObj.GetComponent<UIGrid>();
		BetterList<Transform> children = grid.GetChildList();
		
		if(children.size == 0)
		{
			for(int i = 0; i != config.PassiveSkill.Count; ++i)
			{
				string resourceName = "UI/PetPage/GeniusCell";
				GameObject go = NGUITools.AddChild(gridObj, (GameObject)Resources.Load(resourceName));
				
				skillItemList_.Add(go);
				go.name = "GeniusItem" + i;
			}
		}

		// Position decides the tier and the pet level it needs: 0 is Elementary at 10, 1
		// Intermediate at 25, 2 Deluxe at 35. Any further position keeps Elementary with threshold
		// 0.
		for(int i = 0; i != skillItemList_.Count; ++i)
		{
			GameObject go = skillItemList_[i];
			FWPetPassiveSkillLevel level = FWPetPassiveSkillLevel.Elementary;
			int limitLevel = 0;
			if(i == 0)
			{
				level = FWPetPassiveSkillLevel.Elementary;
				limitLevel = 10;
			}
			else if(i == 1)
			{
				level = FWPetPassiveSkillLevel.Intermediate;
				limitLevel = 25;
			}
			else if(i == 2)
			{
				level = FWPetPassiveSkillLevel.Deluxe;
				limitLevel = 35;
			}
			List<GeniusCell.State> buttonStateList = handleSkillButtonState(level, limitLevel);
			Dictionary<int, FWPetSkillItem> data = config.PassiveSkill[level];
			GeniusCell geniusCell = go.GetComponent<GeniusCell>();
			// Set on every refresh before updateCell so clicks from each cell reach this view.
			geniusCell.buttonDelegate = this;
			geniusCell.updateCell(level, data, buttonStateList);
		}
		grid.repositionNow = true;
		scrollObj.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Returns states for skill numbers 1-3. Below the tier's level, every slot is LEVEL_UNREACH.
	/// Otherwise a number missing from the unlocked list is LOCK, and an unlocked one is EQUIPED
	/// when it equals the active skill and UN_EQUIPED otherwise. Example: pet level 30 at
	/// Intermediate (25), unlocked [1,3], active 3 gives UN_EQUIPED, LOCK, EQUIPED.
	/// </summary>
	private List<GeniusCell.State> handleSkillButtonState(FWPetPassiveSkillLevel skillLevel, int limitLevel)
	{
		List<GeniusCell.State> stateList = new List<GeniusCell.State>();
		// 初始化状态
		stateList.Add(GeniusCell.State.STATE_NONE);
		stateList.Add(GeniusCell.State.STATE_NONE);
		stateList.Add(GeniusCell.State.STATE_NONE);
		int petLevel = petCurrentState_.Level;

		List<int> indexList = new List<int>();
		for(int i = 0; i != 3; ++i)
		{
			indexList.Add(i + 1);
		}

		for(int i = 0; i != indexList.Count; ++i)
		{
			// 宠物等级达到限制等级		
			if(petLevel >= limitLevel)
			{
				//判断是否解锁该技能
				Dictionary<FWPetPassiveSkillLevel, List<int>> unlockedDic = petCurrentState_.UnlockedPassiveSkillDic;
				// Indexing needs the tier present in UnlockedPassiveSkillDic, and later in
				// ActivedPassiveSkillIdDic, or it throws KeyNotFoundException.
				List<int> list = unlockedDic[skillLevel];
				bool isLock = true;
				int indexValue = indexList[i];
				for(int j = 0; j != list.Count; ++j)
				{
					if(list[j] == indexValue)
					{
						isLock = false;
						break;
					}
				}
				
				// 未解锁
				if(isLock)
				{
					// 显示解锁
					stateList[i] = GeniusCell.State.STATE_LOCK;
				}
				else // 已解锁
				{
					//判断是否装备该技能
					Dictionary<FWPetPassiveSkillLevel, int> equipedDic = petCurrentState_.ActivedPassiveSkillIdDic;
					int equipedIndex = equipedDic[skillLevel];
					// 如果已经装备该技能
					if(equipedIndex == indexValue)
					{
						stateList[i] = GeniusCell.State.STATE_EQUIPED;
					}
					else // 没有装备
					{
						stateList[i] = GeniusCell.State.STATE_UN_EQUIPED;
					}
				}
			}
			else //宠物等级未达到限制等级
			{
				stateList[i] = GeniusCell.State.STATE_LEVEL_UNREACH;
			}
		}

		return stateList;
	}

	private string getPropertyName(FWPetUnlockConditionType type)
	{
		string str = string.Empty;
		if(type == FWPetUnlockConditionType.PropertyFire)
		{
			str = "火";
		}
		else if(type == FWPetUnlockConditionType.PropertyWater)
		{
			str = "水";
		}
		else if(type == FWPetUnlockConditionType.PropertyWind)
		{
			str = "风";
		}
		else
		{
			Debug.LogError("Error: Unknown FWPetUnlockConditionType!!");
		}
		return str;
	}

	private string getPropertySpriteName(FWPetUnlockConditionType type)
	{
		string str = string.Empty;
		if(type == FWPetUnlockConditionType.PropertyFire)
		{
			str = "Sprite_Pet_IconFire";
		}
		else if(type == FWPetUnlockConditionType.PropertyWater)
		{
			str = "Sprite_Pet_IconWater";
		}
		else if(type == FWPetUnlockConditionType.PropertyWind)
		{
			str = "Sprite_Pet_IconWind";
		}
		else
		{
			Debug.LogError("Error: Unknown FWPetUnlockConditionType!!");
		}
		return str;
	}

	/// <summary>
	/// Compares the matching property total with countNeeded. An unknown type is logged and counts
	/// as 0, so it passes only when countNeeded is 0 or less.
	/// </summary>
	private bool isConditionReach(FWPetUnlockConditionType type, int countNeeded)
	{
		bool b = false;
		int value = 0;
		if(type == FWPetUnlockConditionType.PropertyFire)
		{
			value = petCurrentState_.PropertyFire;
		}
		else if(type == FWPetUnlockConditionType.PropertyWater)
		{
			value = petCurrentState_.PropertyWater;
		}
		else if(type == FWPetUnlockConditionType.PropertyWind)
		{
			value = petCurrentState_.PropertyWind;
		}
		else
		{
			Debug.LogError("Error: Unknown FWPetUnlockConditionType!!");
		}

		if(value >= countNeeded)
		{
			b = true;
		}
		return b;
	}

	private string getCheckSpriteName(FWPetUnlockConditionType type, int countNeeded)
	{
		string str = "Sprite_Pet_IconNo";
		if(isConditionReach(type, countNeeded))
		{
			str = "Sprite_Pet_IconYes";
		}
		return str;
	}

	/// <summary>
	/// Records only the unlock target; the equip target is stored inside the equip button handler.
	/// </summary>
	private void setRequestData(FWPetPassiveSkillLevel skillLevel, int index)
	{
		requestUnlockSkillLevel_ = skillLevel;
		requestUnlockSkillIndex_ = index;
	}

	private void setConditionView(GameObject view, FWPetUnlockConditionType conditionType, int countNeeded)
	{
		view.transform.FindChild("CheckSprite").GetComponent<UISprite>().spriteName
					= getCheckSpriteName(conditionType, countNeeded);

		view.transform.FindChild("PropertySprite").GetComponent<UISprite>().spriteName
					= getPropertySpriteName(conditionType);

		view.transform.FindChild("PropertyNameLabel").GetComponent<UILabel>().text
					= getPropertyName(conditionType);

		string text = string.Empty;
		// NGUI color markup: the count shows white when the pet meets it and red when it does not.
		if(isConditionReach(conditionType, countNeeded))
		{
			text = "[FFFFFF]" + countNeeded.ToString() + "[-]";
		}
		else
		{
			text = "[FF0000]" + countNeeded.ToString() + "[-]";
		}

		view.transform.FindChild("PropertyNumLabel").GetComponent<UILabel>().text = text;
	}

	/// <summary>
	/// Fills the right panel for a tier and 0-based index, shows the single bottom view matching
	/// state, and rebinds that view's button. Config entries and FWPetLogic use the 1-based skill
	/// number, so index 2 reads entry 3.
	/// </summary>
	private void updateRightContentView(FWPetPassiveSkillLevel level, int index, GeniusCell.State state)
	{
		FWPetConfig config = ConfigurationManager.Instance.PetConfig;

		Dictionary<int, FWPetSkillItem> data = config.PassiveSkill[level];
		FWPetSkillItem skillItem = data[index + 1];
		string skillName = skillItem.Name;
		string skillDescription = skillItem.Description;

		skillNameObj_.GetComponent<UILabel>().text = skillName;
		skillDescriptionObj_.GetComponent<UILabel>().text = skillDescription;
		int value1 = 0;
		int value2 = 0;
		int skillID = index + 1;
		bool showValue = FWPetLogic.Instance.GetSelfAdditionValueOfPassiveSkill(out value1, out value2, level, skillID);
		// When no values are reported, the two percentage labels keep their earlier text.
		if(showValue)
		{
			addLabel1_.GetComponent<UILabel>().text = value1.ToString() + "%";
			addLabel2_.GetComponent<UILabel>().text = value2.ToString() + "%";
		}
		
		GameObject equipedStateView = rightBottomViewObj_.transform.FindChild("EquipedState").gameObject;
		GameObject unEquipedStateView = rightBottomViewObj_.transform.FindChild("UnequipedState").gameObject;
		GameObject levelUnreachView = rightBottomViewObj_.transform.FindChild("LevelUnreachState").gameObject;
		GameObject lockStateView = rightBottomViewObj_.transform.FindChild("LockState").gameObject;

		if(state == GeniusCell.State.STATE_EQUIPED)
		{
			equipedStateView.SetActive(true);
			unEquipedStateView.SetActive(false);
			levelUnreachView.SetActive(false);
			lockStateView.SetActive(false);
		}
		else if(state == GeniusCell.State.STATE_LEVEL_UNREACH)
		{
			equipedStateView.SetActive(false);
			unEquipedStateView.SetActive(false);
			levelUnreachView.SetActive(true);
			lockStateView.SetActive(false);
		}
		else if(state == GeniusCell.State.STATE_LOCK)
		{
			GameObject lockStatePropertyView_1 = rightBottomViewObj_.transform.FindChild("LockState/ContentBkgSprite/PropertyConditionView_1").gameObject;
			GameObject lockStatePropertyView_2 = rightBottomViewObj_.transform.FindChild("LockState/ContentBkgSprite/PropertyConditionView_2").gameObject;

			Dictionary<int, FWPetSkillItem> skillIteMap = config.PassiveSkill[level];
			List<FWPetUnlockCondition> unlockConditionList = skillIteMap[index + 1].UnlockConditionList;
			int conditionListCount = unlockConditionList.Count;
			bool isAllConditionReach = true;

			bool conditionView1Show = false;
			bool conditionView2Show = false;

			// Skips conditions of type None. The first two others fill the two condition views,
			// and every non-None condition, shown or not, must be met for isAllConditionReach to
			// stay true.
			for(int i = 0; i != conditionListCount; ++i)
			{
				FWPetUnlockCondition unlockCondition = unlockConditionList[i];
				FWPetUnlockConditionType conditionType = unlockCondition.ConditionType;
				if(conditionType == FWPetUnlockConditionType.None)
				{
					continue;
				}
				int countNeeded = unlockCondition.CountNeeded;

				if(!conditionView1Show)
				{
					conditionView1Show = true;
					setConditionView(lockStatePropertyView_1, conditionType, countNeeded);
				}
				else if(!conditionView2Show)
				{
					conditionView2Show = true;
					setConditionView(lockStatePropertyView_2, conditionType, countNeeded);
				}

				// 判断属性条件是否达到要求
				bool isConditionR = isConditionReach(conditionType, countNeeded);

				if(!isConditionR)
				{
					isAllConditionReach = false;
				}

			}


			// View 2 is filled only after view 1, so a single shown condition always lands in view
			// 1.
			if(conditionView1Show &&
			   conditionView2Show)
			{
				lockStatePropertyView_1.SetActive(true);
				lockStatePropertyView_2.SetActive(true);
			}
			else if(conditionView1Show ||
					conditionView2Show)
			{
				lockStatePropertyView_1.SetActive(true);
				lockStatePropertyView_2.SetActive(false);
			}
			else
			{
				lockStatePropertyView_1.SetActive(false);
				lockStatePropertyView_2.SetActive(false);
			}

			// 需要的花费
			List<FWPetSkillUnlockCost> costs = skillIteMap[index + 1].UnlockCostList;
			// Only the first cost entry is displayed and quoted, so the list needs at least one
			// entry.
			int costCount = costs[0].CountNeeded;
			
			GameObject button = rightBottomViewObj_.transform.FindChild("LockState/ContentBkgSprite/UnlockButton").gameObject;

			GameObject label = button.transform.FindChild("NumLabel").gameObject;
			label.GetComponent<UILabel>().text = costCount.ToString();
			
			// Replacing onClick keeps one handler acting on the latest selection. The lambda keeps
			// the isAllConditionReach and cost values computed while this panel was built.
			UIEventListener.Get(button).onClick = (GameObject obj) =>
			{
				if(isAllConditionReach)
				{
					setRequestData(level, index);
					string text = "是否花费[F9F900]" + costCount + "金币[-]解封[F9F900]" + skillName + "[-]?";
					confirmWindow_ = ConfirmLayer.show(this.gameObject, text, onCompleteAlertUnlockSkill, onCancelAlertUnlockSkill);
				}
				else
				{
					TipsLayer.showError("属性未达到要求!", gameObject);
				}
			};
			
			equipedStateView.SetActive(false);
			unEquipedStateView.SetActive(false);
			levelUnreachView.SetActive(false);
			lockStateView.SetActive(true);
		}
		else if(state == GeniusCell.State.STATE_UN_EQUIPED)
		{
			GameObject button = rightBottomViewObj_.transform.FindChild("UnequipedState/EquipButton").gameObject;
			// Stores the target before sending, since the reply handler reads it to know which
			// skill became active.
			UIEventListener.Get(button).onClick = (GameObject obj) =>
			{
				requestEquipSkillLevel_ = level;
				requestEquipSkillIndex_ = index;
				int petID = petCurrentState_.PetId;
				FWPetLogic.Instance.RequestChangePetEffiency(petID, level, skillID);
			};
			equipedStateView.SetActive(false);
			unEquipedStateView.SetActive(true);
			levelUnreachView.SetActive(false);
			lockStateView.SetActive(false);
		}
		else
		{
			Debug.LogError("Error: Unknown GeniusCell.State!!");
		}

	}

	/// <summary>
	/// Clears the frame highlight on all three slots of every cell, then lights the one for this
	/// tier and index.
	/// </summary>
	private void updateSelectedState(FWPetPassiveSkillLevel level, int index)
	{
		for(int i = 0; i != skillItemList_.Count; ++i)
		{
			GameObject skillItem = skillItemList_[i];
			skillItem.transform.FindChild("RightView/ItemBkgSprite_1/ItemFrame").gameObject.SetActive(false);
			skillItem.transform.FindChild("RightView/ItemBkgSprite_2/ItemFrame").gameObject.SetActive(false);
			skillItem.transform.FindChild("RightView/ItemBkgSprite_3/ItemFrame").gameObject.SetActive(false);
		}

		GameObject item = null;
		if(level == FWPetPassiveSkillLevel.Elementary)
		{
			item = skillItemList_[0];
		}
		else if(level == FWPetPassiveSkillLevel.Intermediate)
		{
			item = skillItemList_[1];
		}
		else if(level == FWPetPassiveSkillLevel.Deluxe)
		{
			item = skillItemList_[2];
		}
		
		if(index == 0)
		{
			item.transform.FindChild("RightView/ItemBkgSprite_1/ItemFrame").gameObject.SetActive(true);
		}
		else if(index == 1)
		{
			item.transform.FindChild("RightView/ItemBkgSprite_2/ItemFrame").gameObject.SetActive(true);
		}
		else if(index == 2)
		{
			item.transform.FindChild("RightView/ItemBkgSprite_3/ItemFrame").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sends the unlock for the stored target by its 1-based number and closes the prompt; local
	/// state changes only on a successful reply.
	/// </summary>
	public void onCompleteAlertUnlockSkill(GameObject Button)
	{
		int petId = petCurrentState_.PetId;
		FWPetPassiveSkillLevel level = requestUnlockSkillLevel_;
		int skillID = requestUnlockSkillIndex_ + 1;
		FWPetLogic.Instance.RequestUnlockPetEffiency(petId, level, skillID);
		Destroy(confirmWindow_);
	}

	public void onCancelAlertUnlockSkill(GameObject Button)
	{
		Destroy(confirmWindow_);
	}

	/// <summary>
	/// Entry point for cell clicks, also called by Start for the initial selection.
	/// </summary>
	public void geniusCellButtonClick(FWPetPassiveSkillLevel level, int index, GeniusCell.State state)
	{
		updateSelectedState(level, index);
		updateRightContentView(level, index, state);
	}
}
