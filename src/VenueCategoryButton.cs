/*
 * Category tab that stays selected until another tab is chosen. Clicking an already selected tab
 * does nothing. Selecting a tab dispatches the shared VenueCategoryClickSignal, and every other
 * tab handles it by deselecting itself. Init runs in AddListeners and applies the category's
 * default selection, so a default tab broadcasts during setup.
 */
using UnityEngine;

public class VenueCategoryButton : CCButton
{
    public VenueCategory category;

    bool mSelectState;

    [SerializeField]
    GameObject m_SelectBcakground;
    [SerializeField]
    GameObject m_Select;
    [SerializeField]
    GameObject m_Unselect;

    #region OverFunctions

    [Inject]
    public VenueCategoryClickSignal OnClickSignal { get; set; }

	protected override void AddListeners()
    {
        base.AddListeners();

        OnClickSignal.AddListener(OnClickSignalCallback);

        Init();
    }

	protected override void RemoveListeners()
    {
        OnClickSignal.RemoveListener(OnClickSignalCallback);

        base.RemoveListeners();
    }

    protected override void OnButtonClick()
    {
        if (selectState) return;
        else
        {
            // This always sets true, so the setter shows the selected visuals and dispatches the
            // signal before base click handling runs.
            selectState = !selectState;

            base.OnButtonClick();
        }
    }

    #endregion

    #region Callbackes

    void OnClickSignalCallback(VenueCategoryButton pButton)
    {
        if (pButton == this) return;
        else
        {
            if (selectState)
            {
                // The setter dispatches only on true, so deselecting here swaps visuals without
                // starting another round of signals.
                selectState = false;
            }
        }
    }

    #endregion

    void Init()
    {
        selectState = category.IsDefaultSelect();
    }

    public bool selectState
    {
        get
        {
            return mSelectState;
        }
        set
        {
            mSelectState = value;
            m_Select.SetActive(value);
            m_Unselect.SetActive(!value);
            m_SelectBcakground.SetActive(value);

            if (value)
            {
                OnClickSignal.Dispatch(this);
            }
        }
    }

}
