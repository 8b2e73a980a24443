/*
 * Lets the player reshape the bride's face. The scene shows category buttons and fills a scroll
 * list with item buttons for the chosen category. A static controller turns each picked item into
 * a skin colour or into blend-shape weights on the character's meshes. Picks are stored through
 * each category record, so InitMorph can reapply every saved choice to a body.
 * FaceMorphControl.Init must bind a body before Morph, which otherwise logs an error and does
 * nothing. A drag that starts inside a screen region spins the character, and each new pick tweens
 * it back to its starting angle.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

using System.Collections.Generic;

using TabTale.Zenmenia;

public static class FaceMorphControl
{	
	/// <summary>
	/// Body that Morph edits; Init sets it once and returns early on every later call while it is
	/// non-null.
	/// </summary>
	private static CCCharacterBody m_Body;

	public static void Init(CCCharacterBody pBody)
	{
		if(m_Body != null)
			return;
		
		m_Body = pBody;
		InitMorph(m_Body);
	}
	
	/// <summary>
	/// Reapplies each category's stored record as a 1-based pick, so each helper stores the same
	/// value back unchanged.
	/// </summary>
	private static void InitMorph(CCCharacterBody pBody)
	{
		ChangeColor(FaceMorphType.a_Color.GetCategoryRecord(), pBody);
		MorphFace(FaceMorphType.b_Face, FaceMorphType.b_Face.GetCategoryRecord(), pBody);
		MorphEye(FaceMorphType.c_Eye, FaceMorphType.c_Eye.GetCategoryRecord(), pBody);
		MorphNose(FaceMorphType.d_Nose, FaceMorphType.d_Nose.GetCategoryRecord(), pBody);
		MorphMouth(FaceMorphType.e_Mouth, FaceMorphType.e_Mouth.GetCategoryRecord(), pBody);
	}
	
	/// <summary>
	/// Applies the saved picks to another body without touching m_Body.
	/// </summary>
	public static void SetFace(CCCharacterBody pBody)
	{
		InitMorph(pBody);
	}

	public static void Morph(FaceMorphType pType, int pIndex)
	{
		if(m_Body == null)
		{
			Debug.LogError("变形时找不到模型，请确定已经初始化或初始化的模型没有被删除");
			return;
		}
		
		// Colour is applied to m_Body directly; the other helpers fall back to m_Body because no
		// body is passed.
		switch(pType)
		{
			case FaceMorphType.a_Color:
				ChangeColor(pIndex, m_Body);
				break;
				
			case FaceMorphType.b_Face:
				MorphFace(pType, pIndex);
				break;
				
			case FaceMorphType.c_Eye:
				MorphEye(pType, pIndex);
				break;
				
			case FaceMorphType.d_Nose:
				MorphNose(pType, pIndex);
				break;
				
			case FaceMorphType.e_Mouth:
				MorphMouth(pType, pIndex);
				break;
		}
	}
	
	private static void ChangeColor(int pIndex, CCCharacterBody pBody)
	{
		FaceMorphType.a_Color.SetCategoryRecord(pIndex);
		// Reverses the order before the colour lookup: pick 1 gives case 6 and pick 6 gives case
		// 1; anything outside 1..6 falls through to white.
		pIndex = 7-pIndex;
		Color color = GetColorByIndex(pIndex);
		
		pBody.m_HeadMeshRenderer.material.color = color;
        pBody.m_bodyMeshRenderer.material.color = color;
	}
	
	/// <summary>
	/// Zeroes pResetCount shapes from pResetFirstIndex, then weights only the one at offset pIndex,
	/// so just one shape in a group is active.
	/// </summary>
	static void SetBlendShapeWeight(SkinnedMeshRenderer pRenderer, int pResetFirstIndex, int pResetCount, int pIndex, float pValue)
	{
		if(pRenderer == null)
		{
			Debug.LogError("Renderer no exist!");
			return;
		}
		
		int resetLastIndex = pResetFirstIndex+pResetCount;
		// A group running past the mesh's shape count, or an offset outside 0..pResetCount-1, is
		// logged and leaves all weights untouched.
		if(pResetFirstIndex < 0 || resetLastIndex > pRenderer.sharedMesh.blendShapeCount || pIndex < 0 || pIndex >= pResetCount)
		{
			Debug.LogError(pRenderer.name + ": Shape index out of range[" + pRenderer.sharedMesh.blendShapeCount + "]. (" + pResetFirstIndex + ", " + pResetCount + ", " + pIndex + ")");
			return;
		}
		
		for(int i = pResetFirstIndex; i < resetLastIndex; ++i)
		{
			pRenderer.SetBlendShapeWeight(i, 0);
		}
		pRenderer.SetBlendShapeWeight(pResetFirstIndex + pIndex, pValue);
	}
	
	private static void MorphFace(FaceMorphType pType, int pIndex, CCCharacterBody pBody = null)
	{
		pType.SetCategoryRecord(pIndex);
		// Turns the 1-based pick into a reversed 0-based offset: with 6 items, pick 1 gives 6 and
		// then 5, and pick 6 gives 1 and then 0.
		pIndex = pType.ItemCounts() + 1 - pIndex;
		// Uses the stored body unless one is passed, as InitMorph does.
		CCCharacterBody body = m_Body;
		if(pBody != null) body = pBody;
        
		pIndex--;
		// Offset 1 gets no shape of its own and sets offset 0 to weight 80 instead; with 6 items
		// this happens for pick 5 (6+1-5=2, then 1). Face shapes start at head index 12.
		if(pIndex != 1)
		{
			SetBlendShapeWeight(body.m_HeadMeshRenderer, 12, pType.ItemCounts(), pIndex, 100);
		}
		else
		{
			SetBlendShapeWeight(body.m_HeadMeshRenderer, 12, pType.ItemCounts(), 0, 80);
		}
	}
	
	private static void MorphEye(FaceMorphType pType, int pIndex, CCCharacterBody pBody = null)
	{
		pType.SetCategoryRecord(pIndex);
		pIndex = pType.ItemCounts() + 1 - pIndex;
		CCCharacterBody body = m_Body;
		if(pBody != null) body = pBody;
		
		pIndex--;
		// One offset drives the head eye group at index 18 and the first shapes of the eye and
		// eyelash meshes, so all three stay matched.
		SetBlendShapeWeight(body.m_HeadMeshRenderer, 18, pType.ItemCounts(), pIndex, 100);
		
		SetBlendShapeWeight(body.m_EyeMeshRenderer, 0, pType.ItemCounts(), pIndex, 100);
		SetBlendShapeWeight(body.m_EyelashMeshRenderer, 0, pType.ItemCounts(), pIndex, 100);
		
	}
	
	private static void MorphNose(FaceMorphType pType, int pIndex, CCCharacterBody pBody = null)
	{
		pType.SetCategoryRecord(pIndex);
		pIndex = pType.ItemCounts() + 1 - pIndex;
		CCCharacterBody body = m_Body;
		if(pBody != null) body = pBody;
		
		pIndex--;
		// Nose shapes start at head index 6.
		SetBlendShapeWeight(body.m_HeadMeshRenderer, 6, pType.ItemCounts(), pIndex, 100);
	}
	
	private static void MorphMouth(FaceMorphType pType, int pIndex, CCCharacterBody pBody = null)
	{
		pType.SetCategoryRecord(pIndex);
		pIndex = pType.ItemCounts() + 1 - pIndex;
		CCCharacterBody body = m_Body;
		if(pBody != null) body = pBody;
		
		pIndex--;
		// Mouth shapes start at head index 0.
		SetBlendShapeWeight(body.m_HeadMeshRenderer, 0, pType.ItemCounts(), pIndex, 100);
	}
	
	/// <summary>
	/// Cases 1..6 convert fixed 0-255 RGBA values through CCTool; any other index returns white.
	/// </summary>
	static Color GetColorByIndex(int pIndex)
	{
		var t_Color = Color.white;
		switch(pIndex)
		{
			case 1:
				t_Color = CCTool.Color255To1(120, 102, 92, 255);
				break;
			case 2:
				t_Color = CCTool.Color255To1(139, 118, 107, 255);
				break;
			case 3:
				t_Color = CCTool.Color255To1(161, 137, 123, 255);
				break;
			case 4:
				t_Color = CCTool.Color255To1(163, 146, 137, 255);
				break;
			case 5:
				t_Color = CCTool.Color255To1(161, 154, 149, 255);
				break;
			case 6:
				t_Color = CCTool.Color255To1(155, 155, 155, 255);
				break;
		}
		return t_Color;
	}

	
}


/// <summary>
/// One selectable list entry that carries the category and 1-based index the scene passes to
/// FaceMorphControl.Morph.
/// </summary>
public class FaceMorphItemButton : CCButton
{
	[SerializeField]
	private Image m_button;
	[SerializeField]
	private Image m_select;
	[SerializeField]
	private Image m_icon;

	bool 		_Select = false;
	public int 	index {get {return _index;}} int _index;
	public FaceMorphType type {get {return _type;}} FaceMorphType _type;
		
	/// <summary>
	/// Setting this also shows or hides the highlight image.
	/// </summary>
	public bool select
	{
		get{return _Select;}
		set
		{
			_Select = value;
			m_select.gameObject.SetActive(value);
		}
	}

	private DressButtonState m_StateControl;
	/// <summary>
	/// A locked item only calls ShowRV. An item that is already selected stops here, so a repeated
	/// tap never reaches base.OnButtonClick.
	/// </summary>
	protected override void OnButtonClick()
	{
		if(m_StateControl != null && m_StateControl.IsLocked)
		{
			m_StateControl.ShowRV();
			return;
		}
		else
		{
			if(select) return;
			select = true;
		}
		
		base.OnButtonClick();
	}
	
	/// <summary>
	/// Zero alpha hides the button background; the icon is loaded and the saved selection for this
	/// index is restored.
	/// </summary>
	public void Init(FaceMorphType pCategory, int pIndex)
	{
		_type = pCategory;
		_index = pIndex;
		CCTool.SetImageAlpha(m_button, 0f);
		CCLoad.SetSprite(m_icon, pCategory.ItemSpritePath(pIndex), true);
		select = pCategory.GetItemSelectStatus(pIndex);
	}

	public void InitState(bool pForeverLock, bool pIsRVLovk, string pKey)
	{
		// Colour items get no lock overlay.
		if(_type == FaceMorphType.a_Color) return;
		// The state prefab sits under this button, raised 10 units, with gold lock off and pKey
		// passed to InitRVInfo.
		m_StateControl = CCLoad.Load<DressButtonState>("dress_button_state_nomat", transform);
		m_StateControl.transform.SetLocal_Y(10);
		m_StateControl.foreverLock = pForeverLock;
		m_StateControl.isRVLovk = pIsRVLovk;
		m_StateControl.isGoldLock = false;
		m_StateControl.InitRVInfo(GameProductID.AllItems, pKey);
	}
}


public class GameFaceMorphScene : CCSceneBase
{
	[SerializeField]
	private ScrollRect m_ItemScrollRect;
	[SerializeField]
	private RectTransform m_ItemContents;
	
	private CCCharacterAnimation mAnim;

	private FaceMorphCategoryButton[] 			mCategoryBtns;
	private List<FaceMorphItemButton> 	mItemBtns;

	private string mAnimCtrlName = "facemorph_bride_animator";
	
	private string mItemPerfab = "FaceMorphItemButton";
	
	/// <summary>
	/// True only while the current drag started inside mRect; Ended clears it.
	/// </summary>
	private bool mIsRoating;
	private Vector3 mCharacterOriginAngle;

	/// <summary>
	/// Viewport area from x 0.1 to 0.7 and y 0.1 to 0.9 where a drag may start rotating.
	/// </summary>
	private Rect 	mRect = new Rect(0.1f, 0.1f, 0.6f, 0.8f);

	/// <summary>
	/// Set by each category change and cleared by the next item click, so the first pick in a
	/// category always plays the pose.
	/// </summary>
	private bool 	mChangeCategory;

	
	[Inject]
	public DragGestureSignal dragGestureSignal { get; set; }
	
	protected override void AddListeners()
	{
		dragGestureSignal.AddListener(OnSceneDrag);
		base.AddListeners();
	}
	
	protected override void RemoveListeners()
	{
		dragGestureSignal.RemoveListener(OnSceneDrag);
		base.RemoveListeners();
	}

	void OnSceneDrag(DragGesture pDragGesture)
	{
		switch (pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			CCAction.Stop(m_CharacterManager.MainCharacter.gameObject);
			var pointerPos = Input.mousePosition;
			// Converts the mouse position to UI-camera viewport coordinates so it can be tested
			// against mRect.
			pointerPos = GameMainController.UICamera.ScreenToViewportPoint(pointerPos);
			mIsRoating |= mRect.Contains(pointerPos);
			break;
		case ContinuousGesturePhase.Updated:
			if (mIsRoating)
			{
				// Turns the character about Y by 0.3 degrees per unit of horizontal drag, opposite
				// to the drag direction.
				m_CharacterManager.MainCharacter.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.3f, 0);
			}
			break;
		case ContinuousGesturePhase.Ended:
			mIsRoating = false;
			break;
		}

	}
	



	protected override void PlayStart()
	{
		base.PlayStart();
		m_CharacterManager.MainCharacter.SetActive(true);
		CCAction.MoveCameraRectXByPixels(Camera.main, 300, 0, true);
		
		mAnim = m_CharacterManager.MainCharacter.Animation;
		mAnim.SetAnimatorController("bride_spa_animator");
		mAnim.SetAnimationData(new FaceMorphBrideAnimData());
		mAnim.SetAutoSwithEnable(true);
		mAnim.SwitchAnimation();
		
		mCategoryBtns 		= base.transform.GetComponentsInChildren<FaceMorphCategoryButton>();
		foreach(var btn in mCategoryBtns)
		{
			btn.onClick = this.OnCategoryButtonClicked;
		}
		
		// Captured before the first category click, because that click tweens the character back
		// to this angle.
		mCharacterOriginAngle = m_CharacterManager.MainCharacter.transform.eulerAngles;
		// Needs at least one category button among the children; the first one opens by default.
		mCategoryBtns[0].selectState = true;
		OnCategoryButtonClicked(mCategoryBtns[0]);
		
		m_CharacterManager.MainCharacter.Dress.SetObjectEnable(DressCategory.Veil, false);
		// Because Init ignores later calls, the body bound the first time this runs is the one
		// Morph keeps editing.
		FaceMorphControl.Init(m_CharacterManager.MainCharacter.Dress.body);

	}
	
	
	/// <summary>
	/// Highlights only buttons of the clicked category, then rebuilds the item list from scratch.
	/// </summary>
	void OnCategoryButtonClicked(CCButton pBtn)
	{
		mChangeCategory = true;
		FaceMorphCategoryButton btn = (FaceMorphCategoryButton)pBtn;
		for (int i = 0; i < mCategoryBtns.Length; i++)
		{
			mCategoryBtns[i].selectState = false;
			
			if (mCategoryBtns[i].category == btn.category)
			{
				mCategoryBtns[i].selectState = true;
			}
		}
		
		mItemBtns 	= new List<FaceMorphItemButton>();
		
		CCTool.RemoveAllChildren(m_ItemScrollRect.content.gameObject);
		FaceMorphItemButton itemBtn;
		var type = btn.category;
		
		// Loads from the highest index down and moves each button to the front, so they show as
		// 1..count while mItemBtns holds them in descending order.
		for (int i = btn.category.ItemCounts (); i > 0; --i)
		{
			itemBtn = CCLoad.Load<FaceMorphItemButton>(mItemPerfab, m_ItemScrollRect.content.transform);
			itemBtn.transform.SetAsFirstSibling();
		    
		    itemBtn.Init(btn.category, i);
		    
		    // The lock pattern repeats every three items: 1, 4, 7 get a permanent lock, 2, 5, 8 an
		    // RV lock, and 3, 6, 9 none.
		    if (i % 3 == 1)
		    {
		    	itemBtn.InitState(true, false, type.GetRVKey(i));
		    }else if (i % 3 == 2)
		    {
		    	itemBtn.InitState(false, true, type.GetRVKey(i));
		    }
		    
		    mItemBtns.Add(itemBtn);
			
			itemBtn.onClick = this.OnItemButtonClicked;
		}
		
		LeanTween.rotate(m_CharacterManager.MainCharacter.gameObject, mCharacterOriginAngle, 0.3f);
		// Puts the list content back at the origin for the new category.
		m_ItemContents.localPosition = Vector3.zero;
	}
	
	void OnItemButtonClicked(CCButton pBtn)
	{
		FaceMorphItemButton btn = (FaceMorphItemButton)pBtn;
		
		// Only the current category's buttons exist, so matching on index alone marks the right
		// one.
		foreach(var itemBtn in mItemBtns)
		{
			itemBtn.select = false;
			if(itemBtn.index == btn.index)
			{
				itemBtn.select = true;
			}
		}
		
		var animData = new FaceMorphBrideAnimData();
		if(mChangeCategory || FaceMorphBrideAnimData.isPlayStand)
		{
			mAnim.PlayAnimation(animData.GetPoseAnimData());
		}
		
		// Records the pick through the category and applies it to the bound body.
		FaceMorphControl.Morph(btn.type, btn.index);
		
		LeanTween.rotate(m_CharacterManager.MainCharacter.gameObject, mCharacterOriginAngle, 0.3f);
		
		mChangeCategory = false;
	}
	
	/// <summary>
	/// Shows the veil again, since PlayStart hid it.
	/// </summary>
	protected override void PlayEnd()
	{
		m_CharacterManager.MainCharacter.Dress.SetObjectEnable(DressCategory.Veil, true);
		base.PlayEnd();
	}
}
