// Pet level-up window (view UI/PetPage/PetUpgradeWindow): the old and new level and properties; closing it tells the feeding view what the upgrade brought.
using UnityEngine;

public class PetUpgradeWindow : MonoBehaviour
{
    /// <summary>
    /// Told, as the window closes, which kind of upgrade happened, so the opener can carry on from
    /// it.
    /// </summary>
    public interface IPetUpgradeWindow
    {
        void onViewClosed(PetUpgradeWindow.UpgradeType upgradeType);
    }

    /// <summary>
    /// The kind an upgrade is given, chosen in onButtonCloseClicked. A new combat skill wins over a
    /// new passive tier, and UPGRADE_LEVEL is used when neither applies.
    /// </summary>
    public enum UpgradeType
    {
        UPGRADE_LEVEL,
        UPGRADE_NEW_SKILL,
        UPGRADE_GUIDE_EQUIP_GENIUS,
    }

    /// <summary>
    /// The before and after values of one upgrade. Fill every field before passing it to initData,
    /// which reads them all.
    /// </summary>
    public class PetUpgradeWindowData
    {
        public class PetProperty
        {
            public int propertyFire;
            public int propertyWater;
            public int propertyWind;
        }

        public int petID;
        public string petName;
        public int originLevel;
        public int newLevel;
        public PetProperty originPetProperty = new PetProperty();
        public PetProperty newPetProperty = new PetProperty();
    }

    public IPetUpgradeWindow delegateObj;

    public GameObject buttonClose;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel fireLabel;
    public UILabel waterLabel;
    public UILabel windLabel;

    private PetUpgradeWindowData data_;

    /// <summary>
    /// Must be called before the window can close, because the close handler reads data_. For
    /// example, originLevel 3 and newLevel 5 show as "Lv.3 → Lv.5".
    /// </summary>
    public void initData(PetUpgradeWindowData data)
    {
        data_ = data;
        nameLabel.text = data.petName;
        levelLabel.text = "Lv." + data.originLevel + " → Lv." + data.newLevel;
        fireLabel.text = data.originPetProperty.propertyFire + " → " + data.newPetProperty.propertyFire;
        waterLabel.text = data.originPetProperty.propertyWater + " → " + data.newPetProperty.propertyWater;
        windLabel.text = data.originPetProperty.propertyWind + " → " + data.newPetProperty.propertyWind;
        UIEventListener.Get(buttonClose).onClick = onButtonCloseClicked;
    }

    /// <summary>
    /// A new combat skill means the pet evolves; a newly reached passive tier leads to the talents.
    /// </summary>
    private void onButtonCloseClicked(GameObject obj)
    {
        UpgradeType type = UpgradeType.UPGRADE_LEVEL;
        int skillId;
        FWPetPassiveSkillLevel skillLevel;
        // skillId and skillLevel are only out values here. The window uses just whether each check
        // found something.
        if (FWPetLogic.Instance.GetPetNewCombatSkillIdWhenUpgrade(data_.petID, data_.originLevel, data_.newLevel, out skillId))
        {
            type = UpgradeType.UPGRADE_NEW_SKILL;
        }
        else if (FWPetLogic.Instance.GetPetNewPassiveSkillIdWhenUpgrade(data_.originLevel, data_.newLevel, out skillLevel))
        {
            type = UpgradeType.UPGRADE_GUIDE_EQUIP_GENIUS;
        }
        // Without a delegate, the window only destroys itself.
        if (delegateObj != null)
        {
            delegateObj.onViewClosed(type);
        }
        Destroy(gameObject);
    }
}
