// Stand-in for NGUI's UICamera: delivers touches to UI objects. Click(go) is what a tap on go does: OnPress(true),
// OnPress(false) and OnClick sent to the object's scripts (UIEventListener, UIButton, UIToggle, the game's own),
// then a FingerGestures tap at the object's world point (a battle object's world point is its screen point).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The world point of the last touch.</summary>
    public static Vector3 lastWorldPosition = Vector3.zero;

    /// <summary>
    /// Taps go, as the host's click command and tests do. An inactive object, one whose collider is off or one
    /// whose UIButton is disabled is not hit, so it receives nothing.
    /// </summary>
    public static void Click(GameObject go)
    {
        if (!CanBeHit(go)) return;
        lastWorldPosition = go.transform.position;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        if (!CanBeHit(go)) return;
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (!CanBeHit(go)) return;
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        FingerGestures.Tap(lastWorldPosition);
    }

    private static bool CanBeHit(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        UIButton button = go.GetComponent<UIButton>();
        return button == null || button.isEnabled;
    }
}
