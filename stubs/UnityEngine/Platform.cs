// Stand-in for the Unity engine (UnityEngine): application paths, PlayerPrefs, the console, time,
// input, asset bundles, the Android bridge (calls are logged; there is no device), analytics
// (events are logged) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public enum LogType { Error, Warning, Log }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ComicCreator");

        /// <summary>A per-user folder; tests point it at a temporary one.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static event LogCallback logMessageReceived;

        internal static void Log(object message, LogType type)
        {
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
            // Listeners always get an empty stack trace from this stub, where Unity passes one.
            logMessageReceived?.Invoke(message?.ToString(), "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message, LogType.Log);
        public static void LogWarning(object message) => Application.Log(message, LogType.Warning);
        public static void LogError(object message) => Application.Log(message, LogType.Error);
    }

    /// <summary>Kept in a file under persistentDataPath, so a later run remembers them.</summary>
    public static class PlayerPrefs
    {
        private static string loadedFrom;
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every SetInt rewrites the whole file at once. Unity keeps changes in memory and by
            // default writes them to disk when the application quits or PlayerPrefs.Save is
            // called.
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second. Unity's value is the measured time of the last frame
        /// and varies from frame to frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    public static class Input
    {
        internal static bool mouseUp;

        /// <summary>
        /// Only button 0 can report true, and only while the internal flag is set. Unity reports a
        /// release for any mouse button.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            GC.Collect();
            return new AsyncOperation();
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }

    /// <summary>
    /// A bundle is a folder: each file is an asset named by its lower-case path inside it. A PNG
    /// loads as a blank texture or sprite of the size in its header; a .prefab file describes an
    /// object tree, one object a line, indented under its parent:
    /// "name: Component Component field=childName", where field=childName points a component's
    /// field at that child's component.
    /// </summary>
    public class AssetBundle : Object
    {
        private string folder;
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path))
                return new AssetBundle { folder = path, name = Path.GetFileName(path) };
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public string[] GetAllAssetNames()
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(folder, f).Replace('\\', '/').ToLowerInvariant())
                .OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Load(name.ToLowerInvariant(), typeof(T)) as T;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            // The asset is loaded synchronously before the request is returned. Unity loads it in
            // the background over later frames.
            return new AssetBundleRequest { asset = LoadAsset<T>(name) };
        }

        private Object Load(string name, Type type)
        {
            string path = GetAllAssetNames().FirstOrDefault(n => n == name || Path.GetFileNameWithoutExtension(n) == name);
            if (path == null)
                return null;
            if (loaded.TryGetValue(path + type, out Object asset))
                return asset;
            string file = Path.Combine(folder, path);
            string assetName = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(GameObject))
                asset = BuildPrefab(File.ReadAllLines(file));
            else
            {
                byte[] header = new byte[24];
                using (FileStream png = File.OpenRead(file))
                    png.ReadExactly(header);
                Texture2D texture = new Texture2D(BigEndian(header, 16), BigEndian(header, 20)) { name = assetName };
                asset = type == typeof(Texture2D) ? texture : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                asset.name = assetName;
            }
            return loaded[path + type] = asset;
        }

        private static int BigEndian(byte[] bytes, int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
        }

        private static GameObject BuildPrefab(string[] lines)
        {
            List<(int indent, GameObject gameObject)> open = new List<(int, GameObject)>();
            List<Action> references = new List<Action>();
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                int indent = line.Length - line.TrimStart().Length;
                string[] parts = line.Trim().Split(':');
                GameObject g = new GameObject(parts[0].Trim()) { dormant = true };
                open.RemoveAll(o => o.indent >= indent);
                if (open.Count > 0)
                    g.transform.SetParent(open[open.Count - 1].gameObject.transform, false);
                open.Add((indent, g));
                Component last = null;
                foreach (string word in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] assignment = word.Split('=');
                    if (assignment.Length == 1)
                    {
                        Assembly engine = typeof(Object).Assembly;
                        last = g.AddComponent(engine.GetType("UnityEngine.UI." + word) ?? engine.GetType("UnityEngine." + word));
                        continue;
                    }
                    Component owner = last;
                    FieldInfo field = owner.GetType().GetField(assignment[0]);
                    references.Add(() => field.SetValue(owner, g.transform.Find(assignment[1]).gameObject.GetComponent(field.FieldType)));
                }
            }
            references.ForEach(r => r());
            return open[0].gameObject;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
        public readonly int lines;

        public MultilineAttribute(int lines)
        {
            this.lines = lines;
        }
    }

    /// <summary>The Android bridge: calls are logged, and their results name what was called.</summary>
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("Android bridge: new " + className + "(" + string.Join(", ", args) + ")");
        }

        internal AndroidJavaObject(string description, bool result)
        {
            className = description;
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Result<T>(fieldName, null);

        private T Result<T>(string member, object[] args)
        {
            string description = className + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")");
            Debug.Log("Android bridge: " + description);
            if (typeof(T) == typeof(string))
                return (T)(object)(className + "." + member);
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(description, true);
            // Any other return type, including int and bool, gives its default value here, where a
            // device would return the Java method's actual result.
            return default;
        }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Goes through the internal constructor, so creating a class is not logged, unlike new
        /// AndroidJavaObject.
        /// </summary>
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace UnityEngine.Networking { }
