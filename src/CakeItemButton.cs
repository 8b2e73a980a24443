/*
 * Base for the cake design item buttons built on CCScrollDragButton. InitInfo binds a CakeItemInfo
 * to the button's name, icon and guide flag, and subclasses add their drag behaviour. Selection is
 * shared through the static Selected_Button, which keeps one highlighted item across all these
 * buttons. AddLockInfo decides from the item index whether a ButtonStateControl overlay is
 * attached.
 */
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CakeItemButton : CCScrollDragButton
{
    /// <summary>
    /// Shared by all subclasses. SetSelectedButton swaps it, and subclasses read it in
    /// MoveBackFinish to restore the highlight.
    /// </summary>
    protected static CakeItemButton Selected_Button;

	public bool InSelected = false;
	protected CakeItemInfo m_ItemInfo;
	protected bool m_GuideEnable;
    [SerializeField]
    public Image m_Icon;
    [SerializeField]
    private GameObject m_Selected;
    protected bool m_ResultChanged;

    protected ButtonStateControl m_StateControl;

    [Inject]
    public GameGoldModel m_gold { get; set; }

	public Image Icon{
        get{ return m_Icon;}
	}
	public GameObject selected{
        get{ return m_Selected;}
	}

	public static CakeItemButton Create(Transform parent, CakeItemInfo _data)
	{
		CakeItemButton _button = CCLoad.Load<CakeItemButton>("cakedesign_button_item", parent);
		_button.InitInfo(_data);

		return _button;
	}

	public virtual void InitInfo(CakeItemInfo _data)
	{
		m_ItemInfo = _data;
		gameObject.name = m_ItemInfo.GetUIName();
        m_Icon.sprite = CCLoad.LoadSprite(m_ItemInfo.GetSpriteName());
        m_Icon.SetNativeSize();
		// Read once here. HideGuide clears it, so the guide is dismissed only on the first drag.
		m_GuideEnable = CakeData.CakeUI.GetGuideEnable(_data.category);
	}

	private void OnReleased(ButtonStateControl state)
	{
	}

	protected override void OnButtonClick()
	{
		base.OnButtonClick();
	}

	public void SetSelected()
	{
        if(m_Selected != null)
		    m_Selected.SetActive(true);
		InSelected = true;
	}

	public void SetUnSelected()
	{
        if(m_Selected != null)
		    m_Selected.SetActive(false);
		InSelected = false;
	}

	public void Switch(){
		if(InSelected){
			SetUnSelected ();
		}else{
			SetSelected ();
		}
	}

	protected override void OnStartDarg()
	{
        // The pick-up sound plays only while the icon is visible; some subclasses hide it while a
        // model or animator stands in for it.
        if (m_Icon.enabled)
        {
            CCSound.Play(m_SoundType);
        }
		base.OnStartDarg();
        HideGuide();
    }

	private void OnDressSelected(bool pSelected){
        if (pSelected)
        {
            SetSelected();
            selected.GetComponent<Image>().enabled = true;
        }
	}

    public void SetSelectedButton()
    {
        // Unhighlights the previous holder before this button takes over, keeping a single
        // selection.
        if (Selected_Button != null && Selected_Button != this)
        {
            Selected_Button.SetUnSelected();
        }
        SetSelected();
        Selected_Button = this;
    }
    protected virtual void AddLockInfo()
    {
        // Example: index 1 gives 0, no overlay. Index 2 gives 1, and 1 % 3 is 1, so it stays free.
        // Index 3 gives 2, an overlay without foreverLock. Index 4 gives 3, and 3 % 3 is 0, so
        // foreverLock. The pattern repeats every three items, and index 0 or below returns early.
        int _topIndex = m_ItemInfo.index - 1;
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
        // Only the overlay's vertical offset differs by category.
        if (m_ItemInfo.category == CakeCategory.Ribbon)
        {

            m_StateControl.transform.SetLocal_Y(12);
        }
        else if (m_ItemInfo.category == CakeCategory.Topper)
        {
            m_StateControl.transform.SetLocal_Y(-15);
        }
    }

    protected void HideGuide()
    {
        if (!m_GuideEnable)
            return;
        GameMainController.Guide.HideFinger();
        CakeData.CakeUI.AddGuideFinished(m_ItemInfo.category);
        m_GuideEnable = false;
    }
}
