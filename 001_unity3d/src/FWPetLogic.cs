/*
 * Keeps the client's copy of each pet's state, keyed by pet id, and sends pet actions to the
 * server over HTTP. One component on a GameObject tagged "PetLogic" holds the state dictionary.
 * Fetching that dictionary, which happens at Awake and on resuming from pause, replaces it and
 * restarts a one-second timer; the timer counts down digest and explore times and tells observers
 * to redraw. Each Request method posts the user's uid plus its own fields, converts the reply, and
 * passes the error and data to every registered IPetObserve. Of those replies, only the state
 * fetch and the feed change the stored state. The remaining methods read the pet configuration and
 * the stored state to build buffs, find skills newly unlocked by a level gain, and compute passive
 * skill values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FWPetLogic : MonoBehaviour {

	/// <summary>
	/// Set by the Instance getter, which only searches for the GameObject again while this is null.
	/// </summary>
	private static FWPetLogic instance;
	
	/// <summary>
	/// Maps pet id to current state. It is null until the first state reply arrives, and each later
	/// reply replaces it as a whole.
	/// </summary>
	private Dictionary<int, FWPetCurrentState> _petCurrentStateDic;

	private FWPetLogic(){}
	private static readonly object lockObj = new object();

	/// <summary>
	/// Lazily finds or creates the GameObject tagged "PetLogic". The instance is taken from the
	/// found object, or added when a new object is created here. Awake runs during AddComponent,
	/// so it fires a state request immediately.
	/// </summary>
	public static FWPetLogic Instance
	{
		get
		{
			if(instance == null)
			{
				lock(lockObj)
				{
					GameObject petLogicGO = GameObject.FindWithTag("PetLogic");
					if(petLogicGO == null)
					{
						petLogicGO = new GameObject("PetLogic");
						petLogicGO.tag = "PetLogic";
						instance = petLogicGO.AddComponent<FWPetLogic>();
					}
					else
					{
						instance = petLogicGO.GetComponent<FWPetLogic>();
					}
				}
			}
			return FWPetLogic.instance;		
		}
	}

	/// <summary>
	/// Assigning a new dictionary (re)starts the UpdateTime tick. CancelInvoke runs first, so
	/// repeated fetches leave one schedule running instead of stacking several one-second timers.
	/// The first tick then runs with no delay.
	/// </summary>
	private Dictionary<int, FWPetCurrentState> PetCurrentStateDic
	{
		get
		{
			return this._petCurrentStateDic;
		}
		set
		{
			this._petCurrentStateDic = value;
			CancelInvoke("UpdateTime");
			InvokeRepeating("UpdateTime", 0f, 1f);
		}
	}

	/// <summary>
	/// Registered views. AddObserver keeps the entries distinct, and the Notify methods skip null
	/// entries. Observers must not add or remove themselves from inside a callback, because the
	/// Notify loops enumerate this list with foreach and List throws when it is changed during
	/// enumeration.
	/// </summary>
	private List<IPetObserve> petObserverList { get; set; }

	/// <summary>
	/// Set to true by StarCountDownOpenPet when it is given zero or less, or by the countdown when
	/// it reaches zero. It goes back to false only when a new positive countdown starts.
	/// </summary>
	public bool CanOpenPet = false;

	/// <summary>
	/// Seconds left before the pet can be opened. -1 is both the starting value and the value where
	/// a finished countdown stops, because the tick after 0 takes it to -1 and cancels the timer.
	/// </summary>
	public long CanOpenPetCountDown = (long)-1;

	/// <summary>
	/// The list must exist before the state request, because the reply callback notifies observers
	/// through it and AddObserver would fail on a null list.
	/// </summary>
	void Awake()
	{
        petObserverList = new List<IPetObserve>();
		RequestPetCurrentState();
	}

	/// <summary>
	/// A non-positive value only sets the flag and leaves CanOpenPetCountDown and any running
	/// countdown untouched. A positive value restarts the countdown, and with a zero first delay
	/// the first tick lands right away. For countDown 3 the ticks give 2, 1, then 0 (flag set,
	/// about two seconds in), and then -1, which cancels the repeat.
	/// </summary>
	public void StarCountDownOpenPet(long countDown)
	{
		if( countDown <= 0 )
			CanOpenPet = true;
		else
		{
			CanOpenPet = false;
			CanOpenPetCountDown = countDown;
			CancelInvoke("UpdateCanOPenPetCountDown");
            InvokeRepeating("UpdateCanOPenPetCountDown", 0f, 1f);
		}
	}

	private void UpdateCanOPenPetCountDown()
	{
		--CanOpenPetCountDown;
		if( CanOpenPetCountDown == 0 )
		{
			CanOpenPet = true;
		}

		if(CanOpenPetCountDown < 0)
		{
			CancelInvoke("UpdateCanOPenPetCountDown");
		}
	}
	
	/// <summary>
	/// Posts the user's uid. In the reply callback it replaces the state dictionary, which restarts
	/// the tick, before notifying, so observers read the new data. The dictionary is replaced
	/// whatever the error code holds; observers receive the error and judge the data themselves.
	/// </summary>
	public void RequestPetCurrentState()
	{		
	 	FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetPetInfo, result => { 
			
			this.PetCurrentStateDic = FWHttpTool.Convert_GetPetInfo(result);
			NetWorkHttpError error = FWHttpTool.getHttpError(result);
			this.NotifyObserversToUpdateView(error);
		} ,  FWHTTPRequestMethod.Post, new Dictionary<string, object> { {"uid", FWUserManager.GetInstance().SelfData.id } });
	}
	
	/// <summary>
	/// Adding the same observer twice has no effect, so a view gets one notification per event.
	/// </summary>
	public void AddObserver(IPetObserve observer)
	{
		if (this.petObserverList.Contains(observer) == false){
			this.petObserverList.Add(observer);
		}
	}
	
	/// <summary>
	/// Removing an observer that is not registered does nothing, because List.Remove just returns
	/// false.
	/// </summary>
	public void RemoveObserver(IPetObserve observer)
	{
		this.petObserverList.Remove(observer);
	}
	
	/// <summary>
	/// Observers receive a reference to the stored dictionary. Changes they make to a state object
	/// therefore alter what UpdateTime and the other methods here see.
	/// </summary>
	private void NotifyObserversToUpdateView(NetWorkHttpError error)
	{
		foreach (IPetObserve observer in this.petObserverList)
		{
			if (observer != null)
				observer.UpdateViewWithData(error, PetCurrentStateDic);
		}
	}

	/// <summary>
	/// Called on every tick from UpdateTime. If the fetched dictionary is null, observers get null.
	/// </summary>
	private void NotifyObserversToUpdateTime()
	{
		foreach (IPetObserve observer in this.petObserverList)
		{
			if (observer != null)
				observer.UpdateTime(PetCurrentStateDic);
		}
	}

	/// <summary>
	/// This method and the Notify methods below pass each reply's error and converted data straight
	/// through. None of them touch the state dictionary.
	/// </summary>
	private void NotifyObserversToRespondFeedPet(NetWorkHttpError error, FWFeedPetRespondData data)
	{
		foreach (IPetObserve observer in this.petObserverList)
		{
			if (observer != null)
				observer.RespondFeedPet(error, data);
		}
	}

	private void NotifyObserversToRespondPetExplore(NetWorkHttpError error, FWPetExploreRespondData data)
	{
		foreach (IPetObserve observer in this.petObserverList)
		{
			if (observer != null)
				observer.RespondPetExplore(error, data);
		}
	}

	private void NotifyObserversToRespondPetSelectFight(NetWorkHttpError error, FWSelectPetGotoFightRespondData data)
	{
		foreach (IPetObserve observer in this.petObserverList)
		{
			if (observer != null)
				observer.RespondPetSelectFight(error, data);
		}
	}

	private void NotifyObserversToRespondUnlockPetEfficiency(NetWorkHttpError error, FWUnlockPetEfficiencyRespondData data)
	{
		foreach (IPetObserve observer in this.petObserverList)
		{
			if (observer != null)
				observer.RespondUnlockPetEfficiency(error, data);
		}
	}

	private void NotifyObserversToRespondChangePetEfficiency(NetWorkHttpError error, FWChangePetEfficiencyRespondData data)
	{
		foreach (IPetObserve observer in this.petObserverList)
		{
			if (observer != null)
				observer.RespondChangePetEfficiency(error, data);
		}
	}

	private void NotifyObserversToRespondGetPetExploreResult(NetWorkHttpError error, FWPetExploreResultRespondData data)
	{
		foreach (IPetObserve observer in this.petObserverList)
		{
			if (observer != null)
				observer.RespondGetPetExploreResult(error, data);
		}
	}

	/// <summary>
	/// Runs once a second after the state is set or a feed reply lands. Each remaining time drops
	/// by one and is clamped at zero: 5 becomes 4, while 1 and 0 both become 0, so a finished timer
	/// stays at zero instead of going negative.
	/// </summary>
	private void UpdateTime()
	{
		if(PetCurrentStateDic != null)
		{
			foreach(KeyValuePair<int, FWPetCurrentState> kvp in PetCurrentStateDic)
			{
				kvp.Value.DigestTimeRemaining = kvp.Value.DigestTimeRemaining - 1 > 0 ? kvp.Value.DigestTimeRemaining - 1 : 0;
				kvp.Value.ExploreTimeRemaining = kvp.Value.ExploreTimeRemaining - 1 > 0 ? kvp.Value.ExploreTimeRemaining - 1 : 0;
			}
		}
		NotifyObserversToUpdateTime();
	}	

	/// <summary>
	/// Returns 4 minus the number of food items still being digested, rounding the remaining time
	/// up, and never returns less than 0. With 600 per food and 1300 left, 1300 / 600 gives 2 with
	/// remainder 100, so 3 items are counted and 1 grid is free. With 2400 left it is exactly 4
	/// items and 0 grids. A missing pet or a zero per-food time logs and returns 0.
	/// </summary>
	public int GetUnlockedGridCountToFeedPet(int petId)
	{	
		if(PetCurrentStateDic != null && PetCurrentStateDic.ContainsKey(petId) == true)
		{			
			FWPetCurrentState currentState = PetCurrentStateDic[petId];
			int perDigestTime = ConfigurationManager.Instance.PetConfig.GetDigesetTimeOfOnePetFood();
			// Guards the division and modulo below against a zero per-food time read from config.
			if(perDigestTime != 0)
			{
				int foodCountOfDigestTime = (int)(currentState.DigestTimeRemaining / perDigestTime);
				if(currentState.DigestTimeRemaining % perDigestTime != 0)
				{
					foodCountOfDigestTime++;
				}
				return Mathf.Max(4 - foodCountOfDigestTime, 0);
			}
			else
			{
				Logs.LogError( "Error: FWPetLogic GetUnlockedGridCountToFeedPet perDigestTime = 0" );
				OutPutLog.LogScreen( "Error: FWPetLogic GetUnlockedGridCountToFeedPet perDigestTime = 0" );
			}
		}
		// A zero per-food time also reaches this line, so that case logs both the specific message
		// and this general one.
		Logs.LogError( "FWPetLogic GetUnlockedGridCountToFeedPet return invalid value" );
		OutPutLog.LogScreen( "FWPetLogic GetUnlockedGridCountToFeedPet return invalid value" );

		return 0;
	}

	/// <summary>
	/// pet_id is sent as the id with a "p" prefix, so 7 becomes "p7"; the food id list is sent as
	/// it is. The reply first updates the stored state, which notifies views, and only then
	/// delivers the feed result to observers.
	/// </summary>
	public void RequestFeedPet(int petId, List<int> foodsList)
	{
		Dictionary<string, object> feedPetData = new Dictionary<string, object>
		{
			{"uid", FWUserManager.GetInstance().SelfData.id},
			{"pet_id", "p" + petId},
			{"foods_id", foodsList }
		};

		FWHttpController.Instance.SendRequest(FWHTTPRequestType.FeedThePet, result => { 
			 
			NetWorkHttpError error = FWHttpTool.getHttpError(result);
			FWFeedPetRespondData respondData = FWHttpTool.Convert_FeedPet(result);			
			UpdatePetStateByFeedRespondData(error, respondData);
			NotifyObserversToRespondFeedPet(error, respondData);
		} ,  FWHTTPRequestMethod.Post, feedPetData);
	}

	/// <summary>
	/// Copies the reply fields onto the existing state object instead of replacing it, so anything
	/// holding that object sees the change. It acts only on error code 0 for a pet already in the
	/// dictionary. It then restarts the tick so the new remaining times count down on a fresh
	/// one-second schedule, and notifies views.
	/// </summary>
	private void UpdatePetStateByFeedRespondData(NetWorkHttpError error, FWFeedPetRespondData respondData)
	{
		if(PetCurrentStateDic.ContainsKey(respondData.PetId) && error.nCode == 0)
		{
			FWPetCurrentState currentState = PetCurrentStateDic[respondData.PetId];
			currentState.ActivedCombatSkillId = respondData.ActivedCombatSkillId;
			currentState.ActivedExploreSkillId = respondData.ActivedExploreSkillId;
			currentState.ActivedPassiveSkillIdDic = respondData.ActivedPassiveSkillIdDic;
			currentState.DigestTime = respondData.DigestTime;
			currentState.EatStartTime = respondData.EatStartTime;
			currentState.DigestTimeRemaining = respondData.DigestTimeRemaining;
			currentState.Exp = respondData.Exp;
			currentState.ExploreStartTime = respondData.ExploreStartTime;
			currentState.ExploreTimeRemaining = respondData.ExploreTimeRemaining;
			currentState.Level = respondData.Level;
			currentState.MapId = respondData.MapId;
			currentState.PropertyFire = respondData.PropertyFire;
			currentState.PropertyWater = respondData.PropertyWater;
			currentState.PropertyWind = respondData.PropertyWind;
			currentState.UnlockedPassiveSkillDic = respondData.UnlockedPassiveSkillDic;
			CancelInvoke("UpdateTime");
			InvokeRepeating("UpdateTime", 0f, 1f);
			NotifyObserversToUpdateView(error);
		}
	}

	/// <summary>
	/// location carries an "m" prefix, so position 2 is sent as "m2". The reply is only forwarded,
	/// and the stored explore times are not updated here.
	/// </summary>
	public void RequestPetExplore(int petId, int position)
	{
		Dictionary<string, object> exploreData = new Dictionary<string, object>
		{
			{"uid", FWUserManager.GetInstance().SelfData.id},
			{"pet_id", "p" + petId},
			{"location", "m" + position }
		};
		FWHttpController.Instance.SendRequest(FWHTTPRequestType.PetGoExplore, result => { 

			NetWorkHttpError error = FWHttpTool.getHttpError(result);
			FWPetExploreRespondData respondData = FWHttpTool.Convert_PetExplore(result);
			NotifyObserversToRespondPetExplore(error, respondData);
		} ,  FWHTTPRequestMethod.Post, exploreData);
	}

	/// <summary>
	/// Forwards the reply only; the stored state is not changed by it.
	/// </summary>
	public void RequestPetSelectFight(int petId)
	{
		Dictionary<string, object> selectData = new Dictionary<string, object>
		{
			{"uid", FWUserManager.GetInstance().SelfData.id},
			{"pet_id", "p" + petId},
		};
		FWHttpController.Instance.SendRequest(FWHTTPRequestType.PetGoFightSelect, result => { 
			
			NetWorkHttpError error = FWHttpTool.getHttpError(result);
			FWSelectPetGotoFightRespondData respondData = FWHttpTool.Convert_SelectPetFight(result);
			NotifyObserversToRespondPetSelectFight(error, respondData);
		} ,  FWHTTPRequestMethod.Post, selectData);
	}

	/// <summary>
	/// efficiency is sent with an "e" prefix, so 2 becomes "e2". efficiency_level is put in the
	/// payload as the enum value itself.
	/// </summary>
	public void RequestUnlockPetEffiency(int petId, FWPetPassiveSkillLevel efficiencyLevel, int efficiency)
	{
		Dictionary<string, object> unlockData = new Dictionary<string, object>
		{
			{"uid", FWUserManager.GetInstance().SelfData.id},
			{"pet_id", "p" + petId},
			{"efficiency_level", efficiencyLevel},
			{"efficiency", "e" + efficiency}
		};
		FWHttpController.Instance.SendRequest(FWHTTPRequestType.UnlockPetEfficiency, result => { 

			NetWorkHttpError error = FWHttpTool.getHttpError(result);
			FWUnlockPetEfficiencyRespondData respondData = FWHttpTool.Convert_UnlockPetEfficiency(result);
			NotifyObserversToRespondUnlockPetEfficiency(error, respondData);
		} ,  FWHTTPRequestMethod.Post, unlockData);
	}

	/// <summary>
	/// Same payload as the unlock request, but both values are untyped. The efficiency is
	/// concatenated into a string, so a null efficiency becomes just "e".
	/// </summary>
	public void RequestChangePetEffiency(int petId, object efficiencyLevel, object efficiency)
	{
		Dictionary<string, object> switchData = new Dictionary<string, object>
		{
			{"uid", FWUserManager.GetInstance().SelfData.id},
			{"pet_id", "p" + petId},
			{"efficiency_level", efficiencyLevel},
			{"efficiency", "e" + efficiency}
		};
		FWHttpController.Instance.SendRequest(FWHTTPRequestType.ChangePetEfficiency, result => { 

			NetWorkHttpError error = FWHttpTool.getHttpError(result);
			FWChangePetEfficiencyRespondData respondData = FWHttpTool.Convert_ChangePetEfficiency(result);
			NotifyObserversToRespondChangePetEfficiency(error, respondData);
		} ,  FWHTTPRequestMethod.Post, switchData);
	}

	public void RequestPetExploreResult()
	{
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{"uid", FWUserManager.GetInstance().SelfData.id }
		};

		// Passed by ref, so the user manager may add entries to this payload or replace it before
		// it is sent.
		FWUserManager.GetInstance().GetQQExtendInfo(ref data);

		FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetPetExploreResult, result => { 

			NetWorkHttpError error = FWHttpTool.getHttpError(result);
			FWPetExploreResultRespondData respondData = FWHttpTool.Convert_GetPetExploreResultData(result);
			NotifyObserversToRespondGetPetExploreResult(error, respondData);
		} ,  FWHTTPRequestMethod.Post, data);
	}	

	/// <summary>
	/// Acts only on resume, when pause is false. The new fetch replaces the locally ticked
	/// countdowns with the server's values.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			RequestPetCurrentState();
		}
	}

	/// <summary>
	/// Builds buffs from three sources. The first two are the active combat skill and the active
	/// explore skill, each looked up in config by pet id and then skill id; the third is each entry
	/// of the state's active passive skill dictionary. A null state gives an empty list. A pet or
	/// skill id missing from config adds nothing for that source.
	/// </summary>
	public List<FWBuffBase> GetPetSkillBuffByPetCurrentStates(FWPetCurrentState petCurrentState)
	{
		List<FWBuffBase> returnBuffList = new List<FWBuffBase>();		
		FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
		if( petCurrentState != null)
		{
			if(petConfig.CombatSkill.ContainsKey(petCurrentState.PetId) && petConfig.CombatSkill[petCurrentState.PetId].ContainsKey(petCurrentState.ActivedCombatSkillId))
			{
				FWPetSkillItem skillItem = petConfig.CombatSkill[petCurrentState.PetId][petCurrentState.ActivedCombatSkillId];
				foreach(FWPetSkillImpact impact in skillItem.SkillImpactList)
				{
					// This is an exact type match, so impacts whose type is a subclass are skipped
					// instead of being cast.
					if( impact.GetType() == typeof(FWPetCombatSkillImpact) )
					{
						FWPetCombatSkillImpact combatSkillImpact = (FWPetCombatSkillImpact)impact;
						// Fire and ColdAir each add one buff built from the impact's counts; any
						// other damage type adds nothing.
						switch (combatSkillImpact.DamangeType)
				        {
				            case FWPetCombatSkillDamageType.Fire:
				                {
				                    FWPetBuffKillSoldiersInBuilding buffSkillBytype = new FWPetBuffKillSoldiersInBuilding
				                    {
				                        BuildingCountAffected = combatSkillImpact.BuildingCountAffected,
				                        SoldierCountPerBuilding = combatSkillImpact.SoldierCountBeSkilledPerBuilding
				                    };
				                    returnBuffList.Add(buffSkillBytype);
				                }				                
				                break;
				            case FWPetCombatSkillDamageType.ColdAir:
				                {
				                    FWPetBuffStopProduceSoldiers buffSkillBytype = new FWPetBuffStopProduceSoldiers
				                    {
				                        StopTime = combatSkillImpact.TotalTime,
				                        BuildingCountAffected = combatSkillImpact.BuildingCountAffected
				                    };
				                    returnBuffList.Add(buffSkillBytype);
				                }				                
				                break;
				            default:
				                break;
				
				        }
					}
				}
			}

			// explore skill
			if(petConfig.ExploreSkill.ContainsKey(petCurrentState.PetId) && petConfig.ExploreSkill[petCurrentState.PetId].ContainsKey(petCurrentState.ActivedExploreSkillId))
			{
				FWPetSkillItem skillItem = petConfig.ExploreSkill[petCurrentState.PetId][petCurrentState.ActivedExploreSkillId];
				foreach(FWPetSkillImpact impact in skillItem.SkillImpactList)
				{
					if( impact.GetType() == typeof(FWPetExploreSkillImpact) )
					{
						FWPetExploreSkillImpact exploreSkillImpact = (FWPetExploreSkillImpact)impact;
						switch (exploreSkillImpact.ImpactType)
						{
							// Explore time impacts produce no buff here.
							case FWPetExploreSkillImpactType.ExploreTime:
								break;
							case FWPetExploreSkillImpactType.BasicAward:
								{
									FWPetBuffBaseAwardDropRateInMap buffBaseAwardDropRateInMap = new FWPetBuffBaseAwardDropRateInMap();
									// The basic award buff is added even when the count is not a
									// percent; in that case its Percent is left unset.
									if(exploreSkillImpact.CountType == FWPetCountType.Percent)
									{
										buffBaseAwardDropRateInMap.Percent = exploreSkillImpact.Count;
									}
									returnBuffList.Add(buffBaseAwardDropRateInMap);
								}
								break;
							case FWPetExploreSkillImpactType.FallTreasure:
								{
									FWPetBuffRandomAwardDropRateInMap buffRandomAwardDropRateInMap = new FWPetBuffRandomAwardDropRateInMap();
									// Unlike the basic award, this buff is added only for percent
									// counts, and it covers just the impact's single map type.
									if(exploreSkillImpact.CountType == FWPetCountType.Percent)
									{
										buffRandomAwardDropRateInMap.Percent = exploreSkillImpact.Count;
										List<FWPetMapType> mapTypeList = new List<FWPetMapType>{ exploreSkillImpact.AffectedMapType };
										buffRandomAwardDropRateInMap.MapTypeList = mapTypeList;
										returnBuffList.Add(buffRandomAwardDropRateInMap);
									}
								}
								break;
							case FWPetExploreSkillImpactType.FallTreasureFromSkill:
								{
									FWPetBuffExploreAdditionalAward buffAdditionalAward = new FWPetBuffExploreAdditionalAward();
									// Added only when the impact carries an award list.
									if(exploreSkillImpact.AwardList != null)
									{
										buffAdditionalAward.AwardList = exploreSkillImpact.AwardList;
										returnBuffList.Add(buffAdditionalAward);
									}
								}
								break;
							default:
								break;
						}
					}
				}
			}

			// passive  skill
			foreach(KeyValuePair<FWPetPassiveSkillLevel, int> kvp in petCurrentState.ActivedPassiveSkillIdDic)
			{
				FWPetBuffPassiveSkillBenefit passiveSkillBuff = new FWPetBuffPassiveSkillBenefit
				{
					PropertyFire = petCurrentState.PropertyFire,
					PropertyWater = petCurrentState.PropertyWater,
					PropertyWind = petCurrentState.PropertyWind
				};

				// These base and top values match the ones used in
				// GetSelfAdditionValueOfPassiveSkill, so change both together.
				switch(kvp.Key)
				{
					case FWPetPassiveSkillLevel.Elementary:
						switch(kvp.Value)
						{
							case 1:
								passiveSkillBuff.BaseValue = 5;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Defense };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Fire;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.UpgradeTechnologyTower;
								break;
							case 2:
								passiveSkillBuff.BaseValue = 5;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Defense };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Water;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.UpgradeProductionTower;
								break;
							case 3:
								passiveSkillBuff.BaseValue = 5;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Defense };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Wind;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.UpgradeAttackTower;
								break;
						}
						break;
					case FWPetPassiveSkillLevel.Intermediate:
						switch(kvp.Value)
						{
							case 1:
								passiveSkillBuff.BaseValue = 5;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Fire;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.OccupyEnemyTechnologyTower;
								break;
							case 2:
								passiveSkillBuff.BaseValue = 5;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Water;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.OccupyEnemyProductionTower;
								break;
							case 3:
								passiveSkillBuff.BaseValue = 5;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Wind;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.OccupyEnemyAttackTower;
								break;
						}
						break;
					case FWPetPassiveSkillLevel.Deluxe:
						switch(kvp.Value)
						{
							case 1:
								passiveSkillBuff.BaseValue = 1;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack, FWPetPassiveSkillImpactType.Defense };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Fire;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.SelfTechnologyTowerBeOccupied;
								break;
							case 2:
								passiveSkillBuff.BaseValue = 1;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack, FWPetPassiveSkillImpactType.Defense };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Water;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.SelfProductionTowerBeOccupied;
								break;
							case 3:
								passiveSkillBuff.BaseValue = 1;
								passiveSkillBuff.TopValue = 30;
								passiveSkillBuff.ImpactTypeList = new List<FWPetPassiveSkillImpactType> { FWPetPassiveSkillImpactType.Attack, FWPetPassiveSkillImpactType.Defense };
								passiveSkillBuff.SpecialProperty = FWPetPropertyType.Wind;
								passiveSkillBuff.TotalTime = 5;
								passiveSkillBuff.TriggerType = FWPetPassiveSkillTriggerType.SelfAttackTowerBeOccupied;
								break;
						}
						break;
				}
				returnBuffList.Add(passiveSkillBuff);
			}
		}
		return returnBuffList;
	}

	/// <summary>
	/// Finds a combat skill whose level unlock threshold lies in (preLevel, currentLevel]. Going
	/// from level 4 to 6, a threshold of 5 or 6 matches but 4 does not. Both levels must be
	/// positive, and currentLevel must be the larger one. Only the first match in dictionary order
	/// is returned, so a jump past two thresholds reports one skill. No match gives -1 and false,
	/// and conditions that are not level conditions are ignored.
	/// </summary>
	public bool GetPetNewCombatSkillIdWhenUpgrade(int petId, int preLevel, int currentLevel, out int skillId)
	{
		FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
		if(preLevel > 0 && currentLevel > 0 && currentLevel > preLevel)
		{
			if(petConfig.CombatSkill.ContainsKey(petId))
			{
				Dictionary<int, FWPetSkillItem> skillItemDic = petConfig.CombatSkill[petId];
				if(skillItemDic != null)
				{
					foreach(KeyValuePair<int, FWPetSkillItem> kvp in skillItemDic)
					{
						foreach(FWPetUnlockCondition condition in kvp.Value.UnlockConditionList)
						{
							if(condition.ConditionType == FWPetUnlockConditionType.Level && condition.CountNeeded > preLevel && condition.CountNeeded <= currentLevel)
							{
								skillId = kvp.Key;
								return true;
							}
						}
					}
				}
			}
		}
		skillId = -1;
		return false;
	}

	/// <summary>
	/// Same search as the combat version, run over the explore skill table.
	/// </summary>
	public bool GetPetNewExploreSkillIdWhenUpgrade(int petId, int preLevel, int currentLevel, out int skillId)
	{
		FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
		if(preLevel > 0 && currentLevel > 0 && currentLevel > preLevel)
		{
			if(petConfig.ExploreSkill.ContainsKey(petId))
			{
				Dictionary<int, FWPetSkillItem> skillItemDic = petConfig.ExploreSkill[petId];
				if(skillItemDic != null)
				{
					foreach(KeyValuePair<int, FWPetSkillItem> kvp in skillItemDic)
					{
						foreach(FWPetUnlockCondition condition in kvp.Value.UnlockConditionList)
						{
							if(condition.ConditionType == FWPetUnlockConditionType.Level && condition.CountNeeded > preLevel && condition.CountNeeded <= currentLevel)
							{
								skillId = kvp.Key;
								return true;
							}
						}
					}
				}
			}
		}
		skillId = -1;
		return false;
	}
	
	/// <summary>
	/// Searches every passive level across the whole table instead of one pet's skills. It reports
	/// only the level of the first skill whose level threshold is crossed. When nothing matches,
	/// the out value is Deluxe, so callers must check the return value before using it.
	/// </summary>
	public bool GetPetNewPassiveSkillIdWhenUpgrade(int preLevel, int currentLevel, out FWPetPassiveSkillLevel skillLevel)
	{
		FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
		if(preLevel > 0 && currentLevel > 0 && currentLevel > preLevel)
		{
			foreach(KeyValuePair<FWPetPassiveSkillLevel, Dictionary<int, FWPetSkillItem>> skillLevelDic in petConfig.PassiveSkill)
			{
				foreach(KeyValuePair<int, FWPetSkillItem> kvp  in skillLevelDic.Value)
				{
					foreach(FWPetUnlockCondition condition in kvp.Value.UnlockConditionList)
					{
						if(condition.ConditionType == FWPetUnlockConditionType.Level && condition.CountNeeded > preLevel && condition.CountNeeded <= currentLevel)
						{
							skillLevel = skillLevelDic.Key;
							return true;
						}
					}
				}
			}
		}
		skillLevel = FWPetPassiveSkillLevel.Deluxe;
		return false;
	}

	/// <summary>
	/// Uses the fighting pet from the user data, not a parameter. The level sets the base (5, or 1
	/// for Deluxe), and the skill id picks the property. The result scales from the base toward 30
	/// as the property goes from 0 to 1000, and is then floored. Elementary id 1 with PropertyFire
	/// 400 gives 5 + 25 * 400 / 1000 = 15. Deluxe id 2 with PropertyWater 500 gives 1 + 14.5 =
	/// 15.5, floored to 15.
	/// </summary>
	public bool GetSelfAdditionValueOfPassiveSkill(out int baseAdditionValue, out int proAdditionValue, FWPetPassiveSkillLevel skillLevel, int skillId)
	{
		baseAdditionValue = 0;
		proAdditionValue = 0;
		int petId = FWUserManager.GetInstance().SelfData.petInfo.FightingPetId;
		// This returns false if the state dictionary has not been fetched yet, because it is still
		// null. The two methods below throw in that case.
		if( PetCurrentStateDic != null && PetCurrentStateDic.ContainsKey( petId ) )
		{
			FWPetCurrentState currentState = PetCurrentStateDic[petId];
			switch(skillLevel)
			{
			case FWPetPassiveSkillLevel.Elementary:
				baseAdditionValue = 5;
				switch(skillId)
				{
				case 1:
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyFire/1000.0f);
					break;
				case 2:
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyWater/1000.0f);
					break;
				case 3:
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyWind/1000.0f);
					break;
				default:
					break;
				}					
				break;
			case FWPetPassiveSkillLevel.Intermediate:
				baseAdditionValue = 5;
				switch(skillId)
				{
				case 1:
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyFire/1000.0f);  
					break;
				case 2:
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyWater/1000.0f);
					break;
				case 3:
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyWind/1000.0f);
					break;
				default:
					break;
				}
				break;
			case FWPetPassiveSkillLevel.Deluxe:
				baseAdditionValue = 1;				
				switch(skillId)
				{
				case 1:					
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyFire/1000.0f);
					break;
				case 2:
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyWater/1000.0f);
					break;
				case 3:
					proAdditionValue = Mathf.FloorToInt( baseAdditionValue + (30 - baseAdditionValue)*currentState.PropertyWind/1000.0f);
					break;
				default:
					break;
				}	
				break;
			}
			// Returns true whenever the pet's state exists, even if the skill id matched no case
			// and proAdditionValue stayed 0.
			return true;
		}
		return false;
	}

	/// <summary>
	/// For each passive level in config, lists the skill ids whose every unlock condition the pet's
	/// state meets. Each condition is an at-least test, and a condition type the switch does not
	/// handle counts as met. When the pet is known, each config level gets an entry, which may be
	/// empty. An unknown pet gives an empty dictionary.
	/// </summary>
	public Dictionary<FWPetPassiveSkillLevel, List<int>> GetSelfUnlockablePassiveSkillIds(int petId)
	{
		FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
		Dictionary<FWPetPassiveSkillLevel, List<int>> unlockablePassiveSkillIdDic = new Dictionary<FWPetPassiveSkillLevel, List<int>>();
		if( PetCurrentStateDic.ContainsKey( petId ) )
		{
			FWPetCurrentState currentState = PetCurrentStateDic[petId];
			foreach(KeyValuePair<FWPetPassiveSkillLevel, Dictionary<int, FWPetSkillItem>> skillDic in petConfig.PassiveSkill)
			{
				List<int> skillIdList = new List<int>();
				foreach(KeyValuePair<int, FWPetSkillItem> unLockItem in skillDic.Value)
				{
					// The state's unlocked dictionary is indexed without a key check, so it must
					// hold a key for every passive level present in config.
					if(currentState.UnlockedPassiveSkillDic[skillDic.Key].Contains(unLockItem.Key) == true)
					{
						// 已经解锁了
						break;
					}
					else
					{
						bool isArrived = true;						
						foreach(FWPetUnlockCondition unlockCondition in unLockItem.Value.UnlockConditionList)
						{
							switch(unlockCondition.ConditionType)
							{
							case FWPetUnlockConditionType.Level:
								if(currentState.Level < unlockCondition.CountNeeded){isArrived = false;}
								break;
							case FWPetUnlockConditionType.PetCombatForce:
								if(currentState.CombatForce < unlockCondition.CountNeeded){isArrived = false;}                
								break;
							case FWPetUnlockConditionType.PropertyFire:
								if(currentState.PropertyFire < unlockCondition.CountNeeded){isArrived = false;}                
								break;
							case FWPetUnlockConditionType.PropertyWater:
								if(currentState.PropertyWater < unlockCondition.CountNeeded){isArrived = false;}
								break;
							case FWPetUnlockConditionType.PropertyWind:
								if(currentState.PropertyWind < unlockCondition.CountNeeded){isArrived = false;}
								break;
							case FWPetUnlockConditionType.TotalCombatForce:
								// Total combat force is read from the user data, not from this
								// pet's state.
								if(FWUserManager.GetInstance().SelfData.CalcTotalCombatPower() < unlockCondition.CountNeeded){isArrived = false;}
								break;
							}
							if(isArrived == false) // 只要有一个条件不满足就可退出循环
							{
								break;
							}
						}
						if(isArrived == true) // 解锁条件已经达到
						{
							skillIdList.Add(unLockItem.Key);
						}
					}				
				}
				unlockablePassiveSkillIdDic.Add(skillDic.Key, skillIdList);
			}
		}
		return unlockablePassiveSkillIdDic;
	}

	/// <summary>
	/// Runs the same test as GetSelfUnlockablePassiveSkillIds, but returns true at the first skill
	/// that qualifies instead of collecting ids.
	/// </summary>
	public bool HasSelfUnlockablePassiveSkill(int petId)
	{
		FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
		if( PetCurrentStateDic.ContainsKey( petId ) )
		{
			FWPetCurrentState currentState = PetCurrentStateDic[petId];
			foreach(KeyValuePair<FWPetPassiveSkillLevel, Dictionary<int, FWPetSkillItem>> skillDic in petConfig.PassiveSkill)
			{
				foreach(KeyValuePair<int, FWPetSkillItem> unLockItem in skillDic.Value)
				{
					if(currentState.UnlockedPassiveSkillDic[skillDic.Key].Contains(unLockItem.Key) == true)
					{
						// 已经解锁了
						break;
					}
					else
					{
						bool isArrived = true;						
						foreach(FWPetUnlockCondition unlockCondition in unLockItem.Value.UnlockConditionList)
						{
							switch(unlockCondition.ConditionType)
							{
							case FWPetUnlockConditionType.Level:
								if(currentState.Level < unlockCondition.CountNeeded){isArrived = false;}
								break;
							case FWPetUnlockConditionType.PetCombatForce:
								if(currentState.CombatForce < unlockCondition.CountNeeded){isArrived = false;}                
								break;
							case FWPetUnlockConditionType.PropertyFire:
								if(currentState.PropertyFire < unlockCondition.CountNeeded){isArrived = false;}                
								break;
							case FWPetUnlockConditionType.PropertyWater:
								if(currentState.PropertyWater < unlockCondition.CountNeeded){isArrived = false;}
								break;
							case FWPetUnlockConditionType.PropertyWind:
								if(currentState.PropertyWind < unlockCondition.CountNeeded){isArrived = false;}
								break;
							case FWPetUnlockConditionType.TotalCombatForce:
								if(FWUserManager.GetInstance().SelfData.CalcTotalCombatPower() < unlockCondition.CountNeeded){isArrived = false;}
								break;
							}
							if(isArrived == false) // 只要有一个条件不满足就可退出循环
							{
								break;
							}
						}
						if(isArrived == true) // 解锁条件已经达到
						{
							return true;
						}
					}				
				}
			}
		}
		return false;
	}
}
