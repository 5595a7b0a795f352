using System;
using UnityEngine;

namespace Assets.Core.Any
{
    /// <summary>
    /// Moves its object from From to To along a quadratic curve bent towards Point, over Duration
    /// seconds, and raises OnAnimated when it arrives.
    /// </summary>
    public class SplineAnimation : MonoBehaviour
    {
        public Vector3 From;
        public Vector3 To;
        public Vector3 Point;
        public float Duration;

        public Action<SplineAnimation> OnAnimated;

        private bool _isPlaying;
        private float _time;

        public static Vector3 LineMiddle(Vector3 from, Vector3 to)
        {
            return (from + to) * 0.5f;
        }

        public void Play()
        {
            _time = 0;
            _isPlaying = true;
            transform.position = From;
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        private void Update()
        {
            if (!_isPlaying)
                return;

            _time += Time.deltaTime;

            if (_time < Duration)
            {
                var t = _time / Duration;
                transform.position = From * ((1 - t) * (1 - t)) + Point * (2 * (1 - t) * t) + To * (t * t);
                return;
            }

            transform.position = To;
            // Stopped before the event, so a handler may Play the next leg at once.
            _isPlaying = false;

            if (OnAnimated != null)
                OnAnimated(this);
        }
    }
}
