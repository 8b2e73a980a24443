/*
 * Drives a dye item that fades the character's hair colour toward the colour chosen by
 * hairColorIndex while it is dragged over the hair collider. Drag start freezes the pose, attaches
 * the loading bar and reads the current colour from the hair material. Each move over the collider
 * steps every channel toward the target, writes the colour to the material and updates the bar. On
 * release, the colour is saved into the dress item and HairSalonData. A win runs if the target was
 * reached, total dye time reached maxDragTime, or the hair already had this colour and was brushed
 * long enough. The Dye step-finish signal, which this class also dispatches, disables every dye
 * item.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using DG.Tweening;
using TabTale.Zenmenia;
using TabTale;
using strange.extensions.signal.impl;
using UnityEngine.UI;

public class HairSalonDyeView : HairSalonBaseItem
{
    #region Signals
	[Inject]
	public CCCharacterManager m_CharacterManager { get; set; }
	[Inject]
	public HairSalonStepFinish stepFinishSignal { get; set; }
	[Inject]
	public HairSalonToNextStepSignal toNextStepSignal { get; set; }
	[Inject]
	public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
	#endregion

	public int hairColorIndex = 1;
	public Transform childImage;
	public HairSalonChangeColorLoadingControl loadingC;
	public HairSalonButtonState btnState;
	public GameObject mCollider;
	public AudioSource sound;

	private Material currentMaterial;
	private Color currentColor;
	private Color pTargetColor;
    /// <summary>
    /// Total seconds of dyeing that earn the win on release even if the colour has not fully
    /// reached the target; dragCountTime keeps growing across drags until a win resets it.
    /// </summary>
    private float maxDragTime = 1.5f;
    private float dragCountTime;
	private float sameDragTime;
	private float sameNeedDragTime = 1f;
	private bool initSame;
	private Camera uiCamera;
	private bool hasStop;
	/// <summary>
	/// Which channel the loading bar follows: 1 = red, 2 = green, 3 = blue. maxValue and initValue
	/// hold that channel's distance and starting value, measured on the first colour step of a
	/// drag.
	/// </summary>
	private int index;
	float maxValue;
	float initValue;
	/// <summary>
	/// Records whether the current drag was allowed to begin, so OnCCDragEnd skips its work for a
	/// drag that never started.
	/// </summary>
	private bool canDragOnStart = true;

    protected override void Awake()
    {
        base.Awake();
        uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        pTargetColor = HairSalonData.Instance.getDefaultColorByIndex(hairColorIndex);

		if(btnState != null){
			string str = "HairSalonDye_index_" + hairColorIndex.ToString();
			btnState.isGoldLock = true;
			btnState.InitRVInfo(GameProductID.AllItems, str);
		}
        mCollider.gameObject.SetActive(true);
    }

	protected override void OnEnable ()
	{
		base.OnEnable ();
		mCollider.SetActive(true);

		// Resets the progress tracking and re-enables dragging each time the item is shown,
		// undoing a finished Dye step.
		index = 0;
		maxValue = 0;
		initValue = 0;
		enableDrag = true;
		stepFinishSignal.AddListener (stepFinishHandler);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		stepFinishSignal.RemoveListener (stepFinishHandler);
	}
		
	/// <summary>
	/// Change per second applied to each colour channel; moving one channel from 0 to 1 takes about
	/// 2 s.
	/// </summary>
	private float speed = 0.5f;
	
	private void stepFinishHandler(HairSalonStepType stepType){
		if(stepType == HairSalonStepType.Dye){
			enableDrag = false;
		}
	}

	protected override void OnButtonPress (bool press)
	{
		if(!enableDrag){
			return;
		}
		base.OnButtonPress (press);
	}

	protected override void OnButtonClick()
	{
		if (btnState != null && btnState.IsLocked) {
			btnState.ShowRV ();
			return;
		} 
		if(!enableDrag){
			return;
		}
		base.OnButtonClick();
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		if (btnState != null && btnState.IsLocked) {
			btnState.ShowRV ();
			return;
		} 
		if (!enableDrag) {
			canDragOnStart = false;
			return;
		}
		canDragOnStart = true;
		base.OnBeginDrag(eventData);
		// Restores full size for dragging; OnCCDragEnd shrinks the icon to 0.75 on release.
		childImage.localScale = Vector3.one;
	}

    protected override void OnCCDragStart(PointerEventData eventData)
    {
		if (!enableDrag) {
			return;
		}
        base.OnCCDragStart(eventData);

		switchAnimation.Dispatch(GameData.Instance.CA_Salon_Standby, true);
		var animData = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
		if (animData != null) {
			animData.skipPos (true);
		}
		loadingC.rect.SetParent (transform, false);
		// The loading bar is reparented onto whichever dye item is being dragged, so only one bar
		// is shown at a time.
		loadingC.rect.anchoredPosition = new Vector2(10, 40);
		loadingC.rect.localScale = Vector3.one;
		loadingC.gameObject.SetActive (true);
		loadingC.setPer (0);


		var dressItem = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Hair);
		// A fully transparent stored hair colour means the hair has not been dyed, so a fixed
		// starting colour is used instead of the saved one.
		if (dressItem.hairColor.a == 0f) {
			currentColor = new Color(0.7058824f, 0.47058824f, 0, 1);
		} else {
			currentColor = HairSalonData.Instance.currentHairColor;
		}
		// Compared before the material is read below, so initSame depends on the stored colour
		// while the fade starts from the colour actually on the material.
		initSame = pTargetColor == currentColor;
		var animDressItem = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Hair);
		GameObject hobj = m_CharacterManager.MainCharacter.Dress.GetDressObject(DressCategory.Hair);
		if (hobj != null) {
			SkinnedMeshRenderer hRenderer = hobj.GetComponentInChildren<SkinnedMeshRenderer>();
			if(hRenderer.materials.Length == 2){
				currentMaterial = hRenderer.materials[1];
			}else{
				currentMaterial = hRenderer.materials[0];
			}
			currentColor = currentMaterial.GetColor("_Discolor");
		}
		if (initSame) {
			sameDragTime = 0;
			loadingC.setPer(1);
		}
		hasStop = false;
    }
	
	protected override void OnCCDragMove (PointerEventData eventData)
	{
        base.OnCCDragMove(eventData);
		//raycast
		Vector3 top = new Vector3(Trigger.position.x, Trigger.position.y, -50);
		Vector3 bottom = new Vector3(Trigger.position.x, Trigger.position.y, 50);
		RaycastHit2D hit2D = Physics2D.Linecast(top, bottom);
		if (hit2D.collider != null) {
			if(hit2D.collider.gameObject == mCollider){
				if (CCSound.GetSoundEnable() && sound != null && !sound.isPlaying) {
					sound.Play();
				}
				// After the target is reached, the rest of this drag only keeps the sound playing.
				if(hasStop){
					return;
				}
				if(initSame){
					sameDragTime += Time.deltaTime;
				}else{
					// Exact equality works because ChangeColor snaps each channel to the target
					// value once it comes within 0.02.
					if(currentColor == pTargetColor){
						loadingC.gameObject.SetActive(false);
						HairSalonData.Instance.currentHairColor = currentColor;
						stepFinishSignal.Dispatch (HairSalonStepType.Dye);
						StopDrag();
						hasStop = true;
					}else{
						// The three-argument Color constructor sets alpha to 1.
						currentColor = new Color(ChangeColor(currentColor.r, pTargetColor.r), ChangeColor(currentColor.g, pTargetColor.g), ChangeColor(currentColor.b, pTargetColor.b));
						currentMaterial.SetColor("_Discolor", currentColor);
						dragCountTime += Time.deltaTime;
						// On the first step of a drag, the bar picks the channel with the largest
						// remaining distance; the <= tests give ties to the later channel. For
						// example, r moving from 0.2 to 0.8 at 60 fps is 0.2083 after one step,
						// giving maxValue 0.5917; at r = 0.5 the bar shows (0.5 - 0.2083) / 0.5917
						// ≈ 0.49.
						if(maxValue == 0){
							maxValue = Mathf.Abs(currentColor.r - pTargetColor.r);
							initValue = currentColor.r;
							index = 1;
							if(maxValue <= Mathf.Abs(currentColor.g - pTargetColor.g)){
								maxValue = Mathf.Abs(currentColor.g - pTargetColor.g);
								initValue = currentColor.g;
								index = 2;
							}
							if(maxValue <= Mathf.Abs(currentColor.b - pTargetColor.b)){
								maxValue = Mathf.Abs(currentColor.b - pTargetColor.b);
								initValue = currentColor.b;
								index = 3;
							}
						}
						if(index == 1){
							loadingC.setPer(Mathf.Abs(currentColor.r - initValue)/maxValue);
						}
						if(index == 2){
							loadingC.setPer(Mathf.Abs(currentColor.g - initValue)/maxValue);
						}
						if(index == 3){
							loadingC.setPer(Mathf.Abs(currentColor.b - initValue)/maxValue);
						}
						HairSalonData.Instance.currentHairColor = currentColor;
					}
				}
			}
		}
	}

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!canDragOnStart)
        {
            return;
        }
        base.OnCCDragEnd(eventData);

		childImage.localScale = Vector3.one * 0.75f;
		loadingC.gameObject.SetActive(false);

		var dressItem = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Hair);
		// Writes the colour reached so far back into the dress item, so a partial dye persists
		// after release.
		dressItem.hairColor = currentColor;
		m_CharacterManager.MainCharacter.Dress.SetItemData(dressItem);
		HairSalonData.Instance.currentHairColor = currentColor;

		bool shouldPlayWin = false;
		// Hair that already has this colour wins only after sameNeedDragTime seconds of dragging over
		// it.
		if(initSame){
			if(sameDragTime > sameNeedDragTime){
				shouldPlayWin = true;
				StartCoroutine(delayPlayWinAnmation());
			}
		}else{
			// A partial dye still wins once accumulated dragging reaches 1.5 s, even if the colour
			// has not reached the target.
			if(dragCountTime >= maxDragTime || currentColor == pTargetColor){
				shouldPlayWin = true;
				StartCoroutine(delayPlayWinAnmation());
			}
		}
		if (!shouldPlayWin) {
			var animData = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
			if (animData != null) {
				animData.skipPos (false);
			}
		}
		// Clearing maxValue makes the next drag choose the tracked channel and its start value
		// again.
		maxValue = 0;

    }

    /// <summary>
    /// Moves one channel toward the target by deltaTime * speed and returns the target itself once
    /// within 0.02. For example, 0.5 toward 0.51 at 60 fps becomes 0.5083, which is within 0.02, so
    /// 0.51 is returned.
    /// </summary>
    private float ChangeColor(float origin, float target)
    {
        if(origin > target)
        {
            origin -= Time.deltaTime * speed;
        }
        else if(origin < target)
        {
            origin += Time.deltaTime * speed;
        }
        if(Mathf.Abs(origin - target) < 0.02f)
        {
            return target;
        }
        return origin;
    }

    private IEnumerator delayPlayWinAnmation()
    {
        // Dispatching the Dye step finish first disables dragging on every dye item before the 0.3
        // s pause.
        stepFinishSignal.Dispatch(HairSalonStepType.Dye);
        yield return new WaitForSeconds(0.3f);
        // Clears the accumulated dye time only when a win happens, so unfinished drags keep adding
        // to it.
        dragCountTime = 0;
        toNextStepSignal.Dispatch(HairSalonStepType.Dye);
		completePsSignal.Dispatch();
		switchAnimation.Dispatch(GameData.Instance.CA_Salon_Win, true);
		var animData = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
		if (animData != null) {
			animData.skipPos (false);
		}
	}
}
