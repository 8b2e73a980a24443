using UnityEngine;

/// <summary>
/// A stamp copied from a texture: its alpha is the brush strength, its colour the brush's own
/// shading. Size is the stamp size in canvas pixels.
/// </summary>
public class TallenorMakeupBrush
{
    public int MaskWidth;
    public int MaskHeight;
    public byte[] MaskAlphas;
    public Color32[] MaskColors;

    public Vector2 Size { get; set; }
    public Vector2 PointMaxSpacing { get; set; }

    public TallenorMakeupBrush(Texture2D texture)
    {
        MaskColors = texture.GetPixels32();
        MaskWidth = texture.width;
        MaskHeight = texture.height;
        MaskAlphas = new byte[MaskColors.Length];
        for (int i = 0; i < MaskColors.Length; i++)
        {
            MaskAlphas[i] = MaskColors[i].a;
        }
        Size = new Vector2(MaskWidth, MaskHeight);
        PointMaxSpacing = Size * 0.25f;
    }

    public void SetSize(int size)
    {
        Size = new Vector2(size, size);
        PointMaxSpacing = Size * 0.25f;
    }
}
