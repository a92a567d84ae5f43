/*
 * Shows a popup that says a build action lacks coins, level or materials, with buttons that
 * broadcast Messenger events to send the player elsewhere. Start wires the close button to destroy
 * the popup and adds a scale tween. Show must then be called with a message whose type matches
 * `type`: a Dictionary<string,int> with "need" and "current" keys for Coin and Level, or a
 * Dictionary<int,string> from item id to a '#'-separated count string for Material. For Material,
 * one row prefab is instantiated per entry under a grid and filled from the item and team-mode
 * configs, then the grid is laid out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuildActionLess : MonoBehaviour {
	public enum LessType{
		Material,Level,Coin
	}
	public LessType type;
	

	void Start () {
		GameObject closebutton = transform.FindChild("closebutton").gameObject;
		// Assigned with = so it replaces any earlier click handler; closing destroys the whole
		// popup object.
		UIEventListener.Get(closebutton).onClick = delegate(GameObject go) {
			Destroy(this.gameObject);
		};
		PackageAndBuildData.AddTweenScale(this.gameObject,null);
	}
	public void Show(object message){
		switch(type){
		//金币不足需要展示的内容：1要提示跳往的目标，2该目标需要的条件，3玩家当前的状态
		case LessType.Coin:
			UILabel nd_text_coin1 = transform.FindChild("condition").FindChild("Label").GetComponent<UILabel>();
			UILabel nd_text_coin2 = transform.FindChild("current").FindChild("Label").GetComponent<UILabel>();
			GameObject NdButton_coin = transform.FindChild("funcbutton").gameObject;
			// The `as` cast yields null when the message is of another type, and the labels then
			// keep their prefab text while the button is still wired.
			Dictionary<string,int> tmpDic_coin = message as Dictionary<string, int>;
			if(tmpDic_coin!=null){
				foreach(var tmpItem in tmpDic_coin){
					if(tmpItem.Key=="need"){
						nd_text_coin1.text = tmpItem.Value.ToString();
					}
					if(tmpItem.Key=="current"){
						nd_text_coin2.text = tmpItem.Value.ToString();
					}
				}
			}
			// Added with +=, so each extra call to Show adds one more handler and one more
			// broadcast per click.
			UIEventListener.Get(NdButton_coin).onClick += delegate(GameObject go) {
				Messenger.Broadcast(FWEventType.U2U_BuildToCoinShop);
			};
			break;
		case LessType.Level:
			UILabel nd_text_level1 = transform.FindChild("condition").FindChild("level").FindChild("Label").GetComponent<UILabel>();
			UILabel nd_text_level2 = transform.FindChild("current").FindChild("level").FindChild("Label").GetComponent<UILabel>();
			GameObject NdButton_level = transform.FindChild("funcbutton").gameObject;
			Dictionary<string,int> tmpDic_level = message as Dictionary<string, int>;
			if(tmpDic_level!=null){
				foreach(var tmpItem in tmpDic_level){
					if(tmpItem.Key=="need"){
						nd_text_level1.text = tmpItem.Value.ToString();
					}
					if(tmpItem.Key=="current"){
						nd_text_level2.text = tmpItem.Value.ToString();
					}
				}
			}
			UIEventListener.Get(NdButton_level).onClick += delegate(GameObject go) {
				Messenger.Broadcast(FWEventType.U2U_BuildToPVEBigMap);
			};
			break;
		case LessType.Material:
			UIGrid nd_grid = transform.FindChild("bg2").FindChild("Scroll View").FindChild("Grid").GetComponent<UIGrid>();
			Dictionary<int, string> tmpDic_material = message as Dictionary<int, string>;
			if (tmpDic_material != null) {
				foreach (var tmpItem in tmpDic_material) {
					// One row is created per material entry and parented to the grid; if the
					// prefab fails to load, that entry is skipped.
					GameObject item = Instantiate (Resources.Load ("UI/BuildPage/lesscondition/BuildActionLess_materal_item")) as GameObject;
					if (item != null) {
						item.transform.parent = nd_grid.transform;
						item.transform.localScale = Vector3.one;
						item.transform.localPosition = Vector3.one;
						
						UISprite nd_sprite_icon = item.transform.FindChild("icon").GetComponent<UISprite>();
						UILabel nd_text_level = item.transform.FindChild("from").GetComponent<UILabel>();
						UILabel nd_text_name = item.transform.FindChild("common/name").GetComponent<UILabel>();
						UILabel nd_text_count = item.transform.FindChild("common/count").GetComponent<UILabel>();
						GameObject nd_button_goto = item.transform.FindChild("common/goTobutton").gameObject;
						UISprite nd_common_goTo_sprite = nd_button_goto.transform.FindChild("Sprite").GetComponent<UISprite>();
						
						// An item id missing from the config leaves the row's icon, name and count
						// at prefab defaults, but its button is still wired below.
						if (ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(tmpItem.Key)) {
							ItemInfo tmpItemInfo = ConfigurationManager.Instance.ItemConfig.DicItemConfig[tmpItem.Key];
							nd_sprite_icon.spriteName = tmpItemInfo.strSpriteIcon;
							nd_text_level.text = "来源: ";
							string drop = tmpItemInfo.drop;
							//依据获得途径显示说明和跳转
							foreach(KeyValuePair<string, TeamModeConfig.TeamMode> kv in ConfigurationManager.Instance.TeamModeConfig.config){
								if(drop.Contains(kv.Key)){
									drop = drop.Replace(kv.Key,kv.Value.Description);
									if(nd_button_goto.name=="goTobutton"){
										nd_button_goto.name = kv.Value.Entrance;
										//根据按钮所处的元素选择精灵显式
										if(kv.Value.Entrance=="1"){
											nd_common_goTo_sprite.spriteName = "Sprite_Building_TextGoTo1Vs1";
										}else if(kv.Value.Entrance=="2"){
											nd_common_goTo_sprite.spriteName = "Sprite_Building_TextGoToTeamFight";
										}else if(kv.Value.Entrance=="3"){
											nd_common_goTo_sprite.spriteName = "Sprite_Building_TextGoToDogfight";
										}
									}
								}
							}
							nd_text_level.text += drop;
							
							nd_text_name.text = tmpItemInfo.strItemName;
							// For example, "3#10" becomes "[ff2a3b]3[-]/10", with the first part
							// coloured by NGUI markup. A value with no '#' leaves the count label
							// unchanged.
							string[] tmpstr = tmpItem.Value.Split ('#');
							if(tmpstr.Length>1){
								nd_text_count.text = "[ff2a3b]"+tmpstr[0]+"[-]/"+tmpstr[1];
							}
						}
						// If no entrance matched, or the entrance is not "1", "2" or "3", the
						// button keeps a name the handler ignores, so a click does nothing.
						UIEventListener.Get(nd_button_goto).onClick += delegate(GameObject go) {
							if(go.name=="1"){
								Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP,PvPPanelState.STATE_1V1);
							}else if(go.name=="2"){
								Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP,PvPPanelState.STATE_2V2_SHOP);
							}else if(go.name=="3"){
								Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_BuildToPVP,PvPPanelState.STATE_1VN);
							}
						};
					}
				}
			}
			// Lays out the rows added above. Without it they stay stacked at the position set on
			// each row.
			nd_grid.Reposition();
			break;
		}
	}
}
