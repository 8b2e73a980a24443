using UnityEngine;

namespace TabTale.Zenmenia.TexturePaint
{
    /// <summary>
    /// Alpha mask stretched over the whole canvas; the pixels are copied, so the texture may be
    /// unloaded afterwards.
    /// </summary>
    public class TallenorMakeupMask
    {
        private byte[] m_Alphas;
        private int m_Width;
        private int m_Height;

        public TallenorMakeupMask(Texture2D texture)
        {
            Color32[] pixels = texture.GetPixels32();
            m_Width = texture.width;
            m_Height = texture.height;
            m_Alphas = new byte[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
            {
                m_Alphas[i] = pixels[i].a;
            }
        }

        public byte GetAlpha(int x, int y, int canvasWidth, int canvasHeight)
        {
            return m_Alphas[(y * m_Height / canvasHeight) * m_Width + x * m_Width / canvasWidth];
        }
    }
}
