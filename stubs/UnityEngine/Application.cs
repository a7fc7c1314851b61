// Stand-in for the engine's API: Debug, Application, Screen, Resources, TextAsset, ScriptableObject and settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0) { }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static bool isDebugBuild { get { return false; } }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.game.arena"; } }
        public static string productName { get { return "Arena"; } }
        public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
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

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "headless-device"; } }
        public static string deviceModel { get { return "Headless"; } }
        public static string operatingSystem { get { return "Android OS (headless)"; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get { return 420; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly string m_text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_text = text ?? ""; }
        public string text { get { return m_text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_text); } }
        public override string ToString() { return m_text; }
    }

    /// <summary>Assets by name: what the start registered (no files are read here).</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset)
        {
            var go = asset as GameObject;
            if (go != null) Engine.MakeAsset(go);
            if (asset != null && string.IsNullOrEmpty(asset.name)) asset.name = System.IO.Path.GetFileName(path);
            assets[Normalize(path)] = asset;
        }
        static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }
        internal static void Clear() { assets.Clear(); }
        public static Object Load(string path)
        {
            Object o;
            return assets.TryGetValue(Normalize(path), out o) && o != null ? o : null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static Object Load(string path, Type type) { var o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string p = Normalize(path);
            foreach (var kv in assets)
                if ((p.Length == 0 || kv.Key == p || kv.Key.StartsWith(p + "/")) && kv.Value is T) list.Add((T)kv.Value);
            return list.ToArray();
        }
        public static void UnloadUnusedAssets() { }
        /// <summary>Frees an asset's memory in the engine; the stand-in holds nothing to free.</summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = "Main", buildIndex = 0 }; }
    }
}
