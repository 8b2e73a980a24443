// Stand-in for the Unity engine: Renderer, MeshRenderer (keep their materials; nothing drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        // Replaced, never written in place: a clone made by Instantiate may share the array.
        private Material[] m_Materials = new Material[0];
        private bool m_Enabled = true;

        /// <summary>
        /// Only a stored flag here, since nothing is drawn; in Unity a disabled renderer stops
        /// being drawn.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetSlot(0, value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // As in Unity: the first access gives this renderer its own copy, named "... (Instance)".
        // A renderer with no material gets a default one (missing art).
        public Material material
        {
            get
            {
                if (sharedMaterial == null)
                {
                    Material placeholder = new Material();
                    placeholder.name = "Default-Material";
                    SetSlot(0, placeholder);
                }
                Material own = Own(m_Materials[0]);
                if (!ReferenceEquals(own, m_Materials[0]))
                {
                    SetSlot(0, own);
                }
                return own;
            }
            set { SetSlot(0, value); }
        }

        public Material[] materials
        {
            get
            {
                Material[] owned = new Material[m_Materials.Length];
                bool changed = false;
                for (int i = 0; i < owned.Length; i++)
                {
                    owned[i] = Own(m_Materials[i]);
                    changed |= !ReferenceEquals(owned[i], m_Materials[i]);
                }
                if (changed)
                {
                    m_Materials = (Material[])owned.Clone();
                }
                return owned;
            }
            set { sharedMaterials = value; }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local;
                if (!GetLocalBounds(out local))
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector3 min = local.min;
                Vector3 max = local.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }

        internal virtual bool GetLocalBounds(out Bounds local)
        {
            local = new Bounds();
            return false;
        }

        private Material Own(Material m)
        {
            if (m == null || ReferenceEquals(m.m_Owner, this))
            {
                return m;
            }
            Material copy = m.Clone();
            copy.name = m.name + " (Instance)";
            copy.m_Owner = this;
            return copy;
        }

        private void SetSlot(int index, Material m)
        {
            Material[] next = new Material[System.Math.Max(m_Materials.Length, index + 1)];
            m_Materials.CopyTo(next, 0);
            next[index] = m;
            m_Materials = next;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override bool GetLocalBounds(out Bounds local)
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
            {
                local = filter.sharedMesh.bounds;
                return true;
            }
            local = new Bounds();
            return false;
        }
    }
}
