using DG.Tweening;
using UnityEngine;

namespace QuataVik
{
    /// <summary>
    /// The pointing hand of the tutorial; hidden until a hint places it.
    /// </summary>
    public class TutorialHand : MonoBehaviour
    {
        private void Awake()
        {
            DOTWeenAnimations.Pulse(transform, 1.2f, 0.2f, 0.5f, -1).Play();
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Dismiss()
        {
            gameObject.SetActive(false);
        }
    }
}
