/*
 * Gives a tower a repeating attack cycle of single shots followed by one multi-target shot. It is
 * driven by the same kinds of Messenger events as a slowing attack but does not slow armies. Apply
 * subscribes the enter/leave and attack-speed handlers, Unload detaches them, and Update fires
 * NotifyToAttack each time the interval set by the latest speed event elapses. Soldiers in range
 * are kept per army in arrival order, and shots go to the first army.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWBuffTowerMultiShotAttack : FWBuffBase {
    private readonly List<Dictionary<int, List<GameObject>>> _soldiersInAttackScope;
    private float _attackSpeed;
    private float _timeCounter;
    /// <summary>
    /// Single shots fired in the current cycle; reset to zero after each multi-target shot.
    /// </summary>
    private int _attackTimes;

    public FWBuffTowerMultiShotAttack() {
        BuffCategory = FWBuffCategory.BuffWithLogic;
        TargetType = FWEntityType.Tower;
        _soldiersInAttackScope = new List<Dictionary<int, List<GameObject>>>();
        _attackTimes = 0;
    }

    public int TimesInOneCircle { get; set; }

    public int TargetCount { get; set; }

    /// <summary>
    /// A speed of zero or less deactivates the buff and leaves the old interval and counter
    /// untouched until a positive speed arrives.
    /// </summary>
    private void OnAttackSpeedChanged(int entityId, float speed) {
        if (entityId == BuffManager.GetEntityId()) {
            Actived = speed > 0;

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

        // A new army gets its own single-key entry at the end of the list, behind armies already
        // in range.
        if (!isArmyExist) {
            var dicRows = new Dictionary<int, List<GameObject>> {{armyId, new List<GameObject> {soldierObj}}};

            _soldiersInAttackScope.Add(dicRows);
        }
    }

    private void LeaveAttackScope(int entityId, int armyId, GameObject soldierObj) {
        if (entityId != BuffManager.GetEntityId()) {
            return;
        }

        foreach (var rows in _soldiersInAttackScope) {
            if (rows != null && rows.ContainsKey(armyId)) {
                rows[armyId].Remove(soldierObj);

                // The army's entry is dropped once its last soldier leaves.
                if (rows[armyId].Count <= 0) {
                    _soldiersInAttackScope.Remove(rows);
                }
                break;
            }
        }
    }

    public override List<FWBuffBase> Apply() {
        Messenger.AddListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_IntoAttackScope, IntoAttackScope);
        Messenger.AddListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_LeaveAttackScope, LeaveAttackScope);
        Messenger.AddListener<int, float>(FWEventType.BufferEvent_Tower_AttackSpeedChanged, OnAttackSpeedChanged);
        Messenger.Broadcast(FWEventType.BufferEvent_Tower_AttackBuffAdded, BuffManager.GetEntityId());

        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone() {
        var buff = new FWBuffTowerMultiShotAttack {
            TimesInOneCircle = TimesInOneCircle,
            TargetCount = TargetCount,
            BuffCategory = BuffCategory,
            TargetType = TargetType
        };

        return buff;
    }
    public override void Unload() {
        base.Unload();
        Actived = false;
        Messenger.RemoveListener<int, float>(FWEventType.BufferEvent_Tower_AttackSpeedChanged, OnAttackSpeedChanged);
        Messenger.RemoveListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_IntoAttackScope, IntoAttackScope);
        Messenger.RemoveListener<int, int, GameObject>(FWEventType.BufferEvent_Soldier_LeaveAttackScope, LeaveAttackScope);
    }

    /// <summary>
    /// Stays inactive until a positive attack speed arrives; the counter resets after each shot,
    /// discarding any overshoot.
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

    private void NotifyToAttack() {
        if (_soldiersInAttackScope.Count > 0) {
            // Example: TimesInOneCircle 3 and TargetCount 4 give three one-target shots, then one
            // shot at up to four soldiers, and then the cycle repeats.
            var isShootingAtSingle = _attackTimes < TimesInOneCircle;

            var targetCount = isShootingAtSingle ? 1 : TargetCount;

            var attackingArmyList = new List<FWUIBasicArmy>();
            var dicRows = _soldiersInAttackScope[0];
            var armyIdList = new List<int>(dicRows.Keys);

            for (var i = armyIdList.Count - 1; i >= 0; i--) {
                var soldiers = dicRows[armyIdList[i]];

                if (soldiers.Count > 0) {
                    // Walks the newest soldiers first and removes inactive ones; each active
                    // soldier becomes a separate FWUIBasicArmy entry with its row id until
                    // targetCount entries exist.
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

                            if (attackingArmyList.Count >= targetCount) {
                                break;
                            }
                        } else if (go != null && !go.activeSelf) {
                            soldiers.Remove(go);
                        }
                    }

                    if (soldiers.Count == 0) {
                        dicRows.Remove(armyIdList[i]);
                    }
                } else {
                    dicRows.Remove(armyIdList[i]);
                }

                // Removing an emptied army entry inside the loop keeps _soldiersInAttackScope from
                // holding an entry with no soldiers.
                if (dicRows.Count == 0) {
                    _soldiersInAttackScope.Remove(dicRows);
                }

                // Since each entry holds one army, all targets come from that army, and fewer are
                // hit if it has fewer active soldiers than targetCount.
                if (attackingArmyList.Count >= targetCount) {
                    break;
                }
            }

            if (attackingArmyList.Count > 0) {
                Messenger.Broadcast(FWEventType.BufferEvent_Tower_Attack, BuffManager.GetEntityId(), attackingArmyList, TowerAttack_Type.Basic);
                // The cycle advances only when something was hit; a volley that finds fewer than
                // TargetCount soldiers still counts and resets the cycle.
                _attackTimes = isShootingAtSingle ? _attackTimes + 1 : 0;
            }
        }
    }
}
