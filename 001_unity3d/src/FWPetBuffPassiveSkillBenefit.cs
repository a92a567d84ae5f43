/// <summary>
/// Stores pet passive-skill settings: element properties, duration, impact types, trigger, base and
/// top values and a special property. Apply always returns a new empty list, so applying it yields
/// no derived buffs. Clone returns the same instance, so every holder shares and sees changes to
/// these settings.
/// </summary>
public class FWPetBuffPassiveSkillBenefit : FWBuffBase
{
    public int PropertyFire { get; set; }
    public int PropertyWind { get; set; }
    public int PropertyWater { get; set; }

    public int TotalTime { get; set; }

    public System.Collections.Generic.List<FWPetPassiveSkillImpactType> ImpactTypeList { get; set; }
    public FWPetPassiveSkillTriggerType TriggerType { get; set; }

    public int BaseValue { get; set; }
    public int TopValue { get; set; }
    public FWPetPropertyType SpecialProperty { get; set; }

    public FWPetBuffPassiveSkillBenefit()
    {
        BuffCategory = FWBuffCategory.TriggerBuffAffectedOthers;
        TargetType = FWEntityType.Pet;
    }

    public override System.Collections.Generic.List<FWBuffBase> Apply()
    {
        return new System.Collections.Generic.List<FWBuffBase>();
    }

    public override FWBuffBase Clone()
    {
        return this;
    }
}
