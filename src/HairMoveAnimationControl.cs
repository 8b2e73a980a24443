/*
 * Plays a three-part legacy Animation sequence whose clip names are built in Awake as base_str
 * plus "_start", "_loop" and "_end". Each begin method does nothing while the object is inactive
 * or its clip is already current, stops any running coroutine, then starts CoroutinePlay. The
 * start clip leads into the loop after its length, the loop coroutine waits until it is replaced,
 * and the end clip clears m_CurrAnimData so a later start or end can play again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

public class HairMoveAnimationControl : GameView {
	private Animation m_animation;
	/// <summary>
	/// Read only in Awake to build clip names; changing it later has no effect.
	/// </summary>
	public string base_str = string.Empty;
	private string start_str = "start";
	private string loop_str = "loop";
	private string end_str = "end";
	private CCAnimationData m_CurrAnimData;
	private CCAnimationData startA;
	private CCAnimationData loopA;
	private CCAnimationData endA;
	private Coroutine m_Coroutine;

	void Awake(){
		m_animation = GetComponent<Animation> ();
		startA = new CCAnimationData (base_str+"_"+start_str,string.Empty,WrapMode.Once);
		loopA = new CCAnimationData(base_str+"_"+loop_str,string.Empty,WrapMode.Loop);
		endA = new CCAnimationData (base_str+"_"+end_str,string.Empty,WrapMode.Once);
	}

	public void beginStart(){
		if (!gameObject.activeSelf)
			return;
		// A repeated beginStart while the start clip is current neither restarts nor interrupts
		// it.
		if (m_CurrAnimData == startA)
			return;
		if (m_Coroutine != null) {
			StopCoroutine (m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine (CoroutinePlay(startA));
	}

	public void beginLoop(){
		if (!gameObject.activeSelf)
			return;
		if (m_CurrAnimData == loopA)
			return;
		if (m_Coroutine != null) {
			StopCoroutine (m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine (CoroutinePlay(loopA));
	}

	public void beginEnd(){
		if (!gameObject.activeSelf)
			return;
		if (m_CurrAnimData == endA)
			return;
		if (m_Coroutine != null) {
			StopCoroutine (m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine (CoroutinePlay(endA));
	}

	public IEnumerator CoroutinePlay(CCAnimationData pAnimData){
		// A missing clip is logged and m_CurrAnimData is left unchanged, so the same request can
		// be tried again.
		AnimationClip animClip = m_animation.GetClip (pAnimData.AnimName);
		if(animClip == null){
			Debug.LogError("Animation lost : " + pAnimData.AnimName);
			yield break;
		}
		m_CurrAnimData = pAnimData;
		m_animation.Stop ();
		m_animation.wrapMode = pAnimData.mWrapMode;
		m_animation.CrossFade(pAnimData.AnimName,0.1f);
		float AniLength = animClip.length;
		// A looping clip never reaches the code below; only a later begin call stopping this
		// coroutine ends it.
		if(pAnimData.mWrapMode == WrapMode.Loop)
		{
			while(true){
				yield return new WaitForSeconds(AniLength);
			}
		}

		yield return new WaitForSeconds(AniLength);
		if (pAnimData == startA) {
			this.beginLoop ();
		} else if(pAnimData == endA) {
			m_CurrAnimData = null;
		}
	}
}
