using UnityEngine;

public class UpgradeTool
{
    /// <summary>
    /// Shows the upgrade view.
    /// </summary>
    /// <param name="force">If set to <c>true</c> force.</param>
    /// <param name="url">URL.</param>
    public static void ShowUpgradeView(bool force, string url)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
    }
}
