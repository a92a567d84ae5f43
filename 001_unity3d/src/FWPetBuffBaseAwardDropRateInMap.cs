/// <summary>
/// Pet-targeted buff with an integer Percent; the constructor sets the target type and Apply
/// returns a new empty list.
/// </summary>
public class FWPetBuffBaseAwardDropRateInMap : FWBuffBase
{
	public FWPetBuffBaseAwardDropRateInMap ()
	{
		this.TargetType = FWEntityType.Pet;
	}
	
	/// /// <summary>
	/// /// 降低地图奖励掉落概率的比例
	/// /// </summary>
	public int Percent {
		get;
		set;
	}

	public override System.Collections.Generic.List<FWBuffBase> Apply ()
	{
		return new System.Collections.Generic.List<FWBuffBase> ();
	}
}
