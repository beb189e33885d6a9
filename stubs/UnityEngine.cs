// Stand-in for the Unity engine: the plain parts of UnityEngine that the game's scripts call,
// plus Engine, the frame loop that Unity itself would run. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject can be copied here, and a component passed in fails the cast; Unity's
        /// Instantiate copies any Object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = ((GameObject)(Object)original).CloneTree(null, map);
            foreach (var part in map.Values.OfType<Component>())
                for (var t = part.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(part);
                        if (value is Object o && map.TryGetValue(o, out var to)) f.SetValue(part, to);
                        if (value is Object[] array)
                        {
                            var copied = (Object[])array.Clone();
                            for (int i = 0; i < copied.Length; i++)
                                if (copied[i] != null && map.TryGetValue(copied[i], out var item)) copied[i] = item;
                            f.SetValue(part, copied);
                        }
                    }
            copy.Awake();
            return (T)(Object)copy;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Behaviours().OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activation runs only Awake here; Unity also calls OnEnable on activation and OnDisable
        /// on deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Awake();
        }

        internal void Awake()
        {
            if (!activeInHierarchy) return;
            foreach (var b in GetComponentsInChildren<MonoBehaviour>()) b.Awake();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Inactive children are included here; Unity's parameterless GetComponentsInChildren skips
        /// them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// Here the path must start at a root, and inactive objects are found too. Unity's Find
        /// also matches a bare name anywhere and returns only active objects.
        /// </summary>
        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            var t = Engine.roots.Where(g => g.name == names[0]).Select(g => g.transform).FirstOrDefault();
            foreach (var n in names.Skip(1)) t = t == null ? null : t.children.FirstOrDefault(c => c.gameObject.name == n);
            return t == null ? null : t.gameObject;
        }

        /// <summary>
        /// A missing receiver is silently ignored here; Unity by default logs an error when no
        /// component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
            {
                var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var c in components.Where(c => !(c is iTween)))
            {
                var cc = c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children) child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public virtual Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        bool _awoken, _started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy._awoken = copy._started = false;
            return copy;
        }

        internal void Awake()
        {
            if (_awoken) return;
            _awoken = true;
            Call("Awake");
        }

        internal void Frame()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            if (!_started)
            {
                _started = true;
                Call("Start");
            }
            Call("Update");
            // FixedUpdate runs once per frame after Update here; Unity runs it on its own fixed
            // timestep, before Update.
            Call("FixedUpdate");
        }

        void Call(string method)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null) m.Invoke(this, null);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public override Transform transform { get { return this; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Local position and scale stay as they are here; Unity's SetParent keeps the world
        /// position by default and so changes them.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(gameObject);
        }

        // No rotation in this stand-in, so the object's own axes are its parent's.
        public void Translate(Vector3 v) { localPosition = localPosition + v; }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// The same as localPosition in 3D here; in Unity it is a 2D position relative to the
        /// anchors.
        /// </summary>
        public Vector3 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { A }

    public static class Input
    {
        internal static KeyCode? pressed;
        public static bool GetKeyDown(KeyCode key) { return pressed == key; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run; Unity keeps PlayerPrefs in storage that
        /// outlasts the process.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key) { return values.TryGetValue(key, out var v) ? (int)v : 0; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out var v) ? (string)v : ""; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Only .xml text files from a Resources folder beside the program and registered prefabs
        /// load here; any other asset type gives null, unlike Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
                return File.Exists(file) ? (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) } : null;
            }
            return prefabs.TryGetValue(path, out var go) ? (T)(Object)go : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints the clip's name instead of playing any sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("play " + clip.name); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>The engine's own part: the scene, the prefabs it loaded and the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Action> later = new List<Action>();

        /// <summary>Makes a GameObject a prefab that Resources.Load finds under path; it leaves the scene.</summary>
        public static void AddPrefab(string path, GameObject go)
        {
            roots.Remove(go);
            Resources.prefabs[path] = go;
        }

        /// <summary>Runs an action at the start of the next frame (answers of outside services).</summary>
        public static void Later(Action action) { later.Add(action); }

        public static void Press(KeyCode key) { Input.pressed = key; }

        internal static MonoBehaviour[] Behaviours()
        {
            return roots.Where(g => g.activeSelf).SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).Where(b => b.gameObject.activeInHierarchy).ToArray();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var actions = later.ToArray();
            later.Clear();
            foreach (var a in actions) a();
            foreach (var b in Behaviours()) b.Awake();
            foreach (var b in Behaviours()) b.Frame();
            Input.pressed = null;
        }

        public static void Reset()
        {
            roots.Clear();
            later.Clear();
            Resources.prefabs.Clear();
            PlayerPrefs.DeleteAll();
            Input.pressed = null;
        }
    }
}
