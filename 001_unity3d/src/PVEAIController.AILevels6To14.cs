/// <summary>
/// PVE AI类.
/// </summary>

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class PVEAIController : MonoBehaviour {

	//公式化AI：城堡1
	private void AI1ForLevel6(){
		// Each of towers 2, 5 and 7 sends three quarters of its soldiers, rounded down, to tower
		// 4, and all three orders go out in a single broadcast. For example, 13 soldiers gives
		// FloorToInt(9.75) = 9. The owner of each tower is not checked; the army takes each
		// tower's current faction. All four towers must exist, or nothing happens.
		if(pveManager != null &&pveManager.GetTowersManager() != null){
			GameObject tower2 = pveManager.GetTowersManager().GetTowerById(2);
			GameObject tower4 = pveManager.GetTowersManager().GetTowerById(4);
			GameObject tower5 = pveManager.GetTowersManager().GetTowerById(5);
			GameObject tower7 = pveManager.GetTowersManager().GetTowerById(7);
			if(tower2 != null && tower4 != null && tower5 != null && tower7 != null){
				TowerEntity towerCtrl4 = tower4.GetComponent<TowerEntity>();
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				FWUIDispatchInfo info = new FWUIDispatchInfo ();
				TowerEntity towerCtrl2 = tower2.GetComponent<TowerEntity> ();
				info.fromTowerId = towerCtrl2.towerInfo.id;
				info.targetTowerId = towerCtrl4.towerInfo.id;
				info.armyFaction = towerCtrl2.towerInfo.faction;
				// If any of the three towers cannot create an army, the whole method returns and
				// nothing is sent, even for towers already added to the list.
				info.armyId = towerCtrl2.CreateArmyId (info.targetTowerId);
				if (info.armyId == -1) {
					return;
				}
				info.dispatchCount = Mathf.FloorToInt (towerCtrl2.towerInfo.soldierCount * 0.75f);
				dispatchList.Add (info);
				info = new FWUIDispatchInfo ();
				TowerEntity towerCtrl5 = tower5.GetComponent<TowerEntity> ();
				info.fromTowerId = towerCtrl5.towerInfo.id;
				info.targetTowerId = towerCtrl4.towerInfo.id;
				info.armyFaction = towerCtrl5.towerInfo.faction;
				info.armyId = towerCtrl5.CreateArmyId (info.targetTowerId);
				if (info.armyId == -1) {
					return;
				}
				info.dispatchCount = Mathf.FloorToInt (towerCtrl5.towerInfo.soldierCount * 0.75f);
				dispatchList.Add (info);
				info = new FWUIDispatchInfo ();
				TowerEntity towerCtrl7 = tower7.GetComponent<TowerEntity> ();
				info.fromTowerId = towerCtrl7.towerInfo.id;
				info.targetTowerId = towerCtrl4.towerInfo.id;
				info.armyFaction = towerCtrl7.towerInfo.faction;
				info.armyId = towerCtrl7.CreateArmyId (info.targetTowerId);
				if (info.armyId == -1) {
					return;
				}
				info.dispatchCount = Mathf.FloorToInt (towerCtrl7.towerInfo.soldierCount * 0.75f);
				dispatchList.Add (info);
				Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
			}
		}
	}
	
	//公式化AI：城堡2
	private void AI2ForLevel6(){
		if(pveManager != null && pveManager.GetTowersManager() != null){
			// The faction list is copied so that the sort below reorders only this local list.
			List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().
			                                    GetTowersforFaction(FWUIFactionColor.Red));
			if(redTowers.Count == 0){
				return;
			}
			// The integer overload of Random.Range excludes the upper bound, so this picks 2 or 3
			// attacking towers.
			int randomIndex = Random.Range(2,4);
			List<GameObject> fromTowers = new List<GameObject>();
			// With no more red towers than the picked count, every red tower attacks. Otherwise
			// the list is sorted from fewest to most soldiers, and the loop takes the last
			// randomIndex entries, which are the strongest ones. For example, with five towers and
			// randomIndex 3, it takes indices 4, 3 and 2.
			if(redTowers.Count <= randomIndex){
				fromTowers = redTowers;
			}else{
				redTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
					return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
				});
				for(int i = redTowers.Count - 1;i >= redTowers.Count - randomIndex; i --){
					fromTowers.Add(redTowers[i]);
				}
			}
			if(fromTowers.Count <= 0){
				return;
			}
			GameObject tower4 = pveManager.GetTowersManager().GetTowerById(4);
			GameObject toTower = null;
			// Tower 4 is the target while it is not red. Once it is missing or red, the target
			// becomes the blue tower with the fewest soldiers.
			if(tower4 == null || tower4.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red){
				List<GameObject> blueTowers = pveManager.GetTowersManager().
					GetTowersforFaction(FWUIFactionColor.Blue);
				if(blueTowers != null && blueTowers.Count > 0){
					// Because the comparison is strict, the first blue tower with the lowest count
					// wins a tie. A tower holding 99999 soldiers or more can never be picked.
					int tempCount = 99999;
					blueTowers.ForEach(delegate(GameObject tower) {
						TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
                        if (towerCtrl.towerInfo.soldierCount < tempCount)
						{
							tempCount = towerCtrl.towerInfo.soldierCount;
							toTower = tower;
					    }
					});
				}
			}else{
				toTower = tower4;
			}
			if(toTower != null){
				TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
				List<FWUIDispatchInfo> infos = new List<FWUIDispatchInfo>();
				fromTowers.ForEach(delegate(GameObject fromTower) {
					FWUIDispatchInfo info = new FWUIDispatchInfo();
					TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity>();
					info.fromTowerId = fromCtrl.towerInfo.id;
					info.targetTowerId = toCtrl.towerInfo.id;
					info.armyFaction = fromCtrl.towerInfo.faction;
					// Returning from the delegate skips only this tower; the other towers still
					// get orders. The broadcast below runs even if every tower was skipped.
					info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
					if(info.armyId == -1){
						return;
					}
					// Each attacker sends half its soldiers, rounded down. For example, 9 soldiers
					// gives FloorToInt(4.5) = 4.
					info.dispatchCount = Mathf.FloorToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
					infos.Add(info);
				});
				Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, infos, null);
			}
		}
	}

    /// <summary>
    /// This loop never ends and runs every aiTime seconds. On each pass it auto-upgrades towers.
    /// Once tower 1 reaches TowerLevel_4, it starts AI2ForLevel6, which then repeats every sendTime
    /// seconds with no initial delay.
    /// </summary>
    IEnumerator AI1ForLevel12(float aiTime, float sendTime) {
        while (true)
        {
            TowersAutoUpgrade();
            // The IsInvoking check keeps a second repeating schedule from stacking on top of one
            // that is already running. Once started, the schedule is never cancelled here.
            if (!IsInvoking("AI2ForLevel6"))
            {
                if (pveManager != null && pveManager.GetTowersManager() != null)
                {
                    GameObject tower = pveManager.GetTowersManager().GetTowerById(1);
                    if (tower != null)
                    {
                        TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
                        // Only the level of tower 1 is checked, not its faction.
                        if (towerCtrl.towerInfo.level == FWUITowerLevel.TowerLevel_4)
                        {
                            InvokeRepeating("AI2ForLevel6", 0.0f, sendTime);
                        }
                    }
                }
                
            }
            yield return new WaitForSeconds(aiTime);
        }
    }

	//公式化AI：城堡3
    private void AI2ForLevel12()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }
        GameObject toTower = null;
        // The target is the neutral (colourless) tower with the fewest soldiers. If there is none,
        // the target is the weakest blue tower.
        List<GameObject> colourTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
        if (colourTowers != null && colourTowers.Count != 0)
        {
            // A tower holding 9999 soldiers or more cannot become the target. On a tie, the first
            // tower in the list is kept.
            int tempCount = 9999;
            TowerEntity towerCtrl = null;
            colourTowers.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerEntity>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            });
        }
        if (toTower == null)
        {
            int tempCount = 9999;
            TowerEntity towerCtrl = null;
            List<GameObject> temp = new List<GameObject>(pveManager.GetTowersManager().
                                                        GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
            temp.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerEntity>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            });
        }
        if (toTower != null)
        {
            List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().
                                                              GetTowersforFaction(FWUIFactionColor.Red));
            if (redTowers.Count == 0)
            {
                return;
            }
            List<FWUIDispatchInfo> dispatchInfos = new List<FWUIDispatchInfo>();
            // One red tower, picked at random, is the only attacker.
            int index = Random.Range(0, redTowers.Count);
            GameObject fromTower = redTowers[index];
            TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
            FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
            dispatchInfo.fromTowerId = fromTowerCtrl.towerInfo.id;
            dispatchInfo.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
            // Mathf.RoundToInt rounds halves to the nearest even number. So 5 soldiers send 2 (2.5
            // rounds down), and 7 soldiers send 4 (3.5 rounds up).
            dispatchInfo.dispatchCount = Mathf.RoundToInt(fromTowerCtrl.towerInfo.soldierCount * 0.5f);
            dispatchInfo.armyId = fromTowerCtrl.CreateArmyId(dispatchInfo.targetTowerId);
            if (dispatchInfo.armyId == -1)
            {
                return;
            }
            dispatchInfo.armyFaction = fromTowerCtrl.towerInfo.faction;
            dispatchInfos.Add(dispatchInfo);
            // The order goes out only when the soldiers sent outnumber those in the target. For
            // example, sending 15 against 12 attacks, but sending 15 against 15 does not.
            int sendCount = 0;
            dispatchInfos.ForEach(delegate(FWUIDispatchInfo dInfo)
            {
                sendCount += dInfo.dispatchCount;
            });
            if (sendCount > toTower.GetComponent<TowerEntity>().towerInfo.soldierCount)
            {
                Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchInfos, null);
            }
        }
    }
	
	//自动AI1：红方占领一个随机块（1，2，3，4）,AI1在大概8s攻打一次
	IEnumerator AI1ForLevel7(){
		while(true){
			// The wait comes first, so the first attack happens 8 seconds after the coroutine
			// starts. After that there is an attack roughly every 8 seconds, and the loop never
			// ends.
			yield return new WaitForSeconds(8);
			if(pveManager != null && pveManager.GetTowersManager() != null){
				List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().
				                                    GetTowersforFaction(FWUIFactionColor.Red).ToArray());
				if(redTowers != null && redTowers.Count != 0){
					List<GameObject> towers = null;
					List<GameObject> colorLessTowers = pveManager.GetTowersManager().
					                                        GetTowersforFaction(FWUIFactionColor.Colourless);
					// Neutral towers take priority over blue ones. Among the chosen group, the
					// tower with the fewest soldiers becomes the target, as long as its count is
					// below 9999.
					if(colorLessTowers != null && colorLessTowers.Count != 0){
						towers = colorLessTowers;
					}else{
						towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
					}
					if(towers != null && towers.Count != 0){
						int tempCount = 9999;
						int toTowerId = 0;
						TowerEntity towerCtrl = null;
						GameObject toTower = null;
						towers.ForEach(delegate(GameObject tower) {
							towerCtrl = tower.GetComponent<TowerEntity>();
                            if (towerCtrl.towerInfo.soldierCount < tempCount)
							{
								tempCount = towerCtrl.towerInfo.soldierCount;
								toTowerId = towerCtrl.towerInfo.id;
								toTower = tower;
							}
						});
						List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
						// With one or two red towers, all of them attack. A delegate return skips
						// only the tower whose army could not be created.
						if(redTowers.Count <= 2)
						{
							redTowers.ForEach(delegate(GameObject tower) {
								FWUIDispatchInfo info = new FWUIDispatchInfo ();
								towerCtrl = tower.GetComponent<TowerEntity> ();
								info.fromTowerId = towerCtrl.towerInfo.id;
								info.targetTowerId = toTowerId;
								info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
								info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
								if (info.armyId == -1) {
									return;
								}
								info.armyFaction = towerCtrl.towerInfo.faction;
								dispatchList.Add (info);
							});
						}else{
							float distance1 = 0;
							float distance2 = 0;
							// With three or more red towers, they are ordered by squared distance
							// to the target. Using squared distance keeps the same order as true
							// distance without a square root. The two nearest towers attack.
							redTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
								distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
								distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
								return distance1.CompareTo(distance2);
							});
							for(int i = 0; i < 2; i ++)
							{
								FWUIDispatchInfo info = new FWUIDispatchInfo();
								GameObject tower = redTowers[i];
								towerCtrl = tower.GetComponent<TowerEntity> ();
								info.fromTowerId = towerCtrl.towerInfo.id;
								info.targetTowerId = toTowerId;
								info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
								info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
								if (info.armyId == -1) {
									// Clearing the list and leaving the loop skips this round's
									// attack only; the coroutine keeps running, unlike the delegate
									// return in the branch above which only skips one castle.
									dispatchList.Clear();
									break;
								}
								info.armyFaction = towerCtrl.towerInfo.faction;
								dispatchList.Add (info);
							}
						}
						
						// The broadcast happens only when the combined force is larger than the
						// target's garrison. For example, 8 + 6 = 14 against 13 attacks, but 14
						// against 14 does not. An emptied list sums to 0 and never attacks.
						int sendCount = 0;
						dispatchList.ForEach(delegate(FWUIDispatchInfo dispatchInfo){
							sendCount += dispatchInfo.dispatchCount;
						});
						if(sendCount > toTower.GetComponent<TowerEntity>().towerInfo.soldierCount){
							Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the weakest neutral tower as the target, or the weakest blue tower if no neutral
	/// towers remain. The strongest red tower attacks it, but only when three quarters of the
	/// attacker's soldiers exceed the target's soldiers.
	/// </summary>
	private void AI1ForLevel8(){
		if(pveManager == null || pveManager.GetTowersManager() == null){
			return;
		}
		
		List<GameObject> cTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
		if(cTowers == null){
			return;
		}
		if(cTowers.Count == 0){
			List<GameObject> blueTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
			if(blueTowers == null || blueTowers.Count == 0){
				return;
			}
			cTowers = blueTowers;
		}
		// The chosen list is copied before sorting, so only the copy is reordered.
		cTowers = new List<GameObject> (cTowers.ToArray ());
		TowerEntity towerCtrl1 = null;
		TowerEntity towerCtrl2 = null;
		// The sort is ascending by soldier count, so index 0 is the weakest candidate. The two
		// captured TowerEntity variables are only scratch values for the comparer.
		cTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
			towerCtrl1 = tower1.GetComponent<TowerEntity>();
			towerCtrl2 = tower2.GetComponent<TowerEntity>();
            return towerCtrl1.towerInfo.soldierCount.CompareTo(towerCtrl2.towerInfo.soldierCount);
        });
		GameObject toTower = cTowers[0];
		TowerEntity toTowerCtrl = toTower.GetComponent<TowerEntity>();
		
		
		List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
		if(redTowers == null || redTowers.Count == 0){
			return;
		}
		
		// The same ascending order applies here, so the last element is the red tower with the
		// most soldiers.
		redTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
			towerCtrl1 = tower1.GetComponent<TowerEntity>();
			towerCtrl2 = tower2.GetComponent<TowerEntity>();
            return towerCtrl1.towerInfo.soldierCount.CompareTo(towerCtrl2.towerInfo.soldierCount);
        });
		GameObject fromTower = redTowers[redTowers.Count - 1];
		TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
		
		// The check uses 75% of the attacker, but only half is actually sent. For example, an
		// attacker with 20 soldiers against a target with 14 passes, since 15 > 14, and then sends
		// RoundToInt(10) = 10.
		if(fromTowerCtrl.towerInfo.soldierCount * 0.75f > toTowerCtrl.towerInfo.soldierCount){
			
			List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
			FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
			dispatchInfo.fromTowerId = fromTowerCtrl.towerInfo.id;
			dispatchInfo.targetTowerId = toTowerCtrl.towerInfo.id;
			dispatchInfo.dispatchCount = Mathf.RoundToInt(fromTowerCtrl.towerInfo.soldierCount * 0.5f);
			dispatchInfo.armyId = fromTowerCtrl.CreateArmyId(dispatchInfo.targetTowerId);
			if (dispatchInfo.armyId == -1) {
				return;
			}
			dispatchInfo.armyFaction = fromTowerCtrl.towerInfo.faction;
			dispatchList.Add(dispatchInfo);
			
			Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
		}
	}
	
	//公式化AI：城堡1
	private void AI1ForLevel9(){
		// While tower 6 is not red, every red tower sends at most 8 soldiers to it. Once tower 6
		// turns red, the method does nothing.
		if(pveManager != null &&pveManager.GetTowersManager() != null){
			GameObject tower = pveManager.GetTowersManager().GetTowerById(6);
			if(tower != null){
				TowerEntity toCtrl = tower.GetComponent<TowerEntity>();
				if(toCtrl != null &&
				   toCtrl.towerInfo.faction != FWUIFactionColor.Red){
					List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
					if(redTowers != null && redTowers.Count != 0){
						List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
						redTowers.ForEach(delegate(GameObject tower2) {
							FWUIDispatchInfo info = new FWUIDispatchInfo ();
							TowerEntity fromCtrl = tower2.GetComponent<TowerEntity> ();
							info.fromTowerId = fromCtrl.towerInfo.id;
							info.targetTowerId = toCtrl.towerInfo.id;
                            // Towers holding fewer than 8 soldiers send all of them. For example,
                            // 5 soldiers send 5 and 12 soldiers send 8.
                            info.dispatchCount = fromCtrl.towerInfo.soldierCount < 8 ? fromCtrl.towerInfo.soldierCount : 8;
							info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
							// A failed army creation skips only that tower. The broadcast still
							// happens, possibly with an empty list.
							if(info.armyId == -1){
								return;
							}
							info.armyFaction = fromCtrl.towerInfo.faction;
							dispatchList.Add(info);
						});
						Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
					}
				}
			}
		}
	}

    /// <summary>
    /// This loop never ends. Every aiTime seconds it runs the delayed auto-upgrade. Once every red
    /// tower is at TowerLevel_4, it starts AI2ForLevel12 repeating every sendTime seconds, and
    /// never starts a second copy.
    /// </summary>
    IEnumerator AI1ForLevel11(float aiTime, float sendTime)
    {
        while (true)
        {
			TowersAutoUpgradeWithDelay();
            if (!IsInvoking("AI2ForLevel12"))
            {
                // allMax starts true and becomes false at the first red tower below TowerLevel_4.
                // If there are no red towers, the loop body never runs, and the schedule still
                // starts.
                bool allMax = true;
                if (pveManager != null && pveManager.GetTowersManager() != null)
                {
                    List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
                    TowerEntity towerCtrl = null;
                    foreach (GameObject tower in towers)
                    {
                        towerCtrl = tower.GetComponent<TowerEntity>();
                        if (towerCtrl.towerInfo.level != FWUITowerLevel.TowerLevel_4)
                        {
                            allMax = false;
                            break;
                        }
                    }
                    if (allMax)
                    {
                        InvokeRepeating("AI2ForLevel12", 0.0f, sendTime);
                    }
                }

            }
            yield return new WaitForSeconds(aiTime);
        }
    }

    #region AI For level 13
    private void AI1ForLevel13()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }
        // Neutral towers are the targets while at least two remain. With one or zero neutral
        // towers left, the list is replaced by the blue towers, even if that lone neutral tower is
        // still there.
        List<GameObject> availableTowers = new List<GameObject>(pveManager.GetTowersManager().
                                                                GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());
        if(availableTowers.Count < 2){
            availableTowers = new List<GameObject>(pveManager.GetTowersManager().
                                                                GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
        }
        
        if (availableTowers == null || availableTowers.Count == 0)
        {
            return;
        }
        availableTowers.Sort(delegate(GameObject tower1, GameObject tower2)
        {
            return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.
                                                                                       GetComponent<TowerEntity>().towerInfo.soldierCount);
        });
        // After the ascending sort, Random.Range(0, 2) returns 0 or 1. So the target is one of the
        // two weakest candidates, chosen at random. With a single candidate, it must be index 0.
        int index = 0;
        if (availableTowers.Count == 1)
        {
            index = 0;
        }
        else
        {
            index = Random.Range(0, 2);
        }

        GameObject toTower = availableTowers[index];
        TowerEntity toTowerCtrl = toTower.GetComponent<TowerEntity>();

        List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().
                                                          GetTowersforFaction(FWUIFactionColor.Red).ToArray());
        if (redTowers.Count == 0)
        {
            return;
        }
        List<FWUIDispatchInfo> dispatchInfos = new List<FWUIDispatchInfo>();
        // Up to two different red towers, chosen at random, attack together. Each sends half its
        // soldiers, rounded with Mathf.RoundToInt.
        index = Random.Range(0, redTowers.Count);
        GameObject fromTower = redTowers[index];
        TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
            FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
            dispatchInfo.fromTowerId = fromTowerCtrl.towerInfo.id;
            dispatchInfo.targetTowerId = toTowerCtrl.towerInfo.id;
            dispatchInfo.dispatchCount = Mathf.RoundToInt(fromTowerCtrl.towerInfo.soldierCount * 0.5f);
            dispatchInfo.armyId = fromTowerCtrl.CreateArmyId(dispatchInfo.targetTowerId);
            // If either army cannot be created, the whole attack is dropped, including the first
            // order already added.
            if (dispatchInfo.armyId == -1)
            {
                return;
            }
            dispatchInfo.armyFaction = fromTowerCtrl.towerInfo.faction;
            dispatchInfos.Add(dispatchInfo);
            // Removing the first attacker from the local copy ensures the second pick is a
            // different tower.
            redTowers.Remove(fromTower);
            if (redTowers.Count != 0)
            {
                index = Random.Range(0, redTowers.Count);
                fromTower = redTowers[index];
                fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
                dispatchInfo = new FWUIDispatchInfo();
                dispatchInfo.fromTowerId = fromTowerCtrl.towerInfo.id;
                dispatchInfo.targetTowerId = toTowerCtrl.towerInfo.id;
                dispatchInfo.dispatchCount = Mathf.RoundToInt(fromTowerCtrl.towerInfo.soldierCount * 0.5f);
                dispatchInfo.armyId = fromTowerCtrl.CreateArmyId(dispatchInfo.targetTowerId);
                if (dispatchInfo.armyId == -1)
                {
                    return;
                }
                dispatchInfo.armyFaction = fromTowerCtrl.towerInfo.faction;
                dispatchInfos.Add(dispatchInfo);
            }
        int sendCount = 0;
        dispatchInfos.ForEach(delegate(FWUIDispatchInfo dInfo)
        {
            sendCount += dInfo.dispatchCount;
        });
        // The attack goes out only if the combined force exceeds the target's soldiers. For
        // example, with 10 + 6 = 16 against a target of 15, it is sent.
        if (sendCount > toTower.GetComponent<TowerEntity>().towerInfo.soldierCount)
        {
            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchInfos, null);
        }

    }
    #endregion
    #region AI for level 13
    /// <summary>
    /// Sends reinforcements between red towers. It picks a red tower that is fighting and below a
    /// quarter of its maximum garrison. A different red tower, chosen at random, then sends it half
    /// its soldiers.
    /// </summary>
    private void AI2ForLevel13()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }
        List<GameObject> availableFromTowers = new List<GameObject>(pveManager.GetTowersManager().
                                                                    GetTowersforFaction(FWUIFactionColor.Red));
        // At least two red towers are needed, so that there can be both a sender and a different
        // receiver.
        if (availableFromTowers != null && availableFromTowers.Count > 1)
        {
            List<GameObject> availableFightTowers = new List<GameObject>();
            TowerEntity towerCtrl = null;
            foreach (GameObject tower in availableFromTowers)
            {
                towerCtrl = tower.GetComponent<TowerEntity>();
                // Fighting is tested as a bit flag, so other state bits may be set as well. The
                // threshold is below 25% of the maximum: with a maximum of 40, a tower qualifies
                // at 9 soldiers but not at 10.
                if ((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount < 0.25f * pveManager.GetMaxSoldierCount(towerCtrl.towerInfo))
                {
                    availableFightTowers.Add(tower);
                }
            }

            if (availableFightTowers.Count == 0)
            {
                return;
            }
            int toIndex = Random.Range(0, availableFightTowers.Count);
            GameObject toTower = availableFightTowers[toIndex];
            // Removing the receiver from the sender pool ensures a tower never reinforces itself.
            availableFromTowers.Remove(toTower);
            if (availableFromTowers.Count > 0)
            {
                int fromIndex = Random.Range(0, availableFromTowers.Count);
                GameObject fromTower = availableFromTowers[fromIndex];
                TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();

                List<FWUIDispatchInfo> dispatchInfos = new List<FWUIDispatchInfo>();
                FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
                dispatchInfo.fromTowerId = fromTowerCtrl.towerInfo.id;
                dispatchInfo.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                // No size check is made here; the order is sent whenever the army is created. Half
                // is rounded with Mathf.RoundToInt, which rounds halves to even numbers.
                dispatchInfo.dispatchCount = Mathf.RoundToInt(fromTowerCtrl.towerInfo.soldierCount * 0.5f);
                dispatchInfo.armyId = fromTowerCtrl.CreateArmyId(dispatchInfo.targetTowerId);
                if (dispatchInfo.armyId == -1)
                {
                    return;
                }
                dispatchInfo.armyFaction = fromTowerCtrl.towerInfo.faction;
                dispatchInfos.Add(dispatchInfo);
                Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchInfos, null);
            }
        }
    }
    #endregion
	
	/// <summary>
	/// This works like AI1ForLevel11, checking all red towers for TowerLevel_4 every aiTime
	/// seconds. The only difference is that it schedules AI2ForLevel14 to repeat every sendTime
	/// seconds.
	/// </summary>
	IEnumerator AI1ForLevel14(float aiTime, float sendTime)
    {
        while (true)
        {
			TowersAutoUpgradeWithDelay();
            if (!IsInvoking("AI2ForLevel14"))
            {
                bool allMax = true;
                if (pveManager != null && pveManager.GetTowersManager() != null)
                {
                    List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
                    TowerEntity towerCtrl = null;
                    foreach (GameObject tower in towers)
                    {
                        towerCtrl = tower.GetComponent<TowerEntity>();
                        if (towerCtrl.towerInfo.level != FWUITowerLevel.TowerLevel_4)
                        {
                            allMax = false;
                            break;
                        }
                    }
                    if (allMax)
                    {
                        InvokeRepeating("AI2ForLevel14", 0.0f, sendTime);
                    }
                }

            }
            yield return new WaitForSeconds(aiTime);
        }
    }
}
