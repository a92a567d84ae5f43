// The host: plays the Unity host and no more (data folder, stand-in servers, scene roots, frames on the real clock, commands from standard input).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Printed to standard error for any argument it cannot use, and Main then returns 2.
    /// </summary>
    private const string Usage = "usage: Host [--data DIR] [--seconds N]   (commands on stdin: click <path> | key <name> | wait <seconds> | dump [path] | quit)";

    /// <summary>
    /// Started when the class is first used; Run measures the wait deadline and the quit deadline
    /// against it, in seconds.
    /// </summary>
    private static readonly Stopwatch clock = Stopwatch.StartNew();

    public static int Main(string[] args)
    {
        // Default data folder under the user's local application data; "--data DIR" replaces it.
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-client-host");
        // Seconds the frames go on running after standard input has ended and every command has
        // run, before the host quits.
        double tailSeconds = 5;
        for (int i = 0; i < args.Length; i++)
        {
            // Each flag takes the next argument as its value. A flag at the end, an unknown
            // argument, or a seconds value that does not parse with the invariant culture all end
            // in the usage message. For example, "--seconds 2.5" is accepted and "--seconds 2,5"
            // is refused.
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--seconds" && i + 1 < args.Length && double.TryParse(args[i + 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tailSeconds)) i++;
            else { Console.Error.WriteLine(Usage); return 2; }
        }
        Console.OutputEncoding = Encoding.UTF8;
        Directory.CreateDirectory(data);
        // Set to the absolute folder before the servers start and the scene is built, so every
        // later reader sees the same path.
        Application.persistentDataPath = Path.GetFullPath(data);
        Console.WriteLine("[host] data folder " + Application.persistentDataPath);

        IDisposable servers;
        // A failure to start ends the host with code 1 before any scene object exists.
        try { servers = StartServers(); }
        catch (Exception e) { Console.Error.WriteLine("[host] cannot start the stand-in servers: " + e.Message); return 1; }
        BuildScene();
        Run(tailSeconds);
        // Null when another host's servers are used, so there is nothing to dispose.
        if (servers != null) servers.Dispose();
        Environment.Exit(0); // also ends the game's own socket threads
        return 0;
    }

    // The stand-in servers on loopback, at the ports of the settings the game reads (StreamingAssets/DynamicConfigure.json);
    // null when both ports are served already (by another host, whose servers this one then uses).
    private static IDisposable StartServers()
    {
        Uri http;
        Uri.TryCreate(DynamicConfigure.Instance.GetServerHost(), UriKind.Absolute, out http);
        int httpPort = http == null ? 0 : http.Port;
        int gatePort = DynamicConfigure.Instance.GetServerGatePort();
        if (httpPort <= 0 || gatePort <= 0) throw new InvalidOperationException("no server ports in StreamingAssets/DynamicConfigure.json");
        // Both ports must answer for this host to reuse another host's servers; if only one
        // answers, this host starts its own on both ports.
        if (Served(http.Host, httpPort) && Served(DynamicConfigure.Instance.GetServerGateHost(), gatePort))
        {
            Console.WriteLine("[host] stand-in servers: HTTP port " + httpPort + " and gate port " + gatePort + " are served already (another host); using those");
            return null;
        }
        Console.WriteLine("[host] stand-in servers: HTTP port " + httpPort + ", gate port " + gatePort);
        return GameServer.StandInServers.Start(httpPort, gatePort);
    }

    private static bool Served(string host, int port)
    {
        try
        {
            // A completed connection counts as served; a refused one throws SocketException, which
            // Served turns into false.
            using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient()) client.Connect(host, port);
            return true;
        }
        catch (System.Net.Sockets.SocketException) { return false; }
    }

    // The scene roots that no code creates; UI Root first, so that it exists before GameController's Start.
    public static void BuildScene()
    {
        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIRoot>();
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = uiRoot.transform;
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        new GameObject("tk2dCamera").AddComponent<Camera>();
        // Created in this order after the cameras, so GameController comes after UI Root.
        foreach ((string name, Type type) in new[] {
            ("LoadConfigOfLua", typeof(LoadConfigOfLua)), ("EquipmentConfig", typeof(EquipmentConfig)),
            ("MSDKContainer", typeof(UnityMSDK)), ("GameController", typeof(GameController)),
            ("FWKeyEventsListener", typeof(FWKeyEventsListener)), ("InviteRequestHandler", typeof(InviteRequestHandler)) })
            new GameObject(name).AddComponent(type);
    }

    // Frames on the real clock; between frames, one command from standard input (unless a wait runs).
    private static void Run(double tailSeconds)
    {
        // Filled by the reader thread and drained by the frame loop. Because the reader is a
        // background thread, a pending ReadLine does not keep the process alive.
        ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        bool inputEnded = false;
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) commands.Enqueue(line);
            // Set only after the last line is queued, so the loop also checks that the queue is
            // empty before it starts the tail.
            inputEnded = true;
        }) { IsBackground = true };
        reader.Start();

        double waitUntil = 0, quitAt = double.MaxValue;
        while (!EngineLoop.HasQuit)
        {
            EngineLoop.RunFrame();
            // Roughly 60 frames a second, less whatever time each frame takes.
            Thread.Sleep(16);
            double now = clock.Elapsed.TotalSeconds;
            // While a wait runs, frames keep going but no command is taken.
            if (now < waitUntil) continue;
            if (commands.TryDequeue(out string command))
            {
                // Splits only at the first space, so a path containing spaces stays whole. For
                // example, "click UI Root/Camera" gives "click" and "UI Root/Camera".
                string[] parts = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                string arg = parts.Length > 1 ? parts[1].Trim() : null;
                switch (parts.Length == 0 ? "" : parts[0])
                {
                    case "": break;
                    case "click": Click(arg); break;
                    case "key": Key(arg); break;
                    case "wait":
                        // For example, "wait 2" at now = 10 s sets waitUntil to 12 s; an
                        // unparsable value leaves any earlier deadline unchanged.
                        if (double.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double seconds)) waitUntil = now + seconds;
                        else Console.WriteLine("[host] wait needs seconds: " + command);
                        break;
                    case "dump": Dump(arg); break;
                    case "quit": EngineLoop.Quit(); break;
                    default: Console.WriteLine("[host] unknown command: " + command); break;
                }
            }
            else if (inputEnded && commands.IsEmpty)
            {
                // The deadline is fixed once, at the first idle frame after input ends. For
                // example, input ending at 3 s with a 5 s tail quits at 8 s; a still-running wait
                // delays this check.
                if (quitAt == double.MaxValue) quitAt = now + tailSeconds;
                if (now >= quitAt) EngineLoop.Quit();
            }
        }
    }

    private static void Click(string path)
    {
        GameObject go = path == null ? null : Resolve(path);
        // Only a found object is checked for something covering it; a covered object is reported
        // and not clicked.
        Collider cover = go == null ? null : UICamera.CoveredBy(go);
        if (go == null) Console.WriteLine("[host] click: no object at " + path);
        else if (cover != null) Console.WriteLine("[host] click: " + path + " is covered by " + cover.name + ", the tap is refused");
        else UICamera.Click(go);
    }

    private static void Key(string name)
    {
        // Case-insensitive, so "space" and "Space" both give KeyCode.Space.
        if (name != null && Enum.TryParse(name, true, out KeyCode key)) Input.PressKey(key);
        else Console.WriteLine("[host] key: unknown key " + name);
    }

    // The live root objects (those active; Unity's lookups see no others), in creation order.
    private static List<GameObject> Roots()
    {
        List<GameObject> roots = new List<GameObject>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null) roots.Add(t.gameObject);
        return roots;
    }

    // A full path from a root: "UI Root/PanelMainHome(Clone)/Buttons/ButtonShop".
    private static GameObject Resolve(string path)
    {
        // Splits only at the first slash, and transform.Find resolves the rest as a nested path.
        // Roots that share the name are tried in turn until one contains the rest.
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (GameObject root in Roots())
        {
            if (root.name != parts[0]) continue;
            if (parts.Length == 1) return root;
            Transform t = root.transform.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    private static void Dump(string path)
    {
        if (path == null)
        {
            // With no path, every active root is printed with its whole subtree.
            foreach (GameObject root in Roots()) Dump(root, 0);
            return;
        }
        GameObject go = Resolve(path);
        if (go == null) Console.WriteLine("[host] dump: no object at " + path);
        else Dump(go, 0);
    }

    private static void Dump(GameObject go, int depth)
    {
        StringBuilder line = new StringBuilder();
        // Two spaces of indent per level.
        line.Append(' ', depth * 2).Append(go.name);
        if (!go.activeSelf) line.Append(" (inactive)");
        List<string> parts = new List<string>();
        // GetComponentsInChildren also returns inactive descendants' components, so the filter
        // keeps only this object's own, leaving out Transform.
        foreach (Component c in go.GetComponentsInChildren<Component>(true))
        {
            if (c.gameObject != go || c is Transform) continue;
            if (c is UILabel label) parts.Add("UILabel \"" + label.text + "\"");
            else if (c is UISprite sprite) parts.Add("UISprite '" + sprite.spriteName + "'");
            else parts.Add(c.GetType().Name);
        }
        if (parts.Count > 0) line.Append(" [").Append(string.Join(", ", parts)).Append(']');
        Console.WriteLine(line);
        // Recurses through every child, active or not, so inactive children appear marked
        // "(inactive)".
        foreach (Transform child in go.transform) Dump(child.gameObject, depth + 1);
    }
}
