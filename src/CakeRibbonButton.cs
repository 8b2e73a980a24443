/*
 * Lays a ribbon on a cake layer while the button is dragged. CreateButton sets enableMove. Each
 * qualifying drag move asks m_CakeControl.RibbonControl for the touched layer and, when there is
 * one, calls AddRibbon with this item's index. Drag end counts the apply event only when some move
 * added a ribbon.
 */
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;

public class CakeRibbonButton : CakeItemButton
{
    private CakeControl m_CakeControl;

    public static CakeRibbonButton CreateButton(Transform parent, CakeItemInfo _data)
    {
        CakeRibbonButton _button = CCLoad.Load<CakeRibbonButton>("cakedesign_button_ribbon", parent);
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

        AddLockInfo();
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();

        if(m_StateControl != null && m_StateControl.ShowRV())
        {
            return;
        }
    }

    protected override void OnStartDarg()
    {
        if(m_StateControl != null && m_StateControl.ShowRV())
        {
            base.OnCCDragEnd(null);
            return;
        }
        base.OnStartDarg();
        CCFlurry.Count("CakeDesign_part4_select_ribbon");
        m_ResultChanged = false;
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
 
        // The base handler runs before these checks, unlike the shape and topper buttons, which
        // test InMoveBack and InDrag first.
        if (InMoveBack)
            return;

        if (!InDrag)
            return;

        if (GameMainController.SceneStaus != SceneStatus.Play)
        {
            return;
        }

        if (CurMoveType != m_DefaultDragType)
        {
            return;
        }

        int _layer = m_CakeControl.RibbonControl.GetTouchLayer();
        // -1 means no layer is under the touch, so nothing is added.
        if (_layer == -1)
        {
            return;
        }
        // Called on every qualifying move frame, not once per drag.
        m_CakeControl.RibbonControl.AddRibbon(_layer, m_ItemInfo.index);
        m_ResultChanged = true;
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        if (m_ResultChanged)
        {
            CCFlurry.Count("CakeDesign_part4_apply_ribbon");
        }
    }

    protected override void AddLockInfo()
    {
        // Items 5 and 6 swap places in the lock pattern. Item 5 is treated as 5 (5 % 3 is 2,
        // overlay without foreverLock) and item 6 as 4 (4 % 3 is 1, free). The plain index - 1
        // would have made 5 free and 6 locked; other indices follow the base rule.
        int _topIndex = m_ItemInfo.index - 1;


        if (m_ItemInfo.index == 5)
        {
            _topIndex = 5;
        }
        else if (m_ItemInfo.index == 6)
        {
            _topIndex = 4;
        }

        if (_topIndex <= 0)
        {
            return;
        }
        int _levelIndex = _topIndex % 3;
        if (_levelIndex == 1)
        {
            return;
        }
        m_StateControl = CCLoad.Load<ButtonStateControl>("ItemButtonState", this.transform);
        if (_levelIndex == 0)
            m_StateControl.foreverLock = true;
        m_StateControl.InitRVInfo(GameProductID.AllItems, m_ItemInfo.GetSpriteName());
        // The category checks mirror the base method; for ribbon data the overlay sits 12 units
        // up.
        if (m_ItemInfo.category == CakeCategory.Ribbon)
        {
            m_StateControl.transform.SetLocal_Y(12);
        }
        else if (m_ItemInfo.category == CakeCategory.Topper)
        {
            m_StateControl.transform.SetLocal_Y(-15);
        }
    }
}
