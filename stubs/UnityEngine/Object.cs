// A plain stand-in for the Unity engine, written for this project's scripts: Object, GameObject, Component,
// Behaviour. Only the members the scripts call, with plain behaviour; no rendering.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        // Unity's fake null: a destroyed object compares equal to null.
        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (IsNull(a) && IsNull(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, false, null, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, parent, false, null, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return Clone(original, parent, worldPositionStays, null, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Clone(original, parent, false, position, rotation); }

        /// <summary>Destroys the object at the end of the current frame (raising OnDestroy), as Unity does.</summary>
        public static void Destroy(Object obj) { EngineLoop.QueueDestroy(obj); }

        private static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation) where T : Object
        {
            if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
            var srcGo = original as GameObject ?? (original is Component ? ((Component)(Object)original).gameObject : null);
            if (srcGo == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            var go = CloneTree(srcGo, map);
            go.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) { CopyFields(pair.Key, pair.Value, map); }
            }
            if (parent != null) { go.transform.SetParent(parent, worldStays); }
            if (position.HasValue) { go.transform.position = position.Value; go.transform.rotation = rotation; }
            if (go.activeInHierarchy) { EngineLoop.AwakeTree(go); }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.activeSelfValue = src.activeSelf;
            map[src] = go;
            if (src.transform is RectTransform) { go.AddComponent<RectTransform>(); }
            var st = src.transform;
            var t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) { continue; }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in st.children)
            {
                CloneTree(child.gameObject, map).transform.SetParentQuiet(t, false);
            }
            return go;
        }

        // Copies the fields Unity would serialize (public or [SerializeField], not delegates or events),
        // pointing references into the cloned hierarchy at their clones; lists and arrays are copied.
        private static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (var type = src.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) { continue; }
                    // UnityEvent fields are skipped, so the clone keeps whatever its own
                    // construction gave it, without the original's listeners; Unity copies the
                    // persistent listeners of a serialized UnityEvent.
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) { continue; }
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            var uo = value as Object;
            if (!ReferenceEquals(uo, null)) { return map.TryGetValue(uo, out mapped) ? mapped : uo; }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) { copy.SetValue(Remap(array.GetValue(i), map), i); }
                return copy;
            }
            var list = value as System.Collections.IList;
            if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) { copy.Add(Remap(item, map)); }
                return copy;
            }
            // Any other reference, such as a Dictionary or a plain class instance, is shared
            // between the original and the clone. Unity instead copies a [Serializable] class by
            // value, and does not copy a Dictionary at all.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool template;
        internal string sceneName;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            template = EngineLoop.templateDepth > 0;
            sceneName = SceneManagement.SceneManager.sceneForNewObjects;
            Attach(new Transform());
            EngineLoop.Register(this);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) { return; }
            var wasActive = activeInHierarchy;
            activeSelfValue = value;
            // Activation here only awakens scripts that were never awoken, and deactivation only
            // stops coroutines; unlike Unity, SetActive sends no OnEnable or OnDisable.
            if (!wasActive && activeInHierarchy) { EngineLoop.AwakeTree(this); }
            if (wasActive && !value) { EngineLoop.StopCoroutinesTree(this); }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Transform) { transform = (Transform)c; }
            if (c is MonoBehaviour && !template) { EngineLoop.behaviours.Add((MonoBehaviour)c); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) { return transform; }
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) { return transform; }
                var old = transform;
                var rt = new RectTransform();
                rt.go = this;
                components[components.IndexOf(old)] = rt;
                transform = rt;
                rt.TakeOver(old);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineLoop.Fill(c);
            if (!template && activeInHierarchy) { EngineLoop.Awake(c); }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) { if (c is T) { return (T)(object)c; } }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        private List<T> GetComponents<T>()
        {
            var result = new List<T>();
            foreach (var c in components) { if (c is T) { result.Add((T)(object)c); } }
            return result;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, result, includeInactive);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> result, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) { return; }
            result.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children) { Collect(child.gameObject, result, includeInactive); }
        }

        /// <summary>The first active object of that name in the scene (a path with '/' is followed from a root).</summary>
        public static GameObject Find(string name)
        {
            // The leading '/' is trimmed away, so "/A/B" also matches a B whose parent A has a
            // parent of its own. In Unity, a leading '/' limits the search to a root object.
            var parts = name.TrimStart('/').Split('/');
            foreach (var go in EngineLoop.objects)
            {
                if (go.destroyed || go.template || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) { continue; }
                if (parts.Length == 1) { return go; }
                var t = go.transform;
                var ok = true;
                for (var i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok) { return go; }
            }
            return null;
        }

        /// <summary>Calls the method of that name (public or private) on every script of this object.</summary>
        public void SendMessage(string methodName)
        {
            // A script without the method is passed over silently. Unity's SendMessage, with its
            // default options, logs an error when no receiver is found.
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour) { EngineLoop.Call((MonoBehaviour)c, methodName); }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }
}
