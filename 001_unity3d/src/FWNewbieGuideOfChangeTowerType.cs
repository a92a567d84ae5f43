/*
 * Teaches converting a building to another type during a live battle. After the NPC lines,
 * StartGuide masks everything except the blue barracks with id 10, starts the battle and disables
 * the other blue towers' colliders. It then runs two loops: StartTapLoop repeats a demo finger tap
 * every two seconds, and CheckChangeButton polls each frame for the real change button. When that
 * button appears, the demo stops and the mask moves to the attack button position. CheckChanging
 * then waits for a level-up animation, restores towers, finger input and mask, saves the status
 * and runs the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class FWNewbieGuideOfChangeTowerType : FWNewbieGuideBase
{
	/// <summary>
	/// Preview panel built by ShowBuildingChangeBtn; it is destroyed after each demo tap and when
	/// the real button is detected, and a new one is built only while this is null.
	/// </summary>
	private GameObject buildingChangeBtn;
	/// <summary>
	/// NGUI position of tower 10, shared by the first mask and the demo tap.
	/// </summary>
	private Vector3 targetPos;
	private TowerEntity targetCtrl;
	/// <summary>
	/// World position of the preview's UpperLeft button, recorded during a demo tap and reused for
	/// the second mask; it stays zero if no preview was ever built.
	/// </summary>
	private Vector3 attackButtonPos;
	private Action guideCompleted;
	/// <summary>
	/// Screen height divided by 640. For example, on a 960-pixel-high screen this is 1.5, so the
	/// 100-unit mask hole becomes FloorToInt(150) = 150.
	/// </summary>
	private float zoomScale;
	
	public FWNewbieGuideOfChangeTowerType ()
	{
	}

	public void StartGuide (Action completed)
	{
		guideCompleted = completed;
		zoomScale = Screen.height / 640f;// 缩放比例

		IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
		npcManager.ShowNpc (delegate {

			npcManager.NpcTalk ("[000000]我的指挥官大人，你果然是天才！[-]", true, delegate {
				List<string> strings = new List<string> ();
				strings.Add ("[000000]建筑还可以[FF6600]改建[-]为其他类型。[-]");
				strings.Add ("[000000]合理转换建筑类型，可以让你[FF6600]把握战斗节奏[-]！[-]");
				strings.Add ("[000000]与升级一样，改建也需要[FF6600]消耗士兵[-]。[-]");
				strings.Add ("[000000]试试看[FF6600]点击[-] (bingying)将它改建为(ta)！[-]");
				
				StartCoroutine (ShowMessages (strings, delegate {
					// 获取蓝色兵营
					TowersManager towersManager = TowersManager.GetInstance ();
					GameObject blueTower = towersManager.GetTowerById (10);// 蓝色兵营的id=10
					targetCtrl = blueTower.GetComponent<TowerEntity> ();
					
					if (blueTower != null) {
						targetPos = PVETools.Tk2dPosToNGUIPos (blueTower.transform.localPosition);
						
						FWNewbieGuideMask.Instance.CreateMask (targetPos, false, Mathf.FloorToInt (100f * zoomScale),
							Mathf.FloorToInt (100f * zoomScale));//创建mask，镂空
						
						// Starts immediately and repeats every 2 seconds until CheckChangeButton
						// cancels it.
						InvokeRepeating ("StartTapLoop", 0, 2);
						
						PVEManager.Instance.StartPlaying ();//游戏开始战斗

						// 隐藏其他建筑交互
						SetOtherTowersStatus (false);
						
						StartCoroutine (CheckChangeButton ());
                    }
                }));
			});
		});
	}

	/// <summary>
	/// 循环向指定位置点击
	/// </summary>
	private void StartTapLoop ()
	{
		// Each tap builds the preview over the tower, using the UI camera to get screen space. It
		// then taps the preview's UpperLeft button and destroys the preview, so the next loop
		// builds it again.
		FWFingerManager.Instance.FingerTap (targetPos, false, delegate {
			// 显示该建筑的改造按钮界面
			ShowBuildingChangeBtn (targetCtrl.towerInfo, GameObject.Find ("UI Root").transform.FindChild ("Camera").camera.WorldToScreenPoint (targetPos));
			
			if (buildingChangeBtn != null) {
				attackButtonPos = buildingChangeBtn.transform.FindChild ("building_selected_btn/UpperLeft").position;
				FWFingerManager.Instance.HideFinger ();
                FWFingerManager.Instance.FingerTap (attackButtonPos, false, delegate {
					FWFingerManager.Instance.HideFinger ();
					UnityEngine.Object.DestroyImmediate (buildingChangeBtn);
				});
			}
		});
	}

	/// <summary>
	/// 检查改造按钮是否出现
	/// </summary>
	/// <returns>The change button.</returns>
	private IEnumerator CheckChangeButton ()
	{
		while (true) {
			// 判断改造按钮
			if (BuildingChangeBtn.IsBuildingChangeBtnVisible ()) {
				// Stops the demo loop and removes the finger before masking the attack button.
				CancelInvoke ("StartTapLoop");
				FWFingerManager.Instance.DestroySelf ();
				
				// 创建mask，使攻击按钮处镂空
				FWNewbieGuideMask.Instance.CreateMask (attackButtonPos, false, Mathf.FloorToInt (50f * zoomScale), 
					Mathf.FloorToInt (50f * zoomScale));
				
				// 停止FingerAction
				var fingerAction = GameObject.Find ("FingerAction");
				fingerAction.GetComponent<FingerActionController> ().enabled = false;
				UnityEngine.Object.DestroyImmediate (buildingChangeBtn);

                // StopAllCoroutines ends this polling coroutine at its next yield, so this branch
                // runs once; CheckChanging is started after the stop and keeps running.
                StopAllCoroutines ();
				
				StartCoroutine (CheckChanging (delegate {
					// Runs once a level-up animation object is found, and stops any coroutine
					// still running on this component.
					StopAllCoroutines ();
					
					FWNewbieGuideBase.guideNpc.HideNpc (delegate {
						FWNewbieGuideBase.guideNpc.DestroySelf ();
						FWPlayerPrefs.SetNewbieGuideofTowerChangeTypeStatus (true);
						SetOtherTowersStatus (true);
						fingerAction.GetComponent<FingerActionController> ().enabled = true;
						FWNewbieGuideMask.Instance.DestroyMask ();
						
						if (guideCompleted != null) {
							guideCompleted ();
						}
					});
				}));
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// 改变兵营类型完成回调
	/// </summary>
	/// <returns>The changing.</returns>
	private IEnumerator CheckChanging (Action checkCompleted)
	{
		// Completion is judged only by the appearance of an object tagged TowerLevelUpAnimation,
		// polled every frame.
		while (GameObject.FindWithTag ("TowerLevelUpAnimation") == null) {
			yield return null;
		}
		
		if (checkCompleted != null) {
			checkCompleted ();
			checkCompleted = null;
		}
	}
	
	/// <summary>
	/// 设置不可用被点击的兵营
	/// </summary>
	/// <param name="status">If set to <c>true</c> status.</param>
	private void SetOtherTowersStatus (bool status)
	{
		TowersManager towersManager = TowersManager.GetInstance ();
		if (towersManager != null) {
			// Only blue towers are changed, and tower 10 is skipped, so its collider keeps its
			// state; false locks the others and true unlocks them.
			List<GameObject> towers = towersManager.GetTowersforFaction (FWUIFactionColor.Blue);// 只取蓝色兵营
			
			if (towers != null && towers.Count > 0) {
				towers.ForEach (delegate(GameObject tower) {	
					TowerEntity towerEntity = tower.GetComponent<TowerEntity> ();
					if(towerEntity.towerInfo.id != 10) {
						tower.GetComponent<SphereCollider>().enabled = status;
                    }
				});
            }
        }
	}
	
	/// <summary>
	/// 显示建筑改造按钮
	/// </summary>
	/// <param name="towerInfo">Tower info.</param>
	/// <param name="screenPosition">Screen position.</param>
	public void ShowBuildingChangeBtn (FWTower_Dynamic towerInfo, Vector3 screenPosition)
	{
		// The panel is built only when none exists, so repeated calls reuse the current one.
		if (buildingChangeBtn == null) {
			// 实例化建筑改造界面
			buildingChangeBtn = UnityEngine.Object.Instantiate (Resources.Load ("UI/Game/BuildingSelect_Panel")) as GameObject;
			buildingChangeBtn.transform.parent = GameObject.Find ("UI Root").transform;
			buildingChangeBtn.transform.localScale = Vector3.one;
			buildingChangeBtn.transform.localPosition = Vector3.zero;
			
			// 添加动画
			TweenScale tScale = buildingChangeBtn.AddComponent<TweenScale> ();
			tScale.from = Vector3.zero;
			tScale.to = Vector3.one;
			tScale.duration = 0.3f;
			// A key at time 0.25 with value 1.2 makes the scale overshoot to 1.2 before settling
			// at 1.
			tScale.animationCurve.AddKey (0.25f, 1.2f);
			
			// 确定按钮出现的位置
			buildingChangeBtn.transform.position = GameObject.Find ("UI Root").transform.FindChild ("Camera").camera.ScreenToWorldPoint (screenPosition +
				new Vector3 (0, 45 * (float)Screen.height / 640f));
			GameObject upLeft = buildingChangeBtn.transform.FindChild ("building_selected_btn/UpperLeft").gameObject;
			GameObject upRight = buildingChangeBtn.transform.FindChild ("building_selected_btn/UpperRight").gameObject;
			ChangIconPosition (screenPosition, upLeft, upRight);
			
			
			// 获取UI组件
			UISprite iconSpriteLeft = buildingChangeBtn.transform.FindChild ("building_selected_btn/UpperLeft/icon").GetComponent<UISprite> ();
			UISprite iconSpriteRight = buildingChangeBtn.transform.FindChild ("building_selected_btn/UpperRight/icon").GetComponent<UISprite> ();
			UILabel labelSpriteLeft = buildingChangeBtn.transform.FindChild ("building_selected_btn/UpperLeft/count").GetComponent<UILabel> ();
			UILabel labelSpriteRight = buildingChangeBtn.transform.FindChild ("building_selected_btn/UpperRight/count").GetComponent<UILabel> ();
			
			// 初始化数据结构
			Dictionary<FWUITowerType, IconData> dataDict = new Dictionary<FWUITowerType, IconData> ();
			List<IconData> datas = new List<IconData> () {
				new IconData (iconSpriteLeft, labelSpriteLeft),
				new IconData (iconSpriteRight, labelSpriteRight)
			};
			
			int i = 0;
			// Fills the two icon slots with every tower type except the current one and Rune.
			// More than two such types would overrun the list.
			foreach (FWUITowerType type in Enum.GetValues(typeof(FWUITowerType))) {
				if (type != towerInfo.type && type != FWUITowerType.Rune) {
					dataDict.Add (type, datas [i]);
					i++;
				}
			}
			
			foreach (var key_value in dataDict) {// 建筑改建建筑所需士兵
				WarManager warManager = UnityEngine.Object.FindObjectOfType<WarManager> ();
				if (warManager != null) {
					// Every option shows the same soldier cost, taken from WarManager for the
					// current tower; without a WarManager, labels and icons keep their prefab
					// values.
					key_value.Value.countLabel.text = warManager.GetTowerChangeTypeNeedSoldierCount (towerInfo).ToString ();
					
					// 设置建筑的icon和名称
					string spriteName = "Sprite_War_";
					switch (key_value.Key) {
					case FWUITowerType.AttackTower:
						spriteName += "CatapultIcon";
						break;
					case FWUITowerType.ProducationTower:
						spriteName += "BarracksIcon";
						break;
					case FWUITowerType.TechnologyTower:
						spriteName += "BlacksmithIcon";
						break;
					}
					
					key_value.Value.icon.spriteName = spriteName;
					key_value.Value.icon.MakePixelPerfect ();
				}
			}
		}
	}
	
	/// <summary>
	/// 改变按钮的位置
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="upleft">Upleft.</param>
	/// <param name="upright">Upright.</param>
	private void ChangIconPosition (Vector3 position, GameObject upleft, GameObject upright)
	{
		// Default offsets for the two buttons and their lower alternatives; the thresholds below
		// use a 2048x1536 reference scaled to the real screen.
		Vector3 upLeftPos = new Vector3 (-43f, 43f);
		Vector3 upRightPos = new Vector3 (43f, 41f);
		Vector3 downLeftPos = new Vector3 (-43f, -41f);
		Vector3 downRightPos = new Vector3 (43f, -41f);
		// Near the left edge the left button drops to the lower right, and near the right edge the
		// right button drops to the lower left. On a 1024-wide screen the left cutoff is 138 *
		// 1024 / 2048 = 69 pixels.
		if (position.x <= 138f * Screen.width / 2048f) {
			upleft.transform.localPosition = downRightPos;
		} else if (position.x >= 1910 * Screen.width / 2048f) {
			upright.transform.localPosition = downLeftPos;
		}
		
		// Near the top, both buttons move below the tower, overriding the edge rule; on a 768-high
		// screen the cutoff is 1259 * 768 / 1536 = 629.5.
		if (position.y >= 1259 * Screen.height / 1536f) {
			upright.transform.localPosition = downLeftPos;
			upleft.transform.localPosition = downRightPos;
		} 
	}
	
	/// <summary>
	/// 子数据结构
	/// </summary>
	private class IconData
	{
		/// <summary>
		/// Pairs one option slot's icon sprite with its soldier-count label.
		/// </summary>
		public UISprite icon;
		public UILabel countLabel;
		
		public IconData (UISprite icon, UILabel countLabel)
		{
			this.icon = icon;
			this.countLabel = countLabel;
		}
	}
}
