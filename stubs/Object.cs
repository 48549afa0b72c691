// Stand-in for the Unity engine: objects of the scene, their components and their places.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal bool destroyed;

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// A copy of a prefab in the scene: its components with their values, its children,
        /// and its references to its own parts pointing into the copy. Its Awake runs at once.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)original, copies);
            foreach (var part in copies.Values)
            {
                if (part is Transform place)
                {
                    place.children = place.children.ConvertAll(child => (Transform)copies[child]);
                }
                for (var type = part.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(part) is Object value && copies.TryGetValue(value, out var inCopy))
                        {
                            field.SetValue(part, inCopy);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var part in copies.Values)
            {
                if (part is MonoBehaviour behaviour)
                {
                    Engine.Awake(behaviour);
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)original.Clone();
            copies[original] = copy;
            copy.components = original.components.ConvertAll(component => (Component)(copies[component] = component.Clone()));
            Engine.objects.Add(copy);
            original.transform.children.ForEach(child => Copy(child.gameObject, copies));
            return copy;
        }

        /// <summary>
        /// Takes a GameObject and its children out of the scene: no more calls, coroutines or finds
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here; a component throws on this cast. The object
            // also leaves the scene at once, whereas Unity destroys at the end of the frame.
            var gameObject = (GameObject)obj;
            gameObject.place.parent?.children.Remove(gameObject.place);
            Engine.Remove(gameObject, true);
        }

        /// <summary>
        /// A destroyed object equals null, as in Unity
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = (object)a == null || a.destroyed, bIsNull = (object)b == null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public string tag = "Untagged";
        internal Transform place;

        /// <summary>
        /// Its Transform; read once the object is destroyed, it throws, as in Unity
        /// </summary>
        public Transform transform => destroyed ? throw new MissingReferenceException("The GameObject " + name + " has been destroyed") : place;

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Adds a component; a Transform, such as a RectTransform, takes the place of the one there
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform newTransform)
            {
                components.Remove(place);
                place = newTransform;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The component on this object first, else on its children, depth first
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too, while Unity skips them by default.
            var found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the engine goes on with it in later frames
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    /// <summary>
    /// Place, scale and rotation; a child's position follows its parent's, its rotation is its own
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPosition;

        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public Vector3 position
        {
            // The world position is the parent's position plus the local offset, without the
            // parent's rotation or scale, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>
        /// Moves under a new parent, keeping its place in the world
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
        }

        /// <summary>
        /// Its children, in the order they came
        /// </summary>
        public IEnumerator GetEnumerator() => children.GetEnumerator();

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.AngleAxis(eulerAngles.y, Vector3.up) * Quaternion.AngleAxis(eulerAngles.x, Vector3.right) * Quaternion.AngleAxis(eulerAngles.z, Vector3.forward);
        }
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// Thrown when a destroyed object is still used
    /// </summary>
    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
