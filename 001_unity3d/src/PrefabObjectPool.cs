/*
 * Recycles instances of one prefab, which is loaded from Resources on first use of the class,
 * through a static queue. GetObject reuses a queued instance, moving and reactivating it, or
 * instantiates a new one when the queue is empty. PutObject deactivates and unparents an instance,
 * parks it far away and queues it. PreInitObject fills an empty queue in advance, and ClearAll
 * destroys everything queued.
 */
using System.Collections.Generic;
using UnityEngine;


public class PrefabObjectPool
{
	private static int MAX_COUNT = 1000;
	private static Queue<GameObject> queueObjects = new Queue<GameObject>();
	/// <summary>
	/// Runs in the static initializer, on first access to the class.
	/// </summary>
	private static GameObject prefabObject = Resources.Load("Game/Prefab/SoldierSprite") as GameObject;



	/// <summary>
	/// 设置池子容量
	/// </summary>
	public static void Init(GameObject prefab, int initCapacity)
	{
		MAX_COUNT = initCapacity;
	}

	/// <summary>
	/// 预初始化
	/// </summary>
	/// <returns></returns>
	public static void PreInitObject(int count)
	{
        // Warm-up runs only when the pool is empty, so repeated calls do not stack up extra
        // instances.
        if (GetObjectsNumber() == 0)
        {
            for (int i = 0; i < count; i++)
            {
                var obj = GameObject.Instantiate(prefabObject, Vector3.zero, Quaternion.identity) as GameObject;
                PutObject(obj);
            }
        }
	  
	}

    // 在指定坐标和角度取一个对象
	public static GameObject GetObject(Vector3 postion, Quaternion rotation)
	{
		GameObject go = null;
		if (queueObjects.Count > 0)
		{
			// Only position, rotation and the active flag are reset here; other component state
			// carries over from the object's last use.
			go = queueObjects.Dequeue();
			go.transform.position = postion;
			go.transform.rotation = rotation;
			go.SetActive(true);
		}
		else
		{
			go = GameObject.Instantiate(prefabObject, postion, rotation) as GameObject;
		}
		return go;
	}

	// 在原点以默认角度取一个对象
	public static GameObject GetObject()
	{
		GameObject go = GetObject(Vector3.zero, Quaternion.identity);
		return go;
	}

	/// <summary>
	/// 塞对象池子
	/// </summary>
	/// <returns>对象为空或已在池中时返回false</returns>
	public static bool PutObject(GameObject obj)
	{
		// Contains is a linear scan. A null or already queued object returns false and is left
		// untouched.
		if (obj != null && !queueObjects.Contains(obj))
		{
			obj.SetActive(false);
			if (obj.transform.parent != null)
			{
				obj.transform.parent = null;
			}
            // Parks the object at a fixed, distant position while it is pooled.
            obj.transform.position = new Vector3(-9999,-9999,9999);
			queueObjects.Enqueue(obj);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 当前池中对象数量
	/// </summary>
	/// <returns></returns>
	public static int GetObjectsNumber()
	{
		if (queueObjects != null)
		{
			return queueObjects.Count;
		}
		return 0; ;
	}


	/// <summary>
	/// 清空对象池
	/// </summary>
	public static void ClearAll()
	{
		if (queueObjects != null)
		{
			while (queueObjects.Count > 0)
			{
				GameObject thisobj = queueObjects.Dequeue();
				// Dequeued objects are destroyed, not returned to callers.
				GameObject.DestroyObject(thisobj);
			}
		}
	}

	public static void Clear()
	{
		ClearAll();
		queueObjects.Clear();
	}

   


}
