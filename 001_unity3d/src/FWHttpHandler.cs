/*
 * Sends HTTP requests to an endpoint chosen by request type and hands the JSON reply back as a
 * dictionary. Callers reach the single shared object through Instance and call SendHttpRequest.
 * That method picks the URL, form-encodes any POST body and starts an asynchronous response read.
 * A separate thread-pool wait aborts the request if the reply does not arrive within the timeout.
 * Replies are read and parsed on a background thread, and the callback is invoked there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.IO;

public class FWHttpHandler
{
    /// <summary>
    /// The argument is the parsed reply cast with "as", so it is null when the reply text is not a
    /// JSON object.
    /// </summary>
    public delegate void HttpRequestCallback(Dictionary<string, object> result);

    private static FWHttpHandler instance;
    public ManualResetEvent allDone = new ManualResetEvent(false);

    private FWHttpHandler()
    {

    }

    private static System.Object _lockObj = new System.Object();
    /// <summary>
    /// The object is created lazily on first access, and the creation happens inside the lock.
    /// </summary>
    public static FWHttpHandler Instance
    {
        get
        {
            if (instance == null)
            {
                lock (_lockObj)
                {
                    instance = new FWHttpHandler();
                }

            }
            return instance;
        }
    }

    /// <summary>
    /// The timeout is in milliseconds and is passed straight to RegisterWaitForSingleObject. A
    /// request type with no case leaves URL and cmd empty, and then nothing is sent and the
    /// callback never runs.
    /// </summary>
    public void SendHttpRequest(FWHTTPRequestType requestType, HttpRequestCallback callback, FWHTTPRequestMethod requestMethod = FWHTTPRequestMethod.Get, Dictionary<string,object> formData = null, string taskId = "", Dictionary<string,object> header = null, int timeout = 12000)
    {
        string URL = string.Empty;
        string cmd = string.Empty;

        switch (requestType)
        {
            case FWHTTPRequestType.PVEStatistics:
                {
                    URL = "https://domain/v2/interactive";
                    cmd = "post_point_info";
                }
                break;
            case FWHTTPRequestType.AppUpgrade:
                {
                    URL = "https://fw-api.example/version_file.dat";
                    cmd = "appupgrade";
                }
                break;
        }

        // cmd is used only in this check, so both strings must be set by the switch for a request
        // to go out.
        if (!string.IsNullOrEmpty(URL) && !string.IsNullOrEmpty(cmd))
        {

            HttpWebRequest webRequest = WebRequest.Create(URL) as HttpWebRequest;
            // Only POST sets the method explicitly; any other value keeps HttpWebRequest's default
            // of GET. A body is written only when formData has at least one key.
            if (requestMethod == FWHTTPRequestMethod.Post)
            {
                webRequest.Method = "POST";
                if (formData != null && formData.Keys.Count > 0)
                {
                    MemoryStream writer = new MemoryStream();
                    byte[] andBytes = Encoding.ASCII.GetBytes("&");

                    foreach (var kv in formData)
                    {

                        // Entries with a null value are skipped entirely, so even their key is
                        // left out of the body.
                        if (kv.Value != null)
                        {
                            // An "&" goes before every field except the first one written. For
                            // example, {a:1, b:null, c:"x y"} yields "a=1&c=x%20y".
                            if (writer.Length > 0)
                            {
                                writer.Write(andBytes, 0, andBytes.Length);
                            }
                            // Byte-array values are decoded as UTF-8 text before escaping, so they
                            // are sent as text rather than raw bytes.
                            string value = kv.Value is byte[] ? Encoding.UTF8.GetString((byte[])kv.Value) : kv.Value.ToString();
                            byte[] fieldBytes = Encoding.ASCII.GetBytes(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(value));
                            writer.Write(fieldBytes, 0, fieldBytes.Length);
                        }
                    }
                    byte[] body = writer.ToArray();
                    webRequest.ContentType = "application/x-www-form-urlencoded";
                    // The length is set before the request stream is opened and matches the bytes
                    // written into it.
                    webRequest.ContentLength = body.Length;
                    using (Stream requestStream = webRequest.GetRequestStream())
                    {
                        requestStream.Write(body, 0, body.Length);
                    }
                }
            }

            RequestState myRequestState = new RequestState();
            myRequestState.request = webRequest;

            Debug.Log("11111111111111111");
            // This callback runs on a background thread once the response headers arrive. It reads
            // the whole body as text and passes the parsed result to the caller's callback.
            IAsyncResult result = webRequest.BeginGetResponse(new AsyncCallback((IAsyncResult asyncResult) => {
                Debug.Log("22222222222222");
                HttpWebResponse httpWebResponse = webRequest.EndGetResponse(asyncResult) as HttpWebResponse;
                Debug.Log(httpWebResponse == null);
                Stream streamResponse = httpWebResponse.GetResponseStream();
                Debug.Log("33333333333333333");
                if (streamResponse == null)
                {
                    Debug.Log("4444444444444");
                    Debug.LogError("Response is null!");
                }
                else
                {
                    Debug.Log("55555555555555555");
                    StreamReader streamReader = new StreamReader(streamResponse);
                    string text = streamReader.ReadToEnd();
                    Debug.Log("Request OK! " + text);
                    if (callback != null)
                    {
                        // The user callback runs before the reader and stream are closed.
                        callback(MiniJSON.Json.Deserialize(text) as Dictionary<string, object>);
                    }
                    streamReader.Close();
                    streamResponse.Close();
                }
                Debug.Log("666666666666666");
            }), myRequestState);

            Debug.Log("77777777777777777");
            // This waits on the begin call's handle for up to timeout milliseconds and fires once.
            // On a timeout it aborts the request, which ends the pending response with an error.
            ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, new WaitOrTimerCallback((object state, bool timedOut) =>
                {
                    Debug.Log("888888888888888888" + timedOut);
                    if (timedOut)
                    {
                        Debug.Log("999999999999999");
                        if (webRequest != null)
                        {
                            Debug.Log("000000000000000000");
                            webRequest.Abort();
                        }
                    }
                }), webRequest, timeout, true);
        }
    }


    void Start()
    {
        Test();
    }

    /// <summary>
    /// Test starts a response read for a fixed address. Its callback only reads the request state
    /// back and does not use the response.
    /// </summary>
    void Test()
    {
        HttpWebRequest webRequest = WebRequest.Create("http://10.2.124.23/auth/login") as HttpWebRequest;
        RequestState myRequestState = new RequestState();
        myRequestState.request = webRequest;
        IAsyncResult iAsyncResult = webRequest.BeginGetResponse(new AsyncCallback((IAsyncResult asyncResult) => {
            RequestState rs = (RequestState)asyncResult.AsyncState;
            HttpWebRequest request = myRequestState.request;
            Stream stream = rs.streamResponse;
        }), myRequestState);

    }

}
