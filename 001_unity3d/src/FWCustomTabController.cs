using System;
using UnityEngine;

/// <summary>
/// A tab button: a click on a tab that is not selected reports the tab through the select
/// delegate; the page then marks the tabs with tabSelect and tabUnselect.
/// </summary>
public class FWCustomTabController : MonoBehaviour
{
    private bool _selected;

    private Action<GameObject> _tabSelectDelegate;

    public void setTabSelectDelegate(Action<GameObject> tabSelectDelegate)
    {
        _tabSelectDelegate = tabSelectDelegate;
    }

    public bool selected()
    {
        return _selected;
    }

    public void tabSelect()
    {
        _selected = true;
    }

    public void tabUnselect()
    {
        _selected = false;
    }

    void OnClick()
    {
        if (!_selected && _tabSelectDelegate != null)
        {
            _tabSelectDelegate(gameObject);
        }
    }
}
