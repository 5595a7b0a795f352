// A plain stand-in for the Unity engine, written for this project's scripts: Resources. A GameObject is the
// prefab the host registered under the path; a TextAsset is the file Resources/<path>.json beside the program;
// any other asset (Sprite, AudioClip, Material...) is a blank asset named by the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> _builders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        // A prefab is a template kept out of the scene (no Awake, not found, not updated); Instantiate makes
        // live copies of it. Objects made while build runs are part of it.
        private static GameObject CreatePrefab(Func<GameObject> build)
        {
            EngineLoop.templateDepth++;
            try { return build(); }
            finally { EngineLoop.templateDepth--; }
        }

        /// <summary>Host API: the prefab under that path, built by <paramref name="build"/> when first loaded, as a
        /// template kept out of the scene (no Awake, not found, not updated) that Instantiate copies.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { _builders[path] = build; }

        public static T Load<T>(string path) where T : Object
        {
            var key = typeof(T).FullName + ":" + path;
            Object asset;
            if (_loaded.TryGetValue(key, out asset)) { return (T)asset; }
            Func<GameObject> build;
            if (typeof(T) == typeof(GameObject))
            {
                asset = _builders.TryGetValue(path, out build) ? CreatePrefab(build) : null;
            }
            else if (typeof(T) == typeof(TextAsset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                asset = File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(typeof(T), true);
            }
            if (asset == null) { return null; }
            asset.name = path;
            _loaded[key] = asset;
            return (T)asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        internal static void Clear()
        {
            _builders.Clear();
            _loaded.Clear();
        }
    }
}
