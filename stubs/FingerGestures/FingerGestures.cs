// Stand-in for FingerGestures: the static finger events the game listens to; a tap comes from the host's click (UICamera.Click).
using UnityEngine;

public class FingerGestures
{
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);

    public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);

    public static event FingerDragMoveEventHandler OnFingerDragMove;

    public static event FingerTapEventHandler OnFingerTap;

    /// <summary>A single tap of the first finger at fingerPos.</summary>
    public static void Tap(Vector2 fingerPos)
    {
        if (OnFingerTap != null) OnFingerTap(0, fingerPos, 1);
    }
}
