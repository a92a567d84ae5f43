using UnityEngine;

/// <summary>
/// A full-screen layer that takes every touch below the UI placed above it. One mask at a time:
/// showing it again only moves it to the new depth.
/// </summary>
public class MaskLayer : MonoBehaviour
{
    private static GameObject _mask;

    /// <param name="isHomeLayer">true for the mask over the home screen's bottom bar.</param>
    public static void showWithDepth(GameObject parent, int depth, bool isHomeLayer)
    {
        if (_mask == null)
        {
            _mask = new GameObject();
            _mask.transform.parent = parent.transform;
            _mask.transform.localPosition = Vector3.zero;
            _mask.transform.localScale = Vector3.one;
            _mask.AddComponent<UIPanel>();
            _mask.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1f);
            _mask.AddComponent<MaskLayer>();
        }
        _mask.name = isHomeLayer ? "HomeMaskLayer" : "MaskLayer";
        _mask.GetComponent<UIPanel>().depth = depth;
    }

    public static void remove()
    {
        if (_mask != null)
        {
            Destroy(_mask);
            _mask = null;
        }
    }
}
