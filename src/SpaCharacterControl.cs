/*
 * Binds the spa's main character to this view. In Awake it turns her on, records her starting
 * angles, moves the head collider and guide onto her head mesh, builds two paint kits on the head
 * material and starts her spa animator with this object as its data source. The kits share one
 * brush setup, and EraseTextures picks a kit and clears the layer that GetPaintLayer gives. The
 * guide marks read SpaData's spot tables and done lists. OnDestroy removes the moved collider and
 * empties both kits and the material slots they filled.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

/// <summary>
/// The bride's face in the spa: the head collider the tools hit, the two paint kits over the head
/// (Detail for cleanser and mask, Main for the rest), eyes, guide marks and turning. A scene drag
/// off the tools turns her while RotateEnable is on; FaceToCamera turns her back.
/// </summary>
public class SpaCharacterControl : GameView, ISceneAnimationData
{
    /// <summary>
    /// Both kits paint on a 128 by 128 canvas that starts as transparent black.
    /// </summary>
    private const int CanvasSize = 128;

    [Inject]
    public DragGestureSignal m_DragGestureSignal { get; set; }

    [SerializeField]
    private MeshCollider m_HeadCollider;

    [SerializeField]
    private Texture2D m_BrushMask;

    [SerializeField]
    private int m_BrushSize = 12;

    [SerializeField]
    private Transform m_Guide;

    [SerializeField]
    private ParticleSystem m_FaceEffect;

    /// <summary>
    /// Read in Awake before the kits are built, since CreateKit hands it to each kit.
    /// </summary>
    private Material m_HeadMaterial;
    /// <summary>
    /// Angles taken in Awake, before any drag; FaceToCamera tweens back to them.
    /// </summary>
    private Vector3 m_FaceAngles;
    /// <summary>
    /// Only a drag whose start passed the checks in OnSceneDrag turns her.
    /// </summary>
    private bool m_Rotating;

    public CCCharacterControl Character { get; private set; }
    public TallenorMakeupPaintKit DetailPaintKit { get; private set; }
    public TallenorMakeupPaintKit MainPaintKit { get; private set; }
    public bool RotateEnable { get; set; }

    public MeshCollider HeadCollider
    {
        get { return m_HeadCollider; }
    }

    protected override void Awake()
    {
        base.Awake();
        RotateEnable = true;
        Character = CCCharacterManager.Instance.MainCharacter;
        Character.SetActive(true);
        m_FaceAngles = Character.transform.eulerAngles;
        SkinnedMeshRenderer tHead = Character.Dress.body.m_HeadMeshRenderer;
        // The collider and the guide ride on the head, so they turn with her.
        m_HeadCollider.transform.SetParent(tHead.transform, false);
        m_Guide.SetParent(m_HeadCollider.transform, false);
        m_Guide.gameObject.SetActive(false);
        m_HeadMaterial = tHead.material;
        // Detail gets two layers (cleanser 0, mask 1) and Main three (pimple 0, swab 1, everything
        // else 2), which matches GetPaintLayer.
        DetailPaintKit = CreateKit("_DetailTex", 2);
        MainPaintKit = CreateKit("_MakeupTex", 3);

        CCCharacterAnimation tAnim = Character.Animation;
        tAnim.SetAnimatorController("bride_spa_animator");
        // From here on the animator asks this view for its next clip through GetNextAnimData.
        tAnim.SetAnimationData(this);
        tAnim.SetAutoSwithEnable(true);
        tAnim.SwitchAnimation();
    }

    protected override void OnDestroy()
    {
        // The collider now hangs under the character's head, not under this view, so it has to be
        // destroyed by hand.
        if (m_HeadCollider != null)
        {
            Destroy(m_HeadCollider.gameObject);
        }
        DetailPaintKit.CleanTexture();
        MainPaintKit.CleanTexture();
        // Emptying the slots stops the head material from still pointing at the cleaned kit
        // textures.
        m_HeadMaterial.SetTexture("_DetailTex", null);
        m_HeadMaterial.SetTexture("_MakeupTex", null);
        base.OnDestroy();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_DragGestureSignal.AddListener(OnSceneDrag);
    }

    protected override void RemoveListeners()
    {
        m_DragGestureSignal.RemoveListener(OnSceneDrag);
        base.RemoveListeners();
    }

    private TallenorMakeupPaintKit CreateKit(string pProperty, int pLayers)
    {
        TallenorMakeupPaintKit tKit = new TallenorMakeupPaintKit(m_HeadMaterial, pProperty, CanvasSize, CanvasSize, new Color32(0, 0, 0, 0), pLayers);
        tKit.CurrentBrush = new TallenorMakeupBrush(m_BrushMask);
        tKit.CurrentBrush.SetSize(m_BrushSize);
        return tKit;
    }

    private void OnSceneDrag(DragGesture pGesture)
    {
        switch (pGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // Decided once, at the start: turning needs RotateEnable, no tool being dragged
                // and no UI touched.
                m_Rotating = RotateEnable && CCDragButton.m_CurDrag == null && !m_MainCtrl.IsUITouched;
                break;
            case ContinuousGesturePhase.Updated:
                if (m_Rotating && RotateEnable)
                {
                    // Each pixel of horizontal drag turns her 0.3 degrees about Y, against the
                    // drag; 100 px to the right turns her by -30 degrees.
                    Character.transform.Rotate(0, -pGesture.DeltaMove.x * 0.3f, 0);
                }
                break;
            default:
                // Any other phase ends the turn.
                m_Rotating = false;
                break;
        }
    }

    public void FaceToCamera()
    {
        m_Rotating = false;
        // Running actions are stopped first so the return tween is the only one moving her.
        CCAction.Stop(Character.gameObject);
        CCAction.RotateTo(Character.gameObject, m_FaceAngles, 0.2f, LeanTweenType.easeOutQuad);
    }

    public void SetEyeOpenEnable(bool pOpen)
    {
        Character.Dress.body.m_EyeMeshRenderer.enabled = pOpen;
    }

    public void PlayFaceEffect()
    {
        m_FaceEffect.Play();
    }

    /// <summary>
    /// A finished step takes its paint off the face: cleanser and mask on the detail kit, the
    /// others on the main kit.
    /// </summary>
    public void EraseTextures(SpaCategory pCategory)
    {
        TallenorMakeupPaintKit tKit = pCategory == SpaCategory.Cleanser || pCategory == SpaCategory.Mask ? DetailPaintKit : MainPaintKit;
        tKit.ClearCanvasLayer(pCategory.GetPaintLayer());
    }

    public bool IsTouchFace(Vector3 pScreenPos)
    {
        return CCCollider.GetHitEnable(m_HeadCollider, pScreenPos);
    }

    /// <summary>
    /// Marks the first spot the tool still has to treat (swab or needle).
    /// </summary>
    public void ShowPimpleGuide(SpaCategory pCategory)
    {
        SpaData tData = SpaData.Instance;
        for (int i = 0; i < tData.m_PimplePos.Length; i++)
        {
            // Swab and needle progress are kept in separate lists of m_PimplePos indices, so each
            // tool walks the same spots on its own.
            bool tDone = pCategory == SpaCategory.PimpleSwab ? tData.ContainsPimpleSwab(i) : tData.ContainsPimpleZhen(i);
            if (!tDone)
            {
                ShowGuide(tData.m_PimplePos[i]);
                return;
            }
        }
        // Every spot is done for this tool, so no guide shows.
        HidePimpleGuide();
    }

    public void ShowPouchGuide()
    {
        SpaItemData tData = SpaData.Instance.m_PouchData;
        for (int i = 0; i < tData.m_PosData.Count; i++)
        {
            if (!tData.IsFinished(i))
            {
                ShowGuide(tData.m_PosData[i]);
                return;
            }
        }
        // The pouch uses the same single guide object as the pimple tools.
        HidePimpleGuide();
    }

    public void HidePimpleGuide()
    {
        m_Guide.gameObject.SetActive(false);
    }

    // The head collider's face spans UV 0..1 over its local -0.5..0.5.
    private void ShowGuide(Vector2 pUV)
    {
        // Spot (0.22, 0.5) lands at local (-0.28, 0, -0.01); the small z offset lifts the mark off
        // the face plane.
        m_Guide.localPosition = new Vector3(pUV.x - 0.5f, pUV.y - 0.5f, -0.01f);
        m_Guide.gameObject.SetActive(true);
    }

    public CCAnimationData GetNextAnimData()
    {
        // Every request gets the same standby loop, so she stays in it.
        return GameData.Instance.CA_Spa_Standby_Loop;
    }

    public CCAnimationData GetTouchData(CharacterPart part)
    {
        // Returns null for every part.
        return null;
    }
}
