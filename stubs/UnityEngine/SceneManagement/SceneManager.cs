// Stand-in for Unity's SceneManager: loading a scene unloads the objects of the one before.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            foreach (var root in GameObject.roots.ToArray())
                Object.Destroy(root);
            active = new Scene { name = sceneName };
        }
    }
}
