/*
 * Drives the computer-controlled Red faction in single-player levels by scheduling a set of timed
 * routines for each level. StartAI finds and caches the PVEManager, then builds a method name from
 * the level number and invokes it. Each level starter sets up repeating Invoke timers or
 * coroutines that poll the tower manager on every tick. A tick reads towers by faction or type and
 * picks a target and source towers from soldier counts, distance and state. It then either sends
 * FWUIDispatchInfo records through SendTowerDispatchArmy or requests upgrades through
 * SendTowerUpgrade. StartAI must run first, because every routine reads the cached manager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Apart from the cached manager and each tower's willUpgrade flag, the routines keep no state
/// between ticks. Each tick re-reads the tower lists, so its decisions follow the current board.
/// </summary>
public class PVEAIControllerbk2:MonoBehaviour{
	/// <summary>
	/// Set by StartAI. Most routines check it and its towers manager for null at the start of each
	/// tick, because timers can fire at any time after scheduling.
	/// </summary>
	PVEManager pveManager;
	/// <summary>
	/// 启动ai
	/// </summary>
	public void StartAI(int levelId){
		// Looks up the manager by the scene object's name. The result is cached for every routine
		// started below.
		pveManager = GameObject.Find("PVEManager").GetComponent<PVEManager>();
		// A missing manager is only logged. Execution goes on and the level routine is still
		// invoked.
		if(pveManager == null){
			Debug.LogError("PVEManager cannot be null !");
		}
		// The level number selects the routine by name: levelId 7 gives "StartAIOfLevel7". Only
		// levels with a method of exactly that name start anything. Level 14 resolves to
		// StartAIOfLevel14, so StartAIOfLevel14_backup is never reached this way.
		string aiName = "StartAIOfLevel" + levelId;
		// Invoke calls the level starter by name with zero delay, so no switch over level numbers
		// is needed.
		Invoke(aiName,0f);
	}
	/// <summary>
	/// 启动第一关的ai
	/// </summary>
	void StartAIOfLevel1(){
	}
	/// <summary>
	/// 启动第二关的ai
	/// </summary>
	void StartAIOfLevel2(){
	}
	/// <summary>
	/// 启动第三关的ai
	/// </summary>
	void StartAIOfLevel3(){
		// Level 3 runs one fixed-route attack every 10 seconds, with the first one at once.
		InvokeRepeating("AI1ForLevel3",0f,10f);
	}
	/// <summary>
	/// 启动第四关的ai
	/// </summary>
	void StartAIOfLevel4(){
		// Level 4 needs at least one Red tower at start. With none, neither coroutine is started
		// and this level has no AI at all.
		if(pveManager.GetTowersManager() != null){
			List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
			if(towers != null && towers.Count > 0){
				// One Red tower is chosen at random once. Both coroutines stay bound to it for the
				// whole level and only act while it is still Red.
				int temp = UnityEngine.Random.Range(0,towers.Count);
				GameObject fromTower = towers[temp];
				// Runs every second: upgrades the chosen tower up to level 3.
				StartCoroutine(AI1ForLevel4(fromTower));
				// Runs every 15 seconds: sends up to 2 soldiers from the chosen tower to a random
				// Blue tower.
				StartCoroutine(AI2ForLevel4(fromTower));
			}
		}
	}
	/// <summary>
	/// 启动第五关的ai
	/// </summary>
	void StartAIOfLevel5(){
		// Upgrades are checked every second, with a random delay before each one is sent.
		InvokeRepeating("TowersAutoUpgradeWithDelay",0f,1f);
		// Each second, AI1ForLevel5 reinforces a weak Red tower from another Red tower.
		InvokeRepeating("AI1ForLevel5",0f,1f);
	}
	/// <summary>
	/// 启动第六关的ai
	/// </summary>
	void StartAIOfLevel6(){
		// Level 6 schedules immediate auto-upgrade here. AI1ForLevel6 also calls TowersAutoUpgrade
		// on each of its own 1-second loops.
		InvokeRepeating("TowersAutoUpgrade",0f,1f);
		// Polls every 1 second. Once tower 1 reaches level 4, AI2ForLevel6 starts repeating every
		// 8 seconds.
		StartCoroutine(AI1ForLevel6(1f,sendTime1: 8f));
	}
	/// <summary>
	/// 启动第七关的ai
	/// </summary>
	void StartAIOfLevel7(){
		InvokeRepeating("TowersAutoUpgrade",0f,1f);
		// The level 7 coroutine waits 8 seconds before each attack, including the first.
		StartCoroutine(AI1ForLevel7());
	}
	/// <summary>
	/// 启动第八关的ai
	/// </summary>
	void StartAIOfLevel8(){
		InvokeRepeating("TowersAutoUpgradeWithDelay",0f,1f);
		// Level 8 makes one attack decision every 18 seconds.
		InvokeRepeating("AI1ForLevel8",0f,18f);
	}
	/// <summary>
	/// 启动第九关的ai
	/// </summary>
	void StartAIOfLevel9(){
		InvokeRepeating("TowersAutoUpgrade",0f,1f);
		// Level 9 targets the weakest Colourless tower first, sends from up to 3 Red towers, and
		// repeats every 5 seconds.
		StartCoroutine(SendSoldiersFromNearestThereToMin(true,3,5f));
	}
	/// <summary>
	/// 启动第十关的ai
	/// </summary>
	void StartAIOfLevel10(){
		InvokeRepeating("TowersAutoUpgradeWithDelay",0f,1f);
		// Runs once at start: Red towers may reinforce tower 8.
		Invoke("AI1ForLevel10",0f);
		// The first call comes after 15 seconds and then every 15 seconds. It attacks one of the
		// two weakest non-Red towers.
		InvokeRepeating("AI2ForLevel10",15f,15f);
		// Every second, AI3ForLevel10 sends help to a Red tower that is fighting and under 40%
		// capacity.
		InvokeRepeating("AI3ForLevel10",0f,1f);
	}
	/// <summary>
	/// 启动第十一关的ai
	/// </summary>
	void StartAIOfLevel11(){
		InvokeRepeating("TowersAutoUpgradeWithDelay",0f,1f);
		// Attacks start 2 seconds in and repeat every 20 seconds.
		InvokeRepeating("AI1ForLevel11",2f,20f);
		// Defensive relief starts 2 seconds in and repeats every second.
		InvokeRepeating("AI2ForLevel11",2f,1f);
	}
	/// <summary>
	/// 启动第十二关的ai
	/// </summary>
	void StartAIOfLevel12(){
		// Level 12 schedules no separate upgrade timer, because AI1ForLevel12 runs
		// TowersAutoUpgradeWithDelay on each of its own 1-second loops.
		StartCoroutine(AI1ForLevel12(1f,sendTime2: 20f));
	}
	/// <summary>
	/// 启动第十三关的ai
	/// </summary>
	void StartAIOfLevel13(){
		InvokeRepeating("TowersAutoUpgrade",0f,1f);
		InvokeRepeating("AI1ForLevel13",0f,13f);
	}
	/// <summary>
	/// 启动第十四关的ai
	/// 备用
	/// </summary>
	void StartAIOfLevel14_backup(){
		// Fixed-source attack every 10 seconds. StartAI's naming never calls this starter.
		InvokeRepeating("AI1ForLevel14_backup",0f,10f);
	}
	/// <summary>
	/// 启动第十四关的ai
	/// </summary>
	void StartAIOfLevel14(){
		// Polls every second with delayed upgrades. Once every Red tower is level 4, AI2ForLevel14
		// starts repeating every 20 seconds.
		StartCoroutine(AI1ForLevel14(1f,sendTime1: 20f));
		// Each second, a fighting Red tower below half capacity gets help from up to two Red
		// neighbours.
		InvokeRepeating("AI3ForLevel14",0f,1f);
	}
	/// <summary>
	/// 启动第十五关的ai
	/// </summary>
	void StartAIOfLevel15(){
		InvokeRepeating("TowersAutoUpgradeWithDelay",0f,1f);
		// Every 10 seconds, the two Red towers nearest the weakest Colourless tower (or Blue
		// tower, if none) attack it.
		StartCoroutine(SendSoldiersFromNearestThereToMin(true,2,10f));
		// Each second, a Red tower in a fight and below half capacity is reinforced.
		InvokeRepeating("AI1ForLevel15",0f,1f);
	}
	/// <summary>
	/// 启动第十六关的ai
	/// </summary>
	void StartAIOfLevel16(){
		InvokeRepeating("TowersAutoUpgradeWithDelay",0f,1f);
		// Attacks run every 20 seconds, starting at once.
		InvokeRepeating("AI1ForLevel16",0f,20f);
		// Defensive relief runs every second.
		InvokeRepeating("AI2ForLevel16",0f,1f);
	}
	/// <summary>
	/// 启动第十七关的ai
	/// </summary>
	void StartAIOfLevel17(){
		InvokeRepeating("TowersAutoUpgrade",0f,1f);
		// Attacks run every 20 seconds.
		InvokeRepeating("AI1ForLevel17",0f,20f);
		// Defensive relief runs every second.
		InvokeRepeating("AI2ForLevel17",0f,1f);
	}
	/// <summary>
	/// 启动第十八的ai
	/// </summary>
	void StartAIOfLevel18(){
		// Level 18 skips Colourless towers and attacks only Blue, from up to 3 Red towers every 5
		// seconds.
		StartCoroutine(SendSoldiersFromNearestThereToMin(false,3,5f));
		// Every 2.5 seconds, a reinforcement effect may be spawned on the weakest Red tower while
		// the Red total is low.
		InvokeRepeating("AI1ForLevel18",0f,2.5f);
	}
	/// <summary>
	/// 关卡3的ai方法1
	/// </summary>
	void AI1ForLevel3(){
		// Each guard below ends the tick without effect. The route only runs while tower 2 is Red
		// and tower 1 is Blue.
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		GameObject fromTower = pveManager.GetTowersManager().GetTowerById(2);
		if (fromTower == null) {
			return;
		}
		TowerController fromCtrl = fromTower.GetComponent<TowerController>();
		if (fromCtrl.towerInfo.faction != FWUIFactionColor.Red) {
			return;
		}
		
		GameObject toTower = pveManager.GetTowersManager().GetTowerById(1);
		if(toTower == null) {
			return;
		}
		TowerController toCtrl = toTower.GetComponent<TowerController>();
		// Tower 1 is only attacked once it has grown past level 1.
		if (toCtrl.towerInfo.faction != FWUIFactionColor.Blue || toCtrl.towerInfo.level == FWUITowerLevel.TowerLevel_1 ) {
			return;
		}
		
		List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
		FWUIDispatchInfo info1 = new FWUIDispatchInfo();
		info1.fromTowerId = fromCtrl.towerInfo.id;
		info1.targetTowerId = toCtrl.towerInfo.id;
		info1.armyFaction = fromCtrl.towerInfo.faction;
		// The army id comes from the source tower for this target. A result of -1 aborts the tick
		// without sending anything.
		info1.armyId = fromCtrl.CreateArmyId(info1.targetTowerId);
		if(info1.armyId == -1){
			return;
		}

		// Sends at most 2 soldiers: 5 available sends 2, 1 available sends 1, and 0 sends 0.
		info1.dispatchCount = fromCtrl.towerInfo.soldierCount >= 2 ? 2 : fromCtrl.towerInfo.soldierCount;
		dispatchList.Add(info1);
		
		// The list always holds exactly this one dispatch record.
		pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
	}
	/// <summary>
	/// 关卡4的ai方法1 
	/// </summary>
	/// <param name="tower">Tower.</param>
	IEnumerator AI1ForLevel4(GameObject tower){
		// Loops forever at one-second intervals. It skips a tick while the tower reference is null
		// or the tower is not Red.
		while(true){
			if(tower != null){
				TowerController towerCtrl = tower.GetComponent<TowerController>();
				if(towerCtrl.towerInfo.faction == FWUIFactionColor.Red){
					// The soldier cost to upgrade comes from the tower's current type and level.
					// The tower must hold at least that many.
					int upgradeNeedCount = GameRegulation.GetUpgradeNeedSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level);
					// The state is a bit set. A tower with the Upgrading bit set is skipped, so a
					// second request is never stacked on one in progress. Upgrades stop at level
					// 3.
					if(((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Upgrading) == 0 && towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_3 && upgradeNeedCount <= towerCtrl.towerInfo.soldierCount){
						// Adding 1 to the level enum requests the next level's underlying value.
						pveManager.GetTowersManager().SendTowerUpgrade(towerCtrl.towerInfo.id,towerCtrl.towerInfo.level+1);
					}
				}
			}
			yield return new WaitForSeconds(1);
		}
	}
	/// <summary>
	/// 关卡4的ai方法2 
	/// </summary>
	/// <param name="fromTower">From tower.</param>
	IEnumerator AI2ForLevel4(GameObject fromTower){
		// Every 15 seconds, picks a Blue target at random, so the same tower can be hit several
		// times in a row.
		while(true){
			if(fromTower != null){
				TowerController fromCtrl = fromTower.GetComponent<TowerController>();
				if(fromCtrl != null && fromCtrl.towerInfo.faction == FWUIFactionColor.Red){
					List<GameObject> toTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
					GameObject toTower = null;
					if(toTowers != null && toTowers.Count > 0){
						int randomIndex = UnityEngine.Random.Range(0,toTowers.Count);
						toTower = toTowers[randomIndex];
						if(toTower != null){
							List<FWUIDispatchInfo> infos = new List<FWUIDispatchInfo>();
							FWUIDispatchInfo info = new FWUIDispatchInfo();
							info.fromTowerId = fromCtrl.towerInfo.id;
							TowerController toCtrl = toTower.GetComponent<TowerController>();
							info.targetTowerId = toCtrl.towerInfo.id;
							info.armyFaction = fromCtrl.towerInfo.faction;
							info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
							if(info.armyId == -1){
								// yield break ends this coroutine for good. After one -1 army id,
								// this tower never sends again.
								yield break;
							}
							else{
								const int CONSTDISPATCHCOUNT = 2;
								// Sends the smaller of the tower's soldiers and 2: 7 available
								// sends 2, 1 available sends 1.
								info.dispatchCount = fromCtrl.towerInfo.soldierCount < CONSTDISPATCHCOUNT ? fromCtrl.towerInfo.soldierCount : CONSTDISPATCHCOUNT;
								infos.Add(info);
								pveManager.GetTowersManager().SendTowerDispatchArmy(0,infos,null);
							}
						}
					}
				}
			}
			yield return new WaitForSeconds(15);
		}
	}
	/// <summary>
	/// 关卡5的ai方法1
	/// </summary>
	void AI1ForLevel5(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		// Needs at least two Red towers, one to receive and one to donate.
		List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
		if(towers == null || towers.Count <= 1){
			return;
		}
		// Works on a new list, so the Remove below leaves the list returned by the manager
		// untouched.
		towers = new List<GameObject>(towers.ToArray());
		
		GameObject fromTower = null;
		TowerController fromCtrl = null;
		
		foreach(GameObject tower in towers){
			fromCtrl = tower.GetComponent<TowerController>();
			// A Red tower counts as weak when it holds under a quarter of its maximum. With a
			// maximum of 40, any count under 10 qualifies. The first weak tower in list order is
			// chosen.
			if(fromCtrl.towerInfo.soldierCount < GameRegulation.GetMaxSoldierCount(fromCtrl.towerInfo.type,fromCtrl.towerInfo.level)*0.25f){
				fromTower = tower;
				break;
			}
		}
		// If no Red tower is weak, nothing is sent this second.
		if(fromTower == null){
			return;
		}
		towers.Remove(fromTower);
		if(towers.Count < 1){
			return;
		}
		// The donor is the first remaining Red tower in list order. From here on, toTower/toCtrl
		// is the donor and fromTower/fromCtrl is the weak tower, as the id assignments show.
		GameObject toTower = towers[0];
		TowerController toCtrl = toTower.GetComponent<TowerController>();
		List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
		FWUIDispatchInfo info1 = new FWUIDispatchInfo();
		info1.fromTowerId = toCtrl.towerInfo.id;
		info1.targetTowerId = fromCtrl.towerInfo.id;
		info1.armyFaction = toCtrl.towerInfo.faction;
		info1.armyId = toCtrl.CreateArmyId(info1.targetTowerId);
		if(info1.armyId == -1){
			return;
		}
		
		// The donor sends half its soldiers, truncated: 15 sends 7, and 1 sends 0.
		info1.dispatchCount = (int)(toCtrl.towerInfo.soldierCount/2f);
		dispatchList.Add(info1);
		
		pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
	}
	/// <summary>
	/// 关卡6的ai方法1,派兵ai
	/// </summary>
	/// <param name="aiTime">Ai time.</param>
	/// <param name="sendTime1">Send time.</param>
	IEnumerator AI1ForLevel6(float aiTime,float sendTime1){
		// Each loop first runs the immediate upgrade pass. It then checks whether the level 6
		// attack timer should start.
		while(true){
			TowersAutoUpgrade();
			// IsInvoking keeps the attack timer from being scheduled twice. Once started, it keeps
			// running even if tower 1 later drops below level 4.
			if(!IsInvoking("AI2ForLevel6") && pveManager != null && pveManager.GetTowersManager() != null){
				GameObject manTower = pveManager.GetTowersManager().GetTowerById(1);
				if(manTower != null){
					TowerController manCtrl =  manTower.GetComponent<TowerController>();
					// Tower 1 at the top level is the trigger for Red to begin attacking.
					if(manCtrl.towerInfo.level == FWUITowerLevel.TowerLevel_4){
						InvokeRepeating("AI2ForLevel6",0f,sendTime1);
					}
				}
			}
			yield return new WaitForSeconds(aiTime);
		}
	}
	/// <summary>
	/// 关卡6的ai方法2，派兵处理
	/// </summary>
	void AI2ForLevel6(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		GameObject toTower = null;
		// Targets the Colourless tower with the fewest soldiers. The 9999 start means a tower at
		// 9999 or more is never chosen, and on ties the first in list order wins.
		List<GameObject> colorLessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
		if(colorLessTowers != null && colorLessTowers.Count > 0){
			int  tempCount = 9999;
			TowerController tempCtrl = null;
			colorLessTowers.ForEach((GameObject tower)=>{
				tempCtrl = tower.GetComponent<TowerController>();
				if(tempCtrl.towerInfo.soldierCount < tempCount){
					tempCount = tempCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		// The weakest Blue tower is used only when no Colourless tower exists.
		if(toTower == null){
			int  tempCount = 9999;
			TowerController tempCtrl = null;
			List<GameObject> blueTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
			blueTowers.ForEach((GameObject tower)=>{
				tempCtrl = tower.GetComponent<TowerController>();
				if(tempCtrl.towerInfo.soldierCount < tempCount){
					tempCount = tempCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		if(toTower != null){
			
			List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			if(redTowers.Count != 0){
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				
				// One random Red tower is the only source for this attack.
				int index = UnityEngine.Random.Range(0,redTowers.Count);
				GameObject fromTower = redTowers[index];
				TowerController fromCtrl = fromTower.GetComponent<TowerController>();
				
				FWUIDispatchInfo info = new FWUIDispatchInfo();
				info.fromTowerId = fromCtrl.towerInfo.id;
				info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
				// Half the source's soldiers, truncated: 31 sends 15.
				info.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount/2f);
				info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
				if(info.armyId == -1){
					return;
				}
				info.armyFaction = fromCtrl.towerInfo.faction;
				dispatchList.Add(info);
				
				// The sum covers every record in the list. Here that is the single record built
				// above.
				int sendCount = 0;
				dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
					sendCount += dispatchInfo.dispatchCount;
				});
				// Attacks only when the force sent is larger than the target's garrison. Sending
				// 15 against 12 goes ahead; sending 15 against 15 does not.
				if(sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount){
					pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
				}
			}
		}
	}
	/// <summary>
	/// 关卡7的ai，派兵ai
	/// </summary>
	IEnumerator AI1ForLevel7(){
		while(true){
			// The wait comes before the work, so the first attack happens 8 seconds after start.
			yield return new WaitForSeconds(8);
			if (pveManager != null && pveManager.GetTowersManager() != null) {
				List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
				if(redTowers != null && redTowers.Count != 0){
					
					List<GameObject> towers = null;
					List<GameObject> colorLessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
					// Colourless towers are preferred as targets, and Blue towers are used only
					// when none are left.
					if(colorLessTowers != null && colorLessTowers.Count > 0){
						towers = colorLessTowers;
					}
					else{
						towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
					}
					
					if(towers != null && towers.Count > 0){
						// Picks the target with the fewest soldiers and records its id. Ties keep
						// the first tower in list order.
						int tempCount = 9999;
						int toTowerId = 0;
						TowerController towerCtrl = null;
						GameObject toTower = null;
						towers.ForEach((GameObject tower)=>{
							towerCtrl = tower.GetComponent<TowerController>();
							if(towerCtrl.towerInfo.soldierCount < tempCount){
								tempCount = towerCtrl.towerInfo.soldierCount;
								toTowerId = towerCtrl.towerInfo.id;
								toTower = tower;
							}
						});
						List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
						// With two Red towers or fewer, every Red tower sends half its soldiers.
						if(redTowers.Count <= 2){
							redTowers.ForEach((GameObject tower)=>{
								FWUIDispatchInfo info = new FWUIDispatchInfo();
								towerCtrl = tower.GetComponent<TowerController>();
								info.fromTowerId = towerCtrl.towerInfo.id;
								info.targetTowerId = toTowerId;
								info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
								info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
								if(info.armyId == -1){
									// Inside the lambda, return only skips this tower. The
									// remaining Red towers still add their records.
									return;
								}
								info.armyFaction = towerCtrl.towerInfo.faction;
								dispatchList.Add(info);
							});
						}
						else{
							float distance1 =0f;
							float distance2 = 0f;
							// Sorts Red towers by squared distance to the target, nearest first.
							// Squared length keeps the same order as true distance without a
							// square root.
							redTowers.Sort((GameObject tower1,GameObject tower2)=>{
								distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
								distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
								return distance1.CompareTo(distance2);
							});
							// Only the two nearest Red towers send. With more than two Red towers,
							// indices 0 and 1 always exist.
							for(int i=0;i<2;i++){
								FWUIDispatchInfo info = new FWUIDispatchInfo();
								GameObject tower = redTowers[i];
								towerCtrl = tower.GetComponent<TowerController>();
								info.fromTowerId = towerCtrl.towerInfo.id;
								info.targetTowerId = toTowerId;
								info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
								info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
								if(info.armyId == -1){
									// yield break here stops the whole level 7 coroutine, not just
									// this round.
									yield break;
								}
								info.armyFaction = towerCtrl.towerInfo.faction;
								dispatchList.Add(info);
							}
						}
						
						int sendCount = 0;
						dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
							sendCount += dispatchInfo.dispatchCount;
						});
						// Sends only when the combined force beats the target's garrison. Halves
						// of 20 and 16 give 10 + 8 = 18, which goes ahead against 17 but not
						// against 18.
						if(sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount){
							pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// 关卡8的ai ，派兵ai
	/// </summary>
	void AI1ForLevel8(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> toTowers = null;
		// Candidate targets are Colourless towers if any exist, otherwise Blue towers. Both are
		// copied into a new list.
		List<GameObject> colorLessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
		if(colorLessTowers != null && colorLessTowers.Count > 0){
			toTowers = new List<GameObject>(colorLessTowers.ToArray());
		}
		else{
			toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
		}
		if(toTowers != null && toTowers.Count > 0){
			GameObject toTower = null;
			TowerController toCtrl = null;
			//选择兵力最少的军事塔进行攻击
			List<GameObject> attackTowers = new List<GameObject>();
			toTowers.ForEach((GameObject tower)=>{
				toCtrl = tower.GetComponent<TowerController>();
				// Attack-type towers are preferred among the candidates. If none exist, every
				// candidate stays eligible.
				if(toCtrl.towerInfo.type == FWUITowerType.AttackTower){
					attackTowers.Add(tower);
				}
			});
			if(attackTowers.Count !=0 ){
				toTowers = attackTowers;
			}
			int tempCount = 9999;
			// The target is the candidate with the fewest soldiers.
			toTowers.ForEach((GameObject tower)=>{
				toCtrl = tower.GetComponent<TowerController>();
				if(toCtrl.towerInfo.soldierCount < tempCount){
					tempCount = toCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
			if(toTower != null){
				toCtrl = toTower.GetComponent<TowerController>();
				
				List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
				if(redTowers.Count == 0){
					return;
				}
				
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				FWUIDispatchInfo info = new FWUIDispatchInfo();
				
				//去除兵力不到目标塔一半兵力的防御塔，兵力不足派兵的危险
				GameObject tempTower = null;
				TowerController tempCtrl = null;
				// Walks backwards so that Remove does not shift the indices still to be visited.
				for(int i=redTowers.Count-1;i>=0;i--){
					tempTower = redTowers[i];
					tempCtrl = tempTower.GetComponent<TowerController>();
					// Drops Red towers holding less than half the target's garrison. Against a
					// target of 20, a Red tower with 9 is dropped and one with 10 stays.
					if(tempCtrl.towerInfo.soldierCount < toCtrl.towerInfo.soldierCount*0.5f){
						redTowers.Remove(tempTower);
					}
				}
				if(redTowers.Count == 0){
					return;
				}
				// 离目标塔距离较近的优先派兵
				if(redTowers.Count > 3){
					float distance1 =0f;
					float distance2 = 0f;
					redTowers.Sort((GameObject tower1,GameObject tower2)=>{
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
				}
				// 派兵
				int index = UnityEngine.Random.Range(0,redTowers.Count > 3 ? 3:redTowers.Count);
				GameObject fromTower = redTowers[index];
				tempCtrl = fromTower.GetComponent<TowerController>();
				info.fromTowerId = tempCtrl.towerInfo.id;
				info.targetTowerId = toCtrl.towerInfo.id;
				// Sends half the chosen tower's soldiers. This routine has no check against the
				// target's garrison.
				info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount*0.5f);
				info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
				if(info.armyId == -1){
					return;
				}
				info.armyFaction = tempCtrl.towerInfo.faction;
				dispatchList.Add(info);
				pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
			}
		}
	}
	/// <summary>
	/// 关卡10的ai方法1，派兵ai，定期增兵
	/// </summary>
	void AI1ForLevel10(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		// Tower 8 is the fixed destination. If it is missing or Blue, this one-time call does
		// nothing.
		GameObject toTower = pveManager.GetTowersManager().GetTowerById(8);
		if(toTower == null){
			return;
		}
		TowerController toCtrl = toTower.GetComponent<TowerController>();
		if(toCtrl.towerInfo.faction == FWUIFactionColor.Blue){
			return;
		}
		
		List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
		List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
		// Up to two Red towers all send. With more, only the two nearest to tower 8 send.
		if(fromTowers.Count <= 2 ){
			fromTowers.ForEach((GameObject tower)=>{
				FWUIDispatchInfo info = new FWUIDispatchInfo();
				TowerController towerCtrl = tower.GetComponent<TowerController>();
				info.fromTowerId = towerCtrl.towerInfo.id;
				
				info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
				info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
				info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
				if(info.armyId == -1){
					// This return is inside the lambda, so only this tower is skipped.
					return;
				}
				info.armyFaction = towerCtrl.towerInfo.faction;
				dispatchList.Add(info);
			});
		}
		else{
			float distance1 =0f;
			float distance2 =0f;
			fromTowers.Sort((GameObject tower1,GameObject tower2)=>{
				distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
				distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
				return distance1.CompareTo(distance2);
			});
			for(int i=0;i<2;i++){
				FWUIDispatchInfo info = new FWUIDispatchInfo();
				
				GameObject tower = fromTowers[i];
				TowerController towerCtrl = tower.GetComponent<TowerController>();
				info.fromTowerId = towerCtrl.towerInfo.id;
				
				info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
				info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
				info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
				if(info.armyId == -1){
					// This return is in a plain loop. It leaves the whole method, and records
					// already built are never sent.
					return;
				}
				info.armyFaction = towerCtrl.towerInfo.faction;
				dispatchList.Add(info);
			}
		}
		int sendCount = 0;
		dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
			sendCount += dispatchInfo.dispatchCount;
		});
		// Sends only if the combined halves exceed tower 8's current soldiers. With no Red towers,
		// the sum is 0 and nothing is sent.
		if(sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount){
			pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
		}
	}
	/// <summary>
	/// 关卡10的AI方法2，派兵ai
	/// </summary>
	void AI2ForLevel10(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());
		// Falls back to Blue targets only when no Colourless tower is left.
		if(toTowers == null || toTowers.Count ==0){
			toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
		}
		if(toTowers != null && toTowers.Count > 0){
			// Sorts candidates by soldier count, fewest first.
			toTowers.Sort((GameObject tower1,GameObject tower2)=>{
				return tower1.GetComponent<TowerController>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerController>().towerInfo.soldierCount);
			});
			GameObject toTower = null;
			if(toTowers.Count <= 1){
				toTower = toTowers[0];
			}
			else{
				// Random.Range with ints excludes the upper bound, so the index is 0 or 1. The
				// target is one of the two weakest.
				int index = UnityEngine.Random.Range(0,2);
				toTower = toTowers[index];
			}
			
			if(toTower != null){
				List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
				
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				// Same source rule as AI1ForLevel10: all Red towers if two or fewer, otherwise the
				// two nearest to the target.
				if(fromTowers.Count <= 2 ){
					fromTowers.ForEach((GameObject tower)=>{
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						TowerController towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else{
					float distance1 =0f;
					float distance2 =0f;
					fromTowers.Sort((GameObject tower1,GameObject tower2)=>{
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					for(int i=0;i<2;i++){
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						
						GameObject tower = fromTowers[i];
						TowerController towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
						
					}
				}
				
				
				int sendCount = 0;
				dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
					sendCount += dispatchInfo.dispatchCount;
				});
				// The attack goes ahead only when the summed halves exceed the target's soldiers.
				if(sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount){
					pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
				}
			}
		}
	}
	/// <summary>
	/// 关卡10的ai方法3 防止兵力太多导致浪费
	/// </summary>
	void AI3ForLevel10(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		// Despite its name, this list holds the Red towers. It supplies both the tower in need and
		// the donors.
		List<GameObject> toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		// Needs at least two Red towers, so that one can help another.
		if(toTowers != null && toTowers.Count > 1){
			FWUIDispatchInfo info;
			List<GameObject> fromTowers = new List<GameObject>();
			
			TowerController towerCtrl = null;
			foreach(GameObject tower in toTowers){
				towerCtrl = tower.GetComponent<TowerController>();
				// A Red tower needs help when its Fighting bit is set and it holds under 40% of
				// its maximum. With a maximum of 50, counts below 20 qualify.
				if(((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount <0.4f*GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level) ){
					fromTowers.Add(tower);
				}
			}
			if(fromTowers.Count == 0){
				return;
			}
			
			// One tower in need is chosen at random and removed from the donor list, so it never
			// sends to itself.
			int index = UnityEngine.Random.Range(0,fromTowers.Count);
			GameObject toTower = fromTowers[index];
			toTowers.Remove(toTower);
			List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
			// Three donors or fewer all send half their soldiers.
			if(toTowers.Count <= 3){
				toTowers.ForEach((GameObject tower)=>{
					info = new FWUIDispatchInfo();
					towerCtrl = tower.GetComponent<TowerController>();
					info.fromTowerId = towerCtrl.towerInfo.id;
					info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
					info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
					info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
					if(info.armyId == -1){
						return;
					}
					info.armyFaction = towerCtrl.towerInfo.faction;
					dispatchList.Add(info);
				});
			}
			else{
				int index1 = 0;
				GameObject toTower1 = null;
				for(int i=0;i<3;i++){
					info = new FWUIDispatchInfo();
					// With more than three donors, picks three distinct donors at random, because
					// each pick is removed from the list at the end of the loop.
					index1 = UnityEngine.Random.Range(0,toTowers.Count);
					toTower1 = toTowers[index1];
					towerCtrl = toTower1.GetComponent<TowerController>();
					info.fromTowerId = towerCtrl.towerInfo.id;
					info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
					info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
					info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
					if(info.armyId == -1){
						return;
					}
					info.armyFaction = towerCtrl.towerInfo.faction;
					dispatchList.Add(info);
					
					toTowers.Remove(toTower1);
				}
			}
			// Sends without comparing force to garrison. The list may hold fewer records than
			// donors if some army ids came back -1.
			pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
		}
	}
	/// <summary>
	/// 关卡11的ai方法1
	/// </summary>
	void AI1ForLevel11(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());
		// Fewer than two Colourless towers switches the target pool to Blue. A single remaining
		// Colourless tower is therefore ignored here.
		if(toTowers.Count < 2){
			toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
		}
		if(toTowers == null || toTowers.Count ==0){
			return;
		}
		
		toTowers.Sort((GameObject tower1,GameObject tower2)=>{
			return tower1.GetComponent<TowerController>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerController>().towerInfo.soldierCount);
		});
		// Sorted fewest first; the target is index 0 when only one candidate exists, otherwise 0
		// or 1 at random.
		int temp1 = toTowers.Count == 1 ? 0 : UnityEngine.Random.Range(0,2);
		GameObject toTower1 = toTowers[temp1];
		TowerController toTower1Ctrl = toTower1.GetComponent<TowerController>();
		
		List<GameObject> fromTowers1 = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
		
		if(fromTowers1.Count == 0){
			return;
		}
		List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
		// The first source is a random Red tower sending half its soldiers.
		int count2 = UnityEngine.Random.Range(0,fromTowers1.Count);
		GameObject fromTower1 = fromTowers1[count2];
		TowerController fromTower1Ctrl = fromTower1.GetComponent<TowerController>();
		FWUIDispatchInfo info1 = new FWUIDispatchInfo();
		info1.fromTowerId = fromTower1Ctrl.towerInfo.id;
		info1.targetTowerId = toTower1Ctrl.towerInfo.id;
		info1.dispatchCount = (int)(fromTower1Ctrl.towerInfo.soldierCount*0.5f);
		info1.armyId = fromTower1Ctrl.CreateArmyId(info1.targetTowerId);
		if(info1.armyId == -1){
			return;
		}
		info1.armyFaction = fromTower1Ctrl.towerInfo.faction;
		dispatchList.Add(info1);
		// Removing the first source keeps the second pick distinct from it.
		fromTowers1.Remove(fromTower1);
		
		// A second Red tower is added only if one exists.
		if(fromTowers1.Count != 0){
			
			int count3 = UnityEngine.Random.Range(0,fromTowers1.Count);
			GameObject fromTower2 = fromTowers1[count3];
			TowerController fromTower2Ctrl = fromTower2.GetComponent<TowerController>();
			FWUIDispatchInfo info2 = new FWUIDispatchInfo();
			info2.fromTowerId = fromTower2Ctrl.towerInfo.id;
			info2.targetTowerId = toTower1Ctrl.towerInfo.id;
			info2.dispatchCount = (int)(fromTower2Ctrl.towerInfo.soldierCount*0.5f);
			info2.armyId = fromTower2Ctrl.CreateArmyId(info2.targetTowerId);
			if(info2.armyId == -1){
				return;
			}
			info2.armyFaction = fromTower2Ctrl.towerInfo.faction;
			dispatchList.Add(info2);
		}
		
		int sendCount = 0;
		dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
			sendCount += dispatchInfo.dispatchCount;
		});
		// The combined force must exceed the target's garrison, for example 12 + 9 = 21 against
		// 20, or nothing is sent.
		if(sendCount > toTower1.GetComponent<TowerController>().towerInfo.soldierCount){
			pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
		}
	}
	/// <summary>
	/// 关卡11的ai方法2
	/// </summary>
	void AI2ForLevel11(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		// Same relief scheme as AI3ForLevel10, but with a 25% threshold and a single donor.
		List<GameObject> toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		if(toTowers != null && toTowers.Count > 1){
			List<GameObject> fromTowers = new List<GameObject>();
			TowerController towerCtrl = null;
			foreach(GameObject tower in toTowers){
				towerCtrl = tower.GetComponent<TowerController>();
				// Fighting and under a quarter of maximum: with a maximum of 40, counts below 10
				// qualify.
				if(((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount <0.25f*GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level) ){
					fromTowers.Add(tower);
				}
			}
			if(fromTowers.Count == 0){
				return;
			}
			
			int index = UnityEngine.Random.Range(0,fromTowers.Count);
			// The randomly chosen tower in need is taken out of the donor list.
			GameObject toTower = fromTowers[index];
			toTowers.Remove(toTower);
			if(toTowers.Count < 0){
				return;
			}
			// Because at least two Red towers were required above, at least one donor remains
			// after the removal.
			int index1 = UnityEngine.Random.Range(0,toTowers.Count);
			GameObject toTower1 = toTowers[index1];
			TowerController toTower1Ctrl = toTower1.GetComponent<TowerController>();
			
			List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
			FWUIDispatchInfo info = new FWUIDispatchInfo();
			info.fromTowerId = toTower1Ctrl.towerInfo.id;
			info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
			// The donor sends half its soldiers to the tower in need, with no garrison comparison.
			info.dispatchCount = (int)(toTower1Ctrl.towerInfo.soldierCount/2f);
			info.armyId = toTower1Ctrl.CreateArmyId(info.targetTowerId);
			if(info.armyId == -1){
                return;
            }
			info.armyFaction = toTower1Ctrl.towerInfo.faction;
			dispatchList.Add(info);
			pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
		}
	}
	/// <summary>
	/// 关卡12的ai方法1,派兵ai
	/// </summary>
	/// <param name="aiTime">Ai time.</param>
	/// <param name="sendTime2">Send time.</param>
	IEnumerator AI1ForLevel12(float aiTime,float sendTime2){
		while(true){
			// Each loop runs the delayed upgrade pass. It also checks whether every Red tower has
			// reached level 4.
			TowersAutoUpgradeWithDelay();
			if(!IsInvoking("AI2ForLevel12")){
				bool allMax = true;
				if (pveManager != null && pveManager.GetTowersManager() != null) {
					List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
					TowerController towerCtrl = null;
					// Any Red tower below level 4 blocks the attack timer. With an empty Red list,
					// allMax stays true and the timer is scheduled.
					foreach(GameObject tower in redTowers){
						towerCtrl = tower.GetComponent<TowerController>();
						if(towerCtrl.towerInfo.level != FWUITowerLevel.TowerLevel_4){
							allMax = false;
							break;
						}
					}
					if(allMax){
						// IsInvoking above keeps this timer from being scheduled more than once.
						InvokeRepeating("AI2ForLevel12",0f,sendTime2);
					}
				}
			}
			yield return new WaitForSeconds(aiTime);
		}
	}
	/// <summary>
	/// 关卡12的ai方法2，派兵处理
	/// </summary>
	void AI2ForLevel12(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		GameObject toTower = null;
		// First choice of target is the non-Red production tower with the fewest soldiers.
		List<GameObject> towers = pveManager.GetTowersManager().GetTowersForType(FWUITowerType.ProducationTower);
		if(towers != null && towers.Count > 0){
			int  tempCount = 9999;
			TowerController tempCtrl = null;
			towers.ForEach((GameObject tower)=>{
				tempCtrl = tower.GetComponent<TowerController>();
				if(tempCtrl.towerInfo.faction != FWUIFactionColor.Red && tempCtrl.towerInfo.soldierCount < tempCount){
					tempCount = tempCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		// 目标塔没找到生产塔找兵阵塔
		if(toTower == null){
			int  tempCount = 9999;
			TowerController tempCtrl = null;
			List<GameObject> pveTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());
			pveTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
			pveTowers.ForEach((GameObject tower)=>{
				tempCtrl = tower.GetComponent<TowerController>();
				if(tempCtrl.towerInfo.soldierCount < tempCount){
					tempCount = tempCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		if(toTower != null){
			List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			if(redTowers.Count >0 ){
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				
				// Random.Range(2,4) with ints yields 2 or 3. That is the number of Red towers that
				// will send.
				int index = UnityEngine.Random.Range(2,4);
				// If there are no more Red towers than that number, every Red tower sends half its
				// soldiers.
				if(redTowers.Count <= index){
					redTowers.ForEach((GameObject tower)=>{
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						TowerController towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else{
					for(int i =0;i<index;i++){
						// Otherwise, picks that many distinct Red towers at random, each removed
						// after use.
						int temp = UnityEngine.Random.Range(0,redTowers.Count);
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject fromTower = redTowers[temp];
						TowerController towerCtrl = fromTower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.armyFaction = towerCtrl.towerInfo.faction;
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
                            return;
                        }
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						dispatchList.Add(info);
						redTowers.Remove(fromTower);
					}
				}		
				int sendCount = 0;
				dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
					sendCount += dispatchInfo.dispatchCount;
				});
				// Sends only if the combined halves exceed the target's garrison.
				if(sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount){
					pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
				}
			}
		}
	}
	/// <summary>
	/// 关卡13的ai方法1
	/// </summary>
	void AI1ForLevel13(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		if(fromTowers != null && fromTowers.Count > 0){
			
			GameObject fromTower = null;
			TowerController fromCtrl = null;
			// Starting at -1 means a tower with 0 soldiers can still be chosen. The source is the
			// Red tower with the most soldiers, and the first wins ties.
			int temp = -1;
			fromTowers.ForEach((GameObject tower)=>{
				fromCtrl = tower.GetComponent<TowerController>();
				if(fromCtrl.towerInfo.soldierCount > temp){
					temp = fromCtrl.towerInfo.soldierCount;
					fromTower = tower;
				}
			});
			
			if(fromTower != null){
				List<GameObject> toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
				if(toTowers != null && toTowers.Count > 0){
					
					//根据距离排序目标塔，从近到远
					float distance1 =0f;
					float distance2 = 0f;
					// Sorts Blue towers by squared distance from the source, nearest first. The
					// nearest one becomes the target.
					toTowers.Sort((GameObject tower1,GameObject tower2)=>{
						distance1 = (tower1.transform.position - fromTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - fromTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					GameObject toTower = toTowers[0];
					TowerController toCtrl = toTower.GetComponent<TowerController>();
					
					fromCtrl = fromTower.GetComponent<TowerController>();
					
					List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
					FWUIDispatchInfo info = new FWUIDispatchInfo();
					info.fromTowerId = fromCtrl.towerInfo.id;
					info.targetTowerId = toCtrl.towerInfo.id;
					// Sends half the strongest tower's soldiers at the nearest Blue tower every 13
					// seconds, with no garrison comparison.
					info.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount*0.5f);
					info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
					if(info.armyId == -1){
						return;
					}
					info.armyFaction = fromCtrl.towerInfo.faction;
					dispatchList.Add(info);
					pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
				}
			}
		}
	}
	/// <summary>
	/// 关卡14的ai方法AI1ForLevel14_backup备用
	/// </summary>
	void AI1ForLevel14_backup(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> toTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
		if(toTowers == null || toTowers.Count == 0){
			return;
		}
		// Acts only while every Blue tower is a production tower. Any other Blue type stops the
		// attack for this tick.
		bool allProduction = true;
		TowerController towerCtrl = null;
		toTowers.ForEach((GameObject tower)=>{
			towerCtrl = tower.GetComponent<TowerController>();
			if(towerCtrl.towerInfo.type != FWUITowerType.ProducationTower){
				allProduction = false;
			}
		});
		if(allProduction == false){
			return;
		}
		
		int index = UnityEngine.Random.Range(0,toTowers.Count);
		GameObject toTower = toTowers[index];
		
		// Tower 1 is the fixed source whatever its faction. It is only checked for existence.
		GameObject fromTower =pveManager.GetTowersManager().GetTowerById(1);
		if(fromTower == null){
			return;
		}
		towerCtrl = fromTower.GetComponent<TowerController>();
		
		List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
		FWUIDispatchInfo info = new FWUIDispatchInfo();
		info.fromTowerId = towerCtrl.towerInfo.id;
		info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
		// Sends at most 3 soldiers: 10 available sends 3, 2 available sends 2.
		info.dispatchCount = towerCtrl.towerInfo.soldierCount > 3 ? 3 : towerCtrl.towerInfo.soldierCount;
		info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
		if(info.armyId == -1){
			return;
		}
		info.armyFaction = towerCtrl.towerInfo.faction;
		dispatchList.Add(info);
		pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
	}
	/// <summary>
	/// 关卡14的ai方法1,派兵ai
	/// </summary>
	/// <param name="aiTime">Ai time.</param>
	/// <param name="sendTime1">Send time.</param>
	IEnumerator AI1ForLevel14(float aiTime,float sendTime1){
		while(true){
			// Same trigger as AI1ForLevel12: delayed upgrades each loop, and the attack timer
			// starts once every Red tower is level 4.
			TowersAutoUpgradeWithDelay();
			if(!IsInvoking("AI2ForLevel14")){
				bool allMax = true;
				if (pveManager != null && pveManager.GetTowersManager() != null) {
					List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
					TowerController towerCtrl = null;
					foreach(GameObject tower in redTowers){
						towerCtrl = tower.GetComponent<TowerController>();
						if(towerCtrl.towerInfo.level != FWUITowerLevel.TowerLevel_4){
							allMax = false;
							break;
						}
					}
					if(allMax){
						InvokeRepeating("AI2ForLevel14",0f,sendTime1);
					}
				}
			}
			yield return new WaitForSeconds(aiTime);
		}
	}
	/// <summary>
	/// 关卡14的ai方法2，派兵处理
	/// </summary>
	void AI2ForLevel14(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		GameObject toTower = null;
		// Same target and source selection as AI2ForLevel12: weakest non-Red production tower,
		// then the weakest Colourless or Blue tower, with 2 or 3 Red sources.
		List<GameObject> towers = pveManager.GetTowersManager().GetTowersForType(FWUITowerType.ProducationTower);
		if(towers != null && towers.Count > 0){
			int  tempCount = 9999;
			TowerController tempCtrl = null;
			towers.ForEach((GameObject tower)=>{
				tempCtrl = tower.GetComponent<TowerController>();
				if(tempCtrl.towerInfo.faction != FWUIFactionColor.Red && tempCtrl.towerInfo.soldierCount < tempCount){
					tempCount = tempCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		// 目标塔没找到生产塔找兵阵塔
		if(toTower == null){
			int  tempCount = 9999;
			TowerController tempCtrl = null;
			List<GameObject> pveTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());
			pveTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
			pveTowers.ForEach((GameObject tower)=>{
				tempCtrl = tower.GetComponent<TowerController>();
				if(tempCtrl.towerInfo.soldierCount < tempCount){
					tempCount = tempCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		if(toTower != null){
			List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			if(redTowers.Count >0 ){
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				
				// Yields 2 or 3, the number of Red towers asked to send.
				int index = UnityEngine.Random.Range(2,4);
				if(redTowers.Count <= index){
					redTowers.ForEach((GameObject tower)=>{
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						TowerController towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else{
					for(int i =0;i<index;i++){
						int temp = UnityEngine.Random.Range(0,redTowers.Count);
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject fromTower = redTowers[temp];
						TowerController towerCtrl = fromTower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.armyFaction = towerCtrl.towerInfo.faction;
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
                            return;
                        }
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						dispatchList.Add(info);
						redTowers.Remove(fromTower);
					}
				}		
				int sendCount = 0;
				dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
					sendCount += dispatchInfo.dispatchCount;
				});
				// Sends only when the summed force exceeds the target's soldiers.
				if(sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount){
					pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
				}
			}
		}
	}
	/// <summary>
	/// 关卡14的ai方法3，派兵ai，兵力低于一半时候派兵
	/// </summary>
	void AI3ForLevel14(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		if(fromTowers != null && fromTowers.Count > 1){
			GameObject toTower = null;
			TowerController towerCtrl = null;
			// Finds the first Red tower, in list order, that is fighting and below half of its
			// maximum.
			foreach(GameObject tower in fromTowers){
				towerCtrl = tower.GetComponent<TowerController>();
				// The test soldierCount*2 < max means strictly below half. With a maximum of 40,
				// 19 qualifies (38 < 40) and 20 does not.
				if(((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount*2 < GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level) ){
					toTower = tower;
					// The break right after Remove is required. Continuing a foreach over a List
					// after changing it throws InvalidOperationException.
					fromTowers.Remove(tower);
					break;
				}
			}

			if(toTower != null){
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				// Two or fewer remaining Red towers all send half. With more, the two nearest to
				// the tower in need send.
				if(fromTowers.Count <= 2 ){
					fromTowers.ForEach((GameObject tower)=>{
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else{
					float distance1 =0f;
					float distance2 =0f;
					fromTowers.Sort((GameObject tower1,GameObject tower2)=>{
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					for(int i=0;i<2;i++){
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject tower = fromTowers[i];
						towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					}
				}
				// Sends without a garrison comparison. The list is empty if no donor produced a
				// valid army id.
				pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
			}
		}
	}
	/// <summary>
	/// 关卡16的ai方法1
	/// </summary>
	void AI1ForLevel16(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		GameObject toTower = null;
		// First choice of target is the non-Red attack tower with the fewest soldiers. Otherwise
		// the weakest Blue tower is used.
		List<GameObject> towers = pveManager.GetTowersManager().GetTowersForType(FWUITowerType.AttackTower);
		if(towers != null && towers.Count > 0){
			int  tempCount = 9999;
			TowerController tempCtrl = null;
			towers.ForEach((GameObject tower)=>{
				tempCtrl = tower.GetComponent<TowerController>();
				if(tempCtrl.towerInfo.faction != FWUIFactionColor.Red && tempCtrl.towerInfo.soldierCount < tempCount){
					tempCount = tempCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
		}
		if(toTower == null){
			int  tempCount = 9999;
			TowerController tempCtrl = null;
			List<GameObject> towers1 = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
			// Only this fallback guards against a null Blue list before copying it.
			if(towers1 != null){
				towers1 = new List<GameObject>(towers1.ToArray());
				towers1.ForEach((GameObject tower)=>{
					tempCtrl = tower.GetComponent<TowerController>();
					if(tempCtrl.towerInfo.soldierCount < tempCount){
						tempCount = tempCtrl.towerInfo.soldierCount;
						toTower = tower;
					}
				});
			}
		}
		if(toTower != null){
			List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
			if(redTowers != null && redTowers.Count >0 ){
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				
				// Three or fewer Red towers all send half. With more, three distinct ones are
				// drawn at random.
				if(redTowers.Count <= 3){
					redTowers.ForEach((GameObject tower)=>{
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						TowerController towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else{
					for(int i =0;i<3;i++){
						int temp = UnityEngine.Random.Range(0,redTowers.Count);
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject fromTower = redTowers[temp];
						TowerController towerCtrl = fromTower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.armyFaction = towerCtrl.towerInfo.faction;
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						dispatchList.Add(info);
						redTowers.Remove(fromTower);
					}
				}		
				int sendCount = 0;
				dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
					sendCount += dispatchInfo.dispatchCount;
				});
				// Attacks only when the combined halves exceed the target's garrison.
				if(sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount){
					pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
				}
			}
		}
	}
	/// <summary>
	/// 关卡16的ai方法2，派兵ai
	/// </summary>
	void AI2ForLevel16(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		// Same relief rule as AI3ForLevel14: the first fighting Red tower below half capacity gets
		// help from up to two nearest Red towers.
		List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		if(fromTowers != null && fromTowers.Count > 1){
			GameObject toTower = null;
			TowerController towerCtrl = null;
			foreach(GameObject tower in fromTowers){
				towerCtrl = tower.GetComponent<TowerController>();
				if(((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount*2 < GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level) ){
					toTower = tower;
					// Remove followed at once by break avoids the exception from modifying the
					// list during foreach.
					fromTowers.Remove(tower);
					break;
				}
			}
			
			if(toTower != null){
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				if(fromTowers.Count <= 2 ){
					fromTowers.ForEach((GameObject tower)=>{
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else{
					float distance1 =0f;
					float distance2 =0f;
					fromTowers.Sort((GameObject tower1,GameObject tower2)=>{
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					for(int i=0;i<2;i++){
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject tower = fromTowers[i];
						towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					}
				}
				pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
			}
		}
	}
	/// <summary>
	/// 关卡15的ai方法1
	/// </summary>
	void AI1ForLevel15(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		// Same relief rule as AI3ForLevel14, run every second on level 15.
		List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		if(fromTowers != null && fromTowers.Count > 1){
			GameObject toTower = null;
			TowerController towerCtrl = null;
			foreach(GameObject tower in fromTowers){
				towerCtrl = tower.GetComponent<TowerController>();
				if(((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount*2 < GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level) ){
					toTower = tower;
					// The tower in need leaves the donor list before donors are chosen.
					fromTowers.Remove(tower);
					break;
				}
			}
			
			if(toTower != null){
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				if(fromTowers.Count <= 2 ){
					fromTowers.ForEach((GameObject tower)=>{
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else{
					float distance1 =0f;
					float distance2 =0f;
					fromTowers.Sort((GameObject tower1,GameObject tower2)=>{
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					for(int i=0;i<2;i++){
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject tower = fromTowers[i];
						towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					}
				}
				pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
			}
		}
	}
	/// <summary>
	/// 关卡17的ai方法1，派兵ai
	/// </summary>
	void AI1ForLevel17(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> toTowers = null;
		List<GameObject> colorLessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
		// Targets are Colourless towers while any remain, then Blue towers, and the weakest is
		// chosen.
		if(colorLessTowers != null && colorLessTowers.Count > 0){
			toTowers = new List<GameObject>(colorLessTowers.ToArray());
		}
		else{
			toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
		}
		if(toTowers != null && toTowers.Count > 0){
			
			GameObject toTower = null;
			TowerController towerCtrl = null;
			int tempCount = 9999;
			toTowers.ForEach((GameObject tower)=>{
				towerCtrl = tower.GetComponent<TowerController>();
				if(towerCtrl.towerInfo.soldierCount < tempCount){
					tempCount = towerCtrl.towerInfo.soldierCount;
					toTower = tower;
				}
			});
			if(toTower != null){
				
				List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
				if(redTowers.Count == 0){
					return;
				}
				
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				
				// With three Red towers or fewer, all of them are considered in list order.
				if(redTowers.Count <= 3){
					foreach(GameObject tempTower in redTowers){
						towerCtrl = tempTower.GetComponent<TowerController>();
						// 中心塔不进攻
						if(towerCtrl.towerInfo.id == 1 || towerCtrl.towerInfo.id == 3){
							continue ;	
						}
						FWUIDispatchInfo info1 = new FWUIDispatchInfo();
						info1.fromTowerId = towerCtrl.towerInfo.id;
						info1.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info1.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info1.armyId = towerCtrl.CreateArmyId(info1.targetTowerId);
						if(info1.armyId == -1){
							// This return is in a plain foreach. It leaves the method, and records
							// already built are not sent.
							return;
						}
						info1.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info1);
					}
				}
				else{
					float distance1 =0f;
					float distance2 = 0f;
					// With more than three Red towers, they are sorted nearest first. The loop
					// takes the closest ones that are not tower 1 or 3.
					redTowers.Sort((GameObject tower1,GameObject tower2)=>{
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					for(int i=0;i<redTowers.Count;i++){
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject tower = redTowers[i];
						towerCtrl = tower.GetComponent<TowerController>();
						// 中心塔不进攻
						if(towerCtrl.towerInfo.id == 1 || towerCtrl.towerInfo.id == 3){
							continue ;	
						}
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
						// Stops once three records are collected. Skipped towers do not count
						// toward the three.
						if(dispatchList.Count == 3){
							break;
						}
					}
				}
				
				int sendCount = 0;
				dispatchList.ForEach((FWUIDispatchInfo dispatchInfo)=>{
					sendCount += dispatchInfo.dispatchCount;
				});
				// The combined halves must exceed the target's garrison for the attack to go
				// ahead.
				if(sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount){
					pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
				}
			}
		}
	}
	/// <summary>
	/// 关卡17的ai方法二,满人大军塔会一补
	/// </summary>
	void AI2ForLevel17(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		// Same relief rule as AI3ForLevel14: the first fighting Red tower below half capacity is
		// helped by up to two nearest Red towers.
		List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
		if(fromTowers != null && fromTowers.Count > 1){
			GameObject toTower = null;
			TowerController towerCtrl = null;
			foreach(GameObject tower in fromTowers){
				towerCtrl = tower.GetComponent<TowerController>();
				if(((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount*2 < GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level) ){
					toTower = tower;
					// The break after Remove keeps the foreach from continuing over a changed
					// list.
					fromTowers.Remove(tower);
					break;
				}
			}
			
			if(toTower != null){
				List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
				if(fromTowers.Count <= 2 ){
					fromTowers.ForEach((GameObject tower)=>{
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					});
				}
				else{
					float distance1 =0f;
					float distance2 =0f;
					fromTowers.Sort((GameObject tower1,GameObject tower2)=>{
						distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
						distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
						return distance1.CompareTo(distance2);
					});
					for(int i=0;i<2;i++){
						FWUIDispatchInfo info = new FWUIDispatchInfo();
						GameObject tower = fromTowers[i];
						towerCtrl = tower.GetComponent<TowerController>();
						info.fromTowerId = towerCtrl.towerInfo.id;
						info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
						info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
						info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
						if(info.armyId == -1){
							return;
						}
						info.armyFaction = towerCtrl.towerInfo.faction;
						dispatchList.Add(info);
					}
				}
				pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
			}
		}
	}
	/// <summary>
	/// 关卡18的ai方法一增兵ai
	/// </summary>
	void AI1ForLevel18(){

		// Reinforcement only happens while Red's total soldier count is 200 or less.
		int soldierSumCount = pveManager.GetFactionSoldierCount(FWUIFactionColor.Red);
		if(soldierSumCount <= 200){
			if (pveManager == null || pveManager.GetTowersManager() == null) {
				return;
			}
			List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
			if(towers != null && towers.Count > 0){
				int  tempCount = 9999;
				TowerController tempCtrl = null;
				GameObject tempTower = null;
				// Picks the Red tower with the fewest soldiers. tempTower and tempCtrl are
				// captured by the lambda below.
				towers.ForEach((GameObject tower)=>{
					tempCtrl = tower.GetComponent<TowerController>();
					if(tempCtrl.towerInfo.soldierCount < tempCount){
						tempTower = tower;
						tempCount = tempCtrl.towerInfo.soldierCount;
					}
				});
				// Spawns the reinforcement effect prefab loaded from the Resources path. A new one
				// is created on every 2.5-second tick while the total stays at 200 or below.
				GameObject obj = (GameObject)Instantiate(Resources.Load("PVE/ZengBingAnimation"));
				// Places the effect 50 units above the tower and 1 unit nearer on z, at the same
				// scale as the tower.
				obj.transform.position = tempTower.transform.position + new Vector3(0,50,-1);
				obj.transform.localScale = tempTower.transform.localScale;
				tk2dSpriteAnimator animator = obj.GetComponent<tk2dSpriteAnimator>();
				// The soldiers are granted only when the animation finishes, not when it is
				// spawned.
				animator.AnimationCompleted = (tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip)=>{
					if(tempTower != null){
						tempCtrl = tempTower.GetComponent<TowerController>();
						// Adds 50 soldiers only if the tower is still Red when the animation ends,
						// since it may have been captured meanwhile.
						if(tempCtrl.towerInfo.faction == FWUIFactionColor.Red){
							tempCtrl.ChangeSoldierCount(50,false);
						}
						// The effect object is removed once its callback has handled the tower.
						Destroy(obj);
					}
				};
			}
		}
	}
	/// <summary>
	/// 塔自动升级
	/// 满足条件立刻升级
	/// </summary>
	void TowersAutoUpgrade(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
		if(towers != null && towers.Count > 0){
			TowerController towerCtrl = null;
			int needCount = 0;
			towers.ForEach((GameObject tower)=>{
				towerCtrl = tower.GetComponent<TowerController>();
				needCount = GameRegulation.GetUpgradeNeedSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level);
				// Requests an upgrade at once for every Red tower that meets all four tests. A
				// willUpgrade flag still set from a pending delayed upgrade blocks it, so the two
				// upgrade passes can share a level.
				if(!towerCtrl.willUpgrade && ((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Upgrading) == 0 && towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_4 && needCount <= towerCtrl.towerInfo.soldierCount ){
					// The target level is the current enum value plus one. Level 4 is the highest
					// requested.
					pveManager.GetTowersManager().SendTowerUpgrade(towerCtrl.towerInfo.id,towerCtrl.towerInfo.level+1);
				}
			});
		}
	}
	/// <summary>
	/// 塔自动升级
	/// 满足条件后延迟相应时间后升级
	/// 避免同时升级造成大部分塔同时升级
	/// </summary>
	void TowersAutoUpgradeWithDelay(){
		if (pveManager == null || pveManager.GetTowersManager() == null) {
			return;
		}
		List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
		if(towers != null && towers.Count > 0){
			TowerController towerCtrl = null;
			int needCount = 0;
			towers.ForEach((GameObject tower)=>{
				towerCtrl = tower.GetComponent<TowerController>();
				needCount = GameRegulation.GetUpgradeNeedSoldierCount(towerCtrl.towerInfo.type,towerCtrl.towerInfo.level);
				// Uses the same four tests as TowersAutoUpgrade, but the request is sent after a
				// delay.
				if(!towerCtrl.willUpgrade && ((int)towerCtrl.towerInfo.state & (int)FWUITowerState.Upgrading) == 0 && towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_4 && needCount <= towerCtrl.towerInfo.soldierCount ){
					// 延迟升级
					int delay = 5 * UnityEngine.Random.Range(1,5);
					// The target level is fixed now. SendTowerUpgrade checks the faction again
					// after the wait.
					StartCoroutine(SendTowerUpgrade(towerCtrl,towerCtrl.towerInfo.id,towerCtrl.towerInfo.level+1,delay));
					// The flag stops later one-second polls from starting another delayed upgrade
					// for this tower until SendTowerUpgrade clears it.
					towerCtrl.willUpgrade = true;
				}
			});
		}
	}
	/// <summary>
	/// 一定时间，从红色塔离目标塔最近的塔开始派指定数量的兵到目标塔，目标塔为中立塔执行ai为先派生产塔
	/// </summary>
	/// <returns>The soldiers from nearest there to minimum.</returns>
	/// <param name="time">Time.</param>
	IEnumerator SendSoldiersFromNearestThereToMin(bool colorlessFirst,int SendTowers,float time){
		// Repeats forever: attack, then wait time seconds. colorlessFirst picks the target pool,
		// and SendTowers caps how many Red towers send.
		while(true){
			if (pveManager != null && pveManager.GetTowersManager() != null) {
				if(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red) != null){
					List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
					if(redTowers != null && redTowers.Count != 0){
						
						List<GameObject> towers = null;
						// With colorlessFirst, Colourless towers are targeted while any remain,
						// and Blue towers after that. Without it, only Blue towers are targeted.
						if(colorlessFirst){
							List<GameObject> colorLessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
							if(colorLessTowers.Count >0 ){
								towers = colorLessTowers;
							}
							else{
								towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
							}
						}
						else{
							towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
						}
						if(towers != null && towers.Count > 0){
							// The target is the candidate with the fewest soldiers. Ties keep the
							// first in list order.
							int tempCount = 9999;
							int toTowerId = 0;
							TowerController towerCtrl = null;
							GameObject toTower = null;
							towers.ForEach((GameObject tower)=>{
								towerCtrl = tower.GetComponent<TowerController>();
								if(towerCtrl.towerInfo.soldierCount < tempCount){
									tempCount = towerCtrl.towerInfo.soldierCount;
									toTowerId = towerCtrl.towerInfo.id;
									toTower = tower;
								}
							});
							List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
							// If the Red count is at most SendTowers, every Red tower sends half
							// its soldiers.
							if(redTowers.Count <= SendTowers){
								redTowers.ForEach((GameObject tower)=>{
									FWUIDispatchInfo info = new FWUIDispatchInfo();
									towerCtrl = tower.GetComponent<TowerController>();
									info.fromTowerId = towerCtrl.towerInfo.id;
									info.targetTowerId = toTowerId;
									info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
									info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
									if(info.armyId == -1){
										return;
									}
									info.armyFaction = towerCtrl.towerInfo.faction;
									dispatchList.Add(info);
								});
							}
							else{
								float distance1 =0f;
								float distance2 = 0f;
								// Otherwise, Red towers are sorted nearest to the target first,
								// and the first SendTowers of them send. With SendTowers 3 and
								// five Red towers, the three closest send.
								redTowers.Sort((GameObject tower1,GameObject tower2)=>{
									distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
									distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
									return distance1.CompareTo(distance2);
								});
								for(int i=0;i<SendTowers;i++){
									FWUIDispatchInfo info = new FWUIDispatchInfo();
									GameObject tower = redTowers[i];
									towerCtrl = tower.GetComponent<TowerController>();
									info.fromTowerId = towerCtrl.towerInfo.id;
									info.targetTowerId = toTowerId;
									info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount/2f);
									info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
									if(info.armyId == -1){
										// yield break ends this coroutine permanently, so the
										// level's recurring attack stops.
										yield break;
									}
									info.armyFaction = towerCtrl.towerInfo.faction;
									dispatchList.Add(info);
								}
							}
							// Sends without comparing the force to the target's garrison.
							pveManager.GetTowersManager().SendTowerDispatchArmy(0,dispatchList,null);
						}
					}
				}
			}
			yield return new WaitForSeconds(time);
		}
	}
	/// <summary>
	/// 升级塔
	/// </summary>
	IEnumerator SendTowerUpgrade(TowerController towerCtrl,int towerId,FWUITowerLevel level,int delay){
		// Waits the delay chosen by TowersAutoUpgradeWithDelay, which is 5 to 20 seconds.
		yield return new WaitForSeconds(delay);
		// The tower may have changed hands during the wait, so the upgrade is requested only if it
		// is still Red.
		if(towerCtrl.towerInfo.faction == FWUIFactionColor.Red){
			pveManager.GetTowersManager().SendTowerUpgrade(towerId,level);
		}
		// Cleared whether or not the upgrade was sent, so the tower can qualify again on a later
		// poll.
		towerCtrl.willUpgrade = false;
	}
}
