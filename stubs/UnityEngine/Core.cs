// Stand-in for Unity's Time, Random, Debug, Application, Cursor and WWW.EscapeURL.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedTime { get; private set; }
        /// <summary>
        /// Both read the frame's unscaledTime here. In Unity, fixedUnscaledTime is the unscaled
        /// time of the current fixed step, and realtimeSinceStartup is wall-clock time that also
        /// advances within a frame.
        /// </summary>
        public static float fixedUnscaledTime => unscaledTime;
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - s_levelLoadTime;
        public static int frameCount { get; private set; }
        static float s_levelLoadTime, s_frameTime, s_frameDelta;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = s_levelLoadTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }

        internal static void BeginFrame(float length)
        {
            frameCount++;
            unscaledDeltaTime = length;
            unscaledTime += length;
            deltaTime = length * timeScale;
            time += deltaTime;
        }

        // Inside FixedUpdate, time and deltaTime read the fixed step's values, as in Unity.
        internal static void BeginFixedStep()
        {
            s_frameTime = time;
            s_frameDelta = deltaTime;
            fixedTime += fixedDeltaTime;
            time = fixedTime;
            deltaTime = fixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            time = s_frameTime;
            deltaTime = s_frameDelta;
        }

        internal static void LevelLoaded() => s_levelLoadTime = time;
    }

    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal int m_seed;
            internal int m_draws;
        }

        static State s_state = new State { m_seed = Environment.TickCount };
        static System.Random s_random = new System.Random(s_state.m_seed);

        /// <summary>
        /// Draws come from System.Random, so a seed gives other numbers than Unity's generator. The
        /// state is the seed plus a draw count, and setting it replays that many draws.
        /// </summary>
        static double Next()
        {
            s_state.m_draws++;
            return s_random.NextDouble();
        }

        public static State state
        {
            get => s_state;
            set
            {
                s_state = value;
                s_random = new System.Random(value.m_seed);
                for (int i = 0; i < value.m_draws; i++) s_random.NextDouble();
            }
        }

        public static void InitState(int seed) => state = new State { m_seed = seed };
        /// <summary>
        /// NextDouble stays below 1, so value and the float Range never return 1 or max here.
        /// Unity's are inclusive of both ends.
        /// </summary>
        public static float value => (float)Next();
        public static float Range(float min, float max) => min + (float)Next() * (max - min);
        /// <summary>
        /// A max at or below min gives min here. Unity, for a max below min, picks from between the
        /// two.
        /// </summary>
        public static int Range(int min, int max) => max <= min ? min : min + (int)(Next() * (max - min));
        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = Next() * Math.PI * 2, r = Math.Sqrt(Next());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = Next() * 2 - 1, a = Next() * Math.PI * 2, r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(Next(), 1.0 / 3.0);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }

        static void Write(LogType type, object message)
        {
            string text = message is Exception e ? $"{e.GetType().Name}: {e.Message}" : message?.ToString() ?? "Null";
            string line = text.Replace("\r", "").Replace("\n", " ");
            Console.WriteLine(type == LogType.Log ? line : $"{type}: {line}");
            Application.RaiseLog(text, message is Exception ex ? ex.StackTrace ?? "" : "", type);
        }
    }

    public enum RuntimePlatform { LinuxPlayer = 13 }
    public enum SystemLanguage { ChineseSimplified = 40, English = 10, Unknown = 43 }

    public static class Application
    {
        /// <summary>The environment variable that holds persistentDataPath.</summary>
        public const string DataPathVariable = "ELLEDEX_DATA_PATH";

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".elledex");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// These are fixed values here, while Unity reports the real platform, system language and
        /// build version.
        /// </summary>
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";
        public static bool isQuitting { get; private set; }
        public static void Quit()
        {
            isQuitting = true;
            Engine.Quit();
        }
        /// <summary>
        /// Only logs here; Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"OpenURL {url}");
    }

    public enum CursorMode { Auto, ForceSoftware }
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        /// <summary>The texture last set; the stand-in draws no cursor.</summary>
        public static Texture2D texture { get; private set; }
        /// <summary>
        /// The hotspot and cursorMode are dropped.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s);
    }
}
