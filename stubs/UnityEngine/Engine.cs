// Stand-in for the Unity engine: time, logging, resources, saved settings, animation and scenes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public static class Random
    {
        static readonly System.Random s_random = new System.Random();
        public static int Range(int min, int max) { return s_random.Next(min, max); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 and writable here; in Unity, Screen.width and Screen.height are
        /// read-only and report the current screen or window size.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public static class LayerMask
    {
        static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_layers, layerName); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset from the output's Resources folder (path plus .txt), null when no file backs it; a
        /// GameObject (art) is a blank placeholder named after its path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any path gives a new GameObject here, even one that names no asset, whereas Unity's
            // Resources.Load returns null when nothing is found at the path.
            if (typeof(T) == typeof(GameObject))
                return (T)(Object)new GameObject(path);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return s_values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetString(string key, string value) { s_values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return s_values.TryGetValue(key, out object v) ? (string)v : defaultValue; }
        public static void DeleteAll() { s_values.Clear(); }
    }

    public enum TextureFormat { RGB24 }

    /// <summary>No real pixels.</summary>
    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60.0f;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        /// <summary>
        /// Only stored: isPlaying here ends after the clip's length whatever the speed, while in
        /// Unity speed scales how fast the state plays.
        /// </summary>
        public float speed = 1.0f;
    }

    /// <summary>A clip plays until its length has passed in frames (Time.time).</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        AnimationClip m_playing;
        float m_playStart;
        public AnimationClip clip;

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            m_clips[newName] = clip;
        }

        public AnimationClip GetClip(string name) { return m_clips.TryGetValue(name, out AnimationClip c) ? c : null; }
        public bool isPlaying { get { return null != m_playing && Time.time - m_playStart < m_playing.length; } }
        public bool IsPlaying(string name) { return isPlaying && m_playing.name == name; }
        public bool Play() { return null != clip && Play(clip.name); }

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (null == c)
                return false;
            m_playing = c;
            m_playStart = Time.time;
            return true;
        }

        /// <summary>
        /// Switches to the clip at once, unlike Unity's CrossFade, which blends from the current
        /// animation over a fade length.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }

        public AnimationState this[string name]
        {
            get
            {
                if (null == GetClip(name))
                    return null;
                if (!m_states.ContainsKey(name))
                    m_states[name] = new AnimationState();
                return m_states[name];
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>There are no scenes: LoadScene records the name of the scene asked for.</summary>
    public static class SceneManager
    {
        static Scene s_active;
        public static void LoadScene(string sceneName) { s_active.name = sceneName; }
        public static Scene GetActiveScene() { return s_active; }
    }
}
