/*
 * Drives a level detail popup with a level tab (description, achievements, drop items, coin) and a
 * rank tab (friend and global rankings fetched over HTTP). Awake caches child nodes by path. Start
 * fills both tabs for LevelId, sets the title, opens the level tab and adds a scale tween, so
 * LevelId has to be set before Start runs. HandleEvent switches tabs from button clicks. The
 * static AddRemark attaches item tooltips to drop sprites and is also used by the first-win reward
 * panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PVELevelDetail : MonoBehaviour {
	private Transform mTransform;
	
	private GameObject _levelView;
	private GameObject _achieveAndTipView;
	private GameObject _levelNameLabel;
	private GameObject _levelViewDropItem1;
	private GameObject _levelViewDropItem2;
	private GameObject _levelViewDropItem3;
	private GameObject _levelViewCoinObj;
	
	private GameObject _rankView;
	private GameObject _rankViewFriendsRank;
	private GameObject _rankViewGlobalRank;
	
	private GameObject _buttonLevel;
	private GameObject _buttonRank;

	private bool _levelViewShowing; //level view or rank view

	public int LevelId { get; set; }

	private void Awake()
	{
		mTransform = this.transform;
		Transform node = mTransform.FindChild("LevelView");
		if (node != null) {
			_levelView = node.gameObject;
			node = _levelView.transform.FindChild("AchieveAndTip");
			if (node != null) {
				_achieveAndTipView = node.gameObject;
			}
			node = _levelView.transform.FindChild("DropItem1");
			if (node != null) {
				_levelViewDropItem1 = node.gameObject;
			}
			node = _levelView.transform.FindChild("DropItem2");
			if (node != null) {
				_levelViewDropItem2 = node.gameObject;
			}
			node = _levelView.transform.FindChild("DropItem3");
			if (node != null) {
				_levelViewDropItem3 = node.gameObject;
			}
			node = _levelView.transform.FindChild("Coin");
			if (node != null) {
				_levelViewCoinObj = node.gameObject;
			}
		}

		node = mTransform.FindChild("RankView");
		if (node != null) {
			_rankView = node.gameObject;
			node = _rankView.transform.FindChild("FriendsRank/Panel");
			if (node != null) {
				_rankViewFriendsRank = node.gameObject;
			}
			node = _rankView.transform.FindChild("GlobalRank/Panel");
			if (node != null) {
				_rankViewGlobalRank = node.gameObject;
			}
		}

		node = mTransform.FindChild("Title/Text");
		if (node != null) {
			_levelNameLabel = node.gameObject;
		}
		node = mTransform.FindChild("ButtonLevel");
		if (node != null) {
			_buttonLevel = node.gameObject;
		}
		node = mTransform.FindChild("ButtonRank");
		if (node != null) {
			_buttonRank = node.gameObject;
		}
	}

	private void Start()
	{
		this.SetupLevelView ();
		this.SetupRankView ();

		if (this._levelNameLabel != null) {
			// Title text comes from the level config for LevelId.
			this._levelNameLabel.GetComponent<UILabel> ().text = PVELevelsConfig.Instance.GetLevelNameByLevelId (this.LevelId);
		}

		this.ShowLevelView ();
		this._levelViewShowing = true;

		PackageAndBuildData.AddTweenScale(this.gameObject,null);
	}

	/// <summary>
	/// Only the names ButtonLevel and ButtonRank are handled; each click plays the tab sound and
	/// switches only when the other tab was showing.
	/// </summary>
	public void HandleEvent(GameObject eventObj)
	{
		string objName = eventObj.name;
		if (objName.Equals ("ButtonLevel") && !this._levelViewShowing) {
			AudioController.Play("TabClick");
			ShowLevelView ();
			this._levelViewShowing = true;
		}
		else if (objName.Equals ("ButtonRank") && this._levelViewShowing) {
			AudioController.Play("TabClick");
			ShowRankView ();
			this._levelViewShowing = false;
		}
	}

	private void SetupLevelView()
	{
		if (this._achieveAndTipView != null) {
			Transform label = this._achieveAndTipView.transform.FindChild ("Label");
			if (label != null) {
				label.GetComponent<UILabel> ().text = PVELevelsConfig.Instance.GetLevelDesByLevelId (this.LevelId);
			}
			if (PVEAchievementInfo.AchievementsDictionary.ContainsKey (LevelId)) {
				Dictionary<int, bool> achievements = PVEAchievementInfo.AchievementsDictionary [LevelId];
				int[] achievementIds = PVELevelsConfig.Instance.GetAchievementsByLevelId (LevelId);
				// Achievement rows are filled only when the level has exactly three recorded
				// achievements and the config lists three ids; key n drives child Achieve<n>,
				// whose StarLight is active when that key's value is true.
				if (achievements != null && achievements.Keys.Count == 3 && achievementIds.Length == 3) {
					foreach (KeyValuePair<int, bool> pair in achievements) {
						Transform achieveObjTransform = this._achieveAndTipView.transform.FindChild ("Achieve" + pair.Key);
						if (achieveObjTransform != null && achievements.ContainsKey(pair.Key)) {
							Transform starLightTransform = achieveObjTransform.FindChild ("StarLight");
							if (starLightTransform != null) {
								starLightTransform.gameObject.SetActive (achievements [pair.Key]);
							}
							Transform achieveNameTransform = achieveObjTransform.FindChild ("AchieveName");
							if (achieveNameTransform != null) {
								string achieveDescription = string.Empty;
								// Key 1 shows the win text, key 2 prefixes the win-in-time text
								// with the second config id, key 3 shows the type named by the
								// third id, and any other key gets an empty label. Example: with a
								// second id of 90, key 2 reads 90 followed by the in-time text.
								if (pair.Key == 1) {
									achieveDescription = PVEAchievementInfo.GetAchieveDescriptionByType(FWAchievementType.PveWinTheGame);
								}
								else if (pair.Key == 2) {
									achieveDescription = achievementIds[1] + PVEAchievementInfo.GetAchieveDescriptionByType(FWAchievementType.PveWinTheGameInTime);
								}
								else if (pair.Key == 3) {
									achieveDescription = PVEAchievementInfo.GetAchieveDescriptionByType((FWAchievementType)achievementIds [2]);
								}
								achieveNameTransform.GetComponent<UILabel> ().text = achieveDescription;
							}
						}
					}
				}
			}
		}
		PVETools.SetupDropItems (this._levelViewCoinObj, new List<GameObject>() { this._levelViewDropItem1, this._levelViewDropItem2, this._levelViewDropItem3 }, this.LevelId, false);
	}

	/// <summary>
	/// Derives the item id by removing the Sprite_material_ prefix from the sprite name and parsing
	/// the rest, so Sprite_material_101 gives 101. When the item config has that id, it adds a
	/// RemarkLayerLisenter above a 76 by 76 area showing the item's name, description and sell
	/// price. obj must be non-null and carry a UISprite, and each call adds another listener.
	/// </summary>
	public static void AddRemark(GameObject obj)
	{	
		int itemId = PVETools.TryParseInt( obj.GetComponent<UISprite>().spriteName.Replace("Sprite_material_",string.Empty));
		if(ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(itemId))
		{
			RemarkLayerLisenter listener = obj.AddComponent<RemarkLayerLisenter>();
			listener.Type = RemarkType.TitleContentPrice;
			listener.Position = RemarkPositionType.Up;
			listener.Size = new Vector2(76,76);

			listener.Title = ConfigurationManager.Instance.ItemConfig.DicItemConfig[itemId].strItemName;
			listener.Content = ConfigurationManager.Instance.ItemConfig.DicItemConfig[itemId].strItemDesc;
			listener.value = ConfigurationManager.Instance.ItemConfig.DicItemConfig[itemId].SellPrice.ToString();
		}
	}

	public void ShowLevelView()
	{
		// Needs all four nodes; a Checkmask alpha of 1 marks the selected tab button and 0 marks
		// the other.
		if (this._levelView != null && this._rankView != null && this._buttonLevel != null && this._buttonRank != null) {
			this._levelView.SetActive (true);
			this._rankView.SetActive (false);
			this._buttonLevel.transform.FindChild("Checkmask").GetComponent<UISprite>().alpha = 1f;
			this._buttonRank.transform.FindChild("Checkmask").GetComponent<UISprite>().alpha = 0f;
		}
	}

	private void SetupRankView()
	{
		// Sends two ranking requests for page 1 of this level, friends first and then global,
		// reusing one parameter dictionary that is cleared and refilled between them; each
		// response goes to SetupRankList with its flag.
		Dictionary<string, object> param = new Dictionary<string, object> ();
		param.Add ("uid", FWUserManager.GetInstance ().GetUserData ().id);
		param.Add ("page", 1);
		param.Add ("type", "friend");
		param.Add ("point", this.LevelId);
		FWHttpController.Instance.SendRequest (FWHTTPRequestType.GetRankingByPve, delegate(System.Collections.Generic.Dictionary<string, object> result) {
			this.SetupRankList(true, result);
		}, FWHTTPRequestMethod.Post, param);
		param.Clear ();
		param.Add ("uid", FWUserManager.GetInstance ().GetUserData ().id);
		param.Add ("page", 1);
		param.Add ("type", "global");
		param.Add ("point", this.LevelId);
		FWHttpController.Instance.SendRequest (FWHTTPRequestType.GetRankingByPve, delegate(System.Collections.Generic.Dictionary<string, object> result) {
			this.SetupRankList(false, result);
		}, FWHTTPRequestMethod.Post, param);
	}

	private void SetupRankList(bool isFriends, Dictionary<string, object> result)
	{
		// Builds one row per ranking entry from the PVELevelDetailRankItem prefab, filling rank,
		// name, time and avatar where both the child label and the key exist, then asks both grids
		// to reposition.
		List<Dictionary<string, object>> data = FWHttpTool.Convert_GetRankingByPve (result);
		foreach (Dictionary<string, object> rankInfo in data) {
			// A destroyed Unity object compares equal to null, so no rows are built if this popup
			// is gone before the response arrives.
			if (this.mTransform != null) {
				GameObject item = Instantiate(Resources.Load("UI/PVE/PVELevelDetailRankItem")) as GameObject;
				Transform rankNum = item.transform.FindChild("RankNumLabel");
				if (rankNum != null && rankInfo.ContainsKey("ranking") && rankInfo["ranking"] != null) {
					rankNum.GetComponent<UILabel>().text = rankInfo["ranking"].ToString();
				}
				Transform playerName = item.transform.FindChild("NameLabel");
				if (playerName != null && rankInfo.ContainsKey("name")) {
					playerName.GetComponent<UILabel>().text = rankInfo["name"] as string;
				}
				Transform time = item.transform.FindChild("TimeLabel");
				if (time != null && rankInfo.ContainsKey("score")) {
					// Score is in seconds and is shown as minutes : seconds . milliseconds, so
					// 125.25 gives 02 : 05 . 250.
					float totalTime = PVETools.TryParseFloat(rankInfo["score"].ToString());
					int totalTimeInt = (int)totalTime;
					time.GetComponent<UILabel>().text = (totalTimeInt / 60).ToString("D2") + " : " + (totalTimeInt % 60).ToString("D2") + " . " + ((int)((totalTime - totalTimeInt) * 1000)).ToString("D3");
				}
				Transform avatar = item.transform.FindChild("Avatar/Sprite");
				if (avatar != null && rankInfo.ContainsKey("avatar_id")) {
					int avatarId = PVETools.TryParseInt(rankInfo["avatar_id"].ToString());
					avatar.GetComponent<UISprite>().spriteName = "Sprite_avatar_" + avatarId;
				}
				// A row is parented only when its target panel is active; otherwise it stays a
				// scene root object.
				if (isFriends && this._rankViewFriendsRank != null && this._rankViewFriendsRank.activeSelf) {
					item.transform.parent = this._rankViewFriendsRank.transform;
				}
				else if (!isFriends && this._rankViewGlobalRank != null && this._rankViewGlobalRank.activeSelf) {
					item.transform.parent = this._rankViewGlobalRank.transform;
				}
				// Reparenting keeps world scale, so local scale is reset to one to undo the
				// panel's scaling.
				item.transform.localScale = Vector3.one;
			}
		}
		if (this._rankViewFriendsRank != null) {
			this._rankViewFriendsRank.GetComponent<UIGrid>().repositionNow = true;
		}
		if (this._rankViewGlobalRank != null) {
			this._rankViewGlobalRank.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	private void ShowRankView()
	{
		// Mirror of ShowLevelView that shows the rank tab.
		if (this._levelView != null && this._rankView != null && this._buttonLevel != null && this._buttonRank != null) {
			this._levelView.SetActive (false);
			this._rankView.SetActive (true);
			this._buttonLevel.transform.FindChild("Checkmask").GetComponent<UISprite>().alpha = 0f;
			this._buttonRank.transform.FindChild("Checkmask").GetComponent<UISprite>().alpha = 1f;
		}
	}
}
