// Stand-in for the game engine: the frame loop, the scripts' lifecycle and coroutines, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry points: one Step per frame, Reset between tests.
    /// </summary>
    public static class Engine
    {
        internal static event Action<float> onTweenStep;
        internal static event Action onReset;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int templateDepth;
        internal static int frame;
        internal static double now;
        internal static bool inStep, endOfFrame;
        internal static string pendingScene;

        /// <summary>Live root objects in creation order (host only).</summary>
        public static IEnumerable<GameObject> RootObjects => objects.Where(o => o && o.transform.parent == null).ToList();

        /// <summary>One frame: Start, Update, FixedUpdate, coroutines, tweens, end of frame, destroys, scene load.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            inStep = true;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (var mb in behaviours.ToArray())
            {
                if (mb && !mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    CallMethod(mb, "Start", null, false);
                }
            }
            RunAll("Update");
            // FixedUpdate runs exactly once per frame here, after Update and with the frame's
            // deltaTime, unlike Unity, which runs it on a fixed timestep before Update, zero or
            // more times a frame, with Time.deltaTime giving the fixed step.
            RunAll("FixedUpdate");
            ResumeCoroutines();
            onTweenStep?.Invoke(deltaTime);
            endOfFrame = true;
            ResumeCoroutines();
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            endOfFrame = false;
            inStep = false;
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                SceneManagement.SceneManager.LoadSceneNow(scene);
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Destroys every object (DontDestroyOnLoad too), drops coroutines, loaded assets and time.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToArray()) if (o && o.transform.parent == null) DestroyNow(o);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            frame = 0;
            now = 0;
            Time.deltaTime = 0;
            Resources.Clear();
            onReset?.Invoke();
        }

        /// <summary>Sends a message such as OnApplicationPause(true) or OnApplicationQuit to every live behaviour on an active object.</summary>
        public static void SendToAll(string methodName, object value = null)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb && mb.awoken && mb.gameObject.activeInHierarchy) CallMethod(mb, methodName, value, false);
        }

        private static void RunAll(string methodName)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb && mb.started && mb.isActiveAndEnabled) CallMethod(mb, methodName, null, false);
        }

        /// <summary>Finds the method by name (any access, base types too); an exception is logged, as the engine does.</summary>
        internal static object CallMethod(object target, string name, object value, bool required)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, name)] = m;
            }
            if (m == null)
            {
                if (required) throw new MissingMethodException(type.Name, name);
                return null;
            }
            var args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Refresh(GameObject go)
        {
            if (go.template || go.destroyed) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        /// <summary>
        /// Awake once the object is active (after the serialized defaults, so a builder can set fields on an inactive
        /// object first), then OnEnable/OnDisable to follow activation and enabled.
        /// </summary>
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            var go = mb.gameObject;
            if (mb.destroyed || go.template) return;
            if (go.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Serialization.ApplyDefaults(mb);
                CallMethod(mb, "Awake", null, false);
            }
            if (!go.activeInHierarchy) StopCoroutines(mb, null);
            if (mb.destroyed || !mb.awoken) return;
            bool shouldBeEnabled = mb.isActiveAndEnabled;
            if (shouldBeEnabled == mb.enableCalled) return;
            mb.enableCalled = shouldBeEnabled;
            CallMethod(mb, shouldBeEnabled ? "OnEnable" : "OnDisable", null, false);
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (!obj) return;
            if (immediate) DestroyNow(obj);
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            // Destroying a Transform is silently ignored here; Unity refuses it too but logs an
            // error.
            if (!obj || obj is Transform) return;
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.template == true)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is GameObject go)
            {
                var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                var scripts = tree.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
                foreach (var mb in scripts) Disable(mb);
                foreach (var mb in scripts) Finish(mb);
                foreach (var o in tree)
                {
                    foreach (var c in o.components) c.destroyed = true;
                    o.destroyed = true;
                }
                go.transform.Attach(null);
            }
            else if (obj is MonoBehaviour mb)
            {
                Disable(mb);
                Finish(mb);
                mb.gameObject.components.Remove(mb);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb, null);
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            CallMethod(mb, "OnDisable", null, false);
        }

        private static void Finish(MonoBehaviour mb)
        {
            if (mb.awoken && !mb.destroyed) CallMethod(mb, "OnDestroy", null, false);
            mb.destroyed = true;
        }

        /// <summary>Runs the routine at once up to its first yield, as the engine does; refused on an inactive object.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("No coroutine started: '" + owner.name + "' is not active.");
                return null;
            }
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner && (name == null || co.name == name)) co.done = true;
        }

        private static void ResumeCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.Ready()) Advance(co);
            }
        }

        /// <summary>Moves the routine on; a yielded enumerator runs nested, other yields set what it waits for.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    return;
                }
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                co.Wait(top.Current);
                return;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int waitFrame;
        private double waitTime;
        private bool waitEndOfFrame;
        private Coroutine waitFor;

        /// <summary>Anything but the known instructions waits for the next frame.</summary>
        internal void Wait(object instruction)
        {
            waitFor = instruction as Coroutine;
            waitEndOfFrame = instruction is WaitForEndOfFrame;
            waitTime = instruction is WaitForSeconds w ? Engine.now + w.seconds : 0;
            waitFrame = waitEndOfFrame && Engine.inStep && !Engine.endOfFrame ? Engine.frame : Engine.frame + 1;
        }

        internal bool Ready()
        {
            if (waitFor != null) return waitFor.done;
            if (waitEndOfFrame != Engine.endOfFrame || Engine.frame < waitFrame) return false;
            return Engine.now + 1e-6 >= waitTime;
        }
    }
}
