/*
 * Static helpers for the PVE (single-player level) screens. They convert layout positions for the
 * current screen aspect, parse strings with zero or false fallbacks, and map points between the
 * tk2d and NGUI cameras. They also fill the drop-reward slots of a level with their pop-in
 * animations, and pick the PVE start state from the player's progress. The rest reads or updates
 * the per-level achievement flags held in PVEAchievementInfo.AchievementsDictionary and turns
 * Unix-second timestamps into local DateTime values.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// PVE工具类
/// </summary>
public static class PVETools 
{
	//是否显示新手引导
	public static bool ShowGuide = true;
	
	/// <summary>
	/// 根据分辨率做坐标适配
	/// </summary>
	/// <param name="pos"></param>
	/// <returns></returns>
	public static Vector3 AdjustPosition(Vector3 pos)
	{
		// realWidth is the screen width scaled to a 640-unit-high layout, and the result shifts
		// the x coordinate so it stays put as the aspect changes. At 1136x640, realWidth is 1136,
		// so shiftX = 480 + x - 568 = x - 88. At 960x640, shiftX equals x. The result is floored
		// to a whole unit.
		float realWidth = (Screen.width * 640) / (float)Screen.height;
		float shiftX = 480f + pos.x;
		// 锚点修正
		shiftX -= realWidth / 2.0f;
		return new Vector3(Mathf.FloorToInt(shiftX), pos.y, pos.z);
	}

    /// <summary>
    /// Same width formula as the layout helpers: the screen width measured in a layout that is
    /// always 640 units high, so at 2048x1536 it returns 853.33.
    /// </summary>
    public static float GetScreenRealWidth()
    {
        //实际宽度
        float realWidth = (Screen.width * 640) / (float)Screen.height;
        return realWidth;
    }

	/// <summary>
	/// 以脚本TrueTypeFontMultiLine的容器顶点为锚点（即中间）考虑游戏视口的宽度偏移计算后的屏幕坐标（右上）
	/// </summary>
	/// <param name="width">容器的宽度</param>
	/// <param name="height">容器的高度</param>
	/// <returns></returns>
	public static Vector3 AnchorToRightTop(int width, int height)
	{
		float realWidth = (Screen.width * 640) / (float)Screen.height;

		// The container's centre is its anchor and the layout is 640 high, so y = 320 - height/2
		// puts its top edge at the viewport top. width/2 and height/2 are integer divisions. With
		// realWidth 1136, width 200 and height 100, the result is (468, 270, 0).
		return new Vector3(Mathf.FloorToInt(realWidth / 2.0f) - width / 2, 320 - height / 2, 0);
	}

	/// <summary>
	/// 以脚本TrueTypeFontMultiLine的容器顶点为锚点（即中间）考虑游戏视口的宽度偏移计算后的屏幕坐标（右下角）
	/// </summary>
	/// <param name="width">容器的宽度</param>
	/// <param name="height">容器的高度</param>
	/// <returns></returns>
	public static Vector3 AnchorToRightBottom(int width, int height)
	{
		float realWidth = (Screen.width * 640) / (float)Screen.height;

        return new Vector3(Mathf.FloorToInt(realWidth / 2.0f) - width / 2, height / 2 - 320, 0);
	}

	/// <summary>
	/// 以脚本TrueTypeFontMultiLine的容器顶点为锚点（即中间）考虑游戏视口的宽度偏移计算后的屏幕坐标（左下角）
	/// </summary>
	/// <param name="width">容器的宽度</param>
	/// <param name="height">容器的高度</param>
	/// <returns></returns>
	public static Vector3 AnchorToLeftBottom(int width, int height)
	{
        float realWidth = (Screen.width * 640) / (float)Screen.height;

        // The left-side variants negate the right-side x, so with realWidth 1136 and width 200
        // this gives x = -468. The bottom variants use height/2 - 320 for y.
        return new Vector3(-1*(Mathf.FloorToInt(realWidth / 2.0f) - width / 2), height / 2 - 320, 0);
	}

	/// <summary>
	/// 以脚本TrueTypeFontMultiLine的容器顶点为锚点（即中间）考虑游戏视口的宽度偏移计算后的屏幕坐标（左上角）
	/// </summary>
	/// <param name="width">容器的宽度</param>
	/// <param name="height">容器的高度</param>
	/// <returns></returns>
	public static Vector3 AnchorToLeftTop(int width, int height)
	{
        float realWidth = (Screen.width * 640) / (float)Screen.height;

        return new Vector3(-1 * (Mathf.FloorToInt(realWidth / 2.0f) - width / 2), 320 - height / 2, 0);
	}

	//向左滑大地图后右边最大极限
	public static float GetBigMapMaxShift()
	{
		return 0;
	}
	
	//向右滑大地图后左侧极限 origMapWidth：大地图原始宽度
	public static float GetBigMapMinShift(int origMapWidth)
	{
		// This is the most negative shift allowed for the big map, so its right edge still reaches
		// the screen. With realWidth 1136 and a map 2000 wide, the map can move to -864. The shift
		// stays between this value and GetBigMapMaxShift's 0.
		return Screen.width * 640f / Screen.height - origMapWidth;
	}

    /// <summary>
    /// The TryParse helpers return 0, 0L, 0f or false when the string is null or cannot be parsed,
    /// because TryParse writes the default value to its out argument on failure.
    /// </summary>
    public static int TryParseInt(string str)
    {
        int tempInt = 0;
        int.TryParse(str, out tempInt);

        return tempInt;
    }

    public static long TryParseLong(string str)
    {
        long tempLong = 0L;
        long.TryParse(str, out tempLong);

        return tempLong;
    }

    public static float TryParseFloat(string str)
    {
        float tempFloat = 0.0f;
        float.TryParse(str, out tempFloat);

        return tempFloat;
    }

    public static bool TryParseBool(string str)
    {
        bool result = false;
        bool.TryParse(str, out result);

        return result;
    }

	/// <summary>
	/// Maps a tk2d world point to an NGUI world point through screen space: the tk2d camera's
	/// WorldToScreenPoint, then the NGUI camera's ScreenToWorldPoint. If either camera object or
	/// its camera is missing, it returns Vector3.zero, and callers cannot tell that from a real
	/// result at the origin.
	/// </summary>
	public static Vector3 Tk2dPosToNGUIPos(Vector3 pos)
	{
		GameObject objNGUI = GameObject.Find("UI Root/Camera");
		if (objNGUI != null && objNGUI.camera != null)
		{
			GameObject objTK2D = GameObject.Find("tk2dCamera");
			if (objTK2D != null && objTK2D.camera != null)
			{
				return objNGUI.camera.ScreenToWorldPoint(objTK2D.camera.WorldToScreenPoint(pos));
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The reverse of Tk2dPosToNGUIPos, with the cameras swapped. It has the same Vector3.zero
	/// result when either camera is missing.
	/// </summary>
	public static Vector3 NGUIPosToTk2dPos(Vector3 pos)
	{
		GameObject objTK2D = GameObject.Find("tk2dCamera");
		if (objTK2D != null && objTK2D.camera != null)
		{
			GameObject objNGUI = GameObject.Find("UI Root/Camera");
			if (objNGUI != null && objNGUI.camera != null)
			{
				return objTK2D.camera.ScreenToWorldPoint(objNGUI.camera.WorldToScreenPoint(pos));
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Nothing happens when the slot list is null or empty, or when the level has no drop entry in
	/// the configuration.
	/// </summary>
	public static void SetupDropItems(GameObject coinObj, List<GameObject> dropItemObjList, int levelId, bool isGameResult = false)
	{
        if (dropItemObjList != null && dropItemObjList.Count > 0)
	    {
            var dropConfig = ConfigurationManager.Instance.PVEDropConfig;
			var levelDropDic = dropConfig.DropDictionary.ContainsKey(levelId) ? dropConfig.DropDictionary[levelId] : null;
			
			if (levelDropDic == null)
            {
                return;
            }
			
			 // The entry keyed -2 is the coin entry (see the comment below). It goes to coinObj
			 // and is removed, so the ordered slots only get the other item ids.
			 List<int> dropItemIdList = levelDropDic.Keys.ToList();
            //金币则第一个特殊处理
			if (coinObj != null && dropItemIdList.Contains(-2))
			{
				 var coinDropItem = levelDropDic[-2];
			
                Transform label = coinObj.transform.FindChild("Count/Label");
                if (label != null)
                {
                    if (isGameResult)
                    {
                        // On the result screen the coin label counts up from 0 to the amount.
                        // Elsewhere it shows a fixed "+N".
                        SetValueTo(label.GetComponent<UILabel>(), 0, coinDropItem.Count);
                    }
                    else
                    {
                        label.GetComponent<UILabel>().text = "+" + coinDropItem.Count;
                    } 
                }
				
                dropItemIdList.Remove(-2);
			}
		
		    // Slot i shows the i-th smallest item id, so the order of items stays the same
		    // whatever order the dictionary keys come in.
		    dropItemIdList.Sort((int id1, int id2) => { return id1.CompareTo( id2); }); //按ID的升序排列
		
		    bool hasWin = FWPlayerPrefs.GetPVELevelWon(levelId);
		    
            //依次填充其它物品	    
            for (int dropIndex = 0; dropIndex < dropItemObjList.Count; dropIndex++)
            {
                GameObject dropItemObj = dropItemObjList[dropIndex];
                // On the result screen every slot, used or not, gets the pop-in animation,
                // staggered by its index.
                if (isGameResult)
                {
                    AddDelayScale(dropItemObj, dropIndex, dropItemObjList.Count);
                }
				
		        if (dropItemObj != null)
			    {
					// Slots past the number of items are hidden. Items past the number of slots
					// are not shown.
					if (dropIndex < dropItemIdList.Count)
				    {
						int dropItemId = dropItemIdList[dropIndex];
						
						dropItemObj.GetComponent<UISprite>().spriteName = "Sprite_material_" + dropItemId;
						Transform label = dropItemObj.transform.FindChild("Sprite/Label");
			            if (label != null)
			            {
			                label.GetComponent<UILabel>().text = string.Concat(levelDropDic[dropItemId].Count, string.Empty);
			            }
						
						label = dropItemObj.transform.Find("Got");
			            if (label != null)
			            {
			                // The "Got" marker is shown only if the level has been won before.
			                label.gameObject.SetActive(hasWin);
			            }
						
						PVELevelDetail.AddRemark(dropItemObj);
					}
		            else
		            {
		                dropItemObj.SetActive(false);
		            }
			    }
		    }

            
	    }
	}

    //根据记录的流程，重定向游戏插画
	public static void CheckPveLevelProcess()
	{
		// Progress below 1 skips the big map and starts level 1 directly. Progress from 1 to 9
		// opens the big map. At 10 or above nothing is done. PVEManager is only initialized when
		// no instance exists yet.
		int pveLevelProcess = FWUserManager.GetInstance().SelfData.pveLevelProgress;

		if (pveLevelProcess < 1)//未挑战过1～1
		{
            Messenger.Broadcast(FWEventType.U2U_DestroyMainPanel);
			if (PVEManager.IsNull())
			{
				PVEManager.Instance.CurrentSelectedLevelId = 1;
				
				 PVEManager.Instance.Init(PVEManager_StateGameScene.Instance);
			}
		}
		else if (pveLevelProcess >= 1 && pveLevelProcess < 10) //挑战过1~1但未挑战过最后一关
		{
			Messenger.Broadcast(FWEventType.U2U_LocalShowPVEPanel);
			if (PVEManager.IsNull())
			{
				 PVEManager.Instance.Init(PVEManager_StateBigMap.Instance);
			}
		}

	}
	
	public static void AddDelayScale(GameObject item, int index, int totalIndex)
	{
	    // The scale is set to zero so the item stays hidden until its delayed TweenScale starts.
	    item.transform.localScale = Vector3.zero;
	    
	    TweenScale tweenScale = item.AddComponent<TweenScale>();
	    tweenScale.from = Vector3.one * 2;
	    tweenScale.to = Vector3.one;
	    // Each item pops from double size to normal size, starting 0.15 s after the one before.
	    // Index 2 starts at 0.8 s and ends at 1.0 s.
	    tweenScale.delay = 0.5f + index * 0.15f;
	    tweenScale.duration = 0.2f;
	    
	    //物品pop动画结束播放发光效果
		
		if (item.transform.FindChild("alpha") != null)
	    {	
			UISprite alphaSprite = item.transform.FindChild("alpha").GetComponent<UISprite>();
		    alphaSprite.alpha = 0;
		    
		    TweenAlpha tweenAlpha = alphaSprite.gameObject.AddComponent<TweenAlpha>();
		    tweenAlpha.from = 0;
		    tweenAlpha.to = 1;
		    tweenAlpha.duration = 0.5f;
		    // The glow waits for the whole row: with 4 items it starts at 1.3 s, and the last pop
		    // (index 3) has already ended at 1.15 s.
		    tweenAlpha.delay = totalIndex * 0.15f + 0.7f;
		    tweenAlpha.style = UITweener.Style.PingPong;
			
		    // The PingPong tween is removed after its delay plus one fade-in and one fade-out, so
		    // 1.3 + 1.0 = 2.3 s in the 4-item case.
		    UnityEngine.Object.Destroy(tweenAlpha, tweenAlpha.delay + tweenAlpha.duration * 2);
	    }
	}
	
	/// <summary>
    /// 设置数值
    /// </summary>
    public static void SetValueTo(UILabel countLabel, float from, float to, float duration = 1.5f)
    {
		if (countLabel != null)
		{
			// iTween animates the number from "from" to "to" over the duration. It sends
			// SetFloatText to the label's GameObject on each update, and once more with the final
			// value when it completes. So a component on that object must handle that message.
			iTween.ValueTo(countLabel.gameObject, iTween.Hash(
				"from"		, from,
				"to"		, to,
				"time"		, duration,
				"onupdate"	, "SetFloatText",
				"oncomplete", "SetFloatText",
				"oncompleteparams", to
			));
		}
    }
  
    /// <summary>
    /// 检查建筑物是否已达到最高等级
    /// </summary>
    /// <returns></returns>
    public static bool UsedMaxStageBuildingInPve()
    {
        // Returns true when there is no growth data or none of it applies.
        var buildGrowthData = PackageAndBuildData.GetInstance().buildGrowthData;
        if (buildGrowthData != null)
        {
            var typeDataDictionary = buildGrowthData.Buildgrowthdata;

            if (typeDataDictionary != null)
            {
                foreach (var buildDic in typeDataDictionary)
                {
                    var pageDataDictionary = buildDic.Value.data;

                    if (pageDataDictionary != null && pageDataDictionary.ContainsKey(buildDic.Value.selectpage))
                    {
                        var pageData = pageDataDictionary[buildDic.Value.selectpage];

                        if (pageData != null)
                        {
                            // Returns false at the first building type whose selected page can
                            // still go up a stage. It also returns false as soon as PanelBuild
                            // reports a possible barracks operation, but that check only runs for
                            // types that have page data for their selected page.
                            if (pageData.highestStage > pageData.selectStage ||
                                PanelBuild.GetAnyCanOperation(BuildType.barracks))
                            {
                                return false;
                            }
                        }

                    }
                }
            }
        }
        return true;
    }
	
    /// <summary>
    /// 获取某一关得到的星数
    /// </summary>
    /// <returns></returns>
    public static int GetPVELevelStarCount(int levelId)
    {
        // The stars of a level are the number of its achievement flags set to true. It returns 0
        // for a level with no entry.
        int count = 0;
        if (!PVEAchievementInfo.AchievementsDictionary.ContainsKey(levelId))
        {
            return 0;
        }

        Dictionary<int, bool> dicAchievementInfos = PVEAchievementInfo.AchievementsDictionary[levelId];

		foreach (KeyValuePair<int, bool> aitem in dicAchievementInfos)
		{
            if (aitem.Value)
            {
                count++;
            }
		}

        return count;
    }

	/// <summary>
	/// 获取游戏总共的星数
	/// </summary>
	/// <returns></returns>
    public static int GetPVELevelStarTotalCount()
    {
		// Adds up the true flags of every level, which is the same as summing GetPVELevelStarCount
		// over all levels.
		int totoalCount = 0;
		
		foreach(var pair in  PVEAchievementInfo.AchievementsDictionary)
		{
            Dictionary<int, bool> dicAchievementInfos = pair.Value;

            foreach (KeyValuePair<int, bool> aitem in dicAchievementInfos)
            {
                if (aitem.Value)
                {
                    totoalCount++;
                }
            }
		}

        return totoalCount;
    }

    /// <summary>
    /// 完成关卡成就
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="achId"></param>
    public static void CompletePVEAchievement(int levelId, int achId)
    {
        if (!PVEAchievementInfo.AchievementsDictionary.ContainsKey(levelId))
        {
            return;
        }

        Dictionary<int, bool> dicAchievementInfos = PVEAchievementInfo.AchievementsDictionary[levelId];

        // Only sets flags that already exist. An unknown level id or achievement id is ignored and
        // never added.
        if (dicAchievementInfos.ContainsKey(achId))
        {
            dicAchievementInfos[achId] = true;
        }
    }

    public static DateTime GetDateTimeByStamp(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Adding seven zeros turns seconds into 100-ns ticks, so "1" becomes 10,000,000 ticks,
        // which is one second after the local-time epoch. long.Parse throws if the string is not
        // numeric.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }
}
