using UnityEngine;

/// <summary>
/// The button on a tower that changes its type; the newbie guide waits for it to show.
/// </summary>
public class BuildingChangeBtn : MonoBehaviour
{
    public static bool IsBuildingChangeBtnVisible()
    {
        BuildingChangeBtn button = Object.FindObjectOfType<BuildingChangeBtn>();
        return button != null && button.gameObject.activeInHierarchy;
    }
}
