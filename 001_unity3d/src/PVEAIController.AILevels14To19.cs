/*
 * Chooses attack, reinforcement and upgrade moves for the AI on levels 14 to 19, mostly for the
 * red faction. Each routine reads towers from pveManager's tower manager and picks sources and a
 * target by soldier counts, distances and tower state. It then fills FWUIDispatchInfo records and
 * publishes them as one TowerAction_Dispatch message through Messenger. Every dispatch needs an
 * army id from TowerEntity.CreateArmyId for its source and target pair, and an INVALID_ID result
 * drops that dispatch. AI3ForLevel15 instead starts SendTowerUpgrade coroutines, and the two
 * IEnumerator routines wait a given number of seconds before reading the board.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class PVEAIController:MonoBehaviour
{
	//指定等级的ai
	private void AI2ForLevel14()
	{
		// Level 14 attack: the target is the weakest production tower not owned by red, or else
		// the weakest neutral or blue tower of any type. Two or three red towers each offer half
		// their soldiers, and the order goes out only when the total beats the target's garrison.
		if(pveManager == null || pveManager.GetTowersManager() == null)
		{
			return;
		}
		GameObject toTower = null;
		List<GameObject> list = pveManager.GetTowersManager().GetTowersForType(FWUITowerType.ProducationTower);
		// tempCount starts at INVALID_ID but is reset to 9999 before either search, so only the
		// 9999 sentinel matters, and a tower holding 9999 or more soldiers is never picked.
		int tempCount = FWUIDefine.INVALID_ID;
		//从非红色的生产塔中选择兵最少的
		if(null != list && list.Count > 0)
		{
			tempCount = 9999;
			TowerEntity towerCtrl = null;
			list.ForEach(delegate(GameObject tower)
			{
				towerCtrl = tower.GetComponent<TowerEntity>();
				// Red towers are skipped so red never targets its own tower; the strict comparison
				// keeps the first of equally weak towers.
				if(towerCtrl.towerInfo.faction != FWUIFactionColor.Red && towerCtrl.towerInfo.soldierCount < tempCount)
				{
					tempCount = towerCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		
		//如果场上没有蓝色生产的塔可以攻击，则选择中立塔和蓝色塔中兵最少的去攻击
		if(null == toTower)
		{
			tempCount = 9999;
			TowerEntity towerCtrl = null;
			// Neutral towers come first in the combined list, so on a tie a neutral tower wins
			// over a blue one.
			List<GameObject> tempTowerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());
			tempTowerList.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
			tempTowerList.ForEach(delegate(GameObject tower)
			{
				towerCtrl = tower.GetComponent<TowerEntity>();
				if(towerCtrl.towerInfo.soldierCount < tempCount)
				{
					tempCount = towerCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		
		//从红塔中随机选出2-3个塔向该塔出兵
		if(null != toTower)
		{
			// Works on a copy, so the Remove calls below leave the manager's list unchanged.
			List<GameObject> towerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			if(towerList.Count == 0)
			{
				return;
			}
			
			List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
			FWUIDispatchInfo info;
			// Random.Range with int arguments excludes the upper bound, so fromCount is 2 or 3.
			int fromCount = UnityEngine.Random.Range(2, 4);
			// When red has no more towers than fromCount, every red tower sends.
			if(towerList.Count <= fromCount)
			{
				towerList.ForEach(delegate(GameObject tower)
				{
					info = new FWUIDispatchInfo();
					TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
					info.fromTowerId = towerCtrl.towerInfo.id;
					info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
					// RoundToInt rounds halves to the even integer: 7 soldiers give 3.5 and send
					// 4, 5 soldiers give 2.5 and send 2.
					info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
					//每个塔只能对一个目标塔发起一定数量的兵种进攻
					info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
					// Inside ForEach, return leaves only this delegate call, so a tower that gets
					// no army id is skipped and the remaining towers still dispatch.
					if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
					{
						return;
					}
					info.armyFaction = towerCtrl.towerInfo.faction;
					dispatchList.Add(info);
				});
			}
			else
			{
				int index;
				GameObject fromTower = null;
				TowerEntity tempCtrl = null;
				for(int i = 0; i < fromCount; ++i)
				{
					// Picking from a list that shrinks after each pick means no tower is chosen
					// twice; towerList.Count exceeds fromCount here, so it never runs empty.
					index = UnityEngine.Random.Range(0, towerList.Count);
					info = new FWUIDispatchInfo();
					fromTower = towerList[index];
					tempCtrl = fromTower.GetComponent<TowerEntity>();
					info.fromTowerId = tempCtrl.towerInfo.id;
					info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
					info.armyFaction = tempCtrl.towerInfo.faction;
					//每个塔只能对一个目标塔发起一定数量的兵种进攻
					info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
					// In this for loop, return exits the whole method, so one failed army id drops
					// the entire order and nothing is broadcast.
					if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
					{
						return;
					}
					info.dispatchCount = Mathf.RoundToInt(tempCtrl.towerInfo.soldierCount * 0.5f);
					dispatchList.Add(info);
					towerList.Remove(fromTower);
				}
			}
			int sendCount = 0;
			dispatchList.ForEach(delegate(FWUIDispatchInfo dispatchInfo)
				{
					sendCount += dispatchInfo.dispatchCount;
				});
			//派出的兵力超过目标塔兵力时才发兵
			if(sendCount > toTower.GetComponent<TowerEntity>().towerInfo.soldierCount)
			{
				// Only the order is published here; dispatchList keeps the order in which the
				// sources were picked.
				Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
			}
		}
	}

	/// <summary>
	/// Level 14 defence: the first red tower found that is fighting and below half its maximum
	/// garrison gets help from the other red towers.
	/// </summary>
	private void AI3ForLevel14()
	{
		if(pveManager == null || pveManager.GetTowersManager() == null)
		{
			return;
		}
		List<GameObject> towerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		//找到正在战斗且兵力小于50%的塔，其它塔去防御
		if(null != towerList && towerList.Count > 1)
		{
			GameObject toTower = null;
			TowerEntity towerCtrl = null;
			foreach(var tower in towerList)
			{
				towerCtrl = tower.GetComponent<TowerEntity>();
				// Example: with a maximum of 40, a tower holding 19 qualifies (38 < 40) but one
				// holding 20 does not.
				if((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != FWUITowerState.None
					&&(towerCtrl.towerInfo.soldierCount * 2 < pveManager.GetMaxSoldierCount(towerCtrl.towerInfo)))
				{
					toTower = tower;
					// Removing from the list being enumerated works only because break follows at
					// once; continuing the foreach after Remove would throw
					// InvalidOperationException.
					towerList.Remove(tower);
					break;
				}
			}
			
			if(toTower != null)
			{
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				FWUIDispatchInfo info;
				//不超过2个塔时全部出兵
				if(towerList.Count <= 2)
				{
					towerList.ForEach(delegate(GameObject tower)
					{
						info = new FWUIDispatchInfo();
						towerCtrl = tower.GetComponent<TowerEntity>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
						info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
						//每个塔只能对一个目标塔发起一定数量的兵种进攻
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
						{
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else
				{
					float distance1 = 0f;
					float distance2 = 0f;
					//按照距离排序
					towerList.Sort(delegate(GameObject tower1, GameObject tower2)
					{
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					//由距离最近的两个塔出兵
					GameObject fromTower = null;
					// This branch has at least three helpers, so indices 0 and 1 always exist.
					for(int index = 0; index < 2; ++index)
					{
						info = new FWUIDispatchInfo();
						fromTower = towerList[index];
						towerCtrl = fromTower.GetComponent<TowerEntity>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
						info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
						//每个塔只能对一个目标塔发起一定数量的兵种进攻
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						// return here exits the method and discards the first helper's entry too,
						// so nothing is broadcast.
						if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
						{
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					}
				}
				Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
			}
		}
	}
	
	/// <summary>
	/// Level 15 cannon attack: up to two random red attack towers strike the tower with the lowest
	/// score of garrison plus 0.02 times its mean distance from them, each sending three quarters
	/// of its soldiers.
	/// </summary>
	private void AI1ForLevel15()
	{
		if(pveManager == null || pveManager.GetTowersManager() == null)
		{
			return;
		}
		
		List<GameObject> fromTowerList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
		
		if (fromTowerList == null || fromTowerList.Count == 0)
		{
			return;
		}
		
		// Filtering below works on this copy, so the manager's list keeps all its towers.
		fromTowerList = new List<GameObject>(fromTowerList.ToArray());
		//只保留炮塔
		GameObject fromTower = null;
		TowerEntity tempCtrl = null;
		// After RemoveAt, --i re-checks the element that shifted into the current slot; without it
		// the tower after each removed one would escape the filter.
		for (int i = 0; i < fromTowerList.Count; ++i)
		{
			fromTower = fromTowerList[i];
			tempCtrl = fromTower.GetComponent<TowerEntity>();
			if (tempCtrl.towerInfo.type != FWUITowerType.AttackTower)
			{
				fromTowerList.RemoveAt(i);
				--i;
			}
		}
		
		// fromCount is 0, 1 or 2, and 0 means red has no cannon left.
		int fromCount = Mathf.Min(fromTowerList.Count, 2);
		//随机选择两个出兵的塔，但是中立可能没有塔了
		if (fromCount <= 0)
		{
			return;
		}
		
		List<GameObject> originFromTowers = null;
		int temp = fromCount;
		if (fromTowerList.Count <= fromCount)
		{
			originFromTowers = fromTowerList;
		}
		else
		{
			originFromTowers = new List<GameObject>();
			// Selection sampling: walking from the end, each cannon is taken with probability
			// still-needed over remaining, which yields exactly fromCount towers with every pair
			// equally likely. When remaining equals still-needed the probability is 1, and
			// Random.value never exceeds 1, so the quota is always filled. Example: four cannons,
			// two needed: the last is taken with probability 2/4; if taken, the next with 1/3,
			// otherwise with 2/3.
			for (var i = fromTowerList.Count; i > 0; --i)
			{
				float probability = (temp + 0.0f) / i;
				if (UnityEngine.Random.value <= probability)
				{
					--temp;
					originFromTowers.Add(fromTowerList[i - 1]);
					if (temp == 0)
					{
						break;
					}
				}
			}
		}
		
		List<GameObject> towerList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
		if(null == towerList)
		{
			return;
		}
		towerList = new List<GameObject>(towerList.ToArray());
		// Blue towers are added only when fewer than three neutrals remain, and an empty blue list
		// then ends the method even if one or two neutrals exist.
		if(towerList.Count < 3)
		{
			List<GameObject> tempTowerList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
			if(null == tempTowerList || tempTowerList.Count == 0)
			{
				return;
			}
			towerList.AddRange(tempTowerList);
		}
		
		//分别算出中立塔个哪个塔当兵的总距离都比较短
		TowerEntity towerCtrl1 = null;
		TowerEntity towerCtrl2 = null;
		float attackCoe1 = 0;
		float attackCoe2 = 0;
		float distanceTotal1 = 0f;
		float distanceTotal2 = 0f;
		// Score is soldiers plus mean distance to the chosen cannons times 0.02, sorted ascending.
		// Example: 10 soldiers at mean distance 200 scores 14 and ranks ahead of 12 soldiers at
		// mean distance 150, which scores 15.
		towerList.Sort(delegate(GameObject tower1, GameObject tower2)
			{
				towerCtrl1 = tower1.GetComponent<TowerEntity>();
				towerCtrl2 = tower2.GetComponent<TowerEntity>();
				distanceTotal1 = 0f;
				distanceTotal2 = 0f;
				originFromTowers.ForEach(delegate(GameObject tower)
					{
						distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
						distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
					});
				attackCoe1 = towerCtrl1.towerInfo.soldierCount + (distanceTotal1 / originFromTowers.Count) * 0.02f;
				attackCoe2 = towerCtrl2.towerInfo.soldierCount + (distanceTotal2 / originFromTowers.Count) * 0.02f;
				return attackCoe1.CompareTo(attackCoe2);
			});
		
		// The list cannot be empty here: it holds at least three neutrals or at least one blue
		// tower, and index 0 is the lowest score.
		GameObject toTower = towerList[0];
		if(toTower == null)
		{
			return;
		}
		
		TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
		List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
		FWUIDispatchInfo info = null;
		
		originFromTowers.ForEach(delegate(GameObject tower)
			{
				info = new FWUIDispatchInfo();
				tempCtrl = tower.GetComponent<TowerEntity>();
				info.fromTowerId = tempCtrl.towerInfo.id;
				info.targetTowerId = toCtrl.towerInfo.id;
				// Example: a cannon with 10 soldiers sends RoundToInt(7.5), which is 8.
				info.dispatchCount = Mathf.RoundToInt(tempCtrl.towerInfo.soldierCount * 0.75f);
				//每个塔只能对一个目标塔发起一定数量的兵种进攻
				info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
				// A failed army id skips only this cannon, and the broadcast below still runs even
				// when dispatchList ends up empty.
				if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
				{
					return;
				}
				info.armyFaction = tempCtrl.towerInfo.faction;
				dispatchList.Add(info);
			});
		Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
	}
	
	/// <summary>
	/// Level 15 defence: follows AI3ForLevel14 step for step, except that in the nearest-two case
	/// each helper sends three quarters rather than half of its soldiers.
	/// </summary>
	private void AI2ForLevel15()
	{
		if(pveManager == null || pveManager.GetTowersManager() == null)
		{
			return;
		}
		
		List<GameObject> towerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		//找到正在战斗且兵力小于50%的塔，其它塔去防御
		if(null != towerList && towerList.Count > 1)
		{
			GameObject toTower = null;
			TowerEntity towerCtrl = null;
			foreach(var tower in towerList)
			{
				towerCtrl = tower.GetComponent<TowerEntity>();
				if((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != FWUITowerState.None
					&&(towerCtrl.towerInfo.soldierCount * 2 < pveManager.GetMaxSoldierCount(towerCtrl.towerInfo)))
				{
					toTower = tower;
					towerList.Remove(tower);
					break;
				}
			}
			
			if(toTower != null)
			{
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				FWUIDispatchInfo info;
				//不超过2个塔时全部出兵
				if(towerList.Count <= 2)
				{
					towerList.ForEach(delegate(GameObject tower)
					                  {
						info = new FWUIDispatchInfo();
						towerCtrl = tower.GetComponent<TowerEntity>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
						info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
						//每个塔只能对一个目标塔发起一定数量的兵种进攻
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
						{
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else
				{
					float distance1 = 0f;
					float distance2 = 0f;
					//按照距离排序
					towerList.Sort(delegate(GameObject tower1, GameObject tower2)
					               {
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					//由距离最近的两个塔出兵
					GameObject fromTower = null;
					for(int index = 0; index < 2; ++index)
					{
						info = new FWUIDispatchInfo();
						fromTower = towerList[index];
						towerCtrl = fromTower.GetComponent<TowerEntity>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
						// Example: a helper with 12 soldiers sends 9 here, while the
						// one-or-two-helper branch above would send 6.
						info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.75f);
						//每个塔只能对一个目标塔发起一定数量的兵种进攻
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
						{
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					}
				}
				Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
			}
		}
	}
	
	/// <summary>
	/// Level 15 upgrades: every red cannon that holds enough soldiers, is below TowerLevel_4 and is
	/// neither upgrading nor already queued gets an upgrade request.
	/// </summary>
	private void AI3ForLevel15()
	{
		if(pveManager == null || pveManager.GetTowersManager() == null)
		{
			return;
		}
		
		List<GameObject> towerList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
		if(null == towerList || towerList.Count == 0)
		{
			return;
		}
		int needCount = 0;
		towerList.ForEach(delegate(GameObject tower)
		{
			TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
			//当炮塔兵力满足升级条件并且未处于升级状态
			needCount = pveManager.GetTowerUpgradeNeedSoldierCount(towerCtrl.towerInfo);
			// Every condition must hold. The tower must be a cannon, not already queued or
			// upgrading, below TowerLevel_4, and holding at least the soldiers the upgrade needs.
			if(towerCtrl.towerInfo.type == FWUITowerType.AttackTower 
			   && !towerCtrl.willUpgrade
			   && ((towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == FWUITowerState.None)
			   && towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_4
			   && needCount <= towerCtrl.towerInfo.soldierCount)
			{
				// Random.Range(1, 5) yields 1 to 4, so count is 5, 10, 15 or 20; it is passed to
				// SendTowerUpgrade as it stands.
				int count = (UnityEngine.Random.Range(1, 5)) * 5;

				// level + 1 asks for the next level, and since the level must be below
				// TowerLevel_4, no request goes beyond TowerLevel_4.
				StartCoroutine(SendTowerUpgrade(towerCtrl, towerCtrl.towerInfo.id, towerCtrl.towerInfo.level + 1, count));
				// Setting willUpgrade right after starting the coroutine stops later runs from
				// queueing a second upgrade for the same tower; nothing in this method clears the
				// flag.
				towerCtrl.willUpgrade = true;
			}
		});
	}
	
	//选择兵力最多的红塔发起一定数量的兵以进攻距离最近的蓝塔
	private void AI1ForLevel16()
	{
		// The red tower with most soldiers sends half its soldiers to the blue tower nearest to
		// it.
		if(pveManager == null || pveManager.GetTowersManager() == null)
		{
			return;
		}
		
		List<GameObject> fromTowerList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
		
		if (fromTowerList == null || fromTowerList.Count == 0)
		{
			return;
		}
		GameObject fromTower = null;
		TowerEntity fromCtrl = null;
		int temp = FWUIDefine.INVALID_ID;
		fromTowerList.ForEach(delegate(GameObject tower)
		                      {
			fromCtrl = tower.GetComponent<TowerEntity>();
			// The strict comparison keeps the first of equally strong towers.
			if(fromCtrl.towerInfo.soldierCount > temp)
			{
				temp = fromCtrl.towerInfo.soldierCount;
				fromTower = tower;
			}
		});
		if(null == fromTower)
		{
			return;
		}
		
		List<GameObject> towerList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
		if (towerList == null || towerList.Count == 0)
		{
			return;
		}
		// Sorting works on a copy, leaving the list returned by the manager in its order.
		towerList = new List<GameObject>(towerList.ToArray());
		
		float distance1 = 0f;
		float distance2 = 0f;
		towerList.Sort(delegate(GameObject tower1, GameObject tower2)
		               {
			distance1 = (tower1.transform.position - fromTower.transform.position).sqrMagnitude;
			distance2 = (tower2.transform.position - fromTower.transform.position).sqrMagnitude;
			return distance1.CompareTo(distance2);
		});
		
		// After the ascending sort by squared distance, index 0 is the blue tower nearest
		// fromTower.
		GameObject toTower = towerList[0];
		TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
		// fromCtrl is fetched again because the ForEach left it on the last tower checked, which
		// need not be fromTower.
		fromCtrl = fromTower.GetComponent<TowerEntity>();
		List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
		FWUIDispatchInfo info = new FWUIDispatchInfo();
		info.fromTowerId = fromCtrl.towerInfo.id;
		info.targetTowerId = toCtrl.towerInfo.id;
		info.dispatchCount = Mathf.RoundToInt(fromCtrl.towerInfo.soldierCount * 0.5f);
		//每个塔只能对一个目标塔发起一定数量的兵种进攻
		info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
		if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
		{
			return;
		}
		info.armyFaction = fromCtrl.towerInfo.faction;
		dispatchList.Add(info);
		Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
	}
	
	//中立塔兵力最少的种子兵少的塔
	private IEnumerator AI1ForLevel17(FWUIFactionColor myFaction, float time)
	{
		// The wait comes first, so every choice below reflects the board as it stands once the
		// delay has passed.
		yield return new WaitForSeconds(time);
		if(pveManager != null && pveManager.GetTowersManager() != null)
		{
			List<GameObject> fromTowerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			
			if (fromTowerList != null && fromTowerList.Count != 0)
			{
				//每次派出2-3个塔
				int fromCount = UnityEngine.Random.Range(2, 4);
				List<GameObject> usedTowerList = new List<GameObject>();
				if(fromTowerList.Count <= fromCount)
				{
					usedTowerList.AddRange(fromTowerList);
				}
				else
				{
					//选出兵力最多的塔
					fromTowerList.Sort(delegate(GameObject tower1, GameObject tower2)
					                   {
						return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
					});
					// The sort is ascending by soldiers, so counting down from the end takes the
					// strongest; with 5 towers and fromCount 3, i runs 4, 3, 2.
					for(int i = fromTowerList.Count - 1; i >= fromTowerList.Count - fromCount; --i)
					{
						usedTowerList.Add(fromTowerList[i]);
					}
				}
				
				if(usedTowerList.Count != 0)
				{
					//选出所有的中立塔
					List<GameObject> towerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless));
					// Blue towers become targets only when no neutral tower remains.
					if(towerList.Count == 0)
					{
						towerList.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
					}
					
					if (towerList != null && towerList.Count != 0)
					{
						towerList.Sort(delegate(GameObject tower1, GameObject tower2)
						{
							TowerEntity towerCtrl1 = tower1.GetComponent<TowerEntity>();
							TowerEntity towerCtrl2 = tower2.GetComponent<TowerEntity>();
							float distanceTotal1 = 0f;
							float distanceTotal2 = 0f;
							usedTowerList.ForEach(delegate(GameObject tower)
							                      {
								distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
								distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
							});
							float attackCoe1 = towerCtrl1.towerInfo.soldierCount + (distanceTotal1 / usedTowerList.Count) * 0.02f;
							float attackCoe2 = towerCtrl2.towerInfo.soldierCount + (distanceTotal2 / usedTowerList.Count) * 0.02f;
							return attackCoe1.CompareTo(attackCoe2);
						});
						// Same score as AI1ForLevel15, sorted ascending, but the last element is
						// taken, so this aims at the highest score: mostly the largest garrison,
						// with greater distance adding 0.02 per unit.
						GameObject toTower = towerList[towerList.Count - 1];
						TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
						List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
						usedTowerList.ForEach(delegate(GameObject tower)
						{
							FWUIDispatchInfo info = new FWUIDispatchInfo();
							TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
							info.fromTowerId = towerCtrl.towerInfo.id;
							info.targetTowerId = toCtrl.towerInfo.id;
							// Each source sends half the target's garrison plus 20, capped at its
							// own soldiers. Example: target 30 gives FloorToInt(35) = 35, so a
							// source with 28 sends 28 and one with 50 sends 35.
							info.dispatchCount = Mathf.Min(Mathf.FloorToInt(toCtrl.towerInfo.soldierCount * 0.5f + 20), towerCtrl.towerInfo.soldierCount);
							//每个塔只能对一个目标塔发起一定数量的兵种进攻
							info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
							// A failed army id skips only this source.
							if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
							{
								return;
							}
							info.armyFaction = towerCtrl.towerInfo.faction;
							dispatchList.Add(info);
						});
						Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
					}
				}
			}
		}
	}
	
	//红塔进攻中立塔，没有中立塔时进攻蓝塔
	private void AI1ForLevel18()
	{
		if((pveManager != null) && (pveManager.GetTowersManager() != null))
		{
			// Level 18 attack: the one or two strongest red towers attack, choosing targets the
			// same way as AI1ForLevel17 but without a delay.
			List<GameObject> fromTowerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			if(fromTowerList.Count != 0)
			{
				//选出兵力最多的1-2个塔
				List<GameObject> fromTowers = new List<GameObject>();
				// One or two sources, since the int upper bound is excluded.
				int fromCount = UnityEngine.Random.Range(1, 3);
				if(fromTowerList.Count <= fromCount)
				{
					fromTowers.AddRange(fromTowerList);
				}
				else
				{
					fromTowerList.Sort(delegate(GameObject tower1, GameObject tower2)
					                   {
						return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
					});
					for(int i = fromTowerList.Count - 1; i >= fromTowerList.Count - fromCount; --i)
					{
						fromTowers.Add(fromTowerList[i]);
					}
				}
				
				if(fromTowers.Count != 0)
				{
					List<GameObject> towerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless));
					if(towerList.Count == 0)
					{
						towerList.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
					}
					
					if (towerList.Count != 0)
					{
						towerList.Sort(delegate(GameObject tower1, GameObject tower2)
						{
							TowerEntity towerCtrl1 = tower1.GetComponent<TowerEntity>();
							TowerEntity towerCtrl2 = tower2.GetComponent<TowerEntity>();
							float distanceTotal1 = 0f;
							float distanceTotal2 = 0f;
							fromTowers.ForEach(delegate(GameObject tower)
							                   {
								distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
								distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
							});
							float attackCoe1 = towerCtrl1.towerInfo.soldierCount + (distanceTotal1 / fromTowers.Count) * 0.02f;
							float attackCoe2 = towerCtrl2.towerInfo.soldierCount + (distanceTotal2 / fromTowers.Count) * 0.02f;
							return attackCoe1.CompareTo(attackCoe2);
						});
						// As in AI1ForLevel17, the last element after the ascending sort is the
						// highest-scoring target.
						GameObject toTower = towerList[towerList.Count - 1];
						TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
						List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
						fromTowers.ForEach(delegate(GameObject tower){
							FWUIDispatchInfo info = new FWUIDispatchInfo();
							TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
							info.fromTowerId = towerCtrl.towerInfo.id;
							info.targetTowerId = toCtrl.towerInfo.id;
							// Same sizing as level 17: half the target's garrison plus 20, capped
							// by the source's soldiers.
							info.dispatchCount = Mathf.Min(Mathf.FloorToInt(toCtrl.towerInfo.soldierCount * 0.5f + 20), towerCtrl.towerInfo.soldierCount);
							//每个塔只能对一个目标塔发起一定数量的兵种进攻
							info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
							if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
							{
								return;
							}
							info.armyFaction = towerCtrl.towerInfo.faction;
							dispatchList.Add(info);
						});
						Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
					}
				}
			}
		}
	}
	
	//兵力最多的红塔向兵力最少的红塔支援部分兵力
	private void AI2ForLevel18()
	{
		if((pveManager != null) && (pveManager.GetTowersManager() != null))
		{
			// Level 18 reinforcement moves 30 percent of the strongest red tower's soldiers to the
			// weakest red tower.
			List<GameObject> towerList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
			
			if (towerList != null && towerList.Count != 0)
			{
				int minCount = 99999;
				int maxCount = -1;
				GameObject toTower = null;
				GameObject fromTower = null;
				towerList.ForEach(delegate(GameObject tower)
				                  {
					TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
					// Using >= and <= lets ties go to the last tower in list order; if all red
					// towers hold equal counts, both picks land on that last tower and the check
					// below sends nothing, as it also does with a single red tower.
					if(towerCtrl.towerInfo.soldierCount >= maxCount)
					{
						fromTower = tower;
						maxCount = towerCtrl.towerInfo.soldierCount;
					}
					if(towerCtrl.towerInfo.soldierCount <= minCount)
					{
						toTower = tower;
						minCount = towerCtrl.towerInfo.soldierCount;
					}
				});
				if(null != fromTower && null != toTower && fromTower != toTower)
				{
					TowerEntity towerCtrl1 = fromTower.GetComponent<TowerEntity>();
					TowerEntity towerCtrl2 = toTower.GetComponent<TowerEntity>();
					
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
					FWUIDispatchInfo info = new FWUIDispatchInfo();
					info.fromTowerId = towerCtrl1.towerInfo.id;
					info.targetTowerId = towerCtrl2.towerInfo.id;
					// FloorToInt always rounds down: 25 soldiers give 7.5 and send 7.
					info.dispatchCount =  Mathf.FloorToInt(towerCtrl1.towerInfo.soldierCount * 0.3f);
					//每个塔只能对一个目标塔发起一定数量的兵种进攻
					info.armyId = towerCtrl1.CreateArmyId(info.targetTowerId);
					if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
					{
						return;
					}
					info.armyFaction = towerCtrl1.towerInfo.faction;
					dispatchList.Add(info);
					Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
				}
			}
		}
	}
	
	//支援正在被进攻的红塔
	private void AI3ForLevel18()
	{
		if((pveManager != null) && (pveManager.GetTowersManager() != null))
		{
			// Level 18 defence: the first red tower that is fighting gets help, with no strength
			// check unlike AI3ForLevel14.
			List<GameObject> towerList = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			
			if (towerList != null && towerList.Count != 0)
			{
				//找到被进攻的塔
				GameObject toTower = null;
				foreach(var tower in towerList)
				{
					TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
					if((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != FWUITowerState.None)
					{
						toTower = tower;
						// break right after Remove keeps the foreach from advancing over the
						// changed list, which would throw.
						towerList.Remove(tower);
						break;
					}
				}
				
				// With a single red tower the helper list is empty after removal, and the empty
				// dispatchList is still broadcast.
				if(toTower != null)
				{
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
					FWUIDispatchInfo info;
					//不超过2个塔时全部出兵
					if(towerList.Count <= 2)
					{
						towerList.ForEach(delegate(GameObject tower)
						                  {
							info = new FWUIDispatchInfo();
							TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
							info.fromTowerId = towerCtrl.towerInfo.id;
							info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
							info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
							//每个塔只能对一个目标塔发起一定数量的兵种进攻
							info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
							if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
							{
								return;
							}
							info.armyFaction = towerCtrl.towerInfo.faction;
							dispatchList.Add(info);
						});
					}
					else
					{
						float distance1 = 0f;
						float distance2 = 0f;
						//按照距离排序
						towerList.Sort(delegate(GameObject tower1, GameObject tower2)
						               {
							distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
							distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
							return distance1.CompareTo(distance2);
						});
						//由距离最近的两个塔出兵
						for(int index = 0; index < 2; ++index)
						{
							info = new FWUIDispatchInfo();
							GameObject fromTower = towerList[index];
							TowerEntity towerCtrl = fromTower.GetComponent<TowerEntity>();
							info.fromTowerId = towerCtrl.towerInfo.id;
							info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
							// In the nearest-two case each helper sends three quarters; 10
							// soldiers send RoundToInt(7.5), which is 8.
							info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.75f);
							//每个塔只能对一个目标塔发起一定数量的兵种进攻
							info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
							// return exits the method, so one failed army id here cancels the
							// whole order.
							if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
							{
								return;
							}
							info.armyFaction = towerCtrl.towerInfo.faction;
							dispatchList.Add(info);
						}
					}
					Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
				}
			}
		}
	}
	
	/// <summary>
	/// Level 19 attack for any faction: after waiting time seconds, the one or two strongest towers
	/// of myFaction attack the highest-scoring tower of any other faction.
	/// </summary>
	private IEnumerator AI1ForLevel19(FWUIFactionColor myFaction, float time)
	{
		yield return new WaitForSeconds(time);
		if((pveManager != null) && (pveManager.GetTowersManager() != null))
		{
			List<GameObject> fromList = pveManager.GetTowersManager().GetTowersforFaction(myFaction);
			if(fromList != null)
			{
				// The copy is sorted below, leaving the manager's list in its order.
				List<GameObject> fromTowerList = new List<GameObject>(fromList.ToArray());
				if (fromTowerList != null && fromTowerList.Count != 0)
				{
					List<GameObject> usedFromTowerList = new List<GameObject>();
					// One or two sources, since the int upper bound is excluded.
					int fromCount = UnityEngine.Random.Range(1, 3);
					if(fromTowerList.Count <= fromCount)
					{
						usedFromTowerList.AddRange(fromTowerList);
					}
					else
					{
						fromTowerList.Sort(delegate(GameObject tower1, GameObject tower2)
						                   {
							return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
						});
						for(int i = fromTowerList.Count - 1; i >= fromTowerList.Count - fromCount; --i)
						{
							usedFromTowerList.Add(fromTowerList[i]);
						}
					}
					
					if(usedFromTowerList.Count != 0)
					{
						//选出所有的敌人塔
						List<GameObject> toTowerList = pveManager.GetTowersManager().GetAllTowersOtherFaction(myFaction);
						
						if (toTowerList != null && toTowerList.Count != 0)
						{
							// The list from GetAllTowersOtherFaction is sorted as returned,
							// without the copy the other routines make before sorting.
							toTowerList.Sort(delegate(GameObject tower1, GameObject tower2)
							{
								TowerEntity towerCtrl1 = tower1.GetComponent<TowerEntity>();
								TowerEntity towerCtrl2 = tower2.GetComponent<TowerEntity>();
								float distanceTotal1 = 0f;
								float distanceTotal2 = 0f;
								usedFromTowerList.ForEach(delegate(GameObject tower)
								                      {
									distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
									distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
								});
								float attackCoe1 = towerCtrl1.towerInfo.soldierCount + (distanceTotal1 / usedFromTowerList.Count) * 0.02f;
								float attackCoe2 = towerCtrl2.towerInfo.soldierCount + (distanceTotal2 / usedFromTowerList.Count) * 0.02f;
								return attackCoe1.CompareTo(attackCoe2);
							});
							// The highest score wins, as in the level 17 and 18 attacks.
							GameObject toTower = toTowerList[toTowerList.Count - 1];
							TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
							List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
							usedFromTowerList.ForEach(delegate(GameObject tower){
								FWUIDispatchInfo info = new FWUIDispatchInfo();
								TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
								info.fromTowerId = towerCtrl.towerInfo.id;
								info.targetTowerId = toCtrl.towerInfo.id;
								// Same sizing as levels 17 and 18: a target of 40 asks
								// FloorToInt(40) = 40, capped at the source's own soldiers.
								info.dispatchCount = Mathf.Min(Mathf.FloorToInt(toCtrl.towerInfo.soldierCount * 0.5f + 20), towerCtrl.towerInfo.soldierCount);
								//每个塔只能对一个目标塔发起一定数量的兵种进攻
								info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
								// A failed army id skips only this source, and the rest still go
								// out.
								if(info.armyId == FWUIDefine.INVALID_ID)//不能产生相同的兵种
								{
									return;
								}
								info.armyFaction = towerCtrl.towerInfo.faction;
								dispatchList.Add(info);
							});
							Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
						}
					}
				}
			}
		}
	}
}
