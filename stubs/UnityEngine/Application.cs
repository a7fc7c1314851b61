// Stand-in for the engine's API: Debug, Application, Screen, settings, Resources, TextAsset and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
        /// <summary>Scene-view drawing only: nothing here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        /// <summary>The device the game is built for.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier { get { return "com.arena.game"; } }
        public static bool quitRequested;
        public static event Action onQuit;
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
        public static void Quit()
        {
            Console.Out.WriteLine("Application.Quit");
            quitRequested = true;
            onQuit?.Invoke();
        }
    }

    public static class QualitySettings { public static int vSyncCount { get; set; } }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    /// <summary>A text file's contents.</summary>
    public class TextAsset : Object
    {
        readonly string m_text;
        public TextAsset(string text) { m_text = text ?? ""; }
        public string text { get { return m_text; } }
        public override string ToString() { return m_text; }
    }

    /// <summary>Assets by name: what the start registered (no files are read here).</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>What Load(path) returns; a GameObject becomes a template outside the scene.</summary>
        public static void Register(string path, Object asset)
        {
            var go = asset as GameObject;
            if (go != null) Engine.MakeAsset(go);
            assets[path] = asset;
        }
        internal static void Clear() { assets.Clear(); }
        public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) && o != null ? o : null; }
        /// <summary>Frees an asset's memory in the engine; the stand-in holds nothing to free.</summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The game runs in one scene; the code imports this namespace without calling into it.</summary>
    public static class SceneManager { }
}
