// Stand-in for UnityEngine.Resources: views from <path>.prefab.json, TextAssets from data files, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        /// <summary>The Resources folder; by default 001_unity3d/Resources of the repository holding the program.</summary>
        public static string root;

        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly string[] textExtensions = { ".json", ".txt", ".lua", ".bytes" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path.ToLowerInvariant();
            if (cache.TryGetValue(key, out Object cached) && !cached.destroyed) return cached;
            Object result = null;
            bool any = systemTypeInstance == typeof(Object);
            if (any || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                string view = FindFile(path + ".prefab.json");
                if (view != null)
                {
                    GameObject template = ViewFile.Load(view);
                    result = systemTypeInstance == typeof(GameObject) || any ? template : template.GetComponent(systemTypeInstance);
                }
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                result = LoadText(path);
            else
            {
                // Art is not shipped: a blank placeholder of the asked type.
                result = (Object)Activator.CreateInstance(systemTypeInstance, true);
                // No file is looked up on this branch, so any path gives a placeholder named after
                // its last part, while Unity gives null when no asset is there.
                result.name = Path.GetFileName(path);
            }
            if ((object)result == null && any) result = LoadText(path);
            if ((object)result == null)
            {
                // Unity returns null for a missing asset without logging anything.
                Debug.Log("Resources.Load: nothing at '" + path + "' (" + systemTypeInstance.Name + ")");
                return null;
            }
            cache[key] = result;
            return result;
        }

        private static TextAsset LoadText(string path)
        {
            foreach (string ext in textExtensions)
            {
                string file = FindFile(path + ext);
                if (file == null) continue;
                TextAsset asset = ext == ".bytes" ? new TextAsset(File.ReadAllBytes(file)) : new TextAsset(File.ReadAllText(file));
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unity unloads unreferenced assets over later frames; here only a garbage collection
            // runs, cached entries stay, and the operation is already done.
            GC.Collect();
            return new AsyncOperation { isDone = true };
        }

        internal static void ClearCache() { cache.Clear(); }

        // Unity's resource paths ignore case: each part is matched exactly first, else ignoring case.
        private static string FindFile(string relative)
        {
            string dir = root ?? Path.Combine(Application.ProjectFolder ?? Directory.GetCurrentDirectory(), "Resources");
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                bool last = i == parts.Length - 1;
                string exact = Path.Combine(dir, parts[i]);
                string next = (last ? File.Exists(exact) : Directory.Exists(exact)) ? exact : null;
                if (next == null)
                    foreach (string entry in last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir))
                        if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase)) { next = entry; break; }
                if (next == null) return null;
                dir = next;
            }
            return dir;
        }
    }
}
