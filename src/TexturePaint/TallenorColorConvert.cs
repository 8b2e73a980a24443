/*
 * Converts HSL to RGB using the usual p and q values, with each channel reading the hue a third of
 * a turn apart.
 */
using UnityEngine;

namespace TabTale.Zenmenia.TexturePaint
{
    public static class TallenorColorConvert
    {
        // h, s and l in 0..1 (h wraps); the result is opaque.
        public static Color Hsl2Rgb(float h, float s, float l)
        {
            h = h - Mathf.Floor(h);
            s = Mathf.Clamp01(s);
            l = Mathf.Clamp01(l);
            if (s == 0f)
            {
                return new Color(l, l, l, 1f);
            }
            // Example: h 0, s 1 and l 0.5 give q 1 and p 0, so the result is about (1, 0, 0), red.
            float q = l < 0.5f ? l * (1f + s) : l + s - l * s;
            float p = 2f * l - q;
            return new Color(Hue(p, q, h + 1f / 3f), Hue(p, q, h), Hue(p, q, h - 1f / 3f), 1f);
        }

        private static float Hue(float p, float q, float t)
        {
            // Shifted hues outside 0..1 are wrapped once, which covers the plus or minus 1/3
            // offsets.
            if (t < 0f) t += 1f;
            if (t > 1f) t -= 1f;
            if (t < 1f / 6f) return p + (q - p) * 6f * t;
            if (t < 0.5f) return q;
            if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
            return p;
        }
    }
}
