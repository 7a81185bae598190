// Stand-in for UnityEngine.Application, Debug, Resources and WWW: one printed line per log/external call, blank assets.
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static void ExternalCall(string functionName, params object[] args)
        {
            EngineHost.Output("ExternalCall " + functionName + " " + string.Join(" ", (args ?? new object[0]).Select(a => a?.ToString())));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Output(message?.ToString()); }
        public static void LogError(object message) { EngineHost.Output("Error: " + message); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var o = (T)System.Activator.CreateInstance(typeof(T), true);
            o.name = path.Split('/').Last();
            return o;
        }
    }

    // A local file is "downloaded" at once; the coroutine that yields it resumes on the next frame.
    public class WWW
    {
        readonly AudioClip clip;
        public WWW(string url) { this.url = url; clip = new AudioClip { name = url.Split('/', '\\').Last() }; }
        public string url { get; }
        public bool isDone { get { return true; } }
        public AudioClip audioClip { get { return clip; } }
        public AudioClip GetAudioClip(bool threeD) { return clip; }
    }
}
