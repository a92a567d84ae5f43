/*
 * Runs a tower attack cycle that can strike several soldiers with chain lightning. It tracks
 * soldiers in range per army and paces attacks from the attack-speed event, as the basic tower
 * attack buff does, and stays inactive until a positive speed arrives for this tower. On each
 * attack, NotifyToAttack rolls against Probability. A hit targets up to TargetCount active
 * soldiers of the oldest tracked army and broadcasts ChainLighting; a miss targets one soldier and
 * broadcasts Basic.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWBuffTowerChainLightingAttack : FWBuffBase
{
    /// <summary>
    /// Army groups in order of arrival, one army id per dictionary as IntoAttackScope fills it;
    /// only index 0 is attacked.
    /// </summary>
    private readonly List<Dictionary<int, List<GameObject>>> _soldiersInAttackScope;
    private float _attackSpeed;
    private float _timeCounter;

    public int Probability { get; set; }
    public int TargetCount { get; set; }

    public FWBuffTowerChainLightingAttack()
    {
        BuffCategory = FWBuffCategory.BuffWithLogic;
        TargetType = FWEntityType.Tower;
        _soldiersInAttackScope = new List<Dictionary<int, List<GameObject>>>();
    }

    private void OnAttackSpeedChanged(int entityId, float speed)
    {
        if (entityId == BuffManager.GetEntityId())
        {
            // A zero or negative speed stops attacks; a positive one also restarts the timer from
            // zero.
            Actived = speed > 0;
            if (Actived)
            {
                _attackSpeed = speed;
                _timeCounter = 0;
            }
        }
    }

    private void IntoAttackScope(int entityId, int armyId, GameObject soldierObj)
    {
        if (entityId != BuffManager.GetEntityId()) return;

        bool isContatins = false;
        foreach (var dic in _soldiersInAttackScope)
        {
            if (dic != null && dic.ContainsKey(armyId))
            {
                isContatins = true;
                // An army that is already tracked gets the soldier appended without a duplicate
                // check; a new army gets its own group at the end.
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
                dic[armyId].Remove(soldierObj);
                // The group is dropped when its last soldier leaves; breaking right after keeps
                // the foreach valid.
                if (dic[armyId].Count <= 0)
                {
                    _soldiersInAttackScope.Remove(dic);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Uses the three-argument scope events with a tower id, as FWBuffTowerAttack does. The event
    /// types must match the broadcaster's signature.
    /// </summary>
    public override List<FWBuffBase> Apply()
    {
        Messenger.AddListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_IntoAttackScope, IntoAttackScope);
        Messenger.AddListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_LeaveAttackScope, LeaveAttackScope);
        Messenger.AddListener<int, float>(FWEventType.BufferEvent_Tower_AttackSpeedChanged, OnAttackSpeedChanged);
        Messenger.Broadcast<int>(FWEventType.BufferEvent_Tower_AttackBuffAdded, BuffManager.GetEntityId());
        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone()
    {
        var buff = new FWBuffTowerChainLightingAttack()
        {
            Probability = this.Probability,
            TargetCount = this.TargetCount,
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

    public override void Update()
    {
        if (!Actived) return;

        base.Update();

        _timeCounter += Time.deltaTime;
        // Attack speed is the interval in seconds, so a speed of 2.0 attacks about every two
        // seconds.
        if (_timeCounter >= _attackSpeed)
        {
            NotifyToAttack();
            _timeCounter = 0;
        }
    }

    private void NotifyToAttack()
    {
        if (_soldiersInAttackScope.Count > 0)
        {
            // Range(0, 100) gives 0 to 99, and chain lightning needs a roll of Probability or
            // less, so Probability 20 chains on 21 of 100 rolls.
            bool isBasic = UnityEngine.Random.Range(0, 100) > Probability;
            // With TargetCount 0 or less, the counter drops below zero after the first hit, so one
            // soldier is still struck.
            int count = isBasic ? 1 : TargetCount;
            List<FWUIBasicArmy> attackList = new List<FWUIBasicArmy>();
            Dictionary<int, List<GameObject>> dic = _soldiersInAttackScope[0];
            var keys = new List<int>(dic.Keys);
            // Keys are copied so dic can shrink during the loop. All targets come from this one
            // group, so an army with fewer active soldiers than count yields a shorter list.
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
                            // Each struck soldier is a separate FWUIBasicArmy, so three soldiers
                            // of army 4 give three entries with id 4.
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
                            // Inactive soldiers are removed as they are met; null entries stay in
                            // the list and are skipped.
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
                // Dropping the emptied group lets the next attack move on to the next army.
                _soldiersInAttackScope.Remove(dic);
            }
            if (attackList.Count > 0)
            {
                // The attack type follows the roll, even if fewer targets than TargetCount were
                // found.
                Messenger.Broadcast<int, List<FWUIBasicArmy>, TowerAttack_Type>(FWEventType.BufferEvent_Tower_Attack, BuffManager.GetEntityId(), attackList, isBasic? TowerAttack_Type.Basic : TowerAttack_Type.ChainLighting );
            }
        }
    }
}
