/*
 * Hosts the cake being designed. It loads the shape prefab under the rotation pivot, the topper
 * and the four layer patterns. Finger events become cake spinning, camera tilting, 3D decoration
 * dragging or ribbon placement, depending on the current UI category. Each drag picks its mode in
 * the Started phase, and the Updated and Ended phases rely on that choice. Category changes first
 * tween the camera, then prepare the color manager or pattern control for the new category.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia.TexturePaint;
using UnityEngine.UI;
using TabTale.Zenmenia;
public class CakeControl : GameView
{
	private GameObject m_CakeObject;
	private GameObject m_TopperObject;
	private CakePattenControl m_PattenControl;
	/// <summary>
	/// Holds -1 until the first LoadShape, so SetShape(1) in Start always loads a shape.
	/// </summary>
	private int m_ShapeIndex = -1;
	/// <summary>
	/// The value -1 means no topper. LoadShape resets it so that the next SetTopper loads even a
	/// repeated index.
	/// </summary>
	private int m_TopIndex = -1;
	private bool m_RotateEnable = true;
	private bool m_EnableTouch = true;
	private bool m_CameraRotateEnable;
	[SerializeField]
	float m_MaxCameraAngle = 50;
	private Collider m_TopCollider;
	[InjectAttribute]
	public DragGestureSignal m_dragGestureSignal { get; set; }

	[InjectAttribute]
	public DownEventSignal m_DownEventSignal { get; set; }
	[InjectAttribute]
	public UpEventSignal m_UpEventSignal { get; set; }
	public int ShapeIndex
	{
		get {return m_ShapeIndex;  }
	}

	public int TopIndex
	{
		get {return m_TopIndex;}
	}

	public bool EnableTouch
	{
		set{ m_EnableTouch = value;}
	}

	[Inject]
	public CakeItemSingal CakeItemSingal { get; set; }

	public GameObject CakePiect
	{
		get{ return m_CakePiece;}
	}
	public GameObject CakeDown
	{
		get {return m_CakeDown;}
	}
	public Cake3DControl Cake3DContorl
	{
		get{ return m_Cake3DControl;}
	}

	public CakeRibbonControl RibbonControl
	{
		get{ return m_RibbonControl;}
	}
	[SerializeField]
	private Collider m_UICollider;
	[SerializeField]
	private CCRotate m_CakeRotate;
	[SerializeField]
	private Transform m_CameratRototate;
	private GameObject m_CakePiece;
	[SerializeField]
	private GameObject m_CakeDown;
	[SerializeField]
	private MeshRenderer m_Base;
	[SerializeField]
	private List<Texture2D> m_BaseTextureList;
	private Cake3DControl m_Cake3DControl;

	protected override void AddListeners ()
	{
		base.AddListeners ();
		CakeItemSingal.AddListener(SetItemInfo);
		m_dragGestureSignal.AddListener(this.OnSceneDrag);
		m_DownEventSignal.AddListener(this.OnSceneDown);
		m_UpEventSignal.AddListener(this.OnSceneUp);
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		CakeItemSingal.RemoveListener(SetItemInfo);
		RemoveDragEvent();
	}

	public void RemoveDragEvent()
	{
		m_dragGestureSignal.RemoveListener(this.OnSceneDrag);
		m_DownEventSignal.RemoveListener(this.OnSceneDown);
		m_UpEventSignal.RemoveListener(this.OnSceneUp);
	}

	/// <summary>
	/// Set by LoadShape, so Start skips the default shape when one was already chosen earlier.
	/// </summary>
	private bool InitCakeShape;
	protected override void Start ()
	{
		base.Start();
		// Patterns and the mask texture must exist before any CakeColorManager.Init reads them.
		InitLayerTexture();
		if(!InitCakeShape)
		{
			SetShape(1);
		}
		// PlayerPrefs returns 0 for a missing key, so each guide shows until a drag in its
		// direction has been made once.
		m_RotateGuideEnable = PlayerPrefs.GetInt("cakedesign_rotate_cake") == 0;
		if(m_CakeRotateGuide != null)
		{
			m_CakeRotateGuide.gameObject.SetActive(m_RotateGuideEnable);
		}
		m_RotateCameraGuideEnable = PlayerPrefs.GetInt("cakedesign_rotate_camera") == 0;
		if(m_CameraRotateGuide != null)
		{
			m_CameraRotateGuide.gameObject.SetActive(m_RotateCameraGuideEnable);
		}
	}
	private DragMoveType m_DragMoveType = DragMoveType.None;
	private void OnSceneDown(FingerDownEvent down)
	{
		// A touch on the UI collider blocks all scene handling. OnSceneDrag reuses this flag in
		// its later phases.
		isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);
		if(isUGUITouched)
		{
			return;
		}
		if(CakeData.CakeUI.CurCategory == CakeCategory.Decoration3d)
		{
			m_DecorationCollider = CakeDecorationCollider.GetTouchDecoration();
			if(m_DecorationCollider != null)
			{
				m_DecorationCollider.OnDrag();
			}
		}
		else if(CakeData.CakeUI.CurCategory == CakeCategory.Ribbon)
		{
			// Takes the first ribbon tag under the pointer and hides it. A UI icon is shown in its
			// place and follows the finger until OnSceneUp.
			List<CakeRibbonTag> TagList = CCCollider.GetComponents<CakeRibbonTag>(Camera.main, Input.mousePosition);
			if(TagList.Count == 0)
			{
				return;
			}
			m_RibbonTag = TagList[0];
			m_RibbonTag.gameObject.SetActive(false);
			m_RibbonIcon.sprite = CCLoad.LoadSprite(CakeCategory.Ribbon.GetSpriteName(m_RibbonTag.index));
			m_RibbonIcon.SetNativeSize();
			m_RibbonIcon.gameObject.SetActive(true);
			m_RibbonIcon.transform.position = CCTool.GetScreenToUIWorldPos(Input.mousePosition);
		}
	}

	[SerializeField]
	private Image m_RibbonIcon;
	private void OnSceneUp(FingerUpEvent up)
	{
		if(m_DecorationCollider != null)
		{
			m_DecorationCollider.OnDragEnd();
			m_DecorationCollider = null;
		}
		if(m_RibbonTag != null)
		{
			// The tag reappears only when released over the ribbon layer it belongs to; dropped
			// anywhere else, it stays hidden.
			int layer = m_RibbonControl.GetTouchLayer();
			if(layer == m_RibbonTag.layer)
			{
				m_RibbonTag.gameObject.SetActive(true);
			}
			else
			{
				m_RibbonTag.gameObject.SetActive(false);
			}
			m_RibbonIcon.gameObject.SetActive(false);
			m_RibbonTag =null;
		}
	}

	bool m_IsDragRotating;

	[SerializeField]
	CakeRotateGuide m_CakeRotateGuide;
	[SerializeField]
	CakeRotateGuide m_CameraRotateGuide;
	bool m_RotateGuideEnable;
	bool m_RotateCameraGuideEnable;
	bool isUGUITouched;
	private CakeDecorationCollider m_DecorationCollider;
	private CakeRibbonTag m_RibbonTag;
	private void OnSceneDrag( DragGesture pDragGesture )
	{
		if(!m_EnableTouch) return;
		switch (pDragGesture.Phase) 
		{
		case ContinuousGesturePhase.Started:
			isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);
			if(isUGUITouched)
			{
				return;
			}
			if(m_DecorationCollider != null)
			{
				return;
			}
			if(m_RibbonTag != null)
			{
				return;
			}
			// A drag that starts more horizontal than vertical spins the cake by hand, so
			// auto-rotation pauses until Ended.
			m_IsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
			if (m_IsDragRotating) {
				m_CakeRotate.enabled = false;
			}
			m_DragMoveType = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y)? DragMoveType.Horizontal : DragMoveType.Vertical;
			if(m_DragMoveType == DragMoveType.Horizontal && m_RotateGuideEnable)
			{
				m_RotateGuideEnable = false;
				// Storing 1 marks the guide as seen, so Start hides it in later sessions.
				PlayerPrefs.SetInt("cakedesign_rotate_cake", 1);
				PlayerPrefs.Save();
				if(m_CakeRotateGuide != null)
				{
					m_CakeRotateGuide.gameObject.SetActive(false);
				}
			}
			if(m_DragMoveType == DragMoveType.Vertical && m_RotateCameraGuideEnable)
			{
				m_RotateCameraGuideEnable = false;
				PlayerPrefs.SetInt("cakedesign_rotate_camera", 1);
				PlayerPrefs.Save();
				if(m_CameraRotateGuide != null)
				{
					m_CameraRotateGuide.gameObject.SetActive(false);
				}
			}
			break;
		case ContinuousGesturePhase.Updated:
			if(isUGUITouched)
			{
				return;
			}
		
			if(m_DecorationCollider != null)
			{
				m_DecorationCollider.OnDrag();
				return;
			}
			if(m_RibbonTag != null)
			{
				m_RibbonIcon.transform.position = CCTool.GetScreenToUIWorldPos(Input.mousePosition);
				return;
			}
			// Horizontal drags spin the cake by -0.3 degrees per unit of finger movement.
			if( m_DragMoveType == DragMoveType.Horizontal )
			{
				m_CakeRotate.transform.Rotate(0, pDragGesture.DeltaMove.x * -0.3f, 0);
			}
			else if(m_DragMoveType == DragMoveType.Vertical && !m_InMoveCamera)
			{
				float delta = pDragGesture.DeltaMove.y * -0.2f;
				float oldAngle = m_CurCameraAngle;
				// Only the part of the delta that survives the clamp is applied, which keeps the
				// camera and m_CurCameraAngle in step. For example, at 48 with a maximum of 50 and
				// a delta of 5, the angle becomes 50 and the camera turns 2 degrees.
				m_CurCameraAngle = Mathf.Clamp(m_CurCameraAngle + delta  , -20, m_MaxCameraAngle);
				float appliedDelta = m_CurCameraAngle - oldAngle;
				if(appliedDelta == 0) break;
				Camera.main.transform.RotateAround(m_CameratRototate.position, Vector3.left, appliedDelta );
			}
			break;
		
		case ContinuousGesturePhase.Ended:
			isUGUITouched = false;
			if(m_DecorationCollider != null)
			{
				m_DecorationCollider.OnDragEnd();
				m_DecorationCollider = null;
			}
			// Auto-rotation resumes only after a horizontal drag, and only if SetAutoRotateEnable
			// has not turned it off.
			if(m_DragMoveType == DragMoveType.Horizontal && m_RotateEnable)
			{
				m_CakeRotate.enabled = true;
			}
			m_DragMoveType = DragMoveType.None;
			break;
		}
	}

	//根据CakeItemInfo设置参数
	private void SetItemInfo(CakeItemInfo iteminfo)
	{
		switch(iteminfo.category)
		{
		case CakeCategory.Shape:
			CakeData.Instance.AddFinishedScore(CakeCategory.Shape);
			SetShape(iteminfo.index);
			SetBaseTexture(iteminfo.index);
			break;
		case CakeCategory.Topper:
			SetTopper (iteminfo.index);
			break;
		default:
			break;
		}
	}

	#region Shape
	//设置蛋糕样式
	public void SetShape(int index)
	{
		if(m_ShapeIndex != index)
		{
			LoadShape(index);
		}
	}

	//加载蛋糕样式
	private void LoadShape(int index)
	{
		m_ShapeIndex = index;
		InitCakeShape = true;
		if(m_CakeObject != null)
		{
			UnityEngine.Object.Destroy(m_CakeObject);
			Resources.UnloadUnusedAssets();
			m_CakeObject = null;
			// The topper went with the old cake.
			m_TopIndex = -1;
		}
		string ShapeName = CakeItemInfo.GetShapeName(index);
		// The cake is parented to the rotation pivot, whose rotation is reset so each new shape
		// starts unrotated.
		m_CakeObject = CCLoad.LoadGameObject(ShapeName, m_CakeRotate.transform, true);
		m_CakeObject.transform.localPosition = Vector3.zero;
		m_CakeRotate.transform.localEulerAngles = Vector3.zero;
		InitCakeInfo();
		Resources.UnloadUnusedAssets();
	}
	private List<CakeColorControl> m_ColorControlList;
	private CakeColorManager m_ColorManager;
	private CakeRibbonControl m_RibbonControl;
	//初始化蛋糕信息
	private void InitCakeInfo()
	{
		// Every lookup here expects the prefab to contain these components. The top collider's
		// object stays hidden until SetTopColliderEnable turns it on.
		m_PattenControl = m_CakeObject.GetComponentInChildren<CakePattenControl>();
		CakeTopTag topTag = m_CakeObject.GetComponentInChildren<CakeTopTag>();
		m_TopCollider = topTag.GetComponent<Collider>();
		m_CakePiece = m_CakeObject.GetComponentInChildren<CakePiectTag>().gameObject;
		m_Cake3DControl = m_CakeObject.GetComponentInChildren<Cake3DControl>();
		m_ColorControlList = new List<CakeColorControl>(m_CakeObject.GetComponentsInChildren<CakeColorControl>());
		m_ColorManager = m_CakeObject.GetComponent<CakeColorManager>();
		// A new CakeRibbonControl is added to each newly loaded cake object.
		m_RibbonControl = m_CakeObject.AddComponent<CakeRibbonControl>();
		m_TopCollider.gameObject.SetActive(false);
	}
	#endregion
	#region Toper
	//设置顶饰样式
	public void SetTopper(int index)
	{
		if(m_TopIndex == index) return;
		CCSound.Play(GameAudioType.Cakedesign_Top);
		m_TopIndex = index;
		if(m_TopperObject != null)
		{
			UnityEngine.Object.Destroy(m_TopperObject);
		}
		// The topper and a particle effect are both parented to the cake, so both go when
		// LoadShape destroys the cake.
		m_TopperObject = CCLoad.LoadGameObject(CakeItemInfo.GetTopperName(index), m_CakeObject.transform, true);
		CCLoad.LoadGameObject("cake_particle_01", m_CakeObject.transform, true);
		Resources.UnloadUnusedAssets();
	}
	#endregion
	#region Action
	//是否激活拖拽
	public bool IsTouch()
	{
		return m_Cake3DControl. IsTouch();
	}

	public bool IsTouchTop()
	{
		return CCCollider.GetHitEnable(m_TopCollider,Input.mousePosition);
	}
	//开启蛋糕动画
	public void SetAutoRotateEnable(bool enable)
	{
		m_RotateEnable = enable;
		m_CakeRotate.enabled = enable;
	}

	public void SetCameraRotateEnable(bool enable)
	{
		m_CameraRotateEnable = enable;
	}

	public void RotateCake(DragGesture pDragGesture)
	{
		m_CakeRotate.transform.Rotate(0, pDragGesture.DeltaMove.x * -0.3f, 0);
	}
	#endregion
	#region Color
	public void SetColor(int index)
	{
		m_ColorManager.Init(m_ShapeIndex);
		// SetColor always switches to brush 1 before applying the color.
		m_ColorManager.SetBrush(1);
		m_ColorManager.SetColorIndex(index);
		CakeColorControl[] ColorControlList = m_CakeObject.GetComponentsInChildren<CakeColorControl>();
		foreach (CakeColorControl colorControl in ColorControlList)
		{
			colorControl.SetColor(index);
		}
	}

	public void RandomFrostingBrush()
	{
		// Integer Random.Range excludes its upper bound, so this picks brush 1, 2 or 3.
		int index = UnityEngine.Random.Range(1, 4);
		m_ColorManager.SetBrush(index);
	}

	#endregion

	#region Other

	private void SetBaseTexture(int index)
	{
		if(m_BaseTextureList == null) return;
		// Shape indices above 4 reuse base textures: 8 maps to texture 2 and every other index
		// above 4 maps to texture 1. For example, index 6 uses m_BaseTextureList[0].
		if(index > 4)
		{
			if(index == 8)
				index = 2;
			else
				index = 1;
		}
		
		if(index > m_BaseTextureList.Count || index < 1 || m_Base == null)
		{
			return;
		}
		m_Base.material.SetTexture("_MainTex", m_BaseTextureList[index-1]);
	}
	#endregion
	#region V2.0
	public void SetFrostingColor(int index)
	{
		m_ColorManager.SetColorIndex(index);
	}

	public IEnumerator SetCakeCategory(CakeCategory category)
	{
		// Waits for the 0.3 second camera tween to finish before switching category.
		yield return StartCoroutine(MoveCamera(category));
		m_Category = category;
		if(category == CakeCategory.Frosting)
		{
			m_ColorManager.Init(m_ShapeIndex);
		}
		else if(category == CakeCategory.Patten)
		{
			m_PattenControl.Init();
		}
		// Leaving frosting releases its paint kits; re-entering frosting runs Init again.
		if(category != CakeCategory.Frosting)
		{
			m_ColorManager.UnLoad();
		}
		// Ribbon colliders are active only while the ribbon category is shown.
		m_RibbonControl.SetColliderEnable(category == CakeCategory.Ribbon);
			
	}

	public bool InMove;

	private bool m_InMoveCamera;
	[SerializeField]
	private GameObject CakeCamera;

	private CakeCategory m_Category;

	private Vector3 m_CameraNormalPos = new Vector3(-0.1f, 1.24f, 1.81f);
	private Vector3 m_CameraNormalAngles = new Vector3(26.88f, 180f, 0f);
	
	private Vector3 m_CameraFrostingPos = new Vector3(-0.1f, 0.95f, 1.34f);
	private Vector3 m_CameraFrostingAngles = new Vector3(26.88f, 180f, 0f);
	
	private Vector3 m_Camera3DPos = new Vector3(-0.1f, 0.77f, 1.1f);
	private Vector3 m_Camera3DAngles = new Vector3(26.88f, 180f, 0f);

	/// <summary>
	/// Tilt added by vertical drags on top of the tween target. It is reset to 0 after each tween,
	/// when the camera is back at its base angle.
	/// </summary>
	private float m_CurCameraAngle;
	public IEnumerator MoveCamera(CakeCategory cur)
	{
		if(cur == CakeCategory.Topper)
		{
			// While this is true, vertical drags leave the camera alone, so they can't fight the
			// tween.
			m_InMoveCamera = true;
			CCAction.MoveLocal(Camera.main.gameObject, m_CameraNormalPos, 0.3f, LeanTweenType.linear);
			CCAction.RotateTo(Camera.main.gameObject, m_CameraNormalAngles, 0.3f, LeanTweenType.linear);
			yield return new WaitForSeconds(0.3f);
			m_CurCameraAngle = 0;
			m_InMoveCamera = false;
		}
		else if(cur == CakeCategory.Decoration3d)
		{
			m_InMoveCamera = true;
			CCAction.MoveLocal(Camera.main.gameObject, m_Camera3DPos, 0.3f, LeanTweenType.linear);
			CCAction.RotateTo(Camera.main.gameObject, m_Camera3DAngles, 0.3f, LeanTweenType.linear);
			yield return new WaitForSeconds(0.3f);
			m_CurCameraAngle = 0;
			m_InMoveCamera = false;
		}
		else
		{
			m_InMoveCamera = true;
			CCAction.MoveLocal(Camera.main.gameObject, m_CameraFrostingPos, 0.3f, LeanTweenType.linear);
			CCAction.RotateTo(Camera.main.gameObject, m_CameraFrostingAngles, 0.3f, LeanTweenType.linear);
			yield return new WaitForSeconds(0.3f);
			m_CurCameraAngle = 0;
			m_InMoveCamera = false;
		}
		yield break;
	}

	public void SetTopColliderEnable(bool enable)
	{
		if(m_TopCollider != null)
		{
			m_TopCollider.gameObject.SetActive(enable);
		}
	}
	#endregion

	private bool m_InitPattern;
	private Dictionary<int, TallenorMakeupPattern> m_LayerPatten;
	public void InitLayerTexture()
	{
		if(m_InitPattern) return;
		m_InitPattern = true;
		m_LayerPatten = new Dictionary<int, TallenorMakeupPattern>();
		for (int i = 1; i <= 4;i++)
		{
			// Loads cakedesign_cake_001 through _004 and keys each pattern by 1 to 4, the keys
			// that GetPattenByLayer reads.
			Texture2D PatterTexture = Resources.Load<Texture2D>(string.Format("cakedesign_cake_{0:D3}", i));
			TallenorMakeupPattern pattern = new TallenorMakeupPattern(PatterTexture, TallenorMakeupPattern.FillMode.CanvasArea);
			m_LayerPatten.Add(i, pattern);
			Resources.UnloadAsset(PatterTexture);
		}
		// A plain white texture that CakeColorManager.Init turns into its paint mask.
		m_MaskTexture = Texture2D.whiteTexture;
	}

	public TallenorMakeupPattern GetPattenByLayer(int layer)
	{
		// Indexing a Dictionary with a missing key throws, so the layer must be 1 to 4 and
		// InitLayerTexture must have run.
		return m_LayerPatten[layer];
	}

	private Texture2D m_MaskTexture;
	public Texture2D MaskTexture
	{
		get{ return m_MaskTexture;}
	}

	public void CleanAsset()
	{
		m_ColorManager.CleanAsset();
		m_LayerPatten.Clear();
	}
}
