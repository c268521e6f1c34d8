// Stand-in for the Unity engine's GameObject and Transform: the scene's hierarchy, positions and
// the lookups the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds the scene as a tree: new objects sit in Engine.roots until Attach hangs them under a
    /// parent, and the lookups walk that tree depth first.
    /// </summary>
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new object stands at the root of the scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.roots.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        internal Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// The object itself, then its children in order, depth first; inactive ones are skipped
        /// with all under them when activeOnly.
        /// </summary>
        internal void Collect(List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !active)
            {
                return;
            }
            list.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(list, activeOnly);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list, true);
            return list.SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.Scene().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Unity throws for a tag that is not defined; here the tag is only compared as a
            // string, so an unknown tag gives an empty array.
            return Engine.Scene().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// A child moves with its parent. Rotation and scale are kept but not applied.
        /// </summary>
        public Vector3 position
        {
            // Unity also turns and scales the offset by the parent's rotation and scale; here a
            // child's world position is just the parent's position plus its own offset.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Attach(parent);
            position = world;
        }

        internal void Attach(Transform parent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            Engine.roots.Remove(gameObject);
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
        }
    }
}
