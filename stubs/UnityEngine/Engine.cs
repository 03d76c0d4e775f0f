// Plain stand-in for Unity's engine, written from what the game's scripts call: the frame loop,
// time, input, coroutines, the log and scene loading. The host (the example or a test) plays
// Unity's part through Engine: it creates the scene's objects, presses keys and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        public static readonly List<string> log = new List<string>();
        public static bool quit;
        private static double now;
        private static double fixedLag;
        private static int frameCount;

        /// <summary>
        /// Destroys the scene and forgets time, the frame rate, keys, the log and the scene handlers.
        /// </summary>
        public static void Reset()
        {
            DestroyScene();
            destroyQueue.Clear();
            log.Clear();
            quit = false;
            now = fixedLag = Time.time = 0;
            Time.deltaTime = 1f / 60f;
            frameCount = 0;
            Input.Reset();
            SceneManager.Reset();
        }

        /// <summary>
        /// Takes the object and its children out of the scene: an asset that never runs.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            scene.Remove(prefab);
            foreach (var child in prefab.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Input.released.Add(key);
        }

        public static void Run(float seconds)
        {
            for (float time = 0; time < seconds; time += Time.deltaTime)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frameCount++;
            now += Time.deltaTime;
            Time.time = (float)now;
            Input.NextFrame();
            // Awake runs here, at the start of the first frame after a script is added. Unity
            // calls it as soon as the component is added to an active object.
            foreach (var behaviour in Running(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (var behaviour in Running(b => b.awoken && !b.started && b.enabled))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            for (fixedLag += Time.deltaTime; fixedLag >= Time.fixedDeltaTime - 1e-6; fixedLag -= Time.fixedDeltaTime)
            {
                foreach (var behaviour in Running(b => b.started && b.enabled))
                {
                    Call(behaviour, "FixedUpdate");
                }
                foreach (var body in scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Rigidbody2D>().ToArray())
                {
                    body.Step(Time.fixedDeltaTime);
                }
            }
            foreach (var behaviour in Running(b => b.started && b.enabled))
            {
                Call(behaviour, "Update");
            }
            foreach (var routine in coroutines.ToArray())
            {
                if (!routine.stopped && routine.owner && routine.lastStep < frameCount && now >= routine.resumeAt - 1e-5)
                {
                    Advance(routine);
                }
            }
            coroutines.RemoveAll(routine => routine.stopped || !routine.owner || !routine.owner.gameObject.activeInHierarchy);
            foreach (var obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            if (SceneManager.pending != null)
            {
                DestroyScene();
                SceneManager.Activate();
            }
        }

        private static MonoBehaviour[] Running(Func<MonoBehaviour, bool> filter)
        {
            return scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().Where(filter).ToArray();
        }

        /// <summary>
        /// Calls a method of a script, private ones too; an exception is logged, as Unity does.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(ex.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine coroutine)
        {
            coroutine.lastStep = frameCount;
            try
            {
                coroutine.stopped |= !coroutine.routine.MoveNext();
            }
            catch (Exception ex)
            {
                coroutine.stopped = true;
                Debug.LogError(ex);
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeAt = wait == null ? 0 : now + wait.seconds;
        }

        private static void DestroyScene()
        {
            foreach (var go in scene.ToArray())
            {
                DestroyNow(go);
            }
            coroutines.Clear();
        }

        private static void DestroyNow(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var component in go.components)
                {
                    component.destroyed = true;
                }
                go.transform.parent?.children.Remove(go.transform);
                scene.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        internal static void Write(string level, object message)
        {
            string line = level + ": " + message;
            log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>
        /// 60 frames a second unless the host sets another frame rate.
        /// </summary>
        public static float deltaTime { get; set; } = 1f / 60f;

        /// <summary>
        /// This stub fixes the value at 0.02 with no setter, whereas Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }
    }

    public enum KeyCode
    {
        A, D, E, S, W, LeftArrow, RightArrow, UpArrow, DownArrow, RightControl, Escape
    }

    /// <summary>
    /// Keys pressed or released by the host count from the next frame on.
    /// </summary>
    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> released = new HashSet<KeyCode>();
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        internal static void NextFrame()
        {
            down = pressed;
            up = released;
            pressed = new HashSet<KeyCode>();
            released = new HashSet<KeyCode>();
            held.UnionWith(down);
            held.ExceptWith(up);
        }

        internal static void Reset()
        {
            foreach (var keys in new[] { pressed, released, held, down, up })
            {
                keys.Clear();
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int lastStep;
        internal bool stopped;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Engine.Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Engine.Write("Error", message);
        }

        /// <summary>
        /// Draws nothing: there is no renderer.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // This stub only sets a flag for the host to read, and frames keep running. Unity's
            // Quit closes the player.
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        /// <summary>
        /// This stub has only Single; Unity also has Additive.
        /// </summary>
        Single
    }

    /// <summary>
    /// LoadScene takes effect at the end of the frame; the host creates the new scene's objects
    /// in sceneLoaded.
    /// </summary>
    public static class SceneManager
    {
        internal static string pending;
        private static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        internal static void Activate()
        {
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            active = new Scene();
            sceneLoaded = null;
        }
    }
}
