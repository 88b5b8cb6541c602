// Stand-in for the engine (UnityEngine): application, screen, input, prefs, resources, log, web
// requests, and the Android device, which these machines lack (its activity logs and keeps each call).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate;
        public static string lastURL;
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".facemakeover");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Here a Data folder under the persistent path, unlike Unity, where it is the game's own
        /// data folder.
        /// </summary>
        public static string dataPath => Path.Combine(persistentDataPath, "Data");
        /// <summary>
        /// Nothing opens here; the address is only kept in lastURL and logged.
        /// </summary>
        public static void OpenURL(string url) { lastURL = url; Debug.Log("OpenURL " + url); }
        public static void LoadLevel(int index) => Engine.RequestScene(index);
        // The renderer is not rebuilt: the screen is blank.
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size that any code may set, unlike Unity, where these are read-only and
        /// report the real display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static bool held, down, up;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 ever reports here; Unity also reports the other buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // Host side: a finger on the screen and the keys, for the next frame.
        public static void Touch(Vector3 position, bool press, bool release)
        {
            mousePosition = position;
            down |= press; up |= release;
            held = !release;
        }
        public static void PressKey(KeyCode key) => keys.Add(key);
        internal static void EndFrame() { down = up = false; keys.Clear(); }
        internal static void Clear() { EndFrame(); held = false; mousePosition = Vector3.zero; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        internal static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => HasKey(key) ? int.Parse(Values[key]) : 0;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Changes reach the file only through Save here, unlike Unity, which also writes them when
        /// the application quits.
        /// </summary>
        public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    // Files under Resources/ beside the running program.
    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Only .xml, .txt and .png files are found here, tried in that order.
        /// </summary>
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object found) && found) return found;
            string file = Path.Combine(Root, path);
            Object asset = null;
            if (System.IO.File.Exists(file + ".xml")) asset = new TextAsset(System.IO.File.ReadAllText(file + ".xml"));
            else if (System.IO.File.Exists(file + ".txt")) asset = new TextAsset(System.IO.File.ReadAllText(file + ".txt"));
            else if (System.IO.File.Exists(file + ".png")) asset = LoadTexture(file + ".png");
            if (asset != null) { asset.name = Path.GetFileName(path); cache[path] = asset; }
            return asset;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.png").OrderBy(f => f).Select(f =>
            {
                Texture2D tex = (Texture2D)Load(Path.Combine(folder, Path.GetFileNameWithoutExtension(f)));
                if (typeof(T) != typeof(Sprite)) return tex as T;
                Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                s.name = tex.name;
                return s as T;
            }).ToArray();
        }

        static Texture2D LoadTexture(string file)
        {
            var tex = new Texture2D(2, 2);
            tex.LoadImage(System.IO.File.ReadAllBytes(file));
            return tex;
        }

        /// <summary>
        /// Does nothing here, and the cache keeps every loaded asset.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public enum LogType { Error, Log, Exception }

    public static class Debug
    {
        // Host side: what was logged, in order.
        public static readonly List<(LogType type, string message)> logs = new List<(LogType, string)>();
        public static bool echo = true;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception ex) => Write(LogType.Exception, ex.GetType().Name + ": " + ex.Message + "\n" + string.Join("\n", (ex.StackTrace ?? "").Split('\n').Take(3)));
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            logs.Add((type, text));
            if (echo) Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
        }
    }

    // No network here: only file:// addresses are read.
    public class WWW : IDisposable
    {
        public byte[] bytes { get; }
        public string error { get; }
        public WWW(string url)
        {
            const string scheme = "file://";
            if (url.StartsWith(scheme) && System.IO.File.Exists(url.Substring(scheme.Length))) bytes = System.IO.File.ReadAllBytes(url.Substring(scheme.Length));
            else error = url.StartsWith(scheme) ? "Couldn't open file " + url : "Cannot resolve destination host";
        }
        public Texture2D textureNonReadable
        {
            get { var tex = new Texture2D(2, 2); tex.LoadImage(bytes); return tex; }
        }
        public void Dispose() { }
    }

    public class WWWForm
    {
        public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => fields[fieldName] = contents;
    }

    public class AndroidJavaObject : IDisposable
    {
        // Host side: every call that reached the device, in order.
        public static readonly List<(string method, object[] args)> calls = new List<(string, object[])>();
        public void Call(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            Debug.Log("Android: " + methodName + "(" + string.Join(", ", args) + ")");
        }
        /// <summary>
        /// Gives a new empty object whatever the field name, unlike Unity, which reads the static
        /// Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass() { }
        public AndroidJavaClass(string className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) => Engine.RequestScene(index);
    }
}
