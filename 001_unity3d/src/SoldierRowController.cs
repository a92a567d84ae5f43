/*
 * Moves a row of up to eight soldiers along a path toward a target tower, and keeps the row's
 * attack figures. StartLeaving must run before the row moves: it takes soldiers from
 * PrefabObjectPool, gives them ids from 1 to SoldierCount and sets up walkState from mPath. After
 * that, Update advances the row node by node each frame. Along the way it opens and closes
 * formation around each node's split data, bends the row into an arc near the end, and hands the
 * row to ArmyController.EnterRow. Positions come from slot indices 0..7 around the centre 3.5,
 * through GetIndexBySoldierId and its inverse GetSoldierIdByIndex. Attack parts are kept in
 * warData, which the Messenger listener registered in Start fills and DestroySelf removes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoldierRowController : FWBaseGameEntity {
    /// <summary>
    /// Start checks SoldierCount against these bounds but only logs a count outside them; it never
    /// changes the count.
    /// </summary>
    private const int MaxCount = 8;
    private const int MinCount = 1;

    public float movePathSpeed;
    public float groupWidth;
    public float groupDefaultWidth;

    private float initXGap;
    public float initYGap;
    private float half;

    private FWPathNode targetNode;
    private bool isArriving = false;

    public FWPath mPath;
    private FWRowState rowState;

    public float shrinkSpeed;
    public float rotateSpeed;
    private bool internalRotate = false;
    private Quaternion _targetQuaternion;

    private FWSplitData currentSplitData;

    private FWWalkingState walkState = new FWWalkingState();
    private bool isEnteringBuilding = false;
    public int distanceBeginToEnter = 250;

    /// <summary>
    /// Sizes are given for a 2048-pixel-wide screen; Awake multiplies them by zoomScale.
    /// </summary>
    private float soldierWidth = 28f;
    private float gapBetweenSoldiers = 20f;
    private float zoomScale;

    private float targetDistance;
    public float ForecastDistance { get; set; }

    private Transform myTransform;

    public int SoldierCount { get; set; }
	public FWUISoldierRow SoldierRowInfo { get; set; }

	/// <summary>
	/// Walked distance after which the source tower is asked to append the next row.
	/// rowIntervalFlag makes this happen only once per row.
	/// </summary>
	public float rowIntervalDiatance;
	private bool rowIntervalFlag;
    public ArmyController ArmyController{ get; set; }

    public RowWarData warData{ get; set; }
	private IxleMexEntityManager _entiyManager;

	/// <summary>
	/// Makes sure the CanAttackTower broadcast in Update goes out at most once per row.
	/// </summary>
	private bool _notifiedSoldierToAttack;
    public override void Awake() {
        EntityType = FWEntityType.SoldierRow;
        base.Awake ();
        
        SoldierRowInfo = new FWUISoldierRow ();

        myTransform = transform;
        // The scale follows screen width. For example, a 1024-pixel screen gives 0.5, which turns
        // soldierWidth into 14 and gapBetweenSoldiers into 10.
        zoomScale = Screen.width / 2048f;
        soldierWidth *= zoomScale;
        gapBetweenSoldiers *= zoomScale;

		this.rowIntervalDiatance = 60f;

        rowIntervalFlag = true;

        // Width of a full row of eight soldiers with seven gaps between them: 8*28 + 7*20 = 364 at
        // scale 1.
        groupWidth = soldierWidth * 8 + gapBetweenSoldiers * 7;

		_entiyManager = IxleMexEntityManager.Instance;

        _notifiedSoldierToAttack = false;
    }

	/// <summary>
	/// Fills this row's BuffManager from three sources: potion buffs, buffs triggered on
	/// same-faction pets, and persistent buffs of same-faction towers. It then pushes this row's
	/// own outgoing buffs to matching same-faction entities.
	/// </summary>
	public void InitBuff( List<FWBuffBase> potionBuffList, FWBuffEventType eventType, FWUIFactionColor myFaction)
	{
		//道具光环
		foreach(FWBuffBase buffer in potionBuffList)
		{
			// Only potion buffs aimed at soldier rows are taken, and each one goes through Apply()
			// before it is added.
			if( buffer !=null && buffer.BuffCategory == FWBuffCategory.PotionAffectedSelf &&buffer.TargetType == FWEntityType.SoldierRow )
			{
                BuffManager.AddBuff (buffer.Apply ());
			}

		}

		//从宠物身上获取officer光环
		List<FWBaseGameEntity> petEntityForMyFactionList = _entiyManager.GetGameEntitiesByEntityTypeForFaction (FWEntityType.Pet, myFaction);
		foreach(FWBaseGameEntity pet in petEntityForMyFactionList)
		{

			// A pet's buffs are produced by triggering eventType on it, and only self-affecting
			// buffs aimed at soldier rows are kept. Clones are added, so the row never holds the
			// pet's own instance.
			List<FWBuffBase> baseBufferList = pet.BuffManager.TriggerBuffEvent( eventType);
			foreach(FWBuffBase baseBuffer in baseBufferList)
			{
				if (baseBuffer.BuffCategory == FWBuffCategory.BuffAffectedSelf && baseBuffer.TargetType == FWEntityType.SoldierRow) {
                    BuffManager.AddBuff (baseBuffer.Clone ());

				}
			}
		}

		// 从塔上获取officer光环   officerBuff
		List<FWBaseGameEntity> towerEntityForMyFactionList = _entiyManager.GetGameEntitiesByEntityTypeForFaction (FWEntityType.Tower, myFaction);
		foreach(FWBaseGameEntity tower in towerEntityForMyFactionList)
		{
            // Towers hand over their persistent buffs, filtered the same way as the pet buffs.
            List<FWBuffBase> baseTowerBufferList = tower.BuffManager.ApplyPersistentBuffAffectedOthers();
			foreach(FWBuffBase baseBuffer in baseTowerBufferList)
			{
				if (baseBuffer.BuffCategory == FWBuffCategory.BuffAffectedSelf && baseBuffer.TargetType == FWEntityType.SoldierRow) {
                    BuffManager.AddBuff (baseBuffer.Clone ());
				}
				
			}
		}

		//向目标目录增加BUFF


        List<FWBuffBase> toTargetBuffList = BuffManager.ApplyPersistentBuffAffectedOthers ();
		foreach(FWBuffBase buffer in  toTargetBuffList)
		{
			if (buffer.BuffCategory == FWBuffCategory.BuffAffectedSelf ) {
				switch (buffer.TargetType) {
				// For towers, the list fetched earlier is reused; the other target types query the
				// entity manager again.
				case FWEntityType.Tower :
                    foreach( FWBaseGameEntity baseTower in towerEntityForMyFactionList)
					{
                        baseTower.BuffManager.AddBuff(buffer.Clone());
					}
					break;
				case FWEntityType.Army :
					List<FWBaseGameEntity> armyEntityForMyFactionList = _entiyManager.GetGameEntitiesByEntityTypeForFaction (FWEntityType.Army, myFaction);
					foreach(FWBaseGameEntity army in armyEntityForMyFactionList)
					{
                        army.BuffManager.AddBuff(buffer.Clone());
					}
					break;
				case FWEntityType.SoldierRow :
					List<FWBaseGameEntity> sodierRowEntityForMyFactionList = _entiyManager.GetGameEntitiesByEntityTypeForFaction (FWEntityType.SoldierRow, myFaction);
					foreach(FWBaseGameEntity soldierRow in sodierRowEntityForMyFactionList)
					{
                        soldierRow.BuffManager.AddBuff(buffer.Clone());
					}
					break;
				case FWEntityType.Soldier :
					List<FWBaseGameEntity> sodierEntityForMyFactionList = _entiyManager.GetGameEntitiesByEntityTypeForFaction (FWEntityType.Soldier, myFaction);
					foreach(FWBaseGameEntity soldier in sodierEntityForMyFactionList)
					{
						// Only soldiers whose GameObject is present and active receive the buff.
						if( soldier != null && soldier.gameObject != null && soldier.gameObject.activeSelf == true)
						{
                            soldier.BuffManager.AddBuff (buffer.Clone ());
						}
					}
					break;
				}
				
			}
		}
	}

    public override void Start() {
        base.Start ();
        // A count outside 1..8 is only logged, and Start goes on with it unchanged.
        if (SoldierCount > MaxCount || SoldierCount < MinCount) {
            Logs.LogError("Invalid soldier count !" + SoldierCount, LogLevel.NORMAL);
        }
        
        isEnteringBuilding = false;
        
        // The listener is registered first. The handler ignores events for other ids, so the
        // direct call below passes this row's own EntityId to seed the Basic attack with the
        // faction's tower attack value.
        RegisterBuffEvent ();

        HandleBufferEventChangeAttackValue (
            EntityId,
		    EntityBufferType_Attack.Basic,
            ArmyController.armyManager.warManager.GetTowerAttackValue (ArmyController.armyInfo.faction));

    }

    /// <summary>
    /// Combines the attack parts in a fixed order, alternating multipliers and flat additions, and
    /// returns 0 when warData is null. Suppose each Convert2Percent gave 0.1 on a basic value of
    /// 100: ×1.1 gives 110, ×1.1 gives 121, +5 technology war gives 126, ×1.1 gives 138.6, +2 rune
    /// gives 140.6, ×1.1 gives 154.66.
    /// </summary>
    public float GetWarAttack()
    {
		float totalAttack = 0f;

        if (warData != null) {
			totalAttack = warData.Attack_basic;
            Logs.Log(this,"GetWarAttack1:"+totalAttack,LogLevel.NORMAL);
            totalAttack *= (1 + Utils.Convert2Percent (warData.Attack_props));
            Logs.Log(this,"GetWarAttack2:"+totalAttack,LogLevel.NORMAL);
            totalAttack *= (1 + Utils.Convert2Percent (warData.Attack_soldierType) );
            Logs.Log(this,"GetWarAttack3:"+totalAttack,LogLevel.NORMAL);
			totalAttack += warData.Attack_technology_war;
            Logs.Log(this,"GetWarAttack4:"+totalAttack,LogLevel.NORMAL);
			totalAttack *= (1 + Utils.Convert2Percent (warData.Attack_technology_Building) );
            Logs.Log(this,"GetWarAttack5:"+totalAttack,LogLevel.NORMAL);
			totalAttack += warData.Attack_rune;
            Logs.Log(this,"GetWarAttack6:"+totalAttack,LogLevel.NORMAL);
            totalAttack *= (1 + Utils.Convert2Percent (warData.Attack_pet) );
            Logs.Log(this,"GetWarAttack7:"+totalAttack,LogLevel.NORMAL);


        }
		return totalAttack;
    }

	private void RegisterBuffEvent()
	{
        Messenger.AddListener<int,EntityBufferType_Attack, float>(FWEventType.BufferEvent_SoldierRow_AttackAddition, HandleBufferEventChangeAttackValue);

	}

	private void UnRegisterBuffEvent()
	{
        Messenger.RemoveListener<int, EntityBufferType_Attack, float>(FWEventType.BufferEvent_SoldierRow_AttackAddition, HandleBufferEventChangeAttackValue);

	}




    //更改Attack值
    private void HandleBufferEventChangeAttackValue(int entityId, EntityBufferType_Attack bufferType,float value)
    {
        // Every row listens to the same event type, so each row drops events that are not
        // addressed to its own EntityId.
        if (entityId != this.EntityId) {
            return;
        }

        Logs.Log(this, "HandleBufferEventChangeAttackValue:"+entityId+" bufferType:"+bufferType+" value:"+value, LogLevel.NORMAL);

        // Creates warData on first use, so events that arrive before warData is assigned are still
        // recorded.
        if (warData == null) {
            warData = new RowWarData ();
        }

        if (warData != null) {
            switch (bufferType) {
			case EntityBufferType_Attack.Basic:
				{
					// Basic replaces the stored value. All the other attack types below add to
					// what is already stored.
					warData.Attack_basic =  value;
					break;
				}
                
			case EntityBufferType_Attack.Props:
				{
					warData.Attack_props +=  value;
					break;
				}

			case EntityBufferType_Attack.SoldierType:
				{
					warData.Attack_soldierType +=  value;
					break;
				}

			case EntityBufferType_Attack.Technology_War:
				{
					warData.Attack_technology_war +=  value;
				                    // After each addition, the technology-war total is capped at
				                    // the faction's maximum.
				                    float maxTechVale =  ArmyController.armyManager.warManager.GetTowerMaxAttackAdditionforTechnology( ArmyController.armyInfo.faction );
				                    if (warData.Attack_technology_war >= maxTechVale) {
				                        warData.Attack_technology_war = maxTechVale;
				                    }
					break;
				}

			case EntityBufferType_Attack.Technology_Building:
				{
					// The value is added only while the stored figure is within 0.01 of 1.0;
					// further events of this type are ignored once the figure moves away from 1.0.
					if (Mathf.Abs (warData.Attack_technology_Building - 1.0f) < 0.01f) {
						warData.Attack_technology_Building +=  value;
					} 
					break;
				}

			case EntityBufferType_Attack.Rune:
				{
					warData.Attack_rune +=  value;
					break;
				}

			case EntityBufferType_Attack.Pet:
				{
					warData.Attack_pet +=  value;
					break;
				}
              
            }
        }

    }


    public override void Update() {
        base.Update ();
        // targetNode stays null until StartLeaving calls SetTargetNode, so the row stays still
        // until then.
        if (ArmyController == null || targetNode == null)
            return;

        // Within 100 units of the path end, the ids of all child soldiers are broadcast together
        // with the target tower's id, but only when that tower is not in the same group as the
        // army.
        if (walkState.distance - walkState.walked <= 100 && !_notifiedSoldierToAttack) {
            TowerEntity targetTower = ArmyController.armyInfo.targetTower.GetComponent<TowerEntity> ();
            if (!targetTower.towersManager.warManager.IsSameGroup (targetTower.towerInfo.faction, ArmyController.armyInfo.faction)) {
                List<int> ids = new List<int> ();
                var soldiers = gameObject.GetComponentsInChildren<SoldierController> ();
                for (int i = 0; i < soldiers.Length; i++) {
                    ids.Add (soldiers [i].EntityId);
                }
                Messenger.Broadcast<List<int>, int>(FWEventType.BufferEvent_Soldier_CanAttackTower, ids, targetTower.towerInfo.id);
            }
            _notifiedSoldierToAttack = true;
        }

        // Once the end is reached, walked stays at distance, so EnterRow is called again on every
        // later frame.
        if (walkState.walked >= walkState.distance) {
            ArmyController.EnterRow (gameObject);
        } else {

            if (!ArmyController.occurringSpeed) {
                // Unless the army reports occurringSpeed, the forecast is half of movePathSpeed.
                ForecastDistance = this.movePathSpeed * 0.5f;
            }

            targetDistance = Vector3.Distance (myTransform.position, ArmyController.armyInfo.targetTower.transform.position);
            // Entering needs ArrivingTarget to have run first and the tower to be within the
            // scaled distance; for example, 250 × 0.5 = 125 units on a 1024-pixel screen.
            if (isArriving && !isEnteringBuilding && targetDistance <= this.distanceBeginToEnter * this.zoomScale) {
                isEnteringBuilding = true;
                EnterTower ();
            }

            // Rotation toward TargetQuaternion is eased with Slerp and stops once the angle is
            // under 1 degree.
            if (internalRotate) {
                float angle = Quaternion.Angle (myTransform.rotation, this.TargetQuaternion);
                if (angle < 1.0f) {
                    internalRotate = false;
                } else {
                    myTransform.rotation = Quaternion.Slerp (myTransform.rotation, this.TargetQuaternion, Time.deltaTime * this.rotateSpeed);
                }
            }
		
            Vector3 speed = movePathSpeed * Time.deltaTime * (targetNode.endPos - myTransform.position).normalized;
            float toWalkDistance = speed.magnitude;
            // When the step would overshoot the node, only the distance left on the node is
            // counted, and the row snaps to the node end. For example, with a node distance of 50,
            // currentNodeWalk at 48 and a step of 5, walked grows by 2. The split counters do not
            // advance on this frame.
            if (walkState.currentNodeWalk + toWalkDistance >= targetNode.distance) {
                walkState.walked += targetNode.distance - walkState.currentNodeWalk;
                myTransform.position = targetNode.endPos;

                if (walkState.hasNext()) {//未到终点
                    walkState.currentIndex++;
                    SetTargetNode();

                    // A new node that has splits starts at its first split, with splitWalked
                    // counted from 0.
                    if (walkState.current.splits.Count != 0) {
                        walkState.splitWalked = 0f;
                        currentSplitData = walkState.current.splits [0];

                    }

                } else {
                    // On the last node, walked is forced to the full distance so that the next
                    // frame takes the EnterRow branch.
                    walkState.walked = walkState.distance;
                }

            } else {
                walkState.walked += toWalkDistance;
                walkState.currentNodeWalk += toWalkDistance;
                walkState.splitWalked += toWalkDistance;
                walkState.splitIntervalWalked += toWalkDistance;
                myTransform.Translate (speed, Space.World);
			
                // The source tower is asked once, after 60 units, to append the next row of this
                // army. This only happens when the army has a fromTower.
                if (walkState.walked >= this.rowIntervalDiatance && this.rowIntervalFlag &&ArmyController.armyInfo.fromTower!=null)
                {
                    TowerEntity tower = ArmyController.armyInfo.fromTower.GetComponent<TowerEntity> ();
                    tower.AppendRowToArmy (ArmyController.armyInfo.id);

                    this.rowIntervalFlag = false;

                }

                // Once the current node's splits and any further splits are done and the row is
                // just walking, the arrival arc starts at startArrivingDis, which is 60% of the
                // path.
                if (walkState.split >= walkState.current.splits.Count && !walkState.hasNextSplit() && rowState == FWRowState.Walking) {
                    if (!isArriving && walkState.walked >= walkState.startArrivingDis) {
                        ArrivingTarget ();
                    }
					
                } else {
				
                    // A node without split data has nothing more to do on this frame.
                    if(currentSplitData == null)
                        return;
                
				
                    // Passing startInNode switches Walking to SplitStarting and places soldiers
                    // for interval index 0.
                    if (walkState.splitWalked >= currentSplitData.startInNode) {
                        if (rowState == FWRowState.Walking) {
                            walkState.splitIntervalWalked = 0;											
                            rowState = FWRowState.SplitStarting;
                            Spliting ();
                        }
					
                        // Every SplitingInterval of travel moves to the next entry of the split
                        // tables. Subtracting the interval, instead of setting the counter to
                        // zero, keeps any overshoot.
                        if (walkState.splitIntervalWalked >= currentSplitData.SplitingInterval) {
                            walkState.splitIntervalIndex++;
                            walkState.splitIntervalWalked -= currentSplitData.SplitingInterval;
                            Spliting ();
                        }
					
                        // Between middleInNode and endInNode the state becomes SplitEnding. Past
                        // endInNode, a SplitEnding row moves to the next split.
                        if (walkState.splitWalked >= currentSplitData.middleInNode) {
                            if (walkState.splitWalked >= currentSplitData.endInNode) {
                                if (rowState == FWRowState.SplitEnding) {
                                    walkState.split++;
                                    walkState.splitIntervalWalked = 0;
								
                                    // Index 20 tells Spliting to send every soldier back to its
                                    // normal slot. It is skipped if that reset has already been
                                    // done.
                                    if (walkState.splitIntervalIndex != 20) {
                                        walkState.splitIntervalIndex = 20;
                                        Spliting ();
                                    }
								
                                    // With no further split on this node, currentSplitData is
                                    // cleared, and the early return above applies until the next
                                    // node sets it again.
                                    if (!walkState.hasNextSplitInCurrentNode()) {
                                        walkState.splitWalked = 0f;
                                        currentSplitData = null;
                                    } else {
                                        currentSplitData = walkState.current.splits [walkState.split];
                                    }
								
                                    rowState = FWRowState.Walking;
                                    walkState.splitIntervalIndex = 0;
                                }
                            } else {
                                if (rowState != FWRowState.SplitEnding) {
                                    rowState = FWRowState.SplitEnding;
                                }
                            }
                        }
                    }
                }
			
            }

        }
    }
	//避障
	private void ObstacleAvoidance()
	{
	
		if (rowState != FWRowState.Walking) {
			return;
		}
	
		if ( SoldierRowInfo == null || SoldierRowInfo.soldierDic == null || SoldierRowInfo.soldierDic.Keys.Count == 0) {
			return;
		}
	
		float groupWidth = this.groupWidth;
		RaycastHit leftHit;
		RaycastHit rightHit;
		bool isLeftHit = false;
		bool isRightHit = false;
		float leftDis = 0f;
		float rightDis = 0f;
	
		FWRowCompressState compressState = FWRowCompressState.Normal;
		// The probe point is 11 scaled units along local y, which RotateToTargetNode points along
		// the path.
		Vector3 forwardPos = new Vector3 (0f, 11f * zoomScale, 0f);
		Vector3 forwardWorldPos = myTransform.TransformPoint (forwardPos);
		LayerMask mask = ( ( 1 << LayerMask.NameToLayer("Tower")) | ( 1 << LayerMask.NameToLayer("Obstacle")));
		// Each probe line reaches a full groupWidth to one side of the probe point.
		Vector3 leftForwardPos = myTransform.TransformPoint (forwardPos - new Vector3 (groupWidth, 0, 0));
		Vector3 rightForwardPos = myTransform.TransformPoint (forwardPos + new Vector3 (groupWidth, 0, 0));
		if (Physics.Linecast (forwardWorldPos, leftForwardPos, out leftHit, mask)) {
            if(leftHit.collider.gameObject != ArmyController.armyInfo.fromTower && leftHit.collider.gameObject != ArmyController.armyInfo.targetTower.gameObject){
            isLeftHit = true;
            leftDis = Vector3.Distance (forwardWorldPos, leftHit.point);
            }
		}
		if (Physics.Linecast (forwardWorldPos, rightForwardPos, out rightHit, mask)) {
            if(rightHit.collider.gameObject != ArmyController.armyInfo.fromTower && rightHit.collider.gameObject != ArmyController.armyInfo.targetTower.gameObject){
			 isRightHit = true;
			 rightDis = Vector3.Distance (forwardWorldPos, rightHit.point);
            }
		}
	
		// Example with groupWidth 364, leftDis 100 and rightDis 300: the sum of 400 fits the row,
		// and 100 < 182, so the row shifts right. A sum under groupWidth squeezes the row instead.
		if (isLeftHit && isRightHit) {
			if (leftDis + rightDis >= groupWidth) {
				if (leftDis < groupWidth / 2) {
					compressState = FWRowCompressState.RightShift;
				} else if (rightDis < groupWidth / 2) {
					compressState = FWRowCompressState.LeftShift;
				} else {
					compressState = FWRowCompressState.Normal;
				}
			} else {
				compressState = FWRowCompressState.Compress;
			}
		} else if (!isLeftHit && isRightHit) {
			if (rightDis < groupWidth / 2) {
				compressState = FWRowCompressState.LeftShift;
			} else {
				compressState = FWRowCompressState.Normal;
			}
		} else if (isLeftHit && !isRightHit) {
			if (leftDis < groupWidth / 2) {
				compressState = FWRowCompressState.RightShift;
			} else {
				compressState = FWRowCompressState.Normal;
			}
		} else {
			compressState = FWRowCompressState.Normal;
		}
	
		if (compressState == FWRowCompressState.LeftShift) {
			// For a shift, each soldier's slot x moves by the shortfall against half the width.
			// For example, 182 − 100 = 82.
			float diff = groupWidth / 2 - rightDis;
			if (diff >= 0) {
				float fGap = groupWidth / 8;
				foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
					SoldierController soldier = pair.Value.GetComponent <SoldierController>();
					Vector3 pos = new Vector3 ((GetIndexBySoldierId (soldier.soldierInfo.id) - half) * fGap, soldier.transform.localPosition.y, soldier.transform.localPosition.z);
					Vector3 t = pos - new Vector3 (diff, 0.0f, 0.0f);
					soldier.transform.localPosition = Vector3.MoveTowards (soldier.transform.localPosition, t, Time.deltaTime * this.shrinkSpeed);
				}
			}
		} else if (compressState == FWRowCompressState.RightShift) {
			float diff = groupWidth / 2 - leftDis;
			if (diff >= 0) {
				float fGap = groupWidth / 8;
				foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
					SoldierController soldier = pair.Value.GetComponent <SoldierController>();
					Vector3 pos = new Vector3 ((GetIndexBySoldierId (soldier.soldierInfo.id) - half) * fGap, soldier.transform.localPosition.y, soldier.transform.localPosition.z);
					Vector3 t = pos + new Vector3 (diff, 0.0f, 0.0f);
					soldier.transform.localPosition = Vector3.MoveTowards (soldier.transform.localPosition, t, Time.deltaTime * this.shrinkSpeed);
				}
			}
		} else if (compressState == FWRowCompressState.Compress) {
			// For a squeeze, the eight slots share the free width: with 120 + 150 free, each slot
			// is 270 / 8 = 33.75 wide.
			float diff = leftDis + rightDis;
			float fGap = diff / 8;
			foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
				SoldierController soldier = pair.Value.GetComponent <SoldierController>();
				Vector3 t = new Vector3 ((GetIndexBySoldierId (soldier.soldierInfo.id) - half) * fGap, soldier.transform.localPosition.y, soldier.transform.localPosition.z);
				soldier.transform.localPosition = Vector3.MoveTowards (soldier.transform.localPosition, t, Time.deltaTime * this.shrinkSpeed);
			}
		} else if (compressState == FWRowCompressState.Normal) {
			float fGap = groupWidth / 8;
			foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
                SoldierController soldier = pair.Value.GetComponent <SoldierController>();
				Vector3 t = new Vector3 ((GetIndexBySoldierId (soldier.soldierInfo.id) - half) * fGap, soldier.transform.localPosition.y, soldier.transform.localPosition.z);
				soldier.transform.localPosition = Vector3.MoveTowards (soldier.transform.localPosition, t, Time.deltaTime * this.shrinkSpeed);
			}
		}
	}

    // 兵线即将出动
    public void StartLeaving () {
		
        rowState = FWRowState.Walking;
		
        walkState.currentIndex = 0;
        walkState.distance = mPath.distance;
        walkState.walked = 0;
        // The arrival arc starts once 60% of the path is walked.
        walkState.startArrivingDis = walkState.distance * 0.6f;
        walkState.path = mPath;

        if (walkState.current.splits.Count > 0) {
            currentSplitData = walkState.current.splits [0];
        }
	
        this.SetTargetNode ();
	
        // 3.5 is the midpoint of slot indices 0..7, so index − half gives offsets from −3.5 to
        // 3.5.
        this.half = 3.5f;
        // Evaluates to −1/16, so −a × d × d below equals d²/16.
        float a = -(1 / Mathf.Pow (4, 2));
	
        ResetGap();

        float gap = initXGap / 4;
	
        for (int i = 0; i < SoldierCount; i++) {
            // Soldiers start in a V: the further a slot is from the centre, the further back its
            // y.
            GameObject soldierObject = PrefabObjectPool.GetObject (new Vector3( 0f, -Mathf.Abs (GetIndexBySoldierId (i + 1) - half) * initYGap, 0f), Quaternion.identity);
            soldierObject.transform.parent = myTransform;
            float distanceToMiddlePos = Mathf.Abs (GetIndexBySoldierId (i + 1) - half);
            float x = 0f;
            if (GetIndexBySoldierId (i + 1) < half) {
                x = - gap;
            } else if (GetIndexBySoldierId (i + 1) > half) {
                x = gap;
            }

            int id = i+1;
            soldierObject.name = "Soldier"+id;
            soldierObject.transform.localRotation = Quaternion.identity;
            // The renderer stays off until every soldier is placed; SetSoldiersVisibleAndRotation
            // turns it back on.
            soldierObject.renderer.enabled = false;
            soldierObject.SetActive (true);

            SoldierController soldierCtrl = soldierObject.GetComponent<SoldierController>();
            // bornPos y is −d × initYGap × (d²/16 + 1). For id 1 (index 4, d = 0.5) this is about
            // −0.51 × initYGap; for id 8 (index 0, d = 3.5) it is about −6.18 × initYGap. x is
            // −gap or +gap depending on the side of the centre.
            soldierCtrl.bornPos = new Vector3 (x, -distanceToMiddlePos * initYGap * (-a * distanceToMiddlePos * distanceToMiddlePos + 1), 0);
            soldierCtrl.soldierInfo.id = id;
            soldierCtrl.soldierInfo.faction = ArmyController.armyInfo.faction;
            soldierCtrl.soldierInfo.armyId = ArmyController.armyInfo.id;
            soldierCtrl.soldierInfo.Level = ArmyController.armyInfo.soldierLevel;
            soldierCtrl.soldierInfo.type = ArmyController.armyInfo.soldierType;
            soldierCtrl.rowCtrl =  this;

            soldierCtrl.targetIsTechnology = ArmyController._targetIsTechnology;

			soldierCtrl.ResetSoldierLevel(ArmyController.armyInfo.soldierLevel);
            ResetSoldierPos (soldierCtrl);
            // The dictionary is keyed by soldier id, which is also what GetSoldierIdByIndex
            // returns.
            SoldierRowInfo.soldierDic.Add (id, soldierObject);

			//设置Buffer
			soldierCtrl.InitBuff(ArmyController.armyManager.warManager.GetPotionBuffListforFaction(ArmyController.armyInfo.faction), FWBuffEventType.NULL,ArmyController.armyInfo.faction);

			soldierCtrl.CreateSprintAnimation();
        }

        RotateToTargetNode();
        SetSoldiersVisibleAndRotation();
        ResetSoldierDirection();
    }

    private void SetSoldiersVisibleAndRotation() {
        foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
            pair.Value.transform.rotation = Quaternion.Euler (0f, 0f, 0f);
            pair.Value.renderer.enabled = true;
        }
    }

    private void ResetGap() {
        // One slot step: at scale 1 this is 28 + 20 = 48.
        initXGap = soldierWidth + gapBetweenSoldiers;
    }

    /// <summary>
    /// Sets each soldier's target x for the current split interval. It spreads the left group over
    /// leftInfo and the right group over rightInfo, measured outward from their
    /// distanceToCircleBound.
    /// </summary>
    private void Spliting() {
        if (walkState.splitIntervalIndex == 20) {
            foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
                SoldierController soldier = pair.Value.GetComponent <SoldierController>();
                ResetSoldierPos (soldier);
            }
            return;
        }

        // Both tables must have an entry for the current interval; otherwise the targets are left
        // unchanged.
        if (walkState.splitIntervalIndex >= currentSplitData.leftSplitInfos.Count || walkState.splitIntervalIndex >= currentSplitData.rightSplitInfos.Count) {
            return;
        }

        FWSplitingInfo leftInfo = currentSplitData.leftSplitInfos [walkState.splitIntervalIndex];
        FWSplitingInfo rightInfo = currentSplitData.rightSplitInfos [walkState.splitIntervalIndex];

        float moveSpeed = this.shrinkSpeed;

        if (leftInfo.Length > 0) {
            // A gap no wider than one soldier puts the whole left group at its centre.
            if (leftInfo.Length <= soldierWidth) {
                for (int i = 0; i < currentSplitData.leftSoldierCount; i++) {
                    int id = GetSoldierIdByIndex (i);
                    if (SoldierRowInfo.soldierDic.ContainsKey (id)) {
                        GameObject soldierObj = SoldierRowInfo.soldierDic [id];
                        if (soldierObj != null) {
                            SoldierController soldier = soldierObj.GetComponent <SoldierController>();
                            soldier.targetPos = new Vector3 (-leftInfo.distanceToCircleBound - leftInfo.Length / 2, soldierObj.transform.localPosition.y, soldierObj.transform.localPosition.z);
                            soldier.moveSpeed = moveSpeed;
                        }
                    }
                }
            } else {
                // Otherwise the group is spread evenly. For example, with Length 100, soldierWidth
                // 28 and 3 soldiers, the step is 36, and slots 2, 1 and 0 land at −d−14, −d−50 and
                // −d−86.
                float soldierGap = currentSplitData.leftSoldierCount == 1 ? 0 : (leftInfo.Length - soldierWidth) / (currentSplitData.leftSoldierCount - 1);
                for (int i = currentSplitData.leftSoldierCount-1; i >= 0; i--) {
                    int id = GetSoldierIdByIndex (i);
                    if (SoldierRowInfo.soldierDic.ContainsKey (id)) {
                        GameObject soldierObj = SoldierRowInfo.soldierDic [id];
                        if (soldierObj != null) {
                            SoldierController soldier = soldierObj.GetComponent <SoldierController>();
                            soldier.targetPos = new Vector3 (-leftInfo.distanceToCircleBound - soldierWidth / 2 - (currentSplitData.leftSoldierCount - i - 1) * soldierGap, soldierObj.transform.localPosition.y, soldierObj.transform.localPosition.z);
                            soldier.moveSpeed = moveSpeed;
                        }
                    }
                }
            }
        }

        if (rightInfo.Length > 0) {
            if (rightInfo.Length <= soldierWidth) {
                // The right group uses the outermost right slots, from 8 − rightSoldierCount up to
                // 7.
                for (int i = 8 - currentSplitData.rightSoldierCount; i < 8; i++) {
                    int id = GetSoldierIdByIndex (i);
                    if (SoldierRowInfo.soldierDic.ContainsKey (id)) {
                        GameObject soldierObj = SoldierRowInfo.soldierDic [id];
                        if (soldierObj != null) {
                            SoldierController soldier = soldierObj.GetComponent <SoldierController>();
                            soldier.targetPos = new Vector3 (rightInfo.distanceToCircleBound + rightInfo.Length / 2, soldierObj.transform.localPosition.y, soldierObj.transform.localPosition.z);
                            soldier.moveSpeed = moveSpeed;
                        }
                    }
                }
            } else {
                // Same even spread as on the left, growing outward to the right from the first
                // right slot.
                float soldierGap = currentSplitData.rightSoldierCount == 1 ? 0 : (rightInfo.Length - soldierWidth) / (currentSplitData.rightSoldierCount - 1);
                for (int i = 8 - currentSplitData.rightSoldierCount; i < 8; i++) {
                    int id = GetSoldierIdByIndex (i);
                    if (SoldierRowInfo.soldierDic.ContainsKey (id)) {
                        GameObject soldierObj = SoldierRowInfo.soldierDic [id];
                        if (soldierObj != null) {
                            SoldierController soldier = soldierObj.GetComponent <SoldierController>();
                            soldier.targetPos = new Vector3 (rightInfo.distanceToCircleBound + soldierWidth / 2 + (i - (8 - currentSplitData.rightSoldierCount)) * soldierGap, soldierObj.transform.localPosition.y, soldierObj.transform.localPosition.z);
                            soldier.moveSpeed = moveSpeed;
                        }
                    }
                }
            }
        }
    }

    private void EndSpliting() {
        foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
            SoldierController soldier = pair.Value.GetComponent <SoldierController>();
            ResetSoldierPos (soldier);
        }
    }

    private void ResetSoldierPos(SoldierController soldier) {
        // Slot x is (index − 3.5) × initXGap. For example, index 0 gives −168 at scale 1, and the
        // target y is 0.
        Vector3 pos = new Vector3 ((GetIndexBySoldierId (soldier.soldierInfo.id) - half) * initXGap, 0f, 0.0f);
        soldier.targetPos = pos;
        soldier.moveSpeed = this.shrinkSpeed;
    }

    private void ResetSoldierPos(SoldierController soldier, Vector3 pos) {
        soldier.targetPos = pos;
    }

    /// <summary>
    /// Odd ids take indices 4..7 (1→4, 3→5, 5→6, 7→7) and even ids take 3..0 (2→3, 4→2, 6→1, 8→0).
    /// Low ids sit in the middle, so a short row fills from the centre out.
    /// </summary>
    private int GetIndexBySoldierId (int soldierId) {
        if (soldierId % 2 == 0) {
            return (8 - soldierId) / 2;
        } else {
            return (7 + soldierId) / 2;
        }
    }

    /// <summary>
    /// Inverse of GetIndexBySoldierId: index 0→8, 3→2, 4→1, 7→7.
    /// </summary>
    private int GetSoldierIdByIndex(int index) {
        if (index < 4) {
            return 8 - index * 2;
        } else {
            return 1 + (index - 4) * 2;
        }
    }

    /// <summary>
    /// Bends the row forward into an arc of radius groupWidth. Each soldier's target y becomes
    /// groupWidth − √(groupWidth² − x²), where x is its current local x. For example, with 364 and
    /// x = 168, y is about 41.1; at x = 24, y is about 0.8.
    /// </summary>
    private void ArrivingTarget() {
        isArriving = true;
        float groupWidth = this.groupWidth;
        foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
            SoldierController soldier = pair.Value.GetComponent <SoldierController>();
            Vector3 pos = pair.Value.transform.localPosition;
            Vector3 t = new Vector3 (soldier.targetPos.x, groupWidth - Mathf.Sqrt (groupWidth * groupWidth - pos.x * pos.x), soldier.targetPos.z);
            soldier.targetPos = t;
            soldier.moveSpeed = 60f * zoomScale;
        }
    }

    private void SetTargetNode() {
        targetNode = walkState.current;
        // Progress within the node and the split counter start again from zero for every new node.
        walkState.currentNodeWalk = 0;
        walkState.split = 0;
        if (targetNode != null) {
            RotateToTargetNode();
            ResetSoldierDirection();
        }
    }

    private void RotateToTargetNode() {
        Vector3 targetDir = targetNode.endPos - targetNode.startPos;
        // Forward stays on world z while local up points along the path segment.
        Quaternion q = Quaternion.LookRotation (new Vector3 (0, 0, 1), targetDir);
        // The first node snaps the rotation at once; later nodes go through TargetQuaternion,
        // whose setter starts the eased turn in Update.
        if (walkState.currentIndex == 0) {
            transform.rotation = q;
        } else {
            TargetQuaternion = q;
        }
    }

    private void ResetSoldierDirection() {
        FWDirection direction = FWDirection.Left;
        // A segment whose end x is not left of its start x faces soldiers Right.
        if (targetNode.startPos.x <= targetNode.endPos.x) {
            direction = FWDirection.Right;
        }

        foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
            SoldierController soldier = pair.Value.GetComponent <SoldierController>();
            soldier.direction = direction;
        }
    }
    private Quaternion TargetQuaternion {
        get { 
            return _targetQuaternion;
        }

        // Setting the target also flags internalRotate, which Update clears once within 1 degree.
        set { 
            _targetQuaternion = value;
            internalRotate = true;
        }
    }
    public float GetTargetDistance() {
        return targetDistance;
    }

    private void EnterTower() {
        rowState = FWRowState.EnteringTower;
        Vector3 targetPos = Vector3.zero;
        foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
            SoldierController soldier = pair.Value.GetComponent <SoldierController>();
            soldier.targetPos = targetPos;
            // Each soldier's speed is its distance divided by the row's time to reach the tower,
            // so all soldiers reach the origin together. For example, 120 units with
            // targetDistance 125 and speed 250 gives 120 / 0.5 = 240.
            soldier.moveSpeed = Vector3.Distance (pair.Value.transform.localPosition, targetPos) / (targetDistance / movePathSpeed);
        }
    }

	public override void DestroySelf()
	{
        Logs.Log(this,"DestroySelf id:"+EntityId,LogLevel.NORMAL);

        // The listener is removed before anything is torn down.
        UnRegisterBuffEvent ();

		base.DestroySelf();

		if (SoldierRowInfo != null && SoldierRowInfo.soldierDic.Count > 0) {
			foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
				GameObject soldierObj = pair.Value;
				SoldierController soldierCtl = soldierObj != null ? soldierObj.GetComponent <SoldierController> () : null;
				if (soldierCtl != null) {
					soldierCtl.DestroySelf ();
				}
				// Each soldier object goes back to the pool instead of being destroyed.
				PrefabObjectPool.PutObject (soldierObj);

			}
		}

		GameObject.Destroy (this.gameObject);
	}

	//group communication
	public GameObject GetSoldierObj(int soldierId) {
		if (SoldierRowInfo.soldierDic != null && SoldierRowInfo.soldierDic.ContainsKey (soldierId)) {
			return SoldierRowInfo.soldierDic [soldierId];
		} else {
			return null;
		}
	}

	/// <summary>
	/// Looks up the soldier by id and delegates to the GameObject overload; an unknown id does
	/// nothing.
	/// </summary>
	public void RemoveSoldier(int soldierId) {
		if (SoldierRowInfo.soldierDic != null && SoldierRowInfo.soldierDic.ContainsKey (soldierId)) {
			RemoveSoldier (SoldierRowInfo.soldierDic [soldierId]);
		}
	}

	public void RemoveSoldier(GameObject soldierObj)
	{
		if (SoldierRowInfo.soldierDic != null && SoldierRowInfo.soldierDic.ContainsValue (soldierObj)) {
			SoldierController soldierCtl = soldierObj.GetComponent <SoldierController> ();
			// The dictionary entry is removed by the soldier's own info id, which StartLeaving
			// also used as the key.
			SoldierRowInfo.soldierDic.Remove (soldierCtl.soldierInfo.id);
			soldierCtl.DestroySelf ();

			PrefabObjectPool.PutObject (soldierObj);
			SoldierCount--;
			// The count never goes below zero, and the army total drops by one for each removal.
			SoldierCount = Mathf.Max (0, SoldierCount);
			ArmyController.ChangeSoldierCount (-1);
			
			// When the last soldier leaves, the army drops this row by SoldierRowInfo.id.
			if (SoldierRowInfo.soldierDic.Count == 0) {
				ArmyController.RemoveSoldierRow (SoldierRowInfo.id);
			}
		}
	}

	public void ResetSoldierLevel(FWUISoldierLevel level)
	{
		foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
			SoldierController soldierCtl = pair.Value.GetComponent <SoldierController> ();
			soldierCtl.ResetSoldierLevel (level);
		}
	}

	public void ChangeColor(Color c) {
		foreach (KeyValuePair<int, GameObject> pair in SoldierRowInfo.soldierDic) {
			// Each soldier's colour is changed by tinting its tk2dSprite.
			pair.Value.GetComponent<tk2dSprite>().color = c;
		}
	}
}
