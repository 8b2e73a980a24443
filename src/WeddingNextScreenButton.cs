/*
 * A CCButton that takes the Next_Screen ID when none is set, pulses its scale with a looping tween
 * and plays its child particle systems each time it is enabled, and when grey shows a half-grey
 * tint and drops clicks. The scale read in Awake is the base of every pulse and is restored on
 * disable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Next button of a wedding screen. When it shows it pulses (playAnim) and plays its effects
/// (playEffect); while grey it is dimmed and ignores taps.
/// </summary>
public class WeddingNextScreenButton : CCButton
{
    public bool playAnim = true;

    public bool playEffect = true;

    [SerializeField]
    private bool m_Grey;

    [SerializeField]
    private Image m_Image;

    [NonSerialized]
    private Vector3 m_DefaultScale = Vector3.one;

    public bool grey
    {
        get { return m_Grey; }
        set
        {
            m_Grey = value;
            UpdateGrey();
        }
    }

    protected override void Awake()
    {
        if (m_ButtonID == GameButtonID.None)
        {
            m_ButtonID = GameButtonID.Next_Screen;
        }
        m_DefaultScale = transform.localScale;
        base.Awake();
        UpdateGrey();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (playAnim)
        {
            // Cancelling and resetting first keeps a re-enable from stacking a second pulse or
            // from starting at a mid-pulse scale.
            LeanTween.cancel(gameObject);
            transform.localScale = m_DefaultScale;
            // Ping-pong without a repeat count runs forever: a scale of 1 goes to 1.1 and back
            // once a second.
            LeanTween.scale(gameObject, m_DefaultScale * 1.1f, 0.5f).setLoopPingPong();
        }
        if (playEffect)
        {
            ParticleSystem[] tEffects = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem tEffect in tEffects)
            {
                tEffect.Play();
            }
        }
    }

    protected override void OnDisable()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = m_DefaultScale;
        base.OnDisable();
    }

    protected override void OnButtonClick()
    {
        if (m_Grey)
        {
            return;
        }
        base.OnButtonClick();
    }

    private void UpdateGrey()
    {
        m_Enable = !m_Grey;
        // Falls back to the Image on this object when none is assigned.
        Image tImage = m_Image != null ? m_Image : GetComponent<Image>();
        if (tImage != null)
        {
            tImage.color = m_Grey ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white;
        }
    }
}
