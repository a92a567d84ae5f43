// Stand-in for UnityEngine.Application: data folders, platform facts, the log callback and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static LogCallback logCallback;
        private static string persistent;
        private static string streaming;

        /// <summary>The writable data folder; the host sets it. Default: a folder under the system temp dir.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = persistent ?? Path.Combine(Path.GetTempPath(), "UnityStandIn", "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
            set => persistent = value;
        }

        /// <summary>Default: 001_unity3d/StreamingAssets of the repository holding this program.</summary>
        public static string streamingAssetsPath
        {
            get => streaming ?? Path.Combine(ProjectFolder ?? Directory.GetCurrentDirectory(), "StreamingAssets");
            set => streaming = value;
        }

        /// <summary>The repository's 001_unity3d folder, found upward from the program or the current directory; null if none.</summary>
        internal static string ProjectFolder => FindUp(AppContext.BaseDirectory) ?? FindUp(Directory.GetCurrentDirectory());

        private static string FindUp(string start)
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "001_unity3d");
                if (Directory.Exists(candidate)) return candidate;
            }
            return null;
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Set by Quit; the player loop ends when it sees it.</summary>
        public static bool isQuitRequested { get; set; }

        public static void Quit() => isQuitRequested = true;

        /// <summary>Sets the one handler that receives every Debug message (null removes it).</summary>
        public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;

        internal static void CallLogCallback(string condition, string stackTrace, LogType type) =>
            logCallback?.Invoke(condition, stackTrace, type);
    }
}
