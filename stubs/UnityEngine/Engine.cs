// Stand-in for the Unity engine (UnityEngine): the scene, the messages and the frame loop.
// The start registers one method that builds the scene; objects made while it runs get Awake,
// then OnEnable, after it returns. A frame is a fixed 1/60 s step of game time scaled by
// Time.timeScale: FixedUpdate and physics, Update, coroutines, LateUpdate, OnGUI, end of frame,
// then deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The fixed-step loop below steps by this same 1/60 s, so when a frame's deltaTime is also
        /// 1/60 s, FixedUpdate runs exactly once per frame. Unity's default fixed timestep is 0.02
        /// s and its frame lengths vary, so there the count of FixedUpdate calls per frame changes
        /// from frame to frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        internal enum Phase { Immediate, Update, EndOfFrame }

        private static List<GameObject> _objects = new List<GameObject>();
        private static List<MonoBehaviour> _pendingStart = new List<MonoBehaviour>();
        private static List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>>();
        private static long _order;
        private static bool _building;
        private static bool _inFrame;
        private static bool _reloadRequested;
        private static bool _quitRequested;
        private static double _fixedAccumulator;
        private static Action _sceneBuilder;
        internal static Phase CurrentPhase;

        /// <summary>Where log lines go; standard output unless a caller sets another writer.</summary>
        public static TextWriter Out = Console.Out;

        public static bool HasQuit { get; private set; }

        /// <summary>Empties the engine, sets the run folder's paths and builds the scene.</summary>
        public static void Start(string runFolder, Action buildScene)
        {
            _objects = new List<GameObject>();
            _pendingStart = new List<MonoBehaviour>();
            _destroys = new List<KeyValuePair<Object, double>>();
            _reloadRequested = _quitRequested = HasQuit = false;
            _fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Physics.Reset();
            Application.SetRunFolder(runFolder);
            PlayerPrefs.Load();
            _sceneBuilder = buildScene;
            BuildScene();
        }

        private static void BuildScene()
        {
            _building = true;
            try { _sceneBuilder(); }
            finally { _building = false; }
            foreach (GameObject go in _objects.ToArray())
                if (IsLive(go) && go.activeInHierarchy) Wake(go);
        }

        /// <summary>Marks a built object as a prefab: a template that is not live and gets no messages.</summary>
        public static T MakePrefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? ((Component)(Object)obj).gameObject;
            go._isPrefab = true;
            return obj;
        }

        internal static void Register(GameObject go)
        {
            go._order = _order++;
            _objects.Add(go);
        }

        internal static bool IsLive(GameObject go) { return !go._destroyed && !go.transform.root.gameObject._isPrefab; }

        /// <summary>A live object of that name, active or not.</summary>
        public static GameObject FindLive(string name) { return LiveObjects().FirstOrDefault(g => g.name == name); }

        internal static IEnumerable<GameObject> LiveObjects() { return _objects.Where(IsLive).ToArray(); }

        private static void Wake(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb) WakeBehaviour(mb);
        }

        private static void WakeBehaviour(MonoBehaviour mb)
        {
            if (mb._destroyed || mb._awoken || !mb.gameObject.activeInHierarchy) return;
            mb._awoken = true;
            Messages.Send(mb, "Awake", null);
            if (mb.EnabledRaw && !mb._destroyed) Enable(mb);
        }

        private static void Enable(MonoBehaviour mb)
        {
            Messages.Send(mb, "OnEnable", null);
            if (!mb._started) _pendingStart.Add(mb);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!_building && c is MonoBehaviour mb && IsLive(c.gameObject)) WakeBehaviour(mb);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (_building || !IsLive(go)) return;
            foreach (GameObject g in go.Hierarchy(false))
                foreach (Component c in g._components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
                    if (active) { if (!mb._awoken) WakeBehaviour(mb); else if (mb.EnabledRaw) Enable(mb); }
                    else
                    {
                        if (mb._awoken && mb.EnabledRaw) Messages.Send(mb, "OnDisable", null);
                        mb.StopAllCoroutines();
                    }
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (_building || !mb._awoken || !IsLive(mb.gameObject)) return;
            if (enabled) Enable(mb);
            else Messages.Send(mb, "OnDisable", null);
        }

        private static IEnumerable<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in _objects.ToArray())
                if (IsLive(go) && go.activeInHierarchy)
                    foreach (Component c in go._components.ToArray())
                        if (c is MonoBehaviour mb && mb._started && mb.EnabledRaw && !mb._destroyed) list.Add(mb);
            return list;
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Running())
                if (!mb._destroyed && mb.EnabledRaw && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, null);
        }

        private static void RunStarts()
        {
            while (_pendingStart.Count > 0)
            {
                MonoBehaviour[] starting = _pendingStart.ToArray();
                _pendingStart.Clear();
                foreach (MonoBehaviour mb in starting)
                {
                    if (mb._started || mb._destroyed || !mb.EnabledRaw || !IsLive(mb.gameObject) || !mb.gameObject.activeInHierarchy) continue;
                    mb._started = true;
                    object result = Messages.Call(mb, "Start", null);
                    if (result is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
        }

        private static void ResumeCoroutines(Phase phase)
        {
            foreach (GameObject go in _objects.ToArray())
                if (IsLive(go))
                    foreach (Component c in go._components.ToArray())
                        if (c is MonoBehaviour mb && mb._coroutines.Count > 0)
                        {
                            foreach (Coroutine co in mb._coroutines.ToArray()) co.Step(phase);
                            mb._coroutines.RemoveAll(co => co.Done);
                        }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            if (HasQuit) return;
            _inFrame = true;
            Time.BeginFrame();
            Input.BeginFrame();
            RunStarts();
            _fixedAccumulator += Time.deltaTime;
            Time.inFixedTimeStep = true;
            while (_fixedAccumulator >= FrameTime - 1e-7)
            {
                _fixedAccumulator -= FrameTime;
                Broadcast("FixedUpdate");
                Physics.Step(FrameTime);
            }
            Time.inFixedTimeStep = false;
            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(Phase.Update);
            Broadcast("LateUpdate");
            Event.BeginGUI();
            // OnGUI is broadcast once per frame here, between a single BeginGUI and EndGUI. Unity
            // calls OnGUI once for each GUI event, which is usually several times a frame.
            Broadcast("OnGUI");
            Event.EndGUI();
            CurrentPhase = Phase.EndOfFrame;
            ResumeCoroutines(Phase.EndOfFrame);
            CurrentPhase = Phase.Immediate;
            ProcessDestroys();
            Input.EndFrame();
            _inFrame = false;
            if (_quitRequested) DoQuit();
            else if (_reloadRequested) Reload();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n && !HasQuit; i++) Frame(); }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-6)); }

        internal static void RequestReload() { _reloadRequested = true; if (!_inFrame) Reload(); }

        private static void Reload()
        {
            _reloadRequested = false;
            foreach (GameObject go in _objects.ToArray())
                if (!go._destroyed && go.transform.parent == null && !go._dontDestroy) DestroyNow(go);
            _objects.RemoveAll(g => g._destroyed);
            _destroys.RemoveAll(d => d.Key._destroyed);
            BuildScene();
        }

        internal static void RequestQuit() { _quitRequested = true; if (!_inFrame) DoQuit(); }

        private static void DoQuit()
        {
            if (HasQuit) return;
            foreach (GameObject go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go._components.ToArray())
                        if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed) Messages.Send(mb, "OnApplicationQuit", null);
            foreach (GameObject go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go._components.ToArray())
                        if (c is MonoBehaviour mb && mb._awoken && mb.EnabledRaw && !mb._destroyed) Messages.Send(mb, "OnDisable", null);
            // Quitting sends OnApplicationQuit and then OnDisable, but it never sends OnDestroy
            // and leaves every object in place. In Unity, quitting also destroys the objects, so
            // OnDestroy follows OnDisable.
            PlayerPrefs.Save();
            HasQuit = true;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            obj._destroyPending = true;
            _destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + delay));
            // Outside a frame, a Destroy with no delay takes effect at once. Unity always holds
            // actual destruction until the current update loop has ended. Inside a frame, this
            // stub likewise waits until ProcessDestroys runs near the frame's end.
            if (!_inFrame && delay <= 0) ProcessDestroys();
        }

        private static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, double> d in _destroys.ToArray())
                if (d.Value <= Time.timeAsDouble + 1e-9)
                {
                    _destroys.Remove(d);
                    DestroyNow(d.Key);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                bool live = IsLive(go) && !_building;
                foreach (GameObject g in go.Hierarchy(true).ToArray())
                    foreach (Component c in g._components.ToArray()) Remove(c, live && g.activeInHierarchy);
                foreach (GameObject g in go.Hierarchy(true).ToArray()) g._destroyed = true;
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                _objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c._gameObject == null) { c._destroyed = true; return; }
                Remove(c, IsLive(c.gameObject) && c.gameObject.activeInHierarchy);
                c.gameObject._components.Remove(c);
            }
            else obj._destroyed = true;
        }

        private static void Remove(Component c, bool sendMessages)
        {
            if (c._destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (sendMessages && mb._awoken && mb.EnabledRaw) Messages.Send(mb, "OnDisable", null);
                if (mb._awoken) Messages.Send(mb, "OnDestroy", null);
                mb.StopAllCoroutines();
            }
            c._destroyed = true;
        }

        internal static void Log(string line) { Out.WriteLine(line); Out.Flush(); }
    }

    /// <summary>Finds messages by name on a component's type or its bases, any visibility, most derived first.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (_cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            if (found == null && args == 1) found = Find(type, name, 0);
            _cache[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            if (Find(mb.GetType(), name, arg == null ? 0 : 1) == null) return false;
            Call(mb, name, arg);
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private readonly MonoBehaviour _owner;
        private object _waitingOn;
        private double _resumeAt;
        private int _yieldFrame;
        private bool _yieldedAtEnd;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        private bool Ready(Engine.Phase phase)
        {
            if (phase == Engine.Phase.Immediate) return true;
            if (_waitingOn is WaitForEndOfFrame)
                return phase == Engine.Phase.EndOfFrame && (Time.frameCount > _yieldFrame || !_yieldedAtEnd);
            if (phase != Engine.Phase.Update || Time.frameCount <= _yieldFrame) return false;
            if (_waitingOn is WaitForSeconds) return Time.timeAsDouble >= _resumeAt - 1e-7;
            if (_waitingOn is Coroutine c) return c.Done;
            return true;
        }

        internal void Step(Engine.Phase phase)
        {
            if (Done || !Ready(phase)) return;
            if (_owner._destroyed) { Done = true; return; }
            while (_stack.Count > 0)
            {
                bool moved;
                try { moved = _stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Done = true; return; }
                if (Done) return;
                if (!moved) { _stack.Pop(); continue; }
                object current = _stack.Peek().Current;
                if (current is IEnumerator nested) { _stack.Push(nested); continue; }
                _waitingOn = current;
                _yieldFrame = Time.frameCount;
                _yieldedAtEnd = Engine.CurrentPhase == Engine.Phase.EndOfFrame;
                if (current is WaitForSeconds w) _resumeAt = Time.timeAsDouble + w.Seconds;
                return;
            }
            Done = true;
        }
    }
}
