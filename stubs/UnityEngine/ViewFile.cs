// Part of the UnityEngine stand-in: builds a view template (prefab stand-in) from a .prefab.json file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class ViewFile
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // The template is not in the scene and gets no messages; Instantiate makes live copies of it.
        public static GameObject Load(string file)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                EngineLoop.buildingTemplates++;
                try
                {
                    List<KeyValuePair<object, JsonElement>> sets = new List<KeyValuePair<object, JsonElement>>();
                    GameObject root = Build(doc.RootElement, null, sets);
                    foreach (KeyValuePair<object, JsonElement> s in sets) SetMembers(s.Key, s.Value, root);
                    return root;
                }
                finally { EngineLoop.buildingTemplates--; }
            }
        }

        private static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<object, JsonElement>> sets)
        {
            GameObject go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("active", out JsonElement active)) go.activeSelfFlag = active.GetBoolean();
            if ((object)parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type t = FindType(typeName);
                    if (t == null)
                    {
                        Console.WriteLine("View " + go.name + ": no component type " + typeName);
                        continue;
                    }
                    Component comp = t == typeof(Transform) ? go.transform : go.AddComponent(t);
                    if (c.TryGetProperty("set", out JsonElement set)) sets.Add(new KeyValuePair<object, JsonElement>(comp, set));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) Build(child, go.transform, sets);
            return go;
        }

        private static void SetMembers(object target, JsonElement set, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (JsonProperty p in set.EnumerateObject())
            {
                bool done = false;
                for (Type t = target.GetType(); t != null && !done; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(p.Name, flags);
                    if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, root)); done = true; continue; }
                    PropertyInfo prop = t.GetProperty(p.Name, flags);
                    if (prop != null && prop.CanWrite) { prop.SetValue(target, Convert(p.Value, prop.PropertyType, root)); done = true; }
                }
                if (!done) Console.WriteLine("View " + root.name + ": " + target.GetType().Name + " has no member " + p.Name);
            }
        }

        private static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (v.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(t))
            {
                string path = v.GetString();
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Resources.Load(path, t);
                Transform at = path == "" || path == "." ? root.transform : root.transform.Find(path);
                if ((object)at == null) { Console.WriteLine("View " + root.name + ": no object at " + path); return null; }
                if (t == typeof(GameObject)) return at.go;
                Component c = at.go.GetComponent(t);
                if ((object)c == null) Console.WriteLine("View " + root.name + ": no " + t.Name + " on " + path);
                return c;
            }
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDecimal(), t);
            if (v.ValueKind == JsonValueKind.Array)
            {
                List<JsonElement> items = new List<JsonElement>(v.EnumerateArray());
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(t.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], t.GetElementType(), root), i);
                    return a;
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList list = (IList)Activator.CreateInstance(t);
                    foreach (JsonElement item in items) list.Add(Convert(item, t.GetGenericArguments()[0], root));
                    return list;
                }
                // [x,y,z] for vectors, [r,g,b,a] for colours: the value type's constructor of that many numbers.
                foreach (ConstructorInfo ctor in t.GetConstructors())
                {
                    ParameterInfo[] ps = ctor.GetParameters();
                    if (ps.Length != items.Count || !Array.TrueForAll(ps, x => x.ParameterType.IsPrimitive)) continue;
                    object[] args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++) args[i] = Convert(items[i], ps[i].ParameterType, root);
                    return ctor.Invoke(args);
                }
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                SetMembers(o, v, root);
                return o;
            }
            throw new FormatException("View " + root.name + ": cannot read " + v.GetRawText() + " as " + t.Name);
        }

        // A component class name (or full name) from the loaded assemblies and the assemblies they reference.
        private static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type found)) return found;
                found = Search(name);
                if (found == null)
                {
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        foreach (AssemblyName r in a.GetReferencedAssemblies())
                            try { Assembly.Load(r); } catch (Exception) { }
                    found = Search(name);
                }
                types[name] = found;
                return found;
            }
        }

        private static Type Search(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string an = a.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard") continue;
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type t in all)
                    if (t != null && t.Name == name && !t.IsNested && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}
