// A plain stand-in for the Unity engine's scene manager. No scene files: the host registers a
// builder under each scene's name, which makes that scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        /// <summary>The name of the scene last loaded.</summary>
        public static string loadedScene { get; private set; }

        public static void Register(string name, Action build) => builders[name] = build;

        /// <summary>Loads at the end of the frame; a name never registered loads nothing.</summary>
        public static void LoadScene(string sceneName)
        {
            if (builders.ContainsKey(sceneName))
                pending = sceneName;
            else
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build");
        }

        /// <summary>Destroys every object of the loaded scene and builds the pending one.</summary>
        internal static void LoadPending()
        {
            if (pending == null)
                return;
            loadedScene = pending;
            pending = null;
            Engine.Clear();
            builders[loadedScene]();
        }

        internal static void Reset()
        {
            pending = null;
            loadedScene = null;
        }
    }
}
