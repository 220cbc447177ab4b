// A plain stand-in for Unity's scene management, not the engine. The host hands it its scenes as
// builders, one a build index, in place of the scene files that Unity would load.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Action[] builders = new Action[0];
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => builders.Length;
        public static Scene GetActiveScene() => active;

        public static void SetBuildScenes(params Action[] sceneBuilders) => builders = sceneBuilders;

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in GameObject.scene.Where(go => !go.kept).ToArray()) Object.Destroy(go);
            active = new Scene { buildIndex = sceneBuildIndex };
            builders[sceneBuildIndex]();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
