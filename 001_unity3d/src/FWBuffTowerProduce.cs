/*
 * Makes a tower produce one unit per interval. Apply subscribes to produce-speed events and
 * announces the buff, the speed handler sets the interval for this entity, and Update broadcasts
 * an increase of 1 each time the interval elapses. Unload detaches the handler.
 */
using System.Collections.Generic;

public class FWBuffTowerProduce : FWBuffBase {
    private float _produceSpeed;
    private float _timeCounter;

    public FWBuffTowerProduce() {
        BuffCategory = FWBuffCategory.BuffWithLogic;
        TargetType = FWEntityType.Tower;
    }

    /// <summary>
    /// A speed of zero or less stops production; a positive speed restarts the timer, so a change
    /// mid-interval begins a full new wait.
    /// </summary>
    private void OnProduceSpeedChanged(int entityId, float speed) {
        if (entityId == BuffManager.GetEntityId()) {
            Actived = speed > 0;
            if (!Actived) {
                return;
            }
            _produceSpeed = speed;
            _timeCounter = 0f;
        }
    }

    private void NotifyToProduce() {
        Messenger.Broadcast(FWEventType.BufferEvent_Tower_Increase, BuffManager.GetEntityId(), 1);
    }

    public override List<FWBuffBase> Apply() {
        Messenger.AddListener<int, float>(FWEventType.BufferEvent_Tower_ProduceSpeedChanged, OnProduceSpeedChanged);
        Messenger.Broadcast(FWEventType.BufferEvent_Tower_ProduceBuffAdded, BuffManager.GetEntityId());

        return new List<FWBuffBase>();
    }

    public override FWBuffBase Clone() {
        var buff = new FWBuffTowerProduce {
            BuffCategory = BuffCategory,
            TargetType = TargetType
        };

        return buff;
    }

    public override void Unload() {
        base.Unload();
        Actived = false;

        Messenger.RemoveListener<int, float>(FWEventType.BufferEvent_Tower_ProduceSpeedChanged, OnProduceSpeedChanged);
    }

    public override void Update() {
        if (!Actived) {
            return;
        }
        base.Update();

        // Example: at a speed of 2, production fires once the accumulated frame time reaches 2
        // seconds.
        _timeCounter += UnityEngine.Time.deltaTime;

        if (_timeCounter < _produceSpeed) {
            return;
        }

        NotifyToProduce();
        _timeCounter = 0f;
    }
}
