// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour) and its frame loop. No rendering, sound or physics: only the
// hierarchy, lifecycle messages, coroutines, deferred destroys and scene loads that the game's
// scripts rely on. The host (example, tests) drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// GameObjects join a list of root objects when created and move between it and their parents'
    /// child lists as they are reparented; Engine walks these trees to find live objects. Awake
    /// runs on a script when its object first becomes active in the hierarchy, and Start runs on
    /// the script's first frame. After that, each Frame runs Updates, steps coroutines whose wait
    /// is over, runs ticks, applies due destroys and finally swaps out the scene. Destroyed objects
    /// compare equal to null through the overloaded operators, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public string name;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its root as kept here, where Unity keeps only root objects and
            // warns when given a child.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) => Engine.Clone(original, null);
        /// <summary>
        /// The rotation argument is ignored, unlike Unity, which applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Engine.Clone(original, position);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Engine.Clone(original, position);

        public static Object FindObjectOfType(Type type)
            => Engine.AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && c != null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, keepOnLoad, isAsset;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, where Unity gives a plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => !destroyed && activeSelf_
            && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Turning an object on only runs Awake on scripts that have not had it; OnEnable and
        /// OnDisable are never sent in this stub, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// A method name that no script has is skipped silently, where Unity's default requires a
        /// receiver and logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                Engine.Invoke(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (var go in Engine.AllObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public partial class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 euler;

        public Transform parent { get => parent_; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform root => parent_ == null ? this : parent_.root;

        public Vector3 localEulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }
        /// <summary>
        /// Rotation and position ignore the parent's rotation and scale here: rotation gives only
        /// the local angles, and position adds local offsets up the chain, while Unity composes the
        /// full parent transform.
        /// </summary>
        public Quaternion rotation { get => Quaternion.Euler(euler); set => localEulerAngles = value.eulerAngles; }
        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.position + localPosition;
            set => localPosition = parent_ == null ? value : value - parent_.position;
        }

        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

        /// <summary>
        /// Turning adds the Euler angles directly, where Unity composes rotations as quaternions in
        /// local space.
        /// </summary>
        public void Rotate(Vector3 eulers) => localEulerAngles = euler + eulers;
        public void Rotate(Vector3 axis, float angle) => localEulerAngles = euler + axis.normalized * angle;

        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>
        /// worldPositionStays is ignored and the local position is always kept, where Unity, given
        /// true, changes it so the world position stays.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            if (parent_ != null) parent_.children.Remove(this); else Engine.roots.Remove(gameObject);
            parent_ = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
            if (!wasActive && gameObject.activeInHierarchy) Engine.Wake(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.gameObject.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of nested iterators and what the top one waits on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingOn;
        internal float waitUntil;
        internal int waitFrame;
        internal bool done;

        internal bool Ready()
        {
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= waitUntil - 1e-5f;
                case Coroutine c: return c.done;
                case WWW w: return w.isDone;
                default: return Time.frameCount > waitFrame;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                if (cur is Coroutine c && c.done) continue;
                waitingOn = cur;
                waitFrame = Time.frameCount;
                if (cur is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
            => StartCoroutine((IEnumerator)Engine.Invoke(this, methodName, value, true));

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == (object)this)) c.done = true;
        }
    }

    /// <summary>
    /// The host's side of the engine: builds nothing itself, runs frames, resets the scene.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static string pendingScene;
        internal static event Action<float> tick;

        /// <summary>The scene's root objects, inactive ones too.</summary>
        public static IEnumerable<GameObject> Roots => roots.ToList();

        /// <summary>Exceptions thrown by scripts during frames (Unity logs them and goes on).</summary>
        public static List<Exception> Errors = new List<Exception>();

        /// <summary>Empties the scene and the engine's state; the data folder becomes the given one.</summary>
        public static void Reset(string persistentDataPath)
        {
            roots = new List<GameObject>();
            coroutines = new List<Coroutine>();
            destroyQueue = new List<(Object, float)>();
            pendingScene = null;
            tick = null;
            Errors = new List<Exception>();
            Time.time = 0; Time.frameCount = 0;
            Application.persistentDataPath = persistentDataPath;
            Application.OpenedURLs.Clear();
            Application.targetFrameRate = -1;
            Resources.prefabs.Clear();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.DeleteAll();
            Advertisements.Advertisement.Reset();
            Debug.Messages.Clear();
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e);
            Debug.LogException(e);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToList())
                foreach (var g in Walk(r)) yield return g;
        }

        static IEnumerable<GameObject> Walk(GameObject g)
        {
            if (g.destroyed) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Walk(c.gameObject)) yield return d;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            return methods[(type, name)] = Lookup(type, name);
        }

        static MethodInfo Lookup(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
                if (m != null) return m;
            }
            return null;
        }

        internal static object Invoke(MonoBehaviour target, string name, object value, bool rethrow = false)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) when (!rethrow) { Report(e); return null; }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || !(c is MonoBehaviour mb)) return;
            c.awoken = true;
            Invoke(mb, "Awake", null);
        }

        internal static void Wake(GameObject go)
        {
            foreach (var g in Walk(go).ToList())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) Awake(c);
        }

        /// <summary>Runs one frame: Starts, Updates, coroutines, tweens and animators, destroys, scene load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            var live = AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
                .OfType<MonoBehaviour>().ToList();
            foreach (var mb in live)
            {
                if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                try
                {
                    if (Invoke(mb, "Start", null, true) is IEnumerator e) mb.StartCoroutine(e);
                }
                catch (Exception e) { Report(e); }
            }
            foreach (var mb in live)
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Invoke(mb, "Update", null);
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.Ready()) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
            tick?.Invoke(Time.deltaTime);
            foreach (var b in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
                .OfType<Behaviour>().Where(b => b.enabled && !b.destroyed))
                b.Tick(Time.deltaTime);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                Kill(d.obj);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (var r in roots.Where(r => !r.keepOnLoad).ToList()) Kill(r);
                SceneManagement.SceneManager.Loaded(scene);
            }
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        static void Kill(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.transform.parent_ != null) go.transform.parent_.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (var g in Walk(go).ToList())
                {
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        internal static void AddTick(Action<float> a) => tick += a;
        internal static void RemoveTick(Action<float> a) => tick -= a;

        internal static Object Clone(Object original, Vector3? position)
        {
            if (original is Component comp)
                return ((GameObject)Clone(comp.gameObject, position)).GetComponent(comp.GetType());
            var src = (GameObject)original;
            var map = new Dictionary<object, object>();
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.localPosition = position.Value;
            if (copy.activeInHierarchy) Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, activeSelf_ = src.activeSelf_ };
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = g;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            bool script = src is MonoBehaviour;
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.Name == "awoken" || f.Name == "started" || f.Name == "parent_") continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    bool engine = t.Assembly == typeof(Engine).Assembly;
                    if (script && !engine && !serialized) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // Events come out empty, where Unity's Instantiate keeps their serialized
                // listeners.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CloneValue(x, map));
                    return nl;
                // Dictionaries are copied here, though Unity does not serialize them, so a cloned
                // script's dictionary field there starts as its initializer sets it.
                case IDictionary d:
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry x in d) nd[x.Key] = x.Value;
                    return nd;
                default: return v;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Every frame advances time by this same step, where Unity's deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static int frameCount;
    }
}
