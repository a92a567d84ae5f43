/*
 * Runs a computer opponent for PVE matches as timed coroutines that read tower state from
 * pveManager's tower manager and broadcast FWEventType.TowerAction_Dispatch messages. Each message
 * carries FWUIDispatchInfo entries giving source tower, target tower, soldier count, army id and
 * faction. KeepExpFromTowers chooses each pass between reinforcing one of its own burning towers,
 * expanding into colourless towers, or attacking an enemy faction.
 * SendSoldiersFromNearestThereToMin sends Red towers at the weakest colourless or Blue tower.
 * TowersAutoUpgradeWithDelay schedules SendTowerUpgrade for Red towers that can afford a level,
 * and the two share each tower's willUpgrade flag so a tower is not queued twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PVEAIController : MonoBehaviour
{
    /// <summary>
    /// Loops with no exit, waiting `time` seconds after each pass. A pass ends in exactly one of
    /// three branches: reinforce towerA, expand into a colourless tower, or attack an enemy
    /// faction. All locals are declared inside the loop, so towerA and towerB start each pass as
    /// null.
    /// </summary>
    IEnumerator KeepExpFromTowers(float time, FWUIFactionColor myFaction)
    {
        while (true)
        {
            // A missing manager does not end the coroutine; it waits one interval and checks
            // again, so the AI can be started before the tower manager exists.
            if (pveManager == null || pveManager.GetTowersManager() == null)
            {
                yield return new WaitForSeconds(time);
                continue;
            }
            // towerA is the own tower to reinforce, and towerB is the expansion or attack target.
            // redTowers collects the source towers for the next broadcast and is cleared after
            // most broadcasts.
            GameObject towerA = null;
            GameObject towerB = null;
            List<GameObject> redTowers = new List<GameObject>();
            // towers2 holds the colourless (neutral) towers and towers holds this faction's own
            // towers; both are sorted in place below.
            List<GameObject> towers2 = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
            List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(myFaction);
            if (towers != null && towers.Count > 0)
            {
                int soldierCount = 0;
                TowerFightingFireLevel fireLevel = TowerFightingFireLevel.NoFire;
                // Sorts own towers ascending by soldierCount, so towers[Count - 1] is the
                // strongest and the loops that walk from the end pick the strongest first. As a
                // side effect, every tower the sort compares is checked for a fire level of
                // FireLevel2 or higher.
                towers.Sort(delegate (GameObject tower1, GameObject tower2)
                {
                    TowerEntity towerEntity1 = tower1.GetComponent<TowerEntity>();
                    TowerEntity towerEntity2 = tower2.GetComponent<TowerEntity>();
                    FWTower_Dynamic info1 = towerEntity1.towerInfo;
                    FWTower_Dynamic info2 = towerEntity2.towerInfo;
                    // Keeps the highest fire level seen so far. Because the test is >=, a later
                    // compared tower with an equal fire level replaces the earlier one as towerA.
                    if (towerA != tower1 && towerEntity1._firelevel >= TowerFightingFireLevel.FireLevel2 && towerEntity1._firelevel >= fireLevel)
                    {
                        fireLevel = towerEntity1._firelevel;
                        soldierCount = towerEntity1.GetLostSoldierCount();
                        towerA = tower1;
                    }
                    if (towerA != tower2 && towerEntity2._firelevel >= TowerFightingFireLevel.FireLevel2 && towerEntity2._firelevel >= fireLevel)
                    {
                        fireLevel = towerEntity2._firelevel;
                        soldierCount = towerEntity2.GetLostSoldierCount();
                        towerA = tower2;
                    }
                    return info1.soldierCount.CompareTo(info2.soldierCount);
                });

                TowerEntity towerCtrl = null;
                // Reinforcement branch, taken whenever some own tower reached FireLevel2 or above
                // during the sort.
                if (towerA != null)
                {
                    // With ints, UnityEngine.Random.Range excludes the maximum, so this is always
                    // 2, capped by the number of own towers.
                    int towerCount = UnityEngine.Random.Range(2, 3);
                    towerCount = towerCount > towers.Count ? towers.Count : towerCount;
                    float dispatchPercent = 1.0f;
                    for (int i = towers.Count - 1; i >= 0; i--)
                    {
                        GameObject tower = towers[i];
                        towerCtrl = tower.GetComponent<TowerEntity>();
                        float percent = towerCtrl.GetSoldierStockPercent();
                        // towerA is non-null inside this branch, so this test passes for every
                        // tower and only the idle check below limits the choice.
                        if (towerA != null || (towerCtrl.towerInfo.soldierCount > 0 && percent >= 0.5f))
                        {
                            if (towerCtrl.towerInfo.IsDispatching() == false && towerCtrl.towerInfo.IsFighting() == false)
                            {
                                redTowers.Add(tower);
                                // Once any source is picked, the rate drops to 75 percent. The
                                // lambda below reads dispatchPercent only after the loop, so every
                                // entry uses 0.75; a source with 40 soldiers sends RoundToInt(30)
                                // = 30.
                                dispatchPercent = 0.75f;
                                towerCount--;
                                if (towerCount <= 0)
                                    break;
                            }
                        }
                    }
                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                    FWUIDispatchInfo towerInfo = null;
                    TowerEntity towerEntity = null;
                    // Builds one FWUIDispatchInfo per source aimed at towerA. A -1 from
                    // CreateArmyId drops only that source, because the return leaves the lambda
                    // and not the coroutine.
                    redTowers.ForEach(tower1 =>
                    {
                        towerInfo = new FWUIDispatchInfo();
                        towerEntity = tower1.GetComponent<TowerEntity>();
                        towerInfo.fromTowerId = towerEntity.towerInfo.id;
                        towerInfo.targetTowerId = towerA.GetComponent<TowerEntity>().towerInfo.id;
                        towerInfo.dispatchCount = Mathf.RoundToInt(towerEntity.towerInfo.soldierCount * dispatchPercent);
                        towerInfo.armyId = towerEntity.CreateArmyId(towerInfo.targetTowerId);
                        if (towerInfo.armyId == -1)
                            return;
                        towerInfo.armyFaction = towerEntity.towerInfo.faction;
                        dispatchList.Add(towerInfo);
                    });
                    // Broadcast with id 0 and a null BasicTower; it is sent even when the list is
                    // empty.
                    Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                    redTowers.Clear();

                    // Waiting and continuing here keeps expansion and attack from also running in
                    // a pass that reinforced.
                    yield return new WaitForSeconds(time);
                    continue;
                }
                bool hadBlue = false;
                // redCount comes from the tower manager while totalSoldiersCount comes from
                // pveManager; the later ratio tests use redCount.
                int redCount = pveManager.GetTowersManager().GetFactionSoldierCount(myFaction);
                int otherCount = 0;
                int totalSoldiersCount = pveManager.GetFactionSoldierCount(myFaction);
                List<GameObject> enemyTowers = null;
                // totalSoldiersCount starts as this faction's soldiers and adds every non-Blue
                // enemy's soldiers, and Blue is then compared against that sum. Example: own 50
                // plus Green 30 gives 80; Blue 60 is less, so a random non-Blue enemy is chosen,
                // while Blue 90 makes Blue the target and sets hadBlue.
                List<FWUIFactionColor> enemyFactions = pveManager.GetTowersManager().GetEnemyFactionListRealTime(myFaction);
                if (enemyFactions != null && enemyFactions.Count > 0)
                {
                    enemyFactions.ForEach(faction =>
                    {
                        if (faction != FWUIFactionColor.Blue)
                            totalSoldiersCount += pveManager.GetFactionSoldierCount(faction);
                    });
                    int blueCount = pveManager.GetFactionSoldierCount(FWUIFactionColor.Blue);
                    if (blueCount < totalSoldiersCount)
                    {
                        // If Blue was the only enemy, the list becomes empty and enemyTowers stays
                        // null, so this pass does nothing beyond waiting.
                        enemyFactions.Remove(FWUIFactionColor.Blue);
                        if (enemyFactions.Count > 0)
                        {
                            // Picks one remaining enemy faction uniformly at random; otherCount
                            // becomes that faction's soldier total for the ratio test below.
                            int factionIndex = UnityEngine.Random.Range(0, enemyFactions.Count);
                            enemyTowers = pveManager.GetTowersManager().GetTowersforFaction(enemyFactions[factionIndex]);
                            otherCount = pveManager.GetFactionSoldierCount(enemyFactions[factionIndex]);
                        }
                    }
                    else
                    {
                        hadBlue = true;
                        enemyTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                        otherCount = pveManager.GetFactionSoldierCount(FWUIFactionColor.Blue);
                    }
                }
                if (enemyTowers != null && enemyTowers.Count > 0)
                {
                    // Expansion is chosen when there are at least 3 colourless towers, or when own
                    // soldiers are at most half the chosen enemy's and at least one colourless
                    // tower exists. Example: redCount 20 and otherCount 50 gives 0.4, which
                    // qualifies.
                    if ((towers2 != null && towers2.Count >= 3) || (redCount * 1.0f / otherCount * 1.0f <= 0.5f && towers2 != null && towers2.Count >= 1))
                    {
                        towers2.Sort(delegate (GameObject tower1, GameObject tower2)
                        {
                            TowerEntity towerEntity1 = tower1.GetComponent<TowerEntity>();
                            TowerEntity towerEntity2 = tower2.GetComponent<TowerEntity>();
                            FWTower_Dynamic info1 = towerEntity1.towerInfo;
                            FWTower_Dynamic info2 = towerEntity2.towerInfo;
                            return info1.soldierCount.CompareTo(info2.soldierCount);
                        });
                        // Centre of this faction's own towers, used to favour colourless towers
                        // that are close by.
                        Vector3 centerPos = GetCenterPos(towers);

                        // Starts from the weakest colourless tower, then scores each one as
                        // distance * ScreenScale * 0.02 + soldierCount and keeps the lowest score.
                        // Example: distance 500 at scale 1 with 8 soldiers scores 10 + 8 = 18; the
                        // start value of 9999 is replaced by the first smaller score.
                        towerB = towers2[0];
                        int SoldierNum = towerB.GetComponent<TowerEntity>().towerInfo.soldierCount;
                        int towerCount = towers2.Count;
                        float minValue = 9999.0f;
                        for (int i = 0; i < towerCount; i++)
                        {
                            GameObject tower2 = towers2[i];
                            FWTower_Dynamic uiInfo = tower2.GetComponent<TowerEntity>().towerInfo;
                            float dis = Vector3.Distance(tower2.transform.position, centerPos);
                            float value = (dis * AdjustScreenHandler.ScreenScale * 0.02f) + uiInfo.soldierCount;
                            if (value < minValue)
                            {
                                minValue = value;
                                towerB = tower2;
                            }
                        }
                        SoldierNum = towerB.GetComponent<TowerEntity>().towerInfo.soldierCount;
                        // Attacks only if the target holds under half of this faction's soldiers.
                        // Example: 12 defenders against redCount 30 gives 0.4, so the attack goes
                        // ahead.
                        if ((SoldierNum * 1.0f / redCount * 1.0f) < 0.5f)
                        {
                            // Uses 1 or 2 source towers, capped by the own tower count. The
                            // soldier budget is the garrison divided by 0.75 plus 10; for 12
                            // defenders that is 16 + 10 = 26.
                            int towerCount2 = UnityEngine.Random.Range(1, 3);
                            towerCount2 = towerCount2 > towers.Count ? towers.Count : towerCount2;
                            int mineSoldierCount = (int)(SoldierNum * 100f / 75f * 1.0f + 10f);
                            float percent = 1.0f;
                            // Walks from the strongest tower. Each idle tower with at least 40
                            // percent stock sends its own separate broadcast at 75 percent, and
                            // its share is subtracted from the budget. Example: a budget of 26 and
                            // a first tower of 40 subtracts 30 and stops.
                            for (int i = towers.Count - 1; i >= 0; i--)
                            {
                                GameObject tower = towers[i];
                                towerCtrl = tower.GetComponent<TowerEntity>();
                                float percent2 = towerCtrl.GetSoldierStockPercent();
                                if (percent2 >= 0.4f && towerCtrl.towerInfo.IsDispatching() == false && towerCtrl.towerInfo.IsFighting() == false)
                                {
                                    redTowers.Add(tower);
                                    percent = 0.75f;
                                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                    FWUIDispatchInfo towerInfo = null;
                                    TowerEntity towerEntity = null;
                                    redTowers.ForEach(tower1 =>
                                    {
                                        towerInfo = new FWUIDispatchInfo();
                                        towerEntity = tower1.GetComponent<TowerEntity>();
                                        towerInfo.fromTowerId = towerEntity.towerInfo.id;
                                        towerInfo.targetTowerId = towerB.GetComponent<TowerEntity>().towerInfo.id;
                                        towerInfo.dispatchCount = Mathf.RoundToInt(towerEntity.towerInfo.soldierCount * percent);
                                        towerInfo.armyId = towerEntity.CreateArmyId(towerInfo.targetTowerId);
                                        if (towerInfo.armyId == -1)
                                            return;
                                        towerInfo.armyFaction = towerEntity.towerInfo.faction;
                                        dispatchList.Add(towerInfo);
                                    });
                                    Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                                    redTowers.Clear();

                                    // The subtraction assumes the dispatch succeeded, even if
                                    // CreateArmyId returned -1 and the entry was dropped.
                                    mineSoldierCount -= (int)(towerCtrl.towerInfo.soldierCount * percent);
                                    if (mineSoldierCount <= 0)
                                        break;
                                    towerCount2--;
                                    if (towerCount2 <= 0)
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Attack branch. isTypeOne is forced when the enemy has more than 2 towers
                        // beyond this faction's count or this faction has under 2 towers.
                        // Otherwise Random.Range(1, 100) yields 1 to 99, so type one wins 40 times
                        // in 99.
                        bool isTypeOne = false;
                        int mineTowerCount = towers.Count;
                        int enemyTowerCount = enemyTowers.Count;
                        if (enemyTowerCount - mineTowerCount > 2 || mineTowerCount < 2)
                            isTypeOne = true;
                        else
                        {
                            int index = UnityEngine.Random.Range(1, 100);
                            if (index <= 40)
                                isTypeOne = true;
                            else
                                isTypeOne = false;
                        }
                        if (isTypeOne)
                        {
                            // With 3 or more own towers, type one first targets the first
                            // colourless tower that IsFighting reports as fighting while the army
                            // manager reports no army fighting at its id.
                            if (towers.Count >= 3)
                            {
                                foreach (var item in towers2)
                                {
                                    TowerEntity temp = item.GetComponent<TowerEntity>();
                                    if (temp.towerInfo.IsFighting() && pveManager.GetArmysManager().IsFightingTowerfromId(temp.towerInfo.id) == false)
                                    {
                                        towerB = item;
                                        break;
                                    }
                                }
                            }
                            if (towerB == null)
                            {
                                // Without such a target, all enemy towers are used. If Blue was
                                // the chosen enemy, only a copy of Blue's towers is kept;
                                // otherwise Blue's towers are removed from the list. The weakest
                                // remaining tower by soldierCount becomes the target.
                                enemyTowers = pveManager.GetTowersManager().GetEnemyTowers(myFaction);
                                List<GameObject> dyingFireTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                                if (dyingFireTowers != null && hadBlue)
                                {
                                    enemyTowers = new List<GameObject>(dyingFireTowers.ToArray());
                                }
                                else if (dyingFireTowers != null)
                                {
                                    dyingFireTowers.ForEach(tower =>
                                    {
                                        enemyTowers.Remove(tower);
                                    });
                                }
                                if (enemyTowers != null && enemyTowers.Count > 0)
                                {
                                    enemyTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                                    {
                                        TowerEntity towerEntity1 = tower1.GetComponent<TowerEntity>();
                                        TowerEntity towerEntity2 = tower2.GetComponent<TowerEntity>();
                                        FWTower_Dynamic info1 = towerEntity1.towerInfo;
                                        FWTower_Dynamic info2 = towerEntity2.towerInfo;
                                        return info1.soldierCount.CompareTo(info2.soldierCount);
                                    });
                                    towerB = enemyTowers[0];
                                }
                            }
                            if (towerB != null)
                            {
                                // Again exactly 2 sources, capped by tower count, taken strongest
                                // first. towerA is always null here because the reinforcement
                                // branch continued, so each source must be idle with at least 60
                                // percent stock and at least one soldier.
                                int towerCount = UnityEngine.Random.Range(2, 3);
                                towerCount = towerCount > towers.Count ? towers.Count : towerCount;
                                float dispatchPercent = 1.0f;
                                for (int i = towers.Count - 1; i >= 0; i--)
                                {
                                    GameObject tower = towers[i];
                                    towerCtrl = tower.GetComponent<TowerEntity>();
                                    float percent = towerCtrl.GetSoldierStockPercent();
                                    if (towerA != null || (towerCtrl.towerInfo.soldierCount > 0 && percent >= 0.6f))
                                    {
                                        if (towerCtrl.towerInfo.IsDispatching() == false && towerCtrl.towerInfo.IsFighting() == false)
                                        {
                                            redTowers.Add(tower);
                                            towerCount--;
                                            if (towerCount <= 0)
                                                break;
                                        }
                                    }
                                }
                                // The rate is 0.75 whenever at least one source was found, so each
                                // source sends three quarters of its garrison to towerB.
                                dispatchPercent = 1.0f;
                                if (redTowers != null && redTowers.Count > 0)
                                {
                                    dispatchPercent = 0.75f;
                                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                    FWUIDispatchInfo towerInfo = null;
                                    TowerEntity towerEntity = null;
                                    redTowers.ForEach(tower1 =>
                                    {
                                        towerInfo = new FWUIDispatchInfo();
                                        towerEntity = tower1.GetComponent<TowerEntity>();
                                        towerInfo.fromTowerId = towerEntity.towerInfo.id;
                                        towerInfo.targetTowerId = towerB.GetComponent<TowerEntity>().towerInfo.id;
                                        towerInfo.dispatchCount = Mathf.RoundToInt(towerEntity.towerInfo.soldierCount * dispatchPercent);
                                        towerInfo.armyId = towerEntity.CreateArmyId(towerInfo.targetTowerId);
                                        if (towerInfo.armyId == -1)
                                            return;
                                        towerInfo.armyFaction = towerEntity.towerInfo.faction;
                                        dispatchList.Add(towerInfo);
                                    });
                                    Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                                }
                            }
                        }
                        else
                        {
                            // Type two sorts enemy towers ascending. Own towers are walked weakest
                            // first, leaving out the strongest (last) one, and each qualifying
                            // tower is paired with the next enemy tower j. j advances only when a
                            // dispatch happens, so weak own towers hit weak enemies in order.
                            enemyTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                            {
                                TowerEntity towerEntity1 = tower1.GetComponent<TowerEntity>();
                                TowerEntity towerEntity2 = tower2.GetComponent<TowerEntity>();
                                FWTower_Dynamic info1 = towerEntity1.towerInfo;
                                FWTower_Dynamic info2 = towerEntity2.towerInfo;
                                return info1.soldierCount.CompareTo(info2.soldierCount);
                            });
                            int bestSoldierCount = 9999999;
                            GameObject bestTower = null;
                            float dispatchPercent = 1.0f;
                            // The condition i < towers.Count - 1 keeps the strongest own tower in
                            // reserve for the bestTower strike below; with a single own tower the
                            // loop does not run.
                            for (int i = 0, j = 0; i < towers.Count - 1 && j < enemyTowers.Count; i++)
                            {
                                TowerEntity towerEntity1 = towers[i].GetComponent<TowerEntity>();
                                // A tower qualifies when it is not dispatching, not fighting, and
                                // holds at least 50 percent stock.
                                if (towerEntity1.towerInfo.IsDispatching() == false && towerEntity1.towerInfo.IsFighting() == false && towerEntity1.GetSoldierStockPercent() >= 0.5f)
                                {
                                    redTowers.Add(towers[i]);
                                    towerB = enemyTowers[j];
                                    FWTower_Dynamic uiInfo = enemyTowers[j].GetComponent<TowerEntity>().towerInfo;
                                    // Scores each paired enemy by how close its garrison is to
                                    // this tower's soldiers times WarManager.DISPATCH_PERCENT_L3.
                                    // The smallest gap becomes bestTower, and the start value of
                                    // 9999999 is replaced by the first pairing.
                                    int dis = Mathf.Abs((int)(towerEntity1.towerInfo.soldierCount * WarManager.DISPATCH_PERCENT_L3) - uiInfo.soldierCount);
                                    if (dis < bestSoldierCount)
                                    {
                                        bestTower = enemyTowers[j];
                                        bestSoldierCount = dis;
                                    }
                                    dispatchPercent = 0.75f;
                                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                    FWUIDispatchInfo towerInfo = null;
                                    TowerEntity towerEntity = null;
                                    redTowers.ForEach(tower1 =>
                                    {
                                        towerInfo = new FWUIDispatchInfo();
                                        towerEntity = tower1.GetComponent<TowerEntity>();
                                        towerInfo.fromTowerId = towerEntity.towerInfo.id;
                                        towerInfo.targetTowerId = towerB.GetComponent<TowerEntity>().towerInfo.id;
                                        towerInfo.dispatchCount = Mathf.RoundToInt(towerEntity.towerInfo.soldierCount * dispatchPercent);
                                        towerInfo.armyId = towerEntity.CreateArmyId(towerInfo.targetTowerId);
                                        if (towerInfo.armyId == -1)
                                            return;
                                        towerInfo.armyFaction = towerEntity.towerInfo.faction;
                                        dispatchList.Add(towerInfo);
                                    });
                                    Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                                    redTowers.Clear();
                                    j++;
                                }
                            }
                            // bestTower is set only if the loop dispatched at least once. The
                            // reserved strongest tower then sends 75 percent to it, provided that
                            // tower is idle with at least 50 percent stock.
                            if (bestTower != null)
                            {
                                dispatchPercent = 1.0f;
                                TowerEntity towerEntity1 = towers[towers.Count - 1].GetComponent<TowerEntity>();
                                if (towerEntity1.towerInfo.IsDispatching() == false && towerEntity1.towerInfo.IsFighting() == false && towerEntity1.GetSoldierStockPercent() >= 0.5f)
                                {
                                    redTowers.Add(towers[towers.Count - 1]);
                                    dispatchPercent = 0.75f;
                                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                                    FWUIDispatchInfo towerInfo = null;
                                    TowerEntity towerEntity = null;
                                    redTowers.ForEach(tower1 =>
                                    {
                                        towerInfo = new FWUIDispatchInfo();
                                        towerEntity = tower1.GetComponent<TowerEntity>();
                                        towerInfo.fromTowerId = towerEntity.towerInfo.id;
                                        towerInfo.targetTowerId = bestTower.GetComponent<TowerEntity>().towerInfo.id;
                                        towerInfo.dispatchCount = Mathf.RoundToInt(towerEntity.towerInfo.soldierCount * dispatchPercent);
                                        towerInfo.armyId = towerEntity.CreateArmyId(towerInfo.targetTowerId);
                                        if (towerInfo.armyId == -1)
                                            return;
                                        towerInfo.armyFaction = towerEntity.towerInfo.faction;
                                        dispatchList.Add(towerInfo);
                                    });
                                    Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                                }
                            }
                        }
                    }
                }
            }

            // End of pass; every path that does not continue earlier waits here.
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// Works only for the Red faction. Each interval it targets the tower with the fewest soldiers,
    /// taken from colourless towers when colorlessFirst is set and any exist, and otherwise from
    /// Blue. If Red has at most SendTowers towers, all of them send half their soldiers; otherwise
    /// the SendTowers nearest ones do.
    /// </summary>
    IEnumerator SendSoldiersFromNearestThereToMin(bool colorlessFirst, int SendTowers, float time)
    {
        while (true)
        {
            if (pveManager != null && pveManager.GetTowersManager() != null && pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red) != null)
            {
                // A copy is taken so that sorting by distance below does not reorder the list held
                // by the tower manager.
                List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
                if (redTowers != null && redTowers.Count > 0)
                {
                    List<GameObject> towers = null;
                    if (colorlessFirst)
                    {
                        List<GameObject> colorLessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
                        if (colorLessTowers.Count > 0)
                        {
                            towers = colorLessTowers;
                        }
                        else
                        {
                            towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                        }
                    }
                    else
                    {
                        towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                    }
                    if (towers != null && towers.Count > 0)
                    {
                        int tempCount = 9999;
                        int toTowerId = 0;
                        TowerEntity towerCtrl = null;
                        GameObject toTower = null;
                        // The test is strictly less-than, so on a tie the earlier tower in list
                        // order stays the target. A tower with 9999 or more soldiers is never
                        // picked, and then toTower stays null.
                        towers.ForEach(tower =>
                        {
                            towerCtrl = tower.GetComponent<TowerEntity>();
                            if (towerCtrl.towerInfo.soldierCount < tempCount)
                            {
                                tempCount = towerCtrl.towerInfo.soldierCount;
                                toTowerId = towerCtrl.towerInfo.id;
                                toTower = tower;
                            }
                        });
                        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                        if (redTowers.Count <= SendTowers)
                        {
                            redTowers.ForEach(tower =>
                            {
                                FWUIDispatchInfo info = new FWUIDispatchInfo();
                                towerCtrl = tower.GetComponent<TowerEntity>();
                                info.fromTowerId = towerCtrl.towerInfo.id;
                                info.targetTowerId = toTowerId;
                                // Half the garrison, rounded; 30 soldiers send 15.
                                info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
                                info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                                if (info.armyId == -1)
                                    return;

                                info.armyFaction = towerCtrl.towerInfo.faction;
                                dispatchList.Add(info);
                            });
                        }
                        else
                        {
                            float distance1 = 0f;
                            float distance2 = 0f;
                            // Sorts Red towers nearest first by squared distance to the target;
                            // squared values keep the same order as real distances without a
                            // square root.
                            redTowers.Sort((tower1, tower2) =>
                            {
                                distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
                                distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;
                                return distance1.CompareTo(distance2);
                            });
                            // SendTowers is below redTowers.Count in this branch, so the indexing
                            // stays in range. A failed army id skips that tower without picking a
                            // replacement.
                            for (int i = 0; i < SendTowers; i++)
                            {
                                FWUIDispatchInfo info = new FWUIDispatchInfo();
                                GameObject tower = redTowers[i];
                                towerCtrl = tower.GetComponent<TowerEntity>();
                                info.fromTowerId = towerCtrl.towerInfo.id;
                                info.targetTowerId = toTowerId;
                                info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
                                info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                                if (info.armyId == -1)
                                    continue;

                                info.armyFaction = towerCtrl.towerInfo.faction;
                                dispatchList.Add(info);
                            }
                        }
                        // Broadcast even when every entry was dropped or SendTowers is 0, in which
                        // case the list is empty.
                        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
                    }
                }
            }
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// Runs once per call, not as a loop. Each Red tower not already flagged by willUpgrade, not
    /// Upgrading, below TowerLevel_4 and holding at least the needed soldiers gets a delayed
    /// upgrade. Setting willUpgrade stops a repeat call from scheduling it again.
    /// </summary>
    void TowersAutoUpgradeWithDelay()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
            return;
        List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
        if (towers == null || towers.Count == 0)
            return;
        TowerEntity towerCtrl = null;
        int needCount = 0;
        towers.ForEach(tower =>
        {
            towerCtrl = tower.GetComponent<TowerEntity>();
            // The soldier cost is looked up for every tower, including flagged ones, before the
            // flag is checked.
            needCount = pveManager.GetTowerUpgradeNeedSoldierCount(towerCtrl.towerInfo);
            if (!towerCtrl.willUpgrade)
            {
                // Towers that are already upgrading, or are at TowerLevel_4 or above, are skipped.
                if ((towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0 && towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_4)
                {
                    if (needCount <= towerCtrl.towerInfo.soldierCount)
                    {
                        // Random.Range(1, 5) yields 1 to 4, so the delay is 5, 10, 15 or 20
                        // seconds.
                        int delay = 5 * UnityEngine.Random.Range(1, 5);
                        // The target level is computed now as the current level plus one, not when
                        // the delayed broadcast fires.
                        StartCoroutine(SendTowerUpgrade(towerCtrl, towerCtrl.towerInfo.id, towerCtrl.towerInfo.level + 1,delay));
                        towerCtrl.willUpgrade = true;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Waits `delay` seconds, then broadcasts TowerAction_Upgrade with a null BasicTower and the
    /// PVE animation state.
    /// </summary>
    IEnumerator SendTowerUpgrade(TowerEntity towerCtrl, int towerId, FWUITowerLevel level, int delay)
    {
        yield return new WaitForSeconds(delay);
        // The faction is checked again after the wait, so a tower that stopped being Red during
        // the delay is not upgraded.
        if (towerCtrl.towerInfo.faction == FWUIFactionColor.Red && pveManager != null)
        {
            Messenger.Broadcast<int, FWUITowerLevel, BasicTower, TowerUpgradeAnimationState>(FWEventType.TowerAction_Upgrade, towerId, level, null, TowerUpgradeAnimationState.PVE);
        }
        // The flag is cleared whether or not the upgrade was sent, so TowersAutoUpgradeWithDelay
        // can reconsider the tower on a later call.
        towerCtrl.willUpgrade = false;
    }

    /// <summary>
    /// Returns Vector3.zero for a null or empty list. x and y are the mean over all objects.
    /// </summary>
    Vector3 GetCenterPos(List<GameObject> listObj)
    {
        if (listObj == null || listObj.Count == 0)
            return Vector3.zero;
        float x = 0;
        float y = 0;
        float z = 0;
        foreach (GameObject obj in listObj)
        {
            x += obj.transform.position.x;
            y += obj.transform.position.y;
            // z is assigned, not summed, so the result keeps the z of the last object in the list.
            z = obj.transform.position.z;
        }
        x /= listObj.Count;
        y /= listObj.Count;
        return new Vector3(x, y, z);
    }
}
