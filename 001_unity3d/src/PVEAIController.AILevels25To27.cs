/*
 * Scripted moves for the computer opponent on levels 25 to 27, each method reading tower state
 * through pveManager's towers manager and then either starting tower upgrades or building
 * FWUIDispatchInfo entries that it broadcasts as one TowerAction_Dispatch event. Most methods act
 * for the Red faction, while AI1ForLevel27 runs the same pick-and-send routine for every non-Blue
 * faction in turn. Sources and targets are chosen from fighting state, soldier counts, distances
 * and Random picks. Every dispatch needs an army id from the source tower's CreateArmyId, and a -1
 * result skips or stops the send. The only state kept across calls is the willUpgrade flag set on
 * towers.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class PVEAIController : MonoBehaviour {

    #region Level 25
    /// <summary>
    /// Reinforces one struggling Red tower: the first Red tower that is fighting and holds under
    /// half its maximum soldiers becomes the target, and the other Red towers send soldiers to it.
    /// </summary>
    private void AI2ForLevel25(){
        if(pveManager == null || pveManager.GetTowersManager() == null){
            return;
        }
        // The manager's list is copied, so the Remove and Sort below change only this local list.
        List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        // More than one Red tower is required, so at least one source remains after the target is
        // removed.
        if(fromTowers != null && fromTowers.Count > 1){
            GameObject toTower = null;
            TowerEntity towerCtrl = null;
            foreach(GameObject fromTower in fromTowers){
                towerCtrl = fromTower.GetComponent<TowerEntity>();
                // Example: with a maximum of 100, a tower holding 40 qualifies because 80 < 100,
                // while one holding 50 does not because 100 is not below 100.
                if((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount * 2 < pveManager.GetMaxSoldierCount(towerCtrl.towerInfo)){
                    toTower = fromTower;
                    // Removing during foreach is allowed here only because the loop breaks at
                    // once; another MoveNext after the Remove would throw.
                    fromTowers.Remove(fromTower);
                    break;
                }
            }

            if(toTower != null){
                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                FWUIDispatchInfo info;
                // With one or two sources left, every source sends half its soldiers; with three
                // or more, only the two nearest send.
                if(fromTowers.Count <= 2){
                    fromTowers.ForEach((GameObject tower) => {
                        info = new FWUIDispatchInfo();
                        towerCtrl = tower.GetComponent<TowerEntity>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                        // Mathf.RoundToInt rounds halves to the even integer, so 15 soldiers send
                        // 8 (7.5) and 13 soldiers send 6 (6.5).
                        info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount*0.5f);
                        info.armyId = towerCtrl.CreateArmyId (info.targetTowerId);
                        // This return leaves only the lambda, so a source with no army id is
                        // skipped and the rest still dispatch.
                        if(info.armyId == -1){
                            return;
                        }
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    });
                }
                else{
                    float distance1 = 0f;
                    float distance2 = 0f;
                    // Sorts sources nearest-first by squared distance to the target, which gives
                    // the same order as true distance without a square root.
                    fromTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
                        distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
                        distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
                        return distance1.CompareTo(distance2);
                    });
                    GameObject fromTower;
                    // This branch has at least three sources, so indices 0 and 1 are the two
                    // nearest towers.
                    for(int i=0;i<2;i++){
                        info = new FWUIDispatchInfo();
                        fromTower = fromTowers[i];
                        towerCtrl = fromTower.GetComponent<TowerEntity>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                        // Each of the two nearest sends three quarters, so 20 soldiers send 15.
                        info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount*0.75f);
                        info.armyId = towerCtrl.CreateArmyId (info.targetTowerId);
                        // Unlike the lambda case above, this return exits the whole method, so
                        // nothing is broadcast on this call.
                        if(info.armyId == -1){
                            return;
                        }
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    }
                }
                // All entries go out in one event. The list can be empty if every source was
                // skipped.
                Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
            }
        }
    }

    /// <summary>
    /// Schedules upgrades for Red towers that can pay for them, staggering each upgrade with a
    /// random delay.
    /// </summary>
    private void AI3ForLevel25(){
        if(pveManager == null || pveManager.GetTowersManager() == null){
            return;
        }
        List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
        if(towers != null && towers.Count > 0){
            TowerEntity towerCtrl = null;
            int needCount = 0;
            towers.ForEach((GameObject tower) => {
                towerCtrl = tower.GetComponent<TowerEntity>();
                // needCount is the soldier cost of the tower's next upgrade, as reported by
                // pveManager.
                needCount = pveManager.GetTowerUpgradeNeedSoldierCount(towerCtrl.towerInfo);
                // A tower is upgraded only if it is not an attack tower, has no upgrade already
                // scheduled or running, is below TowerLevel_3, and holds at least the soldiers the
                // upgrade needs.
                if(towerCtrl.towerInfo.type != FWUITowerType.AttackTower && 
                    !towerCtrl.willUpgrade && (towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0 
                    && towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_3 && needCount <= towerCtrl.towerInfo.soldierCount){
                    // Random.Range with integers excludes the upper bound, so the delay is 5, 10,
                    // 15 or 20.
                    int delayTime = 5 * Random.Range(1,5);
                    // towerCtrl is passed at call time, so the coroutine keeps this tower even
                    // though the lambda reuses the variable for later towers.
                    StartCoroutine(SendTowerUpgrade(towerCtrl,towerCtrl.towerInfo.id,towerCtrl.towerInfo.level + 1,delayTime));
                    // Marking the tower stops later calls from scheduling a second upgrade for it
                    // while this one is pending.
                    towerCtrl.willUpgrade = true;
                }
            });
        }
    }
    #endregion

    #region Level 26
    /// <summary>
    /// Once Red holds at least 160 soldiers in total, every Red tower sends its whole garrison to
    /// the tower with id 7, unless Red already owns that tower.
    /// </summary>
    private void AI1ForLevel26(){
        if(pveManager != null && pveManager.GetTowersManager() != null){
            int count = pveManager.GetTowersManager().GetFactionSoldierCount(FWUIFactionColor.Red);
            if(count >= 160){
                // The target is looked up by its fixed id. If no tower has that id, the method
                // does nothing.
                GameObject blueCenterTower = pveManager.GetTowersManager().GetTowerById(7);
                if(blueCenterTower != null) {
                    TowerEntity toCtrl = blueCenterTower.GetComponent<TowerEntity>();
                    if(toCtrl.towerInfo.faction != FWUIFactionColor.Red){
                        List<GameObject> fromTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
                        if(fromTowers != null && fromTowers.Count > 0) {
                            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                            fromTowers.ForEach((GameObject tower) => {
                                FWUIDispatchInfo info = new FWUIDispatchInfo();
                                TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
                                info.fromTowerId = towerCtrl.towerInfo.id;
                                info.targetTowerId = toCtrl.towerInfo.id;
                                // Each source sends its full soldierCount, emptying every Red
                                // tower toward the one target.
                                info.dispatchCount = towerCtrl.towerInfo.soldierCount;
                                info.armyId = towerCtrl.CreateArmyId (info.targetTowerId);
                                // Only this source is skipped when no army id is available.
                                if(info.armyId == -1){
                                    return;
                                }
                                info.armyFaction = towerCtrl.towerInfo.faction;
                                dispatchList.Add(info);
                            });
                            Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Red's one or two fullest towers attack the best-scored neutral tower, or a Blue tower when
    /// no neutral one is left.
    /// </summary>
    private void AI2ForLevel26(){
        if(pveManager != null && pveManager.GetTowersManager() != null){
            List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
            if(fromTowers.Count > 0) {
                List<GameObject> shortestTowers = new List<GameObject>();
                // Yields 1 or 2, because the integer upper bound is excluded.
                int count = Random.Range(1, 3);
                // When Red has no more towers than the random count, all of them become sources
                // and no sort is needed.
                if(fromTowers.Count <= count){
                    shortestTowers.AddRange(fromTowers);
                }
                else{
                    // Sorts ascending by soldier count, so the loop below walks from the end and
                    // takes the count towers with the most soldiers.
                    fromTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
                        return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
                    });
                    // Example: with 5 towers and count 2, indices 4 and 3 are taken.
                    for(int i=fromTowers.Count-1;i>=fromTowers.Count-count;i--){
                        shortestTowers.Add(fromTowers[i]);
                    }
                }
                if(shortestTowers.Count > 0){
                    // Colourless towers are preferred, and Blue towers are only considered when
                    // there are no Colourless towers.
                    List<GameObject> toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless));
                    if(toTowers.Count == 0){
                        toTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
                    }
                    if(toTowers.Count > 0){
                        // The comparer recomputes each candidate's summed distance to the sources
                        // on every comparison, so its cost grows with candidates times sources.
                        toTowers.Sort(delegate(GameObject tower1,GameObject tower2){
                            float distanceTotal1 = 0f;
                            float distanceTotal2 = 0f;
                            shortestTowers.ForEach((GameObject tower) => {
                                distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
                                distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
                            });
                            // Score is soldiers plus 0.02 times the mean distance to the sources.
                            // Example: 30 soldiers at a mean distance of 500 scores 30 + 10 = 40.
                            float value1 = (tower1.GetComponent<TowerEntity>().towerInfo.soldierCount + distanceTotal1/shortestTowers.Count*0.02f);
                            float value2 = (tower2.GetComponent<TowerEntity>().towerInfo.soldierCount + distanceTotal2/shortestTowers.Count*0.02f);
                            return value1.CompareTo(value2);
                        });
                        // The sort is ascending, so the last element is the candidate with the
                        // highest score.
                        GameObject toTower = toTowers[toTowers.Count-1];
                        TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();

                        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                        shortestTowers.ForEach((GameObject tower) => {
                            FWUIDispatchInfo info = new FWUIDispatchInfo();
                            TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
                            info.fromTowerId = towerCtrl.towerInfo.id;
                            info.targetTowerId = toCtrl.towerInfo.id;
                            // Sends half the target's garrison plus 20, capped at what the source
                            // holds. Example: a target with 30 soldiers asks for floor(35) = 35,
                            // so a source with 50 sends 35 and a source with 20 sends 20.
                            info.dispatchCount = Mathf.Min(Mathf.FloorToInt(toCtrl.towerInfo.soldierCount*0.5f + 20f),towerCtrl.towerInfo.soldierCount);
                            info.armyId = towerCtrl.CreateArmyId (info.targetTowerId);
                            if(info.armyId == -1){
                                return;
                            }
                            info.armyFaction = towerCtrl.towerInfo.faction;
                            dispatchList.Add(info);
                        });
                        Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                    }
                }
            }
        }
    }

    //红色最多兵数的塔向最少的塔派兵
    private void AI3ForLevel26(){
        // The shared list is read but not changed here, so no copy is made.
        if(pveManager != null && pveManager.GetTowersManager() != null){
            List<GameObject> fromTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
            if(fromTowers != null && fromTowers.Count > 0) {
                // The starting values make the first tower set both fromTower and toTower.
                int minCount = 99999;
                int maxCount = -1;
                GameObject toTower = null;
                GameObject fromTower = null;
                fromTowers.ForEach((GameObject tower) => {
                    TowerEntity crtl = tower.GetComponent<TowerEntity>();
                    // Because of >= and <=, ties go to the later tower in list order. If all
                    // counts are equal, both picks land on the last tower and the check below
                    // stops the send.
                    if(crtl.towerInfo.soldierCount >= maxCount) {
                        fromTower = tower;
                        maxCount = crtl.towerInfo.soldierCount;
                    }
                    if(crtl.towerInfo.soldierCount <= minCount) {
                        toTower = tower;
                        minCount = crtl.towerInfo.soldierCount;
                    }
                });
                // With a single Red tower, or when both picks are the same tower, no soldiers
                // move.
                if(fromTower != null && toTower != null && fromTower != toTower) {
                    TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity>();
                    TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();

                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                    FWUIDispatchInfo info = new FWUIDispatchInfo ();
                    info.fromTowerId = fromCtrl.towerInfo.id;
                    info.targetTowerId = toCtrl.towerInfo.id;
                    // Sends 30 percent rounded down, so 47 soldiers send 14.
                    info.dispatchCount = Mathf.FloorToInt(fromCtrl.towerInfo.soldierCount*0.3f);
                    info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
                    // This return leaves the method before the broadcast, so nothing is sent on
                    // this call.
                    if(info.armyId == -1){
                        return;
                    }
                    info.armyFaction = fromCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                    Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                }
            }
        }
    }

    /// <summary>
    /// Works like AI2ForLevel25, but the target is the first Red tower that is fighting, with no
    /// soldier threshold.
    /// </summary>
    private void  AI4ForLevel26() {
        if(pveManager != null && pveManager.GetTowersManager() != null){
            // The list is copied because the target is removed from it and it may be sorted.
            List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
            if(fromTowers.Count > 0) {
                GameObject toTower = null;
                TowerEntity towerCtrl = null;
                foreach(GameObject fromTower in fromTowers){
                    towerCtrl = fromTower.GetComponent<TowerEntity>();
                    // Any set Fighting bit qualifies, whatever the tower's garrison.
                    if((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0){
                        toTower = fromTower;
                        fromTowers.Remove(fromTower);
                        break;
                    }
                }
                
                if(toTower != null){
                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                    FWUIDispatchInfo info;
                    // Since only one Red tower is required, this list can be empty, and then an
                    // empty dispatch list is broadcast.
                    if(fromTowers.Count <= 2){
                        fromTowers.ForEach((GameObject tower) => {
                            info = new FWUIDispatchInfo();
                            towerCtrl = tower.GetComponent<TowerEntity>();
                            info.fromTowerId = towerCtrl.towerInfo.id;
                            info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                            // Each remaining source sends half its soldiers, rounded to even on
                            // halves.
                            info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount*0.5f);
                            info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                            if(info.armyId == -1){
                                return;
                            }
                            info.armyFaction = towerCtrl.towerInfo.faction;
                            dispatchList.Add(info);
                        });
                    }
                    else{
                        // Squared distance orders the sources the same way as true distance.
                        fromTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
                            float distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
                            float distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
                            return distance1.CompareTo(distance2);
                        });
                        GameObject fromTower;
                        // At least three sources remain here, so the two nearest always exist.
                        for(int i = 0;i < 2;i++){
                            info = new FWUIDispatchInfo();
                            fromTower = fromTowers[i];
                            towerCtrl = fromTower.GetComponent<TowerEntity>();
                            info.fromTowerId = towerCtrl.towerInfo.id;
                            info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                            // The two nearest sources each send three quarters of their soldiers.
                            info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount*0.75f);
                            info.armyId = towerCtrl.CreateArmyId (info.targetTowerId);
                            // This exits the method, so entries already built are not broadcast.
                            if(info.armyId == -1){
                                return;
                            }
                            info.armyFaction = towerCtrl.towerInfo.faction;
                            dispatchList.Add(info);
                        }
                    }
                    Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                }
            }
        }   
    }
    #endregion

    #region Level 27
    /// <summary>
    /// For each non-Blue faction, runs the Level 26 pick-and-send: the faction's one or two fullest
    /// towers attack a best-scored target. When no neutral tower remains, Blue's share of all
    /// soldiers decides which factions may be targeted.
    /// </summary>
    private void AI1ForLevel27() {
        if(pveManager != null && pveManager.GetTowersManager() != null) {
            //判断此刻蓝色的兵数所占比例
            int blueCount = pveManager.GetTowersManager().GetFactionSoldierCount(FWUIFactionColor.Blue);
            // count is the soldier total across all factions and is compared with Blue's total in
            // the thresholds below.
            int count = pveManager.GetTowersManager().GetSoldierTotalCount();
            // Loops over the faction values cast from 1 to 4, skipping Blue, so several factions
            // can dispatch in one call.
            for(int i=1;i<=4;i++){
                FWUIFactionColor faction = (FWUIFactionColor)i;
                if(faction != FWUIFactionColor.Blue){
                    // A null result becomes an empty list, and that faction is skipped.
                    List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(faction) ?? new List<GameObject>());
                    if(fromTowers.Count > 0) {
                        List<GameObject> shortestTowers = new List<GameObject>();
                        // Picks 1 or 2 source towers for this faction.
                        int towerCount = Random.Range(1, 3);
                        if(fromTowers.Count <= towerCount){
                            shortestTowers.AddRange(fromTowers);
                        }
                        else{
                            // Ascending sort. The loop below takes the towerCount fullest towers
                            // from the end.
                            fromTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
                                return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
                            });
                            for(int k=fromTowers.Count-1;k>=fromTowers.Count-towerCount;k--){
                                shortestTowers.Add(fromTowers[k]);
                            }
                        }

                        if(shortestTowers.Count > 0){
                            // Neutral towers come first, and the blue-share rules below apply only
                            // when none are left.
                            List<GameObject> toTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless));
                            if(toTowers.Count == 0) {
                                // Example with 600 soldiers in total: Blue under 100 means only
                                // other non-Blue factions are targets; 100 to 299 adds Blue; 300
                                // or more makes Blue the only target. With a total of 0, neither
                                // of the first two tests passes, so Blue is targeted.
                                if(blueCount < count/6f){
                                    for(int j=1;j<=4;j++) {
                                        FWUIFactionColor faction2 = (FWUIFactionColor)j;
                                        // Excludes Blue and the acting faction.
                                        if(faction2 != FWUIFactionColor.Blue && faction2 != faction){
                                            toTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(faction2));
                                        }
                                    }
                                }
                                else if(blueCount >= count/6f && blueCount < count/2f) {
                                    // This range includes Blue among the targets and excludes only
                                    // the acting faction.
                                    for(int j=1;j<=4;j++) {
                                        FWUIFactionColor faction2 = (FWUIFactionColor)j;
                                        if(faction2 != faction){
                                            toTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(faction2));
                                        }
                                    }
                                }
                                else{
                                    // When Blue holds half or more of all soldiers, every faction
                                    // turns on Blue.
                                    toTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
                                }
                            } 
                            if(toTowers.Count > 0){
                                // Same score as Level 26: soldiers plus 0.02 times the mean
                                // distance to this faction's sources.
                                toTowers.Sort(delegate(GameObject tower1,GameObject tower2){
                                    TowerEntity toCtrl1 = tower1.GetComponent<TowerEntity>();
                                    TowerEntity toCtrl2 = tower2.GetComponent<TowerEntity>();
                                    float distanceTotal1 = 0f;
                                    float distanceTotal2 = 0f;
                                    shortestTowers.ForEach((GameObject tower) => {
                                        distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
                                        distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
                                    });
                                    float value1 = (toCtrl1.towerInfo.soldierCount + distanceTotal1/shortestTowers.Count*0.02f);
                                    float value2 = (toCtrl2.towerInfo.soldierCount + distanceTotal2/shortestTowers.Count*0.02f);
                                    return value1.CompareTo(value2);
                                });
                                // The highest-scoring candidate is the target.
                                GameObject toTower = toTowers[toTowers.Count-1];
                                TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();

                                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                shortestTowers.ForEach((GameObject tower) => {
                                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                                    TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
                                    info.fromTowerId = towerCtrl.towerInfo.id;
                                    info.targetTowerId = toCtrl.towerInfo.id;
                                    // Sends half the target's soldiers plus 20, rounded down and
                                    // capped at the source's own count.
                                    info.dispatchCount = Mathf.Min(Mathf.FloorToInt(toCtrl.towerInfo.soldierCount*0.5f + 20f),towerCtrl.towerInfo.soldierCount);
                                    info.armyId = towerCtrl.CreateArmyId (info.targetTowerId);
                                    // Skips only this source. The other source still dispatches.
                                    if(info.armyId == -1){
                                        return;
                                    }
                                    info.armyFaction = towerCtrl.towerInfo.faction;
                                    dispatchList.Add(info);
                                });
                                // Each faction broadcasts its own event, so one call can send
                                // several dispatch events.
                                Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                            }
                        }
                    }
                }
            }
        } 
    }

    //红色最多兵数的塔向最少兵数的塔派兵
    private void AI2ForLevel27(){
        // Reads the shared list without modifying it, so no copy is needed.
        if(pveManager != null && pveManager.GetTowersManager() != null){
            List<GameObject> fromTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
            if(fromTowers != null && fromTowers.Count > 0) {
                int minCount = 99999;
                int maxCount = -1;
                GameObject toTower = null;
                GameObject fromTower = null;
                // Ties go to the later tower because of >= and <=, so equal counts leave both
                // picks on the same tower and no send happens.
                fromTowers.ForEach((GameObject tower) => {
                    TowerEntity towerCrtl = tower.GetComponent<TowerEntity>();
                    if(towerCrtl.towerInfo.soldierCount >= maxCount) {
                        fromTower = tower;
                        maxCount = towerCrtl.towerInfo.soldierCount;
                    }
                    if(towerCrtl.towerInfo.soldierCount <= minCount) {
                        toTower = tower;
                        minCount = towerCrtl.towerInfo.soldierCount;
                    }
                });
                // Requires two distinct Red towers.
                if(fromTower != null && toTower != null && fromTower != toTower) {
                    TowerEntity fromCtrl = fromTower.GetComponent<TowerEntity>();
                    TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();

                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                    FWUIDispatchInfo info = new FWUIDispatchInfo ();
                    info.fromTowerId = fromCtrl.towerInfo.id;
                    info.targetTowerId = toCtrl.towerInfo.id;
                    // The fullest tower sends 30 percent, rounded down, to the emptiest.
                    info.dispatchCount = Mathf.FloorToInt(fromCtrl.towerInfo.soldierCount*0.3f);
                    info.armyId = fromCtrl.CreateArmyId (info.targetTowerId);
                    // Returns before broadcasting when no army id is available.
                    if(info.armyId == -1){
                        return;
                    }
                    info.armyFaction = fromCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                    Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                }
            }
        }
    }

    /// <summary>
    /// Same behavior as AI4ForLevel26: the first fighting Red tower is reinforced by the other Red
    /// towers.
    /// </summary>
    private void AI3ForLevel27(){
        if(pveManager != null && pveManager.GetTowersManager() != null){
            List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
            if(fromTowers.Count > 0) {
                GameObject toTower = null;
                TowerEntity towerCtrl = null;
                // The first tower with the Fighting bit becomes the target. Breaking right after
                // the Remove keeps the foreach valid.
                foreach(GameObject fromTower in fromTowers){
                    towerCtrl = fromTower.GetComponent<TowerEntity>();
                    if((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0){
                        toTower = fromTower;
                        fromTowers.Remove(fromTower);
                        break;
                    }
                }

                if(toTower != null){
                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                    FWUIDispatchInfo info;
                    // Up to two sources each send half their soldiers. Beyond that, only the two
                    // nearest send three quarters.
                    if(fromTowers.Count <= 2){
                        fromTowers.ForEach((GameObject tower) => {
                            info = new FWUIDispatchInfo();
                            towerCtrl = tower.GetComponent<TowerEntity>();
                            info.fromTowerId = towerCtrl.towerInfo.id;
                            info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                            info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount*0.5f);
                            info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                            if(info.armyId == -1){
                                return;
                            }
                            info.armyFaction = towerCtrl.towerInfo.faction;
                            dispatchList.Add(info);
                        });
                    }
                    else{
                        // Sorts sources nearest-first by squared distance to the target tower.
                        fromTowers.Sort(delegate(GameObject tower1, GameObject tower2) {
                            float distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
                            float distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
                            return distance1.CompareTo(distance2);
                        });
                        GameObject fromTower;
                        for(int i = 0;i < 2;i++){
                            info = new FWUIDispatchInfo();
                            fromTower = fromTowers[i];
                            towerCtrl = fromTower.GetComponent<TowerEntity>();
                            info.fromTowerId = towerCtrl.towerInfo.id;
                            info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                            // Example: 30 soldiers times 0.75 is 22.5, which rounds to the even
                            // value 22.
                            info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount*0.75f);
                            info.armyId = towerCtrl.CreateArmyId (info.targetTowerId);
                            // This exits the method, so neither source's entry is broadcast.
                            if(info.armyId == -1){
                                return;
                            }
                            info.armyFaction = towerCtrl.towerInfo.faction;
                            dispatchList.Add(info);
                        }
                    }
                    // One event carries all entries built for the target tower.
                    Messenger.Broadcast<int,List<FWUIDispatchInfo>,BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                }
            }
        }   
    }
    #endregion
}
