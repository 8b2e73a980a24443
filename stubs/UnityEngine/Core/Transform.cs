// Stand-in for the Unity engine: Transform (hierarchy with real position, rotation and scale math).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        internal Transform()
        {
        }

        internal virtual Vector3 GetLocalPosition() { return m_LocalPosition; }
        internal virtual void SetLocalPosition(Vector3 value) { m_LocalPosition = value; }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                    t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent))
                return;
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: cannot make '" + name + "' a child of itself or of its descendant.");
                    return;
                }
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            GameObject go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            List<GameObject> activeBefore = wasActive ? Messages.CollectTree(go, false) : null;

            Detach();
            m_Parent = p;
            if (p != null)
                p.m_Children.Add(this);
            else
                EngineLoop.s_Roots.Add(go);

            if (worldPositionStays)
            {
                rotation = worldRot;
                if (p == null)
                {
                    m_LocalScale = worldScale;
                }
                else
                {
                    Vector3 ps = p.lossyScale;
                    m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                }
                position = worldPos;
            }

            bool nowActive = go.activeInHierarchy;
            if (wasActive && !nowActive)
                Messages.Deactivate(activeBefore);
            else if (!wasActive && nowActive)
                Messages.Activate(go);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        // Removes this transform from its parent's children (or from the roots) without other changes.
        internal void Detach()
        {
            if (m_Parent != null)
                m_Parent.m_Children.RemoveAll(x => ReferenceEquals(x, this));
            else
                EngineLoop.s_Roots.RemoveAll(x => ReferenceEquals(x, m_GameObject));
            m_Parent = null;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null)
            {
                List<Transform> list = m_Parent.m_Children;
                list.RemoveAll(x => ReferenceEquals(x, this));
                list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            }
            else
            {
                List<GameObject> roots = EngineLoop.s_Roots;
                roots.RemoveAll(x => ReferenceEquals(x, m_GameObject));
                roots.Insert(Mathf.Clamp(index, 0, roots.Count), m_GameObject);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, parent))
                    return true;
            }
            return false;
        }

        // Child by name or by path "a/b/c" below this transform; inactive children too.
        public Transform Find(string n)
        {
            // A null name gives null in this stub, unlike Unity, which throws
            // ArgumentNullException.
            if (n == null)
                return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotation = m_LocalRotation * q;
            else
                rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f)
                rotation = Quaternion.LookRotation(d, worldUp);
        }

        public IEnumerator GetEnumerator()
        {
            // This stub walks a copy of the children taken at the call, so reparenting during the
            // loop does not change what is visited; Unity's enumerator reads the live child list
            // by index.
            return m_Children.ToArray().GetEnumerator();
        }

        // Gives the object a RectTransform in place of its Transform, keeping pose and hierarchy.
        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.m_Transform;
            RectTransform rt = old as RectTransform;
            if (rt != null)
                return rt;
            rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            foreach (Transform child in rt.m_Children)
                child.m_Parent = rt;
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            go.m_Components[0] = rt;
            go.m_Transform = rt;
            rt.localPosition = old.m_LocalPosition;
            old.m_Destroyed = true;
            return rt;
        }
    }
}
