/*
 * Keeps a CPU copy of a canvas as a Color32 array of width times height pixels, plus a texture of
 * the same size set on the material. Paint turns a UV point into pixel coordinates, stamps the
 * current brush there and at evenly spaced points back to the stroke's previous point, then
 * uploads the whole array; PaintEnd ends the stroke so the next Paint starts fresh. For each pixel
 * the stamp covers, Stamp reads the brush, the optional canvas mask and the optional pattern and
 * passes them to PaintPixelFunc when it is set, otherwise to the virtual BlendPixel.
 */
using System;
using UnityEngine;
using TabTale.Zenmenia.TexturePaint;

namespace TabTale.Zenmenia
{
    /// <summary>
    /// Paints one texture of a material on the CPU: each Paint stamps the current brush at the UV
    /// point (filling gaps from the last point at PointMaxSpacing) and uploads the pixels.
    /// </summary>
    public class CCPaintOneKit
    {
        // (layer, mask alpha, brush alpha, brush colour, pattern colour) -> new layer colour
        public Func<Color32, byte, byte, Color32, Color32, Color32> PaintPixelFunc;

        /// <summary>
        /// Paint and Stamp read the brush directly, so it must be set before the first Paint; the
        /// mask and pattern may stay null.
        /// </summary>
        public TallenorMakeupBrush CurrentBrush { get; set; }
        public TallenorMakeupPattern CurrentPattern { get; set; }
        public TallenorMakeupMask CurrentPaintMask { get; set; }

        protected Texture2D m_Texture;
        /// <summary>
        /// The array Stamp writes into; a subclass may point it at another array.
        /// </summary>
        protected Color32[] m_Pixels;
        protected Color32 m_ClearColor;
        protected int m_Width;
        protected int m_Height;
        private bool m_IsPainting;
        private Vector2 m_LastPos;

        public CCPaintOneKit(Material mat, string texProp, int width, int height, Color32 clear)
        {
            m_Width = width;
            m_Height = height;
            m_ClearColor = clear;
            m_Pixels = TallenorMiscTool.CreateArray(width * height, clear);
            // ARGB32 without mipmaps, filled with the clear colour and uploaded once, so the
            // material shows it before any painting.
            m_Texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            m_Texture.SetPixels32(m_Pixels);
            m_Texture.Apply();
            mat.SetTexture(texProp, m_Texture);
        }

        public void Paint(Vector2 uv)
        {
            Vector2 pos = new Vector2(uv.x * m_Width, uv.y * m_Height);
            // On the first call of a stroke the last point is this point, so the distance is 0 and
            // only one stamp is made.
            if (!m_IsPainting)
            {
                m_IsPainting = true;
                m_LastPos = pos;
            }
            float distance = Vector2.Distance(m_LastPos, pos);
            float spacing = Mathf.Max(1f, CurrentBrush.PointMaxSpacing.x);
            // Gaps are filled only for moves shorter than a quarter of both canvas sides; a longer
            // jump gets a single stamp at the new point. Example: brush size 32 gives spacing 8,
            // and a 20-pixel move gives count 3, so stamps land at 1/3 and 2/3 of the way,
            // followed by the stamp at pos.
            if (distance < m_Width * 0.25f && distance < m_Height * 0.25f)
            {
                int count = Mathf.CeilToInt(distance / spacing);
                for (int i = 1; i < count; i++)
                {
                    Stamp(m_LastPos + (pos - m_LastPos) * ((float)i / count));
                }
            }
            Stamp(pos);
            m_LastPos = pos;
            // Uploads the full canvas on every Paint.
            Upload();
        }

        public void PaintEnd()
        {
            m_IsPainting = false;
        }

        public void CleanTexture()
        {
            UnityEngine.Object.Destroy(m_Texture);
            m_Texture = null;
        }

        protected virtual void Upload()
        {
            m_Texture.SetPixels32(m_Pixels);
            m_Texture.Apply();
        }

        private void Stamp(Vector2 center)
        {
            TallenorMakeupBrush brush = CurrentBrush;
            // The stamp rectangle is centred on the point and clipped to the canvas; brush pixels
            // are picked by nearest neighbour from each pixel's relative position in the
            // rectangle.
            float left = center.x - brush.Size.x * 0.5f;
            float bottom = center.y - brush.Size.y * 0.5f;
            int x0 = Mathf.Max(0, (int)left);
            int y0 = Mathf.Max(0, (int)bottom);
            int x1 = Mathf.Min(m_Width, (int)(left + brush.Size.x));
            int y1 = Mathf.Min(m_Height, (int)(bottom + brush.Size.y));
            for (int y = y0; y < y1; y++)
            {
                float v = (y + 0.5f - bottom) / brush.Size.y;
                int by = Mathf.Clamp((int)(v * brush.MaskHeight), 0, brush.MaskHeight - 1);
                for (int x = x0; x < x1; x++)
                {
                    float u = (x + 0.5f - left) / brush.Size.x;
                    int b = by * brush.MaskWidth + Mathf.Clamp((int)(u * brush.MaskWidth), 0, brush.MaskWidth - 1);
                    byte mask = CurrentPaintMask == null ? (byte)255 : CurrentPaintMask.GetAlpha(x, y, m_Width, m_Height);
                    Color32 pattern = new Color32(255, 255, 255, 255);
                    if (CurrentPattern != null)
                    {
                        // CanvasArea samples the pattern by position on the canvas, BrushArea by
                        // position inside the stamp.
                        pattern = CurrentPattern.Mode == TallenorMakeupPattern.FillMode.CanvasArea
                            ? CurrentPattern.GetPixel((x + 0.5f) / m_Width, (y + 0.5f) / m_Height)
                            : CurrentPattern.GetPixel(u, v);
                    }
                    int i = y * m_Width + x;
                    // When PaintPixelFunc is set it takes the place of BlendPixel, including any
                    // override of it, and it also gets the brush's own colour.
                    m_Pixels[i] = PaintPixelFunc != null
                        ? PaintPixelFunc(m_Pixels[i], mask, brush.MaskAlphas[b], brush.MaskColors[b], pattern)
                        : BlendPixel(m_Pixels[i], mask, brush.MaskAlphas[b], pattern);
                }
            }
        }

        // Default blend: the pattern colour builds up by the brush strength, capped at the
        // pattern's alpha.
        protected virtual Color32 BlendPixel(Color32 layer, byte mask, byte brush, Color32 pattern)
        {
            // Example: layer alpha 100, brush 128, mask 255 and pattern alpha 200 give min(228,
            // 200) = 200 with the pattern's RGB; the layer's old colour is dropped.
            if (mask == 0 || brush == 0 || pattern.a == 0)
            {
                return layer;
            }
            int alpha = Mathf.Min(layer.a + brush * mask / 255, pattern.a);
            return new Color32(pattern.r, pattern.g, pattern.b, (byte)alpha);
        }
    }
}
