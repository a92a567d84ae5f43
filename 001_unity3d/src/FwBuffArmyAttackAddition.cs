/*
 * Grants a soldier row an attack bonus, which is broadcast as a signed float change. Apply always
 * sends +AdditionValue. A TotalTime of zero or less makes the bonus permanent, and the buff leaves
 * its BuffManager at once without any reversal. Otherwise Update takes the bonus back, either all
 * at once after TotalTime seconds or, with Decrease set, in small per-frame amounts spread over
 * TotalTime.
 */
using System.Collections.Generic;
using UnityEngine;

//buffer: Army's attackValue addition buffer.
public class FWBuffArmyAttackAddition : FWBuffBase
{
    public int AdditionValue { get; set; }
    public int TotalTime { get; set; }
    public bool Decrease { get; set; }
    public EntityBufferType_Attack BuffSource { get; set; }

    /// <summary>
    /// _timeCounter times the all-at-once mode; _decreaseCounter sums what the draining mode has
    /// taken back so far.
    /// </summary>
    float _timeCounter;
    float _decreaseCounter;

    public FWBuffArmyAttackAddition()
    {
        BuffCategory = FWBuffCategory.BuffAffectedSelf;
        TargetType = FWEntityType.SoldierRow;
        Decrease = false;
        _timeCounter = 0;
        _decreaseCounter = 0;
    }

    public override List<FWBuffBase> Apply()
    {
        Actived = true;
        if (TotalTime <= 0)
        {
            Notify(AdditionValue);
            BuffManager.RemoveBuff(this);
            Actived = false;
        }
        else
        {
            // The timed bonus is sent here in both modes; Update takes it back, at once or drained.
            Notify(AdditionValue);
        }
        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone()
    {
        var buff = new FWBuffArmyAttackAddition()
        {
            AdditionValue = this.AdditionValue,
            TotalTime = this.TotalTime,
            Decrease = this.Decrease,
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
            if (!Decrease)
            {
                _timeCounter += Time.deltaTime;
                if (_timeCounter >= TotalTime)
                {
                    Notify(-AdditionValue);
                    BuffManager.RemoveBuff(this);
                    Actived = false;
                }
            }
            else
            {
                // This is the per-frame share of the bonus: AdditionValue 10, TotalTime 5 and
                // deltaTime 0.1 give 0.2. TotalTime is positive here, since Apply deactivates
                // zero-duration buffs before any Update.
                float addVal = Time.deltaTime / TotalTime * AdditionValue;
                if (_decreaseCounter + addVal > AdditionValue)
                {
                    // The last step is cut to the remainder, so 9.9 drained plus a step of 0.2
                    // becomes a step of 0.1, and the total taken back equals AdditionValue
                    // exactly.
                    addVal = AdditionValue - _decreaseCounter;
                    BuffManager.RemoveBuff(this);
                    Actived = false;
                }
                else
                {
                    _decreaseCounter += addVal;
                }
                Notify(-addVal);
            }
        }
    }

    private void Notify(float addition)
    {
        Messenger.Broadcast<int, EntityBufferType_Attack, float>(FWEventType.BufferEvent_SoldierRow_AttackAddition, BuffManager.GetEntityId(), BuffSource,addition);
    }


}
