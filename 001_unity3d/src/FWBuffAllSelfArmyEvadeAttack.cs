/*
 * Carries an evade effect on soldiers: Apply yields one new FWBuffArmyEvadeAttack copying
 * Percentage and BeatBack, categorised BuffAffectedSelf so a receiving FWBuffManager applies it
 * when added. Clone returns a separate instance with the same settings and category.
 */
using System.Collections.Generic;

public class FWBuffAllSelfArmyEvadeAttack : FWBuffBase {
	public FWBuffAllSelfArmyEvadeAttack() {
        BuffCategory = FWBuffCategory.PersistentBuffAffectedOthers;
        TargetType = FWEntityType.Soldier;
    }

	public int Percentage { get; set; }
	public bool BeatBack { get; set; }

	public override List<FWBuffBase> Apply() {
		var buff = new FWBuffArmyEvadeAttack {
			Percentage = Percentage,
			BeatBack = BeatBack,
            BuffCategory = FWBuffCategory.BuffAffectedSelf,
            TargetType = FWEntityType.Soldier
		};

        var buffList = new List<FWBuffBase>{buff};

        return buffList;
	}

    public override FWBuffBase Clone() {

	    var buff = new FWBuffAllSelfArmyEvadeAttack {
	        Percentage = Percentage,
	        BeatBack = BeatBack,
	        BuffCategory = BuffCategory,
	        TargetType = TargetType
	    };

        return buff;
    }
}
