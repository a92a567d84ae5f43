using UnityEngine;

/// <summary>
/// The ladder level-up popup after a PVP match: shows the new ladder fragment count.
/// </summary>
public class GameResultLadder : MonoBehaviour
{
    public void Show(int newFragment, int oldFragment)
    {
        UILabel label = GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = newFragment.ToString();
        }
    }
}
