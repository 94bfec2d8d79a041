using UnityEngine;

namespace Lean.Touch
{
	/// <summary>This component allows you to rotate a RectTransform to point in a certain direction.</summary>
	[ExecuteInEditMode]
	public class LeanCanvasArrow : MonoBehaviour
	{
		/// <summary>The current angle</summary>
		[Tooltip("The current angle")]
		public float Angle;

		public void RotateToDelta(Vector2 delta)
		{
			// Angle is measured clockwise from up: delta (1, 0) gives 90.
			Angle = Mathf.Atan2(delta.x, delta.y) * Mathf.Rad2Deg;
		}

		protected virtual void Update()
		{
			// Negated because a positive Z rotation turns counterclockwise.
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, -Angle);
		}
	}
}
