// Stand-in for the Unity engine: Object (identity, destroyed == null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        int m_InstanceID;
        string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name ?? ""; }
        internal virtual void SetName(string value) { m_Name = value; }

        /// <summary>
        /// Unity gives each object its ID when the object is created. This stub hands out an ID
        /// only on the first call to this method (or to GetHashCode), counting up from 1, so the
        /// order of the IDs follows the order of those first calls rather than the order of
        /// creation.
        /// </summary>
        public int GetInstanceID()
        {
            if (m_InstanceID == 0)
                m_InstanceID = ++s_NextInstanceID;
            return m_InstanceID;
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !IsAlive(x);
            bool yNull = !IsAlive(y);
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (!ReferenceEquals(o, null))
                return this == o;
            return other == null && !IsAlive(this);
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
                return;
            EngineLoop.QueueDestroy(obj, t);
        }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component)
                go = ((Component)target).gameObject;
            if (!IsAlive(go))
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type, true);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T), false);
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
                result[i] = (T)all[i];
            return result;
        }

        static Object[] FindObjectsOfType(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                        result.Add(c);
                }
                if (firstOnly && result.Count > 0)
                    break;
            }
            return result.ToArray();
        }
    }
}
