/*
 * Keeps a soldier hidden for a fixed time. Apply marks the buff active and sends the hidden
 * signal. Each Update then adds the frame's deltaTime until TotalTime seconds pass, sends the
 * unhidden signal and removes the buff from its BuffManager. Clone copies only the configuration,
 * so each copy times from zero.
 */
using System.Collections.Generic;
using UnityEngine;

//buffer: Army's hiding buffer
public class FWBuffArmyHiding : FWBuffBase
{
    float _timeCounter = 0;
    public int TotalTime { get; set; }

    public FWBuffArmyHiding()
    {
        BuffCategory = FWBuffCategory.BuffAffectedSelf;
        TargetType = FWEntityType.Soldier;
        _timeCounter = 0;
    }

    public override List<FWBuffBase> Apply()
    {
        Actived = true;
        Notify(true);
        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone()
    {
        var buff = new FWBuffArmyHiding()
        {
            TotalTime = this.TotalTime,
            BuffCategory = this.BuffCategory,
            TargetType = this.TargetType
        };

        return buff;
    }

    public override void Update()
    {
        base.Update();

        if (Actived)
        {
            _timeCounter += Time.deltaTime;
            // A TotalTime of zero or less ends the buff on its first active Update.
            if (_timeCounter >= TotalTime)
            {
                Notify(false);
                BuffManager.RemoveBuff(this);
                Actived = false;
            }
        }
    }

    private void Notify(bool hide)
    {
    }
}
