/*
 * Creates a timed tooltip label from a prefab, places it beside a target and removes it later.
 * show sets the text and duration, reads the label's size and positions the tip below or above the
 * target. It flips to the other side when the tip would leave the screen vertically, and clamps it
 * horizontally. Start waits for the duration, then plays the object's TweenAlpha forward and
 * destroys the object when the tween ends.
 */
using UnityEngine;
using System.Collections;

public class TipsView : UIPageBase 
{
	#region statics



    #endregion
	#region members
	
	
	
    #endregion
	#region Method


    public static GameObject show(string content, float duration, GameObject parent, Vector3 targetPos, Vector2 targetSize, TipsRelative relativePosition)
    {
        GameObject tempTips = NGUITools.AddChild(parent, (GameObject)Resources.Load("UI/TipsView"));
        TipsView tempView = tempTips.GetComponent<TipsView>();

        tempView.setContent(content);
        // Start runs later than this call, so the duration set here is the one the removal
        // coroutine uses.
        tempView.duration = duration;

        Vector2 tips_component_size = tempView.getContentSize();
        // The bounds checks treat local coordinates as centred on the screen, spanning ±width/2
        // and ±height/2.
        float screen_width = UIManager.getManualWidth();
        float screen_height = UIManager.getManualHeight();

        // Any other TipsRelative value leaves the position that AddChild gave it.
        switch (relativePosition)
        {
            case TipsRelative.RelativeDown:
                Debug.Log(tips_component_size.x + "-" + tips_component_size.y);
                // Example: a target at (600,-300) sized 100x40, with a 200x60 tip on a 1280x720
                // screen, gives y -350. Its bottom edge at -380 is below -360, so the tip flips
                // above to -250, and x is clamped from 600 to 540.
                Vector3 pos_down = new Vector3(targetPos.x, targetPos.y - targetSize.y / 2 - tips_component_size.y / 2, 0);
                //向下超出屏幕范围
                if(pos_down.y - tips_component_size.y / 2 < -screen_height / 2)//需要向上偏移
                {
                    pos_down.y = targetPos.y + targetSize.y / 2 + tips_component_size.y / 2;
                }
                // Horizontal clamping runs after the vertical flip and keeps the whole tip width
                // on screen when it fits.
                if (pos_down.x + tips_component_size.x / 2 > screen_width / 2)
                {
                    pos_down.x = screen_width / 2 - tips_component_size.x / 2;
                }

                if (pos_down.x - tips_component_size.x / 2 < -screen_width / 2)
                {
                    pos_down.x = -screen_width / 2 + tips_component_size.x / 2;
                }

                tempTips.transform.localPosition = pos_down;
                break;
            case TipsRelative.RelativeUp:
                Vector3 pos_up = new Vector3(targetPos.x, targetPos.y + targetSize.y / 2 + tips_component_size.y / 2, 0);
                //向上超出屏幕范围
                if (pos_up.y + tips_component_size.y / 2 > screen_height / 2)//需要向下偏移
                {
                    pos_up.y = targetPos.y - targetSize.y / 2 - tips_component_size.y / 2;
                }
                if (pos_up.x + tips_component_size.x / 2 > screen_width / 2)
                {
                    pos_up.x = screen_width / 2 - tips_component_size.x / 2;
                }
                if (pos_up.x - tips_component_size.x / 2 < -screen_width / 2)
                {
                    pos_up.x = -screen_width / 2 + tips_component_size.x / 2;
                }
                tempTips.transform.localPosition = pos_up;
                break;
         }

        return tempTips;
    }
    public void setContent(string content)
    {
        gameObject.GetComponent<UILabel>().text = content;
    }

    public Vector2 getContentSize()
    {
        return gameObject.GetComponent<UILabel>().localSize;       
    }
    #endregion
	#region Coroutine
	void Start()
    {
        StartCoroutine(RemoveCoutine(duration));
	}

    IEnumerator RemoveCoutine(float duration)
    {
        yield return new WaitForSeconds(duration);

        remove();
    }


	#endregion
	#region Animation

	
	#endregion
	#region AnimationCallback

	
	#endregion
	
	

	#region performance

    float duration_;

    public float duration
    {
        get { return duration_; }
        set { duration_ = value; }
    }


    private void remove()
    {
        // The prefab must carry a TweenAlpha, whose finish callback destroys the tip.
        TweenAlpha tween = gameObject.GetComponent<TweenAlpha>();
        tween.SetOnFinished(onAnimationFinished);
        tween.PlayForward();
    }

    private void onAnimationFinished()
    {
        NGUITools.Destroy(gameObject);
    }

    #endregion
	


	#region unity
	
	
	
	#endregion
}
