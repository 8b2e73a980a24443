/*
 * Item button in a dress list. It holds one CCDressItemData, builds its icon from prefabs or a
 * sprite, and can carry a lock state whose locked clicks call ShowRV. Clicks and drags are passed
 * on through the public delegates. After a drag returns, the owner gets a callback that decides
 * whether the item becomes selected.
 */
using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DressItemButton : CCScrollDragButton
{
	[SerializeField]
	private GameObject m_Selected;

	[SerializeField]
	private Image m_icon;

	public bool m_MoveSelectSprite;

	public bool InSelected;

	private DressButtonState m_StateControl;

	private CCDressItemData m_ItemData;

	public Action<CCDragButton> onDressDragStart = delegate
	{
	};

	public Action<DressItemButton> onDressItemClick = delegate
	{
	};

	public Action<DressItemButton, DragMoveType> onDressDragMove = delegate
	{
	};

	public Action<DressItemButton, DragMoveType> onDressDragEnd = delegate
	{
	};

	public Action<DressItemButton, Action<bool>> onMoveBackFinish = delegate
	{
	};

	[Inject]
	public CCCharacterManager m_CharacterMgr { get; set; }

	[Inject]
	public GameGoldModel m_gold { get; set; }

	public GameObject selected
	{
		get
		{
			return m_Selected;
		}
	}

	public int Index
	{
		get
		{
			return m_ItemData.itemIndex;
		}
	}

	public DressCategory Category
	{
		get
		{
			return m_ItemData.category;
		}
	}

	public CCDressItemData ItemData
	{
		get
		{
			return m_ItemData;
		}
	}

	/// <summary>
	/// Only instantiates the prefab. m_ItemData, which Index, Category and ItemData read, is set
	/// later by LoadIconPrefabs or SetIconImage.
	/// </summary>
	public static DressItemButton Create(Transform parent, CCDressItemData _data)
	{
		return CCLoad.Load<DressItemButton>("dress_item", parent);
	}

	public void LoadIconPrefabs(CCDressItemData _data)
	{
		m_ItemData = _data;
		// Loaded before the icon, so the hair background is the earlier sibling and draws beneath
		// it.
		LoadBridegroomHairBg();
		base.gameObject.name = _data.GetDressItemName();
		GameObject icon = CCLoad.LoadGameObject(_data.GetDressIconPath(), base.transform);
		RectTransform iconRect = icon.GetComponent<RectTransform>();
		icon.transform.SetLocal_Z(-2f);
		RectTransformExtensions.SetSize(iconRect, new Vector2(146f, 188f));
	}

	private void LoadBridegroomHairBg()
	{
		if (m_ItemData.scene == DressType.Bridgeroom && m_ItemData.category == DressCategory.Hair)
		{
			GameObject hairBg = CCLoad.LoadGameObject("UI/bridegroom/hair/DUICON_bridegroom_hair_bg", base.transform);
			RectTransform hairBgRect = hairBg.GetComponent<RectTransform>();
			RectTransformExtensions.SetSize(hairBgRect, new Vector2(146f, 188f));
		}
	}

	public void SetIconImage(CCDressItemData _data)
	{
		m_ItemData = _data;
		m_icon.gameObject.SetActive(true);
		m_icon.sprite = CCLoad.LoadSprite(_data.GetDressIconPath());
		m_icon.SetNativeSize();
	}

	public void SetLockState(bool foreverLock, string key)
	{
		// Each call loads a new state control. Because it is loaded after the icon, it is a later
		// sibling and draws over it.
		m_StateControl = CCLoad.Load<DressButtonState>("dress_button_state", base.transform);
		m_StateControl.foreverLock = foreverLock;
		m_StateControl.transform.SetLocal_Z(-3f);
		m_StateControl.InitRVInfo(GameProductID.AllItems, key);
		// Groom hair items shift the lock state 10 units down.
		if (m_ItemData.category == DressCategory.Hair && GameMainController.Instance.gameData.CurSceneID == GameSceneID.Dress_Groom)
		{
			m_StateControl.transform.SetLocal_Y(-10f);
		}
	}

	protected override void OnButtonClick()
	{
		if (m_StateControl != null && m_StateControl.IsLocked)
		{
			m_StateControl.ShowRV();
			return;
		}
		base.OnButtonClick();
		onDressItemClick(this);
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
		// Item index 0 can never be selected.
		return Index != 0;
	}

	protected override void OnStartDarg()
	{
		base.OnStartDarg();
		onDressDragStart(this);
		CCSound.Play(m_SoundType);
	}

	protected override void OnCCDragMove(PointerEventData eventData)
	{
		if (InDrag)
		{
			onDressDragMove(this, CurMoveType);
			// Listeners hear every move while dragging, but the button itself moves only when the
			// scene is in Play status.
			if (GameMainController.SceneStaus == SceneStatus.Play)
			{
				base.OnCCDragMove(eventData);
			}
		}
	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		// Listeners are told before the base class ends the drag.
		onDressDragEnd(this, CurMoveType);
		base.OnCCDragEnd(eventData);
	}

	public override void MoveBackFinish()
	{
		base.MoveBackFinish();
		if (m_MoveSelectSprite)
		{
			// Returns the selection marker to this button with unit scale and raycasting off, so
			// it does not block clicks.
			m_Selected.transform.SetParent(base.transform);
			m_Selected.transform.localScale = Vector3.one;
			m_Selected.GetComponent<Image>().raycastTarget = false;
		}
		// The listener decides selection through OnDressSelected; passing false leaves the button
		// as it was.
		onMoveBackFinish(this, OnDressSelected);
	}

	private void OnDressSelected(bool pSelected)
	{
		if (pSelected)
		{
			SetSelected();
			selected.GetComponent<Image>().enabled = true;
		}
	}
}
