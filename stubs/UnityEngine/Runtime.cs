// Stand-in for the Unity engine (not Unity's code): time, input, logging, player prefs, the
// application and its data folder, and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    // Simulated: the host steps frames of one fixed length.
    public static class Time
    {
        public const float FrameLength = 0.02f;

        public static float deltaTime { get { return FrameLength; } }
        public static float fixedDeltaTime { get { return FrameLength; } }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time = frameCount * FrameLength;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0f;
        }
    }

    public enum KeyCode
    {
        None,
        /// <summary>
        /// The numbers behind these names differ from Unity's, where A is 97 and the arrow keys are
        /// in the 270s. Code that casts a KeyCode to or from int gets other values here.
        /// </summary>
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha1, Alpha2, Alpha3,
        UpArrow, DownArrow, LeftArrow, RightArrow
    }

    // Fed by the host: a pressed key is down (and held) for one frame and up in the next.
    public static class Input
    {
        private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _up = new HashSet<KeyCode>();

        /// <summary>
        /// _up holds only the keys that were held last frame and not pressed this frame, so it
        /// never shares a key with _held. This method therefore gives the same answer as GetKey. A
        /// key pressed on two frames in a row reads as down on both, where Unity reports down only
        /// on the first.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return _held.Contains(key) && !_up.Contains(key); }
        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }

        public static void Press(KeyCode key)
        {
            _pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            _up = new HashSet<KeyCode>(_held.Except(_pressed));
            _held = _pressed;
            _pressed = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            _pressed.Clear();
            _held.Clear();
            _up.Clear();
        }
    }

    // One line on standard output a message.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        // Drawn in the editor's scene view only: nothing here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " at " + exception.TargetSite?.DeclaringType?.Name + "." + exception.TargetSite?.Name);
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        // The setting that names the data folder.
        public const string DataPathVariable = "NURSING_GAME_DATA";
        private static string _dataPath;

        public static string persistentDataPath
        {
            get
            {
                string path = _dataPath ?? Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NursingGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string english = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(english, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        internal static void SetDataPath(string path)
        {
            _dataPath = path;
        }
    }

    // Kept in prefs.json in the data folder, written on each change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        private static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (_prefs == null)
                {
                    _prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Prefs.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        private static void Set<T>(string key, T value)
        {
            Prefs[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        internal static void Reset()
        {
            _prefs = null;
        }
    }

    // Resources/<path>.json or .txt is a TextAsset; <path>.prefab a prefab in the stand-in's plain
    // form: one component type a line, "Child/Type" for a named child's; <path>.wav, .mp3 or .ogg a
    // blank AudioClip. A missing path gives null.
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (_loaded.TryGetValue(path, out Object asset) && asset != null)
            {
                return asset;
            }
            string file = new[] { ".json", ".txt", ".prefab", ".wav", ".mp3", ".ogg" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            switch (Path.GetExtension(file))
            {
                case null:
                    return null;
                case ".prefab":
                    asset = LoadPrefab(Path.GetFileName(path), File.ReadAllLines(file));
                    break;
                case ".json":
                case ".txt":
                    asset = new TextAsset(File.ReadAllText(file));
                    break;
                default:
                    asset = new AudioClip();
                    break;
            }
            asset.name = Path.GetFileName(path);
            _loaded[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            // Unity's Load<T> looks for an asset of type T at the path. This stub takes the first
            // file found in Load's extension order, .json before .txt, .prefab, .wav, .mp3 and
            // .ogg, and gives null if that asset is of another type. So a prefab that shares its
            // path with a .json file cannot be loaded as a GameObject.
            return Load(path) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        private static GameObject LoadPrefab(string name, string[] lines)
        {
            GameObject root = null;
            EngineHost.Build(() =>
            {
                root = new GameObject(name) { _isPrefab = true };
                foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                {
                    GameObject target = root;
                    string typeName = line;
                    if (line.Contains('/'))
                    {
                        string child = line.Substring(0, line.LastIndexOf('/'));
                        typeName = line.Substring(child.Length + 1);
                        target = root.transform.Find(child)?.gameObject;
                        if (target == null)
                        {
                            target = new GameObject(child) { _isPrefab = true };
                            target.transform.SetParent(root.transform, false);
                        }
                    }
                    Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                        .FirstOrDefault(t => (t.FullName == typeName || t.Name == typeName) && typeof(Component).IsAssignableFrom(t));
                    if (type == null)
                    {
                        throw new InvalidOperationException("prefab " + name + ": no component type " + typeName);
                    }
                    if (target.GetComponent(type) == null)
                    {
                        target.AddComponent(type);
                    }
                }
            });
            return root;
        }

        internal static void Reset()
        {
            _loaded.Clear();
        }
    }
}
