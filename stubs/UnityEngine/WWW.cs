// Stand-in for UnityEngine.WWW: an HTTP GET (no post data) or POST over HttpClient, finishing in the background.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private string failure;
        private byte[] body = new byte[0];
        private Dictionary<string, string> headersReceived = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }

        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers)) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            }
            catch (Exception e) when (e is UriFormatException || e is ArgumentException || e is InvalidOperationException)
            {
                failure = "<url> malformed";
                done = true;
                return;
            }
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (request.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                    if (request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }
            _ = Task.Run(() => Send(request));
        }

        private static Dictionary<string, string> ToDictionary(Hashtable headers)
        {
            if (headers == null) return null;
            var result = new Dictionary<string, string>();
            foreach (DictionaryEntry entry in headers) result[entry.Key.ToString()] = entry.Value?.ToString();
            return result;
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (request)
                using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                {
                    byte[] data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    // Unity gives the header names in capitals, with the status line under "STATUS".
                    var received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (var h in response.Headers) received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    headersReceived = received;
                    body = data;
                    if ((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested)
            {
                failure = "Request aborted";
            }
            catch (HttpRequestException e)
            {
                failure = Describe(e);
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        private static string Describe(HttpRequestException e)
        {
            for (Exception inner = e; inner != null; inner = inner.InnerException)
            {
                if (inner is SocketException s)
                {
                    if (s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.TryAgain || s.SocketErrorCode == SocketError.NoData)
                        return "Couldn't resolve host";
                    return "Couldn't connect to host";
                }
            }
            return e.Message;
        }

        public string url { get; }

        public bool isDone => done;

        /// <summary>Null while the request runs and after it succeeds.</summary>
        public string error => done ? failure : null;

        public byte[] bytes => done ? body : new byte[0];

        public string text
        {
            get
            {
                byte[] data = bytes;
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public Dictionary<string, string> responseHeaders => done ? headersReceived : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void Dispose() => cancel.Cancel();
    }
}
