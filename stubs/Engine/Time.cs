// Stand-in for UnityEngine.Time: game time advanced by EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, real;
        public static float time { get { return (float)t; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Grows only by the seconds passed to Advance, unlike Unity, where this is wall-clock time
        /// since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)real; } }
        internal static void Advance(float seconds) { deltaTime = seconds * timeScale; t += deltaTime; real += seconds; }
    }
}
