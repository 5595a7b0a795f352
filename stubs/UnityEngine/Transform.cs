// A plain stand-in for the Unity engine, written for this project's scripts: Transform and RectTransform.
// World position is the parent's world position plus the local position (rotation and scale of parents are not
// applied to positions); rotations compose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub's children list is a field that code in its own assembly can edit directly; with
    /// worldPositionStays, SetParentQuiet keeps only the world position and rotation, while Unity
    /// also adjusts localScale so the world scale stays the same.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = new Vector3(1, 1, 1);

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 position
        {
            get { return parentValue == null ? _localPosition : parentValue.position + _localPosition; }
            set { _localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? _localRotation : parentValue.rotation * _localRotation; }
            set { _localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

        internal Transform root { get { return parentValue == null ? this : parentValue.root; } }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var wasActive = go.activeInHierarchy;
            SetParentQuiet(parent, worldPositionStays);
            if (!wasActive && go.activeInHierarchy) { EngineLoop.AwakeTree(go); }
            if (wasActive && !go.activeInHierarchy) { EngineLoop.StopCoroutinesTree(go); }
        }

        internal void SetParentQuiet(Transform parent, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            if (parentValue != null)
            {
                if (parent == null) { go.sceneName = parentValue.root.gameObject.sceneName; }
                parentValue.children.Remove(this);
            }
            parentValue = parent;
            if (parent != null) { parent.children.Add(this); }
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                Transform found = null;
                foreach (var child in t.children) { if (child.name == part) { found = child; break; } }
                if (found == null) { return null; }
                t = found;
            }
            return t;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) { rotation = Quaternion.LookRotation(dir); }
        }

        /// <summary>Turns the object by Euler angles (degrees) about its own axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) { _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // Used when a RectTransform replaces this transform on the same object.
        internal void TakeOver(Transform old)
        {
            _localPosition = old._localPosition;
            _localRotation = old._localRotation;
            _localScale = old._localScale;
            parentValue = old.parentValue;
            if (parentValue != null) { parentValue.children[parentValue.children.IndexOf(old)] = this; }
            children.AddRange(old.children);
            foreach (var child in children) { child.parentValue = this; }
            old.children.Clear();
            old.destroyed = true;
        }
    }

    /// <summary>
    /// The body is empty in this stub, so none of Unity's RectTransform members, such as anchors,
    /// pivot or sizeDelta, exist here.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
