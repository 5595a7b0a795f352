using UnityEngine;

namespace Assets.Core.Game.Battle
{
    /// <summary>
    /// The arena crowd, switched between calm and cheering.
    /// </summary>
    public class CrowdController : MonoBehaviour
    {
        public Animator Animator;

        private bool _isCheering;

        public void ChangeCrowdState()
        {
            _isCheering = !_isCheering;
            Animator.SetBool("Cheer", _isCheering);
        }
    }
}
