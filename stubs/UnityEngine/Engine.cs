// Stand-in for the Unity engine: the frame loop that the host drives, messages, coroutines and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: Step runs one frame of Time.deltaTime; nothing sleeps.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// What the stand-ins did that a player would see or hear (sounds, store calls, URLs).
        /// </summary>
        public static readonly List<string> reports = new List<string>();
        public static bool quitRequested;
        public static int exceptions;

        public static void Report(string line)
        {
            reports.Add(line);
        }

        public static void Step()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live())
            {
                if (b.enabledSent && !b.started)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                }
            }
            // Each Step sends FixedUpdate exactly once, after the Start calls, and Physics moves
            // bodies by fixedDeltaTime, which equals deltaTime; Unity instead runs FixedUpdate
            // zero or more times per frame on its own fixed timestep.
            foreach (MonoBehaviour b in Live())
                Send(b, "FixedUpdate");
            Physics();
            foreach (MonoBehaviour b in Live())
                Send(b, "Update");
            // No LateUpdate is ever sent here, unlike Unity, which calls it after Update and after
            // the coroutines that yielded null.
            Resume(false);
            DestroyQueued();
            Resume(true);
            DestroyQueued();
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.deltaTime)
                Step();
        }

        /// <summary>
        /// Unloads every object and clears the engine's state, so that the next scene starts clean.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in all.ToArray())
            {
                if (go.transform.parent is null)
                    Object.Destroy(go);
            }
            DestroyQueued();
            all.Clear();
            coroutines.Clear();
            contacts.Clear();
            reports.Clear();
            AndroidJavaObject.answers.Clear();
            Input.Reset();
            Time.time = 0;
            quitRequested = false;
            exceptions = 0;
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in all.ToArray())
            {
                if (go.transform.parent is null)
                    live.AddRange(go.GetComponentsInChildren<MonoBehaviour>());
            }
            live.RemoveAll(b => !b.enabledSent);
            return live;
        }

        /// <summary>
        /// Brings each behaviour under go in line with its object's activeInHierarchy: Awake at the
        /// first activation, OnEnable and OnDisable on each change.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed)
                    continue;
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool active = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (active && !b.enabledSent)
                {
                    b.enabledSent = true;
                    Send(b, "OnEnable");
                }
                else if (!active && b.enabledSent)
                {
                    b.enabledSent = false;
                    // Coroutines stop here whenever the behaviour stops being active, including
                    // when enabled is false at a Sync; Unity stops them only when the object is
                    // deactivated or the behaviour destroyed.
                    b.StopAllCoroutines();
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Sync(child.gameObject);
        }

        /// <summary>
        /// Sends a message by name; the most derived declaration wins, whatever its access.
        /// </summary>
        internal static object Send(MonoBehaviour b, string message, object argument = null)
        {
            (Type, string) key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    // Messages with an argument match only one-parameter methods, so a
                    // parameterless OnCollisionEnter2D is never called here, whereas Unity also
                    // accepts that form.
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == message && !m.IsAbstract && m.GetParameters().Length == (argument == null ? 0 : 1));
                }
                messages[key] = method;
            }
            if (method == null)
                return null;
            try
            {
                return method.Invoke(b, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.Ready(endOfFrame))
                    coroutine.Step();
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queued)
                {
                    if (o.destroyed)
                        continue;
                    if (o is GameObject go)
                    {
                        DestroyTree(go);
                        go.transform.Attach(null);
                    }
                    else if (o is Component c)
                    {
                        DestroyComponent(c);
                        c.gameObject.components.Remove(c);
                    }
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            go.destroyed = true;
            all.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                if (b.enabledSent)
                {
                    b.enabledSent = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken)
                    Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Moves non-kinematic bodies, then sends OnCollisionEnter2D to both objects when two
        /// circle colliders come to touch.
        /// </summary>
        static void Physics()
        {
            List<CircleCollider2D> colliders = new List<CircleCollider2D>();
            foreach (GameObject go in all.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                // Kinematic bodies stay where they are here, whereas in Unity a kinematic
                // Rigidbody2D still moves by its velocity.
                if (body != null && !body.isKinematic)
                    go.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                CircleCollider2D collider = go.GetComponent<CircleCollider2D>();
                if (collider != null && collider.enabled)
                    colliders.Add(collider);
            }
            contacts.RemoveWhere(pair => pair.Item1 == null || pair.Item2 == null);
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    // Distance includes z and the radius is not scaled by the transform, unlike
                    // Unity; no Rigidbody2D is needed for the message here, while Unity needs one
                    // on at least one side.
                    bool touching = Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius;
                    if (!touching)
                    {
                        contacts.Remove((a, b));
                    }
                    else if (contacts.Add((a, b)))
                    {
                        Collide(a, b);
                        Collide(b, a);
                    }
                }
            }
        }

        static void Collide(CircleCollider2D self, CircleCollider2D other)
        {
            if (self == null || other == null)
                return;
            Collision2D collision = new Collision2D { gameObject = other.gameObject };
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
            {
                // Only behaviours whose OnEnable was sent get the message; Unity also sends
                // collision messages to disabled behaviours.
                if (b.enabledSent)
                    Send(b, "OnCollisionEnter2D", collision);
            }
        }

        static T[] GetComponents<T>(this GameObject go)
        {
            List<T> found = new List<T>();
            foreach (Component c in go.components)
            {
                if (c is T t)
                    found.Add(t);
            }
            return found.ToArray();
        }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60f;
        public static float fixedDeltaTime
        {
            // Read-only and tied to deltaTime here; in Unity it is a separate, settable value.
            get { return deltaTime; }
        }
        public static float time;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// Engine time here, as there is no time scale.
    /// </summary>
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float seconds)
        {
            until = Time.time + seconds;
        }

        public override bool keepWaiting
        {
            get { return Time.time + 1e-4f < until; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (waiting is WaitForEndOfFrame || endOfFrame)
                return waiting is WaitForEndOfFrame && endOfFrame;
            switch (waiting)
            {
                case WaitForSeconds _:
                    return Time.time + 1e-4f >= resumeAt;
                case Coroutine c:
                    return c.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Runs the routine up to its next yield; an exception ends it, as in Unity.
        /// </summary>
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                    return;
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waiting = top.Current;
                if (waiting is WaitForSeconds wait)
                    resumeAt = Time.time + wait.seconds;
                return;
            }
        }
    }
}
