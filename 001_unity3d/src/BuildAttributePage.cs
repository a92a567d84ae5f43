/*
 * Fills a building attribute panel from the building configuration tables loaded in Start. Refresh
 * picks the current-level record for the building type from one of three tables keyed by stage id
 * and level, writes up to four attribute rows, and, below max level, looks up the next level to
 * fill the "after" values with rising arrows. Refresh stores the type, data and record in fields
 * that CheckBuildStatus then reads to broadcast level-up and prerequisite messages. The explain
 * button toggles a label by swapping its own click handler.
 */
using UnityEngine;
using System;


public class BuildAttributePage : MonoBehaviour
{

	public GameObject Attribute1;
	public GameObject Attribute2;
	public GameObject Attribute3;
	public GameObject Attribute4;

	public GameObject AttributeNext1;
	public GameObject AttributeNext2;
	public GameObject AttributeNext3;
	public GameObject AttributeNext4;

	public GameObject BuildSprite;
	public GameObject BuildName;

	public UISprite showSoldierSprite;

	public GameObject NextSprite1;
	public GameObject NextSprite2;
	public GameObject NextSprite3;
	public GameObject NextSprite4;

	public GameObject BuildAttributeExplainButton;
	public GameObject ExplainLabel;

	/// <summary>
	/// Refresh sets these three fields, and CheckBuildStatus reads them, so they describe the
	/// building last passed to Refresh.
	/// </summary>
	public BuildData _BuildData;
	public BuildType _BuildType;
	public BuildLevelAttribute _BuildAttribute;
	/// <summary>
	/// Refresh indexes entries 0 to 3 directly, so at least four items are needed, and each item
	/// must have children named "NextSprite" and "AttributeNext".
	/// </summary>
	public BuildAttributeItem[] attributeItems;

	/// <summary>
	/// Start replaces this placeholder instance with the loaded configuration, so Refresh depends
	/// on Start having run first.
	/// </summary>
	private BuildConfig _BuildConfigData = new BuildConfig();

	void Start ()
	{
		OnButtonRegister ();
		_BuildConfigData = ConfigurationManager.Instance.GetConfigurationInfo<BuildConfig>(FWConfigurationType.BuildingConfig, true);
	}

	private void OnButtonRegister ()
	{
		UIEventListener.Get (this.BuildAttributeExplainButton).onClick = this.OnShowAttributeExplain;
	}

	/// <summary>
	/// Shows the label and rebinds the button to the hide handler, so clicks alternate between the
	/// two handlers instead of tracking a flag.
	/// </summary>
	private void OnShowAttributeExplain (GameObject button)
	{
		ExplainLabel.SetActive (true);
		UIEventListener.Get (this.BuildAttributeExplainButton).onClick = this.OnShowAttributeInfo;
	}

	private void OnShowAttributeInfo (GameObject button)
	{
		ExplainLabel.SetActive (false);
		UIEventListener.Get (this.BuildAttributeExplainButton).onClick = this.OnShowAttributeExplain;
	}

	public void InitTestBuildAttributes ()
	{

	}

	public void Refresh (BuildType type, FWBuildIndex index, BuildData data)
	{
		// Restores full scale on every row, because an earlier refresh for a locked or unopened
		// building may have shrunk these parts to zero.
		for (int i = 0; i < attributeItems.Length; i ++) {
			attributeItems[i].additionArrow.gameObject.SetActive (true);
			attributeItems[i].additionArrow.transform.localScale = Vector3.one;
			attributeItems[i].afterLabel.transform.localScale = Vector3.one;
			attributeItems[i].transform.FindChild ("NextSprite").transform.localScale = Vector3.one;
		}

		BuildLevelAttribute _currentLevelAttributeData = null;
		BuildLevelAttribute _nextLevelAttributeData = null;

		_BuildType = type;

		_BuildData = data;

		// Level 0 is read as level 1, so a building that has no level yet shows its level-1
		// figures.
		if(index.Level == 0)
		{
			index.Level = 1;
		}

		// Each building type has its own table. Any other type, or a missing key, leaves the
		// record null, and the rest of Refresh is then skipped.
		switch (type)
		{
		case BuildType.barracks:
			if(_BuildConfigData.CampAttributeData.ContainsKey(index))
			{
				_currentLevelAttributeData = _BuildConfigData.CampAttributeData[index];
			}
			break;
		case BuildType.turret:
			if(_BuildConfigData.TowerAttributeData.ContainsKey(index))
			{
				_currentLevelAttributeData = _BuildConfigData.TowerAttributeData[index];
			}
			break;
		case BuildType.smithery:
			if(_BuildConfigData.SmithyAttributeData.ContainsKey(index))
			{
				_currentLevelAttributeData = _BuildConfigData.SmithyAttributeData[index];
			}
			break;
		}

		if(_currentLevelAttributeData != null)
		{
			// Writes the level onto the record held in the table itself, because CheckBuildStatus
			// and the max-level test below compare BuildLevel with MaxLevel.
			_currentLevelAttributeData.BuildLevel = index.Level;
			_BuildAttribute = _currentLevelAttributeData;

			// Must come after _BuildType, _BuildData and _BuildAttribute are set, since
			// CheckBuildStatus reads only those fields. Its return value is ignored here.
			CheckBuildStatus ();

			BuildName.GetComponent<UILabel>().text = _currentLevelAttributeData.BuildName;
			UISprite sprite = BuildSprite.GetComponent<UISprite>();
			// Builds the sprite name from the enum name and the stage id. For a turret whose enum
			// value is not 0, at stage 3, the name is "building_turret_blue_page1_stage3_level2";
			// a type with value 0 ends in "level4" instead.
			sprite.spriteName = "building_"+ type + "_blue_page1_stage" + index.StageId + "_level"+ ((int)_BuildType == 0?4:2);
			sprite.MakePixelPerfect();
			sprite.transform.localScale *= 0.7f;
			// Removes any tween left by a previous refresh before the position is reset, so two
			// moves never run on the soldier sprite at once.
			if(showSoldierSprite.GetComponent<iTween>() != null)
			{
				DestroyImmediate(showSoldierSprite.GetComponent<iTween>());
			}
			// For type value 0, the soldier sprite starts at local y 50 and slides linearly to y
			// -50 over 3.5 seconds. Other types hide it by scaling it to zero.
			if((int)_BuildType ==0)
			{
				sprite.transform.localPosition = new Vector3(0,50,0);
				showSoldierSprite.transform.localPosition = new Vector3(0,50,0);
				showSoldierSprite.transform.localScale = Vector3.one;
				iTween.MoveTo (showSoldierSprite.gameObject, iTween.Hash ("y", -50f, "time", 3.5f, "easetype", iTween.EaseType.linear, "islocal", true));
			}else
			{
				showSoldierSprite.transform.localScale = Vector3.zero;
				showSoldierSprite.transform.localPosition = Vector3.zero;
				sprite.transform.localPosition = Vector3.zero;
			}
			UISpriteAnimation animation = showSoldierSprite.gameObject.GetComponent<UISpriteAnimation>();
			// Frame names are prefixed by the stage id, so stage 3 plays frames starting with
			// "3_".
			animation.namePrefix = index.StageId + "_";

			// Barracks use all four rows. Turrets and smitheries hide rows 0 and 3 and use rows 1
			// and 2. List-valued stats show only their first element and are written only when the
			// list is non-empty; otherwise the label keeps its earlier text.
			if (type == BuildType.barracks) {
				attributeItems [0].gameObject.SetActive (true);
				attributeItems [1].gameObject.SetActive (true);
				attributeItems [2].gameObject.SetActive (true);
				attributeItems [3].gameObject.SetActive (true);
				
				attributeItems [0].icon.spriteName = "Sprite_Build_Attack";
				attributeItems [0].preLabel.text = _currentLevelAttributeData.Attack.ToString();
				
				attributeItems [1].icon.spriteName = "Sprite_Build_Defense";
				attributeItems [1].preLabel.text = _currentLevelAttributeData.Defense.ToString();
				
				attributeItems [2].icon.spriteName = "Sprite_Build_Speed";
				attributeItems [2].preLabel.text = _currentLevelAttributeData.MoveSpeed.ToString();
				
				attributeItems [3].icon.spriteName = "Sprite_Build_Time";
				if (_currentLevelAttributeData.ProduceSpeed.Count > 0) {
					attributeItems [3].preLabel.text = _currentLevelAttributeData.ProduceSpeed [0].ToString ();
				}
			} else if (type == BuildType.turret) {
				attributeItems [0].gameObject.SetActive (false);
				attributeItems [3].gameObject.SetActive (false);
				
				attributeItems [1].icon.spriteName = "Sprite_Build_AttackSpeed";
				if (_currentLevelAttributeData.AttackSpeed.Count > 0) {
					attributeItems [1].preLabel.text = _currentLevelAttributeData.AttackSpeed [0].ToString ();
				}
				
				attributeItems [2].icon.spriteName = "Sprite_Build_DefenseAttackRange";
				if (_currentLevelAttributeData.AttackArea.Count > 0) {
					attributeItems [2].preLabel.text = _currentLevelAttributeData.AttackArea [0].ToString ();
				}
			} else if (type == BuildType.smithery) {
				attributeItems [0].gameObject.SetActive (false);
				attributeItems [3].gameObject.SetActive (false);
				
				attributeItems [1].icon.spriteName = "Sprite_Build_DefenseAddition";
				if (_currentLevelAttributeData.DefenseAddition.Count > 0) {
					attributeItems [1].preLabel.text = _currentLevelAttributeData.DefenseAddition [0].ToString ();
				}
				attributeItems [2].icon.spriteName = "Sprite_Build_AttackAddition";
				if (_currentLevelAttributeData.AttackAddition.Count > 0) {
					attributeItems [2].preLabel.text = _currentLevelAttributeData.AttackAddition [0].ToString ();
				}
			}

			ExplainLabel.GetComponent<UILabel> ().text = _currentLevelAttributeData.StrExplain;
			ExplainLabel.SetActive (false);
			// Below max level, the next-level record is looked up with the same stage id and level
			// plus one, and the next-value columns are switched back on.
			if(_currentLevelAttributeData.BuildLevel != _currentLevelAttributeData.MaxLevel)
			{
				foreach(BuildAttributeItem item in attributeItems)
				{
					item.transform.FindChild ("AttributeNext").gameObject.SetActive (true);
					item.transform.FindChild ("NextSprite").gameObject.SetActive (true);
				}

				FWBuildIndex nextIndex = new FWBuildIndex();
				nextIndex.StageId = index.StageId;
				nextIndex.Level = index.Level + 1;
				switch (type)
				{
				case BuildType.barracks:
					if(_BuildConfigData.CampAttributeData.ContainsKey(nextIndex))
					{
						_nextLevelAttributeData = _BuildConfigData.CampAttributeData[nextIndex];
					}
					break;
				case BuildType.turret:
					if(_BuildConfigData.TowerAttributeData.ContainsKey(nextIndex))
					{
						_nextLevelAttributeData = _BuildConfigData.TowerAttributeData[nextIndex];
					}
					break;
				case BuildType.smithery:
					if(_BuildConfigData.SmithyAttributeData.ContainsKey(nextIndex))
					{
						_nextLevelAttributeData = _BuildConfigData.SmithyAttributeData[nextIndex];
					}
					break;
				}

				// If the next-level record is absent, the after labels and arrows are left as they
				// were.
				if(_nextLevelAttributeData != null)
				{
					if (type == BuildType.barracks) {
						attributeItems [0].gameObject.SetActive (true);
						attributeItems [1].gameObject.SetActive (true);
						attributeItems [2].gameObject.SetActive (true);
						attributeItems [3].gameObject.SetActive (true);
						
						attributeItems [0].afterLabel.text = _nextLevelAttributeData.Attack.ToString ();
						// The arrow is hidden whenever the next value is not strictly higher.
						// Attack 10 to 10 hides it, and 10 to 12 keeps it.
						if (_nextLevelAttributeData.Attack <= _currentLevelAttributeData.Attack) {
							attributeItems [0].additionArrow.gameObject.SetActive (false);
						}
						attributeItems [1].afterLabel.text = _nextLevelAttributeData.Defense.ToString ();
						if (_nextLevelAttributeData.Defense <= _currentLevelAttributeData.Defense) {
							attributeItems [1].additionArrow.gameObject.SetActive (false);
						}
						attributeItems [2].afterLabel.text = _nextLevelAttributeData.MoveSpeed.ToString ();
						if (_nextLevelAttributeData.MoveSpeed <= _currentLevelAttributeData.MoveSpeed) {
							attributeItems [2].additionArrow.gameObject.SetActive (false);
						}
						if (_currentLevelAttributeData.ProduceSpeed.Count > 0) {
							attributeItems [3].afterLabel.text = _nextLevelAttributeData.ProduceSpeed [0].ToString ();
							if (_nextLevelAttributeData.ProduceSpeed [0] <= _currentLevelAttributeData.ProduceSpeed [0]) {
								attributeItems [3].additionArrow.gameObject.SetActive (false);
							}
						}
					} else if (type == BuildType.turret) {
						attributeItems [0].gameObject.SetActive (false);
						attributeItems [3].gameObject.SetActive (false);
						
						if (_currentLevelAttributeData.AttackSpeed.Count > 0) {
							attributeItems [1].afterLabel.text = _nextLevelAttributeData.AttackSpeed [0].ToString ();
							if (_currentLevelAttributeData.AttackSpeed [0] >= _nextLevelAttributeData.AttackSpeed [0]) {
								attributeItems [1].additionArrow.gameObject.SetActive (false);
							}
						}
						attributeItems [2].afterLabel.text = _nextLevelAttributeData.AttackArea [0].ToString ();
						if (_currentLevelAttributeData.AttackArea [0] >= _nextLevelAttributeData.AttackArea [0]) {
							attributeItems [2].additionArrow.gameObject.SetActive (false);
						}
					} else if (type == BuildType.smithery) {
						attributeItems [0].gameObject.SetActive (false);
						attributeItems [3].gameObject.SetActive (false);
						
						if (_currentLevelAttributeData.DefenseAddition.Count > 0) {
							attributeItems [1].afterLabel.text = _nextLevelAttributeData.DefenseAddition [0].ToString ();
							if (_currentLevelAttributeData.DefenseAddition [0] >= _nextLevelAttributeData.DefenseAddition [0]) {
								attributeItems [1].additionArrow.gameObject.SetActive (false);
							}
						}
						if (_currentLevelAttributeData.AttackAddition.Count > 0) {
							attributeItems [2].afterLabel.text = _nextLevelAttributeData.AttackAddition [0].ToString ();
							if (_currentLevelAttributeData.AttackAddition [0] >= _nextLevelAttributeData.AttackAddition [0]) {
								attributeItems [2].additionArrow.gameObject.SetActive (false);
							}
						}
					}
				}
			}else
			{
				// At max level only the active rows lose their next-value columns. Rows hidden for
				// turrets or smitheries are skipped.
				foreach(BuildAttributeItem item in attributeItems)
				{
					if(item.gameObject.activeInHierarchy)
					{
						item.transform.FindChild ("AttributeNext").gameObject.SetActive (false);

						item.transform.FindChild ("NextSprite").gameObject.SetActive (false);
					}
				}
			}

			// For locked or unopened buildings the arrow, after label and next sprite are
			// collapsed by zero scale rather than deactivated, so their active state from the
			// steps above is kept. Every other status restores them to full scale.
			if(data.Status == BuildActiveStatus.CanUnLock || data.Status == BuildActiveStatus.Unopen)
			{
				for (int i = 0; i < attributeItems.Length; i ++) {
					attributeItems[i].additionArrow.transform.localScale = Vector3.zero;
					attributeItems[i].afterLabel.transform.localScale = Vector3.zero;
					attributeItems[i].transform.FindChild ("NextSprite").transform.localScale = Vector3.zero;				
				}
			}else
			{
				for (int i = 0; i < attributeItems.Length; i ++) {
					attributeItems[i].additionArrow.transform.localScale = Vector3.one;
					attributeItems[i].afterLabel.transform.localScale = Vector3.one;
					attributeItems[i].transform.FindChild ("NextSprite").transform.localScale = Vector3.one;
				}
			}
		}

	}

	public void CheckResult()
	{
	}

	/// <summary>
	/// Broadcasts whether the building can still level up, except when it is Unopen. It then looks
	/// up the prerequisite building (the first of PreIds) at level 1 in the same type's table.
	/// </summary>
	private bool CheckBuildStatus()
	{
		// With no building data nothing is broadcast and the method returns true.
		if(_BuildData != null)
		{
			// Unopen buildings send no level-up message. The flag is true only while MaxLevel
			// exceeds the current BuildLevel, e.g. level 2 of max 5 sends true and level 5 of 5
			// sends false.
			if(_BuildData.Status != BuildActiveStatus.Unopen)
			{
				if(_BuildAttribute.MaxLevel > _BuildAttribute.BuildLevel)
				{
					Messenger.Broadcast<bool>("U2U_BuildCanLevelUp",true);
				}else
				{
					Messenger.Broadcast<bool>("U2U_BuildCanLevelUp",false);
				}
			}
			// The prerequisite is looked up at level 1 of the first PreIds entry, in the same
			// type's table, so PreIds must hold at least one entry.
			FWBuildIndex index = new FWBuildIndex();
			index.StageId = _BuildAttribute.PreIds[0];
			index.Level = 1;
			BuildLevelAttribute preLevelAttribute = null;
			switch (_BuildType)
			{
			case BuildType.barracks:
				if(_BuildConfigData.CampAttributeData.ContainsKey(index))
				{
					preLevelAttribute = _BuildConfigData.CampAttributeData[index];
				}
				break;
			case BuildType.turret:
				if(_BuildConfigData.TowerAttributeData.ContainsKey(index))
				{
					preLevelAttribute = _BuildConfigData.TowerAttributeData[index];
				}
				break;
			case BuildType.smithery:
				if(_BuildConfigData.SmithyAttributeData.ContainsKey(index))
				{
					preLevelAttribute = _BuildConfigData.SmithyAttributeData[index];
				}
				break;
			}
			// Returns false only when the prerequisite record is missing. The prerequisite message
			// is sent only for Unopen buildings and carries the prerequisite stage id, its max
			// level and the building's Type.
			if(preLevelAttribute != null)
			{
				if(_BuildData.Status == BuildActiveStatus.Unopen)
				{
					Messenger.Broadcast<int,int,BuildInfoType>("U2U_CheckPreBuildStatus",_BuildAttribute.PreIds[0],preLevelAttribute.MaxLevel,_BuildData.Type);
				}
			}else
			{
				return false;
			}
		}
		return true;
	}
}
