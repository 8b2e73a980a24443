/*
 * A ring choice button that marks itself selected on click; even-numbered ring types also get a
 * rewarded-video lock loaded under it, and while locked a click shows the video offer instead of
 * selecting.
 */
using UnityEngine;

public class RingItemButton : CCButton
{
    public RingItemTypes type;
    private WeddingButtonState m_StateControl;
    [SerializeField] private GameObject m_Select;
    private bool _SelectState = false;
    public bool selectState 
    { 
        get { return _SelectState; }
        set
        {
            _SelectState = value;
            // The setter keeps the highlight object's visibility in step with the flag.
            m_Select.SetActive(value);
        }
    }
    
    protected override void AddListeners()
    {
        base.AddListeners();
        selectState = type.isDefaultWear();
        InitState(type);
    }
    
    void InitState(RingItemTypes pType)
    {
        int tPTypeType = (int)pType;
        // Odd values such as Ring_001 (1 % 2 == 1) get no lock, so m_StateControl stays null and
        // clicks are never blocked.
        if (tPTypeType % 2 == 1)
            return;
        
        m_StateControl = CCLoad.Load<WeddingButtonState>("wedding_button_state", this.transform);
        m_StateControl.isGoldLock = false;
        m_StateControl.isRVLovk = true;
        m_StateControl.InitRVInfo(GameProductID.AllItems, pType.GetRVKey());
    }
    
    protected override void OnButtonClick()
    {
        if (m_StateControl != null && m_StateControl.IsLocked)
        {
            m_StateControl.ShowRV();
            return;
        }
        selectState = true;
        base.OnButtonClick();
    }
}
