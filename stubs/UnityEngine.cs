// Stand-in for the Unity engine: the members that src/ calls, and PlayerLoop, which runs frames as
// Unity's player loop does. No renderer, physics, input or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float step = 0.02f;
        internal static double time;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(double at, Action act)> timers = new List<(double, Action)>();
        static readonly List<IEnumerator> endOfFrame = new List<IEnumerator>();

        // The service stand-ins clear their state here.
        public static event Action onReset;

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Only Start and Update are called here; there is no OnEnable, FixedUpdate, LateUpdate or
        /// OnDestroy, unlike Unity's player loop.
        /// </summary>
        public static void Frame()
        {
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => b.isActive && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => b.isActive && b.started))
                b.Call("Update");
            foreach (var timer in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(timer);
                timer.act();
            }
            var routines = endOfFrame.ToList();
            endOfFrame.Clear();
            routines.ForEach(Resume);
            time += step * Time.timeScale;
        }

        public static void Reset()
        {
            objects.Clear();
            timers.Clear();
            endOfFrame.Clear();
            PlayerPrefs.values.Clear();
            time = 0;
            Time.timeScale = 1;
            onReset?.Invoke();
        }

        internal static void After(float seconds, Action act) => timers.Add((Time.time + seconds, act));

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                endOfFrame.Add(routine);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time => (float)PlayerLoop.time;
    }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static Object FindObjectOfType(Type type) =>
            PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original, null, copies);
            copy.name = original.name + "(Clone)";
            foreach (var component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var inCopy))
                            field.SetValue(component, inCopy);
            // Awake is called on every copied behaviour, inactive or not, whereas Unity calls it
            // only for those on active objects.
            foreach (var behaviour in copies.Values.OfType<MonoBehaviour>())
                behaviour.Call("Awake");
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.SetParent(parent, false);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                    behaviour.started = false;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (t > 0)
            {
                PlayerLoop.After(t, () => Destroy(obj));
                return;
            }
            // The object goes at once, not at the end of the frame as in Unity, and a destroyed
            // object does not compare equal to null here, as Unity's overloaded == makes it.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList())
                    Destroy(child.gameObject);
                gameObject.transform.SetParent(null, false);
                PlayerLoop.objects.Remove(gameObject);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
        }

        // Only one scene is ever loaded here, so there is nothing to keep an object across.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            PlayerLoop.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        /// <summary>
        /// worldPositionStays is ignored; Unity uses it to decide whether the world or the local
        /// position is kept.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal bool isActive => !destroyed && gameObject.activeInHierarchy && gameObject.components.Contains(this);

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);

        public void Invoke(string methodName, float time) => PlayerLoop.After(time, () => { if (isActive) Call(methodName); });

        /// <summary>
        /// Each yield resumes at the end of PlayerLoop.Frame, whatever was yielded, and no
        /// Coroutine is returned; Unity waits as the yielded instruction says.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Animation : Component
    {
        public bool isPlaying;

        public bool Play()
        {
            isPlaying = true;
            Debug.Log(name + ": animation plays");
            return true;
        }
    }

    /// <summary>
    /// Only ints, kept in memory and cleared by Reset, whereas Unity saves PlayerPrefs across runs.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
        public override string ToString() => this == white ? "white" : this == grey ? "grey" : $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static string productName = "Game";
    }

    public enum TextureFormat { RGB24 }

    public enum TextAnchor { LowerCenter }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // There is no renderer, so the screen has no pixels to read: the texture stays blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class TextAreaAttribute : Attribute { }
    public class HideInInspectorAttribute : Attribute { }
    public class SerializeFieldAttribute : Attribute { }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;
        public Color color = Color.white;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Text : Component
    {
        public string text = "";
    }
}
