// The host's frame loop and the typed commands (click, key, send, wait, show, quit); usable in-process by tests.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public class Session
    {
        // Purchase results come from the store only; the host never fakes them.
        static readonly string[] Refused = { "BoughtCoins", "InAppFinished" };

        public const float FrameTime = 1f / 30f;
        public float SettleTime = 0.1f;  // frames run after each command
        public string Game { get; private set; }

        public Session(string game)
        {
            if (!Scenes.Games.Contains(game)) throw new ArgumentException("unknown game " + game + "; one of: " + string.Join(", ", Scenes.Games));
            Game = game;
        }

        // Fresh engine state, then scene 0 (the first scene) or scene 1 (the game directly, once the first scene's objects
        // have woken: its initializer sets the connection data), and a second of frames.
        public void Start(int scene = 0, float seconds = 1f)
        {
            EngineHost.Reset();
            EngineHost.SceneLoader = i => Scenes.Load(Game, i);
            // Scene 0 is loaded only so its objects wake; loading scene 1 destroys them again,
            // leaving only what they stored outside the scene.
            if (scene == 1) SceneManager.LoadScene(0);
            SceneManager.LoadScene(scene);
            Run(seconds);
        }

        // Frames are paced in real time: the game's timers (resend, keep-alive) count frame time while replies take real time.
        public void Run(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // At least one frame: 1 second gives 30 frames, 0.1 gives 3, and 0 gives 1.
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n; i++)
            {
                EngineHost.Step(FrameTime);
                // Frame i+1 is due at (i+1)/30 s of real time; late frames are not skipped, the
                // next one just sleeps less or not at all.
                var ahead = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
        }

        // One typed command; false for quit. Results and complaints are printed through EngineHost.Output.
        public bool Execute(string line)
        {
            // A null line (closed input) counts as quit. A null separator array splits on any
            // whitespace, so a blank line does nothing and runs no frames.
            var words = (line ?? "quit").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            var arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
            switch (words[0].ToLowerInvariant())
            {
                case "quit":
                case "exit":
                    EngineHost.SendToAll("OnApplicationQuit");
                    Run(SettleTime);
                    return false;
                case "pause":
                case "resume":
                    EngineHost.SendToAll("OnApplicationPause", words[0].ToLowerInvariant() == "pause");
                    break;
                case "click":
                    Click(arg);
                    break;
                case "key":
                    // Names match without regard to case; a number also parses, as the key with
                    // that value.
                    if (Enum.TryParse(arg, true, out KeyCode key)) EngineHost.KeyDown(key);
                    else Say("no key " + arg + "; keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode))));
                    break;
                case "send":
                    if (words.Length < 3) { Say("usage: send OBJECT METHOD [ARG]"); break; }
                    Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    break;
                case "wait":
                    // Invariant culture, so 0.5 is read the same under every locale. Wait, show
                    // and unknown commands run no settle frames.
                    if (float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds)) Run(seconds);
                    else Say("usage: wait SECONDS");
                    return true;
                case "show":
                    foreach (var l in Show.Lines()) Say(l);
                    return true;
                default:
                    Say("commands: click NAME | key KEY | send OBJECT METHOD [ARG] | pause | resume | wait SECONDS | show | quit");
                    return true;
            }
            Run(SettleTime);
            return true;
        }

        // NGUI's tap is the message OnClick, through an enabled UICamera; other tappables see the mouse button over them
        // (raycast) and OnMouseDown/Up.
        void Click(string name)
        {
            var go = name == null ? null : GameObject.Find(name);
            if (go == null) { Say("no active object " + name); return; }
            // A receiver of OnClick gets only that message, never the mouse button, and nothing at
            // all without an enabled UICamera.
            if (Receives(go, "OnClick"))
            {
                if (Ngui()) go.SendMessage("OnClick");
                else Say("no enabled UICamera: " + name + " takes no tap");
                return;
            }
            // Tapped stays set for the two frames below, so scripts looking for the object under
            // the mouse find it.
            EngineHost.Tapped = go;
            EngineHost.KeyDown(KeyCode.Mouse0);
            if (Receives(go, "OnMouseDown")) go.SendMessage("OnMouseDown");
            Run(FrameTime);
            if (go != null && Receives(go, "OnMouseUp")) go.SendMessage("OnMouseUp");
            Run(FrameTime);
            EngineHost.Tapped = null;
        }

        void Send(string objectName, string method, string arg)
        {
            if (Refused.Contains(method)) { Say("refused: " + method + " is the store's answer to a purchase"); return; }
            var go = GameObject.Find(objectName);
            if (go == null) { Say("no active object " + objectName); return; }
            if (arg == null) { go.SendMessage(method); return; }
            // The Android side sends text; a receiver taking a number or a flag gets it converted.
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // The parameter type of the first one-parameter method of that name on the object's
            // own components. If none is found, the text is left as it is.
            var parameter = Scenes.Components(go).Where(c => c.gameObject == go).SelectMany(c => c.GetType().GetMethods(all))
                .Where(m => m.Name == method && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
            object value = arg;
            // For example, 5 becomes an int for an int receiver; text that does not convert is
            // sent as the string.
            if (parameter != null && parameter != typeof(string) && parameter != typeof(object))
                try { value = Convert.ChangeType(arg, parameter, System.Globalization.CultureInfo.InvariantCulture); } catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException) { }
            go.SendMessage(method, value);
        }

        public static bool Ngui()
        {
            // True when any active root holds an enabled UICamera on an active object.
            return Scenes.Roots.Where(r => r != null && r.activeInHierarchy).SelectMany(Scenes.Components).OfType<UICamera>().Any(c => c.enabled && c.gameObject.activeInHierarchy);
        }

        public static bool Receives(GameObject go, string method)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Only enabled MonoBehaviours on the object itself count, and only with a
            // parameterless method of that name on their type or a base.
            return Scenes.Components(go).Any(c => c.gameObject == go && c is MonoBehaviour && ((MonoBehaviour)c).enabled
                && Enumerable.Repeat(c.GetType(), 1).Concat(Bases(c.GetType())).Any(t => t.GetMethod(method, all | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null));
        }

        static System.Collections.Generic.IEnumerable<Type> Bases(Type t)
        {
            for (t = t.BaseType; t != null; t = t.BaseType) yield return t;
        }

        static void Say(string line) { EngineHost.Output(line); }
    }
}
