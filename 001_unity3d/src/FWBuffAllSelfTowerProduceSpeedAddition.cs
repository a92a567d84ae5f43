/// <summary>
/// Holds a production-speed bonus value and its source under the PersistentBuffAffectedOthers
/// category aimed at towers. Each Apply returns a fresh one-element list holding a new
/// FWBuffTowerProduceSpeedAddition with those two values, retagged BuffAffectedSelf on a tower; no
/// duration is set on it, since this class has none to pass. Clone gives a separate instance
/// copying all four properties.
/// </summary>
public class FWBuffAllSelfTowerProduceSpeedAddition : FWBuffBase
{
    public int AdditionValue { get; set; }
    public EntityBufferType_Produce BuffSource { get; set; }
    
    public FWBuffAllSelfTowerProduceSpeedAddition()
    {
        BuffCategory = FWBuffCategory.PersistentBuffAffectedOthers;
        TargetType = FWEntityType.Tower;
    }

    public override System.Collections.Generic.List<FWBuffBase> Apply()
    {
        FWBuffTowerProduceSpeedAddition tmpBuff = new FWBuffTowerProduceSpeedAddition
        {
            AdditionValue = AdditionValue,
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
        FWBuffAllSelfTowerProduceSpeedAddition tmpClone = new FWBuffAllSelfTowerProduceSpeedAddition
        {
            AdditionValue = AdditionValue,
            BuffSource = BuffSource,
            BuffCategory = BuffCategory,
            TargetType = TargetType
        };
        return tmpClone;
    }
}
