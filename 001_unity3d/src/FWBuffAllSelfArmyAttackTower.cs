/*
 * Carries a soldier tower-attack effect: Apply yields one new FWBuffArmyAttackTower with the same
 * Percentage and Distance, categorised BuffWithLogic. A receiving FWBuffManager therefore applies
 * it when added and rejects a second buff of that type. Clone copies the settings into a new
 * instance.
 */
using System.Collections.Generic;

public class FWBuffAllSelfArmyAttackTower : FWBuffBase {
	public FWBuffAllSelfArmyAttackTower() {
        BuffCategory = FWBuffCategory.PersistentBuffAffectedOthers;
        TargetType = FWEntityType.Soldier;
    }

	public int Percentage { get; set; }
	public int Distance { get; set; }

	public override List<FWBuffBase> Apply() {

        var buff = new FWBuffArmyAttackTower {
            Percentage = Percentage,
            Distance = Distance,
            BuffCategory = FWBuffCategory.BuffWithLogic,
            TargetType = FWEntityType.Soldier
		};

        var buffList = new List<FWBuffBase> { buff };

        return buffList;
    }

    public override FWBuffBase Clone() {
	    var buff = new FWBuffAllSelfArmyAttackTower {
	        Percentage = Percentage,
	        Distance = Distance,
	        BuffCategory = BuffCategory,
	        TargetType = TargetType
	    };

        return buff;
    }

}
