// Stand-in game server (HTTP): answers the form fields "action" + "json_data" that FWHttpController posts, with JSON replies; as the config host, serves the Lua config files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using MiniJSON;

namespace GameServer
{
    /// <summary>An error reply {"code":code,"msg":msg}.</summary>
    public sealed class ServerError : Exception
    {
        public readonly int Code;
        public ServerError(int code, string msg) : base(msg) { Code = code; }
    }

    /// <summary>One request: its action, the parameters from json_data, and the user named by "uid".</summary>
    public sealed class HttpRequestData
    {
        public string Action;
        public Dictionary<string, object> Params;
        public UserRecord User;

        public int Int(string key)
        {
            object value;
            int result;
            return Params.TryGetValue(key, out value) && value != null && int.TryParse(value.ToString(), out result) ? result : 0;
        }

        public string Str(string key)
        {
            object value;
            return Params.TryGetValue(key, out value) && value != null ? value.ToString() : "";
        }
    }

    public sealed partial class HttpGameServer
    {
        private readonly ServerState state;
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<HttpRequestData, Dictionary<string, object>>> actions;
        private readonly Dictionary<string, ServerError> failNext = new Dictionary<string, ServerError>();
        private readonly List<string> received = new List<string>();

        public HttpGameServer(ServerState state, int port)
        {
            this.state = state;
            actions = BuildActions();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "StandIn HTTP" }.Start();
        }

        /// <summary>The next request for action is answered with this error instead (for tests of error paths).</summary>
        public void FailNext(string action, int code, string msg)
        {
            lock (failNext) failNext[action] = new ServerError(code, msg);
        }

        /// <summary>The actions received so far, in order.</summary>
        public List<string> ActionsReceived
        {
            get { lock (received) return new List<string>(received); }
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            // The config host's Lua files (config.lua, config_equipment.lua): Data/<file> as it stands, else 404.
            string file = Path.GetFileName(context.Request.Url.AbsolutePath);
            if (file.EndsWith(".lua", StringComparison.Ordinal))
            {
                string path = Path.Combine(state.DataDirectory, file);
                byte[] text = File.Exists(path) ? File.ReadAllBytes(path) : null;
                if (text == null) context.Response.StatusCode = 404;
                Send(context, text ?? new byte[0], "text/plain; charset=utf-8");
                return;
            }
            string reply;
            try
            {
                reply = Json.Serialize(Handle(ReadForm(context.Request)));
            }
            catch (Exception e)
            {
                reply = Json.Serialize(new Dictionary<string, object> { { "code", 500 }, { "msg", e.Message } });
            }
            Send(context, Encoding.UTF8.GetBytes(reply), "application/json; charset=utf-8");
        }

        private static void Send(HttpListenerContext context, byte[] body, string contentType)
        {
            try
            {
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            // The listener was stopped or the client hung up while the reply was written.
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
        }

        /// <summary>Runs the action's handler; a reply always carries "code" (0 on success) and "msg".</summary>
        private Dictionary<string, object> Handle(Dictionary<string, string> form)
        {
            string action;
            form.TryGetValue("action", out action);
            action = action ?? "";
            lock (received) received.Add(action);
            try
            {
                ServerError forced;
                lock (failNext)
                {
                    if (failNext.TryGetValue(action, out forced)) failNext.Remove(action);
                }
                if (forced != null) throw forced;
                Func<HttpRequestData, Dictionary<string, object>> handler;
                if (!actions.TryGetValue(action, out handler)) throw new ServerError(404, "unknown action " + action);
                string jsonData;
                form.TryGetValue("json_data", out jsonData);
                var request = new HttpRequestData
                {
                    Action = action,
                    Params = (string.IsNullOrEmpty(jsonData) ? null : Json.Deserialize(jsonData) as Dictionary<string, object>) ?? new Dictionary<string, object>(),
                };
                lock (state.Lock)
                {
                    if (request.Params.ContainsKey("uid"))
                    {
                        request.User = state.Find(request.Int("uid"));
                        if (request.User == null) throw new ServerError(1001, "no such user");
                    }
                    else if (request.Params.ContainsKey("openid"))
                    {
                        // The QQ coin actions name the player by the QQ identity alone.
                        request.User = state.FindByOpenId(request.Str("openid"));
                    }
                    Dictionary<string, object> reply = handler(request) ?? new Dictionary<string, object>();
                    reply["code"] = 0;
                    if (!reply.ContainsKey("msg")) reply["msg"] = "";
                    return reply;
                }
            }
            catch (ServerError e)
            {
                return new Dictionary<string, object> { { "code", e.Code }, { "msg", e.Message } };
            }
        }

        /// <summary>Form fields of a url-encoded or multipart body (and of the query string).</summary>
        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            var form = new Dictionary<string, string>();
            foreach (string key in request.QueryString.AllKeys)
            {
                if (key != null) form[key] = request.QueryString[key];
            }
            if (!request.HasEntityBody) return form;
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            string contentType = request.ContentType ?? "";
            int boundaryAt = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && boundaryAt >= 0)
            {
                string boundary = "--" + contentType.Substring(boundaryAt + 9).Trim().Trim('"');
                string text = Encoding.UTF8.GetString(body);
                foreach (string part in text.Split(new[] { boundary }, StringSplitOptions.None))
                {
                    int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    int nameAt = part.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                    if (headerEnd < 0 || nameAt < 0 || nameAt > headerEnd) continue;
                    string name = part.Substring(nameAt + 6, part.IndexOf('"', nameAt + 6) - nameAt - 6);
                    string value = part.Substring(headerEnd + 4);
                    form[name] = value.EndsWith("\r\n", StringComparison.Ordinal) ? value.Substring(0, value.Length - 2) : value;
                }
                return form;
            }
            foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                form[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return form;
        }
    }
}
