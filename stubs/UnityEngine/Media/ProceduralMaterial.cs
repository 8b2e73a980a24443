// Stand-in for the Unity engine: ProceduralMaterial (Substance; keeps its inputs, rebuilds nothing).
namespace UnityEngine
{
    public class ProceduralMaterial : Material
    {
        public ProceduralMaterial()
        {
        }

        private ProceduralMaterial(ProceduralMaterial source)
            : base(source)
        {
        }

        internal override Material Clone()
        {
            return new ProceduralMaterial(this);
        }

        public float GetProceduralFloat(string inputName)
        {
            float v;
            ProceduralFloats.TryGetValue(inputName, out v);
            return v;
        }

        public void SetProceduralFloat(string inputName, float value)
        {
            ProceduralFloats[inputName] = value;
        }

        /// <summary>
        /// Empty here, so no texture is regenerated; in Unity this call rebuilds the procedural
        /// textures at once.
        /// </summary>
        public void RebuildTexturesImmediately()
        {
        }
    }
}
