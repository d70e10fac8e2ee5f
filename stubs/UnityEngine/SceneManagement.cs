// Stand-in for the Unity engine (not Unity's code): scenes. The host registers a builder per scene
// name; a load happens at the end of the frame: every object not kept with DontDestroyOnLoad is
// destroyed, the builder runs, then sceneLoaded is raised.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public class SceneManager
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static string _pending;
        private static AsyncOperation _pendingOperation;
        private static Scene _active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void RegisterBuilder(string sceneName, Action builder)
        {
            _builders[sceneName] = builder;
        }

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!_builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            _pending = sceneName;
            _pendingOperation = new AsyncOperation();
            return _pendingOperation;
        }

        internal static void LoadPending()
        {
            if (_pending == null)
            {
                return;
            }
            string sceneName = _pending;
            AsyncOperation operation = _pendingOperation;
            _pending = null;
            foreach (GameObject go in EngineHost.SceneObjects().Where(go => go.transform.parent == null && !go._dontDestroyOnLoad))
            {
                EngineHost.DestroyNow(go);
            }
            _active = new Scene { name = sceneName };
            EngineHost.Build(_builders[sceneName]);
            operation.isDone = true;
            // Every load here is a single-scene load, and the stub offers no additive loading.
            // This differs from Unity, whose LoadScene and LoadSceneAsync have overloads that take
            // a LoadSceneMode.
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            _pending = null;
            _active = new Scene();
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action call) { _listeners.Add(call); }
        public void RemoveListener(Action call) { _listeners.Remove(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }

        public void Invoke()
        {
            foreach (Action call in _listeners.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> _listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) { _listeners.Add(call); }
        public void RemoveListener(Action<T0> call) { _listeners.Remove(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> call in _listeners.ToList())
            {
                call(arg);
            }
        }
    }
}
