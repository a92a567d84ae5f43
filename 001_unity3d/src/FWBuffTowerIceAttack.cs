/*
 * Gives a tower a slowing attack driven by Messenger events. Apply subscribes to soldier
 * enter/leave and attack-speed events, each filtered by this manager's entity id, and Unload must
 * run to unsubscribe them. Soldiers in range are grouped per army: the first soldier of an army
 * triggers a broadcast of a slowing speed buff for that army, and the last to leave or be culled
 * triggers a matching restore. Update counts frame time and, each time the attack interval
 * elapses, NotifyToAttack picks one soldier to hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWBuffTowerIceAttack : FWBuffBase {
    /// <summary>
    /// One single-key dictionary per army in range, in order of arrival; attacks always target the
    /// first entry.
    /// </summary>
    private readonly List<Dictionary<int, List<GameObject>>> _soldiersInAttackScope;
    /// <summary>
    /// Seconds between attacks, taken from the latest attack-speed event for this entity.
    /// </summary>
    private float _attackSpeed;
    private float _timeCounter;

    public FWBuffTowerIceAttack() {
        BuffCategory = FWBuffCategory.BuffWithLogic;
        TargetType = FWEntityType.Tower;
        _soldiersInAttackScope = new List<Dictionary<int, List<GameObject>>>();
    }

    public int Percentage { get; set; }

    /// <summary>
    /// Marks the buff active and restarts the interval timer whenever this tower's attack speed
    /// changes.
    /// </summary>
    private void OnAttackSpeedChanged(int entityId, float speed) {
        if (entityId == BuffManager.GetEntityId()) {
            Actived = true;

            if (!Actived) {
                return;
            }
            _attackSpeed = speed;
            _timeCounter = 0f;
        }
    }

    private void IntoAttackScope(int entityId, int armyId, GameObject soldierObj) {
        if (entityId != BuffManager.GetEntityId()) {
            return;
        }

        var isArmyExist = false;
        foreach (var rows in _soldiersInAttackScope) {
            if (rows != null && rows.ContainsKey(armyId)) {
                isArmyExist = true;
                rows[armyId].Add(soldierObj);
                break;
            }
        }

        // Only the first soldier of an army broadcasts the slow: with Percentage 20, for example,
        // -20 is sent once, however many soldiers of that army follow.
        if (!isArmyExist) {
            var dicRows = new Dictionary<int, List<GameObject>> {{armyId, new List<GameObject> {soldierObj}}};

            _soldiersInAttackScope.Add(dicRows);

            var moveSpeedBuff = new FWBuffArmySpeedAddition {
                AdditionValue = -Percentage,
                TotalTime = 0,
                BuffSource = EntityBufferType_MoveSpeed.Building
            };

            var buffList = new List<FWBuffBase> {moveSpeedBuff};

            Messenger.Broadcast(FWEventType.BufferEvent_Tower_IceAttack, BuffManager.GetEntityId(), armyId, buffList);
        }
    }

    private void LeaveAttackScope(int entityId, int armyId, GameObject soldierObj) {
        if (entityId != BuffManager.GetEntityId()) {
            return;
        }

        // Removing the army's last tracked soldier drops its entry and broadcasts +Percentage,
        // cancelling the -Percentage sent on entry.
        foreach (var rows in _soldiersInAttackScope) {
            if (rows != null && rows.ContainsKey(armyId)) {
                rows[armyId].Remove(soldierObj);

                if (rows[armyId].Count <= 0) {
                    _soldiersInAttackScope.Remove(rows);

                    var moveSpeedBuff = new FWBuffArmySpeedAddition {
                        AdditionValue = Percentage,
                        TotalTime = 0,
                        BuffSource = EntityBufferType_MoveSpeed.Building
                    };
                    var buffList = new List<FWBuffBase> {moveSpeedBuff};

                    Messenger.Broadcast(FWEventType.BufferEvent_Tower_IceAttack, BuffManager.GetEntityId(), armyId, buffList);
                }
                break;
            }
        }
    }

    /// <summary>
    /// BuffManager must already be set (AddBuff does this), because the broadcast and the later
    /// handlers read the entity id.
    /// </summary>
    public override List<FWBuffBase> Apply() {
        Messenger.AddListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_IntoAttackScope, IntoAttackScope);
        Messenger.AddListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_LeaveAttackScope, LeaveAttackScope);
        Messenger.AddListener<int, float>(FWEventType.BufferEvent_Tower_AttackSpeedChanged, OnAttackSpeedChanged);
        Messenger.Broadcast(FWEventType.BufferEvent_Tower_AttackBuffAdded, BuffManager.GetEntityId());

        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone() {
        var buff = new FWBuffTowerIceAttack {
            Percentage = Percentage,
            BuffCategory = BuffCategory,
            TargetType = TargetType
        };

        return buff;
    }
    /// <summary>
    /// Clears Actived so Update stops firing, then detaches the three handlers registered in Apply.
    /// </summary>
    public override void Unload() {
        base.Unload();
        Actived = false;
        Messenger.RemoveListener<int, float>(FWEventType.BufferEvent_Tower_AttackSpeedChanged, OnAttackSpeedChanged);
        Messenger.RemoveListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_IntoAttackScope, IntoAttackScope);
        Messenger.RemoveListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_LeaveAttackScope, LeaveAttackScope);
    }

    /// <summary>
    /// Example: with an attack speed of 1.5 and frames of 0.5 seconds, the attack fires on the
    /// third frame, and the counter then restarts from zero, dropping any overshoot.
    /// </summary>
    public override void Update() {
        if (!Actived) {
            return;
        }
        base.Update();

        _timeCounter += Time.deltaTime;

        if (_timeCounter < _attackSpeed) {
            return;
        }

        NotifyToAttack();
        _timeCounter = 0f;
    }

    /// <summary>
    /// Walks the first army entry from its newest soldiers backwards, removing inactive soldiers as
    /// it goes, and wraps the first active one in its own FWUIBasicArmy keyed by that soldier's row
    /// id.
    /// </summary>
    private void NotifyToAttack() {
        if (_soldiersInAttackScope.Count > 0) {
            const int targetCount = 1;

            var attackingArmyList = new List<FWUIBasicArmy>();
            var dicRows = _soldiersInAttackScope[0];
            // A snapshot of the keys, so entries can be removed from dicRows inside the loop and
            // still be used for the restore broadcast below.
            var armyIdList = new List<int>(dicRows.Keys);

            for (var i = armyIdList.Count - 1; i >= 0; i--) {
                var soldiers = dicRows[armyIdList[i]];

                if (soldiers.Count > 0) {
                    for (var j = soldiers.Count - 1; j >= 0; j--) {
                        var go = soldiers[j];
                        if (go != null && go.activeSelf) {
                            var army = new FWUIBasicArmy {id = armyIdList[i]};
                            var rowId = go.GetComponent<SoldierController>().rowCtrl.SoldierRowInfo.id;

                            if (army.dicRows.ContainsKey(rowId)) {
                                army.dicRows[rowId].Add(go);
                            } else {
                                army.dicRows.Add(rowId, new List<GameObject> {go});
                            }

                            attackingArmyList.Add(army);

                            // The target count is fixed at one, so the walk ends with the first
                            // active soldier found.
                            if (attackingArmyList.Count >= targetCount) {
                                break;
                            }
                        } else if (go != null && !go.activeSelf) {
                            soldiers.Remove(go);
                        }
                    }

                    // An army left with no soldiers is removed here but stays in armyIdList for
                    // the restore broadcast below.
                    if (soldiers.Count == 0) {
                        dicRows.Remove(armyIdList[i]);
                    }
                } else {
                    dicRows.Remove(armyIdList[i]);
                }

                if (attackingArmyList.Count >= targetCount) {
                    break;
                }
            }

            // An army entry emptied of soldiers here is dropped with a matching speed-restore
            // broadcast.
            if (dicRows.Count == 0) {
                _soldiersInAttackScope.Remove(dicRows);

                foreach (var armyId in armyIdList) {
                    var moveSpeedBuff = new FWBuffArmySpeedAddition {
                        AdditionValue = Percentage,
                        TotalTime = 0,
                        BuffSource = EntityBufferType_MoveSpeed.Building
                    };
                    var buffList = new List<FWBuffBase> {moveSpeedBuff};

                    Messenger.Broadcast(FWEventType.BufferEvent_Tower_IceAttack, BuffManager.GetEntityId(), armyId, buffList);
                }
            }

            // Nothing is broadcast when every soldier checked was inactive or null.
            if (attackingArmyList.Count > 0) {
                Messenger.Broadcast(FWEventType.BufferEvent_Tower_Attack, BuffManager.GetEntityId(), attackingArmyList, TowerAttack_Type.Basic);
            }
        }
    }
}
