// Stand-in for the Unity engine, which can't run here: only the members that src/, the example and
// the tests call. The host (the example or a test) builds the scenes and steps the player loop one
// frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        // A new object belongs to the scene that is loaded.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            // Coroutines end with their object, as in the engine.
            if (!value)
            {
                foreach (var behaviour in components.OfType<MonoBehaviour>())
                {
                    behaviour.StopAllCoroutines();
                }
            }
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>
        /// Calls the named method, public or private, on every behaviour of this object; with no
        /// receiver it logs an error and goes on.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                received |= behaviour.Call(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver on {name}!");
            }
        }

        public override string ToString() => name;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 up => new Vector3(0, 1, 0);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame { }

    internal class Routine
    {
        public IEnumerator body;
        public bool endOfFrame;
        public double until;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal readonly List<Routine> routines = new List<Routine>();

        public void StartCoroutine(IEnumerator routine) => Resume(new Routine { body = routine });

        public void StopAllCoroutines() => routines.Clear();

        // Runs a coroutine to its next yield and notes what it waits for.
        internal void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext())
            {
                return;
            }
            routine.endOfFrame = routine.body.Current is WaitForEndOfFrame;
            routine.until = PlayerLoop.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(routine);
        }

        // Calls a message such as Start or a SendMessage name, public or private.
        internal bool Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            return method != null;
        }
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // The state that Play last started.
        public string currentState;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void Play(string stateName) => currentState = stateName;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    /// <summary>
    /// The engine's frame, stepped by the host: Awake for behaviours that are new or first active, then
    /// their Start, Update for active objects, coroutines waiting on time, physics, coroutines waiting
    /// for the end of the frame, and last a scene load that was asked for.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double time;

        internal static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static void RunFrame(float deltaTime)
        {
            time += deltaTime;
            foreach (var behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                behaviour.Call("Update");
            }
            // The small margin keeps float steps of deltaTime from missing a wait by a rounding.
            Resume(r => !r.endOfFrame && r.until <= time + 1e-4);
            Physics.Simulate(deltaTime);
            Resume(r => r.endOfFrame);
            SceneManagement.SceneManager.LoadPending();
        }

        private static void Resume(Func<Routine, bool> due)
        {
            foreach (var behaviour in Behaviours())
            {
                foreach (var routine in behaviour.routines.Where(due).ToList())
                {
                    if (behaviour.routines.Contains(routine))
                    {
                        behaviour.Resume(routine);
                    }
                }
            }
        }
    }

    public class Collider : Component { }

    /// <summary>
    /// An axis-aligned box around its object's position; the stand-in has no rotation or scale.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal float Min(int axis) => transform.position[axis] + center[axis] - size[axis] / 2;
        internal float Max(int axis) => transform.position[axis] + center[axis] + size[axis] / 2;
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        private static List<BoxCollider> Colliders() =>
            PlayerLoop.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<BoxCollider>()).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, ~0);

        /// <summary>
        /// Finds the nearest box on a layer of layerMask that the ray enters within maxDistance; a box
        /// that holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var nearest = maxDistance;
            foreach (var box in Colliders().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (var axis = 0; axis < 3; axis++)
                {
                    if (direction[axis] == 0)
                    {
                        if (origin[axis] < box.Min(axis) || origin[axis] > box.Max(axis))
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    var t1 = (box.Min(axis) - origin[axis]) / direction[axis];
                    var t2 = (box.Max(axis) - origin[axis]) / direction[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { collider = box, point = origin + direction * enter };
                }
            }
            return hitInfo.collider != null;
        }

        // Moves each rigidbody by its velocity, then tells a trigger and a body's box when they
        // start or stop overlapping.
        internal static void Simulate(float deltaTime)
        {
            var boxes = Colliders();
            foreach (var body in boxes.Select(b => b.gameObject.GetComponent<Rigidbody>()).Where(r => r != null).Distinct())
            {
                body.transform.position += body.linearVelocity * deltaTime;
            }
            foreach (var trigger in boxes.Where(b => b.isTrigger))
            {
                foreach (var box in boxes.Where(b => !b.isTrigger && b.gameObject != trigger.gameObject && b.gameObject.GetComponent<Rigidbody>() != null))
                {
                    var inside = Enumerable.Range(0, 3).All(a => box.Min(a) < trigger.Max(a) && trigger.Min(a) < box.Max(a));
                    if (inside && touching.Add((trigger, box)))
                    {
                        Send("OnTriggerEnter", trigger, box);
                    }
                    else if (!inside && touching.Remove((trigger, box)))
                    {
                        Send("OnTriggerExit", trigger, box);
                    }
                }
            }
        }

        private static void Send(string message, Collider trigger, Collider box)
        {
            foreach (var (to, other) in new[] { (trigger, box), (box, trigger) })
            {
                foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    behaviour.Call(message, other);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static Scene active;
        private static int? pending;

        // Raised once a scene is loaded, with its objects gone; the host builds the new ones here.
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // The load happens at the end of the frame, so the frame ends in the old scene.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            active = new Scene { buildIndex = pending.Value };
            pending = null;
            PlayerLoop.objects.Clear();
            Physics.touching.Clear();
            sceneLoaded?.Invoke(active);
        }
    }
}
