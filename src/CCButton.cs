using System;
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale;

/// <summary>
/// Game button: takes the pointer down, up and click from the event system, plays its sound and
/// raises onClick with itself. The scene or popup that owns the button sets onClick.
/// </summary>
public class CCButton : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    [SerializeField]
    protected GameButtonID m_ButtonID = GameButtonID.None;

    [SerializeField]
    protected GameAudioType m_SoundType = GameAudioType.Button_Normal;

    [SerializeField]
    private bool m_PressAnimation = true;

    protected bool m_Enable = true;

    public Action<CCButton> onClick = delegate { };

    public Action<CCButton, bool> onPress = delegate { };

    [NonSerialized]
    private bool m_Pressed;

    [NonSerialized]
    private Vector3 m_PressScale;

    public GameButtonID ButtonID
    {
        get { return m_ButtonID; }
    }

    public bool PressAnimation
    {
        get { return m_PressAnimation; }
        set { m_PressAnimation = value; }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnButtonPress(true);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        OnButtonPress(false);
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        OnButtonClick();
    }

    /// <summary>
    /// Shrinks the button a little while it is held.
    /// </summary>
    protected virtual void OnButtonPress(bool press)
    {
        if (!m_Enable)
        {
            return;
        }

        if (PressAnimation)
        {
            if (press && !m_Pressed)
            {
                m_PressScale = transform.localScale;
                transform.localScale = m_PressScale * 0.9f;
            }
            else if (!press && m_Pressed)
            {
                transform.localScale = m_PressScale;
            }
        }
        m_Pressed = press;

        if (onPress != null)
        {
            onPress(this, press);
        }
    }

    protected virtual void OnButtonClick()
    {
        if (!m_Enable)
        {
            return;
        }

        if (m_SoundType != GameAudioType.None)
        {
            CCSound.Play(m_SoundType);
        }

        if (onClick != null)
        {
            onClick(this);
        }
    }
}
