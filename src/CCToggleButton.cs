/*
 * A two-state button that shows its state by swapping the sprite of an Image and by switching two
 * GameObjects opposite to each other. The serialized state is shown once in Start. Setting isOn
 * from code changes only the field, so callers must call UpdateSprite afterwards to refresh what
 * is shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-state button. A click flips isOn before the click is raised, so handlers see the new state.
/// </summary>
public class CCToggleButton : CCButton
{
    [SerializeField]
    private bool m_IsOn = true;

    [SerializeField]
    private Image m_Image;

    [SerializeField]
    private Sprite m_OnSprite;

    [SerializeField]
    private Sprite m_OffSprite;

    [SerializeField]
    private GameObject m_OnObject;

    [SerializeField]
    private GameObject m_OffObject;

    public bool isOn
    {
        get { return m_IsOn; }
        // Nothing visible updates here; UpdateSprite does that.
        set { m_IsOn = value; }
    }

    protected override void Start()
    {
        base.Start();
        UpdateSprite();
    }

    protected override void OnButtonClick()
    {
        // When disabled, the state stays the same and base.OnButtonClick is skipped, so no click
        // is raised.
        if (!m_Enable)
        {
            return;
        }
        isOn = !isOn;
        UpdateSprite();
        base.OnButtonClick();
    }

    public void UpdateSprite()
    {
        // Without an assigned Image, it uses one on this object.
        Image tImage = m_Image != null ? m_Image : GetComponent<Image>();
        if (tImage != null)
        {
            Sprite tSprite = isOn ? m_OnSprite : m_OffSprite;
            // A missing sprite leaves the Image's current sprite in place.
            if (tSprite != null)
            {
                tImage.sprite = tSprite;
            }
        }
        if (m_OnObject != null)
        {
            m_OnObject.SetActive(isOn);
        }
        if (m_OffObject != null)
        {
            m_OffObject.SetActive(!isOn);
        }
    }
}
