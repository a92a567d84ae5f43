/*
 * Keeps one UI object, found by its NewbieGuideMask tag or loaded from a Resources prefab, and
 * resizes its four child colliders so that only a rectangle stays clickable. CreateMask sizes the
 * top, bottom, left and right strips around that rectangle in UI Root local space. It treats local
 * units as screen pixels, with the origin at the centre of the screen. DestroyMask removes the
 * whole object.
 */
using UnityEngine;

public class FWNewbieGuideMask : MonoBehaviour
{
    private static FWNewbieGuideMask instance;

    private FWNewbieGuideMask()
    {

    }

    private static readonly object LockObj = new object();

    public static FWNewbieGuideMask Instance
    {
        get
        {
            if (instance == null)
            {
                lock (LockObj)
                {
					// Reuses a mask already in the scene before loading the prefab. The name is
					// set either way, so the object always has the same name.
					GameObject maskObj = GameObject.FindWithTag("NewbieGuideMask") ?? Instantiate(Resources.Load("Game/Prefab/NewbieGuide/NewbieGuideMask")) as GameObject;					
					maskObj.name = "NewbieGuideMask";
					instance = maskObj.GetComponent<FWNewbieGuideMask>() ?? maskObj.AddComponent<FWNewbieGuideMask>();
                }
            }

            return instance;
        }
    }

    // 中间的部分可以点击，其他地方均不可点击
    public void CreateMask(Vector3 center, bool isLocal, int width, int height)
    {
        // A world-space center is converted into UI Root local coordinates so it matches the strip
        // positions set below.
        if (!isLocal)
        {
            GameObject uiRoot = GameObject.Find("UI Root");
            center = uiRoot.transform.InverseTransformPoint(center);
        }

        #region
        // 屏幕宽高
        int scrWidth = Screen.width;
        int scrHeight = Screen.height;
		#endregion
		
		#region
		// Each strip is sized in both its BoxCollider and its UISprite; a missing child, collider
		// or sprite is skipped. Example for a 1280x720 screen, center (0,0), width 200, height
		// 100: the top strip is 360-50=310 high, placed at y 205, and covers 50 to 360.
		Transform maskTransform = instance.gameObject.transform.FindChild("TopCollider");
		if ( maskTransform != null )
		{
			float diameter = scrWidth;
			float radio = scrHeight/2f- (center.y+height/2f);
			
			maskTransform.localPosition = new Vector3(0f,scrHeight/2f-radio/2,0f);
			
			BoxCollider component = maskTransform.GetComponent<BoxCollider>();
			if(component != null)
			{
				component.center = Vector3.zero;
				component.size = new Vector3(diameter, radio, 1.0f);            
			}
			
			UISprite sprite = maskTransform.GetComponent<UISprite>();	
			if(sprite != null)
			{
				sprite.SetDimensions(Mathf.FloorToInt(diameter),Mathf.FloorToInt(radio));	
			}
		}
		#endregion
		
		#region
		// Same example: the bottom strip is 310 high at y -205 and covers -360 to -50.
		maskTransform = instance.gameObject.transform.FindChild("BottomCollider");
		if ( maskTransform != null )
		{
			float diameter = scrWidth;
			float radio = scrHeight/2f+ (center.y-height/2f);
			
			maskTransform.localPosition = new Vector3(0f,-scrHeight/2f+radio/2,0f);
			
			BoxCollider component = maskTransform.GetComponent<BoxCollider>();
			if(component != null)
			{
				component.center = Vector3.zero;
				component.size = new Vector3(diameter, radio, 1.0f);            
			}
			
			UISprite sprite = maskTransform.GetComponent<UISprite>();	
			if(sprite != null)
			{
				sprite.SetDimensions(Mathf.FloorToInt(diameter),Mathf.FloorToInt(radio));	
			}
		}
		#endregion
		
		#region
		// The side strips are only as tall as the hole and sit at its y. Same example: the left
		// strip is 640-100=540 wide at x -370 and covers -640 to -100.
		maskTransform = instance.gameObject.transform.FindChild("LeftCollider");
		if ( maskTransform != null )
		{
			float diameter = scrWidth/2f+ (center.x-width/2f);
			float radio = height;
			
			maskTransform.localPosition = new Vector3(diameter/2-scrWidth/2f,center.y,0f);
			
			BoxCollider component = maskTransform.GetComponent<BoxCollider>();
			if(component != null)
			{
				component.center = Vector3.zero;
				component.size = new Vector3(diameter, radio, 1.0f);            
			}
			
			UISprite sprite = maskTransform.GetComponent<UISprite>();		
			if(sprite != null)
			{
				sprite.SetDimensions(Mathf.FloorToInt(diameter),Mathf.FloorToInt(radio));	
			}
		}
		#endregion
		
		#region
		maskTransform = instance.gameObject.transform.FindChild("RightCollider");
		if ( maskTransform != null )
		{
			// Same example: the right strip is 540 wide at x 370. A hole that touches the right
			// edge of the screen gives this strip a width of zero.
			float diameter = scrWidth/2f-(center.x+width/2f);
			float radio = height;
			
			maskTransform.localPosition = new Vector3(scrWidth/2f-diameter/2f,center.y,0f);
			
			BoxCollider component = maskTransform.GetComponent<BoxCollider>();
			if(component != null)
			{
				component.center = Vector3.zero;
				component.size = new Vector3(diameter, radio, 1.0f);            
			}
			
			UISprite sprite = maskTransform.GetComponent<UISprite>();		
			if(sprite != null)
			{
				sprite.SetDimensions(Mathf.FloorToInt(diameter),Mathf.FloorToInt(radio));	
			}
		}
		#endregion
	}
	
	public void DestroyMask()
	{
		// Destroys the instance's object at once. Unity's null comparison then treats instance as
		// null, so the next Instance access rebuilds the mask.
		DestroyImmediate(instance.gameObject);	
	}
}
