using UnityEngine;

namespace Assets.Core.Game
{
    /// <summary>
    /// Base of the scene controllers. The cached transform and game object are taken on first use,
    /// or again through UpdateCachedFields after the object is cloned.
    /// </summary>
    public abstract class ControllerBase : MonoBehaviour
    {
        private Transform _cachedTransform;
        private GameObject _cachedGo;

        public Transform CachedTransform
        {
            get
            {
                if (_cachedTransform == null)
                {
                    UpdateCachedFields();
                }
                return _cachedTransform;
            }
        }

        public GameObject CachedGo
        {
            get
            {
                if (_cachedGo == null)
                {
                    UpdateCachedFields();
                }
                return _cachedGo;
            }
        }

        public void UpdateCachedFields()
        {
            _cachedTransform = transform;
            _cachedGo = gameObject;
        }

        public abstract void Dispose();
    }
}
