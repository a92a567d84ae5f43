/// <summary>
/// Holds a defense bonus (value, duration and source) under the PersistentBuffAffectedOthers
/// category aimed at towers. Every Apply builds a new FWBuffTowerDefenseAddition with those three
/// values, retagged as BuffAffectedSelf on a tower, and returns it as the only element of a fresh
/// list. Clone produces an independent instance that copies all five properties, including any
/// category or target type changed after construction.
/// </summary>
public class FWBuffAllSelfTowerDefenseAddition : FWBuffBase
{
    public int AdditionValue { get; set; }
    public int TotalTime { get; set; }
    public EntityBufferType_Defense BuffSource { get; set; }

    public FWBuffAllSelfTowerDefenseAddition()
    {
        BuffCategory = FWBuffCategory.PersistentBuffAffectedOthers;
        TargetType = FWEntityType.Tower;
    }

    public override System.Collections.Generic.List<FWBuffBase> Apply()
    {
        FWBuffTowerDefenseAddition tmpBuff = new FWBuffTowerDefenseAddition
        {
            AdditionValue = AdditionValue,
            TotalTime = TotalTime,
            BuffSource = BuffSource,
            BuffCategory = FWBuffCategory.BuffAffectedSelf,
            TargetType = FWEntityType.Tower
        };

        System.Collections.Generic.List<FWBuffBase> list = new System.Collections.Generic.List<FWBuffBase>();
        list.Add(tmpBuff);
        return list;
    }

    public override FWBuffBase Clone()
    {
        FWBuffAllSelfTowerDefenseAddition tmpClone = new FWBuffAllSelfTowerDefenseAddition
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
