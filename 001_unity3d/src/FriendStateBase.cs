/*
 * Base for friend panel states, holding the PanelFriend passed to the constructor for subclasses
 * to use.
 */
using UnityEngine;

public class FriendStateBase {
    protected PanelFriend panelFriend_;

	protected FriendStateBase (PanelFriend panel)
	{
        panelFriend_    = panel;
	}
}
