/*
 * Each frame, checks for the release of the Escape key and broadcasts G2U_KeyEscapeUp through
 * Messenger.
 */
using UnityEngine;

public class FWKeyEventsListener : MonoBehaviour
{
    void Update()
    {
        DealWithKeyPress();
    }

    private void DealWithKeyPress()
    {
        //按ESC时返回城堡画面
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Messenger.Broadcast(FWEventType.G2U_KeyEscapeUp);
        }
    }
}
