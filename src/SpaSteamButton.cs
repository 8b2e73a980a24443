/*
 * Implements a steam tool dragged over the character's face. During a drag, Update fills a
 * progress bar while the particle anchor's screen position touches the face, and the steam
 * particle follows that anchor on each move. Progress resets to zero at every drag start, so the
 * step must be completed within one continuous drag. Releasing at full progress dispatches the
 * next-step signal for the steam category.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaSteamButton : SpaDragButton {
	[SerializeField] Sprite m_Spirte_Normal;
	[SerializeField] Sprite m_Spirte_Drag;
	[SerializeField] Image m_IconImage;
	[SerializeField] Image m_Progress;
	[SerializeField] Transform m_ParticlePos;

	float m_Amount;

	protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnCCDragStart (eventData);

		m_IconImage.sprite = m_Spirte_Drag;
		m_Amount = 0;
		m_Progress.fillAmount = m_Amount;
		m_Progress.gameObject.SetActive (true);

		BackAnimation = false;
		SpaData.CharacterControl.FaceToCamera();
		SpaData.CharacterControl.SetEyeOpenEnable (false);

		CCSound.Play(gameObject, GameAudioType.Spa_Steam, true);

		UpdateParticle ();
	}

	protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnCCDragMove (eventData);
		UpdateParticle ();
	}

	protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnCCDragEnd(eventData);
		CCSound.Stop(gameObject);

		m_IconImage.sprite = m_Spirte_Normal;
		SpaData.Particle.HideSteam ();
		m_Progress.gameObject.SetActive (false);
		SpaData.CharacterControl.SetEyeOpenEnable (true);

		// An exact comparison with 1 works because Update clamps the amount, so only a full bar
		// advances to the next step.
		if (m_Amount == 1)
			m_NextSingal.Dispatch (SpaCategory.Steam);
	}

	void Update(){
		if (!InDrag)
			return;

		Vector3 screenPos = CCTool.GetUIToScreenPos (m_ParticlePos.transform.position);
		if (SpaData.CharacterControl.IsTouchFace (screenPos)) {
			float oldAmount = m_Amount;
			// The amount rises by 0.4 per second of contact, so a full bar needs 2.5 seconds on
			// the face.
			m_Amount += Time.deltaTime * 0.4f;
			m_Amount = Mathf.Clamp (m_Amount, 0, 1);
			m_Progress.fillAmount = m_Amount;

			// The face effect plays only on the frame in which progress first reaches 1.
			if (oldAmount < 1 && m_Amount == 1)
				SpaData.CharacterControl.PlayFaceEffect ();
		}
	}

	void UpdateParticle(){
		Vector3 screenPos = CCTool.GetUIToScreenPos (m_ParticlePos.position);
		SpaData.Particle.ShowSteam (screenPos);
	}
}
