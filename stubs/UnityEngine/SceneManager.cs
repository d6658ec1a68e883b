// Stand-in for the Unity engine's scene management: the active scene is only a name; loading a
// scene sets it and drops the GameObjects of the scene before.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = "Main" };

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            GameObject.ClearScene();
            active = new Scene { name = sceneName };
        }
    }
}
