/*
 * Displays the log lines collected by OutPutLog in an NGUI label. It wires the close and clear
 * buttons back to the OutPutLog instance stored in sender.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OutPutLogUIPanel : MonoBehaviour
{
    

    #region [Component]
    public UILabel logLabel;
    public GameObject closeBtn;
	public GameObject clearBtn;
	public UIScrollView scorView;
    #endregion

    public OutPutLog sender;

    #region [Function]
	public void ShowLog(List<string> log)
    {
        if (logLabel != null && log != null)
        {
            // Joins all lines and keeps only the last 50000 characters, so with 60000 characters
            // it keeps them from index 10000 on and the newest output survives.
            var strAll = log.Aggregate(string.Empty, (current, o) => current + o);
            if (strAll.Length > 50000)
            {
                strAll = strAll.Substring(strAll.Length - 50000);
            }
            logLabel.text = strAll;
        }
    }

	void OnEnable()
	{
		if (scorView != null)
		{
			scorView.ResetPosition();
		}
	}

    void Start()
    {
        // sender is read when a button is clicked, not when the handler is attached, so it only
        // has to be set before the first click.
        UIEventListener.Get(closeBtn).onClick += delegate
        {
            if (sender != null)
            {
                sender.CloseLogWindow();
            }
        };

		UIEventListener.Get(clearBtn).onClick += delegate
		{
			if (sender != null)
			{
				sender.Clear();
                logLabel.text = string.Empty;
			}
		};
    }

    void Update()
    {
        
    }
    #endregion
}
