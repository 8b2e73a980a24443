/*
 * Runs the hair salon scene. On entry it puts the main character on the salon animator, swaps the
 * hair to a messy material and keeps the original material in currentMaterial. On exit it restores
 * the hair, veil and bouquet and reports progress. Step changes arrive through injected signals:
 * toNextHandler swaps the real hair for instantiated moving-hair and dripping-water objects at the
 * shampoo step and brings the real hair back at the dryer step. dyeAniamtionSwitch and
 * waterClearHandler work on those objects. The next button stays hidden until the all-complete
 * signal, and clicking it enters the make-up scene.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

public class GameHairSalonScenceManager : CCSceneBase {
	public CCButton nextBtn;
	public HairSalonAllItemView allItemView;
	private Transform mCharacterTrans;
	private CCCharacterAnimation mAnimCtrl;
	/// <summary>
	/// Share of steps done, computed from allItemView.stepCount in PlayEnd and reported to the
	/// score data.
	/// </summary>
	private float process = 0f;
	/// <summary>
	/// Hair color read from the character's hair item in PlayInit and used as the _Discolor tint on
	/// the original, messy and moving-hair materials.
	/// </summary>
	private Color hairColor;
	[Inject]
	public HairSalonSwitchAnimationSignal switchAnimation{ get; set;}
	[Inject]
	public HairSalonAllCompleteSignal completeAllSignal{ get; set;}
	[Inject]
	public HairSalonToNextStepSignal toNextStepSignal{get;set;}
	[Inject]
	public HairSalonDyeAnimationSignal dyeAnimationSignal{get;set;}
	[Inject]
	public HairSalonDyeWaterClearSignal waterClearSignal{get;set;}

	/// <summary>
	/// The hair renderer's own material, captured in PlayInit before the messy material replaces
	/// it; it is put back at the shampoo step and in PlayEnd.
	/// </summary>
	private Material currentMaterial;
	/// <summary>
	/// These three are only assigned at the shampoo step, so before that the dye animation signals
	/// are ignored by the null guard in dyeAniamtionSwitch.
	/// </summary>
	private HairMoveAnimationControl moveHairControl;
	private HairMoveAnimationControl moveWaterControl;
	private HairSalonDyeWaterHideControl dropWaterControl;
	/// <summary>
	/// Last step handled; a repeated dispatch of the same step is ignored.
	/// </summary>
	private HairSalonStepType m_CurStep = HairSalonStepType.None;
	/// <summary>
	/// RemoveListeners must detach the same five handlers attached here, or the signals keep
	/// calling into this scene after it ends.
	/// </summary>
	protected override void AddListeners(){
		base.AddListeners ();
		switchAnimation.AddListener (switchAnimationHandler);
		completeAllSignal.AddListener (allCompleteHanlder);
		toNextStepSignal.AddListener(toNextHandler);
		dyeAnimationSignal.AddListener(dyeAniamtionSwitch);
		waterClearSignal.AddListener (waterClearHandler);
	}

	protected override void RemoveListeners(){
		base.RemoveListeners ();
		switchAnimation.RemoveListener (switchAnimationHandler);
		completeAllSignal.RemoveListener (allCompleteHanlder);
		toNextStepSignal.RemoveListener(toNextHandler);
		dyeAnimationSignal.RemoveListener(dyeAniamtionSwitch);
		waterClearSignal.RemoveListener (waterClearHandler);
	}

	/// <summary>
	/// The auto-switch flag is set before the clip starts, so each sender decides the flag together
	/// with the clip it asks for.
	/// </summary>
	private void switchAnimationHandler(CCAnimationData animationD,bool autoSwitch){
		GameData data = GameData.Instance;
		m_CharacterManager.MainCharacter.Animation.SetAutoSwithEnable (autoSwitch);
		m_CharacterManager.MainCharacter.Animation.PlayAnimation (animationD);
	}

	/// <summary>
	/// The active-state guard makes this run its body once per visit: later all-complete dispatches
	/// neither replay the button effect nor reset winIncrease, which is set to baseWinIncrease
	/// (0.05).
	/// </summary>
	private void allCompleteHanlder(){
		if (!nextBtn.gameObject.activeSelf) {
			nextBtn.gameObject.SetActive (true);
			nextBtn.GetComponent<NextButtonShowControl> ().playEffect (true, true);
			HairSalonData.Instance.winIncrease = HairSalonData.baseWinIncrease;
		}
	}

	private void toNextHandler(HairSalonStepType stepType){
		if (m_CurStep == stepType)
			return;
		m_CurStep = stepType;
		// At shampoo the real hair gets its original material back and is hidden. Two prefabs
		// loaded from Resources take its place, and the moving hair is tinted with the same
		// hairColor.
		if (stepType == HairSalonStepType.Shampoo) {
			GameObject dressObj = m_CharacterManager.MainCharacter.Dress.GetDressObject (DressCategory.Hair);
			if (dressObj != null) {
				SkinnedMeshRenderer hairRenderer = dressObj.GetComponentInChildren<SkinnedMeshRenderer> ();
				hairRenderer.material = currentMaterial;
			}
			dressObj.gameObject.SetActive (false);
			GameObject moveObj = GameObject.Instantiate (Resources.Load ("drop/moveHair", typeof(GameObject))) as GameObject;
			GameObject moveWaterObj =  GameObject.Instantiate (Resources.Load ("drop/moveDropWater", typeof(GameObject))) as GameObject;
			Vector3 pos = m_CharacterManager.MainCharacter.Dress.transform.position;
			moveHairControl = moveObj.GetComponentInChildren<HairMoveAnimationControl> ();
			moveWaterControl = moveWaterObj.GetComponentInChildren<HairMoveAnimationControl> ();
			dropWaterControl = moveWaterObj.GetComponentInChildren<HairSalonDyeWaterHideControl> ();
			SkinnedMeshRenderer smr = moveObj.GetComponentInChildren<SkinnedMeshRenderer> ();
			if (smr.material != null) {
				smr.material.SetColor ("_Discolor", hairColor);
			}
			this.switchAnimation.Dispatch (GameData.Instance.CA_Salon_Zhayanjing,false);
		} else if (stepType == HairSalonStepType.Direr) {
			GameObject dressObj = m_CharacterManager.MainCharacter.Dress.GetDressObject (DressCategory.Hair);
			if (dressObj != null) {
				dressObj.gameObject.SetActive (true);
				moveHairControl.gameObject.SetActive (false);
				moveWaterControl.gameObject.SetActive (false);
			}
		}
		// Runs after every step change, including steps with no branch above: the current drag is
		// cleared and touch is turned back on.
		CCDragButton.m_CurDrag = null;
		GameMainController.Instance.SetTouchEnable (true);
	}

	/// <summary>
	/// Type 1 starts both moving animations and type 3 ends them; any other value does nothing.
	/// </summary>
	private void dyeAniamtionSwitch(int type){
		if (moveHairControl == null || moveWaterControl == null)
			return;
		switch (type) {
		case 1:
			moveHairControl.beginStart ();
			moveWaterControl.beginStart ();
			break;
		case 3:
			moveHairControl.beginEnd ();
			moveWaterControl.beginEnd ();
			break;
		}
	}

	/// <summary>
	/// The index is handed unchanged to the dripping-water control made at the shampoo step.
	/// </summary>
	private void waterClearHandler(int index){
		dropWaterControl.hideByIndex (index);
	}

	/// <summary>
	/// The hair item is replaced by a Bridge hair item carrying the current color before the hair
	/// object is fetched, so targetObj and currentMaterial belong to the new hair.
	/// </summary>
	protected override void PlayInit (){
		base.PlayInit ();
		mCharacterTrans = m_CharacterManager.MainCharacter.transform;
		mCharacterTrans.localPosition = new Vector3 (0, -0.45f, 0);
		mAnimCtrl = m_CharacterManager.MainCharacter.Animation;
		mAnimCtrl.SetAnimatorController ("wedding_hairsalon_animator");
		mAnimCtrl.SetAnimationData (new HairSalonAnimationData ());
		mAnimCtrl.SetAutoSwithEnable (true);
		mAnimCtrl.SwitchAnimation ();
		mAnimCtrl.PlayAnimation (GameData.Instance.CA_Salon_Zhaojingzi);
		CCDressItemData bridgeData = new CCDressItemData (DressType.Bridge, DressCategory.Hair,1, 1);
		CCDressItemData hairData = m_CharacterManager.MainCharacter.Dress.GetDressItem (DressCategory.Hair);
		bridgeData.hairColor = hairData.hairColor;
		hairColor = hairData.hairColor;
		m_CharacterManager.MainCharacter.Dress.AddDress (bridgeData);
		GameObject targetObj = m_CharacterManager.MainCharacter.Dress.GetDressObject (DressCategory.Hair);
		if (targetObj != null) {
			SkinnedMeshRenderer hairRenderer = targetObj.GetComponentInChildren<SkinnedMeshRenderer> ();
			currentMaterial = hairRenderer.material;
			currentMaterial.SetColor ("_Discolor", hairColor);
			// The messy material is loaded from Resources, tinted with hairColor and shown in
			// place of the original until the shampoo step.
			Material paoMat = Resources.Load ("messyhair/Materials/messyhair_001", typeof(Material)) as Material;
			hairRenderer.material = paoMat;
			paoMat.SetColor ("_Discolor", hairColor);
		}
		m_CharacterManager.MainCharacter.Dress.SetObjectEnable (DressCategory.Veil, false);
		m_CharacterManager.MainCharacter.Dress.body.toggleMessyHairVisable (true, hairColor);
		// Resets the shared salon state for this visit: hair type 1, the current color and a zero
		// win increase.
		HairSalonData.Instance.currentHireType = 1;
		HairSalonData.Instance.currentHairColor = hairColor;
		HairSalonData.Instance.clearWinIncrease ();
	}

	protected override void PlayStart(){
		base.PlayStart ();
		// Hidden at start; only allCompleteHanlder shows it again.
		nextBtn.gameObject.SetActive (false);
		m_CharacterManager.MainCharacter.Dress.SetObjectEnable (DressCategory.Bouquets, false);
	}

	protected override void PlayEnd (){
		// Progress is finished steps over six, for example 4 steps give 4 / 6 ≈ 0.667; the
		// snapshot is taken only if the next button is showing, that is, after all-complete.
		process = allItemView.stepCount * 1f / 6f;
		WeddingScoreData.Instance.UpdateProgress (GameSceneID.HairSalon, process);
		if (nextBtn.gameObject.activeSelf) {
			CharacterSnapshotControl.ShotHairSalonScene ();
		}
		base.PlayEnd ();
		CCDressItemData hairData = m_CharacterManager.MainCharacter.Dress.GetDressItem (DressCategory.Hair);
		m_CharacterManager.MainCharacter.Dress.SetObjectEnable (DressCategory.Hair, true);
		m_CharacterManager.MainCharacter.Dress.body.loadColor(DressCategory.Hair,m_CharacterManager.MainCharacter.Dress);
		m_CharacterManager.MainCharacter.Dress.SetObjectEnable (DressCategory.Veil, true);
		m_CharacterManager.MainCharacter.Dress.body.toggleMessyHairVisable( false, Color.white);
		GameObject targetObj = m_CharacterManager.MainCharacter.Dress.GetDressObject (DressCategory.Hair);
		if (targetObj != null) {
			SkinnedMeshRenderer hairRenderer = targetObj.GetComponentInChildren<SkinnedMeshRenderer> ();
			Material curM = hairRenderer.material;
			// The original material goes back only while the renderer still holds the messy
			// material, checked by name; any other material is left alone.
			if (curM != currentMaterial && curM.name.IndexOf("messyhair_001")>-1) {
				hairRenderer.material = currentMaterial;
			}
		}
		m_CharacterManager.MainCharacter.Dress.SetObjectEnable (DressCategory.Bouquets, true);
	}

	protected override void OnButtonClick (CCButton button){
		base.OnButtonClick (button);
		// The enter state is recorded as a done click before make-up is entered.
		if (button.ButtonID == GameButtonID.Scene_Next) {
			CCBehavior.SetSceneState (SceneEnterEventType.From_Done_Click, GameSceneID.MakeUp);
			GameMainController.EnterScene (GameSceneID.MakeUp);
		}
	}
}
