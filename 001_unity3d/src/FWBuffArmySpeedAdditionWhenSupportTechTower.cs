/// <summary>
/// Is typed as a TriggerBuffAffectedOthers buff whose target type is Tower, yet its Apply produces
/// a buff for an army. Each Apply returns a new one-element list holding an FWBuffArmySpeedAddition
/// that carries this bonus value and source, with TotalTime fixed at 0, category BuffAffectedSelf
/// and target Army. Clone returns a separate instance copying value, source, category and target
/// type.
/// </summary>
public class FWBuffArmySpeedAdditionWhenSupportTechTower : FWBuffBase
{
    public int AdditionValue { get; set; }
    public EntityBufferType_MoveSpeed BuffSource { get; set; }
    
    public FWBuffArmySpeedAdditionWhenSupportTechTower()
    {
        BuffCategory = FWBuffCategory.TriggerBuffAffectedOthers;
        TargetType = FWEntityType.Tower;
    }

    public override System.Collections.Generic.List<FWBuffBase> Apply()
    {
        FWBuffArmySpeedAddition tmpBuff = new FWBuffArmySpeedAddition
        {
            AdditionValue = AdditionValue,
            TotalTime = 0,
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
        FWBuffArmySpeedAdditionWhenSupportTechTower tmpClone = new FWBuffArmySpeedAdditionWhenSupportTechTower
        {
            AdditionValue = AdditionValue,
            BuffSource = BuffSource,
            BuffCategory = BuffCategory,
            TargetType = TargetType
        };
        return tmpClone;
    }
}
