// Stand-in for Unity's Application, PlayerPrefs, Input, Debug, Social and WWW, the inspector
// attributes and the engine's enums. Prefs live in memory; OpenURL and Quit drive nothing and are
// kept for the host to read; sign-in is a plain flag the host sets.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }
    public enum KeyCode { None, Escape }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum WrapMode { Default, Once, Loop }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string dataPath = "Assets";
        public static string persistentDataPath = "Persistent";
        public static string productName = "Police Bike Chase";
        public static string identifier = "com.example.policebikechase";
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
        public static int targetFrameRate = -1;
        public static string lastURL;
        public static bool quitRequested;

        public static int loadedLevel { get { return Engine.activeScene; } }
        public static void LoadLevel(int index) { Engine.Load(index); }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            Debug.Log("Loading scene " + index + " in the background");
            Engine.loading = new AsyncOperation { scene = index };
            return Engine.loading;
        }

        /// <summary>
        /// Only logs the address and keeps it in lastURL, whereas Unity opens it in the browser or
        /// the app that handles it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
            lastURL = url;
        }

        /// <summary>
        /// Only logs and sets quitRequested, whereas a Unity player closes the application.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Quit");
            quitRequested = true;
        }
    }

    /// <summary>
    /// Only whole numbers are kept, in memory only, so they are gone when the process ends; Unity
    /// writes prefs to disk and also stores floats and strings.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Input
    {
        /// <summary>The keys the host holds down.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        /// <summary>
        /// The score is kept only when localUser.authenticated is set, and the callback gets that
        /// same flag; Unity hands the score to the active social platform instead.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated) scores[board ?? ""] = score;
            callback(localUser.authenticated);
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    /// <summary>
    /// These attributes drop their constructor arguments, while Unity's keep them in fields such as
    /// header, min, max and tooltip.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public int order; public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute { }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated;
    }
}
