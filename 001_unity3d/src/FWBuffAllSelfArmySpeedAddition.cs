/// <summary>
/// Holds a move-speed bonus (value, duration and source) under the PersistentBuffAffectedOthers
/// category aimed at armies. On each Apply it hands out a new FWBuffArmySpeedAddition carrying
/// those three values, retagged as BuffAffectedSelf on an army, inside a one-element list. Clone
/// returns a separate instance copying all five properties, including category and target type, so
/// later changes to either object stay independent.
/// </summary>
public class FWBuffAllSelfArmySpeedAddition : FWBuffBase
{
    public int AdditionValue { get; set; }
    public int TotalTime { get; set; }
    public EntityBufferType_MoveSpeed BuffSource { get; set; }

    public FWBuffAllSelfArmySpeedAddition()
    {
        BuffCategory = FWBuffCategory.PersistentBuffAffectedOthers;
        TargetType = FWEntityType.Army;
    }

    public override System.Collections.Generic.List<FWBuffBase> Apply()
    {
        FWBuffArmySpeedAddition tmpBuff = new FWBuffArmySpeedAddition
        {
            AdditionValue = AdditionValue,
            TotalTime = TotalTime,
            BuffSource = BuffSource,
            BuffCategory = FWBuffCategory.BuffAffectedSelf,
            TargetType = FWEntityType.Army
        };

        System.Collections.Generic.List<FWBuffBase> list = new System.Collections.Generic.List<FWBuffBase>();
        list.Add(tmpBuff);
        return list;
    }

    public override FWBuffBase Clone()
    {
        FWBuffAllSelfArmySpeedAddition tmpClone = new FWBuffAllSelfArmySpeedAddition
        {
            AdditionValue = AdditionValue,
            TotalTime = TotalTime,
            BuffSource = BuffSource,
            BuffCategory = BuffCategory,
            TargetType = TargetType
        };
        return tmpClone;
    }
}
