// Stand-in for the Unity engine: Mesh and MeshFilter (geometry kept in arrays; nothing drawn).
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector2[] m_Uv = new Vector2[0];
        private int[] m_Triangles = new int[0];
        private Bounds m_Bounds;
        private int m_BlendShapeCount;

        public Mesh()
        {
        }

        // The arrays are copied in and out, as Unity does, so they are never shared.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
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
    }

    public class MeshFilter : Component
    {
        private Mesh m_SharedMesh;

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set { m_SharedMesh = value; }
        }
    }
}
