// Stands in for the Unity engine: GameObject, a named, taggable holder of components with an
// active flag; its first component is always its Transform (or RectTransform).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    public sealed class GameObject : Object
    {
        // Every live game object in the scenes (prefab assets are not in the scenes).
        internal static readonly List<GameObject> s_Live = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
            Attach(new Transform());
            transform.AddToParent(null, -1);
        }

        // A game object without its Transform yet, for clones and prefab assets.
        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            m_IsAsset = asset;
            if (!asset)
            {
                s_Live.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Components.Count > 0 ? m_Components[0] as Transform : null; }
        }

        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_IsAsset || m_Destroyed)
                {
                    return false;
                }
                Transform parent = transform != null ? transform.parent : null;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Only a MeshRenderer is added, so the primitive gets no MeshFilter, mesh or collider,
            // unlike Unity, whose CreatePrimitive also adds a MeshFilter with the shape's mesh and
            // a matching collider.
            go.AddComponent<MeshRenderer>();
            return go;
        }

        // The first active object with the tag, or null.
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined finds nothing and gives null in this stub, unlike Unity,
            // which throws.
            foreach (GameObject go in s_Live)
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return typeof(RectTransform).IsAssignableFrom(type) ? EnsureRectTransform() : null;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponentImpl(type) != null)
            {
                Debug.LogWarning("Can't add component '" + type.Name + "' to " + name
                    + " because it does not allow multiple instances of the same type.");
                return null;
            }
            // Components named by [RequireComponent] anywhere in the class chain come first; a
            // RectTransform among them replaces the plain Transform.
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (RequireComponent require in t.GetCustomAttributes(typeof(RequireComponent), false))
                {
                    foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    {
                        if (needed != null && !needed.IsAbstract && !needed.IsInterface
                            && GetComponentImpl(needed) == null)
                        {
                            AddComponent(needed);
                        }
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy)
            {
                (component as MonoBehaviour)?.Activate();
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour)
            {
                EngineLoop.Register((MonoBehaviour)component);
            }
        }

        // Swaps the plain Transform for a RectTransform with the same pose, parent and children.
        internal RectTransform EnsureRectTransform()
        {
            Transform old = transform;
            var rect = old as RectTransform;
            if (rect != null)
            {
                return rect;
            }
            rect = new RectTransform();
            rect.m_GameObject = this;
            rect.CopyFrom(old);
            m_Components[0] = rect;
            old.m_Destroyed = true;
            return rect;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
            {
                ActivationChanged(!was);
            }
        }

        // Runs Awake/OnEnable (or OnDisable) through the part of the hierarchy whose state changed.
        internal void ActivationChanged(bool nowActive)
        {
            foreach (Component c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                if (nowActive)
                {
                    mb.Activate();
                }
                else
                {
                    mb.Deactivate();
                }
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    child.gameObject.ActivationChanged(nowActive);
                }
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponentImpl(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        // Checks the object itself first, then its parents; only active objects count.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component c = t.gameObject.GetComponentImpl(typeof(T));
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        // The object itself, then its children depth first; inactive objects are skipped.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.CollectInChildren(found);
            }
        }

        internal Component GetComponentImpl(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }
    }
}
