/*
 * Runs the computer-controlled side of PvE levels by scheduling timed routines that pick source
 * and target towers and request soldier dispatches. StartAI must be called first: it stores the
 * PVEManager in the shared field that every routine reads, then calls the level's start method by
 * name. Each start method schedules its routines with Invoke, InvokeRepeating or a coroutine. Each
 * routine reads towers by faction from the towers manager, chooses how many soldiers to send, and
 * broadcasts a list of FWUIDispatchInfo as a TowerAction_Dispatch event instead of moving armies
 * itself. The helpers at the end return random subsets, sorted lists and distance-ordered lists of
 * towers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class PVEAIController : MonoBehaviour {

	private PVEManager pveManager;

	public void StartAI(int levelId) {
		pveManager = GameObject.Find("PVEManager").GetComponent<PVEManager>();
		// A missing component only logs an error; the level's AI is still scheduled, and the Level
		// 2 and Level 17 routines check pveManager before acting.
		if (pveManager == null) {
			Logs.LogError("PVEManager cannot be null !");
		}
		// The level id picks the start method by name, e.g. levelId 17 calls StartAIOfLevel17 with
		// no delay.
		string strInvoke = "StartAIOfLevel" + levelId;
		Invoke(strInvoke, 0);
	}

	private void UpgradeTowerDelay(TowerEntity AItower, float delayTime) {
	}

	private void StartAIOfLevel1() {

	}

	#region 关卡2
	private void StartAIOfLevel2() {
		// The first run comes after 45 seconds, then every 45 seconds.
		InvokeRepeating("AI1ForLevel2", 45, 45);
	}

	/// <summary>
	/// Sends the red tower with the most soldiers against the weakest colourless tower, or the
	/// weakest blue tower when no colourless tower is left.
	/// </summary>
	private void AI1ForLevel2() {
		if (pveManager != null && pveManager.GetTowersManager() != null) {
			List<GameObject> list = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
			if (list != null && list.Count > 0) {
				GameObject fromTower = null;
				int tempCount = -1;
				list.ForEach((GameObject tower) =>{
					TowerEntity entity = tower.GetComponent<TowerEntity>();
					// Strict comparison keeps the first tower among ties; starting tempCount at -1
					// lets a tower with 0 soldiers still be chosen.
					if(entity.towerInfo.soldierCount > tempCount) {
						tempCount = entity.towerInfo.soldierCount;
						fromTower = tower;
					}
				});
	
				if (fromTower != null) {
					List<GameObject> nearTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
					if (nearTowers == null || nearTowers.Count == 0) {
						nearTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
					}
					if(nearTowers != null && nearTowers.Count != 0) {
						GameObject toTower = null;
						// The 99999 start means any tower with fewer soldiers replaces it, so the
						// first weakest tower wins.
						tempCount = 99999;
						nearTowers.ForEach((GameObject tower) =>{
							TowerEntity entity = tower.GetComponent<TowerEntity>();
							if(entity.towerInfo.soldierCount < tempCount) {
								tempCount = entity.towerInfo.soldierCount;
								toTower = tower;
							}
						});

						if (toTower != null) {
							TowerEntity originTower = fromTower.GetComponent<TowerEntity>();
							TowerEntity aimTower = toTower.GetComponent<TowerEntity>();
							List<FWUIDispatchInfo> dispatchInfos = new List<FWUIDispatchInfo>();
							FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
							dispatchInfo.fromTowerId = originTower.towerInfo.id;
							dispatchInfo.targetTowerId = aimTower.towerInfo.id;
							dispatchInfo.armyFaction = originTower.towerInfo.faction;
							dispatchInfo.armyId = originTower.CreateArmyId(dispatchInfo.targetTowerId);
							// If no army id can be made, nothing is broadcast this tick.
							if(dispatchInfo.armyId == -1) {
								return;
							}
							// Sends 1.25 times the target's soldiers, capped by what the source
							// holds: target 20 and source 30 send 25; target 40 and source 30 send
							// 30.
							dispatchInfo.dispatchCount = Mathf.Min(originTower.towerInfo.soldierCount, Mathf.FloorToInt(aimTower.towerInfo.soldierCount * 1.25f));
							dispatchInfos.Add(dispatchInfo);
							Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchInfos, null);
						}
					}
				}
	
			}
		}
	}
	#endregion

	#region 关卡3
	void StartAIOfLevel3() {
		InvokeRepeating("AI1ForLevel3", 45, 45);
	}
	#endregion

	#region 关卡4
	void StartAIOfLevel4 () {
	}
	#endregion

	#region 关卡15(AI自动升级)
	void StartAIOfLevel15 () {
	    StartCoroutine (AI1ForLevel4 ());
	}
	#endregion

	#region 关卡7和12
	/// <summary>
	/// AI1ForLevel6 runs once after 2 seconds, while AI2ForLevel6 starts at 2 seconds and repeats
	/// every 30.
	/// </summary>
	void StartAIOfLevel7() {
		// 自动升级
		List<int> lockedTowerIds = new List<int>();
		lockedTowerIds.Add((int)FWUITowerType.AttackTower);
		lockedTowerIds.Add((int)FWUITowerType.AttackTower);
		lockedTowerIds.Add((int)FWUITowerType.AttackTower);
		lockedTowerIds.Add((int)FWUITowerType.AttackTower);
		lockedTowerIds.Add((int)FWUITowerType.AttackTower);
		StartCoroutine(TowersAutoUpgrade(0, 0, null, lockedTowerIds, 99999, 4, 1f));

		Invoke("AI1ForLevel6", 2);
		InvokeRepeating("AI2ForLevel6", 2f, 30);
	}

	void StartAIOfLevel12 () {
		StartCoroutine(AI1ForLevel12(1, 8));
	}
	#endregion

	#region 关卡13 AI9
	void StartAIOfLevel13() {
		// The first run comes after 0.5 seconds, then every 45 seconds.
		InvokeRepeating ("AI1ForLevel9", 0.5f, 45f);
	}
	#endregion

	#region 关卡17
	
	/// <summary>
	/// The three routines share a 0.5 second start but repeat at 13, 18 and 1 seconds, so they act
	/// independently of each other.
	/// </summary>
	void StartAIOfLevel17() {
		InvokeRepeating ("AI1ForLevel17", 0.5f, 13f);
		InvokeRepeating ("AI2ForLevel17", 0.5f, 18f);
		InvokeRepeating ("AI3ForLevel17", 0.5f, 1f);
	}
	/// <summary>
	/// For each non-blue faction, sends its one or two strongest towers together against one target
	/// tower.
	/// </summary>
	void AI1ForLevel17() {

		if (pveManager != null && pveManager.GetTowersManager() != null) {
			// 获取当前塔Info的总数量数据
			int blueTowerSoldierCount = pveManager.GetTowersManager().GetFactionSoldierCount(FWUIFactionColor.Blue);
			// Both totals are read once before the loop, so each faction's choice uses the same
			// snapshot even after earlier factions dispatch.
			int towersTotalCount = pveManager.GetTowersManager().GetSoldierTotalCount();

			for (int i = 1; i <= 4; i++) {
				// Values 1 to 4 are cast to faction colours, and Blue is skipped.
				FWUIFactionColor colour = (FWUIFactionColor)i;
				if (colour != FWUIFactionColor.Blue) {
					// Copying gives a local list for the sort below; a null result becomes an
					// empty list.
					List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(colour) ?? new List<GameObject>());
					if (fromTowers.Count == 0) {
						continue;
					}
					// 选择一定数量的攻击建筑
					List<GameObject> towerCtrls = new List<GameObject>();
					// The integer Range excludes its upper bound, so outCount is 1 or 2.
					int outCount = UnityEngine.Random.Range(1, 3);
					if (fromTowers.Count <= outCount) {
						towerCtrls.AddRange(fromTowers);
					}
					else {
						fromTowers.Sort((tower1, tower2) =>{
							return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
						});
						// After the ascending sort this takes the last outCount towers, the
						// strongest: counts [5, 12, 30] with outCount 2 add 30, then 12.
						for (int towerCtrlIndex = fromTowers.Count - 1; towerCtrlIndex >= fromTowers.Count - outCount; towerCtrlIndex--) {
							towerCtrls.Add(fromTowers[towerCtrlIndex]);
						}
					}

					if(towerCtrls.Count == 0) {
						continue;
					}

					// 修改目标
					List<GameObject> toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless));
					// Without colourless towers, the target pool depends on Blue's share of all
					// soldiers. With 600 in total, Blue below 100 gives the other non-blue
					// factions; 100 up to 300 gives every other faction including Blue; 300 or
					// more gives Blue only.
					if (toTowers.Count == 0) {

						if (blueTowerSoldierCount < towersTotalCount / 6f) {
							for (int oherFactionColourIndex = 1; oherFactionColourIndex <= 4; oherFactionColourIndex++) {
								FWUIFactionColor oherFactionColour = (FWUIFactionColor)oherFactionColourIndex;
								if (oherFactionColour != FWUIFactionColor.Blue && oherFactionColour != colour) {
									toTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(oherFactionColour) ?? new List<GameObject>());
								}
							}
						}
						else if (blueTowerSoldierCount >= towersTotalCount / 6f && blueTowerSoldierCount < towersTotalCount / 2f) {
							for (int oherFactionColourIndex = 1; oherFactionColourIndex <= 4; oherFactionColourIndex++) {
								FWUIFactionColor oherFactionColour = (FWUIFactionColor)oherFactionColourIndex;
								if (oherFactionColour != colour) {
									toTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(oherFactionColour) ?? new List<GameObject>());
								}
							}
						}
						else {
							// 直接攻击蓝方
							toTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
						}
					}
					if (toTowers.Count == 0) {
						continue;
					}
					// Ascending by soldiers plus 0.02 times the attackers' mean distance, e.g. 40
					// soldiers at mean distance 500 give 50.
					toTowers.Sort ((tower1, tower2) => {
						TowerEntity entity1 = tower1.GetComponent<TowerEntity>();
						TowerEntity entity2 = tower2.GetComponent<TowerEntity>();
						float distanceTotal1 = 0, distanceTotal2 = 0;
						towerCtrls.ForEach(tower => {
							distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
							distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
						});
						float factor1 = entity1.towerInfo.soldierCount + distanceTotal1 / towerCtrls.Count * 0.02f;
						float factor2 = entity2.towerInfo.soldierCount + distanceTotal2 / towerCtrls.Count * 0.02f;
						return factor1.CompareTo(factor2);
					});
					// The last entry, the highest score, becomes the target.
					GameObject targetTower = toTowers[toTowers.Count - 1];
					TowerEntity toCtrl = targetTower.GetComponent<TowerEntity>();
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();

					towerCtrls.ForEach(tower => {
						FWUIDispatchInfo dispatchInfo = new FWUIDispatchInfo();
						TowerEntity fromCtrl = tower.GetComponent<TowerEntity>();

						dispatchInfo.fromTowerId = fromCtrl.towerInfo.id;
						dispatchInfo.targetTowerId = toCtrl.towerInfo.id;
						// Sends half the target's soldiers plus 20, capped by the attacker's own
						// count: a target of 50 asks for 45, and an attacker holding 30 sends 30.
						dispatchInfo.dispatchCount = Mathf.Min(Mathf.FloorToInt (toCtrl.towerInfo.soldierCount * 0.5f + 20),  fromCtrl.towerInfo.soldierCount);
						dispatchInfo.armyId = fromCtrl.CreateArmyId(dispatchInfo.targetTowerId);
						// This return leaves only the lambda, so the attacker is skipped and the
						// loop moves on to the next one.
						if(dispatchInfo.armyId == -1) {
							return;
						}
						dispatchInfo.armyFaction = fromCtrl.towerInfo.faction;
						dispatchList.Add(dispatchInfo);
					});
					// The list is broadcast even if every attacker was skipped.
					Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
				}
			}
		}
	}

	/// <summary>
	/// Moves 30% of the strongest red tower's soldiers to the weakest red tower, e.g. 47 soldiers
	/// send 14.
	/// </summary>
	void AI2ForLevel17() {
		if (pveManager != null && pveManager.GetTowersManager() != null) {
			// 获取敌方建筑
			List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
			if (towers == null || towers.Count == 0) {
				return;
			}
			int minCount = 99999;
			int maxCount = -1;
			GameObject toTower = null;
			GameObject fromTower = null;
			towers.ForEach(tower => {
				TowerEntity ctrl = tower.GetComponent<TowerEntity>();
				// Both comparisons allow equality, so the last tower among ties wins each role;
				// when every count is equal both roles fall to the same tower and nothing is sent.
				if (ctrl.towerInfo.soldierCount >= maxCount) {
					fromTower = tower;
					maxCount = ctrl.towerInfo.soldierCount;
				}
				if(ctrl.towerInfo.soldierCount <= minCount) {
					toTower = tower;
					minCount = ctrl.towerInfo.soldierCount;
				}
			});
			if (fromTower != null && toTower != null && fromTower != toTower) {
				TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity>();
				TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();

				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				FWUIDispatchInfo info = new FWUIDispatchInfo();
				info.fromTowerId = fromCtrl.towerInfo.id;
				info.targetTowerId = toCtrl.towerInfo.id;
				info.dispatchCount = Mathf.FloorToInt(fromCtrl.towerInfo.soldierCount * 0.3f);
				info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
				if(info.armyId == -1) {
					return;
				}
				info.armyFaction = fromCtrl.towerInfo.faction;
				dispatchList.Add(info);
				Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
			}
		}
	}

	/// <summary>
	/// Every second, sends nearby red towers to reinforce the first red tower marked as fighting.
	/// </summary>
	void AI3ForLevel17() {
		if (pveManager != null && pveManager.GetTowersManager() != null) {
			// 获取敌方建筑
			List<GameObject> towers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			if (towers == null || towers.Count == 0) {
				return;
			}

			// 挑选被攻击对象
			GameObject toTower = null;
			foreach (GameObject item in towers) {
				TowerEntity entity = item.GetComponent<TowerEntity>();
				// State is a bit mask; any set Fighting bit selects the tower.
				if ((entity.towerInfo.state & FWUITowerState.Fighting) != 0) {
					toTower = item;
					// Breaking right after Remove leaves the foreach before the changed list is
					// stepped again, which would otherwise throw.
					towers.Remove(item);
					break;
				}
			}

			if (toTower != null) {
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();

				// 1-2
				if (towers.Count <= 2) {
					// With at most two other red towers, each sends half its soldiers; RoundToInt
					// rounds halves to the even integer, so 5 soldiers send 2 and 7 send 4.
					towers.ForEach(tower => {
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						TowerEntity fromCtrl = tower.GetComponent<TowerEntity>();
						info.fromTowerId = fromCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
						info.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
						info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1) {
							// This return leaves only the lambda, skipping just this tower.
							return;
						}
						info.armyFaction = fromCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else {
					// 排序满足一定的距离
					towers.Sort((tower1, tower2) => {
						// Squared distances give the same order without square roots.
						float distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						float distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					// Only the two nearest towers reinforce, each sending 75% of its soldiers.
					for (int towerIndex = 0; towerIndex < 2; towerIndex++) {
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject tower = towers[towerIndex];
						TowerEntity fromCtrl = tower.GetComponent<TowerEntity>();
						info.fromTowerId = fromCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
						info.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.75f);
						info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1) {
							// This return is in a plain loop, so it leaves the method and nothing
							// is broadcast this tick.
							return;
						}
						info.armyFaction = fromCtrl.towerInfo.faction;
						dispatchList.Add(info);
					}
				}

				Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
			}
		}
	}
	#endregion

	#region 关卡6 升级 派兵
	void StartAIOfLevel6() {
		StartCoroutine (General_TowerDisPatchArmyToAnthor (1, 2, 10, 5));
		StartCoroutine (General_TowerDisPatchArmyToAnthor (1, 6, 10, 10));
		// 兵力最多的红色建筑，派兵进攻随机一个蓝色建筑
		InvokeRepeating ("Level_11_AIAttackRepeate", 30f, 13f);

		Invoke("Level_11AIAutoUpgrade", 0);

	}

	void Level_11AIAutoUpgrade() {
		StartCoroutine(TowersAutoUpgrade(0, 0, null, null, 0, 4, 1.5f));
	}

	/// <summary>
	/// Sends soldiers from the red tower with the most soldiers against a random blue tower.
	/// </summary>
	void Level_11_AIAttackRepeate () {
		List<GameObject> redTowers = General_GetSortedTowers ((a, b) => {
			return b.GetComponent<TowerEntity> ().towerInfo.soldierCount.CompareTo (a.GetComponent<TowerEntity> ().towerInfo.soldierCount);
		 }, FWUIFactionColor.Red);
		// -1 marks no red tower; the check below also needs the id to be above 0.
		int redTowerId = redTowers.Count > 0 ? redTowers [0].GetComponent<TowerEntity> ().towerInfo.id : -1;

		// 出兵目标
		List<GameObject> towers = pveManager.GetTowersManager ().GetTowersforFaction (FWUIFactionColor.Blue);
		if (towers.Count > 0 && redTowerId > 0) {
			// The integer Range excludes its upper bound, so any index of the blue list can come
			// up.
			TowerEntity aimTower = towers [UnityEngine.Random.Range (0, towers.Count)].GetComponent<TowerEntity>();
			StartCoroutine (General_TowerDisPatchArmyToAnthor (redTowerId, aimTower.towerInfo.id, 1f, true, 0));
		}
	}

	#endregion


	#region 常用API
	/// <summary>
	/// 根据标准从列表中随机N个建筑
	/// </summary>
	/// <returns>The random count towers from list.</returns>
	/// <param name="list">List.</param>
	/// <param name="count">Count.</param>
	private List<GameObject> General_GetRandomCountTowersFromList(List<GameObject> list, int count) {
		// 当请求数量大于已有数量，直接返回原始值
		if (count > list.Count) {
			// Asking for more towers than the list holds returns every tower in random order.
			count = list.Count;
		}
		
		// 临时数组
		List<GameObject> tempList = new List<GameObject>(list);
		List<GameObject> outputList = new List<GameObject>();

		// Each pick is removed from the working copy, so no tower appears twice: picking 2 of [A,
		// B, C] might take B, then C from [A, C].
		for (int index = 0; index < count; index++) {
			int randomPos = UnityEngine.Random.Range(0, tempList.Count);
			outputList.Add(tempList[randomPos]);
			tempList.RemoveAt(randomPos);
		}
		return outputList;
	}

	/// <summary>
	/// 根据标准获取排好序的塔
	/// </summary>
	/// <returns>The sorted towers.</returns>
	/// <param name="comparasion">Comparasion.</param>
	/// <param name="colors">Colors.</param>
	private List<GameObject> General_GetSortedTowers(Comparison<GameObject> comparasion, params FWUIFactionColor[] colors) {
		List<GameObject> retList = new List<GameObject>();
		// Lists are joined in the order the colours are given; without a comparer, or with no
		// towers, that order is kept.
		colors.Select(item=>new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(item))).ToList().ForEach(item=>{retList.AddRange(item);});
		if (retList.Count > 0 && comparasion != null) {
			retList.Sort(comparasion);
		}
		return retList;
	}

	/// <summary>
	/// 获取指定建筑的位置最近的指定阵营的建筑列表，如果比较委托为空则不进行排序
	/// </summary>
	/// <returns>The tower near towers.</returns>
	/// <param name="tower">Tower.</param>
	/// <param name="comparasion">Comparasion.</param>
	/// <param name="toColors">目标阵营颜色.</param>
	private List<GameObject> General_GetTowerNearTowers(GameObject tower, Comparison<float> comparasion, params FWUIFactionColor[] toColors) {
		// Distances are keys that map back to towers, so sorting the distances orders the towers.
		Dictionary<float, GameObject> dic = new Dictionary<float, GameObject>();
		List<GameObject> towers = new List<GameObject>();
		List<float> distances = new List<float>();

		foreach (FWUIFactionColor color in toColors) {
			towers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(color));
		}
		foreach (GameObject obj in towers) {
			// The reference tower is left out of its own result even if it belongs to a target
			// faction.
			if (obj == tower) {
				continue;
			}
			float distance = Vector3.Distance(obj.transform.position, tower.transform.position);
			if (dic.ContainsKey(distance)) {
				// A repeated distance gets one random offset of up to 0.5 so it can still be
				// stored.
				distance += UnityEngine.Random.Range(0f, 0.5f);
			}
			dic.Add(distance, obj);
			distances.Add(distance);
		}
		if (comparasion != null) {
			distances.Sort(comparasion);
		}
		// Without a comparer the towers stay in faction order, then in the order the manager
		// returns them.
		return distances.Where(item=>dic.ContainsKey(item)).Select(item => { return dic[item]; }).ToList();
	}

	/// <summary>
	/// 获取指定阵营中距离目标阵营建筑总距离排序的建筑列表，如果比较委托为空则不进行排序
	/// </summary>
	/// <returns>The nearest from color to color.</returns>
	/// <param name="fromColor">From color.</param>
	/// <param name="comparasion">Comparasion.</param>
	/// <param name="toColors">目标阵营颜色.</param>
	private List<GameObject> General_GetNearestFromColorToColor(FWUIFactionColor fromColor, Comparison<float> comparasion, params FWUIFactionColor[] toColors) {
		List<GameObject> ctrlTowers = pveManager.GetTowersManager().GetTowersforFaction(fromColor);
		List<GameObject> targetTowers = new List<GameObject>();
		
		foreach (FWUIFactionColor color in toColors) {
			targetTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(color));
		}


		// Key example: a tower 3 and 4 units from two target towers gets key 7, so ascending order
		// lists the closest towers first.
		Dictionary<float, GameObject> dic = new Dictionary<float, GameObject>();
		List<float> distances = new List<float>();
		foreach (GameObject ctrlTower in ctrlTowers) {
			// Each tower's key is the sum of its distances to every target tower. With no targets
			// every sum is 0, so each later tower is nudged past the keys already stored.
			float distance = targetTowers.Sum(tower=>Vector3.Distance(ctrlTower.transform.position, tower.transform.position));
			// The key is nudged by 0.01 repeatedly until it is unique.
			while (dic.ContainsKey(distance)) {
				distance += 0.01f;
			}
			dic.Add(distance, ctrlTower);
			distances.Add(distance);
		}
		if (comparasion != null) {
			distances.Sort(comparasion);
		}
		// Each sorted key is mapped back to its tower through the dictionary.
		return distances.Where(item=>dic.ContainsKey(item)).Select(item => { return dic[item]; }).ToList();
	}


	#endregion
}
