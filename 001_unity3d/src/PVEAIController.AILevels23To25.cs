/*
 * These PVEAIController methods drive the Red side's moves on levels 23, 24 and 25, each one a
 * single decision. Every method reads towers through pveManager.GetTowersManager() and picks a
 * target tower plus one or more Red sender towers. For each sender it fills an FWUIDispatchInfo
 * with a soldier count that is a fixed share of that tower's garrison. It then sends the whole
 * list in one Messenger.Broadcast of FWEventType.TowerAction_Dispatch. No method here keeps state
 * between calls except the level 25 pair. There, AI1ForLevel25Left cancels its own repeating
 * invoke and starts AI1ForLevel25Right by string name, so renaming either method breaks that
 * handover.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class PVEAIController : MonoBehaviour
{
		#region New PVE AI

		/// <summary>
		/// Chooses one target along a fixed chain and then sends Red troops at it. If tower 8 is
		/// not Red it is the target. Otherwise tower 10 is the target if it is not Red, and then
		/// tower 7 if it is not Red. When all three are Red, the Blue or neutral tower with the
		/// fewest soldiers becomes the target.
		/// </summary>
		void AI2ForLevel23 ()
		{
				if (pveManager != null && pveManager.GetTowersManager () != null) {
						TowerEntity toCtrl;

						// If tower 8 is missing, nothing is dispatched. If it is not Red, toTower
						// keeps pointing at it, and the block after the chain attacks it.
						GameObject toTower = pveManager.GetTowersManager ().GetTowerById (8);
						if (toTower != null) {
								toCtrl = toTower.GetComponent<TowerEntity> ();
								if (toCtrl.towerInfo.faction == FWUIFactionColor.Red) {
										//tower8为红，判断tower10
										toTower = pveManager.GetTowersManager ().GetTowerById (10);
										// A missing tower 10 leaves toTower null, so the later
										// null check skips the attack.
										if (toTower != null) {
												toCtrl = toTower.GetComponent<TowerEntity> ();
												if (toCtrl.towerInfo.faction == FWUIFactionColor.Red) {
														//tower10为红，判断tower7
														toTower = pveManager.GetTowersManager ().GetTowerById (7);
														if (toTower != null) {
																toCtrl = toTower.GetComponent<TowerEntity> ();
																if (toCtrl.towerInfo.faction == FWUIFactionColor.Red) {
																		//tower7红，从蓝方和中立据点中选取兵力最小的攻击
																		List<GameObject> fromTowers = new List<GameObject> (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Blue));
																		fromTowers.AddRange (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Colourless));
																		if (fromTowers.Count != 0) {
																				// Ascending soldier order puts the weakest Blue or
																				// neutral tower at index 0. If neither side owns any
																				// tower, toTower stays as tower 7.
																				fromTowers.Sort (delegate(GameObject tower1, GameObject tower2) {
                                    return tower1.GetComponent<TowerEntity> ().towerInfo.soldierCount.CompareTo (tower2.GetComponent<TowerEntity> ().towerInfo.soldierCount);
																				});
																				toTower = fromTowers [0];
																		}
																}
														}
												}
										}
								}
								if (toTower != null) {
										toCtrl = toTower.GetComponent<TowerEntity> ();

										//攻击toTower
										List<GameObject> fromTowers = new List<GameObject> (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red));
										List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();
										// Two or fewer Red towers, including none, means every Red
										// tower sends. With none, the broadcast carries an empty
										// list.
										if (fromTowers.Count <= 2) {
												//所有红方据点派出七成兵力
												fromTowers.ForEach (delegate(GameObject tower) {
														FWUIDispatchInfo info = new FWUIDispatchInfo ();

														TowerEntity fromCtrl = tower.GetComponent<TowerEntity> ();
														
														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toCtrl.towerInfo.id;
														// Seventy percent rounded to the nearest int: a
														// garrison of 13 gives 9.1, so 9 soldiers leave.
														info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.7f);
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														// A return inside the ForEach delegate only skips
														// this tower. The other Red towers still get their
														// orders.
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
												});
										} else {
												//选择两个距离最近的红方据点派出兵力攻击！
												fromTowers.Sort (delegate(GameObject tower1, GameObject tower2) {
														float distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
														float distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;

														return distance1.CompareTo (distance2);
												});

												// This branch runs only with three or more Red
												// towers, so indexes 0 and 1 always exist.
												for (int i = 0; i < 2; i ++) {
														FWUIDispatchInfo info = new FWUIDispatchInfo ();

														GameObject fromTower = fromTowers [i];
														TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity> ();

														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toCtrl.towerInfo.id;
														info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.75f);
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														// Unlike the ForEach branch, this return leaves the
														// whole method. A failed army id on either of the
														// two nearest towers means nothing is broadcast.
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
												}
										}
										
										// All orders built above go out together in this single
										// broadcast.
										Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);
										
								}
						}
				}
				
		}

		/// <summary>
		/// Reinforces a Red tower that is under attack. The first Red tower whose state has the
		/// Fighting flag becomes the target and is removed from the senders. The rest send half
		/// their troops, or, if more than two remain, only the two nearest send 75%.
		/// </summary>
		void AI3ForLevel23 ()
		{
				if (pveManager != null && pveManager.GetTowersManager () != null) {
						List<GameObject> fromTowers = new List<GameObject> (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red));
						if (fromTowers.Count != 0) {
								GameObject toTower = null;
								foreach (GameObject tower in fromTowers) {
										TowerEntity ctrl = tower.GetComponent<TowerEntity> ();
										// state is a bit set, so the Fighting bit is tested with a
										// mask. Other flags on the same tower do not affect the
										// test.
										if ((ctrl.towerInfo.state & FWUITowerState.Fighting) != 0) {
												toTower = tower;
												// The list is changed during the foreach, but the
												// break right after ends the loop before the
												// enumerator moves again.
												fromTowers.Remove (tower);
												break;
										}
								}
								if (toTower != null) {
										List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();
										FWUIDispatchInfo info;
										// Zero remaining senders is allowed here. The broadcast
										// then goes out with an empty list.
										if (fromTowers.Count <= 2) {
												fromTowers.ForEach (delegate(GameObject tower) {
														info = new FWUIDispatchInfo ();
														
														TowerEntity fromCtrl = tower.GetComponent<TowerEntity> ();
														
														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toTower.GetComponent<TowerEntity> ().towerInfo.id;
														// Half the garrison, rounded: 7 soldiers give 3.5,
														// and RoundToInt returns the even value 4.
														info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.5f);
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
												});
										} else {
												fromTowers.Sort (delegate(GameObject tower1, GameObject tower2) {
														float distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
														float distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
														
														return distance1.CompareTo (distance2);
												});
												for (int i = 0; i < 2; i ++) {
														info = new FWUIDispatchInfo ();
														
														GameObject fromTower = fromTowers [i];
														TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity> ();

														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toTower.GetComponent<TowerEntity> ().towerInfo.id;
														info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.75f);
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														// This return exits the method, so a failed army id
														// on either nearest tower cancels the whole
														// reinforcement.
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
												}
										}
										Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);

								}
						}
				}
		}

		/// <summary>
		/// Runs only while tower 13 is Red. It sends 70% of tower 13's troops to the other Red
		/// tower with the fewest soldiers, so the weakest Red tower gets topped up.
		/// </summary>
		void AI4ForLevel23 ()
		{
				if (pveManager != null && pveManager.GetTowersManager () != null) {
						GameObject obsLower = pveManager.GetTowersManager ().GetTowerById (13);
						if (obsLower != null) {
								TowerEntity obsLowerCtrl = obsLower.GetComponent<TowerEntity> ();
								if (obsLowerCtrl.towerInfo.faction == FWUIFactionColor.Red) {
										
										List<GameObject> lavaTowers = new List<GameObject> (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red));
										// Tower 13 is removed from the candidates so it never
										// reinforces itself. If it was the only Red tower, nothing
										// happens.
										lavaTowers.Remove (obsLower);
										if (lavaTowers.Count > 0) {

												// Starts high so the first tower below it wins. A
												// tower holding 9999 or more is never picked. Ties
												// keep the earlier tower because the test is strict.
												int tempCount = 9999;
												GameObject toTower = null;
												TowerEntity toCtrl;
												lavaTowers.ForEach (delegate(GameObject tower) {
														toCtrl = tower.GetComponent<TowerEntity> ();
														if (toCtrl.towerInfo.soldierCount < tempCount) {
																toTower = tower;
																tempCount = toCtrl.towerInfo.soldierCount;
														}
												});
												if (toTower != null) {

														toCtrl = toTower.GetComponent<TowerEntity> ();

														List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();
														FWUIDispatchInfo info = new FWUIDispatchInfo ();

														info.fromTowerId = obsLowerCtrl.towerInfo.id;
														info.targetTowerId = toCtrl.towerInfo.id;
														// One order only, from tower 13: for example 20
														// soldiers there send 14.
														info.dispatchCount = Mathf.RoundToInt (obsLowerCtrl.towerInfo.soldierCount * 0.7f);
														info.armyId = obsLowerCtrl.CreateArmyId (info.targetTowerId);
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = obsLowerCtrl.towerInfo.faction;
														dispatchList.Add (info);
														
														Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);
												}
										}
								}
						}
				}
		}

		#endregion

		#region New PVE AI (For Level 24)

		/// <summary>
		/// Adds up the soldiers of whichever of towers 7, 8 and 9 are Red. Example: 7 Red with 10,
		/// 8 Blue, 9 Red with 15 gives 25. Tower 5 is attacked only if it is not Red and holds at
		/// most that total, say 20. In that case towers 7 and 9 send 10 and 15.
		/// </summary>
		void AI1ForLevel24 ()
		{
				//据点7，8，9中的红方据点合兵攻击非红方据点5
				if (pveManager != null && pveManager.GetTowersManager () != null) {
						GameObject tower7 = pveManager.GetTowersManager ().GetTowerById (7);
						GameObject tower8 = pveManager.GetTowersManager ().GetTowerById (8);
						GameObject tower9 = pveManager.GetTowersManager ().GetTowerById (9);
						// All three towers must exist. A single missing one cancels the check,
						// even if the others are Red.
						if (tower7 != null && tower8 != null && tower9 != null) {
								int fromCount = 0;

								List<TowerEntity> fromCtrls = new List<TowerEntity> ();
								
								TowerEntity ctrl7 = tower7.GetComponent<TowerEntity> ();
								TowerEntity ctrl8 = tower8.GetComponent<TowerEntity> ();
								TowerEntity ctrl9 = tower9.GetComponent<TowerEntity> ();
								if (ctrl7.towerInfo.faction == FWUIFactionColor.Red) {
										fromCount += ctrl7.towerInfo.soldierCount;
										fromCtrls.Add (ctrl7);
								}
								if (ctrl8.towerInfo.faction == FWUIFactionColor.Red) {
										fromCount += ctrl8.towerInfo.soldierCount;
										fromCtrls.Add (ctrl8);
								}
								if (ctrl9.towerInfo.faction == FWUIFactionColor.Red) {
										fromCount += ctrl9.towerInfo.soldierCount;
										fromCtrls.Add (ctrl9);
								}
								
								GameObject target = pveManager.GetTowersManager ().GetTowerById (5);
								if (target != null) {
										TowerEntity toCtrl = target.GetComponent<TowerEntity> ();
										// The test is less than or equal, so a tie in strength
										// still attacks.
										if (toCtrl.towerInfo.faction != FWUIFactionColor.Red && toCtrl.towerInfo.soldierCount <= fromCount) {
												List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();
												fromCtrls.ForEach (delegate(TowerEntity fromCtrl) {
														FWUIDispatchInfo info = new FWUIDispatchInfo ();
														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toCtrl.towerInfo.id;
														// Each sender empties its whole garrison rather than
														// a share.
														info.dispatchCount = fromCtrl.towerInfo.soldierCount;
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
												});
												Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);
										}
								}
						}
				}
		}

		/// <summary>
		/// Attacks a random Blue tower. With three or fewer Red towers all of them send 70%. With
		/// more, only the three strongest do.
		/// </summary>
		void AI2ForLevel24 ()
		{
				if (pveManager != null && pveManager.GetTowersManager () != null) {
						List<GameObject> toTowers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Blue);
						if (toTowers != null && toTowers.Count != 0) {
								// The int form of Random.Range excludes its maximum, so every
								// index from 0 to Count-1 can be drawn.
								GameObject toTower = toTowers [UnityEngine.Random.Range (0, toTowers.Count)];
								if (toTower != null) {

										List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();

										List<GameObject> fromTowers = new List<GameObject> (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red));
										if (fromTowers.Count <= 3) {
												fromTowers.ForEach (delegate(GameObject tower) {
														FWUIDispatchInfo info = new FWUIDispatchInfo ();
														
														TowerEntity fromCtrl = tower.GetComponent<TowerEntity> ();
														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toTower.GetComponent<TowerEntity> ().towerInfo.id;
														info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.7f);
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
														
												});
										} else {
												// Sorted ascending by soldiers, the strongest towers
												// sit at the end of the list.
												fromTowers.Sort (delegate(GameObject tower1, GameObject tower2) {
														return tower1.GetComponent<TowerEntity> ().towerInfo.soldierCount.CompareTo (tower2.GetComponent<TowerEntity> ().towerInfo.soldierCount);
												});
												// Walks the last three indexes downward. With 5 Red
												// towers it visits 4, 3 and 2. A failed army id
												// returns from the method, so no broadcast happens.
												for (int i = fromTowers.Count - 1; i >= fromTowers.Count - 3; i --) {
														FWUIDispatchInfo info = new FWUIDispatchInfo ();
														
														GameObject fromTower = fromTowers [i];
														TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity> ();
														
														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toTower.GetComponent<TowerEntity> ().towerInfo.id;
														info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.7f);
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
														
												}
										}
										
										Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);
								}
						}
				}
				
		}
		
		/// <summary>
		/// Same reinforcement rule as AI3ForLevel23. The first Red tower flagged Fighting becomes
		/// the target. Up to two others send half their troops, or the two nearest send 75% when
		/// more remain.
		/// </summary>
		void AI3ForLevel24 ()
		{
				if (pveManager != null && pveManager.GetTowersManager () != null) {
						List<GameObject> fromTowers = new List<GameObject> (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red));
						if (fromTowers.Count != 0) {
								GameObject toTower = null;
								foreach (GameObject tower in fromTowers) {
										TowerEntity ctrl = tower.GetComponent<TowerEntity> ();
										if ((ctrl.towerInfo.state & FWUITowerState.Fighting) != 0) {
												toTower = tower;
												// Safe only because break follows at once, so the
												// enumerator never advances over the changed list.
												fromTowers.Remove (tower);
												break;
										}
								}
								if (toTower != null) {
										List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();
										FWUIDispatchInfo info;
										if (fromTowers.Count <= 2) {
												fromTowers.ForEach (delegate(GameObject tower) {
														info = new FWUIDispatchInfo ();
														
														TowerEntity fromCtrl = tower.GetComponent<TowerEntity> ();
														
														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toTower.GetComponent<TowerEntity> ().towerInfo.id;
														info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.5f);
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
												});
										} else {
												fromTowers.Sort (delegate(GameObject tower1, GameObject tower2) {
														float distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
														float distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
														
														return distance1.CompareTo (distance2);
												});
												for (int i = 0; i < 2; i ++) {
														info = new FWUIDispatchInfo ();
														
														GameObject fromTower = fromTowers [i];
														TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity> ();
														
														info.fromTowerId = fromCtrl.towerInfo.id;
														info.targetTowerId = toTower.GetComponent<TowerEntity> ().towerInfo.id;
														info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.75f);
														info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
														if (info.armyId == -1) {
																return;
														}
														info.armyFaction = fromCtrl.towerInfo.faction;
														dispatchList.Add (info);
												}
										}
										Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);
										
								}
						}
				}
		}
		
		/// <summary>
		/// Moves troops between Red towers. The Red tower with the most soldiers sends 30% to one
		/// of the two Red towers nearest it, chosen at random.
		/// </summary>
		void AI4ForLevel24 ()
		{
				if (pveManager != null && pveManager.GetTowersManager () != null) {
						List<GameObject> fromTowers = new List<GameObject> (pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Red));
						// At least two Red outposts are required, so one remains after the
						// sender is taken out.
						if (fromTowers.Count >1) {
								// Starts at zero with a strict comparison. If every Red tower is
								// empty, no sender is found and nothing happens. Ties keep the
								// first tower in the list.
								int tempCount = 0;
								GameObject fromTower = null;
								TowerEntity fromCtrl;
								fromTowers.ForEach (delegate(GameObject tower) {
										fromCtrl = tower.GetComponent<TowerEntity> ();
										if (fromCtrl.towerInfo.soldierCount > tempCount) {
												fromTower = tower;
												tempCount = fromCtrl.towerInfo.soldierCount;
										}
								});
								if (fromTower != null) {
										fromCtrl = fromTower.GetComponent<TowerEntity> ();
										fromTowers.Remove (fromTower);

										// Distances are measured from the chosen sender, so index
										// 0 is its nearest Red neighbour.
										fromTowers.Sort (delegate(GameObject tower1, GameObject tower2) {
												float distance1 = (fromTower.transform.position - tower1.transform.position).sqrMagnitude;
												float distance2 = (fromTower.transform.position - tower2.transform.position).sqrMagnitude;
												
												return distance1.CompareTo (distance2);
										});

										// The int Range returns 0 or 1, which gives an even
										// choice between the two indexes when two remain.
										GameObject toTower = fromTowers[UnityEngine.Random.Range(0, Mathf.Min(2, fromTowers.Count))];
										if(toTower != null){

												TowerEntity toCtrl = toTower.GetComponent<TowerEntity> ();

												List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();
												FWUIDispatchInfo info = new FWUIDispatchInfo ();
												
												info.fromTowerId = fromCtrl.towerInfo.id;
												info.targetTowerId = toCtrl.towerInfo.id;
												// Thirty percent rounded: 25 soldiers send 7.5,
												// which RoundToInt makes 8.
												info.dispatchCount = Mathf.RoundToInt (fromCtrl.towerInfo.soldierCount * 0.3f);
												info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
												if (info.armyId == -1) {
														return;
												}
												info.armyFaction = fromCtrl.towerInfo.faction;
												dispatchList.Add (info);
												
												Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);
										}
								}
						}
				}
		}

		#endregion

		#region New PVE AI (For Level 25_Left)

		/// <summary>
		/// Left-wing attack for level 25. From towers 1, 8, 9, 12, 14 and 16 it takes the Red ones,
		/// picks up to four senders and aims them at one Blue tower. Once fewer than four of these
		/// towers are Red, it hands control to AI1ForLevel25Right.
		/// </summary>
		void AI1ForLevel25Left ()
		{
				if (pveManager == null || pveManager.GetTowersManager () == null) {
						return;
				}
				List<GameObject> towers = pveManager.GetTowersManager ().GetTowersByIds (new int[]{1,8,9,12,14,16});
				if (towers == null || towers.Count == 0) {
						return;
				}
				//clone
				towers = new List<GameObject> (towers.ToArray ());
				
				TowerEntity tempCtrl;
				// tempCtrl is one variable shared by this predicate and the dispatch delegate
				// further down. Each use assigns it before reading it.
				towers.RemoveAll (delegate(GameObject tower) {
						tempCtrl = tower.GetComponent<TowerEntity> ();
						return tempCtrl.towerInfo.faction != FWUIFactionColor.Red;
				});
				
				if (towers.Count < 4) {
						//红方据点不足，开始进攻右侧，左侧停止进攻
						CancelInvoke ("AI1ForLevel25Left");
						InvokeRepeating ("AI1ForLevel25Right",0,14);
						return;
				}
				
				int count2Attack = 4;
				List<GameObject> fromTowers = new List<GameObject> ();
				// Walks the Red towers from the last index to the first and adds senders until
				// four have been taken.
				for (int i = towers.Count; i > 0; i --) {
						float possibility = count2Attack + 0 / i;
						if (UnityEngine.Random.value <= possibility) {
								count2Attack --;

								fromTowers.Add (towers [i - 1]);
								
								if (count2Attack == 0) {
										break;	
								}
						}
				}
				
				// The Blue list is copied before Sort, so only the local list is reordered.
				towers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Blue);
				if (towers == null || towers.Count == 0) {
						return;
				}
				towers = new List<GameObject> (towers.ToArray ());
				
				//select one to attack
				TowerEntity towerCtrl1 = null;
				TowerEntity towerCtrl2 = null;
				float attackCoe1 = 0;
				float attackCoe2 = 0;
				float distanceTotal1 = 0;
				float distanceTotal2 = 0;
				// Scores each Blue tower as its soldiers plus 2% of its mean distance to the
				// senders, then sorts ascending. Example: 10 soldiers at a mean distance of 50
				// scores 10 + 1 = 11.
				towers.Sort (delegate(GameObject tower1, GameObject tower2) {
						towerCtrl1 = tower1.GetComponent<TowerEntity> ();
						towerCtrl2 = tower2.GetComponent<TowerEntity> ();
						distanceTotal1 = 0;
						distanceTotal2 = 0;
						fromTowers.ForEach (delegate(GameObject tower) {
								distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
								distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
						});
						attackCoe1 = towerCtrl1.towerInfo.soldierCount + (distanceTotal1 / fromTowers.Count * 0.02f);
						attackCoe2 = towerCtrl2.towerInfo.soldierCount + (distanceTotal2 / fromTowers.Count * 0.02f);
						return attackCoe1.CompareTo (attackCoe2);
				});
				// Picks the second-lowest score when there are at least two Blue towers, and the
				// only one otherwise.
				GameObject toTower = towers [towers.Count == 1 ? 0 : 1];
				if (toTower == null) {
						return;
				}
				TowerEntity toCtrl = toTower.GetComponent<TowerEntity> ();
				
				//begin attack
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();
				FWUIDispatchInfo info = null;
				fromTowers.ForEach (delegate(GameObject tower) {
						info = new FWUIDispatchInfo ();
						tempCtrl = tower.GetComponent<TowerEntity> ();
						info.fromTowerId = tempCtrl.towerInfo.id;
						info.targetTowerId = toCtrl.towerInfo.id;
						// Each sender commits 75%: 12 soldiers send 9.
						info.dispatchCount = Mathf.RoundToInt (tempCtrl.towerInfo.soldierCount * 0.75f);
						info.armyId = tempCtrl.CreateArmyId (info.targetTowerId);
						if (info.armyId == -1) {
								return;
						}
						info.armyFaction = tempCtrl.towerInfo.faction;
						dispatchList.Add (info);
				});
				
				Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);
		}
		
		/// <summary>
		/// Right-wing counterpart, using towers 5, 10, 11, 13, 15 and 17. It uses the same
		/// four-sender limit, the same target scoring and the same 75% share. It has no hand-off
		/// and keeps running on the 14-second repeat.
		/// </summary>
		void AI1ForLevel25Right ()
		{
				if (pveManager == null || pveManager.GetTowersManager () == null) {
						return;
				}
				List<GameObject> towers = pveManager.GetTowersManager ().GetTowersByIds (new int[]{5,10,11,13,15,17});
				if (towers == null || towers.Count == 0) {
						return;
				}
				//clone
				towers = new List<GameObject> (towers.ToArray ());
				
				towers.RemoveAll (delegate(GameObject tower) {
						TowerEntity ctrl = tower.GetComponent<TowerEntity> ();
						return ctrl.towerInfo.faction != FWUIFactionColor.Red;
				});
				
				List<GameObject> fromTowers;
				int count2Attack = 4;
				// With four or fewer Red towers, all of them send, and fromTowers is the same list
				// object as towers. The later reassignment of towers does not touch it.
				if (towers.Count <= count2Attack) {
						fromTowers = towers;
				} else {
						fromTowers = new List<GameObject> ();
						// Runs only with more than four Red towers. It walks from the end and
						// stops once four senders are collected.
						for (int i = towers.Count; i > 0; i --) {
								float possibility = count2Attack + 0 / i;
								if (UnityEngine.Random.value <= possibility) {
										count2Attack --;

										fromTowers.Add (towers [i - 1]);

										if (count2Attack == 0) {
												break;	
										}
								}
						}
				}
				
				towers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Blue);
				if (towers == null || towers.Count == 0) {
						return;
				}
				towers = new List<GameObject> (towers.ToArray ());
				
				//select one to attack
				TowerEntity towerCtrl1 = null;
				TowerEntity towerCtrl2 = null;
				float attackCoe1 = 0;
				float attackCoe2 = 0;
				float distanceTotal1 = 0;
				float distanceTotal2 = 0;
				// Uses the same score as the left routine: soldiers plus 2% of the mean distance
				// to the senders, lowest first.
				towers.Sort (delegate(GameObject tower1, GameObject tower2) {
						towerCtrl1 = tower1.GetComponent<TowerEntity> ();
						towerCtrl2 = tower2.GetComponent<TowerEntity> ();
						distanceTotal1 = 0;
						distanceTotal2 = 0;
						fromTowers.ForEach (delegate(GameObject tower) {
								distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
								distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
						});
						attackCoe1 = towerCtrl1.towerInfo.soldierCount + (distanceTotal1 / fromTowers.Count * 0.02f);
						attackCoe2 = towerCtrl2.towerInfo.soldierCount + (distanceTotal2 / fromTowers.Count * 0.02f);
						return attackCoe1.CompareTo (attackCoe2);
				});
				// Takes index 1, the second-lowest score, unless only one Blue tower exists.
				GameObject toTower = towers [towers.Count == 1 ? 0 : 1];
				if (toTower == null) {
						return;
				}
				TowerEntity toCtrl = toTower.GetComponent<TowerEntity> ();
				
				//begin attack
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo> ();
				FWUIDispatchInfo info = null;
				TowerEntity tempCtrl = null;
				fromTowers.ForEach (delegate(GameObject tower) {
						info = new FWUIDispatchInfo ();
						tempCtrl = tower.GetComponent<TowerEntity> ();
						info.fromTowerId = tempCtrl.towerInfo.id;
						info.targetTowerId = toCtrl.towerInfo.id;
						info.dispatchCount = Mathf.RoundToInt (tempCtrl.towerInfo.soldierCount * 0.75f);
						info.armyId = tempCtrl.CreateArmyId (info.targetTowerId);
						if (info.armyId == -1) {
								// A return here skips only this sender. The orders from the other
								// senders are still broadcast.
								return;
						}
						info.armyFaction = tempCtrl.towerInfo.faction;
						dispatchList.Add (info);
				});
				
				Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch,0,dispatchList,null);
		}
		#endregion
}
