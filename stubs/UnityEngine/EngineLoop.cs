// Part of the UnityEngine stand-in: the player loop (messages in Unity's order, coroutines, Invoke timers, destruction) and the scene's object lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class InvokeTimer
        {
            public MonoBehaviour owner;
            public string name;
            public float due;
            public float rate;
        }

        internal static int buildingTemplates;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double steppedSeconds;
        private static double lastFrameRealtime = -1;

        /// <summary>True once Quit has run (OnApplicationQuit sent).</summary>
        public static bool HasQuit { get; private set; }

        internal static float Realtime { get { return (float)(clock.Elapsed.TotalSeconds + steppedSeconds); } }

        /// <summary>One frame on the real clock (delta since the last frame, at most 1/3 s).</summary>
        public static void RunFrame()
        {
            double now = Realtime;
            double delta = lastFrameRealtime < 0 ? 0.02 : now - lastFrameRealtime;
            Frame((float)Math.Min(delta, 1.0 / 3.0));
        }

        /// <summary>One frame with a chosen delta (tests): the delta also advances realtimeSinceStartup.</summary>
        public static void Step(float deltaSeconds)
        {
            steppedSeconds += deltaSeconds;
            Frame(deltaSeconds);
        }

        /// <summary>Steps frames of the given delta until that much game time has passed or the application quit.</summary>
        public static void RunFor(float seconds, float delta = 0.02f)
        {
            RunUntil(() => false, seconds, delta);
        }

        /// <summary>Steps frames until cond is true (checked before each frame); false if maxSeconds passed or the application quit first.</summary>
        public static bool RunUntil(Func<bool> cond, float maxSeconds, float delta = 0.02f)
        {
            float end = Time.time + maxSeconds;
            while (!HasQuit)
            {
                if (cond()) return true;
                if (Time.time >= end - delta * 0.001f) return false;
                Step(delta);
            }
            return cond();
        }

        private static void Frame(float unscaled)
        {
            if (HasQuit) return;
            Time.frameCount++;
            Time.unscaledDeltaTime = unscaled;
            Time.deltaTime = unscaled * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();
            // FixedUpdate runs exactly once per frame here, after the frame's scaled delta; Unity
            // runs it on its fixed timestep instead, so a frame can get none or several.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb)) Send(mb, "FixedUpdate");
            ResumeCoroutines(typeof(WaitForFixedUpdate));
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb) && mb.started) Send(mb, "Update");
            ResumeCoroutines(null);
            RunInvokes();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb) && mb.started) Send(mb, "LateUpdate");
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            RunDestroys();
            Input.NextFrame();
            lastFrameRealtime = Realtime;
            if (Application.isQuitRequested) Quit();
        }

        /// <summary>Sends OnApplicationQuit to every live MonoBehaviour and ends the loop.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            // Unity then also tears the scene down, sending OnDisable and OnDestroy; here every
            // object stays alive and only the loop stops.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed) Send(mb, "OnApplicationQuit");
            HasQuit = true;
        }

        /// <summary>Destroys every object and clears all engine state: a fresh world (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && (object)go.transform.parentTransform == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Resources.ClearCache();
            buildingTemplates = 0;
            Time.frameCount = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            lastFrameRealtime = -1;
            HasQuit = false;
            Application.isQuitRequested = false;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy;
        }

        // Start before the first Update; objects made by a Start get theirs in the same pass.
        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awoken || !Runs(mb)) continue;
                    mb.started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any) return;
            }
        }

        // ---- scene lists ----

        internal static void Register(GameObject go)
        {
            if (!go.isTemplate) objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        // Components (or objects) of that type on active live objects.
        internal static List<Object> FindLive(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found;
        }

        // GameObject.Find: a name, or a path "a/b" matched upwards from the last part ("/a/b": a is a root).
        internal static GameObject FindGameObject(string path)
        {
            bool fromRoot = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && (object)t != null; i--, t = t.parentTransform)
                    if (t.go.name != parts[i]) break;
                if (i < 0 && (!fromRoot || (object)t == null)) return go;
            }
            return null;
        }

        // ---- messages ----

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        /// <summary>
        /// Exceptions from messages, coroutines and Invoke go only to standard output, not through
        /// Debug, so the handler set by RegisterLogCallback never sees them; Unity logs them as
        /// Exception messages that reach its log callback.
        /// </summary>
        internal static void LogException(Exception e)
        {
            Console.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        private static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = Messages.Message(mb.GetType(), message);
            if (m != null) Call(mb, m, null);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null || c.go.isTemplate) return;
            behaviours.Add(mb);
            if (!c.go.activeInHierarchy) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if ((object)mb == null || mb.destroyed || !mb.awoken || !mb.go.activeInHierarchy) return;
            Send(mb, mb.enabledFlag ? "OnEnable" : "OnDisable");
        }

        // The object's active-in-hierarchy state flipped: Awake/OnEnable or OnDisable down its active subtree.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.destroyed) continue;
                if (nowActive)
                {
                    if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                    if (mb.enabledFlag && !mb.destroyed) Send(mb, "OnEnable");
                }
                else
                {
                    if (mb.awoken && mb.enabledFlag) Send(mb, "OnDisable");
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeSelfFlag && !child.go.destroyed) ActiveChanged(child.go, nowActive);
        }

        // A template hierarchy (view or clone under construction) becomes part of the scene.
        internal static void Wake(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Gather(root, all);
            foreach (GameObject go in all)
            {
                go.isTemplate = false;
                objects.Add(go);
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) behaviours.Add(mb);
            }
            if (root.activeInHierarchy) ActiveChanged(root, true);
        }

        private static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Gather(child.go, all);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyTree(go);
                Transform t = go.transform;
                if ((object)t.parentTransform != null) t.parentTransform.children.Remove(t);
                t.parentTransform = null;
            }
            else if (obj is Transform)
                Console.WriteLine("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.go);
            go.transform.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && mb.enabledFlag && mb.go.activeInHierarchy) Send(mb, "OnDisable");
                if (mb.awoken) Send(mb, "OnDestroy");
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                // Unity reports this as an error through its log; here it is written to standard
                // output only, so the log callback does not see it.
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine up to its next wait; a yielded IEnumerator runs nested.
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is WWW)) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        // phase: null = after Update, or typeof(WaitForFixedUpdate) / typeof(WaitForEndOfFrame).
        private static void ResumeCoroutines(Type phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { Finish(c); continue; }
                if (Ready(c, phase)) Advance(c);
            }
        }

        private static bool Ready(Coroutine c, Type phase)
        {
            object w = c.waitingOn;
            bool later = Time.frameCount > c.yieldFrame;
            if (w is WaitForEndOfFrame) return phase == typeof(WaitForEndOfFrame);
            if (w is WaitForFixedUpdate) return phase == typeof(WaitForFixedUpdate) && later;
            if (phase != null) return false;
            if (w is WaitForSeconds) return later && Time.time >= c.resumeTime;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return later && op.isDone;
            if (w is Coroutine other) return other.done;
            return later;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, owner) && match(c)) Finish(c);
        }

        // ---- Invoke / InvokeRepeating ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invokes.Add(new InvokeTimer { owner = owner, name = name, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(t => ReferenceEquals(t.owner, owner) && (name == null || t.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return invokes.Exists(t => ReferenceEquals(t.owner, owner) && t.name == name);
        }

        private static void RunInvokes()
        {
            foreach (InvokeTimer t in invokes.ToArray())
            {
                if (!invokes.Contains(t)) continue;
                if (t.owner.destroyed) { invokes.Remove(t); continue; }
                if (t.due > Time.time) continue;
                if (t.rate < 0f) invokes.Remove(t);
                else t.due = t.rate > 0f ? t.due + t.rate : Time.time;
                MethodInfo m = Messages.Find(t.owner.GetType(), t.name, null);
                // Unity logs this as an error through its log; here it goes to standard output
                // only.
                if (m == null) Console.WriteLine("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
                else Call(t.owner, m, m.GetParameters().Length == 1 ? new object[] { null } : null);
            }
        }
    }
}
