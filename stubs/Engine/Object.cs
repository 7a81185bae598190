// Stand-in for UnityEngine.Object: names, Unity's fake-null, Instantiate (deep copy) and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f) { if ((object)obj != null) EngineHost.destroyQueue.Add((obj, Time.t + t)); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // A component is shallow-copied alone here, with no GameObject of its own, unlike
            // Unity, which clones the component's whole GameObject and returns the copy's matching
            // component.
            return original is GameObject g ? (T)(Object)Clone(g, g.transform.position, g.transform.rotation) : (T)original.MemberwiseClone();
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original is cloned here, unlike Unity, which also takes a
            // component and clones its GameObject.
            return (T)(Object)Clone(original as GameObject, position, rotation);
        }

        static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneNode(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
            root.SetActive(src.activeSelf);
            return root;
        }

        static GameObject CloneNode(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name) { layer = s.layer, tag = s.tag };
            d.activeSelfField = false;
            if (parent != null) d.transform.SetParent(parent, false);
            d.activeSelfField = parent != null && s.activeSelfField;
            map[s] = d; map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localRotation = s.transform.localRotation;
            d.transform.localScale = s.transform.localScale;
            foreach (var c in s.components)
                if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); d.Attach(n); map[c] = n; }
            foreach (var ch in s.transform.children) CloneNode(ch.gameObject, d.transform, map);
            return d;
        }

        // MonoBehaviours: public (serialized) fields only, as Unity copies them; built-in components: all their fields.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            // Unlike Unity, private fields marked SerializeField are skipped and public fields
            // marked NonSerialized are still copied.
            bool mono = src is MonoBehaviour;
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!mono || (f.IsPublic && !f.IsInitOnly)) f.SetValue(dst, Remap(f.GetValue(src), map));
            dst.Cloned();
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is Object) n.SetValue(Remap(n.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(Remap(e, map));
                return n;
            }
            return v;
        }
    }
}
