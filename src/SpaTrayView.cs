/*
 * Slides the tray between serialized local positions with an ease-out LeanTween move and calls an
 * optional callback once the move time has elapsed. It also hands out icon anchor transforms by
 * index, returning null for an out-of-range index.
 */
using System;
using UnityEngine;
using System.Collections;

public class SpaTrayView : MonoBehaviour {
	[SerializeField] Vector3 m_StartPos;
	[SerializeField] Vector3 m_EndPos;
	[SerializeField] Vector3 m_TartetPos;

	[SerializeField] Transform[] m_IconPosTranses;


	public void Show(Action endAction = null){
		transform.localPosition = m_StartPos;
		StartCoroutine (MoveTo (m_TartetPos, endAction));
	}
	public void Hide(Action endAction = null){
		StartCoroutine (MoveTo (m_EndPos, endAction));
	}
	IEnumerator MoveTo(Vector3 pos, Action endAction){
		LeanTween.cancel (gameObject);
		// Duration scales with distance: 768 units take 0.5 seconds, so a 384-unit move takes 0.25
		// seconds.
		float moveTime = 0.5f * Vector3.Distance (transform.localPosition, pos) / 768;
		LeanTween.moveLocal (gameObject, pos, moveTime).setEase (LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds (moveTime);

		if (endAction != null)
			endAction ();
	}

	public Transform GetIconPosTrans(int index){
		if (index >= 0 && index < m_IconPosTranses.Length){
			return m_IconPosTranses [index];
		}
		return null;
	}
}
