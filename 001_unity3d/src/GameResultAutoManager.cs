/*
 * Delays a particle burst. Start turns off the attached legacy particleEmitter, waits
 * delayPlayTime seconds, emits for maxEnergy seconds, then stops. Without an emitter, nothing
 * happens.
 */
using UnityEngine;
using System.Collections;

public class GameResultAutoManager : MonoBehaviour {
	public float delayPlayTime = 1f;
	// Use this for initialization
	void Start () {
		if(particleEmitter != null)
		{
			particleEmitter.emit = false;
			StartCoroutine(Go(delayPlayTime));
		}
	}

	IEnumerator Go(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		particleEmitter.emit = true;
		yield return new WaitForSeconds(particleEmitter.maxEnergy);
		particleEmitter.emit = false;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
