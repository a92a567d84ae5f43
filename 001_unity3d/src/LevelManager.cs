/*
 * A lazily created singleton that builds a map by giving its tower list to TowersManager and then
 * its collider list to CollidersManager.
 */
using UnityEngine;

public class LevelManager
{ 
    private static LevelManager instance;
    private LevelManager(){}

    private static object _lock = new object();
    public static LevelManager GetInstance()
    {
        // The second check inside the lock makes two threads that pass the first test create only
        // one instance.
        if (instance == null)
        {
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new LevelManager();
                }
            }
        }
        return instance;
    }

    /// <summary>
    /// 生成地图
    /// </summary>
    public void GenerateMap(Map mapInfo)
    {
        //生成筑塔
        TowersManager.GetInstance().CreateTowers(mapInfo.towerList);
        //生成障碍物
        CollidersManager.GetInstance().CreateColliders(mapInfo.colliderList);
    }
}
