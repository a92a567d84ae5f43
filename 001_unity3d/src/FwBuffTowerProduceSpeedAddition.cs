/*
 * Adds a production-speed bonus to a tower through signed broadcasts. Apply sends +AdditionValue.
 * A TotalTime of zero or less leaves the bonus in place and removes the buff at once. Otherwise
 * Update sends -AdditionValue after TotalTime seconds and removes the buff.
 */
using System.Collections.Generic;
using UnityEngine;
//buffer: Tower's addition buffer.
public class FWBuffTowerProduceSpeedAddition : FWBuffBase
{
    public int AdditionValue { get; set; }
    public int TotalTime { get; set; }
    public EntityBufferType_Produce BuffSource { get; set; }
    /// <summary>
    /// Not set in the constructor; as a float field it starts at 0, and each clone gets its own
    /// counter.
    /// </summary>
    float _timeCounter;

    public FWBuffTowerProduceSpeedAddition()
    {
        BuffCategory = FWBuffCategory.BuffAffectedSelf;
        TargetType = FWEntityType.Tower;
    }

    public override List<FWBuffBase> Apply()
    {
        Actived = true;
        Notify(AdditionValue);
        if (TotalTime <= 0)
        {
            BuffManager.RemoveBuff(this);
            Actived = false;
        }
        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone()
    {
        var buff = new FWBuffTowerProduceSpeedAddition()
        {
            AdditionValue = this.AdditionValue,
            TotalTime = this.TotalTime,
            BuffSource = BuffSource,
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
            _timeCounter += Time.deltaTime ;
            // For example, TotalTime 10 ends on the first frame where the summed deltaTime reaches
            // 10.0.
            if (_timeCounter >= TotalTime)
            {
                Notify(-AdditionValue);
                BuffManager.RemoveBuff(this);
                Actived = false;
            }
        }
    }

    private void Notify(int addition)
    {
        Messenger.Broadcast<int,  EntityBufferType_Produce,int>(FWEventType.BufferEvent_Tower_ProduceSpeedAddition, BuffManager.GetEntityId(), BuffSource, addition);
    }
}
