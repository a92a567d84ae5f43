/*
 * Skill row that shows or hides its enabled marker and sets its text, skipping any unassigned
 * widget.
 */
using UnityEngine;
public class ExplorePageSkillItem : MonoBehaviour
{
	public UISprite state;		// UISprite 技能启用状态
	public UILabel des;			// UILabel 技能信息
	
	public void Show(bool have, string desStr)
	{
		if (state != null)
		{
			state.gameObject.SetActive(have);
		}
		if (des != null)
		{
			des.text = desStr;
		}
	}
}
