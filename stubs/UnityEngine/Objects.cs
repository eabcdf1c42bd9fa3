// Stands in for the Unity engine: its objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies the original's object with its children, components and their field values, live
        /// in the scene; references inside the copied object point at the copy's own parts.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object own))
                        {
                            field.SetValue(component, own);
                        }
                    }
                }
            }

            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            Engine.roots.Add(copy);
            return (T)copies[original];
        }

        /// <summary>
        /// The object goes at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            Engine.destroyed.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // This searches components only, so FindObjectsOfType<GameObject>() is empty here,
            // unlike Unity, which returns the active game objects.
            return Engine.live().SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();

        /// <summary>
        /// A prefab is never live itself, only copied by Instantiate.
        /// </summary>
        public GameObject(string name = "New Game Object", bool prefab = false)
        {
            this.name = name;
            AddComponent<Transform>();
            if (!prefab)
            {
                Engine.roots.Add(this);
            }
        }

        public bool activeSelf { get; private set; } = true;

        public Transform transform => GetComponent<Transform>();

        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called here, unlike Unity; a MonoBehaviour's first call is
            // Start on the next Frame.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included here; Unity's GetComponentsInChildren() leaves them
            // out by default.
            return components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copies[this] = copy;
            copy.components = components.Select(c => copies[c] = c.Copy(copy)).Cast<Component>().ToList();
            copy.children = children.Select(c => c.Copy(copies)).ToList();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    /// <summary>
    /// Its private Start, Update, OnGUI and OnTriggerEnter are called by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void call(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Rotate adds to the Euler angles; Translate moves the position by the vector.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles = eulerAngles + eulers;
        }

        public void Translate(Vector3 translation)
        {
            // This moves along world axes, while Unity's Translate(Vector3) moves along the
            // object's own rotated axes by default.
            position = position + translation;
        }

        public void SetParent(Transform parent)
        {
            Engine.roots.Remove(gameObject);
            parent.gameObject.children.Add(gameObject);
        }
    }
}
