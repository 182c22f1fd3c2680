// Stand-in for the Unity engine (not Unity's code): the frame loop, the messages it sends to MonoBehaviours,
// coroutines, destruction and scene loading. The class Engine itself is stand-in only: Unity has no such type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unity derives WaitForSecondsRealtime from CustomYieldInstruction and polls its keepWaiting;
    /// this one is a plain YieldInstruction with no keepWaiting, and Engine.Step reads waitTime
    /// from it directly.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int steppedFrame;
        internal Func<bool> ready;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    /// <summary>
    /// Stand-in only: runs the frames. Each frame of 1/60 s: input, 2D physics, Start for new behaviours, Update,
    /// coroutines, LateUpdate, then deferred destruction and scene loading.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int suspended;

        public static bool InFrame { get; private set; }

        /// <summary>Runs whole frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.frameTime); i > 0; i--)
                Frame();
        }

        public static void Frame()
        {
            InFrame = true;
            Time.Advance();
            Input.BeginFrame();
            // Physics runs exactly once per frame here, and no FixedUpdate message is ever sent.
            // Unity steps physics on its fixed timestep, zero or more times a frame, and sends
            // FixedUpdate before each step.
            Physics2D.Simulate();
            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in snapshot)
                if (b.started && b.isActiveAndEnabled)
                    Send(b, "Update");
            StepCoroutines();
            foreach (var b in snapshot)
                if (b.started && b.isActiveAndEnabled)
                    Send(b, "LateUpdate");
            FlushDestroyed();
            InFrame = false;
            SceneManagement.SceneManager.ActivatePending();
        }

        /// <summary>Builds a scene as Unity loads one: objects wake only once the whole scene exists.</summary>
        internal static void LoadScene(Action build)
        {
            foreach (var root in objects.Where(go => go.transform.parent == null && !go.persistent).ToList())
                DestroyNow(root);
            suspended++;
            try
            {
                build();
            }
            finally
            {
                suspended--;
            }
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    Activate(b);
            FlushDestroyed();
        }

        /// <summary>Destroys every object, stops every coroutine and restarts the clock (a fresh process).</summary>
        public static void Reset()
        {
            foreach (var root in objects.Where(go => go.transform.parent == null).ToList())
                DestroyNow(root);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
        }

        internal static void Refresh(GameObject go)
        {
            if (suspended > 0 || go.destroyed)
                return;
            foreach (var component in go.components.ToArray())
                if (component is MonoBehaviour b && !b.destroyed)
                {
                    if (go.activeInHierarchy)
                        Activate(b);
                    else
                        Deactivate(b, true);
                }
            foreach (var child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void RefreshEnabled(MonoBehaviour b)
        {
            if (suspended > 0 || !b.awoken || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
                Activate(b);
            else
                Deactivate(b, false);
        }

        private static void Activate(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                Send(b, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour b, bool stopCoroutines)
        {
            if (b.enabledCalled)
            {
                b.enabledCalled = false;
                Send(b, "OnDisable");
            }
            if (stopCoroutines)
                StopCoroutines(b);
        }

        /// <summary>Calls a message method (public or private, declared on the type or a base) as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            var type = b.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                messages[(type, message)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Sends a message to every awake behaviour on an object (collision messages reach disabled ones too).</summary>
        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (var component in go.components.ToArray())
                if (component is MonoBehaviour b && b.awoken && !b.destroyed)
                    Send(b, message, argument);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine) { steppedFrame = Time.frameCount };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in coroutines)
                if (coroutine.owner == (object)owner)
                    coroutine.done = true;
        }

        private static void StepCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.done || coroutine.steppedFrame == Time.frameCount)
                    continue;
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                    coroutine.done = true;
                else if (coroutine.ready())
                {
                    coroutine.steppedFrame = Time.frameCount;
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                var routine = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.done = true;
                    return;
                }
                if (coroutine.done)
                    return;
                if (!moved)
                {
                    coroutine.stack.Pop();
                    coroutine.done = coroutine.stack.Count == 0;
                    continue;
                }
                switch (routine.Current)
                {
                    case IEnumerator nested:
                        coroutine.stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        var time = Time.timeAsDouble + wait.seconds;
                        coroutine.ready = () => Time.timeAsDouble >= time - 1e-6;
                        return;
                    case WaitForSecondsRealtime wait:
                        var realtime = Time.realtimeAsDouble + wait.waitTime;
                        coroutine.ready = () => Time.realtimeAsDouble >= realtime - 1e-6;
                        return;
                    case Coroutine other:
                        coroutine.ready = () => other.done;
                        return;
                    case AsyncOperation operation:
                        coroutine.ready = () => operation.isDone;
                        return;
                    default:
                        coroutine.ready = () => true;
                        return;
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj)
                toDestroy.Add(obj);
        }

        private static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var obj in batch)
                    DestroyNow(obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(go => go.destroyed);
        }

        /// <summary>
        /// A Transform passed here destroys its whole game object. Unity refuses to destroy a
        /// Transform and logs an error instead.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (var component in go.components.ToArray())
                    DestroyComponent(component);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (obj is Transform transform)
                DestroyNow(transform.gameObject);
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
                obj.destroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour b)
            {
                Deactivate(b, true);
                if (b.awoken)
                    Send(b, "OnDestroy");
            }
            component.destroyed = true;
        }
    }
}
