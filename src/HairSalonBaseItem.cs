/*
 * Base for draggable salon tools. During a drag it shows dragSp in baseImg and tilts the tool, and
 * when the move back finishes it restores the stored sprite and zero rotation. Awake overwrites
 * baseSp with baseImg's current sprite, so the inspector value of baseSp is replaced.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public class HairSalonBaseItem : CCDragButton {
	public Image baseImg;
	public Sprite baseSp;
	public Sprite dragSp;
	[SerializeField]
	protected bool m_EnableDrag = true;
	[Inject]
	public HairSalonSwitchAnimationSignal switchAnimation{ get; set;}

	public RectTransform Trigger;
	/// <summary>
	/// Tilt in degrees used while dragging; 0 or less falls back to 30.
	/// </summary>
	protected float dragRoatationZ = 0;

	/// <summary>
	/// Wraps the serialized m_EnableDrag so the inspector value is the starting state.
	/// </summary>
	public bool enableDrag{
		get{ return m_EnableDrag;}
		set{ m_EnableDrag = value;}
	}

	protected bool m_Finished;

	protected override void Awake(){
		base.Awake ();
		baseSp = baseImg.sprite;
	}

	public override void OnBeginDrag (PointerEventData eventData){
		base.OnBeginDrag (eventData);
		if (dragSp != null) {
			baseImg.sprite = dragSp;
			// SetNativeSize resizes the image to the new sprite's own size, both when dragging
			// starts and when it ends.
			baseImg.SetNativeSize ();
		}
		transform.localEulerAngles = new Vector3 (0, 0, dragRoatationZ>0?dragRoatationZ:30f);
	}

	public override void MoveBackFinish(){
		base.MoveBackFinish ();
		if (dragSp != null) {
			baseImg.sprite = baseSp;
			baseImg.SetNativeSize ();
		}
		transform.localEulerAngles = new Vector3 (0, 0, 0);
	}
}
