using UnityEngine;

/// <summary>
/// Colour source of a stroke, copied from a texture. CanvasArea stretches it over the canvas,
/// BrushArea over each brush stamp.
/// </summary>
public class TallenorMakeupPattern
{
    public enum FillMode
    {
        CanvasArea,
        BrushArea
    }

    public Color32[] PatternPixels;
    public int Width;
    public int Height;
    public FillMode Mode;

    public TallenorMakeupPattern(Texture2D texture, FillMode mode)
    {
        PatternPixels = texture.GetPixels32();
        Width = texture.width;
        Height = texture.height;
        Mode = mode;
    }

    public Color32 GetPixel(float u, float v)
    {
        int x = Mathf.Clamp((int)(u * Width), 0, Width - 1);
        int y = Mathf.Clamp((int)(v * Height), 0, Height - 1);
        return PatternPixels[y * Width + x];
    }
}
