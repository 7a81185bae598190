// Stand-in for UnityEngine.MonoBehaviour, Coroutine, WaitForSeconds and the inspector attributes the game uses.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = EngineHost.FindMessage(GetType(), methodName, value, value != null);
            if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)EngineHost.Call(this, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
            return routine == null ? null : EngineHost.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { EngineHost.coroutines.ForEach(c => { if (c.owner == this && c.name == methodName) c.stopped = true; }); }
        public void StopCoroutine(IEnumerator routine) { EngineHost.coroutines.ForEach(c => { if (c.owner == this && c.routine == routine) c.stopped = true; }); }
        public void StopAllCoroutines() { EngineHost.coroutines.ForEach(c => { if (c.owner == this) c.stopped = true; }); }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool stopped;
        internal int frame;
        internal double until;
        internal WWW www;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class PropertyAttribute : Attribute { }
    /// <summary>
    /// This RangeAttribute discards its min and max, while Unity keeps them in public min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
