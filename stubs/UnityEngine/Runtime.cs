// Stand-in for Unity's Time, Input, Debug, Application, PlayerPrefs and Screen: set by the host's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Not smoothed as in Unity; it is just deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Summed from the host's frame steps rather than read from the wall clock as in Unity, so
        /// it stops whenever the host stops stepping.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameStep;
        /// <summary>
        /// Same as time here, where Unity gives the start of the current fixed step.
        /// </summary>
        public static float fixedTime { get { return time; } }
        /// <summary>
        /// Only stored: Advance never caps dt with it, while Unity caps deltaTime at this value.
        /// </summary>
        public static float maximumDeltaTime { get; set; } = 0.3333f;
        public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            scale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f; frameCount = 0;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    // What the host types for one frame: touches, keys pressed, the mouse.
    public class FrameInput
    {
        public Touch[] touches = new Touch[0];
        public KeyCode[] keys = new KeyCode[0];
        public bool mouseDown;
        public bool mouseUp;
        public Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
    }

    public static class Input
    {
        static readonly Queue<FrameInput> queued = new Queue<FrameInput>();
        static FrameInput current = new FrameInput();
        static Vector3 mouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

        public static void Queue(FrameInput frame) { queued.Enqueue(frame); }
        public static int QueuedFrames { get { return queued.Count; } }
        internal static void BeginFrame()
        {
            current = queued.Count > 0 ? queued.Dequeue() : new FrameInput();
            // The pointer only moves on frames with a press, release or touch, unlike Unity, which
            // tracks it all the time.
            if (current.mouseDown || current.mouseUp || current.touches.Length > 0) mouse = current.mousePosition;
        }
        internal static void Reset() { queued.Clear(); current = new FrameInput(); }

        public static Touch[] touches { get { return current.touches.ToArray(); } }
        public static int touchCount { get { return current.touches.Length; } }
        public static Touch GetTouch(int index) { return current.touches[index]; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return mouse; } }
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && current.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && current.mouseUp; }
        /// <summary>
        /// Only button 0 exists, and holding is not tracked: this is true only on a mouseDown
        /// frame, unlike Unity, where it stays true while the button is held.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && current.mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return current.keys.Contains(key); }
        /// <summary>
        /// Likewise, a listed key counts as held only on the frame that lists it, and GetKeyUp is
        /// always false, unlike Unity.
        /// </summary>
        public static bool GetKey(KeyCode key) { return current.keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k); }
        public static bool GetKey(string name) { return Enum.TryParse(name, true, out KeyCode k) && GetKey(k); }
        public static bool anyKeyDown { get { return current.keys.Length > 0 || current.mouseDown; } }
        public static bool anyKey { get { return anyKeyDown; } }
        /// <summary>
        /// Every axis reads 0 here, unlike Unity's configured input axes.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool WriteToConsole = true;
        public static bool isDebugBuild { get { return true; } }

        static void Write(LogType type, string message, string stack)
        {
            if (WriteToConsole)
                Console.WriteLine(type == LogType.Log ? message : type + ": " + message + (stack.Length > 0 ? "\n" + stack : ""));
            Application.Report(message, stack, type);
        }
        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", ""); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", ""); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception)
        {
            // Keeps only the first six stack lines, where Unity logs the whole trace.
            string stack = string.Join("\n", (exception.StackTrace ?? "").Split('\n').Take(6).Select(l => l.TrimEnd()));
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, stack);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Report(string message, string stack, LogType type) { logMessageReceived?.Invoke(message, stack, type); }

        // The game's own platform, so its Android paths run (through the stand-ins registered for AndroidJavaClass).
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        // A setting: GAME_DATA_PATH points saved data at a folder of the host's choosing (tests use a fresh one).
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "boat-runner");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static string dataPath { get { return Path.Combine(Resources.Root, "..", "Data"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string loadedLevelName { get { return Engine.LoadedScene; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestScene(name); return new AsyncOperation(); }
        /// <summary>
        /// Only logs the URL; nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    // Real storage: one JSON file under Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return data;
            }
        }
        internal static void Reload() { data = null; }
        static void Set(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, (double)value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 at 160 dpi, where Unity reports the real display; Camera's screen
        /// conversions and the default mouse position use these values.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
    }
}
