/*
 * Bundles the pieces of one HTTP request: its task id, the HttpWebRequest and HttpWebResponse, the
 * response stream and the callback to report to.
 */
using UnityEngine;
using System.Net;
using System.IO;

public class RequestState
{

    public string taskId;                                                            //taskId
    public HttpWebRequest request;                                                  // Request对象
    public HttpWebResponse response;                                            // Response对象
    public Stream streamResponse;                                                // Response数据流，用于读取数据
    public FWHttpHandler.HttpRequestCallback callbackDelegate;    // 回调函数

    /// <summary>
    /// Starts with an empty task id and every reference null.
    /// </summary>
    public RequestState()
    {
        taskId = string.Empty;
        request = null;
        response = null;
        streamResponse = null;
        callbackDelegate = null;
    }
}
