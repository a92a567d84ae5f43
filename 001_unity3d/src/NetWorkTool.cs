/*
 * Shows a debug readout of ping time and network reachability, and runs only when OutPutLog.canLog
 * is already true at Start. Two repeating timers drive it. One compares
 * Application.internetReachability with the stored value, logs and raises OnNetWorkTypeChange on a
 * change, then broadcasts the current value. The other starts a coroutine that times a ping to the
 * server gate host and broadcasts the elapsed seconds. The listeners added in OnEnable receive
 * both broadcasts and update the fields that OnGUI draws.
 */
using System.Collections;
using UnityEngine;

public class NetWorkTool : MonoBehaviour
{
  public delegate void OnNetWorkTypeChangeHandle(object sender, NetworkReachability preNetWorkType, NetworkReachability currentNetWorkType);
	public event OnNetWorkTypeChangeHandle OnNetWorkTypeChange;

	private NetworkReachability currentNetworkReachability;   //当前网络状况  

	private float currentPing;

	/// <summary>
	/// Display text set only by OnRespondNetWorkType; it stays null until the first broadcast
	/// arrives, so the label then shows only the ping.
	/// </summary>
	private string currentNetWorkType;

	// Use this for initialization
	void Start ()
	{
	    if (OutPutLog.canLog)
		{
			// Seeds the stored value so the first timer tick does not report a change.
			currentNetworkReachability = Application.internetReachability;
			// InvokeRepeating calls the method by its string name, first after 1 second and then
			// every second, so renaming either method stops its timer without any error.
			InvokeRepeating("GetCurrentNetWorkType", 1, 1);
			InvokeRepeating("Ping",1,1);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	    
	}

	void OnGUI()
	{
	    if (OutPutLog.canLog)
	    {
	        // Screen sizes are ints, so this is integer division: on a 1920x1080 screen the label
	        // sits at x 640 and is 480 wide and 135 tall.
	        GUI.Label(new Rect(Screen.width/3, 0, Screen.width/4, Screen.height/8),
	            string.Format("ping:{0}ms {1}", currentPing, currentNetWorkType));
	    }
	}

	void OnEnable()
	{
		// These listeners are removed again in OnDisable, so a disabled component stops receiving
		// broadcasts.
		Messenger.AddListener<float>(FWEventType.G2U_RespondPingTime, OnRespondPing);
		Messenger.AddListener<NetworkReachability>(FWEventType.G2U_RespondCurrentNetWorkType, OnRespondNetWorkType);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<float>(FWEventType.G2U_RespondPingTime, OnRespondPing);
		Messenger.RemoveListener<NetworkReachability>(FWEventType.G2U_RespondCurrentNetWorkType, OnRespondNetWorkType);
	}

	private void OnRespondPing(float ping)
	{
		// The ping arrives in seconds, so 0.0423 becomes 42.3 ms. It is turned into fixed-point
		// text with the "F" format and parsed back through PVETools.TryParseFloat.
		this.currentPing = PVETools.TryParseFloat((ping*1000).ToString("F"));
	}

	private void OnRespondNetWorkType(NetworkReachability type)
	{
		switch (type)
		{
			case NetworkReachability.NotReachable:
				this.currentNetWorkType = "无网络";
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				this.currentNetWorkType = "移动蜂窝网络";
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				this.currentNetWorkType = "无线wifi";
				break;
		}
	}

	/// <summary>
	/// Gets the current net work type. and notice.
	/// </summary>
	public void GetCurrentNetWorkType()
	{
        // Compares the boxed enum values. The event fires before the stored value is updated, so
        // handlers receive the old and the new reachability.
        if (!object.Equals(Application.internetReachability, currentNetworkReachability))
        {
            OutPutLog.LogScreen(string.Format("[FF2D2D]change network type from {0} to {1}![-]", currentNetworkReachability,
                Application.internetReachability));

            if (OnNetWorkTypeChange != null)
			{
                OnNetWorkTypeChange(this, currentNetworkReachability, Application.internetReachability);
			}

            currentNetworkReachability = Application.internetReachability;
        }
		// Broadcasts on every tick, whether or not the value changed, which keeps the on-screen
		// type text refreshed through OnRespondNetWorkType.
		Messenger.Broadcast<NetworkReachability>(FWEventType.G2U_RespondCurrentNetWorkType, currentNetworkReachability);
	}

	/// <summary>
	/// Pings the server gate host.
	/// </summary>
	public void Ping()
	{
		// Each call starts a new coroutine, so a ping that takes longer than a second runs
		// alongside the next one.
		StartCoroutine(PingConnection(DynamicConfigure.Instance.GetServerGateHost()));
	}

	/// <summary>
	/// Pings the connection.
	/// </summary>
	/// <returns>The connection.</returns>
	/// <param name="ip">Ip.</param>
	private IEnumerator PingConnection(string ip)
	{
		// Is the a connection?
		bool thereIsConnection = false;
		// Time taken so far
		float timeTaken = 0;
		// Maximum timeout
		float maxTime = 15;
		// Create ping
		Ping testPing = new Ping(ip);
		// Timeout flag
		timeTaken = 0;
		
		// Waiting for success or timeout
		while (!testPing.isDone)
		{
			// Elapsed time is summed from frame deltas and not read from the Ping object, so the
			// result is only as fine as the frame time.
			timeTaken += Time.deltaTime;
			if (timeTaken > maxTime)
			{
				// On timeout timeTaken is just above 15, and that value is what gets broadcast.
				break;
			}
			yield return null;
		}
		
		// Result
		if (timeTaken <= maxTime)
		{
			thereIsConnection = true;
		}
		// Sent whether or not the ping finished. Receivers get seconds, which OnRespondPing
		// converts to milliseconds.
		Messenger.Broadcast<float>(FWEventType.G2U_RespondPingTime, timeTaken);
	}
}
