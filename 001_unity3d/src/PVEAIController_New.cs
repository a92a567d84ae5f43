/*
 * Per-level enemy AI for the PVE tower mode, written as part of PVEAIController, where the Red
 * faction plays against Blue and neutral Colourless towers. Each StartAIOfLevelN method schedules
 * that level's routines with Invoke, InvokeRepeating or StartCoroutine. Attack routines pick one
 * target tower and a few Red source towers ranked by soldierCount, then start a
 * General_TowerDisPatchArmyToAnthor coroutine for each source. Supply routines move troops between
 * Red towers toward towers whose state carries the Fighting flag. The level 3 to 5 routines
 * instead fill an FWUIDispatchInfo themselves and broadcast TowerAction_Dispatch through
 * Messenger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class PVEAIController {
	private void Level_18TowersAttack () {
		// Stays -1 if no candidate is found and is then passed unchanged to every dispatch below.
		int targetTowerId = -1;
		// While at least three neutral towers remain, the AI grabs neutral ground; otherwise it
		// turns on Blue.
		if (3 <= pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Colourless).Count) {
			// The ascending soldierCount comparer puts the weakest neutral tower first, so index 0
			// is the easiest capture.
			List<GameObject> _allTowers = General_GetSortedTowers (delegate (GameObject a, GameObject b) {
				return a.GetComponent<TowerEntity> ().towerInfo.soldierCount - b.GetComponent<TowerEntity> ().towerInfo.soldierCount;
			}, FWUIFactionColor.Colourless);
			if (0 < _allTowers.Count && null != _allTowers) {
				targetTowerId = _allTowers [0].GetComponent<TowerEntity> ().towerInfo.id;
			}
		} else {
			// Copied into a new list because the Sort below reorders it in place, which leaves the
			// towers manager's own list untouched.
			List<GameObject> _blueTowers = new List<GameObject> (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Blue));
			// Neutral and Red towers together are the reference points for the distance term in
			// the ranking below.
			List<GameObject> _fromTowers = new List<GameObject> ();
			_fromTowers.AddRange (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Colourless));
			_fromTowers.AddRange (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red));
			// Ranks Blue towers by soldierCount plus 0.02 times their average distance to every
			// neutral and Red tower. Soldiers dominate, and distance mostly breaks ties. Example:
			// 10 soldiers with distances 100 and 200 gives 10 + 150 * 0.02 = 13.
			_blueTowers.Sort (delegate (GameObject tower1, GameObject tower2) {
				TowerEntity _tower1 = tower1.GetComponent<TowerEntity> ();
				TowerEntity _tower2 = tower2.GetComponent<TowerEntity> ();
				float distanceTotal1 = 0;
				float distanceTotal2 = 0;
				// Both sums are rebuilt on every comparison, so the cost grows with the number of
				// reference towers times the comparisons made by the sort.
				_fromTowers.ForEach (delegate (GameObject tower) {
					distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
					distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
				});
				float index1 = _tower1.towerInfo.soldierCount + distanceTotal1 / _fromTowers.Count * 0.02f;
				float index2 = _tower2.towerInfo.soldierCount + distanceTotal2 / _fromTowers.Count * 0.02f;
				return index1.CompareTo (index2);
			});
			if (0 < _blueTowers.Count) {
				targetTowerId = _blueTowers [0].GetComponent<TowerEntity> ().towerInfo.id;
			}
		}
		// Red towers are sorted strongest first, then a random subset is taken. The integer
		// Random.Range excludes its upper bound, so the size requested is 2 or 3.
		List<GameObject> _aiTowers = General_GetRandomCountTowersFromList (General_GetSortedTowers (delegate (GameObject a, GameObject b) {
			return b.GetComponent<TowerEntity> ().towerInfo.soldierCount - a.GetComponent<TowerEntity> ().towerInfo.soldierCount;
		}, FWUIFactionColor.Red), Random.Range (2, 4));
		// Gives 1 or 2, and the loop bound below also caps it at the number of chosen towers. With
		// three towers and a roll of 2, the first two attack.
		int maxAttackTime = Random.Range (1, 3);
		for (int i = 0; i < (maxAttackTime > _aiTowers.Count ? _aiTowers.Count : maxAttackTime); i++) {
			StartCoroutine (General_TowerDisPatchArmyToAnthor (_aiTowers [i].GetComponent<TowerEntity> ().towerInfo.id, targetTowerId, 0.75f, true, 0));
		}
	}

	/// <summary>
	/// Loops until the coroutine is stopped or its object is disabled or destroyed, and rescans
	/// every 21.5 seconds.
	/// </summary>
	IEnumerator Level_18TowerSupply () {
		while (true) {
			List<GameObject> _aiTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red);
			foreach (GameObject item in _aiTowers) {
				// The state is tested as a bit flag, so a tower counts as fighting even when other
				// state bits are also set.
				if (FWUITowerState.Fighting == (item.GetComponent<TowerEntity> ().towerInfo.state & FWUITowerState.Fighting)) {
					List<GameObject> _aiNearTowers = General_GetSortedTowers (delegate (GameObject a, GameObject b) {
						return a.GetComponent<TowerEntity> ().towerInfo.soldierCount - b.GetComponent<TowerEntity> ().towerInfo.soldierCount;
					});
					// At most one tower, the first in the ascending soldierCount order, is sent to
					// help each fighting tower.
					for (int i = 0; i < (_aiNearTowers.Count > 1 ? 1 : _aiNearTowers.Count); i++) {
						StartCoroutine (General_TowerDisPatchArmyToAnthor (_aiNearTowers [i].GetComponent<TowerEntity> ().towerInfo.id, item.GetComponent<TowerEntity> ().towerInfo.id, 0.25f, true, 0));
					}
				}
			}
			yield return new WaitForSeconds (21.5f);
		}
	}

	/// <summary>
	/// Runs the Level_19 routines. Invoke and InvokeRepeating find methods by these strings, so
	/// renaming a method means editing the string too.
	/// </summary>
	private void StartAIOfLevel10 () {
		Invoke ("Level_19TowerUpgrade", 0);
		InvokeRepeating ("Level_19TowersAttack", 0, 22.5f);
		StartCoroutine (Level_19TowerAutoSupply ());
		InvokeRepeating ("Level_19TowerSupply", 0, 13);
	}

	private void Level_19TowerUpgrade () {
		// Upgrades begin as soon as this level's AI starts, since it is invoked with zero delay.
		StartCoroutine (TowersAutoUpgrade (7, 2, null, null, 0, 4, 1));
	}

	/// <summary>
	/// Runs every 22.5 seconds. It uses the same neutral-first targeting as the level 18 attack,
	/// with a random choice among Blue towers.
	/// </summary>
	private void Level_19TowersAttack () {
		List<GameObject> _aiTowers = General_GetSortedTowers (delegate (GameObject a, GameObject b) {
			return b.GetComponent<TowerEntity> ().towerInfo.soldierCount - a.GetComponent<TowerEntity> ().towerInfo.soldierCount;
		}, FWUIFactionColor.Red);
		int targetTowerId = -1;
		if (3 <= pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Colourless).Count) {
			List<GameObject> _allTowers = General_GetSortedTowers (delegate (GameObject a, GameObject b) {
				return a.GetComponent<TowerEntity> ().towerInfo.soldierCount - b.GetComponent<TowerEntity> ().towerInfo.soldierCount;
			}, FWUIFactionColor.Colourless);
			if (0 < _allTowers.Count && null != _allTowers) {
				targetTowerId = _allTowers [0].GetComponent<TowerEntity> ().towerInfo.id;
			}
		} else {
			// The Blue branch adds randomness: about 60% of the time (randomF above 0.4) it hits
			// the weakest Blue tower, otherwise the second weakest.
			float randomF = Random.Range (0f, 1f);
			List<GameObject> _blueTowers = General_GetSortedTowers (delegate (GameObject a, GameObject b) {
				return a.GetComponent<TowerEntity> ().towerInfo.soldierCount - b.GetComponent<TowerEntity> ().towerInfo.soldierCount;
			}, FWUIFactionColor.Blue);
			if (randomF > 0.4f) {
				if (0 < _blueTowers.Count && null != _blueTowers) {
					targetTowerId = _blueTowers [0].GetComponent<TowerEntity> ().towerInfo.id;
				}
			} else if (0 < _blueTowers.Count && null != _blueTowers) {
				// The second weakest tower is used only when more than two Blue towers exist. With
				// exactly two, index 0 is chosen in both cases.
				targetTowerId = _blueTowers [(_blueTowers.Count > 2) ? 1 : 0].GetComponent<TowerEntity> ().towerInfo.id;
			}
		}
		// 1 or 2 of the strongest Red towers attack, since _aiTowers is sorted by descending
		// soldierCount.
		int maxAttackTime = Random.Range (1, 3);
		for (int i = 0; i < (maxAttackTime > _aiTowers.Count ? _aiTowers.Count : maxAttackTime); i++) {
			StartCoroutine (General_TowerDisPatchArmyToAnthor (_aiTowers [i].GetComponent<TowerEntity> ().towerInfo.id, targetTowerId, 0.5f, true, 0));
		}
	}

	/// <summary>
	/// Runs every second. Each fighting Red tower receives help from up to two other Red towers,
	/// chosen by the float comparer, which sorts ascending.
	/// </summary>
	IEnumerator Level_19TowerAutoSupply () {
		while (true) {
			List<GameObject> _aiTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red);
			foreach (GameObject item in _aiTowers) {
				if (FWUITowerState.Fighting == (item.GetComponent<TowerEntity> ().towerInfo.state & FWUITowerState.Fighting)) {
					List<GameObject> _aiNearTowers = General_GetTowerNearTowers (item, delegate (float a, float b) {
						return a.CompareTo (b);
					}, FWUIFactionColor.Red);
					for (int i = 0; i < (_aiNearTowers.Count > 2 ? 2 : _aiNearTowers.Count); i++) {
						StartCoroutine (General_TowerDisPatchArmyToAnthor (_aiNearTowers [i].GetComponent<TowerEntity> ().towerInfo.id, item.GetComponent<TowerEntity> ().towerInfo.id, 0.75f, true, 0));
					}
				}
			}
			yield return new WaitForSeconds (1);
		}
	}

	/// <summary>
	/// Every 13 seconds the weakest Red tower receives troops from the first Red tower returned by
	/// the near-tower lookup.
	/// </summary>
	private void Level_19TowerSupply () {
		List<GameObject> _aiTowers = General_GetSortedTowers (delegate (GameObject a, GameObject b) {
			return a.GetComponent<TowerEntity> ().towerInfo.soldierCount - b.GetComponent<TowerEntity> ().towerInfo.soldierCount;
		}, FWUIFactionColor.Red);
		// Needs more than one Red tower, so that another tower exists to supply the weakest one.
		if (1 < _aiTowers.Count && null != _aiTowers) {
			List<GameObject> _aiNearTowers = General_GetTowerNearTowers (_aiTowers [0], delegate (float a, float b) {
				return a.CompareTo (b);
			}, FWUIFactionColor.Red);
			if (0 < _aiNearTowers.Count && null != _aiNearTowers) {
				StartCoroutine (General_TowerDisPatchArmyToAnthor (_aiNearTowers [0].GetComponent<TowerEntity> ().towerInfo.id, _aiTowers [0].GetComponent<TowerEntity> ().towerInfo.id, 0.25f, true, 0));
			}
		}

	}

	private void StartAIOfLevel19 () {
		StartCoroutine (TowersAutoUpgrade (20, 0, null, null, 0, 4, 1.5f));
		// Level 19's newer routines: one attack every 13 seconds plus a once-per-second supply
		// loop.
		InvokeRepeating ("Level19NewAiAttackReapt", 0, 13);
		StartCoroutine (newLevel19supply ());
	}

	/// <summary>
	/// Works like Level_19TowerAutoSupply: it checks every second and sends to each fighting Red
	/// tower from up to two neighbours.
	/// </summary>
	IEnumerator newLevel19supply () {
		while (true) {
			List<GameObject> _aiTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red);
			foreach (GameObject item in _aiTowers) {
				if (FWUITowerState.Fighting == (item.GetComponent<TowerEntity> ().towerInfo.state & FWUITowerState.Fighting)) {
					List<GameObject> _aiNearTowers = General_GetTowerNearTowers (item, delegate (float a, float b) {
						return a.CompareTo (b);
					}, FWUIFactionColor.Red);
					for (int i = 0; i < (_aiNearTowers.Count > 2 ? 2 : _aiNearTowers.Count); i++) {
						StartCoroutine (General_TowerDisPatchArmyToAnthor (_aiNearTowers [i].GetComponent<TowerEntity> ().towerInfo.id, item.GetComponent<TowerEntity> ().towerInfo.id, 0.5f, true, 0));
					}
				}
			}
			yield return new WaitForSeconds (1);
		}
	}

	void Level19NewAiAttackReapt () {
		int targetId = -1;
		List<GameObject> aiTowers = General_GetSortedTowers (delegate(GameObject a, GameObject b) {
			return b.GetComponent<TowerEntity> ().towerInfo.soldierCount - a.GetComponent<TowerEntity> ().towerInfo.soldierCount;
		}, FWUIFactionColor.Red);
		// Tower id 1 is taken out of the attacker list, so it keeps its troops. The loop breaks
		// after the first match because RemoveAt shifts later items down.
		for (int i = 0; i < aiTowers.Count; i++) {
			if (1 == aiTowers [i].GetComponent<TowerEntity> ().towerInfo.id) {
				aiTowers.RemoveAt (i);
				break;
			}
		}
		// Tower 8 takes priority while it is not Red and holds fewer than 20 soldiers. At 15
		// soldiers it is the target; at 25, the weakest Blue tower is used instead.
		// GetTowerById(8) is dereferenced directly, so this level expects that tower to exist.
		if (FWUIFactionColor.Red != pveManager.GetTowersManager ().GetTowerById (8).GetComponent<TowerEntity> ().towerInfo.faction && 20 > pveManager.GetTowersManager ().GetTowerById (8).GetComponent<TowerEntity> ().towerInfo.soldierCount) {
			targetId = 8;
		} else {
			List<GameObject> targetTowers = General_GetSortedTowers (delegate(GameObject a, GameObject b) {
				return a.GetComponent<TowerEntity> ().towerInfo.soldierCount - b.GetComponent<TowerEntity> ().towerInfo.soldierCount;
			}, FWUIFactionColor.Blue);
			if (0 < targetTowers.Count) {
				targetId = targetTowers [0].GetComponent<TowerEntity> ().towerInfo.id;
			}
		}
		if (0 < aiTowers.Count) {
			// Up to two of the strongest remaining Red towers attack.
			for (int i = 0; i < (aiTowers.Count >  2 ? 2 : aiTowers.Count); i++) {
				StartCoroutine (General_TowerDisPatchArmyToAnthor (aiTowers [i].GetComponent<TowerEntity> ().towerInfo.id, targetId, 0.5f, true, 0));
			}
		}

	}

	/// <summary>
	/// Every routine starts half a second after the level AI begins. The attack repeats every 10
	/// seconds and the fixed supply every 15.
	/// </summary>
	private void StartAIOfLevel20 () {
		Invoke ("Level_20AutoUpgrade", 0.5f);
		InvokeRepeating ("Level_20TowerAttack", 0.5f, 10);
		StartCoroutine (Level_20TowerAutoSupply ());
		InvokeRepeating ("Level_20TowerSupply", 0.5f, 15);
	}

	private void Level_20AutoUpgrade () {
		StartCoroutine (TowersAutoUpgrade (7, 2, null, null, 0, 4, 1));
	}

	private void Level_20TowerAttack () {
		List<GameObject> _aiTowers = General_GetSortedTowers (delegate (GameObject a, GameObject b) {
			return b.GetComponent<TowerEntity> ().towerInfo.soldierCount - a.GetComponent<TowerEntity> ().towerInfo.soldierCount;
		}, FWUIFactionColor.Red);
		int targetTowerId = -1;
		// Whenever tower 8 is not Red, whatever its strength, it is the attack target. Blue towers
		// are targeted only once Red holds 8.
		if (FWUIFactionColor.Red != pveManager.GetTowersManager ().GetTowerById (8).GetComponent<TowerEntity> ().towerInfo.faction) {
			targetTowerId = 8;
		} else {
			List<GameObject> _blueTowers = General_GetSortedTowers (delegate (GameObject a, GameObject b) {
				return a.GetComponent<TowerEntity> ().towerInfo.soldierCount - b.GetComponent<TowerEntity> ().towerInfo.soldierCount;
			}, FWUIFactionColor.Blue);
			float randomF = Random.Range (0f, 1f);
			if (randomF > 0.4f) {
				if (0 < _blueTowers.Count && null != _blueTowers) {
					targetTowerId = _blueTowers [0].GetComponent<TowerEntity> ().towerInfo.id;
				}
			} else if (0 < _blueTowers.Count && null != _blueTowers) {
				// Unlike level 19, index 1 is used as soon as there are two or more Blue towers.
				targetTowerId = _blueTowers [(_blueTowers.Count > 1) ? 1 : 0].GetComponent<TowerEntity> ().towerInfo.id;
			}
		}
		// Towers 8 and 12 never attack, so they keep their garrisons. The three strongest of the
		// rest are sent.
		List<GameObject> _aiResultTowers = new List<GameObject> ();
		foreach (var item in _aiTowers) {
			int itemId = item.GetComponent<TowerEntity> ().towerInfo.id;
			if (itemId != 8 && itemId != 12) {
				_aiResultTowers.Add (item);
			}
		}
		for (int i = 0; i < (_aiResultTowers.Count > 3 ? 3 : _aiResultTowers.Count); i++) {
			StartCoroutine (General_TowerDisPatchArmyToAnthor (_aiResultTowers [i].GetComponent<TowerEntity> ().towerInfo.id, targetTowerId, 0.75f, true, 0));
		}
	}

	/// <summary>
	/// Same per-second supply as level 19, except that each dispatch passes 0.75 where level 19
	/// passes 0.5.
	/// </summary>
	IEnumerator Level_20TowerAutoSupply () {
		while (true) {
			List<GameObject> _aiTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red);
			foreach (GameObject item in _aiTowers) {
				if (FWUITowerState.Fighting == (item.GetComponent<TowerEntity> ().towerInfo.state & FWUITowerState.Fighting)) {
					List<GameObject> _aiNearTowers = General_GetTowerNearTowers (item, delegate (float a, float b) {
						return a.CompareTo (b);
					}, FWUIFactionColor.Red);
					for (int i = 0; i < (_aiNearTowers.Count > 2 ? 2 : _aiNearTowers.Count); i++) {
						StartCoroutine (General_TowerDisPatchArmyToAnthor (_aiNearTowers [i].GetComponent<TowerEntity> ().towerInfo.id, item.GetComponent<TowerEntity> ().towerInfo.id, 0.75f, true, 0));
					}
				}
			}
			yield return new WaitForSeconds (1);
		}
	}

	/// <summary>
	/// Feeds tower 8 from tower 1 only while Red owns both; otherwise the call does nothing.
	/// </summary>
	private void Level_20TowerSupply () {
		int fromId = 1;
		int toId = 8;
		if (FWUIFactionColor.Red == pveManager.GetTowersManager ().GetTowerById (fromId).GetComponent<TowerEntity> ().towerInfo.faction && FWUIFactionColor.Red == pveManager.GetTowersManager ().GetTowerById (toId).GetComponent<TowerEntity> ().towerInfo.faction) {
			StartCoroutine (General_TowerDisPatchArmyToAnthor (fromId, toId, 0.75f, true, 0));
		}
	}

	/// <summary>
	/// AI1ForLevel21 waits 5 seconds before its first run, while the other two start after half a
	/// second.
	/// </summary>
	private void StartAIOfLevel21 () {
		StartCoroutine (TowersAutoUpgrade (8, 2, null, null, 0, 4, 1));
		InvokeRepeating ("AI1ForLevel21", 5, 9);
		InvokeRepeating ("AI2ForLevel21", 0.5f, 5);
		InvokeRepeating ("AI3ForLevel21", 0.5f, 15);
	}

	private void StartAIOfLevel22 () {
		InvokeRepeating ("AI1ForLevel22", 0.5f, 13);
		InvokeRepeating ("AI2ForLevel22", 0.5f, 1);
		InvokeRepeating ("AI3ForLevel22", 0.5f, 18);
	}

	private void StartAIOfLevel23 () {
		StartCoroutine (TowersAutoUpgrade (8, 2, null, null, 0, 4, 1));
		Invoke ("AI1ForLevel23", 0);
		InvokeRepeating ("AI2ForLevel23", 0.5f, 10);
		InvokeRepeating ("AI3ForLevel23", 0.5f, 5);
		InvokeRepeating ("AI4ForLevel23", 0.5f, 12);
	}

	private void StartAIOfLevel24 () {
		StartCoroutine (TowersAutoUpgrade (8, 2, null, null, 0, 4, 1));
		Invoke ("AI1ForLevel24", 0);
		InvokeRepeating ("AI2ForLevel24", 0.5f, 14);
		InvokeRepeating ("AI3ForLevel24", 0.5f, 5);
		InvokeRepeating ("AI4ForLevel24", 0.5f, 12);
	}

	private void StartAIOfLevel25 () {
		int targetTowerLevel = 8;
		int targetLevel = 2;
		List<FWUITowerType> upgradeType = new List<FWUITowerType> ();
		upgradeType.Add (FWUITowerType.AttackTower);
		// upgradeType is passed where the other levels pass null, so that level's upgrade call
		// gets an explicit list of tower types.
		StartCoroutine (TowersAutoUpgrade (targetTowerLevel, targetLevel, upgradeType, null, 0, 4, 1));
		InvokeRepeating ("AI1ForLevel25Left", 10, 14);
		InvokeRepeating ("AI2ForLevel25", 0.5f, 1);
		InvokeRepeating ("AI3ForLevel25", 0.5f, 1);
	}

	private void StartAIOfLevel26 () {
		// Passes zero for both of the first two arguments, unlike the 8 and 2 used by most other
		// levels.
		StartCoroutine (TowersAutoUpgrade (0, 0, null, null, 0, 4, 1));
		InvokeRepeating ("AI1ForLevel26", 0.5f, 1);
		InvokeRepeating ("AI2ForLevel26", 0.5f, 14);
		InvokeRepeating ("AI3ForLevel26", 0.5f, 18);
		InvokeRepeating ("AI4ForLevel26", 0.5f, 1);
	}

	private void StartAIOfLevel27 () {
		InvokeRepeating ("AI1ForLevel27", 0.5f, 13);
		InvokeRepeating ("AI2ForLevel27", 0.5f, 18);
		InvokeRepeating ("AI3ForLevel27", 0.5f, 1);
	}

	private void StartAIOfLevel28 () {
		StartCoroutine (TowersAutoUpgrade (8, 2, null, null, 0, 4, 1));
		InvokeRepeating ("AI1ForLevel28", 0.5f, 6);
		InvokeRepeating ("AI2ForLevel28", 0.5f, 15);
	}

	private void StartAIOfLevel29 () {
		StartCoroutine (TowersAutoUpgrade (8, 2, null, null, 0, 4, 1));
		InvokeRepeating ("AI1ForLevel29", 0.5f, 7);
		InvokeRepeating ("AI2ForLevel29", 0.5f, 1);
	}

	private void StartAIOfLevel30 () {
		int targetTowerLevel = 2;
		int targetLevel = 1;
		List<FWUITowerType> upgradeType = new List<FWUITowerType> ();
		upgradeType.Add (FWUITowerType.AttackTower);
		upgradeType.Add (FWUITowerType.TechnologyTower);
		// Passes both AttackTower and TechnologyTower in the type list, with 2 and 1 as the first
		// two arguments.
		StartCoroutine (TowersAutoUpgrade (targetTowerLevel, targetLevel, upgradeType, null, 0, 4, 1));
		Invoke ("AI1ForLevel30", 0.5f);
		InvokeRepeating ("AI2ForLevel30", 12, 12);
		InvokeRepeating ("AI3ForLevel30", 0.5f, 15);
	}

	/// <summary>
	/// Sends troops from the Red tower with the most soldiers to the weakest neutral tower, or to
	/// the weakest Blue tower when no neutral one remains. It broadcasts directly instead of using
	/// the dispatch coroutine.
	/// </summary>
	private void AI1ForLevel3 () {
		if (null == pveManager || null == pveManager.GetTowersManager ()) {
			return;
		}
		List<GameObject> fromTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red);
		if (null == fromTowers || 0 == fromTowers.Count) {
			return;
		}
		GameObject fromTower = null;
		// Starting at -1 lets the first tower win even with zero soldiers. The strict comparison
		// means ties keep the earlier tower.
		int tempCount = -1;
		fromTowers.ForEach (delegate (GameObject tower) {
			TowerEntity ch = tower.GetComponent<TowerEntity> ();
			if (ch.towerInfo.soldierCount > tempCount) {
				tempCount = ch.towerInfo.soldierCount;
				fromTower = tower;
			}
		});
		if (null == fromTower) {
			return;
		}
		List<GameObject> toTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Colourless);
		// The fallback to Blue happens only when the neutral list is null or empty.
		if (null == toTowers || 0 == toTowers.Count) {
			toTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Blue);
		}
		if (null == toTowers || 0 == toTowers.Count) {
			return;
		}
		GameObject toTower = null;
		// A sentinel above any expected garrison. Only towers with fewer than 99999 soldiers can
		// be chosen.
		tempCount = 99999;
		toTowers.ForEach (delegate (GameObject tower) {
			TowerEntity ch = tower.GetComponent<TowerEntity> ();
			if (ch.towerInfo.soldierCount < tempCount) {
				tempCount = ch.towerInfo.soldierCount;
				toTower = tower;
			}
		});
		if (null == toTower) {
			return;
		}
		TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity> ();
		TowerEntity toCtrl = toTower.GetComponent<TowerEntity> ();
		List<FWUIDispatchInfo> infos = new List<FWUIDispatchInfo>();
		FWUIDispatchInfo info = new FWUIDispatchInfo();
		info.fromTowerId = fromCtrl.towerInfo.id;
		info.targetTowerId = toCtrl.towerInfo.id;
		info.armyFaction = fromCtrl.towerInfo.faction;
		info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
		// CreateArmyId returns -1 when no army can be created, and then this run sends nothing.
		if (-1 == info.armyId) {
			return;
		}
		// Sends half of the target's garrison, rounded down, but never more than the source has.
		// Target 25 and source 30 gives min(30, 12) = 12. A target with 0 or 1 soldiers gives a
		// count of 0.
		info.dispatchCount = Mathf.Min(fromCtrl.towerInfo.soldierCount, Mathf.FloorToInt(toCtrl.towerInfo.soldierCount * 0.5f));
		infos.Add(info);
		// Sent as a PVE dispatch with a one-entry list and no BasicTower.
		Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, (int)GAME_TYPE.PVE, infos, null);
	}

	/// <summary>
	/// Every 45 seconds a random Red tower sends half its soldiers to a random Blue tower. The
	/// integer Random.Range excludes its upper bound, so both indices are always valid.
	/// </summary>
	IEnumerator AI1ForLevel4 () {
		while (true) {
			// The manager checks sit inside the loop, so a missing manager only skips that round
			// and the loop keeps running.
			if (null != pveManager && null != pveManager.GetTowersManager ()) {
				List<GameObject> toTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Blue);
				List<GameObject> fromTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red);
				if (null != toTowers && 0 != toTowers.Count && null != fromTowers && 0 != fromTowers.Count) {
					int ranIndex = Random.Range (0, toTowers.Count);
					GameObject toTower = toTowers [ranIndex];
					if (null != toTower) {
						TowerEntity toCtrl = toTower.GetComponent<TowerEntity> ();
						if (null != toCtrl) {
							ranIndex = Random.Range (0, fromTowers.Count);
							GameObject fromTower = fromTowers[ranIndex];
							if (null != fromTower) {
								TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity> ();
								if (null != fromCtrl) {
									List<FWUIDispatchInfo> infos = new List<FWUIDispatchInfo>();
									FWUIDispatchInfo info = new FWUIDispatchInfo();
									info.fromTowerId = fromCtrl.towerInfo.id;
									info.targetTowerId = toCtrl.towerInfo.id;
									info.armyFaction = fromCtrl.towerInfo.faction;
									info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
									if (-1 == info.armyId) {
										// A failed army id skips this round; the loop waits
										// and tries again.
										yield return new WaitForSeconds (45);
										continue;
									}
									// Mathf.RoundToInt rounds .5 to the even integer: 5 soldiers
									// gives 2.5, so 2 are sent, while 7 gives 3.5, so 4 are sent.
									info.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
									infos.Add(info);
									Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, (int)GAME_TYPE.PVE, infos, null);
								}
							}
						}
					}
				}
			}
			yield return new WaitForSeconds (45);
		}
	}

	/// <summary>
	/// Fixed level 5 attack from tower 4 to tower 1. It fires only while tower 4 is Red and tower 1
	/// is Blue, and returns quietly when either tower or its TowerEntity is missing.
	/// </summary>
	private void AI1ForLevel5 () {
		if (null == pveManager || null == pveManager.GetTowersManager ()) {
			return;
		}
		GameObject fromTower = pveManager.GetTowersManager ().GetTowerById (4);
		if (null == fromTower) {
			return;
		}
		TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity> ();
		if (null == fromCtrl || FWUIFactionColor.Red != fromCtrl.towerInfo.faction) {
			return;
		}
		GameObject toTower = pveManager.GetTowersManager ().GetTowerById (1);
		if (null == toTower) {
			return;
		}
		TowerEntity toCtrl = toTower.GetComponent<TowerEntity> ();
		if (null == toCtrl || FWUIFactionColor.Blue != toCtrl.towerInfo.faction) {
			return;
		}
		List<FWUIDispatchInfo> infos = new List<FWUIDispatchInfo>();
		FWUIDispatchInfo info = new FWUIDispatchInfo();
		info.fromTowerId = fromCtrl.towerInfo.id;

		TowerEntity toctr = toTower.GetComponent<TowerEntity>();
		info.targetTowerId = toctr.towerInfo.id;
		info.armyFaction = fromCtrl.towerInfo.faction;
		info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
		if (-1 == info.armyId) {
			return;
		}
		// Sends the whole garrison of tower 4, leaving nothing behind.
		info.dispatchCount = fromCtrl.towerInfo.soldierCount;
		infos.Add(info);
		Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, (int)GAME_TYPE.PVE, infos, null);
	}
}
