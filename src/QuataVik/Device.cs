using UnityEngine;

namespace QuataVik
{
    public class Device
    {
        /// <summary>
        /// Gets screen height in Unity units
        /// </summary> 
        /// <returns>screen height in Unity units</returns>
        public static float Height()
        {
            // Orthographic size is half the visible height, so Camera.main must be orthographic.
            return Camera.main.orthographicSize * 2f;
        }

        /// <summary>
        /// Gets screen width in Unity units
        /// </summary>
        /// <returns>screen width in Unity units</returns>
        public static float Width()
        {
            // Aspect is width over height.
            return Camera.main.aspect * Height();
        }
    }
}
