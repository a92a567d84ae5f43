/*
 * Drives a computer opponent in a tower-capture match by periodically broadcasting upgrade and
 * troop-dispatch requests through Messenger, never changing towers directly. StartAI picks one
 * upgrade method and one dispatch method by difficulty level, stores their names and schedules
 * them with InvokeRepeating; StopAI cancels those same stored names. Each scheduled method reads
 * the board through the PVPManager's towers manager, ranks towers with inline comparators,
 * SortTowerList or CalcAttackValue, then emits UserAction_Upgrade, UserAction_Dispatch or
 * UserAction_DispatchInfo events. The manager's dispatchPercent is shared state that StartAI and
 * several dispatch paths overwrite just before broadcasting. StartPetSkill separately schedules
 * one delayed pet-skill request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PVPAIController : MonoBehaviour 
{
    #region 属性
    /// <summary>
    /// Must be assigned before StartAI, which writes dispatchPercent on it without a null check.
    /// The scheduled upgrade and dispatch methods instead return early while it is null, so an
    /// unassigned manager leaves them doing nothing on every tick.
    /// </summary>
    public PVPManager _pvpManager;
    #endregion

    #region New  Function
    /// <summary>
    /// Difficulty passed to StartAI. It selects which pair of _First, _Simple, _Normal or _Smart
    /// methods runs, their repeat intervals, the initial dispatchPercent and the delay
    /// StartPetSkill uses.
    /// </summary>
    public enum AI_LEVEL
    {
        AL_First = 0,
        AL_Simple = 1,       //AI级别1,很弱的AI
        AL_Normal = 2,       //normal
        AL_Smart = 3         //智能中AI
    };
    /// <summary>
    /// Last level given to StartAI. StartPetSkill reads it for its delay, so calling StartPetSkill
    /// before StartAI uses this default, AL_Simple, which means a 15 second delay.
    /// </summary>
    public AI_LEVEL AI_Level = AI_LEVEL.AL_Simple;
    /// <summary>
    /// Method names handed to InvokeRepeating and later to CancelInvoke in StopAI. Unity resolves
    /// these strings by name at call time, so renaming any AutoUpgradeTower_ or AutoDispatch_
    /// method without updating the strings here stops that method from being scheduled.
    /// </summary>
    private string _strUpgradeFunctionName = string.Empty;
    private string _strDispatchFunctionName = string.Empty;

    void Start()
    {
    }

    /// <summary>
    /// Calling this twice without StopAI in between adds a second repeating schedule instead of
    /// replacing the first. If the level changed, the first pair's names are overwritten here, so
    /// StopAI can no longer cancel the older schedule; call StopAI before restarting.
    /// </summary>
    public void StartAI(AI_LEVEL level)
    {
        AI_Level = level;
        // Intervals in seconds, upgrade then dispatch: First 4 and 7, Simple 4 and 15, Normal 3
        // and 10, Smart 2 and 3. A lower value means the AI decides more often.
        float upgradeInteve = 0f;
        float dispatchInteve = 0f;
        switch (AI_Level)
        {
            case AI_LEVEL.AL_First:
                {
                    _strUpgradeFunctionName = "AutoUpgradeTower_First";
                    _strDispatchFunctionName = "AutoDispatch_First";
                    upgradeInteve = 4f;
                    dispatchInteve = 7f;
                    // Starting share each sender contributes: L2 for First and Simple, L3 for
                    // Normal and Smart. Later dispatch paths overwrite it, so this is only the
                    // value in force until one of them runs.
                    _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L2;
                }
                break;
            case AI_LEVEL.AL_Simple:
                {
                    _strUpgradeFunctionName = "AutoUpgradeTower_Simple";
                    _strDispatchFunctionName = "AutoDispatch_Simple";
                    upgradeInteve = 4f;
                    dispatchInteve = 15f;
                    _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L2;
                }
                break;
            case AI_LEVEL.AL_Normal:
                {
                    _strUpgradeFunctionName = "AutoUpgradeTower_Normal";
                    _strDispatchFunctionName = "AutoDispatch_Normal";
                    upgradeInteve = 3f;
                    dispatchInteve = 10f;
                    _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L3;
                }
                break;
            case AI_LEVEL.AL_Smart:
                {
                    _strUpgradeFunctionName = "AutoUpgradeTower_Smart";
                    _strDispatchFunctionName = "AutoDispatch_Smart";
                    upgradeInteve = 2f;
                    dispatchInteve = 3f;
                    _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L3;
                }
                break;
        }
        // The first upgrade pass fires 5 seconds after StartAI and the first dispatch pass 15
        // seconds after. Each then repeats at the interval chosen above until StopAI.
        InvokeRepeating(_strUpgradeFunctionName, 5f, upgradeInteve);
        InvokeRepeating(_strDispatchFunctionName, 15f, dispatchInteve);
    }

    /// <summary>
    /// Schedules a single delayed ReleasePetSkill call. The IsInvoking guard means repeated calls
    /// while one is pending neither stack nor reset the timer. The delay is 15 seconds for First
    /// and Simple, 10 for Normal and 5 for Smart. The call does not repeat, so every further
    /// release needs another call after the previous one has fired.
    /// </summary>
    public void StartPetSkill()
    {
        if (IsInvoking("ReleasePetSkill"))
            return;
        switch (AI_Level)
        {
            case AI_LEVEL.AL_First:
                {
                    Invoke("ReleasePetSkill", 15f);
                }
                break;
            case AI_LEVEL.AL_Simple:
                {
                    Invoke("ReleasePetSkill", 15f);
                }
                break;
            case AI_LEVEL.AL_Normal:
                {
                    Invoke("ReleasePetSkill", 10f);
                }
                break;
            case AI_LEVEL.AL_Smart:
                {
                    Invoke("ReleasePetSkill", 5f);
                }
                break;
        }
    }

    /// <summary>
    /// Only posts PetAction_RequestReleaseSkill; whether a skill actually fires is decided by the
    /// listeners of that event.
    /// </summary>
    void ReleasePetSkill()
    {
        Messenger.Broadcast(FWEventType.PetAction_RequestReleaseSkill);
    }

    //升级规则
    public virtual void AutoUpgradeTower_First()
    {
        if (_pvpManager == null)
            return;
        // Each tick requests an upgrade for every owned production tower regardless of its level
        // or garrison, and towers of other types are never upgraded at this level. Whether an
        // upgrade actually happens is decided by the UserAction_Upgrade listeners.
        List<GameObject> listMyTowers = _pvpManager.GetTowersManager().GetTowersforFaction(_pvpManager.GetFaction());
        if (listMyTowers != null && listMyTowers.Count > 0)
        {
            int nCount = 0;
            foreach (GameObject go in listMyTowers)
            {
                FWTower_Dynamic towerData = go.GetComponent<TowerEntity>().towerInfo;
                if (towerData.type == FWUITowerType.ProducationTower)
                {
                    Messenger.Broadcast<GameObject>(FWEventType.UserAction_Upgrade, go);
                }
            }
        }
    }

    //派兵规则
    public virtual void AutoDispatch_First()
    {
        // Tries a fixed sequence of rules and stops at the first one that produces any orders. It
        // first helps an own tower that is fighting, then follows a scripted expansion through
        // towers 12, 8, 4, 9, 7, 3 and 11, then attacks Red towers. Every rule after the first
        // reads towers by fixed id, so it assumes the map contains those ids. All orders of one
        // tick go out together in a single UserAction_DispatchInfo broadcast at the end.
        if (_pvpManager == null)
            return;
        List<GameObject> listToDispatchTowers = new List<GameObject>();
        List<GameObject> listTowers = new List<GameObject>();
        List<FWUIDispatchInfo> listDispatchInfo = new List<FWUIDispatchInfo>();
        int dispatchToTowerId = 0;
        int DISPATCH_WAY = 1;
        FWUIFactionColor selfFaction = _pvpManager.GetTowersManager().GetFaction();
        List<GameObject> listSelfTowers = _pvpManager.GetTowersManager().GetTowersforFaction(selfFaction);
        if (listSelfTowers.Count > 0)
        {
            // Rule 1: the first fighting tower in the faction list becomes the target, so the
            // order GetTowersforFaction returns decides which of several fighting towers gets
            // help.
            List<GameObject> listHasFightTowers = listSelfTowers.Where(tower => tower.GetComponent<TowerEntity>().towerInfo.IsFighting()).ToList();
            if (listHasFightTowers.Count > 0)
            {
                dispatchToTowerId = listHasFightTowers[0].GetComponent<TowerEntity>().towerInfo.id;
                // SortTowerList sorts listSelfTowers in place from nearest to farthest, so reading
                // from the end picks the farthest own towers as senders.
                listTowers = SortTowerList(TowerSortType.Distance, listSelfTowers, listHasFightTowers[0].transform.localPosition);
                listToDispatchTowers.Clear();
                // At most two senders. A faction with a single tower sends from that tower only.
                int towerCount = listTowers.Count >= 2 ? 2 : listTowers.Count;
                for (int i=1; i <= towerCount; i++)
                {
                    listToDispatchTowers.Add(listTowers[listTowers.Count - i]);
                }
                FWUIDispatchInfo dis;
                foreach (GameObject go in listToDispatchTowers)
                {
                    TowerEntity tower = go.GetComponent<TowerEntity>();
                    dis = new FWUIDispatchInfo();
                    dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                    dis.armyFaction = selfFaction;
                    dis.fromTowerId = tower.towerInfo.id;
                    dis.targetTowerId = dispatchToTowerId;
                    // Each sender contributes soldierCount times DISPATCH_PERCENT_L2, truncated
                    // toward zero by the int cast.
                    dis.dispatchCount = (int)(tower.towerInfo.soldierCount * WarManager.DISPATCH_PERCENT_L2);
                    listDispatchInfo.Add(dis);
                }
            }
        }
        // Each empty if-branch in this chain means an earlier rule already produced orders. The
        // later rules are then skipped, and control falls through to the final broadcast.
        if (listDispatchInfo != null && listDispatchInfo.Count > 0)
        {
        }
        else
        {
            //增加2级中立兵营的进攻 
            if (_pvpManager.GetTowersManager().GetTowerById(12).GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Colourless
                && _pvpManager.GetTowersManager().GetTowerById(13).GetComponent<TowerEntity>().towerInfo.faction == selfFaction
                && _pvpManager.GetTowersManager().GetTowerById(13).GetComponent<TowerEntity>().towerInfo.soldierCount > 60)
            {
                // Rule 2 runs when tower 12 is Colourless and tower 13 is own with more than 60
                // soldiers. A fixed 15 soldiers leave 13 for 12, independent of dispatchPercent.
                DISPATCH_WAY = 1;
                dispatchToTowerId = 12;
                FWUIDispatchInfo dis = new FWUIDispatchInfo();
                dis.armyId = _pvpManager.GetTowersManager().GetTowerById(13).GetComponent<TowerEntity>().CreateArmyId(dispatchToTowerId);
                dis.armyFaction = selfFaction;
                dis.fromTowerId = 13;
                dis.targetTowerId = dispatchToTowerId;
                dis.dispatchCount = 15;
                listDispatchInfo.Add(dis);
            }

            if (listDispatchInfo != null && listDispatchInfo.Count > 0)
            {
            }
            else
            {
                // Rule 3 needs towers 12 and 13 owned, tower 13 above 50 soldiers and tower 8
                // Colourless. A fixed 30 soldiers then go from 13 to 8. Example: 13 holding 55
                // qualifies, while 50 does not.
                if (_pvpManager.GetTowersManager().GetTowerById(12).GetComponent<TowerEntity>().towerInfo.faction == selfFaction
                    && _pvpManager.GetTowersManager().GetTowerById(13).GetComponent<TowerEntity>().towerInfo.faction == selfFaction
                    && _pvpManager.GetTowersManager().GetTowerById(13).GetComponent<TowerEntity>().towerInfo.soldierCount > 50
                    && _pvpManager.GetTowersManager().GetTowerById(8).GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Colourless)
                {
                    DISPATCH_WAY = 2;
                    dispatchToTowerId = 8;
                    FWUIDispatchInfo dis = new FWUIDispatchInfo();
                    dis.armyId = _pvpManager.GetTowersManager().GetTowerById(13).GetComponent<TowerEntity>().CreateArmyId(dispatchToTowerId);
                    dis.armyFaction = selfFaction;
                    dis.fromTowerId = 13;
                    dis.targetTowerId = dispatchToTowerId;
                    dis.dispatchCount = 30;
                    listDispatchInfo.Add(dis);
                }
                if (listDispatchInfo != null && listDispatchInfo.Count > 0)
                {
                }
                else
                {
                    int[] towerIds;
                    int totalSoldierCount;
                    towerIds = new int[] { 8, 13 };
                    // totalSoldierCount is the combined garrison of towers 8 and 13. It is reused
                    // by rule 5 below, which compares the same sum against 60.
                    listTowers = _pvpManager.GetTowersManager().GetTowersByIds(towerIds);
                    totalSoldierCount = listTowers.Sum(tower => tower.GetComponent<TowerEntity>().towerInfo.soldierCount);
                    // Rule 4 needs towers 8, 12 and 13 owned, tower 4 Colourless and at least 90
                    // soldiers across 8 and 13, for example 50 plus 40. Each of 8 and 13 then
                    // sends its DISPATCH_PERCENT_L3 share to 4.
                    if (_pvpManager.GetTowersManager().GetTowerById(8).GetComponent<TowerEntity>().towerInfo.faction == selfFaction
                        && _pvpManager.GetTowersManager().GetTowerById(12).GetComponent<TowerEntity>().towerInfo.faction == selfFaction
                        && _pvpManager.GetTowersManager().GetTowerById(13).GetComponent<TowerEntity>().towerInfo.faction == selfFaction
                        && _pvpManager.GetTowersManager().GetTowerById(4).GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Colourless
                        && (totalSoldierCount >= 90))
                    {
                        DISPATCH_WAY = 3;
                        dispatchToTowerId = 4;
                        foreach(GameObject go in listTowers)
                        {
                            TowerEntity tower = go.GetComponent<TowerEntity>();
                            FWUIDispatchInfo dis = new FWUIDispatchInfo();
                            dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                            dis.armyFaction = selfFaction;
                            dis.fromTowerId = tower.towerInfo.id;
                            dis.targetTowerId = dispatchToTowerId;
                            dis.dispatchCount = (int)(tower.towerInfo.soldierCount * WarManager.DISPATCH_PERCENT_L3);
                            listDispatchInfo.Add(dis);
                        }
                    }
                    if (listDispatchInfo != null && listDispatchInfo.Count > 0)
                    {
                    }
                    else
                    {
                        //如果兵力足够，打下9号中立兵营
                        towerIds = new int[] { 4, 8, 12, 13 };
                        List<GameObject> listSecondTowers = _pvpManager.GetTowersManager().GetTowersByIds(towerIds);
                        List<GameObject> listMyTowers = listSecondTowers.Where(tower => tower.GetComponent<TowerEntity>().towerInfo.faction == selfFaction).ToList();
                        // Rule 5 requires towers 4, 8, 12 and 13 all owned, at least 60 soldiers
                        // across 8 and 13, and tower 9 Colourless. The filtered list equals the
                        // fetched list only when every fetched tower is own. The senders are still
                        // listTowers from rule 4, that is towers 8 and 13.
                        if (listMyTowers.Count == listSecondTowers.Count && totalSoldierCount >= 60
                            && _pvpManager.GetTowersManager().GetTowerById(9).GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Colourless)
                        {
                            DISPATCH_WAY = 4;
                            dispatchToTowerId = 9;
                            foreach (GameObject go in listTowers)
                            {
                                TowerEntity tower = go.GetComponent<TowerEntity>();
                                FWUIDispatchInfo dis = new FWUIDispatchInfo();
                                dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                                dis.armyFaction = selfFaction;
                                dis.fromTowerId = tower.towerInfo.id;
                                dis.targetTowerId = dispatchToTowerId;
                                dis.dispatchCount = (int)(tower.towerInfo.soldierCount * WarManager.DISPATCH_PERCENT_L3);
                                listDispatchInfo.Add(dis);
                            }
                        }
                        if (listDispatchInfo != null && listDispatchInfo.Count > 0)
                        {
                        }
                        else
                        {
                            //如果兵力足够，去打孤岛中立城7
                            towerIds = new int[] { 8, 12, 13 };
                            // From here the sum covers towers 8, 12 and 13. It replaces the
                            // two-tower sum used by rules 4 and 5.
                            listTowers = _pvpManager.GetTowersManager().GetTowersByIds(towerIds);
                            totalSoldierCount = listTowers.Sum(tower => tower.GetComponent<TowerEntity>().towerInfo.soldierCount);
                            towerIds = new int[] { 4, 8, 9, 12, 13 };
                            List<GameObject> listThirdTowers = _pvpManager.GetTowersManager().GetTowersByIds(towerIds);
                            listMyTowers = listThirdTowers.Where(tower => tower.GetComponent<TowerEntity>().towerInfo.faction == selfFaction).ToList();
                            // Rule 6 needs all of towers 4, 8, 9, 12 and 13 owned, at least 90
                            // soldiers across 8, 12 and 13, and tower 7 Colourless. Each of those
                            // three towers then sends its L3 share to 7.
                            if (listMyTowers.Count == listThirdTowers.Count && totalSoldierCount >= 90
                                && _pvpManager.GetTowersManager().GetTowerById(7).GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Colourless)
                            {
                                DISPATCH_WAY = 5;
                                dispatchToTowerId = 7;
                                foreach (GameObject go in listTowers)
                                {
                                    TowerEntity tower = go.GetComponent<TowerEntity>();
                                    FWUIDispatchInfo dis = new FWUIDispatchInfo();
                                    dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                                    dis.armyFaction = selfFaction;
                                    dis.fromTowerId = tower.towerInfo.id;
                                    dis.targetTowerId = dispatchToTowerId;
                                    dis.dispatchCount = (int)(tower.towerInfo.soldierCount * WarManager.DISPATCH_PERCENT_L3);
                                    listDispatchInfo.Add(dis);
                                }
                            }
                            if (listDispatchInfo != null && listDispatchInfo.Count > 0)
                            {
                            }
                            else
                            {
                                // Rule 7 applies only while towers 4, 8, 9, 12 and 13 are all own.
                                // If any of towers 7, 3 and 11 belongs to Red, the Red one with
                                // the fewest soldiers is targeted, and the two strongest of the
                                // five own towers send their L3 share.
                                if (listMyTowers.Count == listThirdTowers.Count)
                                {
                                    List<GameObject> neutralTowers = _pvpManager.GetTowersManager().GetTowersByIds(new int[] { 7, 3, 11 });
                                    // Only Red ownership counts here. A tower among 7, 3 and 11
                                    // held by any other non-own faction is neither attacked by
                                    // this branch nor picked by the Colourless branch below.
                                    List<GameObject> hasFireTowers = neutralTowers.Where(tower => tower.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red).ToList();
                                    if (hasFireTowers.Count > 0)
                                    {
                                        List<GameObject> listSorted2 = SortTowerList(TowerSortType.SoldierCount, hasFireTowers, Vector3.zero);                              
                                        dispatchToTowerId = listSorted2[0].GetComponent<TowerEntity>().towerInfo.id;
                                        // Sorting listThirdTowers ascending and reading from the
                                        // end gives the strongest two. listTowers is cleared and
                                        // reused as the sender list.
                                        listSorted2 = SortTowerList(TowerSortType.SoldierCount, listThirdTowers, Vector3.zero);
                                        listTowers.Clear();
                                        int towerCount2 = listSorted2.Count >= 2 ? 2 : listSorted2.Count;
                                        for (int i = 1; i <= towerCount2; i++)
                                        {
                                            listTowers.Add(listSorted2[listSorted2.Count - i]);
                                        }
                                        foreach (GameObject go in listTowers)
                                        {
                                            TowerEntity tower = go.GetComponent<TowerEntity>();
                                            FWUIDispatchInfo dis = new FWUIDispatchInfo();
                                            dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                                            dis.armyFaction = selfFaction;
                                            dis.fromTowerId = tower.towerInfo.id;
                                            dis.targetTowerId = dispatchToTowerId;
                                            dis.dispatchCount = (int)(tower.towerInfo.soldierCount * WarManager.DISPATCH_PERCENT_L3);
                                            listDispatchInfo.Add(dis);
                                        }
                                        DISPATCH_WAY = 9;
                                    }
                                    else
                                    {           
                                        // Otherwise the first Colourless tower among 7, 3 and 11,
                                        // in the order GetTowersByIds returns them, becomes the
                                        // target. If none is Colourless, dispatchToTowerId is
                                        // still 0 here, because every earlier assignment happened
                                        // inside a rule that also added orders, so neither attack
                                        // below fires.
                                        List<GameObject> neutralTowers2 = neutralTowers.Where(tower => tower.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Colourless).ToList();
                                        if (neutralTowers2.Count > 0)
                                        {
                                            dispatchToTowerId = neutralTowers2[0].GetComponent<TowerEntity>().towerInfo.id;
                                        }
                                        //如果中立城是7和11，而且兵很多，就去打
                                        if (dispatchToTowerId == 7 || dispatchToTowerId == 11)
                                        {
                                            // For target 7 or 11, the senders are towers 8, 12 and
                                            // 13 from rule 6, and each sends its whole
                                            // soldierCount. This happens only when their combined
                                            // garrison exceeds 120; for example, 50 plus 40 plus
                                            // 35 gives 125, which qualifies.
                                            if (totalSoldierCount > 120)
                                            {
                                                foreach (GameObject go in listTowers)
                                                {
                                                    TowerEntity tower = go.GetComponent<TowerEntity>();
                                                    FWUIDispatchInfo dis = new FWUIDispatchInfo();
                                                    dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                                                    dis.armyFaction = selfFaction;
                                                    dis.fromTowerId = tower.towerInfo.id;
                                                    dis.targetTowerId = dispatchToTowerId;
                                                    dis.dispatchCount = tower.towerInfo.soldierCount;
                                                    listDispatchInfo.Add(dis);
                                                }
                                            }
                                        }
                                        if (dispatchToTowerId == 3)
                                        {
                                            // Target 3 uses a different sender group, towers 4, 8
                                            // and 13, and recomputes the sum over them. Again
                                            // every soldier goes, and the sum must exceed 120.
                                            listTowers = _pvpManager.GetTowersManager().GetTowersByIds(new int[] { 4, 8, 13 });
                                            totalSoldierCount = listTowers.Sum(tower => tower.GetComponent<TowerEntity>().towerInfo.soldierCount);
                                            if (totalSoldierCount > 120)
                                            {
                                                foreach (GameObject go in listTowers)
                                                {
                                                    TowerEntity tower = go.GetComponent<TowerEntity>();
                                                    FWUIDispatchInfo dis = new FWUIDispatchInfo();
                                                    dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                                                    dis.armyFaction = selfFaction;
                                                    dis.fromTowerId = tower.towerInfo.id;
                                                    dis.targetTowerId = dispatchToTowerId;
                                                    dis.dispatchCount = tower.towerInfo.soldierCount;
                                                    listDispatchInfo.Add(dis);
                                                }
                                            }
                                        }
                                        DISPATCH_WAY = 6;
                                    }
                                }
                                if (listDispatchInfo != null && listDispatchInfo.Count > 0)
                                {
                                }
                                else
                                {
                                    // Rule 8 runs once towers 3, 4, 7, 8, 11, 12 and 13 are all
                                    // own and Red still holds any tower. The weakest Red tower is
                                    // attacked by the two strongest of those seven, and each of
                                    // them sends every soldier.
                                    List<GameObject> listEnemyTowers = _pvpManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Red);
                                    towerIds = new int[] { 3, 4, 7, 8, 11, 12, 13 };
                                    listTowers = _pvpManager.GetTowersManager().GetTowersByIds(towerIds);
                                    listMyTowers = listTowers.Where(tower => tower.GetComponent<TowerEntity>().towerInfo.faction == selfFaction).ToList();
                                    if (listMyTowers.Count == listTowers.Count && listEnemyTowers.Count > 0)
                                    {
                                        DISPATCH_WAY = 12;
                                        List<GameObject> listSorted3 = SortTowerList(TowerSortType.SoldierCount, listEnemyTowers, Vector3.zero);
                                        dispatchToTowerId = listSorted3[0].GetComponent<TowerEntity>().towerInfo.id;
                                        listSorted3 = SortTowerList(TowerSortType.SoldierCount, listTowers, Vector3.zero);
                                        listToDispatchTowers.Clear();
                                        int towerCount3 = listSorted3.Count >= 2 ? 2 : listSorted3.Count;
                                        for (int i = 1; i <= towerCount3; i++)
                                        {
                                            listToDispatchTowers.Add(listSorted3[listSorted3.Count - i]);
                                        }

                                        foreach (GameObject go in listToDispatchTowers)
                                        {
                                            TowerEntity tower = go.GetComponent<TowerEntity>();
                                            FWUIDispatchInfo dis = new FWUIDispatchInfo();
                                            dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                                            dis.armyFaction = selfFaction;
                                            dis.fromTowerId = tower.towerInfo.id;
                                            dis.targetTowerId = dispatchToTowerId;
                                            dis.dispatchCount = tower.towerInfo.soldierCount;
                                            listDispatchInfo.Add(dis);
                                        }
                                    }
                                    if (listDispatchInfo != null && listDispatchInfo.Count > 0)
                                    {
                                    }
                                    else
                                    {
                                        // Rule 9 is the last resort. If any of towers 4, 8, 9, 12
                                        // or 13 is Red, the weakest such tower is the target and
                                        // every own tower sends its L3 share.
                                        towerIds = new int[] { 4, 8, 9, 12, 13 };
                                        listTowers = _pvpManager.GetTowersManager().GetTowersByIds(towerIds);
                                        List<GameObject> listRedTowers = listTowers.Where(tower => tower.GetComponent<TowerEntity>().towerInfo.faction == FWUIFactionColor.Red).ToList();
                                        if (listRedTowers.Count > 0)
                                        {
                                            DISPATCH_WAY = 13;
                                            List<GameObject> listSorted = SortTowerList(TowerSortType.SoldierCount, listRedTowers, Vector3.zero);
                                            dispatchToTowerId = listSorted[0].GetComponent<TowerEntity>().towerInfo.id;
                                            // The AttackValue sort only orders the entries in the
                                            // orders list, from the lowest to the highest
                                            // distance-plus-soldiers score relative to the target.
                                            // It excludes no tower.
                                            listSorted = SortTowerList(TowerSortType.AttackValue, _pvpManager.GetTowersManager().GetTowersforFaction(selfFaction), listSorted[0].transform.localPosition);
                                            foreach (GameObject go in listSorted)
                                            {
                                                TowerEntity tower = go.GetComponent<TowerEntity>();
                                                FWUIDispatchInfo dis = new FWUIDispatchInfo();
                                                dis.armyId = tower.CreateArmyId(dispatchToTowerId);
                                                dis.armyFaction = selfFaction;
                                                dis.fromTowerId = tower.towerInfo.id;
                                                dis.targetTowerId = dispatchToTowerId;
                                                dis.dispatchCount = (int)(tower.towerInfo.soldierCount * WarManager.DISPATCH_PERCENT_L3);
                                                listDispatchInfo.Add(dis);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Orders from whichever rule matched are sent once, as a list. A tick where no rule
        // matched sends nothing.
        if (listDispatchInfo != null && listDispatchInfo.Count > 0)
        {
            Messenger.Broadcast<List<FWUIDispatchInfo>>(FWEventType.UserAction_DispatchInfo, listDispatchInfo);
        }
    }

    //排序塔(从小到大)
    private List<GameObject> SortTowerList(TowerSortType sortType, List<GameObject> listTowers, Vector3 myCenterPos)
    {
        // Sorts the given list in place and returns that same list, ascending by the chosen key,
        // so callers see their own list reordered. A null or empty list is returned as is.
        // myCenterPos is read only by the Distance and AttackValue keys, so SoldierCount callers
        // pass Vector3.zero. List.Sort is not stable, so towers with equal keys may come back in
        // any order.
        if (listTowers != null && listTowers.Count > 0)
        {
            //按兵力排序（从最少到最多）
            if (sortType == TowerSortType.SoldierCount)
            {
                listTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                {
                    TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                    TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                    FWTower_Dynamic data1 = tower1Data.towerInfo;
                    FWTower_Dynamic data2 = tower2Data.towerInfo;
                    return data1.soldierCount.CompareTo(data2.soldierCount);
                });
            }

            //按距离排序（从最近到最远）
            if (sortType == TowerSortType.Distance)
            {
                // Distance is measured from each tower's world position to myCenterPos.
                listTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                {
                    float dist1 = Vector3.Distance(tower1.transform.position, myCenterPos);
                    float dist2 = Vector3.Distance(tower2.transform.position, myCenterPos);
                    return dist1.CompareTo(dist2);
                });
            }

            //按攻击力排序（从小到大）
            if (sortType == TowerSortType.AttackValue)
            {
                // Ranks towers by CalcAttackValue against myCenterPos, so a near, lightly held
                // tower sorts before a far or heavily held one.
                listTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                {
                    TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                    TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                    FWTower_Dynamic towerInfo1 = tower1Data.towerInfo;
                    FWTower_Dynamic towerInfo2 = tower2Data.towerInfo;
                    float dist1 = Vector3.Distance(tower1.transform.position, myCenterPos);
                    float dist2 = Vector3.Distance(tower2.transform.position, myCenterPos);
                    float attackValue1 = CalcAttackValue(dist1, towerInfo1.soldierCount);
                    float attackValue2 = CalcAttackValue(dist2, towerInfo2.soldierCount);
                    return attackValue1.CompareTo(attackValue2);
                });
            }
        }
        return listTowers;
    }

    /// <summary>
    /// Walks own towers in list order and broadcasts an upgrade for each, but stops when a third
    /// tower at TowerLevel_4 or above is met. That third tower and every later one get no request
    /// this tick. Example: levels 4, 2, 4, 4, 1 send requests for the first three towers only.
    /// </summary>
    public virtual void AutoUpgradeTower_Simple()
    {
        if (_pvpManager == null)
            return;
        List<GameObject> listMyTowers = _pvpManager.GetTowersManager().GetTowersforFaction(_pvpManager.GetFaction());
        if (listMyTowers != null && listMyTowers.Count > 0)
        {
            int nCount = 0;
            foreach (GameObject go in listMyTowers)
            {
                FWTower_Dynamic towerData = go.GetComponent<TowerEntity>().towerInfo;
                if (towerData.level >= FWUITowerLevel.TowerLevel_4)
                {
                    nCount++;
                }
                if (nCount >= 3)
                    break;
                Messenger.Broadcast<GameObject>(FWEventType.UserAction_Upgrade, go);
            }
        }
    }

    /// <summary>
    /// Attacks a randomly weighted enemy tower with its own strongest towers. It does so only when
    /// the senders' L2 shares add up to at least the target's soldiers.
    /// </summary>
    public virtual void AutoDispatch_Simple()
    {
        if (_pvpManager == null)
            return;
        GameObject toTower = null;
        int singleDispatchCount = 0;
        List<GameObject> listTowers = _pvpManager.GetTowersManager().GetEnemyTowers(_pvpManager.GetFaction());
        if (listTowers != null && listTowers.Count > 0)
        {
            listTowers.Sort(delegate (GameObject tower1, GameObject tower2)
            {
                TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                FWTower_Dynamic data1 = tower1Data.towerInfo;
                FWTower_Dynamic data2 = tower2Data.towerInfo;
                return data1.soldierCount.CompareTo(data2.soldierCount);
            });
            int index = 0;
            //随机塔
            int randomCount = UnityEngine.Random.Range(1, 100);
            // Integer Random.Range(1, 100) yields 1 to 99. Rolls 1 to 10 (10 values) pick index 1,
            // rolls 11 to 40 (30 values) pick index 2, and rolls 41 to 99 (59 values) pick index
            // 3, counting from the weakest enemy tower after the ascending sort.
            if (randomCount <= 10)
            {
                index = 1;
            }
            else if (randomCount > 10 && randomCount <= 40)
            {
                index = 2;
            }
            else
            {
                index = 3;
            }
            // Clamps to the last index. With two enemy towers every roll lands on index 1, and
            // only a lone enemy tower makes index 0 possible. Example: with 3 towers, a roll of 70
            // gives index 3, which is clamped to 2.
            index = index < listTowers.Count - 1 ? index : listTowers.Count - 1;
            toTower = listTowers[index];
            // singleDispatchCount starts at the target's garrison and is reduced below by each
            // sender's share. A value at or below zero means the senders' shares cover it.
            singleDispatchCount = toTower.GetComponent<TowerEntity>().towerInfo.soldierCount;
        }
        if (toTower == null)
            return;
        List<GameObject> listDispatchTowers = new List<GameObject>();
        List<GameObject> listMyTowers = _pvpManager.GetTowersManager().GetTowersforFaction(_pvpManager.GetFaction());
        if (listMyTowers != null && listMyTowers.Count > 0)
        {
            listMyTowers.Sort(delegate (GameObject tower1, GameObject tower2)
            {
                TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                FWTower_Dynamic data1 = tower1Data.towerInfo;
                FWTower_Dynamic data2 = tower2Data.towerInfo;
                return data1.soldierCount.CompareTo(data2.soldierCount);
            });
            int nDispatchCount = 1;
            if (listMyTowers.Count >= 2)
            {
                nDispatchCount = UnityEngine.Random.Range(1, 2);
            }
            // Senders are taken from the end of the ascending list, so the strongest own towers
            // come first. A sender with 0 soldiers reduces nothing and is left out of the list.
            for (int i = 1; i <= nDispatchCount; i++)
            {
                GameObject dispatchTower = listMyTowers[listMyTowers.Count - i];
                TowerEntity tower = dispatchTower.GetComponent<TowerEntity>();
                FWTower_Dynamic data = tower.towerInfo;
                int nDispachRequiredCount = (int)(data.soldierCount * WarManager.DISPATCH_PERCENT_L2);
                singleDispatchCount -= nDispachRequiredCount;
                if (data.soldierCount > 0)
                    listDispatchTowers.Add(dispatchTower);
            }
        }
        // Dispatch is requested only when the shares covered the target. Otherwise this tick ends
        // without any event.
        if (singleDispatchCount <= 0)
        {
            if (listDispatchTowers != null && listDispatchTowers.Count > 0 && toTower != null)
            {
                Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, listDispatchTowers, toTower);
            }
        }
    }

    /// <summary>
    /// Requests an upgrade for every own tower on each tick, with no level or type filter.
    /// </summary>
    public virtual void AutoUpgradeTower_Normal()
    {
        if (_pvpManager == null)
            return;
        List<GameObject> listMyTowers = _pvpManager.GetTowersManager().GetTowersforFaction(_pvpManager.GetFaction());
        if (listMyTowers != null && listMyTowers.Count > 0)
        {
            foreach (GameObject go in listMyTowers)
            {
                Messenger.Broadcast<GameObject>(FWEventType.UserAction_Upgrade, go);
            }
        }
    }

    /// <summary>
    /// Works like the Simple rule but uses L3 shares and chooses between two candidate targets. It
    /// adds a support mode: if any own tower is burning at FireLevel_3 or above, the eligible
    /// senders go to that tower instead of attacking.
    /// </summary>
    public virtual void AutoDispatch_Normal()
    {
        if (_pvpManager == null)
            return;
        GameObject toTower = null;
        int singleDispatchCount = 0;
        List<GameObject> listTowers = _pvpManager.GetTowersManager().GetEnemyTowers(_pvpManager.GetFaction());
        if (listTowers != null && listTowers.Count > 0)
        {
            listTowers.Sort(delegate (GameObject tower1, GameObject tower2)
            {
                TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                FWTower_Dynamic data1 = tower1Data.towerInfo;
                FWTower_Dynamic data2 = tower2Data.towerInfo;
                return data1.soldierCount.CompareTo(data2.soldierCount);
            });
            int index = 0;
            //随机塔
            int randomCount = UnityEngine.Random.Range(1, 10);
            // Random.Range(1, 10) yields 1 to 9. Six of the nine rolls pick the weakest enemy
            // tower (index 0) and three pick the next weakest; the clamp below keeps index 1 valid
            // when only one enemy tower exists.
            if (randomCount <= 6)
            {
                index = 0;
            }
            else if (randomCount > 6 && randomCount <= 10)
            {
                index = 1;
            }
            index = index < listTowers.Count - 1 ? index : listTowers.Count - 1;
            toTower = listTowers[index];
            singleDispatchCount = toTower.GetComponent<TowerEntity>().towerInfo.soldierCount;
        }

        // 着火的话攻城大师
        GameObject sosTower = null;
        List<GameObject> listDispatchTowers = new List<GameObject>();
        List<GameObject> listMyTowers = _pvpManager.GetTowersManager().GetTowersforFaction(_pvpManager.GetFaction());
        if (listMyTowers != null && listMyTowers.Count > 0)
        {
            bool isInSupport = false;
            // The comparator also scans for fire. Any tower it compares with _firelevel at
            // FireLevel_3 or above becomes sosTower, so when several towers burn, the one the sort
            // examined last wins. Finding one switches the method into support mode.
            listMyTowers.Sort(delegate (GameObject tower1, GameObject tower2)
            {
                TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                FWTower_Dynamic data1 = tower1Data.towerInfo;
                FWTower_Dynamic data2 = tower2Data.towerInfo;
                if (tower1Data._firelevel >= TowerFightingFireLevel.FireLevel_3)
                {
                    sosTower = tower1;
                    isInSupport = true;
                }
                if (tower2Data._firelevel >= TowerFightingFireLevel.FireLevel_3)
                {
                    sosTower = tower2;
                    isInSupport = true;
                }
                return data1.soldierCount.CompareTo(data2.soldierCount);
            });
            //多派几座城的兵
            int nDispatchCount = UnityEngine.Random.Range(2, 3);
            // Clamped so the loop below never indexes past the number of own towers.
            nDispatchCount = nDispatchCount >listMyTowers.Count ? listMyTowers.Count : nDispatchCount;
            for (int i = 1; i <= nDispatchCount; i++)
            {
                GameObject dispatchTower = listMyTowers[listMyTowers.Count - i];
                TowerEntity tower = dispatchTower.GetComponent<TowerEntity>();
                FWTower_Dynamic data = tower.towerInfo;
                int nDispachRequiredCount = (int)(data.soldierCount * WarManager.DISPATCH_PERCENT_L3);
                // In support mode the shortfall tally is skipped, because the destination becomes
                // sosTower rather than the attack target.
                if (!isInSupport)
                {
                    singleDispatchCount -= nDispachRequiredCount;
                }
                // The stock percentage only filters which looped towers join as senders. It works
                // independently of the shortfall tally above.
                float percent = dispatchTower.GetComponent<TowerEntity>().GetSoldierStockPercent();
                if (percent >= 0.5f)
                {
                    listDispatchTowers.Add(dispatchTower);
                }
            }
            if (isInSupport)
            {
                toTower = sosTower;
            }
            else
            {
                // The attack is called off when the counted shares fall short of the target
                // garrison. toTower also stays null when there were no enemy towers, so without
                // support mode nothing is broadcast in either case.
                if(singleDispatchCount > 0)
                {
                    toTower = null;
                }
            }
        }
        if (listDispatchTowers != null && listDispatchTowers.Count > 0 && toTower != null)
        {
            Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, listDispatchTowers, toTower);
        }
    }

    //speedUp
    public virtual void AutoUpgradeTower_Smart()
    {
        // For each own tower, either requests an upgrade or, when the tower lacks the soldiers
        // GetTowerUpgradeNeedSoldierCount reports, pulls reinforcements from one nearby idle
        // helper. A tower that lacks soldiers and finds no helper gets nothing this tick. A lone
        // own tower is always sent the upgrade request.
        if (_pvpManager == null)
            return;
        List<GameObject> towerList = _pvpManager.GetTowersManager().GetTowersforFaction(_pvpManager.GetFaction());
        if (towerList != null && towerList.Count > 0)
        {
            int towerCount = towerList.Count;
            foreach (GameObject go in towerList)
            {
                FWTower_Dynamic towerData = go.GetComponent<TowerEntity>().towerInfo;
                int nDispatchCount = 0;
                //尝试升级
                nDispatchCount = _pvpManager.GetTowerUpgradeNeedSoldierCount(towerData);
                // Help is sought only when the upgrade cost exceeds the garrison and another own
                // tower exists. Example: a cost of 50 with 30 soldiers seeks help, while a cost of
                // 50 with 50 soldiers upgrades directly.
                if (nDispatchCount > towerData.soldierCount && towerCount > 1)
                {
                    // The search radius scales with the screen: 360 units at ScreenScale 1, 720 at
                    // ScreenScale 2. It is compared with the distance between world positions.
                    float fCheckRegion = 360f * AdjustScreenHandler.ScreenScale;
                    List<GameObject> listDispatchTower = null;
                    //检测派兵规则
                    for (int i = 0; i < towerCount; i++)
                    {
                        GameObject dispatchTower = towerList[i];
                        if (dispatchTower == go)
                            continue;
                        FWTower_Dynamic dispatchTowerData = dispatchTower.GetComponent<TowerEntity>().towerInfo;
                        // Only an idle, production, level-4 tower above 20% stock may help. The first
                        // one found within range is used.
                        if (dispatchTowerData.type == FWUITowerType.ProducationTower
                            && dispatchTowerData.level == FWUITowerLevel.TowerLevel_4
                            && dispatchTower.GetComponent<TowerEntity>().GetSoldierStockPercent() > 0.2f
                            && !dispatchTowerData.IsFighting()
                            && !dispatchTowerData.IsChanging()
                            && !dispatchTowerData.IsDispatching())
                        {
                            float fDist = Vector3.Distance(dispatchTower.transform.position, go.transform.position);
                            if (fDist <= fCheckRegion)
                            {
                                listDispatchTower = new List<GameObject>();
                                listDispatchTower.Add(dispatchTower);
                                break;
                            }
                        }
                    }
                    //找到了可以派兵的塔
                    if (listDispatchTower != null && listDispatchTower.Count > 0)
                    {                        
                        // Switches the shared dispatchPercent to L1 for this reinforcement. It
                        // stays at L1 until StartAI or another dispatch path sets it again, which
                        // is why the Smart dispatch paths set L3 before each of their broadcasts.
                        _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L1;
                        Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, listDispatchTower, go);
                    }
                }
                else
                {
                    Messenger.Broadcast<GameObject>(FWEventType.UserAction_Upgrade, go);
                }
            }
        }
    }

    /// <summary>
    /// Averages the x and y positions of the given towers; a null or empty list yields
    /// Vector3.zero. AutoDispatch_Smart uses the result as the reference point for ranking
    /// Colourless targets.
    /// </summary>
    private Vector3 GetCenterPos(List<GameObject> listObj)
    {
        if (listObj == null || listObj.Count == 0)
        {
            return Vector3.zero;
        }
        float x_Total = 0.0f;
        float y_Total = 0.0f;
        float z_Total = 0.0f;
        foreach (GameObject go in listObj)
        {
            x_Total += go.transform.position.x;
            y_Total += go.transform.position.y;
            z_Total = go.transform.position.z;
        }
        x_Total = x_Total / listObj.Count;
        y_Total = y_Total / listObj.Count;
        return new Vector3(x_Total, y_Total, z_Total);
    }

    /// <summary>
    /// Chooses one of three behaviours each tick: rescue the most heavily burning own tower, take
    /// Colourless towers when they are plentiful or the AI is outnumbered, or attack a randomly
    /// chosen enemy faction at one tower or across several. Unlike the other dispatch methods, it
    /// can broadcast several separate UserAction_Dispatch events in one tick, one per sender.
    /// </summary>
    public virtual void AutoDispatch_Smart()
    {
        if (_pvpManager == null)
            return;
        GameObject sosTower = null;
        GameObject toTower = null;
        List<GameObject> listDispatchTowers = new List<GameObject>();
        List<GameObject> listNeutralTowers = _pvpManager.GetTowersManager().GetTowersforFaction(FWUIFactionColor.Colourless);
        List<GameObject> listMyTowers = _pvpManager.GetTowersManager().GetTowersforFaction(_pvpManager.GetFaction());
        if (listMyTowers != null && listMyTowers.Count > 0)
        {
            int lostSoldierCount = 0;
            TowerFightingFireLevel maxFireLevel = TowerFightingFireLevel.NoFire;
            // Besides sorting ascending by soldiers, the comparator records the burning tower
            // (FireLevel_3 or above) with the highest fire level seen. The >= test lets a later
            // tower of equal level replace an earlier one.
            listMyTowers.Sort(delegate (GameObject tower1, GameObject tower2)
            {
                TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                FWTower_Dynamic data1 = tower1Data.towerInfo;
                FWTower_Dynamic data2 = tower2Data.towerInfo;
                if (sosTower != tower1 && tower1Data._firelevel >= TowerFightingFireLevel.FireLevel_3 && tower1Data._firelevel >= maxFireLevel) {
                    maxFireLevel = tower1Data._firelevel;
                    lostSoldierCount = tower1Data.GetLostSoldierCount();
                    sosTower = tower1;
                } 
                if (sosTower != tower2 && tower2Data._firelevel >= TowerFightingFireLevel.FireLevel_3 && tower2Data._firelevel >= maxFireLevel)
                {
                    maxFireLevel = tower2Data._firelevel;
                    lostSoldierCount = tower2Data.GetLostSoldierCount();
                    sosTower = tower2;
                }
                return data1.soldierCount.CompareTo(data2.soldierCount);
            });
            if (sosTower != null) // 着火的话攻城大师
            {
                //多派几座城的兵
                int nDispatchCount = UnityEngine.Random.Range(2, 3);
                nDispatchCount = nDispatchCount > listMyTowers.Count ? listMyTowers.Count : nDispatchCount;
                // Walks from the strongest own tower down, skipping towers that are already
                // dispatching or fighting, and stops after nDispatchCount senders.
                for (int i = listMyTowers.Count - 1; i >= 0; i--)
                {
                    GameObject dispatchTower = listMyTowers[i];
                    TowerEntity tower = dispatchTower.GetComponent<TowerEntity>();
                    FWTower_Dynamic data = tower.towerInfo;
                    float percent = tower.GetSoldierStockPercent();
                    if (sosTower == null)
                    {
                        if (data.soldierCount <= 0 || percent < 0.5f)
                            continue;
                    }
                    if (data.IsDispatching())
                        continue;
                    if (data.IsFighting())
                        continue;
                    listDispatchTowers.Add(dispatchTower);
                    _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L3;
                    nDispatchCount--;
                    if (nDispatchCount <= 0)
                        break;
                }
                // The early return keeps the rescue branch from also running an attack in the same
                // tick.
                Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, listDispatchTowers, sosTower);
                listDispatchTowers.Clear();
                return;
            }
            else
            {
                Logs.Log("进攻", LogLevel.NORMAL);
                // Picks one enemy faction uniformly at random. Integer Random.Range(0, Count)
                // excludes Count, so the index is always valid. Only that faction's towers and
                // garrison are compared with the AI's below.
                int myToalSoldierCount = _pvpManager.GetTowersManager().GetFactionSoldierCount(_pvpManager.GetFaction());
                int enemyTotalSoldierCount = 0;
                List<GameObject> listEnemyTowers = null;
                List<FWUIFactionColor> listFaction = _pvpManager.GetTowersManager().GetEnemyFactionListRealTime();
                if (listFaction != null && listFaction.Count > 0)
                {
                    int random = UnityEngine.Random.Range(0, listFaction.Count);
                    listEnemyTowers = _pvpManager.GetTowersManager().GetTowersforFaction(listFaction[random]);
                    enemyTotalSoldierCount = _pvpManager.GetTowersManager().GetFactionSoldierCount(listFaction[random]);
                }
                // With no enemy faction, or a chosen faction holding no towers, the tick ends
                // without dispatching.
                if (listEnemyTowers == null || listEnemyTowers.Count == 0)
                {
                    Logs.Log("没有敌人了", LogLevel.NORMAL);
                    return;
                }
                // Because && binds tighter than ||, this reads: at least three Colourless towers,
                // or at least one while the AI's total is at most half the chosen enemy's.
                // Example: 40 own soldiers against 100 enemy soldiers gives 0.4, which is enough
                // with a single Colourless tower. An enemy total of 0 makes the float division
                // Infinity or NaN, and the ratio test fails.
                if (listNeutralTowers != null && listNeutralTowers.Count >= 3
                    || (myToalSoldierCount * 1f / enemyTotalSoldierCount * 1f) <= 0.5f && (listNeutralTowers != null && listNeutralTowers.Count >= 1))
                {
                    Logs.Log("中立方城数>3 || 我方人数少于玩家人数75%", LogLevel.NORMAL);
                    // Ascending by soldiers, so the weakest Colourless tower is the starting
                    // choice below.
                    listNeutralTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                    {
                        TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                        TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                        FWTower_Dynamic data1 = tower1Data.towerInfo;
                        FWTower_Dynamic data2 = tower2Data.towerInfo;
                        return data1.soldierCount.CompareTo(data2.soldierCount);
                    });
                    //找出最近的塔
                    Vector3 myCenterPos = GetCenterPos(listMyTowers);
                    toTower = listNeutralTowers[0];
                    int toSoldierCount = toTower.GetComponent<TowerEntity>().towerInfo.soldierCount;
                    int towerListCount = listNeutralTowers.Count;
                    // The weakest Colourless tower is replaced by whichever tower has the lowest
                    // CalcAttackValue below 9999, measured from the AI's centre. Example at
                    // ScreenScale 1: 20 soldiers at distance 300 score 26, and 25 soldiers at
                    // distance 100 score 27, so the first is chosen.
                    float lastAttackValue = 9999f;
                    for (int i=0; i< towerListCount; i++)
                    {
                        GameObject tower = listNeutralTowers[i];
                        FWTower_Dynamic data = tower.GetComponent<TowerEntity>().towerInfo;
                        float fDist = Vector3.Distance(tower.transform.position, myCenterPos);
                        float attackValue = CalcAttackValue(fDist, data.soldierCount);
                        if (attackValue < lastAttackValue)
                        {
                            lastAttackValue = attackValue;
                            toTower = tower;
                        }
                    }
                    int toAttackSoldierCount = toTower.GetComponent<TowerEntity>().towerInfo.soldierCount;
                    // Attacks only when the target holds under half of the AI's total. An own
                    // total of zero makes the division non-finite, and the attack is skipped.
                    if ((toAttackSoldierCount * 1f / myToalSoldierCount * 1f) < 0.5f)
                    {
                        Logs.Log("目标塔人数少于我方总人数的50%", LogLevel.NORMAL);
                        //找几座城进攻最近的中立方塔
                        int nDispatchCount = UnityEngine.Random.Range(1, 3);
                        nDispatchCount = nDispatchCount > listMyTowers.Count ? listMyTowers.Count : nDispatchCount;
                        // needTotalNum is the target's garrison scaled by 100/75 plus a margin of
                        // 10, then truncated; a 30-soldier tower needs 30 * 100 / 75 + 10 = 50.
                        // Each sender's L3 share is subtracted, and sending stops when it reaches
                        // zero or after nDispatchCount senders.
                        int needTotalNum = (int)(toAttackSoldierCount * 100f / 75f * 1f + 10f);
                        for (int i = listMyTowers.Count - 1; i >= 0; i--)
                        {
                            GameObject dispatchTower = listMyTowers[i];
                            TowerEntity tower = dispatchTower.GetComponent<TowerEntity>();
                            FWTower_Dynamic data = tower.towerInfo;
                            float percent = tower.GetSoldierStockPercent();
                            Logs.Log("percent =:" + percent + " tower.IsDispatching():" + data.IsDispatching() + " tower.IsFighting():" + data.IsFighting(), LogLevel.NORMAL);
                            // Each qualifying tower (at least 40% stocked, idle) goes out in its
                            // own broadcast. The list is cleared afterwards so the next sender
                            // starts from an empty list.
                            if (percent >= 0.4f && !data.IsDispatching() && !data.IsFighting())
                            {                               
                                Logs.Log("percent >= 0.4f && !tower.IsDispatching()  && !tower.IsFighting()", LogLevel.NORMAL);

                                listDispatchTowers.Add(dispatchTower);
                                _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L3;
                                Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, listDispatchTowers, toTower);
                                listDispatchTowers.Clear();

                                needTotalNum -= (int)(data.soldierCount * WarManager.DISPATCH_PERCENT_L3);
                                if (needTotalNum <= 0)
                                    break;
                                nDispatchCount--;
                                if (nDispatchCount <= 0)
                                    break;
                            }
                            else
                            {
                                Logs.Log("_____________=============    percent >= 0.4f && !tower.IsDispatching()  && !tower.IsFighting()", LogLevel.NORMAL);
                            }
                        }
                    }
                }
                else
                {
                    Logs.Log("进攻玩家||中立方", LogLevel.NORMAL);            
                    //从中立塔到玩家塔
                    bool isAttackSingle = false;
                    int myTotalTowerCount = listMyTowers.Count;
                    int enemyTotalTowerCount = listEnemyTowers.Count;
                    // A single-target attack is forced when the enemy has more than two towers
                    // beyond the AI's, for example 6 against 3, or when the AI has fewer than two
                    // towers. Otherwise it happens on rolls 1 to 40 out of 1 to 99, about 40% of
                    // the time.
                    if (enemyTotalTowerCount - myTotalTowerCount > 2 || myTotalTowerCount < 2)
                    {
                        isAttackSingle = true;
                    }
                    else
                    {
                        isAttackSingle = UnityEngine.Random.Range(1, 100) <= 40;
                    }
                    if (isAttackSingle)
                    {
                        Logs.Log("进攻单塔", LogLevel.NORMAL);
                        // With at least three own towers, it first looks for a Colourless tower
                        // that is already fighting while the armies manager's
                        // IsFightingTowerfromId returns false for it.
                        if (listMyTowers.Count >= 3)
                        {
                            foreach (GameObject tower in listNeutralTowers)
                            {
                                TowerEntity towerData = tower.GetComponent<TowerEntity>();
                                Logs.Log("不是我方进攻造成的起火,那么去捡漏吧", LogLevel.NORMAL);
                                if (towerData.towerInfo.IsFighting() && !_pvpManager.GetArmysManager().IsFightingTowerfromId(towerData.towerInfo.id))
                                {
                                    toTower = tower;
                                    break;
                                }
                            }
                        }
                        // The fallback target is the tower from GetEnemyTowers with the fewest
                        // soldiers.
                        if (toTower == null)
                        {
                            Logs.Log("所有敌人,非盟友,包括中立方", LogLevel.NORMAL);
                            List<GameObject> listTowers = _pvpManager.GetTowersManager().GetEnemyTowers(_pvpManager.GetFaction());
                            if (listTowers != null && listTowers.Count > 0)
                            {
                                listTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                                {
                                    TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                                    TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                                    FWTower_Dynamic data1 = tower1Data.towerInfo;
                                    FWTower_Dynamic data2 = tower2Data.towerInfo;
                                    return data1.soldierCount.CompareTo(data2.soldierCount);
                                });
                                toTower = listTowers[0];
                            }
                        }
                        if (toTower != null)
                        {
                            //多派几座城的兵
                            int nDispatchCount = UnityEngine.Random.Range(2, 3);
                            nDispatchCount = nDispatchCount > listMyTowers.Count ? listMyTowers.Count : nDispatchCount;
                            // sosTower is always null in this branch, so every sender must hold
                            // soldiers, be at least 60% stocked and be idle. The strongest
                            // qualifying towers are taken first.
                            for (int i = listMyTowers.Count - 1; i >= 0; i--)
                            {
                                GameObject dispatchTower = listMyTowers[i];
                                TowerEntity tower = dispatchTower.GetComponent<TowerEntity>();
                                FWTower_Dynamic data = tower.towerInfo;
                                float percent = tower.GetSoldierStockPercent();
                                if (sosTower == null)
                                {
                                    if (data.soldierCount <= 0 || percent < 0.6f)
                                        continue;
                                }
                                if (data.IsDispatching())
                                    continue;
                                if (data.IsFighting())
                                    continue;
                                listDispatchTowers.Add(dispatchTower);
                                nDispatchCount--;
                                if (nDispatchCount <= 0)
                                    break;
                            }
                            // All chosen senders go in one broadcast; if none qualified, nothing
                            // is sent.
                            if (listDispatchTowers != null && listDispatchTowers.Count > 0)
                            {
                                _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L3;
                                Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, listDispatchTowers, toTower);
                            }
                        }
                    }
                    else
                    {
                        Logs.Log("进攻某玩家的多个塔", LogLevel.NORMAL);
                        //先按照玩家兵力排序
                        listEnemyTowers.Sort(delegate (GameObject tower1, GameObject tower2)
                        {
                            TowerEntity tower1Data = tower1.GetComponent<TowerEntity>();
                            TowerEntity tower2Data = tower2.GetComponent<TowerEntity>();
                            FWTower_Dynamic data1 = tower1Data.towerInfo;
                            FWTower_Dynamic data2 = tower2Data.towerInfo;
                            return data1.soldierCount.CompareTo(data2.soldierCount);
                        });
                        //找中立方从少到多依次攻击这个玩家的塔，直到攻下
                        int dist_Value = 9999999;
                        GameObject toGoTower = null;
                        Logs.Log("从少到多依次进攻对方的塔,留人口最多的塔攻击最可能成功的塔", LogLevel.NORMAL);
                        // Pairs own towers with enemy towers in ascending order. i walks the AI's
                        // towers except the strongest, and j advances only when a sender was used,
                        // so each idle, at-least-half-stocked tower attacks the next enemy tower.
                        // Example: own towers of 10, 40 and 70 against enemy towers of 15 and 50
                        // send the 10-tower at the 15-tower and the 40-tower at the 50-tower,
                        // keeping the 70-tower back.
                        for (int i = 0, j = 0; i < myTotalTowerCount - 1 && j < enemyTotalTowerCount; i++)
                        {
                            FWTower_Dynamic dispatchTowerData = listMyTowers[i].GetComponent<TowerEntity>().towerInfo;

                            if (!dispatchTowerData.IsDispatching() && !dispatchTowerData.IsFighting()
                                && listMyTowers[i].GetComponent<TowerEntity>().GetSoldierStockPercent() >= 0.5f)
                            {
                                listDispatchTowers.Add(listMyTowers[i]);                          
                                toTower = listEnemyTowers[j];
                                FWTower_Dynamic toTowerData = listEnemyTowers[j].GetComponent<TowerEntity>().towerInfo;
                                // temp_Value is how far the sender's L3 share is from the target's
                                // garrison. toGoTower ends as the paired enemy tower where that
                                // gap was smallest.
                                int temp_Value = Mathf.Abs((int)(dispatchTowerData.soldierCount * WarManager.DISPATCH_PERCENT_L3) - toTowerData.soldierCount);
                                if (temp_Value < dist_Value)
                                {
                                    toGoTower = listEnemyTowers[j];
                                    dist_Value = temp_Value;
                                }
                                _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L3;
                                Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, listDispatchTowers, toTower);
                                listDispatchTowers.Clear();
                                j++;
                            }
                        }
                        //多派人攻打最有可能破玩家塔的那座城
                        if (toGoTower != null)
                        {
                            // The strongest own tower, held back by the loop bound above,
                            // reinforces toGoTower if it is idle and at least half stocked.
                            FWTower_Dynamic dispatchTowerData = listMyTowers[listMyTowers.Count - 1].GetComponent<TowerEntity>().towerInfo;

                            if (!dispatchTowerData.IsDispatching() && !dispatchTowerData.IsFighting()
                                && listMyTowers[listMyTowers.Count - 1].GetComponent<TowerEntity>().GetSoldierStockPercent() >= 0.5f)
                            {
                                listDispatchTowers.Add(listMyTowers[listMyTowers.Count - 1]);
                                _pvpManager.dispatchPercent = WarManager.DISPATCH_PERCENT_L3;
                                Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, listDispatchTowers, toGoTower);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Action
    /// <summary>
    /// Scores a target as its soldiers plus a distance cost of 0.02 per unit, scaled by
    /// ScreenScale; a lower score means an easier target. Example: distance 500 at ScreenScale 1
    /// with 30 soldiers gives 500 * 0.02 + 30 = 40.
    /// </summary>
    public float CalcAttackValue(float fDistance, int soldierCount)
    {
        return fDistance * 0.02f * AdjustScreenHandler.ScreenScale + soldierCount * 1.0f;
    }

    /// <summary>
    /// Cancels only the two methods whose names StartAI stored last. A pending ReleasePetSkill from
    /// StartPetSkill is not cancelled here.
    /// </summary>
    public void StopAI()
    {
        if (IsInvoking(_strUpgradeFunctionName))
            CancelInvoke(_strUpgradeFunctionName);
        if (IsInvoking(_strDispatchFunctionName))
            CancelInvoke(_strDispatchFunctionName);
    }
    #endregion
}
