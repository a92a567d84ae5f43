/// <summary>
/// Persistent aura aimed at armies whose Apply yields an army hiding buff.
/// </summary>
public class FWBuffAllSelfArmyHiding : FWBuffBase
{
    public int TotalTime { get; set; }

    public FWBuffAllSelfArmyHiding()
    {
        BuffCategory = FWBuffCategory.PersistentBuffAffectedOthers;
        TargetType = FWEntityType.Army;
    }

    public override System.Collections.Generic.List<FWBuffBase> Apply()
    {
        FWBuffArmyHiding tmpBuff = new FWBuffArmyHiding
        {
            TotalTime = TotalTime,
            BuffCategory = FWBuffCategory.BuffAffectedSelf,
            TargetType = FWEntityType.Army
        };

        System.Collections.Generic.List<FWBuffBase> list = new System.Collections.Generic.List<FWBuffBase>();
        list.Add(tmpBuff);
        return list;
    }

    /// <summary>
    /// The clone also copies category and target type, so it keeps any values changed after
    /// construction instead of the constructor defaults.
    /// </summary>
    public override FWBuffBase Clone()
    {
        FWBuffAllSelfArmyHiding tmpClone = new FWBuffAllSelfArmyHiding
        {
            TotalTime = TotalTime,
            BuffCategory = BuffCategory,
            TargetType = TargetType
        };
        return tmpClone;
    }
}
