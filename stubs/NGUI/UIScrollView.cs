// Stand-in for NGUI's UIScrollView (and UIDragScrollView, which marks its draggable items): scrolling moves the content; ResetPosition scrolls back to the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    [System.NonSerialized] private bool hasStart;
    [System.NonSerialized] private Vector3 startPosition;

    /// <summary>Where the content sits unscrolled, in the parent's space; the view's centre stays there while the content moves.</summary>
    internal Vector3 StartPosition
    {
        get
        {
            if (!hasStart)
            {
                hasStart = true;
                startPosition = transform.localPosition;
            }
            return startPosition;
        }
    }

    private void Start() { Vector3 unused = StartPosition; }

    public void ResetPosition()
    {
        transform.localPosition = StartPosition;
    }

    public void MoveRelative(Vector3 relative)
    {
        Vector3 unused = StartPosition;
        transform.localPosition = transform.localPosition + relative;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
