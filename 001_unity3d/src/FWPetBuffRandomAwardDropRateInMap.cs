/*
 * Pet-targeted buff holding a percentage and a list of map types; the constructor sets the target
 * type, and Apply returns a new empty list without reading either setting.
 */
using System.Collections.Generic;

public class FWPetBuffRandomAwardDropRateInMap : FWBuffBase
{
	public FWPetBuffRandomAwardDropRateInMap ()
	{
		this.TargetType = FWEntityType.Pet;
	}
	
	
	/// /// <summary>
	/// /// 每个地图奖励增加的比例
	/// /// </summary>
	public int Percent {
		get;
		set;
	}
	
	/// /// <summary>
	/// /// 增加掉落率的地图类型
	/// /// </summary>
	public List<FWPetMapType> MapTypeList {
		get;
		set;
	}

	public override System.Collections.Generic.List<FWBuffBase> Apply ()
	{
		return new System.Collections.Generic.List<FWBuffBase> ();
	}
}
