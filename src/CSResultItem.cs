/*
 * A clickable photo thumbnail for the result popup. It reports clicks through onPhotoClick and
 * switches between selected and normal visuals.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CSResultItem : CCButton
{
    [SerializeField]
    private CoverPhotoID m_PhotoID;
    [SerializeField]
    private GameObject m_Selected;
    [SerializeField]
    private GameObject m_Normal;
    [SerializeField]
    private Image m_Photo;

    public CoverPhotoID PhotoID
    {
        get
        {
            return m_PhotoID;
        }
    }

    public void SetSprite(Sprite _sprite)
    {
        m_Photo.sprite = _sprite;
    }

    /// <summary>
    /// Starts as an empty delegate so OnButtonClick can invoke it without a null check.
    /// CSResultPopup replaces it outright.
    /// </summary>
    public Action<CSResultItem> onPhotoClick = (CSResultItem t) => { };

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        onPhotoClick(this);
    }

    /// <summary>
    /// Exactly one of the two visuals is active at any time.
    /// </summary>
    public void SetSelected(bool enable)
    {
        m_Selected.SetActive(enable);
        m_Normal.SetActive(!enable);
    }
}
