// Stand-in for the Unity engine: Mesh and MeshFilter (geometry kept in arrays; nothing drawn).
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector2[] m_Uv = new Vector2[0];
        private int[] m_Triangles = new int[0];
        private Bounds m_Bounds;
        private int m_BlendShapeCount;
        // The filter whose .mesh made this copy (Unity copies again for any other filter).
        [System.NonSerialized] internal MeshFilter m_Owner;

        public Mesh()
        {
        }

        internal Mesh Copy()
        {
            Mesh m = new Mesh();
            m.m_Vertices = m_Vertices;
            m.m_Normals = m_Normals;
            m.m_Uv = m_Uv;
            m.m_Triangles = m_Triangles;
            m.m_Bounds = m_Bounds;
            m.m_BlendShapeCount = m_BlendShapeCount;
            return m;
        }

        // The arrays are copied in and out, as Unity does, so they are never shared.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }

        // Assigning triangles recalculates the bounds, as in Unity.
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                m_Triangles = value != null ? (int[])value.Clone() : new int[0];
                RecalculateBounds();
            }
        }

        public int vertexCount
        {
            get { return m_Vertices.Length; }
        }

        public int subMeshCount
        {
            get { return 1; }
        }

        public int[] GetTriangles(int submesh)
        {
            return triangles;
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        // Settable here: the host gives a face mesh its count of blend shapes (art it does not build).
        public int blendShapeCount
        {
            get { return m_BlendShapeCount; }
            set { m_BlendShapeCount = value; }
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Uv = new Vector2[0];
            m_Triangles = new int[0];
            m_Bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            for (int i = 1; i < m_Vertices.Length; i++)
            {
                b.Encapsulate(m_Vertices[i]);
            }
            m_Bounds = b;
        }

        // Area-weighted face normals summed at each corner.
        public void RecalculateNormals()
        {
            Vector3[] normals = new Vector3[m_Vertices.Length];
            for (int t = 0; t + 2 < m_Triangles.Length; t += 3)
            {
                int a = m_Triangles[t];
                int b = m_Triangles[t + 1];
                int c = m_Triangles[t + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                normals[a] += face;
                normals[b] += face;
                normals[c] += face;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
            m_Normals = normals;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_SharedMesh;

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set { m_SharedMesh = value; }
        }

        // As in Unity: the first access gives this filter its own copy of the mesh.
        public Mesh mesh
        {
            get
            {
                if (m_SharedMesh == null)
                {
                    m_SharedMesh = new Mesh();
                    m_SharedMesh.m_Owner = this;
                }
                else if (!ReferenceEquals(m_SharedMesh.m_Owner, this))
                {
                    Mesh copy = m_SharedMesh.Copy();
                    copy.name = m_SharedMesh.name + " Instance";
                    copy.m_Owner = this;
                    m_SharedMesh = copy;
                }
                return m_SharedMesh;
            }
            set { m_SharedMesh = value; }
        }
    }
}
