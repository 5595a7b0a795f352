using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Any
{
    /// <summary>
    /// Line from the local player's marker to the target marker. Its renderers are shown and hidden
    /// together with the target marker's.
    /// </summary>
    public class TargetLineController : MonoBehaviour
    {
        public List<Renderer> TargetRenderers = new List<Renderer>();

        public Transform SelectorEnemy;
        public Transform SelectorFriend;

        private void Update()
        {
            transform.position = SelectorFriend.position;
            transform.LookAt(SelectorEnemy);

            var scale = transform.localScale;
            scale.z = Vector3.Distance(SelectorFriend.position, SelectorEnemy.position);
            transform.localScale = scale;
        }
    }
}
