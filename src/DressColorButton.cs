/*
 * Colour swatch button. Init copies the given item with this swatch's colorIndex, loads the swatch
 * sprite and, for colours 2 and 4, attaches a lock control. Clicking a locked swatch calls the
 * lock's ShowRV; otherwise onColorClick fires. DressColorControl then calls SetSelected and
 * AddDress, which signals the category change and puts the item on the main character.
 */
using System;
using strange.extensions.context.api;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class DressColorButton : CCButton
{
	[SerializeField]
	private int colorIndex = 1;

	[Inject]
	public CCCharacterManager m_CharacterManager { get; set; }

	[Inject]
	public GameMainController m_MainCtrl { get; set; }

	[Inject]
	public DressSceneChangeDress dressChange { get; set; }

	/// <summary>
	/// Shared by all instances, so selecting one swatch unselects the swatch that was selected
	/// before it.
	/// </summary>
	private static DressColorButton m_SelectedButton;

	[SerializeField]
	private Image m_ImageColor;

	[SerializeField]
	private GameObject m_Selected;

	private bool InSelected;

	public CCDressItemData dressItemData;

	private ButtonStateControl m_StateControl;

	public Action<DressColorButton> onColorClick = delegate
	{
	};

	protected override void Start()
	{
		base.Start();
		// Replaces any serialized Image with this object's own Image.
		m_ImageColor = base.GetComponent<Image>();
	}

	protected override void AddListeners()
	{
		base.AddListeners();
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
	}

	protected override void OnButtonClick()
	{
		// A locked swatch calls the lock's ShowRV instead of firing onColorClick.
		if (m_StateControl != null && m_StateControl.IsLocked)
		{
			m_StateControl.ShowRV();
			return;
		}
		base.OnButtonClick();
		onColorClick(this);
	}

	public void SetSelected()
	{
		InSelected = true;
		m_Selected.SetActive(true);
		if (m_SelectedButton != this)
		{
			if (m_SelectedButton != null)
			{
				m_SelectedButton.SetUnSeclected();
			}
			m_SelectedButton = this;
		}
	}

	public void SetUnSeclected()
	{
		InSelected = false;
		m_Selected.SetActive(false);
	}

	public void SetSprite(CCColorType type)
	{
		m_ImageColor.sprite = CCLoad.LoadSprite(string.Empty);
		m_ImageColor.SetNativeSize();
	}

	public void AddDress()
	{
		// The change signal goes out before the dress is added.
		dressChange.Dispatch(dressItemData.category);
		m_CharacterManager.MainCharacter.Dress.AddDress(dressItemData);
	}

	/// <summary>
	/// Keeps its own copy of the item (a struct) with this button's colorIndex, so each swatch
	/// applies its own colour and only the swatch of the worn colour is selected.
	/// </summary>
	public void Init(CCDressItemData data)
	{
		dressItemData = data;
		dressItemData.colorIndex = colorIndex;
		string spritePath = m_MainCtrl.gameData.ChangeColorBtnSpriteName(data, colorIndex);
		m_ImageColor.sprite = CCLoad.LoadSprite(spritePath);
		m_ImageColor.SetNativeSize();
		if (colorIndex == data.colorIndex)
		{
			SetSelected();
		}
		InitLock();
	}

	private void InitLock()
	{
		// Only colour indexes 2 and 4 get a lock. The state control is created once and reused on
		// later Init calls.
		if (colorIndex == 2 || colorIndex == 4)
		{
			if (m_StateControl == null)
			{
				m_StateControl = CCLoad.Load<ButtonStateControl>("ItemButtonState", base.transform);
			}
			// Example key: category Dress, itemIndex 3 and colorIndex 2 give
			// "Dress_index_3_color_2".
			string text = string.Format("{0}_index_{1}_color_{2}", dressItemData.category.ToString(), dressItemData.itemIndex, dressItemData.colorIndex);
			string productID = string.Format("{0}_{1:D3}_{2:D3}", dressItemData.category.ToString(), dressItemData.itemIndex, dressItemData.colorIndex);
			m_StateControl.InitRVInfo(GameProductID.AllItems, text);
		}
	}
}
