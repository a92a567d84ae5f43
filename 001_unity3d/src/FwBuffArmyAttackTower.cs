/*
 * Gives a soldier one chance to break through to a tower. Apply subscribes to the can-attack-tower
 * event. The first such event that lists this soldier rolls against Percentage, broadcasts an
 * attack order on success, and deactivates the buff either way. Unload deactivates it and removes
 * the listener.
 */
using System.Collections.Generic;
using UnityEngine;
//buffer: Army has chance to break through the tower's defend line and attack tower.
public class FWBuffArmyAttackTower : FWBuffBase
{
    public int Percentage { get; set; }
    public int Distance { get; set; }

    public FWBuffArmyAttackTower()
    {
        BuffCategory = FWBuffCategory.BuffWithLogic;
        TargetType = FWEntityType.Soldier;
    }

    public override List<FWBuffBase> Apply()
    {
        Actived = true;
        Messenger.AddListener<List<int>, int>(FWEventType.BufferEvent_Soldier_CanAttackTower, NotifyAttackTower);
        return new List<FWBuffBase>();
    }

    private void NotifyAttackTower(List<int> soldierIdList, int towerId)
    {
        // Events after the single roll are ignored until Unload removes the listener.
        if (!Actived) return;

        int soldierId = BuffManager.GetEntityId();
        if (soldierIdList != null && soldierIdList.Contains(soldierId))
        {
            // Random.Range(0, 100) returns 0 to 99 and the test below uses <=, so Percentage 30
            // succeeds on 31 of 100 values, and 99 or more succeeds every time.
            int rand = Random.Range(0, 100);
            if (rand <= Percentage)
            {
                Messenger.Broadcast<int,int, EntityBufferType_SoldierAttackTower>(FWEventType.BufferEvent_Soldier_AttackTower, soldierId,towerId,EntityBufferType_SoldierAttackTower.Attack);
            }

            Actived = false;
        }
    }

    public override FWBuffBase Clone()
    {
        var buff = new FWBuffArmyAttackTower()
        {
            Percentage = this.Percentage,
            Distance = this.Distance,
            BuffCategory = this.BuffCategory,
            TargetType = this.TargetType
        };

        return buff;
    }

    public override void Unload()
    {
        base.Unload();
        Actived = false;
        Messenger.RemoveListener<List<int>, int>(FWEventType.BufferEvent_Soldier_CanAttackTower, NotifyAttackTower);
    }

    public override void Update()
    {
        if (!Actived) return;

        base.Update();
    }
}
