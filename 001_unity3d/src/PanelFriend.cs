using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friend page: one FriendListCell row per friend of the last get_friends answer, highest
/// score first. Its close button broadcasts U2U_RemoveFriendPanel, which the home screen closes on.
/// </summary>
public class PanelFriend : MonoBehaviour
{
    public GameObject buttonClose;
    public UIGrid grid;

    void Start()
    {
        UIEventListener.Get(buttonClose).onClick = onButtonCloseClicked;

        List<FWUIUserData> friends = new List<FWUIUserData>(FWUserManager.GetInstance().ListFriends);
        friends.Sort((a, b) => b.score.CompareTo(a.score));
        for (int i = 0; i < friends.Count; i++)
        {
            GameObject cell = NGUITools.AddChild(grid.gameObject, Resources.Load("UI/Friend/FriendListCell") as GameObject);
            cell.GetComponent<FriendListCell>().initCell(friends[i], i + 1);
        }
        grid.Reposition();
    }

    void onButtonCloseClicked(GameObject obj)
    {
        Messenger.Broadcast(FWEventType.U2U_RemoveFriendPanel);
    }
}
