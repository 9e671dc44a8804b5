// A stand-in for Unity (UnityEngine): objects, components, transforms, Instantiate, Destroy and the finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Copy(original, null);
            Transform transform = Owner(copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Unity's Destroy takes any Object and acts at the end of the frame. This stub takes only
        /// a GameObject, and it detaches the object and removes its whole tree at once.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent = null;
            foreach (GameObject g in obj.Tree())
            {
                g.destroyed = true;
                Host.Live.Remove(g);
            }
        }

        public static void DontDestroyOnLoad(Object target) => Owner(target).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Host.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        // Unity's copy: inner references point to the copies, lists and arrays become new ones, the rest is shared.
        static T Copy<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            Clone(Owner(original), parent, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(pair.Value, Map(field.GetValue(pair.Key), map));
            return (T)map[original];
        }

        static GameObject Owner(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        static void Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.local = source.transform.local;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
                map[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copy.transform, map);
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            if (!(value is IList list))
                return value;
            IList copies = list is Array ? Array.CreateInstance(list.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(list.GetType());
            for (int i = 0; i < list.Count; i++)
                if (copies is Array) copies[i] = Map(list[i], map); else copies.Add(Map(list[i], map));
            return copies;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Host.Live.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        // Like Unity's serializer, a component's public lists and arrays start empty.
        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (field.GetValue(component) == null && typeof(IList).IsAssignableFrom(field.FieldType))
                    field.SetValue(component, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
            return component;
        }

        internal IEnumerable<GameObject> Tree() => transform.children.ToList().SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation;

        /// <summary>
        /// Unity's world position also applies the parents' rotation and scale; here it is only the
        /// sum of the offsets.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }

        /// <summary>
        /// Unity rotates by a quaternion in local space; this stub only adds the angles.
        /// </summary>
        public void Rotate(float x, float y, float z) => rotation.eulerAngles += new Vector3(x, y, z);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class Coroutine { }
}
