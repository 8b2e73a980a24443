/*
 * Drives one guide-hand transform with LeanTween. Taps pulse its scale around the scale it had at
 * Awake, while the finger slide runs as a coroutine that restarts a move tween each cycle. Every
 * show path first calls Stop, which ends the coroutine, cancels the hand's tweens and restores its
 * scale, so a new hint replaces the previous one. Timing ignores time scale, so hints keep playing
 * while the game is paused.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The guide hand. ShowHandClick and ShowTouch tap on a point, ShowFinger slides from one point
/// to another (over and over when loop is set); Hide and HideFinger put it away. Points are world
/// positions, as the callers read them from their transforms.
/// </summary>
public class CCGuideManager : MonoBehaviour
{
    [SerializeField]
    private Transform m_Hand;

    [SerializeField]
    private float m_FingerTime = 1f;

    [SerializeField]
    private float m_FingerPause = 0.5f;

    private Coroutine m_FingerCoroutine;
    private bool m_ShowFinger;
    private Vector3 m_HandScale = Vector3.one;

    private void Awake()
    {
        // Awake must run before any Show call; the scale captured here is the base that taps
        // shrink from and that Stop restores.
        m_HandScale = m_Hand.localScale;
        m_Hand.gameObject.SetActive(false);
    }

    public void ShowHandClick(Vector3 pPos)
    {
        ShowTap(pPos, 0.8f);
    }

    public void ShowTouch(Vector3 pPos)
    {
        ShowTap(pPos, 0.9f);
    }

    public void ShowFinger(Vector3 pFrom, Vector3 pTo, bool pLoop = false)
    {
        Stop();
        m_ShowFinger = true;
        m_Hand.gameObject.SetActive(true);
        m_Hand.localScale = m_HandScale;
        m_FingerCoroutine = StartCoroutine(MoveFinger(pFrom, pTo, pLoop));
    }

    public void Hide()
    {
        Stop();
        m_Hand.gameObject.SetActive(false);
    }

    public void HideFinger()
    {
        if (m_ShowFinger)
        {
            Hide();
        }
    }

    private void ShowTap(Vector3 pPos, float pPressScale)
    {
        Stop();
        m_Hand.gameObject.SetActive(true);
        m_Hand.position = pPos;
        m_Hand.localScale = m_HandScale;
        // Ping-pongs between the base scale and pPressScale of it every 0.4 s, e.g. 0.8 for a
        // click, until Stop cancels it.
        LeanTween.scale(m_Hand.gameObject, m_HandScale * pPressScale, 0.4f).setLoopPingPong().setIgnoreTimeScale(true);
    }

    private IEnumerator MoveFinger(Vector3 pFrom, Vector3 pTo, bool pLoop)
    {
        do
        {
            m_Hand.position = pFrom;
            LeanTween.move(m_Hand.gameObject, pTo, m_FingerTime).setEase(LeanTweenType.easeInOutQuad).setIgnoreTimeScale(true);
            yield return new WaitForSecondsRealtime(m_FingerTime + m_FingerPause);
        }
        while (pLoop);
        m_FingerCoroutine = null;
        Hide();
    }

    private void Stop()
    {
        if (m_FingerCoroutine != null)
        {
            StopCoroutine(m_FingerCoroutine);
            m_FingerCoroutine = null;
        }
        m_ShowFinger = false;
        if (m_Hand != null)
        {
            LeanTween.cancel(m_Hand.gameObject);
            m_Hand.localScale = m_HandScale;
        }
    }
}
