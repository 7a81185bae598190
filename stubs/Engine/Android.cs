// Stand-in for the Unity Android bridge (AndroidJavaClass/AndroidJavaObject): each call is printed as "android: <method> <arg>".
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }
        public void Call(string methodName, params object[] args)
        {
            EngineHost.Output("android: " + methodName + " " + string.Join(" ", (args ?? new object[0]).Select(a => a?.ToString())));
        }
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) { } }
}
