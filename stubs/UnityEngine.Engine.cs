// Stand-in for the Unity engine loop (the player itself): the static Engine the host drives (frames, touches,
// scene objects), script lifecycle messages, coroutines, Invoke, Instantiate cloning, Destroy; also Time,
// Input/Touch and the coroutine yield instructions.
#pragma warning disable SYSLIB0050 // IsSerializable / IsNotSerialized mirror what Unity serializes
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static float s_dt, s_udt;
        public static float time { get { return (float)s_time; } }
        /// <summary>
        /// deltaTime is set to the raw frame step and always equals unscaledDeltaTime in this stub,
        /// which has no timeScale, whereas Unity multiplies deltaTime by Time.timeScale.
        /// </summary>
        public static float deltaTime { get { return s_dt; } }
        public static float unscaledDeltaTime { get { return s_udt; } }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Unity's TouchPhase also has Canceled; this stub leaves it out, so no touch is ever reported
    /// as cancelled.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    /// <summary>
    /// Unity's Touch also carries fingerId, deltaPosition, tapCount, pressure and more; this stub
    /// keeps only position and phase.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Only Space is defined here, unlike Unity's KeyCode, which lists every key and button.
    /// </summary>
    public enum KeyCode { Space = 32 }

    /// <summary>Input as the host's touch gives it: one touch for one frame (Engine.Touch).</summary>
    public static class Input
    {
        internal static bool s_touching;
        internal static Touch s_touch;
        internal static GameObject s_target;
        static Vector3 s_mouse;

        /// <summary>
        /// At most one touch exists, so touchCount is only ever 0 or 1, where Unity reports every
        /// finger currently on the screen.
        /// </summary>
        public static int touchCount { get { return s_touching ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (!s_touching || index != 0) throw new ArgumentException("Index out of bounds.");
            return s_touch;
        }
        public static Vector3 mousePosition { get { return s_touching ? (Vector3)s_touch.position : s_mouse; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_touching && s_touch.phase == TouchPhase.Began; }
        /// <summary>
        /// Always false in this stub, because no keyboard is simulated; Unity answers true in the
        /// frame the key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }

        internal static void Set(GameObject target, TouchPhase phase, Vector2 at = default)
        {
            s_touching = true;
            s_target = target;
            Vector2 p = target != null ? (Vector2)target.transform.position : at;
            s_touch = new Touch { position = p, phase = phase };
            s_mouse = p;
        }
        internal static void Clear() { s_touching = false; s_target = null; }
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>
    /// Only isDone exists here, while Unity's AsyncOperation also offers progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind;        // 0 next frame, 1 seconds, 3 end of frame, 4 coroutine, 5 async op
        internal int frame;       // earliest frame to resume in
        internal double until;    // for 1
        internal object waitObj;  // for 4 and 5
        internal Coroutine() { }
    }

    /// <summary>
    /// The host's handle on the engine: frames on a simulated clock, touches, finding objects, errors.
    /// </summary>
    public static class Engine
    {
        // ---------- state ----------
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Assembly s_engineAsm = typeof(Engine).Assembly;
        internal static int s_suspend;     // > 0: new objects get no Awake/OnEnable yet (scene building, cloning)
        internal static int s_assetMode;   // > 0: new objects are assets (prefabs): outside the scene, never run
        static bool s_inFrame, s_inEndPhase, s_loading;
        static string s_pendingScene;
        static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();

        /// <summary>One line per exception thrown by a game script: "Exception in Type.Method: message".</summary>
        public static readonly List<string> Errors = new List<string>();

        sealed class InvokeEntry
        {
            public MonoBehaviour owner; public string name; public double at; public int frame; public bool cancelled;
        }

        internal sealed class Messages
        {
            /// <summary>
            /// Unity also sends FixedUpdate, LateUpdate and many other messages; none of them are
            /// looked up in this stub, so methods with those names never run.
            /// </summary>
            public MethodInfo Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationPause;
        }
        static readonly Dictionary<Type, Messages> s_msgCache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        // ---------- host API ----------

        /// <summary>Drops every object, the clock, input, PlayerPrefs cache, invokes, coroutines, errors, quit flag,
        /// quitting and localization handlers; then runs the [RuntimeInitializeOnLoadMethod] methods, as a start of
        /// the player does.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects) MarkDestroyed(go);
            foreach (GameObject go in Resources.s_prefabs.Values) MarkDestroyed(go);
            s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear();
            s_pendingOps.Clear(); s_pendingScene = null;
            s_suspend = 0; s_assetMode = 0; s_inFrame = false; s_inEndPhase = false; s_loading = false;
            Time.s_time = 0; Time.s_dt = 0; Time.s_udt = 0; Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.s_data = null;
            Resources.s_prefabs.Clear(); Resources.s_assets.Clear();
            Application.quitRequested = false;
            Application.s_quitting = null;
            SceneManager.s_active = "";
            Errors.Clear();
            I2.Loc.LocalizationManager.Reset();
            // Every static method carrying the attribute runs here during Reset, whatever
            // RuntimeInitializeLoadType it names, whereas Unity runs each at the stage its load
            // type selects, for example before or after the first scene loads.
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                if (asm.GetReferencedAssemblies().Any(a => a.Name == s_engineAsm.GetName().Name))
                    foreach (Type type in asm.GetTypes())
                        foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) m.Invoke(null, null);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components) c.m_destroyed = true;
        }

        /// <summary>One frame: Starts, Update, due Invokes, coroutines, OnGUI, end-of-frame
        /// coroutines, queued destroys, then a pending scene load.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            if (s_inFrame) throw new InvalidOperationException("Engine.Frame called inside a frame");
            s_inFrame = true;
            try
            {
                Time.frameCount++;
                Time.s_udt = dt;
                Time.s_dt = dt;
                Time.s_time += Time.s_dt;
                RunStarts();
                RunMessage(m => m.Update);
                RunInvokes();
                RunCoroutines(false);
                RunMessage(m => m.OnGUI);
                s_inEndPhase = true;
                RunCoroutines(true);
                s_inEndPhase = false;
                ProcessDestroys();
            }
            finally
            {
                s_inFrame = false;
                s_inEndPhase = false;
                // Touch input lasts exactly one frame here; Unity keeps a held finger across
                // frames with Moved or Stationary phases, while in this stub the host must call
                // Touch again for every frame.
                Input.Clear();
            }
            if (s_pendingScene != null)
            {
                string name = s_pendingScene;
                s_pendingScene = null;
                List<AsyncOperation> ops = new List<AsyncOperation>(s_pendingOps);
                s_pendingOps.Clear();
                DoLoadScene(name);
                foreach (AsyncOperation op in ops) op.isDone = true;
            }
        }

        /// <summary>Frames of dt until that much simulated time has passed (the last frame may be shorter).</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            if (dt <= 0) throw new ArgumentOutOfRangeException(nameof(dt));
            double left = seconds;
            while (left > 1e-6 && !Application.quitRequested)
            {
                float step = left < dt ? (float)left : dt;
                Frame(step);
                left -= step;
            }
        }

        /// <summary>For the next frame only: one touch of that phase on the target (Input, Physics2D answer it).</summary>
        public static void Touch(GameObject target, TouchPhase phase = TouchPhase.Began) { Input.Set(target, phase); }
        /// <summary>For the next frame only: one touch of that phase at a screen point, on no object.</summary>
        public static void Touch(Vector2 position, TouchPhase phase) { Input.Set(null, phase, position); }

        /// <summary>Sends OnApplicationPause(paused) to the behaviours of active objects (app sent to background and back).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
                if (!b.m_destroyed && b.m_awoken && b.m_go.activeInHierarchy && b.m_msgs.OnApplicationPause != null)
                    Call(b, b.m_msgs.OnApplicationPause, new object[] { paused });
        }

        /// <summary>Fills each null public/[SerializeField] field of c whose type is GameObject, Transform or an
        /// engine component with a new blank active child of c's object named after the field.</summary>
        public static void FillBlanks(Component c, params string[] skipFields)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != s_engineAsm; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), true) || Array.IndexOf(skipFields, f.Name) >= 0) continue;
                    Type ft = f.FieldType;
                    bool isGo = ft == typeof(GameObject);
                    bool isComp = typeof(Component).IsAssignableFrom(ft) && ft.Assembly == s_engineAsm && !ft.IsAbstract;
                    if (!isGo && !isComp) continue;
                    object cur = f.GetValue(c);
                    if (cur != null && !(cur is Object o && o == null)) continue;
                    GameObject child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform, false);
                    if (isGo) f.SetValue(c, child);
                    else f.SetValue(c, ft == typeof(Transform) ? child.transform : child.AddComponent(ft));
                }
            }
        }

        /// <summary>A new prefab object: outside the scene (never runs, not found, kept across scene loads),
        /// for Instantiate to copy. Objects parented under it become part of the prefab.</summary>
        public static GameObject Asset(string name)
        {
            s_assetMode++;
            try { return new GameObject(name); }
            finally { s_assetMode--; }
        }

        internal static void MakeAsset(GameObject go)
        {
            foreach (GameObject g in Subtree(go, false))
            {
                if (g.m_isAsset) continue;
                g.m_isAsset = true;
                s_objects.Remove(g);
                foreach (Component c in g.m_components)
                    if (c is MonoBehaviour b) { s_behaviours.Remove(b); StopCoroutines(b, null, null); CancelInvoke(b, null); }
            }
        }

        /// <summary>A scene object by path "Root/Child/Grandchild" (inactive ones too); null if none.</summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Trim('/');
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in s_objects)
            {
                if (go.m_transform.m_parent != null || go.name != rootName || go.m_destroyed) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>The scene's root objects, in creation order.</summary>
        public static IEnumerable<GameObject> Roots { get { return s_objects.Where(g => !g.m_destroyed && g.m_transform.m_parent == null).ToList(); } }

        /// <summary>"Root/Child/Name" of a scene object.</summary>
        public static string PathOf(GameObject go)
        {
            string p = go.name;
            for (Transform t = go.m_transform.m_parent; t != null; t = t.m_parent) p = t.m_go.name + "/" + p;
            return p;
        }

        /// <summary>The text a UI Text or TextMeshPro component on the object shows, or null.</summary>
        public static string TextOf(GameObject go)
        {
            foreach (Component c in go.m_components)
            {
                if (c.m_destroyed) continue;
                if (c is UI.Text tx) return tx.text;
                if (c is TMPro.TMP_Text tmp) return tmp.text;
            }
            return null;
        }

        // ---------- registry ----------

        internal static void Register(GameObject go)
        {
            if (s_assetMode > 0) go.m_isAsset = true;
            else s_objects.Add(go);
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type == typeof(GameObject)) { yield return go; continue; }
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindActive(string name)
        {
            if (name == null) return null;
            bool absolute = name.StartsWith("/");
            string path = name.Trim('/');
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (path.IndexOf('/') < 0) { if (go.name == path && (!absolute || go.m_transform.m_parent == null)) return go; continue; }
                string full = PathOf(go);
                if (full == path || (!absolute && full.EndsWith("/" + path))) return go;
            }
            return null;
        }

        static List<GameObject> Subtree(GameObject root, bool onlyActiveSelf)
        {
            List<GameObject> list = new List<GameObject>();
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root.m_transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.Add(t.m_go);
                for (int i = t.m_children.Count - 1; i >= 0; i--)
                    if (!onlyActiveSelf || t.m_children[i].m_go.m_activeSelf) stack.Push(t.m_children[i]);
            }
            return list;
        }

        static List<MonoBehaviour> BehavioursOf(List<GameObject> objs)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objs)
                foreach (Component c in g.m_components)
                    if (c is MonoBehaviour mb && !mb.m_destroyed) list.Add(mb);
            return list;
        }

        // ---------- components and lifecycle ----------

        /// <summary>As Unity's serializer does: an empty public/[SerializeField] field of a [Serializable] class,
        /// a list or an array gets a new empty value, never null.</summary>
        private static void InitSerialized(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != s_engineAsm; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || f.IsInitOnly || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && ft.IsSerializable
                        && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        internal static Component AddComponent(GameObject go, Type type, bool lifecycle)
        {
            if (go.m_destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (type == typeof(Transform)) return go.transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component");
            if (lifecycle)
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0, true);
            Component c = (Component)Activator.CreateInstance(type, true);
            if (type.Assembly != s_engineAsm) InitSerialized(c);
            c.m_go = go;
            go.m_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return c;
            mb.m_msgs = MessagesOf(type);
            if (go.m_isAsset) return c;
            s_behaviours.Add(mb);
            if (lifecycle && s_suspend == 0 && go.activeInHierarchy)
            {
                DoAwake(mb);
                if (mb.m_enabled && !mb.m_destroyed && go.activeInHierarchy) DoEnable(mb);
            }
            return c;
        }

        internal static Messages MessagesOf(Type type)
        {
            if (s_msgCache.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = FindMethod(type, "Awake", 0),
                OnEnable = FindMethod(type, "OnEnable", 0),
                Start = FindMethod(type, "Start", 0),
                Update = FindMethod(type, "Update", 0),
                OnGUI = FindMethod(type, "OnGUI", 0),
                OnDisable = FindMethod(type, "OnDisable", 0),
                OnDestroy = FindMethod(type, "OnDestroy", 0),
                OnApplicationQuit = FindMethod(type, "OnApplicationQuit", 0),
                OnApplicationPause = FindMethod(type, "OnApplicationPause", 1),
            };
            s_msgCache[type] = m;
            return m;
        }

        /// <summary>A method of that name and parameter count, public or private, declared on the type or a base
        /// (most derived first), stopping at the engine's own classes.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_methodCache.TryGetValue(key, out MethodInfo mi)) return mi;
            mi = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.ContainsGenericParameters) { mi = m; break; }
                if (mi != null) break;
            }
            s_methodCache[key] = mi;
            return mi;
        }

        static void DoAwake(MonoBehaviour b)
        {
            if (b.m_awoken || b.m_destroyed) return;
            b.m_awoken = true;
            Call(b, b.m_msgs.Awake);
        }

        static void DoEnable(MonoBehaviour b)
        {
            if (b.m_onEnabled || !b.m_awoken || b.m_destroyed) return;
            b.m_onEnabled = true;
            Call(b, b.m_msgs.OnEnable);
        }

        static void DoDisable(MonoBehaviour b)
        {
            if (!b.m_onEnabled) return;
            b.m_onEnabled = false;
            Call(b, b.m_msgs.OnDisable);
        }

        /// <summary>Awake on every behaviour of active objects not yet awake, then OnEnable on the enabled ones.</summary>
        static void Activate(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour b in list)
                if (!b.m_destroyed && b.m_go.activeInHierarchy) DoAwake(b);
            foreach (MonoBehaviour b in list)
                if (!b.m_destroyed && b.m_enabled && b.m_go.activeInHierarchy) DoEnable(b);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.m_isAsset) return;
            List<MonoBehaviour> list = BehavioursOf(Subtree(go, true));
            if (nowActive)
            {
                if (s_suspend == 0) Activate(list);
                return;
            }
            foreach (MonoBehaviour b in list)
            {
                DoDisable(b);
                StopCoroutines(b, null, null);
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.m_go == null || b.m_go.m_isAsset || b.m_destroyed || !b.m_go.activeInHierarchy) return;
            if (b.m_enabled) { if (s_suspend == 0) { DoAwake(b); DoEnable(b); } }
            else DoDisable(b);
        }

        /// <summary>Calls a game method; an exception is reported like Unity's console and swallowed.</summary>
        internal static object Call(MonoBehaviour b, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(b.GetType().Name, m.Name, e.InnerException ?? e); }
            catch (Exception e) when (!(e is OutOfMemoryException)) { Report(b.GetType().Name, m.Name, e); }
            return null;
        }

        internal static void Report(string type, string method, Exception e)
        {
            string line = "Exception in " + type + "." + method + ": " + e.Message;
            Errors.Add(line);
            Console.Error.WriteLine(line);
            Console.Error.WriteLine("  " + e.GetType().FullName);
            int shown = 0;
            foreach (string frame in (e.StackTrace ?? "").Split('\n'))
                if (frame.Length > 0 && !frame.Contains("System.Reflection") && !frame.Contains("InvokeStub_") && shown++ < 4)
                    Console.Error.WriteLine("  " + frame.TrimEnd());
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in s_behaviours.ToArray())
                {
                    if (b.m_destroyed || !b.m_awoken || b.m_started || !b.m_enabled || !b.m_go.activeInHierarchy) continue;
                    b.m_started = true;
                    any = true;
                    if (Call(b, b.m_msgs.Start) is IEnumerator routine) StartCoroutine(b, routine, null);
                }
                if (!any) break;
            }
        }

        static void RunMessage(Func<Messages, MethodInfo> which)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                MethodInfo m = which(b.m_msgs);
                if (m == null || b.m_destroyed || !b.m_started || !b.m_enabled || !b.m_go.activeInHierarchy) continue;
                Call(b, m);
            }
        }

        // ---------- Invoke ----------

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time.s_time + time, frame = Time.frameCount + 1 });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_invokes)
                if (e.owner == (object)owner && (name == null || e.name == name)) e.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner.m_destroyed) { e.cancelled = true; continue; }
                if (Time.frameCount < e.frame || Time.s_time + 1e-5 < e.at) continue;
                e.cancelled = true;
                MethodInfo m = FindMethod(e.owner.GetType(), e.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                else Call(e.owner, m);
            }
            s_invokes.RemoveAll(e => e.cancelled);
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_go.m_isAsset || !owner.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine(owner, (IEnumerator)m.Invoke(owner, null), methodName);
        }

        /// <summary>Stops the owner's coroutines: the one started from that enumerator, those started by that
        /// method name, or all (both null).</summary>
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.done || c.owner != (object)owner) continue;
                if (routine != null && c.routine != routine) continue;
                if (methodName != null && c.methodName != methodName) continue;
                c.done = true;
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    co.done = true;
                    Report(co.owner.GetType().Name, IteratorName(top), e);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        // A coroutine waiting on this one (yield return StartCoroutine(...)) goes on at once.
                        foreach (Coroutine w in s_coroutines.ToArray())
                            if (!w.done && w.kind == 4 && w.waitObj == co && Time.frameCount >= w.frame) Step(w);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.frame = Time.frameCount + 1;
                co.waitObj = null;
                if (y is WaitForSeconds ws) { co.kind = 1; co.until = Time.s_time + ws.m_Seconds; }
                else if (y is WaitForEndOfFrame) { co.kind = 3; if (s_inFrame && !s_inEndPhase) co.frame = Time.frameCount; }
                else if (y is Coroutine other) { co.kind = 4; co.waitObj = other; co.frame = Time.frameCount; }
                else if (y is AsyncOperation op) { co.kind = 5; co.waitObj = op; co.frame = Time.frameCount; }
                else co.kind = 0;
                return;
            }
        }

        static string IteratorName(IEnumerator it)
        {
            string n = it.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        static void RunCoroutines(bool endPhase)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.m_destroyed || co.owner.m_go.m_isAsset || !co.owner.m_go.activeInHierarchy) { co.done = true; continue; }
                if (Time.frameCount < co.frame) continue;
                bool ready;
                switch (co.kind)
                {
                    case 1: ready = Time.s_time + 1e-5 >= co.until; break;
                    case 3: ready = true; break;
                    case 4: { Coroutine c = (Coroutine)co.waitObj; ready = c == null || c.done; break; }
                    case 5: ready = ((AsyncOperation)co.waitObj).isDone; break;
                    default: ready = true; break;
                }
                if (ready && (co.kind == 3) == endPhase) Step(co);
            }
            s_coroutines.RemoveAll(c => c.done);
        }

        // ---------- Destroy ----------

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is GameObject g && g.m_isAsset || obj is Component c && c.m_go != null && c.m_go.m_isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_time + Math.Max(0f, t)));
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                s_destroyQueue.RemoveAll(kv =>
                {
                    if (kv.Value > Time.s_time + 1e-5) return false;
                    due.Add(kv.Key);
                    return true;
                });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> sub = Subtree(go, false);
            List<MonoBehaviour> list = BehavioursOf(sub);
            foreach (MonoBehaviour b in list) DoDisable(b);
            foreach (MonoBehaviour b in list)
                if (b.m_awoken && !b.m_destroyed) Call(b, b.m_msgs.OnDestroy);
            foreach (GameObject g in sub)
            {
                if (g.m_destroyed) continue;
                MarkDestroyed(g);
            }
            Transform p = go.m_transform.m_parent;
            if (p != null) p.m_children.Remove(go.m_transform);
            go.m_transform.m_parent = null;
            s_objects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_coroutines.RemoveAll(c => c.owner.m_destroyed);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                DoDisable(b);
                if (b.m_awoken) Call(b, b.m_msgs.OnDestroy);
                s_behaviours.Remove(b);
            }
            c.m_destroyed = true;
            c.m_go.m_components.Remove(c);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            if (target == null) return;
            GameObject go = target as GameObject ?? (target as Component)?.m_go;
            if (go == null) return;
            if (go.m_transform.m_parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_dontDestroyOnLoad = true;
        }

        // ---------- SendMessage ----------

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!SendTo(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static bool SendTo(GameObject go, string name, object value, bool hasValue)
        {
            if (go.m_destroyed || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.m_destroyed) continue;
                MethodInfo m = null;
                object[] args = null;
                if (hasValue)
                {
                    m = FindMethod(b.GetType(), name, 1);
                    if (m != null)
                    {
                        Type pt = m.GetParameters()[0].ParameterType;
                        if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) args = new[] { value };
                        else m = null;
                    }
                }
                if (m == null) m = FindMethod(b.GetType(), name, 0);
                if (m == null) continue;
                any = true;
                Call(b, m, args);
            }
            return any;
        }

        // ---------- scenes ----------

        internal static void LoadScene(string name, AsyncOperation op)
        {
            if (s_inFrame || s_loading)
            {
                s_pendingScene = name;
                if (op != null) s_pendingOps.Add(op);
                return;
            }
            // Outside a frame the scene is torn down and built at once, and the operation is
            // marked done at once; Unity's LoadScene takes effect in a later frame, and
            // LoadSceneAsync finishes over several frames.
            DoLoadScene(name);
            if (op != null) op.isDone = true;
        }

        static void DoLoadScene(string name)
        {
            s_loading = true;
            try
            {
                foreach (GameObject root in Roots)
                    if (!root.m_dontDestroyOnLoad && !root.m_destroyed) DestroyGameObject(root);
                SceneManager.s_active = name;
                s_suspend++;
                try { SceneManager.SceneBuilder?.Invoke(name); }
                finally { s_suspend--; }
                if (s_suspend == 0) Activate(new List<MonoBehaviour>(s_behaviours));
            }
            finally { s_loading = false; }
        }

        // ---------- application ----------

        internal static void Quit()
        {
            Application.quitRequested = true;
            Application.s_quitting?.Invoke();
            foreach (MonoBehaviour b in s_behaviours.ToArray())
                if (!b.m_destroyed && b.m_awoken && b.m_go.activeInHierarchy && b.m_msgs.OnApplicationQuit != null)
                    Call(b, b.m_msgs.OnApplicationQuit);
            PlayerPrefs.Save();
        }

        // ---------- Instantiate ----------

        internal static Object Instantiate(Object original, Transform parent, bool hasParent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned in this stub, unlike Unity's
            // Instantiate, which also copies other Objects such as ScriptableObjects.
            if (src == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            s_suspend++;
            try
            {
                clone = CloneTree(src, map);
                clone.name = src.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> kv in map.ToList())
                    if (kv.Key is Component from && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
                if (hasParent && parent != null) clone.transform.SetParent(parent, false);
                else
                {
                    clone.m_transform.m_localPosition = src.transform.position;
                    clone.m_transform.m_localRotation = src.transform.rotation;
                }
            }
            finally { s_suspend--; }
            if (s_suspend == 0 && !clone.m_isAsset && clone.activeInHierarchy)
                Activate(BehavioursOf(Subtree(clone, true)));
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_activeSelf = src.m_activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            Transform st = src.transform, dt = dst.transform;
            dt.m_localPosition = st.m_localPosition; dt.m_localRotation = st.m_localRotation; dt.m_localScale = st.m_localScale;
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = AddComponent(dst, c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)cc).m_enabled = b.m_enabled;
                map[c] = cc;
            }
            foreach (Transform ch in st.m_children)
            {
                GameObject cg = CloneTree(ch.m_go, map);
                cg.m_transform.m_parent = dt;
                dt.m_children.Add(cg.transform);
            }
            return dst;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        /// <summary>Copies what Unity would serialize: for the game's classes public/[SerializeField] fields of
        /// serializable types; for the engine's own components all their state. References into the cloned tree
        /// point at the clones.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == s_engineAsm;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    if (!engine && (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))) continue;
                    object val = f.GetValue(from);
                    if (val == null && !engine && !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    if (CloneValue(val, map, depth, out object v)) f.SetValue(to, v);
                }
            }
        }

        static bool CloneValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (v is UnityEventBase ev) { result = ev.CloneRemapped(x => x is Object ox && map.TryGetValue(ox, out Object mx) ? mx : x); return true; }
            if (depth > 8 || v is Delegate) return false;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (!CloneValue(a.GetValue(i), map, depth + 1, out object e)) return false;
                    na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    if (!CloneValue(item, map, depth + 1, out object e)) return false;
                    nl.Add(e);
                }
                result = nl;
                return true;
            }
            if (!t.IsSerializable) return false;
            if (t.Assembly == s_engineAsm) return true;           // the stand-ins' own values (e.g. BigInteger): shared
            string asm = t.Assembly.GetName().Name;
            if (asm.StartsWith("System") || asm == "mscorlib" || asm == "netstandard") return false;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            result = copy;
            return true;
        }
    }
}
