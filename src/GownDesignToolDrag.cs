/*
 * Drives the draggable ruler in the gown measuring stage, where the player drags it onto a
 * highlighted target for each of five measurements. InitCurTip receives the current measure step
 * from measureSignal and selects the target, its collider and its tip images through StepInit,
 * delaying steps 2 to 5 with FinalRulerAnim. While dragging, OnCCDragMove waits for the pointer to
 * touch the target's collider, then plays the animation, sends the ruler back and dispatches
 * measureFinishSignal. MoveBackFinish restores the ruler and shows the finger hint again unless
 * the measurement succeeded. CameraMoveNear brings the camera close before dragging is allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using strange.extensions.context.api;

using TabTale;
using TabTale.Zenmenia;
using ModularFramework.Core;


public class GownDesignToolDrag : CCDragButton
{
	[Inject]
	public GownDesignMeasureUIControlSignal measureSignal{ get; set;}

	[Inject]
	public GownDesignAnimSignal animSignal{ get; set;}

	[Inject]
	public GownDesignStepUIControlSignal stepSignal{ get; set;}

	[Inject]
	public GownDesignMeasureStepFinishSignal measureFinishSignal{ get; set;}

	/// <summary>
	/// baseImg and rulerImage both come from the same GetComponent&lt;Image&gt; call in Awake, so
	/// alpha changes through either affect the same Image; baseSp keeps its starting sprite for
	/// MoveBackFinish.
	/// </summary>
	private Image baseImg;
	private Sprite baseSp;

	public GameObject mHand;
	public GameObject mCamera;
	public GameObject tipObj;
	/// <summary>
	/// targetObj, targetEndObj and nearTipPos are read at measureIndex 0 to 4, and each target must
	/// have a Collider and children named Tip, RulerImage and Circle for StepInit's lookups.
	/// </summary>
	public GameObject[] targetObj;
	public Transform[] targetEndObj;

	public Vector3[] nearTipPos;

	public GownDesignSceneManage sceneManage;



	/// <summary>
	/// Lets the success branch in OnCCDragMove run once per drag; ResetDragValue sets it back to
	/// true.
	/// </summary>
	private bool isGetStartPos = true;

	private GameObject rulerObj;
	private Vector3 rulerOriPos;
	private Vector3 tipOriPos;
	private Vector3 curTipEndPos;

	private GownDesignMeasureStep curStep;
	private Collider curCollider;
	private Camera UI_Camera;

	private Image curHoziTip;
	private Image curCircle;
	private Image rulerImage;

	/// <summary>
	/// Starts at 0 for MeasureStep_1, and InitCurTip sets it to 1 to 4 for the later steps.
	/// </summary>
	private int measureIndex;

	private bool isCollsion;
	private bool canDrag;
	/// <summary>
	/// Set false after a successful measurement so MoveBackFinish does not show the hint again;
	/// FinalRulerAnim sets it true for the next step.
	/// </summary>
	private bool canShowTip = true;
	private bool canStopTip = true;

	private float startPositon;
	private float distance;

	// Camera position
	private Vector3 nearCamera = new Vector3(0.09f, 1.7f, -0.26f);
	private Vector3 farCamera;

	private Vector3 curNearTipPos;
	private Vector3 curFarTipPos;

	private CCAnimationData curAnimData;

	protected override void Awake ()
	{
		base.Awake ();

		baseImg = GetComponent<Image> ();
		UI_Camera = GameObject.Find ("Camera_UI").GetComponent<Camera> ();
		rulerImage = GetComponent<Image> ();

		baseSp = baseImg.sprite;
		tipOriPos = tipObj.transform.position;
		rulerOriPos = transform.position;
	}

	protected override void AddListeners ()
	{
		base.AddListeners ();

		measureSignal.AddListener (this.InitCurTip);
	}

	protected override void RemoveListeners ()
	{
		measureSignal.RemoveListener (this.InitCurTip);

		base.RemoveListeners ();
	}

	/// <summary>
	/// Dragging is ignored until CameraMoveNear or FinalRulerAnim sets canDrag; a valid start hides
	/// the hand and makes the target's tip and circle opaque.
	/// </summary>
	protected override void OnCCDragStart (UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (!canDrag)
			return;

		base.OnCCDragStart (eventData);
		MoveHand (true);

		curHoziTip.color = new Color (1f, 1f, 1f, 1f);
		curCircle.color = new Color (1f, 1f, 1f, 1f);

		tipObj.SetActive (false);

		if (! CCBehavior.FirstFlowFinished) {
			CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_1_ruler_click");
		}
	}

	/// <summary>
	/// The base move runs before the canDrag check; a touch detected on one event only sets
	/// isCollsion, and the measurement completes on the next move event.
	/// </summary>
	protected override void OnCCDragMove (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragMove (eventData);

		if (!canDrag)
			return;

		if (isCollsion == true) {
			if (isGetStartPos) {
				rulerImage.color = new Color (1f, 1f, 1f, 0f);

				if (canStopTip) {
					canStopTip = false;
				}

				isGetStartPos = false;
				StopTip (); 

				rulerObj.SetActive (true);
				// Ends the drag here, then clears canDrag, so later move events of the same
				// gesture return early.
				OnCCDragEnd (eventData);


				canShowTip = false;
				canDrag = false;
				animSignal.Dispatch (curAnimData);
				MoveBack ();
				// GownDesignUIControl answers by showing the result and dispatching the next
				// measure step, which comes back into InitCurTip.
				measureFinishSignal.Dispatch (curStep);
			}

		} else {

			isCollsion = CCCollider.IsTouchCollider (UI_Camera, curCollider);

		}
	}

	protected override void OnCCDragEnd (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragEnd (eventData);
	}

	/// <summary>
	/// Resets the ruler's sprite, rotation and tip position after every return, successful or not,
	/// so the next drag starts from the same state.
	/// </summary>
	public override void MoveBackFinish ()
	{
		base.MoveBackFinish ();
		baseImg.sprite = baseSp;
		transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		tipObj.transform.position = tipOriPos;

		curHoziTip.color = new Color (1f, 1f, 1f, 0f);
		curCircle.color = new Color (1f, 1f, 1f, 0f);

		ResetDragValue ();

		// Reached only after a drag that missed the target, so the hint and hand come back for
		// another try.
		if(canShowTip){
			ShowTip(tipOriPos, targetObj [measureIndex].transform.position);

			rulerImage.color = new Color (1f, 1f, 1f, 1f);

			MoveHand (false);
		}

	}

	/// <summary>
	/// Each step picks the target index and the animation data (Height for steps 4 and 5) before
	/// StepInit reads targetObj at that index.
	/// </summary>
	private void InitCurTip (GownDesignMeasureStep step)
	{
		curStep = step;

		switch (step) {
		// Step 1 keeps measureIndex at 0 and initialises at once, without FinalRulerAnim's delay.
		case GownDesignMeasureStep.MeasureStep_1:
			curAnimData = GameData.Instance.CA_GownDesign_Zhanbi;
			curFarTipPos = targetObj [measureIndex].transform.localPosition;
			StepInit ();
			break;
		case GownDesignMeasureStep.MeasureStep_2:
			measureIndex = 1 ;
			curAnimData = GameData.Instance.CA_GownDesign_Zhanbi;

			StartCoroutine (FinalRulerAnim ());

			if (! CCBehavior.FirstFlowFinished) {
				CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_1_2nd_measurment");
			} else {
				CCFlurry.Count ("GownDesign_Stage_1_Complete_measurement_1");
			}
			break;
		case GownDesignMeasureStep.MeasureStep_3:
			measureIndex = 2;
			curAnimData = GameData.Instance.CA_GownDesign_Zhanbi;

			StartCoroutine (FinalRulerAnim ());

			if (! CCBehavior.FirstFlowFinished) {
				CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_1_3rd_measurment");
			} else {
				CCFlurry.Count ("GownDesign_Stage_1_Complete_measurement_2");
			}
			break;
		case GownDesignMeasureStep.MeasureStep_4:
			measureIndex = 3;
			curAnimData = GameData.Instance.CA_GownDesign_Height;

			StartCoroutine (FinalRulerAnim ());

			if (! CCBehavior.FirstFlowFinished) {
				CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_1_4th_measurment");
			} else {
				CCFlurry.Count ("GownDesign_Stage_1_Complete_measurement_3");
			}
			break;
		case GownDesignMeasureStep.MeasureStep_5:
			measureIndex = 4;
			curAnimData = GameData.Instance.CA_GownDesign_Height;

			StartCoroutine (FinalRulerAnim ());
			break;
		}
	}

	/// <summary>
	/// Moves the hand back, waits 0.2 s, then shows the ruler and re-enables dragging for the new
	/// target.
	/// </summary>
	IEnumerator FinalRulerAnim ()
	{
		curFarTipPos = targetObj [measureIndex].transform.localPosition;
		MoveHand (false);
		yield return new WaitForSeconds (0.2f);

		rulerImage.color = new Color (1f, 1f, 1f, 1f);
		canDrag = true;
		canShowTip = true;
		StepInit ();

		// For the fifth measurement the camera is moved again, now to y = 1, through
		// CameraMoveNear.
		if (measureIndex == 4) {
			nearCamera = new Vector3 (0.09f, 1f, -0.26f);
			MoveCam ();
		}
	}

	/// <summary>
	/// The first hint uses curTipEndPos as the previous StepInit left it, because the field is
	/// reassigned below; the target is then placed at its nearTipPos.
	/// </summary>
	private void StepInit ()
	{
		ShowTip (targetObj [measureIndex].transform.position, curTipEndPos);

		curCollider = targetObj [measureIndex].GetComponent<Collider> ();
		curHoziTip = targetObj [measureIndex].transform.Find ("Tip").
			GetComponent<Image> ();
		rulerObj = targetObj [measureIndex].transform.Find ("RulerImage").gameObject;
		curCircle = targetObj [measureIndex].transform.Find ("Circle").
			GetComponent<Image> ();
		curNearTipPos = nearTipPos [measureIndex];
		curTipEndPos = targetEndObj [measureIndex].position;

		targetObj [measureIndex].transform.localPosition = curNearTipPos;

		if (measureIndex != 4) {
			ShowTip (tipOriPos, targetObj [measureIndex].transform.position);
		}
	}

	/// <summary>
	/// Hides the tip and circle, moves the camera to farCamera over 0.1 s, then puts the target at
	/// its far local position and shows the hint.
	/// </summary>
	IEnumerator CameraMoveFar ()
	{
		curHoziTip.color = new Color (1f, 1f, 1f, 0f);
		curCircle.color = new Color (1f, 1f, 1f, 0f);

		CCAction.Move (mCamera.gameObject, farCamera, 0.1f, LeanTweenType.linear);
		yield return new WaitForSeconds (0.1f);

		targetObj [measureIndex].transform.localPosition = curFarTipPos;
		ShowTip (tipOriPos, targetObj [measureIndex].transform.position);
	}

	/// <summary>
	/// Blocks scene clicks and hides the guide during the 1 s camera move, then allows dragging; at
	/// index 0 this is what starts MeasureStep_1.
	/// </summary>
	IEnumerator CameraMoveNear ()
	{
		if (! CCBehavior.FirstFlowFinished) {
			CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_1_1st_measurment");

		}
		sceneManage.CanClick = false;
		GameMainController.Guide.Hide (); 

		CCAction.Move (mCamera.gameObject, nearCamera, 1f, LeanTweenType.linear);
		yield return new WaitForSeconds (1f);

		canDrag = true;
		sceneManage.CanClick = true;

		if (measureIndex == 0) {
			InitCurTip (GownDesignMeasureStep.MeasureStep_1);
		}

		if (measureIndex == 4) {
			
			if (! CCBehavior.FirstFlowFinished) {
				CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_1_5th_measurment");
			} else {
				CCFlurry.Count ("GownDesign_Stage_1_Complete_measurement_4");

			}
			ShowTip(tipOriPos, targetObj [measureIndex].transform.position);
		}
	}

	/// <summary>
	/// Started by name so StopCam can stop it with StopCoroutine(string).
	/// </summary>
	public void MoveCam ()
	{
		StartCoroutine ("CameraMoveNear");
	}

	public void StopCam ()
	{
		StopCoroutine ("CameraMoveNear");
	}

	private void ShowTip (Vector3 oriPos, Vector3 tarPos)
	{
		GameMainController.Guide.ShowFinger (oriPos, tarPos, true);
	}

	private void StopTip ()
	{
		GameMainController.Guide.Hide ();
	}


	private void ResetDragValue ()
	{
		isCollsion = false;
		isGetStartPos = true;
		startPositon = 0;
		distance = 0;
		canStopTip = true;
	}

	/// <summary>
	/// true slides the hand to local x 200, false to 5.7, each over 0.2 s, stopping any running
	/// tween on it first.
	/// </summary>
	private void MoveHand (bool isHide)
	{
		if (isHide) {
			CCAction.Stop (mHand);
			CCAction.MoveLocalX (mHand, 200f, 0.2f, LeanTweenType.linear);
		} else {
			CCAction.Stop (mHand);
			CCAction.MoveLocalX (mHand, 5.7f, 0.2f, LeanTweenType.linear);
		}
	}
}
