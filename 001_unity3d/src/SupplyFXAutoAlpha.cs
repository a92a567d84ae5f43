/*
 * Makes a sprite pulse its alpha, then stops the pulse after a fixed time.
 */
using UnityEngine;

public class SupplyFXAutoAlpha : MonoBehaviour {

    tk2dSprite fx = null;
    void Start()
    {
        fx = gameObject.GetComponent<tk2dSprite>();
        if (fx != null)
        {
            // The alpha ping-pongs between 1 and 0.2, taking 0.7 seconds for each leg.
            iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", .2f, "time", 0.7f, "looptype", iTween.LoopType.pingPong, "onupdate", "ChangeAlpha"));

            // 2.1 seconds is three legs (down, up, down), so the pulse stops near 0.2 alpha.
            Destroy(gameObject.GetComponent<iTween>(), 2.1f);
        }
    }

    void ChangeAlpha(float value)
    {
        if (fx != null)
        {
            // RGB is forced to white, which replaces any tint the sprite had.
            Color cl = new Color(1, 1, 1, value);
            fx.color = cl;
        }
    }

    void Update()
    {
    }
}
