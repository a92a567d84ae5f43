/*
 * Keeps one FIFO queue of recycled instances per runtime type in a static dictionary shared by all
 * callers. getObject hands out a queued instance when one exists; otherwise it builds a new one by
 * reflection. addToPool returns an object to the queue for its exact runtime type.
 */
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 对象池
/// </summary>
public sealed class ObjectPool
{
    /// <summary>
    /// 池子最大值
    /// </summary>
    private static readonly int MAX_SIZE = 1000;
    /// <summary>
    /// Keyed by exact runtime type, so a subclass instance goes to its own queue. getPool creates
    /// each queue lazily on first request.
    /// </summary>
    private static Dictionary<Type, Queue> pools = new Dictionary<Type, Queue>();

    
    private static Queue getPool(Type type)
    {
        Queue pool;
        if (pools.ContainsKey(type))
        {
            pool = pools[type];
        }
        else
        {
            pool = new Queue();
            pools[type] = pool;
        }

        return pool;
    }


    /// <summary>
    /// A reused instance comes back exactly as it was pooled; args are used only when a new object
    /// is constructed.
    /// </summary>
    public static object getObject(Type type, params object[] args)
    {
        Queue pool = getPool(type);
        if (pool.Count > 0)
        {
            return pool.Dequeue();
        }
        else
        {
            return getNewClass(type, args);
        }
    }

    public static void addToPool(object obj)
    {
        if (obj == null)
        {
            return;
        }

        Type type = obj.GetType();
        Queue pool = getPool(type);
        // Contains scans the queue linearly, so an object that is already pooled is not added
        // twice.
        if (!pool.Contains(obj))
        {
            // Once 1000 objects are queued, the oldest is dropped to make room.
            if (pool.Count >= MAX_SIZE)
            {
                pool.Dequeue();
            }
            pool.Enqueue(obj);
        }
    }

    private static object getNewClass(Type classRef, params object[] args)
    {
        // With more than five arguments, none of the cases match and the parameterless constructor
        // is used.
        if (args != null && args.Length > 0)
        {
            switch (args.Length)
            {
                case 1:
                    return Activator.CreateInstance(classRef, args[0]);
                case 2:
                    return Activator.CreateInstance(classRef, args[0], args[1]);
                case 3:
                    return Activator.CreateInstance(classRef, args[0], args[1], args[2]);
                case 4:
                    return Activator.CreateInstance(classRef, args[0], args[1], args[2], args[3]);
                case 5:
                    return Activator.CreateInstance(classRef, args[0], args[1], args[2], args[3], args[4]);
            }
        }

        return Activator.CreateInstance(classRef);
    }
}
