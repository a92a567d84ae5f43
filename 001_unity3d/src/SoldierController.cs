/*
 * Drives one soldier: it moves the soldier toward a target position each frame, mirrors its sprite
 * by facing direction, and plays walk, upgrade, buff, evade and attack effects as child or
 * separate objects, finding children again by name to remove them. Once a second it measures an
 * elliptical distance to each enemy attack tower and broadcasts enter and leave messages,
 * remembering the towers it has reported. While enabled it listens for messages that set its dodge
 * and attack odds and that order it to act against a tower. GetShot reads those odds to choose
 * between a dodge-and-counter and removal from its row. Disabling unregisters the listeners and
 * stops its effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoldierController : FWBaseGameEntity
{
    /// <summary>
    /// Holds the soldier's type, faction, level, id and army id. These choose animation names,
    /// decide which towers count as enemies, and identify the soldier to its row. A fresh instance
    /// is made in Awake and can be replaced through soldierInfo.
    /// </summary>
    private FWUISoldier _soldierInfo;

    private bool _isArrival;

    private FWDirection _direction;

    /// <summary>
    /// The animator on this object. Walk clips play through it, and the hide pulse and mage reset
    /// change its sprite's alpha.
    /// </summary>
    private tk2dSpriteAnimator selfAnimator;

    /// <summary>
    /// True while the object is mirrored 180 degrees about Y. RotateTransform reapplies the
    /// matching rotation every 0.3 seconds.
    /// </summary>
    private bool isRotate;

    public float arrivingTime = 1f;

    private Vector3 _targetPos;

    public float moveSpeed;

    /// <summary>
    /// Set by the targetPos setter. It stays true until Update finds the soldier within 0.1 units
    /// of the target.
    /// </summary>
    private bool internalMove;

    private Transform _transform;

    private Vector3 start;

    private float time;

    private Vector3 _borning;

    /// <summary>
    /// Towers that have been sent an enter message and no leave message since. The Contains checks
    /// use this list so each tower gets one enter broadcast per entry.
    /// </summary>
    private List<GameObject> attackTowersInRange;

    /// <summary>
    /// The latest enemy tower list from TowersManager, fetched again on every check.
    /// </summary>
    private List<GameObject> attackTowersTotal;

    private TowersManager towersManager;

    private SoldierRowController _rowCtrl;

    private GameObject _bulletObj;

    public bool targetIsTechnology;

    /// <summary>
    /// Start frame of the current walk clip, from 1 to 7. The heavy-walk effect reuses it so both
    /// start on the same frame.
    /// </summary>
    private int randomFrame;

    private IxleMexEntityManager _entiyManager;

    /// <summary>
    /// Stays null until the first odds message arrives. Until then GetAttackTowerOdds returns 0 and
    /// the dodge-back counter in HandleBufferEventAttackTower cannot fire.
    /// </summary>
    private SoldierAttackData soldierAttackData { get; set; }

    private void Awake()
    {
        // The entity type is assigned before base.Awake runs.
        EntityType = FWEntityType.Soldier;

        base.Awake();

        _soldierInfo = new FWUISoldier();
        var s = Screen.height / 640.0f;
        var scale = new Vector3(this.transform.localScale.x * s, this.transform.localScale.y * s, 1);
        // Local scale is forced to one here and again in Start. Any scale set on the object before
        // Start is therefore discarded.
        this.gameObject.transform.localScale = Vector3.one;

        _transform = transform;
        attackTowersInRange = new List<GameObject>();
        // This manager may be null, and CheckAttackTowers then returns at once.
        towersManager = TowersManager.GetInstance();
        selfAnimator = GetComponent<tk2dSpriteAnimator>();
        _bulletObj = null;
        _entiyManager = IxleMexEntityManager.Instance;
    }
    private void Start()
    {
        isArrival = false;
        // Tower checks start after one second and repeat every second. Rotation is reapplied at
        // once and then every 0.3 seconds, so the mirror state chosen through direction wins over
        // other rotation changes.
        InvokeRepeating("CheckAttackTowers", 1, 1);
        InvokeRepeating("RotateTransform", 0, 0.3f);

        // Removes any upgrade or heavy-walk child left on the object, as OnEnable also does.
        // DestroyImmediate makes a later FindChild in the same frame miss them.
        Transform upgradeAnimTransform = _transform.FindChild("UpgradeAnim");
        
        if (upgradeAnimTransform != null)
        {
            DestroyImmediate(upgradeAnimTransform.gameObject);
        }

        Transform heavyWalkTransform = _transform.FindChild("heavywalkbg");
        
        if (heavyWalkTransform != null)
        {
            DestroyImmediate(heavyWalkTransform.gameObject);
        }

        this.gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Gathers buffs for this soldier from its potion list, from same-faction pets and from
    /// same-faction towers. It then pushes the soldier's own persistent outward buffs to entities
    /// of the faction chosen by each buff's target type.
    /// </summary>
    public void InitBuff(List<FWBuffBase> potionBuffList, FWBuffEventType eventType, FWUIFactionColor myFaction)
    {
        //自身的buff
        foreach (FWBuffBase buff in potionBuffList)
        {
            // Null entries are skipped. Only self-affecting buffs aimed at soldiers are taken, and
            // the result of Apply is added rather than a clone.
            if (buff != null && buff.BuffCategory == FWBuffCategory.BuffAffectedSelf && buff.TargetType == FWEntityType.Soldier)
            {
                BuffManager.AddBuff(buff.Apply());
            }
        }

        //反兵器精灵的buff
        List<FWBaseGameEntity> petList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Pet, myFaction);
        // Each pet fires the given event on its own buff manager. Matching buffs are cloned so
        // this soldier owns its own copy.
        foreach (FWBaseGameEntity pet in petList)
        {
            List<FWBuffBase> petBuffTriggerList = pet.BuffManager.TriggerBuffEvent(eventType);
            foreach (FWBuffBase buff in petBuffTriggerList)
            {
                if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf && buff.TargetType == FWEntityType.Soldier)
                {
                    BuffManager.AddBuff(buff.Clone());
                }
            }
        }
        
        // Fetched once and reused by the Tower case in the outward pass below.
        List<FWBaseGameEntity> constructionList = _entiyManager.GetGameEntitiesByEntityTypeForFaction(
            FWEntityType.Tower, myFaction);

        //反防御塔的buff
        foreach (FWBaseGameEntity construction in constructionList)
        {
            List <FWBuffBase> constructionBuffList = construction.BuffManager.ApplyPersistentBuffAffectedOthers();
            
            foreach(FWBuffBase buff in constructionBuffList)
            {
                // Unlike the other sources, towers may also contribute BuffWithLogic buffs.
                if (( buff.BuffCategory == FWBuffCategory.BuffAffectedSelf || buff.BuffCategory == FWBuffCategory.BuffWithLogic) && buff.TargetType == FWEntityType.Soldier)
                {
                    BuffManager.AddBuff(buff.Clone());
                }
            }
        }

        //反自己常驻的Buff
        List<FWBuffBase> potionBuffTriggerList = BuffManager.ApplyPersistentBuffAffectedOthers();

        // Only BuffAffectedSelf buffs are pushed outward. Each target of the matching type gets
        // its own clone, and buffs with any other target type are dropped.
        foreach (FWBuffBase buff in potionBuffTriggerList)
        {
            if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf)
            {
                switch (buff.TargetType)
                {
                    case FWEntityType.Tower:
                    {
                        foreach (FWBaseGameEntity construction in constructionList)
                        {
                            construction.BuffManager.AddBuff(buff.Clone());
                        }
                        break;
                    }
                    case FWEntityType.Army:
                    {
                        List<FWBaseGameEntity> armyList =
                            _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Army, myFaction);
                        foreach (FWBaseGameEntity army in armyList)
                        {
                            army.BuffManager.AddBuff(buff.Clone());
                        }
                        break;
                    }
                    case FWEntityType.SoldierRow:
                    {
                        List<FWBaseGameEntity> soldierRowList =
                            _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.SoldierRow, myFaction);
                        foreach (FWBaseGameEntity soldierRow in soldierRowList)
                        {
                            soldierRow.BuffManager.AddBuff(buff.Clone());
                        }
                        break;
                    }
                    case FWEntityType.Soldier:
                    {
                        List<FWBaseGameEntity> soldiersList =
                            _entiyManager.GetGameEntitiesByEntityTypeForFaction(FWEntityType.Soldier, myFaction);
                        foreach (FWBaseGameEntity soldierRow in soldiersList)
                        {
                            // Null entities and inactive soldiers are skipped, so only active
                            // soldiers receive the clone.
                            if(soldierRow != null && soldierRow.gameObject != null && soldierRow.gameObject.activeSelf)
                            {
                                soldierRow.BuffManager.AddBuff(buff.Clone());
                            }
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the soldier type to a buff effect and its duration. P1S1, or any type not listed,
    /// leaves Null, which PlayBuffAnimations ignores. P1S5 gives Hide with no duration, which
    /// starts the pulsing alpha.
    /// </summary>
    public void CreateSprintAnimation()
    {
        SoldierBuffType soldierBuffType = SoldierBuffType.Null;
        float delay = 0;
        switch (_soldierInfo.type)
        {
            case FWUISoldierType.P1S1:
                soldierBuffType = SoldierBuffType.Null;
                break;
            case FWUISoldierType.P1S2:
                soldierBuffType = SoldierBuffType.Speed;
                delay = 1f;
                break;
            case FWUISoldierType.P1S3:
                soldierBuffType = SoldierBuffType.SpeedAttack;
                delay = 1;
                break;
            case FWUISoldierType.P1S4:
                soldierBuffType = SoldierBuffType.Attack;
                delay = 1;
                break;
            case FWUISoldierType.P1S5:
                soldierBuffType = SoldierBuffType.Hide;
                delay = 0;
                break;
        }
        PlayBuffAnimations(soldierBuffType, delay);

    }

    /// <summary>
    /// Mirrors the object about Y and records the fact in isRotate, so the periodic RotateTransform
    /// keeps the mirror.
    /// </summary>
    public void Rotate180()
    {
        Quaternion rotation = Quaternion.Euler(0, 0, 0);
        rotation.eulerAngles = new Vector3(0, 180, 0);
        this.gameObject.transform.rotation = rotation;
        isRotate = true;

        RotateTransform();
    }

    private void ResetRotate180()
    {
        Quaternion rotation = Quaternion.Euler(0, 0, 0);
        rotation.eulerAngles = new Vector3(0, 0, 0);
        this.gameObject.transform.rotation = rotation;
        isRotate = false;

        RotateTransform();
    }

    /// <summary>
    /// Writes an absolute rotation from the flag alone. Any other rotation given to this transform
    /// is overwritten within 0.3 seconds.
    /// </summary>
    private void RotateTransform()
    {
        if (isRotate)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    private void Update()
    {
        if (!internalMove) return;

        Vector3 v = _transform.localPosition;
        // Movement stops inside 0.1 units without snapping, so the soldier can rest up to 0.1
        // units from the target.
        if (Vector3.Distance(_targetPos, v) <= 0.1f)
        {
            internalMove = false;
            return;
        }

        // MoveTowards never overshoots. Each frame advances moveSpeed times deltaTime, for example
        // 100 × 0.02 = 2 units. If the result has a NaN part, the position is not written that
        // frame.
        v = Vector3.MoveTowards(_transform.localPosition, _targetPos, moveSpeed * Time.deltaTime);
        if (!float.IsNaN(v.x) && !float.IsNaN(v.y) && !float.IsNaN(v.z))
            _transform.localPosition = v;

    }
    /// <summary>
    /// 查找攻击范围内的所有炮塔; 在攻击范围内：出发事件；离开攻击范围：移除事件
    /// </summary>
    private void CheckAttackTowers()
    {
        // The x radius is the tower's attack distance, and the y radius is three quarters of it. A
        // value of 1 means the soldier is on the ellipse. Only values from 0.3 to 0.9 count as in
        // range, so a soldier very close to the tower counts as outside.
        if (towersManager == null)
            return;

        attackTowersTotal = towersManager.GetEnemyAttackTowers(_soldierInfo.faction);
        if (attackTowersTotal == null || attackTowersTotal.Count == 0)
            return;

        TowerEntity tower = null;
        foreach (GameObject t in attackTowersTotal)
        {
            // Each entry is expected to carry a TowerEntity component.
            tower = t.GetComponent<TowerEntity>();
            float distance = tower.GetAttackDistance();
            // For example, an attack distance of 200 gives a y radius of 150.
            float roundY = (distance * 1536 / 2048);

            float disX = this._transform.position.x - t.transform.position.x;
            float disY = this._transform.position.y - t.transform.position.y;

            // With distance 200, a soldier 120 units to the side gives 14400 / 40000 = 0.36, which
            // is in range. At 100 units it gives 0.25, which is out of range, and one that sits on
            // the tower gives 0.
            float value = disX * disX / (distance * distance) + disY * disY / (roundY * roundY);
            if (value >= 0.3 && value <= 0.9f)
            {
                if (!attackTowersInRange.Contains(t))
                {
                    //给炮塔发送通知
                    Messenger.Broadcast<int, int, GameObject>(FWEventType.BufferEvent_Soldier_IntoAttackScope, tower.EntityId, _soldierInfo.armyId, this.gameObject);
                    attackTowersInRange.Add(t);
                }
            }
            else
            {
                // A leave message is sent only for towers that were earlier announced as entered.
                if (attackTowersInRange.Contains(t))
                {
                    //给炮塔发送通知
                    Messenger.Broadcast<int, int, GameObject>(FWEventType.BufferEvent_Soldier_LeaveAttackScope, tower.EntityId, _soldierInfo.armyId, this.gameObject);
                    attackTowersInRange.Remove(t);
                }
            }
        }
    }

    /// <summary>
    /// Setting a target starts movement from the current local position. Update then stops it once
    /// the soldier comes close enough.
    /// </summary>
    public Vector3 targetPos
    {
        get { return _targetPos; }
        set
        {
            time = 0;
            start = _transform.localPosition;
            internalMove = true;
            _targetPos = value;
        }
    }

    /// <summary>
    /// Setting the birth position moves the soldier there at once, without motion.
    /// </summary>
    public Vector3 bornPos
    {
        get { return _borning; }
        set
        {
            _borning = value;
            _transform.localPosition = _borning;
        }
    }
    /// <summary>
    /// 设置当前攻击子弹
    /// </summary>
    public void SetBullet(GameObject bullet)
    {
        // Stores the bullet that hit the soldier. DestroySelf later reads it to pick the death
        // animation and to tell the bullet its target is done.
        _bulletObj = bullet;
    }

	/// <summary>
	/// Spawns a separate, unparented object at the soldier's world position, so it stays after the
	/// soldier is removed. The object is drawn at double scale, plays the clip named by path, and
	/// is destroyed after one second whatever the clip's length.
	/// </summary>
	public void PlayDeadAnimation(string path)
	{
		Object animationObj = Resources.Load("Game/Prefab/DeadAnimationByAttacktower/animationSprite");
		if(animationObj != null)
		{
			GameObject go = Instantiate(animationObj) as GameObject;
			if(go != null)
			{
				go.transform.position = transform.position;
				tk2dSprite sprite = go.GetComponent<tk2dSprite>();
				if(sprite != null)
				{
					sprite.scale = Vector3.one * 2;
				}
				tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
				if(animator != null)
				{
					animator.Play(path);
				}
				Destroy(go, 1);
			}
		}
	}
    /// <summary>
    /// 被炮塔炮击中：移除动画、回收
    /// </summary>
    public void DestroySelf()
    {
		// With a stored bullet, its death animation plays when it has a TowerBullet, and
		// TargetisOver is then called on its TowerBullet.
		if(_bulletObj != null)
		{
			TowerBullet tower = _bulletObj.GetComponent<TowerBullet>();
			if(tower != null)
			{
				PlayDeadAnimation(tower.DeadAnimationPath);
			}
			_bulletObj.GetComponent<TowerBullet>().TargetisOver();
			
		}

        // The tint is reset to white before the tower lists are emptied.
        this.gameObject.GetComponent<tk2dSprite>().color = Color.white;
        TowerEntity tower1 = null;
        foreach (GameObject t in attackTowersInRange)
        {
            if (t != null)
            {
               tower1 = t.GetComponent<TowerEntity>();
            }
        }
        // Both tower lists are emptied without broadcasting any leave message.
        attackTowersInRange.Clear();

        if (attackTowersTotal != null)
            attackTowersTotal.Clear();

        BuffManager.RemoveAllBuffs();
    }

    /// <summary>
    /// 被炮塔击中
    /// </summary>
    /// <param name="towerId"></param>
    public void GetShot(int towerId)
    {
        // Dodge odds come from the last EvadeAttack odds message and are 0 if none has arrived.
        // When Utils.IsHit accepts them, the soldier survives and runs the dodge branch. Otherwise
        // its row removes it by soldier id.
        float odds = GetAttackTowerOdds(EntityBufferType_SoldierAttackTower.EvadeAttack);
        Logs.Log(this, "GetShot:" + odds, LogLevel.NORMAL);
        if (Utils.IsHit(odds))
        {
            Logs.Log(this, "Utils.IsHit", LogLevel.NORMAL);
            // Passing this soldier's own EntityId lets the id check in the handler succeed.
            HandleBufferEventAttackTower(EntityId, towerId, EntityBufferType_SoldierAttackTower.EvadeAttack);
        }
        else
        {
            Logs.Log(this, "No Utils.IsHit", LogLevel.NORMAL);
            rowCtrl.RemoveSoldier(_soldierInfo.id);
        }
    }

    /// <summary>
    /// The new level is compared with the stored one before being saved, so only a rise plays the
    /// upgrade effect. The upgrade effect itself switches back to walking when it completes.
    /// </summary>
    public void ResetSoldierLevel(FWUISoldierLevel level)
    {
        if (level > _soldierInfo.Level)
        {
            PlayUpgradeAnimation(_soldierInfo.type);
        }
        else
        {
            PlayWalkAnimation(_soldierInfo.type);
        }
        _soldierInfo.Level = level;
    }

    #region 属性接口

    public FWUISoldier soldierInfo
    {
        get { return _soldierInfo; }
        set { _soldierInfo = value; }
    }

    public bool isArrival
    {
        get { return _isArrival; }
        set { _isArrival = value; }
    }

    public SoldierRowController rowCtrl
    {
        get { return _rowCtrl; }
        set { _rowCtrl = value; }
    }

    public FWDirection direction
    {
        get { return _direction; }
        set
        {
            _direction = value;

            // Any earlier mirror is undone first, so changing from a left-facing to a right-facing
            // direction returns the soldier to normal.
            if (isRotate)
            {
                ResetRotate180();
            }

            // Every left-facing value mirrors the soldier, and all other directions leave it
            // unmirrored.
            if(direction == FWDirection.Left || direction == FWDirection.Left_Back || direction == FWDirection.Left_Front)
            {
                Rotate180();
            }
        }
    }

    #endregion

    #region 动画接口

    public void SetVisible(bool flag)
    {
        // Only the renderer is toggled. Movement, tower checks and listeners keep running while
        // the soldier is hidden.
        gameObject.renderer.enabled = flag;
    }

    /// <summary>
    /// Builds the walk clip name as a type part plus a faction suffix. For example, P1S2 in the
    /// Blue faction gives "Roughneck_Blue". A type not listed uses its enum name, and a faction not
    /// listed adds no suffix.
    /// </summary>
    private void PlayWalkAnimation(FWUISoldierType type)
    {
        string walkAnimationName = string.Empty;

        switch (type)
        {
            case FWUISoldierType.P1S1:
                walkAnimationName += "Farmer";
                break;
            case FWUISoldierType.P1S2:
                walkAnimationName += "Roughneck";
                break;
            case FWUISoldierType.P1S3:
                walkAnimationName += "RegularArmy";
                break;
            case FWUISoldierType.P1S4:
                walkAnimationName += "HeavyArmy";
                break;
            case FWUISoldierType.P1S5:
                walkAnimationName += "Mage";
                break;
            default:
                walkAnimationName += type.ToString();
                break;
        }

        switch (_soldierInfo.faction)
        {
            case FWUIFactionColor.Blue:
                walkAnimationName += "_Blue";
                break;
            case FWUIFactionColor.Colourless:
                // The clip suffix is spelled "_Colorless" although the enum value is Colourless.
                walkAnimationName += "_Colorless";
                break;
            case FWUIFactionColor.Green:
                walkAnimationName += "_Green";
                break;
            case FWUIFactionColor.Red:
                walkAnimationName += "_Red";
                break;
            case FWUIFactionColor.Yellow:
                walkAnimationName += "_Yellow";
                break;
        }
        // The integer overload excludes the upper bound, so the frame is from 1 to 7.
        randomFrame = Random.Range(1, 8);
        selfAnimator.PlayFromFrame(walkAnimationName, randomFrame);
    }

    /// <summary>
    /// Reuses an existing UpgradeAnim child or creates one from the prefab. It places the child 100
    /// units above the soldier and plays the upgrade clip from the start.
    /// </summary>
    public void PlayUpgradeAnimation(FWUISoldierType type)
    {
        GameObject upgradeAnim = null;

        Transform upgradeAnimTransform = _transform.FindChild("UpgradeAnim");
        
        if (upgradeAnimTransform != null)
        {
            upgradeAnim = upgradeAnimTransform.gameObject;
        }
        else
        {
            upgradeAnim = Instantiate(Resources.Load("Game/Prefab/SoldierAnim/SoldierUpgrade")) as GameObject;
        }

        upgradeAnim.name = "UpgradeAnim";
        upgradeAnim.transform.parent = _transform;
        upgradeAnim.transform.localPosition = new Vector3(0, 100, 0);
        upgradeAnim.transform.localScale = new Vector3(1, 1, 1);

        tk2dSpriteAnimator animator = upgradeAnim.GetComponent<tk2dSpriteAnimator>();
        
		animator.StopAndResetFrame();
		animator.Play("heavysoldierupgrade");
		
        animator.AnimationEventTriggered = (a, b, c) =>
        {
        };

        // The completion callback is replaced on every call. It restores the walk clip for the
        // type passed in, then removes the effect object at once.
        animator.AnimationCompleted = (a, b) =>
        {
            PlayWalkAnimation(type);
            DestroyImmediate(upgradeAnim);
            return;
        };

    }

    /// <summary>
    /// Only P1S4 soldiers get this effect, and only while no heavywalkbg child exists, so repeated
    /// calls do not stack it. It starts from the same frame as the walk clip and sits 0.1 further
    /// along z.
    /// </summary>
    public void PlayHeavySoldierFX()
    {
        if (soldierInfo.type == FWUISoldierType.P1S4 && this.transform.FindChild("heavywalkbg") == null)
        {
            GameObject heavyWalkPrefab = Instantiate(Resources.Load("Game/Prefab/SoldierAnim/SoldierUpgrade")) as GameObject;
            heavyWalkPrefab.name = "heavywalkbg";
            heavyWalkPrefab.transform.parent = this.transform;
            heavyWalkPrefab.transform.localScale = Vector3.one;
			heavyWalkPrefab.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("heavysoldierwalk", randomFrame);
            heavyWalkPrefab.transform.position = this.transform.position + new Vector3(0, 0, 0.1f);

            // A nine-second linear tween calls ChangeHeavySoldierFx with alpha values from 0 to 1.
            // Its completion call passes 1, so the effect ends fully opaque. The method is found
            // by its name string.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 9f, "easetype", iTween.EaseType.linear, "looptype",
                iTween.LoopType.none, "onupdate", "ChangeHeavySoldierFx", "oncomplete", "ChangeHeavySoldierFx", "oncompleteparams", 1f));
        }

    }

    /// <summary>
    /// Sets the alpha of every sprite under the heavy-walk child and does nothing once the child is
    /// gone. iTween calls it by name, so renaming it breaks the fade.
    /// </summary>
    void ChangeHeavySoldierFx(float alpha)
    {
        if (transform.FindChild("heavywalkbg") != null)
        {
            tk2dBaseSprite[] tk2dBaseSpriteArray = transform.FindChild("heavywalkbg").GetComponentsInChildren<tk2dBaseSprite>();
            foreach (tk2dBaseSprite tk2dBaseSpriteTemp in tk2dBaseSpriteArray)
            {
                tk2dBaseSpriteTemp.color = new Color(tk2dBaseSpriteTemp.color.r, tk2dBaseSpriteTemp.color.g, tk2dBaseSpriteTemp.color.b, alpha);
            }
        }

    }

    public void StopHeavySoldiderFX()
    {
        if (transform.FindChild("heavywalkbg") != null)
        {
            // Destroy takes effect at the end of the frame, so the child can still be found until
            // then.
            Destroy(transform.FindChild("heavywalkbg").gameObject);
        }
    }

    /// <summary>
    /// Called by name from the Hide tween in PlayBuffAnimations. Its name must match that string.
    /// </summary>
    private void UpdateAlpaha(float alpha)
    {
        selfAnimator.Sprite.color = new Color(selfAnimator.Sprite.color.r, selfAnimator.Sprite.color.g, selfAnimator.Sprite.color.b, alpha);
    }

    public void StopPlayMageAnimation()
    {
        // Removes the first iTween component found on this object, which may be the heavy-walk
        // fade rather than the hide pulse. It then restores the soldier's full opacity.
        Destroy(gameObject.GetComponent<iTween>());
        selfAnimator.Sprite.color = new Color(selfAnimator.Sprite.color.r, selfAnimator.Sprite.color.g, selfAnimator.Sprite.color.b, 1);
    }

    /// <summary>
    /// Only P1S3 soldiers get this effect, and only once while a child named "speed" exists. For
    /// example, a ScreenScale of 1.5 places it 30 units below the soldier.
    /// </summary>
    public void PlaySpeedupAnimation()
    {
        if (soldierInfo.type == FWUISoldierType.P1S3 && this.transform.FindChild("speed") == null)
        {
            GameObject go = ShowSoldierSpeedFX.ShowFx(this.gameObject);
            go.transform.position = this.transform.position + new Vector3(0, -20 * AdjustScreenHandler.ScreenScale, 0.1f);
            go.transform.localScale = Vector3.one * 1.2f;
            go.name = "speed";
        }
    }

    public void StopSpeedupAnimation()
    {
        if (this.transform.FindChild("speed") != null)
        {
            Destroy(this.transform.FindChild("speed").gameObject);
        }
    }

    /// <summary>
    /// Null does nothing. Hide dims the soldier to half alpha and starts a one-second ping-pong
    /// alpha tween, but only if no iTween is already on the object. Every other type is shown by a
    /// child effect, and the soldier's own sprite is hidden meanwhile.
    /// </summary>
    public void PlayBuffAnimations(SoldierBuffType buffType, float delay)
    {
        if (buffType == SoldierBuffType.Null)
        {
            return;
        }

        if (buffType == SoldierBuffType.Hide)
        {
            selfAnimator.Sprite.color = new Color(selfAnimator.Sprite.color.r, selfAnimator.Sprite.color.g, selfAnimator.Sprite.color.b, 0.5f);
            if (gameObject.GetComponent<iTween>() == null)
                iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "looptype", iTween.LoopType.pingPong, 
                    "easetype", iTween.EaseType.linear, "onupdate", "UpdateAlpaha"));
        }
        else
        {
            GameObject buffAnimationPrefab = Instantiate(Resources.Load("Game/Prefab/Soldier_Buff_Animation")) as GameObject;
            if (buffAnimationPrefab != null)
            {
                buffAnimationPrefab.name = "SoldierBuffObj";
                buffAnimationPrefab.transform.parent = transform;
                buffAnimationPrefab.transform.localScale = Vector3.one;
                buffAnimationPrefab.transform.localRotation = Quaternion.identity;
                buffAnimationPrefab.transform.localPosition = Vector3.zero;
                tk2dSpriteAnimator buffAnimtor = buffAnimationPrefab.GetComponent<tk2dSpriteAnimator>();
                if (buffAnimtor != null)
                {
                    // The clip name is "Soldier_Buff_" plus the enum name, for example
                    // "Soldier_Buff_Speed".
                    buffAnimtor.Play("Soldier_Buff_" + buffType);
                }

                tk2dSprite sprite = GetComponent<tk2dSprite>();
                if (sprite != null)
                {
                    // A zero scale hides the soldier's own sprite while the buff effect plays.
                    // StopBuffAnimations restores it.
                    sprite.scale = Vector3.zero;
                }

                tk2dTweenColor buffTweenColor = buffAnimationPrefab.AddComponent<tk2dTweenColor>();
                if (buffTweenColor != null)
                {
                    // The fade starts half a second before the end. With a delay of 1, the effect
                    // fades from 0.5 to 1 second.
                    buffTweenColor.StartTweenAlpha(1f, 0f, 0.5f, delay - 0.5f);
                    Destroy(buffTweenColor, delay);
                }
            }
            // Cancelling first means only the latest call's timer ends the effect.
            CancelInvoke("StopBuffAnimations");
            Invoke("StopBuffAnimations", delay);
        }
    }

    /// <summary>
    /// Shows the soldier's sprite again and removes the first child named SoldierBuffObj that is
    /// found.
    /// </summary>
    public void StopBuffAnimations()
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            sprite.scale = Vector2.one;
        }
        Transform buffObjTransform = transform.FindChild("SoldierBuffObj");
        if (buffObjTransform != null)
        {
            Destroy(buffObjTransform.gameObject);
        }
    }
    /// <summary>
    /// Returns how long the caller should wait before notifying the tower. Null, P2S3 and
    /// P2S6Passive first play the dodge shake, fire the bullet after 0.5 seconds and return 1. All
    /// other types fire at once and return 0.5.
    /// </summary>
    public float PlaySoldierAttackAnimation(SoldierAttackBulletType bulletType)
    {
        if (bulletType == SoldierAttackBulletType.Null || bulletType == SoldierAttackBulletType.P2S3 || bulletType == SoldierAttackBulletType.P2S6Passive)
        {
            PlaySoldierEvadeAnimation();
            StartCoroutine(PlaySoldierAttackBulletAnimation(bulletType, 0.5f));
            return 1;
        }
        StartCoroutine(PlaySoldierAttackBulletAnimation(bulletType));
        return 0.5f;
    }
    private void PlaySoldierEvadeAnimation()
    {
        if (_soldierInfo != null)
        {
            StopSoldierEvadeAnimation();
            // The coroutine is started by name so that StopCoroutine with the same string can stop
            // it.
            StartCoroutine("SoldierEvadeAnimation");
        }
    }

    /// <summary>
    /// Besides stopping the coroutine, it removes any shake copies and turns the renderer back on.
    /// The coroutine could have been stopped while it had the renderer turned off.
    /// </summary>
    private void StopSoldierEvadeAnimation()
    {
        StopCoroutine("SoldierEvadeAnimation");
        Transform leftChildTransform = transform.FindChild("childAniLeft");
        if (leftChildTransform != null)
        {
            Destroy(leftChildTransform.gameObject);
        }
        Transform rightChildTransform = transform.FindChild("childAniRight");
        if (rightChildTransform != null)
        {
            Destroy(rightChildTransform.gameObject);
        }
        gameObject.GetComponent<MeshRenderer>().enabled = true;
    }

    /// <summary>
    /// Hides the soldier for half a second while a child copy of it shakes 20 units on local x. The
    /// copy loses its SoldierController and is destroyed when the shake ends.
    /// </summary>
    private IEnumerator SoldierEvadeAnimation()
    {
        MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            float totalDuration = 0.5f;

            GameObject leftSoldier = Instantiate(this.gameObject) as GameObject;
            if (leftSoldier != null)
            {

                Destroy(leftSoldier.GetComponent<SoldierController>());
                leftSoldier.transform.parent = transform;
                leftSoldier.transform.localPosition = Vector3.zero;
                leftSoldier.transform.localScale = Vector3.one;
                leftSoldier.transform.localRotation = Quaternion.identity;
                leftSoldier.name = "childAniLeft";

                iTween.ShakePosition(leftSoldier, iTween.Hash("x", 20, "time", totalDuration, "islocal", true));
                Destroy(leftSoldier, totalDuration);
            }

            renderer.enabled = false;
            yield return new WaitForSeconds(totalDuration);
            renderer.enabled = true;
        }
    }

    /// <summary>
    /// After the delay, spawns the bullet at the soldier's position with no parent and turns it 90
    /// degrees about z. All bullets are destroyed after 0.5 seconds.
    /// </summary>
    private IEnumerator PlaySoldierAttackBulletAnimation(SoldierAttackBulletType bulletType, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        GameObject bullet = Instantiate(Resources.Load("Game/Prefab/SoldierAttackBullet")) as GameObject;
        if (bullet != null)
        {
            bullet.name = "SoldierAttackBullet";
            bullet.transform.position = transform.position;
            bullet.transform.localScale = Vector3.one;
            bullet.transform.rotation = Quaternion.identity;
            bullet.transform.Rotate(0, 0, 90);
            tk2dSpriteAnimator animator = bullet.GetComponent<tk2dSpriteAnimator>();
            if (animator != null)
            {
                animator.Play("Soldier_Attack_Bullet_" + bulletType);
            }

            // Null, P2S3 and P2S6Active rise 300 units over 0.5 seconds and stay unparented. This
            // set differs from the evade set in PlaySoldierAttackAnimation, which has P2S6Passive.
            if (bulletType == SoldierAttackBulletType.Null || bulletType == SoldierAttackBulletType.P2S3 || bulletType == SoldierAttackBulletType.P2S6Active)
            {
                iTween.MoveTo(bullet,
                          iTween.Hash("y", bullet.transform.position.y + 300, "time", 0.5f, "easetype", iTween.EaseType.linear));
                Destroy(bullet, 0.5f);
            }
            else
            {
                // Only these bullets become children of the soldier, so only they can be found and
                // removed by StopSoldierAttackAnimation.
                bullet.transform.parent = transform;
                Destroy(bullet, 0.5f);
            }
        }
    }

    public void StopSoldierAttackAnimation()
    {
        Transform bulletTransform = transform.FindChild("SoldierAttackBullet");
        if (bulletTransform != null)
        {
            Destroy(bulletTransform.gameObject);
        }
        CancelInvoke("PlaySoldierAttackBulletAnimation");
    }
    #endregion

    /// <summary>
    /// Unregistering first makes a disabled soldier ignore odds and attack messages. Each stop call
    /// then clears one kind of effect.
    /// </summary>
    private void OnDisable()
    {
        UnRegisterBuffEvent();
        StopPlayMageAnimation();
        StopSpeedupAnimation();
        StopHeavySoldiderFX();
        StopSoldierEvadeAnimation();
        StopSoldierAttackAnimation();
        StopBuffAnimations();
    }
    /// <summary>
    /// Runs after Awake, so _transform is already set. Listeners are registered here and leftover
    /// upgrade and heavy-walk children are removed. Full opacity is restored in case a hide pulse
    /// was left behind.
    /// </summary>
    private void OnEnable()
    {
        RegisterBuffEvent();
        Transform upgradeAnimTransform = _transform.FindChild("UpgradeAnim");

        if (upgradeAnimTransform != null)
        {
            DestroyImmediate(upgradeAnimTransform.gameObject);
        }

        Transform heavyWalkTransform = _transform.FindChild("heavywalkbg");

        if (heavyWalkTransform != null)
        {
            DestroyImmediate(heavyWalkTransform.gameObject);
        }
        StopPlayMageAnimation();
    }
    #region (攻击炮塔)Game Condition.

    private void HandleBufferEventAttackTower(int entityId, int towerId, EntityBufferType_SoldierAttackTower type)
    {
        // Every registered soldier receives every broadcast, so messages for other entities are
        // ignored.
        if (entityId != this.EntityId)
            return;

        Logs.Log(this, "HandleBufferEventAttackTower:" + entityId + " entityTowerId:" + towerId + " type:" + type,
            LogLevel.NORMAL);

        SoldierAttackBulletType bulletType = SoldierAttackBulletType.P2S2;
        // Reaches the war manager through the row and army controllers, so rowCtrl must be set
        // before this runs. Bullet types are chosen only on barracks page 2; on any other page the
        // method just logs.
        FWBuildIndex buildIndex =
            this._rowCtrl.ArmyController.armyManager.warManager.GetBuildingIndexforFaction(soldierInfo.faction,
                BuildType.barracks);
        // Bullets default to P2S2. Evade picks P2S3 at stage 3 and P2S6Passive at stage 6, while
        // Attack picks P2S4, P2S5 or P2S6Active at stages 4 to 6.
        if (buildIndex.Page == 2)
        {
            if (type == EntityBufferType_SoldierAttackTower.EvadeAttack)
            {
                switch (buildIndex.StageId)
                {
                    case 2:
                        bulletType = SoldierAttackBulletType.P2S2;
                        break;
                    case 3:
                        bulletType = SoldierAttackBulletType.P2S3;
                        break;
                    case 4:
                    case 5:
                        break;
                    case 6:
                        bulletType = SoldierAttackBulletType.P2S6Passive;
                        break;
                }
            }
            if (type == EntityBufferType_SoldierAttackTower.Attack)
            {
                switch (buildIndex.StageId)
                {
                    case 2:
                    case 3:
                        break;
                    case 4:
                        bulletType = SoldierAttackBulletType.P2S4;
                        break;
                    case 5:
                        bulletType = SoldierAttackBulletType.P2S5;
                        break;
                    case 6:
                        bulletType = SoldierAttackBulletType.P2S6Active;
                        break;
                }
            }

            // Attack always strikes back, and Evade strikes back only when the odds data set the
            // back flag. For example, Attack at stage 5 gives P2S5, which fires at once, and the
            // tower hears of it after 0.5 seconds. Evade at stage 3 gives P2S3, so the shake plays
            // first and the tower hears of it after 1 second.
            if (type == EntityBufferType_SoldierAttackTower.Attack || (type == EntityBufferType_SoldierAttackTower.EvadeAttack && soldierAttackData != null && soldierAttackData.AttackOdds_IsBack))
            {
                var timer = this.PlaySoldierAttackAnimation(bulletType);
                CallLaterMono.instance.delayCall(()=>
                {
                    this.NotifyTowerAttack(towerId, bulletType, 1);
                }, timer);
            }
            Logs.Log(this, "HandleBufferEventAttackTower:" + entityId + " entityTowerId:" + towerId, LogLevel.NORMAL);
        }
    }
    private void NotifyTowerAttack(int towerId, SoldierAttackBulletType bulletType, int deathCount)
    {
        // Tells the tower which soldier attacked, with which bullet and with a death count. The
        // only caller passes a count of 1.
        Messenger.Broadcast<GameObject, int, SoldierAttackBulletType, int>(
            FWEventType.BufferEvent_Soldier2Tower_Attack, this.gameObject, towerId, bulletType,
            deathCount);
    }

    /// <summary>
    /// Stores odds values for later rolls. The data object is created on the first message for this
    /// soldier, even when the type is not one of the two handled.
    /// </summary>
    private void HandleBufferEventChangeAttackTowerOdds(int entityId,
        EntityBufferType_SoldierAttackTower bufferType, int value, bool bBack)
    {
        if (entityId != this.EntityId)
            return;

        Logs.Log(this,
            "2HandleBufferEventChangeAttackTowerOdds:" + entityId + " bufferType:" +
            bufferType + " value:" + value + " bBack:" + bBack,
            LogLevel.NORMAL);

        if (soldierAttackData == null)
        {
            soldierAttackData = new SoldierAttackData();
        }

        switch (bufferType)
        {
            case EntityBufferType_SoldierAttackTower.EvadeAttack:
                {
                    // The back flag is kept only from EvadeAttack messages. It decides whether a
                    // dodge also strikes back.
                    soldierAttackData.AttackOdds_DodgeBack = value;
                    soldierAttackData.AttackOdds_IsBack = bBack;
                    break;
                }
            case EntityBufferType_SoldierAttackTower.Attack:
                {
                    soldierAttackData.AttackOdds_Attack = value;
                    break;
                }
        }
    }

    /// <summary>
    /// Converts the stored integer for the requested type through Utils.Convert2Percent. It returns
    /// 0 when no data exists or when the type is not handled.
    /// </summary>
    public float GetAttackTowerOdds(EntityBufferType_SoldierAttackTower type)
    {
        float odds = 0;
        if (soldierAttackData != null)
        {
            switch (type)
            {
                case EntityBufferType_SoldierAttackTower.EvadeAttack:
                    {
                        odds = Utils.Convert2Percent(soldierAttackData.AttackOdds_DodgeBack);
                        break;
                    }
                case EntityBufferType_SoldierAttackTower.Attack:
                    {
                        odds = Utils.Convert2Percent(soldierAttackData.AttackOdds_Attack);
                        break;
                    }
            }
        }
        return odds;
    }

    /// <summary>
    /// Called from OnEnable. Both handlers filter by entity id, since every enabled soldier is
    /// registered.
    /// </summary>
    private void RegisterBuffEvent()
    {
        Messenger.AddListener<int, EntityBufferType_SoldierAttackTower, int, bool>(
            FWEventType.BufferEvent_Soldier_EvadeAttackOdds,
            new Callback<int, EntityBufferType_SoldierAttackTower, int, bool>(
                HandleBufferEventChangeAttackTowerOdds));
        Messenger.AddListener<int, int, EntityBufferType_SoldierAttackTower>(
            FWEventType.BufferEvent_Soldier_AttackTower,
            new Callback<int, int, EntityBufferType_SoldierAttackTower>(HandleBufferEventAttackTower));
    }


    /// <summary>
    /// Fresh delegates are built here. Delegates over the same method and instance compare equal,
    /// so these match the ones built in RegisterBuffEvent.
    /// </summary>
    private void UnRegisterBuffEvent()
    {
        Messenger.RemoveListener<int, EntityBufferType_SoldierAttackTower, int, bool>(
            FWEventType.BufferEvent_Soldier_EvadeAttackOdds,
            new Callback<int, EntityBufferType_SoldierAttackTower, int, bool>(
                HandleBufferEventChangeAttackTowerOdds));
        Messenger.RemoveListener<int, int, EntityBufferType_SoldierAttackTower>(
            FWEventType.BufferEvent_Soldier_AttackTower,
            new Callback<int, int, EntityBufferType_SoldierAttackTower>(HandleBufferEventAttackTower));
    }
    #endregion

}
