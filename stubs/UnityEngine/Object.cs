// A plain stand-in for the Unity engine (see README.md): objects, components and their look-ups.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return Engine.objects.Where(o => includeInactive || o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public override string ToString() => $"{name} ({GetType().Name})";
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This matches the whole name only, unlike Unity, which also accepts a path with slashes
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// This only sets the flag and ends coroutines. Unity also calls OnEnable or OnDisable on
        /// the object's behaviours, which this does not.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            // Deactivating an object ends the coroutines of its behaviours and of its children's.
            foreach (Coroutine routine in Engine.coroutines)
            {
                if (!routine.owner.gameObject.activeInHierarchy)
                {
                    routine.done = true;
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Self first, then the children, depth first; inactive objects are skipped.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy)
            {
                return default;
            }
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>World position is the parent's plus the local one; rotation is the z angle only.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            // Only the parent's world position is added, unlike Unity, which also applies the
            // parent's rotation and scale.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 up => new Vector3(-Sin(), Cos(), 0);

        public Vector3 right => new Vector3(Cos(), Sin(), 0);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// This finds direct children by exact name only, unlike Unity's Transform.Find, which also
        /// follows paths with slashes.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.name == name);

        public void Translate(Vector3 translation)
        {
            position += right * translation.x + up * translation.y + new Vector3(0, 0, translation.z);
        }

        private float Sin() => (float)System.Math.Sin(eulerAngles.z * System.Math.PI / 180);

        private float Cos() => (float)System.Math.Cos(eulerAngles.z * System.Math.PI / 180);
    }
}
