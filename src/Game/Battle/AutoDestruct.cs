using UnityEngine;

namespace Assets.Core.Game.Battle
{
    /// <summary>
    /// Destroys its object LifeTime seconds after it appears, or at once on Stop.
    /// </summary>
    public class AutoDestruct : MonoBehaviour
    {
        public float LifeTime = 5f;

        private float _time;

        public void Stop()
        {
            Destroy(gameObject);
        }

        private void Update()
        {
            _time += Time.deltaTime;

            if (_time >= LifeTime)
                Destroy(gameObject);
        }
    }
}
