// Stand-in for the Unity engine: Texture base class and texture enums (plain, no GPU).
namespace UnityEngine
{
    /// <summary>
    /// Unity also has Mirror and MirrorOnce.
    /// </summary>
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;
        private TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;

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
    }
}
