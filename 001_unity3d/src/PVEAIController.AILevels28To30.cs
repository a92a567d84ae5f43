/*
 * Drives the red side's PVE opponent for levels 28 to 30 and upgrades red towers automatically.
 * Each level routine reads towers from the PVE manager's towers manager and picks a target tower.
 * It chooses by faction, soldier count, fixed tower id or summed squared distance. It then builds
 * one FWUIDispatchInfo per sending red tower, carrying a share or capped count of its soldiers and
 * an army id from CreateArmyId, and sends the whole list in a single TowerAction_Dispatch
 * broadcast. The upgrade code broadcasts TowerAction_Upgrade directly or starts delayed
 * SendTowerUpgrade coroutines, and uses the per-tower willUpgrade flag to keep a tower from being
 * queued twice.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public partial class PVEAIController : MonoBehaviour {


	/// <summary>
	/// 第28关AI
	/// </summary>
	private void AI1ForLevel28() {
		// Targets one blue tower and sends half the troops of up to three red towers at it.
		// Attack-type blue towers come first, and the weakest of them is chosen. If there are
		// none, a lone blue tower is taken; otherwise the weakest blue tower is picked with 60%
		// odds and the second weakest with 40%.
		if(pveManager != null && pveManager.GetTowersManager() != null) {
			// The list is copied, so the sorts below reorder only this local list and not the
			// manager's.
			List<GameObject> blueTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
			if(blueTowers.Count > 0) {
				List<TowerEntity> attackBlueTowers = new List<TowerEntity>();
				blueTowers.ForEach(tower=>{
					if(tower != null) {
						TowerEntity ctrl = tower.GetComponent<TowerEntity>();
						if(ctrl.towerInfo.type == FWUITowerType.AttackTower) {
							attackBlueTowers.Add(ctrl);
						}
					}
				});
				TowerEntity toCtrl = null;
				if(attackBlueTowers.Count > 0) {
					// Sorts ascending by soldier count, so index 0 is the weakest attack tower.
					attackBlueTowers.Sort(delegate(TowerEntity tower1, TowerEntity tower2) {
						return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
					});
					toCtrl = attackBlueTowers[0];
				} else {
					if(blueTowers.Count == 1) {
						if(blueTowers[0] != null) {
							toCtrl = blueTowers[0].GetComponent<TowerEntity>();
						}
					} else {
						blueTowers.Sort(delegate(GameObject tower1,GameObject tower2) {
							return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
						});
						// Range with integer arguments excludes the upper bound, so ra runs from 1
						// to 100 and values 1 to 60 give a 60% chance of the weakest tower.
						int ra = UnityEngine.Random.Range(1,101);
						if(ra <= 60) {
							if(blueTowers[0] != null) {
								toCtrl = blueTowers[0].GetComponent<TowerEntity>();
							}
						} else {
							// This branch has at least two blue towers, so index 1 is in range.
							if(blueTowers[1] != null) {
								toCtrl = blueTowers[1].GetComponent<TowerEntity>();
							}
						}
					}
				}
				if(toCtrl != null) {
					List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
					// With three or fewer red towers every one of them sends; otherwise only the
					// three with the most soldiers do.
					if(redTowers.Count <= 3) {
						redTowers.ForEach(delegate(GameObject tower) {
							FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
							TowerEntity fromCtrl = tower.GetComponent<TowerEntity>();
							dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
							dispatchInfo.targetTowerId = toCtrl.towerInfo.id;
							// Mathf.RoundToInt rounds halves to the even integer: 15 soldiers give
							// 7.5 and send 8, while 13 give 6.5 and send 6.
							dispatchInfo.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
							dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
							// A -1 army id skips only this tower, because return leaves the
							// lambda, not the method.
							if(dispatchInfo.armyId == -1) return;
							dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(dispatchInfo);
						});
					} else {
						redTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
							return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
						});
						// After the ascending sort the last three indices hold the strongest
						// towers; with 5 towers, i runs 4, 3, 2.
						for(int i = redTowers.Count - 1; i >= redTowers.Count - 3;i --) {
							FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
							TowerEntity fromCtrl = redTowers[i].GetComponent<TowerEntity>();
							dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
							dispatchInfo.targetTowerId = toCtrl.towerInfo.id;
							dispatchInfo.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
							dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
							// Here return sits inside a plain loop, so a -1 army id ends the whole
							// method and nothing is broadcast, including entries already added.
							if(dispatchInfo.armyId == -1) return;
							dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(dispatchInfo);
						}
					}
					// One broadcast carries the whole batch; with no red towers the list is empty
					// and is still sent.
					Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
				}
			}
		}
	}


	/// <summary>
	/// 第28关AI2
	/// </summary>
	private void AI2ForLevel28() {
		// Uses the red-owned towers among three fixed towers as senders, and each sends half its
		// soldiers to a rally tower. The rally tower is the red tower whose summed squared
		// distance to all blue towers is smallest.
		if(pveManager != null && pveManager.GetTowersManager() != null) {
			GameObject towerA = pveManager.GetTowersManager().GetTowerById(1);//城
			GameObject towerB = pveManager.GetTowersManager().GetTowerById(8);//兵站
			GameObject towerC = pveManager.GetTowersManager().GetTowerById(12);//工坊
			if(towerA != null && towerB != null && towerC != null) {
				List<TowerEntity> redTowers = new List<TowerEntity>();
				TowerEntity ctrlA = towerA.GetComponent<TowerEntity>();
				TowerEntity ctrlB = towerB.GetComponent<TowerEntity>();
				TowerEntity ctrlC = towerC.GetComponent<TowerEntity>();
				if(ctrlA != null && ctrlA.towerInfo.faction == FWUIFactionColor.Red) {
					redTowers.Add(ctrlA);
				}
				if(ctrlB != null && ctrlB.towerInfo.faction == FWUIFactionColor.Red) {
					redTowers.Add(ctrlB);
				}
				if(ctrlC != null && ctrlC.towerInfo.faction == FWUIFactionColor.Red) {
					redTowers.Add(ctrlC);
				}
				if(redTowers.Count > 0) {
					List<GameObject> redFactionTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
					// With a single red tower, that tower would be the only possible target, so
					// this guard skips the whole dispatch.
					if(redFactionTowers.Count > 1) {
						List<GameObject> blueTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
						GameObject toTower = null;
						// Starting at positive infinity ensures the first red tower is taken. The
						// <= below lets later towers win ties, so with no blue towers every sum is
						// 0 and the last red tower is picked.
						float temp = float.PositiveInfinity;
						redFactionTowers.ForEach(delegate(GameObject tower) {
							TowerEntity ctrl = tower.GetComponent<TowerEntity>();
							float distanceValue = 0;
							foreach(GameObject blueTower in blueTowers) {
								// Squared distances avoid square roots, and summing them favours
								// towers near the blue group as a whole: distances 3 and 4 score 9
								// + 16 = 25.
								distanceValue += (blueTower.transform.position - tower.transform.position).sqrMagnitude;
							}
							if(distanceValue <= temp) {
								toTower = tower;
								temp = distanceValue;
							}
						});
						if(toTower != null) {
							List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
							redTowers.ForEach(delegate(TowerEntity fromCtrl) {
								FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
								dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
								dispatchInfo.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
								dispatchInfo.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
								dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
								if(dispatchInfo.armyId == -1) return;
								dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
								dispatchList.Add(dispatchInfo);
							});
							Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Chooses targets like the level-28 fallback, without the attack-tower preference: the weakest
	/// blue tower with 60% odds, otherwise the second weakest. Up to three of the strongest red
	/// towers each send 75%.
	/// </summary>
	private void AI1ForLevel29() {
		if(pveManager != null && pveManager.GetTowersManager() != null) {
			List<GameObject> blueTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
			if(blueTowers.Count > 0) {
				GameObject toTower;
				blueTowers.Sort(delegate(GameObject tower1,GameObject tower2) {
					return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
				});
				if(blueTowers.Count == 1) {
					toTower = blueTowers[0];
				} else {
					int ra = UnityEngine.Random.Range(1,101);
					toTower = ra <= 60 ? blueTowers[0] : blueTowers[1];
				}
				if(toTower != null) {
					List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
					if(redTowers.Count <= 3) {
						redTowers.ForEach(delegate(GameObject tower) {
							FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
							TowerEntity fromCtrl = tower.GetComponent<TowerEntity>();
							dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
							dispatchInfo.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
							// With 0.75 and RoundToInt, 10 soldiers give 7.5, rounded to the even
							// 8, and 9 give 6.75, rounded to 7.
							dispatchInfo.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.75f);
							dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
							if(dispatchInfo.armyId == -1) return;
							dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(dispatchInfo);
						});
					} else {
						redTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
							return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
						});
						for(int i = redTowers.Count - 1; i >= redTowers.Count - 3;i --) {
							FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
							TowerEntity fromCtrl = redTowers[i].GetComponent<TowerEntity>();
							dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
							dispatchInfo.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
							dispatchInfo.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.75f);
							dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
							// Inside the loop a -1 army id returns from the method, so none of
							// this batch is broadcast.
							if(dispatchInfo.armyId == -1) return;
							dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(dispatchInfo);
						}
					}
					Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
				}
			}
		}
	}


	/// <summary>
	/// 第29关AI
	/// </summary>
	private void AI2ForLevel29() {
		// Reinforces the first red tower found in the Fighting state, using troops from the other
		// red towers.
		if(pveManager != null && pveManager.GetTowersManager() != null) {
			List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			if(redTowers.Count > 0) {
				GameObject toTower = null;
				foreach(GameObject tower in redTowers) {
					TowerEntity ctrl = tower.GetComponent<TowerEntity>();
					// Fighting is tested as a bit flag, so a tower that also carries other state
					// flags still matches.
					if((ctrl.towerInfo.state & FWUITowerState.Fighting) != 0) {
						toTower = tower;
						// Removing from the list being enumerated works only because break follows
						// at once; another MoveNext on the changed list would throw
						// InvalidOperationException. Removing the target keeps it out of the
						// senders.
						redTowers.Remove(tower);
						break;
					}
				}
				if(toTower != null) {
					FWUIDispatchInfo info;
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
					// If two or fewer red towers remain, all of them send half. With more, the two
					// nearest the target by squared distance send 75% each.
					if(redTowers.Count <= 2) {
						redTowers.ForEach(delegate(GameObject tower) {
							// The lambda and the loop share one info variable, but each pass
							// assigns a new object before filling it, so the list entries stay
							// distinct.
							info = new FWUIDispatchInfo();
							TowerEntity fromCtrl = tower.GetComponent<TowerEntity>();
							info.fromTowerId = fromCtrl.towerInfo.id;
							info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
							info.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
							info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
							if(info.armyId == -1) return;
							info.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(info);
						});
					} else {
						redTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
							float dis1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
							float dis2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
							return dis1.CompareTo(dis2);
						});
						// More than two towers remain in this branch, so indices 0 and 1 exist.
						for(int i = 0; i < 2;i ++) {
							info = new FWUIDispatchInfo();
							GameObject obj = redTowers[i];
							TowerEntity fromCtrl = obj.GetComponent<TowerEntity>();
							info.fromTowerId = fromCtrl.towerInfo.id;
							info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
							info.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.75f);
							info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
							if(info.armyId == -1) return;
							info.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(info);
						}
					}
					Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
				}
			}
		}
	}


	/// <summary>
	/// 第30关AI
	/// </summary>
	private void AI1ForLevel30() {
		// Runs only while all four fixed towers exist and have TowerEntity components. Each
		// red-owned source of two fixed pairs then sends: tower 1 to tower 2, and tower 10 to
		// tower 8.
		if(pveManager != null && pveManager.GetTowersManager() != null) {
			GameObject tower1 = pveManager.GetTowersManager().GetTowerById(1);//城
			GameObject tower2 = pveManager.GetTowersManager().GetTowerById(2);//矿场
			GameObject tower3 = pveManager.GetTowersManager().GetTowerById(8);//兵站
			GameObject tower4 = pveManager.GetTowersManager().GetTowerById(10);//机场
			if(tower1 != null && tower2 != null && tower3 != null && tower4 != null) {
				TowerEntity ctrl1 = tower1.GetComponent<TowerEntity>();
				TowerEntity ctrl2 = tower2.GetComponent<TowerEntity>();
				TowerEntity ctrl3 = tower3.GetComponent<TowerEntity>();
				TowerEntity ctrl4 = tower4.GetComponent<TowerEntity>();
				if(ctrl1 != null && ctrl2 != null && ctrl3 != null && ctrl4 != null) {
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
					if(ctrl1.towerInfo.faction == FWUIFactionColor.Red) {
						FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
						dispatchInfo.fromTowerId = ctrl1.towerInfo.id;
						dispatchInfo.targetTowerId = ctrl2.towerInfo.id;
						// Caps the army at 30: 45 soldiers send 30, while 12 send all 12.
						dispatchInfo.dispatchCount = Mathf.Min(ctrl1.towerInfo.soldierCount, 30);
						dispatchInfo.armyId = ctrl1.CreateArmyId(dispatchInfo.targetTowerId);
						if(dispatchInfo.armyId == -1) return;
						dispatchInfo.armyFaction = ctrl1.towerInfo.faction;
						dispatchList.Add(dispatchInfo);
					}
					if(ctrl4.towerInfo.faction == FWUIFactionColor.Red) {
						FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
						dispatchInfo.fromTowerId = ctrl4.towerInfo.id;
						dispatchInfo.targetTowerId = ctrl3.towerInfo.id;
						dispatchInfo.dispatchCount = Mathf.Min(ctrl4.towerInfo.soldierCount, 30);
						dispatchInfo.armyId = ctrl4.CreateArmyId(dispatchInfo.targetTowerId);
						// A -1 here returns before the broadcast, which also drops the first
						// pair's entry if it was already added.
						if(dispatchInfo.armyId == -1) return;
						dispatchInfo.armyFaction = ctrl4.towerInfo.faction;
						dispatchList.Add(dispatchInfo);
					}
					// The list is empty when neither source tower is red, and it is broadcast
					// anyway.
					Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
				}
			}
		}
	}


	/// <summary>
	/// 第30关AI2
	/// </summary>
	private void AI2ForLevel30() {
		// Picks one target from the ownership of towers 2 and 8, then sends 70% from up to two of
		// the strongest red towers.
		if(pveManager != null && pveManager.GetTowersManager() != null) {
			GameObject toTower = null;
			GameObject tower1 = pveManager.GetTowersManager().GetTowerById(2);//矿场
			GameObject tower2 = pveManager.GetTowersManager().GetTowerById(8);//兵站
			if(tower1 != null && tower2 != null) {
				TowerEntity ctrl1 = tower1.GetComponent<TowerEntity>();
				TowerEntity ctrl2 = tower2.GetComponent<TowerEntity>();
				if(ctrl1 != null && ctrl2 != null) {
					// If neither tower is red, one is picked at random; the integer Range(0,2)
					// returns 0 or 1, each half the time.
					if(ctrl1.towerInfo.faction != FWUIFactionColor.Red && ctrl2.towerInfo.faction != FWUIFactionColor.Red) {
						toTower = UnityEngine.Random.Range(0,2) == 0 ? tower1 : tower2;
					} else if(ctrl1.towerInfo.faction == FWUIFactionColor.Red && ctrl2.towerInfo.faction == FWUIFactionColor.Red) {
						GameObject tower3 = pveManager.GetTowersManager().GetTowerById(6);//兵工厂
						// If both are red, the target is tower 6 when it exists and is not red.
						// Otherwise it is the weakest colourless tower, falling back to blue
						// towers when no colourless tower is left.
						if(tower3 != null && tower3.GetComponent<TowerEntity>() != null && tower3.GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red) {
							toTower = tower3;
						} else {
							List<GameObject> lastTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
							if(lastTowers == null || lastTowers.Count == 0) {
								lastTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
							}
							if(lastTowers != null && lastTowers.Count > 0) {
								// Starting at 9999 with <= picks the tower with the fewest
								// soldiers, the later one on ties; a tower holding more than 9999
								// soldiers can never be chosen.
								int temp = 9999;
								lastTowers.ForEach(delegate(GameObject tower) {
									TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
									if(towerCtrl.towerInfo.soldierCount <= temp) {
										toTower = tower;
										temp = towerCtrl.towerInfo.soldierCount;
									}
								});
							}
						}
					} else {
						// Exactly one of the two is red here, so the other one becomes the target.
						toTower = ctrl1.towerInfo.faction == FWUIFactionColor.Red ? tower2 : tower1;
					}
				}
			}
			// toTower stays null when a fixed tower or component is missing, or when no fallback
			// tower is found, and then nothing is sent.
			if(toTower != null) {
				List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
				if(redTowers.Count > 0) {
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
					if(redTowers.Count <= 2) {
						redTowers.ForEach(delegate(GameObject tower) {
							TowerEntity fromCtrl = tower.GetComponent<TowerEntity>();
							FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
							dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
							dispatchInfo.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
							// With 0.7 and RoundToInt, 10 soldiers send 7, while 15 give 10.5 and
							// send the even 10.
							dispatchInfo.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.7f);
							dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
							if(dispatchInfo.armyId == -1) return;
							dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(dispatchInfo);
						});
					} else {
						redTowers.Sort(delegate(GameObject towerA,GameObject towerB) {
							return towerA.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(towerB.GetComponent<TowerEntity>().towerInfo.soldierCount);
						});
						// After the ascending sort, the last two indices are the two red towers
						// with the most soldiers.
						for(int i = redTowers.Count - 1; i >= redTowers.Count - 2;i --) {
							TowerEntity fromCtrl = redTowers[i].GetComponent<TowerEntity>();
							FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
							dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
							dispatchInfo.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
							dispatchInfo.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.7f);
							dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
							if(dispatchInfo.armyId == -1) return;
							dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(dispatchInfo);
						}
					}
					Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
				}
			}
		}
	}


	/// <summary>
	/// 第30关AI3
	/// </summary>
	private void AI3ForLevel30() {
		// When red owns towers 1 and 5, each sends half its soldiers to another red tower. That
		// tower is the one nearest the blue towers by summed squared distance.
		if(pveManager != null && pveManager.GetTowersManager() != null) {
			GameObject tower1 = pveManager.GetTowersManager().GetTowerById(1);//城
			GameObject tower2 = pveManager.GetTowersManager().GetTowerById(5);
			if(tower1 != null && tower2 != null) {
				List<GameObject> lastTowers = new List<GameObject>();
				if(tower1.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red) {
					lastTowers.Add(tower1);
				}
				if(tower2.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red) {
					lastTowers.Add(tower2);
				}
				if(lastTowers.Count > 0) {
					// The fixed towers are the only senders; removing them from this copied red
					// list keeps either one from being chosen as its own target.
					List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
					lastTowers.ForEach(tower=>{
						redTowers.Remove(tower);
					});
					if(lastTowers.Count > 0) {
						List<GameObject> blueTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
						if(blueTowers != null && blueTowers.Count > 0) {
							GameObject toTower = null;
							float temp = float.PositiveInfinity;
							// If red owns no tower besides the senders, redTowers is empty,
							// toTower stays null and nothing is sent.
							redTowers.ForEach(delegate(GameObject redTower) {
								float distanceValue = 0;
								foreach(GameObject blueTower in blueTowers) {
									distanceValue += (redTower.transform.position - blueTower.transform.position).sqrMagnitude;
								}
								// The <= lets later towers win ties, as in the level-28 rally
								// choice.
								if(distanceValue <= temp) {
									toTower = redTower;
									temp = distanceValue;
								}
							});
							if(toTower != null) {
								List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
								lastTowers.ForEach(delegate(GameObject tower) {
									TowerEntity fromCtrl = tower.GetComponent<TowerEntity>();
									FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
									dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
									dispatchInfo.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
									dispatchInfo.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
									dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
									if(dispatchInfo.armyId == -1) return;
									dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
									dispatchList.Add(dispatchInfo);
								});
								Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
							}
						}
					}
				}
			}
		}
	}





	/// <summary>
	/// AI升级建筑
	/// </summary>
	private void TowersAutoUpgrade() {

		// Broadcasts an upgrade to the next level for every red tower that meets all of these: not
		// flagged willUpgrade, not upgrading, allowed by the towers manager, and holding enough
		// soldiers for the cost.
		if(pveManager == null || pveManager.GetTowersManager() == null) return;
		List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
		if(redTowers != null && redTowers.Count > 0) {
			TowerEntity towerCtrl = null;
			int needCount = 0;
			redTowers.ForEach(tower => {
				towerCtrl = tower.GetComponent<TowerEntity>();
				// The cost is computed for every red tower, even those the checks below reject.
				needCount = pveManager.GetTowerUpgradeNeedSoldierCount(towerCtrl.towerInfo);
				if(!towerCtrl.willUpgrade && (towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0 && pveManager.GetTowersManager().CanUpgrade(tower) && needCount <= towerCtrl.towerInfo.soldierCount) {
					// The next level is the current enum value plus one, so FWUITowerLevel values
					// must be consecutive integers. Unlike the coroutine overload, this path does
					// not set willUpgrade.
					Messenger.Broadcast<int, FWUITowerLevel, BasicTower, TowerUpgradeAnimationState>(FWEventType.TowerAction_Upgrade, towerCtrl.towerInfo.id, (FWUITowerLevel)((int)towerCtrl.towerInfo.level + 1), null, TowerUpgradeAnimationState.PVE);
				}
			});
		}
	}


	/// <summary>
	/// AI升级建筑 带有延迟 可用在你升一个我升一个塔防关卡 可以随机排除不升级的建筑类型
	/// </summary>
	/// <param name="delay">Delay.</param>
	/// <param name="delayInterval">Delay interval.</param>
	/// <param name="lockedTypes">Locked types.</param>
	private IEnumerator TowersAutoUpgrade(int delay, int delayInterval = 0, List<FWUITowerType> lockedTypes = null, List<int> lockedTowerIds = null, int lockedTowersTime = 0, int maxLevel = 4,float soldierCountCondition = 1) {
		// The loop never ends by itself. Each pass rescans red towers and then waits one second,
		// plus lockedTowersTime on passes that hold back locked towers. It runs until stopped or
		// until its object is deactivated or destroyed.
		while(true) {
			if(pveManager != null && pveManager.GetTowersManager() != null) {
				List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
				if(redTowers != null && redTowers.Count > 0) {
					// This is a working copy, so removing locked types does not change the
					// manager's list.
					List<GameObject> towersToUpgrade = new List<GameObject>(redTowers);

					//排查掉兵站， 工场等类型
					foreach(GameObject tower in redTowers) {
						TowerEntity tempCtrl = tower.GetComponent<TowerEntity>();
						// A null lockedTypes excludes no type.
						if(lockedTypes != null && lockedTypes.Contains(tempCtrl.towerInfo.type)) {
							towersToUpgrade.Remove(tower);
						}
					}
					if(towersToUpgrade.Count > 0) {
						List<GameObject> lastTowers = new List<GameObject>();
						foreach(GameObject tower in towersToUpgrade) {
							TowerEntity tempCtrl = tower.GetComponent<TowerEntity>();
							// Towers in lockedTowerIds are held back only when lockedTowersTime is
							// positive; with 0 they are treated like any other tower.
							if(lockedTowerIds != null && lockedTowerIds.Contains(tempCtrl.towerInfo.id) && lockedTowersTime > 0) {
								lastTowers.Add(tower);
							} else {
								// soldierCountCondition scales the cost: a base cost of 20 with
								// 1.5 needs 30 soldiers, and with the default 1 it needs exactly
								// 20.
								int needCount = Mathf.RoundToInt(pveManager.GetTowerUpgradeNeedSoldierCount(tempCtrl.towerInfo) * soldierCountCondition);
								if(!tempCtrl.willUpgrade && (tempCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0 && pveManager.GetTowersManager().CanUpgrade(tower) && needCount <= tempCtrl.towerInfo.soldierCount) {
									// Integer Range excludes the max, so the +1 makes both ends
									// reachable: delay 5 with interval 2 gives 3 to 7. The result
									// is written back into delay, so each later pick is centred on
									// the previous one and the delay drifts over time.
									delay = UnityEngine.Random.Range(delay - delayInterval, delay + delayInterval + 1);
									StartCoroutine(SendTowerUpgrade(tempCtrl, tempCtrl.towerInfo.id, (FWUITowerLevel)((int)tempCtrl.towerInfo.level + 1), delay));
									// Set at once so later passes of this loop skip the tower
									// while the flag stays set.
									tempCtrl.willUpgrade = true;
								}
							}
						}
						if(lastTowers.Count > 0) {
							// The whole coroutine pauses here, so the other towers are not
							// rescanned during the lock time.
							yield return new WaitForSeconds(lockedTowersTime);
							// Clearing the list makes the lock one-shot: later passes handle these
							// towers in the normal branch.
							lockedTowerIds = null;
							foreach(GameObject tower in lastTowers) {
								TowerEntity tempCtrl = tower.GetComponent<TowerEntity>();
								int needCount = Mathf.RoundToInt(pveManager.GetTowerUpgradeNeedSoldierCount(tempCtrl.towerInfo) * soldierCountCondition);
								// Held-back towers are checked against maxLevel instead of the
								// towers manager's CanUpgrade; with maxLevel 4, a tower whose
								// level value is 3 may still be sent to 4.
								if(!tempCtrl.willUpgrade && (tempCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0 && (int)tempCtrl.towerInfo.level < maxLevel && needCount <= tempCtrl.towerInfo.soldierCount) {
									delay = UnityEngine.Random.Range(delay - delayInterval, delay + delayInterval + 1);
									StartCoroutine(SendTowerUpgrade(tempCtrl, tempCtrl.towerInfo.id, (FWUITowerLevel)((int)tempCtrl.towerInfo.level + 1), delay));
									tempCtrl.willUpgrade = true;
								}
							}
						}
					}
				}
			}
			// The one-second pause between scans keeps the loop from running every frame.
			yield return new WaitForSeconds(1);
		}
	}
}
