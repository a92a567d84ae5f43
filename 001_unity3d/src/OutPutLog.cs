/*
 * Captures Unity log output when StaticConfigure.TestCrash is set. Errors and exceptions become
 * timestamped entries that go both to a file under persistentDataPath and to an on-screen list.
 * HandleLog, registered in Start, feeds LogFile, which queues text that Update appends to the file
 * each frame. It also feeds LogScreen, which adds lines to mLines and refreshes the panel while it
 * is showing. OnGUI draws a small log button that loads the panel prefab on the first press and
 * toggles it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/*
  * 重载unity中Debug的日志输出 表现层输出动态panel显示log，并且持久化log到到本地
  * */
public class OutPutLog : MonoBehaviour
{
	private string outpath;             //存储文件的路径

    private static GameObject logUIPanel;		//日志panel

	private static List<string> mLines = new List<string>(); //log输出列表
	private static List<string> mWriteTxt = new List<string>(); //log log持久化内容列表

	/// <summary>
	/// Static gate also read by NetWorkTool. It is assigned in OnEnable, which runs before this
	/// component's Start.
	/// </summary>
	public static bool canLog = false;

    void OnEnable()
	{
		canLog = StaticConfigure.TestCrash;
	}

	void Start()
	{
		if (!canLog) return;
		outpath = Application.persistentDataPath + "/outLog.txt";
		// Deletes the previous session's file, so each run starts a fresh log.
		if (File.Exists(outpath))
		{
			File.Delete(outpath);
		}
		//注册log回调
		Application.RegisterLogCallback(HandleLog);
	}

	void Update()
	{
		if (mWriteTxt.Count > 0 && canLog)
		{
			// Iterates a copy, so removing written entries from mWriteTxt does not disturb the
			// loop.
			string[] temp = mWriteTxt.ToArray();//异步写文件导致object被释放 消息丢失？
			foreach (string log in temp)
			{
				// Opens the file in append mode once for each entry.
				using (StreamWriter sw = new StreamWriter(outpath, true, Encoding.UTF8))
				{
					sw.WriteLine(log);
				}
				mWriteTxt.Remove(log);
			}
		}
	}

	/// <summary>
	/// 重载log回调函数
	/// </summary>
	/// <param name="logString"></param>
	/// <param name="stackTrace"></param>
	/// <param name="type"></param>
	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		if (!canLog) return;
        
        logString = ProcessLogString(logString);
        stackTrace = ProcessLogString(stackTrace);

		// Only Error and Exception entries are kept; other log types are dropped after formatting.
		if (type == LogType.Exception || type == LogType.Error)
		{
			// The joined text is wrapped again, so the entry carries the timestamp lines added
			// above plus one more.
			string str = ProcessLogString(logString + "\n" + stackTrace);
			LogFile(str);
			// Wraps the text in color tags that the panel's UILabel renders.
			LogScreen("[FF2D2D]" + str + "[-]");
		}
	}

	/// <summary>
	/// Adds the time.
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="logstring">String.</param>
	static string ProcessLogString(string logstring)
	{
		// For example, "boom" becomes a newline, the current time, a newline, "boom" and a final
		// newline.
		return "\n" +DateTime.Now + "\n"+logstring + "\n";
	}




	/// <summary>
	/// 输出log到本地存储文件
	/// </summary>
	/// <param name="log"></param>
	public static void LogFile(string log)
	{
		if (canLog == false) return;
        
		mWriteTxt.Add(log);
	}

	/// <summary>
	/// 输出log到屏幕
	/// </summary>
	/// <param name="objs"></param>
	public static void LogScreen(params object[] objs)
	{
        if (canLog == false || objs == null) return;
        
	    foreach (object o in objs)
	    {
	        // Each argument becomes its own timestamped line; a null element would throw at
	        // ToString.
	        mLines.Add(ProcessLogString(o.ToString()));

	    }

        // The panel refreshes only while it is active. Otherwise lines accumulate and are shown
        // when OnGUI reopens it.
        if (logUIPanel != null && logUIPanel.activeInHierarchy)
        {
			OutPutLogUIPanel logPanel = logUIPanel.GetComponent<OutPutLogUIPanel>();
			logPanel.ShowLog(mLines);
		}
	}

	/// <summary>
	/// 清屏
	/// </summary>
	public void Clear()
	{
		if (canLog == false) return;
        
		// Clears only the on-screen list; queued file entries and the written file are kept.
		mLines.Clear();
	}

	/// <summary>
	/// 关闭log窗口
	/// </summary>
	public void CloseLogWindow()
	{
		if (logUIPanel != null && canLog)
		{
			logUIPanel.SetActive(false);
		}
	}

	void OnGUI()
	{
        //只有在log开启时才会出现log button
        if (canLog == false)
		{
            return;
		}


        // A square button in the bottom-left corner with a side of Screen.height/20, for example
        // 54 px on a screen 1080 tall.
        if (GUI.Button(new Rect(0, Screen.height - Screen.height / 20, Screen.height / 20, Screen.height / 20), "log"))
		{
			if (logUIPanel == null)
			{
                // First press loads the panel, parents it under the object named "UI Root", and
                // hands it this component so its buttons can call back.
                logUIPanel = Instantiate(Resources.Load("UI/Tool/OutLogpanel")) as GameObject;
				if (logUIPanel != null)
				{
					logUIPanel.transform.parent = GameObject.Find("UI Root").transform;
					logUIPanel.transform.localPosition = Vector3.zero;
					logUIPanel.transform.localScale = Vector3.one;
					OutPutLogUIPanel logPanel = logUIPanel.GetComponent<OutPutLogUIPanel>();
					logPanel.sender = this;
					logPanel.ShowLog(mLines);
				}
			}
			else
			{
				// Later presses toggle visibility and refresh the text when the panel is shown.
				logUIPanel.SetActive(!logUIPanel.activeInHierarchy);
				if (logUIPanel.activeInHierarchy)
				{
					OutPutLogUIPanel logPanel = logUIPanel.GetComponent<OutPutLogUIPanel>();
					logPanel.ShowLog(mLines);
				}
			}
		}

	}
}
