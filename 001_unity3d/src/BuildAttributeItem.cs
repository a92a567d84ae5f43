/*
 * Fills one attribute row of a building: an icon named from the enum value, before and after
 * numbers, and an arrow for an increase.
 */
using UnityEngine;

public class BuildAttributeItem : MonoBehaviour {
		public enum AtttibuteType
		{
			Attack,
			AttackAddition,
			AttackSpeed,
			Defense,
			DefenseAddition, 
			DefenseAttackRange,
			Speed,
			Time,
			SpeedDes,
		}
		public UISprite icon;
		public UILabel preLabel;
		public UILabel afterLabel;
		public UISprite additionArrow;
		/// <summary>
		/// A zero value hides its label, and the arrow shows only when after exceeds pre. For
		/// example, Show(Attack, 10, 12) uses sprite "Sprite_Build_Attack" and keeps the arrow.
		/// Nothing here re-activates hidden objects.
		/// </summary>
		public void Show(AtttibuteType type, int pre = 0, int after = 0)
		{
			icon.spriteName = "Sprite_Build_"+type.ToString();
			preLabel.text = pre.ToString() +string.Empty;
			afterLabel.text = after.ToString()+string.Empty;
			if(pre==0){
				preLabel.gameObject.SetActive(false);
			}
			if(after==0){
				afterLabel.gameObject.SetActive(false);
			}
			if (after <= pre){
				additionArrow.gameObject.SetActive(false);
			}
		}
}
