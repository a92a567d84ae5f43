/*
 * Replays a one-shot sprite-frame flash on this object at random intervals. OnEnable schedules a
 * first flash after firstDelay and draws a cooldown; Update adds up elapsed time and flashes
 * whenever the total passes the cooldown, then draws a new cooldown and restarts the count. The
 * first flash adds a non-looping UISpriteAnimation over frameNamePrefix at 30 fps, and later
 * flashes reset it.
 */
using System;
using UnityEngine;

public class PanelMainButtonRandFlash : MonoBehaviour
{

	public float minCoolDown = 2f;

	public float maxCoolDown = 4f;

	public string frameNamePrefix;

	private float _nextCoolDown;

	private float _past;

	public float firstDelay = 1f;

	private void Start()
	{
	}

	private void Update()
	{
		this._past += Time.deltaTime;
		if (this._past > this._nextCoolDown)
		{
			this.startFlash();
			this._nextCoolDown = this.getNextCoolDown();
			this._past = 0f;
		}
	}

	private void OnEnable()
	{
		base.Invoke("startFlash", this.firstDelay);
		this._nextCoolDown = this.getNextCoolDown();
	}

	private void OnDisable()
	{
		base.CancelInvoke();
	}

	private void startFlash()
	{
		UISpriteAnimation uISpriteAnimation = base.gameObject.GetComponent<UISpriteAnimation>();
		if (uISpriteAnimation != null)
		{
			uISpriteAnimation.Reset();
		}
		else
		{
			uISpriteAnimation = base.gameObject.AddComponent<UISpriteAnimation>();
			uISpriteAnimation.namePrefix = this.frameNamePrefix;
			uISpriteAnimation.loop = false;
			uISpriteAnimation.framesPerSecond = 30;
		}
	}

	private float getNextCoolDown()
	{
		float value = UnityEngine.Random.value;
		// Uniform in [minCoolDown, maxCoolDown]: with 2 and 4 and a random value of 0.25 this
		// gives 2.5 s.
		return this.minCoolDown + (this.maxCoolDown - this.minCoolDown) * value;
	}
}
