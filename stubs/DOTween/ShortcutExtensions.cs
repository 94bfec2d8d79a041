// Stands in for DOTween's shortcuts (DG.Tweening): the DO... calls the game makes on its transforms, canvases and graphics.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// A zero-length tween applies at once; its OnComplete still runs on the next frame.
        /// </summary>
        private static Tweener To(object target, float duration, Func<Action<float>> begin)
        {
            var tween = DOTween.Add(new Tweener(target, duration, begin));
            if (duration <= 0f)
            {
                tween.Goto(0f);
            }
            return tween;
        }

        private static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, T endValue, Func<T, T, float, T> lerp)
        {
            return To(target, duration, () =>
            {
                T start = get();
                return p => set(lerp(start, endValue, p));
            });
        }

        /// <summary>
        /// Every tween here moves linearly, even when no ease is set, unlike DOTween, whose default
        /// ease is OutQuad.
        /// </summary>
        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }

        private static Color Lerp(Color a, Color b, float p)
        {
            return new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));
        }

        public static Tweener DOScale(this Component target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Component target, Vector3 endValue, float duration)
        {
            Transform t = target.transform;
            return To(target, duration, () => t.localScale, v => t.localScale = v, endValue, Lerp);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, Lerp);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, Lerp);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, Lerp);
        }

        /// <summary>
        /// The snapping flag is ignored here, unlike DOTween, which rounds the value to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, Lerp);
        }

        /// <summary>
        /// The jump's arc is only looks: the object moves straight to the end.
        /// </summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue, Lerp);
        }

        /// <summary>
        /// The Euler angles are blended one axis at a time, so a turn from 350 to 10 degrees goes
        /// back through 340 degrees, unlike DOTween's Fast mode, which takes the shortest way of 20
        /// degrees.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue, Lerp);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, Lerp);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, Lerp);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return To<Vector3>(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue, Lerp);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, duration, () => target.alpha, a => target.alpha = a, endValue, Lerp);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, Lerp);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return To(target, duration, () => target.color, c => target.color = c, endValue, Lerp);
        }
    }
}
