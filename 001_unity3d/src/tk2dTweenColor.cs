// :brief     :tk2dTween is not support the sprite's color alpha
//             so I made this for the sprite alpha
//             It will be unstable when use the "loop type".
using UnityEngine;

public class tk2dTweenColor : MonoBehaviour
{
	private tk2dSprite thisSprite;

	void Awake()
	{
		thisSprite = GetComponent<tk2dSprite>();
	}

	void Update()
	{
	}

	/// <summary>
	/// iTween calls SetColorAlpha by name on every update and once more with toA on completion, so
	/// the final alpha is exactly toA. Renaming the method breaks this without an error.
	/// </summary>
	public void StartTweenAlpha(float fromA, float toA, float time, float delayTime)
	{
		// package the info of tween
		iTween.ValueTo(this.gameObject, iTween.Hash("from", fromA, "to", toA, "time", time, "delay", delayTime, "onupdate", "SetColorAlpha", "oncomplete", "SetColorAlpha", "oncompleteparams", toA));
	}


	// spritc alpha change method
	void SetColorAlpha(float alpha)
	{
        // Does nothing if there is no tk2dSprite on the same object.
        if (thisSprite != null)
        {
            Color c = thisSprite.color;
            thisSprite.color = new Color(c.r, c.g, c.b, alpha);
        }
	}
}
