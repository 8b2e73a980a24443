// Stand-in for the Unity engine: Collider, BoxCollider, MeshCollider
// (ray tests only; no simulation).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (m_Destroyed || !m_Enabled || !m_GameObject.activeInHierarchy)
                return false;
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 dir = ray.direction;
            float distance;
            if (!LocalRaycast(ray, toLocal.MultiplyPoint3x4(ray.origin), toLocal.MultiplyVector(dir), ref hitInfo, out distance))
                return false;
            if (distance > maxDistance)
                return false;
            hitInfo.m_Collider = this;
            hitInfo.distance = distance;
            hitInfo.point = ray.origin + dir * distance;
            return true;
        }

        // The hit along the ray; origin and dir in local space, where the ray parameter equals world distance.
        internal virtual bool LocalRaycast(Ray worldRay, Vector3 origin, Vector3 dir, ref RaycastHit hit, out float distance)
        {
            distance = 0f;
            return false;
        }

        internal Vector3 NormalToWorld(Vector3 localNormal)
        {
            return transform.worldToLocalMatrix.transpose.MultiplyVector(localNormal).normalized;
        }

        internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(m.MultiplyPoint3x4(corner));
            }
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds { get { return LocalBoxToWorld(center, size); } }

        internal override bool LocalRaycast(Ray worldRay, Vector3 origin, Vector3 dir, ref RaycastHit hit, out float distance)
        {
            Vector3 normal;
            Vector3 e = size * 0.5f;
            if (!Physics.RayBox(origin, dir, center - e, center + e, out distance, out normal))
                return false;
            hit.normal = NormalToWorld(normal);
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        static readonly Vector3[] s_QuadVertices =
        {
            new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f),
        };
        static readonly Vector2[] s_QuadUV = { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
        static readonly int[] s_QuadTriangles = { 0, 3, 1, 3, 0, 2 };

        public Mesh sharedMesh { get; set; }

        void MeshData(out Vector3[] vertices, out Vector2[] uv, out int[] triangles)
        {
            Mesh m = sharedMesh;
            // With no mesh assigned, this stub treats the collider as a one-unit quad in the local
            // XY plane and reports ray hits on it, unlike Unity, where a MeshCollider without a
            // mesh is hit by no ray.
            if (m == null)
            {
                vertices = s_QuadVertices;
                uv = s_QuadUV;
                triangles = s_QuadTriangles;
                return;
            }
            vertices = m.vertices;
            uv = m.uv;
            triangles = m.triangles;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3[] vertices;
                Vector2[] uv;
                int[] triangles;
                MeshData(out vertices, out uv, out triangles);
                Matrix4x4 m = transform.localToWorldMatrix;
                if (vertices == null || vertices.Length == 0)
                    return new Bounds(transform.position, Vector3.zero);
                Bounds b = new Bounds(m.MultiplyPoint3x4(vertices[0]), Vector3.zero);
                foreach (Vector3 v in vertices)
                    b.Encapsulate(m.MultiplyPoint3x4(v));
                return b;
            }
        }

        // Front faces only (clockwise seen from the front, as Unity winds them).
        internal override bool LocalRaycast(Ray worldRay, Vector3 origin, Vector3 dir, ref RaycastHit hit, out float distance)
        {
            distance = float.PositiveInfinity;
            Vector3[] vertices;
            Vector2[] uv;
            int[] triangles;
            MeshData(out vertices, out uv, out triangles);
            if (vertices == null || triangles == null)
                return false;
            int bestTri = -1;
            float bestU = 0f, bestV = 0f;
            Vector3 bestNormal = Vector3.zero;
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 v0 = vertices[triangles[i]], v1 = vertices[triangles[i + 1]], v2 = vertices[triangles[i + 2]];
                Vector3 e1 = v1 - v0, e2 = v2 - v0;
                Vector3 n = Vector3.Cross(e1, e2);
                if (Vector3.Dot(n, dir) >= 0f)
                    continue;
                Vector3 p = Vector3.Cross(dir, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f)
                    continue;
                float inv = 1f / det;
                Vector3 s = origin - v0;
                float u = Vector3.Dot(s, p) * inv;
                if (u < 0f || u > 1f)
                    continue;
                Vector3 q = Vector3.Cross(s, e1);
                float v = Vector3.Dot(dir, q) * inv;
                if (v < 0f || u + v > 1f)
                    continue;
                float t = Vector3.Dot(e2, q) * inv;
                if (t < 0f || t >= distance)
                    continue;
                distance = t;
                bestTri = i;
                bestU = u;
                bestV = v;
                bestNormal = n;
            }
            if (bestTri < 0)
                return false;
            float w = 1f - bestU - bestV;
            hit.normal = NormalToWorld(bestNormal);
            if (uv != null && uv.Length == vertices.Length)
                hit.textureCoord = uv[triangles[bestTri]] * w + uv[triangles[bestTri + 1]] * bestU + uv[triangles[bestTri + 2]] * bestV;
            return true;
        }
    }
}
