// Part of the UnityEngine stand-in: Instantiate's deep copy of a GameObject hierarchy, references inside it remapped to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        public static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if ((object)source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject root;
            EngineLoop.buildingTemplates++;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                // The copy is a root object: at the given place, else where the original is in the world.
                root.transform.position = placed ? position : source.transform.position;
                root.transform.rotation = placed ? rotation : source.transform.rotation;
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            }
            finally { EngineLoop.buildingTemplates--; }
            EngineLoop.Wake(root);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelfFlag;
            Transform st = source.transform;
            copy.transform.SetLocal(st.localPosition, st.localRotation, st.localScale);
            map[source] = copy;
            map[st] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CopyTree(child.go, map);
                cg.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            return copy;
        }

        // Inspector state: the game's public or [SerializeField] fields (as Unity copies them); every data field of a stand-in component.
        private static List<FieldInfo> Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
                list = new List<FieldInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    bool standIn = t.Assembly.GetName().Name != "Assembly-CSharp";
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized || !Copyable(f.FieldType)) continue;
                        if (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                    }
                }
                fieldCache[type] = list;
                return list;
            }
        }

        // Values, strings, objects, arrays, lists and the libraries' own classes; not delegates nor runtime collections.
        private static bool Copyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && (t.Namespace == null || !t.Namespace.StartsWith("System."));
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(type)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // Null stays null here, whereas Unity's serializer turns a null string, array, list or
            // [Serializable] class field into an empty value or a new instance in the copy.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsClass && type != typeof(string) && type.IsSerializable && Copyable(type))
            {
                // A [Serializable] class is stored inline, as Unity does: each copy gets its own instance.
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // A class without [Serializable] comes back as the very same instance, so original and
            // clone share it; Unity does not serialize such a field, so its clone keeps the value
            // its constructor set.
            return value;
        }

        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
