/*
 * LoadIconPrefabs binds a design, its index and its icon sprite; a click runs the base click and
 * then hands the button to onDressItemClick, and the owner shows or hides the selection marker.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grid button for one of the player's saved gown designs, showing the design's snapshot icon.
/// </summary>
public class DressPlayerItemButton : CCScrollDragButton
{
    [SerializeField]
    private GameObject m_Selected;

    [SerializeField]
    private Image m_icon;

    public int index;

    private GownDesignDressData m_DressData;

    /// <summary>
    /// Starts as an empty delegate so a click with no listener needs no null check.
    /// </summary>
    public Action<DressPlayerItemButton> onDressItemClick = delegate
    {
    };

    public GownDesignDressData DressData
    {
        get
        {
            return m_DressData;
        }
    }

    public static DressPlayerItemButton Create(Transform parent)
    {
        return CCLoad.Load<DressPlayerItemButton>("dress_playeritem", parent);
    }

    public void LoadIconPrefabs(GownDesignDressData data, int _index, Sprite iconSpr)
    {
        m_DressData = data;
        index = _index;
        // The name uses the design's iconIndex, not the given index, so data must not be null.
        gameObject.name = "playerdesign_" + data.iconIndex;
        m_icon.sprite = iconSpr;
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        onDressItemClick(this);
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }

    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
    }
}
