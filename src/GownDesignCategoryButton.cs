using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Category tab of the gown design shape step; OkImage ticks a category that has been chosen.
/// A click on the selected tab is ignored.
/// </summary>
public class GownDesignCategoryButton : CCButton
{
	[SerializeField]
	private GameObject m_OkImage;
	[SerializeField]
	private Sprite m_Selected;
	[SerializeField]
	private Sprite m_UnSelected;

	private DressCategory m_Category;
	public bool InSelected;

	public Action<GownDesignCategoryButton> onCategoryClick = delegate (GownDesignCategoryButton t) { };

	public GameObject OkImage { get { return m_OkImage; } }
	public DressCategory Category { get { return m_Category; } }

	public static GownDesignCategoryButton Create(DressCategory category, Transform parent)
	{
		GownDesignCategoryButton ret = CCLoad.Load<GownDesignCategoryButton>("gowndesign_category", parent);
		ret.m_Category = category;
		ret.name = "gowndesign_category_" + category;
		return ret;
	}

	protected override void OnButtonClick()
	{
		if (InSelected)
			return;
		base.OnButtonClick();
		onCategoryClick(this);
	}

	public void SetSelected()
	{
		GetComponent<Image>().sprite = m_Selected;
		InSelected = true;
	}

	public void SetUnSeclected()
	{
		GetComponent<Image>().sprite = m_UnSelected;
		InSelected = false;
	}
}
