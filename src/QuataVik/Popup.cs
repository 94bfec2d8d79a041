using UnityEngine;

namespace QuataVik
{
    /// <summary>
    /// Base of every popup that NavigationPopup shows; the canvas group carries the fade.
    /// </summary>
    public class Popup : MonoBehaviour
    {
        [SerializeField] protected CanvasGroup canvas;

        /// <summary>
        /// Starts transparent so the bounce fades the popup in.
        /// </summary>
        public void Open()
        {
            canvas.alpha = 0;
            DOTWeenAnimations.ShowBouncingAnimation(canvas, gameObject);
        }

        /// <summary>
        /// Closes through NavigationPopup, so its stack stays in step; the stack then calls
        /// DismissAnimation.
        /// </summary>
        public void Dismiss()
        {
            NavigationPopup.Instance.Pop();
        }

        /// <summary>
        /// Hides with the bounce and destroys the popup when it ends.
        /// </summary>
        public void DismissAnimation()
        {
            DOTWeenAnimations.HideBouncingAnimation(canvas, gameObject);
        }
    }
}
