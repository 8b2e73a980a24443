// Stand-in for the Unity engine: Physics raycasts, Ray, RaycastHit.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", m_Origin, m_Direction);
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; internal set; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, out hitInfo, maxDistance, layerMask, null);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> all = new List<RaycastHit>();
            RaycastHit hit;
            Cast(ray, out hit, maxDistance, layerMask, all);
            return all.ToArray();
        }

        // Nearest hit among the live colliders; with a list, every hit, nearest first.
        static bool Cast(Ray ray, out RaycastHit nearest, float maxDistance, int layerMask, List<RaycastHit> all)
        {
            nearest = new RaycastHit();
            bool found = false;
            if (ray.direction.sqrMagnitude < 0.5f)
                return false;
            foreach (Collider c in EngineLoop.s_Colliders.ToArray())
            {
                if (c.m_Destroyed || !c.enabled || !c.m_GameObject.activeInHierarchy || EngineLoop.IsPrefabTree(c.m_GameObject))
                    continue;
                if (((1 << c.m_GameObject.layer) & layerMask) == 0)
                    continue;
                RaycastHit hit;
                if (!c.Raycast(ray, out hit, maxDistance))
                    continue;
                if (all != null)
                    all.Add(hit);
                if (!found || hit.distance < nearest.distance)
                {
                    nearest = hit;
                    found = true;
                }
            }
            // Sorting nearest first is particular to this stub: Unity documents RaycastAll's
            // results as coming in no guaranteed order.
            if (all != null)
                all.Sort((a, b) => a.distance.CompareTo(b.distance));
            return found;
        }

        // Slab test of a ray against an axis-aligned box; hits only from outside.
        internal static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-12f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                        return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i];
                float t2 = (max[i] - origin[i]) / dir[i];
                float s = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    s = 1f;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = i;
                    sign = s;
                }
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar)
                    return false;
            }
            if (axis < 0 || tNear < 0f)
                return false;
            distance = tNear;
            normal[axis] = sign;
            return true;
        }
    }
}
