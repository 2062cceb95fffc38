// Stand-in for UnityEngine.SceneManagement: scenes are built by the host (SceneManager.SceneBuilder) when loaded.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Set by the host: creates the objects of the scene of that name. Objects it creates get
        /// Awake/OnEnable after it returns, Start before their first Update.</summary>
        public static Action<string> SceneBuilder;
        internal static string s_active = "";

        public static Scene GetActiveScene() { return new Scene { name = s_active }; }

        /// <summary>At the end of the current frame (at once outside a frame): destroys the roots not kept by
        /// DontDestroyOnLoad, builds the scene, runs Awake then OnEnable.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }
    }
}
