// Stand-in for Unity's player loop and Time (Unity is not available here). Engine is the driver's
// handle: it steps frames (a fixed 1/60 s each), sends the lifecycle messages in Unity's order,
// defers Awake while a layout is built, loads scenes, and delivers physics contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : (float)(Engine.FrameTime * timeScale);
        public static float fixedDeltaTime => (float)Engine.FixedStep;
        public static float time => (float)(Engine.inFixed ? Engine.fixedTime : Engine.scaledTime);
        public static float realtimeSinceStartup => (float)Engine.realTime;
        public static float timeScale { get; set; } = 1;
    }

    public static partial class Engine
    {
        internal const double FrameTime = 1.0 / 60, FixedStep = 0.02, Eps = 1e-6;
        internal static readonly List<GameObject> objects = new List<GameObject>();     // scene objects, creation order
        internal static readonly List<Component> components = new List<Component>();   // their components, creation order
        internal static bool inFrame, inFixed;
        internal static double realTime, scaledTime, fixedTime;
        static int buildDepth;
        static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();

        public static int frameCount { get; private set; }
        public static Action<string> SceneLoader;
        public static Action<string> Log = Console.WriteLine;
        public static bool quitRequested;

        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parentT == null && !o.destroyed).ToArray();

        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); pendingWake.Clear(); pendingDestroy.Clear();
            coroutines.Clear(); invokes.Clear(); pendingLoads.Clear(); asyncLoads.Clear(); sceneIndex.Clear();
            inFrame = inFixed = false; loading = false; buildDepth = 0; frameCount = 0; fixedSteps = 0;
            realTime = scaledTime = fixedTime = 0;
            Time.timeScale = 1;
            PlayerPrefs.ResetAll();
            Input.Clear();
            Resources.Clear();
            Random.Reseed();
            EventSystem.Clear();
            SceneLoader = null;
            activeScene = "";
            Screen.width = 1280; Screen.height = 720;
            Log = Console.WriteLine;
            quitRequested = false;
        }

        // ---- building: Awake/OnEnable deferred until the outermost build returns ----
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally
            {
                if (--buildDepth == 0)
                {
                    MonoBehaviour[] wake = pendingWake.ToArray();
                    pendingWake.Clear();
                    foreach (MonoBehaviour mb in wake)
                    {
                        mb.pendingWake = false;
                        Wake(mb);
                    }
                }
            }
        }

        public static void MakeAsset(GameObject go)
        {
            if (go.transform.parentT != null && !go.transform.parentT.owner.isAsset)
            {
                go.transform.parentT.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            MarkAsset(go);
        }
        static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Component c in go.comps)
            {
                components.Remove(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform t in go.transform.children) MarkAsset(t.owner);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.comps.Add(c);
            if (c is Transform t) go.transform = t;
            if (!go.isAsset) components.Add(c);
        }

        // A component just added by AddComponent: Awake (and OnEnable) now, or after the build.
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) Schedule(mb);
        }
        static void Schedule(MonoBehaviour mb)
        {
            if (buildDepth > 0) { if (!mb.pendingWake) { mb.pendingWake = true; pendingWake.Add(mb); } }
            else Wake(mb);
        }
        static void Wake(MonoBehaviour mb)
        {
            if (mb.awakened || mb.destroyed || mb.owner.isAsset || !mb.owner.activeInHierarchy) return;
            mb.awakened = true;
            Send(mb, "Awake");
            if (mb.enabledField && !mb.destroyed && mb.owner.activeInHierarchy) DoEnable(mb);
        }
        internal static void DoEnable(MonoBehaviour mb)
        {
            if (mb.enabledState) return;
            mb.enabledState = true;
            Send(mb, "OnEnable");
        }
        internal static void DoDisable(MonoBehaviour mb)
        {
            if (!mb.enabledState) return;
            mb.enabledState = false;
            Send(mb, "OnDisable");
        }

        // After SetActive or a reparent: wake/enable or disable the part of the hierarchy that changed.
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go); else Deactivate(go);
        }
        static void Activate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awakened) Schedule(mb);
                else if (mb.enabledField) DoEnable(mb);
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.owner.activeSelfField) Activate(t.owner);
        }
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (c is MonoBehaviour mb) { DoDisable(mb); StopCoroutines(mb); }
                else if (c is AudioSource a) a.Stop();
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.owner.activeSelfField) Deactivate(t.owner);
        }

        // ---- destruction ----
        internal static void DestroyLater(Object obj, double delay)
        {
            if ((object)obj == null) return;
            GameObject go = obj as GameObject ?? (obj as Component)?.owner;
            if (go != null && go.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            pendingDestroy.Add((obj, delay < 0 ? double.MinValue : scaledTime + delay));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                SendDestroy(go);
                go.transform.parentT?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    DoDisable(mb);
                    StopCoroutines(mb);
                    invokes.RemoveAll(i => i.owner == mb);
                    if (mb.awakened) Send(mb, "OnDestroy");
                }
                c.owner.comps.Remove(c);
                components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed) Send(mb, "OnDestroy");
            foreach (Transform t in go.transform.children.ToArray()) SendDestroy(t.owner);
        }
        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.comps)
            {
                c.destroyed = true;
                components.Remove(c);
                if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(i => i.owner == mb); }
            }
            foreach (Transform t in go.transform.children) MarkDestroyed(t.owner);
        }
        static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroy.Where(d => d.due <= scaledTime + Eps).ToList();
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(d => due.Contains(d));
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        // ---- messages, found by name whatever their access level ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            // The most derived declaration; with the message's argument count, or none (Unity allows both).
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == args) { m = mi; break; }
                    if (n == 0) m = mi;
                }
            return methods[(type, name)] = m;
        }
        internal static bool Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return false;
            object r = Call(mb, m, m.GetParameters().Length == 0 ? null : args);
            // Any message that returns an IEnumerator is run as a coroutine here, Update,
            // FixedUpdate and LateUpdate included, unlike Unity, which reports an error for a
            // coroutine Update.
            if (r is System.Collections.IEnumerator e && mb.owner.activeInHierarchy && !mb.destroyed) StartCoroutine(mb, e);
            return true;
        }
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }
        // Unity logs an exception thrown by a script and goes on with the frame.
        internal static void LogException(Exception e) =>
            Log("Exception: " + string.Join("\n", e.ToString().Split('\n').Where(l => !l.Contains(" System.Reflection."))));
        static void SendAll(string name, Func<MonoBehaviour, bool> when, params object[] args)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && when(mb)) Send(mb, name, args);
        }
        static bool Running(MonoBehaviour mb) => mb.enabledState && mb.started;

        // ---- the frame ----
        // events: the driver's UI events (a tap), handled in the frame as the EventSystem's Update would.
        public static void Step(Action events = null)
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step called inside a frame");
            inFrame = true;
            try
            {
                frameCount++;
                realTime = frameCount * FrameTime;
                scaledTime += FrameTime * Time.timeScale;
                Input.BeginFrame();
                RunStarts();
                while (fixedTime + FixedStep <= scaledTime + Eps)
                {
                    fixedTime += FixedStep;
                    inFixed = true;
                    try
                    {
                        RunStarts();
                        SendAll("FixedUpdate", Running);
                        Physics.Step();
                        fixedSteps++;
                        ResumeCoroutines(Wait.Fixed);
                    }
                    finally { inFixed = false; }
                }
                RunStarts();
                events?.Invoke();
                SendAll("Update", Running);
                RunInvokes();
                UpdateAsyncLoads();
                ResumeCoroutines(Wait.Frame);
                SendAll("LateUpdate", Running);
                ResumeCoroutines(Wait.EndOfFrame);
                RunDestroys();
                RunLoads();
            }
            finally
            {
                Input.EndFrame();
                inFrame = false;
            }
        }
        static void RunStarts()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.started && mb.enabledState && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++) Step();
        }

        // ---- driver deliveries ----
        public static void Trigger(GameObject a, GameObject b)
        {
            // Delivered whatever the pair carries: neither needs a Rigidbody or isTrigger set, and
            // an object without a collider gets a BoxCollider added, unlike Unity, which sends
            // OnTriggerEnter only when one collider is a trigger and one of the objects has a
            // Rigidbody.
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            Deliver(ca, "OnTriggerEnter", cb);
            Deliver(cb, "OnTriggerEnter", ca);
        }
        public static void Collide(GameObject a, GameObject b, Vector3 relativeVelocity)
        {
            // As with Trigger, no Rigidbody is needed on either object, unlike Unity, which sends
            // OnCollisionEnter only when a non-kinematic Rigidbody is involved.
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            Vector3 pa = a.transform.position, pb = b.transform.position, mid = (pa + pb) * 0.5f;
            Vector3 n = (pa - pb).normalized;
            if (n.sqrMagnitude == 0) n = Vector3.up;
            Deliver(ca, "OnCollisionEnter", new Collision(cb, relativeVelocity, new ContactPoint(mid, n, ca, cb)));
            Deliver(cb, "OnCollisionEnter", new Collision(ca, Vector3.Neg(relativeVelocity), new ContactPoint(mid, Vector3.Neg(n), cb, ca)));
        }
        static Collider ColliderOf(GameObject go) => go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>();
        static void Deliver(Collider self, string message, object arg)
        {
            var targets = new List<GameObject> { self.owner };
            Rigidbody rb = self.attachedRigidbody;
            if (rb && rb.owner != self.owner) targets.Add(rb.owner);
            foreach (GameObject go in targets)
                foreach (Component c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed && go.activeInHierarchy) Send(mb, message, arg);
        }
        public static void Focus(bool focused) => SendAll("OnApplicationFocus", mb => mb.awakened && mb.owner.activeInHierarchy, focused);

        // ---- scenes ----
        static string activeScene = "";
        static bool loading;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pendingLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly List<(string name, AsyncOperation op)> asyncLoads = new List<(string, AsyncOperation)>();
        static readonly Dictionary<string, int> sceneIndex = new Dictionary<string, int>();

        internal static string ActiveSceneName => activeScene;
        internal static void RequestLoad(string name, LoadSceneMode mode)
        {
            pendingLoads.Add((name, mode, null));
            if (!inFrame && !loading) RunLoads();
        }
        internal static AsyncOperation RequestLoadAsync(string name)
        {
            var op = new AsyncOperation();
            asyncLoads.Add((name, op));
            return op;
        }
        static void UpdateAsyncLoads()
        {
            foreach (var a in asyncLoads.ToArray())
            {
                a.op.progressValue = 0.9f;
                if (!a.op.allowSceneActivation) continue;
                asyncLoads.Remove(a);
                pendingLoads.Add((a.name, LoadSceneMode.Single, a.op));
            }
        }
        static void RunLoads()
        {
            loading = true;
            try
            {
                // In a frame, loads asked for while loading wait for the next frame's end, except the
                // additive ones that a loading scene's Awake asks for: they join it before any Start.
                for (int n = inFrame ? pendingLoads.Count : int.MaxValue; pendingLoads.Count > 0 && (n > 0 || pendingLoads[0].mode == LoadSceneMode.Additive); n--)
                {
                    var (name, mode, op) = pendingLoads[0];
                    pendingLoads.RemoveAt(0);
                    LoadNow(name, mode);
                    RunDestroys();   // objects destroyed while the scene awoke never start
                    if (op != null) { op.done = true; op.progressValue = 1; }
                }
            }
            finally { loading = false; }
        }
        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (SceneLoader == null)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: no scene loader is registered.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in Roots)
                    if (!root.keepOnLoad) DestroyNow(root);
                pendingDestroy.RemoveAll(d => d.obj.destroyed);
                activeScene = name;
            }
            // Indices follow the order in which scenes are first loaded, starting at 0, unlike
            // Unity, where OnLevelWasLoaded receives the scene's build index.
            if (!sceneIndex.TryGetValue(name, out int index)) sceneIndex[name] = index = sceneIndex.Count;
            try { Build(() => SceneLoader(name)); }
            catch (Exception e) { Debug.LogError($"Scene '{name}' couldn't be loaded: {(e is ArgumentException || e is KeyNotFoundException ? e.Message : e.ToString())}"); return; }
            if (mode == LoadSceneMode.Single) SendAll("OnLevelWasLoaded", mb => mb.awakened && mb.owner.activeInHierarchy, index);
        }
    }
}
