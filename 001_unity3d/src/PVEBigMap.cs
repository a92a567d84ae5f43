/*
 * Drives a draggable level map: it positions the map panel, builds level flag buttons and
 * path-point markers from the level and path configuration, and animates changes in progress.
 * RefreshState takes a snapshot of saved level progress and moves the previous snapshot into
 * PreStateInfo. ShowFlags(OnShowFlagsCompleted) then builds flags from the previous snapshot,
 * compares it with the current one, and runs at most one level's star, crown, achievement and
 * new-flag drop animation through chained coroutines. The ShowFlags(bool, ...) overload instead
 * rebuilds straight from saved data and can drop in the newest flag after revealing its path
 * points. Dragging is tied to the static FingerGestures drag event through EnableDrag and
 * DisableDrag and is cut off in OnDisable. Every map move goes through SetBigMapShift, which
 * clamps to limits computed in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 显示/隐藏关卡按钮、移动地图等操作
/// </summary>
public class PVEBigMap : MonoBehaviour
{
	/// <summary>
	/// Passed to PVETools.GetBigMapMinShift in Awake to compute the lower drag limit; no other
	/// shown code reads it.
	/// </summary>
	private const int OrigMapWidth = 1719;

	/// <summary>
	/// True while FingerGestures_OnFingerDragMove is subscribed. EnableDrag and DisableDrag check
	/// it, so the handler is added at most once and is only removed when present.
	/// </summary>
	private bool dragEnabled;

	/// <summary>
	/// 事件是否被启用
	/// </summary>
	private bool eventsEnable;

	/// <summary>
	/// 保存关卡按钮的数组
	/// </summary>
	private GameObject[] flagArray;

	/// <summary>
	/// 关卡按钮的父节点
	/// </summary>
	private Transform levelsParent;

	/// <summary>
	/// 自身组件
	/// </summary>
	private Transform mTransform;

	/// <summary>
	/// 地图最大可移动距离
	/// </summary>
	private int mapShiftMax;

	/// <summary>
	/// 地图最小可移动距离
	/// </summary>
	private int mapShiftMin;

	/// <summary>
	/// 地图的图片组件
	/// </summary>
	private UITexture mapTexture;

	/// <summary>
	/// 保存轨迹点的数组
	/// </summary>
	private GameObject[] pathPointArray;

	/// <summary>
	/// 轨迹点的父节点
	/// </summary>
	private Transform pathPointsParent;

	/// <summary>
	/// 成就UI预制对象
	/// </summary>
	private GameObject achievementInPVE;

	/// <summary>
	/// 拖动地图的速度
	/// </summary>
	public float SlideScale = 2f;

	/// <summary>
	/// Snapshot from before the latest RefreshState. On the first refresh it is the same object as
	/// CurrentStateInfo, so comparing the two finds no change.
	/// </summary>
	public PVEBigMapStateInfo PreStateInfo { get; set; }

	/// <summary>
	/// Snapshot built by the latest RefreshState from saved level data; ShowFlags and the
	/// coroutines read totals and the next achievement from it.
	/// </summary>
	public PVEBigMapStateInfo CurrentStateInfo { get; set; }

	/// <summary>
	/// Completion callback for both ShowFlags overloads. It is called on the same frame when
	/// nothing animates, otherwise at the end of the coroutine chain.
	/// </summary>
	public delegate void OnShowFlagsCompleted();

	/// <summary>
	/// 禁用大地图的所有事件
	/// </summary>
	public void DisableBigMapEvents()
	{
		// Only IsEventsEnabled reads this flag; the buttons below are switched one by one, and
		// each lookup is skipped when its object is missing.
		this.eventsEnable = false;
		// 禁用拖动地图
		this.DisableDrag();
		// 禁用退出地图界面按钮
		GameObject backToHomeButtonObj = PVEUIManager.Instance.BackToHomeButtonObj;
		if (backToHomeButtonObj != null)
		{
			UIButton backToHomeButton = backToHomeButtonObj.GetComponent<UIButton>();
			backToHomeButton.isEnabled = false;
		}
		// 禁用关卡按钮
		IEnumerable<UIButton> levelButtons = from flagObj in this.flagArray
			where (flagObj != null)
			select flagObj.GetComponent<UIButton>();
		// The query is lazy, so null entries for levels without a flag are skipped while the loop
		// runs, and GetComponent is called once for each remaining flag.
		foreach (UIButton b in levelButtons)
		{
			b.isEnabled = false;
		}
		// 禁用星星数量按钮和关卡数量按钮
		GameObject starAndLevelCountViewObj = PVEUIManager.Instance.StarAndLevelCountViewObj;
		if (starAndLevelCountViewObj != null)
		{
			Transform starCountTransform = starAndLevelCountViewObj.transform.FindChild("StarCount");
			if (starCountTransform != null)
			{
				starCountTransform.GetComponent<UIButton>().isEnabled = false;
			}
			Transform levelCountTransform = starAndLevelCountViewObj.transform.FindChild("LevelCount");
			if (levelCountTransform != null)
			{
				levelCountTransform.GetComponent<UIButton>().isEnabled = false;
			}
		}
		// 禁用成就按钮
		GameObject achievementViewObj = PVEUIManager.Instance.AchievementViewObj;
		if (null != achievementViewObj)
		{
			GameObject achievementButtonObj = achievementViewObj.transform.FindChild("ButtonAchievement").gameObject;
			UIButton achievementButton = achievementButtonObj.GetComponent<UIButton>();
			achievementButton.isEnabled = false;
		}
	}

	/// <summary>
	/// 禁用拖动地图
	/// </summary>
	public void DisableDrag()
	{
		if (this.dragEnabled)
		{
			this.dragEnabled = false;
			// A new delegate for the same instance and method compares equal, so this removes the
			// handler added in EnableDrag. The event is static, so while subscribed it keeps
			// calling into this component.
			FingerGestures.OnFingerDragMove -= new FingerGestures.FingerDragMoveEventHandler(this.FingerGestures_OnFingerDragMove);
		}
	}

	/// <summary>
	/// 启用大地图的所有事件
	/// </summary>
	public void EnableBigMapEvents()
	{
		// Mirrors DisableBigMapEvents, but checks flagArray for null, because the array stays null
		// until a ShowFlags overload first allocates it.
		this.eventsEnable = true;

		// 启用拖动地图
		this.EnableDrag();
		// 启用退出地图界面按钮
		GameObject backToHomeButtonObj = PVEUIManager.Instance.BackToHomeButtonObj;
		if (backToHomeButtonObj != null)
		{
			UIButton backToHomeButton = backToHomeButtonObj.GetComponent<UIButton>();
			backToHomeButton.isEnabled = true;
		}
		// 启用关卡按钮
		if (this.flagArray != null)
		{
			IEnumerable<UIButton> levelButtons = from flagObj in this.flagArray
				where (flagObj != null)
				select flagObj.GetComponent<UIButton>();
			foreach (UIButton b in levelButtons)
			{
				b.isEnabled = true;
			}
		}
		// 启用星星数量按钮和关卡数量按钮
		GameObject starAndLevelCountViewObj = PVEUIManager.Instance.StarAndLevelCountViewObj;
		if (starAndLevelCountViewObj != null)
		{
			Transform starCountTransform = starAndLevelCountViewObj.transform.FindChild("StarCount");
			if (starCountTransform != null)
			{
				starCountTransform.GetComponent<UIButton>().isEnabled = true;
			}
			Transform levelCountTransform = starAndLevelCountViewObj.transform.FindChild("LevelCount");
			if (levelCountTransform != null)
			{
				levelCountTransform.GetComponent<UIButton>().isEnabled = true;
			}
		}
		// 启用成就按钮
		GameObject achievementViewObj = PVEUIManager.Instance.AchievementViewObj;
		if (null != achievementViewObj)
		{
			GameObject achievementButtonObj = achievementViewObj.transform.FindChild("ButtonAchievement").gameObject;
			UIButton achievementButton = achievementButtonObj.GetComponent<UIButton>();
			achievementButton.isEnabled = true;
		}
	}

	/// <summary>
	/// 启用拖动地图
	/// </summary>
	public void EnableDrag()
	{
		if (!this.dragEnabled)
		{
			this.dragEnabled = true;
			FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler(this.FingerGestures_OnFingerDragMove);
		}
	}

	/// <summary>
	/// 判断拖动的事件是否已被启用
	/// </summary>
	public bool IsDragEnabled()
	{
		return this.dragEnabled;
	}

	/// <summary>
	/// 判断事件是否已被启用
	/// </summary>
	public bool IsEventsEnabled()
	{
		return this.eventsEnable;
	}

	/// <summary>
	/// 隐藏关卡按钮
	/// </summary>
	public void HideFlags()
	{
		// Flags and path points are only deactivated, not destroyed, so they stay in their arrays
		// and ShowFlags(bool, ...) can reactivate them with SetActive(true).
		if (this.flagArray == null)
		{
			return;
		}
		// 隐藏所有关卡按钮
		foreach (GameObject flag in from flagObj in this.flagArray
			where (flagObj != null)
			select flagObj)
		{
			flag.SetActive(false);
		}
		// 隐藏所有轨迹点
		IEnumerable<GameObject> pathPointObjectEnum = from pointObj in this.pathPointArray
			where (pointObj != null)
			select pointObj;
		foreach (GameObject pathPoint in pathPointObjectEnum)
		{
			pathPoint.SetActive(false);
		}
	}

	/// <summary>
	/// 设置大地图的位置
	/// </summary>
	/// <param name="shift"></param>
	public void SetBigMapShift(float shift)
	{
		// Keeps the map inside the limits set in Awake; drags and centering both pass through
		// here. Only x is used, and y and z are reset to 0.
		shift = Mathf.Clamp(shift, this.mapShiftMin, this.mapShiftMax);
		this.mTransform.localPosition = new Vector3(shift, 0f, 0f);
	}

	/// <summary>
	/// 设置玩下玩到的关卡
	/// </summary>
	public void SetCurrentLevelToCenter()
	{
		// Uses the unlocked count as the id of the furthest unlocked level, so it expects levels
		// to be unlocked in order starting from 1.
		int unlockedLevelsCount = PVELevelsData.GetUnlockedLevelsCount();
		// When every level is unlocked and the last one is won there is no next level to center
		// on, so the map keeps its position.
		if (unlockedLevelsCount == PVELevelsData._maxLevels) {
			bool levelWon = PVELevelsData.GetLevelWon (PVELevelsData._maxLevels);
			if (levelWon) {
				return;
			}
		}

		int flagX = PVELevelsConfig.Instance.GetLevelFLagPosXByLevelId(unlockedLevelsCount);
		flagX += 480;
		// Example: on a 1136x640 screen the first term is 1136 * 640 / 640 / 2 = 568; a flag at x
		// 1000 becomes 1480, giving a shift of -912 before SetBigMapShift clamps it.
		float shift = (float)Screen.width * 640f / (float)Screen.height / 2f - (float)flagX;
		this.SetBigMapShift(shift);
	}

	/// <summary>
	/// 是否显示关卡按钮，只在刚载入大地图系统的时候调用一次
	/// </summary>
	public void ShowFlags(OnShowFlagsCompleted onCompleted = null)
	{
		// RefreshState must have filled PreStateInfo and CurrentStateInfo first, with an entry for
		// every id from 1 to levelsCount.
		int levelsCount = PVELevelsConfig.Instance.GetLevelsCount();
		// 加载关卡按钮与轨迹点
		if (this.flagArray == null)
		{
			// Flags come from the previous snapshot, so a level unlocked since then gets its flag
			// later, from DoAnimation, with a drop animation.
			this.flagArray = new GameObject[levelsCount];
			for (int i = 1; i <= levelsCount; i++)
			{
				PVELevelStateInfo levelStateInfo = this.PreStateInfo.LevelsStateInfos[i];
				if (levelStateInfo.Unlocked)
				{
					this.AddNewFlag(levelStateInfo, false);
				}
			}
		}
		if (this.pathPointArray == null)
		{
			// Sized to the full path configuration so AddNewPathPoint can fill any index later.
			this.pathPointArray = new GameObject[PVEPathPointConfig.PosArray.Length];
			// The point count is read from the config table at the previous won-level total,
			// capped at index 29. DoDropAnim adds the remaining points using the same lookup on
			// the current total.
			int pathPointCount = PVEPathPointConfig.LevelPointIndex[Mathf.Min(this.PreStateInfo.TotalWonLevelCount, 29)];
			for (int j = 0; j < pathPointCount; j++)
			{
				this.AddNewPathPoint(j);
			}
		}

		// Scans levels in order and animates only the first level that was newly won or whose star
		// count changed, then returns; later changes wait for another call. onCompleted is handed
		// to the coroutine so it fires after the animation.
		for (int i = 1; i <= levelsCount; i++)
		{
			PVELevelStateInfo oldLevelStateInfo = this.PreStateInfo.LevelsStateInfos[i];
			PVELevelStateInfo currentLevelStateInfo = this.CurrentStateInfo.LevelsStateInfos[i];
			// 如果该关卡是刚通过，则播放动画
			if (!oldLevelStateInfo.WonBefore && currentLevelStateInfo.WonBefore)
			{
				base.StartCoroutine(this.DoAnimation(i, false, oldLevelStateInfo.StarCount, currentLevelStateInfo.StarCount, onCompleted));
				return;
			}
			if (oldLevelStateInfo.WonBefore && oldLevelStateInfo.StarCount != currentLevelStateInfo.StarCount)
			{
				base.StartCoroutine(this.DoAnimation(i, true, oldLevelStateInfo.StarCount, currentLevelStateInfo.StarCount, onCompleted));
				return;
			}
		}
		// Nothing changed, so completion is reported at once on the calling frame.
		if (onCompleted != null)
		{
			onCompleted();
		}
	}

	/// <summary>
	/// Creates one flag from the LevelFlag prefab and stores it at index LevelId - 1. With
	/// willDoDropAnim it starts at y 355 and is registered with PVEUIEventManager, and DoDropAnim
	/// later tweens it into place. Logs and returns null if the loaded object is not a GameObject.
	/// </summary>
	private GameObject AddNewFlag(PVELevelStateInfo levelStateInfo, bool willDoDropAnim)
	{
		GameObject flagObject = UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/LevelFlag")) as GameObject;
		if (flagObject != null)
		{
			flagObject.transform.parent = this.levelsParent;
			flagObject.transform.localScale = Vector3.one;
			// D2 pads to two digits: level 7 becomes Level07, level 12 stays Level12.
			flagObject.name = "Level" + levelStateInfo.LevelId.ToString("D2");
			flagObject.tag = "PVEMainMenuLevelFlagButton";

			Vector3 flagPos = new Vector3((float)PVELevelsConfig.Instance.GetLevelFLagPosXByLevelId(levelStateInfo.LevelId),
			                           (float)PVELevelsConfig.Instance.GetLevelFLagPosYByLevelId(levelStateInfo.LevelId), 0f);
			flagPos = PVETools.AdjustPosition(flagPos);

			// A drop flag keeps its configured x but starts at y 355; DoDropAnim recomputes the
			// adjusted configured position as the tween target.
			flagObject.transform.localPosition = willDoDropAnim ? new Vector3(flagPos.x, 355, 0) : flagPos;
			
			// 如果播放下落动画
			if (willDoDropAnim)
			{
				// 置灰并停用关卡按钮
				PVEUIEventManager.Instance.Register(flagObject, false);
			}

			Transform levelIdLabelTran = flagObject.transform.FindChild("LevelId");
			if (levelIdLabelTran != null)
			{
				UILabel levelIdLabel = levelIdLabelTran.GetComponent<UILabel>();
				levelIdLabel.text = string.Empty + levelStateInfo.LevelId;
			}
			this.flagArray[levelStateInfo.LevelId - 1] = flagObject;
			Transform crownTran = flagObject.transform.FindChild("Crown");
			if (crownTran != null)
			{
				// Three stars show the crown and hide all three stars. Otherwise each star's Light
				// child gets alpha 1 if earned and 0 if not, e.g. 2 stars lights Star1 and Star2.
				crownTran.gameObject.SetActive(levelStateInfo.StarCount == 3);
			}
			for (int i = 1; i <= 3; i++)
			{
				Transform starTran = flagObject.transform.FindChild("Star" + i);
				if (starTran != null)
				{
					if (levelStateInfo.StarCount == 3)
					{
						starTran.gameObject.SetActive(false);
					}
					else
					{
						starTran = starTran.FindChild("Light");
						if (starTran != null)
						{
							UISprite starSprite = starTran.GetComponent<UISprite>();
							starSprite.alpha = ((i <= levelStateInfo.StarCount) ? 1f : 0f);
						}
					}
				}
			}
			UIButton flagButton = flagObject.GetComponent<UIButton>();
			// Won levels get the passed sprite in every button state. An unwon flag gets the
			// building or in-progress sprite plus sword and red circle children, whose fixed names
			// let DoAnimation and DoDropAnim find them with FindChild.
			if (levelStateInfo.WonBefore)
			{
				flagButton.normalSprite = "Sprite_War_Checkpoint_passed";
				flagButton.hoverSprite = "Sprite_War_Checkpoint_passed";
				flagButton.pressedSprite = "Sprite_War_Checkpoint_passed";
				flagButton.disabledSprite = "Sprite_War_Checkpoint_passed";
			}
			else
			{
				if (PVELevelsConfig.Instance.GetUnlockNewBuildlingByLevelId(levelStateInfo.LevelId))
				{
					flagButton.normalSprite = "Sprite_War_Checkpoint_Building";
					flagButton.hoverSprite = "Sprite_War_Checkpoint_Building";
					flagButton.pressedSprite = "Sprite_War_Checkpoint_Building";
					flagButton.disabledSprite = "Sprite_War_Checkpoint_Building";
				}
				else
				{
					flagButton.normalSprite = "Sprite_War_Checkpoint_ing";
					flagButton.hoverSprite = "Sprite_War_Checkpoint_ing";
					flagButton.pressedSprite = "Sprite_War_Checkpoint_ing";
					flagButton.disabledSprite = "Sprite_War_Checkpoint_ing";
				}
				GameObject sword = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/LevelFlag_Sword"));
				sword.name = "LevelFlag_Sword";
				sword.transform.parent = flagObject.transform;
				sword.transform.localScale = Vector3.one;
				sword.transform.localPosition = new Vector3(0f, 57f, 0f);
				GameObject redCircle = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/LevelFlag_RedCircle"));
				redCircle.name = "LevelFlag_RedCircle";
				redCircle.transform.parent = flagObject.transform;
				redCircle.transform.localScale = Vector3.one;
				redCircle.transform.localPosition = new Vector3(0f, -64f, 0f);
			}
			this.flagArray[levelStateInfo.LevelId - 1] = flagObject;
		}
		else
		{
			Logs.LogError("Init Flag Error!", LogLevel.NORMAL);
		}
		return flagObject;
	}

	/// <summary>
	/// Places the path point at the configured position and rotation for index. pathPointArray must
	/// already be allocated, and index must lie within the config arrays.
	/// </summary>
	private GameObject AddNewPathPoint(int index)
	{
		GameObject pathPoint = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/PathPoint"));
		pathPoint.transform.parent = this.pathPointsParent;
		pathPoint.transform.localScale = Vector3.one;
		pathPoint.name = "Point" + index.ToString("D2");
		pathPoint.transform.localPosition = PVETools.AdjustPosition(PVEPathPointConfig.PosArray[index]);
		pathPoint.transform.localRotation = PVEPathPointConfig.QuaternionArray[index];
		this.pathPointArray[index] = pathPoint;
		return pathPoint;
	}

	/// <summary>
	/// Plays one level's progress animation after a 1 s delay. A newly won level first loses its
	/// sword and circle, switches to the passed sprite and updates the won-level label. Any new
	/// stars then light 0.5 s apart, a third star turns into the crown, and a crossed achievement
	/// threshold swaps the achievement view. Every branch calls onCompleted once, either here or at
	/// the end of DoDropAnim.
	/// </summary>
	private IEnumerator DoAnimation(int levelId, bool onlyStarCountChange, int preStarCount, int currentStarCount, OnShowFlagsCompleted onCompleted = null)
	{
		yield return new WaitForSeconds(1f);
		int levelsCount = PVELevelsConfig.Instance.GetLevelsCount();
		GameObject starAndLevelCountViewObj = PVEManager.Instance.UIManager.StarAndLevelCountViewObj;
		GameObject flagObj = flagArray[levelId - 1];
		if (flagObj != null)
		{
			// 如果不是仅仅星星数量变化
			if (!onlyStarCountChange)
			{
				// 依次删除军刀和红色光圈
				Transform swordTran = flagObj.transform.FindChild("LevelFlag_Sword");
				if (swordTran != null)
				{
					// Destroy takes effect at the end of the frame; the 1 s wait below lets it
					// complete before the sprite changes.
					UnityEngine.Object.Destroy(swordTran.gameObject);
				}
				Transform redCircleTran = flagObj.transform.FindChild("LevelFlag_RedCircle");
				if (redCircleTran != null)
				{
					UnityEngine.Object.Destroy(redCircleTran.gameObject);
				}
				yield return new WaitForSeconds(1f);
				UIButton flagButton = flagObj.GetComponent<UIButton>();
				flagButton.normalSprite = "Sprite_War_Checkpoint_passed";
				flagButton.hoverSprite = "Sprite_War_Checkpoint_passed";
				flagButton.pressedSprite = "Sprite_War_Checkpoint_passed";
				flagButton.disabledSprite = "Sprite_War_Checkpoint_passed";
				if (starAndLevelCountViewObj != null)
				{
					Transform levelCountLabelTran = starAndLevelCountViewObj.transform.FindChild("LevelCount/Label");
					if (levelCountLabelTran != null)
					{
						UILabel levelCountLabel = levelCountLabelTran.GetComponent<UILabel>();
						// Shows won levels over the level count, e.g. 5 / 30.
						levelCountLabel.text = CurrentStateInfo.TotalWonLevelCount + " / " + levelsCount;
					}
				}

				yield return new WaitForSeconds(1f);
			}
			// Only increases are animated; a lower star count leaves the lights and the star label
			// as they are.
			if (preStarCount < currentStarCount)
			{
				for (int i = preStarCount + 1; i <= currentStarCount; i++)
				{
					Transform tempTran = flagObj.transform.FindChild("Star" + i);
					if (tempTran != null)
					{
						tempTran = tempTran.FindChild("Light");
						if (tempTran != null)
						{
							tempTran.GetComponent<UISprite>().alpha = 1f;
							// The 0.5 s pause sits inside the null checks, so a star without a
							// Light child adds no delay.
							yield return new WaitForSeconds(0.5f);
						}
					}
				}
				if (starAndLevelCountViewObj != null)
				{
					Transform starCountLabelTran = starAndLevelCountViewObj.transform.FindChild("StarCount/Label");
					if (starCountLabelTran != null)
					{
						UILabel starCountLabel = starCountLabelTran.GetComponent<UILabel>();
						// The maximum is three stars per level, e.g. 42 / 90 with 30 levels.
						starCountLabel.text = CurrentStateInfo.TotalStarCount + " / " + 3 * levelsCount;
					}
				}
				if (currentStarCount == 3)
				{
					for (int i = 1; i <= 3; i++)
					{
						Transform starTran = flagObj.transform.FindChild("Star" + i);
						if (starTran != null)
						{
							starTran.gameObject.SetActive(false);
						}
					}
					GameObject starToCrownAnimObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/StarToCrownAnim"));
					starToCrownAnimObj.name = "StarToCrownAnim";
					starToCrownAnimObj.transform.parent = flagObj.transform;
					starToCrownAnimObj.transform.localScale = Vector3.one;
					starToCrownAnimObj.transform.localPosition = new Vector3(0f, 52f, 0f);
					yield return new WaitForSeconds(1f);
					UnityEngine.Object.Destroy(starToCrownAnimObj);
					Transform crownTran = flagObj.transform.FindChild("Crown");
					if (crownTran != null)
					{
						crownTran.gameObject.SetActive(true);
						yield return new WaitForSeconds(1f);
					}
				}
				// 此关卡达到成就时，有解锁新的成就
				if (PreStateInfo.AchievementItem != null && PreStateInfo.AchievementItem.threshold <= CurrentStateInfo.TotalStarCount)
				{
					// PreStateInfo.AchievementItem is the goal that was next before this progress.
					// If the new total reaches its threshold, the view then shows
					// CurrentStateInfo's next goal, or is removed when none remains.
					GameObject completedAchAnimObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/CompletedAchAnim"));
					completedAchAnimObj.name = "CompletedAchAnim";
					completedAchAnimObj.transform.parent = PVEUIManager.Instance.AchievementViewObj.transform;
					completedAchAnimObj.transform.localScale = Vector3.one;
					completedAchAnimObj.transform.localPosition = new Vector3(150f, -2f, 0f);
					yield return new WaitForSeconds(0.75f);
					UnityEngine.Object.Destroy(completedAchAnimObj);
					if (CurrentStateInfo.AchievementItem != null)
					{
						PVEUIManager.Instance.ShowAchievementView(CurrentStateInfo.AchievementItem.desc);
					}
					else
					{
						PVEUIManager.Instance.DestroyAchievementView(false);
					}
				}
			}
			// A new flag drops only after a newly won level, and only if the next level went from
			// locked to unlocked between the two snapshots.
			if (!onlyStarCountChange && levelId + 1 <= levelsCount)
			{
				if (!this.PreStateInfo.LevelsStateInfos[levelId + 1].Unlocked && this.CurrentStateInfo.LevelsStateInfos[levelId + 1].Unlocked)
				{
					GameObject newFlagObj = this.AddNewFlag(this.CurrentStateInfo.LevelsStateInfos[levelId + 1], true);
					// DoDropAnim now owns onCompleted, so it is not called here.
					base.StartCoroutine(this.DoDropAnim(levelId + 1, newFlagObj, onCompleted));
				}
				else
				{
					if (onCompleted != null)
					{
						onCompleted();
					}
				}
			}
			else
			{
				if (onCompleted != null)
				{
					onCompleted();
				}
			}
		}
		else
		{
			if (onCompleted != null)
			{
				onCompleted();
			}
		}
	}

	/// <summary>
	/// 是否显示关卡按钮，只在刚载入大地图系统的时候调用一次
	/// 播放“新关卡下落动画”
	/// </summary>
	public void ShowFlags(bool animated = false, OnShowFlagsCompleted onCompleted = null)
	{
		// Rebuilds from saved data instead of snapshots: each level up to the unlocked count gets
		// a flag, either created or reactivated, with its button disabled until
		// EnableBigMapEvents. With animated set, the newest flag starts at y 355 and its new path
		// points are hidden so DoAnimation can reveal them. Expects unlocked levels to run
		// contiguously from 1.
		int unlockedLevelsCount = PVELevelsData.GetUnlockedLevelsCount();

		if (this.flagArray == null)
		{
			this.flagArray = new GameObject[PVELevelsConfig.Instance.GetLevelsCount()];
		}
		if (this.pathPointArray == null)
		{
			this.pathPointArray = new GameObject[PVEPathPointConfig.PosArray.Length];
		}
		Vector3 targetPos = Vector3.zero;
		// 加载所有解锁的关卡按钮
		for (int i = 1; i <= unlockedLevelsCount; i++)
		{
			GameObject g;
			// 如果关卡按钮预制还未创建
			if (this.flagArray[i - 1] == null)
			{
				g = (UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/LevelFlag")) as GameObject);
				g.transform.parent = this.levelsParent;
				g.transform.localScale = Vector3.one;
				g.name = "Level" + i.ToString("D2");
				g.tag = "PVEMainMenuLevelFlagButton";
				
				Vector3 flagPos = new Vector3((float)PVELevelsConfig.Instance.GetLevelFLagPosXByLevelId(i), 
				                              (float)PVELevelsConfig.Instance.GetLevelFLagPosYByLevelId(i), 0f);
				flagPos = PVETools.AdjustPosition(flagPos);
				// 如果需要显示动画，需要调整关卡按钮的位置
				if (animated && unlockedLevelsCount > 1 && i == unlockedLevelsCount)
				{
					targetPos = flagPos;
					flagPos = new Vector3(flagPos.x, 355, 0);
				}
				g.transform.localPosition = flagPos;

				Transform levelIdLabelTran = g.transform.FindChild("LevelId");
				if (levelIdLabelTran != null)
				{
					UILabel levelIdLabel = levelIdLabelTran.GetComponent<UILabel>();
					levelIdLabel.text = string.Empty + i;
				}
				this.flagArray[i - 1] = g;
			}
			else
			{
				g = this.flagArray[i - 1];
				// A reused flag gets the same raise, and its current local position is taken as
				// the target.
				if (animated && unlockedLevelsCount > 1 && i == unlockedLevelsCount)
				{
					targetPos = g.transform.localPosition;
					g.transform.localPosition = new Vector3(targetPos.x, 355, 0);
				}
				g.SetActive(true);
			}
			UIButton flagButton = g.GetComponent<UIButton>();
			flagButton.isEnabled = false;
			flagButton.normalSprite = "Sprite_War_Checkpoint_passed";
			flagButton.hoverSprite = "Sprite_War_Checkpoint_passed";
			flagButton.pressedSprite = "Sprite_War_Checkpoint_passed";
			flagButton.disabledSprite = "Sprite_War_Checkpoint_passed";

			// Star lights follow the saved star counts; this overload leaves the Crown child as it
			// is.
			int levelStarCount = PVETools.GetPVELevelStarCount(i);
			for (int j = 1; j <= 3; j++)
			{
				Transform starTran = g.transform.FindChild("Star" + j);
				if (starTran != null)
				{
					starTran = starTran.FindChild("Light");
					if (starTran != null)
					{
						UISprite starSprite = starTran.GetComponent<UISprite>();
						starSprite.alpha = ((j <= levelStarCount) ? 1f : 0f);
					}
				}
			}
			// 如果是最后一个关卡按钮
			if (i == unlockedLevelsCount)
			{
				// The newest flag keeps the in-progress look unless it is the last level and
				// already won. Its sword and circle are reused if present and hidden while
				// animated, and continue skips the removal below.
				if (i != PVELevelsData._maxLevels || (i == PVELevelsData._maxLevels && !PVELevelsData.GetLevelWon(i)))
				{
					flagButton.normalSprite = "Sprite_War_Checkpoint_ing";
					flagButton.hoverSprite = "Sprite_War_Checkpoint_ing";
					flagButton.pressedSprite = "Sprite_War_Checkpoint_ing";
					flagButton.disabledSprite = "Sprite_War_Checkpoint_ing";
					GameObject swordObj;
					Transform swordTran = g.transform.FindChild("LevelFlag_Sword");
					if (swordTran == null)
					{
						swordObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/LevelFlag_Sword"));
						swordObj.name = "LevelFlag_Sword";
						swordObj.transform.parent = g.transform;
						swordObj.transform.localScale = Vector3.one;
						swordObj.transform.localPosition = new Vector3(0f, 57f, 0f);
					}
					else
					{
						swordObj = swordTran.gameObject;
					}
					GameObject circleObj;
					Transform circleTran = g.transform.FindChild("LevelFlag_RedCircle");
					if (circleTran == null)
					{
						circleObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/LevelFlag_RedCircle"));
						circleObj.name = "LevelFlag_RedCircle";
						circleObj.transform.parent = g.transform;
						circleObj.transform.localScale = Vector3.one;
						circleObj.transform.localPosition = new Vector3(0f, -64f, 0f);
					}
					else
					{
						circleObj = circleTran.gameObject;
					}
					if (animated)
					{
						swordObj.SetActive(false);
						circleObj.SetActive(false);	
					}
					
					continue;
				}
			}
			Transform swordTran2 = g.transform.FindChild("LevelFlag_Sword");
			if (swordTran2 != null)
			{
				// Earlier flags lose any sword and circle. DestroyImmediate removes them at once,
				// so a FindChild later in the same frame cannot return them.
				UnityEngine.Object.DestroyImmediate(swordTran2.gameObject);
			}
			Transform circleTran2 = g.transform.FindChild("LevelFlag_RedCircle");
			if (circleTran2 != null)
			{
				UnityEngine.Object.DestroyImmediate(circleTran2.gameObject);
			}
		}	

		// 加载所有轨迹点
		int pathPointIndex = PVEPathPointConfig.LevelPointIndex[unlockedLevelsCount - 1];
		// pathPointIndex counts the points up to the newest level, and animStartPointIndex counts
		// those up to the level before it. Example: if the table holds 12 at index 3 and 15 at
		// index 4, and five levels are unlocked, points 0 to 14 are placed and 12 to 14 are hidden
		// while animated.
		int animStartPointIndex = (unlockedLevelsCount <= 1) ? 0 : PVEPathPointConfig.LevelPointIndex[unlockedLevelsCount - 2];
		for (int k = 0; k < pathPointIndex; k++)
		{
			GameObject point;
			// 如果轨迹点预制还未创建
			if (this.pathPointArray[k] == null)
			{
				point = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PVE/PathPoint"));
				point.transform.parent = this.pathPointsParent;
				point.transform.localScale = Vector3.one;
				point.name = "Point" + k.ToString("D2");
				point.transform.localPosition = PVETools.AdjustPosition(PVEPathPointConfig.PosArray[k]);
				point.transform.localRotation = PVEPathPointConfig.QuaternionArray[k];
				this.pathPointArray[k] = point;
			}
			else
			{
				point = this.pathPointArray[k];
				point.SetActive(true);
			}
			// 隐藏动画起始点索引后的轨迹点
			if (animated && k >= animStartPointIndex)
			{
				point.SetActive(false);
			}
		}
		// Passes animStartPointIndex + 1, which DoAnimation turns back into the first hidden
		// index.
		if (animated)
		{
			// 执行动画
			base.StartCoroutine(this.DoAnimation(unlockedLevelsCount, targetPos, animStartPointIndex + 1, pathPointIndex, onCompleted));
		}
		else
		{
			if (onCompleted != null)
			{
				onCompleted();
			}
		}
	}

	public void RefreshState()
	{
		if (CurrentStateInfo != null)
		{
			// Moves the last snapshot into PreStateInfo before building a new one, so two
			// refreshes around a played level give ShowFlags the before and after state.
			PreStateInfo = CurrentStateInfo;
		}
		CurrentStateInfo = new PVEBigMapStateInfo();
		int totalStarCount = 0;
		int totalWonLevelCount = 0;
		// Entries are keyed by level id from 1 to _maxLevels, and the totals add up stars and won
		// flags across all of them.
		for (int i = 1; i <= PVELevelsData._maxLevels; i++)
		{
			PVELevelStateInfo levelStateInfo = new PVELevelStateInfo()
			{
				LevelId = i,
				WonBefore = PVELevelsData.GetLevelWon(i),
				StarCount = PVETools.GetPVELevelStarCount(i),
				Unlocked = (FWPlayerPrefs.GetLevelLockedStatus(i) == FWPVELevelLockedStatus.UnLocked)
			};
			totalStarCount += levelStateInfo.StarCount;
			totalWonLevelCount += (levelStateInfo.WonBefore ? 1 : 0);
			CurrentStateInfo.LevelsStateInfos.Add(i, levelStateInfo);
		}
		CurrentStateInfo.TotalStarCount = totalStarCount;
		CurrentStateInfo.TotalWonLevelCount = totalWonLevelCount;
		CurrentStateInfo.AchievementItem = GetNextAchItem(totalStarCount);
		// First call: both properties refer to the same snapshot, so nothing counts as changed.
		if (PreStateInfo == null)
		{
			PreStateInfo = CurrentStateInfo;
		}
	}

	/// <summary>
	/// Returns the first pveList item whose threshold exceeds starCount, so it relies on the list
	/// order; returns null when the list is null or every threshold is reached. Example: thresholds
	/// 10, 20 and 30 with 20 stars return the item with 30.
	/// </summary>
	private AchievementConfig.AchievementItem GetNextAchItem(int starCount)
	{
		AchievementConfig achievementCfg = ConfigurationManager.Instance.AchievementConfig;
		if (null != achievementCfg.pveList)
		{
			for (int index = 0; index < achievementCfg.pveList.Count; ++index)
			{
				AchievementConfig.AchievementItem item = achievementCfg.pveList[index];
				if (item.threshold > starCount)
				{
					return item;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Caches the children and sets the drag limits once; SetBigMapShift depends on these limits.
	/// Missing Levels or PathPoints children are only logged.
	/// </summary>
	private void Awake()
	{
		this.mTransform = base.transform;
		this.pathPointsParent = this.mTransform.FindChild("PathPoints");
		this.levelsParent = this.mTransform.FindChild("Levels");
		if (this.pathPointsParent == null || this.levelsParent == null)
		{
			Logs.LogError("PVEBigMap/Levels || PathPoints cannot be null !", LogLevel.NORMAL);
		}

		this.dragEnabled = false;
		Transform transform = this.mTransform.FindChild("BigMap");
		if (transform != null)
		{
			this.mapTexture = transform.GetComponent<UITexture>();
			this.ResetMapInitPosition();
		}

		this.mapShiftMin = (int)PVETools.GetBigMapMinShift(OrigMapWidth);
		this.mapShiftMax = (int)PVETools.GetBigMapMaxShift();
	}

	/// <summary>
	/// Drop sequence for a flag made by AddNewFlag with willDoDropAnim. It first adds path points
	/// 0.3 s apart, from the previous snapshot's count up to the current one. It then tweens the
	/// flag to its configured position over 0.2 s, waits for the tween's finish callback, and
	/// swings the Flag child.
	/// </summary>
	private IEnumerator DoDropAnim(int levelId, GameObject flagObj, OnShowFlagsCompleted onCompleted)
	{
		int prePointCount = PVEPathPointConfig.LevelPointIndex[Mathf.Min(this.PreStateInfo.TotalWonLevelCount, 29)];
		int currentPointCount = PVEPathPointConfig.LevelPointIndex[Mathf.Min(this.CurrentStateInfo.TotalWonLevelCount, 29)];
		if (prePointCount < currentPointCount)
		{
			for (int i = prePointCount; i < currentPointCount; i++)
			{
				this.AddNewPathPoint(i);
				yield return new WaitForSeconds(0.3f);
			}
		}
		bool finished = false;
		Vector3 flagTargetPos = new Vector3((float)PVELevelsConfig.Instance.GetLevelFLagPosXByLevelId(levelId), (float)PVELevelsConfig.Instance.GetLevelFLagPosYByLevelId(levelId), 0f);
		flagTargetPos = PVETools.AdjustPosition(flagTargetPos);
		TweenPosition tweenPosition = TweenPosition.Begin(flagObj, 0.2f, flagTargetPos);
		tweenPosition.method = UITweener.Method.EaseIn;
		tweenPosition.SetOnFinished(delegate
		{
			finished = true;
		});
		while (!finished)
		{
			yield return null;
		}
		finished = false;
		GameObject flagSprite = flagObj.transform.FindChild("Flag").gameObject;
		Quaternion targetQuaternion = Quaternion.Euler(0f, 0f, 5f);
		// RotateTowards turns 40 degrees per second: 0 to 5 takes about 0.125 s, 5 to -5 about
		// 0.25 s, and back to 0 about 0.125 s. Each loop yields one frame per step until it is
		// within 0.1 degrees of its target.
		while (Quaternion.Angle(flagSprite.transform.localRotation, targetQuaternion) >= 0.1f)
		{
			flagSprite.transform.localRotation = Quaternion.RotateTowards(flagSprite.transform.localRotation, targetQuaternion, Time.deltaTime * 40f);
			yield return null;
		}
		targetQuaternion = Quaternion.Euler(0f, 0f, -5f);
		while (Quaternion.Angle(flagSprite.transform.localRotation, targetQuaternion) >= 0.1f)
		{
			flagSprite.transform.localRotation = Quaternion.RotateTowards(flagSprite.transform.localRotation, targetQuaternion, Time.deltaTime * 40f);
			yield return null;
		}
		targetQuaternion = Quaternion.Euler(0f, 0f, 0f);
		while (Quaternion.Angle(flagSprite.transform.localRotation, targetQuaternion) >= 0.1f)
		{
			flagSprite.transform.localRotation = Quaternion.RotateTowards(flagSprite.transform.localRotation, targetQuaternion, Time.deltaTime * 40f);
			yield return null;
		}
		// The sword and circle are shown only after the swing, and onCompleted then ends the chain
		// started by ShowFlags.
		Transform swordTran = flagObj.transform.FindChild("LevelFlag_Sword");
		if (swordTran != null)
		{
			swordTran.gameObject.SetActive(true);
		}
		Transform redCircleTran = flagObj.transform.FindChild("LevelFlag_RedCircle");
		if (redCircleTran != null)
		{
			redCircleTran.gameObject.SetActive(true);
		}
		if (onCompleted != null)
		{
			onCompleted();
		}
		yield break;
	}

	/// <summary>
	/// Animation for ShowFlags(bool, ...). pointStartIndex is one above the first hidden point, so
	/// the loop starts at pointStartIndex - 1 and reveals each index up to pointEndIndex - 1,
	/// waiting 0.3 s per index even when the entry is null. It then tweens the flag at flagIndex to
	/// flagTargetPos and swings it the same way DoDropAnim does.
	/// </summary>
	private IEnumerator DoAnimation(int flagIndex, Vector3 flagTargetPos, int pointStartIndex, int pointEndIndex, OnShowFlagsCompleted onCompleted)
	{
		for (int i = pointStartIndex - 1; i < pointEndIndex; i++)
		{
			if (this.pathPointArray[i] != null)
			{
				this.pathPointArray[i].SetActive(true);
			}
			yield return new WaitForSeconds(0.3f);
		}
		bool finished = false;
		GameObject flag = this.flagArray[flagIndex - 1];
		TweenPosition tweenPosition = TweenPosition.Begin(flag, 0.2f, flagTargetPos);
		tweenPosition.method = UITweener.Method.EaseIn;
		tweenPosition.SetOnFinished(delegate
		{
			finished = true;
		});
		while (!finished)
		{
			yield return null;
		}
		finished = false;
		GameObject flagSprite = flag.transform.FindChild("Flag").gameObject;
		Quaternion targetQuaternion = Quaternion.Euler(0f, 0f, 5f);
		while (Quaternion.Angle(flagSprite.transform.localRotation, targetQuaternion) >= 0.1f)
		{
			flagSprite.transform.localRotation = Quaternion.RotateTowards(flagSprite.transform.localRotation, targetQuaternion, Time.deltaTime * 40f);
			yield return null;
		}
		targetQuaternion = Quaternion.Euler(0f, 0f, -5f);
		while (Quaternion.Angle(flagSprite.transform.localRotation, targetQuaternion) >= 0.1f)
		{
			flagSprite.transform.localRotation = Quaternion.RotateTowards(flagSprite.transform.localRotation, targetQuaternion, Time.deltaTime * 40f);
			yield return null;
		}
		targetQuaternion = Quaternion.Euler(0f, 0f, 0f);
		while (Quaternion.Angle(flagSprite.transform.localRotation, targetQuaternion) >= 0.1f)
		{
			flagSprite.transform.localRotation = Quaternion.RotateTowards(flagSprite.transform.localRotation, targetQuaternion, Time.deltaTime * 40f);
			yield return null;
		}
		// Shows the sword and circle that ShowFlags hid when animated was true.
		Transform swordTran = flag.transform.FindChild("LevelFlag_Sword");
		if (swordTran != null)
		{
			swordTran.gameObject.SetActive(true);
		}
		Transform redCircleTran = flag.transform.FindChild("LevelFlag_RedCircle");
		if (redCircleTran != null)
		{
			redCircleTran.gameObject.SetActive(true);
		}
		if (onCompleted != null)
		{
			onCompleted();
		}
		yield break;
	}

	/// <summary>
	/// 当拖动大地图的时候激发的事件
	/// </summary>
	private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		// Drags are ignored when Awake found no BigMap texture.
		if (this.mapTexture == null)
		{
			return;
		}
		// Adds the scaled horizontal drag to the current x, ignoring vertical movement. The int
		// cast truncates toward zero, e.g. x -100 with delta 3.7 and SlideScale 2 gives -92.6,
		// then -92.
		int num = (int)(this.mTransform.localPosition.x + delta.x * this.SlideScale);
		this.SetBigMapShift((float)num);
	}

	private void OnDisable()
	{
		// Whenever this component is disabled, removes the drag handler from the static event and
		// disables the buttons.
		this.DisableBigMapEvents();
	}

	private void OnEnable()
	{
	}

	/// <summary>
	/// 重设地图的初始位置
	/// </summary>
	private void ResetMapInitPosition()
	{
		// Sets the texture's x to minus half the screen width scaled by manualHeight: on a 960x640
		// screen with manualHeight 640, num is -960 * 640 / 640 / 2 = -480. The int cast drops any
		// fraction, and nothing happens if no UI Root object exists.
		GameObject gameObject = GameObject.Find("UI Root");
		if (gameObject != null)
		{
			UIRoot component = gameObject.GetComponent<UIRoot>();
			int manualHeight = component.manualHeight;
			float num = (float)(-(float)Screen.width * manualHeight) / (float)Screen.height / 2f;
			this.mapTexture.gameObject.transform.localPosition = new Vector3((float)((int)num), 0f, 0f);
		}
	}
}
