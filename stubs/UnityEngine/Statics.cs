// Stand-in for the Unity engine's services: Input, Time, Application, PlayerPrefs (in memory, one
// set per game instance), Debug, Random (seeded per instance), QualitySettings, GUI.Button, scene
// loading, Animator, AudioSource, textures and sprites, WaitForSeconds and the inspector attributes.
using System;

namespace UnityEngine
{
    public enum KeyCode { Escape, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6 }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key) || Engine.down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// A fixed 1/30 s frame scaled by timeScale, not the measured frame time Unity gives.
        /// </summary>
        public static float deltaTime { get { return timeScale / 30f; } }
    }

    public static class Application
    {
        public static string version { get { return "1.0"; } }

        public static void Quit()
        {
            Engine.quit = true;
            Engine.print("quit");
        }

        public static void OpenURL(string url)
        {
            Engine.print("opened " + url);
        }
    }

    public static class PlayerPrefs
    {
        static T Get<T>(string key, T otherwise)
        {
            object v;
            return Engine.prefs.TryGetValue(key, out v) && v is T ? (T)v : otherwise;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { Engine.prefs[key] = value; }
        public static void SetString(string key, string value) { Engine.prefs[key] = value; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.log(message + ""); }
        public static void LogError(object message) { Engine.log(message + ""); }
    }

    public static class Random
    {
        public static int Range(int min, int max) { return Engine.random.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max is never returned; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)Engine.random.NextDouble() * (max - min); }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class GUI
    {
        public static bool Button(Rect position, Texture image)
        {
            return Engine.mouseDown && position.Contains(Engine.mousePosition);
        }
    }

    public class Animator : Behaviour
    {
        internal readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class AudioSource : Behaviour
    {
        internal int plays;
        /// <summary>
        /// Always false, even right after Play; Unity reports true while the clip plays.
        /// </summary>
        public bool isPlaying { get { return false; } }
        public void Play() { plays++; }
    }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        readonly int w, h;
        public Texture2D(int width, int height) { w = width; h = height; }
        public override int width { get { return w; } }
        public override int height { get { return h; } }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored; the sprite only keeps the texture and its name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name, texture = texture };
        }

        public Texture2D texture;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is swapped at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }
    }
}
