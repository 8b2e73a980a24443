/*
 * Paints 2D decoration patterns onto the cake through CakePattenControl. Drag start selects the
 * pattern index, or turns on erase mode for item 0, and hides the icon. Each move swaps between
 * the icon and the pattern animator depending on IsOutFrame, then calls Paint at the button's
 * screen position. Drag end hides the animator and calls PaintEnd. The lock rule is the base one,
 * applied to a remapped index.
 */
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;


public class CakePattenButtom : CakeItemButton
{
    private CakePattenControl m_PattenControl;

    private bool m_TouchedCake = false;
    public static CakePattenButtom CreateButton(Transform parent, CakeItemInfo _data)
    {
        CakePattenButtom _button = CCLoad.Load<CakePattenButtom>("cakedesign_button_patten", parent);
        _button.InitInfo(_data);

        return _button;
    }

    [Inject]
    public GameMainController m_MainControl { get; set; }

    protected override void Awake()
    {
        base.Awake();
        m_PattenControl = FindObjectOfType<CakePattenControl>();
    }

    protected override void AddLockInfo()
    {
        // The formula treats index / 100 as a group and index % 100 as a slot, four slots per
        // group. Example: 102 gives (1-1)*4 + 2 - 1 = 1, free; 104 gives 3 and 203 gives 4 + 3 - 1
        // = 6, both with % 3 of 0, so foreverLock; 0 gives -5 and returns.
        int _topIndex = (m_ItemInfo.index / 100 - 1) * 4 + m_ItemInfo.index % 100 - 1;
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
        m_StateControl.transform.SetLocal_Y(10);
    }

    public override void InitInfo(CakeItemInfo _data)
    {
        base.InitInfo(_data);

        AddLockInfo();
        // Item 0, the erase item, gets a fixed icon instead of its own sprite.
        if (_data.index == 0)
        {
            m_Icon.sprite = CCLoad.LoadSprite("cakedesign_decoration_2d_000");
            m_Icon.SetNativeSize();
        }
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
        if (m_StateControl != null && m_StateControl.ShowRV())
        {
            base.OnCCDragEnd(null);
            return;
        }
        base.OnStartDarg();



        m_TouchedCake = false;
        m_Icon.enabled = false;
        inDraw = false;
        // The erase item leaves the previously set pattern index in place; only real patterns
        // change it.
        if (m_ItemInfo.index != 0)
        {
            m_PattenControl.SetPattenIndex(m_ItemInfo.index);
        }
        m_PattenControl.SetEraseEnable(m_ItemInfo.index == 0);
        CCFlurry.Count("CakeDesign_part3_select_decoration_paste");
        inDraw = false;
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

        if (IsOutFrame())
        {
            m_Icon.enabled = true;
            m_PattenControl.PattenAnimator.gameObject.SetActive(false);
        }
        else
        {
            m_Icon.enabled = false;
            m_PattenControl.PattenAnimator.gameObject.SetActive(true);
        }

        // Painting samples at the dragged button's transform position, converted from UI to screen
        // space.
        Vector3 _pos = CCTool.GetUIToScreenPos(transform.position);

        // Paint's result only ever turns m_ResultChanged on; a later miss does not turn it back
        // off.
        inDraw = m_PattenControl.Paint(_pos);
        if (inDraw)
        {
            m_ResultChanged = true;
        }
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_PattenControl.PattenAnimator.gameObject.SetActive(false);
        m_PattenControl.PaintEnd();
        CCSound.Stop(gameObject);
        if (m_ResultChanged)
        {
            CCFlurry.Count("CakeDesign_part3_apply_decoration_paste");
        }
    }

    public override void MoveBackFinish()
    {
        base.MoveBackFinish();
        m_Icon.enabled = true;
    }
}
