/*
 * Runs a curtain transition as a coroutine: Play finds and caches the scene's control in a static
 * field, then waits while PlayCurtain shows the curtain, starts its Animation if it has one, waits
 * the close plus hold time and hides it. Awake registers the newest instance and OnDestroy
 * unregisters it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The curtain that closes and opens between two wedding states. Play() runs it on the curtain of
/// the loaded scene; with no curtain it does nothing.
/// </summary>
public class WeddingCurtainControl : MonoBehaviour
{
    private static WeddingCurtainControl s_Current;

    [SerializeField]
    private GameObject m_Curtain;

    [SerializeField]
    private float m_CloseTime = 0.5f;

    [SerializeField]
    private float m_HoldTime = 0.2f;

    private bool m_Playing;

    public static IEnumerator Play()
    {
        if (s_Current == null)
        {
            s_Current = FindObjectOfType<WeddingCurtainControl>();
        }
        if (s_Current == null)
        {
            yield break;
        }
        // The coroutine runs on the control itself, so a caller yielding Play waits for the whole
        // curtain.
        yield return s_Current.StartCoroutine(s_Current.PlayCurtain());
    }

    private void Awake()
    {
        s_Current = this;
        if (m_Curtain == null && transform.childCount > 0)
        {
            m_Curtain = transform.GetChild(0).gameObject;
        }
        if (m_Curtain != null)
        {
            m_Curtain.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Clearing only when this is still the registered control keeps the destruction of an
        // older one from dropping a newer one.
        if (s_Current == this)
        {
            s_Current = null;
        }
    }

    private IEnumerator PlayCurtain()
    {
        if (m_Playing || m_Curtain == null)
        {
            yield break;
        }
        m_Playing = true;
        m_Curtain.SetActive(true);
        Animation tAnimation = m_Curtain.GetComponent<Animation>();
        if (tAnimation != null)
        {
            tAnimation.Play();
        }
        // With the defaults this waits 0.5 + 0.2 = 0.7 s of scaled time.
        yield return new WaitForSeconds(m_CloseTime + m_HoldTime);
        m_Curtain.SetActive(false);
        m_Playing = false;
    }
}
