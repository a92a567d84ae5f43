// Pet details window (view UI/PetPage/PetPreviewPage): name, level, properties and the active combat and explore skills.
using UnityEngine;

public class PetPreviewPage : MonoBehaviour
{
    public GameObject buttonClose;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel propertyLabel;
    public UILabel combatSkillLabel;
    public UILabel exploreSkillLabel;

    /// <summary>
    /// Fills every label from pet and the pet config. When the config has no base info for the pet
    /// id, the name label keeps whatever text it had.
    /// </summary>
    public void ShowPetPreViewPage(FWPetCurrentState pet)
    {
        FWPetConfig config = ConfigurationManager.Instance.PetConfig;
        if (config.PetBaseInfo.ContainsKey(pet.PetId))
        {
            nameLabel.text = config.PetBaseInfo[pet.PetId].Name;
        }
        levelLabel.text = "Lv." + pet.Level;
        // The properties are shown in fire/water/wind order, so 3, 5 and 2 appear as "3/5/2".
        propertyLabel.text = pet.PropertyFire + "/" + pet.PropertyWater + "/" + pet.PropertyWind;
        combatSkillLabel.text = SkillText(config.GetCombatSkillOfPetById(pet.PetId, pet.ActivedCombatSkillId));
        exploreSkillLabel.text = SkillText(config.GetExploreSkillOfPetById(pet.PetId, pet.ActivedExploreSkillId));
        // The close handler is set again on each call, replacing the earlier one, and it destroys
        // the whole window.
        UIEventListener.Get(buttonClose).onClick = (GameObject go) => { Destroy(gameObject); };
    }

    private static string SkillText(FWPetSkillItem skill)
    {
        // A skill the config does not return, meaning null, leaves its label empty.
        return skill != null ? skill.Name + "\n" + skill.Description : string.Empty;
    }
}
