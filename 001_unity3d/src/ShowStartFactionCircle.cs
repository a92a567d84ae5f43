/*
 * Spawns a start-circle prefab and attaches this component so that callers can colour it and set
 * its animation speed.
 */
using UnityEngine;

public class ShowStartFactionCircle: MonoBehaviour
{
    public static GameObject Show()
    {
        GameObject circle = (GameObject)GameObject.Instantiate(
            Resources.Load("Game/Prefab/startcircle"));
        circle.AddComponent<ShowStartFactionCircle>();
        return circle;
    }

    private void OnEnable()
    {
        
    }
    // Use this for initialization
    void Start()
    {
        // This multiplies the prefab's scale by 1.2 once, on the first frame after it spawns.
        transform.localScale *= 1.2f;
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// The clip name is the colour's enum name in lower case, so Blue plays "blue".
    /// </summary>
    public void SetColor(FWUIFactionColor c) {
        tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
			
        if (animator != null)
        {
            if (c == FWUIFactionColor.Green){
                animator.Play("green");
            }
            animator.Play(c.ToString().ToLower());
        }
    }
    void Change(float rate)
    {
        UISpriteAnimation anim = gameObject.GetComponentInChildren<UISpriteAnimation>();
        if (anim != null)
        {
            // The rate is truncated to a whole number, so 12.9 becomes 12 frames per second.
            anim.framesPerSecond = (int)rate;
        }
    }

}
