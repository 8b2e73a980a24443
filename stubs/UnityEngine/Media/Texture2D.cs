// Stand-in for the Unity engine: Texture2D with real pixels; PNG through the BigGustave package.
using System;
using BigGustave;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static Texture2D s_WhiteTexture;

        private TextureFormat m_Format;
        private Color32[] m_Pixels;

        // Blank placeholder (what Resources.Load gives for missing art): 4x4 white.
        public Texture2D()
            : this(4, 4, TextureFormat.RGBA32, false)
        {
            Fill(new Color32(255, 255, 255, 255));
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored and no mip levels are kept, unlike Unity, which builds them when it
        /// is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture2D size must be positive: " + width + "x" + height);
            }
            m_Width = width;
            m_Height = height;
            m_Format = textureFormat;
            m_Pixels = new Color32[width * height];
            Fill(new Color32(0, 0, 0, 0));
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_WhiteTexture == null)
                {
                    s_WhiteTexture = new Texture2D();
                    s_WhiteTexture.name = "UnityWhite";
                }
                return s_WhiteTexture;
            }
        }

        private Color32 Store(Color32 c)
        {
            if (m_Format == TextureFormat.RGB24)
            {
                c.a = 255;
            }
            return c;
        }

        private void Fill(Color32 c)
        {
            c = Store(c);
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = c;
            }
        }

        private static int Wrap(int v, int size, TextureWrapMode mode)
        {
            switch (mode)
            {
                case TextureWrapMode.Clamp:
                    return v < 0 ? 0 : (v >= size ? size - 1 : v);
                default:
                    return ((v % size) + size) % size;
            }
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight, string method)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
            {
                throw new ArgumentException("Texture2D." + method + ": block " + x + "," + y + " " + blockWidth + "x" + blockHeight
                    + " is outside the " + m_Width + "x" + m_Height + " texture");
            }
        }

        private static void CheckLength(int have, int need, string method)
        {
            if (have < need)
            {
                throw new ArgumentException("Texture2D." + method + ": array has " + have + " pixels, " + need + " needed");
            }
        }

        public Color GetPixel(int x, int y)
        {
            return m_Pixels[Wrap(y, m_Height, wrapMode) * m_Width + Wrap(x, m_Width, wrapMode)];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * m_Width - 0.5f;
            float fy = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(fx);
            int y0 = (int)Math.Floor(fy);
            float tx = fx - x0;
            float ty = fy - y0;
            Color c00 = GetPixel(x0, y0);
            Color c10 = GetPixel(x0 + 1, y0);
            Color c01 = GetPixel(x0, y0 + 1);
            Color c11 = GetPixel(x0 + 1, y0 + 1);
            return Mix(Mix(c00, c10, tx), Mix(c01, c11, tx), ty);
        }

        private static Color Mix(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_Pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            SetPixels32(0, 0, m_Width, m_Height, colors);
        }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight, "SetPixels32");
            CheckLength(colors.Length, blockWidth * blockHeight, "SetPixels32");
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    m_Pixels[(y + j) * m_Width + x + i] = Store(colors[j * blockWidth + i]);
                }
            }
        }

        // Pixels live on the CPU only, so there is nothing to upload.
        public void Apply()
        {
        }

        // Reads the active render target: the screen (or RenderTexture.active) is never drawn, so
        // every pixel read is opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture target = RenderTexture.active;
            int sourceWidth = target != null ? target.width : Screen.width;
            int sourceHeight = target != null ? target.height : Screen.height;
            int x0 = (int)source.x;
            int y0 = (int)source.y;
            int w = (int)source.width;
            int h = (int)source.height;
            if (x0 < 0 || y0 < 0 || x0 + w > sourceWidth || y0 + h > sourceHeight)
            {
                Debug.LogError("Trying to read pixel out of bounds");
            }
            Color32 black = new Color32(0, 0, 0, 255);
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    int sx = x0 + i;
                    int sy = y0 + j;
                    int dx = destX + i;
                    int dy = destY + j;
                    if (sx < 0 || sy < 0 || sx >= sourceWidth || sy >= sourceHeight || dx < 0 || dy < 0 || dx >= m_Width || dy >= m_Height)
                    {
                        continue;
                    }
                    m_Pixels[dy * m_Width + dx] = black;
                }
            }
        }

        // PNG rows run top to bottom; texture rows run bottom to top.
        public byte[] EncodeToPNG()
        {
            bool alpha = m_Format != TextureFormat.RGB24;
            PngBuilder builder = PngBuilder.Create(m_Width, m_Height, alpha);
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    builder.SetPixel(new Pixel(c.r, c.g, c.b, alpha ? c.a : (byte)255, false), x, m_Height - 1 - y);
                }
            }
            return builder.Save();
        }

        // Replaces size and pixels with the PNG's; the texture becomes ARGB32, as in Unity.
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            Png png;
            try
            {
                // Only PNG is decoded here, so JPG data fails and gives false, where Unity's
                // LoadImage also reads JPG; markNonReadable is ignored too, while in Unity true
                // drops the CPU copy of the pixels.
                png = Png.Open(data, (IChunkVisitor)null);
            }
            catch (Exception)
            {
                return false;
            }
            int w = png.Width;
            int h = png.Height;
            Color32[] pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    Pixel p = png.GetPixel(x, h - 1 - y);
                    pixels[y * w + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            }
            m_Width = w;
            m_Height = h;
            m_Format = TextureFormat.ARGB32;
            m_Pixels = pixels;
            return true;
        }
    }
}
