/*
 * Drives a draggable pouch tool in the spa scene. While the icon is dragged over the character's
 * head collider, it paints at the hit texture coordinate through the character's main paint kit.
 * It also marks as finished any pending target point in the shared pouch data that lies close to
 * the hit. Start clears that shared data, so progress restarts whenever the button starts. The
 * erase and face effect fire during a move once the last point is reached. The next-step signal
 * for the pouch category is dispatched at drag end only if the set became complete during that
 * drag.
 */
using UnityEngine;

public class SpaPouchButton : SpaDragButton {
	[SerializeField] GameObject m_Shadow;
	[SerializeField] public Texture2D brushMask;
	[SerializeField] public Texture2D canvasMask;
	[SerializeField] SpaCategory m_category;

	Collider m_TargetCollider;
	TabTale.Zenmenia.TallenorMakeupPaintKit m_MainMakeupKit;
	bool m_Finished;
	bool PlayedEffect;

	protected override void Start(){
		base.Start ();
		BackAnimation = false;
		m_TargetCollider = SpaData.CharacterControl.HeadCollider;
		SpaData.Instance.m_PouchData.Clear ();
		m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
	}
	protected override void OnButtonPress(bool press)
	{
		base.OnButtonPress(press);

		Vector3 scale = press ? (Vector3.one * 1.1f) : (Vector3.one);
		m_Icon.localScale = scale;
		m_Shadow.transform.localScale = scale;

		if (press)
		{
			SpaData.CharacterControl.FaceToCamera();
		}
	}


	protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnCCDragStart (eventData);

		m_Shadow.SetActive (false);
		SpaData.CharacterControl.SetEyeOpenEnable (false);
		SpaData.CharacterControl.ShowPouchGuide ();

		CCSound.Play(gameObject, GameAudioType.Spa_Pouch, true);

		// Remembers whether every point was already done before this drag, so completion effects
		// and the next signal belong only to the drag that finishes the set.
		m_Finished = IsFinished ();
	}

	protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnCCDragMove (eventData);

		bool finished = IsFinished ();
		if (!finished)
			Paint ();
		
		// PlayedEffect is only ever set to true in this class, so the erase and face effect run at
		// most once per button instance.
		if (!m_Finished && !PlayedEffect && finished) {
			PlayedEffect = true;
			SpaData.CharacterControl.EraseTextures (SpaCategory.Pouch);
			SpaData.CharacterControl.PlayFaceEffect ();
		}
	}

	protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnCCDragEnd (eventData);

		m_Shadow.SetActive (true);

		SpaData.CharacterControl.SetEyeOpenEnable (true);
		SpaData.CharacterControl.HidePimpleGuide ();
		SpaData.CharacterControl.Character.Animation.PlayAnimation (TabTale.Zenmenia.GameData.Instance.CA_Spa_Standby_Loop);

		if (!m_Finished && IsFinished()) {
			m_NextSingal.Dispatch (SpaCategory.Pouch);
		}

		CCSound.Stop(gameObject);
		m_MainMakeupKit.PaintEnd();
	}

	void Paint(){
		Vector3 screenPos = CCTool.GetUIToScreenPos (m_Icon.transform.position);
		RaycastHit hit = CCCollider.GetColliderHit (m_TargetCollider, screenPos);

		if (hit.collider != null){
			PaintPouch (hit.textureCoord, screenPos);
		}
	}

	void PaintPouch(Vector2 pTargetPos, Vector3 screenPos){
		m_MainMakeupKit.Paint(pTargetPos);

		SpaItemData items = SpaData.Instance.m_PouchData;
		int count = items.m_PosData.Count;
		for (int i = 0; i < count; i++) {
			if (items.IsFinished (i))
				continue;
			
			Vector2 targetPos = SpaData.Instance.m_PouchData.m_PosData [i];
			// A squared distance below 0.0005 means the hit lies within about 0.022 in texture
			// coordinates. Because of the break, a paint call marks at most one point.
			if (Vector2.SqrMagnitude (targetPos - pTargetPos) < 0.0005f) {
				items.AddFinished (i);
				SpaData.CharacterControl.ShowPouchGuide ();
				break;
			}
		}
	}

	bool IsFinished(){
		return SpaData.Instance.m_PouchData.IsAllFinished ();
	}
}
