/*
 * Plays a talk panel in and out. The panel slides to y 0, pops its bubble open, holds for
 * m_ShowTime, then slides to m_HidePose_Y. A full Show lasts m_ShowTime + 0.8 s. It returns an
 * IEnumerator, so the caller has to run it as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSTalkControl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Talk;
    [SerializeField]
    private float m_HidePose_Y;
    [SerializeField]
    private float m_ShowTime;

    private void Start()
    {
        // The bubble starts at zero scale so Show can grow it in.
        m_Talk.transform.localScale = Vector3.zero;
    }

    public IEnumerator Show()
    {
        CCAction.MoveLocalY(gameObject, 0f, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        CCAction.ScaleTo(m_Talk, Vector3.one, 0.2f, LeanTweenType.linear);
        yield return new WaitForSeconds(m_ShowTime + 0.2f);
        CCAction.MoveLocalY(gameObject, m_HidePose_Y, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
    }
}
