// Part of the stand-in of the Unity engine for this project, not the engine itself:
// UnityEngine.SceneManagement - one loaded scene at a time, built by the builder the host registered.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;

        public bool isLoaded => sceneName != null && sceneName == Runtime.activeScene;
        public GameObject[] GetRootGameObjects() => isLoaded ? Runtime.SceneRoots().ToArray() : new GameObject[0];
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the next frame; the operation is done after it.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Runtime.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            Runtime.sceneLoads.Add((sceneName, op));
            return op;
        }

        public static Scene GetSceneByName(string name) => new Scene { sceneName = name };

        /// <summary>Destroys the scene's roots if it is the loaded one.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.isLoaded)
            {
                foreach (var root in Runtime.SceneRoots().ToList()) Object.Destroy(root);
                Runtime.activeScene = null;
            }
            return new AsyncOperation { done = true };
        }
    }
}
