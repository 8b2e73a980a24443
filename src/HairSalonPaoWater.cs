using UnityEngine;
using TabTale;

/// <summary>
/// A wet spot on the hair. The dryer's trigger held over it shakes its water and dries it; once
/// dry it hides and tells the water overlay (by index) and the dryer.
/// </summary>
public class HairSalonPaoWater : GameView
{
    [Inject]
    public HairSalonClearWaterSignal clearWaterSignal { get; set; }
    [Inject]
    public HairSalonDyeWaterClearSignal waterClearSignal { get; set; }

    public RectTransform waterRect;
    public int index;

    private float m_ClearNeedTime = 0.5f;
    private float m_DryTime;
    private bool m_Shaking;
    private bool m_Cleared;

    public void testClearWaterHit(RectTransform trigger)
    {
        if (m_Cleared)
        {
            return;
        }
        RectTransform tRect = (RectTransform)transform;
        if (!tRect.rect.Contains(tRect.InverseTransformPoint(trigger.position)))
        {
            return;
        }
        if (!m_Shaking)
        {
            m_Shaking = true;
            LeanTween.rotateZ(waterRect.gameObject, 8f, 0.1f).setLoopPingPong();
        }
        m_DryTime += Time.deltaTime;
        if (m_DryTime >= m_ClearNeedTime)
        {
            m_Cleared = true;
            stopWaterShake();
            gameObject.SetActive(false);
            waterClearSignal.Dispatch(index);
            clearWaterSignal.Dispatch();
        }
    }

    public void stopWaterShake()
    {
        m_Shaking = false;
        LeanTween.cancel(waterRect.gameObject);
        waterRect.localEulerAngles = Vector3.zero;
    }
}
