// Stand-in for the Unity engine's platform services: PlayerPrefs, Application, Screen, Input, Debug, GUILayout, Resources, Handheld, AudioListener.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323
    }

    public static class Application
    {
        static string dataPath;
        static SystemLanguage? language;

        /// <summary>
        /// This property can be set here and is Android by default, whereas Unity's platform is
        /// read-only and reports the player actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string identifier { get; set; } = "com.velmenex.basketball";

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    // The folder comes from GAME_DATA_DIR or from a folder under local app data
                    // named by identifier, and it can be set; Unity picks its own per-platform
                    // folder and gives no setter.
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(local)) local = Path.GetTempPath();
                    dataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(local, "unity-standin", identifier);
                }
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return language ?? (language = FromCulture(CultureInfo.CurrentUICulture)).Value; }
            set { language = value; }
        }

        static SystemLanguage FromCulture(CultureInfo c)
        {
            string two = c.TwoLetterISOLanguageName;
            if (two == "zh") return SystemLanguage.ChineseSimplified;
            if (two == "iv" || two == "" || two == "en") return SystemLanguage.English;
            while (!c.IsNeutralCulture && c.Parent != CultureInfo.InvariantCulture) c = c.Parent;
            return Enum.TryParse(c.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
        }

        /// <summary>
        /// Quit only raises Engine.QuitRequested, where Unity closes the player, and OpenURL only
        /// logs the address instead of opening it.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        internal static void Reset()
        {
            width = 720;
            height = 1280;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public static class Debug
    {
        public static TextWriter Output = Console.Out;
        public static void Log(object message) => Output.WriteLine(message);
        public static void LogWarning(object message) => Output.WriteLine("Warning: " + message);
        public static void LogError(object message) => Output.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Output.WriteLine("Exception: " + exception);
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, (char type, string value)> data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        internal static void Reload() => data = null;

        static Dictionary<string, (char, string)> Data
        {
            get
            {
                if (data != null && loadedFrom == FilePath) return data;
                loadedFrom = FilePath;
                data = new Dictionary<string, (char, string)>();
                if (File.Exists(loadedFrom))
                {
                    foreach (string line in File.ReadAllLines(loadedFrom, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3 && p[0].Length == 1) data[Unescape(p[1])] = (p[0][0], Unescape(p[2]));
                    }
                }
                return data;
            }
        }

        static string Escape(string s) => Uri.EscapeDataString(s);
        static string Unescape(string s) => Uri.UnescapeDataString(s);

        static void Set(string key, char type, string value)
        {
            Data[key] = (type, value);
            // Every set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save is called or the player quits.
            Save();
        }

        static string Get(string key, char type)
        {
            return Data.TryGetValue(key, out (char type, string value) v) && v.type == type ? v.value : null;
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, (char type, string value)> kv in Data)
            {
                sb.Append(kv.Value.type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool held, down, up;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;

        public static void SetMouse(Vector3 position, bool pressed)
        {
            mouse = position;
            if (pressed == held) return;
            held = pressed;
            if (pressed) down = true;
            else up = true;
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false, unlike Unity, which
        /// reports every mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key) || (key == KeyCode.Mouse0 && down);

        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held = false;
            mouse = Vector3.zero;
        }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        static readonly List<string> taps = new List<string>();
        static List<string> drawing = new List<string>();

        public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();

        public static void Tap(string label) => taps.Add(label);

        /// <summary>
        /// This returns true only when Tap queued the same label for this pass, and each tap is
        /// used once; Unity returns true when the drawn button is clicked.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            drawing.Add(text);
            return taps.Remove(text);
        }
        public static void Label(string text, params GUILayoutOption[] options) => drawing.Add(text);
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }

        internal static void BeginPass() => drawing = new List<string>();
        internal static void EndPass()
        {
            Drawn = drawing;
            taps.Clear();
        }
        internal static void Reset()
        {
            taps.Clear();
            drawing = new List<string>();
            Drawn = drawing;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) => data = Encoding.UTF8.GetBytes(text);
        internal TextAsset(byte[] bytes) => data = bytes;
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            // Only text assets load, read from files under the Resources folder beside the program
            // with the first matching extension; any other asset type gives null, where Unity
            // loads it from built resources.
            if (!typeof(TextAsset).IsAssignableFrom(type) && type != typeof(Object)) return null;
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in new[] { ".txt", ".json", ".bytes", "" })
            {
                if (File.Exists(basePath + ext)) return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }
}
