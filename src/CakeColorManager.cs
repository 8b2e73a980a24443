/*
 * Applies frosting paint settings to every CakeColorControl under this object. Init builds one
 * mask from the parent CakeControl's mask texture and gives each control its layer pattern.
 * SetBrush then shares one brush with both paint kits of every control, and SetColorIndex pushes
 * one tint to all of them. SetBrush and SetColorIndex walk m_ColorControlList, so Init must run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using TabTale.Zenmenia.TexturePaint;

public class CakeColorManager : GameView
{
	//笔刷
	private TallenorMakeupBrush m_Brush;
	/// <summary>
	/// Brush last loaded by SetBrush. The value -1 means none yet, so the first call with any index
	/// loads a brush.
	/// </summary>
	private int m_BrushIndex = -1;

	//遮罩
	private TallenorMakeupMask m_MainMask;

	//图案
	private TallenorMakeupPattern m_MainPatten;

	private List<CakeColorControl> m_ColorControlList;

	private bool m_Inited;

	protected override void Start ()
	{
		base.Start ();
	}

	public void Init(int ShapeIndex)
	{
		m_Inited = true;
		// Init needs a CakeControl above this object whose layer patterns are already loaded,
		// because GetPattenByLayer reads them.
		CakeControl cakeControl = GetComponentInParent<CakeControl>();
		m_ColorControlList = new List<CakeColorControl>(GetComponentsInChildren<CakeColorControl>());
		m_MainMask = new TallenorMakeupMask(cakeControl.MaskTexture);

		foreach (CakeColorControl colorControl in m_ColorControlList)
		{
			colorControl.InitPaintKit();
			colorControl.m_PaintKit.CurrentPaintMask = m_MainMask;
			int curIndex = CakeData.GetShapeIndex(colorControl.LayerNumber, cakeControl.ShapeIndex);
			colorControl.m_PaintKit.CurrentPattern = cakeControl.GetPattenByLayer(curIndex);
			colorControl.m_EffectPaintKit.CurrentPaintMask = m_MainMask;
		}
	}

	public void UnLoad()
	{
		m_MainMask = null;
		foreach (CakeColorControl colorControl in m_ColorControlList)
		{
			colorControl.UnloadPaintKit();
		}
		Resources.UnloadUnusedAssets();
	}

	protected override void OnDestroy()
	{
		CleanAsset();
		base.OnDestroy();
	}

	private string GetBurshName(int index)
	{
		switch(index)
		{
		case 1:
			return "brush/brush_cream_001";
		case 2:
			return "brush/brush_cream_002";
		case 3:
			return "brush/brush_cream_003";
		case 4:
			return "brush/brush_cream_004";
		default:
			return string.Empty;
		}
	}

	//笔刷处理
	public void SetBrush(int index)
	{
		// Asking for the current index again keeps the existing brush and skips reloading the
		// texture.
		if(index == m_BrushIndex) return;
		m_BrushIndex = index;
		Texture2D BrushTexture = Resources.Load<Texture2D>(GetBurshName(index));
		m_Brush = new TallenorMakeupBrush (BrushTexture);
		m_Brush.Size = new Vector2 (128.0f, 128.0f);
		m_Brush.PointMaxSpacing = new Vector2 (65.0f, 65.0f);
		foreach (CakeColorControl colorControl in m_ColorControlList)
		{
			colorControl.m_PaintKit.CurrentBrush = m_Brush;
			colorControl.m_EffectPaintKit.CurrentBrush = m_Brush;
		}
		//删除Texture2D
		Resources.UnloadAsset (BrushTexture);
	}

	public void SetColorIndex(int index)
	{
		Color index_color = CakeData.GetFrostingColor(index);
		// The frosting color holds hue, saturation and lightness in r, g and b. After conversion,
		// its a scales the RGB as a brightness factor while the converted alpha is restored. For
		// example, a = 0.5 turns RGB (1, 0.8, 0.6) into (0.5, 0.4, 0.3).
		Color targerColor = TallenorColorConvert.Hsl2Rgb(index_color.r, index_color.g, index_color.b);
		float alpha = targerColor.a;
		targerColor = targerColor * index_color.a;
		targerColor.a = alpha;
		foreach (CakeColorControl colorControl in m_ColorControlList)
		{
			colorControl.SetMixColor(targerColor);
		}
	}
	#region Clean
	public void CleanAsset()
	{
		m_Brush = null;
	}
	#endregion
}
