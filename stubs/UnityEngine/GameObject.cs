// Stand-in for UnityEngine.GameObject and UnityEngine.SendMessageOptions (Unity engine): an object with
// components (the first is its Transform), active state, layer, messages and lookup by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>A new object with its Transform; registered as a scene root when asRoot.</summary>
        internal GameObject(string name, bool asRoot)
        {
            m_Name = name;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            EngineHost.Register(t);
            if (asRoot)
            {
                EngineHost.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return !m_Destroyed;
            }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), activeSelf or activeInHierarchy.")]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        /// <summary>Activating calls Awake (once) and OnEnable on the components that become active in the hierarchy;
        /// deactivating calls OnDisable and stops their coroutines.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive && !isActive)
            {
                EngineHost.DeactivateTree(this);
            }
            else if (!wasActive && isActive)
            {
                EngineHost.ActivateTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component (and those its RequireComponent attributes name); Awake and OnEnable run at once
        /// when the object is active (while a scene is built, when the builder returns).</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type);
                }
            }
            if (componentType == typeof(RectTransform))
            {
                return transform as RectTransform ?? EngineHost.ReplaceTransform(this);
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            EngineHost.Register(component);
            EngineHost.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        /// <summary>The components of the type on this object and its descendants, depth first; inactive objects only
        /// with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.m_Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                CollectInChildren(child.m_GameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; (object)t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy)
                {
                    Component found = t.m_GameObject.GetComponent(typeof(T));
                    if (found != null)
                    {
                        return (T)(object)found;
                    }
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method of that name (public or not, no parameter or one that takes value) on every
        /// MonoBehaviour of this active object; nothing happens where none has it.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is never read, so a missing receiver is always silent here. In
            // Unity, SendMessageOptions.RequireReceiver (value 0, not declared in this stub) logs
            // an error when no receiver is found.
            if (activeInHierarchy)
            {
                foreach (Component component in m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if ((object)behaviour == null || behaviour.m_Destroyed)
                    {
                        continue;
                    }
                    MethodInfo method = Messages.FindReceiver(behaviour.GetType(), methodName, value);
                    if (method != null)
                    {
                        EngineHost.Invoke(behaviour, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                    }
                }
            }
        }

        /// <summary>An active object by name, or by path from a root ("a/b").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in EngineHost.roots.ToArray())
                {
                    if (root.m_Name == rootName && root.activeInHierarchy)
                    {
                        Transform found = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                        if (found != null && found.gameObject.activeInHierarchy)
                        {
                            return found.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject root in EngineHost.roots.ToArray())
            {
                GameObject found = FindActive(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject go, string name)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed)
            {
                return null;
            }
            if (go.m_Name == name)
            {
                return go;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                GameObject found = FindActive(child.m_GameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
