/*
 * Runs a UI level-up effect from Update. Once the fx sprite animation stops, the sprite fades out
 * over half a second. When the fade ends, the max or up text animation is shown, chosen by isMax.
 * Once a text animation stops playing, the object is destroyed. The callback runs each time the
 * object is disabled.
 */
using UnityEngine;

using System;

public class BuildLevelupUIFx : MonoBehaviour {

    public UISpriteAnimation textUp;
    public UISpriteAnimation textMax;
    public UISpriteAnimation fxSprite;

    public Action callback;
    public bool isMax = false; 

	// Use this for initialization
	void Start () {
        
	}

    void OnDisable()
    {
        if(callback != null)
        {
            callback();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (fxSprite != null && !fxSprite.isPlaying)
        {
            // Update keeps seeing the stopped sprite on every frame, so checking for an existing
            // TweenAlpha makes the fade start only once.
            if(fxSprite.gameObject.GetComponent<TweenAlpha>()  == null)
            {
                TweenAlpha ta = fxSprite.gameObject.AddComponent<TweenAlpha>();
                ta.from = 1;
                ta.to = 0;
                ta.duration = 0.5f;

                ta.AddOnFinished(new EventDelegate(()=>{

                    // With neither text animation assigned, the end of the fade is the last step,
                    // so the effect removes itself here.
                    if(textMax == null && textUp == null)
                    {
                        Destroy(gameObject);
                    }

                    if(isMax)
                    {
                        if(textMax != null)
                        {
                            textMax.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if(textUp != null)
                        {
                            textUp.gameObject.SetActive(true);
                        }
                    }
                }));
            }
             
        }
        if (textUp != null && !textUp.isPlaying)
        {
            Destroy(gameObject);
        }
        if (textMax != null && !textMax.isPlaying)
        {
            Destroy(gameObject);
        }
	}
}
