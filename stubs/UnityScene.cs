// Stand-in for the Unity engine's scene (UnityEngine): GameObjects with components in a plain list,
// Unity's messages and coroutines run by PlayerLoop.RunFrame. It exists so the game's scripts can
// run here without Unity; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Takes a GameObject and its children out of the scene at once; their coroutines stop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also removes a component passed to it and waits until the end of the
            // frame. This stub ignores anything but a live GameObject. It takes the whole tree out
            // at once and sends no OnDestroy.
            var go = obj as GameObject;
            if (go == null || !go._live)
            {
                return;
            }
            go.transform.SetParent(null);
            foreach (var each in go.Tree())
            {
                each._live = false;
                GameObject.Scene.Remove(each);
            }
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        /// <summary>
        /// Builds the prefab's described tree, places it, then sends Awake once the whole tree exists.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var go = Resources.Build(((GameObject) (Object) original)._data);
            go.name = original.name + "(Clone)";
            go.transform.SetParent(parent);
            go.transform.position = position;
            go.transform.rotation = rotation;
            var tree = go.Tree().ToList();
            foreach (var each in tree)
            {
                each._live = true;
                GameObject.Scene.Add(each);
            }
            foreach (var behaviour in tree.SelectMany(g => g._components).OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send("Awake");
            }
            return (T) (Object) go;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return GameObject.Scene.SelectMany(g => g._components).OfType<T>().ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> _components = new List<Component>();
        internal bool _live;
        internal JObject _data;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = (Transform) AddComponent(typeof(Transform));
            _live = live;
            if (live)
            {
                Scene.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            _components.Add(component);
            if (_live)
            {
                (component as MonoBehaviour)?.Send("Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A name with '/' is a path from a root object down through its children.
        /// </summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            var found = Scene.FirstOrDefault(g => g.name == parts[0] && (parts.Length == 1 || g.transform.parent == null));
            for (int i = 1; i < parts.Length && found != null; i++)
            {
                found = found.transform._children.Select(t => t.gameObject).FirstOrDefault(g => g.name == parts[i]);
            }
            return found;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Scene.FirstOrDefault(g => g.tag == tag);
        }

        public void SendMessage(string methodName)
        {
            foreach (var behaviour in _components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send(methodName);
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform._children.SelectMany(t => t.gameObject.Tree()));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    /// <summary>
    /// Position and rotation relative to the parent, so children keep their offsets when it moves or turns.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? _localPosition : parent.position + parent.rotation * _localPosition;
            set => _localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? _localRotation : parent.rotation * _localRotation;
            set => _localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var pos = position;
            var rot = rotation;
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
            position = pos;
            rotation = rot;
        }
    }

    public class MonoBehaviour : Component
    {
        private readonly List<KeyValuePair<IEnumerator, float>> _routines = new List<KeyValuePair<IEnumerator, float>>();
        internal bool _started;

        /// <summary>
        /// Runs the routine up to its first yield now, the rest from the frames after.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // If this runs during Update and the routine yields null, it resumes in that same
            // frame's coroutine pass; Unity waits for the next frame. Any yielded value other than
            // WaitForSeconds, such as a nested IEnumerator, counts as null here; Unity would run a
            // nested routine to its end first.
            if (routine.MoveNext())
            {
                var wait = routine.Current as WaitForSeconds;
                _routines.Add(new KeyValuePair<IEnumerator, float>(routine, Time._now + (wait?.seconds ?? 0)));
            }
        }

        internal void RunRoutines()
        {
            foreach (var routine in _routines.Where(r => r.Value <= Time._now + 1e-4f).ToList())
            {
                _routines.Remove(routine);
                StartCoroutine(routine.Key);
            }
        }

        /// <summary>
        /// Calls a Unity message such as Update, private or not, declared on this class or a base.
        /// </summary>
        internal void Send(string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The Unity player's frame: Start before an object's first Update, then Update, coroutines and
    /// LateUpdate for every behaviour in the scene.
    /// </summary>
    public static class PlayerLoop
    {
        public static void RunFrame()
        {
            Time._now += Time.deltaTime;
            var behaviours = GameObject.Scene.SelectMany(g => g._components).OfType<MonoBehaviour>().ToList();
            // Unity skips disabled behaviours and inactive objects. This stub has no enabled or
            // active flag, so only removal by Destroy stops these calls.
            foreach (var b in behaviours.Where(b => b.gameObject._live))
            {
                if (!b._started)
                {
                    b._started = true;
                    b.Send("Start");
                }
                b.Send("Update");
            }
            foreach (var b in behaviours.Where(b => b.gameObject._live))
            {
                b.RunRoutines();
            }
            foreach (var b in behaviours.Where(b => b.gameObject._live))
            {
                b.Send("LateUpdate");
            }
        }
    }
}
