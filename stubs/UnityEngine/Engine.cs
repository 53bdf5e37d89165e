// Stand-in for the Unity engine: the player loop. Engine holds the calls only a host makes (frames,
// scene and asset registration, held keys, animation events); the scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal class CoroutineState
        {
            public MonoBehaviour owner; public IEnumerator routine; public Coroutine handle; public string methodName;
            public object wait; public float resumeAt; public int yieldFrame; public bool done;
        }
        internal class InvokeTimer { public MonoBehaviour owner; public string method; public float at; }

        const float Step = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building;
        static float fixedTime;
        static AsyncOperation loading;
        static int loadingIndex = -1;

        /// <summary>Every line printed (Debug.Log, print, errors, OpenURL, Quit), also written to the console.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool HasQuit;
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
        public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }

        /// <summary>While the animator's bool is true, calls method on its object `time` seconds after it turned true.</summary>
        public static void AddAnimationEvent(Animator animator, string boolName, float time, string method)
        {
            animator.events.Add(new Animator.AnimationEvent { boolName = boolName, time = time, method = method });
        }

        /// <summary>A listener set in the scene, as the inspector sets one: RemoveAllListeners leaves it.</summary>
        public static void Wire(Events.UnityEvent unityEvent, Events.UnityAction call) { unityEvent.persistent.Add(call); }
        public static void Wire<T0>(Events.UnityEvent<T0> unityEvent, Events.UnityAction<T0> call) { unityEvent.persistent.Add(call); }

        internal static void Print(string line)
        {
            if (Log.Count > 20000) Log.RemoveRange(0, 10000);
            Log.Add(line);
            Console.WriteLine(line);
        }

        // ---------------- scenes ----------------

        internal static int SceneIndex(string name)
        {
            int i = scenes.FindIndex(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }

        internal static AsyncOperation LoadAsync(int index)
        {
            if (index < 0 || index >= scenes.Count) return null;
            // A second load started before this one finishes replaces it, so the earlier
            // AsyncOperation never reaches isDone and its scene is never built; Unity queues async
            // loads and runs them in order.
            loading = new AsyncOperation();
            loadingIndex = index;
            return loading;
        }

        /// <summary>Loads a scene now: roots not kept are destroyed, the builder runs, then Awake/OnEnable, then OnLevelWasLoaded.</summary>
        public static void LoadScene(int index)
        {
            loading = null;
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
            destroys.RemoveAll(d => !d.Key);
            int first = objects.Count;
            Application.loadedLevel = index;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).ToArray())
                if (go.activeInHierarchy) AwakenObject(go);
            foreach (var b in Behaviours()) if (b.gameObject.activeInHierarchy) Call(b, "OnLevelWasLoaded", index);
        }

        // ---------------- frames ----------------

        /// <summary>Runs frames for that many seconds (1/60 s a frame).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames && !HasQuit; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly 1/60 s of unscaled time, unlike Unity's measured frame
            // time, so timings never depend on how fast the host runs.
            Time.unscaledDeltaTime = Step;
            Time.unscaledTime += Step;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();

            float dt = Time.deltaTime;
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f && dt > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Running()) Call(b, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }

            foreach (var b in Running())
            {
                if (b is MonoBehaviour) Call(b, "Update");
                else b.EngineUpdate();
            }
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.yieldFrame >= Time.frameCount || c.wait is WaitForEndOfFrame) continue;
                if (c.wait is WaitForSeconds && Time.time < c.resumeAt) continue;
                if (c.wait is Coroutine w && !w.state.done) continue;
                Resume(c);
            }
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            foreach (var b in Running()) Call(b, "LateUpdate");
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame) Resume(c);
            coroutines.RemoveAll(c => c.done);

            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (loading != null)
            {
                // Counting the frame in which the load starts, progress reads 0.3, then 0.6, then
                // 0.9, and the scene switches at the end of the fourth frame whatever it holds;
                // Unity's progress follows the actual loading work.
                if (loading.progress < 0.9f) loading.progress = Mathf.Min(0.9f, loading.progress + 0.3f);
                else
                {
                    var op = loading;
                    LoadScene(loadingIndex);
                    op.isDone = true;
                }
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in Behaviours().OfType<MonoBehaviour>())
                {
                    if (b.started || !b.awoken || !b.enabled || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                    b.started = any = true;
                    Call(b, "Start");
                }
            }
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(go => go.components.ToArray()).OfType<Behaviour>();
        }

        /// <summary>Behaviours that get Update: started (engine components: awake), enabled, active.</summary>
        static IEnumerable<Behaviour> Running()
        {
            foreach (var b in Behaviours())
                if (!b.destroyed && b.enabled && (b.started || !(b is MonoBehaviour) && b.awoken) && b.gameObject.activeInHierarchy) yield return b;
        }

        // ---------------- messages ----------------

        static MethodInfo Message(Type type, string name, int args)
        {
            if (messageCache.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return messageCache[(type, name, args)] = m;
        }

        /// <summary>Calls a Unity message by name (any access), as Unity does; exceptions are logged.</summary>
        internal static bool Call(Component c, string name, params object[] args)
        {
            var m = Message(c.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(c, args);
                // Any message that returns IEnumerator is started as a coroutine here, including
                // Update and the other per-frame messages, whereas Unity runs only some messages,
                // such as Start, as coroutines and reports an error for Update.
                if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return true;
        }

        internal static void LogException(Exception e) { Print("Error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        /// <summary>SendMessage: every script on the object that has the method.</summary>
        internal static bool Send(GameObject go, string name, object[] args)
        {
            bool any = false;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Call(c, name, args)) any = true;
            return any;
        }

        // ---------------- activation and destruction ----------------

        internal static void Awaken(Behaviour b)
        {
            if (building || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy) CallOnEnable(b);
        }

        internal static void CallOnEnable(Behaviour b)
        {
            b.onEnableCalled = true;
            Call(b, "OnEnable");
        }

        static void AwakenObject(GameObject go)
        {
            foreach (var b in go.components.ToArray().OfType<Behaviour>())
                if (go.activeInHierarchy) Awaken(b);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var d in Tree(child.gameObject)) yield return d;
        }

        /// <summary>After SetActive or a new parent: Awake/OnEnable for what became active, OnDisable for what stopped.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                foreach (var g in Tree(go)) if (g.activeInHierarchy) AwakenObject(g);
            }
            else if (!now && wasActive)
            {
                foreach (var g in Tree(go))
                    foreach (var b in g.components.ToArray().OfType<Behaviour>())
                    {
                        if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
                        if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                    }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToArray();
                foreach (var g in tree)
                    foreach (var b in g.components.ToArray().OfType<Behaviour>())
                        if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray()) DestroyComponent(c);
                if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
                foreach (var g in tree) { g.destroyed = true; objects.Remove(g); }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); invokes.RemoveAll(i => i.owner == (object)mb); }
            c.destroyed = true;
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var state = new CoroutineState { owner = owner, routine = routine, methodName = methodName };
            state.handle = new Coroutine { state = state };
            coroutines.Add(state);
            Resume(state);
            return state.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<CoroutineState, bool> which)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner && which(c)) c.done = true;
        }

        static void Resume(CoroutineState c)
        {
            try
            {
                if (c.done || !c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; LogException(e); return; }
            c.yieldFrame = Time.frameCount;
            c.wait = c.routine.Current;
            if (c.wait is IEnumerator nested) c.wait = c.owner.StartCoroutine(nested);
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }
    }
}
