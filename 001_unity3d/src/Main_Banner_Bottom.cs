/*
 * Runs the bottom tab bar that switches between the Main, PVP and PVE panels. Start finds the
 * three buttons by child name and routes their clicks to one handler. The handler records the
 * chosen panel, disables and presses its button, releases the others and broadcasts
 * SwitchMainPanel with the panel type.
 */
using System;
using UnityEngine;


public class Main_Banner_Bottom : UIPageBase
{
    private GameObject _mainBtn;
    private GameObject _PVPBtn;
    private GameObject _PVEBtn;

    private MainPannelType _pannelType = MainPannelType.Main;

	// Use this for initialization
	private void Start ()
	{
	    // FindChild needs the exact child name, so a renamed child makes Start throw before any
	    // click is wired.
	    _mainBtn = gameObject.transform.FindChild("Control - Main").gameObject;
        _PVPBtn = gameObject.transform.FindChild("Control - PVP").gameObject;
        _PVEBtn = gameObject.transform.FindChild("Control - PVE").gameObject;

        UIButton button = _mainBtn.GetComponent<UIButton>();
        // Main starts pressed and disabled to match the initial Main panel.
        button.SetState(UIButtonColor.State.Pressed, false);
        button.isEnabled = false;
        EventDelegate.Add(button.onClick, () =>
        {
            HandleEvent(_mainBtn);
        });
        button = _PVPBtn.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, () =>
        {
            HandleEvent(_PVPBtn);
        });
        button = _PVEBtn.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, () =>
        {
            HandleEvent(_PVEBtn);
        });
	}

    private void HandleEvent(GameObject button)
    {
        // The chosen panel comes from the button's name, so these strings must match the ones
        // Start uses. An unknown name keeps the previous panel.
        if (button.name.Equals("Control - Main"))
        {
            _pannelType = MainPannelType.Main;
        }
		if (button.name.Equals("Control - PVP"))
        {
            _pannelType = MainPannelType.PVP;
        }
        else if (button.name.Equals("Control - PVE"))
        {
            _pannelType = MainPannelType.PVE;
        }
        // Disabling the active panel's button stops it from being clicked again, and the other
        // buttons are re-enabled and reset to Normal.
        _mainBtn.GetComponent<UIButton>().isEnabled = !(_pannelType == MainPannelType.Main);
        if (_mainBtn != button)
        {
            _mainBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);
        }
        _PVEBtn.GetComponent<UIButton>().isEnabled = !(_pannelType == MainPannelType.PVE);
        if (_PVEBtn != button)
        {
            _PVEBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);
        }
        _PVPBtn.GetComponent<UIButton>().isEnabled = !(_pannelType == MainPannelType.PVP);
        if (_PVPBtn != button)
        {
            _PVPBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);
        }

        // Listeners must use this same event key and a MainPannelType argument.
        Messenger.Broadcast<MainPannelType>("SwitchMainPanel", _pannelType);

        // The pressed state is set last, after the resets above, so the clicked button ends up
        // pressed.
        button.GetComponent<UIButton>().SetState(UIButtonColor.State.Pressed, false);
    }

}
