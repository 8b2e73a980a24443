/*
 * Lets the player drag a perfume bottle while a progress bar fills over time and a perfume
 * particle follows a marker on the bottle. Update fills the bar only during a drag. The step is
 * signalled the moment the bar reaches full. Drag end hides the effects and plays a perfume face
 * animation if the bar was full, or otherwise reopens the eyes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TabTale.Zenmenia;

public class SpaPerfumeButton : SpaDragButton
{
    [SerializeField]
    private Image m_Progress;

    [SerializeField]
    private Transform m_ParticlePos;

    [SerializeField]
    private GameObject m_Shadow;

    private float m_Amount;

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        // Progress restarts at zero on every drag, so a drag released early must be redone in
        // full.
        m_Amount = 0;
        m_Progress.fillAmount = m_Amount;
        m_Progress.gameObject.SetActive(true);
        m_Shadow.SetActive(false);

        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.CharacterControl.FaceToCamera();
        CCSound.Play(gameObject, GameAudioType.Spa_Perfume, true);
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        SpaData.Particle.HidePerfume();
        m_Progress.gameObject.SetActive(false);
        m_Shadow.SetActive(true);

        CCSound.Stop(gameObject);
        // Exact equality works because Update clamps the amount to 1.
        if (m_Amount == 1)
        {
            SpaData.CharacterControl.Character.Animation.SetAutoSwithEnable(true);
			SpaData.CharacterControl.Character.Animation.PlayAnimation(GameData.Instance.CA_Face_Perfume);
        }
        else
        {
            SpaData.CharacterControl.SetEyeOpenEnable(true);
        }
    }

    void Update()
    {
        if (!InDrag) return;

        UpdateParticle();
        var oldAmount = m_Amount;
        // Filling at 0.4 per second means a continuous drag reaches full after 2.5 seconds.
        m_Amount += Time.deltaTime * 0.4f;
        m_Amount = Mathf.Clamp(m_Amount, 0, 1);
        m_Progress.fillAmount = m_Amount;
        // Comparing with the previous value makes the signal and the face effect fire once per
        // drag, on the frame the bar fills.
        if (oldAmount < 1 && m_Amount == 1)
        {
            m_NextSingal.Dispatch(SpaCategory.Perfume);
            SpaData.CharacterControl.PlayFaceEffect();
        }
    }

    private void UpdateParticle()
    {
        // The marker's UI position is converted to screen space each frame for the particle.
        var particlePosition = CCTool.GetUIToScreenPos(m_ParticlePos.position);
        SpaData.Particle.ShowPerfume(particlePosition);
    }
}
