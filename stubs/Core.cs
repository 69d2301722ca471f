// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, ScriptableObject and the attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _lastId;
        internal readonly int id = ++_lastId;
        internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        public override string ToString() => name;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => Engine.kept.Add(target is Component c ? c.gameObject : (GameObject)target);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, clones);
            copy.name = source.name + "(Clone)";
            foreach (var pair in clones.Where(p => p.Key is Component).ToList())
            {
                foreach (var field in SerializedFields(pair.Key.GetType()))
                {
                    object value = field.GetValue(pair.Key);
                    // A value that is not an Object, such as a list or array, is handed over as
                    // the same reference in this stub, so the original and the clone share it.
                    // Unity serializes such a field, which gives the clone its own copy.
                    field.SetValue(pair.Value, value is Object o && clones.TryGetValue(o, out var clone) ? clone : value);
                }
            }
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken(copy);
            return (T)clones[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag };
            copy.active = source.active;
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                clones[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (var child in source.transform.children)
            {
                Clone(child.gameObject, clones).transform.Attach(copy.transform);
            }
            return copy;
        }

        // The fields that Unity serializes, and so copies into a clone: public or [SerializeField].
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField))) yield return field;
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object") : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            transform = (Transform)Attach(new RectTransform());
            if (root) Engine.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Awaken(this);
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = (T)Attach(new T());
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Engine.Tree(this).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// This stub also searches inactive objects. Unity's overload without includeInactive
        /// returns only components on active game objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// A tag that matches nothing gives null in this stub. Unity gives null only for a defined
        /// tag with no object and throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.All().FirstOrDefault(g => g.tag == tag);

        /// <summary>
        /// A name containing slashes is compared as a whole in this stub, while Unity reads it as a
        /// path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => parentTransform;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here: the world position is just the parent's
            // plus the local offset. Unity also transforms the local position by the parent's
            // rotation and scale.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 scale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
            }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.roots.Add(gameObject);
        }

        public void SetAsFirstSibling() => MoveInSiblings(true);

        public void SetAsLastSibling() => MoveInSiblings(false);

        void MoveInSiblings(bool first)
        {
            if (parentTransform == null)
            {
                Engine.roots.Remove(gameObject);
                Engine.roots.Insert(first ? 0 : Engine.roots.Count, gameObject);
            }
            else
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Insert(first ? 0 : parentTransform.children.Count, this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
