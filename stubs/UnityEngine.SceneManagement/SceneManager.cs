// Stand-in for UnityEngine.SceneManagement (Unity is not available here): scenes are built by the
// loader the driver registers (Engine.SceneLoader); loads happen at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneName);
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoadAsync(sceneName);
    }
}
