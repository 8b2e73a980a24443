// Stand-in for the Unity engine: Instantiate (deep copy of a GameObject tree, references inside re-pointed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static object CreateInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (!Object.IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component)
                srcGo = ((Component)original).m_GameObject;
            if (srcGo == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = srcGo.name + "(Clone)";

            Transform src = srcGo.m_Transform;
            Transform ct = clone.m_Transform;
            if (hasPose)
            {
                if (parent != null)
                    ct.SetParent(parent, false);
                ct.position = pos;
                ct.rotation = rot;
            }
            else if (parent == null || worldStays)
            {
                Vector3 wp = src.position;
                Quaternion wr = src.rotation;
                Vector3 ws = src.lossyScale;
                ct.m_LocalScale = ws;
                ct.localRotation = wr;
                ct.localPosition = wp;
                if (parent != null)
                    ct.SetParent(parent, true);
            }
            else
            {
                ct.SetParent(parent, false);
            }
            if (clone.activeInHierarchy)
                Messages.Activate(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            Transform st = src.m_Transform;
            GameObject dst = new GameObject(src.name, st is RectTransform);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            Transform dt = dst.m_Transform;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component n = (Component)CreateInstance(c.GetType());
                Behaviour b = n as Behaviour;
                if (b != null)
                    b.m_Disabled = ((Behaviour)c).m_Disabled;
                n.Attach(dst);
                map[c] = n;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_GameObject.m_Destroyed)
                    continue;
                GameObject dc = CloneTree(child.m_GameObject, map);
                dc.m_Transform.Detach();
                dc.m_Transform.m_Parent = dt;
                dt.m_Children.Add(dc.m_Transform);
            }
            return dst;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(GameObject);
        }

        /// <summary>
        /// This stub copies every instance field that is not marked NonSerialized and is not a
        /// delegate, including private fields without SerializeField, readonly fields,
        /// auto-property backing fields and Dictionary fields. Unity's Instantiate copies only
        /// fields its serializer handles; the rest keep the values the clone's constructor and
        /// field initializers give.
        /// </summary>
        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsEngineBase(t))
                    continue;
                foreach (FieldInfo f in t.GetFields(kFields))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            CopyFields(src, dst, map, 0);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        // Objects inside the cloned tree map to their clones; lists and arrays are new containers;
        // [Serializable] data classes of the game are copied by value, as Unity's serialisation does.
        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string)
                return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : v;
            }
            Type vt = v.GetType();
            if (vt.IsValueType || depth > 8)
                return v;
            // A listener wired in a prefab (Unity's persistent listener) calls the clone's component.
            Delegate d = v as Delegate;
            object target;
            if (d != null && d.Target != null && map != null && map.TryGetValue(d.Target, out target))
                return Delegate.CreateDelegate(vt, target, d.Method);
            Array a = v as Array;
            if (a != null)
            {
                Array c = (Array)a.Clone();
                if (!vt.GetElementType().IsValueType && a.Rank == 1)
                {
                    for (int i = 0; i < c.Length; i++)
                        c.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                }
                return c;
            }
            if (vt.IsGenericType)
            {
                Type def = vt.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    IList list = (IList)Activator.CreateInstance(vt);
                    foreach (object item in (IList)v)
                        list.Add(CopyValue(item, map, depth + 1));
                    return list;
                }
                if (def == typeof(Dictionary<,>))
                {
                    IDictionary dict = (IDictionary)Activator.CreateInstance(vt);
                    foreach (DictionaryEntry e in (IDictionary)v)
                        dict[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                    return dict;
                }
            }
            if (vt.IsSerializable && vt.Assembly != typeof(object).Assembly && !(v is Delegate))
            {
                object copy = CreateInstance(vt);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
