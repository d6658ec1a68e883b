// Stand-in for the Unity engine's scene management: the active scene is only a name; loading a
// scene sets it and drops the GameObjects of the scene before.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        /// <summary>The scene's GameObjects that have no parent; the host sends them each frame's messages.</summary>
        public GameObject[] GetRootGameObjects() => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(GameObject.All, g => g.transform.parent == null));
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
