/*
 * Plays equip feedback on its object. Each call adds a TweenScale shrinking it from twice size to
 * normal over 0.5 s and a TweenAlpha fading the ForeSprite child out, then hides ForeSprite when
 * scaling ends.
 */
using UnityEngine;

public class ItemEquiped : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void playAnimation()
	{
		GameObject obj = this.gameObject;
		TweenScale tweenScale = obj.AddComponent<TweenScale>();
		tweenScale.from = Vector3.one * 2.0f;
		tweenScale.to = Vector3.one;
		tweenScale.duration = 0.5f;

		GameObject foreSprite = this.transform.FindChild("ForeSprite").gameObject;
		foreSprite.SetActive(true);
		TweenAlpha tweenAlpha = foreSprite.AddComponent<TweenAlpha>();
		tweenAlpha.from = 1.0f;
		tweenAlpha.to = 0.0f;
		tweenAlpha.duration = 0.5f;
		tweenScale.AddOnFinished(delegate() {
			foreSprite.SetActive(false);
		});
	}
}
