// Stand-in for the Unity engine: Texture base class and texture enums (plain, no GPU).
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        RGBAHalf = 17,
        RGBAFloat = 20,
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;
        private TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;
        private FilterMode m_FilterMode = FilterMode.Bilinear;

        protected Texture()
        {
        }

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }

        public TextureWrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public FilterMode filterMode
        {
            get { return m_FilterMode; }
            set { m_FilterMode = value; }
        }
    }
}
