/*
 * Holds the buffs attached to one game entity, indexed both in one list in add order and by
 * category. AddBuff sets each buff's BuffManager back-reference, drops duplicates, files the buff,
 * and applies self-affecting and logic buffs immediately. PersistentBuffAffectedOthers buffs are
 * applied only on request, and their derived buffs are returned for the caller to distribute.
 * Update ticks every buff, RemoveBuff and RemoveAllBuffs call Unload so logic buffs detach their
 * event handlers, and TriggerBuffEvent turns a pet passive-skill buff matching a tower event into
 * fresh attack or defense buffs.
 */
using System.Collections.Generic;
using UnityEngine;

    public class FWBuffManager {
        #region Private Readonly Fields

        /// <summary>
        /// Category index; a category has a list only after it has received at least one buff, and
        /// the lists hold the same instances as _allBuffList.
        /// </summary>
        private readonly Dictionary<FWBuffCategory, List<FWBuffBase>> _allBuffDic;
        /// <summary>
        /// Every attached buff in insertion order; GetPetPassiveSkillBuffByTriggerType relies on
        /// this order to pick the first match.
        /// </summary>
        private readonly List<FWBuffBase> _allBuffList;
        /// <summary>
        /// May be null, in which case GetEntityId reports -1.
        /// </summary>
        private readonly FWBaseGameEntity _gameEntity;

        #endregion

        public FWBuffManager(FWBaseGameEntity gameEntity) {
            _gameEntity = gameEntity;
            _allBuffDic = new Dictionary<FWBuffCategory, List<FWBuffBase>>();
            _allBuffList = new List<FWBuffBase>();
        }

        public void AddBuff(FWBuffBase buff) {
            if (buff != null) {
                // Set before Apply runs because tower buffs read their entity id through
                // BuffManager; it is assigned even when the buff is then rejected as a duplicate.
                buff.BuffManager = this;
                for (var i = _allBuffList.Count - 1; i >= 0; i--) {
                    var buffBase = _allBuffList[i];
                    // Rejects re-adding the same instance, and rejects any buff whose runtime type
                    // matches an existing BuffWithLogic buff, so an entity runs at most one logic
                    // buff per type; the category checked is the existing buff's, not the new
                    // one's.
                    if (buffBase == buff || (buffBase.BuffCategory == FWBuffCategory.BuffWithLogic && buffBase.GetType() == buff.GetType())) {
                        return;
                    }
                }
                _allBuffList.Add(buff);

                if (_allBuffDic.ContainsKey(buff.BuffCategory)) {
                    _allBuffDic[buff.BuffCategory].Add(buff);
                } else {
                    _allBuffDic.Add(buff.BuffCategory, new List<FWBuffBase> {buff});
                }

                // Only these two categories act on add, and the lists they return are discarded;
                // PersistentBuffAffectedOthers buffs wait for ApplyPersistentBuffAffectedOthers.
                if (buff.BuffCategory == FWBuffCategory.BuffAffectedSelf || buff.BuffCategory == FWBuffCategory.BuffWithLogic) {
                    buff.Apply();
                }
            }
        }

        /// <summary>
        /// Null entries are skipped by the single-buff overload; list order decides which logic
        /// buff wins when two share a type.
        /// </summary>
        public void AddBuff(List<FWBuffBase> buffList) {
            if (buffList != null) {
                foreach (var buff in buffList) {
                    AddBuff(buff);
                }
            }
        }

        public void RemoveBuff(FWBuffBase buff) {
            if (buff != null) {
                // Unload runs before removal, and it runs even when the buff is not held by this
                // manager.
                buff.Unload();
                _allBuffList.Remove(buff);
                foreach (var pair in _allBuffDic) {
                    pair.Value.Remove(buff);
                }
            }
        }

        public void RemoveAllBuffs() {
            // Every buff is unloaded before both collections are cleared, so logic buffs release
            // their Messenger listeners.
            for (var i = _allBuffList.Count - 1; i >= 0; i--) {
                var buffBase = _allBuffList[i];
                if (buffBase != null) {
                    buffBase.Unload();
                }
            }
            _allBuffList.Clear();
            _allBuffDic.Clear();
        }

        public void Update() {
            // Iterates from the end so that a buff removed from _allBuffList during its own Update
            // does not cause the next one to be skipped.
            for (var i = _allBuffList.Count - 1; i >= 0; i--) {
                var buffBase = _allBuffList[i];
                if (buffBase != null) {
                    buffBase.Update();
                }
            }
        }

        /// <summary>
        /// Applies every buff filed under the category in add order and discards any derived buffs;
        /// a category with no buffs is a no-op.
        /// </summary>
        public void ApplyBuffsByCategory(FWBuffCategory category) {
            if (_allBuffDic.ContainsKey(category)) {
                var buffList = _allBuffDic[category];
                foreach (var buff in buffList) {
                    buff.Apply();
                }
            }
        }

        /// <summary>
        /// Gathers the derived buffs from each persistent buff's Apply into one new list. Each call
        /// yields fresh instances: for example, two FWBuffAllSelfArmyAttackAddition entries give
        /// two FWBuffArmyAttackAddition buffs. The list is empty when the category has no buffs.
        /// </summary>
        public List<FWBuffBase> ApplyPersistentBuffAffectedOthers() {
            var outBuffList = new List<FWBuffBase>();

            if (_allBuffDic.ContainsKey(FWBuffCategory.PersistentBuffAffectedOthers)) {
                var buffList = _allBuffDic[FWBuffCategory.PersistentBuffAffectedOthers];
                foreach (var buff in buffList) {
                    outBuffList.AddRange(buff.Apply());
                }
            }

            return outBuffList;
        }

        public void ApplyBuffAffectedSelf() {
        }

        public int GetEntityId() {
            return _gameEntity != null? _gameEntity.EntityId: -1;
        }

        /// <summary>
        /// Maps each tower event to the pet trigger of the same name, finds the first passive-skill
        /// buff with that trigger and converts it; any other event, or no matching buff, gives an
        /// empty list, never null.
        /// </summary>
        public List<FWBuffBase> TriggerBuffEvent(FWBuffEventType eventType) {
            switch (eventType) {
                case FWBuffEventType.UpgradeAttackTower:
                    var passiveSkillBenefit = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.UpgradeAttackTower);
                    if (passiveSkillBenefit != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit);
                    }
                    break;
                case FWBuffEventType.UpgradeProductionTower:
                    var passiveSkillBenefit1 = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.UpgradeProductionTower);
                    if (passiveSkillBenefit1 != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit1);
                    }
                    break;
                case FWBuffEventType.UpgradeTechnologyTower:
                    var passiveSkillBenefit2 = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.UpgradeTechnologyTower);
                    if (passiveSkillBenefit2 != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit2);
                    }
                    break;
                case FWBuffEventType.SelfAttackTowerBeOccupied:
                    var passiveSkillBenefit3 = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.SelfAttackTowerBeOccupied);
                    if (passiveSkillBenefit3 != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit3);
                    }
                    break;
                case FWBuffEventType.SelfProductionTowerBeOccupied:
                    var passiveSkillBenefit4 = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.SelfProductionTowerBeOccupied);
                    if (passiveSkillBenefit4 != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit4);
                    }
                    break;
                case FWBuffEventType.SelfTechnologyTowerBeOccupied:
                    var passiveSkillBenefit5 = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.SelfTechnologyTowerBeOccupied);
                    if (passiveSkillBenefit5 != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit5);
                    }
                    break;
                case FWBuffEventType.OccupyEnemyAttackTower:
                    var passiveSkillBenefit6 = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.OccupyEnemyAttackTower);
                    if (passiveSkillBenefit6 != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit6);
                    }
                    break;
                case FWBuffEventType.OccupyEnemyProductionTower:
                    var passiveSkillBenefit7 = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.OccupyEnemyProductionTower);
                    if (passiveSkillBenefit7 != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit7);
                    }
                    break;
                case FWBuffEventType.OccupyEnemyTechnologyTower:
                    var passiveSkillBenefit8 = GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType.OccupyEnemyTechnologyTower);
                    if (passiveSkillBenefit8 != null) {
                        return GetBuffListFromPetPassiveSkillBuff(passiveSkillBenefit8);
                    }
                    break;
            }

            return new List<FWBuffBase>();
        }

        private List<FWBuffBase> GetBuffListFromPetPassiveSkillBuff(FWPetBuffPassiveSkillBenefit passiveSkillBenefit) {
            var outBuffList = new List<FWBuffBase>();

            if (passiveSkillBenefit != null) {

                var additionalValue = CalPetPassiveSkillAdditionalValue(passiveSkillBenefit);

                // Attack impact yields two buffs sharing the computed value: a persistent all-army
                // carrier with its TargetType set to Pet, and a direct army attack bonus with
                // Decrease false.
                if (passiveSkillBenefit.ImpactTypeList.Contains(FWPetPassiveSkillImpactType.Attack)) {
                    var allRowBuff = new FWBuffAllSelfArmyAttackAddition {
                        AdditionValue = additionalValue,
                        TotalTime = passiveSkillBenefit.TotalTime,
                        BuffSource = EntityBufferType_Attack.Pet,
                        TargetType = FWEntityType.Pet
                    };

                    outBuffList.Add(allRowBuff);

                    var rowBuff = new FWBuffArmyAttackAddition {
                        AdditionValue = additionalValue,
                        TotalTime = passiveSkillBenefit.TotalTime,
                        BuffSource = EntityBufferType_Attack.Pet,
                        Decrease = false
                    };

                    outBuffList.Add(rowBuff);
                }
                // Defense adds a tower defense bonus; with both impacts the list holds three
                // buffs, and with neither it is empty.
                if (passiveSkillBenefit.ImpactTypeList.Contains(FWPetPassiveSkillImpactType.Defense)) {
                    var buff = new FWBuffTowerDefenseAddition {
                        AdditionValue = additionalValue,
                        TotalTime = passiveSkillBenefit.TotalTime,
                        BuffSource = EntityBufferType_Defense.Pet
                    };
                    outBuffList.Add(buff);
                }
            }

            return outBuffList;
        }

        private FWPetBuffPassiveSkillBenefit GetPetPassiveSkillBuffByTriggerType(FWPetPassiveSkillTriggerType triggerType) {
            foreach (var buffBase in _allBuffList) {
                // Matches the exact type, so subclasses of FWPetBuffPassiveSkillBenefit are not
                // found.
                if (buffBase.GetType() == typeof(FWPetBuffPassiveSkillBenefit)) {
                    var skillBuff = (FWPetBuffPassiveSkillBenefit)buffBase;

                    if (skillBuff.TriggerType == triggerType) {
                        return skillBuff;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the element property matching SpecialProperty (0 for any other value) and
        /// interpolates from BaseValue toward TopValue in thousandths, rounding down.
        /// </summary>
        private int CalPetPassiveSkillAdditionalValue(FWPetBuffPassiveSkillBenefit passiveSkillBenefit) {
            var property = 0;
            switch (passiveSkillBenefit.SpecialProperty) {
                case FWPetPropertyType.Fire:
                    property = passiveSkillBenefit.PropertyFire;
                    break;
                case FWPetPropertyType.Water:
                    property = passiveSkillBenefit.PropertyWater;
                    break;
                case FWPetPropertyType.Wind:
                    property = passiveSkillBenefit.PropertyWind;
                    break;
            }

            // Example: BaseValue 10, TopValue 50 and property 333 give 10 + 40 * 333 / 1000 =
            // 23.32, floored to 23; property 1000 gives TopValue and 0 gives BaseValue.
            var additionalValue = Mathf.FloorToInt(passiveSkillBenefit.BaseValue + (passiveSkillBenefit.TopValue - passiveSkillBenefit.BaseValue) * property / 1000f);

            return additionalValue;
        }
    }
