/*
 * Passes a soldier's evade chance and beat-back flag along in a single broadcast. Apply sends
 * Percentage and BeatBack with the soldier's id, then removes the buff from its BuffManager and
 * clears Actived, so the buff is never active across Updates.
 */
using System.Collections.Generic;
using UnityEngine;

//buffer: Army's evade attack buffer
public class FWBuffArmyEvadeAttack : FWBuffBase
{
    public int Percentage { get; set; }
    public bool BeatBack { get; set; }

    public FWBuffArmyEvadeAttack()
    {
        BuffCategory = FWBuffCategory.BuffAffectedSelf;
        TargetType = FWEntityType.Soldier;
    }

    public override List<FWBuffBase> Apply()
    {
        Actived = true;
        Notify();
        // Removal right after the broadcast makes this a one-shot buff, which is why it needs no
        // Update override.
        BuffManager.RemoveBuff(this);
        Actived = false;
        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone()
    {
        var buff = new FWBuffArmyEvadeAttack()
        {
            Percentage = this.Percentage,
            BeatBack = this.BeatBack,
            BuffCategory = this.BuffCategory,
            TargetType = this.TargetType
        };

        return buff;
    }

    private void Notify()
    {
        Messenger.Broadcast<int, EntityBufferType_SoldierAttackTower, int,bool>(FWEventType.BufferEvent_Soldier_EvadeAttackOdds, BuffManager.GetEntityId(), EntityBufferType_SoldierAttackTower.EvadeAttack,Percentage,BeatBack);
    }
}
