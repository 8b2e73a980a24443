// Stand-in for the Unity engine: RenderTexture (nothing is drawn; reading it gives opaque black).
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        Default = 7
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        /// <summary>
        /// Empty here, and GetTemporary always makes a new texture; in Unity temporary textures
        /// return to a pool for reuse.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }
}
