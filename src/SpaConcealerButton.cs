/*
 * Lets the player drag a concealer tool over the head, painting with the character's main paint
 * kit and marking target UV positions in the shared concealer data as the brush covers them. The
 * marking sets a finished flag that stops further painting. Drag end compares that flag with a
 * snapshot from drag start, so the next-step signal fires only for the drag that completed the
 * work.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale.Zenmenia;
using UnityEngine.UI;

/// <summary>
/// Spa makeup button.
/// </summary>
public class SpaConcealerButton : SpaDragButton
{
    [SerializeField]
    private GameObject m_Shadow;

    [SerializeField]
    public Texture2D brushMask;

    [SerializeField]
    public Texture2D canvasMask;

    [SerializeField]
    private ParticleSystem m_Particle;

    [SerializeField]
    private SpaCategory m_category;

    private MeshCollider m_TargetCollider;

    private TallenorMakeupPaintKit m_MainMakeupKit; //主界面使用的

    private bool m_Finished;
    private bool m_DragFinished;

    protected override void Start()
    {
        base.Start();
        BackAnimation = false;
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        // The concealer progress is cleared whenever this button starts, so earlier progress is
        // discarded.
        SpaData.Instance.m_ConcealerData.Clear();
        m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
    }

    protected override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        if (press)
        {
            SpaData.CharacterControl.FaceToCamera();
        }
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        m_Shadow.SetActive(false);
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        CCSound.Play(gameObject, GameAudioType.Spa_Concealer, true);
        // Snapshot used at drag end to tell whether completion happened during this drag.
        m_DragFinished = m_Finished;
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);

        // Once all positions are finished, dragging only moves the icon and no longer paints.
        if (!m_Finished) Paint();
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_Shadow.SetActive(true);
        CCSound.Stop(gameObject);
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        // Fires only when this drag turned the state from unfinished to finished; later drags on a
        // finished button send nothing.
        if (!m_DragFinished && m_Finished)
        {
            m_NextSingal.Dispatch(SpaCategory.Concealer);
        }
        if (m_Particle.isPlaying) m_Particle.Stop();
    }

    private void Paint()
    {
        var screenPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        RaycastHit hit = CCCollider.GetColliderHit(m_TargetCollider, screenPos);
        if (hit.collider != null)
        {
            m_MainMakeupKit.Paint(hit.textureCoord);
            CheckHitOverPos(hit.textureCoord);
            PlayAudioEffect(true);
            // The particle runs only while the brush is over the head and stops on a miss or at
            // drag end.
            if (!m_Particle.isPlaying) m_Particle.Play();
        }
        else
        {
            m_MainMakeupKit.PaintEnd();
            PlayAudioEffect(false);
            m_Particle.Stop();
        }
    }

    private void CheckHitOverPos(Vector2 pTargetPos)
    {
        var itemData = SpaData.Instance.m_ConcealerData;

        var isAllFinished = itemData.IsAllFinished();

        if (isAllFinished)
            return;

        var positions = itemData.m_PosData;

        for (int i = 0; i < positions.Count; i++)
        {
            // A squared distance below 0.004 is roughly 0.063 in UV units. A hit 0.06 away
            // (0.0036) counts; one 0.07 away (0.0049) does not.
            if (Vector2.SqrMagnitude(positions[i] - pTargetPos) < 0.004f)
            {
                itemData.AddFinished(i);
                // True only on the call that marks the last position, so the erase and the face
                // effect happen once.
                if (!isAllFinished && itemData.IsAllFinished())
                {
                    m_Finished = true;
                    SpaData.CharacterControl.EraseTextures(SpaCategory.Concealer);
                    SpaData.CharacterControl.PlayFaceEffect();
                }
                break;
            }
        }
    }

    private void PlayAudioEffect(bool pStart)
    {
    }
}
