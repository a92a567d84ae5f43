// Part of the UnityEngine stand-in: finds message and name-called methods by reflection (private and inherited), cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), List<MethodInfo>> cache = new Dictionary<(Type, string), List<MethodInfo>>();

        // Methods of that name with at most one parameter, most derived first.
        private static List<MethodInfo> Candidates(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out List<MethodInfo> list)) return list;
                list = new List<MethodInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(flags))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
                cache[(type, name)] = list;
                return list;
            }
        }

        // A parameterless message such as Update.
        public static MethodInfo Message(Type type, string name)
        {
            foreach (MethodInfo m in Candidates(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // A method called by name with an optional argument: one that takes the argument, else one that takes none.
        public static MethodInfo Find(Type type, string name, object arg)
        {
            List<MethodInfo> list = Candidates(type, name);
            if (arg != null)
                foreach (MethodInfo m in list)
                    if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) return m;
            foreach (MethodInfo m in list)
                if (m.GetParameters().Length == 0) return m;
            if (arg == null)
                foreach (MethodInfo m in list) return m;
            return null;
        }
    }
}
