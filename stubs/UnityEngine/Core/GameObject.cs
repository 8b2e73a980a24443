// Stand-in for the Unity engine: GameObject (components, active state, tags, layers, Find).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefabRoot;
        internal bool m_DontDestroyOnLoad;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            Init(name, false);
        }

        public GameObject(string name, params Type[] components)
        {
            Init(name, Array.IndexOf(components, typeof(RectTransform)) >= 0);
            foreach (Type t in components)
            {
                if (t != typeof(Transform) && t != typeof(RectTransform))
                    AddComponent(t);
            }
        }

        internal GameObject(string name, bool rectTransform)
        {
            Init(name, rectTransform);
        }

        void Init(string name, bool rectTransform)
        {
            this.name = name;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.s_Roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed)
                    return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here, unlike Unity, which throws a UnityException for a tag not
            // defined in the project.
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is kept here, while Unity rejects a layer outside 0 to 31 with an error.
            set { m_Layer = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
                return;
            if (!value)
            {
                List<GameObject> affected = activeInHierarchy ? Messages.CollectTree(this, false) : null;
                m_ActiveSelf = false;
                if (affected != null)
                    Messages.Deactivate(affected);
            }
            else
            {
                m_ActiveSelf = true;
                if (activeInHierarchy)
                    Messages.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
                return m_Transform;
            if (componentType == typeof(RectTransform))
                return Transform.MakeRect(this);
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add component of type " + componentType.Name);
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is added here, whereas Unity adds
                // every type the attribute lists.
                Type t = req.m_Type0;
                if (t != null && GetComponent(t) == null)
                    AddComponent(t);
            }
            Component c = (Component)Cloner.CreateInstance(componentType);
            c.Attach(this);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy)
                Messages.ActivateBehaviour(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T)
                    results.Add((T)(object)c);
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in Messages.CollectTree(this, includeInactive))
            {
                Component c = go.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject go in Messages.CollectTree(this, includeInactive))
            {
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && c is T)
                        results.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy)
                    continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            if (name == null)
                return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in EngineLoop.AllGameObjects)
                {
                    if (go.name == name && go.activeInHierarchy)
                        return go;
                }
                return null;
            }
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go.name != first || (rooted && go.m_Transform.m_Parent != null))
                    continue;
                Transform t = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy)
                    return t.m_GameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                // An undefined tag simply finds nothing here, while Unity throws a UnityException
                // for it.
                if (go.m_Tag == tag && go.activeInHierarchy)
                    return go;
            }
            return null;
        }
    }
}
