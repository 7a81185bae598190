// Stand-in for UnityEngine.Input and KeyCode: keys (and mouse buttons as Mouse0..) pressed by the host via EngineHost.KeyDown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }

    // A press is down (GetKeyDown/GetKey) during the next Step and up (GetKeyUp) during the one after.
    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static void Press(KeyCode key) { lock (queued) queued.Add(key); }
        internal static void NextFrame()
        {
            up.Clear(); up.UnionWith(down); down.Clear();
            lock (queued) { down.UnionWith(queued); queued.Clear(); }
        }
        internal static void Clear() { lock (queued) queued.Clear(); down.Clear(); up.Clear(); }

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(name == "up" ? KeyCode.UpArrow : Enum.Parse<KeyCode>(name, true)); }
        /// <summary>
        /// Unlike Unity, where GetKey stays true while a key is held, this stub returns true only
        /// in the frame the key goes down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Always 0 in this stub, while Unity returns the current value of the named input axis.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
    }
}
