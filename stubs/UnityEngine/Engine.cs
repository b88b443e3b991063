// Stands in for the Unity engine's player loop: scenes, frames, game time, Invoke and coroutines.
// The public members of this class are the stand-in's own, not Unity's: the host and the tests
// register the scenes' set-ups, step the game, list the objects and clear everything with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<string, Action> sceneSetUps = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(MonoBehaviour script, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static string pendingScene;
        internal static bool settingUp;
        internal static double now;

        public static string LoadedScene { get; private set; } = "";

        // Every live object: the loaded scene's and those kept across scenes.
        public static IEnumerable<GameObject> Objects => objects;

        public static void RegisterScene(string name, Action setUp) => sceneSetUps[name] = setUp;

        public static void Step(float seconds, float frameLength)
        {
            for (int frames = Math.Max(1, (int)Math.Round(seconds / frameLength)); frames > 0; frames--) RunFrame(frameLength);
        }

        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) Destroy(o);
            sceneSetUps.Clear();
            PlayerPrefs.values.Clear();
            pendingScene = null;
            LoadedScene = "";
            now = 0;
        }

        static void RunFrame(float frameLength)
        {
            // Every frame lasts exactly frameLength here; in Unity, deltaTime is the measured time
            // of the last frame.
            Time.deltaTime = frameLength;
            now += frameLength;
            if (pendingScene != null) LoadPendingScene();
            foreach (MonoBehaviour script in ActiveScripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in ActiveScripts().Where(s => s.started)) Call(script, "Update");
            foreach (var invoke in invokes.Where(i => i.due <= now + 1e-6).ToList())
            {
                invokes.Remove(invoke);
                Call(invoke.script, invoke.method);
            }
            foreach (var coroutine in coroutines.ToList())
                if (!(coroutine.routine.Current is AsyncOperation operation && !operation.isDone)) Advance(coroutine);
        }

        static List<MonoBehaviour> ActiveScripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void LoadPendingScene()
        {
            foreach (GameObject o in objects.Where(o => !o.dontDestroyOnLoad).ToList()) Destroy(o);
            LoadedScene = pendingScene;
            pendingScene = null;
            int firstNew = objects.Count;
            settingUp = true;
            try { sceneSetUps[LoadedScene](); }
            finally { settingUp = false; }
            foreach (GameObject o in objects.Skip(firstNew).ToList())
                if (o.activeInHierarchy)
                    foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList()) Enable(script);
        }

        /// <summary>
        /// Destruction is immediate and calls no OnDisable or OnDestroy here; Unity delays it until
        /// after the current Update loop and calls both.
        /// </summary>
        static void Destroy(GameObject o)
        {
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            objects.Remove(o);
            invokes.RemoveAll(i => i.script.destroyed);
            coroutines.RemoveAll(c => c.script.destroyed);
        }

        internal static void Enable(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            Call(script, "OnEnable");
        }

        internal static void StartCoroutine(MonoBehaviour script, IEnumerator routine)
        {
            var coroutine = (script, routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
        }

        static void Advance((MonoBehaviour script, IEnumerator routine) coroutine)
        {
            bool running = false;
            try { running = coroutine.routine.MoveNext(); }
            catch (Exception e) { LogException(e); }
            if (!running) coroutines.Remove(coroutine);
        }

        static void Call(MonoBehaviour script, string methodName)
        {
            if (script.destroyed) return;
            MethodInfo method = script.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try { method?.Invoke(script, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        // An exception thrown by a script is logged, and the game goes on.
        public static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message);
    }
}
