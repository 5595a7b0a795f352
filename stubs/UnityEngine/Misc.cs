// A plain stand-in for the Unity engine, written for this project's scripts: Debug, PlayerPrefs, Input,
// Application, Time, attributes, Animator, Animation, AudioSource, Camera, Canvas, Renderer and the blank assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Writes each message as one line to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// Keeps its values in a json file (by default playerprefs.json in the working folder; the host may set
    /// <c>FilePath</c>), written on every change, so a second run finds what the first saved.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _filePath = "playerprefs.json";

        public static string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; _values = null; }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(_filePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_filePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : string.Empty;
        }

        public static int GetInt(string key)
        {
            JsonElement e;
            int value;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out value) ? value : 0;
        }

        public static void Save()
        {
            File.WriteAllText(_filePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static KeyCode _released = KeyCode.None;

        /// <summary>True during the frame after the host called <c>PressKey</c> with that key.</summary>
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == _released; }

        /// <summary>Host API: the key counts as pressed and released during the next frame.</summary>
        public static void PressKey(KeyCode key) { _released = key; }

        internal static void EndFrame() { _released = KeyCode.None; }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Settable here, so the host can switch the network off and on.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Host API: set by <c>Quit</c>; the host stops when it sees it.</summary>
        public static bool IsQuitRequested { get; set; }

        public static void Quit() { IsQuitRequested = true; }
    }

    public static class Time
    {
        internal static double timeValue;

        /// <summary>The host's fixed step of the current frame.</summary>
        public static float deltaTime { get; internal set; }
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>Remembers the last trigger, the bools and the last state played.</summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public string LastTrigger { get; private set; }
        public string LastPlayed { get; private set; }

        public static int StringToHash(string name)
        {
            var hash = unchecked((int)2166136261);
            foreach (var c in name) { hash = unchecked((hash ^ c) * 16777619); }
            _names[hash] = name;
            return hash;
        }

        private static string NameOf(int id)
        {
            string name;
            return _names.TryGetValue(id, out name) ? name : id.ToString();
        }

        public void SetTrigger(string name) { LastTrigger = name; }
        public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }

        public bool GetBool(int id) { return GetBool(NameOf(id)); }
        public void Play(string stateName) { LastPlayed = stateName; }
    }

    /// <summary>Remembers the last clip played ("" for the default clip); playing lasts until Stop.</summary>
    public class Animation : Behaviour
    {
        public string LastPlayed { get; private set; }
        public bool isPlaying { get; private set; }

        public bool Play() { return Play(string.Empty); }

        public bool Play(string animation)
        {
            LastPlayed = animation;
            isPlaying = true;
            return true;
        }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>Writes a line to standard output for each clip it plays or stops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound: " + (clip == null ? "none" : clip.name)); }
        public void Play() { Console.WriteLine("Sound: " + (clip == null ? "none" : clip.name) + (loop ? " (loop)" : string.Empty)); }
        public void Stop() { Console.WriteLine("Sound stopped: " + (clip == null ? "none" : clip.name)); }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera of an active object in the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in EngineLoop.objects)
                {
                    if (go.destroyed || !go.activeInHierarchy) { continue; }
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) { return camera; }
                }
                return null;
            }
        }

        /// <summary>Nothing is drawn: the screen point of a world point is the point itself.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class Canvas : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    /// <summary>A font that has every character except control characters.</summary>
    public class Font : Object
    {
        public bool HasCharacter(char c) { return !char.IsControl(c); }
    }
}
