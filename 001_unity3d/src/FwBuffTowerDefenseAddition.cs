/*
 * Adds a defense bonus to a tower through signed broadcasts. Apply sends +AdditionValue. With
 * TotalTime zero or less, the buff leaves its BuffManager at once and the bonus is kept. Otherwise
 * Update sends -AdditionValue once TotalTime seconds have passed, then removes the buff.
 */
using System.Collections.Generic;
using UnityEngine;
//buffer: Tower's defense addition buffer.
public class FWBuffTowerDefenseAddition : FWBuffBase
{
    public int AdditionValue { get; set; }
    public int TotalTime { get; set; }
    public EntityBufferType_Defense BuffSource { get; set; }

    float _timeCounter;

    public FWBuffTowerDefenseAddition()
    {
        BuffCategory = FWBuffCategory.BuffAffectedSelf;
        TargetType = FWEntityType.Tower;
        _timeCounter = 0;
    }

    public override List<FWBuffBase> Apply()
    {
        Actived = true;
        // Sending before the duration check means permanent bonuses are applied as well.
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
        // The unqualified BuffSource on the right-hand side still reads this instance's value,
        // because initializer values are evaluated outside the new object.
        var buff = new FWBuffTowerDefenseAddition()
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
            _timeCounter += Time.deltaTime;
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
        Messenger.Broadcast<int, EntityBufferType_Defense, int>(FWEventType.BufferEvent_Tower_DefenseAddition, BuffManager.GetEntityId(), BuffSource, addition);
    }
}
