/*
 * Fills the fighting strength info page. Start adds the open tween, hooks the back button and
 * calls initData once. initData takes the total combat power from PackageAndBuildData.CalcFight
 * and derives several values from it: the camp bonus percent, the bag capacity bonus, and the next
 * threshold for each. It also fills the per-building and pet power labels and three unlock
 * progress bars. The back button only broadcasts U2U_RemoveFightStrengthInfoPanel, so whoever
 * listens for that event removes the page.
 */
using UnityEngine;

public class FightingStrengthPage : MonoBehaviour {
	public GameObject buttonBack_;	
	public GameObject fightingStrength_;
    public GameObject militaryCampAdd_;
    public GameObject defenseAdd_;
    public GameObject cannonAdd_;
    public GameObject petAdd_;
    public GameObject militaryCampAddProgress_;
    public GameObject defenseAddProgress_;
    public GameObject cannonAddProgress_;    
    // Use this for initialization
    void Start () {
        //add open Animation
        PackageAndBuildData.AddTweenScale(this.gameObject, delegate
        {
        });

        UIEventListener.Get(buttonBack_).onClick = onButtonBackClicked;

		initData ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void onButtonBackClicked(GameObject obj)
	{
        Messenger.Broadcast(FWEventType.U2U_RemoveFightStrengthInfoPanel);
	}
	
	void initData()
	{
		FWUIUserData userData = FWUserManager.GetInstance ().GetUserData ();
        int totalCombatPower = PackageAndBuildData.GetInstance().CalcFight();
		fightingStrength_.GetComponent<UILabel> ().text = totalCombatPower.ToString ();

        int attributePrecent = 4;
        // Integer division happens first, so every full 300 power gives 4 percent. For example,
        // 1000 power gives 1000 / 300 = 3, then 3 * 4 = 12, shown as "+12%".
        int militaryAdd = totalCombatPower / 300 * attributePrecent;
        UILabel militaryCampAddLabel = transform.FindChild("PageBkg/ContentBkg/Top/TopRightCamp/TipBkg/AddAttributeLabel").GetComponent<UILabel>();
		militaryCampAddLabel.text = formatNum (militaryAdd, true);

        // Every full 150 power adds one capacity; for example, 1000 power gives 1000 / 150 = 6,
        // shown as "+6".
        int capacityAdd = totalCombatPower / 150;
        UILabel capacityAddLabel = transform.FindChild("PageBkg/ContentBkg/Top/TopRightBag/TipBkg/AddAttributeLabel").GetComponent<UILabel>();
		capacityAddLabel.text = formatNum(capacityAdd, false);
		

		//init bottom label
		bool isMax = false;
		GameObject maxBkg = transform.FindChild("PageBkg/ContentBkg/Middle/Max").gameObject;
		GameObject bBkg = transform.FindChild("PageBkg/ContentBkg/Middle/Normal").gameObject;
		if (isMax) {
			maxBkg.SetActive(true);
			bBkg.SetActive(false);
		}else {
			bBkg.SetActive(true);
			maxBkg.SetActive(false);
			//init two data
			GameObject campBkg = transform.FindChild("PageBkg/ContentBkg/Middle/Normal/Camp").gameObject;
			GameObject campMaxBkg = transform.FindChild("PageBkg/ContentBkg/Middle/Normal/CampMax").gameObject;
			bool isCampMax = false;
			if (isCampMax) {
				campBkg.SetActive(false);
				campMaxBkg.SetActive(true);
			}else {
				campBkg.SetActive(true);
				campMaxBkg.SetActive(false);
				// Bonus at the next tier, one 4 percent step above the current one, so 12 becomes
				// 16.
				int campAddtional = militaryAdd + attributePrecent;
				UILabel campAddLabel = transform.FindChild("PageBkg/ContentBkg/Middle/Normal/Camp/TipBkg/AddAttributeLabel").GetComponent<UILabel>();
				if (campAddLabel) {
					campAddLabel.text = formatNum(campAddtional, true);
				}

                // Power needed for that next tier is the next multiple of 300 strictly above the
                // current power: 1000 gives (3 + 1) * 300 = 1200, and exactly 900 also gives 1200.
                int requirePower = (totalCombatPower / 300 + 1) * 300;
				UILabel pLabel = transform.FindChild("PageBkg/ContentBkg/Middle/Normal/Camp/PowerAddBkg/PowerAddLabel").GetComponent<UILabel>();
				if (pLabel) {
					pLabel.text = requirePower.ToString();
				}
			}
			
			GameObject bagBkg = transform.FindChild("PageBkg/ContentBkg/Middle/Normal/Bag").gameObject;
			GameObject bagMaxBkg = transform.FindChild("PageBkg/ContentBkg/Middle/Normal/BagMax").gameObject;
			// Once bagSize reaches PackageAndBuildData.MAX_BAG_SIZE, the Bag block is hidden and
			// BagMax is shown instead.
			bool isBagMax = userData.bagSize >= PackageAndBuildData.MAX_BAG_SIZE ? true : false;
			if (isBagMax) {
				bagBkg.SetActive(false);
				bagMaxBkg.SetActive(true);
			}else {
				bagBkg.SetActive(true);
				bagMaxBkg.SetActive(false);
				// The next bag tier is one more capacity, reached at the next multiple of 150:
				// 1000 power gives 7, which needs (6 + 1) * 150 = 1050.
				int bagAddtional = capacityAdd + 1;
				UILabel bagAddLabel = transform.FindChild("PageBkg/ContentBkg/Middle/Normal/Bag/TipBkg/AddAttributeLabel").GetComponent<UILabel>();
				if (bagAddLabel) {
					bagAddLabel.text = formatNum(bagAddtional, false);
				}
                int requirePower = (totalCombatPower / 150 + 1) * 150;
				UILabel pLabel = transform.FindChild("PageBkg/ContentBkg/Middle/Normal/Bag/PowerAddBkg/PowerAddLabel").GetComponent<UILabel>();
				if (pLabel) {
					pLabel.text = requirePower.ToString();
				}
			}
		}

        //gameObject attribute data
        militaryCampAdd_.GetComponent<UILabel>().text = formatNum(userData.CalcCombatPowerforBuildType(BuildType.barracks), false);
        defenseAdd_.GetComponent<UILabel>().text = formatNum(userData.CalcCombatPowerforBuildType(BuildType.turret), false);
        cannonAdd_.GetComponent<UILabel>().text = formatNum(userData.CalcCombatPowerforBuildType(BuildType.smithery), false);
        petAdd_.GetComponent<UILabel>().text = formatNum(userData.CalcCombatPowerforPets(), false);

        var militaryProgress = PackageAndBuildData.GetInstance().GetBuildUnLockProgress(BuildType.barracks);
        // GetBuildUnLockProgress is read as a pair, the first entry over the second; with fewer
        // than two entries the bar keeps its current value. Multiplying by 1f makes the division
        // floating point, so 3 of 4 gives 0.75 rather than 0.
        if(militaryProgress.Count >= 2)
        {
            militaryCampAddProgress_.GetComponent<UIProgressBar>().value = (militaryProgress[0]*1f) / (militaryProgress[1]);
        }

        var defenseProgress = PackageAndBuildData.GetInstance().GetBuildUnLockProgress(BuildType.turret);
        if(defenseProgress.Count >= 2)
        {
            defenseAddProgress_.GetComponent<UIProgressBar>().value = (defenseProgress[0]*1f) / (defenseProgress[1]);
        }

        var cannonProgress = PackageAndBuildData.GetInstance().GetBuildUnLockProgress(BuildType.smithery);
        if(cannonProgress.Count >= 2)
        {
            cannonAddProgress_.GetComponent<UIProgressBar>().value = (cannonProgress[0]*1f) / (cannonProgress[1]);
        }
    }

	string formatNum(int num, bool isPercent = false){
		string str = string.Empty;
		// Non-negative numbers get a leading plus sign and isPercent appends a percent sign, so
		// formatNum(12, true) returns "+12%".
		if (num >= 0) {
			str = "+" + num.ToString();
		}else {
			str = "-" + num.ToString();
		}
		if (isPercent) {
			str += "%";
		}
		return str;
	}
}
