using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shampoo and shower tool. Dragging it over the hair collider for washNeedTime seconds plays the
/// completion effect and moves on from its step.
/// </summary>
public class HairSalonWashView : HairSalonBaseItem
{
	[Inject]
	public HairSalonToNextStepSignal toNextStepSignal { get; set; }
	[Inject]
	public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
	public HairSalonStepType step;
	public GameObject mCollider;

	private float washNeedTime = 1f;
	private float washTime;

	protected override void OnCCDragMove (PointerEventData eventData)
	{
		base.OnCCDragMove (eventData);
		if (m_Finished)
			return;
		Vector3 top = new Vector3(Trigger.position.x, Trigger.position.y, -50);
		Vector3 bottom = new Vector3(Trigger.position.x, Trigger.position.y, 50);
		RaycastHit2D hit2D = Physics2D.Linecast(top, bottom);
		if (hit2D.collider != null && hit2D.collider.gameObject == mCollider) {
			washTime += Time.deltaTime;
			if (washTime >= washNeedTime) {
				m_Finished = true;
				StopDrag ();
				completePsSignal.Dispatch ();
				toNextStepSignal.Dispatch (step);
			}
		}
	}
}
