// A plain stand-in for the Unity engine, written for this project's scripts: scenes. A scene is what the
// builder the host registered under its name creates; its objects are the root objects made while it runs
// (with their children), and unloading destroys them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
    }

    public enum LoadSceneMode
    {
        Additive = 1
    }

    public static class SceneManager
    {
        /// <summary>The scene of the objects made outside any scene builder.</summary>
        private const string MainScene = "main";

        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly List<string> _loaded = new List<string>();
        internal static string sceneForNewObjects = MainScene;

        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>Host API: the builder that creates the objects of that scene.</summary>
        public static void RegisterScene(string name, Action builder) { _builders[name] = builder; }

        /// <summary>Runs the scene's builder at once (the mode is not looked at); the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Action builder;
            if (!_builders.TryGetValue(sceneName, out builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded.");
                return null;
            }
            var previous = sceneForNewObjects;
            sceneForNewObjects = sceneName;
            try { builder(); }
            finally { sceneForNewObjects = previous; }
            _loaded.Add(sceneName);
            return new AsyncOperation { isDone = true };
        }

        /// <summary>Destroys the scene's objects at once and raises sceneUnloaded; false if it is not loaded.</summary>
        public static bool UnloadScene(string sceneName)
        {
            if (!_loaded.Remove(sceneName)) { return false; }
            foreach (var go in EngineLoop.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && go.sceneName == sceneName) { EngineLoop.DestroyNow(go); }
            }
            if (sceneUnloaded != null) { sceneUnloaded(new Scene()); }
            return true;
        }

        internal static void Clear()
        {
            _builders.Clear();
            _loaded.Clear();
            sceneForNewObjects = MainScene;
            sceneUnloaded = null;
        }
    }
}
