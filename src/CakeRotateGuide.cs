/*
 * Loops a hand guide for as long as the coroutine runs. After time_01 seconds it shows a finger
 * moving from startPos to endPos, then waits time_02 plus time_03 before the next round, so each
 * round lasts the sum of all three.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CakeRotateGuide : MonoBehaviour
{
    private CCGuideManager m_HandGuide;
    [SerializeField]
    private Transform startPos;
    [SerializeField]
    private Transform endPos;

    [SerializeField]
    private float time_01;
    [SerializeField]
    private float time_02;
    [SerializeField]
    private float time_03;
    private Image m_Image;

    void Start()
    {
        m_HandGuide = GetComponentInChildren<CCGuideManager>();
        StartCoroutine(rotate());
    }


    IEnumerator rotate()
    {
        m_Image = GetComponent<Image>();
        while (true)
        {
            yield return new WaitForSeconds(time_01);
            m_HandGuide.ShowFinger(startPos.position, endPos.position);
            yield return new WaitForSeconds(time_02);

            yield return new WaitForSeconds(time_03);
        }

    }
}
