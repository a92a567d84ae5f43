/*
 * Sends tutorial events to guide components. Each case makes a GameObject tagged
 * NewbieGuideObject, adds one guide behaviour and starts it. Most cases pass a completion lambda
 * that destroys that object and then calls the caller's eventCompleted. The tag is the shared
 * state: HasGuideShowing, ClearAllGuide and several cases use it to find running guides. The named
 * cases also look their object up by name so a second copy is not started. Level-entry guides set
 * PVEManager's forced operation level while they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class FWNewbieGuideManager
{
    /// <summary>
    /// Created lazily by Instance; the private constructor stops other code from making more.
    /// </summary>
    private static FWNewbieGuideManager instance;

    private FWNewbieGuideManager()
    {

    }

    private static readonly object LockObj = new object();
    /// <summary>
    /// Creates the manager on first access. The class keeps no per-instance state, so every caller
    /// shares one routing point.
    /// </summary>
    public static FWNewbieGuideManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (LockObj)
                {
                    instance = new FWNewbieGuideManager();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// 引导触发器
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="param">Parameter.</param>
    /// <param name="eventCompleted">Event completed.</param>
    public void HandleEvent(FWNewbieGuideEventType eventType, Dictionary<string, object> param = null, System.Action eventCompleted = null, GameObject targetObj = null)
    {
        // When guides are turned off, the caller's completion still runs at once, so flows that
        // wait on it carry on as if the guide had finished.
        if (!PVETools.ShowGuide)
        {
            if (eventCompleted != null)
            {
                eventCompleted();
            }
            return;
        }
		
		// Event types not listed here end without calling eventCompleted. The same is true of
		// PVE_EnterBigMap and PVE_ShowGameResultView, and of the named cases when their object
		// already exists.
		switch (eventType)
        {
            case FWNewbieGuideEventType.PVE_EnterGameScene:
                // Level-entry guides are picked by level number together with the matching saved
                // status flag. A missing or null LevelId completes at once through the final else.
                if (param != null && param.ContainsKey("LevelId") && param["LevelId"] != null)
                {
                    int levelID = PVETools.TryParseInt(param["LevelId"].ToString());

                    //1.关卡1，并且没有引导过派遣
                    if (!FWPlayerPrefs.GetNewbieGuideofDispatchStatus() && levelID == 1)
                    {
                        // The forced operation level is set before the guide starts and is reset
                        // to Null only in the completion lambda, so it stays set until the guide
                        // finishes.
                        PVEManager.Instance.OperationForceGuideControlLevel = OperationLevel.Dispatch;
						
						// The tag lets HasGuideShowing, ClearAllGuide and the big-map case find
						// this object. DestroyImmediate in the completion removes it before
						// eventCompleted runs, so a follow-up event sees no running guide.
						GameObject go = new GameObject(typeof(FWNewbieGuideOfDispatch).Name);
						go.tag = "NewbieGuideObject";
						FWNewbieGuideOfDispatch component = go.AddComponent < FWNewbieGuideOfDispatch > ();
						
                        component.StartGuide(()=>{
							// 清除掉PVE的引导控制
							                            PVEManager.Instance.OperationForceGuideControlLevel = OperationLevel.Null;
                            GameObject.DestroyImmediate(go);
                             if (eventCompleted != null)
                            {
                                eventCompleted();
                            }
                        });
                    }
                    //2.关卡4，并且没有引导
                  else if (!FWPlayerPrefs.GetNewbieGuideofUpgradeTowerStatus() && levelID == 4)
				  {
							//大师计划省略掉新手引导中的强化引导
							if (FWUserManager.GetInstance().SelfData.CalcTotalCombatPower() <= 61)
							{
                        // Reached only for level 4 with the upgrade-tower flag unset and total
                        // combat power of at most 61. With power 62, the inner else runs and
                        // completes at once, and the chain does not go on to check the other
                        // levels.
                        PVEManager.Instance.OperationForceGuideControlLevel = OperationLevel.Upgrade;
							
						GameObject go = new GameObject(typeof(FWNewbieGuideOfUpgradeTower).Name);
						go.tag = "NewbieGuideObject";
						FWNewbieGuideOfUpgradeTower component = go.AddComponent < FWNewbieGuideOfUpgradeTower > ();
						
                        component.StartGuide(()=>{
							// 清除掉PVE的引导控制
							                            PVEManager.Instance.OperationForceGuideControlLevel = OperationLevel.Null;
                            GameObject.DestroyImmediate(go);
                             if (eventCompleted != null)
                            {
                                eventCompleted();
                            }
                        });
							}else
							{
								if (eventCompleted != null)
			                    {
			                        eventCompleted();
			                    }
							}
				  }
                    //3.攻击塔强化
				  else if (!FWPlayerPrefs.GetNewbieGuideofUpgradeAttackTowerStatus() && levelID == 7)
				  {
                        // Level 7 uses the same Upgrade control level as the level 4 guide.
                        PVEManager.Instance.OperationForceGuideControlLevel = OperationLevel.Upgrade;
						
						GameObject go = new GameObject(typeof(FWNewbieGuideOfUpgradeAttackTower).Name);
						go.tag = "NewbieGuideObject";
						FWNewbieGuideOfUpgradeAttackTower component = go.AddComponent < FWNewbieGuideOfUpgradeAttackTower > ();
						
                        component.StartGuide(()=>{
							// 清除掉PVE的引导控制
							                            PVEManager.Instance.OperationForceGuideControlLevel = OperationLevel.Null;
                            GameObject.DestroyImmediate(go);
                             if (eventCompleted != null)
                            {
                                eventCompleted();
                            }
                        });
				  }
                    //4.科技塔
					else if (!FWPlayerPrefs.GetNewbieGuideofTechnologyTowerStatus() && levelID == 10)
					{
							// Unlike the other level guides, the technology-tower guide leaves
							// OperationForceGuideControlLevel unchanged.
							GameObject go = new GameObject(typeof(FWNewbieGuideOfTechnologyTower).Name);
							go.tag = "NewbieGuideObject";
							FWNewbieGuideOfTechnologyTower component = go.AddComponent < FWNewbieGuideOfTechnologyTower > ();
							
							component.StartGuide(()=>{
	                            GameObject.DestroyImmediate(go);
	                             if (eventCompleted != null)
	                            {
	                                eventCompleted();
	                            }
	                        });
					}
                    //5.转换类型
				else if (!FWPlayerPrefs.GetNewbieGuideofTowerChangeTypeStatus() && levelID == 14)
				{
                        PVEManager.Instance.OperationForceGuideControlLevel = OperationLevel.TowerChangeType;
						
						GameObject go = new GameObject(typeof(FWNewbieGuideOfChangeTowerType).Name);
						go.tag = "NewbieGuideObject";
						FWNewbieGuideOfChangeTowerType component = go.AddComponent < FWNewbieGuideOfChangeTowerType > ();
						
                        component.StartGuide(()=>{
							// 清除掉PVE的引导控制
							                            PVEManager.Instance.OperationForceGuideControlLevel = OperationLevel.Null;
                            GameObject.DestroyImmediate(go);
                             if (eventCompleted != null)
                            {
                                eventCompleted();
                            }
                        });
				}
                    else
                    {
                        // Reached when the level has no guide or its flag is already set. For
                        // example, level 4 with the upgrade-tower flag set fails the later checks
                        // for 7, 10 and 14 and completes here.
                        if (eventCompleted != null)
                        {
                            eventCompleted();
                        }
                    }
                }
				else
                {
                    if (eventCompleted != null)
                    {
                        eventCompleted();
                    }
                }
                break;
			
            //关卡内派遣界面引导
            case FWNewbieGuideEventType.DispatchBar:
                // No saved flag is checked here, so each DispatchBar event starts a new guide
                // object.
                GameObject obj = new GameObject(typeof(FWNewbieGuideOfDispatchBar).Name);
				obj.tag = "NewbieGuideObject";
				FWNewbieGuideOfDispatchBar go1 = obj.AddComponent<FWNewbieGuideOfDispatchBar>();
				go1.StartGuide(()=>{
					GameObject.DestroyImmediate(obj);
					if (eventCompleted != null)
		            {
		                eventCompleted();
		            }
				});
                break;
			
            //4.进入关卡大地图
            case FWNewbieGuideEventType.PVE_EnterBigMap:

                // The arrow guide starts only when no other guide object exists. It gets no
                // completion callback and removes itself when the big map closes.
                GameObject[] guideGameObject = GameObject.FindGameObjectsWithTag("NewbieGuideObject");
			
                if(guideGameObject==null||guideGameObject.Length==0){                            
                    GameObject goNoAction = new GameObject(typeof(FWNewbieGuideOfBigMapNoAction).Name);
                    goNoAction.tag = "NewbieGuideObject";
                    FWNewbieGuideOfBigMapNoAction componentNoAction = goNoAction.AddComponent<FWNewbieGuideOfBigMapNoAction>();
                    componentNoAction.StartGuide();
                }
			
			
			
                break;
            case FWNewbieGuideEventType.PVE_ShowGameResultView:
                if (param != null && param.ContainsKey("win") && param["win"] != null)
                {
                    // The value is unboxed straight to bool, so it must be stored as a bool. The
                    // result-view guide gets no completion lambda, and eventCompleted is not
                    // called.
                    bool win = (bool)param["win"];
                    GameObject goNoAction = new GameObject(typeof(FWNewbieGuideOfPVEResultViewNoAction).Name);
                    goNoAction.tag = "NewbieGuideObject";
                    FWNewbieGuideOfPVEResultViewNoAction componentNoAction = goNoAction.AddComponent<FWNewbieGuideOfPVEResultViewNoAction>();
                    componentNoAction.StartGuide(win);
                }
                break;
			
			//主城战斗升级
			case FWNewbieGuideEventType.PVE_ResultGuide:
                // Looking the object up by its own name blocks a second copy while one is alive.
                // The searched name must match the name given to the new object.
                if (GameObject.Find("FWNewbieGuideEventType.PVE_ResultGuide") == null)
				{
					GameObject guideObject = new GameObject(){name="FWNewbieGuideEventType.PVE_ResultGuide"};
					guideObject.tag = "NewbieGuideObject";
					FWNewbieGuideOfBuildLevelup guide = guideObject.AddComponent<FWNewbieGuideOfBuildLevelup>();
					guide.JudgeResult(()=>{
						if (eventCompleted != null)
						{
							eventCompleted();
						}
						// eventCompleted runs first and the object is destroyed five seconds
						// later, so the name check keeps blocking a new result guide during that
						// delay.
						GameObject.Destroy(guideObject,5f);
					});
				}
				break;
			
			//建筑解锁
			case FWNewbieGuideEventType.buildUnclok:
				if (GameObject.Find("FWNewbieGuideEventType.buildUnclok") == null)
				{
					GameObject guideObject = new GameObject(){name="FWNewbieGuideEventType.buildUnclok"};
					guideObject.tag = "NewbieGuideObject";					
					FWNewbieGuideOfBuildUnlock guide = guideObject.AddComponent<FWNewbieGuideOfBuildUnlock>();
					// The guide object is destroyed on completion, then the caller's eventCompleted
					// fires if given.
					guide.StartGuide(() =>{
						GameObject.Destroy(guideObject);
						if (eventCompleted != null)
						{
							eventCompleted();
						}
					});
				}
				break;
			
			//引导跳转至PVP
			case FWNewbieGuideEventType.guideToPvp:
				if (GameObject.Find("FWNewbieGuideEventType.guideToPvp") == null)
				{
					GameObject guideObject = new GameObject(){name="FWNewbieGuideEventType.guideToPvp"};
					guideObject.tag = "NewbieGuideObject";
					FWNewbieGuideOfGoToPvp guide = guideObject.AddComponent<FWNewbieGuideOfGoToPvp>();
					guide.JudgeResult(() =>{
						GameObject.Destroy(guideObject);
						if (eventCompleted != null)
						{
							eventCompleted();
						}
					});
				}
				break;
			
			//引导宠物投喂
			case FWNewbieGuideEventType.Guide_Pet_Feed:
				// The name searched for and the name given below must stay the same, as with the
				// other named guides.
				if (GameObject.Find("FWNewbieGuideEventType.guidePetFeed") == null)
				{
					GameObject guideObject = new GameObject(){name="FWNewbieGuideEventType.guidePetFeed"};
					guideObject.tag = "NewbieGuideObject";
					FWNewbieGuideFeed guide = guideObject.AddComponent<FWNewbieGuideFeed>();
					if (null != targetObj) {
						// Setting the guide as the FoodView's callback lets that view later drive
						// the NPC talk, the NPC teardown and the collider restore through
						// FoodView.IFoodViewGuide.
						targetObj.GetComponent <FoodView>().foodViewGuideCallback = guide;
					}
					
					guide.StartGuide (() => {
						GameObject.Destroy (guideObject);
						if (eventCompleted != null)
						{
							eventCompleted();
						}
					});
				}
				break;
			
			case FWNewbieGuideEventType.Guide_pet_explore:
				
				if (GameObject.Find("FWNewbieGuideEventType.Guide_pet_explore") == null)
				{
					GameObject[] guideGameObjects = GameObject.FindGameObjectsWithTag("NewbieGuideObject");
					// Starts only when no guide object of any kind exists. Otherwise nothing
					// happens and eventCompleted is not called.
					if(guideGameObjects == null
						|| guideGameObjects.Length == 0)
					{
						// The flag is written before the guide starts but is not read in this
						// method; ClearLocalStatus sets it back to false.
						PlayerPrefs.SetString("FWNewbieGuideEventType.Guide_pet_explore", "true");
						GameObject guideGO = new GameObject(){name="FWNewbieGuideEventType.Guide_pet_explore",tag = "NewbieGuideObject"};
						var guideComponent = guideGO.AddComponent<FWNewbieGuideOfPetExplore>();
						if(guideComponent!=null)                           
						guideComponent.StartGuide(() =>{
							GameObject.Destroy(guideGO);
							if (eventCompleted != null)
							{
								eventCompleted();
							}
						});
					}
				}
				break;
			
			
			//解锁宠物
			case FWNewbieGuideEventType.Guide_Unlock_Pet:
                // The saved string flag is set to true before the guide starts, so the guide is
                // offered only once, even if it never finishes.
                if (GameObject.Find("FWNewbieGuideEventType.Guide_Unlock_Pet") == null
                    && PlayerPrefs.GetString("FWNewbieGuideEventType.Guide_Unlock_Pet", "false") == "false")
				{
                    PlayerPrefs.SetString("FWNewbieGuideEventType.Guide_Unlock_Pet", "true");
					GameObject guideObject = new GameObject(){name="FWNewbieGuideEventType.Guide_Unlock_Pet", tag = "NewbieGuideObject"};
					FWNewbieGuideOfPetUnlock guide = guideObject.AddComponent<FWNewbieGuideOfPetUnlock>();
					if(guide!=null)
					guide.StartGuide(() =>{
						GameObject.Destroy(guideObject);
						if (eventCompleted != null)
						{
							eventCompleted();
						}
					});
				}
				break;
        }
    }

    //清除引导的本地状态
    public void ClearLocalStatus()
    {
        // Resets saved progress so the level-entry guides and dispatch-bar status can be triggered
        // again.
        FWPlayerPrefs.SetNewbieGuideofDispatchBarStatus(false);
        FWPlayerPrefs.SetNewbieGuideofDispatchStatus(false);
        FWPlayerPrefs.SetNewbieGuideofTechnologyTowerStatus(false);
        FWPlayerPrefs.SetNewbieGuideofTowerChangeTypeStatus(false);
        FWPlayerPrefs.SetNewbieGuideofUpgradeAttackTowerStatus(false);
        FWPlayerPrefs.SetNewbieGuideofUpgradeTowerStatus(false);
		PlayerPrefs.SetString ("FWNewbieGuideEventType.PVE_ResultGuide", "false");
		PlayerPrefs.SetString ("FWNewbieGuideEventType.guideToPvp", "false");
		PlayerPrefs.SetString ("FWNewbieGuideEventType.Guide_pet_explore", "false");
    }
	
	// 清除引导
	public void ClearAllGuide()
	{
		// DestroyImmediate removes the tagged guide objects within this call, so HasGuideShowing
		// returns false right after it.
		GameObject[] guideObjects = GameObject.FindGameObjectsWithTag("NewbieGuideObject");
		if(guideObjects.Length > 0)
		{
			for(int i = 0; i < guideObjects.Length; i ++)
			{
				GameObject.DestroyImmediate(guideObjects[i]);
			}
		}
		
		FWArrowManager.Instance.DestroySelf();
        FWFingerManager.Instance.DestroySelf();
        FWNpcManager.Instance.DestroySelf();

        // Going through Instance finds or instantiates the mask object if none exists, so this
        // call may create the mask only to destroy it.
        FWNewbieGuideMask.Instance.DestroyMask();
	}

    public bool HasGuideShowing()
    {
        // Checks only the tag, so any live guide object counts as showing, including one waiting
        // out a delayed Destroy.
        return GameObject.FindWithTag("NewbieGuideObject") != null;
    }
}
