/*
 * Static helpers for NGUI screens: prefab buttons scaled by a shared zoom factor, start values for
 * page tweens, iTween path moves, sprite name builders, time conversions and a switch for every
 * collider under UI Root. Only Start touches instance state, by setting zoomScale, which the
 * button helpers read. Buttons created before any UITools instance starts therefore use 1.0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UITools : MonoBehaviour {

	public static float zoomScale = 1.0f;

	void Start () {
		// E.g. a ScreenScale of 1 gives 1.5.
		zoomScale = 1.5f * AdjustScreenHandler.ScreenScale;
	}

	/**
	 * CreateItemButton 
	 */
	public static GameObject CreateItemButton(GameObject parent, string name, Vector3 pos)
	{
		// The background is scaled on its own to 420 by 120 times zoomScale, e.g. 630 by 180 at
		// zoom 1.5, and the label shows the object's name.
		GameObject button = Resources.Load ("UI/ItemButton") as GameObject;
		GameObject obj = GameObject.Instantiate (button, Vector3.zero, Quaternion.identity) as GameObject;
		obj.name = name;
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = pos;
		obj.transform.localScale = new Vector3(1 * zoomScale, 1 * zoomScale, 1);
		GameObject background = obj.transform.FindChild("Background").gameObject as GameObject;
		background.transform.localScale = new Vector3 (420 * zoomScale, 120 * zoomScale, 1);

		GameObject label = obj.transform.FindChild("Label").gameObject as GameObject;
		label.GetComponent<UILabel>().text = name;
		return obj;
	}

	public static GameObject CreateMainItemButton(GameObject parent, string name,string spriteName, Vector3 pos)
	{
		GameObject button = Resources.Load ("UI/MainItemButton") as GameObject;
		// Normal and hover use the Light sprite and pressed uses the Dark one, e.g. spriteName
		// Home gives Icon_Home_Light and Icon_Home_Dark.
		string LightSprite = "Icon_"+spriteName+"_Light";
		string DarkSprite = "Icon_"+spriteName+"_Dark";
		GameObject obj = GameObject.Instantiate (button, Vector3.zero, Quaternion.identity) as GameObject;
		obj.name = name;
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = pos;
		obj.transform.localScale = new Vector3(1 * zoomScale, 1 * zoomScale, 1);
		obj.GetComponent<UIButton>().normalSprite = LightSprite;
		obj.GetComponent<UIButton>().hoverSprite = LightSprite;
		obj.GetComponent<UIButton>().pressedSprite = DarkSprite;
		
		GameObject background = obj.transform.FindChild("Background").gameObject as GameObject;
		background.GetComponent<UISprite> ().spriteName = LightSprite;
		
		return obj;
	}

	public static GameObject CreateMainMenu(GameObject parent, string name, Vector3 pos)
	{
		GameObject mainMenu = Resources.Load ("UI/MainMenu") as GameObject;
		GameObject obj = GameObject.Instantiate (mainMenu, Vector3.zero, Quaternion.identity) as GameObject;
		obj.name = name;
		obj.transform.parent = parent.transform;
		obj.transform.localScale = new Vector3(1, 1, 1);
		obj.transform.localPosition = pos;
		return obj;
	}
	
	/**
	 * AdjustButtonTouchRect
	 */
	public static void AdjustButtonTouchRect(GameObject button)
	{
		// Sizes the button's BoxCollider to its Background sprite's local size with depth 1;
		// buttons without a Background child are left alone.
		if(button != null)
		{
			Transform backTransform = button.transform.FindChild("Background");
			GameObject backObj = backTransform != null ? backTransform.gameObject : null;
			if(backObj != null)
			{
				BoxCollider bc = button.GetComponent<BoxCollider>();
				bc.size = new Vector3(backObj.GetComponent<UISprite>().localSize.x, backObj.GetComponent<UISprite>().localSize.y, 1);
			}
		}
	}

	public static AnimationModel GetAnimationData(PageAnimationType type,Vector3 startVC,Vector3 endVC,float duration,float delay,UITweener.Method method)
	{
		AnimationModel animationData = new AnimationModel()
		{
			type = type,
			start = startVC,
			end = endVC,
			delay = delay,
			duration = duration,
			method = method,
		};
		return animationData;

	}

	/// <param name="bRemove">是首页到动画看面false  还是动画到其他界面true</param>
	/// <param name="obj">动起来的物体</param>
	/// <param name="type">动画类型(Pos,Scale,Alpha)</param>
	/// <param name="endVC">结束时的位置 缩放值或者透明值</param>
	/// <param name="duration">运行时间</param>
	/// <param name="delay">延迟时间</param>
	/// <param name="method">动画方式</param>
	public static AnimationModel GetAnimationData(bool bRemove,GameObject obj,PageAnimationType type,Vector3 endVC, float duration = 0.1f, float delay = 0.1f, UITweener.Method method = UITweener.Method.Linear)
	{
		// Derives the start from the end value when entering (bRemove false) and from the object's
		// current transform when leaving. The type is matched by its enum name containing Pos,
		// Scale or Alpha; anything else starts at zero.
		Vector3 start = Vector3.zero;

		if (bRemove == false)
		{
			if (type.ToString ().Contains ("Pos"))
			{
				switch (type)
				{
				case PageAnimationType.Pos_TToB:
					// Entering starts one screen away on the side the motion comes from, e.g.
					// Pos_TToB with end (0,0,0) starts at (0, Screen.height, 0).
					start = endVC + new Vector3 (0, Screen.height, 0);
					break;
				case PageAnimationType.Pos_BToT:
					start = endVC + new Vector3 (0, -Screen.height, 0);
					break;
				case PageAnimationType.Pos_LToR:
					start = endVC + new Vector3 (-Screen.width, 0, 0);
					break;
				case PageAnimationType.Pos_RToL:
					start = endVC + new Vector3 (Screen.width, 0, 0);
					break;
				default:
					break;
				}
			}
			else if (type.ToString ().Contains ("Scale"))
			{
				// Scale-in starts at a twentieth of the end, e.g. (1,1,1) grows from
				// (0.05,0.05,0.05); alpha starts at a hundredth.
				start = endVC / 20;
			}
			else if(type.ToString().Contains("Alpha"))
			{
				start = endVC / 100;
			}
		}
		else 
		{
			if (type.ToString ().Contains ("Pos"))
			{
				switch (type)
				{
				case PageAnimationType.Pos_TToB:
					// Leaving offsets the current local position by one screen in the same way.
					start = obj.transform.localPosition + new Vector3 (0, Screen.height, 0);
					break;
				case PageAnimationType.Pos_BToT:
					start = obj.transform.localPosition + new Vector3 (0, -Screen.height, 0);
					break;
				case PageAnimationType.Pos_LToR:
					start = obj.transform.localPosition + new Vector3 (-Screen.width, 0, 0);
					break;
				case PageAnimationType.Pos_RToL:
					start = obj.transform.localPosition + new Vector3 (Screen.width, 0, 0);
					break;
				default:
					break;
				}
			}
			else if (type.ToString ().Contains ("Scale"))
			{
				start = obj.transform.localScale;
			}
			else if (type.ToString ().Contains ("Alpha"))
			{
				// Leaving alpha always starts fully opaque.
				start = new Vector3 (1, 1, 1);
			}
		}

		return GetAnimationData (type, start, endVC, duration, delay, method);
	}

	public static void playItemCurveAnimation(GameObject targetObject, List<Vector3> path, float animationTime,float delay, GameObject callbackObject, string oncomplete, bool isLocal = false)
	{		
		// When the path ends, iTween calls the method named by oncomplete on callbackObject and
		// passes targetObject.
		iTween.MoveTo(targetObject, iTween.Hash("path", path.ToArray(), "easetype", iTween.EaseType.linear, "time", animationTime, "delay", delay, 
		                                        "oncomplete", oncomplete,
		                                        "oncompletetarget", callbackObject,
		                                        "oncompleteparams",  targetObject,
		                                        "islocal", isLocal ));
	}

	public static string getGoodsIconSpriteName(int goodsID)
	{
		int showGoodsID = goodsID;

		// The IDs -1, -2 and -3 map to icons 1, 6 and 11; any other ID is used as is, e.g. -2
		// gives Sprite_material_6.
		if (goodsID == -1) 
		{
			showGoodsID = 1;
		}
		else if(goodsID == -2)
		{
			showGoodsID = 6;
		}
		else if(goodsID == -3)
		{
			showGoodsID = 11;
		}

		return "Sprite_material_" + showGoodsID.ToString();
	}

	public static string getPassiveSkillSpriteName(FWPetPassiveSkillLevel passiveSkillLevel,int index)
	{
		string sprite = string.Empty;
		string level_prefix = "PetPassiveSkill_level_";
		sprite = level_prefix + (int)passiveSkillLevel + "_index_" + index;
		return sprite;
	}

	public static string getCombatSkillSpriteName(int petID,int skillID)
	{
		string id_prifix = "PetCombatSkill_ID_";
		string sprite = id_prifix + petID + "_level_" + skillID;
		return sprite;
	}

	public static string getExploreSkillSpriteName(int petID,int skillID)
	{
		string id_prifix = "PetExploreSkill_ID_";
		string sprite = id_prifix + petID + "_level_" + skillID;
		return sprite;
	}

	public static string GetFormatTime(long time)
	{
		// Parts are not padded, e.g. 3725 gives 1:2:5; zero or negative input gives 0:0:0.
		string ret = "0:0:0";
		if (time > 0)
		{
			long seconds = time % 60;
			long minutes = time / 60 % 60;
			long hours = time / 3600;
			string sec2str = seconds + "";
			string min2str = minutes + "";
			string hour2str = hours + "";
			ret = hour2str + ":" + min2str + ":" + sec2str;
		}
		return ret;
	}

	public static DateTime UnixTimestampToDateTime(DateTimeKind kind, long timestamp)
	{
		// The epoch takes the requested kind, and no time-zone conversion is applied to the
		// result.
		DateTime unixStamp = new DateTime(1970, 1, 1, 0, 0, 0, kind);
		DateTime newDateTime = unixStamp.AddSeconds(timestamp);
		return newDateTime;
	}
	
	public static long DateTimeToUnixTimestamp(DateTime dateTime)
	{
		// The epoch takes the input's kind and subtraction ignores kinds, so local times are
		// measured without converting to UTC; Convert.ToInt64 rounds fractional seconds to the
		// nearest whole value.
		DateTime unixStamp = new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind);
		TimeSpan ts = dateTime - unixStamp;
		return Convert.ToInt64(ts.TotalSeconds);
	}

	/// <summary>
	/// 设置场景其他UI不可点击
	/// </summary>
	/// <param name="targt">Targt.</param>
	/// <param name="action">If set to <c>true</c> action.</param>
	public static void SetOthersCanNotClick(GameObject targt,bool action = false)
	{
		// Includes inactive objects. With action false every collider under UI Root is disabled
		// and only the target's is enabled; with true all are enabled and the target's is
		// disabled.
		Transform[] allTransforms = GameObject.Find("UI Root").transform.GetComponentsInChildren<Transform>(true);
		if(allTransforms != null)
		{
			foreach(Transform tfm in allTransforms)
			{
				if(tfm.GetComponent<Collider>() != null)
				{
					tfm.collider.enabled = action;
				}
			}
		}
		if(targt != null && targt.collider != null )
		{
			targt.collider.enabled = !action;
		}
	}
}
