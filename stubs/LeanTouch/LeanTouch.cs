// Stands in for Lean Touch (Lean.Touch): the static finger events, raised by the host at world positions (no screen here).
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        internal Vector3 worldPosition;

        /// <summary>
        /// Headless, the finger is already at a world point: distance and camera change nothing.
        /// </summary>
        public Vector3 GetWorldPosition(float distance, Camera camera = null)
        {
            return worldPosition;
        }
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerSet;
        public static event Action<LeanFinger> OnFingerUp;

        /// <summary>
        /// The one finger the host moves.
        /// </summary>
        private static readonly LeanFinger finger = new LeanFinger();

        static LeanTouch()
        {
            Engine.onReset += () => OnFingerDown = OnFingerSet = OnFingerUp = null;
        }

        /// <summary>
        /// Host: the finger touches at worldPosition.
        /// </summary>
        public static void SimulateDown(Vector2 worldPosition)
        {
            Raise(OnFingerDown, worldPosition);
        }

        /// <summary>
        /// Host: the finger is held at worldPosition; call once per frame it stays down, the down frame included.
        /// </summary>
        public static void SimulateSet(Vector2 worldPosition)
        {
            Raise(OnFingerSet, worldPosition);
        }

        /// <summary>
        /// Host: the finger lifts at worldPosition.
        /// </summary>
        public static void SimulateUp(Vector2 worldPosition)
        {
            Raise(OnFingerUp, worldPosition);
        }

        private static void Raise(Action<LeanFinger> fingerEvent, Vector2 worldPosition)
        {
            finger.worldPosition = worldPosition;
            fingerEvent?.Invoke(finger);
        }
    }
}
