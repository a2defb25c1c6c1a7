// Stand-in for the Unity engine (UnityEngine): the frame loop, time, logging, scenes and the host side.
// A plain replacement that lets the game's scripts run; not Unity's code. `Host` is not part of
// Unity: hosts (the example, tests) call it to run frames, click buttons and build scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives a simulated frame loop for the game's scripts. Step advances the clocks, starts new
    /// behaviours, runs fixed steps and Update, fires due Invoke calls and advances coroutines. It
    /// then runs LateTick, any pending scene load and any due destroys, in that order. World holds
    /// the shared lists of objects, invocations, coroutines and destroys that the other stub
    /// classes feed, and finds script messages by reflection. Exceptions from those messages are
    /// logged into Host.Errors instead of stopping the loop. Reset clears all of that state for
    /// tests, and Clone copies an object tree for Instantiate.
    /// </summary>
    public static class Host
    {
        /// <summary>Scene name to the builder that makes its objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Exceptions thrown by the scripts' messages, logged and kept (Unity logs and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Runs once a frame after Update, Invoke and coroutines: the tween stand-in hooks in here.</summary>
        public static event Action LateTick;
        /// <summary>Where the game's log lines go.</summary>
        public static Action<string> Log = Console.WriteLine;
        public static Vector3? MousePosition;

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void Step(float deltaTime = 1 / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaled += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time_ += Time.deltaTime;

            foreach (var b in World.Behaviours().Where(b => !b.started).ToList())
                if (b.live && b.go.activeInHierarchy && !b.started) { b.started = true; World.Send(b, "Start"); }

            World.fixedClock += Time.deltaTime;
            float dt = Time.deltaTime;
            // Runs as many fixed steps as the accumulated scaled time holds, with no cap like
            // Unity's Time.maximumDeltaTime, so a single 1 s step runs 50 FixedUpdate passes.
            while (World.fixedClock >= Time.fixedDeltaTime - 1e-6)
            {
                World.fixedClock -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in World.Behaviours().ToList()) if (b.live) World.Send(b, "FixedUpdate");
                Time.deltaTime = dt;
                Physics.SimulateTriggers();
            }
            foreach (var b in World.Behaviours().ToList()) if (b.live) World.Send(b, "Update");

            foreach (var inv in World.invokes.Where(i => i.due <= Time.timeAsDouble + 1e-6).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
            {
                World.invokes.Remove(inv);
                if (inv.owner) World.Call(inv.owner, inv.method);
            }
            foreach (var co in World.coroutines.ToList()) World.Advance(co);
            World.coroutines.RemoveAll(c => c.done);
            LateTick?.Invoke();
            World.LoadPending();
            World.DestroyDue();
        }

        /// <summary>Frames of 1/60 s until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60 - 1e-3);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>A pointer click on a button.</summary>
        public static void Click(GameObject go)
        {
            if (!go) { Debug.LogWarning("Click: no object"); return; }
            var button = go.GetComponent<UI.Button>();
            if (button == null) Debug.LogWarning("Click: " + go.name + " has no Button");
            else if (!go.activeInHierarchy) Debug.LogWarning("Click: " + go.name + " is not active");
            else if (!button.interactable || !button.enabled) Debug.LogWarning("Click: " + go.name + " is not interactable");
            else button.onClick.Invoke();
        }

        /// <summary>Destroys every object and resets time, for tests.</summary>
        public static void Reset()
        {
            foreach (var go in World.all) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            World.all.Clear();
            World.invokes.Clear();
            World.coroutines.Clear();
            World.destroys.Clear();
            World.pending = null;
            World.fixedClock = 0;
            Resources.cache.Clear();
            Physics.pairs.Clear();
            Errors.Clear();
            Time.time_ = Time.unscaled = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            MousePosition = null;
            SetScreen(720, 1280);
        }
    }

    internal static class World
    {
        internal class Invocation { public MonoBehaviour owner; public MethodInfo method; public double due; public long order; }
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static long invokeOrder;
        internal static double fixedClock;
        internal static AsyncOperation pending;
        static int deferring;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in all.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (c is MonoBehaviour b && !b.destroyed) yield return b;
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = FindMethod(b.GetType(), message, args.Length);
            if (m != null) Call(b, m, args);
        }

        internal static void Call(object target, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Host.Errors.Add(e);
            Debug.LogException(e);
        }

        // Awake and OnEnable for the components of one object that is active in the hierarchy.
        internal static void Wake(GameObject go)
        {
            if (deferring > 0) return;
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (!go.activeInHierarchy) return;
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.enabled && !b.live && go.activeInHierarchy && !b.destroyed) { b.live = true; Send(b, "OnEnable"); }
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            Wake(go);
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList()) if (c is MonoBehaviour b) Disable(b);
            foreach (Transform child in go.transform) if (child.gameObject.self) Deactivate(child.gameObject);
        }

        internal static void Disable(MonoBehaviour b)
        {
            foreach (var co in coroutines) if (co.owner == (object)b) co.done = true;
            if (!b.live) return;
            b.live = false;
            Send(b, "OnDisable");
        }

        internal static void Advance(Coroutine co)
        {
            if (co.done) return;
            if (!co.owner || !co.owner.go.activeInHierarchy) { co.done = true; return; }
            if (co.waitUntil != null && !co.waitUntil()) return;
            co.waitUntil = null;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: { double due = Time.timeAsDouble + w.seconds; co.waitUntil = () => Time.timeAsDouble >= due - 1e-6; return; }
                    case AsyncOperation op: co.waitUntil = () => op.isDone; return;
                    case Coroutine other: co.waitUntil = () => other.done; return;
                    default: { int frame = Time.frameCount; co.waitUntil = () => Time.frameCount > frame; return; }
                }
            }
            co.done = true;
        }

        internal static void ScheduleDestroy(Object obj, double due) => destroys.Add((obj, due));

        internal static void DestroyDue()
        {
            var due = destroys.Where(d => d.due <= Time.timeAsDouble + 1e-6).ToList();
            destroys.RemoveAll(d => due.Contains(d));
            foreach (var d in due) if (d.obj) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && c.go.activeInHierarchy) { Disable(b); if (b.awoken) Send(b, "OnDestroy"); }
                c.go.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (!go) return;
            if (go.activeInHierarchy) Deactivate(go);
            Kill(go);
            go.transform.parent?.children.Remove(go.transform);
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            foreach (Transform child in go.transform) Kill(child.gameObject);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            all.Remove(go);
        }

        internal static void Load(string scene, bool async)
        {
            pending = new AsyncOperation { scene = scene, progress = async ? 0 : 0.9f };
            if (!Host.Scenes.ContainsKey(scene)) Debug.LogError("Scene '" + scene + "' couldn't be loaded: no builder in Host.Scenes");
        }

        internal static void LoadPending()
        {
            var op = pending;
            if (op == null) return;
            if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.1f);
            if (!op.allowSceneActivation || op.progress < 0.9f) return;
            pending = null;
            foreach (var go in all.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            invokes.RemoveAll(i => !i.owner);
            Physics.pairs.Clear();
            int first = all.Count;
            deferring++;
            try { if (Host.Scenes.TryGetValue(op.scene, out var build)) build(); }
            catch (Exception e) { Report(e); }
            finally { deferring--; }
            foreach (var go in all.Skip(first).ToList()) if (go.activeInHierarchy) Wake(go);
            op.progress = 1;
            op.isDone = true;
        }

        // Instantiate: a deep copy of the tree with public and serialized fields copied and
        // references inside the tree pointed at the copies.
        internal static Object Clone(Object original, Transform parent, bool keepLocal)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original is ScriptableObject so ? so.Copy() : null;
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            var root = CopyTree(src, map, made);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            if (parent != null)
            {
                if (keepLocal) root.transform.SetParentQuiet(parent);
                else { var p = src.transform.position; var r = src.transform.rotation; root.transform.SetParentQuiet(parent); root.transform.position = p; root.transform.rotation = r; }
            }
            all.AddRange(made);
            if (root.activeInHierarchy) Activate(root);
            return original is Component oc ? map[oc] : root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var copy = new GameObject(src.name, true, src.transform is RectTransform) { tag = src.tag, layer = src.layer, self = src.self };
            copy.template = false;
            made.Add(copy);
            map[src] = copy;
            var t = copy.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            if (src.transform is RectTransform rs) ((RectTransform)t).sizeDelta = rs.sizeDelta;
            map[src.transform] = t;
            foreach (var c in src.components.Skip(1))
            {
                var cc = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)cc).m_enabled = b.m_enabled;
                map[c] = cc;
            }
            foreach (Transform child in src.transform)
                CopyTree(child.gameObject, map, made).transform.SetParentQuiet(t);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engine = type.Namespace != null && (type.Namespace.StartsWith("UnityEngine") || type.Namespace.StartsWith("Spine") || type.Namespace.StartsWith("DG"));
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType || t.IsSerializable;
        }

        internal static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return o != null && map.TryGetValue(o, out var m) ? m : v;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(CopyValue(x, map));
                    return list;
                case Events.UnityEventBase e: return e.CloneFor(map);
                // A [Serializable] class of the project's own: a copy of its own, as Unity's serializer makes.
                case object s when (s.GetType().Attributes & TypeAttributes.Serializable) != 0 && s.GetType().IsClass && s.GetType().Assembly != typeof(object).Assembly:
                    var copy = Activator.CreateInstance(s.GetType(), true);
                    CopyFields(s, copy, map);
                    return copy;
                default: return v;
            }
        }
    }

    public static class Time
    {
        internal static double time_, unscaled;
        public static float time => (float)time_;
        internal static double timeAsDouble => time_;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub, whereas Unity's Time.fixedDeltaTime can also
        /// be set.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString());
        /// <summary>
        /// Unity tells warnings and errors apart by log type, not by a text prefix; here every
        /// level goes to the same Host.Log as a plain line with its prefix in front.
        /// </summary>
        public static void LogWarning(object message) => Host.Log("Warning: " + message);
        public static void LogError(object message) => Host.Log("Error: " + message);
        public static void LogException(Exception e) => Host.Log("Exception: " + e);
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unity picks a platform-specific folder; this stub reads PERSISTENT_DATA_PATH or
                // falls back to a persistent folder beside the program, and creates that folder on
                // every read.
                var dir = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
    }

    public static class Input
    {
        /// <summary>
        /// With no position set through Host.MousePosition this gives the screen centre, whereas
        /// Unity reports the pointer's last real position.
        /// </summary>
        public static Vector3 mousePosition => Host.MousePosition ?? new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
    }

    public static class Handheld
    {
        /// <summary>
        /// Only writes a log line here; nothing vibrates, unlike Unity on a handheld device.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => World.Load(sceneName, false);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            World.Load(sceneName, true);
            return World.pending;
        }
    }
}
