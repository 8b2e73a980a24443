/*
 * Toggleable item button inside a venue category. Any change through select dispatches
 * VenueItemClickSignal, and other buttons of the same category then clear their own selection
 * without dispatching. Init stores the data, sets the icon and the initial selection without a
 * dispatch, and then attaches a lock state for two of every three indexes. While that state
 * reports locked, a click shows the reward-video prompt instead of toggling.
 */
using UnityEngine;
using UnityEngine.UI;

public class VenueItemButton : CCButton
{
    private VenueItemButtonData _itemData;
    public VenueItemButtonData itemData
    {
        get
        {
            return _itemData;
        }
    }

    [SerializeField]
    Image m_IconImage;

    bool _Select;
    [SerializeField]
    GameObject m_Select;

    #region OverFunctions

    [Inject]
    public VenueItemClickSignal mItemClickSignal { get; set; }

	protected override void AddListeners()
    {
        base.AddListeners();
        mItemClickSignal.AddListener(OnItemClickSignalCallback);
    }

	protected override void RemoveListeners()
    {
        mItemClickSignal.RemoveListener(OnItemClickSignalCallback);
        base.RemoveListeners();
    }

    WeddingButtonState m_StateControl;

    protected override void OnButtonClick()
    {
        // m_StateControl stays null for indexes with remainder 1, so those items never block a
        // click.
        if (m_StateControl != null && m_StateControl.IsLocked)
        {
            m_StateControl.ShowRV();
            return;
        }
        // The select setter dispatches on every change, including deselection.
        select = !select;
        base.OnButtonClick();

    }

    #endregion

    public void Init(VenueItemButtonData pItemData, bool pSelect = false)
    {
        _itemData = pItemData;

        // The icon sprite path comes from the item's category and its index.
        CCLoad.SetSprite(m_IconImage, itemData.category.UISpritePath(itemData.index), true);

        m_Select.SetActive(pSelect);
        _Select = pSelect;

        InitState(_itemData);

    }

    private void InitState(VenueItemButtonData pItemData)
    {
        // Lock rules by index % 3: remainder 1 gets no lock object, 0 sets foreverLock, and 2 sets
        // the RV lock. For example, index 4 is free, index 5 is RV-locked and index 6 has
        // foreverLock. The gold lock is off for every lock object created here.
        if ((pItemData.index%3)==1) return;
        m_StateControl = CCLoad.Load<WeddingButtonState>("wedding_button_state", transform);
        m_StateControl.isGoldLock = false;
        
        //助教的RV解锁，与银行没有交互
        if ((pItemData.index % 3) == 0)
        {
            m_StateControl.foreverLock = true;
            m_StateControl.isRVLovk = false;
        }
        else if ((pItemData.index%3)==2)
        {
            m_StateControl.foreverLock = false;
            m_StateControl.isRVLovk = true;
        }

        m_StateControl.InitRVInfo(GameProductID.AllItems,pItemData.category.GetRVKey(pItemData.index));
    }

    public bool select
    {
        get
        {
            return _Select;
        }
        set
        {
            _Select = value;
            m_Select.SetActive(value);

            mItemClickSignal.Dispatch(this);
        }
    }

    #region Callbackes
    void OnItemClickSignalCallback(VenueItemButton pButton)
    {
        if (pButton == this) return;
        //只用对比类型
        else if (pButton.itemData.category != itemData.category) return;
        else
        {
            //取消被选择结果
            if (select)
            {
                // The fields are written directly instead of through select, so this does not
                // dispatch again and bounce the signal between buttons.
                _Select = false;
                m_Select.SetActive(false);
            }
        }
    }
    #endregion
}
