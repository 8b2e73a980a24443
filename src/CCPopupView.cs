using System;
using System.Collections;
using UnityEngine;
using TabTale;

public enum PopupStatus
{
    None,
    Show,
    Open,
    Close,
}

/// <summary>
/// Base of the popups that GameMainController.ShowPopup opens. Start wires the child buttons to
/// OnButtonClick, then Init, then Show; OnShow follows once the show animation is done.
/// ClosePopup runs Hide, then OnDelayClose and PlayEnd after the hide animation, then the popup is
/// destroyed and the scene told (OnPopupClosed with popupkey). _view.Close() removes the popup at
/// once, without OnDelayClose, when it hands over to another popup.
/// </summary>
public class CCPopupView : GameView
{
    /// <summary>
    /// Handle that closes its popup at once.
    /// </summary>
    public class PopupHandle
    {
        private readonly CCPopupView m_Popup;

        public PopupHandle(CCPopupView pPopup)
        {
            m_Popup = pPopup;
        }

        public void Close()
        {
            m_Popup.CloseAtOnce();
        }
    }

    private const float ShowTime = 0.3f;
    private const float HideTime = 0.2f;

    [SerializeField]
    private bool m_AnimationEnable = true;

    [NonSerialized]
    protected PopupStatus m_status = PopupStatus.None;

    [NonSerialized]
    protected PopupHandle _view;

    [NonSerialized]
    private Vector3 m_DefaultScale = Vector3.one;

    public string popupkey { get; set; }

    protected bool AnimationEnable
    {
        get { return m_AnimationEnable; }
        set { m_AnimationEnable = value; }
    }

    protected override void Awake()
    {
        _view = new PopupHandle(this);
        m_DefaultScale = transform.localScale;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        foreach (CCButton tButton in GetComponentsInChildren<CCButton>(true))
        {
            tButton.onClick = OnButtonClick;
        }

        Init();
        m_status = PopupStatus.Show;
        float tTime = Show();
        if (tTime > 0f)
        {
            StartCoroutine(WaitShow(tTime));
        }
        else
        {
            ShowDone();
        }
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Grows the popup in; returns how long that takes.
    /// </summary>
    protected virtual float Show()
    {
        LeanTween.cancel(gameObject);
        if (!AnimationEnable)
        {
            transform.localScale = m_DefaultScale;
            return 0f;
        }
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, m_DefaultScale, ShowTime).setEase(LeanTweenType.easeOutBack).setIgnoreTimeScale(true);
        return ShowTime;
    }

    /// <summary>
    /// Shrinks the popup out; returns how long that takes.
    /// </summary>
    protected virtual float Hide()
    {
        LeanTween.cancel(gameObject);
        if (!AnimationEnable)
        {
            return 0f;
        }
        LeanTween.scale(gameObject, Vector3.zero, HideTime).setEase(LeanTweenType.easeInBack).setIgnoreTimeScale(true);
        return HideTime;
    }

    /// <summary>
    /// The show animation is done.
    /// </summary>
    protected virtual void OnShow()
    {
    }

    /// <summary>
    /// The hide animation is done; the popup goes right after.
    /// </summary>
    public virtual void OnDelayClose()
    {
    }

    /// <summary>
    /// The popup has ended, just before it is destroyed.
    /// </summary>
    protected virtual void PlayEnd()
    {
    }

    protected virtual void OnButtonClick(CCButton button)
    {
        if (button.ButtonID == GameButtonID.Popup_Close)
        {
            ClosePopup();
        }
    }

    /// <summary>
    /// Returns true when the press was used (while the popup is still animating); false lets the
    /// back key close the popup.
    /// </summary>
    public virtual bool OnBackButtonPress()
    {
        return m_status != PopupStatus.Open;
    }

    /// <summary>
    /// Starts closing; a second call does nothing.
    /// </summary>
    public void ClosePopup()
    {
        if (m_status == PopupStatus.Close)
        {
            return;
        }
        m_status = PopupStatus.Close;
        StartCoroutine(CloseRoutine());
    }

    private IEnumerator WaitShow(float pTime)
    {
        yield return new WaitForSecondsRealtime(pTime);
        ShowDone();
    }

    private void ShowDone()
    {
        if (m_status != PopupStatus.Show)
        {
            return;
        }
        m_status = PopupStatus.Open;
        OnShow();
    }

    private IEnumerator CloseRoutine()
    {
        float tTime = Hide();
        if (tTime > 0f)
        {
            yield return new WaitForSecondsRealtime(tTime);
        }
        OnDelayClose();
        PlayEnd();
        Finish(true);
    }

    private void CloseAtOnce()
    {
        if (m_status == PopupStatus.Close)
        {
            return;
        }
        m_status = PopupStatus.Close;
        LeanTween.cancel(gameObject);
        Finish(false);
    }

    private void Finish(bool pNotify)
    {
        if (GameMainController.Instance != null)
        {
            GameMainController.Instance.OnPopupClosed(this, pNotify);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
