/*
 * Picks the cake shape, applied by a click or by dragging the item onto the cake. A click, a move
 * that touches the cake with a different shape, or the end of a default-type drag dispatches
 * m_ItemSingal with this item. Each of these also records the selection in the shared
 * Selected_Button. The highlight is hidden during the drag and restored in MoveBackFinish.
 */
using System;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;

public class CakeShapeButton : CakeItemButton
{
    private CakeControl m_CakeControl;

    public static CakeShapeButton CreateButton(Transform parent, CakeItemInfo _data)
    {
        CakeShapeButton _button = CCLoad.Load<CakeShapeButton>("cakedesign_button_shape", parent);
        _button.InitInfo(_data);
        _button.enableMove = true;
        return _button;
    }

    [Inject]
    public CakeItemSingal m_ItemSingal { get; set; }

    protected override void Awake()
    {
        base.Awake();
        m_CakeControl = FindObjectOfType<CakeControl>();
    }

    public override void InitInfo(CakeItemInfo _data)
    {
        base.InitInfo(_data);
        // Every shape except index 1 gets the state overlay; the base class's index-based lock
        // pattern is not used here.
        if (m_ItemInfo.index != 1)
        {
            m_StateControl = CCLoad.Load<ButtonStateControl>("ItemButtonState", this.transform);
            m_StateControl.InitRVInfo(GameProductID.AllItems, m_ItemInfo.GetSpriteName());
        }
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();

        if (m_StateControl!=null && m_StateControl.ShowRV())
        {
            return;
        }
        m_ItemSingal.Dispatch(m_ItemInfo);
        SetSelectedButton();
        CCFlurry.Count("CakeDesign_part1_select_cake_shape");
    }

    protected override void OnStartDarg()
    {
        if(m_StateControl!= null && m_StateControl.ShowRV())
        {
            base.OnCCDragEnd(null);
            return;
        }
        base.OnStartDarg();
        // Hidden while dragging; MoveBackFinish shows it again if this is still the selected
        // button.
        SetUnSelected();
    }


    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (InMoveBack)
            return;

        if (!InDrag)
            return;
        if (GameMainController.SceneStaus != SceneStatus.Play)
        {
            return;
        }
        base.OnCCDragMove(eventData);

        if (CurMoveType != m_DefaultDragType)
        {
            return;
        }

        // Dragging the current shape over the cake does nothing.
        if (m_CakeControl.ShapeIndex == m_ItemInfo.index)
        {
            return;
        }
        if (m_CakeControl.IsTouch())
        {
            // The shape is applied as soon as the cake is touched. Selection is recorded, the
            // highlight stays hidden, and the base drag end is called directly, so this class's
            // own end handler is not re-entered here.
            m_ItemSingal.Dispatch(m_ItemInfo);
            SetSelectedButton();
            SetUnSelected();
            base.OnCCDragEnd(eventData);
        }
    
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        // Only a default-type drag applies the shape on release; other move types just end.
        if (m_DefaultDragType == CurMoveType)
        {
            CCFlurry.Count("CakeDesign_part1_select_cake_shape");
            m_ItemSingal.Dispatch(m_ItemInfo);
            SetSelectedButton();
        }
        base.OnCCDragEnd(eventData);
    }

    public override void MoveBackFinish()
    {
        base.MoveBackFinish();
        if(Selected_Button == this)
        {
            SetSelected();
        }
    }
}
