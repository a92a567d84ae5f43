/*
 * Adds a move-speed bonus to an army by broadcasting signed changes. Apply sends +AdditionValue.
 * If TotalTime is zero or less, the buff is removed at once and the bonus is never taken back.
 * Otherwise Update sends -AdditionValue after TotalTime seconds and then removes the buff.
 */
using System.Collections.Generic;
using UnityEngine;

//buffer: Army's moveSpeed addition buffer.
public class FWBuffArmySpeedAddition : FWBuffBase
{
    public int AdditionValue { get; set; }
    public int TotalTime { get; set; }
    public EntityBufferType_MoveSpeed BuffSource { get; set; }
    float _timeCounter;

    public FWBuffArmySpeedAddition()
    {
        BuffCategory = FWBuffCategory.BuffAffectedSelf;
        TargetType = FWEntityType.Army;
        _timeCounter = 0;
    }

    public override List<FWBuffBase> Apply()
    {
        Actived = true;
        // Notify comes before the duration check so that permanent bonuses are still sent.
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
        var buff = new FWBuffArmySpeedAddition()
        {
            AdditionValue = this.AdditionValue,
            TotalTime = this.TotalTime,
            BuffSource = this.BuffSource,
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
            // TotalTime is whole seconds compared with float time, so 3 ends on the first frame at
            // or after 3.0 seconds.
            if (_timeCounter >= TotalTime)
            {
                Notify(-AdditionValue);
                BuffManager.RemoveBuff(this);
                Actived = false;
            }
        }       
    }

    public void Notify(int addition)
    {
        Messenger.Broadcast<int, EntityBufferType_MoveSpeed, int>(FWEventType.BufferEvent_Army_MoveSpeedAddition, BuffManager.GetEntityId(), BuffSource, addition);
    }
}
