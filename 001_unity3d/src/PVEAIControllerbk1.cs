/*
 * Drives the red towers in PVE levels. StartAI turns a level number into a method name, and Invoke
 * runs the matching StartAIOfLevelN. That method schedules the level's routines with
 * InvokeRepeating, Invoke or coroutines. Each routine reads tower lists and
 * TowerController.towerInfo through pveManager.GetTowersManager() and picks a target tower,
 * usually the colourless or blue one with the fewest soldiers, plus some red source towers. It
 * then fills FWUIDispatchInfo records for SendTowerDispatchArmy or calls SendTowerUpgrade. Apart
 * from pveManager, the only state shared across calls is each tower's willUpgrade flag, which the
 * delayed upgrade path sets and clears.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Must be a component on a GameObject, because every routine is scheduled through
/// MonoBehaviour.Invoke, InvokeRepeating or StartCoroutine. Nothing in this class stops the
/// routines once they start, so a level's AI keeps running until this component or its object stops
/// it from outside.
/// </summary>
public class PVEAIControllerbk1 : MonoBehaviour
{
    /// <summary>
    /// Most routines return early when this or its towers manager is null. The level 2 routines,
    /// SendTowerUpgrade and AI2ForLevel15's first line read it directly, so it has to be assigned
    /// before StartAI is called.
    /// </summary>
    public PVEManager pveManager;
    /// <summary>
    /// Only levels 1 to 15 have a StartAIOfLevelN method in this class, so other levelId values
    /// match nothing here. Call it once per level, because each call schedules that level's
    /// routines again.
    /// </summary>
    public void StartAI(int levelId)
    {
        // For example, levelId 7 gives "StartAIOfLevel7". Names are matched at run time, so
        // renaming any StartAIOfLevelN, or any routine passed to Invoke or InvokeRepeating as a
        // string, breaks its lookup without a compile error.
        string methodName = "StartAIOfLevel" + levelId;
        Invoke(methodName, 0.0f);
    }

    /// <summary>
    /// For level 1, StartAI's Invoke lands here and nothing is scheduled.
    /// </summary>
    private void StartAIOfLevel1()
    {
    }

    /// <summary>
    /// Picks one red tower at random when the level starts and ties both level 2 coroutines to that
    /// same GameObject for the rest of the level. If there are no red towers at that moment,
    /// nothing is started.
    /// </summary>
    private void StartAIOfLevel2()
    {
        if (pveManager.GetTowersManager() != null)
        {
            List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
            
            if (redTowers != null && redTowers.Count > 0)
            {
                // The int overload of UnityEngine.Random.Range excludes its upper bound, so with 3
                // red towers the index is 0, 1 or 2.
                int randomIndex = UnityEngine.Random.Range(0, redTowers.Count);
                GameObject tower = redTowers[randomIndex];

                StartCoroutine(AI1ForLevel2(tower));
                StartCoroutine(AI2ForLevel2(tower));
            }
        }
    }

    /// <summary>
    /// Level 3 runs the delayed auto-upgrade and the reinforcement rule AI1ForLevel3, both every
    /// second with no initial delay.
    /// </summary>
    private void StartAIOfLevel3()
    {
        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1);
        InvokeRepeating("AI1ForLevel3", 0, 1);

    }

    /// <summary>
    /// AI1ForLevel4 runs once, right away and synchronously, before the repeating routines start.
    /// Its split of tower 1's soldiers therefore uses the counts at level start.
    /// </summary>
    private void StartAIOfLevel4()
    {
        AI1ForLevel4();

        InvokeRepeating("TowersAutoUpgrade", 0, 1);
        StartCoroutine(AI2ForLevel4());
    }

    /// <summary>
    /// AI1ForLevel5 repeats every 18 seconds, while delayed upgrades are checked every second.
    /// </summary>
    private void StartAIOfLevel5()
    {
        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1);
        InvokeRepeating("AI1ForLevel5", 0, 18);
    }

    /// <summary>
    /// Arguments: colourless targets first, at most 3 source towers, and a new wave every 5
    /// seconds.
    /// </summary>
    private void StartAIOfLevel6()
    {
        InvokeRepeating("TowersAutoUpgrade", 0, 1);
        StartCoroutine(SendSoldiersFromNearestThereToMin(true, 3, 5));
    }

    /// <summary>
    /// Arguments to AI1ForLevel7: it polls every 1 second, and once started AI2ForLevel7 repeats
    /// every 20 seconds. AI3ForLevel7 reinforces weak red towers every second.
    /// </summary>
    private void StartAIOfLevel7()
    {
        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1);
        StartCoroutine(AI1ForLevel7(1, 20));

        InvokeRepeating("AI3ForLevel7", 0, 1);
    }

    /// <summary>
    /// Level 8 has no separate upgrade timer because AI1ForLevel8 calls TowersAutoUpgradeWithDelay
    /// itself on every poll.
    /// </summary>
    private void StartAIOfLevel8()
    {
        StartCoroutine(AI1ForLevel8(1, 20));
    }

    private void StartAIOfLevel9()
    {
        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1);
        // AI1ForLevel9 fires once after 2 seconds. AI2ForLevel9 starts at the same moment and then
        // repeats every 20 seconds.
        Invoke("AI1ForLevel9", 2.0f);
        InvokeRepeating("AI2ForLevel9", 2, 20);
    }

    private void StartAIOfLevel10()
    {
        InvokeRepeating("TowersAutoUpgrade", 0, 1);
        // AI1ForLevel10 repeats every 13 seconds.
        InvokeRepeating("AI1ForLevel10", 0, 13);
    }
    /// <summary>
    /// Uses SendSoldiersFromNearestThereToMin with colourless targets first, at most 2 source
    /// towers and a wave every 10 seconds. It also reuses the reinforcement routine AI2ForLevel12.
    /// </summary>
    private void StartAIOfLevel11()
    {

        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1);
        StartCoroutine(SendSoldiersFromNearestThereToMin(true, 2, 10));
        InvokeRepeating("AI2ForLevel12", 0, 1);

        
    }

    /// <summary>
    /// Same attack driver and arguments as level 8, plus the reinforcement routine AI2ForLevel12
    /// every second.
    /// </summary>
    private void StartAIOfLevel12()
    {
        StartCoroutine(AI1ForLevel8(1, 20));

        InvokeRepeating("AI2ForLevel12", 0, 1);
    }

    /// <summary>
    /// Combines delayed upgrades, the attack-tower raid AI1ForLevel13 every 20 seconds and
    /// reinforcement every second.
    /// </summary>
    private void StartAIOfLevel13()
    {
        InvokeRepeating("TowersAutoUpgradeWithDelay", 0, 1);
        InvokeRepeating("AI1ForLevel13", 0, 20);
        InvokeRepeating("AI2ForLevel12", 0, 1);
    }

    /// <summary>
    /// Combines immediate upgrades, the raid AI1ForLevel14 every 18 seconds and reinforcement every
    /// second.
    /// </summary>
    private void StartAIOfLevel14()
    {
        InvokeRepeating("TowersAutoUpgrade", 0, 1);
        InvokeRepeating("AI1ForLevel14", 0, 18);
        InvokeRepeating("AI2ForLevel12", 0, 1);
    }

    /// <summary>
    /// Targets blue towers only, with at most 3 sources every 5 seconds. There is no upgrade timer;
    /// AI2ForLevel15 adds soldiers every 2.5 seconds.
    /// </summary>
    private void StartAIOfLevel15()
    {
        // With colorlessFirst false, colourless towers are never targeted by this wave routine.
        StartCoroutine(SendSoldiersFromNearestThereToMin(false, 3, 5));

        InvokeRepeating("AI2ForLevel15", 0, 2.5f);
    }

    /// <summary>
    /// Checks once per second whether the tower chosen in StartAIOfLevel2 can be upgraded. If the
    /// tower stops being red the loop keeps running but does nothing, and it resumes if the tower
    /// becomes red again. The level cap here is an int value below 3, lower than the cap of 4 used
    /// in TowersAutoUpgrade.
    /// </summary>
    private IEnumerator AI1ForLevel2(GameObject tower)
    {
        while (true)
        {
            TowerController towerCtrl = tower.GetComponent<TowerController>();

            if (towerCtrl.towerInfo.faction == FWUIFactionColor.Red)
            {
                int needCount = GameRegulation.GetUpgradeNeedSoldierCount(towerCtrl.towerInfo.type, towerCtrl.towerInfo.level);
                
                // Upgrades only when all three hold: the Upgrading flag is clear in state, level
                // as int is below 3, and the soldier count covers GameRegulation's cost for the
                // current type and level.
                if ((towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0 && ((int)towerCtrl.towerInfo.level < 3) && needCount <= towerCtrl.towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerUpgrade(towerCtrl.towerInfo.id, towerCtrl.towerInfo.level + 1);
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Every 15 seconds, sends a small squad from the tower chosen in StartAIOfLevel2 to the blue
    /// tower with the fewest soldiers. The first pass runs immediately because the wait comes at
    /// the end of the loop.
    /// </summary>
    private IEnumerator AI2ForLevel2(GameObject fromTower)
    {
        while (true)
        {
            TowerController fromCtrl = fromTower.GetComponent<TowerController>();

            if (fromCtrl.towerInfo.faction == FWUIFactionColor.Red)
            {
                List<GameObject> blueTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                TowerController towerCtrl = null;
                GameObject toTower = null;
                // fromCount starts at the source's own soldier count, so only a blue tower with
                // strictly fewer soldiers than the source can be chosen. For example, with a
                // source of 12 and blue towers of 15, 9 and 9, the first 9 is picked; the strict
                // compare keeps the earlier tower on ties. If no blue tower is weaker, toTower
                // stays null and nothing is sent.
                int fromCount = fromCtrl.towerInfo.soldierCount;

                if (blueTowers != null && blueTowers.Count > 0)
                {
                    blueTowers.ForEach(delegate(GameObject tower)
                    {
                        towerCtrl = tower.GetComponent<TowerController>();
                        if (towerCtrl.towerInfo.soldierCount < fromCount)
                        {
                            fromCount = towerCtrl.towerInfo.soldierCount;
                            toTower = tower;
                        }
                    });

                    if (toTower != null)
                    {
                        List<FWUIDispatchInfo> infos = new List<FWUIDispatchInfo>();
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        info.fromTowerId = fromCtrl.towerInfo.id;

                        TowerController targetCtrl = toTower.GetComponent<TowerController>();

                        info.targetTowerId = targetCtrl.towerInfo.id;
                        info.armyFaction = fromCtrl.towerInfo.faction;
                        info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
                        // Range(3, 6) yields 3, 4 or 5. The send is capped at the source's current
                        // count, so a source with 2 soldiers sends 2.
                        int dispatchCount = UnityEngine.Random.Range(3, 6);
                        info.dispatchCount = fromCtrl.towerInfo.soldierCount < dispatchCount ? fromCtrl.towerInfo.soldierCount : dispatchCount;
                        infos.Add(info);

                        pveManager.GetTowersManager().SendTowerDispatchArmy(0, infos);
                    }
                }
            }

            yield return new WaitForSeconds(15.0f);
        }
    }

    /// <summary>
    /// Runs every second in level 3. It reinforces the first red tower, in list order, that holds
    /// less than a quarter of its maximum. The soldiers come from the first other red tower in the
    /// list, which sends half its soldiers. At least two red towers are needed.
    /// </summary>
    private void AI1ForLevel3()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        // Copies the manager's list so the Remove below does not change the list the manager
        // returns.
        List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
        
        if (redTowers != null && redTowers.Count > 1)
        {
            GameObject toTower = null;
            TowerController towerCtrl = null;

            foreach (GameObject tower in redTowers)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                // The threshold is 25% of GameRegulation's maximum for the tower's type and level.
                // With a maximum of 40, a tower holding 9 qualifies and one holding 10 does not.
                if (towerCtrl.towerInfo.soldierCount < (GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type, towerCtrl.towerInfo.level) * 0.25f))
                {
                    toTower = tower;
                    break;
                }
            }

            if (toTower == null)
            {
                return;
            }

            redTowers.Remove(toTower);
            
            if (redTowers.Count < 1)
            {
                return;
            }

            // The source is simply the first remaining red tower in list order; it is not chosen
            // by distance or soldier count.
            GameObject fromTower = redTowers[0];
            TowerController fromCtrl = fromTower.GetComponent<TowerController>();
            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            FWUIDispatchInfo info = new FWUIDispatchInfo();
            info.fromTowerId = fromCtrl.towerInfo.id;
            info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
            info.armyFaction = fromCtrl.towerInfo.faction;
            info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
            // Half the source's soldiers, truncated by the int cast: 15 soldiers send 7.
            info.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount / 2.0f);
            dispatchList.Add(info);

            pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
        }
    }

    /// <summary>
    /// Runs once at the start of level 4. It splits the soldiers of the tower with id 1 into two
    /// armies, one to tower id 2 and one to tower id 4. GetTowerById results are used without a
    /// null check, so these three ids must exist on the map.
    /// </summary>
    private void AI1ForLevel4()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
        GameObject towerCore = pveManager.GetTowersManager().GetTowerById(1);
        TowerController towerCtrl = towerCore.GetComponent<TowerController>();
        
        FWUIDispatchInfo info = new FWUIDispatchInfo();
        info.fromTowerId = towerCtrl.towerInfo.id;
        
        GameObject toTower = pveManager.GetTowersManager().GetTowerById(2);
        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
        info.armyFaction = towerCtrl.towerInfo.faction;
        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
        // Both halves are computed from the same starting count, so 21 soldiers send 10 and 10,
        // leaving 1 behind.
        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
        dispatchList.Add(info);

        FWUIDispatchInfo info1 = new FWUIDispatchInfo();
        info1.fromTowerId = towerCtrl.towerInfo.id;
        toTower = pveManager.GetTowersManager().GetTowerById(4);
        info1.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
        info1.armyFaction = towerCtrl.towerInfo.faction;
        info1.armyId = towerCtrl.CreateArmyId(info1.targetTowerId);
        info1.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
        dispatchList.Add(info1);

        pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
    }

    /// <summary>
    /// Starts only after an 8 second wait, then repeats every 8 seconds. It targets the colourless
    /// tower with the fewest soldiers, or the weakest blue tower once no colourless tower is left.
    /// At most two red towers each send half their soldiers, and only when together they outnumber
    /// the target.
    /// </summary>
    private IEnumerator AI2ForLevel4()
    {
        while (true)
        {

            yield return new WaitForSeconds(8.0f);

            if (pveManager != null && pveManager.GetTowersManager() != null)
            {
                List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());

                if (redTowers != null && redTowers.Count > 0)
                {
                    List<GameObject> towers = null;

                    List<GameObject> colorLessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
                    if (colorLessTowers != null && colorLessTowers.Count > 0)
                    {
                        towers = colorLessTowers;
                    }
                    else
                    {
                        towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
                    }

                    if (towers != null && towers.Count > 0)
                    {
                        // 9999 is the starting minimum, so the first tower with fewer than 9999
                        // soldiers becomes the candidate. Later towers replace it only with a
                        // strictly smaller count.
                        int tempCount = 9999;
                        int toTowerId = 0;
                        TowerController towerCtrl = null;
                        GameObject toTower = null;
                        towers.ForEach(delegate(GameObject tower)
                        {
                            towerCtrl = tower.GetComponent<TowerController>();
                            if (towerCtrl.towerInfo.soldierCount < tempCount)
                            {
                                tempCount = towerCtrl.towerInfo.soldierCount;
                                toTowerId = towerCtrl.towerInfo.id;
                                toTower = tower;
                            }
                        });

                        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();

                        //如果兵营小于等于2个, 那么他们每个派出一半的士兵
                        if (redTowers.Count <= 2)
                        {
                            redTowers.ForEach(delegate(GameObject tower)
                            {
                                FWUIDispatchInfo info = new FWUIDispatchInfo();
                                towerCtrl = tower.GetComponent<TowerController>();
                                info.fromTowerId = towerCtrl.towerInfo.id;
                                info.targetTowerId = toTowerId;
                                info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                                info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                                info.armyFaction = towerCtrl.towerInfo.faction;
                                dispatchList.Add(info);
                            });
                        }
                        else
                        {
                            //如果兵营大于2个，那么选择离目标最近的2个，这2个各派出一半的士兵
                            float distance1 = 0;
                            float distance2 = 0;
                            // Sorts the copied red list in place by straight-line distance to the
                            // target, so indices 0 and 1 are the two closest towers. More than two
                            // towers are guaranteed in this branch, so the indexing stays in
                            // range.
                            redTowers.Sort((tower1, tower2) =>
                                {
                                    distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                                    distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                                    return distance1.CompareTo(distance2);
                                }
                            );
                            for (int i = 0; i < 2; i++)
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
                        dispatchList.ForEach(delegate(FWUIDispatchInfo dispatchInfo)
                        {
                            sendCount += dispatchInfo.dispatchCount;
                        });

                        // The attack goes out only when the total sent is strictly greater than
                        // the target's garrison. For example, sources of 30 and 21 send 15 and 10,
                        // a total of 25: it is sent against 24 but not against 25.
                        if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
                        {
                            pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs every 18 seconds in level 5 and sends one army from one red tower. Targets come from
    /// colourless towers, or from blue towers when no colourless tower remains, and attack towers
    /// in that pool take priority. The target is the one with the fewest soldiers. Only red towers
    /// holding at least half the target's soldiers may send.
    /// </summary>
    private void AI1ForLevel5()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> colors = null;
        List<GameObject> cTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
        if (cTowers != null && cTowers.Count > 0)
        {
            colors = new List<GameObject>(cTowers.ToArray());
        }
        else
        {
            colors = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
        }

        if (colors != null && colors.Count > 0)
        {
            GameObject toTower = null;
            TowerController towerCtrl = null;
            List<GameObject> attackTowers = new List<GameObject>();

            colors.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.type == FWUITowerType.AttackTower)
                {
                    attackTowers.Add(tower);
                }
            });

            // When the pool contains at least one attack tower, the minimum search looks only at
            // attack towers, even if a non-attack tower has fewer soldiers.
            if (attackTowers.Count != 0)
            {
                colors = attackTowers;
            }

            int tempCount = 9999;
            colors.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            });

            if (toTower != null)
            {
                List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
                if (fromTowers.Count == 0)
                {
                    return;
                }

                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                FWUIDispatchInfo info = new FWUIDispatchInfo();
                GameObject fromTower = null;
                TowerController fromCtrl = null;
                TowerController toCtrl = toTower.GetComponent<TowerController>();
                // Removes red towers that are too weak. A target with 20 soldiers needs a source
                // with at least 10. The i-- keeps the loop from skipping the element that moves
                // into the removed slot.
                for (int i = 0; i < fromTowers.Count; i++)
                {
                    fromTower = fromTowers[i];
                    fromCtrl = fromTower.GetComponent<TowerController>();
                    if (fromCtrl.towerInfo.soldierCount < (toCtrl.towerInfo.soldierCount * 0.5))
                    {
                        fromTowers.Remove(fromTower);
                        i--;
                    }
                }

                if (fromTowers.Count == 0)
                {
                    return;
                }

                // With more than three candidates, sorting by distance puts the nearest three
                // first. The random index below then picks among those three. With three or fewer,
                // any of them can be picked.
                if (fromTowers.Count > 3)
                {
                    float distance1 = 0;
                    float distance2 = 0;
                    fromTowers.Sort((tower1, tower2) =>
                    {
                        distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                        distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                        return distance1.CompareTo(distance2);
                    }
                        );
                }
                int index = UnityEngine.Random.Range(0, fromTowers.Count > 3 ? 3 : fromTowers.Count);
                GameObject tower1 = fromTowers[index];
                fromCtrl = tower1.GetComponent<TowerController>();
                info.fromTowerId = fromCtrl.towerInfo.id;
                info.targetTowerId = toCtrl.towerInfo.id;
                
                // Sends half, truncated. There is no check that the total beats the target, unlike
                // the multi-source routines.
                info.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount * 0.5);
                info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
                info.armyFaction = fromCtrl.towerInfo.faction;

                dispatchList.Add(info);

                pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
            }
        }
    }

    /// <summary>
    /// Reinforcement for level 7, run every second. Among red towers that are fighting and below
    /// 40% of their maximum, one is picked at random as the target. The others send half their
    /// soldiers to it: all of them when three or fewer remain, otherwise three chosen at random
    /// without repeats.
    /// </summary>
    private void AI3ForLevel7()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));

        if (redTowers != null && redTowers.Count > 1)
        {
            GameObject toTower = null;
            TowerController towerCtrl = null;

            List<GameObject> lowSoldierTowers = new List<GameObject>();
            foreach (GameObject tower in redTowers)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                
                // With a maximum of 50, the threshold is 20, so a fighting tower with 19
                // qualifies. Both the Fighting state flag and the low count are required.
                float tempCount = 0.4f*GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type, towerCtrl.towerInfo.level);
                if ((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0 &&
                    towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    lowSoldierTowers.Add(tower);
                }
            }

            if (lowSoldierTowers.Count == 0)
            {
                return;
            }

            int randomIndex = UnityEngine.Random.Range(0, lowSoldierTowers.Count);
            
            toTower = lowSoldierTowers[randomIndex];

            redTowers.Remove(toTower);

            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            // Three or fewer helpers remain after the target is removed, so all of them send.
            if (redTowers.Count <= 3)
            {
                redTowers.ForEach(delegate(GameObject tower)
                {
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    towerCtrl = tower.GetComponent<TowerController>();
                    info.fromTowerId = towerCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                    info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                    info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                    info.armyFaction = towerCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                });
            }
            else
            {

                // Removing each chosen tower from the copy keeps the three random picks distinct.
                for (int i = 0; i < 3; i++)
                {
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    int index = UnityEngine.Random.Range(0, redTowers.Count);
                    GameObject tower = redTowers[index];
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

            

            pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
        }
    }

    /// <summary>
    /// Started by AI1ForLevel7 and then repeated every sendTime seconds. Blue towers are sorted by
    /// ascending soldier count. With one or two blue towers the strongest is the target; with three
    /// or more the target is the second or third weakest at random. Red towers send half their
    /// soldiers: all of them if three or fewer, otherwise the three nearest to the target. The
    /// attack goes out only if the total exceeds the target's garrison.
    /// </summary>
    private void AI2ForLevel7()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> blueTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());

        if (blueTowers != null && blueTowers.Count > 0)
        {
            blueTowers.Sort((tower1, tower2) =>
                tower1.GetComponent<TowerController>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerController>().towerInfo.soldierCount)
                );

            GameObject toTower = null;
            if (blueTowers.Count <= 2)
            {
                toTower = blueTowers[blueTowers.Count - 1];
            }
            else
            {
                // Range(1, 3) gives index 1 or 2 of the ascending list, so the weakest blue tower
                // at index 0 is skipped.
                int blueTowerIndex = UnityEngine.Random.Range(1, 3);
                toTower = blueTowers[blueTowerIndex];
            }

            if (toTower != null)
            {
                List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                TowerController towerCtrl = null;
                if (fromTowers.Count <= 3)
                {
                    //全部派送50%的兵
                    fromTowers.ForEach(delegate(GameObject tower)
                    {
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        towerCtrl = tower.GetComponent<TowerController>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                        info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    });
                }
                else
                {
                    //取最近的3个，每个派送50%兵
                    float distance1 = 0;
                    float distance2 = 0;
                    fromTowers.Sort((tower1, tower2) =>
                    {
                        distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                        distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                        return distance1.CompareTo(distance2);
                    }
                    );
                    for (int i = 0; i < 3; i++)
                    {
                        FWUIDispatchInfo info = new FWUIDispatchInfo();
                        GameObject tower = fromTowers[i];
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
                dispatchList.ForEach(delegate(FWUIDispatchInfo dispatchInfo)
                {
                    sendCount += dispatchInfo.dispatchCount;
                });

                if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                }
            }
        }
    }

    /// <summary>
    /// Polls every aiTime seconds. Once fewer than two colourless towers remain, it starts
    /// AI2ForLevel7 repeating every sendTime seconds. IsInvoking keeps it from registering a second
    /// repeat after that.
    /// </summary>
    private IEnumerator AI1ForLevel7(float aiTime, float sendTime)
    {
        while (true)
        {
            if (!IsInvoking("AI2ForLevel7"))
            {
                if (pveManager != null && pveManager.GetTowersManager() != null)
                {
                    List<GameObject> colorlessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
                    // This requires the colourless list itself to be non-null. An empty list
                    // counts as fewer than two, so the attacks also start when no colourless tower
                    // exists.
                    if (colorlessTowers != null && colorlessTowers.Count < 2)
                    {

                        InvokeRepeating("AI2ForLevel7", 0, sendTime);

                    }
                }
            }

            yield return new WaitForSeconds(aiTime); 
        }
    }

    /// <summary>
    /// Used by levels 8 and 12. Each poll runs one delayed-upgrade pass. Once every red tower is at
    /// TowerLevel_4, it starts AI2ForLevel8 repeating every sendTime seconds, and IsInvoking stops
    /// it from being started twice. Upgrade checks go on every poll either way.
    /// </summary>
    private IEnumerator AI1ForLevel8(float aiTime, float sendTime)
    {
        while (true)
        {
            TowersAutoUpgradeWithDelay();
            if (!IsInvoking("AI2ForLevel8"))
            {

                // allMax starts true and only a tower below TowerLevel_4 clears it, so an empty
                // red list also starts the attacks.
                bool allMax = true;
                if (pveManager != null && pveManager.GetTowersManager() != null)
                {
                    
                    List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
                    TowerController towerCtrl = null;
                    foreach (GameObject tower in redTowers)
                    {
                        towerCtrl = tower.GetComponent<TowerController>();
                        if (towerCtrl.towerInfo.level != FWUITowerLevel.TowerLevel_4)
                        {
                            allMax = false;
                            break;
                        }
                    }

                    if (allMax)
                    {
                        InvokeRepeating("AI2ForLevel8", 0, sendTime);
                    }
                }
            }

            yield return new WaitForSeconds(aiTime); 
        }
    }

    /// <summary>
    /// Target choice: first the production tower that is not red and has the fewest soldiers. If
    /// there is none, the weakest tower among colourless and blue towers together. Two or three red
    /// towers, chosen at random, each send half their soldiers. The attack goes out only if the
    /// total beats the target's garrison.
    /// </summary>
    private void AI2ForLevel8()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        GameObject toTower = null;
        // GetTowersForType returns towers of every faction, so red ones are filtered out inside
        // the loop below.
        List<GameObject> nonRedTowers = pveManager.GetTowersManager().GetTowersForType(FWUITowerType.ProducationTower);

        if (nonRedTowers != null && nonRedTowers.Count > 0)
        {
            int tempCount = 9999;
            
            TowerController towerCtrl = null;
            nonRedTowers.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.faction != FWUIFactionColor.Red)
                {
                    if (towerCtrl.towerInfo.soldierCount < tempCount)
                    {
                        tempCount = towerCtrl.towerInfo.soldierCount;
                        toTower = tower;
                    }
                }
            });
        }

        if (toTower == null)
        {
            int tempCount = 9999;
            TowerController towerCtrl = null;

            List<GameObject> nonRedTowers1 = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());
            nonRedTowers1.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));

            nonRedTowers1.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            });
        }

        if (toTower != null)
        {
            List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));

            if (fromTowers.Count == 0)
            {
                return;
            }

            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();

            // Range(2, 4) yields 2 or 3 senders. When the red list is no longer than that, every
            // red tower sends.
            int count = UnityEngine.Random.Range(2, 4);

            if (fromTowers.Count <= count)
            {
                fromTowers.ForEach(delegate(GameObject tower)
                {
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    TowerController tempCtrl = tower.GetComponent<TowerController>();
                    info.fromTowerId = tempCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                    info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount / 2.0f);
                    info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                    info.armyFaction = tempCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                });
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    int index = UnityEngine.Random.Range(0, fromTowers.Count);
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    GameObject tower = fromTowers[index];
                    TowerController tempCtrl = tower.GetComponent<TowerController>();
                    info.fromTowerId = tempCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;

                    info.armyFaction = tempCtrl.towerInfo.faction;
                    info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                    info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount / 2.0f);
                    dispatchList.Add(info);
                    // Dropping each picked tower from the copy keeps the random senders distinct.
                    fromTowers.Remove(tower);
                }
            }

            int sendCount = 0;
            dispatchList.ForEach(delegate(FWUIDispatchInfo dispatchInfo)
            {
                sendCount += dispatchInfo.dispatchCount;
            });

            if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
            {
                pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
            }
        }
    }

    /// <summary>
    /// Fires once, 2 seconds into level 9. Two different red towers, chosen at random, each send
    /// half their soldiers to the tower with id 11. If tower 11 is missing, or fewer than two red
    /// towers exist, it does nothing.
    /// </summary>
    private void AI1ForLevel9()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        GameObject toTower = pveManager.GetTowersManager().GetTowerById(11);

        if (toTower == null)
        {
            return;
        }
        TowerController toCtrl = toTower.GetComponent<TowerController>();

        List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());

        if (fromTowers.Count < 2)
        {
            return;
        }

        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
        int towerIndex = UnityEngine.Random.Range(0, fromTowers.Count);
        GameObject fromTower = fromTowers[towerIndex];

        TowerController fromCtrl = fromTower.GetComponent<TowerController>();

        FWUIDispatchInfo info = new FWUIDispatchInfo();
        info.fromTowerId = fromCtrl.towerInfo.id;
        info.targetTowerId = toCtrl.towerInfo.id;
        info.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount * 0.5f);
        info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
        info.armyFaction = fromCtrl.towerInfo.faction;
        dispatchList.Add(info);

        // Removing the first sender before the second pick guarantees two distinct sources. The
        // earlier count check guarantees the second pick has at least one tower left.
        fromTowers.Remove(fromTower);


        towerIndex = UnityEngine.Random.Range(0, fromTowers.Count);
        fromTower = fromTowers[towerIndex];
        fromCtrl = fromTower.GetComponent<TowerController>();


        info = new FWUIDispatchInfo();
        info.fromTowerId = fromCtrl.towerInfo.id;
        info.targetTowerId = toCtrl.towerInfo.id;
        info.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount * 0.5f);
        info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
        info.armyFaction = fromCtrl.towerInfo.faction;
        dispatchList.Add(info);

        pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
    }

    /// <summary>
    /// Every 20 seconds, a random target is chosen from the colourless towers. Once fewer than
    /// three colourless towers remain, it is chosen from the blue towers instead. One or two random
    /// red towers each send half their soldiers, and only if the total beats the target's garrison.
    /// </summary>
    private void AI2ForLevel9()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> colorlessTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless).ToArray());

        // With two or fewer colourless towers left, even a non-empty colourless list is replaced
        // by the blue list.
        if (colorlessTowers.Count < 3)
        {
            colorlessTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
        }

        if (colorlessTowers == null || colorlessTowers.Count == 0)
        {
            return;
        }

        int towerIndex = UnityEngine.Random.Range(0, colorlessTowers.Count);
        GameObject toTower = colorlessTowers[towerIndex];
        TowerController toCtrl = toTower.GetComponent<TowerController>();

        List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());

        if (redTowers.Count == 0)
        {
            return;
        }

        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();

        towerIndex = UnityEngine.Random.Range(0, redTowers.Count);
        GameObject fromTower = redTowers[towerIndex];
        TowerController fromCtrl = fromTower.GetComponent<TowerController>();
        FWUIDispatchInfo info = new FWUIDispatchInfo();
        info.fromTowerId = fromCtrl.towerInfo.id;
        info.targetTowerId = toCtrl.towerInfo.id;
        info.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount * 0.5f);
        info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
        info.armyFaction = fromCtrl.towerInfo.faction;
        dispatchList.Add(info);

        redTowers.Remove(fromTower);

        // A second sender is added only when another red tower exists, so a single red tower can
        // still attack alone.
        if (redTowers.Count != 0)
        {
            towerIndex = UnityEngine.Random.Range(0, redTowers.Count);
            fromTower = redTowers[towerIndex];
            fromCtrl = fromTower.GetComponent<TowerController>();
            FWUIDispatchInfo info1 = new FWUIDispatchInfo();
            info1.fromTowerId = fromCtrl.towerInfo.id;
            info1.targetTowerId = toCtrl.towerInfo.id;
            info1.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount * 0.5f);
            info1.armyId = fromCtrl.CreateArmyId(info1.targetTowerId);
            info1.armyFaction = fromCtrl.towerInfo.faction;
            dispatchList.Add(info1);
        }
        

        int sendCount = 0;
        dispatchList.ForEach(delegate(FWUIDispatchInfo dispatchInfo)
        {
            sendCount += dispatchInfo.dispatchCount;
        });

        if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
        {
            pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
        }
    }

    /// <summary>
    /// Every 13 seconds, the red tower with the most soldiers sends half of them to the blue tower
    /// nearest to it. There is no check that the army beats the target.
    /// </summary>
    private void AI1ForLevel10()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        
        if (redTowers != null && redTowers.Count > 0)
        {
            GameObject fromTower = null;
            TowerController fromCtrl = null;
            // Starting at -1 lets a tower with 0 soldiers still be chosen when it is the only one.
            // Ties keep the earlier tower because the compare is strict.
            int tempCount = -1;
            redTowers.ForEach(delegate(GameObject tower)
            {
                fromCtrl = tower.GetComponent<TowerController>();
                if (fromCtrl.towerInfo.soldierCount > tempCount)
                {
                    tempCount = fromCtrl.towerInfo.soldierCount;
                    fromTower = tower;
                }
            });

            if (fromTower != null)
            {
                List<GameObject> blueTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
                if (blueTowers != null && blueTowers.Count > 0)
                {
                    float distance1 = 0;
                    float distance2 = 0;
                    // Sorts the copied blue list by distance from the chosen source, so index 0 is
                    // the nearest blue tower.
                    blueTowers.Sort((tower1, tower2) =>
                    {
                        distance1 = Vector3.Distance(tower1.transform.position, fromTower.transform.position);
                        distance2 = Vector3.Distance(tower2.transform.position, fromTower.transform.position);
                        return distance1.CompareTo(distance2);
                    }
                        );

                    GameObject toTower = blueTowers[0];
                    TowerController toCtrl = toTower.GetComponent<TowerController>();
                    fromCtrl = fromTower.GetComponent<TowerController>();
                    List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                    
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    info.fromTowerId = fromCtrl.towerInfo.id;
                    info.targetTowerId = toCtrl.towerInfo.id;
                    info.dispatchCount = (int)(fromCtrl.towerInfo.soldierCount * 0.5f);
                    info.armyId = fromCtrl.CreateArmyId(info.targetTowerId);
                    info.armyFaction = fromCtrl.towerInfo.faction;
                    dispatchList.Add(info);

                    pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                }
            }
        }
    }

    /// <summary>
    /// Reinforcement used by levels 11 to 14, run every second. The first red tower in list order
    /// that is fighting and holds less than half its maximum becomes the target. The others send
    /// half their soldiers: all of them if two or fewer remain, otherwise the two nearest. Nothing
    /// is sent when there are fewer than two red towers or no tower qualifies.
    /// </summary>
    private void AI2ForLevel12()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));

        if (redTowers != null && redTowers.Count > 1)
        {
            GameObject toTower = null;
            TowerController towerCtrl = null;

            foreach (GameObject tower in redTowers)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                // soldierCount * 2 < max is the same test as holding less than half. With a
                // maximum of 30, 14 qualifies and 15 does not.
                if ((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0 && towerCtrl.towerInfo.soldierCount * 2 < GameRegulation.GetMaxSoldierCount(towerCtrl.towerInfo.type, towerCtrl.towerInfo.level))
                {
                    toTower = tower;
                    // Removing from the copied list during foreach is followed straight away by
                    // break, so the enumeration does not continue after the change.
                    redTowers.Remove(tower);
                    break;
                }
            }

            if (toTower == null)
            {
                return;
            }

           

            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            if (redTowers.Count <= 2)
            {
                redTowers.ForEach(delegate(GameObject tower)
                {
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    towerCtrl = tower.GetComponent<TowerController>();
                    info.fromTowerId = towerCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                    info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                    info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                    info.armyFaction = towerCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                });
            }
            else
            {
                float distance1 = 0;
                float distance2 = 0;
                redTowers.Sort((tower1, tower2) => 
                    {
                        distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                        distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                        return distance1.CompareTo(distance2);
                    }
                );
                for (int i = 0; i < 2; i++)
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

            pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
        }
    }

    /// <summary>
    /// Every 20 seconds, it targets the non-red attack tower with the fewest soldiers, or else the
    /// weakest blue tower. Red towers send half their soldiers: all of them if three or fewer,
    /// otherwise three chosen at random without repeats. The attack goes out only if the total
    /// beats the target's garrison.
    /// </summary>
    private void AI1ForLevel13()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        GameObject toTower = null;
        List<GameObject> attackTowers = pveManager.GetTowersManager().GetTowersForType(FWUITowerType.AttackTower);
        if (attackTowers != null && attackTowers.Count > 0)
        {
            int tempCount = 9999;

            TowerController towerCtrl = null;
            attackTowers.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.faction != FWUIFactionColor.Red)
                {
                    if (towerCtrl.towerInfo.soldierCount < tempCount)
                    {
                        tempCount = towerCtrl.towerInfo.soldierCount;
                        toTower = tower;
                    }
                }
            });
        }

        if (toTower == null)
        {
            int tempCount = 9999;
            TowerController towerCtrl = null;

            // The fallback searches blue towers only, so colourless non-attack towers are not
            // targeted here.
            List<GameObject> nonRedTowers1 = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());

            nonRedTowers1.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            });
        }

        if (toTower != null)
        {
            List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));

            if (fromTowers == null || fromTowers.Count == 0)
            {
                return;
            }

            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
           
            if (fromTowers.Count <= 3)
            {
                //全部派送50%的兵
                fromTowers.ForEach(delegate(GameObject tower)
                {
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    TowerController tempCtrl = tower.GetComponent<TowerController>();
                    info.fromTowerId = tempCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                    info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount / 2.0f);
                    info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                    info.armyFaction = tempCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                });
            }
            else
            {
                //随机取3个，每个派送50%兵
                for (int i = 0; i < 3; i++)
                {
                    int index = UnityEngine.Random.Range(0, fromTowers.Count);
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    GameObject tower = fromTowers[index];
                    TowerController tempCtrl = tower.GetComponent<TowerController>();
                    info.fromTowerId = tempCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;

                    info.armyFaction = tempCtrl.towerInfo.faction;
                    info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);

                    info.dispatchCount = (int)(tempCtrl.towerInfo.soldierCount / 2.0f);
                    dispatchList.Add(info);
                    fromTowers.Remove(tower);
                }
            }

            int sendCount = 0;
            dispatchList.ForEach(delegate(FWUIDispatchInfo dispatchInfo)
            {
                sendCount += dispatchInfo.dispatchCount;
            });

            if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
            {
                pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
            }

        }
    }

    /// <summary>
    /// Every 18 seconds, it targets the weakest colourless tower, or the weakest blue tower once no
    /// colourless tower remains. Red towers with id 1 or 3 never send from this routine. The other
    /// red towers send half their soldiers: all of them when the red list has three or fewer
    /// entries, otherwise the first three eligible towers in order of distance.
    /// </summary>
    private void AI1ForLevel14()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> colors = null;
        List<GameObject> cTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
        if (cTowers != null && cTowers.Count > 0)
        {
            colors = new List<GameObject>(cTowers.ToArray());
        }
        else
        {
            colors = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue).ToArray());
        }

        if (colors != null && colors.Count > 0)
        {
            GameObject toTower = null;
            TowerController towerCtrl = null;

            int tempCount = 9999;
            colors.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                if (towerCtrl.towerInfo.soldierCount < tempCount)
                {
                    tempCount = towerCtrl.towerInfo.soldierCount;
                    toTower = tower;
                }
            });

            if (toTower != null)
            {
                List<GameObject> fromTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());
                if (fromTowers.Count == 0)
                {
                    return;
                }

                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
               
                // The three-or-fewer test counts towers 1 and 3 too, so this branch can produce
                // fewer than three senders, or none. An empty list sums to 0, so the garrison
                // check below does not send it.
                if (fromTowers.Count <= 3)
                {
                    //全部派送50%的兵
                    foreach (GameObject fromTower in fromTowers)
                    {
                        towerCtrl = fromTower.GetComponent<TowerController>();
                        if (towerCtrl.towerInfo.id == 1 || towerCtrl.towerInfo.id == 3)
                        {
                            continue;
                        }
                        else
                        {
                            FWUIDispatchInfo info = new FWUIDispatchInfo();
                            info.fromTowerId = towerCtrl.towerInfo.id;
                            info.targetTowerId = toTower.GetComponent<TowerController>().towerInfo.id;
                            info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                            info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                            info.armyFaction = towerCtrl.towerInfo.faction;
                            dispatchList.Add(info);
                        }
                    }
                }
                else
                {
                    //取最近的3个，每个派送50%兵
                    float distance1 = 0;
                    float distance2 = 0;
                    fromTowers.Sort((tower1, tower2) =>
                    {
                        distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                        distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                        return distance1.CompareTo(distance2);
                    }
                    );
                  
                    // Walks the distance-sorted list and skips ids 1 and 3 until three armies are
                    // queued. With four red towers, two of which are skipped, only two armies go
                    // out.
                    for (int i = 0; i < fromTowers.Count; i++)
                    {
                        GameObject fromTower = fromTowers[i];
                        towerCtrl = fromTower.GetComponent<TowerController>();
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
                        if (dispatchList.Count == 3)
                        {
                            break;
                        }
                    }
                }

                int sendCount = 0;
                dispatchList.ForEach(delegate(FWUIDispatchInfo dispatchInfo)
                {
                    sendCount += dispatchInfo.dispatchCount;
                });

                if (sendCount > toTower.GetComponent<TowerController>().towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                }
            }
        }
    }

    /// <summary>
    /// Every 2.5 seconds, while red soldiers in total number 200 or fewer, plays a reinforcement
    /// animation over the red tower with the fewest soldiers. When the animation completes, that
    /// tower gains 50 soldiers and the animation object is destroyed. A new animation can start on
    /// each tick while the total stays low, so several can be in flight at once.
    /// </summary>
    private void AI2ForLevel15()
    {
        int redSoldierCount = pveManager.GetFactionSoldierCount(FWUIFactionColor.Red);
        if (redSoldierCount <= 200)
        {
            if (pveManager == null || pveManager.GetTowersManager() == null)
            {
                return;
            }

            List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);

            if (redTowers != null && redTowers.Count > 0)
            {
                int tempCount = 9999;

                TowerController towerCtrl = null;
                GameObject toTower = null;
                redTowers.ForEach(delegate(GameObject tower)
                {
                    towerCtrl = tower.GetComponent<TowerController>();
                    if (towerCtrl.towerInfo.soldierCount < tempCount)
                    {
                        toTower = tower;
                        tempCount = towerCtrl.towerInfo.soldierCount;
                    }
                });


                // Loads the prefab from Resources at "PVE/ZengBingAnimation" on every trigger. It
                // must exist under a Resources folder at that path.
                GameObject zengbingAnim = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate(Resources.Load("PVE/ZengBingAnimation"));
                // Positioned 50 units above the tower and 1 unit closer on z, and scaled to match
                // the tower.
                zengbingAnim.transform.position = toTower.transform.position + new Vector3(0, 50, -1);
                zengbingAnim.transform.localScale = toTower.transform.localScale;

                tk2dSpriteAnimator ctrl = zengbingAnim.GetComponent<tk2dSpriteAnimator>();

                // The soldiers are added only in tk2d's AnimationCompleted callback. The gain
                // therefore depends on the clip finishing, and it goes to the tower captured when
                // the animation started, even if that tower has changed hands since.
                ctrl.AnimationCompleted = (animator, clip) =>
                {
                    toTower.GetComponent<TowerController>().ChangeSoldierCount(50, false);
                    Destroy(zengbingAnim);
                };
            }
        }
    }

    /// <summary>
    /// Immediate upgrade pass used by levels 4, 6, 10 and 14, repeated every second. It asks for
    /// the next level on each red tower that is not already waiting for a delayed upgrade, is not
    /// upgrading, is below int level 4, and holds at least the upgrade cost.
    /// </summary>
    private void TowersAutoUpgrade()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
        
        if (towers != null && towers.Count > 0)
        {
            TowerController towerCtrl = null;
            int needCount = 0;
            towers.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                needCount = GameRegulation.GetUpgradeNeedSoldierCount(towerCtrl.towerInfo.type, towerCtrl.towerInfo.level);
                // willUpgrade is checked here too, so this pass does not request an upgrade that a
                // delayed SendTowerUpgrade coroutine is about to send.
                if (!towerCtrl.willUpgrade &&(towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0 && ((int)towerCtrl.towerInfo.level < 4) && needCount <= towerCtrl.towerInfo.soldierCount)
                {
                    pveManager.GetTowersManager().SendTowerUpgrade(towerCtrl.towerInfo.id, towerCtrl.towerInfo.level + 1);
                }
            });
        }
    }

    /// <summary>
    /// Same checks as TowersAutoUpgrade, but each qualifying tower's request is deferred by 5, 10,
    /// 15 or 20 seconds. Range(1, 5) gives 1 to 4, multiplied by 5.
    /// </summary>
    private void TowersAutoUpgradeWithDelay()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> towers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);

        if (towers != null && towers.Count > 0)
        {
            TowerController towerCtrl = null;
            int needCount = 0;
            towers.ForEach(delegate(GameObject tower)
            {
                towerCtrl = tower.GetComponent<TowerController>();
                needCount = GameRegulation.GetUpgradeNeedSoldierCount(towerCtrl.towerInfo.type, towerCtrl.towerInfo.level);
                if (!towerCtrl.willUpgrade && (towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0 && ((int)towerCtrl.towerInfo.level < 4) && needCount <= towerCtrl.towerInfo.soldierCount)
                {
                    int delay = 5 * UnityEngine.Random.Range(1, 5);
                    StartCoroutine(SendTowerUpgrade(towerCtrl, towerCtrl.towerInfo.id, towerCtrl.towerInfo.level + 1, delay));
                    // Setting willUpgrade right after starting the coroutine stops the next
                    // one-second pass from scheduling a second upgrade for the same tower.
                    // SendTowerUpgrade clears the flag when the wait ends.
                    towerCtrl.willUpgrade = true;
                }

            });
        }
    }

    /// <summary>
    /// Wave routine shared by levels 6, 11 and 15, repeating every time seconds and starting
    /// immediately. The target is the weakest colourless tower when colorlessFirst is set and any
    /// remain, otherwise the weakest blue tower. Red towers send half their soldiers: all of them
    /// when there are at most SendTowers, otherwise the SendTowers nearest the target. No garrison
    /// comparison is made before sending.
    /// </summary>
    private IEnumerator SendSoldiersFromNearestThereToMin(bool colorlessFirst, int SendTowers, float time)
    {
        while (true)
        {
            if (pveManager != null && pveManager.GetTowersManager() != null && pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red) != null)
            {
                List<GameObject> redTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red).ToArray());

                if (redTowers != null && redTowers.Count > 0)
                {
                    List<GameObject> towers = null;

                    if (colorlessFirst)
                    {
                        List<GameObject> colorLessTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
                        // The Count on the colourless list assumes GetTowersforFaction returns a
                        // list rather than null when colorlessFirst is true.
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

                    if (towers != null && towers.Count > 0)
                    {
                        int tempCount = 9999;
                        int toTowerId = 0;
                        TowerController towerCtrl = null;
                        GameObject toTower = null;
                        towers.ForEach(delegate(GameObject tower)
                        {
                            towerCtrl = tower.GetComponent<TowerController>();
                            if (towerCtrl.towerInfo.soldierCount < tempCount)
                            {
                                tempCount = towerCtrl.towerInfo.soldierCount;
                                toTowerId = towerCtrl.towerInfo.id;
                                toTower = tower;
                            }
                        });

                        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();

                        //如果兵营小于等于SendTowers个, 那么他们每个派出一半的士兵
                        if (redTowers.Count <= SendTowers)
                        {
                            redTowers.ForEach(delegate(GameObject tower)
                            {
                                FWUIDispatchInfo info = new FWUIDispatchInfo();
                                towerCtrl = tower.GetComponent<TowerController>();
                                info.fromTowerId = towerCtrl.towerInfo.id;
                                info.targetTowerId = toTowerId;
                                info.dispatchCount = (int)(towerCtrl.towerInfo.soldierCount / 2.0f);
                                info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                                info.armyFaction = towerCtrl.towerInfo.faction;
                                dispatchList.Add(info);
                            });
                        }
                        else
                        {
                            //如果兵营大于SendTowers个，那么选择离目标最近的SendTowers个，这些各派出一半的士兵
                            float distance1 = 0;
                            float distance2 = 0;
                            redTowers.Sort((tower1, tower2) =>
                                {
                                    distance1 = Vector3.Distance(tower1.transform.position, toTower.transform.position);
                                    distance2 = Vector3.Distance(tower2.transform.position, toTower.transform.position);
                                    return distance1.CompareTo(distance2);
                                }
                            );
                            // The loop bound is SendTowers. This branch runs only when the red
                            // list is longer than that, so indexing stays in range.
                            for (int i = 0; i < SendTowers; i++)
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

                        pveManager.GetTowersManager().SendTowerDispatchArmy(0, dispatchList);
                    }
                }
            }

            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// Waits delay seconds, then requests the upgrade to the level captured when it was scheduled.
    /// It sends only if the tower is still red. willUpgrade is cleared whether or not the request
    /// was sent, so a later pass can try again.
    /// </summary>
    private IEnumerator SendTowerUpgrade(TowerController towerCtrl, int towerId, FWUITowerLevel level, int delay)
    {
        yield return new WaitForSeconds(delay);

        if (towerCtrl.towerInfo.faction == FWUIFactionColor.Red)
        {
            pveManager.GetTowersManager().SendTowerUpgrade(towerId, level);
        }

        towerCtrl.willUpgrade = false;
    }
}
