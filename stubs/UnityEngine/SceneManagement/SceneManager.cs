// Stand-in for Unity's SceneManager: loading a scene unloads the objects of the one before, then
// tells sceneLoaded.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            foreach (var root in GameObject.roots.ToArray())
                Object.Destroy(root);
            active = new Scene { name = sceneName };
            // This fires before LoadScene returns, unlike Unity, which finishes the load in the
            // next frame.
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
