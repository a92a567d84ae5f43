/*
 * Forwards a view-close notification to the OnGeniusViewClose delegate, if one is set.
 */
using System;

public class GeniusCloseObverser : IViewClose
	{
		public Action OnGeniusViewClose;

		public void onViewClose()
		{
			if (OnGeniusViewClose != null)
			{
				OnGeniusViewClose();
			}
		}
	}
