// Stand-in for UnityEngine.SceneManagement: scenes are built by the host (EngineHost.SceneLoader).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = EngineHost.sceneIndex, name = EngineHost.SceneName }; }
        // During a frame the load happens at its end, as in Unity; outside a frame at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (EngineHost.inStep) EngineHost.pendingScene = sceneBuildIndex; else EngineHost.LoadScene(sceneBuildIndex);
        }
        // Scenes loaded by name are game scenes ("Game_<id>_<name>"): build index 1, with that name.
        public static void LoadScene(string sceneName) { EngineHost.SceneName = sceneName; LoadScene(1); }
    }
}
