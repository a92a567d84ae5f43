/*
 * Carries a pet-sourced attack bonus. When applied, it produces one new FWBuffArmyAttackAddition
 * with the same value, duration and source, categorised BuffAffectedSelf so that a receiving
 * FWBuffManager applies it as soon as it is added. Clone copies all five settings into a fresh
 * instance.
 */
using System.Collections.Generic;

public class FWBuffAllSelfArmyAttackAddition : FWBuffBase {
	public FWBuffAllSelfArmyAttackAddition() {
        BuffCategory = FWBuffCategory.PersistentBuffAffectedOthers;
        TargetType = FWEntityType.SoldierRow;
    }

	public int AdditionValue { get; set; }
	public int TotalTime { get;set; }
	public EntityBufferType_Attack BuffSource { get; set; }

	/// <summary>
	/// Returns a fresh buff on each call, so each receiving manager owns its own copy.
	/// </summary>
	public override List<FWBuffBase> Apply() {

		var buff = new FWBuffArmyAttackAddition {
			AdditionValue = AdditionValue,
			TotalTime = TotalTime,
			BuffSource = BuffSource,
            BuffCategory = FWBuffCategory.BuffAffectedSelf,
            TargetType = FWEntityType.SoldierRow
		};

        var buffList = new List<FWBuffBase> { buff };

        return buffList;
	}

    public override FWBuffBase Clone() {
	    var buff = new FWBuffAllSelfArmyAttackAddition {
	        AdditionValue = AdditionValue,
	        TotalTime = TotalTime,
	        BuffSource = BuffSource,
	        BuffCategory = BuffCategory,
	        TargetType = TargetType
	    };

        return buff;
    }
}
