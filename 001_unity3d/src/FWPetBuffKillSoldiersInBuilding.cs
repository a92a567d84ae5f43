/// <summary>
/// Pet-targeted buff with two integer settings, a per-building soldier count and a building limit;
/// the constructor sets the target type, and Apply returns a new empty list.
/// </summary>
public class FWPetBuffKillSoldiersInBuilding : FWBuffBase
{
	public FWPetBuffKillSoldiersInBuilding ()
	{
		this.TargetType = FWEntityType.Pet;
	}
	
	/// /// <summary>
	/// /// 每个建筑物消灭兵数
	/// /// </summary>
	public int SoldierCountPerBuilding {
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
