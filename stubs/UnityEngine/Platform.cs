// Stand-in for Unity (Debug, PlayerPrefs, Application, Screen, Input, Camera, enums), not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }
    public enum HideFlags { HideInHierarchy = 1, NotEditable = 8, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10 }
    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum KeyCode { Escape = 27 }

    public static class Debug
    {
        /// <summary>
        /// Fixed to true here; in Unity it is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get; } = true;
        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }
        /// <summary>
        /// Draws nothing here; Unity draws the line in the editor's Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        /// <summary>
        /// The context argument is ignored here, whereas Unity uses it to highlight that object
        /// when the Console entry is selected.
        /// </summary>
        private static void Write(LogType type, object message, Object context)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + (message ?? "Null"));
            Application.RaiseLogMessage((message ?? "Null").ToString(), type);
        }
    }

    /// <summary>Preferences kept in a small text file (key, type and value per line).</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string filePath = Path.Combine(Path.GetTempPath(), "unity-playerprefs.txt");

        /// <summary>Host-side: the file the preferences are kept in. Setting it reloads them.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(filePath)) return values;
                foreach (string line in File.ReadAllLines(filePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Uri.UnescapeDataString(p[0]), v = Uri.UnescapeDataString(p[2]);
                    values[key] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        /// <summary>
        /// Only this call writes the file here, whereas Unity also writes preferences to disk by
        /// itself when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(filePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed to Android here, as are the reachability and language below, whereas Unity reports
        /// the device it runs on.
        /// </summary>
        public static RuntimePlatform platform { get; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;

        /// <summary>
        /// Only prints the URL here; Unity hands it to the device to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLogMessage(string message, LogType type) { if (logMessageReceived != null) logMessageReceived(message, Environment.StackTrace, type); }
    }

    /// <summary>Quality levels as a player's project settings would list them.</summary>
    public static class QualitySettings
    {
        public static string[] names { get; } = { "Low", "Medium", "High" };
        /// <summary>
        /// Does nothing here, so the level never changes; Unity switches to the given quality
        /// level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed width, height and dpi here, whereas Unity reports the actual display.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
        public static float dpi { get; } = 420f;
    }

    public struct Touch
    {
        private int m_FingerId;
        private Vector2 m_Position;
        private TouchPhase m_Phase;

        public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
        public Vector2 position { get { return m_Position; } set { m_Position = value; } }
        public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
    }

    /// <summary>Input as set by the host through EngineHost; Down/Up are true only in the frame they happened.</summary>
    public static class Input
    {
        private static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static bool touchSupported { get; } = true;
        /// <summary>
        /// A fixed vector here; Unity reads the device's accelerometer.
        /// </summary>
        public static Vector3 acceleration { get; } = new Vector3(0f, 0f, -1f);
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
        private static bool backReleased;

        /// <summary>Escape is the device's back button, the only key the host presses; "Cancel" is the same button.</summary>
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && backReleased; }
        /// <summary>
        /// Any name other than "Cancel" gives false here, whereas Unity throws an ArgumentException
        /// for a button that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonUp(string buttonName) { return buttonName == "Cancel" && backReleased; }

        internal static void SetMouseButton(int button, bool down)
        {
            if (down && !mouseHeld[button]) mouseDown[button] = true;
            if (!down && mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = down;
        }

        internal static void SetTouches(Touch[] t) { touchList = t ?? new Touch[0]; }
        internal static void PressBack() { backReleased = true; }

        internal static void EndFrame()
        {
            backReleased = false;
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            // Began/Ended touches last one frame: afterwards a held touch is Stationary, an ended one is gone.
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(mouseHeld, 0, 3);
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public static partial class EngineHost
    {
        /// <summary>Sets the current touches (phases as the host wants them for this frame).</summary>
        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }
        /// <summary>Presses and releases the back button (Escape) in this frame.</summary>
        public static void PressBack() { Input.PressBack(); }
    }

    /// <summary>A camera with a simple projection: orthographic (size = half height in world units) or perspective (fieldOfView).</summary>
    public class Camera : Behaviour
    {
        private static Camera mainCamera;
        /// <summary>
        /// Cameras start orthographic here, whereas a camera newly added in Unity starts in
        /// perspective mode.
        /// </summary>
        [SerializeField] private bool m_Orthographic = true;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        public bool orthographic { get { return m_Orthographic; } }
        public float orthographicSize { get { return m_OrthographicSize; } }
        public float fieldOfView { get { return m_FieldOfView; } }

        /// <summary>The first enabled camera on an active object (tag "MainCamera" preferred).</summary>
        public static Camera main
        {
            // Falls back to the first enabled camera with any tag, whereas Unity returns null when
            // no enabled camera is tagged "MainCamera".
            get
            {
                if (mainCamera != null && mainCamera.isActiveAndEnabled) return mainCamera;
                Camera[] all = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                mainCamera = all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
                return mainCamera;
            }
        }

        private float HalfHeightAt(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeightAt(local.z), ppu = Screen.height / (2f * half);
            return new Vector3(Screen.width / 2f + local.x * ppu, Screen.height / 2f + local.y * ppu, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = HalfHeightAt(position.z), ppu = Screen.height / (2f * half);
            var local = new Vector3((position.x - Screen.width / 2f) / ppu, (position.y - Screen.height / 2f) / ppu, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_InTangent;
        [SerializeField] private float m_OutTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; }
        public float time { get { return m_Time; } }
        public float value { get { return m_Value; } }
        public float inTangent { get { return m_InTangent; } }
        public float outTangent { get { return m_OutTangent; } }
    }

    /// <summary>Keys with Hermite interpolation by their tangents (infinite tangents step); clamped outside the keys.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys ?? new Keyframe[0]; }
        public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } }
        public int length { get { return m_Keys.Length; } }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 0;
            while (time > m_Keys[i + 1].time) i++;
            Keyframe a = m_Keys[i], b = m_Keys[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
