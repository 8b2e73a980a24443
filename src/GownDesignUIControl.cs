/*
 * Runs the gown design screen's UI through the steps Measurement, Shape, Fabric, Corsage, Belts
 * and Ending. Start randomises the five measurement labels and seeds finishStepList with
 * Measurement. Each finished measurement arrives through measureFinishSignal, which reveals its
 * result and dispatches the next measure step to the ruler tool, and after the fifth one Delaystep
 * plays a seal and dispatches the Shape step. ControlStepUI slides panels and buttons for the step
 * being entered and records the one before it in m_ProcessData. ControlStepFinishUI marks steps
 * done and enables the next button, and the Ending step changes scene after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ModularFramework.Core;
using strange.extensions.context.api;

using TabTale;
using TabTale.Zenmenia;

public class GownDesignUIControl : GameView
{

	[Inject]
	public GownDesignMeasureUIControlSignal measureSignal{ get; set;}

	[Inject]
	public GownDesignStepUIControlSignal stepSignal{ get; set;}

	[Inject]
	public GownDesignMeasureStepFinishSignal measureFinishSignal{ get; set;}

	[Inject]
	public GownDesignStepFinishSignal stepFinishSingal{ get; set;}

	[Inject]
	public SceneStepSingal m_StepSingal{ get; set;}

	[SerializeField]
	private GameObject mMeasureBgObject;

	[SerializeField]
	private GameObject[] mMeasureGroup;

	[SerializeField]
	private GameObject[] mParticles;

	[SerializeField]
	private GameObject mRuler;

	[SerializeField]
	private GameObject AnimRuler;

	[SerializeField]
	private GameObject nextButton;

	[SerializeField]
	private GameObject backButton;

	[SerializeField]
	private GameObject homeButton;

	[SerializeField]
	private GameObject doublePanel;

	[SerializeField]
	private GameObject singlePanel;

	[SerializeField]
	private GownDesignSceneManage sceneManage;

	[SerializeField]
	private SceneStepControl stepControl;

	[SerializeField]
	private GameObject seal;

	private SceneNextButton next;
	/// <summary>
	/// One random value per measure group, filled by RulerRandom and written as labels in
	/// InitRulerValue.
	/// </summary>
	private int[] rulerRamdom = new int[5];

	private SceneProcessData<GownDesignStepType> m_ProcessData;

	/// <summary>
	/// Holds the stored flag as read before Start sets it to true, so it is false only when the
	/// flag had not been stored before; Changescene uses it to pick the bride or groom scene.
	/// </summary>
	private bool mStep_001_Finished;
	/// <summary>
	/// Keeps the Stage 3 completion count to once per instance of this view.
	/// </summary>
	private bool step_003_Finished;

	/// <summary>
	/// The stored flag must be read before SetData writes true, or mStep_001_Finished would always
	/// be true.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();

		InitRulerValue ();

		mStep_001_Finished = GameData.Instance.recordStateModel.GetBool ("first_guide_step_001_finished");
		GameData.Instance.recordStateModel.SetData ("first_guide_step_001_finished", true);

		// A new list on each Start, seeded with Measurement, so the next button is enabled when
		// the Measurement step is entered.
		GownDesignData.Instance.finishStepList = new List<GownDesignStepType> ();
		mRuler.transform.localPosition = new Vector3 (617f, -334.69f, 0f);
		GownDesignData.Instance.finishStepList.Add (GownDesignStepType.Measurement);
		next = nextButton.GetComponent<SceneNextButton> ();

		m_ProcessData = new SceneProcessData<GownDesignStepType> ();
	}

	protected override void AddListeners ()
	{
		base.AddListeners ();

		measureFinishSignal.AddListener (ControlMeasurePanelUI);
		stepSignal.AddListener (ControlStepUI);
		stepFinishSingal.AddListener (ControlStepFinishUI);

	}

	protected override void RemoveListeners ()
	{
		measureFinishSignal.RemoveListener (ControlMeasurePanelUI);
		stepSignal.RemoveListener (ControlStepUI);
		stepFinishSingal.RemoveListener (ControlStepFinishUI);

		base.RemoveListeners ();
	}

	/// <summary>
	/// Called when moving to designStep: each case sets sceneManage.stepType to the step after it,
	/// and from Shape on records the previous step as finished in m_ProcessData.
	/// </summary>
	public void ControlStepUI (GownDesignStepType designStep)
	{
		switch (designStep) {
		case GownDesignStepType.Measurement:

			if(! CCBehavior.FirstFlowFinished)
			{
				CCFlurry.Count("First_Time_Flow_Go_To_GownDesign");
			}
			CCAction.MoveLocalX (mMeasureBgObject, -287f, 0.5f, LeanTweenType.linear);
			CCAction.MoveLocalX (mRuler, 412.3f , 0.5f, LeanTweenType.linear);

			nextButton.SetActive (true);
			backButton.SetActive (false);

			sceneManage.stepType = GownDesignStepType.Shape;
			stepControl.InitTop ();

			break;
		case GownDesignStepType.Shape:
			m_ProcessData.AddFinished(GownDesignStepType.Measurement);
			if (!CCBehavior.FirstFlowFinished)
			{
				CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_2_start");
			}
			sceneManage.stepType = GownDesignStepType.Fabric;
			
			// The null checks make re-entering Shape skip objects already destroyed, since a
			// destroyed Unity object compares equal to null.
			if (mRuler != null) {
				mRuler.GetComponentInChildren<GownDesignToolDrag> ().StopCam ();
				GameObject.Destroy (mRuler);
			}

			if (AnimRuler != null) {
				GameObject.Destroy (AnimRuler);
				m_StepSingal.Dispatch (0);
			}

			// Stops the seal coroutine if still waiting; stopping by name works because
			// ControlMeasurePanelUI started it by name.
			StopCoroutine ("Delaystep");
			GameMainController.Guide.Hide ();
			CCAction.MoveLocalX (mMeasureBgObject, -775f, 0.5f, LeanTweenType.linear); 
			CCAction.MoveLocalX (doublePanel, -217.5f , 0.5f, LeanTweenType.linear);
			CCAction.MoveLocalX (singlePanel, 130f , 0.5f, LeanTweenType.linear);

			nextButton.transform.localPosition = new Vector3 (-395f, -70f, 0f);
			backButton.SetActive (false);
			backButton.transform.localPosition = new Vector3 (70f, -70f, 0f);

			stepControl.InitTop ();
			break;
		case GownDesignStepType.Fabric:
			m_ProcessData.AddFinished(GownDesignStepType.Shape);
			if (!CCBehavior.FirstFlowFinished)
			{
				CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_3_start");
			}
			sceneManage.stepType = GownDesignStepType.Corsage;

			CCAction.MoveLocalX (doublePanel, 130f , 0.5f, LeanTweenType.linear);
			CCAction.MoveLocalX (singlePanel, -94f , 0.5f, LeanTweenType.linear);

			nextButton.transform.localPosition = new Vector3 (-270f, -70f, 0f);
			backButton.SetActive (true);
			backButton.transform.localPosition = new Vector3 (185f, -70f, 0f);

			sceneManage.lastStep = GownDesignStepType.Shape;

			stepControl.InitTop ();
			break;
		case GownDesignStepType.Corsage:
			m_ProcessData.AddFinished(GownDesignStepType.Fabric);
			if (!CCBehavior.FirstFlowFinished)
			{
				CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_4_start");
			} else if ( !step_003_Finished) {
				CCFlurry.Count("GownDesign_Stage_3_completed");
				step_003_Finished = true;
			}

			backButton.SetActive (true);
			// Corsage is treated as done on entry, so the finish handler can mark it before the
			// next-button check at the end of this method.
			stepFinishSingal.Dispatch (GownDesignStepType.Corsage);

			backButton.transform.localPosition = new Vector3 (185f, -70f, 0f);

			sceneManage.stepType = GownDesignStepType.Belts;
			sceneManage.lastStep = GownDesignStepType.Fabric;

			GameSignal.Instance.SetNextButtonState (NextButtonState.Next);

			stepControl.InitTop ();
			next.StopPingpong ();
			break;
		case GownDesignStepType.Belts:
			m_ProcessData.AddFinished(GownDesignStepType.Corsage);
			if (!CCBehavior.FirstFlowFinished)
			{
				CCFlurry.Count ("First_Time_Flow_GownDesign_Stage_5_start");
			}
			
			stepFinishSingal.Dispatch (GownDesignStepType.Belts);

			sceneManage.lastStep = GownDesignStepType.Corsage;
			sceneManage.stepType = GownDesignStepType.Ending;

			GameSignal.Instance.SetNextButtonState (NextButtonState.Complete);
			next.PlayPingpong ();
			break;
		// Records Belts as finished, hides the navigation buttons and leaves through Changescene
		// after 2.7 s.
		case GownDesignStepType.Ending:
			m_ProcessData.AddFinished(GownDesignStepType.Belts);
			GownDesignData.Instance.isFromDesign = true;

			CCAction.MoveLocalX (singlePanel, 130f , 0.5f, LeanTweenType.linear);

			nextButton.transform.localPosition = new Vector3 (-70f, -70f, 0f);
			backButton.transform.localPosition = new Vector3 (70f, -70f, 0f);

			nextButton.SetActive (false);
			homeButton.SetActive (false);

			stepControl.InitTop ();

			backButton.SetActive (false);

			StartCoroutine (Changescene ());

			break;
		}

		// The next button is full white and clicks are allowed only when the entered step is in
		// finishStepList; otherwise it is tinted grey (150/255, about 0.59) and clicks are
		// blocked.
		if (GownDesignData.Instance.finishStepList.Contains (designStep)) {
			nextButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			sceneManage.CanClick = true;
		} else {
			nextButton.GetComponent<Image> ().color = new Color (150f / 255f, 150f / 255f, 150f / 255f, 1f);
			sceneManage.CanClick = false;
		}
	}

	/// <summary>
	/// Adds the finished step to finishStepList, enables the next button and dispatches its index 1
	/// to 4 on m_StepSingal; Shape and Fabric are added on each call, so the list may hold them
	/// more than once, which Contains checks ignore.
	/// </summary>
	public void ControlStepFinishUI (GownDesignStepType designStep)
	{
		switch (designStep) {
		case GownDesignStepType.Shape:
			GownDesignData.Instance.finishStepList.Add (GownDesignStepType.Shape);
			nextButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			sceneManage.CanClick = true;
			m_StepSingal.Dispatch (1);
			break;
		case GownDesignStepType.Fabric:
			GownDesignData.Instance.finishStepList.Add (GownDesignStepType.Fabric);
			nextButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			sceneManage.CanClick = true;
			m_StepSingal.Dispatch (2);
			break;
		case GownDesignStepType.Corsage:
			nextButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			sceneManage.CanClick = true;

			// The guard dispatches index 3 only the first time Corsage finishes, although
			// ControlStepUI sends this on every entry to Corsage.
			if (!GownDesignData.Instance.finishStepList.Contains (GownDesignStepType.Corsage)) {
				m_StepSingal.Dispatch (3);
				GownDesignData.Instance.finishStepList.Add (GownDesignStepType.Corsage);
			}
			break;
		case GownDesignStepType.Belts:
			nextButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			sceneManage.CanClick = true;

			if (!GownDesignData.Instance.finishStepList.Contains (GownDesignStepType.Belts)) {
				m_StepSingal.Dispatch (4);
				GownDesignData.Instance.finishStepList.Add (GownDesignStepType.Belts);
			}
			GameSignal.Instance.SetNextButtonState (NextButtonState.Complete);
			break;
		}
	}

	/// <summary>
	/// Receives each finished measurement from the ruler tool, shows its result group and
	/// particles, and dispatches the next measure step back to it.
	/// </summary>
	public void ControlMeasurePanelUI (GownDesignMeasureStep measureStep)
	{
		switch (measureStep) {
		case GownDesignMeasureStep.MeasureStep_1:
			mMeasureGroup [0].SetActive (true);
			mParticles [0].SetActive (true);
			measureSignal.Dispatch (GownDesignMeasureStep.MeasureStep_2);
			break;
		case GownDesignMeasureStep.MeasureStep_2:
			mMeasureGroup [1].SetActive (true);
			mParticles [1].SetActive (true);
			measureSignal.Dispatch (GownDesignMeasureStep.MeasureStep_3);
			break;
		case GownDesignMeasureStep.MeasureStep_3:
			mMeasureGroup [2].SetActive (true);
			mParticles [2].SetActive (true);
			measureSignal.Dispatch (GownDesignMeasureStep.MeasureStep_4);
			break;
		case GownDesignMeasureStep.MeasureStep_4:
			mMeasureGroup [3].SetActive (true);
			mParticles [3].SetActive (true);
			measureSignal.Dispatch (GownDesignMeasureStep.MeasureStep_5);
			break;
		// The fifth step has no particle and ends measuring; Delaystep is started by name so the
		// Shape case can stop it.
		case GownDesignMeasureStep.MeasureStep_5:
			mMeasureGroup [4].SetActive (true);
			sceneManage.stepType = GownDesignStepType.Shape;

			StartCoroutine ("Delaystep");

			break;
		}
	}

	/// <summary>
	/// The 2.7 s wait comes before the progress score is saved and the next scene is entered.
	/// </summary>
	IEnumerator Changescene ()
	{
		yield return new WaitForSeconds (2.7f);

		WeddingScoreData.Instance.UpdateProgress(GameSceneID.GownDesign, GetFinishedScore());
		if (mStep_001_Finished) {
			CCBehavior.SetSceneState (SceneEnterEventType.From_Done_Click, GameSceneID.Dress_Bride);
			GameMainController.EnterScene (GameSceneID.Dress_Bride);
		} else {
			CCBehavior.SetSceneState (SceneEnterEventType.From_Done_Click, GameSceneID.Dress_Groom);
			GameMainController.EnterScene (GameSceneID.Dress_Groom);
		}
	}

	/// <summary>
	/// The seal is scaled from 3 down to 1.5 over 0.5 s while the main camera moves, and the Shape
	/// step is dispatched 2 s later.
	/// </summary>
	IEnumerator Delaystep ()
	{
		seal.transform.localScale = Vector3.one * 3;
		seal.SetActive (true);
		CCAction.ScaleTo (seal, Vector3.one * 1.5f, 0.5f, LeanTweenType.easeOutBack);
		CCSound.Play (GameAudioType.Gowndesign_Seal);
		CCAction.Move (Camera.main.transform.gameObject, new Vector3 (0.241f, 1.525f, 0.8f), 0.3f, LeanTweenType.linear);

		if (CCBehavior.FirstFlowFinished) {
			CCFlurry.Count ("GownDesign_Stage_1_Complete_measurement_5");
		}

		yield return new WaitForSeconds (2f);

		stepSignal.Dispatch (GownDesignStepType.Shape);
	}

	/// <summary>
	/// mMeasureGroup may have at most five entries, since each index reads rulerRamdom; a value of
	/// 37 shows as "37cm".
	/// </summary>
	private void InitRulerValue ()
	{
		RulerRandom ();
		for (int i = 0; i < mMeasureGroup.Length; i++) {
			mMeasureGroup [i].GetComponentInChildren<Text> ().text = rulerRamdom [i].ToString () + "cm";
			mMeasureGroup [i].SetActive (false);
		}
	}

	/// <summary>
	/// Integer Random.Range excludes its upper bound, so the values are 35 to 40, 80 to 88, 88 to
	/// 93, 45 to 50 and 95 to 100.
	/// </summary>
	private void RulerRandom ()
	{
		rulerRamdom [0] = UnityEngine.Random.Range (35, 41);
		rulerRamdom [1] = UnityEngine.Random.Range (80, 89);
		rulerRamdom [2] = UnityEngine.Random.Range (88, 94);
		rulerRamdom [3] = UnityEngine.Random.Range (45, 51);
		rulerRamdom [4] = UnityEngine.Random.Range (95, 101);
	}

	/// <summary>
	/// Passes 5, matching the five steps ControlStepUI records through AddFinished, Measurement to
	/// Belts.
	/// </summary>
	public float GetFinishedScore ()
	{
		return m_ProcessData.GetFinishedScore (5);
	}
}
