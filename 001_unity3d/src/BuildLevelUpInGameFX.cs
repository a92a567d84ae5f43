/*
 * Plays a building level-up effect. A looping animation runs until Complete is called. Complete
 * hides the loop, then plays the normal or the max-level animation, and destroys the object when
 * that animation finishes. With islevelup false, Start hides the loop and Complete destroys the
 * object at once.
 */
using UnityEngine;

public class BuildLevelUpInGameFX : MonoBehaviour {

    public tk2dSpriteAnimator loop;
    public tk2dSpriteAnimator up;
    public tk2dSpriteAnimator max;

    public bool islevelup = true;

	// Use this for initialization
	void Start () {
        if(!islevelup)
        {
            loop.gameObject.SetActive(false);
        }
	}

    public void Complete(bool isMax)
    {
        loop.gameObject.SetActive(false);

        if(!islevelup)
        {
            Destroy(gameObject);
            return;
        }

        if(isMax == false)
        {
            if(up != null)
            {
                up.gameObject.SetActive(true);
                up.Play();

                // The object is destroyed only from this handler, so if the chosen animator is
                // null it stays in the scene.
                up.AnimationCompleted += (animator, clip) => {
                    Destroy(gameObject);
                };
            }
        }
        else
        {
            if(max != null)
            {
                max.gameObject.SetActive(true);
                max.Play();

                max.AnimationCompleted += (animator, clip) => {
                    Destroy(gameObject);
                };
            }
        }

    }

}
