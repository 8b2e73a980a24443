/*
 * A scroll-drag button for one dress item. Create loads the prefab, and InitInfo keeps the item
 * data and attaches its icon as a child. A click follows the same lock gate as the fabric button:
 * a locked overlay shows RV, otherwise onDressItemClick fires. Drag start, move and end are passed
 * to listeners. When the button has moved back, onMoveBackFinish gets OnDressSelected so the
 * listener decides whether the item becomes selected.
 */
using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GownDesignItemButton : CCScrollDragButton {

	[Inject]
	public CCCharacterManager m_CharacterMgr { get; set; }

	[SerializeField]
	private GameObject m_Selected;
	public bool m_MoveSelectSprite;

	public GameObject selected { get { return m_Selected; } }
	public int Index { get { return m_ItemData.itemIndex; } }
	public DressCategory Category { get { return m_ItemData.category; } }
	public CCDressItemData ItemData { get { return m_ItemData; } }
	public bool InSelected;
	private DressButtonState m_StateControl;

	public Action<CCDragButton> onDressDragStart = delegate (CCDragButton t) { };
	public Action<GownDesignItemButton> onDressItemClick = delegate (GownDesignItemButton t) { };
	public Action<GownDesignItemButton, DragMoveType> onDressDragMove = delegate (GownDesignItemButton t, DragMoveType d) { };
	public Action<GownDesignItemButton, DragMoveType> onDressDragEnd = delegate (GownDesignItemButton t, DragMoveType d) { };
	public Action<GownDesignItemButton, Action<bool>> onMoveBackFinish = delegate (GownDesignItemButton t, Action<bool> d) { };

	private CCDressItemData m_ItemData;
	private bool isMoveOut;

	public static GownDesignItemButton Create(Transform parent, CCDressItemData _data)
	{
		GownDesignItemButton ret = CCLoad.Load<GownDesignItemButton>("gowndesign_item", parent);
		ret.InitInfo(_data);

		return ret;
	}

	public void InitInfo(CCDressItemData _data)
	{
		m_ItemData = _data;
		
		// The GameObject is renamed after the dress item.
		name = _data.GetDressItemName();
		GameObject loadObj = CCLoad.LoadGameObject(_data.GetDressIconPath(), transform, true);
		RectTransform rt = loadObj.GetComponent<RectTransform>();

		// The icon sits at z -2 and the lock overlay at -3 (see SetLockState).
		CCPosition.SetLocal_Z(loadObj.transform, -2.0f);
		// Every icon is forced to 128x146, whatever its source size.
		rt.SetSize(new Vector2(128, 146));
	}

	private void OnReleased(ButtonStateControl state)
	{
	}

	public void SetLockState(bool foreverLock, string key)
	{
		m_StateControl = CCLoad.Load<DressButtonState>("dress_button_state", transform);
		m_StateControl.foreverLock = foreverLock;
		CCPosition.SetLocal_Z(m_StateControl.transform, -3.0f);
		m_StateControl.InitRVInfo(GameProductID.AllItems, key);
	}

	protected override void OnButtonClick()
	{
		if (m_StateControl != null && m_StateControl.IsLocked)
		{
			m_StateControl.ShowRV();
			return;
		}

		// There is no InSelected check here, unlike the fabric button, so clicking a selected item
		// still notifies listeners.
		base.OnButtonClick();
		onDressItemClick.Invoke(this);
	}


	public void SetSelected()
	{
		m_Selected.SetActive(true);
		InSelected = true;
	}

	public void SetUnSelected()
	{
		m_Selected.SetActive(false);
		InSelected = false;
	}

	public void Switch()
	{
		if (InSelected)
		{
			SetUnSelected();
		}
		else
		{
			SetSelected();
		}
	}

    public bool EnableSelcted()
    {
        // The item at index 0 is reported as not selectable.
        return Index != 0;
    }

	public override void OnBeginDrag(PointerEventData eventData)
	{
		// True when the first drag delta is more horizontal than vertical, e.g. delta (5,2) gives
		// true and (2,5) gives false.
		isMoveOut = Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y);
		base.OnBeginDrag(eventData);
		onDressDragStart(this);

		CCSound.Play(m_SoundType);
	}

	protected override void OnCCDragMove(PointerEventData eventData)
	{
		if (!InDrag)
			return;

		// Listeners hear every move while dragging, even outside the Play scene state, but the
		// base movement only runs in Play.
		onDressDragMove(this, CurMoveType);

		if (GameMainController.SceneStaus != SceneStatus.Play)
			return;
		base.OnCCDragMove(eventData);
	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		// Listeners are told before the base class finishes the drag.
		onDressDragEnd(this, CurMoveType);

		base.OnCCDragEnd(eventData);
	}

	public override void MoveBackFinish()
	{
		base.MoveBackFinish();

		// The selection sprite is reparented back to this button and its scale is reset. Turning
		// off raycastTarget stops it from catching pointer events.
		if (m_MoveSelectSprite)
		{
			m_Selected.transform.SetParent(transform);
			m_Selected.transform.localScale = Vector3.one;
			m_Selected.GetComponent<Image>().raycastTarget = false;
		}

		onMoveBackFinish(this, OnDressSelected);
	}

	private void OnDressSelected(bool pSelected)
	{
		// Passing false is ignored and does not unselect the item.
		if (pSelected)
		{
			SetSelected();
			selected.GetComponent<Image>().enabled = true;
		}
	}
}
