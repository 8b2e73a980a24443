/*
 * Places a cake topper by dragging it onto the cake's top. Like the shape button, it applies the
 * item through m_ItemSingal and the shared selection. That happens as soon as a move touches the
 * top via m_CakeControl.IsTouchTop, or when a default-type drag ends. The highlight is hidden
 * during the drag until MoveBackFinish restores it.
 */
using strange.extensions.injector.api;
using UnityEngine.EventSystems;
using UnityEngine;

public class CakeTopperButton : CakeItemButton
{
	private CakeControl m_CakeControl;

    public static CakeTopperButton CreateButton(Transform parent, CakeItemInfo _data)
    {
        CakeTopperButton _button = CCLoad.Load<CakeTopperButton>("cakedesign_button_topper", parent);
		_button.InitInfo(_data);

        return _button;
    }

    [Inject]
    public CakeItemSingal m_ItemSingal { get; set; }

    [Inject]
    public GameMainController m_MainControl { get; set; }

    protected override void Awake()
    {
        base.Awake();
        m_CakeControl = FindObjectOfType<CakeControl>();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void InitInfo(CakeItemInfo _data)
    {
        base.InitInfo(_data);
        AddLockInfo();
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        if (m_StateControl != null && m_StateControl.ShowRV())
        {
            return;
        }
    }

    protected override void OnStartDarg()
    {
        if(m_StateControl!= null && m_StateControl.ShowRV())
        {
            base.OnCCDragEnd(null);
            return;
        }
        base.OnStartDarg();
        SetUnSelected();
        CCFlurry.Count("CakeDesign_part5_select_top");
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

        // Skips the topper already in place, so repeated moves over the top do not reapply or
        // rescore it.
        if (m_CakeControl.TopIndex == m_ItemInfo.index)
        {
            return;
        }
        // Applying on contact also records the apply event and a Topper score. It then ends the
        // drag through the base handler, bypassing this class's end handler.
        if (m_CakeControl.IsTouchTop())
        {
            CCFlurry.Count("CakeDesign_part5_apply_top");
            CakeData.Instance.AddFinishedScore(CakeCategory.Topper);
            m_ItemSingal.Dispatch(m_ItemInfo);
            SetSelectedButton();
            SetUnSelected();
            base.OnCCDragEnd(eventData);
        }
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        // The release path dispatches and selects without the apply event or score that the
        // contact path records.
        if (m_DefaultDragType == CurMoveType)
        {
            m_ItemSingal.Dispatch(m_ItemInfo);
            SetSelectedButton();
        }
        base.OnCCDragEnd(eventData);
        
    }

    public override void MoveBackFinish()
    {
        base.MoveBackFinish();
        if (Selected_Button == this)
        {
            SetSelected();
        }
    }
}
