// Stand-in for FingerGestures: the static finger events the game listens to (no touch input reaches them here).
using UnityEngine;

public class FingerGestures
{
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);

    public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);

    public static event FingerDragMoveEventHandler OnFingerDragMove;

    public static event FingerTapEventHandler OnFingerTap;
}
