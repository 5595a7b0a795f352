using UnityEngine;

namespace Assets.Core.Any
{
    /// <summary>
    /// Turns a menu hero model around its vertical axis; Speed is in turns per second.
    /// </summary>
    public class HeroRotation : MonoBehaviour
    {
        public float Speed;
        public Transform Root;

        private void Update()
        {
            Root.Rotate(0, Speed * 360 * Time.deltaTime, 0);
        }
    }
}
