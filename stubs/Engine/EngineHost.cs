// Stand-in for Unity's player loop: the host's handle on the engine (frames, input, scene loading) and message dispatch.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<int> SceneLoader;
        public static GameObject Tapped;
        public static Action<string> Output = Console.WriteLine;
        public static string SceneName = "";   // what SceneManager.GetActiveScene().name answers; set by the host when it builds a scene

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame, sceneIndex;
        internal static int? pendingScene;
        internal static bool inStep;
        public static int Resets;   // how many times the engine state was reset; what a socket of an earlier state posts is dropped

        public static void Post(Action action) { posted.Enqueue(action); }
        public static void KeyDown(KeyCode key) { Input.Press(key); }

        public static void Step(float seconds)
        {
            inStep = true;
            try
            {
                frame++;
                Time.Advance(seconds);
                Input.NextFrame();
                while (posted.TryDequeue(out var a)) { try { a(); } catch (Exception ex) { Output(ex.ToString()); } }
                for (bool more = true; more; )
                {
                    more = false;
                    foreach (var m in Behaviours()) if (Live(m) && !m.started) { m.started = more = true; Send(m, "Start"); }
                }
                var all = Behaviours();
                // FixedUpdate runs exactly once per step here, whatever the step's length, unlike
                // Unity, which runs it zero or more times per frame at a fixed timestep.
                foreach (var m in all) if (Live(m) && m.started) Send(m, "FixedUpdate");
                foreach (var m in all) if (Live(m) && m.started) Send(m, "Update");
                foreach (var c in coroutines.ToArray())
                    if (!c.stopped && frame > c.frame && Time.t + 1e-6 >= c.until && (c.www == null || c.www.isDone)) Advance(c);
                coroutines.RemoveAll(c => c.stopped);
                foreach (var m in Behaviours()) if (Live(m) && m.started) Send(m, "LateUpdate");
                for (var due = Due(); due.Count > 0; due = Due()) foreach (var d in due) DestroyNow(d);
            }
            finally { inStep = false; }
            if (pendingScene is int i) { pendingScene = null; LoadScene(i); }
        }

        // What Unity sends every live script itself: OnApplicationPause(bool) when the app leaves or resumes, OnApplicationQuit.
        public static void SendToAll(string name, params object[] args)
        {
            foreach (var m in Behaviours())
            {
                var mi = Live(m) ? FindMessage(m.GetType(), name, args.Length > 0 ? args[0] : null, args.Length > 0) : null;
                if (mi != null) Call(m, mi, mi.GetParameters().Length == 1 ? args : null);
            }
        }

        public static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r.go);
            roots.Clear(); coroutines.Clear(); destroyQueue.Clear(); posted.Clear();
            PlayerPrefs.DeleteAll();
            Time.t = Time.real = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Input.Clear();
            frame = sceneIndex = 0; pendingScene = null; Tapped = null; SceneName = "";
            Resets++;
        }

        internal static void LoadScene(int index)
        {
            foreach (var r in roots.ToArray()) DestroyNow(r.go);
            coroutines.Clear(); destroyQueue.Clear();
            sceneIndex = index;
            SceneLoader?.Invoke(index);
        }

        static bool Live(MonoBehaviour m) { return !m.destroyed && m.awoken && m.enabledField && m.go.activeInHierarchy; }
        static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (var r in roots) Collect(r.go, l);
            return l;
        }
        static void Collect(GameObject g, List<MonoBehaviour> l)
        {
            if (!g.activeSelfField) return;
            foreach (var c in g.components) if (c is MonoBehaviour m) l.Add(m);
            foreach (var ch in g.transform.children) Collect(ch.go, l);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
            if (m.enabledField && !m.destroyed && m.go.activeInHierarchy) Send(m, "OnEnable");
        }

        // on: Awake (first time) and OnEnable, parent first, depth first; off: OnDisable and the object's coroutines stop.
        internal static void Activation(GameObject g, bool on)
        {
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour m) || m.destroyed) continue;
                if (on) { if (!g.activeInHierarchy) return; Wake(m); }
                else { if (m.awoken && m.enabledField) Send(m, "OnDisable"); m.StopAllCoroutines(); }
            }
            foreach (var t in g.transform.children.ToArray()) if (t.go.activeSelfField) Activation(t.go, on);
        }

        static List<Object> Due()
        {
            var due = new List<Object>();
            destroyQueue.RemoveAll(d => { bool now = d.due <= Time.t + 1e-6; if (now) due.Add(d.obj); return now; });
            return due;
        }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                Teardown(g, g.activeInHierarchy);
                (g.transform.parentT == null ? roots : g.transform.parentT.children).Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m) Finish(m, c.go.activeInHierarchy);
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }
        static void Teardown(GameObject g, bool active)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m && !m.destroyed) Finish(m, active);
            foreach (var t in g.transform.children.ToArray()) Teardown(t.go, active && t.go.activeSelfField);
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
        }
        static void Finish(MonoBehaviour m, bool active)
        {
            if (m.awoken && m.enabledField && active) Send(m, "OnDisable");
            if (m.awoken) Send(m, "OnDestroy");
            m.StopAllCoroutines();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); } catch (Exception ex) { Output(ex.ToString()); more = false; }
            if (!more) { c.stopped = true; return; }
            // Any other yielded value, such as a nested Coroutine or WaitForEndOfFrame, waits only
            // for the next step here, unlike Unity, which waits for the nested routine to finish
            // or for the frame's end.
            c.frame = frame; c.until = 0; c.www = c.routine.Current as WWW;
            if (c.routine.Current is WaitForSeconds w) c.until = Time.t + w.seconds;
        }

        internal static void Send(MonoBehaviour m, string name)
        {
            var key = (m.GetType(), name);
            if (!messages.TryGetValue(key, out var mi)) messages[key] = mi = FindMessage(key.Item1, name, null, false);
            if (mi != null) Call(m, mi, null);
        }
        // A method by name on the type or its bases (any visibility): with one parameter fitting the value, else without parameters.
        internal static MethodInfo FindMessage(Type type, string name, object value, bool hasArg)
        {
            MethodInfo none = null;
            for (var t = type; t != null && none == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name) continue;
                    var ps = mi.GetParameters();
                    if (ps.Length == 0) none = none ?? mi;
                    else if (hasArg && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return mi;
                }
            return none;
        }
        internal static object Call(object target, MethodInfo mi, object[] args)
        {
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException ex) { Output(ex.InnerException.ToString()); return null; }
        }
    }
}
