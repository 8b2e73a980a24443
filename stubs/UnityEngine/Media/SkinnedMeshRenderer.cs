// Stand-in for the Unity engine: SkinnedMeshRenderer (keeps mesh, bones and blend-shape weights; no skinning).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        private Mesh m_SharedMesh;
        private Transform[] m_Bones = new Transform[0];
        private Transform m_RootBone;
        private bool m_UpdateWhenOffscreen;
        // Replaced, never written in place: a clone made by Instantiate may share the array.
        private float[] m_BlendShapeWeights = new float[0];

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set { m_SharedMesh = value; }
        }

        public Transform[] bones
        {
            get { return (Transform[])m_Bones.Clone(); }
            set { m_Bones = value != null ? (Transform[])value.Clone() : new Transform[0]; }
        }

        public Transform rootBone
        {
            get { return m_RootBone; }
            set { m_RootBone = value; }
        }

        public bool updateWhenOffscreen
        {
            get { return m_UpdateWhenOffscreen; }
            set { m_UpdateWhenOffscreen = value; }
        }

        public float GetBlendShapeWeight(int index)
        {
            return index >= 0 && index < m_BlendShapeWeights.Length ? m_BlendShapeWeights[index] : 0f;
        }

        public void SetBlendShapeWeight(int index, float value)
        {
            if (index < 0)
            {
                Debug.LogError("SetBlendShapeWeight: index " + index + " out of range");
                return;
            }
            float[] next = new float[System.Math.Max(m_BlendShapeWeights.Length, index + 1)];
            m_BlendShapeWeights.CopyTo(next, 0);
            next[index] = value;
            m_BlendShapeWeights = next;
        }

        /// <summary>
        /// Always gives the mesh's unskinned bounds, whatever updateWhenOffscreen holds; in Unity
        /// that flag makes the bounds follow the animated pose.
        /// </summary>
        internal override bool GetLocalBounds(out Bounds local)
        {
            if (m_SharedMesh != null)
            {
                local = m_SharedMesh.bounds;
                return true;
            }
            local = new Bounds();
            return false;
        }
    }
}
