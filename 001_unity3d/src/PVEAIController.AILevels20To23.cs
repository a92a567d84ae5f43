/*
 * Runs the Red faction's moves for levels 20 to 23, one method per behaviour. Each method first
 * returns if pveManager or its towers manager is null. It then reads towers by faction or by id,
 * picks source towers and one target, and builds FWUIDispatchInfo records. The records go out as a
 * single TowerAction_Dispatch broadcast through Messenger. AI3ForLevel20 is the exception: it
 * starts upgrade coroutines and marks each tower's willUpgrade flag instead of dispatching. Every
 * sort or removal works on a copy of the manager's lists, so the manager's own lists are left as
 * they were.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class PVEAIController : MonoBehaviour
{
    /// <summary>
    /// AI1ForLevel20 sends two or three Red towers together at one target. The target is picked
    /// from the Colourless towers, plus the Blue ones when fewer than three Colourless towers
    /// exist, and is the one with the lowest soldier count plus a small distance penalty.
    /// </summary>
    private void AI1ForLevel20()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
        if (redTowers == null || redTowers.Count == 0)
        {
            return;
        }

        // Random.Range with int bounds excludes the upper bound, so this is 2 or 3, then capped at
        // the number of Red towers; with a single Red tower it is 1.
        int fromCount = Mathf.Min(UnityEngine.Random.Range(2, 4), redTowers.Count);
        List<GameObject> fromTowers = null;
        int tempCount = fromCount;
        if (redTowers.Count <= tempCount)
        {
            // fromTowers shares the manager's list here instead of copying it; that works because
            // the rest of the method only reads fromTowers.
            fromTowers = redTowers;
        }
        else
        {
            fromTowers = new List<GameObject>();
            int total = redTowers.Count;
            // Selection sampling from the end of the list: each tower is taken with probability
            // (towers still needed) / (towers not yet looked at), so exactly tempCount towers are
            // picked and every subset is equally likely.
            for (int i = total; i > 0; i--)
            {
                // When the two counts are equal, choice is 1 and Random.value (0 to 1 inclusive)
                // always passes, which forces the last towers in. For example, with 4 towers and 2
                // needed: i=4 gives 2/4; if skipped, i=3 gives 2/3; if skipped again, i=2 gives 1
                // and both remaining towers are taken.
                float choice = (float)tempCount / (float)i;
                if (UnityEngine.Random.value <= choice)
                {
                    tempCount--;
                    fromTowers.Add(redTowers[i - 1]);
                    if (tempCount == 0)
                    {
                        break;
                    }
                }
            }
        }

        List<GameObject> targetTowerCandidates = this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
        if (targetTowerCandidates == null)
        {
            return;
        }
        // Copied so the AddRange and Sort below don't change the manager's Colourless list.
        targetTowerCandidates = new List<GameObject>(targetTowerCandidates.ToArray());
        // Blue towers are added only when fewer than three Colourless towers exist. If there are
        // also no Blue towers, the method returns even when one or two Colourless towers were
        // available.
        if (targetTowerCandidates.Count < 3)
        {
            List<GameObject> blueTowerCandidates = this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue);
            if (blueTowerCandidates == null || blueTowerCandidates.Count == 0)
            {
                return;
            }
            targetTowerCandidates.AddRange(blueTowerCandidates);
        }

        // These locals are captured by the comparison delegate and overwritten on every
        // comparison; their values after the sort mean nothing.
        TowerEntity towerCtrl1 = null;
        TowerEntity towerCtrl2 = null;
        float attackCoe1 = 0;
        float attackCoe2 = 0;
        float distanceTotal1 = 0f;
        float distanceTotal2 = 0f;
        targetTowerCandidates.Sort(delegate (GameObject tower1, GameObject tower2)
        {
            towerCtrl1 = tower1.GetComponent<TowerEntity>();
            towerCtrl2 = tower2.GetComponent<TowerEntity>();

            distanceTotal1 = 0f;
            distanceTotal2 = 0f;
            fromTowers.ForEach(delegate(GameObject tower)
            {
                distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
                distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
            });

            // The score is soldiers plus the mean distance from the chosen sources times 0.02, and
            // lower is better. For example, 10 soldiers at a mean distance of 200 scores 14, while
            // 12 soldiers at a mean distance of 50 scores 13, so the closer tower sorts first.
            attackCoe1 = towerCtrl1.towerInfo.soldierCount + distanceTotal1 / fromTowers.Count * 0.02f;
            attackCoe2 = towerCtrl2.towerInfo.soldierCount + distanceTotal2 / fromTowers.Count * 0.02f;

            return attackCoe1.CompareTo(attackCoe2);
        });

        // After the ascending sort, index 0 holds the lowest score; Unity's == on GameObject also
        // treats a destroyed tower as null here.
        GameObject toTower = targetTowerCandidates[0];
        if (toTower == null)
        {
            return;
        }

        TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
        FWUIDispatchInfo info = null;
        TowerEntity tempCtrl = null;
        fromTowers.ForEach(delegate(GameObject tower) 
        {
            info = new FWUIDispatchInfo();
            tempCtrl = tower.GetComponent<TowerEntity>();
            info.fromTowerId = tempCtrl.towerInfo.id;
            info.targetTowerId = toCtrl.towerInfo.id;
            // Each source sends three quarters of its soldiers. Mathf.RoundToInt rounds halves to
            // the even number, so 10 soldiers send 8 (from 7.5) and 6 send 4 (from 4.5).
            info.dispatchCount = Mathf.RoundToInt(tempCtrl.towerInfo.soldierCount * 0.75f);
            info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
            // Returning from the delegate skips only this source; the other sources still reach
            // the list.
            if (info.armyId == -1)
            {
                return;
            }
            info.armyFaction = tempCtrl.towerInfo.faction;
            dispatchList.Add(info);
        });
        // All orders go out in one broadcast. The list is empty if every CreateArmyId call
        // returned -1.
        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
    }

    /// <summary>
    /// AI2ForLevel20 reinforces a Red tower that is fighting and holds less than half its maximum,
    /// drawing on the other Red towers.
    /// </summary>
    private void AI2ForLevel20()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        // Copied because the loop below removes the chosen tower from the list.
        List<GameObject> redTowers = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        if (redTowers != null && redTowers.Count > 1)
        {
            GameObject toTower = null;
            TowerEntity towerCtrl = null;
            foreach (GameObject matchTower in redTowers)
            {
                towerCtrl = matchTower.GetComponent<TowerEntity>();
                // Only the first match in list order is taken. For example, with a maximum of 50,
                // a tower with 24 soldiers (48 < 50) qualifies and one with 25 (50) does not.
                if ((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0
                    && (towerCtrl.towerInfo.soldierCount * 2) < pveManager.GetMaxSoldierCount(towerCtrl.towerInfo))
                {
                    toTower = matchTower;
                    // Removing inside foreach works only because break follows at once; continuing
                    // the enumeration after Remove would throw InvalidOperationException.
                    redTowers.Remove(matchTower);
                    break;
                }
            }

            // The Count > 1 guard above leaves at least one other Red tower to send after the
            // removal.
            if (toTower != null)
            {
                FWUIDispatchInfo info;
                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                //起飞的次数小于等于2，则全部起飞
                if (redTowers.Count <= 2)
                {
                    redTowers.ForEach(delegate(GameObject tower)
                    {
                        info = new FWUIDispatchInfo();
                        towerCtrl = tower.GetComponent<TowerEntity>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                        // Each sender gives half its soldiers; 9 soldiers give 4, since 4.5 rounds
                        // to even.
                        info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        if (info.armyId == -1)
                        {
                            return;
                        }
                        info.armyFaction = towerCtrl.towerInfo.faction;
                        dispatchList.Add(info);
                    });
                }
                else
                {
                    //起飞次数大于２，找离目标塔最近的2座塔
                    float distance1 = 0f;
                    float distance2 = 0f;
                    // Squared distance orders towers the same way as true distance without a
                    // square root, which is all a nearest-first sort needs.
                    redTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                    {
                        distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
                        distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;

                        return distance1.CompareTo(distance2);
                    });

                    // Indices 0 and 1 exist because this branch needs more than two towers; these
                    // two nearest senders give 75% each.
                    for (int i = 0; i < 2; i++)
                    {
                        info = new FWUIDispatchInfo();
                        GameObject tower = redTowers[i];
                        towerCtrl = tower.GetComponent<TowerEntity>();
                        info.fromTowerId = towerCtrl.towerInfo.id;
                        info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                        info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.75f);
                        info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                        if (info.armyId == -1)
                        {
                            // This return is inside the method rather than a delegate, so a -1 id
                            // on either tower ends the method with no broadcast, even if the first
                            // tower was already added.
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
    /// AI3ForLevel20 schedules upgrades for Red towers instead of sending troops, and can schedule
    /// several towers in one call.
    /// </summary>
    private void AI3ForLevel20()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
        if (redTowers == null || redTowers.Count == 0)
        {
            return;
        }

        TowerEntity towerCtrl = null;
        int needCount = 0;
        redTowers.ForEach(delegate(GameObject tower)
        {
            towerCtrl = tower.GetComponent<TowerEntity>();
            // The upgrade cost is looked up for every Red tower, before the checks below decide
            // whether it is used.
            needCount = pveManager.GetTowerUpgradeNeedSoldierCount(towerCtrl.towerInfo);
            // Only production towers below TowerLevel_4 that hold at least the upgrade cost qualify. They must
            // also be neither flagged nor already upgrading. The willUpgrade flag stops the same
            // tower being scheduled again on the next tick while the coroutine waits.
            if (towerCtrl.towerInfo.type == FWUITowerType.ProducationTower
                && !towerCtrl.willUpgrade
                && (towerCtrl.towerInfo.state & FWUITowerState.Upgrading) == 0
                && towerCtrl.towerInfo.level < FWUITowerLevel.TowerLevel_4
                && needCount <= towerCtrl.towerInfo.soldierCount)
            {
                // Range(1, 5) yields 1 to 4, so this is 5, 10, 15 or 20.
                int upgradeVisibility = 5 * UnityEngine.Random.Range(1, 5);
                // The arguments are evaluated at this call, so reassigning the shared towerCtrl
                // for the next tower doesn't change what this coroutine received; level + 1 is the
                // next enum value.
                StartCoroutine(SendTowerUpgrade(towerCtrl, towerCtrl.towerInfo.id, towerCtrl.towerInfo.level + 1, upgradeVisibility));
                towerCtrl.willUpgrade = true;
            }
        });
    }

    /// <summary>
    /// AI1ForLevel21 attacks a Blue tower with up to two randomly chosen Red towers.
    /// </summary>
    private void AI1ForLevel21()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> blueTowers = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
        List<GameObject> redTowers = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        // Returns when either side has no towers, since there is then no sender or no target.
        if (blueTowers == null || blueTowers.Count == 0 || redTowers == null || redTowers.Count == 0)
        {
            return;
        }

        // Range(2, 3) always yields 2, so at most two towers send.
        int fromCount = Mathf.Min(UnityEngine.Random.Range(2, 3), redTowers.Count);
        int tempCount = fromCount;
        List<GameObject> fromTowers = null;
        if (redTowers.Count <= tempCount)
        {
            fromTowers = redTowers;
        }
        else
        {
            fromTowers = new List<GameObject>();
            int total = redTowers.Count;
            // Same selection sampling as in AI1ForLevel20, picking tempCount towers uniformly at
            // random.
            for (int i = total; i > 0; i--)
            {
                float choice = (float)tempCount / (float)i;
                if (UnityEngine.Random.value <= choice)
                {
                    tempCount--;
                    fromTowers.Add(redTowers[i - 1]);
                    if (tempCount == 0)
                    {
                        break;
                    }
                }
            }
        }

        GameObject toTower;
        if (blueTowers.Count == 1)
        {
            toTower = blueTowers[0];
        }
        else
        {
            // Ascending by soldier count, so index 0 is the weakest Blue tower and index 1 the
            // second weakest.
            blueTowers.Sort(delegate (GameObject tower1, GameObject tower2)
            {
                return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
            });

            // Range(1, 101) yields 1 to 100, so a roll of 61 to 100 (40%) picks the second weakest
            // tower and any other roll (60%) picks the weakest.
            int rateSeed = UnityEngine.Random.Range(1, 101);
            //进攻兵数较高的塔
            toTower = (rateSeed > 60) ? blueTowers[1] : blueTowers[0];
        }

        if (toTower == null)
        {
            return;
        }

        TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
        // Each sender gives 75% of its soldiers; a -1 army id skips only that sender.
        fromTowers.ForEach(delegate(GameObject tower) 
        {
            FWUIDispatchInfo info = new FWUIDispatchInfo();
            TowerEntity tempCtrl = tower.GetComponent<TowerEntity>();
            info.fromTowerId = tempCtrl.towerInfo.id;
            info.targetTowerId = toCtrl.towerInfo.id;
            info.dispatchCount = Mathf.RoundToInt(tempCtrl.towerInfo.soldierCount * 0.75f);
            info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
            if (info.armyId == -1)
            {
                return;
            }
            info.armyFaction = tempCtrl.towerInfo.faction;
            dispatchList.Add(info);
        });
        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
    }

    /// <summary>
    /// AI2ForLevel21 works like AI2ForLevel20, except that any fighting Red tower qualifies
    /// whatever its soldier count, and one Red tower is enough to pass the guard.
    /// </summary>
    private void AI2ForLevel21()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        if (redTowers == null || redTowers.Count == 0)
        {
            return;
        }

        GameObject toTower = null;
        foreach (GameObject matchTower in redTowers)
        {
            TowerEntity towerCtrl = matchTower.GetComponent<TowerEntity>();
            if ((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0)
            {
                toTower = matchTower;
                redTowers.Remove(matchTower);
                break;
            }
        }

        // If the fighting tower was the only Red tower, the list is now empty, nothing is added,
        // and an empty dispatch list is broadcast.
        if (toTower != null)
        {
            FWUIDispatchInfo info;
            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            //起飞的次数小于等于2，则全部起飞
            if (redTowers.Count <= 2)
            {
                redTowers.ForEach(delegate(GameObject tower)
                {
                    info = new FWUIDispatchInfo();
                    TowerEntity tempCtrl = tower.GetComponent<TowerEntity>();
                    info.fromTowerId = tempCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                    info.dispatchCount = Mathf.RoundToInt(tempCtrl.towerInfo.soldierCount * 0.5f);
                    info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                    if (info.armyId == -1)
                    {
                        return;
                    }
                    info.armyFaction = tempCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                });
            }
            else
            {
                //起飞次数大于２，找离目标塔最近的2座塔
                redTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                {
                    float distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
                    float distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;

                    return distance1.CompareTo(distance2);
                });

                // The two Red towers nearest the fighting tower send 75% each; a -1 army id here
                // ends the whole method without broadcasting.
                for (int i = 0; i < 2; i++)
                {
                    info = new FWUIDispatchInfo();
                    GameObject tower = redTowers[i];
                    TowerEntity tempCtrl = tower.GetComponent<TowerEntity>();
                    info.fromTowerId = tempCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                    info.dispatchCount = Mathf.RoundToInt(tempCtrl.towerInfo.soldierCount * 0.75f);
                    info.armyId = tempCtrl.CreateArmyId(info.targetTowerId);
                    if (info.armyId == -1)
                    {
                        return;
                    }
                    info.armyFaction = tempCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                }
            }

            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
        }
    }

    /// <summary>
    /// AI3ForLevel21 moves a quarter of the strongest Red tower's soldiers to the weakest Red
    /// tower.
    /// </summary>
    private void AI3ForLevel21()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        if (redTowers == null || redTowers.Count <= 1)
        {
            return;
        }

        // Ascending sort: the last entry has the most soldiers and the first the fewest. Count > 1
        // keeps them distinct entries even when the counts tie.
        redTowers.Sort(delegate (GameObject tower1, GameObject tower2)
        {
            return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
        });

        GameObject fromTower = redTowers[redTowers.Count - 1];
        GameObject toTower = redTowers[0];
        if (fromTower != null && toTower != null)
        {
            TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
            TowerEntity toTowerCtrl = toTower.GetComponent<TowerEntity>();
            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            FWUIDispatchInfo info = new FWUIDispatchInfo();
            info.fromTowerId = fromTowerCtrl.towerInfo.id;
            info.targetTowerId = toTowerCtrl.towerInfo.id;
            // For example, 40 soldiers send 10; 2 soldiers give 0.5, which rounds to 0, so the
            // order carries 0 soldiers.
            info.dispatchCount = Mathf.RoundToInt(fromTowerCtrl.towerInfo.soldierCount * 0.25f);
            info.armyId = fromTowerCtrl.CreateArmyId(info.targetTowerId);

            if (info.armyId == -1)
            {
                return;
            }

            info.armyFaction = fromTowerCtrl.towerInfo.faction;
            dispatchList.Add(info);

            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
        }
    }

    /// <summary>
    /// AI1ForLevel22 sends the one or two strongest Red towers at the best-scored Colourless tower,
    /// falling back to Blue towers only when no Colourless tower exists.
    /// </summary>
    private void AI1ForLevel22()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        if (redTowers == null || redTowers.Count == 0)
        {
            return;
        }

        List<GameObject> fromTowers = new List<GameObject>();
        // Range(1, 3) yields 1 or 2.
        int dispatchTowerCount = UnityEngine.Random.Range(1, 3);
        if (redTowers.Count <= dispatchTowerCount)
        {
            fromTowers.AddRange(redTowers);
        }
        else
        {
            redTowers.Sort(delegate (GameObject tower1, GameObject tower2)
            {
                return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
            });
            // Walks down from the end of the ascending list to take the strongest towers; with 5
            // towers and 2 to send, it takes indices 4 and 3.
            for (int i = redTowers.Count - 1; i >= redTowers.Count - dispatchTowerCount; i--)
            {
                fromTowers.Add(redTowers[i]);
            }
        }

        List<GameObject> targetTowerCandidates = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless));
        // Blue towers are considered only when there are no Colourless towers at all.
        if (targetTowerCandidates.Count == 0)
        {
            targetTowerCandidates.AddRange(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
        }
        if (targetTowerCandidates.Count == 0)
        {
            return;
        }

        // Same score as in AI1ForLevel20: soldier count plus mean distance from the senders times
        // 0.02, lowest first.
        targetTowerCandidates.Sort(delegate (GameObject tower1, GameObject tower2)
        {
            TowerEntity towerCtrl1 = tower1.GetComponent<TowerEntity>();
            TowerEntity towerCtrl2 = tower2.GetComponent<TowerEntity>();

            float distanceTotal1 = 0f;
            float distanceTotal2 = 0f;
            fromTowers.ForEach(delegate (GameObject tower)
            {
                distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
                distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;
            });

            float attackCoe1 = towerCtrl1.towerInfo.soldierCount + distanceTotal1 / fromTowers.Count * 0.02f;
            float attackCoe2 = towerCtrl2.towerInfo.soldierCount + distanceTotal2 / fromTowers.Count * 0.02f;

            return attackCoe1.CompareTo(attackCoe2);
        });

        GameObject toTower = targetTowerCandidates[0];
        TowerEntity toCtrl = toTower.GetComponent<TowerEntity>();
        List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
        fromTowers.ForEach(delegate (GameObject fromTower)
        {
            TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
            FWUIDispatchInfo info = new FWUIDispatchInfo();
            info.fromTowerId = fromTowerCtrl.towerInfo.id;
            info.targetTowerId = toCtrl.towerInfo.id;
            // Each sender sends the target's soldiers plus 10, or everything it has if that is
            // less. For example, with a target of 15, a sender with 30 sends 25 and one with 20
            // sends 20. Each sender works this out on its own, so two senders together can send
            // twice that amount.
            info.dispatchCount = Mathf.Min(toCtrl.towerInfo.soldierCount + 10, fromTowerCtrl.towerInfo.soldierCount);
            info.armyId = fromTowerCtrl.CreateArmyId(info.targetTowerId);
            if (info.armyId == -1)
            {
                return;
            }
            info.armyFaction = fromTowerCtrl.towerInfo.faction;
            dispatchList.Add(info);
        });
        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
    }

    /// <summary>
    /// AI2ForLevel22 behaves the same as AI2ForLevel21: it reinforces the first fighting Red tower
    /// with 50% from up to two others, or with 75% from the two nearest when more are available.
    /// </summary>
    private void AI2ForLevel22()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        if (redTowers == null || redTowers.Count == 0)
        {
            return;
        }

        GameObject toTower = null;
        foreach (GameObject matchTower in redTowers)
        {
            TowerEntity towerCtrl = matchTower.GetComponent<TowerEntity>();
            if ((towerCtrl.towerInfo.state & FWUITowerState.Fighting) != 0)
            {
                toTower = matchTower;
                redTowers.Remove(matchTower);
                break;
            }
        }

        if (toTower != null)
        {
            FWUIDispatchInfo info;
            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            //起飞的次数小于等于2，则全部起飞
            if (redTowers.Count <= 2)
            {
                redTowers.ForEach(delegate (GameObject tower)
                {
                    info = new FWUIDispatchInfo();
                    TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
                    info.fromTowerId = towerCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                    info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.5f);
                    info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                    if (info.armyId == -1)
                    {
                        return;
                    }
                    info.armyFaction = towerCtrl.towerInfo.faction;
                    dispatchList.Add(info);
                });
            }
            else
            {
                //起飞次数大于２，找离目标塔最近的2座塔
                redTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                {
                    float distance1 = (tower1.transform.position - toTower.transform.position).sqrMagnitude;
                    float distance2 = (tower2.transform.position - toTower.transform.position).sqrMagnitude;

                    return distance1.CompareTo(distance2);
                });

                for (int i = 0; i < 2; i++)
                {
                    info = new FWUIDispatchInfo();
                    GameObject tower = redTowers[i];
                    TowerEntity towerCtrl = tower.GetComponent<TowerEntity>();
                    info.fromTowerId = towerCtrl.towerInfo.id;
                    info.targetTowerId = toTower.GetComponent<TowerEntity>().towerInfo.id;
                    info.dispatchCount = Mathf.RoundToInt(towerCtrl.towerInfo.soldierCount * 0.75f);
                    info.armyId = towerCtrl.CreateArmyId(info.targetTowerId);
                    if (info.armyId == -1)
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

    /// <summary>
    /// AI3ForLevel22 matches AI3ForLevel21 except that the strongest Red tower sends 30% to the
    /// weakest.
    /// </summary>
    private void AI3ForLevel22()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        List<GameObject> redTowers = new List<GameObject>(this.pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));
        if (redTowers == null || redTowers.Count <= 1)
        {
            return;
        }

        redTowers.Sort(delegate (GameObject tower1, GameObject tower2)
        {
            return tower1.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(tower2.GetComponent<TowerEntity>().towerInfo.soldierCount);
        });

        GameObject fromTower = redTowers[redTowers.Count - 1];
        GameObject toTower = redTowers[0];
        if (fromTower != null && toTower != null)
        {
            TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
            TowerEntity toTowerCtrl = toTower.GetComponent<TowerEntity>();
            List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
            FWUIDispatchInfo info = new FWUIDispatchInfo();
            info.fromTowerId = fromTowerCtrl.towerInfo.id;
            info.targetTowerId = toTowerCtrl.towerInfo.id;
            // For example, 40 soldiers send 12; 5 soldiers give 1.5, which rounds to the even
            // number 2.
            info.dispatchCount = Mathf.RoundToInt(fromTowerCtrl.towerInfo.soldierCount * 0.3f);
            info.armyId = fromTowerCtrl.CreateArmyId(info.targetTowerId);
            if (info.armyId == -1)
            {
                return;
            }
            info.armyFaction = fromTowerCtrl.towerInfo.faction;
            dispatchList.Add(info);

            Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
        }
    }

    /// <summary>
    /// AI1ForLevel23 makes one fixed move between the towers with ids 13 and 3, and does nothing if
    /// either id is not found.
    /// </summary>
    private void AI1ForLevel23()
    {
        if (pveManager == null || pveManager.GetTowersManager() == null)
        {
            return;
        }

        GameObject fromTower = pveManager.GetTowersManager().GetTowerById(13);
        GameObject toTower = pveManager.GetTowersManager().GetTowerById(3);
        if (fromTower != null && toTower != null)
        {
            TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
            TowerEntity toTowerCtrl = toTower.GetComponent<TowerEntity>();
            // The order is sent whenever the source is not Blue, whatever the target's faction.
            if (fromTowerCtrl.towerInfo.faction != FWUIFactionColor.Blue)
            {
                List<FWUIDispatchInfo> dispatchList = new List<FWUIDispatchInfo>();
                FWUIDispatchInfo info = new FWUIDispatchInfo();
                info.fromTowerId = fromTowerCtrl.towerInfo.id;
                info.targetTowerId = toTowerCtrl.towerInfo.id;
                // The send is capped at 40: a tower with 25 soldiers sends 25, and one with 60
                // sends 40.
                info.dispatchCount = Mathf.Min(40, fromTowerCtrl.towerInfo.soldierCount);
                info.armyId = fromTowerCtrl.CreateArmyId(info.targetTowerId);

                if (info.armyId == -1)
                {
                    return;
                }

                info.armyFaction = fromTowerCtrl.towerInfo.faction;
                dispatchList.Add(info);

                Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, dispatchList, null);
            }
        }
    }
}
