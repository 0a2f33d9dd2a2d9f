// Stand-in for the Unity player loop: frames, scaled time, coroutines, Invoke, scene loading and
// the life-cycle messages. Engine is the host's entry: it sets SceneLoader to build each scene's
// objects and runs frames with Run or Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

        /// <summary>
        /// Every frame has this same deltaTime scaled by timeScale, and FixedUpdate runs once per
        /// frame whenever timeScale is above 0; Unity instead runs FixedUpdate zero or more times a
        /// frame at its own fixed step.
        /// </summary>
        public const float FrameTime = 0.02f;
        /// <summary>Builds the objects of a scene by build index; set by the host.</summary>
        public static Action<int> SceneLoader;
        internal static int frameCount;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static int activeScene = -1, pendingScene = -1;
        internal static AsyncOperation loading;
        static double clock;

        /// <summary>Whether a moment in scaled time has come, allowing for float rounding.</summary>
        internal static bool Due(float moment) { return moment <= Time.time + 0.0001f; }

        /// <summary>Runs frames for the given span of seconds of real time.</summary>
        public static void Run(float seconds)
        {
            // The small subtraction keeps float rounding from adding a frame: Run(0.1f) gives
            // ceil(5 - 0.001) = 5 frames, not 6.
            for (int i = 0; i < Math.Ceiling(seconds / FrameTime - 0.001); i++) Frame();
        }

        public static void Frame()
        {
            LoadPending();
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            if (loading != null)
            {
                // A background load gains 0.1 of progress a frame, stops at 0.9, and then the
                // scene switches at the end of that frame; there is no allowSceneActivation to
                // hold it at 0.9 as Unity allows.
                loading.progress = Math.Min(0.9f, loading.progress + 0.1f);
                if (loading.progress >= 0.9f && pendingScene < 0) pendingScene = loading.scene;
            }
            MonoBehaviour[] live = Live().ToArray();
            foreach (MonoBehaviour m in live.Where(m => !m.started && Live(m))) { m.started = true; Call(m, "Start", null); }
            if (Time.timeScale > 0) foreach (MonoBehaviour m in live.Where(Live)) Call(m, "FixedUpdate", null);
            // Scripts get no LateUpdate here, unlike Unity, which calls it after every Update.
            foreach (MonoBehaviour m in live.Where(Live)) Call(m, "Update", null);
            foreach (MonoBehaviour m in live.Where(m => Live(m) && m.GetComponent<Animator>() is Animator a && a.enabled)) Call(m, "OnAnimatorIK", null);
            foreach (Invocation i in invokes.ToArray())
            {
                while (invokes.Contains(i) && Due(i.due))
                {
                    if (!i.owner) { invokes.Remove(i); break; }
                    if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                    Call(i.owner, i.method, null);
                }
            }
            foreach (Coroutine c in coroutines.ToArray()) c.Resume();
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroyQueue.ToArray().Where(d => Due(d.due)))
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            LoadPending();
        }

        /// <summary>Ends every object, clears the prefs and restarts time: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            invokes.Clear(); coroutines.Clear(); destroyQueue.Clear();
            PlayerPrefs.DeleteAll();
            activeScene = pendingScene = -1;
            loading = null;
            Time.time = 0; clock = 0; Time.timeScale = 1; AudioListener.pause = false;
            Application.quitRequested = false;
            Application.lastURL = null;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.internetReachability = NetworkReachability.NotReachable;
            Input.held.Clear();
            Social.localUser.authenticated = false;
            Social.scores.Clear();
        }

        internal static void Load(int index)
        {
            if (pendingScene != index) Debug.Log("Loading scene " + index);
            pendingScene = index;
        }

        static void LoadPending()
        {
            if (pendingScene < 0) return;
            int index = pendingScene;
            pendingScene = -1;
            if (loading != null) { loading.progress = 1; loading.isDone = true; }
            loading = null;
            foreach (GameObject g in objects.Where(g => !Root(g).keep).ToArray()) DestroyNow(g);
            activeScene = index;
            SceneLoader?.Invoke(index);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }
        static bool Live(MonoBehaviour m) { return m && m.enabled && m.gameObject.activeInHierarchy; }

        internal static GameObject Root(Object o)
        {
            Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (g.activeInHierarchy) Activation(g, false);
                g.transform.parent = null;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is MonoBehaviour m && m.awoken && m.enabled && m.gameObject.activeInHierarchy)
            {
                Call(m, "OnDisable", null);
            }
            obj.destroyed = true;
        }

        // Awake (once) and OnEnable when an object becomes active, OnDisable when it stops.
        internal static void Activation(GameObject g, bool active)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active) Wake(m);
                else if (m.enabled && m.awoken) Call(m, "OnDisable", null);
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Activation(child.gameObject, active);
            }
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake", null); }
            if (m && m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnEnable", null);
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>Calls a script's method by name, private ones included; a method that returns
        /// IEnumerator runs as a coroutine. Gives false when the script has no such method.</summary>
        internal static bool Call(MonoBehaviour m, string name, object[] args)
        {
            var key = (m.GetType(), name, args != null);
            if (!methods.TryGetValue(key, out MethodInfo method)) methods[key] = method = Find(key.Item1, name, args != null);
            if (method == null) return false;
            object result;
            try { result = method.Invoke(m, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) StartCoroutine(m, routine);
            return true;
        }

        // The most derived script class's method of that name; one taking the argument wins over one without.
        static MethodInfo Find(Type type, string name, bool hasArg)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                MethodInfo method = t.GetMethods(flags).Where(x => x.Name == name && x.GetParameters().Length <= (hasArg ? 1 : 0))
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                if (method != null) return method;
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        float resumeAt;
        int steppedFrame;

        internal void Step()
        {
            steppedFrame = Engine.frameCount;
            if (!routine.MoveNext()) { done = true; return; }
            if (routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }

        // Runs the routine on to its next yield once what it waits for is over, at most once a
        // frame; it ends with its owner.
        internal void Resume()
        {
            if (done) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (steppedFrame == Engine.frameCount) return;
            object wait = routine.Current;
            bool ready = wait is WaitForSeconds ? Engine.Due(resumeAt)
                : wait is AsyncOperation op ? op.isDone
                : wait is Coroutine inner ? inner.done
                : true;
            if (ready) Step();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public float progress;
        public bool isDone;
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
    }
}
