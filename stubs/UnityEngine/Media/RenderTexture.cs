// Stand-in for the Unity engine: RenderTexture (nothing is drawn; reading it gives opaque black).
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        private int m_Depth;
        private RenderTextureFormat m_Format;

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            m_Depth = depth;
            m_Format = format;
        }

        public int depth
        {
            get { return m_Depth; }
        }

        public RenderTextureFormat format
        {
            get { return m_Format; }
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }
}
