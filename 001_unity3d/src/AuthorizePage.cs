/*
 * Shows a page with two buttons. Enabling the page routes both buttons' clicks to one handler. The
 * handler tells them apart by object name and broadcasts through Messenger either a QQ authorize
 * request or a switch of the home panel to the battle-entrance state.
 */
using System;
using UnityEngine;

public class AuthorizePage : UIPageBase
{
    public GameObject _authorizeButton;
    public GameObject _loginBtn;
    void Start()
    {
    
    }

    void Update()
    {
    
    }

    //调整触发区域
    void AdjustButtonTouchRect()
    {
        UITools.AdjustButtonTouchRect(_authorizeButton);
    }

    void HandleEvent(GameObject button)
    {
        Debug.Log("[AuthorizePage] click send msg");
        // Dispatch compares the scene objects' names, so renaming either button in the hierarchy
        // quietly turns off its branch.
        if (button.name.Equals("AuthorizeButton"))
        {
            Messenger.Broadcast(FWEventType.U2G_MSDK_RequestAuthorize, FWUIBindType.QQ);
        }
        else if (button.name.Equals("LoginButton"))
        {
            Messenger.Broadcast<HomePanelState>(
                FWEventType.G2U_StartingPage_Main,
                HomePanelState.STATE_BATTLE_ENTRANCE
            );
        }
    }

    public override void DestroySelf()
    {
        if (_authorizeButton != null)
        {
            Destroy(_authorizeButton);
            _authorizeButton = null;
        }

        Destroy(gameObject);
    }


    void OnEnable()
    {
        UIEventListener.Get(_authorizeButton).onClick = HandleEvent;
        UIEventListener.Get(_loginBtn).onClick = HandleEvent;
        AdjustButtonTouchRect();
    }

    void OnDisable()
    {

    }
}
