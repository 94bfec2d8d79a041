using UnityEngine;

namespace Lean.Touch
{
	/// <summary>This component allows you to destroy this GameObject after a certain amount of time.</summary>
	public class LeanDestroy : MonoBehaviour
	{
		/// <summary>The amount of seconds remaining before this GameObject gets destroyed</summary>
		[Tooltip("The amount of seconds remaining before this GameObject gets destroyed")]
		public float Seconds = 1.0f;

		protected virtual void Update()
		{
			// Counts down by frame time and runs only while enabled. A start value of 0 or less
			// destroys the object on the first Update.
			Seconds -= Time.deltaTime;

			if (Seconds <= 0.0f)
			{
				DestroyNow();
			}
		}

		public void DestroyNow()
		{
			Destroy(gameObject);
		}
	}
}
