/*
 * Drives the computer-controlled Red side on several PVE maps. Each StartAIOfLevel method
 * schedules its map's routines with Invoke, InvokeRepeating or StartCoroutine. Each routine picks
 * source towers and a target id from the live tower state in pveManager's towers manager. It then
 * hands them to one of the two General_TowerDisPatchArmyToAnthor coroutines, which work out a
 * soldier count and broadcast a single dispatch order. Many targets are fixed tower ids for a
 * given map, and routines called by string name must keep names that match those strings exactly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public partial class PVEAIController : MonoBehaviour {
    /// <summary>
    /// Percentage-based dispatch, used by every five-argument call in this class. After the delay
    /// it re-reads both towers, so the order reflects the state at fire time rather than at
    /// scheduling time. Missing towers, missing TowerEntity components or a Blue source end the
    /// coroutine silently.
    /// </summary>
    private IEnumerator General_TowerDisPatchArmyToAnthor(int fromTowerId, int toTowerId, float countPercent, bool isCurrentTotal, float delayTime)
    {
        // The wait comes first, so a tower captured during the delay is judged by its new faction.
        yield return new WaitForSeconds(delayTime);
        if (pveManager != null && pveManager.GetTowersManager() != null)
        {
            GameObject toTower = pveManager.GetTowersManager().GetTowerById(toTowerId);
            GameObject fromTower = pveManager.GetTowersManager().GetTowerById(fromTowerId);
            if (toTower != null && fromTower != null)
            {
                TowerEntity toTowerCtrl = toTower.GetComponent<TowerEntity>();
                TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
                // Blue sources are refused here, so even a routine that picks a Blue tower as
                // source never moves Blue soldiers.
                if (toTowerCtrl != null && fromTowerCtrl != null && fromTowerCtrl.towerInfo.faction != FWUIFactionColor.Blue)
                {
                    List<FWUIDispatchInfo> infoList = new List<FWUIDispatchInfo>();
                    FWUIDispatchInfo info = new FWUIDispatchInfo();
                    info.fromTowerId = fromTowerCtrl.towerInfo.id;
                    info.targetTowerId = toTowerCtrl.towerInfo.id;
                    if (isCurrentTotal)
                    {
                        // Share of the soldiers present now, truncated toward zero: 7 soldiers at
                        // 0.5 gives 3, and 1.0 sends them all.
                        info.dispatchCount = (int)(fromTowerCtrl.towerInfo.soldierCount * countPercent);
                    }
                    else
                    {
                        // Share of the tower's maximum instead, capped by what it holds while
                        // below the maximum.
                        int maxCount = pveManager.GetMaxSoldierCount(fromTowerCtrl.towerInfo);
                        // With max 50 and 0.5: holding 20 gives min(25, 20) = 20, and holding 60
                        // gives 25.
                        info.dispatchCount = fromTowerCtrl.towerInfo.soldierCount < maxCount ? (int)(maxCount * countPercent > fromTowerCtrl.towerInfo.soldierCount ? fromTowerCtrl.towerInfo.soldierCount : maxCount * countPercent) : (int)(maxCount * countPercent);
                    }
                    // The army id is tied to the target, and -1 means no army could be created, so
                    // nothing is sent.
                    info.armyId = fromTowerCtrl.CreateArmyId(info.targetTowerId);
                    if (info.armyId != -1)
                    {
                        info.armyFaction = fromTowerCtrl.towerInfo.faction;
                        infoList.Add(info);
                        // Each call broadcasts a one-element list with 0 and a null tower as the
                        // other arguments.
                        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, infoList, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fixed-count dispatch, chosen by the four-argument calls, whose third argument is an int and
    /// has no bool flag. It does the same lookups and Blue-source check as the percentage overload.
    /// </summary>
    private IEnumerator General_TowerDisPatchArmyToAnthor(int fromTowerId, int toTowerId, int count, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (pveManager != null && pveManager.GetTowersManager() != null)
        {
            GameObject toTower = pveManager.GetTowersManager().GetTowerById(toTowerId);
            GameObject fromTower = pveManager.GetTowersManager().GetTowerById(fromTowerId);
            if (toTower != null && fromTower != null)
            {
                TowerEntity toTowerCtrl = toTower.GetComponent<TowerEntity>();
                TowerEntity fromTowerCtrl = fromTower.GetComponent<TowerEntity>();
                if (toTowerCtrl != null && fromTowerCtrl != null && fromTowerCtrl.towerInfo.faction != FWUIFactionColor.Blue)
                {
                    List<FWUIDispatchInfo> infoList = new List<FWUIDispatchInfo>();
                    // When the source holds fewer than count, it dispatches the tower's initial
                    // soldier count from pveManager instead. For example, count 30 with only 12
                    // present sends the initial count, while 40 present sends 30.
                    FWUIDispatchInfo info = new FWUIDispatchInfo { fromTowerId = fromTowerCtrl.towerInfo.id, targetTowerId = toTowerCtrl.towerInfo.id, dispatchCount = fromTowerCtrl.towerInfo.soldierCount < count ? pveManager.GetTowerInitSoldierCount(fromTowerId) : count};
                    info.armyId = fromTowerCtrl.CreateArmyId(info.targetTowerId);
                    if (info.armyId != -1)
                    {
                        info.armyFaction = fromTowerCtrl.towerInfo.faction;
                        infoList.Add(info);
                        Messenger.Broadcast<int, List<FWUIDispatchInfo>, BasicTower>(FWEventType.TowerAction_Dispatch, 0, infoList, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// First attack fires 45 s after start, then every 45 s; upgrading starts at once.
    /// </summary>
    private void StartAIOfLevel5()
    {
        InvokeRepeating("Level_12_AIAttackRepeate", 45, 45);
        Invoke("Level_12AIAutoUpgrade", 0);
    }

    private void Level_12AIAutoUpgrade()
    {
        StartCoroutine(TowersAutoUpgrade(3, 0, null, null, 0, 4, 3.2f));
    }

    private void Level_12_AIAttackRepeate()
    {
        // b compared to a gives descending order, so index 0 is the Red tower with the most
        // soldiers.
        List<GameObject> fromTowerlist0 = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return b.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(a.GetComponent<TowerEntity>().towerInfo.soldierCount);
        }), new FWUIFactionColor[] { FWUIFactionColor.Red });

        // Blue targets sorted by most soldiers.
        List<GameObject> towerInCommon0 = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return b.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(a.GetComponent<TowerEntity>().towerInfo.soldierCount);
        }), new FWUIFactionColor[] { FWUIFactionColor.Blue });

        // Index 0 of the descending Blue list, the Blue tower with the most soldiers, is the
        // target.
        int toTowerId = -1;
        // With no Blue towers toTowerId stays -1, and the dispatch coroutine finds no tower for it
        // and sends nothing.
        if (towerInCommon0.Count > 0 && towerInCommon0.Count > 0)
        {
            toTowerId = towerInCommon0[0].GetComponent<TowerEntity>().towerInfo.id;
        }

        // The bound is min(count, 1), so only the strongest Red tower attacks, and none if Red has
        // no towers.
        for (int x = 0; x < (fromTowerlist0.Count < 1 ? fromTowerlist0.Count : 1); x++)
        {
            // Sends half of its current soldiers, truncated.
            StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowerlist0[x].GetComponent<TowerEntity>().towerInfo.id, toTowerId, 0.5f, true, 0));
        }
    }
    /// <summary>
    /// The three routines all start after 0.5 s and then repeat on their own periods of 13 s, 18 s
    /// and 1 s.
    /// </summary>
    private void StartAIOfLevel18()
    {
        StartCoroutine(TowersAutoUpgrade(0, 0, null, null, 0, 4, 1));
        InvokeRepeating("AI1ForLevel18", 0.5f, 13);
        InvokeRepeating("AI2ForLevel18", 0.5f, 18);
        InvokeRepeating("AI3ForLevel18", 0.5f, 1);
    }

    private void StartAIOfLevel8()
    {
        // Attacks every 13 s from 0.5 s while the upgrade coroutine runs alongside.
        InvokeRepeating("Level_14AIAttackRepeat", 0.5f, 13);
        StartCoroutine(TowersAutoUpgrade(7, 2, null, null, 0, 4, 1));
    }

    private void Level_14AIAttackRepeat()
    {
        List<GameObject> fromTowerlist = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return b.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(a.GetComponent<TowerEntity>().towerInfo.soldierCount);
        }), new FWUIFactionColor[] { FWUIFactionColor.Red });

        // a compared to b gives ascending order here, unlike the Red list.
        List<GameObject> towerInCommon = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return a.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(b.GetComponent<TowerEntity>().towerInfo.soldierCount);
        }), new FWUIFactionColor[] { FWUIFactionColor.Blue});

        // Towers 3 and 4 are retaken first whenever either is not Red. These lookups assume both
        // towers exist, since GetComponent is called on the result directly.
        if (pveManager.GetTowersManager().GetTowerById(3).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red || pveManager.GetTowersManager().GetTowerById(4).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red)
        {
            List<int> targetIds = new List<int>();
            if (pveManager.GetTowersManager().GetTowerById(3).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red)
            {
                targetIds.Add(3);
            }
            if (pveManager.GetTowersManager().GetTowerById(4).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red)
            {
                targetIds.Add(4);
            }
            // Up to the two strongest Red towers each send all their current soldiers (percentage
            // 1).
            for (int x = 0; x < (fromTowerlist.Count < 2 ? fromTowerlist.Count : 2); x++)
            {
                // The random index is drawn per attacker, so with both 3 and 4 non-Red the two
                // attackers may go to different towers.
                StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowerlist[x].GetComponent<TowerEntity>().towerInfo.id,
                    targetIds.Count > 0 ? targetIds[UnityEngine.Random.Range(0, targetIds.Count)] : -1 , 1, true, 0));
            }
        }
        else 
        {
            int toTowerId = -1;
            if (towerInCommon != null && towerInCommon.Count > 0)
            {
                // The Blue list's ascending order does not matter here, since any Blue tower can
                // be picked at random.
                toTowerId = towerInCommon[UnityEngine.Random.Range(0, towerInCommon.Count)].GetComponent<TowerEntity>().towerInfo.id;
            }

            if (fromTowerlist != null && fromTowerlist.Count > 0)
            {
                for (int x = 0; x < (fromTowerlist.Count < 2 ? fromTowerlist.Count : 2); x++)
                {
                    StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowerlist[x].GetComponent<TowerEntity>().towerInfo.id, toTowerId, 1, true, 0));
                }
            }
        }
    }

    /// <summary>
    /// AttackTower and TechnologyTower types go in the third TowersAutoUpgrade argument. The attack
    /// repeats every 13 s, and a separate supply loop runs in parallel.
    /// </summary>
    private void StartAIOfLevel14()
    {
        List<FWUITowerType> unUpgradeList = new List<FWUITowerType>();
        unUpgradeList.Add(FWUITowerType.AttackTower);
        unUpgradeList.Add(FWUITowerType.TechnologyTower);
        unUpgradeList = unUpgradeList;
        StartCoroutine(TowersAutoUpgrade(0, 0, unUpgradeList, null, 0, 4, 1.5f));
        InvokeRepeating("AI14newAttackReapt", 0.5f, 13);
        StartCoroutine(AI14newAutoSupply());
    }

    /// <summary>
    /// Loops until the coroutine is stopped or its MonoBehaviour is disabled or destroyed, acting
    /// every 10 s, with the first pass running immediately.
    /// </summary>
    IEnumerator AI14newAutoSupply()
    {
        while (true)
        {
            // An empty faction array is passed, and index 0 of the descending list is the tower
            // with the most soldiers.
            List<GameObject> fromTowerlist = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
            {
                return b.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(a.GetComponent<TowerEntity>().towerInfo.soldierCount);
            }), new FWUIFactionColor[] { });
            if (fromTowerlist != null && fromTowerlist.Count > 0)
            {
                // Nearby Red towers in ascending distance order, so index 0 is the closest.
                List<GameObject> nearTowers = General_GetTowerNearTowers(fromTowerlist[0], (float a, float b) =>
                {
                    return a.CompareTo(b);
                }, new FWUIFactionColor[] { FWUIFactionColor.Red });
                if (nearTowers.Count > 0 && nearTowers.Count > 0)
                {
                    // Half the top tower's soldiers go to the closest Red tower. If the top tower
                    // is Blue, the dispatch coroutine refuses it.
                    StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowerlist[0].GetComponent<TowerEntity>().towerInfo.id, nearTowers[0].GetComponent<TowerEntity>().towerInfo.id, 0.5f, true, 0));
                }
            }
            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// Picks one target by fixed priority, first towers 2 and 10, then tower 6, then the weakest
    /// tower. It then commits the two strongest Red towers with either all their soldiers or a
    /// fixed 10.
    /// </summary>
    private void AI14newAttackReapt()
    {
        int toId = -1;
        List<GameObject> fromTowers = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return b.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(a.GetComponent<TowerEntity>().towerInfo.soldierCount);
        }), new FWUIFactionColor[] { FWUIFactionColor.Red });

        if (pveManager.GetTowersManager().GetTowerById(2).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red || pveManager.GetTowersManager().GetTowerById(10).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red)
        {
            if (pveManager.GetTowersManager().GetTowerById(2).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red && pveManager.GetTowersManager().GetTowerById(10).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red)
            {
                // Integer Random.Range excludes the upper bound, so this yields 1 or 2, an even
                // choice between towers 2 and 10.
                int target = UnityEngine.Random.Range(1, 3);
                toId = (target == 1 ? 2 : 10);
            }
            else
            {
                // Exactly one of 2 and 10 is non-Red here, and that one is chosen.
                toId = pveManager.GetTowersManager().GetTowerById(2).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red ? 2 : 10;
            }

        }
        else if (pveManager.GetTowersManager().GetTowerById(6).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red)
        {
            toId = 6;
        }
        else
        {
            // Fallback when 2, 10 and 6 are all Red: ascending soldier order with an empty faction
            // array, so index 0 is the weakest listed tower.
            List<GameObject> towers = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
            {
                return a.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(b.GetComponent<TowerEntity>().towerInfo.soldierCount);
            }), new FWUIFactionColor[] {  });
            if (towers.Count > 0)
            {
                toId = towers[0].GetComponent<TowerEntity>().towerInfo.id;
            }
        }

        // The + 10 applies only in the non-null branch, because ?: binds looser than +. A target
        // with 25 soldiers gives toCount 35, and an id with no tower gives 0.
        int toCount = pveManager.GetTowersManager().GetTowerById(toId) == null ? 0 : pveManager.GetTowersManager().GetTowerById(toId).GetComponent<TowerEntity>().towerInfo.soldierCount + 10;

        if (fromTowers.Count > 1)
        {
            // If the strongest Red tower cannot beat target + 10 alone, it sends everything and
            // the second tower joins in. For example, 30 < 35 sends all 30.
            if (fromTowers[0].GetComponent<TowerEntity>().towerInfo.soldierCount < toCount)
            {
                StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowers[0].GetComponent<TowerEntity>().towerInfo.id, toId, 1, true, 0));
                if (fromTowers[1].GetComponent<TowerEntity>().towerInfo.soldierCount > 10)
                {
                    // The second tower sends a fixed 10 through the int overload when it has more
                    // than 10, otherwise it sends all it has.
                    StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowers[1].GetComponent<TowerEntity>().towerInfo.id, toId, 10, 0));
                }
                else
                {
                    StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowers[1].GetComponent<TowerEntity>().towerInfo.id, toId, 1, true, 0));
                }

            }
            else
            {
                // Strong enough alone, so only 10 soldiers are committed.
                StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowers[0].GetComponent<TowerEntity>().towerInfo.id, toId, 10, 0));
            }

        }
        else if (fromTowers.Count > 0)
        {
            // With a single Red tower the same threshold applies, and toCount 0 always takes the
            // 10-soldier branch.
            if (fromTowers[0].GetComponent<TowerEntity>().towerInfo.soldierCount >= toCount)
            {
                StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowers[0].GetComponent<TowerEntity>().towerInfo.id, toId, 10, 0));
            }
            else
            {
                StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowers[0].GetComponent<TowerEntity>().towerInfo.id, toId, 1, true, 0));
            }
        }
    }

    private void StartAIOfLevel11()
    {
        // Attack and supply share the 13 s period and the 0.5 s start, so they fire on the same
        // ticks.
        InvokeRepeating("Level_15AIAttackRepeat", 0.5f, 13);
        InvokeRepeating("Level_15AISupply", 0.5f, 13);
        StartCoroutine(TowersAutoUpgrade(7, 2, null, null, 0, 4, 1));
    }

    private void Level_15AIAttackRepeat()
    {
        // This list holds the Blue towers in ascending soldier order, the targets, while
        // towerInCommon below holds the Red attackers, strongest first.
        List<GameObject> fromTowerlist = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return a.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(b.GetComponent<TowerEntity>().towerInfo.soldierCount);
        }), new FWUIFactionColor[] { FWUIFactionColor.Blue });

        List<GameObject> towerInCommon = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return b.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(a.GetComponent<TowerEntity>().towerInfo.soldierCount);
        }), new FWUIFactionColor[] { FWUIFactionColor.Red });

        int toTowerId = -1;
        if (fromTowerlist.Count > 0)
        {
            // Random.Range(0, 1f) is a float, so about 60% of the time the weakest Blue tower is
            // chosen and otherwise the second weakest. With one Blue tower, both choices are index
            // 0.
            toTowerId = UnityEngine.Random.Range(0, 1f) > 0.4f ? fromTowerlist[0].GetComponent<TowerEntity>().towerInfo.id : fromTowerlist[fromTowerlist.Count > 1 ? 1 : 0].GetComponent<TowerEntity>().towerInfo.id;
        }

        if (towerInCommon.Count > 0)
        {
            // Up to the two strongest Red towers each send 70%; for example, 40 soldiers send 28.
            for (int x = 0; x < (towerInCommon.Count > 2 ? 2 : towerInCommon.Count); x++)
            {
                StartCoroutine(General_TowerDisPatchArmyToAnthor(towerInCommon[x].GetComponent<TowerEntity>().towerInfo.id, toTowerId, 0.7f, true, 0));
            }
        }
    }

    //为自己增援
    private void Level_15AISupply()
    {
        // Holds Red-to-Blue results under an ascending float comparison, and only index 0 is used
        // as the receiver.
        List<GameObject> fromTowerlist = General_GetNearestFromColorToColor(FWUIFactionColor.Red, (float a, float b) => {
            return a.CompareTo(b);
        },new FWUIFactionColor[] { FWUIFactionColor.Blue });

        // Only tower 1 supplies, and only while it is Red.
        if (fromTowerlist.Count > 0 && pveManager.GetTowersManager().GetTowerById(1).GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red)
        {
            StartCoroutine(General_TowerDisPatchArmyToAnthor(1, fromTowerlist[0].GetComponent<TowerEntity>().towerInfo.id, 0.5f, true, 0));
        }
    }

    private void StartAIOfLevel16()
    {
        // Invoke with delay 0 runs on a later frame rather than immediately inside this call.
        Invoke("Level_16UpgradeTower", 0);
        Invoke("Level_16AIRepeatAttack", 0);
        StartCoroutine(Level_16TowerSupply());
    }

    private void Level_16UpgradeTower()
    {
        StartCoroutine(TowersAutoUpgrade(0, 0, null , null, 0, 3, 1));
    }

    private void Level_16AIRepeatAttack()
    {
        // Left side at 10 s, 50 s, 90 s and so on, right side at 30 s, 70 s, 110 s, so the two
        // waves alternate 20 s apart.
        InvokeRepeating("Level_16LeftAIRepeatAttack", 10f, 40);
        InvokeRepeating("Level_16RightAIRepeatAttack", 30f, 40);
    }

    private void Level_16LeftAIRepeatAttack()
    {
        List<GameObject> towerInCommon = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return a.GetComponent<TowerEntity>().towerInfo.id.CompareTo(a.GetComponent<TowerEntity>().towerInfo.id);
        }), new FWUIFactionColor[] { FWUIFactionColor.Blue });
        // Attackers come only from this fixed left-side id set, filtered to those currently Red.
        List<GameObject> towerInCommonAll = new List<GameObject>(pveManager.GetTowersManager().GetTowersByIds(new int[] { 1, 2, 3, 4, 5, 6, 7, 10 }));
        List<GameObject> fromTowerlist = towerInCommonAll.Where(item => item.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red).ToList();
        // Up to three of them are picked by General_GetRandomCountTowersFromList.
        List<GameObject> randList = General_GetRandomCountTowersFromList(fromTowerlist, 3);

        int toTowerId = -1;
        // Towers 6 and 9 take priority while either is not Red.
        if (pveManager.GetTowersManager().GetTowerById(6).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red
            || pveManager.GetTowersManager().GetTowerById(9).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red)
        {

            // Tower 6 is chosen only if it is non-Red and not flagged Fighting, otherwise 9 is
            // chosen. So a non-Red 6 that is mid-fight sends the wave to 9 whatever 9's faction.
            toTowerId = (pveManager.GetTowersManager().GetTowerById(6).GetComponent<TowerEntity>().towerInfo.state & FWUITowerState.Fighting) == 0 && pveManager.GetTowersManager().GetTowerById(6).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red? 6 : 9;
        }
        else
        {
            // Two random Blue towers are kept only if not Fighting, then one is picked at random.
            // If both are fighting, the target is -1.
            List<GameObject> list = General_GetRandomCountTowersFromList(towerInCommon, 2).Where(item => (item.GetComponent<TowerEntity>().towerInfo.state & FWUITowerState.Fighting) == 0).ToList();
            toTowerId = list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)].GetComponent<TowerEntity>().towerInfo.id : -1;

        }

        foreach (GameObject item in randList)
        {
            // Every picked attacker sends half its soldiers to the same target.
            StartCoroutine(General_TowerDisPatchArmyToAnthor(item.GetComponent<TowerEntity>().towerInfo.id, toTowerId, 0.5f, true, 0));
        }
    }

    private void Level_16RightAIRepeatAttack()
    {
        List<GameObject> towerInCommon = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return a.GetComponent<TowerEntity>().towerInfo.id.CompareTo(a.GetComponent<TowerEntity>().towerInfo.id);
        }), new FWUIFactionColor[] { FWUIFactionColor.Blue });
        // The same logic as the left wave, but the attackers come from the right-side id set.
        List<GameObject> towerInCommonAll = new List<GameObject>(pveManager.GetTowersManager().GetTowersByIds(new int[] { 8, 9, 11, 12, 13, 14, 15, 16 }));
        List<GameObject> fromTowerlist = towerInCommonAll.Where(item => item.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red).ToList();
        List<GameObject> randList = General_GetRandomCountTowersFromList(fromTowerlist, 3);

        int toTowerId = -1;
        if (pveManager.GetTowersManager().GetTowerById(6).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red
            || pveManager.GetTowersManager().GetTowerById(9).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red)
        {

            toTowerId = (pveManager.GetTowersManager().GetTowerById(6).GetComponent<TowerEntity>().towerInfo.state & FWUITowerState.Fighting) == 0 && pveManager.GetTowersManager().GetTowerById(6).GetComponent<TowerEntity>().towerInfo.faction != FWUIFactionColor.Red ? 6 : 9;
        }
        else
        {
            List<GameObject> list = General_GetRandomCountTowersFromList(towerInCommon, 2).Where(item => (item.GetComponent<TowerEntity>().towerInfo.state & FWUITowerState.Fighting) == 0).ToList();
            toTowerId = list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)].GetComponent<TowerEntity>().towerInfo.id : -1;

        }

        foreach (GameObject item in randList)
        {
            StartCoroutine(General_TowerDisPatchArmyToAnthor(item.GetComponent<TowerEntity>().towerInfo.id, toTowerId, 0.5f, true, 0));
        }
    }

    /// <summary>
    /// Every second, each Red tower whose state has the Fighting flag set is reinforced. Up to two
    /// Red towers from its nearest-first list send half their soldiers, and this repeats for as
    /// long as the fight lasts.
    /// </summary>
    private IEnumerator Level_16TowerSupply()
    {
        while (true)
        {
            List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
            foreach (GameObject item in redTowers)
            {
                if ((item.GetComponent<TowerEntity>().towerInfo.state & FWUITowerState.Fighting) != 0)
                {
                    List<GameObject> nearTowers = General_GetTowerNearTowers(item, (float a, float b) =>
                    {
                        return a.CompareTo(b);
                    }, new FWUIFactionColor[] { FWUIFactionColor.Red });
                    for (int x = 0; x < (nearTowers.Count > 2 ? 2 : nearTowers.Count); x++)
                    {
                        StartCoroutine(General_TowerDisPatchArmyToAnthor(nearTowers[x].GetComponent<TowerEntity>().towerInfo.id, item.GetComponent<TowerEntity>().towerInfo.id, 0.5f, true, 0));
                    }
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Upgrade and the opening attacks start at once, the main attack starts at 20 s and repeats
    /// every 35 s, and tower 1's supply runs every 12 s from the start.
    /// </summary>
    private void StartAIOfLevel9()
    {
        Invoke("Level_17UpgradeTower", 0);
        Invoke("Level_17TowerSimpleAttack", 0);
        InvokeRepeating("Level_17TowerAttack", 20, 35);
        InvokeRepeating("Level_17Tower1Supply", 0, 12);
    }

    private void Level_17UpgradeTower()
    {
        StartCoroutine(TowersAutoUpgrade(0, 0, null, null, 0, 4, 1));
    }

    private void Level_17TowerSimpleAttack()
    {
        // Fixed opening: tower 1 sends 30 to tower 5 after 5 s, and tower 9 sends 30 to tower 8
        // after 10 s. Either order is skipped if its source is Blue by then.
        StartCoroutine(General_TowerDisPatchArmyToAnthor(1, 5, 30, 5));
        StartCoroutine(General_TowerDisPatchArmyToAnthor(9, 8, 30, 10));
    }

    private void Level_17TowerAttack()
    {
        List<GameObject> fromTowerlist = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
        {
            return b.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(a.GetComponent<TowerEntity>().towerInfo.soldierCount);
        }), new FWUIFactionColor[] { FWUIFactionColor.Red });

        int toTowerId = -1;
        // The Blue towers are copied into a new list so the Sort below reorders this copy only.
        List<GameObject> sortedBlueTowers = new List<GameObject>(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Blue));
        {
            //Tower计算距离用
            List<GameObject> fromTowers = new List<GameObject>();
            fromTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless));
            fromTowers.AddRange(pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red));

            // Ranks Blue towers by soldiers plus 0.02 times their mean distance to all Colourless
            // and Red towers, lowest first. For example, 10 soldiers at a mean of 200 scores 14,
            // while 12 soldiers at a mean of 50 scores 13 and is chosen.
            sortedBlueTowers.Sort((GameObject tower1, GameObject tower2) =>
            {
                TowerEntity tower1Ctrl = tower1.GetComponent<TowerEntity>();
                TowerEntity tower2Ctrl = tower2.GetComponent<TowerEntity>();

                float distanceTotal1 = 0;
                float distanceTotal2 = 0;
                fromTowers.ForEach(tower =>
                {
                    distanceTotal1 += (tower.transform.position - tower1.transform.position).magnitude;
                    distanceTotal2 += (tower.transform.position - tower2.transform.position).magnitude;

                });
                float finalValue1 = tower1Ctrl.towerInfo.soldierCount + ((distanceTotal1 / fromTowers.Count) * 0.02f);
                float finalValue2 = tower2Ctrl.towerInfo.soldierCount + ((distanceTotal2 / fromTowers.Count) * 0.02f);

                return finalValue1.CompareTo(finalValue2);
            });
        }

        if (sortedBlueTowers.Count > 0)
        {
            toTowerId = sortedBlueTowers[0].GetComponent<TowerEntity>().towerInfo.id;
        }


        // Integer Random.Range gives 2 or 3 attackers.
        int count = UnityEngine.Random.Range(2, 4);
        for (int x = 0; x < (fromTowerlist.Count > count ? count : fromTowerlist.Count); x++)
        {
            // Each of the strongest Red towers sends 75% of its current soldiers to the
            // lowest-scoring Blue tower.
            StartCoroutine(General_TowerDisPatchArmyToAnthor(fromTowerlist[x].GetComponent<TowerEntity>().towerInfo.id, toTowerId, 0.75f, true, 0));
        }
    }

    //自动增援
    private IEnumerator Level_17TowerSupply()
    {
        while (true)
        {
            List<GameObject> redTowers = pveManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
            foreach (GameObject item in redTowers)
            {
                if ((item.GetComponent<TowerEntity>().towerInfo.state & FWUITowerState.Fighting) != 0)
                {
                    List<GameObject> nearTowers = General_GetTowerNearTowers(item, (float a, float b) =>
                    {
                        return a.CompareTo(b);
                    }, new FWUIFactionColor[] { FWUIFactionColor.Red });
                    for (int x = 0; x < (nearTowers.Count > 2 ? 2 : nearTowers.Count); x++)
                    {
                        StartCoroutine(General_TowerDisPatchArmyToAnthor(nearTowers[x].GetComponent<TowerEntity>().towerInfo.id, item.GetComponent<TowerEntity>().towerInfo.id, 0.75f, true, 0));
                    }
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    //自动增援
    private void Level_17Tower1Supply()
    {
        GameObject tower1 = pveManager.GetTowersManager().GetTowerById(1);
        if (tower1.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red)
        {
            List<GameObject> redTowers = General_GetSortedTowers(new Comparison<GameObject>((GameObject a, GameObject b) =>
            {
                return a.GetComponent<TowerEntity>().towerInfo.soldierCount.CompareTo(b.GetComponent<TowerEntity>().towerInfo.soldierCount);
            }), new FWUIFactionColor[] { FWUIFactionColor.Red });
            if (redTowers.Count > 0)
            {
                StartCoroutine(General_TowerDisPatchArmyToAnthor(1, redTowers[0].GetComponent<TowerEntity>().towerInfo.id, 0.75f, true, 0));
            }
        }
    }

    /// <summary>
    /// Starts the upgrade coroutine with the same arguments that levels 8 and 11 use.
    /// </summary>
    private void Level_18TowerAutoUpgrade()
    {
        StartCoroutine(TowersAutoUpgrade(7, 2, null, null, 0, 4, 1));
    }
}
