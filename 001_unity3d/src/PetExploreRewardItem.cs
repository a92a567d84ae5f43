/*
 * Fills one reward cell with the name and count on two lines, e.g. "Gem\nX3", and an icon named
 * from the goods id, mapping -2 to 8 and -1 to 4.
 */
using UnityEngine;

public class PetExploreRewardItem : MonoBehaviour
{
    public UISprite icon;

	public UILabel DesLabel;
	
	public void Show(int id,string name, int count)
	{
		if (DesLabel != null)
		{
            DesLabel.text = name+"\nX"+count;
		}

        if (icon != null)
        {
            if (id == -2)
            {
                id = 8;
            }
            if (id == -1) {
                id = 4;
            }
            icon.spriteName = "Sprite_material_"+id;

        }
	}
}
