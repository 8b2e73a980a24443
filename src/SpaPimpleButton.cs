/*
 * Lets the player drag a pimple tool, a needle or a swab depending on the category, across the
 * face. Each move raycasts the icon against the head collider and, near any of the fixed pimple
 * UVs not yet handled by that tool, paints a dab, records the index and plays feedback. The face
 * effect plays when both tools have handled seven points. Drag end dispatches the next step if
 * this drag completed the work.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale.Zenmenia;

/// <summary>
/// Spa pimple button.
/// </summary>
public class SpaPimpleButton : SpaDragButton
{
    [SerializeField]
    private GameObject m_Shadow;

    [SerializeField]
    public Texture2D brushMask;

    [SerializeField]
    public Texture2D canvasMask;

    [SerializeField]
    private SpaCategory m_category;

    private MeshCollider m_TargetCollider;

    private TallenorMakeupPaintKit m_MainMakeupKit; //主界面使用的

    private TallenorMakeupPattern m_Patten;

    private bool m_Finished;

    protected override void Start()
    {
        base.Start();
        BackAnimation = false;
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        // The pattern is drawn over the brush area, unlike the cleanser, which covers the whole
        // canvas area.
        m_Patten = new TallenorMakeupPattern(canvasMask, TallenorMakeupPattern.FillMode.BrushArea);
    }

    protected override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        // The icon and its shadow grow to 110 percent while pressed and return to normal size on
        // release.
        var scale = press ? Vector3.one * 1.1f : Vector3.one;
        m_Icon.localScale = scale;
        m_Shadow.transform.localScale = scale;

        if (press)
        {
            SpaData.CharacterControl.FaceToCamera();
            // The shared main kit is set to this category's layer and pattern on every press,
            // since other tools may have changed it.
            InitMainMakeupKitData();
        }
    }

    private void InitMainMakeupKitData()
    {
        m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
        m_MainMakeupKit.SetCurrentCanvasLayer(m_category.GetPaintLayer());
        m_MainMakeupKit.CurrentPattern = m_Patten;
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        m_Shadow.SetActive(false);
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.CharacterControl.ShowPimpleGuide(m_category);

        // Snapshot so drag end can tell whether this drag completed the work.
        m_Finished = IsFinished();

        //点击或开始拖动时将角色脸转至面向摄像头
        SpaData.CharacterControl.FaceToCamera();
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        Paint();
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_Shadow.SetActive(true);
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.CharacterControl.HidePimpleGuide();
        // Dispatches with the Pimple category whichever tool this button is.
        if (!m_Finished && IsFinished())
        {
            m_NextSingal.Dispatch(SpaCategory.Pimple);
        }
    }

    private void Paint()
    {
        var screenPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        RaycastHit hit = CCCollider.GetColliderHit(m_TargetCollider, screenPos);
        if (hit.collider != null)
        {
            // Comparing before and after a single hit makes the face effect play only on the hit
            // that completes both sets.
            var oldFinished = IsFinished();
            // Only the two pimple categories act here; any other category raycasts but paints
            // nothing.
            if (m_category == SpaCategory.PimpleSwab)
            {
                PaintSwab(hit.textureCoord, screenPos);
            }
            if (m_category == SpaCategory.Pimple)
            {
                PaintZhen(hit.textureCoord, screenPos);
            }
            if (!oldFinished && IsFinished())
            {
                SpaData.CharacterControl.PlayFaceEffect();
            }
        }
    }

    private void PaintZhen(Vector2 pTargetPos, Vector3 screenPos)
    {
        var array = SpaData.Instance.m_PimplePos;
        var length = array.Length;
        for (int i = 0; i < length; i++)
        {
            // Points already handled by the needle are skipped, so each point is pressed once by
            // it.
            if (SpaData.Instance.ContainsPimpleZhen(i)) continue;
            var maskData = array[i];
            // A squared distance below 0.001 is roughly 0.032 in UV units. A hit 0.03 away
            // (0.0009) counts; one 0.04 away (0.0016) does not.
            if (Vector2.SqrMagnitude(maskData - pTargetPos) < 0.001f)
            {
                CCSound.Play(GameAudioType.Spa_Pimple);
                // Paints at the stored pimple UV, not the hit UV, so the dab lands exactly on the
                // point; PaintEnd makes it a single dab.
                m_MainMakeupKit.Paint(maskData);
                m_MainMakeupKit.PaintEnd();
                SpaData.Instance.AddPimple(i);
                SpaData.CharacterControl.Character.Animation.PlayAnimation(GameData.Instance.CA_Face_Pain);
                SpaData.Particle.ShowPimple(screenPos);
                // The guide is hidden after a needle press, whereas a swab press shows the guide
                // for this category again.
                SpaData.CharacterControl.HidePimpleGuide();
                break;
            }
        }
    }

    private void PaintSwab(Vector2 pTargetPos, Vector3 screenPos)
    {
        var array = SpaData.Instance.m_PimplePos;
        var length = array.Length;
        for (int i = 0; i < length; i++)
        {
            // Points already handled by the swab are skipped, so the swab and the needle track the
            // same positions separately.
            if (SpaData.Instance.ContainsPimpleSwab(i)) continue;
            var maskData = array[i];
            if (Vector2.SqrMagnitude(maskData - pTargetPos) < 0.001f)
            {
                CCSound.Play(GameAudioType.Spa_PimpleSwab);
                m_MainMakeupKit.Paint(maskData);
                m_MainMakeupKit.PaintEnd();
                SpaData.Instance.AddPimpleSwab(i);
                SpaData.Particle.ShowPimple(screenPos);
                SpaData.CharacterControl.ShowPimpleGuide(m_category);
                break;
            }
        }
    }
    
    private bool IsFinished()
    {
        // Finished only when both the swab list and the needle list hold exactly seven entries.
        if (SpaData.Instance.m_PimpleSwabData.Count == 7 && SpaData.Instance.m_PimpleData.Count == 7)
        {
            return true;
        }
        return false;
    }
    
    private void PlayAudioEffect(bool pStart)
    {
    }
}
