// Stand-in for the Unity engine's player loop and scene manager: the driver the example and the
// tests use (scenes, frames, input, pause, GUI clicks), plus the lifecycle messages (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationPause) found by
// reflection, coroutine resumption, end-of-frame destroys and level loads.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        const float FrameTime = 1f / 60f;

        static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> _delayedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int _pendingLoad = -1;
        static bool _building;
        static string _guiPending, _guiLabel;
        static int _guiPendingN, _guiN, _guiSeen;

        internal static int Frame, LoadedLevel;
        internal static bool InEndOfFrame, MouseHeld;
        internal static int MouseDownFrame, MouseUpFrame;
        internal static Vector3 MousePosition;
        internal static readonly Dictionary<KeyCode, int> KeyFrames = new Dictionary<KeyCode, int>();

        public static string DataPath { get; set; } = "savedata";
        public static bool QuitRequested { get; internal set; }

        // Order of AddScene = build index; adding a name again replaces its builder.
        public static void AddScene(string name, Action build)
        {
            int i = SceneIndex(name);
            if (i >= 0) _scenes[i] = new KeyValuePair<string, Action>(name, build);
            else _scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name) => _scenes.FindIndex(s => s.Key == name);
        internal static string SceneName(int index) => index >= 0 && index < _scenes.Count ? _scenes[index].Key : null;

        // Forgets every object, coroutine, timer and input of an earlier run, then loads the scene.
        public static void Boot(string sceneName)
        {
            foreach (GameObject go in Objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components) c._destroyed = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            _destroyQueue.Clear();
            _delayedDestroys.Clear();
            KeyFrames.Clear();
            Frame = 0;
            _pendingLoad = -1;
            _guiPending = _guiLabel = null;
            QuitRequested = InEndOfFrame = MouseHeld = false;
            MouseDownFrame = MouseUpFrame = -1;
            MousePosition = Vector3.zero;
            Resources.Clear();
            PlayerPrefs.Forget();
            int index = SceneIndex(sceneName);
            if (index < 0) throw new ArgumentException("No scene " + sceneName);
            LoadScene(index);
        }

        public static void RunFrame()
        {
            Frame++;
            foreach (MonoBehaviour m in LiveBehaviours()) EnsureStarted(m);
            Send("FixedUpdate");
            ResumeCoroutines(Coroutine.Phase.Fixed);
            Send("Update");
            ResumeCoroutines(Coroutine.Phase.Update);
            Send("LateUpdate");
            _guiLabel = _guiPending;
            _guiN = _guiPendingN;
            _guiSeen = 0;
            _guiPending = null;
            Send("OnGUI");
            _guiLabel = null;
            InEndOfFrame = true;
            ResumeCoroutines(Coroutine.Phase.EndOfFrame);
            InEndOfFrame = false;
            for (int i = _delayedDestroys.Count - 1; i >= 0; i--)
            {
                if (_delayedDestroys[i].Value > Time.time + 1e-4f) continue;
                _destroyQueue.Add(_delayedDestroys[i].Key);
                _delayedDestroys.RemoveAt(i);
            }
            while (_destroyQueue.Count > 0)
            {
                Object o = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (_pendingLoad >= 0) LoadScene(_pendingLoad);
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
        }

        // A press while the button is held moves the touch (a drag) without a new button down.
        public static void Press(float x, float y)
        {
            MousePosition = new Vector3(x, y, 0);
            if (!MouseHeld) MouseDownFrame = Frame + 1;
            MouseHeld = true;
        }

        public static void Release()
        {
            MouseHeld = false;
            MouseUpFrame = Frame + 1;
        }

        public static void Key(KeyCode key) => KeyFrames[key] = Frame + 1;

        public static void SetPaused(bool paused)
        {
            foreach (MonoBehaviour m in LiveBehaviours())
            {
                MethodInfo method = FindMethod(m.GetType(), "OnApplicationPause", 1);
                if (method != null && IsLive(m)) Invoke(m, method, new object[] { paused });
            }
        }

        // A root object outside the scene: it and its children get no messages; copies of it do.
        public static GameObject Prefab(string name) => new GameObject(name) { _prefabRoot = true };

        public static GameObject FindActive(string name) =>
            Objects.Find(g => g.name == name && !g._destroyed && g.activeInHierarchy && !g.IsPrefab);

        public static void ClickGui(string label, int n = 1)
        {
            _guiPending = label;
            _guiPendingN = n;
        }

        // GUI hook for the GUI.Button / GUILayout.Button stand-ins (same assembly): they return
        // EngineHost.GuiButton(label). True for the Nth button of that label (or whose first line is
        // that label) drawn in the OnGUI pass of the frame after ClickGui(label, n).
        internal static bool GuiButton(string label)
        {
            if (_guiLabel == null || label.Split('\n')[0] != _guiLabel || ++_guiSeen != _guiN) return false;
            _guiLabel = null;
            return true;
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= _scenes.Count) Debug.LogError("Level " + index + " couldn't be loaded: no such scene");
            else _pendingLoad = index;
        }

        // All but DontDestroyOnLoad objects go (prefabs of the old scene just leave the list),
        // then the scene's builder runs without messages; then Awake/OnEnable for what it made.
        static void LoadScene(int index)
        {
            _pendingLoad = -1;
            foreach (GameObject go in Objects.ToArray())
                if (go.transform._parent == null && !go._dontDestroy && !go.IsPrefab) DestroyNow(go);
            Objects.RemoveAll(g => g.IsPrefab);
            LoadedLevel = index;
            _building = true;
            try
            {
                _scenes[index].Value();
            }
            finally
            {
                _building = false;
            }
            foreach (GameObject go in Objects.ToArray())
                if (go.transform._parent == null) Refresh(go);
        }

        internal static List<Object> FindAll(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Objects)
                if (!go._destroyed && go.activeInHierarchy && !go.IsPrefab)
                    foreach (Component c in go._components)
                        if (type.IsInstanceOfType(c)) found.Add(c);
            return found;
        }

        // Brings the object's and its children's components in line with their active/enabled
        // state: Awake once active, OnEnable/OnDisable on changes; deactivation stops coroutines.
        internal static void Refresh(GameObject go)
        {
            if (_building || go._destroyed || go.IsPrefab) return;
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour m) || m._destroyed) continue;
                if (go.activeInHierarchy && !m._awoken)
                {
                    m._awoken = true;
                    Call(m, "Awake");
                }
                bool live = IsLive(m);
                if (live && !m._live)
                {
                    m._live = true;
                    Call(m, "OnEnable");
                }
                else if (!live && m._live)
                {
                    m._live = false;
                    Call(m, "OnDisable");
                }
                if (!go.activeInHierarchy) Coroutines.ForEach(co => co._done |= co._owner == m);
            }
            foreach (Transform child in go.transform._children.ToArray()) Refresh(child.gameObject);
        }

        static bool IsLive(MonoBehaviour m) => m._awoken && !m._destroyed && m._enabled && m.gameObject.activeInHierarchy;

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0) _delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else _destroyQueue.Add(obj);
        }

        // OnDisable then OnDestroy for the object (and children), which then counts as null.
        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj is Transform) return;
            var components = new List<Component>();
            var objects = new List<GameObject>();
            if (obj is GameObject go) Gather(go, objects, components);
            else components.Add((Component)obj);
            foreach (Component c in components)
            {
                if (c is MonoBehaviour m && m._live)
                {
                    m._live = false;
                    Call(m, "OnDisable");
                }
            }
            foreach (Component c in components)
                if (c is MonoBehaviour m && m._awoken) Call(m, "OnDestroy");
            foreach (Component c in components)
            {
                c._destroyed = true;
                Coroutines.ForEach(co => co._done |= co._owner == c);
            }
            foreach (GameObject g in objects)
            {
                g._destroyed = true;
                Objects.Remove(g);
            }
            if (obj is GameObject root) root.transform.Attach(null);
            else ((Component)obj).gameObject._components.Remove((Component)obj);
        }

        static void Gather(GameObject go, List<GameObject> objects, List<Component> components)
        {
            objects.Add(go);
            components.AddRange(go._components);
            foreach (Transform child in go.transform._children) Gather(child.gameObject, objects, components);
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects)
                if (!go._destroyed && go.activeInHierarchy && !go.IsPrefab)
                    foreach (Component c in go._components)
                        if (c is MonoBehaviour m && IsLive(m)) list.Add(m);
            return list;
        }

        // Start (void or IEnumerator, which then runs as a coroutine) before the first update.
        static void EnsureStarted(MonoBehaviour m)
        {
            if (m._started || !IsLive(m)) return;
            m._started = true;
            MethodInfo start = FindMethod(m.GetType(), "Start", 0);
            if (start == null) return;
            object result = Invoke(m, start, null);
            if (result is System.Collections.IEnumerator routine && IsLive(m)) m.StartCoroutine(routine);
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour m in LiveBehaviours())
            {
                MethodInfo method = FindMethod(m.GetType(), message, 0);
                if (method == null) continue;
                EnsureStarted(m);
                if (IsLive(m)) Invoke(m, method, null);
            }
        }

        static void ResumeCoroutines(Coroutine.Phase phase)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.Ready(phase)) co.Resume();
            }
            Coroutines.RemoveAll(co => co._done);
        }

        static void Call(MonoBehaviour m, string message)
        {
            MethodInfo method = FindMethod(m.GetType(), message, 0);
            if (method != null) Invoke(m, method, null);
        }

        // A method of that name and parameter count, public or not, declared on the type or a base
        // below MonoBehaviour (cached per type).
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) found = m;
            return _methods[key] = found;
        }

        // Like Unity, an exception in a message is logged and the frame goes on.
        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }
    }
}
