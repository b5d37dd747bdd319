// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the scene that the host
// registered under the name is built at the end of the frame, after the running one is destroyed.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
    }
}
