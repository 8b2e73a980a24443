/*
 * Paints a 256x256 texture, bound to a material property, by stamping a brush mask. Each stamp
 * writes the current pattern, the pattern tinted by a mix color, or the original fill color in
 * erase mode. PaintProcess takes texture coordinates from 0 to 1, fills in stamps since the
 * previous call and uploads the pixel buffer, while PaintEnd starts a new stroke. A brush and
 * pattern must be set before painting. Pattern pixels are read with the canvas layout, so they
 * need at least 256x256 entries.
 */
using System;
using UnityEngine;
using TabTale.Zenmenia.TexturePaint;
public class CakePaintKit{
	private const int TEXTURE_SIZE = 256;
	private Texture2D m_TargetTexture;
	private Color32[] m_PixelColor;
	
	private int m_TextureWidth;
	private int m_TextureHeight;
	

	private TallenorMakeupBrush CurrentBrush;

	private bool m_IsPainting = false;
	private Vector2 m_PaintLastPos;
	private bool m_MixEnable;
	private Color m_MixColor;
	
	private TallenorMakeupPattern m_Patten;

	private Color32 m_OriginColor;
	
	private bool m_EraseMode;
	public CakePaintKit (Material mat, string name, Color32 color)
	{

		// All painting edits this buffer, and PaintPost pushes it to the texture.
		m_PixelColor = TallenorMiscTool.CreateArray(TEXTURE_SIZE * TEXTURE_SIZE, color);
		m_TargetTexture = new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE, TextureFormat.ARGB32, false);
		m_TargetTexture.SetPixels32(m_PixelColor);
		m_TargetTexture.Apply();
		mat.SetTexture(name, m_TargetTexture);
		m_TextureWidth = TEXTURE_SIZE;
		m_TextureHeight = TEXTURE_SIZE;
		m_OriginColor = color;
	}

	public bool EraseMode
	{
		set { m_EraseMode = value;}
	}
	

	public void SetPattern (TallenorMakeupPattern patten)
	{
		this.m_Patten = patten;
	}
	
	public void SetBrush (TallenorMakeupBrush brush)
	{
		this.CurrentBrush = brush;
	}
	public void PaintPost ()
	{
		m_TargetTexture.SetPixels32(m_PixelColor);
		m_TargetTexture.Apply();
	}
	
	private void PaintTap (Vector2 pPaintPos)
	{
		int x = (int) pPaintPos.x;
		int y = (int) pPaintPos.y;
		int width = (int) CurrentBrush.Size.x;
		int height = (int) CurrentBrush.Size.y;
		// The ratios map one canvas pixel to mask pixels, and brushTop starts half a step in so
		// each pixel samples its centre. For example, a 256-wide mask on a 128-pixel brush gives
		// widthRatio 2 and brushTopX 1.
		float widthRatio = CurrentBrush.MaskWidth / (float)width;
		float heightRatio = CurrentBrush.MaskHeight / (float)height;
		float brushTopX = widthRatio * 0.5f;
		float brushTopY = heightRatio * 0.5f;
		
		//Check 0
		if (x < 0)
		{
			// Clips the left edge and skips the matching mask columns: x = -10 with ratio 2 gives
			// width 118 and brushTopX 21.
			width += x;
			brushTopX += -x * widthRatio;
			x = 0;
		}		
		if (x + width >= m_TextureWidth)
		{
			width = m_TextureWidth - x;
		}
		if (y < 0)
		{
			height += y;
			brushTopY += -y * heightRatio;
			y = 0;
		}
		if (y + height >= m_TextureHeight)
		{
			height = m_TextureHeight - y;
		}
		
		int pixelIndex = y * m_TextureWidth + x;
		// Columns step by widthRatio from brushTopX, while each row is re-based from brushTopY.
		float maskTextureIndex = ((int)brushTopY) * CurrentBrush.MaskWidth + brushTopX;
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				int maskAlpha = CurrentBrush.MaskAlphas[(int)maskTextureIndex];
				if (maskAlpha != 0)
				{
					if(m_EraseMode)
					{
						m_PixelColor[pixelIndex] = m_OriginColor;
					}
					else if(m_MixEnable)
					{
						m_PixelColor[pixelIndex] = m_Patten.PatternPixels[pixelIndex]*m_MixColor;

					}
					else
					{
						m_PixelColor[pixelIndex] = m_Patten.PatternPixels[pixelIndex];
					}
				}	
				pixelIndex++;
				maskTextureIndex += widthRatio;
			}
			// Jumps to the same starting column on the next canvas row.
			pixelIndex += m_TextureWidth - width;
			maskTextureIndex = ((int)(brushTopY + (i + 1) * heightRatio)) * CurrentBrush.MaskWidth + brushTopX;
		}
	}

public void PaintProcess (Vector2 pTextureCoord)
	{

		Vector2 pixelCoord = pTextureCoord;
		pixelCoord.x *= m_TextureWidth;
		pixelCoord.y *= m_TextureHeight;

		if (!m_IsPainting)
		{
			m_IsPainting = true;
			m_PaintLastPos = pixelCoord;
		}

		Vector2 paintPos = new Vector2(m_PaintLastPos.x - CurrentBrush.Size.x * 0.5f, m_PaintLastPos.y - CurrentBrush.Size.y * 0.5f);

		float pointsDestance = Vector2.Distance(m_PaintLastPos, pixelCoord);

		// Stamps are filled in only for jumps under a quarter of the canvas (64 pixels); a longer
		// jump just stamps at the new point.
		if (pointsDestance < m_TextureWidth * 0.25f && pointsDestance < m_TextureHeight * 0.25f)
		{
			// The number of taps between the points is the distance divided by the spacing,
			// rounded up. For example, a distance of 130 with spacing 65 gives stepCount = 2, so one extra
			// tap is painted halfway.
			int stepCount = Mathf.CeilToInt (pointsDestance / CurrentBrush.PointMaxSpacing.x);


			if (stepCount != 0)
			{
				Vector2 iStep = (pixelCoord - m_PaintLastPos ) / stepCount;

				// Stamps move from the previous point toward the new one; the stamp at the new
				// point itself is made below.
				for (int j = 1; j < stepCount; j++)
				{
					paintPos.x += iStep.x;
					paintPos.y += iStep.y;
					PaintTap (paintPos);
				}
			}
		}

		Vector2 newPaintPos = new Vector2(pixelCoord.x - CurrentBrush.Size.x * 0.5f, pixelCoord.y - CurrentBrush.Size.y * 0.5f);
		PaintTap (newPaintPos);
		

		m_PaintLastPos = pixelCoord;

		PaintPost ();
	}

	/// <summary>
	/// The next PaintProcess starts a fresh stroke, without joining it to the last point.
	/// </summary>
	public void PaintEnd ()
	{
		m_IsPainting = false;
	}

	/// <summary>
	/// No member here clears m_MixEnable, so every later non-erase stamp is tinted.
	/// </summary>
	public void SetMixColor(Color color)
	{
		m_MixColor = color;
		m_MixEnable = true;
	}
	public void ClearAsset ()
	{
		UnityEngine.Object.Destroy(m_TargetTexture);
		m_TargetTexture = null;
	}
}
