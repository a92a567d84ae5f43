/*
 * Makes the object pop repeatedly by scale: a curve rises from 0 to 1 at 40% of duration and falls
 * back to 0, mapping the scale between from and to. OnEnable schedules the first flash after
 * firstDelay, and each flash schedules the next. OnDisable cancels pending calls, zeroes the scale
 * and rewinds the tween, so a re-enabled star starts hidden.
 */
using System;
using UnityEngine;

public class StarFlash : MonoBehaviour
{

	public Vector3 from;

	public Vector3 to;

	public float duration;

	public float maxCoolDown = 5f;

	public float minCoolDown = 1f;

	public float firstDelay;

	private float nextCoolDown;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		base.Invoke("flash", this.firstDelay);
	}

	private void OnDisable()
	{
		base.CancelInvoke();
		base.transform.localScale = new Vector3(0f, 0f, 0f);
		TweenScale component = base.gameObject.GetComponent<TweenScale>();
		if (component != null)
		{
			component.ResetToBeginning();
		}
	}

	private void flash()
	{
		TweenScale tweenScale = base.gameObject.GetComponent<TweenScale>();
		if (tweenScale == null)
		{
			tweenScale = base.gameObject.AddComponent<TweenScale>();
			Keyframe[] keys = new Keyframe[]
			{
				new Keyframe(0f, 0f, 0f, 0f),
				new Keyframe(0.4f, 1f, 0.402f, 0.995f),
				new Keyframe(1f, 0f, 0f, 0f)
			};
			tweenScale.animationCurve.keys = keys;
			tweenScale.duration = this.duration;
			tweenScale.from = this.from;
			tweenScale.to = this.to;
			tweenScale.style = UITweener.Style.Once;
		}
		else
		{
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		}
		this.nextCoolDown = this.getNextCoolDown();
		// The next flash starts after the current one plus a random pause: a duration of 0.5 and a
		// cooldown of 2.3 give 2.8 s.
		base.Invoke("flash", this.duration + this.nextCoolDown);
	}

	private float getNextCoolDown()
	{
		float value = UnityEngine.Random.value;
		return this.minCoolDown + (this.maxCoolDown - this.minCoolDown) * value;
	}
}
