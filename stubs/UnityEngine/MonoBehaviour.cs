// A plain stand-in for the Unity engine, written for this project's scripts: MonoBehaviour, coroutines and the
// frame loop (EngineLoop) that a host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield, then once per frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToArray()) { co.Stop(); }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private double _resumeAt;
        private int _frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (_wait is WaitForEndOfFrame) { return endOfFrame; }
            if (endOfFrame || _frame >= EngineLoop.frameCount) { return false; }
            if (_wait is WaitForSeconds) { return Time.timeValue >= _resumeAt; }
            if (_wait is Coroutine) { return ((Coroutine)_wait).done; }
            if (_wait is AsyncOperation) { return ((AsyncOperation)_wait).isDone; }
            return true;
        }

        internal void Advance()
        {
            while (!done)
            {
                var top = _stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { EngineLoop.LogException(e); Stop(); return; }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) { Stop(); }
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator) { _stack.Push((IEnumerator)yielded); continue; }
                _wait = yielded;
                _frame = EngineLoop.frameCount;
                if (yielded is WaitForSeconds) { _resumeAt = Time.timeValue + ((WaitForSeconds)yielded).seconds - 1e-6; }
                return;
            }
        }
    }

    /// <summary>
    /// The frame loop. Host API:
    /// <list type="bullet">
    /// <item><c>EngineLoop.Step(dt)</c> runs one frame: Start (once, before the first Update), Update, coroutines,
    /// LateUpdate, end-of-frame coroutines, then the objects destroyed in the frame (OnDestroy). Awake runs when a
    /// script is added to (or instantiated into, or activated in) an active object. Messages reach private
    /// methods too. An exception in a script is written to stdout and kept in <c>Errors</c>; the frame goes on.</item>
    /// <item><c>EngineLoop.AllObjects</c>: the live objects of the scene in creation order (prefabs excluded).</item>
    /// <item><c>GameObject.SendMessage("OnMouseDown")</c> clicks an object.</item>
    /// <item><c>EngineLoop.Pause(bool)</c> sends OnApplicationPause to the running scripts.</item>
    /// <item><c>EngineLoop.Reset()</c> forgets every object, scene, prefab and setting (for a fresh start).</item>
    /// </list>
    /// Elsewhere: <c>Input.PressKey</c>, <c>Application.IsQuitRequested</c>, <c>Application.internetReachability</c>,
    /// <c>Resources.RegisterPrefab</c>, <c>SceneManager.RegisterScene</c>, <c>InputField.TypeChar</c>,
    /// <c>PlayerPrefs.FilePath</c>.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static readonly List<Type> _filling = new List<Type>();
        internal static int templateDepth;
        internal static int frameCount;

        /// <summary>Exceptions thrown by scripts during frames and messages, in order.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static List<GameObject> AllObjects { get { return objects.FindAll(o => !o.destroyed); } }

        /// <summary>
        /// One frame here calls only Start, Update and LateUpdate, then runs the coroutine passes
        /// and the queued destroys; unlike Unity, it has no FixedUpdate step and no physics step.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.timeValue += deltaTime;
            var list = behaviours.ToArray();
            foreach (var b in list)
            {
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            }
            foreach (var b in list)
            {
                if (Runs(b) && b.started) { Call(b, "Update"); }
            }
            Resume(false);
            foreach (var b in list)
            {
                if (Runs(b) && b.started) { Call(b, "LateUpdate"); }
            }
            Resume(true);
            FlushDestroyed();
            Input.EndFrame();
        }

        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            _destroyQueue.Clear();
            Errors.Clear();
            frameCount = 0;
            Time.timeValue = 0;
            Time.deltaTime = 0;
            Input.EndFrame();
            Application.IsQuitRequested = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Resources.Clear();
            SceneManagement.SceneManager.Clear();
        }

        public static void Pause(bool pause)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (Runs(b)) { Call(b, "OnApplicationPause", pause); }
            }
        }

        private static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy; }

        private static void Resume(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) { continue; }
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.Stop(); }
                else if (co.Ready(endOfFrame)) { co.Advance(); }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Register(GameObject go)
        {
            if (!go.template) { objects.Add(go); }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) { e = e.InnerException; }
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static void Call(MonoBehaviour b, string methodName, params object[] args)
        {
            var type = b.GetType();
            var key = type.FullName + ":" + methodName;
            MethodInfo method;
            if (!_methods.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Array.ConvertAll(args, a => a.GetType()), null);
                }
                _methods[key] = method;
            }
            if (method == null) { return; }
            try { method.Invoke(b, args); }
            catch (Exception e) { LogException(e); }
        }

        internal static void Awake(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.awoken || b.destroyed || b.go.template) { return; }
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (go.template || go.destroyed || !go.activeInHierarchy) { return; }
            foreach (var c in go.components.ToArray()) { Awake(c); }
            foreach (var child in go.transform.children.ToArray()) { AwakeTree(child.gameObject); }
        }

        internal static void StopCoroutinesTree(GameObject go)
        {
            foreach (var c in go.components) { if (c is MonoBehaviour) { ((MonoBehaviour)c).StopAllCoroutines(); } }
            foreach (var child in go.transform.children) { StopCoroutinesTree(child.gameObject); }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !_destroyQueue.Contains(obj)) { _destroyQueue.Add(obj); }
        }

        private static void FlushDestroyed()
        {
            while (_destroyQueue.Count > 0)
            {
                var list = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (var obj in list) { DestroyNow(obj); }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>
        /// Destroying a Transform component matches neither branch below, so it does nothing and
        /// logs nothing; Unity refuses the call and logs an error telling you to destroy the
        /// GameObject instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) { return; }
            var go = obj as GameObject;
            var component = obj as Component;
            if (go != null)
            {
                var all = new List<GameObject>();
                CollectTree(go, all);
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray()) { EndComponent(c); }
                }
                if (go.transform.parentValue != null) { go.transform.parentValue.children.Remove(go.transform); }
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) { c.destroyed = true; }
                }
            }
            else if (component != null && !(component is Transform))
            {
                EndComponent(component);
                component.go.components.Remove(component);
                component.destroyed = true;
            }
            else if (component == null)
            {
                obj.destroyed = true;
            }
        }

        private static void EndComponent(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.destroyed) { return; }
            b.StopAllCoroutines();
            if (b.awoken) { Call(b, "OnDestroy"); }
            b.StopAllCoroutines();
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children) { CollectTree(child.gameObject, all); }
        }

        // Unity fills a script's fields from the scene file; here each null public field whose type is a
        // GameObject or a component gets a blank child object named after the field (with that component added,
        // whose own fields are filled in turn, three levels deep). Fields named ...Prefab, [HideInInspector] and
        // [NonSerialized] fields, lists and other assets are left for the host.
        internal static void Fill(Component c)
        {
            if (_filling.Count >= 3 || _filling.Contains(c.GetType())) { return; }
            _filling.Add(c.GetType());
            try
            {
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    var t = f.FieldType;
                    if (f.IsInitOnly || f.Name.EndsWith("Prefab") || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute))) { continue; }
                    if (t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || _filling.Contains(t))) { continue; }
                    if (!ReferenceEquals(f.GetValue(c), null)) { continue; }
                    var child = new GameObject(f.Name);
                    child.transform.SetParentQuiet(c.transform, false);
                    f.SetValue(c, t == typeof(GameObject) ? (object)child : child.AddComponent(t));
                }
            }
            finally
            {
                _filling.RemoveAt(_filling.Count - 1);
            }
        }
    }
}
