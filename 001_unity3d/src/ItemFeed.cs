/*
 * Shrinks its object from twice size to normal over 0.5 s and fades the ForeSprite child out,
 * adding new tweens on each call. ForeSprite's active state is left alone; an optional callback
 * runs when scaling finishes.
 */
using UnityEngine;

public class ItemFeed : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void playAnimation(Callback callback = null)
	{
		GameObject obj = this.gameObject;
		TweenScale tweenScale = obj.AddComponent<TweenScale>();
		tweenScale.from = Vector3.one * 2.0f;
		tweenScale.to = Vector3.one;
		tweenScale.duration = 0.5f;

		GameObject foreSprite = this.transform.FindChild("ForeSprite").gameObject;
		TweenAlpha tweenAlpha = foreSprite.AddComponent<TweenAlpha>();
		tweenAlpha.from = 1.0f;
		tweenAlpha.to = 0.0f;
		tweenAlpha.duration = 0.5f;
		if(callback != null)
		{
			tweenScale.AddOnFinished(delegate() {
				callback();
			});
		}
	}
}
