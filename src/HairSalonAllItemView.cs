/*
 * Holds the salon tool panels and moves between them. A step signal slides the panel down by 300
 * units over exitTime. When that tween ends, exitComplete swaps in the tool rectangle for the
 * following step and slides the panel back to 0. The mask object stays active from the step signal
 * until the slide back finishes. Each completed-step particle signal raises stepCount, which the
 * scene manager reads as progress.
 */
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public class HairSalonAllItemView : GameView {
	public RectTransform shampooRect;
	public RectTransform showerRect;
	public RectTransform direrRect;
	public RectTransform bacteria_combRect;
	public RectTransform dyeRect;
	public RectTransform combRect;
	public RectTransform midRightRect;
	public HairSalonToggleGroup toggleG;
	public Image plateRect;
	public ParticleSystem ps;
	/// <summary>
	/// Raised once per particle-complete dispatch; the scene divides it by 6 for progress.
	/// </summary>
	public int stepCount = 0;

	[Inject]
	public HairSalonToNextStepSignal toNextStepSignal{ get; set;}
	[Inject]
	public CCCharacterManager m_CharacterManager{get;set;}
	[Inject]
	public HairSalonPlayCompletePSSignal completePsSignal{get;set;}
	[SerializeField]
	private GameObject m_Mask;
	/// <summary>
	/// Last step handled; the same step dispatched twice starts no second slide.
	/// </summary>
	private HairSalonStepType m_CurStep = HairSalonStepType.None;
	private float exitTime = 0.5f;
	protected override void AddListeners(){
		base.AddListeners ();
		toNextStepSignal.AddListener (toNextStepHandler);
		completePsSignal.AddListener (playCompletePSHandler);
	}

	protected override void RemoveListeners(){
		base.RemoveListeners ();
		toNextStepSignal.RemoveListener (toNextStepHandler);
		completePsSignal.RemoveListener (playCompletePSHandler);
	}

	/// <summary>
	/// Each case maps the step just received to the panel that follows it, for example Shampoo
	/// slides out and comes back as Shower. Dye is always paired with toggle 0 and Comb with toggle
	/// 1.
	/// </summary>
	private void toNextStepHandler(HairSalonStepType stepType){
		if (m_CurStep == stepType)
			return;		
		m_CurStep = stepType;
		switch (stepType) {
		case HairSalonStepType.Shampoo:
			LeanTween.moveLocalY (gameObject, -300f, exitTime).setEase (LeanTweenType.easeInBack).setOnComplete(exitComplete).setOnCompleteParam(HairSalonStepType.Shower);
			break;
		case HairSalonStepType.Shower:
			LeanTween.moveLocalY (gameObject, -300f, exitTime).setEase (LeanTweenType.easeInBack).setOnComplete(exitComplete).setOnCompleteParam(HairSalonStepType.Direr);
			break;
		case HairSalonStepType.Direr:
			LeanTween.moveLocalY (gameObject, -300f, exitTime).setEase (LeanTweenType.easeInBack).setOnComplete(exitComplete).setOnCompleteParam(HairSalonStepType.Bacteria_comb);
			break;
		case HairSalonStepType.Bacteria_comb:
			LeanTween.moveLocalY (gameObject, -300f, exitTime).setEase (LeanTweenType.easeInBack).setOnComplete(exitComplete).setOnCompleteParam(HairSalonStepType.Dye);
			toggleRect(0);
			break;
		case HairSalonStepType.Dye:
			LeanTween.moveLocalY (gameObject, -300f, exitTime).setEase (LeanTweenType.easeInBack).setOnComplete(exitComplete).setOnCompleteParam(HairSalonStepType.Comb);
			toggleRect(1);
			break;

		// Comb leads back to Dye, so the last two panels alternate.
		case HairSalonStepType.Comb:
			LeanTween.moveLocalY (gameObject, -300f, exitTime).setEase (LeanTweenType.easeInBack).setOnComplete(exitComplete).setOnCompleteParam(HairSalonStepType.Dye);
			toggleRect(0);
			break;
		}
		m_Mask.gameObject.SetActive (true);
	}

	/// <summary>
	/// Simulate(0) resets the effect so Play starts it from the beginning; stepCount counts every
	/// dispatch, repeats included.
	/// </summary>
	private void playCompletePSHandler(){
		if (!ps.gameObject.activeSelf) {
			ps.gameObject.SetActive (true);
		}
		ps.Simulate (0f);
		stepCount++;
		ps.Play ();
		CCSound.Play (GameAudioType.hairSalon_changeType);
	}

	/// <summary>
	/// nextStep is the boxed step passed through setOnCompleteParam. The Dye case also hides the
	/// comb panel so the Dye and Comb panels can swap back and forth.
	/// </summary>
	private void exitComplete(object nextStep){
		HairSalonStepType stepType = (HairSalonStepType)nextStep;
		switch (stepType) {
		case HairSalonStepType.Shower:
			this.shampooRect.gameObject.SetActive (false);
			this.showerRect.gameObject.SetActive (true);
			// Entering the shower step also hides the messy hair overlay on the body.
			m_CharacterManager.MainCharacter.Dress.body.toggleMessyHairVisable (false, Color.white);
			break;
		case HairSalonStepType.Direr:
			this.showerRect.gameObject.SetActive (false);
			this.direrRect.gameObject.SetActive (true);
			break;
		case HairSalonStepType.Bacteria_comb:
			this.direrRect.gameObject.SetActive (false);
			this.bacteria_combRect.gameObject.SetActive (true);
			break;
		case HairSalonStepType.Dye:
			this.bacteria_combRect.gameObject.SetActive (false);
			this.dyeRect.gameObject.SetActive (true);
			this.combRect.gameObject.SetActive (false);
			plateRect.rectTransform.SetSize (new Vector2(960f,128f));
			break;
		case HairSalonStepType.Comb:
			this.dyeRect.gameObject.SetActive (false);
			this.combRect.gameObject.SetActive (true);
			plateRect.rectTransform.SetSize (new Vector2(960f,128f));
			// Entering comb resets the dragged hair type in the shared data to 0.
			HairSalonData.Instance.currentDrageHireType = 0;
			break;
		}
		LeanTween.moveLocalY (gameObject, 0f, exitTime).setEase (LeanTweenType.easeOutBack).setOnComplete(onShowEndHandler);
	}

	/// <summary>
	/// Releases the lock set in toggleRect and hides the mask once the panel is back in place.
	/// </summary>
	private void onShowEndHandler(){
		toggleG.setlock (false);
		m_Mask.gameObject.SetActive (false);
	}

	/// <summary>
	/// On first showing only, the right panel is activated and placed with two zero-length tweens
	/// ending at local x 0. The chosen toggle is then turned on, the other is turned off, and the
	/// group stays locked until onShowEndHandler.
	/// </summary>
	private void toggleRect(int index){
		if(!midRightRect.gameObject.activeSelf){
			midRightRect.gameObject.SetActive(true);
			LeanTween.moveLocalX(midRightRect.gameObject,150f,0f);
			LeanTween.moveLocalX(midRightRect.gameObject,0f,0f).setEase(LeanTweenType.easeOutBack);
		}
		if (index == 0) {
			toggleG.onByIndex (0, true);
			toggleG.onByIndex (1, false);
		} else {
			toggleG.onByIndex (0, false);
			toggleG.onByIndex (1, true);
		}
		toggleG.setlock (true);
	}
}
