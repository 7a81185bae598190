// Stand-in for UnityEngine.GameObject: a named node with active flags, components and a Transform in the scene tree.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        public Transform transform { get; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.roots.Add(transform);
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy { get { return !destroyed && activeSelfField && (transform.parentT == null || transform.parentT.go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) EngineHost.Activation(this, !was);
        }
        public void SetActiveRecursively(bool value)
        {
            foreach (var t in transform.children.ToArray()) t.go.SetActiveRecursively(value);
            SetActive(value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour m && activeInHierarchy) EngineHost.Wake(m);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>() { var l = new List<T>(); Collect(this, l); return l.ToArray(); }
        static void Collect<T>(GameObject g, List<T> l)
        {
            foreach (var c in g.components) if (c is T t) l.Add(t);
            foreach (var ch in g.transform.children) if (ch.go.activeSelfField) Collect(ch.go, l);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentT) { foreach (var c in t.go.components) if (c is T r) return r; }
            return default(T);
        }

        public void SendMessage(string methodName) { Send(methodName, null, false); }
        public void SendMessage(string methodName, object value) { Send(methodName, value, true); }
        void Send(string n, object v, bool hasArg)
        {
            bool any = false;
            foreach (var c in components.ToArray())
            {
                var mi = c is MonoBehaviour ? EngineHost.FindMessage(c.GetType(), n, v, hasArg) : null;
                if (mi == null) continue;
                any = true;
                EngineHost.Call(c, mi, mi.GetParameters().Length == 1 ? new[] { v } : null);
            }
            if (!any) Debug.LogError("SendMessage " + n + " has no receiver! (" + name + ")");
        }

        /// <summary>
        /// A name containing '/' is matched whole here, whereas Unity reads it as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Search(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined just finds no object and gives null here, unlike Unity, which
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Search(g => g.tag == tag); }
        static GameObject Search(Func<GameObject, bool> match)
        {
            foreach (var r in EngineHost.roots.ToArray()) { var g = Search(r.go, match); if (g != null) return g; }
            return null;
        }
        static GameObject Search(GameObject g, Func<GameObject, bool> match)
        {
            if (!g.activeSelfField || g.destroyed) return null;
            if (match(g)) return g;
            foreach (var ch in g.transform.children) { var r = Search(ch.go, match); if (r != null) return r; }
            return null;
        }
    }
}
