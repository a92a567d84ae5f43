/*
 * In Awake, records the screen's width and height beside fixed 960 by 640 reference and camera
 * sizes, then calls setBackgroudSize.
 */
using UnityEngine;

public class UIBackgroundAdjustor : MonoBehaviour {

    private float device_width = 0;
    private float device_height = 0;

    private float standard_width = 960;
    private float standard_height = 640;

    private float camera_width = 960;
    private float camera_height = 640;

    private UISprite m_backSprite;

    void Awake()
    {
        device_width = Screen.width;
        device_height = Screen.height;
        setBackgroudSize();
    }
    
    void setBackgroudSize()
    {
    }
}
