/*
 * Runs one faction's tower AI as an endless coroutine: it waits until the PVE manager and its
 * towers manager exist, then on every pass picks a target tower and sends soldiers from its own
 * towers toward it. Each pass first looks for a tower at fire level FireLevel2 or higher, found as
 * a side effect of sorting. Without one, it either takes a neutral tower near its own towers or
 * attacks an enemy faction. Every chosen move becomes a list of FWUIDispatchInfo entries broadcast
 * as TowerAction_Dispatch. Lambdas share the pass's locals, mainly targetTower and percent, so
 * their values when a ForEach runs decide what is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PVEAIController : MonoBehaviour
{
    /// <summary>
    /// Coroutine body for myFaction; time is both the polling interval while the managers are
    /// missing and the pause between decision passes.
    /// </summary>
    private IEnumerator UpdateAITest(FWUIFactionColor myFaction, float time)
    {
        // Polls instead of running at once, because every step below dereferences pveManager and
        // its towers manager.
        while (pveManager == null || pveManager.GetTowersManager() == null)
        {
            yield return new WaitForSeconds(time);
        }

        // Never ends on its own, so it runs until the coroutine is stopped or its MonoBehaviour
        // goes away. Each pass makes at most one decision branch, then sleeps for time seconds.
        while (true)
        {
            GameObject targetTower = null;
            GameObject myTower = null;
            // Rebuilt on every pass, so sources collected in one pass never carry over into the
            // next. Branches that broadcast more than once per pass clear it after each broadcast.
            List<GameObject> myTargetTowerList = new List<GameObject>();

            List<GameObject> enemyTowerList = null;
            // towerList holds this faction's own towers, and neutralTowerList holds the Colourless
            // ones. Both are fetched fresh on each pass.
            List<GameObject> towerList = pveManager.GetTowersManager().GetTowersforFaction(myFaction);
            List<GameObject> neutralTowerList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);

            if (towerList != null)
            {
                // enemyTowerList starts as a copy of this faction's own towers. For Green, Blue's
                // towers are appended, so the fire-level scan below also sees Blue towers.
                enemyTowerList = new List<GameObject>(towerList.ToArray());
                if (myFaction == FWUIFactionColor.Green)
                {
                    enemyTowerList.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
                }
            }

            // When the faction owns no towers, or the manager returns null, the pass does nothing
            // and only waits.
            if (towerList != null && towerList.Count > 0)
            {
                if (enemyTowerList != null && enemyTowerList.Count > 0)
                {
                    // towerType and towerlost are written only by the comparison below. towerType
                    // starts at NoFire, so the first tower at FireLevel2 or higher always passes
                    // the >= test.
                    TowerFightingFireLevel towerType = TowerFightingFireLevel.NoFire;
                    int towerlost = 0;
                    // This comparison also has a side effect: while the sort runs, it records in
                    // targetTower the tower with the highest fire level of at least FireLevel2.
                    // Because the test uses >=, on equal fire level the tower seen last by the
                    // sort wins. That makes the choice depend on the sort's comparison order, not
                    // only on the data.
                    Comparison<GameObject> comparisonMethod = (GameObject tower1, GameObject tower2) => 
                    {
                        // Sorts ascending by soldierCount. With fewer than two towers, List.Sort
                        // never calls the comparison, so a single tower is never checked for fire
                        // and targetTower stays null.
                        TowerEntity tower1Entity = tower1.GetComponent<TowerEntity>();
                        TowerEntity tower2Entity = tower2.GetComponent<TowerEntity>();

                        FWTower_Dynamic f1 = tower1Entity.towerInfo;
                        FWTower_Dynamic f2 = tower2Entity.towerInfo;

                        if (targetTower != tower1 && tower1Entity._firelevel >= TowerFightingFireLevel.FireLevel2 && tower1Entity._firelevel >= towerType)
                        {
                            towerType = tower1Entity._firelevel;
                            towerlost = tower1Entity.GetLostSoldierCount();
                            targetTower = tower1;
                        }

                        if (targetTower != tower2 && tower2Entity._firelevel >= TowerFightingFireLevel.FireLevel2 && tower2Entity._firelevel >= towerType)
                        {
                            towerType = tower2Entity._firelevel;
                            towerlost = tower2Entity.GetLostSoldierCount();
                            targetTower = tower2;
                        }
                        return f1.soldierCount.CompareTo(f2.soldierCount);
                    };

                    // check free towers
                    enemyTowerList.Sort(comparisonMethod);
                    // Sorts own towers by ascending soldierCount. Later loops walk from the end,
                    // so they take the strongest towers first, and the last element counts as the
                    // strongest.
                    towerList.Sort((GameObject tower1, GameObject tower2) => 
                    {
                        return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
                    });

                    // Burning-tower response: every qualifying own tower sends soldiers to the
                    // tower the sort recorded.
                    if (targetTower != null)
                    {
                        // With int arguments, Unity's Random.Range excludes its upper bound, so
                        // this yields 2. It is then clamped to the number of own towers, e.g. 1
                        // when the faction owns a single tower.
                        int dispatchCount = UnityEngine.Random.Range(2, 3);
                        dispatchCount = dispatchCount > towerList.Count ? towerList.Count : dispatchCount;
                        float percent = 1.0f;

                        // Walks from the strongest own tower downward until dispatchCount sources
                        // are collected or the list runs out.
                        for (int i = towerList.Count - 1; i >= 0; i--)
                        {
                            GameObject tower = towerList[i];
                            TowerEntity towerEntity = tower.GetComponent<TowerEntity>();

                            float towerSockPercent = towerEntity.GetSoldierStockPercent();
                            if (targetTower == null && (towerEntity.towerInfo.soldierCount <= 0 || towerSockPercent < 0.50f))
                            {
                                continue;
                            }

                            // Towers already sending an army or under attack are skipped, so a
                            // source is never double-committed.
                            if (towerEntity.towerInfo.IsDispatching() || towerEntity.towerInfo.IsFighting())
                            {
                                continue;
                            }

                            myTargetTowerList.Add(tower);
                            // percent is read only later, inside the ForEach, so once any source
                            // is chosen every source sends 75%. For example, a tower with 40
                            // soldiers sends RoundToInt(30) = 30.
                            percent = 0.75f;
                            dispatchCount = dispatchCount - 1;

                            if (dispatchCount <= 0)
                            {
                                break;
                            }
                        }

                        // dispatch and entity are captured variables reassigned for each element,
                        // but each element gets a new FWUIDispatchInfo, so the list entries are
                        // distinct objects.
                        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                        FWUIDispatchInfo dispatch = null;
                        TowerEntity entity = null;
                        myTargetTowerList.ForEach(
                            delegate(GameObject tower1) 
                            {
                                dispatch = new FWUIDispatchInfo();
                        
                                entity = tower1.GetComponent<TowerEntity>();
                                dispatch.fromTowerId = entity.towerInfo.id;
                                dispatch.targetTowerId = targetTower.GetComponent<TowerEntity>().towerInfo.id;
                                dispatch.dispatchCount = Mathf.RoundToInt(entity.towerInfo.soldierCount * percent);
                                dispatch.armyId = entity.CreateArmyId(dispatch.targetTowerId);

                                // An army id of -1 ends only the delegate call for this source, so
                                // that tower is left out of dispatchList and the rest still go.
                                if (dispatch.armyId == -1)
                                {
                                    return;
                                }

                                dispatch.armyFaction = entity.towerInfo.faction;
                                dispatchList.Add(dispatch);
                            }
                        );

                        // Broadcast even when dispatchList is empty, for example when every
                        // CreateArmyId returned -1. The 0 and the null BasicTower are passed
                        // unchanged to listeners of TowerAction_Dispatch.
                        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(
                            FWEventType.TowerAction_Dispatch, 0, dispatchList, null); // send distribute event

                        myTargetTowerList.Clear();
                    }
                    else
                    {
                        // isPve is set when Blue is chosen as the opponent. Later, in the
                        // enemy-tower search, it swaps that search over to Blue's towers.
                        bool isPve = false;
                        // myArmySoldierCount comes from the towers manager, while the enemy counts
                        // below come from pveManager.GetFactionSoldierCount.
                        int myArmySoldierCount = pveManager.GetTowersManager().GetFactionSoldierCount(myFaction);
                        int enemyFactionSoldierCount = 0;

                        // The comparison total starts with this faction's own count from
                        // pveManager. It then adds every enemy faction except Blue.
                        int enemyTotalArmySoldierCount = pveManager.GetFactionSoldierCount(myFaction);

                        List<GameObject> enemyList = null;
                        List<FWUIFactionColor> enemyFactionList = pveManager.GetTowersManager().GetEnemyFactionListRealTime(myFaction);
                        if (enemyFactionList != null && enemyFactionList.Count > 0)
                        {
                            enemyFactionList.ForEach(delegate(FWUIFactionColor faction) 
                            {
                                if (faction != FWUIFactionColor.Blue)
                                {
                                    enemyTotalArmySoldierCount += pveManager.GetFactionSoldierCount(faction);
                                }
                            });

                            int blueArmySoldierCount = pveManager.GetFactionSoldierCount(FWUIFactionColor.Blue);
                            // When Blue has fewer soldiers than that combined total, one of the
                            // other enemy factions is picked at random. Otherwise Blue becomes the
                            // opponent.
                            if (blueArmySoldierCount < enemyTotalArmySoldierCount)
                            {
                                // Blue is dropped before the random pick so it cannot be chosen.
                                // If no other enemy remains, enemyList stays null and the pass
                                // does nothing.
                                enemyFactionList.Remove(FWUIFactionColor.Blue);
                                if (enemyFactionList.Count > 0)
                                {
                                    // The int overload excludes Count, so enemyIndex is always a
                                    // valid index into the list.
                                    int enemyIndex = UnityEngine.Random.Range(0, enemyFactionList.Count);
                                    enemyList = pveManager.GetTowersManager().GetTowersforFaction(enemyFactionList[enemyIndex]);
                                    enemyFactionSoldierCount = pveManager.GetFactionSoldierCount(enemyFactionList[enemyIndex]);
                                }
                            }
                            else
                            {
                                isPve = true;
                                enemyList = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                                enemyFactionSoldierCount = pveManager.GetFactionSoldierCount(FWUIFactionColor.Blue);
                            }
                        }

                        // Every expansion or attack below needs a non-empty opponent tower list;
                        // without one, the pass only waits.
                        if (enemyList != null && enemyList.Count > 0)
                        {
                            // Expand into neutral land when there are at least three neutral
                            // towers, or when at least one exists and own soldiers are at most
                            // half the chosen enemy's. For example, 30 against 70 gives 0.43,
                            // which qualifies.
                            if ((neutralTowerList != null && neutralTowerList.Count >= 3) || 
                                (myArmySoldierCount * 1.0f / enemyFactionSoldierCount * 1.0f <= 0.5f && neutralTowerList != null && neutralTowerList.Count >= 1))
                            {
                                // Ascending by soldierCount, so neutralTowerList[0] is the weakest
                                // neutral tower. It serves as the default target if no tower
                                // scores below the cap.
                                neutralTowerList.Sort(delegate(GameObject tower1, GameObject tower2) 
                                {
                                    TowerEntity entity1 = tower1.GetComponent<TowerEntity>();
                                    TowerEntity entity2 = tower2.GetComponent<TowerEntity>();

                                    FWTower_Dynamic f1 = entity1.towerInfo;
                                    FWTower_Dynamic f2 = entity2.towerInfo;

                                    return f1.soldierCount.CompareTo(f2.soldierCount);
                                });

                                // enemyPos holds GetCenterPos of this faction's own towers.
                                // Distances below are therefore measured from the faction's own
                                // position.
                                Vector3 enemyPos = GetCenterPos(towerList);
                                targetTower = neutralTowerList[0];
                                int miniSolider = targetTower.GetComponent<TowerEntity>().towerInfo.soldierCount;
                                int neutralCount = neutralTowerList.Count;
                                // minDist is a cap, not a real distance. Any tower must score
                                // under 9999 to replace the default target.
                                float minDist = 9999;
                                for (int i = 0; i < neutralCount; ++i)
                                {
                                    
                                    GameObject neutralTower = neutralTowerList[i];
                                    FWTower_Dynamic neutralFWTower = neutralTower.GetComponent<TowerEntity>().towerInfo;

                                    float dist = Vector3.Distance(neutralTower.transform.position, enemyPos);
                                    // The score mixes screen-scaled distance with garrison size.
                                    // For example, distance 500 at ScreenScale 1 gives 500 × 0.02
                                    // = 10; adding 12 soldiers makes 22, so nearby, lightly held
                                    // towers win.
                                    float val = dist * AdjustScreenHandler.ScreenScale * 0.02f + neutralFWTower.soldierCount;
                                    if (val < minDist)
                                    {
                                        minDist = val;
                                        targetTower = neutralTower;
                                    }
                                }

                                int targetTowerSoldierCount = targetTower.GetComponent<TowerEntity>().towerInfo.soldierCount;
                                // The attack goes ahead only if the target holds less than half
                                // the faction's soldiers. For example, 20 against 50 gives 0.4,
                                // which proceeds, while 30 against 50 does not.
                                if (targetTowerSoldierCount * 1.0f / myArmySoldierCount * 1.0f < 0.50f)
                                {
                                    // The int range excludes 3, so this yields 1 or 2 source
                                    // towers, clamped to the number of own towers.
                                    int dispatchCount = UnityEngine.Random.Range(1, 3);
                                    dispatchCount = dispatchCount > towerList.Count ? towerList.Count : dispatchCount;
                                    // The target's count is scaled by 100/75 plus a margin of 10.
                                    // For example, 20 becomes 26.67 + 10, and the cast truncates
                                    // it to 36.
                                    int needSoldierCount = (int)((targetTowerSoldierCount * 100.0f / 75.0f) * 1.0f + 10);
                                    float percent = 1.0f;

                                    // Strongest first. Unlike the other paths, each qualifying
                                    // tower is broadcast as its own single-entry dispatch inside
                                    // the loop.
                                    for (int i = towerList.Count - 1; i >= 0; i--)
                                    {
                                        GameObject tower = towerList[i];
                                        TowerEntity towerEntity = tower.GetComponent<TowerEntity>();

                                        float towerSockPercent = towerEntity.GetSoldierStockPercent();
                                        // Only towers at least 40% stocked may contribute, so
                                        // depleted towers keep their garrison.
                                        if (towerSockPercent < 0.4f)
                                        {
                                            continue;
                                        }

                                        if (towerEntity.towerInfo.IsDispatching() || towerEntity.towerInfo.IsFighting())
                                        {
                                            continue;
                                        }

                                        myTargetTowerList.Add(tower);
                                        // Every source here sends 75%. The same factor is
                                        // subtracted from needSoldierCount below, so the remaining
                                        // need tracks what was actually sent.
                                        percent = 0.75f;

                                        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                        FWUIDispatchInfo dispatch = null;
                                        TowerEntity entity = null;
                                        myTargetTowerList.ForEach(
                                            delegate(GameObject tower1)
                                            {
                                                dispatch = new FWUIDispatchInfo();

                                                entity = tower1.GetComponent<TowerEntity>();
                                                dispatch.fromTowerId = entity.towerInfo.id;
                                                dispatch.targetTowerId = targetTower.GetComponent<TowerEntity>().towerInfo.id;
                                                dispatch.dispatchCount = Mathf.RoundToInt(entity.towerInfo.soldierCount * percent);
                                                dispatch.armyId = entity.CreateArmyId(dispatch.targetTowerId);

                                                if (dispatch.armyId == -1)
                                                {
                                                    return;
                                                }

                                                dispatch.armyFaction = entity.towerInfo.faction;
                                                dispatchList.Add(dispatch);
                                            }
                                        );

                                        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(
                                            FWEventType.TowerAction_Dispatch, 0, dispatchList, null); // send distribute event

                                        // Cleared so the next source's broadcast carries only that
                                        // tower.
                                        myTargetTowerList.Clear();
                                        // Continuing the example, a source with 40 soldiers
                                        // removes 30 from the need of 36, which leaves 6, so
                                        // another source is tried.
                                        needSoldierCount -= (int)(towerEntity.towerInfo.soldierCount * percent);
                                        if (needSoldierCount <= 0)
                                        {
                                            break;
                                        }

                                        // The loop ends when the need is met or the 1–2 source
                                        // budget is used up, whichever comes first.
                                        dispatchCount = dispatchCount - 1;
                                        if (dispatchCount <= 0)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Decides between a focused attack by several towers and the
                                // pairing attack further down.
                                bool bCanMyCharacter = false;
                                int targetTowerCount = towerList.Count;
                                int enemyTowerCount = enemyList.Count;

                                // The focused attack is forced when the opponent has more than two
                                // towers over this faction, e.g. 6 against 3, or when this faction
                                // owns fewer than two towers.
                                if (enemyTowerCount - targetTowerCount > 2 || targetTowerCount < 2)
                                {
                                    bCanMyCharacter = true;
                                }
                                else
                                {
                                    // The int range 1..99 is inclusive of 1 and exclusive of 100,
                                    // so 40 of the 99 values pass.
                                    bCanMyCharacter = UnityEngine.Random.Range(1, 100) <= 40;
                                }

                                if (bCanMyCharacter)
                                {
                                    // at least send 2 or 3 towers
                                    if (towerList.Count >= 3)
                                    {
                                        // find fight towers
                                        foreach (GameObject tower in neutralTowerList)
                                        {
                                            // Picks the first neutral tower whose own info says it
                                            // is fighting while the armies manager does not report
                                            // it by id. This search runs only when the faction
                                            // owns three or more towers.
                                            TowerEntity towerEntity = tower.GetComponent<TowerEntity>();
                                            if (towerEntity.towerInfo.IsFighting() && !pveManager.GetArmysManager().IsFightingTowerfromId(towerEntity.towerInfo.id))
                                            {
                                                targetTower = tower;
                                                break;
                                            }
                                        }
                                    }

                                    // find enemy towers
                                    if (targetTower == null)
                                    {
                                        // Without a neutral target, the opponent is the weakest
                                        // enemy tower, taken from all enemy towers or from Blue
                                        // alone depending on isPve.
                                        List<GameObject> factionTower = pveManager.GetTowersManager().GetEnemyTowers(myFaction);
                                        List<GameObject> blueTower = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                                        if (blueTower != null && isPve)
                                        {
                                            // In the Blue case the list becomes a fresh copy of
                                            // Blue's towers.
                                            factionTower = new List<GameObject>(blueTower.ToArray());
                                        }
                                        else if (blueTower != null)
                                        {
                                            // Otherwise Blue's towers are taken out of the enemy
                                            // list, so this attack targets only the other
                                            // factions.
                                            blueTower.ForEach((GameObject tower) =>
                                            {
                                                factionTower.Remove(tower);
                                            });
                                        }

                                        if (factionTower != null && factionTower.Count > 0)
                                        {
                                            factionTower.Sort((GameObject tower1, GameObject tower2) =>
                                            {
                                                TowerEntity entity1 = tower1.GetComponent<TowerEntity>();
                                                TowerEntity entity2 = tower2.GetComponent<TowerEntity>();

                                                FWTower_Dynamic f1 = entity1.towerInfo;
                                                FWTower_Dynamic f2 = entity2.towerInfo;

                                                return f1.soldierCount.CompareTo(f2.soldierCount);
                                            });
                                            // After the ascending sort, index 0 is the enemy tower
                                            // with the fewest soldiers.
                                            targetTower = factionTower[0];
                                        }
                                    }

                                    if (targetTower != null)
                                    {
                                        // Again yields 2 with the int overload, clamped to the
                                        // number of own towers.
                                        int dispatchCount = UnityEngine.Random.Range(2, 3);
                                        dispatchCount = dispatchCount > towerList.Count ? towerList.Count : dispatchCount;

                                        for (int i = towerList.Count - 1; i >= 0; i--)
                                        {
                                            GameObject tower = towerList[i];
                                            TowerEntity towerEntity = tower.GetComponent<TowerEntity>();

                                            float towerSockPercent = towerEntity.GetSoldierStockPercent();
                                            // This path is the strictest: sources need soldiers
                                            // and at least 60% stock.
                                            if (towerEntity.towerInfo.soldierCount <= 0 || towerSockPercent < 0.6f)
                                            {
                                                continue;
                                            }

                                            if (towerEntity.towerInfo.IsDispatching() || towerEntity.towerInfo.IsFighting())
                                            {
                                                continue;
                                            }

                                            myTargetTowerList.Add(tower);
                                            dispatchCount = dispatchCount - 1;
                                            if (dispatchCount <= 0)
                                            {
                                                break;
                                            }
                                        }

                                        float percent = 1.0f;
                                        // percent becomes 0.75 only once a source exists. All
                                        // chosen sources then go out in one broadcast to the same
                                        // targetTower.
                                        if (myTargetTowerList != null && myTargetTowerList.Count > 0)
                                        {
                                            percent = 0.75f;

                                            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                            FWUIDispatchInfo dispatch = null;
                                            TowerEntity entity = null;
                                            myTargetTowerList.ForEach(
                                                delegate(GameObject tower1)
                                                {
                                                    dispatch = new FWUIDispatchInfo();

                                                    entity = tower1.GetComponent<TowerEntity>();
                                                    dispatch.fromTowerId = entity.towerInfo.id;
                                                    dispatch.targetTowerId = targetTower.GetComponent<TowerEntity>().towerInfo.id;
                                                    dispatch.dispatchCount = Mathf.RoundToInt(entity.towerInfo.soldierCount * percent);
                                                    dispatch.armyId = entity.CreateArmyId(dispatch.targetTowerId);

                                                    if (dispatch.armyId == -1)
                                                    {
                                                        return;
                                                    }

                                                    dispatch.armyFaction = entity.towerInfo.faction;
                                                    dispatchList.Add(dispatch);
                                                }
                                            );

                                            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(
                                                FWEventType.TowerAction_Dispatch, 0, dispatchList, null); // send distribute event
                                        }
                                    }
                                }
                                else
                                {
                                    // Pairing attack: the weakest own towers are matched in order
                                    // against the weakest enemy towers, and the strongest own
                                    // tower is held back.
                                    enemyList.Sort((GameObject tower1, GameObject tower2) =>
                                    {
                                        TowerEntity entity1 = tower1.GetComponent<TowerEntity>();
                                        TowerEntity entity2 = tower2.GetComponent<TowerEntity>();

                                        FWTower_Dynamic f1 = entity1.towerInfo;
                                        FWTower_Dynamic f2 = entity2.towerInfo;

                                        return f1.soldierCount.CompareTo(f2.soldierCount);
                                    });

                                    // minMoves starts far above any realistic gap, so the first
                                    // paired enemy always becomes myTargetTower.
                                    int minMoves = 9999999;
                                    GameObject myTargetTower = null;
                                    float percent = 1.0f;

                                    // i stops before the last, strongest own tower, which is
                                    // reserved for the follow-up below. j advances only after a
                                    // tower qualifies, so ineligible towers do not use up an
                                    // enemy.
                                    for (int i = 0, j = 0; i < towerList.Count - 1 && j < enemyList.Count; ++i)
                                    {
                                        TowerEntity entity = towerList[i].GetComponent<TowerEntity>();
                                        if (!entity.towerInfo.IsDispatching() && !entity.towerInfo.IsFighting() && entity.GetSoldierStockPercent() >= 0.5f)
                                        {
                                            myTargetTowerList.Add(towerList[i]);
                                            // targetTower is set before the ForEach, so this
                                            // pair's dispatch goes to enemyList[j].
                                            targetTower = enemyList[j];

                                            FWTower_Dynamic enemyTower = enemyList[j].GetComponent<TowerEntity>().towerInfo;
                                            // The gap is the absolute difference between the
                                            // source's soldiers scaled by
                                            // WarManager.DISPATCH_PERCENT_L3 and the enemy
                                            // garrison. The smallest gap marks the enemy this
                                            // faction can best match.
                                            int moves = Mathf.Abs((int)(entity.towerInfo.soldierCount * WarManager.DISPATCH_PERCENT_L3) - enemyTower.soldierCount);
                                            if (moves < minMoves)
                                            {
                                                myTargetTower = enemyList[j];
                                                minMoves = moves;
                                            }

                                            percent = 0.75f;
                                            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                            FWUIDispatchInfo dispatch = null;
                                            TowerEntity entity2 = null;
                                            myTargetTowerList.ForEach(
                                                delegate(GameObject tower1)
                                                {
                                                    dispatch = new FWUIDispatchInfo();

                                                    entity2 = tower1.GetComponent<TowerEntity>();
                                                    dispatch.fromTowerId = entity2.towerInfo.id;
                                                    dispatch.targetTowerId = targetTower.GetComponent<TowerEntity>().towerInfo.id;
                                                    dispatch.dispatchCount = Mathf.RoundToInt(entity2.towerInfo.soldierCount * percent);
                                                    dispatch.armyId = entity2.CreateArmyId(dispatch.targetTowerId);

                                                    if (dispatch.armyId == -1)
                                                    {
                                                        return;
                                                    }

                                                    dispatch.armyFaction = entity2.towerInfo.faction;
                                                    dispatchList.Add(dispatch);
                                                }
                                            );

                                            // Each pair is broadcast on its own. The list is
                                            // cleared right after, so the next pair carries only
                                            // its own source.
                                            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(
                                                FWEventType.TowerAction_Dispatch, 0, dispatchList, null); // send distribute event

                                            myTargetTowerList.Clear();
                                            ++j;
                                        }
                                    }

                                    // The strongest own tower is sent at 75% to the best-matched
                                    // enemy, but only if it is idle and at least half stocked.
                                    if (myTargetTower != null)
                                    {
                                        percent = 1.0f;
                                        TowerEntity entity = towerList[towerList.Count - 1].GetComponent<TowerEntity>();
                                        if (!entity.towerInfo.IsDispatching() && !entity.towerInfo.IsFighting() && entity.GetSoldierStockPercent() >= 0.5f)
                                        {
                                            myTargetTowerList.Add(towerList[towerList.Count - 1]);
                                            percent = 0.75f;
                                            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                            FWUIDispatchInfo dispatch = null;
                                            TowerEntity entity2 = null;
                                            myTargetTowerList.ForEach(
                                                delegate(GameObject tower1)
                                                {
                                                    dispatch = new FWUIDispatchInfo();

                                                    entity2 = tower1.GetComponent<TowerEntity>();
                                                    dispatch.fromTowerId = entity2.towerInfo.id;
                                                    // This path targets myTargetTower, not targetTower,
                                                    // which still points at the last paired enemy.
                                                    dispatch.targetTowerId = myTargetTower.GetComponent<TowerEntity>().towerInfo.id;
                                                    dispatch.dispatchCount = Mathf.RoundToInt(entity2.towerInfo.soldierCount * percent);
                                                    dispatch.armyId = entity2.CreateArmyId(dispatch.targetTowerId);

                                                    if (dispatch.armyId == -1)
                                                    {
                                                        return;
                                                    }

                                                    dispatch.armyFaction = entity2.towerInfo.faction;
                                                    dispatchList.Add(dispatch);
                                                }
                                            );

                                            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(
                                                FWEventType.TowerAction_Dispatch, 0, dispatchList, null); // send distribute event
                                        }
                                    }
                                }
                            }
                        }
                    } 
                }
            }

            // Paces decisions, so at most one decision branch runs every time seconds.
            yield return new WaitForSeconds(time);
        }
    }
}
