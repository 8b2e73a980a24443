// Stand-in for the Unity engine: Component and Behaviour (a part of a GameObject; enabled flag).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
                m_GameObject.name = value;
            else
                base.SetName(value);
        }

        internal void Attach(GameObject go)
        {
            m_GameObject = go;
            go.m_Components.Add(this);
            EngineLoop.Register(this);
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t, false); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return m_GameObject.GetComponentInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool m_Disabled;

        public bool enabled
        {
            get { return !m_Disabled; }
            set
            {
                if (m_Disabled == !value)
                    return;
                m_Disabled = !value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null)
                    Messages.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return !m_Disabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }
}
