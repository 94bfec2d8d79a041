using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace View.Bar
{
    /// <summary>
    /// Pages laid side by side in content; showing one slides content until that page is in view.
    /// Page indexes match the bottom bar's buttons.
    /// </summary>
    public class SlideView : MonoBehaviour
    {
        [SerializeField] private RectTransform content;
        [SerializeField] private List<RectTransform> pages;
        [SerializeField] private float slideDuration = 0.3f;

        private int currentPage = -1;

        /// <summary>
        /// Pages without a ViewScript just slide. Showing the current page again does not hide it.
        /// </summary>
        public void ShowView(int page, bool animated)
        {
            ViewScript previous = currentPage >= 0 && currentPage != page ? pages[currentPage].GetComponent<ViewScript>() : null;
            ViewScript next = pages[page].GetComponent<ViewScript>();
            currentPage = page;

            if (previous != null) previous.OnPageWillHide();
            if (next != null) next.OnPageWillShow();

            content.DOAnchorPosX(-pages[page].anchoredPosition.x, animated ? slideDuration : 0f).OnComplete(() =>
            {
                if (previous != null) previous.OnPageHidden();
                if (next != null) next.OnPageShown();
            });
        }
    }
}
