/*
 * Paints a chosen pattern and its normal map onto the cake's pattern layers while a tool model
 * follows the pointer. Start collects the CakePattenItem children; Init builds one brush and gives
 * it to each item's main and normal paint kits, so it relies on that list and on the items having
 * made their kits. SetPattenIndex splits a combined index into an item part, which picks the
 * pattern textures, and a color part, which tints the items. Paint hit-tests at the offset
 * pointer, paints the first matching item's layer and drives the tool's press animation.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia.TexturePaint;

public class CakePattenControl : GameView
{
    private const float BRUSH_SIZE = 1024;


    private Texture2D m_OriginTexture;
    private Color32[] m_TargetPixels;
    private bool[] m_BrushRecord;

    private int m_TextureWidth;
    private int m_TextureHeight;

    private bool m_IsPainting = false;
    private Vector2 m_PaintLastPos;

    private TallenorMakeupBrush CurrentBrush;

    [SerializeField]
    private Texture2D m_Texture;

    [Inject]
    public GameMainController m_MainControl { get; set; }


    public static string m_StrTexture_Opacity = "_opacity";
    public static string m_StrTexture_Base = "_MainTex";
    public static string m_StrTexture_Normal = "_BumpMap";
    public static string m_StrTexture_Mask = "_MaskTex";

    private Animator m_PattenAnimator;
    /// <summary>
    /// Loads the tool model on first use and scales it to 0.3. It records the offset from the point
    /// tag to the root, so FollowPointer can place the tag, not the root, at the pointer.
    /// </summary>
    public Animator PattenAnimator
    {
        get
        {
            if (m_PattenAnimator == null)
            {
                m_PattenAnimator = CCLoad.LoadGameObject("caketool_patten").GetComponent<Animator>();
                m_PattenAnimator.transform.localScale = Vector3.one*0.3f;
                m_PattenPoint = m_PattenAnimator.GetComponentInChildren<CakePattenPointTag>();
                m_PattenOffset = m_PattenAnimator.transform.position - m_PattenPoint.transform.position;
                m_PattenAnimator.speed = 3;
            }
            return m_PattenAnimator;
        }
    }

    [HideInInspector]
    public CakePattenPointTag m_PattenPoint;

    private Vector3 m_PattenOffset;
    private Vector3 screen_offset = new Vector3(-80, -50, 0);

    private List<CakePattenItem> m_PattenItemList;

    protected override void Start()
    {
        base.Start();
        // The item list is filled only here, and Init, Paint and the setters iterate it, so they
        // must run after Start.
        m_PattenItemList = new List<CakePattenItem>(GetComponentsInChildren<CakePattenItem>());
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_MainPatten = null;
        m_NormalPatten = null;
        CurrentBrush = null;
        m_PattenItemList.Clear();
    }


    private TallenorMakeupPattern m_MainPatten;
    private TallenorMakeupPattern m_NormalPatten;

    private bool m_Inited = false;

    /// <summary>
    /// Runs once, since the flag is set before anything else. The same brush instance is shared by
    /// both kits of every item: a white texture 1024 wide and 64 high, with matching maximum
    /// spacing.
    /// </summary>
    public void Init()
    {
        if (m_Inited) return;
        m_Inited = true;

        CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture);
        CurrentBrush.Size = new Vector2(BRUSH_SIZE, 64);
        CurrentBrush.PointMaxSpacing = new Vector2(BRUSH_SIZE, 64);

        if (m_PattenItemList.Count == 0) return;

        foreach (CakePattenItem item in m_PattenItemList)
        {
            item.MainPaintKit.SetBrush(CurrentBrush);
            item.NormalPaintKit.SetBrush(CurrentBrush);
        }
    }

    public void PaintEnd()
    {
        foreach (CakePattenItem item in m_PattenItemList)
        {
            item.MainPaintKit.PaintEnd();
            item.NormalPaintKit.PaintEnd();
        }
    }


    public bool IsTouch(Collider collider)
    {
        foreach (CakePattenItem item in m_PattenItemList)
        {
            if (item.IsTouch(collider))
                return true;
        }
        return false;
    }

    private int m_CurPattenIndex = -1;
    private int m_ItemIndex = -1;

    private bool IsPress = false;

    /// <summary>
    /// Hits are checked in the order GetHitList returns them, and the first one on any item wins;
    /// each hit adds to the pattern score. The press flag calls SetBool only on changes: true on
    /// the first hit of a run, false on the first miss.
    /// </summary>
    public bool Paint(Vector3 screenPos)
    {
        FollowPointer();

        // The same offset is used by FollowPointer, so the hit test happens where the tool tip is
        // drawn, not at the raw finger.
        var pos = screenPos + screen_offset;
        var allHit = CCCollider.GetHitList(pos);
        foreach (RaycastHit hit in allHit)
        {
            foreach (CakePattenItem item in m_PattenItemList)
            {
                if (item.IsTouch(hit.collider))
                {
                    CakeData.Instance.AddFinishedScore(CakeCategory.Patten);
                    this.PaintByLayer(item.m_layer, hit);
                    if (!IsPress)
                    {
                        IsPress = true;
                        PattenAnimator.SetBool("press", true);
                    }
                    return true;
                }
            }
        }
        if (IsPress)
        {
            IsPress = false;
            PattenAnimator.SetBool("press", false);
        }
        return false;
    }

    /// <summary>
    /// Uses Input.mousePosition rather than Paint's screenPos. A z of 0.8 puts the point 0.8 world
    /// units in front of the main camera, and adding m_PattenOffset places the tool's point tag
    /// there.
    /// </summary>
    private void FollowPointer()
    {
        var mosepos = Input.mousePosition;
        var value = mosepos + screen_offset;

        value.z = 0.8f;
        var worldPos = Camera.main.ScreenToWorldPoint(value);
        PattenAnimator.transform.position = worldPos + m_PattenOffset;
    }

    /// <summary>
    /// The index packs two parts: 305 means item 3, color 5. Repeating the current index does
    /// nothing, and the -1 start makes the first call run. The color is applied on every change.
    /// Textures are loaded, wrapped in BrushArea patterns and given to all items only when the item
    /// part changes, so 305 then 307 only retints.
    /// </summary>
    public void SetPattenIndex(int index)
    {
        if (m_CurPattenIndex == index)
            return;

        m_CurPattenIndex = index;
        SetColorIndex(index);

        int itemIndex = index / 100;
        if (itemIndex != m_ItemIndex)
        {
            m_ItemIndex = itemIndex;

            string textureName = CakeItemInfo.GetPattenTextureName(itemIndex);
            Texture2D texture = Resources.Load<Texture2D>(textureName);

            string nomralName = CakeItemInfo.GetPattenNormalName(itemIndex);
            Texture2D normalTexture = Resources.Load<Texture2D>(nomralName);

            m_MainPatten = new TallenorMakeupPattern(texture, TallenorMakeupPattern.FillMode.BrushArea);
            m_NormalPatten = new TallenorMakeupPattern(normalTexture, TallenorMakeupPattern.FillMode.BrushArea);

            foreach (CakePattenItem item in m_PattenItemList)
            {
                item.SetPatten(m_MainPatten, m_NormalPatten);
            }

            Resources.UnloadAsset(texture);
            Resources.UnloadAsset(normalTexture);
        }
    }

    /// <summary>
    /// Every item on the layer paints at the hit's UV, not only the one hit; Unity fills
    /// textureCoord only for mesh colliders.
    /// </summary>
    public void PaintByLayer(int layer, RaycastHit hit)
    {
        foreach (CakePattenItem item in m_PattenItemList)
        {
            if (item.m_layer == layer)
            {
                item.MainPaintKit.PaintProcess(hit.textureCoord);
                item.NormalPaintKit.PaintProcess(hit.textureCoord);
            }
        }
    }


    /// <summary>
    /// The stored color's r, g and b are passed as hue, saturation and lightness, and its a scales
    /// the converted RGB. Unity's multiply touches all four channels, so alpha is saved and
    /// restored. With a = 0.5, RGB (1, 0.8, 0.6) becomes (0.5, 0.4, 0.3) at the same alpha.
    /// </summary>
    public void SetColorIndex(int index)
    {
        int itemIndex = index / 100;
        int colorIndex = index % 100;

        var hsl = CakeData.GetDecorateColor(itemIndex, colorIndex);
        var color = TallenorColorConvert.Hsl2Rgb(hsl.r, hsl.g, hsl.b);
        var alpha = color.a;
        color *= hsl.a;
        color.a = alpha;

        foreach (CakePattenItem item in m_PattenItemList)
        {
            item.SetMixColor(color);
        }
    }


    public void SetEraseEnable(bool enable)
    {
        foreach (CakePattenItem item in m_PattenItemList)
        {
            item.MainPaintKit.EraseMode = enable;
            item.NormalPaintKit.EraseMode = enable;
        }
    }
}

/// <summary>
/// One paintable cake layer: a mesh with its own material copy and two paint kits, bound to the
/// base texture and bump map properties. m_layer ties it to the layer numbers the controls compare.
/// </summary>
public class CakePattenItem : MonoBehaviour
{
    private MeshRenderer m_MeshRenderer;
    private Material m_TargetMaterial;
    private Collider m_collider; 
    private CakePaintKit m_MainPaintKit;

    public CakePaintKit MainPaintKit
    {
        get { return m_MainPaintKit; }
    }

    private CakePaintKit m_NormalPaintKit;

    public CakePaintKit NormalPaintKit
    {
        get { return m_NormalPaintKit; }
    }

    public int m_layer;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// The kit null checks let this run a second time without touching the kits again, as when
    /// CleanAsset ran first.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(m_TargetMaterial);
        m_MeshRenderer = null;
        m_TargetMaterial = null;
        m_collider = null;
        if (m_MainPaintKit != null)
        {
            m_MainPaintKit.ClearAsset();
            m_MainPaintKit = null;
        }
        if (m_NormalPaintKit != null)
        {
            m_NormalPaintKit.ClearAsset();
            m_NormalPaintKit = null;
        }
    }

    /// <summary>
    /// Runs from Start, so the kits exist only after that. The material is copied and assigned
    /// back, so painting one item leaves others that shared the original alone. The main kit gets
    /// transparent white and the normal kit 128 on every channel; only the main kit is tinted by
    /// SetMixColor.
    /// </summary>
    public void Init()
    {
        m_MeshRenderer = GetComponent<MeshRenderer>();
        m_collider = m_MeshRenderer.GetComponent<Collider>();
        m_TargetMaterial = new Material(m_MeshRenderer.material);
        m_MeshRenderer.material = m_TargetMaterial;

        m_MainPaintKit = new CakePaintKit(m_TargetMaterial,
            CakePattenControl.m_StrTexture_Base,
            new Color32(255, 255, 255, 0));

        m_NormalPaintKit = new CakePaintKit(m_TargetMaterial,
            CakePattenControl.m_StrTexture_Normal,
            new Color32(128, 128, 128, 128));

    }
    public void SetPatten(TallenorMakeupPattern main, TallenorMakeupPattern norlmal)
    {
        m_MainPaintKit.SetPattern(main);
        m_NormalPaintKit.SetPattern(norlmal);
    }

    public bool IsTouch(Collider _collider)
    {
        return m_collider == _collider;
    }

    public void SetMixColor(Color color)
    {
        m_MainPaintKit.SetMixColor(color);
    }

    public void CleanAsset()
    {
        this.OnDestroy();
    }
}
