// Stand-in for Unity's SceneManager (the engine is absent here). The scenes are not written: a
// scene is the few lines that create its root objects, registered by the start (host/). LoadScene
// unloads what is not DontDestroyOnLoad and loads the scene at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName) { PlayerLoop.s_PendingScene = sceneName; }

        internal static void LoadNow(string sceneName)
        {
            if (!s_Scenes.TryGetValue(sceneName, out Action build))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            PlayerLoop.UnloadScene();
            build();
        }
    }
}
