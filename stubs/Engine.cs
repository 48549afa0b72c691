// Stand-in for the Unity engine: the frame loop, time, input, scene loading, resources and the console.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What Unity does each frame; the host (example/) runs the frames
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, double resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static double now;

        /// <summary>
        /// Runs one frame: Awake and Start where due, the player's input, FixedUpdate,
        /// bodies and triggers, Update, then the coroutines whose wait is over
        /// </summary>
        public static void RunFrame(float deltaTime, System.Action input = null)
        {
            now += deltaTime;
            Time.time = (float)now;
            Time.deltaTime = deltaTime;
            Behaviours().ForEach(Awake);
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            input?.Invoke();
            Behaviours().ForEach(behaviour => Call(behaviour, "FixedUpdate"));
            Move(deltaTime);
            Behaviours().ForEach(behaviour => Call(behaviour, "Update"));
            foreach (var coroutine in coroutines.ToArray())
            {
                // A coroutine keeps running here while its object is inactive and is dropped only
                // once the object is destroyed. Unity also stops coroutines when the object is
                // deactivated.
                if (coroutine.owner == null || now >= coroutine.resumeAt)
                {
                    coroutines.Remove(coroutine);
                    if (coroutine.owner != null)
                    {
                        Resume(coroutine.owner, coroutine.routine);
                    }
                }
            }
            Input.anyKeyDown = false;
            Input.buttonDown = null;
        }

        /// <summary>
        /// Calls a message, such as OnMouseDown, on each script of the object
        /// </summary>
        public static void Send(GameObject target, string method, params object[] args)
        {
            target.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, method, args));
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        /// <summary>
        /// Takes an object and its children out of the scene, destroyed or kept as a prefab
        /// </summary>
        internal static void Remove(GameObject gameObject, bool destroy)
        {
            objects.Remove(gameObject);
            if (destroy)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(component => component.destroyed = true);
            }
            gameObject.place.children.ForEach(child => Remove(child.gameObject, destroy));
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            if (behaviour != null && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        /// <summary>
        /// Moves each body by its velocity, then tells both sides of each pair of colliders that begin to overlap
        /// </summary>
        static void Move(float deltaTime)
        {
            var live = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var o in live.Where(o => o.GetComponent<Rigidbody2D>() != null))
            {
                o.transform.position += (Vector3)(o.GetComponent<Rigidbody2D>().velocity * deltaTime);
            }
            var colliders = live.Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null && c.enabled).ToList();
            var overlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Vector3 apart = a.transform.position - b.transform.position;
                    // The overlap uses only position and size, not scale or offset, and needs no
                    // Rigidbody2D. Only OnTriggerEnter2D is sent, never Stay or Exit, unlike
                    // Unity.
                    if (System.Math.Abs(apart.x) * 2 < a.size.x + b.size.x && System.Math.Abs(apart.y) * 2 < a.size.y + b.size.y)
                    {
                        overlapping.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Send(a.gameObject, "OnTriggerEnter2D", b);
                            Send(b.gameObject, "OnTriggerEnter2D", a);
                        }
                    }
                }
            }
            touching = overlapping;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// What the player does in this frame, set by the host (example/)
    /// </summary>
    public static class Input
    {
        public static bool anyKeyDown;
        public static Vector3 mousePosition;

        /// <summary>
        /// The button pressed in this frame, if any
        /// </summary>
        public static string buttonDown;

        public static bool GetButtonDown(string buttonName) => buttonName == buttonDown;
    }

    public static class Application
    {
        /// <summary>
        /// The builder of each level's scene, set by the host (example/)
        /// </summary>
        public static System.Action[] levels;

        public static int loadedLevel;

        /// <summary>
        /// Destroys the scene and builds the level's scene anew; its scripts awake at once
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.objects.ToList().ForEach(Object.Destroy);
            loadedLevel = index;
            levels[index]();
            Engine.Behaviours().ForEach(Engine.Awake);
        }
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Hands a prefab over under its path; it leaves the scene
        /// </summary>
        public static void Add(string path, GameObject prefab)
        {
            Engine.Remove(prefab, false);
            prefabs[path] = prefab;
        }

        /// <summary>
        /// The type argument is ignored here, while Unity returns only an asset of that type.
        /// </summary>
        public static Object Load(string path, System.Type systemTypeInstance) => prefabs.GetValueOrDefault(path);

        /// <summary>
        /// No art ships: a blank asset named after its path
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>
        /// There is no screen to draw the cursor on
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
}
