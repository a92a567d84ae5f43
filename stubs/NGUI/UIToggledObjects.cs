// Stand-in for NGUI's UIToggledObjects: shows the activate objects (and hides the deactivate ones) while the toggle on its object is on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    private void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (!enabled || toggle == null) return;
        bool on = toggle.value;
        foreach (GameObject go in activate) NGUITools.SetActive(go, on);
        foreach (GameObject go in deactivate) NGUITools.SetActive(go, !on);
    }
}
