/*
 * A face-morph category tab that swaps between selected and unselected background and icon images,
 * and passes a click on to the base button only while it is unselected.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale;

public class FaceMorphCategoryButton : CCButton
{
    public FaceMorphType category;

    [SerializeField]
    private Image button;
    
    [SerializeField]
    private Image m_BgSelect;
    [SerializeField]
    private Image m_BgUnselect;

    [SerializeField]
    private Image m_IconSelect;
    [SerializeField]
    private Image m_IconUnselect;

    /// <summary>
    /// Init runs on each listener setup, resetting the tab to unselected and loading both icons.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners();
        Init();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    /// <summary>
    /// A selected tab swallows clicks until something sets selectState back to false.
    /// </summary>
    protected override void OnButtonClick()
    {
        if (selectState)
            return;
        selectState = !selectState;
        base.OnButtonClick();
    }

    void Init()
    {
        selectState = false;
        // Hides the button image through alpha while it stays in place.
        button.SetImageAlpha(0f);
        m_IconSelect.SetSprite(category.CategorySpritePath(true), true);
        m_IconUnselect.SetSprite(category.CategorySpritePath(false), true);
    }

    private bool mSelectState;
    /// <summary>
    /// Setting it shows exactly one background and one icon.
    /// </summary>
    public bool selectState
    {
        get { return mSelectState; }
        set
        {
            mSelectState = value;
            m_BgSelect.gameObject.SetActive(value);
            m_BgUnselect.gameObject.SetActive(!value);
            m_IconSelect.gameObject.SetActive(value);
            m_IconUnselect.gameObject.SetActive(!value);
        }
    }
}
