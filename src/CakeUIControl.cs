using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TabTale;

/// <summary>
/// Drives the cake-design item list. Switching category slides the grid out, rebuilds a button per
/// CakeItemInfo, slides it back in, and may show a finger guide from the first item to the cake.
/// Whether a category's guide still shows is cached in m_GuideDcit and persisted in PlayerPrefs.
/// Start builds the guide map before the first category loads and then registers the controller as
/// CakeData.CakeUI.
/// </summary>
public class CakeUIControl : GameView
{
    [Inject]
    public GameMainController m_MainControl { get; set; }

    [SerializeField]
    private CCScrollControl m_CategoryScroll;
    [SerializeField]
    private CakeControl m_CakeControl;

    [SerializeField]
    private Transform m_cakeCenter;
    [SerializeField]
    private Transform m_cakeTop;

    [SerializeField]
    private GameObject m_PreButton;

    /// <summary>
    /// Buttons are appended on every list load.
    /// </summary>
    private List<CakeItemButton> m_ButtonList = new List<CakeItemButton>();
    private List<CakeItemInfo> m_ItemInfoList = new List<CakeItemInfo>();

    private CakeItemButton m_FirstButton;

    /// <summary>
    /// Shape is the first category, which is why the previous button is hidden for it.
    /// </summary>
    private CakeCategory m_CurCategory = CakeCategory.Shape;
    /// <summary>
    /// true means the guide for that category is still to be shown.
    /// </summary>
    private Dictionary<CakeCategory, bool> m_GuideDcit;

    [SerializeField]
    private SceneNextButton m_NextButton;

    public CakeCategory CurCategory
    {
        get
        {
            return m_CurCategory;
        }
    }

    protected override void Start()
    {
        base.Start();
        InitFingerGuide();
        SetCategory(m_CurCategory);
        CakeData.CakeUI = this;
    }

    private void SetCategory(CakeCategory category)
    {
        CCDragButton.Clear();
        m_CurCategory = category;
        StartCoroutine(UpdateList());
        // The cake's top collider is enabled only while toppers are listed.
        m_CakeControl.SetTopColliderEnable(category == CakeCategory.Topper);
    }

    /// <summary>
    /// Touch and scrolling are off for the swap, roughly 0.6 s plus two frames, so no item can be
    /// picked mid-rebuild.
    /// </summary>
    private IEnumerator UpdateList()
    {
        GameMainController.Guide.HideFinger();
        m_MainControl.SetTouchEnable(false);
        m_CategoryScroll.ScrollRect.enabled = false;

        RectTransform rectTrans = m_CategoryScroll.GridGroup.GetComponent<RectTransform>();
        CCAction.MoveLocalY(m_CategoryScroll.GridGroup.gameObject, -768f, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);

        m_CategoryScroll.Clear();
        yield return new WaitForEndOfFrame();
        LoadItemList();

        yield return new WaitForEndOfFrame();
        // The grid is placed at a local Y equal to its height and tweened to 0, so the new list
        // enters from the side opposite the one the old list left by (−768).
        CCPosition.SetLocal_Y(m_CategoryScroll.GridGroup.transform, rectTrans.GetHeight());
        CCAction.MoveLocalY(m_CategoryScroll.GridGroup.gameObject, 0f, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);

        m_CategoryScroll.ScrollRect.enabled = true;
        m_MainControl.SetTouchEnable(true);

        // No guide is shown for Shape, for an empty list, or once the category's guide is
        // finished. Toppers aim at the cake top, and every other category aims at the cake centre.
        if (m_CurCategory != CakeCategory.Shape && m_FirstButton != null && GetGuideEnable(m_CurCategory))
        {
            if (m_CurCategory == CakeCategory.Topper)
            {
                GameMainController.Guide.ShowFinger(m_FirstButton.transform.position, m_cakeTop.position, true);
            }
            else
            {
                GameMainController.Guide.ShowFinger(m_FirstButton.transform.position, m_cakeCenter.position, true);
            }
        }
    }

    private CakeItemButton CreateItemButton(CakeItemInfo _data)
    {
        CakeItemButton button = _data.CreateButton(m_CategoryScroll.GridGroup.transform);
        button.SetUnSelected();
        return button;
    }

    private void LoadItemList()
    {
        m_FirstButton = null;
        InitItemInfo();
        m_CategoryScroll.GridGroup.SetInfo(CakeCategoryExtentions.GetGridInfo(m_CurCategory));

        bool dragEnable = CakeCategoryExtentions.GetDragEnable(m_CurCategory);

        foreach (CakeItemInfo info in m_ItemInfoList)
        {
            CakeItemButton button = CreateItemButton(info);
            button.enableMove = dragEnable;
            m_ButtonList.Add(button);

            // Only Shape and Topper mark the item matching the cake's current index as selected.
            if (info.category == CakeCategory.Shape && info.index == m_CakeControl.ShapeIndex)
            {
                button.SetSelectedButton();
            }
            else if (info.category == CakeCategory.Topper && info.index == m_CakeControl.TopIndex)
            {
                button.SetSelectedButton();
            }

            // The first button follows m_ItemInfoList order, after the Patten insert and Ribbon
            // swap.
            if (m_FirstButton == null)
            {
                m_FirstButton = button;
            }
        }

        m_CategoryScroll.InitSize();
        m_CategoryScroll.SetGridEnable(true);
    }

    private void InitItemInfo()
    {
        m_ItemInfoList.Clear();

        // Item indices are 1-based up to the category's count.
        int max_count = CakeData.Instance.GetCount(m_CurCategory);

        for (int i = 1; i <= max_count; i++)
        {
            if (m_CurCategory == CakeCategory.Patten)
            {
                for (int j = 1; j <= 4; j++)
                {
                    // Each pattern has four variants. With a count of 2 this yields 101–104 and
                    // 201–204.
                    int index = i * 100 + j;
                    m_ItemInfoList.Add(new CakeItemInfo(m_CurCategory, index));
                }
            }
            else
            {
                m_ItemInfoList.Add(new CakeItemInfo(m_CurCategory, i));
            }
        }

        if (m_CurCategory == CakeCategory.Patten)
        {
            // Index 0 goes into slot 1, giving [101, 0, 102, …]. Insert(1, …) throws on an empty
            // list, so Patten needs a count of at least 1.
            m_ItemInfoList.Insert(1, new CakeItemInfo(m_CurCategory, 0));
        }

        if (m_CurCategory == CakeCategory.Ribbon)
        {
            CakeItemInfo ribbon5 = new CakeItemInfo(m_CurCategory, 5);
            CakeItemInfo ribbon6 = new CakeItemInfo(m_CurCategory, 6);
            // Slots 4 and 5 swap ribbon 5 and 6, giving [1, 2, 3, 4, 6, 5, …]. Ribbon needs a
            // count of at least 6 or these assignments throw.
            m_ItemInfoList[4] = ribbon6;
            m_ItemInfoList[5] = ribbon5;
        }
    }

    /// <summary>
    /// SetCategory updates m_CurCategory before its coroutine first yields, so UpdatePreButton
    /// already sees the new category.
    /// </summary>
    public void ResetCategory(CakeCategory next_category)
    {
        SetCategory(next_category);
        UpdatePreButton();
        // Decoration3d is the only category that stops auto-rotation and lets the camera rotate
        // instead.
        bool active_cake = (next_category != CakeCategory.Decoration3d);
        m_CakeControl.SetAutoRotateEnable(active_cake);

        if (next_category == CakeCategory.Decoration3d)
        {
            m_CakeControl.SetCameraRotateEnable(true);
        }
        else
        {
            m_CakeControl.SetCameraRotateEnable(false);
        }

        Resources.UnloadUnusedAssets();
    }

    public void UpdatePreButton()
    {
        if (m_CurCategory == CakeCategory.Shape)
        {
            m_PreButton.gameObject.SetActive(false);
        }
        else
        {
            m_PreButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The categories come from the keys of CakeData.Instance.m_UICount. PlayerPrefs.GetInt returns
    /// 0 for a missing key, so the guide shows until a 1 is stored.
    /// </summary>
    private void InitFingerGuide()
    {
        m_GuideDcit = new Dictionary<CakeCategory, bool>();

        foreach (KeyValuePair<CakeCategory, int> item in CakeData.Instance.m_UICount)
        {
            string key = GetFingetKey(item.Key);
            bool enable = (PlayerPrefs.GetInt(key) == 0);
            m_GuideDcit.Add(item.Key, enable);
        }
    }

    private string GetFingetKey(CakeCategory category)
    {
        // For example, Topper gives "cake_fingerguide_Topper".
        return string.Format("cake_fingerguide_{0}", category.ToString());
    }

    public bool GetGuideEnable(CakeCategory category)
    {
        if (m_GuideDcit.ContainsKey(category))
        {
            return m_GuideDcit[category];
        }
        return false;
    }

    /// <summary>
    /// Writes and saves PlayerPrefs only the first time per category. Unknown or finished
    /// categories return early.
    /// </summary>
    public void AddGuideFinished(CakeCategory category)
    {
        if (!m_GuideDcit.ContainsKey(category))
        {
            return;
        }

        if (!m_GuideDcit[category])
        {
            return;
        }

        m_GuideDcit[category] = false;
        string key = GetFingetKey(category);
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
    }

    public void PlayNextButtonComplete()
    {
        m_NextButton.PlayPingpong();
        m_NextButton.PlayShowEffect();
    }

    public void PlayPingpong()
    {
        m_NextButton.PlayPingpong();
    }
}
