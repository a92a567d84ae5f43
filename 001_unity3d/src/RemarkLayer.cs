/*
 * Shows a single tooltip-style remark above or below a parent widget and removes it after three
 * seconds. The static fields hold the one current remark and its parent, so every call shares
 * them. A repeat call for the same parent returns the existing remark, while a call for another
 * parent destroys it and builds a new one. Each created remark starts removeSelf from its Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RemarkLayer : MonoBehaviour {


	private static GameObject s_RemarkLayer;
	private static GameObject _parent;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(removeSelf());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// line1 is shown bold with line2 below it; line3 is appended only for the price and value
	/// types. With islocal the remark sits half the parent height above or below the parent's
	/// origin, so a parentSize.y of 80 gives y = 40 or -40; otherwise the given world position is
	/// used.
	/// </summary>
	public static GameObject showRemark(RemarkType type, 
	                                    RemarkPositionType position,
	                                    GameObject parent,
	                                    Vector2 parentSize,
	                                    string line1,
	                                    string line2,
	                                    string line3 = null,
	                                    bool islocal = true,
	                                    float worldPosx = 0,
	                                    float worldPosy = 0,
	                                    float worldPosz = 0)
	{
		//同一父系之下的坐标描述将不会重复加载
		if (_parent != null && _parent == parent && s_RemarkLayer != null)
		{
			return s_RemarkLayer;
		}

		// The parent is recorded before the old remark is replaced, so the next call with the same
		// parent reuses the new remark.
		_parent = parent;

		//如果已经存在，删除之后再显示
		if (s_RemarkLayer != null)
		{
			NGUITools.Destroy(s_RemarkLayer);
		}

		if (position == RemarkPositionType.TOP)
		{
			s_RemarkLayer = NGUITools.AddChild(parent, (GameObject)Resources.Load("UI/RemarkLayer/RemarkLayerUp"));
			if (islocal)
			{
				s_RemarkLayer.transform.localPosition = new Vector3(0, 0 + parentSize.y / 2, 0);
			}
			else
			{
				s_RemarkLayer.transform.position = new Vector3(worldPosx, worldPosy, worldPosz);
			}
		}
		else
		{
			s_RemarkLayer = NGUITools.AddChild(parent, (GameObject)Resources.Load("UI/RemarkLayer/RemarkLayerDown"));
			if (islocal)
			{
				s_RemarkLayer.transform.localPosition = new Vector3(0, 0 - parentSize.y / 2, 0);
			}
			else
			{
				s_RemarkLayer.transform.position = new Vector3(worldPosx, worldPosy, worldPosz);
			}
		}

		UILabel remark = s_RemarkLayer.transform.Find("Label").gameObject.GetComponent<UILabel>();
		remark.text = "[b]" + line1 + "[/b]\n" + line2;
		if (!string.IsNullOrEmpty(line3)) 
		{
			switch (type)
			{
				case RemarkType.TitleContentPrice:
				// [FAF12E] is an NGUI colour tag applied to the appended line.
				remark.text = remark.text + "\n[FAF12E]单价：" + line3;
				break;

				case RemarkType.TitleContentValue:
				remark.text = remark.text + "\n[FAF12E]" + line3;
				break;

				default:;
				break;
			}
		}
		return s_RemarkLayer;
	}

	// 只存在三秒
	private IEnumerator removeSelf()
	{
		yield return new WaitForSeconds(3);
		// Destroys whichever remark the static field holds at that moment.
		NGUITools.Destroy(s_RemarkLayer);
	}
}
