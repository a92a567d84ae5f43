/*
 * Decides when a PVE battle ends. Start launches the elimination check for Normal, Score and Seize
 * modes, and adds the Score or Seize checker, which also pushes scores to the player icons. Each
 * coroutine polls every 0.1 seconds. The first one to detect an end calls StopAllCoroutines, which
 * halts the others, and then calls ShowResult with true when Blue wins. ShowResult shows the
 * result effect, and the scene state's result view opens from the win or lose audio callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVEGameResultChecker : MonoBehaviour
{
	private ArmyManager armyManager;
	private AmountBarController barController;
	private PVEManager pveManager;
	private TowersManager towersManager;

	private IEnumerator CheckNormalMode()
	{
		while (true) {
			List<FWUIFactionColor> factionList = this.towersManager.GetFactionListRealTime (true);
			// Outside 2v2 the check proceeds only when Blue owns no tower or is the sole tower
			// owner; in 2v2 it proceeds every tick.
			if ((this.pveManager.GetGameTeamMode () != FWUIGameTeamMode.TM2V2 && (!factionList.Contains (FWUIFactionColor.Blue) || (factionList.Count == 1 && factionList.Contains (FWUIFactionColor.Blue)))) || this.pveManager.GetGameTeamMode () == FWUIGameTeamMode.TM2V2) {
				if (this.barController == null) {
					GameObject bar = GameObject.FindWithTag ("SoldierAmountBar");
					if (bar != null) {
						this.barController = bar.GetComponent<AmountBarController> ();
					}
				}
				if (this.barController != null) {
					List<FWUIFactionColor> origFactionList = this.barController.FactionList;
					if (origFactionList.Count > 1) {
						bool gameOver = true;
						// Blue has lost every tower, but the game ends as a loss only once Blue
						// also has no soldiers.
						if (this.pveManager.GetGameTeamMode () != FWUIGameTeamMode.TM2V2 && !factionList.Contains (FWUIFactionColor.Blue)) {
							if (this.pveManager.GetFactionSoldierCount (FWUIFactionColor.Blue) != 0) {
								gameOver = false;
							}
						} else {
							// Otherwise the first tower owner leads, and every other faction the
							// bar started with must have zero soldiers, with Green excepted in
							// 2v2. Example: towers all Blue and bar factions Blue and Red; when
							// Red reaches 0 soldiers, ShowResult(true) is called.
							foreach (FWUIFactionColor faction in origFactionList) {
								if (faction != factionList [0]) {
									if (this.pveManager.GetGameTeamMode () != FWUIGameTeamMode.TM2V2 || faction != FWUIFactionColor.Green) {
										int soldierCount = this.pveManager.GetFactionSoldierCount (faction);
										if (soldierCount != 0) {
											gameOver = false;
										}
									}
								}
							}
						}
						if (gameOver) {
							base.StopAllCoroutines ();
							this.ShowResult (factionList [0] == FWUIFactionColor.Blue);
						}
					}
				}
			}
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Score mode: a tower earns its holder one point per full second held by the same faction, and
	/// whichever of Blue or Red first reaches 300 wins. Starting scores come from the level config
	/// when it lists two or more values, otherwise both start at 0.
	/// </summary>
	private IEnumerator CheckScoreMode()
	{
		ushort blueScore = 0;
		ushort redScore = 0;

		List<int> scoreList = PVELevelsConfig.Instance.GetDefaultScoreByLevelId (this.pveManager.CurrentLevelId);
		if (scoreList.Count >= 2) {
			blueScore = (ushort)scoreList[0];
			redScore = (ushort)scoreList[1];
		}

		FWUserData_War_Static blueUserData = this.pveManager.GetUserData (FWUIFactionColor.Blue);
		FWUserData_War_Static redUserData = this.pveManager.GetUserData (FWUIFactionColor.Red);
		if (blueUserData != null && redUserData != null) {
			this.UpdatePlayerIcon (blueUserData.id, blueScore);
			this.UpdatePlayerIcon (redUserData.id, redScore);
		}

		Dictionary<int, TowerDataOfScoreMode> towerDataDic = new Dictionary<int, TowerDataOfScoreMode>();

		while (true) {
			List<GameObject> specialTowers = this.pveManager.GetTowersManager ().GetTowersforMode ();
			if(specialTowers != null)
			{
				foreach(GameObject tower in specialTowers) {
					if (tower != null) {
						TowerEntity towerCtrl = tower.GetComponent<TowerEntity> ();
						if (towerDataDic.ContainsKey (towerCtrl.towerInfo.id)) {
							TowerDataOfScoreMode towerData = towerDataDic [towerCtrl.towerInfo.id];
							if (towerData.FactionColor == towerCtrl.towerInfo.faction) {
								// Real time is compared and the timer restarts at the moment of
								// scoring, so with 0.1 s polling each tower gives about one point
								// per second; Blue holding two towers for 5 s gains roughly 10.
								if (Time.realtimeSinceStartup - towerData.TimeBegan >= 1.0f) {
									towerData.TimeBegan = Time.realtimeSinceStartup;
									if (towerData.FactionColor == FWUIFactionColor.Blue) {
										++blueScore;
										if (blueUserData != null) {
											this.UpdatePlayerIcon (blueUserData.id, blueScore);
										}
										if (blueScore == 300) {
											this.pveManager.HandleAchievementEvent(PVEAchievementEventType.ScoreTo300, null);
											base.StopAllCoroutines ();
											this.ShowResult (true);
										}
									}
									else if (towerData.FactionColor == FWUIFactionColor.Red) {
										++redScore;
										if (redUserData != null) {
											this.UpdatePlayerIcon (redUserData.id, redScore);
										}
										if (redScore == 300) {
											base.StopAllCoroutines ();
											this.ShowResult (false);
										}
									}
								}
							}
							else {
								towerData.FactionColor = towerCtrl.towerInfo.faction;
								towerData.TimeBegan = Time.realtimeSinceStartup;
							}
							// The struct is a copy, so the changes must be written back into the
							// dictionary.
							towerDataDic[towerCtrl.towerInfo.id] = towerData;
						}
						else {
							towerDataDic.Add (towerCtrl.towerInfo.id, new TowerDataOfScoreMode(towerCtrl.towerInfo.faction, Time.realtimeSinceStartup));
						}
					}
				}
			}
			yield return new WaitForSeconds (0.1f);
		}
	}

	public struct TowerDataOfScoreMode {
		public FWUIFactionColor FactionColor;
		public float TimeBegan;

		public TowerDataOfScoreMode(FWUIFactionColor factionColor, float timeBegan) {
			this.FactionColor = factionColor;
			this.TimeBegan = timeBegan;
		}
	}

	/// <summary>
	/// Seize mode: the game ends when every tracked tower belongs to Blue alone or Red alone for 3
	/// s of real time; a mix or any other faction resets it. Example: four towers all Red from 10 s
	/// to 13 s gives ShowResult(false).
	/// </summary>
	private IEnumerator CheckSeizeMode()
	{
		bool allOccupied = false;
		float timeCounter = 0f;
		FWUIFactionColor factionColor = FWUIFactionColor.Colourless;

		while (true) {
			List<GameObject> specialTowers = this.pveManager.GetTowersManager ().GetTowersforMode ();
			if(specialTowers != null)
			{
				ushort blueCount = 0, redCount = 0, otherCount = 0;
				foreach(GameObject tower in specialTowers) {
					if (tower != null) {
						TowerEntity towerCtrl = tower.GetComponent<TowerEntity> ();
						if (towerCtrl.towerInfo.faction == FWUIFactionColor.Blue) {
							++blueCount;
						}
						else if (towerCtrl.towerInfo.faction == FWUIFactionColor.Red) {
							++redCount;
						}
						else {
							++otherCount;
						}
					}
				}

				FWUserData_War_Static blueUserData = this.pveManager.GetUserData (FWUIFactionColor.Blue);
				FWUserData_War_Static redUserData = this.pveManager.GetUserData (FWUIFactionColor.Red);
				if (blueUserData != null && redUserData != null) {
					this.UpdatePlayerIcon (blueUserData.id, blueCount);
					this.UpdatePlayerIcon (redUserData.id, redCount);
				}

				// Each flag needs at least one tower, so a list with no Blue or Red tower never
				// wins.
				bool allEnemy = blueCount == 0 && redCount != 0 && otherCount == 0;
				bool allMy = redCount == 0 && blueCount != 0 && otherCount == 0;
				if (allEnemy || allMy) {
					FWUIFactionColor nowOccupiedFaction = allEnemy ? FWUIFactionColor.Red : FWUIFactionColor.Blue;
					if (allOccupied) {
						if (factionColor == nowOccupiedFaction) {
							if (Time.realtimeSinceStartup - timeCounter >= 3f) {
								base.StopAllCoroutines ();
								this.ShowResult (factionColor == FWUIFactionColor.Blue);
							}
						}
						else {
							// Ownership flipped straight to the other side, so the 3 s window
							// restarts.
							factionColor = nowOccupiedFaction;
							timeCounter = Time.realtimeSinceStartup;
						}
					}
					else {
						allOccupied = true;
						timeCounter = Time.realtimeSinceStartup;
						factionColor = nowOccupiedFaction;
					}
				}
				else {
					allOccupied = false;
					timeCounter = Time.realtimeSinceStartup;
					factionColor = FWUIFactionColor.Colourless;
				}
			}
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Does nothing beyond cancelling any pending Invoke of CheckResult when a result menu already
	/// exists or the FSM is not in PVEManager_StateGameScene, so a second call while the menu
	/// exists has no effect.
	/// </summary>
	private void ShowResult(bool winOrNot)
	{
		base.CancelInvoke ("CheckResult");

		if (GameObject.FindWithTag ("PVEGameResultMenu") != null) {
			return;
		}
		if(pveManager.GetFsm ().CurrentState ().GetType () == typeof(PVEManager_StateGameScene))
		{
			PVEUIManager.Instance.DestroyPauseButton(true);
			// The effect shows at once, while the view waits for the audio callback; on a win the
			// view opens before the effect hides, and on a loss the order is reversed.
			PVPGameResultShowFX.ShowFX(winOrNot,0f);
			if(winOrNot)
			{
				FWViewAudioHandle.PlayAudio_GameWin(delegate(AudioObject audioobj) {
					((PVEManager_StateGameScene)this.pveManager.GetFsm ().CurrentState ()).ShowResultView (true);
					PVPGameResultShowFX.HideFX(FWUIGameType.PVE,true);
				});
			}
			else
			{
				FWViewAudioHandle.PlayAudio_GameLose(delegate(AudioObject audioobj) {
					PVPGameResultShowFX.HideFX(FWUIGameType.PVE,false);
					((PVEManager_StateGameScene)this.pveManager.GetFsm ().CurrentState ()).ShowResultView (false);
				});
			}
		}
	}

	/// <summary>
	/// Nothing runs without both manager instances, and other modes start no checker.
	/// </summary>
	private void Start()
	{
		this.pveManager = PVEManager.Instance;
		this.towersManager = TowersManager.GetInstance ();
		if (this.pveManager != null && this.towersManager != null) {
			FWUIGameMode gameMode = this.pveManager.GetGameMode ();
			switch (gameMode)
			{
			case FWUIGameMode.Normal:
				base.StartCoroutine ("CheckNormalMode");
				break;
			case FWUIGameMode.Score:
				base.StartCoroutine ("CheckScoreMode");
				base.StartCoroutine ("CheckNormalMode");
				break;
			case FWUIGameMode.Seize:
				base.StartCoroutine ("CheckSeizeMode");
				base.StartCoroutine ("CheckNormalMode");
				break;
			default:
				break;
			}
		}
	}

	private void Test()
	{
		this.ShowResult (false);
	}

	/// <summary>
	/// Sets modeScore on the first player with this id, then assigns the list back to UserDataList
	/// even if none matched; in Seize mode it also sets ModeLogoCount to the mode tower count.
	/// </summary>
	private void UpdatePlayerIcon(int userId, int score)
	{
		List<FWUserData_War_Dynamic> userList = FWPlayersIconsMgr.Instance.UserDataList;
		if (userList != null) {
			foreach (FWUserData_War_Dynamic user in userList) {
				if (user.id == userId) {
					user.modeScore = score;
					break;
				}
			}
		}
		if (this.pveManager.GetGameMode () == FWUIGameMode.Seize) {
			FWPlayersIconsMgr.Instance.ModeLogoCount = this.towersManager.GetTowersforMode ().Count;
		}
		FWPlayersIconsMgr.Instance.UserDataList = userList;
	}
}
