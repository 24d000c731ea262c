// Stand-in for Unity's object model: objects, game objects, components, behaviours, the lifecycle
// messages, Instantiate and the frame loop (EngineHost), written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool destroyed, pendingDestroy;
        static int nextId;
        readonly int id = ++nextId;

        public virtual string name { get => m_Name; set => m_Name = value; }
        /// <summary>
        /// Only the short type name is written, as in "Player (GameObject)", while Unity writes the
        /// type with its namespace, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => id;

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.pendingDestroy) return;
            obj.pendingDestroy = true;
            EngineHost.destroyQueue.Add(obj);
        }
        /// <summary>
        /// The body is empty: Unity moves the object to a scene that survives scene loads, while
        /// this stub keeps no scenes and changes nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindAll(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();
        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in EngineHost.objects.ToArray())
            {
                if (go.dying || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true, isAsset;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            EngineHost.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            isAsset = asset;
            var t = new Transform();
            t.m_GameObject = this;
            this.components.Add(t);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_Active) return false;
                return !destroyed;
            }
        }
        internal bool InScene => !isAsset && !destroyed;
        /// <summary>Destroyed or waiting for its deferred destroy, itself or through a parent.</summary>
        internal bool dying
        {
            get
            {
                for (var t = transform; t != null; t = t.m_Parent)
                    if (t.gameObject.pendingDestroy || t.gameObject.destroyed) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            EngineHost.ActivityChanged(this, was);
        }

        public static GameObject Find(string name)
        {
            // "/Root/child/path" starts at a root object; a plain name is any object of that name.
            bool rooted = name.StartsWith("/");
            // A name that contains '/' but does not start with one is compared whole with each
            // object's name, so "Parent/Child" matches only an object named exactly that; Unity
            // follows such a name down the hierarchy as a path.
            var parts = rooted ? name.Substring(1).Split(new[] { '/' }, 2) : new[] { name };
            foreach (var go in EngineHost.objects)
                if (go.name == parts[0] && (!rooted || go.transform.m_Parent == null) && !go.dying && go.activeInHierarchy)
                {
                    var t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (EngineHost.NeedsRect(type) || type == typeof(RectTransform)) transform.MakeRect();
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            if (InScene && activeInHierarchy) EngineHost.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= EngineHost.Call(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool awoken, started, onEnabled;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_GameObject != null && m_GameObject.InScene && m_GameObject.activeInHierarchy && awoken)
                {
                    if (value && !onEnabled) { onEnabled = true; EngineHost.Call(mb, "OnEnable", null); }
                    else if (!value && onEnabled) { onEnabled = false; EngineHost.Call(mb, "OnDisable", null); }
                }
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineHost.FindMethod(GetType(), methodName);
            var args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Coroutines.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
        }
        public void StopCoroutine(string methodName) => Coroutines.Stop(c => c.owner == this && c.method == methodName);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator current;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string method;
        internal bool done;
        internal int readyFrame;
        internal double resumeAt, resumeAtReal;
        internal Coroutine waitFor;
    }

    static class Coroutines
    {
        internal static List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, current = routine, method = method };
            if (routine == null) { c.done = true; return c; }
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Func<Coroutine, bool> match)
        {
            foreach (var c in all.Where(match).ToArray()) c.done = true;
            all.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine c)
        {
            c.readyFrame = 0; c.resumeAt = 0; c.resumeAtReal = 0; c.waitFor = null;
            while (true)
            {
                bool more;
                try { more = c.current.MoveNext(); }
                catch (Exception e) { EngineHost.Report(e); c.done = true; return; }
                if (!more)
                {
                    if (c.stack.Count == 0) { c.done = true; return; }
                    c.current = c.stack.Pop();
                    continue;
                }
                switch (c.current.Current)
                {
                    case WaitForSeconds w: c.resumeAt = EngineHost.time + w.seconds; return;
                    case WaitForSecondsRealtime w: c.resumeAtReal = EngineHost.realTime + w.seconds; return;
                    case Coroutine other: c.waitFor = other; return;
                    case IEnumerator sub: c.stack.Push(c.current); c.current = sub; continue;
                    default: c.readyFrame = EngineHost.frameCount + 1; return;
                }
            }
        }

        internal static void Tick()
        {
            foreach (var c in all.ToArray())
            {
                if (c.done) continue;
                if (Object.IsNull(c.owner) || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                bool ready = c.waitFor != null ? c.waitFor.done
                    : c.resumeAt > 0 ? EngineHost.time >= c.resumeAt - 1e-6
                    : c.resumeAtReal > 0 ? EngineHost.realTime >= c.resumeAtReal - 1e-6
                    : EngineHost.frameCount >= c.readyFrame;
                if (ready) Advance(c);
            }
            all.RemoveAll(c => c.done);
        }
    }

    /// <summary>
    /// Stand-in only: the Unity player's loop, driven by the host (and tests) one frame at a time.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances game time and real time by exactly this step, so the two clocks
        /// always stay equal; in Unity, frame length is measured and game time can be scaled or
        /// paused apart from real time.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static double time, realTime;
        internal static int frameCount;
        public static event Action Resetting;
        public static bool QuitRequested { get; internal set; }

        public static void SetDataPath(string dir) { Application.dataDir = dir; PlayerPrefs.Unload(); }
        public static void SetPointer(Vector3 position, bool pressed) => Input.Stage(position, pressed);
        public static void PressKey(KeyCode key, bool pressed) => Input.StageKey(key, pressed);

        public static void Frame()
        {
            frameCount++;
            time += FrameTime;
            realTime += FrameTime;
            Input.BeginFrame();
            foreach (var b in Behaviours().Where(b => b.awoken && !b.started).ToList())
                if (!b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null); }
            // No FixedUpdate message is ever sent to behaviours here, while Unity sends it on its
            // own fixed time step; instead, Physics.Step runs once per frame with the frame's
            // step.
            Physics.Step(FrameTime);
            foreach (var b in Behaviours().ToList())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update", null);
            Coroutines.Tick();
            foreach (var b in Behaviours().ToList())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate", null);
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            destroyQueue.Clear();
            Coroutines.all.Clear();
            time = realTime = 0;
            frameCount = 0;
            QuitRequested = false;
            Input.Clear();
            PlayerPrefs.Unload();
            Random.Reseed();
            Resetting?.Invoke();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in objects)
                for (int i = 0; i < go.components.Count; i++)
                    if (go.components[i] is MonoBehaviour mb) yield return mb;
        }

        internal static bool NeedsRect(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI" || t.Name == "Canvas") return true;
            return false;
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.m_Enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable", null); }
        }

        internal static void ActivityChanged(GameObject go, bool was)
        {
            if (!go.InScene) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Wake(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.m_Active) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && b.onEnabled)
                {
                    b.onEnabled = false;
                    Coroutines.Stop(x => x.owner == b);
                    Call(b, "OnDisable", null);
                }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.m_Active) Deactivate(child.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.InScene && go.activeInHierarchy) Deactivate(go);
                go.transform.m_Parent?.children.Remove(go.transform);
                go.transform.m_Parent = null;
                DestroyTree(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null); }
                    if (b.awoken) Call(b, "OnDestroy", null);
                }
                c.destroyed = true;
                c.m_GameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy", null);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name; exceptions are logged and the frame goes on, as in Unity.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return true;
        }

        internal static void Report(Exception e)
        {
            // Only the exception's type, message and first stack line are logged as an error,
            // while Unity logs the exception itself with its full stack trace.
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
        }
    }
}
