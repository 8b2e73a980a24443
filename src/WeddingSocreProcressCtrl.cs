/*
 * Horizontal fill bar for a scene's score progress. Start forces the Image into horizontal filled
 * mode at zero. PlayProcress then animates the fill toward the given amount over pProcress * Speed
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WeddingSocreProcressCtrl:MonoBehaviour
{
    [SerializeField]
    GameSceneID m_SceneId;

    public static float Speed = 1;

    Image mImg;

    void Start()
    {
        mImg = transform.GetComponent<Image>();
        mImg.raycastTarget = false;
        mImg.type = Image.Type.Filled; //必须设置为这个类型
        mImg.fillMethod = Image.FillMethod.Horizontal;//设置这种类型
        mImg.fillAmount = 0;
    }

    public GameSceneID sceneId
    {
        get { return m_SceneId; }
    }

    public void PlayProcress(float pProcress)
    {
        StartCoroutine(Play(pProcress));
    }

    IEnumerator Play(float pProcress)
    {
        float tStartTime = Time.time;
        float tEndTime = tStartTime + pProcress * Speed;

        while (Time.time < tEndTime)
        {
            // The fill grows at 1/Speed per second. With Speed 2 and pProcress 0.6, the loop lasts
            // 1.2 seconds and reaches 0.6; the assignment after the loop snaps the fill to the
            // exact value.
            mImg.fillAmount = (Time.time - tStartTime) / Speed;
            yield return new WaitForEndOfFrame();
        }
        mImg.fillAmount = pProcress;
    }
}
