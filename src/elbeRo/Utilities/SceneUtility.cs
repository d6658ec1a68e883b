/*
 * Loads a scene and tells the caller its name once it is loaded.
 */
using System;
using UnityEngine.SceneManagement;

namespace elbeRo.Utilities
{
    public static class SceneUtility
    {
        public static void LoadScene(string sceneName, Action<string> onLoaded)
        {
            SceneManager.LoadScene(sceneName);
            if (onLoaded != null)
                onLoaded(sceneName);
        }
    }
}
