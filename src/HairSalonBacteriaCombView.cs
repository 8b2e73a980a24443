/*
 * Bacteria comb tool. While it is dragged, it adds up the time its Trigger is held within 50 units
 * of paoWaterParent on both axes. After showBugNeedTime (1 s) it stops the drag, dispatches a step
 * finish with Direr and opens the "HairSalonFindBug" popup. It does not fire again until the reset
 * signal clears hasShowBug. While a drag lasts, the character plays standby with auto-switch on
 * and the salon animation data skips poses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale;
using strange.extensions.mediation.impl;

public class HairSalonBacteriaCombView : HairSalonBaseItem {
	public RectTransform paoWaterParent;
	private bool hasShowBug = false;
	public AudioSource audio;
	[Inject]
	public HairSalonStepFinish stepFinishSignal{ get; set;}
	[Inject]
	public CCCharacterManager m_CharacterManager{get;set;}
	[Inject]
	public HairSalonBacteriaCombResetSignal resetSignal{get;set;}
	/// <summary>
	/// Reset only when the threshold is reached, not on drag end, so 0.6 s in one drag plus 0.4 s
	/// in a later drag also trigger the find.
	/// </summary>
	private float showBugtime;
	private float showBugNeedTime = 1f;
	protected override void AddListeners(){
		base.AddListeners ();
		resetSignal.AddListener (ResetShowBug);
	}

	protected override void RemoveListeners (){
		resetSignal.RemoveListener (ResetShowBug);
		base.RemoveListeners ();
	}
		
	/// <summary>
	/// A disabled tool ignores the drag entirely, so neither the standby animation nor the pose
	/// skip is applied.
	/// </summary>
	protected override void OnCCDragStart (PointerEventData eventData){
		if (!enableDrag)
			return;
		base.OnCCDragStart (eventData);
		this.switchAnimation.Dispatch (TabTale.Zenmenia.GameData.Instance.CA_Salon_Standby,true);
		HairSalonAnimationData animD = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
		if (animD != null) {
			animD.skipPos (true);
		}
	}

	protected override void OnCCDragEnd (PointerEventData eventData){
		base.OnCCDragEnd (eventData);
		HairSalonAnimationData animD = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
		if (animD != null) {
			animD.skipPos (false);
		}
	}

	protected override void OnCCDragMove(PointerEventData eventData){
		base.OnCCDragMove (eventData);
		if (hasShowBug)
			return;
		if(Mathf.Abs(paoWaterParent.position.x - Trigger.position.x) < 50f){
			if (Mathf.Abs(paoWaterParent.position.y - Trigger.position.y) < 50f) {
				showBugtime += Time.deltaTime;
				// The scrub sound plays only with sound enabled, an assigned source and nothing
				// already playing.
				if (CCSound.GetSoundEnable() && audio!=null && !audio.isPlaying) {
					audio.Play ();
				}
				if (showBugtime >=showBugNeedTime) {
					hasShowBug = true;
					StopDrag ();
					stepFinishSignal.Dispatch (HairSalonStepType.Direr);
					m_MainCtrl.ShowPopup ("HairSalonFindBug");
					showBugtime = 0;
				}
			}
		}


	}
	private void stepFinishHandler(HairSalonStepType stepType){
		if (stepType == HairSalonStepType.Bacteria_comb)
			enableDrag = false;
	}

	/// <summary>
	/// After moving back this tool rests tilted at 30 degrees rather than the base class's 0.
	/// </summary>
	public override void MoveBackFinish(){
		base.MoveBackFinish ();
		transform.localEulerAngles = new Vector3 (0f, 0f, 30f);
	}

	private void ResetShowBug(){
		hasShowBug = false;
	}
}
