/*
 * Lets the player drag a cleanser tool over the character's head, painting the head texture and
 * clearing target UV points from a shared list as the brush passes over them. Pressing the button
 * sets up the character's detail paint kit with this button's layer, brush size and pattern. Each
 * drag move raycasts the dragged icon against the head collider and paints at the hit UV. Once the
 * point list is empty, the face effect plays and the category's textures are erased. Drag end then
 * handles the mask category through the mask controller, and other categories by swapping the
 * plant control for its nozzle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale.Zenmenia;

/// <summary>
/// Spa cleanser button.
/// </summary>
public class SpaCleanserButton : SpaDragButton
{
    [SerializeField]
    private GameObject m_Shadow;

    [SerializeField]
    public Texture2D brushMask;

    [SerializeField]
    public Texture2D canvasMask;

    [SerializeField]
    private SpaCategory m_category;

    private Collider m_TargetCollider;

    private TallenorMakeupPaintKit m_MakeupKit;

    /// <summary>
    /// Becomes true when the point list is empty, whether at drag start or during a drag. It stops
    /// further point checks and makes a non-mask drag end hide the plant control.
    /// </summary>
    private bool m_finisehd;

    private TallenorMakeupPattern m_Patten;

    private SpaMaskControl m_MaskControl;

    protected override void Start()
    {
        base.Start();
        BackAnimation = true;
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        m_Patten = new TallenorMakeupPattern(canvasMask, TallenorMakeupPattern.FillMode.CanvasArea);
		m_MaskControl = GetComponentInParent<SpaMaskControl>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Patten = null;
    }

    protected override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        if (press)
        {
            // The kit comes from the character control and is also reached by other tools, so its
            // layer, erase mode, brush and pattern are set again on every press.
            InitMainMakeupKitData();
            SpaData.CharacterControl.FaceToCamera();
        }
    }

    private void InitMainMakeupKitData()
    {
        m_MakeupKit = SpaData.CharacterControl.DetailPaintKit;
        m_MakeupKit.SetCurrentCanvasLayer(m_category.GetPaintLayer());
        m_MakeupKit.IsEraseMode = false;
        // Half the mask width, rounded up by integer division: a 64-pixel mask gives 32 and a
        // 65-pixel mask gives 33.
        m_MakeupKit.CurrentBrush.SetSize((brushMask.width + 1) / 2);
        m_MakeupKit.CurrentPattern = m_Patten;
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        m_Shadow.SetActive(false);
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        CCSound.Play(gameObject, GameAudioType.Spa_Cleanser, true);
        // Records whether the list was already empty before this drag, so a drag over finished
        // work still hides the plant at the end.
        m_finisehd = IsFinished();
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
        CCSound.Stop(gameObject);
		if (m_category == SpaCategory.Mask)
		{
			// While the cucumber state is active the eyes stay closed after the drag.
			if (!SpaData.Instance.InCucumberState())
            	SpaData.CharacterControl.SetEyeOpenEnable(true);
			if (m_MaskControl != null)
				m_MaskControl.CheckFaceFinished();
		}
		else
		{
        	SpaData.CharacterControl.SetEyeOpenEnable(true);
            if(m_finisehd)
            {
                m_PlantControl.Hide();
                m_PlantControl.nozzle.Show();
            }
		}
    }

    private void Paint()
    {
        var screenPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        RaycastHit hit = CCCollider.GetColliderHit(m_TargetCollider, screenPos);
        // A miss ends the stroke, so the next hit starts a new stroke instead of joining across
        // the gap.
        if (hit.collider != null)
        {
            m_MakeupKit.Paint(hit.textureCoord);
            CheckHitOverPos(hit.textureCoord);
            PlayAudioEffect(true);
        }
        else
        {
            m_MakeupKit.PaintEnd();
            PlayAudioEffect(false);
        }
    }

    private void CheckHitOverPos(Vector2 pTargetPos)
    {

        if (m_finisehd)
            return;

        var maskDatas = SpaData.Instance.m_PaintPosList;

        for (int i = 0; i < maskDatas.Count; i++)
        {
            // A squared UV distance below 0.0036 means the hit is within 0.06. A hit 0.05 away
            // (0.0025) clears the point; one 0.07 away (0.0049) does not.
            if (Vector2.SqrMagnitude(maskDatas[i] - pTargetPos) < 0.003600f)
            {
                // Removing while indexing works because the loop breaks right after, so each paint
                // call clears at most one point.
                maskDatas.RemoveAt(i);
                Debug.LogWarning(SpaCategory.Cleanser + " num " + maskDatas.Count);
                if (!m_finisehd)
                {
                    if (IsFinished())
                    {
                        m_finisehd = true;
                        SpaData.CharacterControl.PlayFaceEffect();

                        // Erasing uses this button's category, not the cleanser category shown in
                        // the log line above.
                        SpaData.CharacterControl.EraseTextures(m_category);
                    }
                }

                break;
            }
        }
    }

    public bool IsFinished()
    {
        return SpaData.Instance.m_PaintPosList.Count == 0;
    }

    private void PlayAudioEffect(bool pStart)
    {
    }
}
