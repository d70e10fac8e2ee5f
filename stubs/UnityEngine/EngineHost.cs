// Stand-in for the Unity engine (not Unity's code): the frame loop, messages by name, coroutines,
// destruction, Instantiate and the placeholder rule. The host (example/Play, the tests) drives it
// through Reset and Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<(Object obj, float time)> _toDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static List<Component> _building;

        public static bool QuitRequested { get; internal set; }

        // Destroys everything, kept objects too, and points the data folder at dataPath (null: the setting).
        public static void Reset(string dataPath)
        {
            // An OnDestroy may reach a singleton and so make a new object: those go too.
            for (int pass = 0; pass < 10 && _objects.Count > 0; pass++)
            {
                foreach (GameObject go in _objects.ToList())
                {
                    DestroyNow(go);
                }
            }
            _objects.Clear();
            _behaviours.Clear();
            _toDestroy.Clear();
            _building = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Application.SetDataPath(dataPath);
            PlayerPrefs.Reset();
            Resources.Reset();
        }

        // One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, then destruction and a pending scene load.
        public static void Frame()
        {
            Input.BeginFrame();
            foreach (MonoBehaviour b in _behaviours.ToList())
            {
                if (!b._started && b.isActiveAndEnabled && !b._destroyed)
                {
                    b._started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }
            // FixedUpdate and Physics.Simulate run exactly once per frame here, stepping by
            // Time.fixedDeltaTime whatever the frame's length, whereas Unity runs them zero or
            // more times per frame to keep its fixed step.
            SendAll("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
            SendAll("Update");
            foreach (MonoBehaviour b in _behaviours.ToList())
            {
                foreach (Coroutine c in b._coroutines.ToList())
                {
                    if (!b._destroyed && b.gameObject.activeInHierarchy && c.IsReady())
                    {
                        Step(c);
                    }
                }
                b._coroutines.RemoveAll(c => c._done);
            }
            SendAll("LateUpdate");
            foreach ((Object obj, float time) due in _toDestroy.Where(d => d.time <= Time.time + 1e-4f).ToList())
            {
                _toDestroy.Remove(due);
                DestroyNow(due.obj);
            }
            SceneManager.LoadPending();
            Time.Advance();
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour b in _behaviours.ToList())
            {
                if (b._started && b.isActiveAndEnabled && !b._destroyed)
                {
                    Send(b, message);
                }
            }
        }

        // Calls the most-derived method of that name, public or not, as Unity does; exceptions are logged.
        public static object Send(MonoBehaviour target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                _messages[(type, message)] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c._stack.Push(routine);
            Step(c);
            if (!c._done)
            {
                owner._coroutines.Add(c);
            }
            return c;
        }

        private static void Step(Coroutine c)
        {
            while (!c._done && c._stack.Count > 0)
            {
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved)
                {
                    c._stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c._stack.Push(nested);
                    continue;
                }
                c._wait = top.Current;
                c._yieldFrame = Time.frameCount;
                c._waitUntil = top.Current is WaitForSeconds w ? Time.time + w._seconds : 0f;
                return;
            }
            c._done = true;
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
            _building?.Add(go.transform);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return _objects.Where(go => !go._destroyed && !go._isPrefab).ToList();
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = go;
            go._components.Add(component);
            return component;
        }

        // Awake and OnEnable run at once on an active object; while a scene is built they wait for its end.
        internal static void Added(Component component)
        {
            if (_building != null)
            {
                _building.Add(component);
                return;
            }
            if (component is MonoBehaviour b)
            {
                _behaviours.Add(b);
                if (b.gameObject.activeInHierarchy)
                {
                    Activate(b);
                }
            }
            else if (component is AudioSource source && source.gameObject.activeInHierarchy)
            {
                PlayOnAwake(source);
            }
        }

        private static void PlayOnAwake(AudioSource source)
        {
            if (source.playOnAwake && source.enabled)
            {
                source.Play();
            }
        }

        private static void Activate(MonoBehaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b._destroyed && b.gameObject.activeInHierarchy)
            {
                Send(b, "OnEnable");
            }
        }

        internal static void ChangeActivation(GameObject root, Action change)
        {
            var before = root.transform.SelfAndDescendants().SelectMany(t => t.gameObject._components.OfType<MonoBehaviour>())
                .Select(b => (b, active: b.gameObject.activeInHierarchy)).ToList();
            var sources = root.transform.SelfAndDescendants().SelectMany(t => t.gameObject._components.OfType<AudioSource>())
                .Where(s => !s.gameObject.activeInHierarchy).ToList();
            change();
            foreach (AudioSource source in sources.Where(s => s.gameObject.activeInHierarchy))
            {
                PlayOnAwake(source);
            }
            foreach (var (b, wasActive) in before)
            {
                bool active = b.gameObject.activeInHierarchy;
                if (!_behaviours.Contains(b) || active == wasActive)
                {
                    continue;
                }
                if (active)
                {
                    Activate(b);
                }
                else
                {
                    Deactivate(b);
                }
            }
        }

        private static void Deactivate(MonoBehaviour b)
        {
            if (b._awoken && b.enabled)
            {
                Send(b, "OnDisable");
            }
            b._coroutines.Clear();
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            _toDestroy.Add((obj, Time.time + t));
        }

        public static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse())
                {
                    foreach (Component c in t.gameObject._components.ToList())
                    {
                        DestroyComponent(c, t.gameObject.activeInHierarchy);
                    }
                }
                foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                {
                    t.gameObject._destroyed = true;
                    _objects.Remove(t.gameObject);
                }
                go.transform.parent?._children.Remove(go.transform);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject._components.Remove(c);
            }
            else
            {
                // A Transform lands here and is only flagged destroyed, with its object, children
                // and components left in place, whereas Unity refuses to destroy a Transform and
                // logs an error.
                obj._destroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b && b._awoken)
            {
                if (active && b.enabled)
                {
                    Send(b, "OnDisable");
                }
                Send(b, "OnDestroy");
            }
            c._destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb._coroutines.Clear();
                _behaviours.Remove(mb);
            }
        }

        // Builds objects whose Awake and OnEnable wait until build returns and the placeholder rule
        // has filled their empty fields: used for scenes and prefabs.
        public static void Build(Action build)
        {
            List<Component> outer = _building;
            _building = new List<Component>();
            List<Component> built = _building;
            try
            {
                build();
                // Unity has no such filling: there an unassigned reference field still reads as
                // null when Awake runs.
                FillPlaceholders(built);
            }
            finally
            {
                _building = outer;
            }
            foreach (Component c in built.Where(c => !(c is Transform)))
            {
                Added(c);
            }
        }

        // A null public or [SerializeField] field of an object type gets: for a game component, the one
        // in the scene, else a new child carrying it; for an engine component, a new child carrying it;
        // for a GameObject, a new blank child; for a sound clip, a blank clip named after its object.
        private static void FillPlaceholders(List<Component> todo)
        {
            for (int i = 0; i < todo.Count; i++)
            {
                Component c = todo[i];
                foreach (FieldInfo f in SerializedFields(c.GetType()).Where(f => typeof(Object).IsAssignableFrom(f.FieldType)))
                {
                    if ((Object)f.GetValue(c) != null)
                    {
                        continue;
                    }
                    Type type = f.FieldType;
                    Object value = null;
                    if (type == typeof(GameObject))
                    {
                        value = NewChild(c, f.Name);
                    }
                    else if (typeof(Component).IsAssignableFrom(type))
                    {
                        if (type.Assembly != typeof(Object).Assembly)
                        {
                            IEnumerable<GameObject> scope = c.gameObject._isPrefab ? c.transform.root.SelfAndDescendants().Select(t => t.gameObject) : SceneObjects();
                            value = scope.SelectMany(go => go._components).FirstOrDefault(o => type.IsInstanceOfType(o));
                        }
                        if (value == null && !type.IsAbstract)
                        {
                            GameObject child = NewChild(c, f.Name);
                            value = typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
                        }
                        if (value is AudioSource source)
                        {
                            // A scene's placeholder source is one the game plays itself; a prefab's plays on awake.
                            source.playOnAwake = c.gameObject._isPrefab;
                        }
                    }
                    else if (type == typeof(AudioClip))
                    {
                        value = new AudioClip { name = c.gameObject.name };
                    }
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
        }

        private static GameObject NewChild(Component c, string name)
        {
            GameObject child = new GameObject(name);
            child._isPrefab = c.gameObject._isPrefab;
            child.transform.SetParent(c.transform, false);
            return child;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                    {
                        yield return f;
                    }
                }
            }
        }

        // Copies an object with its children and its components' fields; references inside the copy
        // point into the copy, as in Unity.
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> copies = new List<(Component, Component)>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyTree(source, map, copies);
                foreach ((Component from, Component to) in copies)
                {
                    foreach (FieldInfo f in SerializedFields(to.GetType()))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }
            });
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy._activeSelf = source._activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source._components.Where(c => !(c is Transform)))
            {
                Component cc = CreateComponent(copy, c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)cc).enabled = b.enabled;
                }
                _building.Add(cc);
                map[c] = cc;
                copies.Add((c, cc));
            }
            foreach (Transform child in source.transform._children)
            {
                CopyTree(child.gameObject, map, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Arrays and any other value that is neither a mapped object nor a generic list come
            // back as the same reference, so the copy shares them with the original, whereas
            // Unity's Instantiate gives the copy its own serialized arrays and nested serializable
            // objects.
            return value;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal float _waitUntil;
        internal int _yieldFrame;
        internal bool _done;

        // Never in the frame in which it yielded.
        internal bool IsReady()
        {
            if (_done || _yieldFrame == Time.frameCount)
            {
                return false;
            }
            switch (_wait)
            {
                case WaitForSeconds _:
                    return Time.time + 1e-4f >= _waitUntil;
                case Coroutine other:
                    return other._done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress reads 0.9 from the start until the operation is done, whereas Unity's rises
        /// from 0 while loading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}
