using UnityEngine;

/// <summary>
/// Fits the battle, laid out for a 960x640 screen, to the real screen, and holds the depth of the
/// battle's layers.
/// </summary>
public static class AdjustScreenHandler
{
    private const float DESIGN_WIDTH = 960f;
    private const float DESIGN_HEIGHT = 640f;

    // Depth of the towers, and of the guide's arrows drawn in front of them.
    public static float INDEX_Z_TOWER = 0f;
    public static float INDEX_Z_ARROW = -10f;

    public static float ScreenScale
    {
        get { return Mathf.Min(Screen.width / DESIGN_WIDTH, Screen.height / DESIGN_HEIGHT); }
    }

    /// <summary>
    /// A map position, given for the design screen, on the real screen; the depth stays.
    /// </summary>
    public static Vector3 RelativePosToRealPos(Vector3 relativePos)
    {
        return new Vector3(relativePos.x * ScreenScale, relativePos.y * ScreenScale, relativePos.z);
    }
}
