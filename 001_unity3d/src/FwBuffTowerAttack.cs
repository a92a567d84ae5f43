/*
 * Runs a tower's basic attack cycle from events. Apply subscribes to the scope-entry, scope-exit
 * and attack-speed events, then announces that the buff was added. Actived stays false until a
 * positive attack speed arrives for this tower. Soldiers entering or leaving range are tracked per
 * army. Update calls NotifyToAttack once per interval, which picks one active soldier from the
 * oldest tracked army and broadcasts a basic attack on it. Unload deactivates the buff and removes
 * all three listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWBuffTowerAttack : FWBuffBase
{
    /// <summary>
    /// Holds one dictionary per army in order of arrival, each with that army's id and its soldiers
    /// in range; NotifyToAttack attacks only index 0.
    /// </summary>
    private readonly List<Dictionary<int, List<GameObject>>> _soldiersInAttackScope;
    /// <summary>
    /// Seconds between attacks, compared with the accumulated deltaTime in Update.
    /// </summary>
    private float _attackSpeed;
    private float _timeCounter;

    public FWBuffTowerAttack()
    {
        BuffCategory = FWBuffCategory.BuffWithLogic;
        TargetType = FWEntityType.Tower;
        _soldiersInAttackScope = new List<Dictionary<int, List<GameObject>>>();
    }

    private void OnAttackSpeedChanged(int entityId, float speed)
    {
        if (entityId == BuffManager.GetEntityId())
        {
            // A speed of zero or less stops attacking; a positive speed resets the timer, so the
            // first shot comes a full interval later.
            Actived = speed > 0;
            if (Actived)
            {
                _attackSpeed = speed;
                _timeCounter = 0;
            }
        }
    }

    public override void Update()
    {
        if (!Actived) return;

        base.Update();

        _timeCounter += Time.deltaTime;
        if (_timeCounter >= _attackSpeed)
        {
            NotifyToAttack();
            // Resetting to 0 drops leftover time: with speed 1.5 and a count of 1.52, the extra
            // 0.02 seconds are lost.
            _timeCounter = 0;
        }
    }

    private void NotifyToAttack()
    {
        if (_soldiersInAttackScope.Count > 0)
        {
            int count = 1; 
            List<FWUIBasicArmy> attackList = new List<FWUIBasicArmy>();
            Dictionary<int, List<GameObject>> dic = _soldiersInAttackScope[0];
            // Keys are copied so entries can be removed from dic during the loop; both loops run
            // backwards so that removals don't skip items.
            var keys = new List<int>(dic.Keys);
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                List<GameObject> list = dic[keys[i]];
                if (list.Count > 0)
                {
                    for (int j = list.Count - 1; j >= 0; j--)
                    {
                        GameObject obj = list[j];
                        if (obj != null && obj.activeSelf)
                        {
                            // Each struck soldier becomes its own FWUIBasicArmy, carrying the army
                            // id and one row entry under the soldier's row id.
                            var basicObj = new FWUIBasicArmy() { id = keys[i] };
                            int rowID = obj.GetComponent<SoldierController>().rowCtrl.SoldierRowInfo.id;
                            if (basicObj.dicRows.ContainsKey(rowID))
                            {
                                basicObj.dicRows[rowID].Add(obj);
                            }
                            else
                            {
                                basicObj.dicRows.Add(rowID, new List<GameObject>() { obj });
                            }

                            attackList.Add(basicObj);
                            count--;
                            if (count <= 0) break;
                            
                        }
                        else if (obj != null && !obj.activeSelf)
                        {
                            // Inactive soldiers are pruned as they are met; null entries are
                            // neither struck nor removed.
                            list.Remove(obj);
                        }
                    }
                    if (list.Count == 0)
                    {
                        dic.Remove(keys[i]);
                    }
                }
                else
                {
                    dic.Remove(keys[i]);
                }
                if (count <= 0) break;
            }
            if (dic.Count == 0)
            {
                // An emptied army group is dropped so the next attack moves on to the next army.
                _soldiersInAttackScope.Remove(dic);
            }
            // If the first group had no active soldier, no attack is sent this interval, even when
            // later groups hold targets.
            if (attackList.Count > 0)
            {
                Messenger.Broadcast<int, List<FWUIBasicArmy>, TowerAttack_Type>(FWEventType.BufferEvent_Tower_Attack, BuffManager.GetEntityId(), attackList, TowerAttack_Type.Basic);
            }
        }
    }

    /// <summary>
    /// Ignores events meant for other towers. An army already present gets the soldier appended,
    /// and duplicate entries are not checked.
    /// </summary>
    private void IntoAttackScope(int entityId, int armyId, GameObject soldierObj)
    {
        if (entityId != BuffManager.GetEntityId()) return;

        bool isContatins = false;
        foreach (var dic in _soldiersInAttackScope)
        {
            if (dic != null && dic.ContainsKey(armyId))
            {
                isContatins = true;
                dic[armyId].Add(soldierObj);
                break;
            }
        }
        if (!isContatins)
        {
            var dic = new Dictionary<int, List<GameObject>>() { { armyId, new List<GameObject> { soldierObj } } };
            _soldiersInAttackScope.Add(dic);
        }
    }

    private void LeaveAttackScope(int entityId, int armyId, GameObject soldierObj)
    {
        if (entityId != BuffManager.GetEntityId()) return;

        foreach (var dic in _soldiersInAttackScope)
        {
            if (dic != null && dic.ContainsKey(armyId))
            {
                // Changing the collection inside the foreach works here because the loop breaks
                // straight after.
                dic[armyId].Remove(soldierObj);
                if (dic[armyId].Count <= 0)
                {
                    _soldiersInAttackScope.Remove(dic);
                }
                break;
            }
        }
    }

    public override List<FWBuffBase> Apply()
    {
        Messenger.AddListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_IntoAttackScope, IntoAttackScope);
        Messenger.AddListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_LeaveAttackScope, LeaveAttackScope);
        Messenger.AddListener<int, float>(FWEventType.BufferEvent_Tower_AttackSpeedChanged, OnAttackSpeedChanged);
        // Listeners are registered before this broadcast, so a speed change sent in reply reaches
        // OnAttackSpeedChanged.
        Messenger.Broadcast<int>(FWEventType.BufferEvent_Tower_AttackBuffAdded, BuffManager.GetEntityId());
        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone()
    {
        // Only the category and target type are copied; the copy starts with no tracked soldiers
        // and no speed or timer.
        var buff = new FWBuffTowerAttack()
        {
            BuffCategory = this.BuffCategory,
            TargetType = this.TargetType,
        };

        return buff;
    }

    public override void Unload()
    {
        base.Unload();
        Actived = false;
        Messenger.RemoveListener<int, float>(FWEventType.BufferEvent_Tower_AttackSpeedChanged, OnAttackSpeedChanged);
        Messenger.RemoveListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_IntoAttackScope, IntoAttackScope);
        Messenger.RemoveListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_LeaveAttackScope, LeaveAttackScope);
    }
}
