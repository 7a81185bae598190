// Stand-in for UniExtensions: child lookups on GameObject and Transform.
using System.Collections.Generic;
using UnityEngine;

namespace UniExtensions
{
    public static class GameObjectExtensions
    {
        public static GameObject FindChild(this GameObject go, string name)
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(go.transform);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                foreach (var c in t.Children()) { if (c.name == name) return c.gameObject; queue.Enqueue(c); }
            }
            return null;
        }

        public static Transform[] Children(this Transform t)
        {
            var list = new Transform[t.childCount];
            for (int i = 0; i < list.Length; i++) list[i] = t.GetChild(i);
            return list;
        }

        public static GameObject[] Children(this GameObject go)
        {
            var list = new GameObject[go.transform.childCount];
            for (int i = 0; i < list.Length; i++) list[i] = go.transform.GetChild(i).gameObject;
            return list;
        }
    }
}
