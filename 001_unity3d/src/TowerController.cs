/*
 * Drives one tower in a real-time battle: its soldier count and production, the fight effects when
 * it is attacked, its shots at armies in range when it is an attack tower, the armies it sends out
 * row by row, and the visual changes when its faction, type or level changes. Everything revolves
 * around the shared `_towerInfo` object, which holds state flags (Sinking, Upgrading, ChangTyping,
 * Fighting, Dispatching) that the methods set and clear in pairs. `towersManager` and `towerInfo`
 * must be assigned before `Start`, which builds the count label and troops ball that
 * `ChangeSoldierCount` later redraws. Long-running effects run as coroutines, `Invoke` or
 * `InvokeRepeating` called by method name, so stop and cancel calls must use the same names. In
 * PVP, count changes for towers this client owns are broadcast through `Messenger`, and
 * `SyncTowerData` applies the state received from the other side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TowerController : MonoBehaviour
{
	/// <summary>
	/// Plays the capture shake and sink. Rune towers skip the effect and finish at once. Otherwise
	/// the tower is flagged Sinking, shakes left and right around its rest position, and two stone
	/// bursts spawn at local (±50, 50). The shake, the stones and the tween itself are destroyed
	/// after 10 × 0.075 = 0.75 s. The coroutine, started by name so `OnDisable` can stop it by
	/// name, then runs the sink and rise; it uses its own 0.25 s total.
	/// </summary>
	public void PlayappearAndDisappearAni(Action completeCallback = null, float totaTweentime = 0.25f)
	{
		if (towerInfo.type == FWUITowerType.Rune)
		{
			this.PlayappearAndDisappearAniCompelete();
			return;
		}
		this._towerInfo.state |= FWUITowerState.Sinking;
		this.isUpDownAni = true;
		// `DestroyImmediate` removes any earlier tween or iTween now rather than at the end of the
		// frame. Otherwise the old `TweenPosition` would sit beside the new one, and
		// `GetComponent` in the coroutine could return the wrong one.
		UnityEngine.Object.DestroyImmediate(base.GetComponent<TweenPosition>());
		UnityEngine.Object.DestroyImmediate(base.GetComponent<iTween>());
		// Resetting to `prePos` first makes the ±5 offsets below start from the resting spot, not
		// from wherever an interrupted tween left the tower.
		base.transform.position = this.prePos;
		TweenPosition tweenPosition = base.gameObject.AddComponent<TweenPosition>();
		tweenPosition.from = base.transform.position + new Vector3(-5f, 0f, 0f);
		tweenPosition.to = base.transform.position + new Vector3(5f, 0f, 0f);
		tweenPosition.style = UITweener.Style.PingPong;
		tweenPosition.duration = 0.075f;
		tweenPosition.ignoreTimeScale = false;
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Game/ParticleEffects/stones")) as GameObject;
		if (gameObject != null)
		{
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = new Vector3(50f, 50f, 0f);
			gameObject.transform.localScale = Vector3.one * 2f;
			// The lifetime is derived from the tween: 10 × 0.075 s = 0.75 s, the same time the
			// coroutine waits before the sink begins.
			UnityEngine.Object.Destroy(gameObject, 10f * tweenPosition.duration);
		}
		GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("Game/ParticleEffects/stones")) as GameObject;
		if (gameObject2 != null)
		{
			gameObject2.transform.parent = base.transform;
			gameObject2.transform.localPosition = new Vector3(-50f, 50f, 0f);
			gameObject2.transform.localScale = Vector3.one * 2f;
			UnityEngine.Object.Destroy(gameObject2, 10f * tweenPosition.duration);
		}
		UnityEngine.Object.Destroy(tweenPosition, 10f * tweenPosition.duration);
		base.StartCoroutine("PlayappearAndDisappearAni2");
	}

	public void StopPlayappearAndDisappearAniAll()
	{
		this.PlayappearAndDisappearAniCompelete();
		UnityEngine.Object.DestroyImmediate(base.GetComponent<TweenPosition>());
		UnityEngine.Object.DestroyImmediate(base.GetComponent<iTween>());
		this.ReturnNormal();
	}

	/// <summary>
	/// Runs after the shake. It waits the same 0.75 s, then moves the tower down by one sprite
	/// height over 0.125 s while `ChangeClip` trims it. At the halfway point it calls
	/// `PlayappearAndDisappearAniCompelete`, which swaps the sprite while the tower is hidden. It
	/// then moves back up over the next 0.125 s and ends in `ReturnNormal`. The casts need the
	/// tower sprite to be a `tk2dClippedSprite`.
	/// </summary>
	public System.Collections.IEnumerator PlayappearAndDisappearAni2()
	{
		float totaTweentime = 0.25f;
		// This relies on the `TweenPosition` added by `PlayappearAndDisappearAni`. It must still
		// exist when the coroutine starts, because `tp.duration` is read right away.
		TweenPosition tp = base.GetComponent<TweenPosition>();
		yield return new WaitForSeconds(10f * tp.duration);
		UnityEngine.Object.Destroy(tp);
		UnityEngine.Object.DestroyImmediate(base.GetComponent<iTween>());
		base.transform.position = this.prePos;
		// The travel distance is the sprite's own height. For a sprite 120 units tall at y = 300,
		// the tower goes down to 180 and then back to 300.
		this.totalMoveDistance = this._selfSprite.GetBounds().size.y;
		this.y = base.transform.position.y;
		this.targetY = base.transform.position.y - this.totalMoveDistance;
		((tk2dClippedSprite)this._selfSprite).ClipRect = new Rect(0f, 0f, 1f, 1f);
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"y",
			base.transform.position.y - this.totalMoveDistance,
			"time",
			totaTweentime / 2f,
			"easetype",
			iTween.EaseType.linear,
			"onupdate",
			"ChangeClip"
		}));
		// Timed to the end of the downward move, so the new faction sprite is applied while the
		// tower is fully sunk.
		base.Invoke("PlayappearAndDisappearAniCompelete", totaTweentime / 2f);
		// The `delay` equal to the first move's time makes this move start exactly when the sink
		// ends, returning to the saved `y`.
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"y",
			this.y,
			"time",
			totaTweentime / 2f,
			"delay",
			totaTweentime / 2f,
			"easetype",
			iTween.EaseType.linear,
			"onupdate",
			"ChangeClip",
			"oncomplete",
			"ReturnNormal"
		}));
		yield break;
	}

	/// <summary>
	/// Ends the effect: the full sprite is shown again, the tower is placed back at its rest
	/// position and the up/down flag is cleared. It is reached from the last iTween `oncomplete`
	/// and from `StopPlayappearAndDisappearAniAll`.
	/// </summary>
	private void ReturnNormal()
	{
		((tk2dClippedSprite)this._selfSprite).ClipRect = new Rect(0f, 0f, 1f, 1f);
		base.transform.position = this.prePos;
		this.isUpDownAni = false;
	}

	/// <summary>
	/// Called on every iTween update. The clip offset is the fraction of `totalMoveDistance`
	/// travelled away from `y`. For example, 60 of 120 units gives an offset of 0.5. The offset
	/// grows from 0 to 1 on the way down and shrinks back to 0 on the way up.
	/// </summary>
	private void ChangeClip()
	{
		((tk2dClippedSprite)this._selfSprite).ClipRect = new Rect(0f, Mathf.Abs(base.transform.position.y - this.y) / this.totalMoveDistance, 1f, 1f);
	}

	/// <summary>
	/// Puts a single rune marker 20 units above the tower. The sprite name is "bufftower_" plus the
	/// lower-cased `RuneType` name. It gets a constant highlight in the faction colour from
	/// `GetTowerColor`.
	/// </summary>
	public void ShowRune(RuneType type)
	{
		Transform oldRune = base.transform.FindChild("rune");
		if (oldRune != null)
		{
			// The old marker is removed immediately so it is gone before the new child with the
			// same name "rune" is added. Later `FindChild("rune")` calls then find the new one.
			UnityEngine.Object.DestroyImmediate(oldRune.gameObject);
		}
		Color towerColor = this.GetTowerColor();
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TopLevelFX/rune")) as GameObject;
		if (gameObject != null)
		{
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = Vector3.zero + new Vector3(0f, 20f, 0f);
			gameObject.transform.localScale = Vector3.one;
			gameObject.name = "rune";
			tk2dSprite component = gameObject.GetComponent<tk2dSprite>();
			component.SetSprite("bufftower_" + type.ToString().ToLower());
			HighlightableObject highlightableObject = gameObject.AddComponent<HighlightableObject>();
			highlightableObject.ConstantOn(towerColor);
		}
	}

	/// <summary>
	/// Uses a deferred `Destroy`, so a `FindChild("rune")` later in the same frame still sees the
	/// marker.
	/// </summary>
	public void DestroyRune()
	{
		if (base.transform.FindChild("rune") != null)
		{
			UnityEngine.Object.Destroy(base.transform.FindChild("rune").gameObject);
		}
	}

	/// <summary>
	/// Shows the rune effect. The prefab must contain children named "prepare" and "runeFX". With
	/// type "prepare", only the prepare child is visible. With any other type, that clip name plays
	/// on runeFX, `callback` is attached to `AnimationCompleted`, and prepare is hidden by zero
	/// scale. A positive `destroyTime` schedules removal.
	/// </summary>
	public void ShowRuneFx(string type, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> callback = null, float destroyTime = 0f)
	{
		if (base.transform.FindChild("RuneFx") != null)
		{
			// The old effect is destroyed at the end of the frame. Until then, two children named
			// "RuneFx" exist.
			UnityEngine.Object.Destroy(base.transform.FindChild("RuneFx").gameObject);
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TopLevelFX/Rune_fx")) as GameObject;
		if (gameObject != null)
		{
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			gameObject.name = "RuneFx";
			GameObject gameObject2 = gameObject.transform.FindChild("prepare").gameObject;
			GameObject gameObject3 = gameObject.transform.FindChild("runeFX").gameObject;
			if (type != "prepare")
			{
				if (gameObject3 != null)
				{
					tk2dSpriteAnimator component = gameObject3.GetComponent<tk2dSpriteAnimator>();
					component.Play(type);
					if (callback != null)
					{
						component.AnimationCompleted += callback;
					}
					HighlightableObject highlightableObject = gameObject3.AddComponent<HighlightableObject>();
					highlightableObject.ConstantOn(this.GetTowerColor());
				}
				gameObject2.transform.localScale = Vector3.zero;
			}
			else
			{
				gameObject3.transform.localScale = Vector3.zero;
				gameObject2.transform.localScale = Vector3.one;
			}
		}
		// The scheduled `DestroyRuneFx` is not cancelled by a later `ShowRuneFx`. An earlier
		// pending call still fires and removes whatever "RuneFx" child exists at that moment.
		if (destroyTime > 0f)
		{
			base.Invoke("DestroyRuneFx", destroyTime);
		}
	}

	public void DestroyRuneFx()
	{
		if (base.transform.FindChild("RuneFx") != null)
		{
			UnityEngine.Object.Destroy(base.transform.FindChild("RuneFx").gameObject);
		}
	}

	/// <summary>
	/// Stops the countdown coroutine by name and schedules the label object for destruction.
	/// </summary>
	public void DestroyRuneCountDown()
	{
		base.StopCoroutine("RuneCountDown");
		UnityEngine.Object.Destroy(this._rune_countdown);
	}

	/// <summary>
	/// Restarts the countdown. Any running countdown and label are stopped first. The label is also
	/// scheduled for destruction after `countDown` seconds.
	/// </summary>
	public void ShowRuneCountDown(int countDown)
	{
		this.DestroyRuneCountDown();
		UnityEngine.Object.Destroy(this._rune_countdown, (float)countDown);
		base.StartCoroutine("RuneCountDown", countDown);
	}

	public void StopRuneCountDown()
	{
		base.StopCoroutine("RuneCountDown");
	}

	/// <summary>
	/// Ticks once per second. The label is only updated once the remaining time is 30 or less. For
	/// `countDown` = 35, nothing shows for 5 s, then 30, 29 … 0 appear, and the loop ends at 0.
	/// </summary>
	private IEnumerator RuneCountDown(int countDown)
	{
		for (;;)
		{
			yield return new WaitForSeconds(1f);
			countDown--;
			if (countDown <= 30)
			{
				this.UpdateRuneCountDown(countDown);
			}
			if (countDown <= 0)
			{
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Creates the label lazily on its first update. It is placed in world space 30 units above
	/// `prePos` and is not parented to the tower. From `time` 1 downward, each update schedules the
	/// label's destruction one second later.
	/// </summary>
	private void UpdateRuneCountDown(int time)
	{
		if (this._rune_countdown == null)
		{
			this._rune_countdown = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/Rune_BuffCountDown"));
			this._rune_countdown.transform.position = this.prePos + new Vector3(0f, 30f, 0f);
			this._rune_countdown.transform.localScale = Vector3.one;
		}
		this._rune_countdown.GetComponent<tk2dTextMesh>().text = time.ToString();
		if (time <= 1)
		{
			UnityEngine.Object.Destroy(this._rune_countdown, 1f);
		}
	}

	/// <summary>
	/// Shows the SOS marker, creating it on first use at an offset of (64, 100) scaled by
	/// `ScreenScale`, in front of the tower (z −3). Each call adds another 6 s `ClearSOSAnimation`
	/// invoke without cancelling earlier ones, so the earliest pending one removes the marker.
	/// </summary>
	private void PlaySOSAnimation()
	{
		if (this._SOSObj == null)
		{
			float num = 1f;
			this._SOSObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TowerSOS"));
			this._SOSObj.transform.position = base.gameObject.transform.position + new Vector3(64f * AdjustScreenHandler.ScreenScale, 100f * AdjustScreenHandler.ScreenScale, -3f);
			this._SOSObj.transform.localScale = new Vector3(this._SOSObj.transform.localScale.x * num, this._SOSObj.transform.localScale.y * num, this._SOSObj.transform.localScale.z);
		}
		tk2dSprite component = this._SOSObj.GetComponent<tk2dSprite>();
		component.SetSprite("SOS");
		base.Invoke("ClearSOSAnimation", 6f);
	}

	public void ClearSOSAnimation()
	{
		if (this._SOSObj != null)
		{
			UnityEngine.Object.Destroy(this._SOSObj);
		}
		this._SOSObj = null;
	}

	/// <summary>
	/// Shows the locked marker only on towers not owned by this client's faction. It is parented to
	/// the tower, 100 × 1.5 × `ScreenScale` units above it, with its x and y scale multiplied by
	/// the same 1.5 × `ScreenScale`.
	/// </summary>
	public void PlayLockedAnimation()
	{
		if (this._towerInfo.faction == this._towersManager.GetFaction())
		{
			return;
		}
		float num = 1.5f * AdjustScreenHandler.ScreenScale;
		float num2 = 0f * num;
		float num3 = 100f * num;
		if (this._lockedObj == null)
		{
			GameObject original = (GameObject)Resources.Load("Game/Prefab/LockedTowerAnimation");
			Vector3 position = new Vector3(base.transform.position.x + num2, base.transform.position.y + num3, base.transform.position.z - 1f);
			this._lockedObj = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
			this._lockedObj.transform.parent = base.transform;
			this._lockedObj.transform.localScale = new Vector3(this._lockedObj.transform.localScale.x * num, this._lockedObj.transform.localScale.y * num, this._lockedObj.transform.localScale.z);
		}
		tk2dSpriteAnimator componentInChildren = this._lockedObj.GetComponentInChildren<tk2dSpriteAnimator>();
		if (componentInChildren != null)
		{
			string clipName = string.Empty;
			if (this._towerInfo.faction == this._towersManager.GetFaction())
			{
				clipName = "Einforce";
			}
			else
			{
				clipName = "Attack";
			}
			// If the wanted clip is already playing, it keeps playing uninterrupted. A different
			// clip is stopped before the new one starts.
			if (componentInChildren.Playing)
			{
				if (componentInChildren.IsPlaying(clipName))
				{
					return;
				}
				componentInChildren.Stop();
			}
			componentInChildren.Play(clipName);
		}
	}

	/// <summary>
	/// Stops and destroys the locked marker. Nulling the field makes the next `PlayLockedAnimation`
	/// build a new one.
	/// </summary>
	public void ClearLockedAnimation()
	{
		if (this._lockedObj != null)
		{
			tk2dSpriteAnimator componentInChildren = this._lockedObj.GetComponentInChildren<tk2dSpriteAnimator>();
			if (componentInChildren != null && componentInChildren.Playing)
			{
				componentInChildren.Stop();
			}
			UnityEngine.Object.Destroy(this._lockedObj);
		}
		this._lockedObj = null;
	}

	/// <summary>
	/// Shows the bobbing upgrade arrow at (45, 30) × `ScreenScale` from the tower. It bobs 15 units
	/// in a 1 s ping-pong. The occupy sound plays only when the arrow is first created for this
	/// client's own tower. The clip "UpgradeArrow_" plus the faction name is started only if
	/// nothing is already playing, so repeated calls do not restart it.
	/// </summary>
	private void PlayUpgradeArrowAnimation()
	{
		float num = 1f * AdjustScreenHandler.ScreenScale;
		float num2 = 45f * num;
		float num3 = 30f * num;
		if (this._upgradeArrowObje == null)
		{
			if (this._towerInfo.faction == this._towersManager.GetFaction() && this._towersManager.warManager.CanPlayAudio())
			{
				FWViewAudioHandle.PlayAudio_SuccessOccupy();
			}
			GameObject original = (GameObject)Resources.Load("Game/Prefab/TowerUpgradeArrowAnimation");
			Vector3 position = new Vector3(base.transform.position.x + num2, base.transform.position.y + num3, base.transform.position.z - 1f);
			this._upgradeArrowObje = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
			this._upgradeArrowObje.transform.parent = base.transform;
			this._upgradeArrowObje.transform.localScale = new Vector3(this._upgradeArrowObje.transform.localScale.x * num, this._upgradeArrowObje.transform.localScale.y * num, this._upgradeArrowObje.transform.localScale.z);
			TweenPosition tweenPosition = this._upgradeArrowObje.AddComponent<TweenPosition>();
			tweenPosition.from = this._upgradeArrowObje.transform.localPosition;
			tweenPosition.to = this._upgradeArrowObje.transform.localPosition + new Vector3(0f, 15f, 0f);
			tweenPosition.duration = 1f;
			tweenPosition.style = UITweener.Style.PingPong;
		}
		tk2dSpriteAnimator componentInChildren = this._upgradeArrowObje.GetComponentInChildren<tk2dSpriteAnimator>();
		if (componentInChildren != null && !componentInChildren.Playing)
		{
			string clipName = "UpgradeArrow_" + this._towerInfo.faction.ToString();
			componentInChildren.Play(clipName);
		}
	}

	/// <summary>
	/// Stops and destroys the arrow. Nulling the field means the next `PlayUpgradeArrowAnimation`
	/// recreates it and replays the sound.
	/// </summary>
	public void ClearUpgradeArrowAnimation()
	{
		if (this._upgradeArrowObje != null)
		{
			tk2dSpriteAnimator componentInChildren = this._upgradeArrowObje.GetComponentInChildren<tk2dSpriteAnimator>();
			if (componentInChildren != null && componentInChildren.Playing)
			{
				componentInChildren.Stop();
			}
			UnityEngine.Object.Destroy(this._upgradeArrowObje);
		}
		this._upgradeArrowObje = null;
	}

	/// <summary>
	/// Draws a short-lived beam between two points. `LookAt` aims the object's z axis at `toPos`,
	/// and the 90° turn about y lays the sprite's x axis along that line. The x scale stretches the
	/// sprite over the gap. For a distance of 300 and a sprite width of 100, the x scale is 3. The
	/// beam is destroyed after `durationTime`.
	/// </summary>
	private void CreateLight(Vector3 fromPos, Vector3 toPos, float durationTime = 0.1f)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/light")) as GameObject;
		if (gameObject != null)
		{
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.position = fromPos;
			gameObject.transform.LookAt(toPos);
			gameObject.transform.Rotate(0f, 90f, 0f);
			gameObject.transform.localScale = new Vector3(Vector3.Distance(fromPos, toPos) / (gameObject.GetComponent<tk2dSprite>().GetBounds().size.x * 1f), 1f, 1f);
			UnityEngine.Object.Destroy(gameObject, durationTime);
		}
	}

	/// <summary>
	/// Refreshes the mode logo that `InitTower` created. It does nothing if no logo exists. In
	/// Score mode on a score tower, it picks the get-crown or lose-crown clip depending on whether
	/// the tower's faction is in the player's group. Seize mode does the same with stars.
	/// </summary>
	private void ChangeModeLogo()
	{
		if (this._modeLogoObj == null)
		{
			return;
		}
		FWTower_Static stower = this.GetSTower();
		if (stower == null)
		{
			return;
		}
		if (this.towersManager.warManager.GetGameMode() == FWUIGameMode.Score && stower.IsModeScore())
		{
			string text = string.Empty;
			if (this.towersManager.warManager.IsSameGroup(this.towerInfo.faction))
			{
				text = "ModeLogo_GetCrown";
			}
			else
			{
				text = "ModeLogo_LoseCrown";
			}
			// The clip is replayed only when the sprite is not already showing that clip's end
			// frame, the same frame `InitTower` sets. A tower whose side did not change therefore
			// does not re-animate.
			if ((this._modeLogoObj.GetComponent<tk2dSprite>().CurrentSprite.name != "LoseCrown_0014" && text == "ModeLogo_LoseCrown") || (this._modeLogoObj.GetComponent<tk2dSprite>().CurrentSprite.name != "GetCrown_0008" && text == "ModeLogo_GetCrown"))
			{
				this._modeLogoObj.GetComponent<tk2dSpriteAnimator>().Play(text);
			}
		}
		if (this.towersManager.warManager.GetGameMode() == FWUIGameMode.Seize && stower.IsModeSeize())
		{
			string text2 = string.Empty;
			if (this.towersManager.warManager.IsSameGroup(this.towerInfo.faction))
			{
				text2 = "ModeLogo_GetStar";
			}
			else
			{
				text2 = "ModeLogo_LoseStar";
			}
			if ((this._modeLogoObj.GetComponent<tk2dSprite>().CurrentSprite.name != "LoseStar_0014" && text2 == "ModeLogo_LoseStar") || (this._modeLogoObj.GetComponent<tk2dSprite>().CurrentSprite.name != "GetStar_0008" && text2 == "ModeLogo_GetStar"))
			{
				this._modeLogoObj.GetComponent<tk2dSpriteAnimator>().Play(text2);
			}
		}
	}

	/// <summary>
	/// Returns the child named "top", creating it from the TopTowerFX prefab when missing. It
	/// resets its name, parent, position and scale on each call. If the prefab cannot be
	/// instantiated, an empty GameObject is returned, so callers never receive null.
	/// </summary>
	public GameObject GetTopAniamtionObj()
	{
		GameObject gameObject = (base.transform.FindChild("top") != null) ? base.transform.FindChild("top").gameObject : (UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TopLevelFX/TopTowerFX")) as GameObject);
		if (gameObject != null)
		{
			gameObject.name = "top";
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
		}
		return gameObject ?? new GameObject();
	}

	/// <summary>
	/// Gets or creates the "top" effect, resets it, then enables at most one stage object.
	/// Production towers use it only at level 4, with the barracks stage; stage 4 picks a
	/// faction-coloured variant. Attack and technology towers use it only at level 2, with a gray
	/// or normal variant by faction. For example, a red level-2 attack tower at turret stage 3
	/// enables `attackTowerStage3Normal`. Any other level, type or stage leaves everything reset.
	/// </summary>
	private void ChangeTopAnimation()
	{
		GameObject gameObject = (base.transform.FindChild("top") != null) ? base.transform.FindChild("top").gameObject : (UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TopLevelFX/TopTowerFX")) as GameObject);
		if (gameObject != null)
		{
			gameObject.name = "top";
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			TopAnimation component = gameObject.GetComponent<TopAnimation>();
			if (component == null)
			{
				return;
			}
			component.ReSetState();
			int index = 0;
			// Without a manager, `index` stays 0. The attack and technology switches then match no
			// case and enable nothing.
			if (this._towersManager != null && this._towersManager.warManager != null)
			{
				index = this._towersManager.warManager.GetBuildingIndexforFaction(this._towerInfo.faction, this.GetBuildType()).StageId;
			}
			switch (this.towerInfo.type)
			{
			case FWUITowerType.ProducationTower:
				if (this.towerInfo.level != FWUITowerLevel.TowerLevel_4)
				{
					return;
				}
				switch (this.towersManager.warManager.GetBuildingIndexforFaction(this.towerInfo.faction, BuildType.barracks).StageId)
				{
				case 1:
					component.campStage1.SetActive(true);
					return;
				case 2:
					component.campStage2.SetActive(true);
					return;
				case 3:
					component.campStage3.SetActive(true);
					return;
				case 4:
					switch (this.towerInfo.faction)
					{
					case FWUIFactionColor.Colourless:
						component.campStage4gray.SetActive(true);
						return;
					case FWUIFactionColor.Blue:
						component.campStage4blue.SetActive(true);
						return;
					case FWUIFactionColor.Red:
						component.campStage4red.SetActive(true);
						return;
					case FWUIFactionColor.Green:
						component.campStage4green.SetActive(true);
						return;
					case FWUIFactionColor.Yellow:
						component.campStage4yellow.SetActive(true);
						return;
					default:
						return;
					}
				case 5:
					component.campStage5.SetActive(true);
					return;
				default:
					return;
				}
			case FWUITowerType.AttackTower:
				if (this.towerInfo.level != FWUITowerLevel.TowerLevel_2)
				{
					return;
				}
				if (this._towerInfo.faction == FWUIFactionColor.Colourless)
				{
					switch (index)
					{
					case 1:
						component.attackTowerStage1Gray.SetActive(true);
						return;
					case 2:
						component.attackTowerStage2Gray.SetActive(true);
						return;
					case 3:
						component.attackTowerStage3Gray.SetActive(true);
						return;
					case 4:
						component.attackTowerStage4Gray.SetActive(true);
						return;
					case 5:
						component.attackTowerStage5Gray.SetActive(true);
						return;
					default:
						return;
					}
				}
				else
				{
					switch (index)
					{
					case 1:
						component.attackTowerStage1Normal.SetActive(true);
						return;
					case 2:
						component.attackTowerStage2Normal.SetActive(true);
						return;
					case 3:
						component.attackTowerStage3Normal.SetActive(true);
						return;
					case 4:
						component.attackTowerStage4Normal.SetActive(true);
						return;
					case 5:
						component.attackTowerStage5Normal.SetActive(true);
						return;
					default:
						return;
					}
				}
			case FWUITowerType.TechnologyTower:
				if (this.towerInfo.level != FWUITowerLevel.TowerLevel_2)
				{
					return;
				}
				if (this._towerInfo.faction == FWUIFactionColor.Colourless)
				{
					switch (index)
					{
					case 1:
						component.smithyStage1Gray.SetActive(true);
						return;
					case 2:
						component.smithyStage2Gray.SetActive(true);
						return;
					case 3:
						component.smithyStage3Gray.SetActive(true);
						return;
					case 4:
						component.smithyStage4Gray.SetActive(true);
						return;
					case 5:
						component.smithyStage5Gray.SetActive(true);
						return;
					default:
						return;
					}
				}
				else
				{
					switch (index)
					{
					case 1:
						component.smithyStage1Normal.SetActive(true);
						return;
					case 2:
						component.smithyStage2Normal.SetActive(true);
						return;
					case 3:
						component.smithyStage3Normal.SetActive(true);
						return;
					case 4:
						component.smithyStage4Normal.SetActive(true);
						return;
					case 5:
						component.smithyStage5Normal.SetActive(true);
						return;
					default:
						return;
					}
				}
			default:
				return;
			}
		}
	}

	/// <summary>
	/// Re-enables the upgrade voice line. `PlayTowerSmokeAnimation` invokes this 5 s after playing
	/// one, so the voice plays at most once per 5 s.
	/// </summary>
	private void ChangePlayAudioBool()
	{
		this.canPlayupgradeAudio = true;
	}

	/// <summary>
	/// Upgrade sequence used in PVE. It starts the effects, waits `delayTime` through
	/// `TimerHandle.WaitAndPrint`, applies the new level in `StopUpgradeAnimation`, and then
	/// reports FinishUpgradeTower with the tower under the key "Tower" when a `PVEManager` exists.
	/// If `ChangeTowerFaction` stops all coroutines during the wait, the level is not applied.
	/// </summary>
	public System.Collections.IEnumerator Upgrading(FWUITowerLevel toLevel, float delayTime)
	{
		this.StartUpgradeAnimation(toLevel);
		yield return base.StartCoroutine(TimerHandle.WaitAndPrint(delayTime));
		this.StopUpgradeAnimation(toLevel);
		if (!PVEManager.IsNull())
		{
			PVEManager pveinstance = PVEManager.Instance;
			PVEAchievementEventType eventType = PVEAchievementEventType.FinishUpgradeTower;
			Dictionary<string, object> achievementState = new Dictionary<string, object>();
			achievementState.Add("Tower", base.gameObject);
			pveinstance.HandleAchievementEvent(eventType, achievementState);
		}
		yield break;
	}

	/// <summary>
	/// Marks the tower Upgrading, starts the smoke with the level-up effect, and removes the
	/// upgrade arrow while the upgrade runs.
	/// </summary>
	public void StartUpgradeAnimation(FWUITowerLevel toLevel)
	{
		this._towerInfo.state |= FWUITowerState.Upgrading;
		this.PlayTowerSmokeAnimation(true);
		this.ClearUpgradeArrowAnimation();
	}

	/// <summary>
	/// Finishes an upgrade. It plays the completion sound when allowed, asks the towers manager to
	/// switch the level, clears the Upgrading flag and lets the smoke wind down. The zero-change
	/// `ChangeSoldierCount` adds nothing, but it redraws the count label, the troops ball fill and
	/// the upgrade arrow for the new level.
	/// </summary>
	public void StopUpgradeAnimation(FWUITowerLevel toLevel)
	{
		if (this.towersManager.warManager.CanPlayAudio())
		{
			FWViewAudioHandle.PlayAudio_towerUpgradeComplete();
		}
		this._towersManager.ChangeTowerLevel(base.gameObject, this._towerInfo.level, toLevel);
		this._towerInfo.state &= ~FWUITowerState.Upgrading;
		this.StopTowerSmokeAnimation(true);
		this.ChangeSoldierCount(0, false);
	}

	/// <summary>
	/// Shows the upgrade smoke, stopping any current run first. The smoke object is created once,
	/// 10 units in front of the tower and scaled to 135, and is afterwards restarted with looping
	/// on. The x and y scale are then multiplied by `ScreenScale`. With `islevelup`, a fresh
	/// level-up effect is spawned. The per-type upgrade voice plays only for this client's faction,
	/// and only when the 5 s audio gate is open.
	/// </summary>
	private void PlayTowerSmokeAnimation(bool islevelup = true)
	{
		this.StopTowerSmokeAnimation(islevelup);
		float num = AdjustScreenHandler.ScreenScale;
		float num2 = 100f * num;
		Vector3 position = new Vector3(base.transform.position.x, base.transform.position.y + num2, base.transform.position.z - 1f);
		if (this._levelUpParticle == null)
		{
			// The world z offset of −10 draws the smoke in front of the tower sprite.
			this._levelUpParticle = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Game/ParticleEffects/shengjiyanwu"), base.transform.position + new Vector3(0f, 0f, -10f), Quaternion.identity);
			this._levelUpParticle.transform.localScale = Vector3.one * 135f;
		}
		else
		{
			ParticleSystem[] componentsInChildren = this._levelUpParticle.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particleSystem in componentsInChildren)
			{
				particleSystem.loop = true;
				particleSystem.Play();
			}
		}
		if (this._levelUpParticle != null)
		{
			this._levelUpParticle.transform.localScale = new Vector3(this._levelUpParticle.transform.localScale.x * num, this._levelUpParticle.transform.localScale.y * num, this._levelUpParticle.transform.localScale.z);
		}
		if (islevelup)
		{
			this._levelupAni = (UnityEngine.Object.Instantiate(Resources.Load("Game/ParticleEffects/levelupAni")) as GameObject);
			if (this._levelupAni != null)
			{
				this._levelupAni.transform.position = base.transform.position;
				this._levelupAni.transform.localScale = Vector3.one;
			}
		}
		// The gate closes on every call that finds it open, even when no sound ends up playing
		// because of faction, audio settings or `islevelup`.
		if (this.canPlayupgradeAudio)
		{
			this.canPlayupgradeAudio = false;
			base.Invoke("ChangePlayAudioBool", 5f);
			if (this.towersManager.warManager.CanPlayAudio() && this._towerInfo.faction == this._towersManager.GetFaction() && islevelup)
			{
				if (this.towerInfo.type == FWUITowerType.AttackTower)
				{
					FWViewAudioHandle.PlayAudio_AttackTowerUpgrade();
				}
				if (this.towerInfo.type == FWUITowerType.ProducationTower)
				{
					FWViewAudioHandle.PlayAudio_ProducationTowerUpgrade();
				}
				if (this.towerInfo.type == FWUITowerType.TechnologyTower)
				{
					FWViewAudioHandle.PlayAudio_TechnologyTowerUpgrade();
				}
			}
		}
	}

	/// <summary>
	/// Lets effects end on their own instead of cutting them. Turning looping off lets the smoke
	/// particles finish their current cycle. The level-up effect is told whether this was a
	/// level-up and whether the tower is now at the top level. The level-up object must carry
	/// `BuildLevelUpInGameFX`.
	/// </summary>
	private void StopTowerSmokeAnimation(bool islevelup = true)
	{
		if (this._levelUpParticle != null)
		{
			ParticleSystem[] componentsInChildren = this._levelUpParticle.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particleSystem in componentsInChildren)
			{
				particleSystem.loop = false;
			}
		}
		if (this._levelupAni != null)
		{
			BuildLevelUpInGameFX component = this._levelupAni.GetComponent<BuildLevelUpInGameFX>();
			component.islevelup = islevelup;
			component.Complete(this.towersManager.IsTopLevelTower(this.towerInfo));
		}
	}

	/// <summary>
	/// Winds the smoke down, then destroys it. The field is not nulled, but Unity reports a
	/// destroyed object as equal to null, so the next `PlayTowerSmokeAnimation` creates a new one.
	/// </summary>
	public void ClearTowerSmokeAnimation(bool islevelup = true)
	{
		this.StopTowerSmokeAnimation(islevelup);
		UnityEngine.Object.Destroy(this._levelUpParticle);
	}

	/// <summary>
	/// Type-change sequence used in PVE. It mirrors `Upgrading`: effects, a `delayTime` wait,
	/// `StopChangeTypeAnimation`, then a ChangeTowerType achievement event when a `PVEManager`
	/// exists.
	/// </summary>
	private System.Collections.IEnumerator ChangingType(FWUITowerType toType, float delayTime)
	{
		this.StartChangeTypeAnimation(toType);
		yield return base.StartCoroutine(TimerHandle.WaitAndPrint(delayTime));
		this.StopChangeTypeAnimation(toType);
		if (!PVEManager.IsNull())
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("Tower", base.gameObject);
			Dictionary<string, object> achievementState = dictionary;
			PVEManager.Instance.HandleAchievementEvent(PVEAchievementEventType.ChangeTowerType, achievementState);
		}
		yield break;
	}

	public void StartChangeTypeAnimation(FWUITowerType toType)
	{
		this._towerInfo.state |= FWUITowerState.ChangTyping;
		this.PlayTowerSmokeAnimation(true);
		this.ClearUpgradeArrowAnimation();
	}

	/// <summary>
	/// The old type is read before anything changes, so the manager receives the from/to pair. A
	/// real type change drops the level back to level 1 before the manager applies it. The smoke
	/// ends without the level-up variant.
	/// </summary>
	public void StopChangeTypeAnimation(FWUITowerType toType)
	{
		FWUITowerType type = this._towerInfo.type;
		if (toType != this._towerInfo.type)
		{
			this._towerInfo.level = FWUITowerLevel.TowerLevel_1;
		}
		this._towersManager.ChangeTowerType(base.gameObject, type, toType);
		this._towerInfo.state &= ~FWUITowerState.ChangTyping;
		this.StopTowerSmokeAnimation(false);
		this.ChangeSoldierCount(0, false);
	}

	/// <summary>
	/// Starts the selection glow. By default it stays for 100 s unless `ClearLightAnimation` runs
	/// earlier.
	/// </summary>
	public void HighLight(float alpha = 1f, float delayTime = 100f)
	{
		base.StartCoroutine(this.PlaySelectedLight(alpha, delayTime));
	}

	/// <summary>
	/// If the glow is already animating, the call does nothing: no restart and no second clear.
	/// Otherwise it plays the glow in the tower's faction colour, or the local player's colour for
	/// a neutral tower, waits `delayTime`, and clears it.
	/// </summary>
	public System.Collections.IEnumerator PlaySelectedLight(float alpha, float delayTime)
	{
		bool bGoon = true;
		if (this._selectedLightObj != null)
		{
			tk2dSpriteAnimator smokeAnimator = this._selectedLightObj.GetComponentInChildren<tk2dSpriteAnimator>();
			if (smokeAnimator.Playing)
			{
				bGoon = false;
			}
		}
		if (bGoon)
		{
			if (this._towerInfo.faction == FWUIFactionColor.Colourless)
			{
				this.PlaySelectedLightAnimation(this.towersManager.GetFaction(), alpha);
			}
			else
			{
				this.PlaySelectedLightAnimation(this._towerInfo.faction, alpha);
			}
			yield return base.StartCoroutine(TimerHandle.WaitAndPrint(delayTime));
			this.ClearLightAnimation();
		}
		yield break;
	}

	public void ClearLightAnimation()
	{
		if (this._selectedLightObj != null)
		{
			tk2dSpriteAnimator componentInChildren = this._selectedLightObj.GetComponentInChildren<tk2dSpriteAnimator>();
			if (componentInChildren.Playing)
			{
				componentInChildren.Stop();
			}
			UnityEngine.Object.Destroy(this._selectedLightObj);
			this._selectedLightObj = null;
		}
	}

	/// <summary>
	/// An `alpha` outside 0–1 is ignored. The glow is created once, 5 × `ScreenScale` to the right
	/// and 1 unit behind the tower, with its x and y scale enlarged by 4 × `ScreenScale`. Each call
	/// keeps the sprite's RGB and replaces only the alpha, then plays "SelectedLight_" plus the
	/// faction name.
	/// </summary>
	private void PlaySelectedLightAnimation(FWUIFactionColor faction, float alpha)
	{
		if (alpha > 1f || alpha < 0f)
		{
			return;
		}
		float num = AdjustScreenHandler.ScreenScale;
		if (this._selectedLightObj == null)
		{
			Vector3 position = base.transform.position + new Vector3(5f * num, 0f, 1f);
			this._selectedLightObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TowerSelectedAnimation"), position, Quaternion.identity);
			this._selectedLightObj.transform.localScale = new Vector3(4f * this._selectedLightObj.transform.localScale.x * num, 4f * this._selectedLightObj.transform.localScale.y * num, this._selectedLightObj.transform.localScale.z);
		}
		tk2dSpriteAnimator component = this._selectedLightObj.GetComponent<tk2dSpriteAnimator>();
		Color color = new Color(component.Sprite.color.r, component.Sprite.color.g, component.Sprite.color.b, alpha);
		component.Sprite.color = color;
		string clipName = "SelectedLight_" + faction.ToString();
		component.Play(clipName);
	}

	/// <summary>
	/// Returns offsets, not positions; the caller adds them to the tower position. The slots cycle
	/// at x = −40, −15, 15, 40, all 100 units up. After the fourth slot the index goes back to 0,
	/// so the fifth call uses −40 again.
	/// </summary>
	private Vector3 GetSoldierDeadAnimationPos()
	{
		this.soldierDeadAnimationIndex++;
		Vector3 zero = base.transform.position;
		if (this.soldierDeadAnimationIndex == 1)
		{
			zero = new Vector3(-40f, 100f, 0f);
		}
		if (this.soldierDeadAnimationIndex == 2)
		{
			zero = new Vector3(-15f, 100f, 0f);
		}
		if (this.soldierDeadAnimationIndex == 3)
		{
			zero = new Vector3(15f, 100f, 0f);
		}
		if (this.soldierDeadAnimationIndex == 4)
		{
			zero = new Vector3(40f, 100f, 0f);
			this.soldierDeadAnimationIndex = 0;
		}
		return zero;
	}

	/// <summary>
	/// Spawns up to four rising soldier-death icons, 0.5 s apart. A spawn is skipped when more than
	/// four tagged icons already exist in the scene. Each icon floats up 100 units over a random
	/// 0.8–1 s and is destroyed when its tween ends. The "soldierDeadAnimation" tag must be defined
	/// in the project.
	/// </summary>
	public System.Collections.IEnumerator PlaySoldierDeadAnimation(int nCount)
	{
		for (int i = 0; i < ((nCount >= 4) ? 4 : nCount); i++)
		{
			GameObject[] objs = GameObject.FindGameObjectsWithTag("soldierDeadAnimation");
			if (objs != null && objs.Length <= 4)
			{
				Vector3 pos = base.transform.position + this.GetSoldierDeadAnimationPos();
				GameObject soldier = UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/soldierDeadAnimation")) as GameObject;
				if (soldier != null)
				{
					soldier.tag = "soldierDeadAnimation";
					soldier.transform.position = pos;
					soldier.transform.localScale = Vector3.one;
					TweenPosition tp = soldier.AddComponent<TweenPosition>();
					tp.from = pos;
					tp.to = pos + new Vector3(0f, 100f, 0f);
					tp.duration = UnityEngine.Random.Range(0.8f, 1f);
					UnityEngine.Object.Destroy(soldier, tp.duration);
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
		yield break;
	}

	/// <summary>
	/// Stopping and restarting by name resets the 5 s timer on every qualifying hit. The fire
	/// therefore lasts until 5 s after the last hit.
	/// </summary>
	public void PlayAnimationforAttack(TowerFightingFireLevel level)
	{
		base.StopCoroutine("PlayingAnimationforAttack");
		base.StartCoroutine("PlayingAnimationforAttack", level);
	}

	/// <summary>
	/// After 5 quiet seconds, the fight counters are reset and the fire is removed. This is how a
	/// tower leaves the Fighting state when hits stop.
	/// </summary>
	private System.Collections.IEnumerator PlayingAnimationforAttack(TowerFightingFireLevel level)
	{
		this.PlayAttackAnimation(level);
		yield return base.StartCoroutine(TimerHandle.WaitAndPrint(5f));
		this.ClearFightCount();
		this.StopAttackAnimation();
		yield break;
	}

	/// <summary>
	/// Reuses the "hitFire" child, or creates it under the tower, and plays "Fx_Hit_Fire_" followed
	/// by the numeric fire level. From `Fighting` that number is 1 to 4.
	/// </summary>
	private void PlayAttackAnimation(TowerFightingFireLevel level)
	{
		GameObject gameObject;
		if (base.transform.FindChild("hitFire") != null)
		{
			gameObject = base.transform.FindChild("hitFire").gameObject;
		}
		else
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/ParticleEffects/Fx_Hit_fire"));
			gameObject.transform.parent = base.transform;
			gameObject.name = "hitFire";
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
		}
		if (gameObject != null)
		{
			tk2dSpriteAnimator component = gameObject.GetComponent<tk2dSpriteAnimator>();
			if (component != null)
			{
				component.Play("Fx_Hit_Fire_" + (int)level);
			}
		}
	}

	/// <summary>
	/// Reuses or creates the same "hitFire" child as the attack fire, plays clip 4, and destroys it
	/// after 5 s. This also removes any attack fire that shared the object.
	/// </summary>
	private void PlayFactionChangeAnimation()
	{
		GameObject gameObject;
		if (base.transform.FindChild("hitFire") != null)
		{
			gameObject = base.transform.FindChild("hitFire").gameObject;
		}
		else
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/ParticleEffects/Fx_Hit_fire"));
			gameObject.transform.parent = base.transform;
			gameObject.name = "hitFire";
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
		}
		if (gameObject != null)
		{
			tk2dSpriteAnimator component = gameObject.GetComponent<tk2dSpriteAnimator>();
			if (component != null)
			{
				component.Play("Fx_Hit_Fire_4");
			}
		}
		UnityEngine.Object.Destroy(gameObject, 5f);
	}

	/// <summary>
	/// A one-off skill burst 80 units above the tower, removed after 3 s.
	/// </summary>
	private void PlayAttackSoldierCountFX()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Game/ParticleEffects/FX_paota_skill")) as GameObject;
		if (gameObject != null)
		{
			gameObject.transform.position = base.transform.position + new Vector3(0f, 80f, 0f);
			gameObject.transform.localScale = Vector3.one;
			UnityEngine.Object.Destroy(gameObject, 3f);
		}
	}

	/// <summary>
	/// Removes the fire one second later, not at once. Within that second, `FindChild("hitFire")`
	/// still finds the object.
	/// </summary>
	public void StopAttackAnimation()
	{
		Transform transform = base.transform.FindChild("hitFire");
		if (transform != null)
		{
			UnityEngine.Object.Destroy(transform.gameObject, 1f);
		}
	}

	/// <summary>
	/// True when any of the four fire/smoke effect objects exists and has a playing animator. The
	/// `hitFire` child is not checked.
	/// </summary>
	public bool IsPlayAttackAnimation()
	{
		if (this._blackSmokeObj != null)
		{
			tk2dSpriteAnimator componentInChildren = this._blackSmokeObj.GetComponentInChildren<tk2dSpriteAnimator>();
			if (componentInChildren != null && componentInChildren.Playing)
			{
				return true;
			}
		}
		if (this._fireTopObj != null)
		{
			tk2dSpriteAnimator componentInChildren2 = this._fireTopObj.GetComponentInChildren<tk2dSpriteAnimator>();
			if (componentInChildren2 != null && componentInChildren2.Playing)
			{
				return true;
			}
		}
		if (this._fireLeftObj != null)
		{
			tk2dSpriteAnimator componentInChildren3 = this._fireLeftObj.GetComponentInChildren<tk2dSpriteAnimator>();
			if (componentInChildren3 != null && componentInChildren3.Playing)
			{
				return true;
			}
		}
		if (this._fireRightObj != null)
		{
			tk2dSpriteAnimator componentInChildren4 = this._fireRightObj.GetComponentInChildren<tk2dSpriteAnimator>();
			if (componentInChildren4 != null && componentInChildren4.Playing)
			{
				return true;
			}
		}
		return false;
	}

	public void ClearAttackAnimation()
	{
		this.StopAttackAnimation();
	}

	/// <summary>
	/// Clears the transient effects: SOS, locked marker, upgrade arrow, smoke, fire and selection
	/// glow. Rune visuals, the mode logo and the range circle are left in place.
	/// </summary>
	public void StopAllAnimation()
	{
		this.ClearSOSAnimation();
		this.ClearLockedAnimation();
		this.ClearUpgradeArrowAnimation();
		this.ClearTowerSmokeAnimation(true);
		this.ClearAttackAnimation();
		this.ClearLightAnimation();
	}

	/// <summary>
	/// Stops only the sinking coroutine, which was started by name.
	/// </summary>
	private void OnDisable()
	{
		base.StopCoroutine("PlayappearAndDisappearAni2");
	}

	/// <summary>
	/// Faction tint used for rune highlights. Neutral towers, a missing info object or an unlisted
	/// faction give white.
	/// </summary>
	private Color GetTowerColor()
	{
		Color result = Color.white;
		if (this.towerInfo != null)
		{
			switch (this.towerInfo.faction)
			{
			case FWUIFactionColor.Colourless:
				result = Color.white;
				break;
			case FWUIFactionColor.Blue:
				result = new Color(0.047058824f, 0.7411765f, 0.8862745f, 1f);
				break;
			case FWUIFactionColor.Red:
				result = new Color(1f, 0f, 0f, 1f);
				break;
			case FWUIFactionColor.Green:
				result = new Color(0.5921569f, 1f, 0.39215687f, 1f);
				break;
			case FWUIFactionColor.Yellow:
				result = new Color(0.8862745f, 0.8352941f, 0.047058824f, 1f);
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Soldier capacity of this tower. It is set by `ResetIncrease`, caps production in `Update`
	/// and scales the troops ball fill.
	/// </summary>
	public int maxCount { get; set; }

	/// <summary>
	/// Layout position handed in before `Start`. `InitTower` converts it to a world position
	/// through `AdjustScreenHandler.RelativePosToRealPos`.
	/// </summary>
	public Vector3 towerPos { get; set; }

	/// <summary>
	/// One-time setup. `towersManager` and `towerInfo` must already be assigned. In PVE, the war
	/// manager is cast to `PVEManager`. A non-null `pveManager` is then used elsewhere as the PVE
	/// test. The dispatch collections are created after `InitTower`. `prePos` is taken last, so it
	/// records the position `InitTower` set.
	/// </summary>
	private void Start()
	{
		this._selfSprite = base.GetComponent<tk2dBaseSprite>();
		if (this._towersManager.warManager.GetGameType() == FWUIGameType.PVE)
		{
			this.pveManager = (PVEManager)this._towersManager.warManager;
		}
		this.InitTower();
		this.listDispatchArmy = new List<GameObject>();
		this.dicTargetTowerDispatchIndex = new Dictionary<int, int>();
		this.dicLockedTowerCount = new Dictionary<GameObject, int>();
		this.prePos = base.transform.position;
	}

	/// <summary>
	/// Per frame: advances the degrade cooldown counter and runs production. A soldier is added
	/// each time the timer reaches `_timeIncrease`. Production needs: the game playing; a
	/// non-neutral production tower below its own cap and its faction's cap; and either PVE with
	/// armies moving, or PVP on a tower this client owns. Other clients' towers are updated through
	/// sync instead.
	/// </summary>
	private void Update()
	{
		if (this._towersManager != null && this._towersManager.warManager)
		{
			this.towerLevelDegradeCounter += Time.deltaTime;
		}
		if (this._towersManager != null && this.towersManager.warManager.GetGameState() == FWUIGameState.Playing && this._towerInfo.faction != FWUIFactionColor.Colourless && ((this.pveManager != null && this.pveManager.StartMoving && this._towersManager.warManager.GetGameType() == FWUIGameType.PVE) || (this._towersManager.warManager.GetGameType() == FWUIGameType.PVP && this._towerInfo.faction == this._towersManager.GetFaction())) && this._towerInfo.type == FWUITowerType.ProducationTower && this._towerInfo.soldierCount < this.maxCount && this._towersManager.warManager.GetFactionSoldierCount(this._towerInfo.faction) < this._towersManager.GetMaxSoldierCountForFaction(this._towerInfo.faction) && this._timeIncrease > 0f)
		{
			// The timer keeps its value while production is paused and resets to 0 after each
			// soldier. Any time past the interval is dropped. For example, with an interval of 1.5
			// s, a frame ending at 1.52 s adds one soldier and restarts from 0.
			this._timeIncreaseTimer += Time.deltaTime;
			if (this._timeIncreaseTimer >= this._timeIncrease)
			{
				// `IncreaseSoldierBy` sends the change with sync on, so in PVP every produced
				// soldier may be broadcast.
				this.IncreaseSoldierBy(1);
				this._timeIncreaseTimer = 0f;
				if (this.pveManager != null)
				{
					// This cast requires the PVE state machine to be in its game-scene state. Only
					// blue towers count toward the produced total.
					PVEDataStatistics dataStatistics = ((PVEManager_StateGameScene)this.pveManager.GetFsm().CurrentState()).DataStatistics;
					if (dataStatistics != null && this._towerInfo.faction == FWUIFactionColor.Blue)
					{
						dataStatistics.LevelInfo.ProducedTotal++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the tower's display. It sets the Normal state, the world position, the name "Tower"
	/// plus the id and the tag "Tower". It creates the count label at (−77, 110) and the troops
	/// ball just above and behind it, then sets visibility, production values and sprite. For a
	/// mode tower it adds a mode logo; for the player's group it adds a 3.5 s start circle. It ends
	/// by redrawing the count and applying the type.
	/// </summary>
	private void InitTower()
	{
		this._towerInfo.state = FWUITowerState.Normal;
		base.gameObject.transform.position = AdjustScreenHandler.RelativePosToRealPos(this.towerPos);
		float num = 1f;
		base.gameObject.transform.localScale = new Vector3(base.gameObject.transform.localScale.x * num, base.gameObject.transform.localScale.y * num, base.gameObject.transform.localScale.z);
		base.gameObject.name = "Tower" + this._towerInfo.id.ToString();
		base.gameObject.tag = "Tower";
		this.textMesh = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/SoldierCountMesh"));
		this.textMesh.transform.position = base.gameObject.transform.position + new Vector3(-77f, 110f, -3f);
		this.textMesh.transform.localScale = new Vector3(this.textMesh.gameObject.transform.localScale.x * num * 250f, this.textMesh.gameObject.transform.localScale.y * num * 250f, this.textMesh.gameObject.transform.localScale.z);
		this.textMeshScript = this.textMesh.GetComponent<tk2dTextMesh>();
		this.textMeshScript.text = this._towerInfo.soldierCount.ToString("D1");
		this.textMeshScript.Commit();
		this.troopsBall = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/TroopsBall"));
		this.troopsBall.transform.position = this.textMesh.transform.position + new Vector3(0f, 13f * num, 1f);
		this.troopsBall.transform.localScale = new Vector3(num, num, 1f);
		this.troopsBallSprite = this.troopsBall.GetComponent<tk2dClippedSprite>();
		this.troopsBallSprite.SetSprite("UI_TroopsBall_" + this.towerInfo.faction);
		this.ResetCountTextMesh();
		this.ResetIncrease();
		this.ResetSprite();
		// The ball fill is the count over the cap, limited to 1. For example, 12 of 40 soldiers
		// gives a height of 0.3, and 50 of 40 gives a full ball.
		this.troopsBallSprite.ClipRect = new Rect(0f, 0f, 1f, Mathf.Min((float)this.towerInfo.soldierCount / (float)this.maxCount, 1f));
		FWUIGameMode mode = this._towersManager.warManager.GetGameMode();
		FWTower_Static stower = this.GetSTower();
		if (stower == null)
		{
			// Returning here, or at the empty-logo check below, also skips the start circle, the
			// count refresh and `SetTowerType`.
			return;
		}
		if ((mode == FWUIGameMode.Score || mode == FWUIGameMode.Seize) && !stower.ModeIsNormal())
		{
			string text = string.Empty;
			if (mode == FWUIGameMode.Score && stower.IsModeScore())
			{
				// At setup the logo shows the final frame of the get or lose clip, chosen by
				// whether the tower's faction is in the player's group. `ChangeModeLogo` compares
				// against these same names.
				text = ((!this.towersManager.warManager.IsSameGroup(this.towerInfo.faction)) ? "LoseCrown_0014" : "GetCrown_0008");
			}
			if (mode == FWUIGameMode.Seize && stower.IsModeSeize())
			{
				text = ((!this.towersManager.warManager.IsSameGroup(this.towerInfo.faction)) ? "LoseStar_0014" : "GetStar_0008");
			}
			if (text.Length == 0)
			{
				return;
			}
			if (this._modeLogoObj == null)
			{
				this._modeLogoObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TowerAniModeLogo"));
				this._modeLogoObj.transform.position = base.gameObject.transform.position + new Vector3(0f, (this.towerInfo.type != FWUITowerType.AttackTower) ? 150f : 200f, -3f);
				this._modeLogoObj.transform.localScale = new Vector3(this._modeLogoObj.transform.localScale.x * num * 1f, this._modeLogoObj.transform.localScale.y * num * 1f, this._modeLogoObj.transform.localScale.z);
			}
			tk2dSprite component = this._modeLogoObj.GetComponent<tk2dSprite>();
			component.SetSprite(text);
		}
		if (this._towerInfo.faction != FWUIFactionColor.Colourless && this._towersManager.warManager.IsSameGroup(this._towerInfo.faction))
		{
			UnityEngine.Object.Destroy(this._startCircleObj);
			this._startCircleObj = ShowStartFactionCircle.Show();
			this._startCircleObj.transform.parent = base.transform;
			this._startCircleObj.transform.localScale = Vector3.one * 1.8f;
			this._startCircleObj.transform.position = base.transform.position;
			// The circle is blue on this client's own towers and red on towers of other factions
			// in the player's group.
			this._startCircleObj.GetComponent<ShowStartFactionCircle>().SetColor((this._towerInfo.faction == this._towersManager.GetFaction()) ? FWUIFactionColor.Blue : FWUIFactionColor.Red);
			UnityEngine.Object.Destroy(this._startCircleObj, 3.5f);
		}
		this.ChangeSoldierCount(0, false);
		this.SetTowerType(this._towerInfo.type);
	}

	/// <summary>
	/// Returns the same logo frame name `InitTower` would choose, or an empty string for normal
	/// towers, other modes or missing static data.
	/// </summary>
	public string GetLogoName()
	{
		string result = string.Empty;
		FWUIGameMode mode = this._towersManager.warManager.GetGameMode();
		FWTower_Static stower = this.GetSTower();
		if (stower == null)
		{
			return result;
		}
		if ((mode == FWUIGameMode.Score || mode == FWUIGameMode.Seize) && !stower.ModeIsNormal())
		{
			if (mode == FWUIGameMode.Score && stower.IsModeScore())
			{
				result = ((!this.towersManager.warManager.IsSameGroup(this.towerInfo.faction)) ? "LoseCrown_0014" : "GetCrown_0008");
			}
			if (mode == FWUIGameMode.Seize && stower.IsModeSeize())
			{
				result = ((!this.towersManager.warManager.IsSameGroup(this.towerInfo.faction)) ? "LoseStar_0014" : "GetStar_0008");
			}
		}
		return result;
	}

	public bool IsSameGroup()
	{
		return this._towersManager.warManager.IsSameGroup(this._towerInfo.faction);
	}

	/// <summary>
	/// Only for towers owned by this client's faction. It shows the arrow when the manager says the
	/// tower can upgrade and removes it otherwise. Towers of other factions are left untouched.
	/// </summary>
	private void TryShowUpgradeArrow()
	{
		if (this._towerInfo != null && this._towersManager != null && this._towerInfo.faction == this._towersManager.GetFaction() && this._towerInfo.faction != FWUIFactionColor.Colourless)
		{
			if (this._towersManager.CanUpgrade(this._towerInfo))
			{
				this.PlayUpgradeArrowAnimation();
			}
			else
			{
				this.ClearUpgradeArrowAnimation();
			}
		}
	}

	/// <summary>
	/// Cancels any pending `TryShowUpgradeArrow` invoke, matched by name.
	/// </summary>
	private void StopShowUpgradeArrow()
	{
		base.CancelInvoke("TryShowUpgradeArrow");
	}

	/// <summary>
	/// Decides whether the count label and troops ball are visible. Towers outside the player's
	/// group are hidden, except in PVE and for neutral towers. In PVE with HideEnemyNum enabled,
	/// towers that are neither blue nor neutral are hidden, except green in 2v2. For example, a red
	/// tower in such a PVE match is hidden, while a green one in 2v2 is shown.
	/// </summary>
	public void ResetCountTextMesh()
	{
		if (this.pveManager != null || this._towersManager.warManager.IsSameGroup(this._towerInfo.faction) || this._towerInfo.faction == FWUIFactionColor.Colourless)
		{
			if (this._towersManager.warManager.GetGameType() == FWUIGameType.PVE && this.towersManager.warManager.CanOperation(OperationLevel.HideEnemyNum))
			{
				if (this.towerInfo.faction != FWUIFactionColor.Blue && this.towerInfo.faction != FWUIFactionColor.Colourless)
				{
					if (this.pveManager != null && this.pveManager.GetGameTeamMode() == FWUIGameTeamMode.TM2V2 && this.towerInfo.faction == FWUIFactionColor.Green)
					{
						this.textMesh.SetActive(true);
						this.troopsBall.SetActive(true);
					}
					else
					{
						this.textMesh.SetActive(false);
						this.troopsBall.SetActive(false);
					}
				}
				else
				{
					this.textMesh.SetActive(true);
					this.troopsBall.SetActive(true);
				}
			}
			else
			{
				this.textMesh.SetActive(true);
				this.troopsBall.SetActive(true);
			}
		}
		else
		{
			this.textMesh.SetActive(false);
			this.troopsBall.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the same decision as `ResetCountTextMesh` without changing any object. The two must
	/// be edited together.
	/// </summary>
	public bool IsShowCountTextMesh()
	{
		if (this.pveManager != null || this._towersManager.warManager.IsSameGroup(this._towerInfo.faction) || this._towerInfo.faction == FWUIFactionColor.Colourless)
		{
			if (this._towersManager.warManager.GetGameType() == FWUIGameType.PVE && this.towersManager.warManager.CanOperation(OperationLevel.HideEnemyNum))
			{
				if (this.towerInfo.faction != FWUIFactionColor.Blue && this.towerInfo.faction != FWUIFactionColor.Colourless)
				{
					return this.pveManager != null && this.pveManager.GetGameTeamMode() == FWUIGameTeamMode.TM2V2 && this.towerInfo.faction == FWUIFactionColor.Green;
				}
				return true;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reloads the cap, the faction cap and the production interval from the war manager. The
	/// production timer is reset, so any refresh restarts the wait for the next soldier.
	/// </summary>
	private void ResetIncrease()
	{
		this.maxCount = this._towersManager.warManager.GetMaxSoldierCount(this._towerInfo);
		this._towersManager.CalcMaxSoldierCountForFaction(this._towerInfo.faction);
		this._timeIncrease = this._towersManager.warManager.GetTowerIncrease(this._towerInfo);
		this._timeIncreaseTimer = 0f;
	}

	/// <summary>
	/// Reapplies every faction-, type- and level-dependent visual: the tower sprite from
	/// `GetSpriteName`, the ball colour, the top effect and the mode logo.
	/// </summary>
	private void ResetSprite()
	{
		string spriteName = this.GetSpriteName();
		this._selfSprite.SetSprite(spriteName);
		this.troopsBallSprite.SetSprite("UI_TroopsBall_" + this.towerInfo.faction);
		this.ChangeTopAnimation();
		this.ChangeModeLogo();
	}

	/// <summary>
	/// The tower's centre: 48 units above its pivot, scaled by `ScreenScale`.
	/// </summary>
	public Vector3 GetTowerCenterPos()
	{
		Vector3 result = new Vector3(base.gameObject.transform.position.x, base.gameObject.transform.position.y + 48f * AdjustScreenHandler.ScreenScale, base.gameObject.transform.position.z);
		return result;
	}

	/// <summary>
	/// Maps the tower type to the build category used in stage lookups. Rune and any other type
	/// fall back to barracks.
	/// </summary>
	private BuildType GetBuildType()
	{
		BuildType result = BuildType.barracks;
		switch (this._towerInfo.type)
		{
		case FWUITowerType.ProducationTower:
			result = BuildType.barracks;
			break;
		case FWUITowerType.AttackTower:
			result = BuildType.turret;
			break;
		case FWUITowerType.TechnologyTower:
			result = BuildType.smithery;
			break;
		}
		return result;
	}

	/// <summary>
	/// Assembles the sprite name from the static parts. For example, a red attack tower at turret
	/// stage 3 with a level whose number is 2 gives "building_turret_red_page1_stage3_level2".
	/// Neutral towers always use stage 1. Rune towers end after the colour with "_level1", e.g.
	/// "building_rune_gray_level1". The page is fixed at 1.
	/// </summary>
	public string GetSpriteName()
	{
		string text = TowerController.TOWER_NAME_BUILDING + TowerController.TOWER_UNDERLINE;
		switch (this._towerInfo.type)
		{
		case FWUITowerType.ProducationTower:
			text += TowerController.TOWER_NAME_POPOLATION;
			break;
		case FWUITowerType.AttackTower:
			text += TowerController.TOWER_NAME_ATTACK;
			break;
		case FWUITowerType.TechnologyTower:
			text += TowerController.TOWER_NAME_TECHNOLOGY;
			break;
		case FWUITowerType.Rune:
			text += TowerController.TOWER_NAME_RUNE;
			break;
		}
		text += TowerController.TOWER_UNDERLINE;
		switch (this._towerInfo.faction)
		{
		case FWUIFactionColor.Colourless:
			text += TowerController.TOWER_COLOR_COLOURLESS;
			break;
		case FWUIFactionColor.Blue:
			text += TowerController.TOWER_COLOR_BLUE;
			break;
		case FWUIFactionColor.Red:
			text += TowerController.TOWER_COLOR_RED;
			break;
		case FWUIFactionColor.Green:
			text += TowerController.TOWER_COLOR_GREEN;
			break;
		case FWUIFactionColor.Yellow:
			text += TowerController.TOWER_COLOR_YELLOW;
			break;
		}
		if (this._towerInfo.type == FWUITowerType.Rune)
		{
			text += "_level1";
			return text;
		}
		text += TowerController.TOWER_UNDERLINE;
		text = text + TowerController.TOWER_NAME_PAGE + "1";
		text += TowerController.TOWER_UNDERLINE;
		if (this._towerInfo.faction == FWUIFactionColor.Colourless)
		{
			text = text + TowerController.TOWER_NAME_STAGE + "1";
		}
		else
		{
			FWBuildIndex buildingIndexforFaction = this._towersManager.warManager.GetBuildingIndexforFaction(this._towerInfo.faction, this.GetBuildType());
			text = text + TowerController.TOWER_NAME_STAGE + buildingIndexforFaction.StageId.ToString();
		}
		text = text + TowerController.TOWER_UNDERLINE + TowerController.TOWER_LEVEL + ((int)this._towerInfo.level).ToString();
		return text;
	}

	public FWTower_Dynamic GetTowerData()
	{
		return this._towerInfo;
	}

	/// <summary>
	/// Builds an army id by joining digits: faction number, own id as two digits, target id as two
	/// digits, then a per-target counter. For example, faction 2, tower 3, target 7, first army
	/// gives "203071", i.e. 203071. It returns −1 while an army to that target is still massing.
	/// Once the joined digits exceed `int.MaxValue`, `int.Parse` throws `OverflowException`.
	/// </summary>
	public int CreateArmyId(int towerId)
	{
		if (this.IsDispatchingArmytoTowerId(towerId))
		{
			return -1;
		}
		string s = string.Empty;
		if (this.dicTargetTowerDispatchIndex.ContainsKey(towerId))
		{
			this.dicTargetTowerDispatchIndex[towerId] = this.dicTargetTowerDispatchIndex[towerId] + 1;
		}
		else
		{
			this.dicTargetTowerDispatchIndex.Add(towerId, 1);
		}
		s = ((int)this._towerInfo.faction).ToString() + this._towerInfo.id.ToString("00") + towerId.ToString("00") + this.dicTargetTowerDispatchIndex[towerId].ToString();
		return int.Parse(s);
	}

	/// <summary>
	/// Uses the tower's own faction as the source, so the count is clamped at zero instead of being
	/// able to flip the tower.
	/// </summary>
	public void ChangeSoldierCount(int count, bool bSync = false)
	{
		this.ChangeSoldierCount(count, this._towerInfo.faction, bSync);
	}

	/// <summary>
	/// Adds `count`, which may be negative, and then settles the result. Own-group changes and all
	/// PVP changes are clamped at 0. In PVE, a hostile change that drives the count below zero
	/// captures the tower; the leftover attackers become its garrison. The label, ball and upgrade
	/// arrow are then redrawn, and the change may be sent to the other client.
	/// </summary>
	public void ChangeSoldierCount(int count, FWUIFactionColor faction, bool bSync = false)
	{
		this._towerInfo.soldierCount += count;
		// The owner is read before a possible capture, so the sync test below uses the faction
		// that owned the tower when the change arrived.
		FWUIFactionColor faction2 = this._towerInfo.faction;
		if (this.towersManager.warManager.IsSameGroup(faction, this._towerInfo.faction) || this._towersManager.warManager.GetGameType() == FWUIGameType.PVP)
		{
			this._towerInfo.soldierCount = Mathf.Max(this._towerInfo.soldierCount, 0);
		}
		else if (this._towerInfo.soldierCount < 0 && this._towersManager.warManager.GetGameType() == FWUIGameType.PVE)
		{
			// Capture example: 5 soldiers hit by −8 from red gives −3. The tower turns red, and
			// the sign flip below leaves 3 soldiers. A level is lost at most once per
			// `towerLevelDegradeCD` seconds and never below level 1.
			this._towersManager.ChangeTowerFaction(base.gameObject, this._towerInfo.faction, faction);
			if (this.towerLevelDegradeCounter >= this.towerLevelDegradeCD)
			{
				if (this._towerInfo.level > FWUITowerLevel.TowerLevel_1)
				{
					FWTower_Dynamic towerInfo = this._towerInfo;
					towerInfo.level -= 1;
				}
				this.towerLevelDegradeCounter = 0f;
			}
			this._towerInfo.soldierCount *= -1;
		}
		this.textMeshScript.text = this._towerInfo.soldierCount.ToString("D1");
		this.textMeshScript.Commit();
		this.troopsBallSprite.ClipRect = new Rect(0f, 0f, 1f, Mathf.Min((float)this._towerInfo.soldierCount / (float)this.maxCount, 1f));
		if (this.towersManager.warManager.CanOperation(OperationLevel.Upgrade))
		{
			this.TryShowUpgradeArrow();
		}
		// Syncing needs `bSync`, and either a tower this client owned or a neutral tower on the
		// main client. While dispatching, the broadcast is pushed back 0.5 s by cancelling and
		// re-invoking `HandleDelaySyncCount`, so a burst of changes produces a single message.
		if (this._towersManager.warManager.GetGameType() == FWUIGameType.PVP && bSync && (faction2 == this._towersManager.GetFaction() || (((PVPManager)this._towersManager.warManager).IsMainClient() && faction2 == FWUIFactionColor.Colourless)))
		{
			if (this._bDispatching)
			{
				if (base.IsInvoking("HandleDelaySyncCount"))
				{
					base.CancelInvoke("HandleDelaySyncCount");
				}
				base.Invoke("HandleDelaySyncCount", 0.5f);
			}
			else
			{
				Messenger.Broadcast<FWTower_Dynamic>(FWEventType.TowerAction_Sync, this._towerInfo);
			}
		}
	}

	/// <summary>
	/// Re-enters `ChangeSoldierCount` with zero and sync on. If dispatching is still running, the
	/// send is delayed again; once it has stopped, the current state is broadcast.
	/// </summary>
	private void HandleDelaySyncCount()
	{
		this.IncreaseSoldierBy(0);
	}

	/// <summary>
	/// Shows the supply effect for a type change in the tower's faction colour. The "off" variant
	/// plays when the tower stops being a technology tower, the "on" variant when it becomes one.
	/// `supplyObj` keeps only the last effect created.
	/// </summary>
	private void TechnologyTowerChange(FWUITowerType preType, FWUITowerType newType)
	{
		if (preType == newType)
		{
			return;
		}
		FWUIFactionColor factionColor = this._towerInfo.faction;
		if (preType == FWUITowerType.TechnologyTower)
		{
			this.supplyObj = PVPShowSupplyFX.Show(base.transform.position, false, factionColor);
		}
		if (newType == FWUITowerType.TechnologyTower)
		{
			this.supplyObj = PVPShowSupplyFX.Show(base.transform.position, true, factionColor);
		}
	}

	/// <summary>
	/// Shows the supply effect for a faction change. Leaving neutral plays "on" in the new faction.
	/// Leaving the player's group plays "off", and joining it plays "on", both in the local
	/// faction. Several can fire together; for example, neutral to the player's faction triggers
	/// two effects, and `supplyObj` keeps the last.
	/// </summary>
	private void TechnologyTowerChange(FWUIFactionColor preFaction, FWUIFactionColor newFaction)
	{
		if (newFaction == preFaction)
		{
			return;
		}
		if (preFaction == FWUIFactionColor.Colourless)
		{
			this.supplyObj = PVPShowSupplyFX.Show(base.transform.position, true, newFaction);
		}
		if (this._towersManager.warManager.IsSameGroup(preFaction))
		{
			this.supplyObj = PVPShowSupplyFX.Show(base.transform.position, false, this._towersManager.GetFaction());
		}
		if (this._towersManager.warManager.IsSameGroup(newFaction))
		{
			this.supplyObj = PVPShowSupplyFX.Show(base.transform.position, true, this._towersManager.GetFaction());
		}
	}

	/// <summary>
	/// Splits an upgrade by mode. PVP_Start pays `changeCount` soldiers and starts the effects.
	/// PVP_Stop, sent later, applies the level. PVE pays and then runs the whole timed sequence in
	/// `Upgrading`. The payment goes through the own-faction overload, so it cannot push the count
	/// below 0.
	/// </summary>
	public void Upgrade(FWUITowerLevel toLevel, int changeCount, float delayTime, TowerUpgradeAnimationState state)
	{
		Logs.Log(this, "Tower Upgrade TO :" + toLevel.ToString(), LogLevel.NORMAL);
		if (state == TowerUpgradeAnimationState.PVP_Start)
		{
			this.ChangeSoldierCount(-changeCount, false);
			this.StartUpgradeAnimation(toLevel);
		}
		else if (state == TowerUpgradeAnimationState.PVP_Stop)
		{
			this.StopUpgradeAnimation(toLevel);
		}
		else if (state == TowerUpgradeAnimationState.PVE)
		{
			this.ChangeSoldierCount(-changeCount, false);
			base.StartCoroutine(this.Upgrading(toLevel, delayTime));
		}
	}

	/// <summary>
	/// Same split as `Upgrade`, for type changes. Whatever the state, a change to production resets
	/// the tower object's local scale, since `_selfSprite` sits on this GameObject.
	/// </summary>
	public void ChangeType(FWUITowerType toType, int changeCount, float delayTime, TowerChangeTypeAnimationState state)
	{
		if (state == TowerChangeTypeAnimationState.PVP_Start)
		{
			this.ChangeSoldierCount(-changeCount, false);
			this.StartChangeTypeAnimation(toType);
		}
		else if (state == TowerChangeTypeAnimationState.PVP_Stop)
		{
			this.StopChangeTypeAnimation(toType);
		}
		else if (state == TowerChangeTypeAnimationState.PVE)
		{
			this.ChangeSoldierCount(-changeCount, false);
			base.StartCoroutine(this.ChangingType(toType, delayTime));
		}
		if (toType == FWUITowerType.ProducationTower)
		{
			this._selfSprite.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Applies a type at setup. Leaving attack removes the range circle. Becoming attack creates
	/// the target list and a range circle at z 350 with the attack distance as its radius. Other
	/// types drop the target list. `InitTower` passes the current type, so here it only builds what
	/// an attack tower needs.
	/// </summary>
	private void SetTowerType(FWUITowerType type)
	{
		if (this.towerInfo.type == FWUITowerType.AttackTower && this.towerInfo.type != type && this._attackRangeCircleRange != null)
		{
			UnityEngine.Object.Destroy(this._attackRangeCircleRange);
			this._attackRangeCircleRange = null;
		}
		this._towerInfo.type = type;
		if (type == FWUITowerType.AttackTower)
		{
			if (this.listAttackArmy == null)
			{
				this.listAttackArmy = new List<Dictionary<int, List<GameObject>>>();
			}
		}
		else if (this.listAttackArmy != null)
		{
			this.listAttackArmy.Clear();
			this.listAttackArmy = null;
		}
		if (this.towerInfo.type == FWUITowerType.AttackTower && this._attackRangeCircleRange == null)
		{
			this._attackRangeCircleRange = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TowerAttackRangeCircle"));
			this._attackRangeCircleRange.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 350f);
			this._attackRangeCircleRange.transform.localScale = Vector3.one;
			this._attackRangeCircleRange.GetComponent<TowerAttackRangeCircle>().ShowCircle((float)this.GetAttackDistance(), this.towerInfo.faction, 30);
		}
		this._selfSprite.scale = Vector3.one;
	}

	/// <summary>
	/// Resets the fight bookkeeping and the Fighting flag. It runs 5 s after the last fire trigger
	/// and on a faction change.
	/// </summary>
	public void ClearFightCount()
	{
		this._fightStartSoldierCount = 0;
		this._fightLostSoldierCount = 0;
		this._firelevel = TowerFightingFireLevel.Smoke;
		this._towerInfo.state &= ~FWUITowerState.Fighting;
	}

	public void Fighting(FWUIFactionColor armyFaction, int rowCount)
	{
		// In this overload a non-negative rowCount means reinforcement and reduces the losses. A
		// negative rowCount counts as an attack, and its magnitude is added to
		// _fightLostSoldierCount.
		if (rowCount >= 0)
		{
			this._fightLostSoldierCount -= rowCount;
			this._fightLostSoldierCount = Mathf.Max(0, this._fightLostSoldierCount);
		}
		else
		{
			if (this.towersManager.warManager.CanPlayAudio())
			{
				FWViewAudioHandle.PlayAudio_SoldidersFighting();
			}
			if (!this._towerInfo.IsFighting())
			{
				this._towerInfo.state |= FWUITowerState.Fighting;
				this._fightStartSoldierCount = this._towerInfo.soldierCount;
			}
			this._fightLostSoldierCount -= rowCount;
			// Requests max(1, losses / 4) icons, e.g. 5 for 22 losses. `PlaySoldierDeadAnimation`
			// plays at most four.
			base.StartCoroutine(this.PlaySoldierDeadAnimation(Mathf.Max(1, this._fightLostSoldierCount / 4)));
		}
		// Fire level = losses / starting count, capped at 1, taken in whole 25 % steps, giving
		// 0–4. For example, 22 lost of 40 is 55 %, so level 2. A tower that started the fight with
		// 0 soldiers and lost any gets infinity, capped to 1, so level 4.
		float num = (float)this._fightLostSoldierCount * 1f / ((float)this._fightStartSoldierCount * 1f);
		num = Mathf.Min(1f, num);
		int num2 = (int)(num * 100f) / 25;
		if (num2 >= 1)
		{
			this._firelevel = (TowerFightingFireLevel)num2;
			// In 2v2 PVE, fights between blue and green, which are allies there, update the level
			// but show no fire.
			if (this.pveManager != null && this.pveManager.GetGameTeamMode() == FWUIGameTeamMode.TM2V2 && (this._towerInfo.faction == FWUIFactionColor.Blue || this._towerInfo.faction == FWUIFactionColor.Green) && (armyFaction == FWUIFactionColor.Blue || armyFaction == FWUIFactionColor.Green))
			{
				return;
			}
			this.PlayAnimationforAttack(this._firelevel);
		}
		else
		{
			this.StopAttackAnimation();
			if (this.towersManager.warManager.CanPlayAudio())
			{
				FWViewAudioHandle.StopAudio_SoldiderFighting();
			}
		}
	}

	/// <summary>
	/// Army-based overload. Enemy armies add `rowCount` to the losses and start the fight on the
	/// first hit. Same-group armies subtract `rowCount`, never below 0. The fighting sound starts
	/// on every call, including reinforcements. Fire levels follow the same 25 % steps as the other
	/// overload.
	/// </summary>
	public void Fighting(ArmyController armyController, int rowCount)
	{
		if (this.towersManager.warManager.CanPlayAudio())
		{
			FWViewAudioHandle.PlayAudio_SoldidersFighting();
		}
		if (!this._towersManager.warManager.IsSameGroup(this._towerInfo.faction, armyController.armyInfo.faction))
		{
			// The flag is treated as unset when the masked state is not above `Normal`. Only the
			// first enemy hit of a fight records the starting count.
			if ((this._towerInfo.state & FWUITowerState.Fighting) <= FWUITowerState.Normal)
			{
				this._towerInfo.state |= FWUITowerState.Fighting;
				this._fightStartSoldierCount = this._towerInfo.soldierCount;
			}
			this._fightLostSoldierCount += rowCount;
			base.StartCoroutine(this.PlaySoldierDeadAnimation(Mathf.Max(1, this._fightLostSoldierCount / 4)));
		}
		else
		{
			this._fightLostSoldierCount -= rowCount;
			this._fightLostSoldierCount = Mathf.Max(0, this._fightLostSoldierCount);
		}
		float num = (float)this._fightLostSoldierCount * 1f / ((float)this._fightStartSoldierCount * 1f);
		num = Mathf.Min(1f, num);
		int num2 = (int)(num * 100f) / 25;
		if (num2 >= 1)
		{
			this._firelevel = (TowerFightingFireLevel)num2;
			if (this.pveManager != null && this.pveManager.GetGameTeamMode() == FWUIGameTeamMode.TM2V2 && (this._towerInfo.faction == FWUIFactionColor.Blue || this._towerInfo.faction == FWUIFactionColor.Green) && (armyController.armyInfo.faction == FWUIFactionColor.Blue || armyController.armyInfo.faction == FWUIFactionColor.Green))
			{
				return;
			}
			this.PlayAnimationforAttack(this._firelevel);
		}
		else
		{
			this.StopAttackAnimation();
			if (this.towersManager.warManager.CanPlayAudio())
			{
				FWViewAudioHandle.StopAudio_SoldiderFighting();
			}
		}
	}

	/// <summary>
	/// Running loss count for the current fight. It is reset by `ClearFightCount`.
	/// </summary>
	public int GetLostSoldierCount()
	{
		return this._fightLostSoldierCount;
	}

	/// <summary>
	/// Tracks an enemy soldier entering an attack tower's range. Only the client that decides this
	/// tower's shots tracks it: any PVE client, the owner in PVP, or the main client for a neutral
	/// PVP tower. Each entry of `listAttackArmy` is a one-key dictionary mapping an army id to its
	/// soldiers in range, kept in arrival order. A new army may be slowed, and firing starts if it
	/// is not already running.
	/// </summary>
	public void IntoAttackScope(int armyId, GameObject obj)
	{
		if (this._towerInfo.type != FWUITowerType.AttackTower)
		{
			return;
		}
		if (this._towersManager.warManager.GetGameType() != FWUIGameType.PVE && (this._towersManager.warManager.GetGameType() != FWUIGameType.PVP || (this._towersManager.GetFaction() != this._towerInfo.faction && (!((PVPManager)this._towersManager.warManager).IsMainClient() || this._towerInfo.faction != FWUIFactionColor.Colourless))))
		{
			return;
		}
		if (this.listAttackArmy != null)
		{
			if (this.listAttackArmy.Count == 0)
			{
				Dictionary<int, List<GameObject>> item = new Dictionary<int, List<GameObject>>();
				List<GameObject> list = new List<GameObject>();
				list.Add(obj);
				item.Add(armyId, list);
				this.listAttackArmy.Add(item);
				if (this.CanNeedSlowDown())
				{
					this._towersManager.warManager.GetArmysManager().GetArmyfromId(armyId).GetComponent<ArmyController>().AttackSlowDown(base.gameObject, true);
				}
			}
			else
			{
				bool flag = false;
				using (List<Dictionary<int, List<GameObject>>>.Enumerator enumerator = this.listAttackArmy.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Dictionary<int, List<GameObject>> dictionary = enumerator.Current;
						if (dictionary != null && dictionary.ContainsKey(armyId))
						{
							flag = true;
							dictionary[armyId].Add(obj);
							break;
						}
					}
				}
				if (!flag)
				{
					Dictionary<int, List<GameObject>> item2 = new Dictionary<int, List<GameObject>>();
					List<GameObject> list2 = new List<GameObject>();
					list2.Add(obj);
					item2.Add(armyId, list2);
					this.listAttackArmy.Add(item2);
					if (this.CanNeedSlowDown())
					{
						this._towersManager.warManager.GetArmysManager().GetArmyfromId(armyId).GetComponent<ArmyController>().AttackSlowDown(base.gameObject, true);
					}
				}
			}
			if (this.listAttackArmy.Count > 0)
			{
				this.StartHandleAttackArmy();
			}
		}
	}

	/// <summary>
	/// Removes a soldier from range tracking. When an army's last soldier leaves, its entry is
	/// removed and any slowdown is lifted. The `break` right after ends the loop, which also keeps
	/// the `foreach` from continuing over a list it just changed; doing so would throw. When no
	/// armies remain, firing stops.
	/// </summary>
	public void LeaveAttackScope(int armyId, GameObject obj)
	{
		if (this._towerInfo.type != FWUITowerType.AttackTower)
		{
			return;
		}
		if (this.listAttackArmy != null && this.listAttackArmy.Count > 0)
		{
			foreach (Dictionary<int, List<GameObject>> dictionary in this.listAttackArmy)
			{
				if (dictionary != null && dictionary.ContainsKey(armyId))
				{
					if (dictionary[armyId].Contains(obj))
					{
						dictionary[armyId].Remove(obj);
					}
					if (dictionary[armyId].Count <= 0)
					{
						this.listAttackArmy.Remove(dictionary);
						if (this.CanNeedSlowDown())
						{
							this._towersManager.warManager.GetArmysManager().GetArmyfromId(armyId).GetComponent<ArmyController>().AttackSlowDown(base.gameObject, false);
						}
					}
					break;
				}
			}
			if (this.listAttackArmy.Count <= 0)
			{
				this.StopHandleAttackArmy();
			}
		}
	}

	/// <summary>
	/// Slowdown applies only when this tower's build index is turret, page 1, stage 4 or 5. The
	/// lookup casts the tower type straight to `BuildType`.
	/// </summary>
	private bool CanNeedSlowDown()
	{
		bool result = false;
		FWBuildIndex buildingIndexforFaction = this._towersManager.warManager.GetBuildingIndexforFaction(towerInfo.faction, (BuildType)towerInfo.type);
		if (buildingIndexforFaction.BuildType == BuildType.turret && buildingIndexforFaction.Page == 1 && (buildingIndexforFaction.StageId == 4 || buildingIndexforFaction.StageId == 5))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Starts the repeating shot with no initial delay, then every `fireRate` seconds. The
	/// `IsInvoking` check keeps repeated calls from stacking several timers. A non-positive rate
	/// leaves the tower silent.
	/// </summary>
	private void StartHandleAttackArmy()
	{
		if (this.listAttackArmy != null && this.listAttackArmy.Count > 0 && !base.IsInvoking("AttackRandomArmy") && this._towerInfo.type == FWUITowerType.AttackTower)
		{
			float fireRate = this._towersManager.warManager.GetFireRate(this._towerInfo);
			if (fireRate > 0f)
			{
				base.InvokeRepeating("AttackRandomArmy", 0f, fireRate);
			}
		}
	}

	private void StopHandleAttackArmy()
	{
		base.CancelInvoke("AttackRandomArmy");
	}

	/// <summary>
	/// Lifts the slowdown from every tracked army, then empties the list. The repeating shot is not
	/// cancelled here; with an empty list, `AttackRandomArmy` does nothing.
	/// </summary>
	private void ClearAttackArmyData()
	{
		if (this.listAttackArmy != null && this.listAttackArmy.Count > 0)
		{
			foreach (Dictionary<int, List<GameObject>> dictionary in this.listAttackArmy)
			{
				if (dictionary != null)
				{
					foreach (int num in dictionary.Keys)
					{
						if (this.CanNeedSlowDown())
						{
							this._towersManager.warManager.GetArmysManager().GetArmyfromId(num).GetComponent<ArmyController>().AttackSlowDown(base.gameObject, false);
						}
					}
				}
			}
			this.listAttackArmy.Clear();
		}
	}

	/// <summary>
	/// One volley. Targets come from the first entry of `listAttackArmy`, the earliest army still
	/// in range. At turret page 1, stage 2 has a 10-in-99 chance (`Random.Range(1, 100)` yields
	/// 1–99) to fire at 2 soldiers as a skill, and stage 3 an 8-in-99 chance to fire at 3. Up to
	/// `_multiShotCount` active soldiers are picked, each wrapped in its own `FWUIBasicArmy`. The
	/// volley is broadcast and then fired.
	/// </summary>
	private void AttackRandomArmy()
	{
		int num = 0;
		bool bReleaseSkill = false;
		if (this.listAttackArmy != null && this.listAttackArmy.Count > 0)
		{
			List<FWUIBasicArmy> list = null;
			FWBuildIndex buildingIndexforFaction = this.towersManager.warManager.GetBuildingIndexforFaction(this.towerInfo.faction, BuildType.turret);
			if (buildingIndexforFaction.Page == 1)
			{
				if (buildingIndexforFaction.StageId == 2)
				{
					if (UnityEngine.Random.Range(1, 100) <= 10)
					{
						this._multiShotCount = 2;
						bReleaseSkill = true;
					}
				}
				else if (buildingIndexforFaction.StageId == 3 && UnityEngine.Random.Range(1, 100) <= 8)
				{
					this._multiShotCount = 3;
					bReleaseSkill = true;
				}
			}
			// Each entry has a single army id, so this loop looks at one army. The outer break
			// exits once enough soldiers are picked.
			foreach (int num2 in this.listAttackArmy[0].Keys)
			{
				List<GameObject> list2 = this.listAttackArmy[0][num2];
				if (list2 != null)
				{
					if (list2.Count > 0)
					{
						foreach (GameObject gameObject in list2)
						{
							if (gameObject != null && gameObject.activeSelf)
							{
								if (list == null)
								{
									list = new List<FWUIBasicArmy>();
								}
								FWUIBasicArmy fwuibasicArmy = new FWUIBasicArmy();
								fwuibasicArmy.id = num2;
								int id = gameObject.GetComponent<SoldierController>().rowCtrl.SoldierRowInfo.id;
								// Soldiers are added to the row map only when `dicRows` already
								// exists. If it is null, the wrapper is still counted and sent,
								// but `AttackArmy` finds no soldier in it.
								if (fwuibasicArmy.dicRows != null)
								{
									if (fwuibasicArmy.dicRows.ContainsKey(id))
									{
										fwuibasicArmy.dicRows[id].Add(gameObject);
									}
									else
									{
										List<GameObject> list3 = new List<GameObject>();
										list3.Add(gameObject);
										fwuibasicArmy.dicRows.Add(id, list3);
									}
								}
								num++;
								list.Add(fwuibasicArmy);
								if (num >= this._multiShotCount)
								{
									break;
								}
							}
						}
					}
				}
				if (num >= this._multiShotCount)
				{
					break;
				}
			}
			if (list != null && list.Count > 0)
			{
				Messenger.Broadcast<int, List<FWUIBasicArmy>, BasicTower>(FWEventType.TowerAction_Attack, this._towerInfo.id, list, null);
				this.AttackArmy(list, bReleaseSkill);
			}
			if (this.listAttackArmy[0].Count <= 0)
			{
				this.listAttackArmy.Remove(this.listAttackArmy[0]);
			}
		}
	}

	/// <summary>
	/// Fires at every soldier in every row of the given armies. With `bReleaseSkill`, the skill
	/// burst plays once and each soldier gets a lightning strike instead of a bullet.
	/// </summary>
	public void AttackArmy(List<FWUIBasicArmy> listArmy, bool bReleaseSkill = false)
	{
		if (listArmy != null && listArmy.Count > 0)
		{
			if (bReleaseSkill)
			{
				this.PlayAttackSoldierCountFX();
			}
			using (List<FWUIBasicArmy>.Enumerator enumerator = listArmy.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FWUIBasicArmy fwuibasicArmy = enumerator.Current;
					if (fwuibasicArmy.dicRows != null && fwuibasicArmy.dicRows.Count > 0)
					{
						foreach (KeyValuePair<int, List<GameObject>> keyValuePair in fwuibasicArmy.dicRows)
						{
							List<GameObject> value = keyValuePair.Value;
							if (value != null && value.Count > 0)
							{
								foreach (GameObject objSoldier in value)
								{
									if (bReleaseSkill)
									{
										this.ReleaseAttackSkill(objSoldier);
									}
									else
									{
										this.AttackSoldier(objSoldier);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public float GetAttackDistance()
	{
		return this._towersManager.warManager.GetTowerAttackDistance(this._towerInfo);
	}

	/// <summary>
	/// The lightning strike applies only at turret page 1, stage 2 or 3, and only while shots
	/// remain. The beam runs from 100 units above the tower to the soldier for 0.3 s, and the hit
	/// is applied after the same 0.3 s through `CallLaterMono`.
	/// </summary>
	private void ReleaseAttackSkill(GameObject objSoldier)
	{
		FWBuildIndex buildingIndexforFaction = this.towersManager.warManager.GetBuildingIndexforFaction(this.towerInfo.faction, BuildType.turret);
		if (buildingIndexforFaction.Page == 1 && (buildingIndexforFaction.StageId == 2 || buildingIndexforFaction.StageId == 3) && this._multiShotCount > 0)
		{
			this.CreateLight(base.gameObject.transform.position + new Vector3(0f, 100f, 0f), objSoldier.transform.position, 0.3f);
			CallLaterMono.instance.delayCall(this.SkillOver(objSoldier, 0.3f));
		}
	}

	/// <summary>
	/// Delivers the delayed hit, then uses up one multi-shot. The count does not go below 0.
	/// </summary>
	private IEnumerator SkillOver(GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		obj.GetComponent<SoldierController>().GetShot(this.towerInfo.id);
		if (this._multiShotCount > 0)
		{
			this._multiShotCount--;
		}
		yield break;
	}

	/// <summary>
	/// Fires a bullet from 100 × `ScreenScale` above the tower, carrying the turret page and stage.
	/// At page 1, stage 1, shots taken while `_multiShotCount` is 1 are counted. The tenth plays
	/// the burst and makes the next volley hit two soldiers. In that double volley, the first
	/// bullet sees 2 and skips counting, then resets to 1; the second bullet counts 1 again.
	/// </summary>
	private void AttackSoldier(GameObject objSoldier)
	{
		if (objSoldier != null)
		{
			if (this.towersManager.warManager.CanPlayAudio())
			{
				FWViewAudioHandle.PlayAudio_towerAttack();
			}
			float num = AdjustScreenHandler.ScreenScale;
			float num2 = 100f * num;
			GameObject original = (GameObject)Resources.Load("Game/Prefab/TowerBullet");
			Vector3 position = new Vector3(base.transform.position.x, base.transform.position.y + num2, base.transform.position.z - 1f);
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * num, gameObject.transform.localScale.y * num, gameObject.transform.localScale.z);
			FWBuildIndex buildingIndexforFaction = this.towersManager.warManager.GetBuildingIndexforFaction(this.towerInfo.faction, BuildType.turret);
			gameObject.GetComponent<TowerBullet>().SetTarget(objSoldier, objSoldier.transform.position, buildingIndexforFaction.Page, buildingIndexforFaction.StageId, 1);
			if (buildingIndexforFaction.Page == 1 && buildingIndexforFaction.StageId == 1)
			{
				if (this._multiShotCount == 1)
				{
					this.attackSoldierCount++;
				}
				if (this.attackSoldierCount >= 10)
				{
					this.PlayAttackSoldierCountFX();
					this.attackSoldierCount = 0;
					this._multiShotCount = 2;
				}
				else
				{
					this._multiShotCount = 1;
				}
			}
		}
	}

	/// <summary>
	/// Marks the tower as dispatching the first time an army is waiting. It sets both the local
	/// flag and the Dispatching state.
	/// </summary>
	private void StartHandleDispatchArmy()
	{
		if (this.listDispatchArmy != null && this.listDispatchArmy.Count > 0 && !this._bDispatching)
		{
			this._bDispatching = true;
			this._towerInfo.state |= FWUITowerState.Dispatching;
			Logs.Log(this, "!!!!!!!!!!!_bDispatching = true;", LogLevel.NORMAL);
		}
	}

	/// <summary>
	/// Ends dispatching. It forgets the tracked armies, clears the reserved counts and clears both
	/// dispatching markers. The army objects themselves are not touched.
	/// </summary>
	private void StopHandleDispatchArmy()
	{
		if (this.listDispatchArmy == null || this.listDispatchArmy.Count <= 0)
		{
			this._towerInfo.state &= ~FWUITowerState.Dispatching;
		}
		else
		{
			this.listDispatchArmy.Clear();
		}
		if (this.dicLockedTowerCount != null && this.dicLockedTowerCount.Count > 0)
		{
			this.dicLockedTowerCount.Clear();
		}
		this._bDispatching = false;
		this._towerInfo.state &= ~FWUITowerState.Dispatching;
		Logs.Log(this, "!!!!!!!!!_bDispatching = false;", LogLevel.NORMAL);
	}

	/// <summary>
	/// Soldiers not reserved by any army: the count minus every value in `dicLockedTowerCount`. The
	/// result is not clamped. For example, 30 soldiers with reservations of 8 and 10 gives 12.
	/// </summary>
	public int GetActiveDispatchSoldierCount()
	{
		if (this.dicLockedTowerCount == null || this.dicLockedTowerCount.Count == 0)
		{
			return this._towerInfo.soldierCount;
		}
		int num = this._towerInfo.soldierCount;
		foreach (int num2 in this.dicLockedTowerCount.Values)
		{
			Logs.Log(this, "cache Count:" + num2, LogLevel.NORMAL);
			num -= num2;
		}
		return num;
	}

	/// <summary>
	/// Creates a new army toward `targetTower` in the Massing state with 0 soldiers and `count` as
	/// its target size. Soldiers are added later in rows by `AppendRowToArmy`. It returns false and
	/// does nothing when `armyFaction` is not the tower's faction. Level, type and speed come from
	/// the war manager for that faction.
	/// </summary>
	public bool DispatchToTower(GameObject targetTower, int count, int armyId, FWUIFactionColor armyFaction, int occurrenceTime)
	{
		if (armyFaction != this._towerInfo.faction)
		{
			return false;
		}
		TowerController component = targetTower.GetComponent<TowerController>();
		if (this.towersManager.warManager.GetGameType() == FWUIGameType.PVE && component._towerInfo.faction == this._towerInfo.faction && ((PVEManager_StateGameScene)this.pveManager.GetFsm().CurrentState()).DataStatistics != null && this._towerInfo.faction == FWUIFactionColor.Blue)
		{
			((PVEManager_StateGameScene)this.pveManager.GetFsm().CurrentState()).DataStatistics.LevelInfo.SuppotTimes++;
		}
		// Warns a blue target of an incoming attack from another faction. This applies in PVE from
		// level 5 with `count` above 0, except between blue and green in 2v2.
		if (component._towerInfo.faction != this._towerInfo.faction && component._towerInfo.faction == FWUIFactionColor.Blue && this.pveManager && this.pveManager.CurrentLevelId >= 5 && count > 0 && (this.pveManager.GetGameTeamMode() != FWUIGameTeamMode.TM2V2 || (this._towerInfo.faction != FWUIFactionColor.Blue && this.towerInfo.faction != FWUIFactionColor.Green) || (component.towerInfo.faction != FWUIFactionColor.Blue && component.towerInfo.faction != FWUIFactionColor.Green)))
		{
			component.ReceiveSOSMessage();
		}
		GameObject gameObject = this.towersManager.warManager.CreateArmyfromId(armyId);
		ArmyController component2 = gameObject.GetComponent<ArmyController>();
		component2.armyInfo.fromTower = base.gameObject;
		component2.armyInfo.targetTower = targetTower;
		component2.armyInfo.id = armyId;
		component2.armyInfo.faction = armyFaction;
		component2.armyInfo.soldierLevel = this.towersManager.warManager.GetSoldierLevel(armyFaction);
		component2.armyInfo.soldierType = this.towersManager.warManager.GetSoldierType(armyFaction);
		component2.armyInfo.maxSoldierCount = count;
		component2.armyInfo.currentSoldierCount = 0;
		component2.armyInfo.state = FWUIArmyState.Massing;
		component2.armyInfo.originSpeed = this.towersManager.warManager.GetSoldierSpeed(armyFaction);
		component2.armyInfo.speed = this.towersManager.warManager.GetSoldierSpeed(armyFaction);
		component2.SetOccurrenceTime(occurrenceTime);
		this.listDispatchArmy.Add(gameObject);
		component2.StartFindPath();
		this.StartHandleDispatchArmy();
		return true;
	}

	/// <summary>
	/// True while an army of this tower's faction is still massing toward the tower with that id.
	/// `CreateArmyId` refuses a second army to the same target in that case.
	/// </summary>
	private bool IsDispatchingArmytoTowerId(int towerId)
	{
		bool result = false;
		if (this.listDispatchArmy == null || this.listDispatchArmy.Count <= 0)
		{
			return result;
		}
		using (List<GameObject>.Enumerator enumerator = this.listDispatchArmy.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current != null)
				{
					ArmyController component = enumerator.Current.GetComponent<ArmyController>();
					int id = component.armyInfo.targetTower.GetComponent<TowerController>().towerInfo.id;
					if (component.armyInfo.faction == this._towerInfo.faction && id == towerId && component.armyInfo.state == FWUIArmyState.Massing)
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Adds one row to the massing army with `armyId`. Row size = min(soldiers still needed, 8,
	/// soldiers in the tower). For example, an army of 20 holding 16, from a tower with 30, gets a
	/// row of 4. A row shorter than 8 marks the army Moving, so 20 goes out as 8, 8 and 4. An army
	/// that is full or gets nothing, or one whose faction no longer matches, is also set Moving.
	/// </summary>
	public void AppendRowToArmy(int armyId)
	{
		if (this.listDispatchArmy == null || this.listDispatchArmy.Count <= 0)
		{
			this.StopHandleDispatchArmy();
			return;
		}
		List<FWUIDispatchInfo> list = null;
		bool flag = false;
		using (List<GameObject>.Enumerator enumerator = this.listDispatchArmy.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current != null)
				{
					ArmyController component = enumerator.Current.GetComponent<ArmyController>();
					if (component.armyInfo.id == armyId)
					{
						if (component.armyInfo.faction == this._towerInfo.faction)
						{
							if (component.armyInfo.state == FWUIArmyState.Massing)
							{
								if (this.towerInfo.soldierCount > 0 && component.armyInfo.currentSoldierCount < component.armyInfo.maxSoldierCount)
								{
									flag = true;
									int num = component.armyInfo.maxSoldierCount - component.armyInfo.currentSoldierCount;
									num = Mathf.Min(num, TowerController.DISPATCH_ROW_COUNT);
									num = Mathf.Min(num, this.towerInfo.soldierCount);
									// The row is paid through the own-faction overload with sync
									// off, so the count stays at or above 0 and no count message
									// is sent for it.
									this.ChangeSoldierCount(-num, false);
									if (this.dicLockedTowerCount != null && this.dicLockedTowerCount.ContainsKey(component.gameObject))
									{
										this.dicLockedTowerCount.Remove(component.gameObject);
									}
									int num2 = component.AppendRow(num);
									Logs.Log(this, "self Count:" + this._towerInfo.soldierCount, LogLevel.NORMAL);
									Logs.Log(this, string.Concat(new object[]
									{
										"AppendRow ID:",
										component.armyInfo.id,
										" Count:",
										num,
										" controller.armyInfo.currentSoldierCount:",
										component.armyInfo.currentSoldierCount,
										" controller.armyInfo.maxSoldierCount:",
										component.armyInfo.maxSoldierCount
									}), LogLevel.NORMAL);
									if (num2 > 0 && component.armyInfo.dicRow != null && component.armyInfo.dicRow.Count > 0)
									{
										FWUIDispatchInfo fwuidispatchInfo = null;
										if (component.armyInfo.dicRow.ContainsKey(num2))
										{
											ArrayList arrayList = new ArrayList();
											// The dispatch message lists soldier indices 1 to the
											// row size under the row id returned by `AppendRow`.
											// It is built only for a positive row id that is
											// present in the army's row map.
											for (int i = 1; i <= num; i++)
											{
												arrayList.Add(i);
											}
											if (arrayList.Count > 0)
											{
												fwuidispatchInfo = new FWUIDispatchInfo();
												fwuidispatchInfo.armyId = component.armyInfo.id;
												fwuidispatchInfo.dicRow.Add(num2, arrayList);
											}
										}
										if (fwuidispatchInfo != null)
										{
											if (list == null)
											{
												list = new List<FWUIDispatchInfo>();
											}
											list.Add(fwuidispatchInfo);
										}
									}
									if (num < TowerController.DISPATCH_ROW_COUNT)
									{
										component.armyInfo.state = FWUIArmyState.Moving;
									}
								}
								else
								{
									component.armyInfo.state = FWUIArmyState.Moving;
								}
							}
						}
						else
						{
							component.armyInfo.state = FWUIArmyState.Moving;
						}
					}
				}
			}
		}
		// Row messages are broadcast only for towers of the war manager's own faction, and only
		// when this call actually added a row.
		if (flag && list != null && this._towerInfo.faction == this._towersManager.warManager.GetFaction())
		{
			Logs.Log(this, string.Concat(new object[]
			{
				"AppendRowToArmy _towerInfo.faction:",
				this._towerInfo.faction,
				" towersManager.warManager.GetFaction():",
				this._towersManager.warManager.GetFaction()
			}), LogLevel.NORMAL);
			Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_AddRow, this._towerInfo.id, list, this._towerInfo.GetBasicTower());
		}
		// Once no tracked army is still massing, dispatching is shut down, which also empties the
		// tracked list.
		bool flag2 = true;
		using (List<GameObject>.Enumerator enumerator = this.listDispatchArmy.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current != null)
				{
					ArmyController component2 = enumerator.Current.GetComponent<ArmyController>();
					if (component2 != null && component2.armyInfo.state == FWUIArmyState.Massing)
					{
						flag2 = false;
					}
				}
			}
		}
		if (flag2)
		{
			this.StopHandleDispatchArmy();
		}
	}

	/// <summary>
	/// Applies tower state received from the other client. Type and faction changes go through the
	/// towers manager. A level or count is written directly. Any difference reloads production
	/// values and redraws with sync off, so the received state is not sent back.
	/// </summary>
	public void SyncTowerData(FWUITowerType type, FWUITowerLevel level, FWUIFactionColor faction, int soldierCount)
	{
		bool flag2 = false;
		if (this._towerInfo.type != type)
		{
			this._towersManager.ChangeTowerType(base.gameObject, this._towerInfo.type, type);
			flag2 = true;
		}
		if (this._towerInfo.faction != faction)
		{
			this._towersManager.ChangeTowerFaction(base.gameObject, this._towerInfo.faction, faction);
			flag2 = true;
			// This checks the faction as it stands after the manager call. When the tower now
			// belongs to this client and its soldier type is P1S2, a soldier bonus follows in 3 s.
			if (this._towersManager.warManager.GetFaction() == this._towerInfo.faction && this._towersManager.warManager.GetSoldierType(this._towerInfo.faction) == FWUISoldierType.P1S2)
			{
				base.Invoke("HandleSkill", 3f);
			}
		}
		if (this._towerInfo.level != level)
		{
			flag2 = true;
			this._towerInfo.level = level;
			this.ResetSprite();
		}
		if (this._towerInfo.soldierCount != soldierCount)
		{
			flag2 = true;
			this._towerInfo.soldierCount = soldierCount;
		}
		if (flag2)
		{
			this.ResetIncrease();
			this.ChangeSoldierCount(0, false);
		}
	}

	/// <summary>
	/// Delayed P1S2 bonus. Ownership is checked again because 3 s have passed. It adds 5, 10 or 15
	/// soldiers for levels 1, 2 or 3; other levels get nothing. The increase is sent with sync on.
	/// </summary>
	private void HandleSkill()
	{
		if (this._towersManager.warManager.GetFaction() == this._towerInfo.faction)
		{
			int num = 0;
			switch (this._towerInfo.level)
			{
			case FWUITowerLevel.TowerLevel_1:
				num = 5;
				break;
			case FWUITowerLevel.TowerLevel_2:
				num = 10;
				break;
			case FWUITowerLevel.TowerLevel_3:
				num = 15;
				break;
			default:
				num = 0;
				break;
			}
			if (num > 0)
			{
				this.IncreaseSoldierBy(num);
			}
		}
	}

	/// <summary>
	/// Adds soldiers with sync on. Negative values are passed through unchanged.
	/// </summary>
	public void IncreaseSoldierBy(int num)
	{
		this.ChangeSoldierCount(num, true);
	}

	/// <summary>
	/// Applies a capture. Upgrade or type-change sequences in progress are cut, which stops every
	/// coroutine on this component, and their flags are cleared. It then resets fight state and
	/// effects and sets the new faction. It sends loss and gain buff events by type, with neutral
	/// factions skipped. Technology towers get supply effects; attack towers drop their targets and
	/// recolour the range circle. Finally it reloads production, plays the capture flame and the
	/// sink, and reports OccupyTower in PVE.
	/// </summary>
	public void ChangeTowerFaction(FWUIFactionColor fromFaction, FWUIFactionColor toFaction)
	{
		if (this._towerInfo.IsChanging())
		{
			base.StopAllCoroutines();
			this._towerInfo.ClearAnimationState();
		}
		this.ClearFightCount();
		this.StopAllAnimation();
		this._towerInfo.faction = toFaction;
		if (fromFaction != FWUIFactionColor.Colourless)
		{
			switch (this._towerInfo.type)
			{
			case FWUITowerType.ProducationTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, fromFaction, FWBuffEventType.SelfProductionTowerBeOccupied);
				break;
			case FWUITowerType.AttackTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, fromFaction, FWBuffEventType.SelfAttackTowerBeOccupied);
				break;
			case FWUITowerType.TechnologyTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, fromFaction, FWBuffEventType.SelfTechnologyTowerBeOccupied);
				break;
			}
		}
		if (toFaction != FWUIFactionColor.Colourless)
		{
			switch (this._towerInfo.type)
			{
			case FWUITowerType.ProducationTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, toFaction, FWBuffEventType.OccupyEnemyProductionTower);
				break;
			case FWUITowerType.AttackTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, toFaction, FWBuffEventType.OccupyEnemyAttackTower);
				break;
			case FWUITowerType.TechnologyTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, toFaction, FWBuffEventType.OccupyEnemyTechnologyTower);
				break;
			}
		}
		if (this._towerInfo.type == FWUITowerType.TechnologyTower)
		{
			this.TechnologyTowerChange(fromFaction, toFaction);
		}
		if (this._towerInfo.type == FWUITowerType.AttackTower)
		{
			this.ClearAttackArmyData();
			if (this._attackRangeCircleRange != null)
			{
				this._attackRangeCircleRange.GetComponent<TowerAttackRangeCircle>().ChangeColor(this._towerInfo.faction);
			}
		}
		this.ResetIncrease();
		this.PlayFactionChangeAnimation();
		this.ClearSOSAnimation();
		if (this._towerInfo.IsSinking())
		{
			// A sink still in progress is finished and reset first, so the new one starts from the
			// rest position and clean clip settings.
			this.StopPlayappearAndDisappearAniAll();
		}
		this.PlayappearAndDisappearAni(new Action(this.PlayappearAndDisappearAniCompelete), 0.25f);
		if (!PVEManager.IsNull())
		{
			PVEManager pveinstance = PVEManager.Instance;
			PVEAchievementEventType eventType = PVEAchievementEventType.OccupyTower;
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("Tower", base.gameObject);
			Dictionary<string, object> achievementState = dictionary;
			pveinstance.HandleAchievementEvent(eventType, achievementState);
		}
	}

	/// <summary>
	/// Applies a type change. Leaving attack lifts army slowdowns and removes the range circle.
	/// Becoming attack starts with an empty target list and a range circle. Any other type drops
	/// the list. Sprite and production are then refreshed, and supply effects play when a
	/// technology tower is involved.
	/// </summary>
	public void ChangeTowerType(FWUITowerType fromType, FWUITowerType toType)
	{
		if (fromType == FWUITowerType.AttackTower && fromType != toType)
		{
			this.ClearAttackArmyData();
			if (this._attackRangeCircleRange != null)
			{
				UnityEngine.Object.Destroy(this._attackRangeCircleRange);
				this._attackRangeCircleRange = null;
			}
		}
		this._towerInfo.type = toType;
		if (this._towerInfo.type == FWUITowerType.AttackTower)
		{
			if (this.listAttackArmy == null)
			{
				this.listAttackArmy = new List<Dictionary<int, List<GameObject>>>();
			}
			this.listAttackArmy.Clear();
			if (this._attackRangeCircleRange == null)
			{
				this._attackRangeCircleRange = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Prefab/TowerAttackRangeCircle"));
				this._attackRangeCircleRange.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 350f);
				this._attackRangeCircleRange.transform.localScale = Vector3.one;
				this._attackRangeCircleRange.GetComponent<TowerAttackRangeCircle>().ShowCircle((float)this.GetAttackDistance(), this.towerInfo.faction, 30);
			}
		}
		else if (this.listAttackArmy != null)
		{
			this.listAttackArmy.Clear();
			this.listAttackArmy = null;
		}
		this._selfSprite.scale = Vector3.one;
		this.ResetSprite();
		this.ResetIncrease();
		if (fromType == FWUITowerType.TechnologyTower || toType == FWUITowerType.TechnologyTower)
		{
			this.TechnologyTowerChange(fromType, toType);
		}
	}

	/// <summary>
	/// Applies a new level. Buff events are sent only when the level goes up, not on a downgrade.
	/// An attack tower's repeating shot is restarted so the new fire rate applies; because the
	/// first delay is 0, it fires at once if armies are in range.
	/// </summary>
	public void ChangeTowerLevel(FWUITowerLevel fromLevel, FWUITowerLevel toLevel)
	{
		this._towerInfo.level = toLevel;
		if (toLevel > fromLevel)
		{
			switch (this._towerInfo.type)
			{
			case FWUITowerType.ProducationTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, this._towerInfo.faction, FWBuffEventType.UpgradeProductionTower);
				break;
			case FWUITowerType.AttackTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, this._towerInfo.faction, FWBuffEventType.UpgradeAttackTower);
				break;
			case FWUITowerType.TechnologyTower:
				Messenger.Broadcast<FWUIFactionColor, FWBuffEventType>(FWEventType.WarPetBuffer_Event, this._towerInfo.faction, FWBuffEventType.UpgradeTechnologyTower);
				break;
			}
		}
		this.ResetSprite();
		this.ResetIncrease();
		if (this._towerInfo.type == FWUITowerType.AttackTower)
		{
			this.StopHandleAttackArmy();
			this.StartHandleAttackArmy();
		}
	}

	/// <summary>
	/// Ends the sinking state. It is called halfway through the sink, at once for rune towers, or
	/// from `StopPlayappearAndDisappearAniAll`. It stops the smoke without the level-up variant,
	/// then redraws the sprite and count visibility for the tower's new faction.
	/// </summary>
	private void PlayappearAndDisappearAniCompelete()
	{
		this._towerInfo.state &= ~FWUITowerState.Sinking;
		this.StopTowerSmokeAnimation(false);
		this.ResetSprite();
		this.ResetCountTextMesh();
	}

	/// <summary>
	/// Shows the SOS marker, except in PVE when HideEnemySOS is enabled.
	/// </summary>
	public void ReceiveSOSMessage()
	{
		if (this.towersManager != null && this.towersManager.warManager != null && (this.towersManager.warManager.GetGameType() != FWUIGameType.PVE || !this.towersManager.warManager.CanOperation(OperationLevel.HideEnemySOS)))
		{
			this.PlaySOSAnimation();
		}
	}

	/// <summary>
	/// The count as a fraction of the cap, not clamped. For example, 50 of 40 gives 1.25.
	/// </summary>
	public float GetSoldierStockPercent()
	{
		float num = (float)this._towersManager.warManager.GetMaxSoldierCount(this._towerInfo);
		float num2 = (float)this._towerInfo.soldierCount * 1f;
		return num2 / num;
	}

	/// <summary>
	/// Static tower data by id. Returns null when the manager chain is missing.
	/// </summary>
	public FWTower_Static GetSTower()
	{
		if (this._towersManager != null && this._towersManager.warManager != null)
		{
			return this._towersManager.warManager.GetTowerById(this._towerInfo.id);
		}
		return null;
	}

	/// <summary>
	/// Replaces the info object that this component reads and writes. It must be set before `Start`
	/// runs.
	/// </summary>
	public FWTower_Dynamic towerInfo
	{
		get
		{
			return this._towerInfo;
		}
		set
		{
			this._towerInfo = value;
		}
	}

	/// <summary>
	/// The tower's own sprite component, read once in `Start`.
	/// </summary>
	public tk2dBaseSprite selfSprite
	{
		get
		{
			return this._selfSprite;
		}
	}

	/// <summary>
	/// Seconds per produced soldier; a value of 0 or less stops production. `ResetIncrease`
	/// overwrites it.
	/// </summary>
	public float timeIncrease
	{
		get
		{
			return this._timeIncrease;
		}
		set
		{
			this._timeIncrease = value;
		}
	}

	/// <summary>
	/// Owner of this tower and the path to the war manager. It must be set before `Start`.
	/// </summary>
	public TowersManager towersManager
	{
		get
		{
			return this._towersManager;
		}
		set
		{
			this._towersManager = value;
		}
	}

	/// <summary>
	/// Tears down what the tower created: the mode logo, effects, range tracking, the count label
	/// and ball, the range circle, the supply effect and rune visuals. `_selfSprite` is a component
	/// on this GameObject, so only that component is removed, not the tower object.
	/// </summary>
	public void DestroySelf()
	{
		if (this._modeLogoObj != null)
		{
			UnityEngine.Object.DestroyImmediate(this._modeLogoObj);
		}
		this._modeLogoObj = null;
		this.StopShowUpgradeArrow();
		this.StopAllAnimation();
		if (this.listAttackArmy != null)
		{
			this.listAttackArmy.Clear();
		}
		this.listAttackArmy = null;
		this.listDispatchArmy.Clear();
		this.dicTargetTowerDispatchIndex.Clear();
		UnityEngine.Object.DestroyImmediate(this._selfSprite);
		UnityEngine.Object.DestroyImmediate(this.textMesh);
		UnityEngine.Object.DestroyImmediate(this.troopsBall);
		UnityEngine.Object.DestroyImmediate(this._attackRangeCircleRange);
		UnityEngine.Object.DestroyImmediate(this.supplyObj);
		this.DestroyRune();
		this.DestroyRuneFx();
		this.DestroyRuneCountDown();
	}

	/// <summary>
	/// `GetSpriteName` joins these parts with underscores to form the tower sprite names.
	/// </summary>
	private static string TOWER_NAME_BUILDING = "building";

	private static string TOWER_NAME_POPOLATION = "barracks";

	private static string TOWER_NAME_ATTACK = "turret";

	private static string TOWER_NAME_TECHNOLOGY = "smithery";

	private static string TOWER_NAME_RUNE = "rune";

	private static string TOWER_NAME_PAGE = "page";

	private static string TOWER_NAME_STAGE = "stage";

	private static string TOWER_COLOR_COLOURLESS = "gray";

	private static string TOWER_COLOR_YELLOW = "yellow";

	private static string TOWER_COLOR_RED = "red";

	private static string TOWER_COLOR_BLUE = "blue";

	private static string TOWER_COLOR_GREEN = "green";

	private static string TOWER_LEVEL = "level";

	private static string TOWER_UNDERLINE = "_";

	/// <summary>
	/// Most soldiers per dispatched row. A shorter row marks an army's last row in
	/// `AppendRowToArmy`.
	/// </summary>
	private static int DISPATCH_ROW_COUNT = 8;

	private tk2dBaseSprite _selfSprite;

	/// <summary>
	/// Minimum seconds between level losses on capture, compared with `towerLevelDegradeCounter`.
	/// </summary>
	public float towerLevelDegradeCD = 10f;

	private GameObject textMesh;

	private tk2dTextMesh textMeshScript;

	private GameObject troopsBall;

	private tk2dClippedSprite troopsBallSprite;

	private GameObject _modeLogoObj;

	private GameObject _SOSObj;

	private GameObject _startCircleObj;

	private GameObject _attackRangeCircleRange;

	private GameObject supplyObj;

	private GameObject _fireTopObj;

	private GameObject _fireLeftObj;

	private GameObject _fireRightObj;

	private GameObject _blackSmokeObj;

	private GameObject _selectedLightObj;

	private GameObject _upgradeArrowObje;

	private GameObject _wordObj;

	private GameObject _lockedObj;

	private GameObject _rune_countdown;

	private GameObject _levelUpParticle;

	private GameObject _levelupAni;

	private bool isPlayingDisappearAnimation;

	/// <summary>
	/// The sprite height used as the sink distance in the current sink effect.
	/// </summary>
	private float totalMoveDistance;

	/// <summary>
	/// The resting y for the current sink, used as the return target and by `ChangeClip`.
	/// </summary>
	private float y;

	private float targetY;

	/// <summary>
	/// Resting world position recorded in `Start`. The sink effect returns here, and the rune
	/// countdown label is placed relative to it.
	/// </summary>
	private Vector3 prePos;

	private bool isUpDownAni;

	/// <summary>
	/// Slot counter for death icons, cycling 1–4 and going back to 0 after 4.
	/// </summary>
	private int soldierDeadAnimationIndex;

	private FWTower_Dynamic _towerInfo;

	private float _timeIncrease;

	private float _timeIncreaseTimer;

	private TowersManager _towersManager;

	/// <summary>
	/// Armies created by `DispatchToTower` that are still tracked while rows are added.
	/// </summary>
	private List<GameObject> listDispatchArmy;

	/// <summary>
	/// Per-target army counter, used for the last digits of `CreateArmyId`. It is only cleared in
	/// `DestroySelf`.
	/// </summary>
	private Dictionary<int, int> dicTargetTowerDispatchIndex;

	/// <summary>
	/// Enemy soldiers in range, one single-army dictionary per entry in arrival order. Null unless
	/// the tower is an attack tower.
	/// </summary>
	private List<Dictionary<int, List<GameObject>>> listAttackArmy;

	/// <summary>
	/// Soldiers reserved per army object. `GetActiveDispatchSoldierCount` subtracts them, and an
	/// entry is dropped when its army receives a row.
	/// </summary>
	private Dictionary<GameObject, int> dicLockedTowerCount;

	/// <summary>
	/// Soldier count when the current fight began; the denominator of the fire level.
	/// </summary>
	private int _fightStartSoldierCount;

	/// <summary>
	/// Losses in the current fight, net of reinforcements and never below 0 on the reinforcement
	/// path.
	/// </summary>
	private int _fightLostSoldierCount;

	public TowerFightingFireLevel _firelevel;

	/// <summary>
	/// True between the first dispatch and the end of massing. While set, PVP count syncs are
	/// delayed.
	/// </summary>
	private bool _bDispatching;

	/// <summary>
	/// Non-null only in PVE, where it also serves as the game-mode check.
	/// </summary>
	private PVEManager pveManager;

	public bool willUpgrade;

	/// <summary>
	/// Seconds since the last capture level loss. `Update` advances it, and it is reset when a
	/// level is lost.
	/// </summary>
	private float towerLevelDegradeCounter;

	/// <summary>
	/// Soldiers targeted per volley. It starts at 1, is raised by the skill rolls and the tenth
	/// stage-1 shot, and is lowered by `AttackSoldier` and `SkillOver`.
	/// </summary>
	private int _multiShotCount = 1;

	/// <summary>
	/// Stage-1 shots counted toward the next double shot. It goes back to 0 at 10.
	/// </summary>
	private int attackSoldierCount;

	/// <summary>
	/// Audio gate for upgrade voice lines, reopened 5 s after closing by `ChangePlayAudioBool`.
	/// </summary>
	private bool canPlayupgradeAudio = true;
}
