/*
 * Drives a Next/Complete button. It swaps two icons when NextButtonStateSingal fires, and it
 * pulses or pops in around the scale it had on waking. On click it enters the scene set by
 * SetNextSceneID. Every tween returns to the scale read in Awake. The signal listener is added and
 * removed through AddListeners and RemoveListeners.
 */
using System;
using UnityEngine;

/// <summary>
/// The scene's Next / Complete button. It follows NextButtonStateSingal (Next or Complete look),
/// can pulse (ping-pong) to draw the eye, and enters its next scene when one was set.
/// </summary>
public class SceneNextButton : CCButton
{
    [Inject]
    public NextButtonStateSingal m_StateSingal { get; set; }

    [SerializeField]
    private GameObject m_NextIcon;

    [SerializeField]
    private GameObject m_CompleteIcon;

    [SerializeField]
    private float m_PingpongScale = 1.1f;

    [NonSerialized]
    private GameSceneID m_NextSceneID = GameSceneID.None;

    [NonSerialized]
    private Vector3 m_DefaultScale = Vector3.one;

    protected override void Awake()
    {
        // A button left with no id in the inspector becomes Scene_Next. This default and the scale
        // capture both run before base.Awake.
        if (m_ButtonID == GameButtonID.None)
        {
            m_ButtonID = GameButtonID.Scene_Next;
        }
        m_DefaultScale = transform.localScale;
        base.Awake();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        if (m_StateSingal != null)
        {
            m_StateSingal.AddListener(SetState);
        }
    }

    protected override void RemoveListeners()
    {
        if (m_StateSingal != null)
        {
            m_StateSingal.RemoveListener(SetState);
        }
        base.RemoveListeners();
    }

    public void SetNextSceneID(GameSceneID pSceneID)
    {
        m_NextSceneID = pSceneID;
    }

    public void SetCompleteState()
    {
        SetState(NextButtonState.Complete);
    }

    public void PlayPingpong()
    {
        // Cancelling and resetting first stops a repeated call from starting at a mid-pulse scale.
        // With a default scale of 1, it swings between 1 and 1.1 every 0.5 s.
        LeanTween.cancel(gameObject);
        transform.localScale = m_DefaultScale;
        LeanTween.scale(gameObject, m_DefaultScale * m_PingpongScale, 0.5f).setLoopPingPong();
    }

    public void StopPingpong()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = m_DefaultScale;
    }

    /// <summary>
    /// Plays the button's particle effects.
    /// </summary>
    public void PlayShowEffect()
    {
        ParticleSystem[] tEffects = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem tEffect in tEffects)
        {
            tEffect.Play();
        }
    }

    /// <summary>
    /// Pops the button in.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        LeanTween.cancel(gameObject);
        // Starts from zero and grows to the default scale over 0.3 s with an overshooting ease.
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, m_DefaultScale, 0.3f).setEase(LeanTweenType.easeOutBack);
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        // If the button is disabled or has no scene set, only the base click runs.
        if (m_Enable && m_NextSceneID != GameSceneID.None)
        {
            CCBehavior.SetSceneState(SceneEnterEventType.From_Done_Click, m_NextSceneID);
            GameMainController.EnterScene(m_NextSceneID);
        }
    }

    private void SetState(NextButtonState pState)
    {
        // Null leaves the icons as they are. Complete shows only the complete icon, and any other
        // state shows only the next icon.
        if (pState == NextButtonState.Null)
        {
            return;
        }
        bool tComplete = pState == NextButtonState.Complete;
        if (m_NextIcon != null)
        {
            m_NextIcon.SetActive(!tComplete);
        }
        if (m_CompleteIcon != null)
        {
            m_CompleteIcon.SetActive(tComplete);
        }
    }
}
