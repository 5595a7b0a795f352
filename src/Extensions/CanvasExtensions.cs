using UnityEngine;

namespace Assets.Core.Extensions
{
    public static class CanvasExtensions
    {
        /// <summary>
        /// Position for a UI element of a screen-space overlay canvas that sits over the given world
        /// point: on such a canvas a world position is the screen point.
        /// </summary>
        public static Vector3 PositionFromTransfToRectTransf(this Canvas canvas, Vector3 position, Camera camera)
        {
            return camera.WorldToScreenPoint(position);
        }
    }
}
