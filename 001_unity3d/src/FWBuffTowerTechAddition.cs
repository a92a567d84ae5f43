/// <summary>
/// Turns technology attack and defense numbers into buffs for its owning entity. The first Apply
/// marks the buff active, broadcasts TechBuffAdded with the owner's id, subscribes OnTechInit and
/// returns an empty list. Every later Apply returns a defense addition and an attack addition built
/// from the stored values, both with TotalTime 0, and these stay 0 until a TechInit event for this
/// entity arrives. Unload deactivates the buff and, if it was subscribed, broadcasts
/// TechBuffUnloaded, unsubscribes and clears _applied, so the next Apply subscribes again. Clone
/// returns this same instance, so every holder shares one subscription and one pair of values.
/// </summary>
public class FWBuffTowerTechAddition : FWBuffBase
{
    bool _applied;

    int _attackAddition;
    int _defenseAddition;

    public FWBuffTowerTechAddition()
    {
        BuffCategory = FWBuffCategory.PersistentBuffAffectedOthers;
        TargetType = FWEntityType.Tower;

        _applied = false;

        _attackAddition = 0;
        _defenseAddition = 0;
    }

    public override System.Collections.Generic.List<FWBuffBase> Apply()
    {
        System.Collections.Generic.List<FWBuffBase> list = new System.Collections.Generic.List<FWBuffBase>();

        Actived = true;

        if (_applied == false)
        {
            Messenger.Broadcast<int>(FWEventType.BufferEvent_Tower_TechBuffAdded, BuffManager.GetEntityId());
            
            Messenger.AddListener<int, int, int>(FWEventType.BufferEvent_Tower_TechInit, OnTechInit);

            _applied = true;
        }
        else
        {
            FWBuffTowerDefenseAddition tmpAddition = new FWBuffTowerDefenseAddition
            {
                AdditionValue = _defenseAddition,
                TotalTime = 0,
                BuffSource = EntityBufferType_Defense.Technology
            };
            list.Add(tmpAddition);

            FWBuffArmyAttackAddition tmpAttackAddition = new FWBuffArmyAttackAddition();
            tmpAttackAddition.AdditionValue = _attackAddition;
            tmpAttackAddition.TotalTime = 0;
            tmpAttackAddition.Decrease = false;
            tmpAttackAddition.BuffSource = EntityBufferType_Attack.Technology_War;
            list.Add(tmpAttackAddition);
        }
        

        return list;
    }

    void OnTechInit(int entityId, int attackAddition, int defenseAddition)
    {
        if (Actived == false)
        {
            return;
        }

        if (entityId != BuffManager.GetEntityId())
        {
            return;
        }

        _attackAddition = attackAddition;
        _defenseAddition = defenseAddition;
    }

    public override FWBuffBase Clone()
    {
        return this;
    }

    public override void Unload()
    {
        base.Unload();

        Actived = false;
        if (_applied == true)
        {
            Messenger.Broadcast<int>(FWEventType.BufferEvent_Tower_TechBuffUnloaded, BuffManager.GetEntityId());
            Messenger.RemoveListener<int, int, int>(FWEventType.BufferEvent_Tower_TechInit, OnTechInit);

            _applied = false;
        }
    }
}
