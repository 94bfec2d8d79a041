// Stand-in helper (no vendor counterpart): lets the store and the ad network of stubs/ answer one
// frame after a call, as the real services answer asynchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stubs
{
    internal static class NextFrame
    {
        private static readonly List<(int frame, Action action)> pending = new List<(int frame, Action action)>();

        static NextFrame()
        {
            Engine.onTweenStep += Step;
            Engine.onReset += pending.Clear;
        }

        /// <summary>
        /// The call's frame is kept so a call made during a frame's Update is answered in the
        /// following frame, not later in the same one.
        /// </summary>
        public static void Run(Action action)
        {
            pending.Add((Engine.frame, action));
        }

        private static void Step(float deltaTime)
        {
            List<(int frame, Action action)> due = pending.FindAll(p => p.frame < Engine.frame);
            pending.RemoveAll(p => p.frame < Engine.frame);
            foreach (var p in due)
            {
                p.action();
            }
        }
    }
}
