/*
 * Runs a drag tool that clears the HairSalonPaoWater items under paoWaterParent. Awake gathers
 * those items and attaches one dripping drop instance to each. While dragging, the base image is
 * hidden, moveTarget is shown, and each item tests for a hit against the trigger point. Each
 * cleared item raises clearWaterSignal, and this class counts those signals. When the count
 * reaches the number of items, the drag is torn down, a pose and completion effect play, and the
 * next step is requested. A Direr step-finish signal disables further dragging.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using DG.Tweening;
using TabTale.Zenmenia;
using TabTale;
using strange.extensions.signal.impl;
using System.Collections.Generic;

public class HairSalonDirerView : HairSalonBaseItem
{
	#region Signals
    [Inject]
    public HairSalonClearWaterSignal clearWaterSignal { get; set; }
    [Inject]
    public HairSalonStepFinish stepFinishSignal { get; set; }
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [Inject]
    public CCCharacterManager m_CharacterManager { get; set; }
	[Inject]
	public HairSalonDyeAnimationSignal animationSignal { get; set; }
	#endregion
	public RectTransform paoWaterParent;
	public RectTransform moveTarget;
	public UnityEngine.UI.Image lineImg;
	public GameObject dropWater;

	private List<HairSalonPaoWater> paoWaterList;
	private int paoLen;
	private int hasClearWaterCount = 0;
    private bool ended;

	protected override void Awake(){
		base.Awake();
		paoWaterList = new List<HairSalonPaoWater>();
		// The item count is read once here, so items added under paoWaterParent later are never
		// counted toward completion.
		paoWaterList.AddRange(paoWaterParent.GetComponentsInChildren<HairSalonPaoWater>());
		paoLen = paoWaterList.Count;
		this.dragRoatationZ = 20;
		for (int i = 0; i < paoLen; i++) {
			HairSalonDropWaterControl drop = getOneDropWater();
			// Each drop waits a random 1.5 to 3 s between falls, so the drips on different items
			// do not stay in step.
			drop.hzTime = Random.Range(1.5f, 3f);
			drop.imgRect.SetParent(paoWaterList[i].waterRect, false);
		}
	}

	protected override void AddListeners()
	{
		base.AddListeners();

        clearWaterSignal.AddListener(clearWaterHandler);
		stepFinishSignal.AddListener (stepFinishHandler);
	}
	
	protected override void RemoveListeners()
	{
		base.RemoveListeners();

        clearWaterSignal.RemoveListener(clearWaterHandler);
		stepFinishSignal.RemoveListener (stepFinishHandler);
	}

    private void clearWaterHandler()
    {
		// Signals arriving after completion are ignored, so extra clears cannot restart the finish
		// sequence.
		if(m_Finished){
			return;
		}
		hasClearWaterCount ++;
		if (hasClearWaterCount >= paoLen) {
			m_Finished = true;
			// Called with a null event to run the same teardown as a release: stopping shakes,
			// hiding moveTarget and restoring the image.
			OnCCDragEnd(null);
			StartCoroutine(delayPlayZhaojingziAnmation());
		}
    }

	private IEnumerator delayPlayZhaojingziAnmation(){
		moveTarget.gameObject.SetActive(false);
		// Waits one frame after hiding moveTarget before switching the character's pose.
		yield return new WaitForEndOfFrame();
		switchAnimation.Dispatch(GameData.Instance.CA_Salon_Zhaojingzi, true);
		var animData = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
		if (animData != null) {
			animData.skipPos (false);
		}
		completePsSignal.Dispatch();
        baseImg.color = Color.white;
        toNextStepSignal.Dispatch(HairSalonStepType.Direr);
    }

	private void stepFinishHandler(HairSalonStepType stepType){
		if(stepType == HairSalonStepType.Direr){
			enableDrag = false;
		}
	}
	
	protected override void OnCCDragStart (PointerEventData eventData)
	{
		if (!enableDrag) {
			return;
		}
		base.OnCCDragStart (eventData);

		// Makes the tool's own image fully transparent while dragging, since moveTarget stands in
		// for it.
		var color = Color.white;
		color.a = 0f;
		baseImg.color = color;
		moveTarget.gameObject.SetActive(true);

        AudioSource sound =  moveTarget.GetComponentInChildren<AudioSource>();
        // The audio under moveTarget is stopped when game sound is turned off.
        if (sound != null && !CCSound.GetSoundEnable())
        {
            sound.Stop();
        }
		
		// animationSignal carries 1 at drag start, 2 on each move and 3 at drag end.
		animationSignal.Dispatch(1);
	}
	
	protected override void OnCCDragEnd (PointerEventData eventData)
	{
		base.OnCCDragEnd (eventData);
		foreach (HairSalonPaoWater paoWater in paoWaterList) {
			paoWater.stopWaterShake();
		}
		animationSignal.Dispatch(3);
		moveTarget.gameObject.SetActive(false);
		baseImg.color = Color.white;

	}
	
	protected override void OnCCDragMove (PointerEventData eventData)
	{
		base.OnCCDragMove (eventData);
		foreach (HairSalonPaoWater paoWater in paoWaterList) {
			paoWater.testClearWaterHit(Trigger);
		}
        animationSignal.Dispatch(2);
    }

    /// <summary>
    /// Each call instantiates a new drop from the dropWater prefab; Awake reparents it onto a water
    /// item.
    /// </summary>
    private HairSalonDropWaterControl getOneDropWater()
    {
        GameObject go = GameObject.Instantiate(dropWater);
        return go.GetComponent<HairSalonDropWaterControl>();
    }
}
