using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines and delayed actions for code that has no MonoBehaviour of its own. The instance
/// lives on its own GameObject, made on first use.
/// </summary>
public class CallLaterMono : MonoBehaviour
{
    private static CallLaterMono _instance;

    public static CallLaterMono instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("CallLaterMono").AddComponent<CallLaterMono>();
            }
            return _instance;
        }
    }

    public void delayCall(IEnumerator routine)
    {
        StartCoroutine(routine);
    }

    /// <summary>
    /// Calls the action once after the delay in seconds.
    /// </summary>
    public void delayCall(Action action, float delay)
    {
        StartCoroutine(CallAfter(action, delay));
    }

    private IEnumerator CallAfter(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
    }
}
