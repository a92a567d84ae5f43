/*
 * Wires the five buttons of the PVP menu, found by child name in Start, to one handler that tells
 * them apart by name. The 1V1 and 2V2 buttons broadcast events that open the single and double
 * matching panels.
 */
using System;
using UnityEngine;


public class Main_PVP : UIPageBase
{
    private GameObject _1v1Btn;
    private GameObject _1vnBtn;
    private GameObject _2v2Btn;
    private GameObject _topBtn;
    private GameObject _marketBtn;

	// Use this for initialization
	private void Start ()
	{
	    // Each FindChild needs the exact child name, so a missing child throws here and leaves the
	    // later buttons unwired.
	    _1v1Btn = gameObject.transform.FindChild("Control - 1V1").gameObject;
        _1vnBtn = gameObject.transform.FindChild("Control - 1VN").gameObject;
        _2v2Btn = gameObject.transform.FindChild("Control - 2V2").gameObject;
        _topBtn = gameObject.transform.FindChild("Control - Top").gameObject;
        _marketBtn = gameObject.transform.FindChild("Control - Market").gameObject;

        UIButton button = _1v1Btn.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, () =>
        {
            HandleEvent(_1v1Btn);
        });
        button = _1vnBtn.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, () =>
        {
            HandleEvent(_1vnBtn);
        });
        button = _2v2Btn.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, () =>
        {
            HandleEvent(_2v2Btn);
        });
        button = _topBtn.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, () =>
        {
            HandleEvent(_topBtn);
        });
        button = _marketBtn.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, () =>
        {
            HandleEvent(_marketBtn);
        });
	}

    private void HandleEvent(GameObject button)
    {
        // Logs every click before dispatching on the button name.
        Logs.AddLog(this, "HandleEvent");
        // These names must match those used in Start. The broadcasts carry no data, so the
        // listening panel decides what to open.
        if (button.name.Equals("Control - 1V1"))
        {
            Messenger.Broadcast(FWEventType.U2U_Open_Single_Matching_Panel);
        }
		if (button.name.Equals("Control - 1VN"))
        {
        }
        else if (button.name.Equals("Control - 2V2"))
        {
            Messenger.Broadcast(FWEventType.U2U_Open_Double_Matching_Panel);
        }
        if (button.name.Equals("Control - Top"))
        {
        }
        else if (button.name.Equals("Control - Market"))
        {
            
        }
    }
}
