/*
 * Provides a lazily created single mask component. Instance either finds the "NewbieMask" object
 * or instantiates the mask prefab from Resources, then returns its FWNewbieMaskManager, adding the
 * component if it is missing. Remove destroys the mask's GameObject.
 */
using UnityEngine;

public class FWNewbieMaskManager : MonoBehaviour
{
    private static FWNewbieMaskManager instance;

    private FWNewbieMaskManager() { }

    //lock阻止多线程，C#里面 boxing一个int永远是新新 int..
    private static readonly object LockObj = new object();

    public static FWNewbieMaskManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (LockObj) // 线程锁，返回唯一对象，单例模式！
                {
                    // An existing object named "NewbieMask" is reused; otherwise the prefab at
                    // Game/Prefab/NewbieGuide/Mask is loaded and instantiated.
                    GameObject gameObject = GameObject.Find("NewbieMask") ?? (GameObject)Instantiate(Resources.Load("Game/Prefab/NewbieGuide/Mask"));
                    instance = gameObject.GetComponent<FWNewbieMaskManager>() ?? gameObject.AddComponent<FWNewbieMaskManager>();
                }
            }
            return instance;
        }
    }

    public void Show(GameObject parent)
    {}

    /// <summary>
    /// Remove this instance.
    /// </summary>
    public void Remove()
    {
        // Unity's == treats a destroyed object as null, so the next Instance call after Remove
        // builds a new mask.
        Destroy(gameObject);
    }
}
