/*
 * Category tab button that swaps its background between two serialized sprites and its icon
 * between a normal and a selected sprite path, both paths taken from DressCategoryTypeExtensions
 * by category and scene type. Clicks raise onCategoryClick only while the tab is not already
 * selected.
 */
using System;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class DressCategoryButton : CCScrollDragButton
{
	[SerializeField]
	private DressCategory m_Category;

	[SerializeField]
	private Sprite m_Selected;

	[SerializeField]
	private Sprite m_UnSelected;

	[SerializeField]
	private Image m_icon;

	private DressType m_SceneType;

	private Image m_Background;

	/// <summary>
	/// Starts as an empty delegate, so OnButtonClick can invoke it without a null check.
	/// </summary>
	public Action<DressCategoryButton> onCategoryClick = delegate
	{
	};

	public bool InSelected;

	public DressCategory Category
	{
		get
		{
			return m_Category;
		}
	}

	public static DressCategoryButton Create(DressType _SceneType, DressCategory category, Transform parent)
	{
		DressCategoryButton dressCategoryButton = CCLoad.Load<DressCategoryButton>("dress_category", parent);
		dressCategoryButton.InitInfo(_SceneType, category);
		return dressCategoryButton;
	}

	protected Image background
	{
		get
		{
			// Looked up once from this object's Image, then cached.
			if (m_Background == null)
			{
				m_Background = GetComponent<Image>();
			}
			return m_Background;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnButtonClick()
	{
		// Clicking the tab that is already selected does nothing, so listeners only hear about a
		// change.
		if (!InSelected)
		{
			base.OnButtonClick();
			onCategoryClick(this);
		}
	}

	public void SetBackground(Sprite bg)
	{
		background.sprite = bg;
	}

	public void SetSelected()
	{
		background.sprite = m_Selected;
		InSelected = true;
		CCLoad.SetSprite(m_icon, DressCategoryTypeExtensions.GetSpriteName_Selected(m_Category, m_SceneType), false);
		m_icon.SetNativeSize();
	}

	public void SetUnSeclected()
	{
		background.sprite = m_UnSelected;
		InSelected = false;
		CCLoad.SetSprite(m_icon, DressCategoryTypeExtensions.GetSpriteName_Normal(m_Category, m_SceneType), false);
		m_icon.SetNativeSize();
	}

	public void InitInfo(DressType _SceneType, DressCategory _category)
	{
		// m_SceneType is set only here, so SetSelected and SetUnSeclected pick their sprites for
		// the scene given at init.
		m_SceneType = _SceneType;
		m_Category = _category;
		CCLoad.SetSprite(m_icon, DressCategoryTypeExtensions.GetSpriteName_Normal(_category, _SceneType), false);
		m_icon.SetNativeSize();
	}
}
