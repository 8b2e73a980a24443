/*
 * A scroll-drag button that shows one fabric swatch, picked by a texture id and a color id. Create
 * loads the prefab under a parent and sets its icon. A click first checks an optional lock
 * overlay, which only exists after SetLockState; while it is locked, ShowRV runs instead.
 * Otherwise the click is passed on only if the fabric is not already selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class GownDesignFabricButton : CCScrollDragButton {
	[SerializeField]
	private GameObject m_Selected;
	[SerializeField]
	private Image m_Icon;

	[HideInInspector]
	public int texIndexId;
	[HideInInspector]
	public int colorId;
	public bool InSelected;
	private DressButtonState m_StateControl;

	/// <summary>
	/// The empty default lets OnButtonClick invoke it without a null check.
	/// </summary>
	public System.Action<GownDesignFabricButton> onFabricClick = delegate (GownDesignFabricButton t) { };

	public static GownDesignFabricButton Create (int texId, int colorId, Transform parent)
	{
		GownDesignFabricButton Fabric = CCLoad.Load<GownDesignFabricButton>("gowndesign_fabric", parent);
		Fabric.InitInfo(texId, colorId);

		return Fabric;
	}

	protected override void OnButtonClick()
	{
		if (m_StateControl != null && m_StateControl.IsLocked)
		{
			m_StateControl.ShowRV();
			return;
		}

		// Clicking the fabric that is already selected does nothing, so listeners only hear about
		// changes.
		if (!InSelected)
		{
			base.OnButtonClick();
			onFabricClick(this);
		}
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

	public void InitInfo(int texId, int colorId)
	{
		// D3 pads each id to three digits, e.g. texId 5 and colorId 12 give
		// "gowndesign_fabric_icon/gowndesign_005_012".
		string path = string.Format("gowndesign_fabric_icon/gowndesign_{0:D3}_{1:D3}", texId, colorId);
		m_Icon.sprite = CCLoad.LoadSprite(path);
		m_Icon.SetNativeSize();
	}

	public void SetLockState(bool foreverLock, string key)
	{
		// Each call loads a new overlay under this button, and m_StateControl keeps only the
		// latest one.
		m_StateControl = CCLoad.Load<DressButtonState>("dress_button_state", transform);
		m_StateControl.foreverLock = foreverLock;
		CCPosition.SetLocal_Z(m_StateControl.transform, -3.0f);
		m_StateControl.InitRVInfo(GameProductID.AllItems, key);
	}
}
