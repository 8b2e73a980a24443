/*
 * Runs the gown-design scene. It dresses the character in a base top and bottom, places the camera
 * and character, and reacts to the Shape and Ending steps sent on the step signal. A drag that
 * starts mostly sideways and off two UI colliders spins the character. PlayAnim passes animation
 * requests through only in certain states. Leaving after Ending stores a snapshotted design
 * through a coroutine before the base PlayEnd runs; otherwise progress is recorded and a bride
 * dress goes on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TabTale.Zenmenia;
using System.Collections;

public class GownDesignSceneManage : CCSceneBase
{
	[HideInInspector]
	public GownDesignStepType stepType = GownDesignStepType.Measurement;
	[HideInInspector]
	public GownDesignStepType lastStep = GownDesignStepType.Shape;
	
	[SerializeField]private Collider m_UICollider1;
	[SerializeField]private Collider m_UICollider2;
	[SerializeField]private GameObject finalPar;
	[SerializeField]private GownDesignUIControl m_UIControl;
	
	public GownDesignToolDrag         toolDrag;
	private Vector3 m_CameraFarPos = new Vector3(0.241f, 1.525f, 0.8f);
	private Transform               m_MainCamera;
	private CCCharacterControl      mCharacterCtrl;
	private bool                    isEnd;

	//动画控制
	private CCCharacterAnimation mAnimCtrl;

	private GameObject m_GuideRotate;

	/// <summary>
	/// Rotation saved on reaching Ending and restored by Save after the snapshot.
	/// </summary>
	private Vector3 recordRotate;

	/// <summary>
	/// When false, Next is ignored; Previous still works.
	/// </summary>
	private bool canClick = true;
	public bool CanClick
	{
		set{canClick = value;}
	}
	
	[Inject]
	public DragGestureSignal dragGestureSignal { get; set; }
	[Inject]
	public GownDesignMeasureUIControlSignal measureSignal { get; set; }
	[Inject]
	public GownDesignStepUIControlSignal stepSignal { get; set; }
	[Inject]
	public GownDesignAnimSignal animSignal { get; set; }

	protected override void AddListeners()
	{
		base.AddListeners();
		dragGestureSignal.AddListener(OnSceneDrag);
		stepSignal.AddListener(ChangeCharacterPos);
		animSignal.AddListener (PlayAnim);
	}
	
	protected override void RemoveListeners()
	{
		dragGestureSignal.RemoveListener(OnSceneDrag);
		stepSignal.RemoveListener(ChangeCharacterPos);
		animSignal.RemoveListener (PlayAnim);
		base.RemoveListeners();
	}

	/// <summary>
	/// Puts the camera at the far view and the character at x -0.34 before any step is dispatched.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		Camera.main.transform.position = m_CameraFarPos;
		m_CharacterManager.gameObject.SetActive(true);
		
		InitDress();
		mCharacterCtrl = m_CharacterManager.MainCharacter;
		mCharacterCtrl.Animation.SetAnimatorController("gowndesign_animator");
		mCharacterCtrl.Animation.SetAnimationData(new GownDesignAnimData());
		mCharacterCtrl.Animation.SetAutoSwithEnable(true);
		mCharacterCtrl.Animation.SwitchAnimation();
		
		m_CharacterManager.MainCharacter.transform.position = new Vector3(-0.34f,0, -2.21f);
		
		m_CharacterManager.MainCharacter.Shadow.OffsetY = -0.03f;
		Camera.main.transform.localEulerAngles = new Vector3(12.26593f, 180, 0);
		m_MainCamera = Camera.main.transform;
	}
	
	
	public override void OnLoadingFinished ()
	{
		base.OnLoadingFinished ();
		
		if(!CCBehavior.FirstFlowFinished)
		{
			CCFlurry.Count("First_Time_Flow_Go_To_GownDesign");
		}
		// ChangeCharacterPos has no case for Measurement, so this dispatch changes nothing in this
		// class.
		stepSignal.Dispatch(GownDesignStepType.Measurement);
		toolDrag.MoveCam();
	}
	
	protected override void OnButtonClick(CCButton button)
	{
		base.OnButtonClick(button);
		// Next and Previous are checked separately, and only Next respects canClick.
		if (button.ButtonID == GameButtonID.Scene_Next)
		{
			if(!canClick)
				return ;
			stepSignal.Dispatch(stepType);
		}
		if (button.ButtonID == GameButtonID.Scene_Previous)
		{
			// Goes back to lastStep and sets stepType one past it, so the next Next sends the step
			// after lastStep.
			stepType = lastStep + 1;
			stepSignal.Dispatch(lastStep);
		}
	}

	private void ChangeCharacterPos(GownDesignStepType stepType)
	{
		switch (stepType)
		{
			case GownDesignStepType.Shape:
				Camera.main.transform.localPosition = new Vector3(0.241f, 1.525f, 0.8f);
				// The rotate-arrow guide is loaded once and reused on later visits to Shape.
				if(m_GuideRotate == null)
				{
					m_GuideRotate = CCLoad.LoadGameObject("character_rotate_arrow", transform, true);
				}
				m_GuideRotate.transform.position = new Vector3(0.5f, 0, -2.21f);
				m_CharacterManager.MainCharacter.transform.position = new Vector3(0.56f, 0, -2.21f);
				m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Corsage);
				ResetShape();
				break;
			case GownDesignStepType.Ending:
				isEnd = true;
				m_CharacterManager.MainCharacter.transform.position = new Vector3(0.2f, 0, -2.21f);
				// Saved so Save can restore this angle after zeroing it for the snapshot.
				recordRotate = m_CharacterManager.MainCharacter.transform.localEulerAngles;
				if(!CCBehavior.FirstFlowFinished)
				{
					CCFlurry.Count("First_Time_Flow_GownDesign_Stage_6_done_click");
				}
				else
				{
					CCFlurry.Count("GownDesign_Stage_6_done");
				}
				finalPar.SetActive(true);
				// isEnd is already true here, so PlayAnim always plays this pose.
				PlayAnim(TabTale.Zenmenia.GameData.Instance.CA_GownDesign_Pose4);
				CCSound.Play(GameAudioType.Character_Change_Dress);
				if(!CCBehavior.FirstFlowFinished)
				{
					CCFlurry.Count("First_Time_Flow_GownDesign_Stage_6_reached_final_animation_screen");
				}
				break;
		}
	}
	
	private bool isUGUITouched1, isUGUITouched2;
	private void OnSceneDrag(DragGesture pDragGesture)
	{
		switch (pDragGesture.Phase)
		{
			case ContinuousGesturePhase.Started:
				// In Shape the drag is dropped at its start, so the flags stay false from the last
				// Ended and Updated never rotates.
				if(stepType == GownDesignStepType.Shape)
					return;
				isUGUITouched1 = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider1);
				isUGUITouched2 = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider2);
				// Rotation is decided once per drag from the first delta: (5,2) rotates, while
				// (2,5) and (3,3) do not.
				m_IsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
				if (m_IsDragRotating)
				{
					CCAction.Stop(mCharacterCtrl.gameObject);
				}
				if (!isUGUITouched1 && !isUGUITouched2) 
				{
					CCAction.Stop(Camera.main.gameObject);
				}
				break;
			case ContinuousGesturePhase.Updated:
				if (!isUGUITouched1 && !isUGUITouched2 && m_IsDragRotating) 
				{
					if(m_GuideRotate != null)
					{
						m_GuideRotate.SetActive(false);
					}
					mCharacterCtrl.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.3f, 0);
				}
				break;
			case ContinuousGesturePhase.Ended:
				// All three flags reset so the next drag decides afresh.
				isUGUITouched1 = isUGUITouched2 = m_IsDragRotating = false;
				break;
		}

	}
	
	
	
	private bool m_IsDragRotating;

	
	/// <summary>
	/// Plays the request when the current clip is StandBy02, when the request is StandBy, or after
	/// Ending; other requests are dropped.
	/// </summary>
	private void PlayAnim(CCAnimationData animData)
	{
		if(mCharacterCtrl.Animation.CurrAnimData == TabTale.Zenmenia.GameData.Instance.CA_GownDesign_StandBy02)
		{
			mCharacterCtrl.Animation.PlayAnimation(animData);
		}
		if(animData == TabTale.Zenmenia.GameData.Instance.CA_GownDesign_StandBy)
		{
			mCharacterCtrl.Animation.PlayAnimation(animData);
		}
		if(isEnd)
		{
			mCharacterCtrl.Animation.PlayAnimation(animData);
		}
    }
	


	/// <summary>
	/// Strips nine dress categories, puts on GownDesign top and bottom item 0, and records both as
	/// the current shape.
	/// </summary>
	void InitDress()
    {
		var t_Top    = new CCDressItemData(DressType.GownDesign, DressCategory.Top, 0, 1);
		var t_Bottom = new CCDressItemData(DressType.GownDesign, DressCategory.Bottom, 0, 1);

		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Top);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Bottom);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Belt);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Sleeve);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Corsage);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Dress);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Bouquets);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Gloves);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Veil);

		m_CharacterManager.MainCharacter.Dress.AddDress(t_Top);
		m_CharacterManager.MainCharacter.Dress.AddDress(t_Bottom);

		GownDesignData.Instance.recordTopData = t_Top;
		GownDesignData.Instance.recordBottomData = t_Bottom;
    }

	void ResetShape()
	{
		// Restores only when both recorded items have a non-zero index; right after InitDress both
		// are 0, so nothing changes.
		if(GownDesignData.Instance.recordTopData.itemIndex == 0 || GownDesignData.Instance.recordBottomData.itemIndex == 0)
			return;
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Top);
		m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Bottom);
		m_CharacterManager.MainCharacter.Dress.AddDress(GownDesignData.Instance.recordTopData);
		m_CharacterManager.MainCharacter.Dress.AddDress(GownDesignData.Instance.recordBottomData);
	}

	private IEnumerator Save() 
	{
		// Touch stays off for the whole save and is turned back on near the end.
		GameMainController.Instance.SetTouchEnable(false);
		
		PlayAnim(TabTale.Zenmenia.GameData.Instance.CA_GownDesign_StandBy);
		
		// Lets the frame finish before the dress items are read and the snapshot is taken.
		yield return  new WaitForEndOfFrame();
		
		CCDressItemData top      = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Top);
		CCDressItemData bottom   = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Bottom);
		CCDressItemData belt     = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Belt);
		CCDressItemData corsage  = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Corsage);
		CCDressItemData sleeve   = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Sleeve);
		
		int texID   = GownDesignData.Instance.curTexId;
		int colorID = GownDesignData.Instance.curColorId;
		// Faces the character forward for the snapshot; recordRotate restores it afterwards.
		m_CharacterManager.MainCharacter.transform.localEulerAngles = Vector3.zero;
		// Wraps curIndex: at MaxDesigns it drops to 0 and the increment makes it 1, so it stays in
		// 1..MaxDesigns.
		if(GownDesignData.Instance.curIndex == GownDesignData.MaxDesigns)
		{
			GownDesignData.Instance.curIndex = 0;
		}
		//增加编号
		GownDesignData.Instance.curIndex++;
		
		//创建截屏
		GownDesignDressData design = new GownDesignDressData(top, bottom, belt, corsage, sleeve, texID, colorID, CCTool.GetTime());
		
		if(m_GuideRotate != null)
		{
			m_GuideRotate.SetActive(false);
		}
		
		//截图
		CharacterSnapshotControl.ShotGownDesignDress(design.GetIconPath());

		//添加到数据
		GownDesignData.Instance.AddDesignData(design);

		//还原
		m_CharacterManager.MainCharacter.transform.localEulerAngles = recordRotate;
        // Clears the texture and colour choices for the next design.
        GownDesignData.Instance.curTexId = 0;
        GownDesignData.Instance.curColorId = 0;
        GameMainController.Instance.SetTouchEnable(true);
        // Runs here instead of in PlayEnd, so the scene ends only after the design is stored.
        base.PlayEnd();
    }
	
	protected override void PlayEnd()
	{
		m_CharacterManager.MainCharacter.Shadow.OffsetY = 0.002f;
		// Without reaching Ending, the score is recorded, the bride dress goes on and curDress is
		// cleared before leaving.
		if(!isEnd)
		{
			WeddingScoreData.Instance.UpdateProgress (GameSceneID.GownDesign, m_UIControl.GetFinishedScore ());
			CCDressItemData brideDress = new CCDressItemData(DressType.Bridge, DressCategory.Dress, 1, 1);
			m_CharacterManager.MainCharacter.Dress.AddDress(brideDress);
			GownDesignData.Instance.curDress = default(GownDesignDressData);
			base.PlayEnd();
		}else
		{
			StartCoroutine( Save() );
		}
	}

}
