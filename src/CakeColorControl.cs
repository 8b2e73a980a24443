/*
 * Paints color onto one cake layer's mesh texture in response to injected signals. Two paint kits
 * share the renderer's material: one draws on "_MainTex" through a custom pixel blend, the other
 * stamps a per-color pattern on "_PropertyTex". AddColor records the stroke, swaps the pattern
 * when the color index changes and paints both kits at the texture coordinate. Paint kits are
 * built once in Start and released in OnDestroy.
 */
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using TabTale;
using TabTale.Zenmenia;

public class CakeColorControl : GameView
{
	private const int BREAD_SPEED = 10;
	private const float COLOR_SPEED = 0.04f;
	private const	float START_HUE = 0.6f;
	
	/// <summary>
	/// Signals carrying a different layer number end this layer's stroke instead of painting it.
	/// </summary>
	[SerializeField]private int m_layerNumber;
	
	public CCPaintOneKit m_PaintKit;
	public CCPaintOneKit m_EffectPaintKit;
	
	
	/// <summary>
	/// Starts at -1 so the first ResetMat with any other index loads a pattern.
	/// </summary>
	private int m_CurColorIndex = -1;
	
	[Inject]
	public CakeColorSingal m_ColorSignal{ get; set; }
	
	[Inject]
	public CakeColorEndSingal m_ColorEndSignal{ get; set; }
	
	private bool m_Inited;
	
	/// <summary>
	/// Kept so the renderer's material instance can be destroyed in OnDestroy.
	/// </summary>
	private Material m_Material;
	private Color m_MixColor;
	
	private Collider m_Collider;
	
	public int LayerNumber
	{
		get{ return m_layerNumber; }
	}
	
	public int ColorIndex
	{
		get{ return m_CurColorIndex; }
	}
	
	
	protected override void AddListeners()
	{
		base.AddListeners();
		
		m_ColorSignal.AddListener(AddColor);
		m_ColorEndSignal.AddListener(EndColor);
	}
	
	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		
		m_ColorSignal.RemoveListener(AddColor);
		m_ColorEndSignal.RemoveListener(EndColor);
	}
	
	protected override void Start()
	{
		base.Start();
		// Cached for IsTouch, which compares against null until Start has run.
		m_Collider = GetComponent<Collider>();
		InitPaintKit();	
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		CleanAsset();
		GameObject.Destroy(m_Material);
		m_Material = null;
	}
	
	public void InitPaintKit()
	{
		// A second call returns at once, so Start and external callers cannot build the kits
		// twice.
		if(m_Inited)
		{
			return;
		}
		
		m_Inited = true;
		
		MeshRenderer meshRender = GetComponent<MeshRenderer>();
		// Both kits use 256x256 canvases that start white with zero alpha.
		m_PaintKit = new CCPaintOneKit(meshRender.material,"_MainTex",
			256,256, new Color32(255,255,255,0));
		
		m_PaintKit.PaintPixelFunc = this.PaintPixel;
		
		
		m_EffectPaintKit = new CCPaintOneKit(meshRender.material,"_PropertyTex",
			256,256, new Color32(255,255,255,0));
		
		m_Material = meshRender.material;
	}
	
	public void UnloadPaintKit()
	{
		
	}
	
	public void CleanAsset()
	{
		// Each kit is nulled after cleaning, so a repeated call skips it.
		if(m_PaintKit != null)
		{
			m_PaintKit.CleanTexture();
			m_PaintKit = null;
		}
		
		if(m_EffectPaintKit != null)
		{
			m_EffectPaintKit.CleanTexture();
			m_EffectPaintKit = null;
		}
	}
	
	public void AddColor( int index , int _layerNumber , Vector2 textureCoord)
	{
		if(m_layerNumber != _layerNumber)
		{
			// A stroke on another layer ends this layer's current stroke.
			EndColor();
			return;
		}
		
		CakeData.Instance.m_FrostingRecord.AddFinshed(index, _layerNumber);
		
		// Runs before painting so the effect kit uses this index's pattern.
		ResetMat(index);
		
		m_PaintKit.Paint(textureCoord);
		m_EffectPaintKit.Paint(textureCoord);
		
	}
	
	public void EndColor()
	{
		m_PaintKit.PaintEnd();
	}
	
	/// <summary>
	/// Stamps a white-mask brush twice the screen width at the texture centre on each kit. The main
	/// kit is stamped before ResetMat and the effect kit after, so only the effect stamp uses the
	/// new pattern.
	/// </summary>
	public void SetColor( int index )
	{
		Texture2D whiteMask = Texture2D.whiteTexture;
		m_PaintKit.CurrentBrush = new TallenorMakeupBrush(whiteMask);
		m_PaintKit.CurrentBrush.Size = new Vector2(Screen.width*2,Screen.width*2);
		m_PaintKit.Paint(new Vector2(0.5f,0.5f));
		m_PaintKit.PaintEnd();
		
		ResetMat(index);
		
		m_EffectPaintKit.CurrentBrush = new TallenorMakeupBrush(whiteMask);
		m_EffectPaintKit.CurrentBrush.Size = new Vector2(Screen.width*2,Screen.width*2);
		m_EffectPaintKit.Paint(new Vector2(0.5f,0.5f));
		m_EffectPaintKit.PaintEnd();
	}
	
	public void ResetMat( int index )
	{
		if(m_CurColorIndex == index)
		{
			return;
		}
		m_CurColorIndex = index;
		SetEffectKit(index);
	}
	
	private void SetEffectKit(int index)
	{
		// For example, index 7 gives "cake_colormat_007".
		string effectMatName = string.Format("cake_colormat_{0:D3}",index);		
		Texture2D effectTex2D = Resources.Load(effectMatName, typeof(Texture2D)) as Texture2D;
		
		m_EffectPaintKit.CurrentPattern = new TallenorMakeupPattern(effectTex2D, TallenorMakeupPattern.FillMode.CanvasArea);
		
		Resources.UnloadAsset(effectTex2D);
	}
	
	private Color32 PaintPixel(Color32 pLayerColor, byte pMaskAlpha, byte pBrushAlpha, Color32 pBrushMixColor, Color32 pPatternColor)
	{
		// The layer pixel is kept unchanged when mask, brush or pattern alpha is zero.
		if(pMaskAlpha == 0) return pLayerColor;
		
		if (pBrushAlpha == 0)
			return pLayerColor;
		
		if (pPatternColor.a == 0)
			return pLayerColor;
		
		// Tints the pattern by m_MixColor, which is all zero until SetMixColor is called.
		pPatternColor = m_MixColor * pPatternColor;
		
		// Alpha builds up per stroke but is capped at the pattern's alpha, e.g. 50 + 80 = 130,
		// capped to 100.
		int newAlpha = pLayerColor.a + pBrushAlpha;
		if (newAlpha > pPatternColor.a) newAlpha= pPatternColor.a;
		// Overlay blend: pattern 100 and brush 200 give 2*100*200/255 = 156; pattern 200 and brush
		// 100 give 255 - 2*55*155/255 = 189.
		pLayerColor.r = (byte)(pPatternColor.r < 128 ?
			2 * pPatternColor.r * pBrushMixColor.r / 255 : 
				255 - 2 * (255 - pPatternColor.r) * (255 - pBrushMixColor.r) / 255);
		
		pLayerColor.g = (byte)(pPatternColor.g < 128 ?
			2 * pPatternColor.g * pBrushMixColor.g / 255 : 
				255 - 2 * (255 - pPatternColor.g) * (255 - pBrushMixColor.g) / 255);
		
		pLayerColor.b = (byte)(pPatternColor.b < 128 ?
			2 * pPatternColor.b * pBrushMixColor.b / 255 : 
				255 - 2 * (255 - pPatternColor.b) * (255 - pBrushMixColor.b) / 255);
		
		
		pLayerColor.a = (byte)newAlpha;

		return pLayerColor;
	}
	
	public void SetMixColor(Color color)
	{
		m_MixColor = color;
	}
	
	
	public bool IsTouch( Collider _collider )
	{
		return m_Collider == _collider;
	}
	
}
