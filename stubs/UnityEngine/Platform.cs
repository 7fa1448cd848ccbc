// Stand-in for the Unity engine (UnityEngine): application, time, input from the start, the IMGUI
// calls, debug log, PlayerPrefs in a file of the run folder, Resources read from Assets/Resources,
// and WWW on local files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

    public enum SystemLanguage { English, Russian, German, French, Spanish, Chinese, Japanese, Unknown }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string dataPath { get; private set; }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get; private set; }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, where it gives the index of the loaded level.
        /// </summary>
        public static int loadedLevel { get { return 0; } }

        internal static void SetRunFolder(string folder)
        {
            dataPath = Path.Combine(folder, "Assets");
            persistentDataPath = Path.Combine(folder, "persistent");
            Directory.CreateDirectory(persistentDataPath);
        }

        /// <summary>Destroys every object not given to DontDestroyOnLoad and builds the scene again.</summary>
        public static void LoadLevel(int index) { Engine.RequestReload(); }

        /// <summary>Sends OnApplicationQuit, disables everything, saves PlayerPrefs and ends the run.</summary>
        public static void Quit() { Engine.RequestQuit(); }

        /// <summary>
        /// Only logs the address in this stub, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[open url] " + url); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = Engine.FrameTime;
        public static int frameCount { get; private set; }
        public static double timeAsDouble { get; private set; }
        public static float time { get { return (float)timeAsDouble; } }
        internal static bool inFixedTimeStep;
        private static float _deltaTime;

        public static float deltaTime { get { return inFixedTimeStep ? fixedDeltaTime : _deltaTime; } }

        internal static void Reset() { timeScale = 1; frameCount = 0; timeAsDouble = 0; _deltaTime = 0; }

        internal static void BeginFrame()
        {
            frameCount++;
            // Every frame lasts the fixed Engine.FrameTime scaled by timeScale, unlike Unity,
            // where the frame time is measured.
            _deltaTime = Engine.FrameTime * timeScale;
            timeAsDouble += _deltaTime;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadMinus = 269, KeypadPlus = 270,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    /// <summary>Input as the start gives it: keys, mouse, scroll axis and device tilt.</summary>
    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _press = new HashSet<KeyCode>(), _release = new HashSet<KeyCode>(), _once = new HashSet<KeyCode>();
        private static float _scroll, _pendingScroll;
        private static bool _click;

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; set; }

        internal static void Reset()
        {
            _held.Clear(); _down.Clear(); _up.Clear(); _press.Clear(); _release.Clear(); _once.Clear();
            _scroll = _pendingScroll = 0;
            _click = false;
            acceleration = Vector3.zero;
            mousePosition = Vector3.zero;
        }

        /// <summary>Presses a key for the next frame; it is released on the frame after.</summary>
        public static void PressKey(KeyCode key) { _press.Add(key); _once.Add(key); }
        public static void HoldKey(KeyCode key) { _press.Add(key); }
        public static void ReleaseKey(KeyCode key) { _release.Add(key); }
        public static void MoveMouse(float x, float y) { mousePosition = new Vector3(x, y, 0); }
        /// <summary>Mouse button 0 down and up on the next frame, at the mouse position.</summary>
        public static void Click() { _click = true; }
        public static void Scroll(float amount) { _pendingScroll += amount; }

        internal static void BeginFrame()
        {
            foreach (KeyCode k in _release) { if (_held.Remove(k)) _up.Add(k); }
            foreach (KeyCode k in _press) { if (_held.Add(k)) _down.Add(k); }
            _press.Clear();
            _release.Clear();
            if (_click) { _down.Add(KeyCode.Mouse0); _up.Add(KeyCode.Mouse0); }
            _scroll = _pendingScroll;
            _pendingScroll = 0;
            Event.BeginFrame(_click || _down.Count > 0 ? new Event { type = _click ? EventType.MouseDown : EventType.KeyDown, mousePosition = new Vector2(mousePosition.x, Screen.height - mousePosition.y) } : null);
            _click = false;
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
            foreach (KeyCode k in _once) _release.Add(k);
            _once.Clear();
            Event.EndFrame();
        }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return _down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return _up.Contains(KeyCode.Mouse0 + button); }

        /// <summary>
        /// Only the scroll axis answers and every other name gives 0, unlike Unity, which gives
        /// values for its set-up axes and throws for names that are not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? _scroll : 0; }
    }

    public enum EventType { MouseDown, MouseUp, KeyDown, Repaint, Used }

    /// <summary>The input event of this frame, if any; during OnGUI there is always one.</summary>
    public class Event
    {
        private static Event _frame;
        public static Event current { get; private set; }

        public EventType type;
        public Vector2 mousePosition;

        public void Use() { type = EventType.Used; }

        internal static void BeginFrame(Event e) { current = _frame = e; }
        internal static void EndFrame() { current = _frame = null; }
        internal static void BeginGUI() { current = _frame ?? new Event { type = EventType.Repaint, mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) }; }
        internal static void EndGUI() { current = _frame; }
    }

    /// <summary>Immediate-mode GUI: a button is true when this frame's tap falls in its rect.</summary>
    public static class GUI
    {
        private static readonly Stack<Vector2> _groups = new Stack<Vector2>();
        private static Rect? _focus;
        private static string _typed;

        /// <summary>Text typed by the start, taken by the focused text field.</summary>
        public static void Type(string text) { _typed = text; }

        private static Rect Place(Rect r)
        {
            foreach (Vector2 o in _groups) { r.x += o.x; r.y += o.y; }
            return r;
        }

        private static bool Hit(Rect r)
        {
            Event e = Event.current;
            if (e == null || e.type != EventType.MouseDown || !r.Contains(e.mousePosition)) return false;
            e.Use();
            return true;
        }

        /// <summary>
        /// True on this frame's mouse-down and nothing is drawn, unlike Unity, whose button returns
        /// true when the mouse is released over it.
        /// </summary>
        public static bool Button(Rect position, string text) { return Hit(Place(position)); }

        public static string TextField(Rect position, string text)
        {
            Rect r = Place(position);
            if (Hit(r)) _focus = r;
            if (_typed != null && (_focus == null || _focus.Value.Equals(r)))
            {
                _focus = r;
                text = _typed;
                _typed = null;
            }
            return text;
        }

        public static void BeginGroup(Rect position) { _groups.Push(new Vector2(position.x, position.y)); }

        public static void EndGroup() { _groups.Pop(); }
    }

    public static class Debug
    {
        private static string Line(object message) { return (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace('\n', ' '); }

        public static void Log(object message) { Engine.Log(Line(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.Log("[warning] " + Line(message)); }
        public static void LogError(object message) { Engine.Log("[error] " + Line(message)); }
        public static void LogException(Exception e) { Engine.Log("[exception] " + e.GetType().Name + ": " + Line(e.Message) + " at " + Line(e.StackTrace?.Split('\n').FirstOrDefault()?.Trim())); }
    }

    /// <summary>Kept in PlayerPrefs.txt of the run folder, written when the run quits or on Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();

        private static string FilePath { get { return Path.Combine(Path.GetDirectoryName(Application.dataPath), "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            _values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split(new[] { '\t' }, 3);
                if (p.Length < 3) continue;
                _values[p[1]] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
            }
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, _values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Reads Assets/Resources/path.xml (or .txt) as a TextAsset; art has no files and loads as a blank placeholder.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            // Any path gives a blank texture or sprite, even one with no asset, unlike Unity,
            // which returns null for a missing asset.
            if (type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type))
            {
                Texture2D texture = new Texture2D(100, 100) { name = path };
                return type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)) : (Object)texture;
            }
            foreach (string ext in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>Reads local files at once; other addresses answer with an error.</summary>
    public class WWW
    {
        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always true because the constructor reads the file at once, unlike Unity, where the
        /// download completes over later frames.
        /// </summary>
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) text = File.ReadAllText(path);
            else { text = ""; error = "Couldn't open " + url; }
        }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    public static class LayerMask
    {
        private static readonly string[] _layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Wall" };

        public static int NameToLayer(string name) { return Array.IndexOf(_layers, name); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute { }

    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
