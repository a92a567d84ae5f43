/*
 * Drives the computer-controlled Red faction in player-versus-environment levels. StartAI picks a
 * per-level setup method by name, and that method starts a mix of coroutines and repeating
 * invokes. These periodically read tower lists from the manager returned by
 * pveManager.GetTowersManager(), choose a target and source towers, and send upgrade or
 * army-dispatch requests back through it. Most routines send half of each source tower's soldiers
 * to the enemy or neutral tower holding the fewest. TowerController.willUpgrade is the one flag
 * shared across calls: it is set when a delayed upgrade is scheduled and cleared when that upgrade
 * fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every timer in this class runs on this MonoBehaviour, so disabling the component stops the
/// coroutines, and destroying it stops the coroutines and repeating invokes together.
/// </summary>
public class PVEAIControllerbk : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before StartAI is called. Every routine reaches towers, soldier counts and
    /// dispatch requests through this manager.
    /// </summary>
    public PVEManager pveManager;

    /// <summary>
    /// Picks the level's AI by building a method name from levelId. Only ids 1 to 11 have a
    /// matching StartAIOfLevelN here.
    /// </summary>
    public void StartAI(int levelId)
    {
        // For example, levelId 4 gives "StartAIOfLevel4". The name has to match exactly, because
        // Invoke looks the method up by string.
        string funcName = "StartAIOfLevel" + levelId;
        // A delay of 0 does not run the method inside this call. Unity runs it on its next invoke
        // pass, so the level setup begins a little after StartAI returns.
        Invoke(funcName, 0);
    }

    /// <summary>
    /// Level 1 starts no behaviour, so Red stays idle for the whole level.
    /// </summary>
    private void StartAIOfLevel1()
    {
    }

    /// <summary>
    /// Level 2 commits to one red tower for the whole level. One coroutine upgrades it and the
    /// other uses it to attack.
    /// </summary>
    private void StartAIOfLevel2()
    {
        if (pveManager.GetTowersManager() != null)
        {
            // If Red owns no tower at this moment, nothing starts, and nothing retries later.
            List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
            if (towers != null && towers.Count != 0)
            {
                // Random.Range with integer arguments excludes the upper bound, so the index is
                // always a valid position in the list.
                int index = UnityEngine.Random.Range(0, towers.Count);
                GameObject selTower = towers[index];
                // Both coroutines get the same tower object. Each one checks on every pass whether
                // that tower is still Red, so losing the tower pauses them without stopping them.
                StartCoroutine(AI1ForLevel2(selTower));
                StartCoroutine(AI2ForLevel2(selTower));
            }
        }
    }

    /// <summary>
    /// Level 3 opens with one fixed split attack, then upgrades every red tower that qualifies each
    /// second and makes a coordinated attack every 8 seconds.
    /// </summary>
    private void StartAIOfLevel3()
    {
        // This runs once, straight away, against hard-coded tower ids. It throws if GetTowerById
        // returns null for any of them.
        AI1ForLevel3();
        // The first argument 0 makes the first upgrade pass run immediately; after that it repeats
        // every second.
        InvokeRepeating("TowersAutoUpgrade", 0, 1.0f);
        StartCoroutine(AI2ForLevel3());
    }

    /// <summary>
    /// Level 4 uses a single coroutine: it upgrades every second, and once all red towers reach
    /// level 4 it switches on the attack routine every 20 seconds.
    /// </summary>
    private void StartAIOfLevel4()
    {
        StartCoroutine(AI1ForLevel4(1, 20));
    }

    /// <summary>
    /// Level 5 runs three loops side by side: delayed upgrades, an attack loop that starts only
    /// after no neutral towers remain, and a reinforcement check every second for red towers under
    /// attack.
    /// </summary>
    private void StartAIOfLevel5()
    {
        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1.0f);
        StartCoroutine(AI1ForLevel5(1, 20));
        InvokeRepeating("AI3ForLevel5", 0, 1);
    }

    /// <summary>
    /// Level 6 upgrades immediately each second and sends the three red towers nearest the weakest
    /// target every 5 seconds, preferring neutral targets.
    /// </summary>
    private void StartAIOfLevel6()
    {
        InvokeRepeating("TowersAutoUpgrade", 0, 1);
        StartCoroutine(SendSoldiersFromNearestThereToMin(true, 3, 5.0f));
    }

    /// <summary>
    /// Level 7 upgrades after random delays, attacks with the two nearest red towers every 10
    /// seconds, and reuses the level 8 reinforcement routine each second.
    /// </summary>
    private void StartAIOfLevel7()
    {
        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1.0f);
        StartCoroutine(SendSoldiersFromNearestThereToMin(true, 2, 10.0f));
        InvokeRepeating("AI2ForLevel8", 0, 1);
    }

    /// <summary>
    /// Level 8 reuses the level 4 loop, which upgrades and later attacks, together with the
    /// reinforcement routine.
    /// </summary>
    private void StartAIOfLevel8()
    {
        StartCoroutine(AI1ForLevel4(1, 20));
        InvokeRepeating("AI2ForLevel8", 0, 1);
    }

    /// <summary>
    /// Level 9 upgrades after random delays, attacks attack-type towers every 20 seconds and
    /// reinforces red towers under attack each second.
    /// </summary>
    private void StartAIOfLevel9()
    {
        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1.0f);
        InvokeRepeating("AI1ForLevel9", 0, 20);
        InvokeRepeating("AI2ForLevel8", 0, 1);
    }

    /// <summary>
    /// Level 10 upgrades immediately, attacks every 18 seconds from red towers other than ids 1 and
    /// 3, and reinforces each second.
    /// </summary>
    private void StartAIOfLevel10()
    {
        InvokeRepeating("TowersAutoUpgrade", 0, 1.0f);
        InvokeRepeating("AI1ForLevel10", 0, 18);
        InvokeRepeating("AI2ForLevel8", 0, 1);
    }

    /// <summary>
    /// Level 11 attacks only blue towers, not neutral ones, every 5 seconds. Every 5 seconds it
    /// also tops up Red's weakest tower while Red's total soldiers are low.
    /// </summary>
    private void StartAIOfLevel11()
    {
        StartCoroutine(SendSoldiersFromNearestThereToMin(false, 3, 5.0f));
        InvokeRepeating("AI2ForLevel11", 0, 5);
    }

    /// <summary>
    /// Called every second, it schedules an upgrade for each red tower that can afford one, to fire
    /// after a random delay instead of at once. The willUpgrade flag stops a tower from being
    /// scheduled again while its delay is still running.
    /// </summary>
    private void TowersAutoUpgradeWithDelay()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
        if (redTowers != null && redTowers.Count != 0)
        {
            TowerController towerCtrl = null;
            int needCount = 0;
            redTowers.ForEach(tower => {
                                towerCtrl = tower.GetComponent<TowerController>();
                                needCount =
                                    GameRegulation.GetUpgradeNeedSoldierCount(
                                        towerCtrl.towerInfo.type, towerCtrl.towerInfo.level
                                    );
                                // A tower qualifies when it has no pending delayed upgrade, is not
                                // upgrading, is below level 4, and holds at least as many soldiers
                                // as the upgrade needs. Example: needCount 20 with 20 soldiers
                                // qualifies; with 19 it does not.
                                if (!towerCtrl.willUpgrade &&
                                    ((towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0) &&
                                    towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_4 &&
                                    needCount <= towerCtrl.towerInfo.soldierCount)
                                {
                                    // Random.Range(1, 5) yields 1 to 4, so the delay is 5, 10, 15
                                    // or 20 seconds.
                                    int delay = UnityEngine.Random.Range(1, 5) * 5;
                                    // The target level is taken now, at the tower's current level
                                    // plus one. If the tower's level changes during the delay, the
                                    // request still asks for this stored level.
                                    StartCoroutine(SendTowerUpgrade(
                                        towerCtrl, towerCtrl.towerInfo.id, towerCtrl.towerInfo.level + 1,
                                        delay
                                     ));
                                    // The flag is set in the same pass that starts the coroutine.
                                    // Without it, the next one-second pass would schedule a second
                                    // upgrade for the same tower.
                                    towerCtrl.willUpgrade = true;
                                }
                            }
            );
        }
    }

    /// <summary>
    /// Waits out the delay and then sends the stored upgrade request. Together with
    /// TowersAutoUpgradeWithDelay it owns the willUpgrade flag for the tower.
    /// </summary>
    private IEnumerator SendTowerUpgrade(TowerController towerCtrl, int towerId, FWUITowerLevel level, int delay)
    {
        yield return new WaitForSeconds(delay);
        // The tower may have been captured during the wait, so the request is sent only if Red
        // still owns it.
        if (towerCtrl.towerInfo.faction == FWUIFactionColor.Red)
        {
            pveManager.GetTowersManager().SendTowerUpgrade(towerId, level);
        }
        // The flag is cleared even when nothing was sent, so a tower that is lost and later
        // retaken can be scheduled again.
        towerCtrl.willUpgrade = false;
    }

    /// <summary>
    /// The immediate version of the delayed upgrade: each call sends an upgrade request at once for
    /// every red tower that qualifies. It checks willUpgrade but never sets it, so it skips only
    /// towers that a delayed scheduler has marked.
    /// </summary>
    private void TowersAutoUpgrade()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
        if (redTowers != null && redTowers.Count != 0)
        {
            TowerController towerCtrl = null;
            int needCount = 0;
            redTowers.ForEach(tower => {
                                towerCtrl = tower.GetComponent<TowerController>();
                                needCount =
                                    GameRegulation.GetUpgradeNeedSoldierCount(
                                        towerCtrl.towerInfo.type, towerCtrl.towerInfo.level
                                    );
                                // The conditions match the delayed version: not pending, not
                                // upgrading, below level 4, and enough soldiers for the next
                                // level.
                                if (!towerCtrl.willUpgrade && 
                                    ((towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0) && 
                                    towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_4 && 
                                    needCount <= towerCtrl.towerInfo.soldierCount)
                                {
                                    pveManager.GetTowersManager().SendTowerUpgrade(
                                        towerCtrl.towerInfo.id, towerCtrl.towerInfo.level + 1
                                     );
                                }
                            }
            );
        }
    }

    /// <summary>
    /// Every 8 seconds, sends half of the soldiers of Red's fullest tower to the neutral tower with
    /// the fewest soldiers, or to the weakest blue tower if no neutral tower exists.
    /// </summary>
    private IEnumerator SendSoldiersFromMaxToMin(float percent)
    {
        while (true)
        {
            FWUIDispatchInfo info = new FWUIDispatchInfo();
            List<GameObject> redTowers =
                pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
            if (redTowers != null && redTowers.Count != 0)
            {
                TowerController towerCtrl = null;
                int tempCount = 0;
                int tempTowerId = 0;
                GameObject fromObj = null;
                int dispatchCount = 0;
                redTowers.ForEach(tower => {
                                    towerCtrl = tower.GetComponent<TowerController>();
                                    // A strict comparison starting at 0 means ties go to the
                                    // earlier tower in the list. If every red tower has 0
                                    // soldiers, no source is chosen and fromObj stays null.
                                    if (tempCount < towerCtrl.towerInfo.soldierCount)
                                    {
                                        tempCount = towerCtrl.towerInfo.soldierCount;
                                        fromObj = tower;
                                        tempTowerId = towerCtrl.towerInfo.id;
                                    }
                                }
                );
                // Half of the source's soldiers, truncated: 7 soldiers gives 3.
                dispatchCount = (int)(tempCount / 2.0f);
                info.fromTowerId = tempTowerId;
                info.dispatchCount = dispatchCount;

                //get min soldiers tower
                List<GameObject> colorlessTowers =
                    pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
                List<GameObject> blueTowers =
                    pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                // 9999 is a sentinel for the minimum search, so a tower holding 9999 or more
                // soldiers is never chosen. tempTowerId still holds the source id until some
                // target replaces it.
                tempCount = 9999;
                GameObject toObj = null;
                // Neutral towers take priority. Blue towers are searched only when no neutral
                // tower remains.
                if (colorlessTowers != null && colorlessTowers.Count > 0)
                {
                    colorlessTowers.ForEach(tower => {
                                                towerCtrl = tower.GetComponent<TowerController>();
                                                if (towerCtrl.towerInfo.soldierCount < tempCount)
                                                {
                                                    tempCount = towerCtrl.towerInfo.soldierCount;
                                                    toObj = tower;
                                                    tempTowerId = towerCtrl.towerInfo.id;
                                                }
                                            }
                    );
                }
                else
                {
                    blueTowers.ForEach(tower =>
                                          {
                                              towerCtrl = tower.GetComponent<TowerController>();
                                              if (towerCtrl.towerInfo.soldierCount < tempCount)
                                              {
                                                  tempCount = towerCtrl.towerInfo.soldierCount;
                                                  toObj = tower;
                                                  tempTowerId = towerCtrl.towerInfo.id;
                                              }
                                          }
                    );
                }
                // The target id comes from the reused tempTowerId, so it is valid only if the
                // minimum search found a tower.
                info.targetTowerId = tempTowerId;

                // The army id is made by the source tower's controller for this target, and the
                // army's faction is copied from the source tower.
                towerCtrl = fromObj.GetComponent<TowerController>();
                info.armyId     = towerCtrl.CreateArmyId(info.targetTowerId);
                info.armyFaction = towerCtrl.towerInfo.faction;
                List<FWUIDispatchInfo> infoList = new List<FWUIDispatchInfo>();
                infoList.Add(info);
                // Unlike the other routines, this call passes the source tower id as the first
                // argument, where the others pass 0.
                pveManager.GetTowersManager().SendTowerDispatchArmy(info.fromTowerId, infoList);
            }
            // The wait comes after each attempt, so the first dispatch happens as soon as the
            // coroutine starts.
            yield return new WaitForSeconds(8);
        }
    }

    /// <summary>
    /// Every second, upgrades the single tower chosen by StartAIOfLevel2, stopping at level 3. It
    /// does nothing during any second in which the tower is not Red.
    /// </summary>
    private IEnumerator AI1ForLevel2(GameObject tower)
    {
        while (true)
        {
            TowerController towerCtrl = tower.GetComponent<TowerController>();
            if (towerCtrl.towerInfo.faction == FWUIFactionColor.Red)
            {
                int needCount = GameRegulation.GetUpgradeNeedSoldierCount(
                    towerCtrl.towerInfo.type,
                    towerCtrl.towerInfo.level
                );
                // The cap here is below TowerLevel_3, so the tower can rise at most to level 3,
                // one level lower than the shared upgrade routines allow.
                if (((towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0) &&
                    towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_3 &&
                    needCount <= towerCtrl.towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerUpgrade(
                        towerCtrl.towerInfo.id,
                        towerCtrl.towerInfo.level + 1
                    );
                }
            }
            // The loop never ends on its own. It keeps polling even after the tower is lost, in
            // case Red retakes it.
            yield return new WaitForSeconds(1);
        }

    }

    /// <summary>
    /// Every 15 seconds, the tower chosen for level 2 sends a small squad to the weakest blue
    /// tower, but only to one that holds fewer soldiers than the sender.
    /// </summary>
    private IEnumerator AI2ForLevel2(GameObject fromTower)
    {
        while (true)
        {
            TowerController fromCtrl = fromTower.GetComponent<TowerController>();
            if (fromCtrl.towerInfo.faction == FWUIFactionColor.Red)
            {
                List<GameObject> blueTowers =
                    pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                TowerController towerCtrl = null;
                GameObject toTower = null;
                // Seeding the minimum with the sender's own count makes the search find only blue
                // towers strictly weaker than the sender. Example: a sender with 8 ignores a blue
                // tower with 8 and accepts one with 7.
                int fromCount = fromCtrl.towerInfo.soldierCount;
                if (blueTowers != null && blueTowers.Count != 0)
                {
                    blueTowers.ForEach(tower =>
                                       {
                                           towerCtrl = tower.GetComponent<TowerController>();
                                           // With a strict comparison, ties keep the earlier blue
                                           // tower in the list.
                                           if (towerCtrl.towerInfo.soldierCount < fromCount)
                                           {
                                               fromCount = towerCtrl.towerInfo.soldierCount;
                                               toTower = tower;
                                           }
                                       }
                    );

                    // toTower stays null when no blue tower is weaker than the sender, and then no
                    // dispatch is sent that round.
                    if (toTower != null)
                    {
                        List<FWUIDispatchInfo> infos = new List<FWUIDispatchInfo>();
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        info.fromTowerId = fromCtrl.towerInfo.id;
                        TowerController targetCtrl = toTower.GetComponent<TowerController>();
                        info.targetTowerId = targetCtrl.towerInfo.id;
                        info.armyFaction = fromCtrl.towerInfo.faction;
                        info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
                        // The squad size is 3, 4 or 5, capped at what the sender holds. Example: a
                        // roll of 5 with 4 soldiers sends 4.
                        int dispatchCount = UnityEngine.Random.Range(3, 6);
                        info.dispatchCount = fromCtrl.towerInfo.soldierCount < dispatchCount ?
                            fromCtrl.towerInfo.soldierCount : dispatchCount;
                        infos.Add(info);
                        // Only this single dispatch goes in the list, so each round sends at most
                        // one army.
                        pveManager.GetTowersManager().SendTowerDispatchArmy(0, infos);
                    }
                }
            }

            yield return new WaitForSeconds(15);
        }
    }

    /// <summary>
    /// A one-time opening move that splits tower 1's soldiers into two armies, one to tower 2 and
    /// one to tower 4.
    /// </summary>
    private void AI1ForLevel3()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<FWUIDispatchInfo> infos = new List<FWUIDispatchInfo>();
        // Towers are looked up by fixed id, so this depends on the level layout having towers with
        // ids 1, 2 and 4.
        GameObject towerObj = pveManager.GetTowersManager().GetTowerById(1);
        TowerController towerCtrl = towerObj.GetComponent<TowerController>();

        FWUIDispatchInfo info = new FWUIDispatchInfo();
        info.fromTowerId = towerCtrl.towerInfo.id;
        GameObject targetObj = pveManager.GetTowersManager().GetTowerById(2);
        info.targetTowerId = targetObj.GetComponent<TowerController>().towerInfo.id;
        info.armyFaction = towerCtrl.towerInfo.faction;
        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
        // Both halves are computed from the same count before anything is sent. Example: 21
        // soldiers makes two armies of 10, so 20 leave and 1 stays.
        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
        infos.Add(info);

        // A new FWUIDispatchInfo is created for the second army, so the first entry in the list is
        // not overwritten.
        info = new FWUIDispatchInfo();
        info.fromTowerId = towerCtrl.towerInfo.id;
        targetObj = pveManager.GetTowersManager().GetTowerById(4);
        info.targetTowerId = targetObj.GetComponent<TowerController>().towerInfo.id;
        info.armyFaction = towerCtrl.towerInfo.faction;
        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
        infos.Add(info);

        pveManager.GetTowersManager().SendTowerDispatchArmy(0, infos);
    }

    /// <summary>
    /// Every 8 seconds, picks the weakest neutral tower, or the weakest blue tower if none is
    /// neutral, and attacks it with up to two red towers. It sends only when their combined armies
    /// outnumber the target.
    /// </summary>
    private IEnumerator AI2ForLevel3()
    {
        while (true)
        {
            // The wait comes first, so the first coordinated attack happens 8 seconds after the
            // level starts, after the opening move from AI1ForLevel3.
            yield return new WaitForSeconds(8);
            if (pveManager == null || pveManager.GetTowersManager() == null)
            {
                continue;
            }
            List<GameObject> redTowers = 
                new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
            if (redTowers != null && redTowers.Count != 0)
            {
                //get min soldiers tower
                List<GameObject> towers = null;
                List<GameObject> colorLessTowers =
                    pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
                // Neutral towers take priority, and blue towers are used only when no neutral
                // tower is left.
                if (colorLessTowers != null && colorLessTowers.Count != 0)
                {
                    towers = colorLessTowers;
                }
                else
                {
                    towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                }

                if (towers != null && towers.Count != 0)
                {
                    // 9999 is the sentinel for the minimum search, and ties keep the earlier
                    // tower.
                    int tempCount = 9999;
                    int toTowerId = 0;
                    TowerController towerCtrl = null;
                    GameObject toTower = null;
                    towers.ForEach(tower =>
                                   {
                                       towerCtrl = tower.GetComponent<TowerController>();
                                       if (towerCtrl.towerInfo.soldierCount < tempCount)
                                       {
                                           tempCount = towerCtrl.towerInfo.soldierCount;
                                           toTowerId = towerCtrl.towerInfo.id;
                                           toTower = tower;
                                       }
                                   }
                    );

                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                    // With one or two red towers, all of them send. With more, only the two
                    // nearest the target send.
                    if (redTowers.Count <= 2)
                    {
                        redTowers.ForEach(tower =>
                                          {
                                              FWUIDispatchInfo info = new FWUIDispatchInfo();
                                              towerCtrl = tower.GetComponent<TowerController>();
                                              info.fromTowerId = towerCtrl.towerInfo.id;
                                              info.targetTowerId = toTowerId;
                                              info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                                              info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                                              info.armyFaction = towerCtrl.towerInfo.faction;
                                              dispatchList.Add(info);

                                          }
                        );
                    }
                    else
                    {
                        float distance1 = 0;
                        float distance2 = 0;
                        // The sort orders red towers by straight-line distance to the target, so
                        // indexes 0 and 1 are the nearest two.
                        redTowers.Sort((tower1, tower2) => {
                                            distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                                            distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                                            return distance1.CompareTo(distance2);
                                       }
                        );
                        for (int i = 0; i < 2; ++i)
                        {
                            FWUIDispatchInfo info = new FWUIDispatchInfo();
                            GameObject tower = redTowers[i];
                            towerCtrl = tower.GetComponent<TowerController>();
                            info.fromTowerId = towerCtrl.towerInfo.id;
                            info.targetTowerId = toTowerId;
                            info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                            info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                            info.armyFaction = towerCtrl.towerInfo.faction;
                            dispatchList.Add(info);
                        }
                    }

                    int sendCount = 0;
                    dispatchList.ForEach(dispatchInfo => {
                                            sendCount += dispatchInfo.dispatchCount;
                                         }
                    );
                    // The attack is sent only if the armies together outnumber the target's
                    // soldiers. Example: halves 6 and 5 make 11 against a target of 10, so it
                    // sends; against 11 it does not.
                    if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
                    {
                        pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loops every aiTime seconds, running the delayed upgrade pass each time, and starts the
    /// repeating attack AI2ForLevel4 every sendTime seconds once the condition below holds.
    /// </summary>
    private IEnumerator AI1ForLevel4(float aiTime, float sendTime)
    {
        while (true)
        {
            TowersAutoUpgradeWithDelay();
            // IsInvoking stops the attack from being started twice. Once started, it keeps
            // repeating, because nothing in this class cancels it.
            if (!IsInvoking("AI2ForLevel4"))
            {
                //如果AI的所有塔都满级就开启AI2
                bool allMax = true;
                // If Red owns no towers at all, the loop finds no tower below level 4, so allMax
                // stays true and the attack is still started.
                if (pveManager != null && pveManager.GetTowersManager() != null)
                {
                    List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
                    TowerController towerCtrl = null;
                    foreach (GameObject redTower in redTowers)
                    {
                        towerCtrl = redTower.GetComponent<TowerController>();
                        if (towerCtrl.towerInfo.level != FWUITowerLevel.TowerLevel_4)
                        {
                            allMax = false;
                            break;
                        }
                    }
                    if (allMax)
                    {
                        // The first attack runs immediately, and later ones follow every sendTime
                        // seconds (20 for levels 4 and 8).
                        InvokeRepeating("AI2ForLevel4", 0, sendTime);
                    }
                }
            }
            yield return new WaitForSeconds(aiTime);
        }
    }

    /// <summary>
    /// Chooses a target, preferring a non-Red production tower, and attacks it with two or three
    /// randomly chosen red towers, each sending half of its soldiers. It sends only when the total
    /// outnumbers the target.
    /// </summary>
    private void AI2ForLevel4()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        GameObject toTower = null;
        // The search covers production towers of every faction, and the faction check inside skips
        // Red's own.
        List<GameObject> proTowers = pveManager.GetTowersManager().GetTowersForType(FWUITowerType.ProducationTower);
        if (proTowers != null && proTowers.Count != 0)
        {
            int tempCount = 9999;
            TowerController towerCtrl = null;
            proTowers.ForEach(tower =>
                              {
                                  towerCtrl = tower.GetComponent<TowerController>();
                                  // The weakest production tower not owned by Red wins, with ties
                                  // going to the earlier tower in the list.
                                  if (towerCtrl.towerInfo.faction != FWUIFactionColor.Red && towerCtrl.towerInfo.soldierCount < tempCount)
                                  {
                                      tempCount = towerCtrl.towerInfo.soldierCount;
                                      toTower = tower;
                                  }
                              }
            );
        }

        // The fallback runs only when no non-Red production tower exists. It searches neutral and
        // blue towers together as one pool.
        if (toTower == null)
        {
            int tempCount = 9999;
            TowerController towerCtrl = null;
            // The neutral list is copied before AddRange, so the manager's neutral list does not
            // gain the blue towers.
            List<GameObject> towers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());
            towers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
            towers.ForEach(tower =>
                           {
                               towerCtrl = tower.GetComponent<TowerController>();
                               if (towerCtrl.towerInfo.soldierCount < tempCount)
                               {
                                   tempCount = towerCtrl.towerInfo.soldierCount;
                                   toTower = tower;
                               }
                           }
            );
        }

        if (toTower != null)
        {
            List<GameObject> redTowers =
                    new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
            if (redTowers.Count != 0)
            {
                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                // The number of red sources is 2 or 3; the upper bound 4 is excluded.
                int sendCount = UnityEngine.Random.Range(2, 4);
                // When Red has no more towers than sendCount, every red tower sends.
                if (redTowers.Count <= sendCount)
                {
                    redTowers.ForEach(tower =>
                                      {
                                          FWUIDispatchInfo info = new FWUIDispatchInfo();
                                          TowerController tempCtrl = tower.GetComponent<TowerController>();
                                          info.fromTowerId = tempCtrl.towerInfo.id;
                                          info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                                          info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount / 2.0f);
                                          info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                                          info.armyFaction = tempCtrl.towerInfo.faction;
                                          dispatchList.Add(info);
                                      }
                    );
                }
                else
                {
                    int index = 0;
                    GameObject tower = null;
                    TowerController tempCtrl = null;
                    // Each picked tower is removed from the copied list, so the random picks are
                    // all different. Example: with 5 red towers and sendCount 3, it picks from 5,
                    // then 4, then 3.
                    for (int i = 0; i < sendCount; ++i)
                    {
                        index = UnityEngine.Random.Range(0, redTowers.Count);
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        tower = redTowers[index];
                        tempCtrl = tower.GetComponent<TowerController>();
                        info.fromTowerId = tempCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.armyFaction = tempCtrl.towerInfo.faction;
                        info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                        info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount / 2.0f);
                        dispatchList.Add(info);
                        redTowers.Remove(tower);
                    }
                }

                int dispatchSum = 0;
                dispatchList.ForEach(dispatchInfo => {
                                         dispatchSum += dispatchInfo.dispatchCount;
                                     }
                );
                // The dispatch goes out only if the summed halves exceed the target's current
                // soldiers.
                if (dispatchSum > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                }
            }
        }
    }

    /// <summary>
    /// Sends half of every red tower's soldiers to the blue tower with the fewest soldiers, without
    /// checking whether the total outnumbers it.
    /// </summary>
    private void SendSoldiersFromAllToMin()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers =
                pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);

        if (redTowers != null && redTowers.Count != 0)
        {
            List<GameObject> blueTowers =
                    pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);

            // If there are no blue towers, toTowerId stays 0 and every army is still addressed to
            // id 0.
            int tempCount = 9999;
            int toTowerId = 0;
            TowerController towerCtrl = null;
            // The blue list is used without a null check, unlike the red list above.
            blueTowers.ForEach(tower => {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTowerId = towerCtrl.towerInfo.id;
                }
            }
            );

            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            // Every red tower takes part, including any with 0 or 1 soldiers, which dispatch 0.
            redTowers.ForEach(tower =>
            {
                FWUIDispatchInfo info = new FWUIDispatchInfo();
                towerCtrl = tower.GetComponent<TowerController>();
                info.fromTowerId = towerCtrl.towerInfo.id;
                info.targetTowerId = toTowerId;
                info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                info.armyFaction = towerCtrl.towerInfo.faction;
                dispatchList.Add(info);
            }
            );
            pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
        }
    }

    /// <summary>
    /// Polls every aiTime seconds and starts AI2ForLevel5 on a sendTime-second repeat once the
    /// neutral-tower list is present but empty.
    /// </summary>
    private IEnumerator AI1ForLevel5(float aiTime, float sendTime)
    {
        while (true)
        {
            if (!IsInvoking("AI2ForLevel5"))
            {
                if (pveManager != null && pveManager.GetTowersManager() != null)
                {
                    List<GameObject> colorlessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
                    // A null list does not count as empty, so the attack starts only when the
                    // manager returns a real list with no towers in it.
                    if (colorlessTowers != null && colorlessTowers.Count == 0)
                    {
                        // After it is started, IsInvoking keeps this from starting a second time,
                        // and nothing in this class stops it.
                        InvokeRepeating("AI2ForLevel5", 0, sendTime);
                    }
                }
            }
            yield return new WaitForSeconds(aiTime);
        }
    }

    /// <summary>
    /// Attacks a blue tower chosen by soldier rank with up to three red towers nearest to it,
    /// sending only when the combined halves outnumber the target.
    /// </summary>
    private void AI2ForLevel5()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> blueTowers =
                new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
        if (blueTowers != null && blueTowers.Count > 0)
        {
            // Blue towers are sorted in ascending order of soldiers, so index 0 is the weakest.
            blueTowers.Sort((tower1, tower2) => { return tower1.GetComponent<TowerController>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerController>().towerInfo.soldierCount); }
            );
            GameObject toTower = null;
            // With one or two blue towers, the last one, holding the most soldiers, is chosen.
            if (blueTowers.Count <= 2)
            {
                toTower = blueTowers[blueTowers.Count - 1];
            }
            else
            {
                // With three or more, Random.Range(1, 3) gives 1 or 2, the second- or
                // third-weakest blue tower, never the weakest.
                int index = UnityEngine.Random.Range(1, 3);
                toTower = blueTowers[index];
            }

            if (toTower != null)
            {
                List<GameObject> redTowers =
                        new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                TowerController towerCtrl = null;

                // Three or fewer red towers all send. With more, the three nearest the target
                // send.
                if (redTowers.Count <= 3)
                {
                    redTowers.ForEach(tower =>
                    {
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        towerCtrl = tower.GetComponent<TowerController>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    }
                    );
                }
                else
                {
                    float distance1 = 0;
                    float distance2 = 0;
                    // The sort works on a copy of the red list, ordered by distance to the target,
                    // nearest first.
                    redTowers.Sort((tower1, tower2) => {
                        distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                        distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                        return distance1.CompareTo(distance2);
                    }
                    );
                    for (int i = 0; i < 3; ++i)
                    {
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        GameObject tower = redTowers[i];
                        towerCtrl = tower.GetComponent<TowerController>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    }
                }

                int sendCount = 0;
                dispatchList.ForEach(dispatchInfo => {
                                        sendCount += dispatchInfo.dispatchCount;
                                     }
                );
                // The attack goes out only if the total of the halves is greater than the target's
                // soldiers.
                if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                }
            }
        }
    }

    /// <summary>
    /// Runs every second in level 5. It picks a red tower that is under attack and low on soldiers,
    /// and reinforces it with up to three other red towers.
    /// </summary>
    private void AI3ForLevel5()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }
        List<GameObject> redTowers =
                new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        // At least two red towers are needed, one to receive soldiers and one to send them.
        if (redTowers != null && redTowers.Count > 1)
        {
            List<GameObject> towers = new List<GameObject>();
            TowerController towerCtrl = null;
            foreach (GameObject tower in redTowers)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                // A tower counts as needing help when its Fighting state bit is set and it holds
                // less than 40% of its maximum. Example: maximum 50 gives a threshold of 20, so 19
                // qualifies and 20 does not.
                if ((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0 &&
                    towerCtrl.towerInfo.soldierCount < GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type, towerCtrl.towerInfo.level) * 0.4f)
                {
                    towers.Add(tower);
                }
            }

            if (towers.Count == 0)
            {
                return;
            }
            // One needy tower is picked at random and removed from the copied list, so it never
            // sends to itself.
            int index = UnityEngine.Random.Range(0, towers.Count);
            GameObject toTower = towers[index];
            redTowers.Remove(toTower);
            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            // If three or fewer red towers remain, they all send half.
            if (redTowers.Count <= 3)
            {
                redTowers.ForEach(tower =>
                {
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    towerCtrl = tower.GetComponent<TowerController>();
                    info.fromTowerId = towerCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                    info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                    info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                    info.armyFaction = towerCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                }
                );
            }
            else
            {
                GameObject tower = null;
                int tempIndex = 0;
                // Three distinct random senders are picked, each removed after use. Example: with
                // 6 remaining, it picks from 6, then 5, then 4.
                for (int i = 0; i < 3; ++i)
                {
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    tempIndex = UnityEngine.Random.Range(0, redTowers.Count);
                    tower = redTowers[tempIndex];
                    towerCtrl = tower.GetComponent<TowerController>();
                    info.fromTowerId = towerCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                    info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                    info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                    info.armyFaction = towerCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                    redTowers.Remove(tower);
                }
            }
            // This dispatch has no strength comparison, so reinforcements go out whenever a needy
            // tower exists.
            pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
        }
    }

    /// <summary>
    /// Runs every second in levels 7 to 10. It reinforces the first red tower found under attack
    /// with fewer than half of its maximum soldiers, using up to two red towers nearest to it.
    /// </summary>
    private void AI2ForLevel8()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }
        List<GameObject> redTowers =
                new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        if (redTowers != null && redTowers.Count > 1)
        {
            GameObject toTower = null;
            TowerController towerCtrl = null;
            foreach (GameObject tower in redTowers)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                // The check soldierCount * 2 < maximum means strictly under half. Example: maximum
                // 40 triggers at 19 but not at 20.
                if ((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0 &&
                    towerCtrl.towerInfo.soldierCount * 2 < GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type, towerCtrl.towerInfo.level))
                {
                    toTower = tower;
                    // Removing an item from the list during foreach would make the next step of
                    // the enumeration throw. The break right after Remove ends the loop before
                    // that step; it also excludes the target from the senders.
                    redTowers.Remove(tower);
                    break;
                }
            }
            if (toTower != null)
            {
                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                // If two or fewer red towers remain, they all send half.
                if (redTowers.Count <= 2)
                {
                    redTowers.ForEach(tower =>
                    {
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        towerCtrl = tower.GetComponent<TowerController>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    }
                    );
                }
                else
                {
                    float distance1 = 0;
                    float distance2 = 0;
                    redTowers.Sort((tower1, tower2) => {
                        distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                        distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                        return distance1.CompareTo(distance2);
                    }
                    );
                    // Otherwise the copy is sorted by distance to the tower being helped, and the
                    // two nearest send.
                    for (int i = 0; i < 2; ++i)
                    {
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        GameObject tower = redTowers[i];
                        towerCtrl = tower.GetComponent<TowerController>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    }
                }
                // No strength comparison is made, because this reinforces Red's own tower.
                pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
            }
        }
    }

    /// <summary>
    /// Runs every 20 seconds in level 9. It targets the weakest attack-type tower not owned by Red,
    /// or failing that the weakest blue tower, and attacks with up to three random red towers.
    /// </summary>
    private void AI1ForLevel9()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }
        GameObject toTower = null;
        // The attack-tower list covers every faction, and the faction test inside skips Red's own.
        List<GameObject> attackTowers = pveManager.GetTowersManager().GetTowersForType(FWUITowerType.AttackTower);
        if (attackTowers != null && attackTowers.Count != 0)
        {
            int tempCount = 9999;
            TowerController towerCtrl = null;
            attackTowers.ForEach(tower =>
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.faction != FWUIFactionColor.Red && towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            }
            );
        }
        // The blue fallback applies only when no non-Red attack tower exists. Neutral towers are
        // not considered here.
        if (toTower == null)
        {
            int tempCount = 9999;
            TowerController towerCtrl = null;
            List<GameObject> blueTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
            blueTowers.ForEach(tower =>
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            }
            );
        }

        if (toTower != null)
        {
            List<GameObject> redTowers =
                new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
            if (redTowers != null && redTowers.Count != 0)
            {
                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                int index = 0;
                GameObject tower = null;
                TowerController tempCtrl = null;
                // Three or fewer red towers all send half.
                if (redTowers.Count <= 3)
                {
                    redTowers.ForEach(ctower =>
                    {
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        tempCtrl = ctower.GetComponent<TowerController>();
                        info.fromTowerId = tempCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount / 2.0f);
                        info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                        info.armyFaction = tempCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    }
                    );
                }
                else
                {
                    // With more, three distinct red towers are drawn at random, each removed from
                    // the copy after it is picked.
                    for (int i = 0; i < 3; ++i)
                    {
                        index = UnityEngine.Random.Range(0, redTowers.Count);
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        tower = redTowers[index];
                        tempCtrl = tower.GetComponent<TowerController>();
                        info.fromTowerId = tempCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.armyFaction = tempCtrl.towerInfo.faction;
                        info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                        info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount / 2.0f);
                        dispatchList.Add(info);
                        redTowers.Remove(tower);
                    }
                }

                int sendCount = 0;
                dispatchList.ForEach(dispatchInfo => {
                    sendCount += dispatchInfo.dispatchCount;
                }
                );
                // The dispatch is sent only if the combined halves exceed the target's soldiers.
                if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                }
            }
        }
    }

    /// <summary>
    /// Runs every 18 seconds in level 10. It attacks the weakest neutral tower, or the weakest blue
    /// tower if none is neutral, using at most three red senders. Red towers with ids 1 and 3 never
    /// send.
    /// </summary>
    private void AI1ForLevel10()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }
        List<GameObject> towers = null;
        List<GameObject> colorlessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
        // The chosen list is copied with ToArray, so the search works on a snapshot.
        if (colorlessTowers != null && colorlessTowers.Count != 0)
        {
            towers = new List<GameObject>(colorlessTowers.ToArray());
        }
        else
        {
            towers = new List<GameObject> (pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
        }

        if (towers != null && towers.Count != 0)
        {
            GameObject toTower = null;
            TowerController towerCtrl = null;
            // 9999 is the sentinel for the minimum, and ties keep the earlier tower.
            int tempCount = 9999;
            towers.ForEach(tower =>
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            }
            );

            if (toTower != null)
            {
                List<GameObject> redTowers =
                    new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
                if (redTowers.Count == 0)
                {
                    return;
                }

                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                if (redTowers.Count <= 3)
                {
                    foreach (GameObject tower in redTowers)
                    {
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        towerCtrl = tower.GetComponent<TowerController>();
                        // Towers with ids 1 and 3 are skipped as senders but still count toward
                        // the three-tower threshold. So with three red towers including ids 1 and
                        // 3, only one tower sends.
                        if (towerCtrl.towerInfo.id == 1 || towerCtrl.towerInfo.id == 3)
                        {
                            continue;
                        }

                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    }
                }
                else
                {
                    float distance1 = 0;
                    float distance2 = 0;
                    // The sort orders the copy by distance to the target, so the loop below tries
                    // the nearest towers first.
                    redTowers.Sort((tower1, tower2) => {
                        distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                        distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                        return distance1.CompareTo(distance2);
                    }
                    );
                    // The loop walks the whole sorted list instead of stopping at three, so that
                    // skipped ids 1 and 3 do not use up sender slots.
                    for (int i = 0; i < redTowers.Count; ++i)
                    {
                        GameObject tower = redTowers[i];
                        towerCtrl = tower.GetComponent<TowerController>();
                        if (towerCtrl.towerInfo.id == 1 || towerCtrl.towerInfo.id == 3)
                        {
                            continue;
                        }
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                        // It stops as soon as three dispatches have been collected, which are the
                        // three nearest eligible towers.
                        if (dispatchList.Count == 3)
                        {
                            break;
                        }
                    }
                }

                int sendCount = 0;
                dispatchList.ForEach(dispatchInfo => {
                    sendCount += dispatchInfo.dispatchCount;
                }
                );
                // If every candidate was skipped, the sum is 0, which cannot exceed the target, so
                // nothing is sent.
                if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                }
            }
        }
    }


    /// <summary>
    /// A reusable attack loop. Every `time` seconds it targets the weakest neutral tower (only when
    /// colorlessFirst is set and one exists) or else the weakest blue tower, and sends half the
    /// soldiers of up to SendTowers red towers nearest to it.
    /// </summary>
    private IEnumerator SendSoldiersFromNearestThereToMin(bool colorlessFirst, int SendTowers, float time)
    {
        while (true)
        {
            // If the manager or the red list is missing, this round is skipped, but the loop still
            // waits and tries again.
            if (pveManager != null
                && pveManager.GetTowersManager() != null
                && pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red) != null)
            {
                List<GameObject> redTowers =
                        new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());

                if (redTowers != null && redTowers.Count != 0)
                {
                    //get min soldiers tower
                    List<GameObject> towers = null;
                    // When colorlessFirst is false, neutral towers are never targeted, even if
                    // they are weaker.
                    if (colorlessFirst)
                    {
                        List<GameObject> colorLessTowers =
                                pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
                        if (colorLessTowers.Count != 0)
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


                    if (towers != null && towers.Count != 0)
                    {
                        // 9999 is the sentinel for the minimum search, so ties keep the earlier
                        // tower and towers holding 9999 or more are never chosen.
                        int tempCount = 9999;
                        int toTowerId = 0;
                        TowerController towerCtrl = null;
                        GameObject toTower = null;
                        towers.ForEach(tower =>
                                       {
                                           towerCtrl = tower.GetComponent<TowerController>();
                                           if (towerCtrl.towerInfo.soldierCount < tempCount)
                                           {
                                               tempCount = towerCtrl.towerInfo.soldierCount;
                                               toTowerId = towerCtrl.towerInfo.id;
                                               toTower = tower;
                                           }
                                       }
                        );

                        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                        // If Red has SendTowers towers or fewer, all of them send. Example: with
                        // SendTowers 3 and 2 red towers, both send.
                        if (redTowers.Count <= SendTowers)
                        {
                            redTowers.ForEach(tower =>
                                              {
                                                  FWUIDispatchInfo info = new FWUIDispatchInfo();
                                                  towerCtrl = tower.GetComponent<TowerController>();
                                                  info.fromTowerId = towerCtrl.towerInfo.id;
                                                  info.targetTowerId = toTowerId;
                                                  info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                                                  info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                                                  info.armyFaction = towerCtrl.towerInfo.faction;
                                                  dispatchList.Add(info);
                                              }
                            );
                        }
                        else
                        {
                            float distance1 = 0;
                            float distance2 = 0;
                            // Otherwise the copied red list is sorted by distance to the target,
                            // and the first SendTowers entries are the nearest.
                            redTowers.Sort((tower1, tower2) => {
                                distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                                distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                                return distance1.CompareTo(distance2);
                            });
                            for (int i = 0; i < SendTowers; ++i)
                            {
                                FWUIDispatchInfo info = new FWUIDispatchInfo();
                                GameObject tower = redTowers[i];
                                towerCtrl = tower.GetComponent<TowerController>();
                                info.fromTowerId = towerCtrl.towerInfo.id;
                                info.targetTowerId = toTowerId;
                                info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                                info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                                info.armyFaction = towerCtrl.towerInfo.faction;
                                dispatchList.Add(info);
                            }
                        }
                        // No strength comparison is made, so an attack goes out every round that a
                        // target exists.
                        pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                    }
                }
            }
            // The wait comes after the attempt, so the first attack happens as soon as the level
            // starts.
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// Runs every 5 seconds in level 11. While Red's total soldiers are at or below 200, it adds 50
    /// soldiers to Red's weakest tower.
    /// </summary>
    private void AI2ForLevel11()
    {
        int sum = pveManager.GetFactionSoldierCount(FWUIFactionColor.Red);
        // The total comes from the manager for the whole Red faction. Example: 200 triggers a
        // top-up and 201 does not.
        if (sum <= 200)
        {
            if (pveManager == null || pveManager.GetTowersManager() == null)
            {
                return;
            }
            List<GameObject> redTowers =
                    pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
            if (redTowers != null && redTowers.Count != 0)
            {
                int tempCount = 9999;
                TowerController towerCtrl = null;
                GameObject targetTower = null;
                // This finds the red tower with the fewest soldiers, keeping the earlier tower on
                // a tie.
                redTowers.ForEach(tower =>
                {
                    towerCtrl = tower.GetComponent<TowerController>();
                    if (towerCtrl.towerInfo.soldierCount < tempCount)
                    {
                        targetTower = tower;
                        tempCount = towerCtrl.towerInfo.soldierCount;
                    }
                }
                );
                // ChangeSoldierCount is given +50, so each 5-second tick adds 50 soldiers to one
                // tower while the total stays at or below 200.
                targetTower.GetComponent<TowerController>().ChangeSoldierCount(50);
            }
        }
    }
}
