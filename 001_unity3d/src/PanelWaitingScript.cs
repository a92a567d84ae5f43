using UnityEngine;

/// <summary>
/// The waiting layer shown while a request is out: it covers the screen and takes every touch
/// until it is removed. One at a time.
/// </summary>
public class PanelWaitingScript : MonoBehaviour
{
    private static GameObject _panelWaiting;

    public static void show(GameObject parent)
    {
        if (_panelWaiting != null)
        {
            return;
        }
        _panelWaiting = new GameObject("PanelWaiting");
        _panelWaiting.transform.parent = parent.transform;
        _panelWaiting.transform.localPosition = Vector3.zero;
        _panelWaiting.transform.localScale = Vector3.one;
        _panelWaiting.AddComponent<UIPanel>();
        _panelWaiting.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1f);
        _panelWaiting.AddComponent<PanelWaitingScript>();
    }

    public static void remove()
    {
        if (_panelWaiting != null)
        {
            Destroy(_panelWaiting);
            _panelWaiting = null;
        }
    }
}
