/*
 * Paints frosting colour onto the cake while the button is dragged. Drag start tells m_CakeControl
 * the colour index and a random brush, and swings the icon into the hand pose. Every move raycasts
 * from the m_DrawTran point for CakeColorControl surfaces. On a hit it dispatches m_ColorSignal
 * with the item index, layer and texture coordinate; m_ColorEndSignal marks each break in contact.
 * Drag end restores the icon pose saved in Awake.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;
public class CakeFrostingButton : CakeItemButton
{
    [SerializeField]
    private Transform m_HandTran;
    [SerializeField]
    private Transform m_DrawTran;
    /// <summary>
    /// The icon's resting local position, taken in Awake before any drag moves it.
    /// </summary>
    private Vector3 m_IconPos;
    [HideInInspector]
    public CakePattenPointTag m_PattenPoint;
    private Vector3 m_PattenOffset;
    private CakeControl m_CakeControl;
    public static CakeFrostingButton CreateButton(Transform parent, CakeItemInfo _data)
    {
        CakeFrostingButton _button = CCLoad.Load<CakeFrostingButton>("cakedesign_button_frosting", parent);
        _button.InitInfo(_data);

        return _button;
    }

    [Inject]
    public CakeColorSingal m_ColorSignal { get; set; }

    [Inject]
    public CakeColorEndSingal m_ColorEndSignal { get; set; }

    protected override void Awake()
    {
        base.Awake();
        m_CakeControl = FindObjectOfType<CakeControl>();
        m_IconPos = m_Icon.transform.localPosition;
    }

    public override void InitInfo(CakeItemInfo _data)
    {
        base.InitInfo(_data);
        AddLockInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        if(m_StateControl!= null && m_StateControl.ShowRV())
        {
            return;
        }
    }
    protected override void OnStartDarg()
    {
        // For a gated item the drag ends through the base handler, so no colour is set and this
        // class's end signal and icon reset do not run.
        if(m_StateControl != null && m_StateControl.ShowRV())
        {
            base.OnCCDragEnd(null);
            return;
        }
        base.OnStartDarg();

        m_CakeControl.SetFrostingColor(m_ItemInfo.index);
        m_CakeControl.RandomFrostingBrush();

        // The icon is posed like m_HandTran so it looks held. Painting is sampled at m_DrawTran, a
        // separate point.
        m_Icon.transform.localPosition = m_HandTran.localPosition;
        m_Icon.transform.localEulerAngles = m_HandTran.localEulerAngles;
        inDraw = false;
        m_ResultChanged = false;
        CCFlurry.Count("CakeDesign_part2_click_on_paste_brush", null);
    }
    bool inDraw = false;
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (GameMainController.SceneStaus != SceneStatus.Play)
        {
            return;
        }
        base.OnCCDragMove(eventData);

        if (CurMoveType != m_DefaultDragType)
        {
            return;
        }

        // m_DrawTran's UI position is converted to screen space, so painting follows that marker
        // rather than the raw pointer.
        Vector3 _pos = CCTool.GetUIToScreenPos(m_DrawTran.position);
        List<RaycastHit> _list = CCCollider.GetHitList<CakeColorControl>(_pos);
        // Lifting off the cake mid-drag ends the current stroke and stops the sound, so the next
        // contact starts a fresh stroke.
        if (_list.Count == 0)
        {
            m_ColorEndSignal.Dispatch();
            if (inDraw)
            {
                CCSound.Stop(gameObject);
                inDraw = false;
            }
            return;
        }
        RaycastHit _hit = _list[0];


        CakeColorControl _colorControl = _list[0].collider.GetComponent<CakeColorControl>();
        // Only the first hit is used. A colour dispatch and a Frosting score call happen on every
        // move frame that touches the cake.
        m_ColorSignal.Dispatch(m_ItemInfo.index, _colorControl.LayerNumber, _hit.textureCoord);
        CakeData.Instance.AddFinishedScore(CakeCategory.Frosting);
        m_ResultChanged = true;
        if (!inDraw)
        {
            inDraw = true;
        }
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_ColorEndSignal.Dispatch();
        m_Icon.transform.localPosition = m_IconPos;
        m_Icon.transform.localEulerAngles = Vector3.zero;
        CCSound.Stop(gameObject);
        // m_ResultChanged is reset at drag start, so this event fires only for drags that painted
        // at least once.
        if (m_ResultChanged)
        {
            CCFlurry.Count("CakeDesign_part2_apply_paste_brush", null);
        }
    }

    public override void MoveBackFinish()
    {
        base.MoveBackFinish();
        m_Icon.enabled = true;
    }
}
