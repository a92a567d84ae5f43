/*
 * Slides this object between local (0,0,0) and (0,100,0) over 0.2 s with a single linear
 * TweenPosition. Whichever method runs first adds the tween with the same settings, so out and in
 * share it: PlayForward moves toward to, and PlayReverse moves back toward from.
 */
using UnityEngine;

public class PanelTopAnimation : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void doAnimationOut()
	{
		TweenPosition tweenPosition = base.gameObject.GetComponent<TweenPosition>();
		if (tweenPosition == null)
		{
			tweenPosition = base.gameObject.AddComponent<TweenPosition>();
			tweenPosition.from = new Vector3(0f, 0f, 0f);
			tweenPosition.to = new Vector3(0f, 100f, 0f);
			tweenPosition.duration = 0.2f;
			tweenPosition.method = UITweener.Method.Linear;
			tweenPosition.style = UITweener.Style.Once;
		}
		tweenPosition.PlayForward();
	}

	public void doAnimationIn()
	{
		TweenPosition tweenPosition = base.gameObject.GetComponent<TweenPosition>();
		if (tweenPosition == null)
		{
			tweenPosition = base.gameObject.AddComponent<TweenPosition>();
			tweenPosition.from = new Vector3(0f, 0f, 0f);
			tweenPosition.to = new Vector3(0f, 100f, 0f);
			tweenPosition.duration = 0.2f;
			tweenPosition.method = UITweener.Method.Linear;
			tweenPosition.style = UITweener.Style.Once;
		}
		tweenPosition.PlayReverse();
	}
}
