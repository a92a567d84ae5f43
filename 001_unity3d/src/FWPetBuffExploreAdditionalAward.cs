/*
 * Pet-targeted buff carrying a list of extra award items; the constructor sets the target type and
 * Apply returns a new empty list.
 */
using System.Collections.Generic;

public class FWPetBuffExploreAdditionalAward : FWBuffBase
{
	public FWPetBuffExploreAdditionalAward ()
	{
		this.TargetType = FWEntityType.Pet;
	}

	/// /// <summary>
	/// /// 额外掉落物品
	/// /// </summary>
	public List<FWPetMapBaseAwardItem> AwardList {
		get;
		set;
	}

	public override System.Collections.Generic.List<FWBuffBase> Apply ()
	{
		return new List<FWBuffBase> ();
	}
}
