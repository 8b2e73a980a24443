/*
 * Create loads the prefab, binds the item data, names the object and adds the icon at local z -2.
 * SetLockState, when called, lays a state overlay at z -3 over the icon. A click while that
 * overlay reports IsLocked calls ShowRV and stops, so neither the base click nor onDressItemClick
 * runs.
 */
using System;
using UnityEngine;

/// <summary>
/// Corsage button of the gown design list: the item button's icon, selection and lock, with its
/// own click callback.
/// </summary>
public class GownDesignCorsageButton : CCScrollDragButton
{
	[SerializeField]
	private GameObject m_Selected;

	private CCDressItemData m_ItemData;
	private DressButtonState m_StateControl;

	public Action<GownDesignCorsageButton> onDressItemClick = delegate (GownDesignCorsageButton t) { };

	/// <summary>
	/// Reads the item data set in Create, so it works only on buttons made through Create.
	/// </summary>
	public int Index { get { return m_ItemData.itemIndex; } }
	public CCDressItemData ItemData { get { return m_ItemData; } }

	public static GownDesignCorsageButton Create(Transform parent, CCDressItemData _data)
	{
		GownDesignCorsageButton ret = CCLoad.Load<GownDesignCorsageButton>("gowndesign_corsage", parent);
		ret.m_ItemData = _data;
		ret.name = _data.GetDressItemName();
		GameObject loadObj = CCLoad.LoadGameObject(_data.GetDressIconPath(), ret.transform, true);
		CCPosition.SetLocal_Z(loadObj.transform, -2.0f);
		return ret;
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
		// Without SetLockState the overlay stays null and every click goes through.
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
	}

	public void SetUnSelected()
	{
		m_Selected.SetActive(false);
	}
}
