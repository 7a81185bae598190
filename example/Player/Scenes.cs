// The host's scenes, built in code as Unity would load them from scene files: objects named as the scripts look them up,
// the components a scene would hold, inspector values, blank placeholders for art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
    public static partial class Scenes
    {
        const int ArtCount = 20, ObjectCount = 6;
        static readonly Assembly Engine = typeof(GameObject).Assembly;
        static readonly Type[] ComponentPlaceholders = { typeof(Transform), typeof(TextMesh), typeof(SpriteRenderer), typeof(Camera), typeof(AudioSource), typeof(Renderer) };

        // The roots of the scene built last (scripts may add objects of their own).
        public static readonly List<GameObject> Roots = new List<GameObject>();
        // --server and --credit-service: set on the first scene's InitMobile when given (else its own defaults stand)
        public static string WebSocketUrl, CreditServiceUrl;

        // EngineHost.SceneLoader: scene 0 is the first scene; scene 1 is the game a scene name "Game_<id>_<Game>" names, else `game`.
        public static void Load(string game, int index)
        {
            Roots.Clear();
            if (index == 0)
            {
                EngineHost.SceneName = "FirstScene";
                BuildScene0();
                return;
            }
            var named = EngineHost.SceneName.Split('_');
            if (named.Length == 3 && named[0] == "Game" && Games.Contains(named[2])) game = named[2];
            BuildScene1(game);
        }

        // A child of parent (a new root, built inactive, when parent is null) with the components in order; every object can be drawn.
        public static GameObject Make(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent == null)
            {
                go.SetActive(false);
                Roots.Add(go);
            }
            else go.transform.SetParent(parent.transform, false);
            foreach (var t in components) go.AddComponent(t);
            if (go.GetComponent<Renderer>() == null) go.AddComponent<Renderer>();
            return go;
        }

        // Something a person taps: an NGUI button (UIButton first, as NGUI adds it) with a collider.
        public static GameObject Button(GameObject parent, string name, params Type[] components)
        {
            var go = Make(parent, name, new[] { typeof(UIButton) }.Concat(components).ToArray());
            go.AddComponent<BoxCollider>();
            return go;
        }

        // Something the scene's own scripts pick by raycast and name (no NGUI): a collider and an animator for the press look.
        public static GameObject Tap(GameObject parent, string name)
        {
            var go = Make(parent, name, typeof(Animator));
            go.AddComponent<BoxCollider>();
            return go;
        }

        public static GameObject Label(GameObject parent, string name, string text, params Type[] components)
        {
            var go = Make(parent, name, new[] { typeof(TextMesh) }.Concat(components).ToArray());
            go.GetComponent<TextMesh>().text = text;
            return go;
        }

        // An inspector value of a component on go, by field name.
        public static GameObject Set<T>(GameObject go, string field, object value) where T : Component
        {
            var c = Get(go, typeof(T));
            c.GetType().GetField(field).SetValue(c, value);
            return go;
        }

        // The root is complete: placeholders for the inspector fields left unset, then it comes alive (Awake in hierarchy order),
        // unless it starts hidden (a dialog shown later).
        public static GameObject Activate(GameObject root, bool active = true)
        {
            foreach (var c in Components(root).ToList())
                if (c is MonoBehaviour && c.GetType().Assembly != Engine) Fill(c, c.gameObject);
            root.SetActive(active);
            return root;
        }

        public static Component Get(GameObject go, Type type)
        {
            return Components(go).First(c => c.gameObject == go && type.IsInstanceOfType(c));
        }

        // Every component under go, inactive objects included.
        public static IEnumerable<Component> Components(GameObject go)
        {
            foreach (var c in go.GetComponentsInChildren<Component>()) if (c.gameObject == go) yield return c;
            for (int i = 0; i < go.transform.childCount; i++)
                foreach (var c in Components(go.transform.GetChild(i).gameObject)) yield return c;
        }

        static void Fill(object target, GameObject owner, string prefix = "")
        {
            foreach (var f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var v = f.GetValue(target);
                if (v != null && !(v is IList l && l.Count == 0)) continue;
                v = Placeholder(f.FieldType, prefix + f.Name, owner);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object Placeholder(Type t, string name, GameObject owner)
        {
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                if (!IsObject(e) && !IsAsset(e) && !IsSerializable(e)) return null;
                var n = IsObject(e) ? ObjectCount : ArtCount;
                var list = (IList)Activator.CreateInstance(t, t.IsArray ? new object[] { n } : new object[0]);
                for (int i = 0; i < n; i++)
                {
                    var item = Placeholder(e, name + "[" + i + "]", owner);
                    if (t.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            if (t == typeof(GameObject)) return Make(owner, name, typeof(Animator));
            if (t == typeof(Transform)) return Make(owner, name, typeof(Animator)).transform;
            if (ComponentPlaceholders.Contains(t)) return t == typeof(Renderer) ? Make(owner, name).GetComponent<Renderer>() : Make(owner, name).AddComponent(t);
            if (IsAsset(t))
            {
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            if (IsSerializable(t))
            {
                var value = Activator.CreateInstance(t);
                Fill(value, owner, name + ".");
                return value;
            }
            return null;
        }

        static bool IsAsset(Type t) { return typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject); }
        static bool IsObject(Type t) { return t == typeof(GameObject) || ComponentPlaceholders.Contains(t); }
        static bool IsSerializable(Type t) { return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != Engine && t.Assembly != typeof(object).Assembly; }
    }
}
