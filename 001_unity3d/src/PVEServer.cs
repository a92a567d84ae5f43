/*
 * Relays tower events from game logic to the UI: each public method only broadcasts one Messenger
 * event with its arguments, and listeners registered for that FWEventType do the work. A single,
 * lazily created instance is reached through GetInstance, and no other state is kept.
 */
using System.Collections.Generic;
using UnityEngine;
using FWProtoPackage;

public class PVEServer
{
	#region 单例
	private static PVEServer instance;

	private PVEServer() { }
	private static object _lock = new object();

	/// <summary>
	/// Double-checked locking: the outer check skips the lock once the instance exists, and the
	/// inner check stops two threads that both passed the outer one from each creating an instance.
	/// </summary>
	public static PVEServer GetInstance()
    {
        if (instance == null)
        {
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new PVEServer();
                }
            }
        }
        return instance;
    }
    #endregion

	/// <summary>
	/// G->U 塔开始攻击
	/// </summary>
	public void TowerAttack(int towerId, List<BasicArmy> listArmy)
	{
        Messenger.Broadcast<int, int, List<BasicArmy>>(FWEventType.G2U_TowerAttack, towerId, 0, listArmy);
	}


	/// <summary>
	/// G->U 调度兵力
	/// </summary>
	public void TowerDispatchArmy(int towerId, List<FWUIDispatchInfo> listDispatchInfo)
	{
		Messenger.Broadcast<int, List<FWUIDispatchInfo>>(FWEventType.G2U_TowerDispatchArmy, 0, listDispatchInfo);
	}

	/// <summary>
	/// G->U 塔变身
	/// </summary>
    public void TowerChangeType(int towerId, FWUITowerType type)
    {
        // The PVE animation state is sent with the new type so that listeners receive the mode
        // alongside the change.
        Messenger.Broadcast<int, int, FWUITowerType, TowerChangeTypeAnimationState>(FWEventType.G2U_TowerChangeType, towerId, 0, type, TowerChangeTypeAnimationState.PVE);
    }

    /// <summary>
    /// G->U 塔升级
    /// </summary>
	public void TowerUpgrade(int towerId, FWUITowerLevel level)
    {
        Messenger.Broadcast<int, int, FWUITowerLevel, TowerUpgradeAnimationState>(FWEventType.G2U_TowerUpgrade, towerId, 0, level, TowerUpgradeAnimationState.PVE);
    }
}
