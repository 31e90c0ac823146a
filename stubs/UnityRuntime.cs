// Stand-in for the rest of the Unity engine that the game's scripts use (UnityEngine and
// UnityEngine.Events): time, screen, log, data path, audio, renderers, attributes, events, and
// Resources read from the game's Resources folder. It exists so the scripts can run here without
// Unity; nothing is heard or drawn.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        internal static float _now;

        /// <summary>
        /// Every frame lasts the same, 50 frames a second.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float realtimeSinceStartup => (float) _clock.Elapsed.TotalSeconds;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Settable, so a test can point it elsewhere.
        /// </summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LightBeams");
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// The clip set is what plays; nothing is heard.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play()
        {
        }
    }

    public class MeshRenderer : Component
    {
        public Material[] materials;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the program. Data files (.asset, .prefab) are JSON:
    /// an asset's fields, or a prefab's GameObject tree; any other file is a named blank placeholder.
    /// A path that names no file gives null.
    /// </summary>
    public static class Resources
    {
        private static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        private static readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new TypeBinder(),
            Converters = { new ReferenceConverter() }
        });

        public static T Load<T>(string path) where T : Object
        {
            return (T) Load(path, typeof(T));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            return !Directory.Exists(folder)
                ? new T[0]
                : Directory.GetFiles(folder).OrderBy(f => f)
                    .Select(f => Load<T>(path + "/" + Path.GetFileNameWithoutExtension(f))).ToArray();
        }

        internal static string Find(string path)
        {
            var folder = Path.GetDirectoryName(Path.Combine(Root, path));
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
        }

        private static Object Load(string path, Type type)
        {
            var key = type.Name + ":" + path;
            if (_loaded.TryGetValue(key, out var loaded))
            {
                return loaded;
            }
            var file = Find(path);
            if (file == null)
            {
                return null;
            }
            var obj = type == typeof(GameObject)
                ? new GameObject(null, false) { _data = JObject.Parse(File.ReadAllText(file)) }
                : (Object) Activator.CreateInstance(type);
            if (obj is ScriptableObject)
            {
                _serializer.Populate(new JsonTextReader(new StringReader(File.ReadAllText(file))), obj);
            }
            obj.name = Path.GetFileNameWithoutExtension(file);
            return _loaded[key] = obj;
        }

        /// <summary>
        /// Builds a prefab's described tree outside the scene: names, tags, layers, components by
        /// type name with their field values, and children.
        /// </summary>
        internal static GameObject Build(JObject data)
        {
            var go = new GameObject((string) data["name"], false)
            {
                tag = (string) data["tag"] ?? "Untagged",
                layer = (int?) data["layer"] ?? 0
            };
            foreach (var component in (JObject) data["components"] ?? new JObject())
            {
                _serializer.Populate(component.Value.CreateReader(), go.AddComponent(TypeBinder.Find(component.Key)));
            }
            foreach (JObject child in (JArray) data["children"] ?? new JArray())
            {
                Build(child).transform.SetParent(go.transform);
            }
            return go;
        }

        /// <summary>
        /// "$type" and component names are plain type names from any loaded assembly.
        /// </summary>
        private class TypeBinder : DefaultSerializationBinder
        {
            public static Type Find(string name)
            {
                return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                return Find(typeName);
            }
        }

        /// <summary>
        /// A field that holds a Unity object is written as the resource path to load.
        /// </summary>
        private class ReferenceConverter : JsonConverter<Object>
        {
            public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                return Load((string) reader.Value, objectType);
            }

            public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0, T1>
    {
        private readonly List<UnityAction<T0, T1>> _listeners = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call)
        {
            _listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var listener in _listeners.ToList())
            {
                listener(arg0, arg1);
            }
        }
    }
}
