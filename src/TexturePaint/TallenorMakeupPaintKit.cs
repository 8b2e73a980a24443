/*
 * Keeps one transparent pixel array per layer and points the inherited m_Pixels at the chosen
 * layer, so Stamp paints straight into it. Upload then blends every layer, bottom first, over the
 * clear colour into the texture.
 */
using UnityEngine;
using TabTale.Zenmenia.TexturePaint;

namespace TabTale.Zenmenia
{
    /// <summary>
    /// A paint kit with several canvas layers (layer 0 at the bottom) composed over the clear
    /// colour into one texture. Erase mode takes paint off the current layer.
    /// </summary>
    public class TallenorMakeupPaintKit : CCPaintOneKit
    {
        private Color32[][] m_Layers;

        public bool IsEraseMode { get; set; }

        public TallenorMakeupPaintKit(Material mat, string texProp, int width, int height, Color32 clear, int layerCount)
            : base(mat, texProp, width, height, clear)
        {
            m_Layers = new Color32[layerCount][];
            for (int i = 0; i < layerCount; i++)
            {
                m_Layers[i] = TallenorMiscTool.CreateArray(width * height, new Color32(0, 0, 0, 0));
            }
            // Starts on layer 0; the clear-filled array from the base constructor is no longer
            // painted.
            m_Pixels = m_Layers[0];
        }

        public void SetCurrentCanvasLayer(int layer)
        {
            // Does not upload; only later strokes and clears show the change.
            m_Pixels = m_Layers[layer];
        }

        public void ClearCanvasLayer(int layer)
        {
            System.Array.Clear(m_Layers[layer], 0, m_Layers[layer].Length);
            Upload();
        }

        protected override Color32 BlendPixel(Color32 layer, byte mask, byte brush, Color32 pattern)
        {
            if (!IsEraseMode)
            {
                return base.BlendPixel(layer, mask, brush, pattern);
            }
            // Example: alpha 200, brush 128 and mask 255 leave 72; the colour is kept.
            layer.a = (byte)Mathf.Max(0, layer.a - brush * mask / 255);
            return layer;
        }

        protected override void Upload()
        {
            Color32[] result = new Color32[m_Width * m_Height];
            for (int i = 0; i < result.Length; i++)
            {
                Color c = m_ClearColor;
                foreach (Color32[] layer in m_Layers)
                {
                    Color top = layer[i];
                    // Each layer's colour is mixed in by its alpha and the alphas combine as over,
                    // so a pixel with alpha 0 changes nothing.
                    c = new Color(Mathf.Lerp(c.r, top.r, top.a), Mathf.Lerp(c.g, top.g, top.a), Mathf.Lerp(c.b, top.b, top.a), c.a + top.a * (1f - c.a));
                }
                result[i] = c;
            }
            m_Texture.SetPixels32(result);
            m_Texture.Apply();
        }
    }
}
