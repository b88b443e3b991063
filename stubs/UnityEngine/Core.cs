// Stands in for the Unity engine (UnityEngine): only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null ? a.destroyed : false);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? ((Component)target).gameObject).dontDestroyOnLoad = true;
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        // The stand-in's own: the parent in the scene (Unity keeps it in transform.parent).
        public GameObject parent;
        public bool activeSelf = true;
        public Transform transform = new Transform();
        public readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (parent is null || parent.activeInHierarchy);

        /// <summary>
        /// No OnDisable is called on deactivation here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive || !activeInHierarchy || destroyed || Engine.settingUp) return;
            foreach (GameObject o in Engine.objects.ToList())
                if (o.activeInHierarchy && o.IsUnder(this))
                    foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList()) Engine.Enable(script);
        }

        bool IsUnder(GameObject other) => ReferenceEquals(this, other) || (parent is object && parent.IsUnder(other));

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script && activeInHierarchy && !Engine.settingUp) Engine.Enable(script);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        /// <summary>
        /// The point is ignored and the position kept here; Unity also moves the position around
        /// the point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            eulerAngles = eulerAngles + axis * angle;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public class Sprite : Object
    {
    }

    public class AsyncOperation
    {
        public bool isDone;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Always false here; Unity gives true when running in the Editor.
        /// </summary>
        public static bool isEditor => false;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        /// <summary>
        /// Writes nothing here, so values last only for the run; Unity saves them to storage.
        /// </summary>
        public static void Save() { }
    }

    // Unity's Android bridge, with what a toast takes: the toast is printed as the device would show it.
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal string text;

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            else if (methodName == "show") Console.WriteLine("Toast: " + text);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored here; Unity looks up that Java class.
        /// </summary>
        public AndroidJavaClass(string className) { }

        /// <summary>
        /// Ignores the field name and returns a new bare object; Unity reads that Java static
        /// field.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();

        // makeText(context, text, duration)
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject { text = (string)args[1] };
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
