// Stands in for DOTween (DG.Tweening): the runner, tweens and sequences the game builds, moved by the engine's frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum Ease { InSine, OutSine, InOutSine, InQuad }

    public enum LogBehaviour { Verbose }

    public enum RotateMode { Fast }

    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Engine.onTweenStep += Step;
            Engine.onReset += running.Clear;
        }

        /// <summary>
        /// The stand-in needs no setup; the runner hooks the frame on first use.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>
        /// A tween inside a running sequence counts too.
        /// </summary>
        public static bool IsTweening(object target)
        {
            return running.Exists(t => t.Targets(target));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            running.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            running.Remove(tween);
        }

        /// <summary>
        /// One frame: tweens on destroyed targets stop; finished ones set their end value, leave, then call OnComplete.
        /// </summary>
        private static void Step(float deltaTime)
        {
            foreach (var tween in running.ToArray())
            {
                if (tween.TargetDestroyed())
                {
                    running.Remove(tween);
                }
                else if (tween.Advance(deltaTime))
                {
                    running.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        private float elapsed;
        private int loop;

        /// <summary>
        /// Puts the tween at a time inside one loop (0 to duration).
        /// </summary>
        internal abstract void Goto(float position);

        internal virtual void Rewind()
        {
        }

        internal virtual bool Targets(object o)
        {
            return ReferenceEquals(target, o);
        }

        internal virtual bool TargetDestroyed()
        {
            return target is UnityEngine.Object o && o == null;
        }

        /// <summary>
        /// True once the last loop has ended (never with loops -1). Incremental loops restart like Restart:
        /// they only spin backgrounds.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (duration <= 0f)
            {
                Goto(0f);
                return true;
            }
            int total = loops < 0 ? int.MaxValue : Math.Max(loops, 1);
            int ended = (int)Math.Min(elapsed / duration, total);
            if (ended > loop)
            {
                Goto(Reversed(loop) ? 0f : duration);
                if (ended >= total)
                {
                    return true;
                }
                Rewind();
                loop = ended;
            }
            float position = elapsed - loop * duration;
            Goto(Reversed(loop) ? duration - position : position);
            return false;
        }

        private bool Reversed(int n)
        {
            return loopType == LoopType.Yoyo && n % 2 == 1;
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> begin;
        private Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        /// <summary>
        /// The start value is read when the tween first moves, so a part of a sequence starts where the one before left off.
        /// </summary>
        internal override void Goto(float position)
        {
            apply ??= begin();
            apply(duration > 0f ? position / duration : 1f);
        }
    }

    public class Sequence : Tween
    {
        private class Part
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Part> parts = new List<Part>();

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            parts.Add(new Part { at = duration, tween = tween });
            duration += tween.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            parts.Add(new Part { at = duration, callback = callback });
            return this;
        }

        /// <summary>
        /// Parts that have begun take their place; a callback, or a part's OnComplete, fires once per loop when reached.
        /// </summary>
        internal override void Goto(float position)
        {
            foreach (var part in parts)
            {
                if (position < part.at)
                {
                    break;
                }
                float length = part.tween?.duration ?? 0f;
                part.tween?.Goto(Math.Min(position - part.at, length));
                if (!part.done && position >= part.at + length)
                {
                    part.done = true;
                    (part.callback ?? part.tween.onComplete)?.Invoke();
                }
            }
        }

        internal override void Rewind()
        {
            parts.ForEach(p => p.done = false);
        }

        internal override bool Targets(object o)
        {
            return parts.Exists(p => p.tween != null && p.tween.Targets(o));
        }

        internal override bool TargetDestroyed()
        {
            return parts.Exists(p => p.tween != null && p.tween.TargetDestroyed());
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        /// <summary>
        /// Easing is only looks: the stand-in moves linearly.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>
        /// Tweens run from the frame after they are made, so playing only hands the tween back.
        /// </summary>
        public static T Play<T>(this T tween) where T : Tween
        {
            return tween;
        }
    }
}
