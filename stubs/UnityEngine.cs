// Stand-in for the Unity engine: only the members that src/ and the start (play/) call, doing the
// engine's work that the scripts rely on (scene, hierarchy, frame loop, coroutines, PlayerPrefs).
// Engine at the end is the stand-in's own entry: load a scene, run frames, touch the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Gives all four components zero, whereas Unity's identity has w = 1.
        /// </summary>
        public static Quaternion identity => default;
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the whole hierarchy; fields that point inside the original point inside the clone.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)original, map);
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object target && map.TryGetValue(target, out var mapped))
                            field.SetValue(component, mapped);
            // The rotation argument is ignored, and the cast means only a GameObject can be cloned
            // here, unlike Unity, which also clones a component's owner.
            copy.transform.position = position;
            Engine.Load(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components)
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        /// <summary>
        /// Removes the object, its children and their coroutines at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Anything that is not a GameObject is ignored, unlike Unity, where destroying a
            // component removes it.
            if (obj is GameObject gameObject) Engine.doomed.Add(gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the named IEnumerator method at once up to its first yield.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Engine.Begin(this, (IEnumerator)method.Invoke(this, null));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake runs here, unlike Unity, which calls it at once on an active object; here
            // Awake waits for Engine.Load.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag simply finds nothing, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal IEnumerable<GameObject> Hierarchy() => transform.children.SelectMany(c => c.gameObject.Hierarchy()).Prepend(this);
    }

    /// <summary>
    /// World position = parent's world position + parent's world scale × localPosition; no rotation.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Unscale(value - parent.position, parent.lossyScale);
        }

        /// <summary>
        /// Setting it keeps the world position and world scale.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                Attach(value);
                localScale = value == null ? worldScale : Unscale(worldScale, value.lossyScale);
                position = worldPosition;
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position = position + translation;

        static Vector3 Unscale(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.Frame;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
        /// <summary>
        /// Never returns max, whereas Unity's float Range can.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Input
    {
        internal static bool touching;
        public static bool multiTouchEnabled { get; set; }
        public static bool GetMouseButton(int button) => button == 0 && touching;
    }

    /// <summary>
    /// Keeps its values in a plain text file in the working directory, one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            if (Values.TryGetValue(key, out var old) && old == value) return;
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Writes the file on every change, unlike Unity, which keeps the values in its own
        /// platform store and saves them on quit or on Save.
        /// </summary>
        static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>
    /// No animation clips here: a trigger changes nothing that the scripts read.
    /// </summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true until Stop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// The stand-in's own entry, for the start and the tests: the scene, the frame loop and the touch.
    /// Each frame: Start for newly enabled components, FixedUpdate every 0.02 s, Update, coroutines,
    /// then the objects destroyed in it leave the scene.
    /// </summary>
    public static class Engine
    {
        public const float Frame = 1 / 60f, FixedStep = 0.02f;
        public static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static long frames, fixedSteps;
        static double Now => frames * (double)Frame;

        public static void Reset()
        {
            Scene.Clear();
            doomed.Clear();
            routines.Clear();
            frames = fixedSteps = 0;
            Input.touching = false;
        }

        /// <summary>
        /// Puts objects with their children into the scene and calls Awake, even on disabled components.
        /// </summary>
        public static void Load(params GameObject[] roots)
        {
            var loaded = roots.SelectMany(r => r.Hierarchy()).ToList();
            Scene.AddRange(loaded);
            // Awake runs on inactive objects too, such as UI_score after SetActive(false), unlike
            // Unity, which waits until the object is activated.
            foreach (var behaviour in loaded.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                Call(behaviour, "Awake");
        }

        public static void Touch(bool down) => Input.touching = down;

        public static IEnumerable<GameObject> Roots() => Scene.Where(g => g.transform.parent == null && g.activeSelf);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) RunFrame();
        }

        static void RunFrame()
        {
            frames++;
            foreach (var behaviour in Running(false))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Time.deltaTime = FixedStep;
            while ((fixedSteps + 1) * (double)FixedStep <= Now + 1e-6)
            {
                fixedSteps++;
                foreach (var behaviour in Running(true)) Call(behaviour, "FixedUpdate");
            }
            Time.deltaTime = Frame;
            foreach (var behaviour in Running(true)) Call(behaviour, "Update");
            foreach (var entry in routines.ToList())
                if (entry.due <= Now + 1e-6 && routines.Remove(entry)) Begin(entry.owner, entry.routine);
            foreach (var gameObject in doomed)
            {
                gameObject.transform.Attach(null);
                foreach (var gone in gameObject.Hierarchy())
                {
                    Scene.Remove(gone);
                    routines.RemoveAll(r => r.owner.gameObject == gone);
                }
            }
            doomed.Clear();
        }

        static List<MonoBehaviour> Running(bool started) => Scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && b.started == started).ToList();

        internal static void Begin(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Now + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        static void Call(MonoBehaviour behaviour, string name)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(behaviour, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
