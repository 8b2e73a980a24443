/*
 * Drives a comb item that changes the character's hairstyle to hairTypeIndex when it is dragged
 * over the hair collider. A locked item shows a rewarded offer instead of dragging. Drag start
 * freezes the character in the standby pose and records whether the current style already matches
 * this comb. Drag move linecasts from the trigger point and accumulates contact time. When the
 * style differs and contact reaches changeTypeNeedTime, the new hair is applied in the current
 * colour and the win sequence runs. When the style already matches, a long enough stroke earns the
 * win on release instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using DG.Tweening;
using TabTale.Zenmenia;
using TabTale;
using strange.extensions.signal.impl;
using UnityEngine.UI;

public class HairSalonCombView : HairSalonBaseItem
{
    #region Signals
	[Inject]
	public CCCharacterManager m_CharacterManager { get; set; }
	[Inject]
	public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
	[Inject]
	public HairSalonAllCompleteSignal completeAllSignal { get; set; }
	#endregion
	public GameObject mCollider;
	public ParticleSystem ps;
    public Material mat;
	public AudioSource sound;

	/// <summary>
	/// Seconds of contact with the hair collider needed before the style switches.
	/// </summary>
	private float changeTypeNeedTime = 1f;
	/// <summary>
	/// Seconds of contact needed to earn the win when the hair already has this style.
	/// </summary>
	private float sameNeedDragTime = 1f;
	private float showChangetime;
	private bool hasChange;
    public int hairTypeIndex;
	public HairSalonButtonState btnState;
	
	private int currentHireType;
	private Camera uiCamera;
	private Color hairColor;
	private bool initSame;
	private float sameDragTime;

    protected override void Awake()
    {
        base.Awake();
        uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();

		if(btnState != null){
			string str = "HairSalonComb_index_" + hairTypeIndex.ToString();
			btnState.isGoldLock = true;
			btnState.InitRVInfo(GameProductID.HairSalon, str);
		}
        mCollider.gameObject.SetActive(true);
    }
	
	protected override void OnEnable()
	{
		base.OnEnable();
        mCollider.gameObject.SetActive(true);
	}

	/// <summary>
	/// Locked items only open the rewarded offer and never reach the base click handling.
	/// </summary>
	protected override void OnButtonClick()
	{
		if (btnState != null && btnState.IsLocked) {
			btnState.ShowRV ();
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
		base.OnBeginDrag(eventData);
		transform.localEulerAngles = Vector3.zero;
	}

	protected override void OnCCDragStart (PointerEventData eventData)
	{
		if (!enableDrag) {
			return;
		}
		base.OnCCDragStart (eventData);

		switchAnimation.Dispatch(GameData.Instance.CA_Salon_Standby, true);
		// skipPos(true) here is undone by skipPos(false) either on release or at the end of the
		// win sequence.
		var animData = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
		if (animData != null) {
			animData.skipPos (true);
		}

		var dressItem = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Hair);
		hairColor = dressItem.hairColor;
		// The particle tint is set only when the system is switched on here, using the hair colour
		// read at this drag start.
		if (!ps.gameObject.activeSelf) {
			ps.gameObject.SetActive(true);
            if (mat != null)
            {
                mat.SetColor("_Discolor", hairColor);
            }
		}
		
		currentHireType = HairSalonData.Instance.currentHireType;
		// Fixed for the whole drag, so a style change during the drag does not move it into the
		// same-style branch.
		initSame = currentHireType == hairTypeIndex;
		sameDragTime = 0f;
		// showChangetime is cleared only when a different comb is dragged, so contact time adds up
		// across repeated drags of the same comb: 0.6 s, a release, then 0.4 s more still reaches
		// the 1 s switch.
		if (HairSalonData.Instance.currentDrageHireType != hairTypeIndex) {
			HairSalonData.Instance.currentDrageHireType = hairTypeIndex;
			showChangetime = 0;
		}
	}
	
	protected override void OnCCDragMove (PointerEventData eventData)
	{
		base.OnCCDragMove (eventData);
		//raycast
		Vector3 top = new Vector3(Trigger.position.x, Trigger.position.y, -50);
		Vector3 bottom = new Vector3(Trigger.position.x, Trigger.position.y, 50);
		RaycastHit2D hit2D = Physics2D.Linecast(top, bottom);
		if (hit2D.collider != null) {
			if(hit2D.collider.gameObject == mCollider){
				if (CCSound.GetSoundEnable() && sound != null && !sound.isPlaying) {
					sound.Play();
				}
				if (!ps.gameObject.activeSelf) {
					ps.gameObject.SetActive(true);
					ps.Play();
				} else {
					if(!ps.isPlaying){
						ps.Play();
					}
				}
				if(initSame){
					sameDragTime += Time.deltaTime;
				}else{
					// After this drag has already switched the style, further contact does nothing
					// more.
					if(hairTypeIndex == currentHireType){
						return;
					}
					showChangetime += Time.deltaTime;
					if(showChangetime >= changeTypeNeedTime){
						//on change hair end
						currentHireType = hairTypeIndex;
						HairSalonData.Instance.currentHireType = currentHireType;
						Color hColor;
						// The replacement hair keeps the colour of the current hair item, so
						// changing the style does not reset a dye.
						var hair = new CCDressItemData (DressType.Bridge, DressCategory.Hair, currentHireType, 1);
						var dressItem = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Hair);
						hair.hairColor = dressItem.hairColor;
						hColor = dressItem.hairColor;
						m_CharacterManager.MainCharacter.Dress.AddDress(hair);
						GameObject hobj = m_CharacterManager.MainCharacter.Dress.GetDressObject(DressCategory.Hair);
						if (hobj != null) {
							SkinnedMeshRenderer hRenderer = hobj.GetComponentInChildren<SkinnedMeshRenderer>();
							// A hair mesh with exactly two materials takes the colour on its
							// second material; any other count uses the first.
							if(hRenderer.materials.Length == 2){
								hRenderer.materials[1].SetColor("_Discolor", hColor);
							}else{
								hRenderer.materials[0].SetColor("_Discolor", hColor);
							}
						}
						StartCoroutine(delayPlayWinAnmation());
						// Ends the drag at once, so OnCCDragEnd sees the style already switched
						// and leaves the pose to the coroutine.
						StopDrag();
					}
				}
			}
		}
	}

	private IEnumerator delayPlayWinAnmation(){
		// Both completion signals go out immediately, and the win pose follows 0.5 s later.
		completePsSignal.Dispatch();
		completeAllSignal.Dispatch();
		yield return new WaitForSeconds(0.5f);
		switchAnimation.Dispatch(GameData.Instance.CA_Salon_Win, true);
		var animData = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
		if (animData != null) {
			animData.skipPos (false);
		}
	}

	protected override void OnCCDragEnd (PointerEventData eventData)
	{
		base.OnCCDragEnd (eventData);
		if (ps.gameObject.activeSelf) {
			ps.gameObject.SetActive(false);
		}

		if(initSame){
			// Requires strictly more than sameNeedDragTime, so exactly 1 s of contact is not
			// enough.
			if(sameDragTime > sameNeedDragTime){
				StartCoroutine(delayPlayWinAnmation());
			}else{
				var animData = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
				if (animData != null) {
					animData.skipPos (false);
				}
			}
		}else{
			// When the style did change, the win coroutine releases the pose, so this branch
			// handles only an unfinished attempt.
			if(currentHireType != hairTypeIndex){
				var animData = m_CharacterManager.MainCharacter.Animation.SceneAnimData as HairSalonAnimationData;
				if (animData != null) {
					animData.skipPos (false);
				}
			}
		}
	}
}
