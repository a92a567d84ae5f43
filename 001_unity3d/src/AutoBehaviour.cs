/*
 * When the object starts, schedules timed changes to target: destruction after autoDestroyDelay
 * seconds when that is positive, plus two coroutines that first activate it and later deactivate
 * it. Each coroutine skips its step if target is gone by then.
 */
using UnityEngine;
using System.Collections;

public class AutoBehaviour : MonoBehaviour {

    public GameObject target;

    public float autoDestroyDelay = 1.0f;
    public float autoSetActiveTrueDelay = 1.0f;
    public float autoSetActiveFalseDelay = 0f;

	void Start () {
        if (autoDestroyDelay > 0)
        {
            Destroy(target, autoDestroyDelay);
        }

        StartCoroutine("AutoSetActiveTrue");
        StartCoroutine("AutoSetActiveFalse");
	}

    IEnumerator AutoSetActiveTrue()
    {
        yield return new WaitForSeconds(autoSetActiveTrueDelay);

        if (target != null)
        {
            target.SetActive(true);
        }
    }

    IEnumerator AutoSetActiveFalse()
    {
        yield return new WaitForSeconds(autoSetActiveFalseDelay);

        // A zero or negative delay turns deactivation off, even though the wait still runs.
        if (target != null && autoSetActiveFalseDelay > 0)
        {
            target.SetActive(false);
        }
    }
	
	
	void Update () {
	
	}
}
