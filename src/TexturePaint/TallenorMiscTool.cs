/*
 * Fills a new Color32 array of the given length with one colour, used to start canvases and
 * layers.
 */
using UnityEngine;

namespace TabTale.Zenmenia.TexturePaint
{
    public static class TallenorMiscTool
    {
        public static Color32[] CreateArray(int length, Color32 color)
        {
            Color32[] array = new Color32[length];
            for (int i = 0; i < length; i++)
            {
                array[i] = color;
            }
            return array;
        }
    }
}
