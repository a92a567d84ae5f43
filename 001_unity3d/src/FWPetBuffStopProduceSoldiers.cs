/// <summary>
/// Pet-targeted buff holding a stop time and a building limit; the constructor sets the target type
/// and Apply returns a new empty list.
/// </summary>
public class FWPetBuffStopProduceSoldiers : FWBuffBase
{
	public FWPetBuffStopProduceSoldiers ()
	{
		this.TargetType = FWEntityType.Pet;
	}
	
	/// /// <summary>
	/// /// 停兵时间
	/// /// </summary>
	public int StopTime {
		get;
		set;
	}
	
	/// /// <summary>
	/// /// 影响的建筑数目，从buildingPosList第一个算起,为0时候无限制
	/// /// </summary>
	public int BuildingCountAffected {
		get;
		set;
	}


	public override System.Collections.Generic.List<FWBuffBase> Apply ()
	{
		return new System.Collections.Generic.List<FWBuffBase> ();
	}
}
