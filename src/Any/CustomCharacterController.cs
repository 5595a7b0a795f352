using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Any
{
    /// <summary>
    /// A hero model's rig: its animator, the renderers whose materials a morph swaps, and all its
    /// renderers, found once on first use.
    /// </summary>
    public class CustomCharacterController : MonoBehaviour
    {
        public Animator Animator;

        public List<Renderer> ExchengeRenderers = new List<Renderer>();
        public List<Renderer> ExchengeWeaponRenderers = new List<Renderer>();

        private Renderer[] _cachedRenderers;

        public Renderer[] CachedRenderers
        {
            get
            {
                if (_cachedRenderers == null)
                    _cachedRenderers = GetComponentsInChildren<Renderer>();

                return _cachedRenderers;
            }
        }

        public void AnimateDamage()
        {
            Animator.SetTrigger("Damage");
        }
    }
}
