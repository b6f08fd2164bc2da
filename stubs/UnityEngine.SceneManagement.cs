// Stand-in for Unity's scene management (UnityEngine.SceneManagement): the host registers a
// builder for each scene name, and Application.LoadLevel/LoadLevelAsync switch to it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static string activeSceneName;

        public static void Register(string scene, Action build)
        {
            builders[scene] = build;
        }
    }
}
