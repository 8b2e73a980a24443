/*
 * A popup-style store entry for one product. It resolves the item config through the item config
 * model, shows the price or unlocked text, buys through the store manager when online, and
 * dispatches a product name on each click. OnPurchase applies a purchase to the inventory. The
 * full version grants every configured product; any other product is recorded alone and may
 * complete the set that grants the full version. TestID writes a step-by-step trace of the id
 * lookups and purchase checks into the name label.
 */
using System;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

public class StoreItemTest : CCPopupView{
	[Inject] public NetworkCheck m_Network {get;set;}
	[Inject] public StoreManager m_StoreManager {get;set;}
	[Inject] public StoreUpdatePriceSignal m_RequestUpdatePriceSignal {get;set;}
	[Inject] public ItemConfigModel m_ItemConfigModel {get;set;}
	[Inject] public InventoryStateModel m_Inventory {get;set;}
	[Inject] public IBillingService m_BillingService {get;set;}
	[Inject] public GameMainController m_MainControl{get;set;}
	[Inject] public ProducteItemClickSingle m_ProducteClickSingle {get;set;}

	[SerializeField] Text price;
	[SerializeField] Text Name;
	[SerializeField] GameProductID m_StoreItemID;

	private ItemConfigData m_ItemConfig;
	private string m_ID;

	public GameProductID ProductID{
		get { return m_StoreItemID; }
	}

	public Action afterPurchased = () => { };

	protected override void AddListeners(){
		base.AddListeners();
		m_RequestUpdatePriceSignal.AddListener(UpdatePrice);
	}

	protected override void OnUnRegister(){
		base.RemoveListeners();
		m_RequestUpdatePriceSignal.RemoveListener(UpdatePrice);
	}

	protected override void Start () {
		base.Start ();
		string itemId = StoreData.Instance.GetProductKey(m_StoreItemID);
		m_ItemConfig = m_ItemConfigModel.GetItem (itemId);
		// A missing item config leaves m_ID null, which makes IsPurchased report false and makes
		// the click skip the purchase.
		m_ID = m_ItemConfig != null ? m_ItemConfig.id : null;
		UpdatePrice ();
	}

	protected void OnButtonClick () {
		if (IsPurchased())
		{
			Debug.LogWarning("Is Already Buy Item");
		}
		else if (m_ItemConfig != null)
		{
			Debug.Log("=============1");
			if(m_Network.HasInternetConnection()){
				// The purchase result is not observed here, so afterPurchased runs only from
				// OnPurchase.
				m_StoreManager.BuyItem(m_ItemConfig.id);
			}else{
				m_Network.ShowNoConnectionPopup();
			}
		}

		OnItemClick();
	}

	/// <summary>
	/// Acts only when the purchased item's id matches this entry's config id. It then updates the
	/// inventory, dispatches the price-update signal, and runs afterPurchased.
	/// </summary>
	public void OnPurchase(ItemConfigData purchasedItem)
	{
		if( m_ItemConfig == null )
		{
			return;
		}
		bool a = purchasedItem.id == m_ItemConfig.id;
		if (!a)
			return;
		string fullversion = StoreData.Instance.GetProductKey(GameProductID.FullVersion);
		if (purchasedItem.id == fullversion) {
			// Buying the full version sets quantity 1 for every configured product, including the
			// full version itself.
			foreach (var pair in StoreData.Instance.m_ConfigData) {
				m_Inventory.SetQuantity (pair.Value.id, 1);
			}
		} else {
			m_Inventory.SetQuantity (m_ItemConfig.id, 1);
			CheckFullVersion ();
		}

		m_RequestUpdatePriceSignal.Dispatch ();
		afterPurchased ();
	}

	private bool NotPurchased(GameProductID ID)
	{
		if (StoreData.Instance.IsPurchased(ID))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stops at the first unowned product among the six individual ones and records the full
	/// version only when all are owned. StoreData.IsPurchased is true for everything once the full
	/// version is owned, so that case also records it.
	/// </summary>
	private void CheckFullVersion(){
		if (NotPurchased(GameProductID.HairSalon))
		{
			return;
		}
		if (NotPurchased(GameProductID.CoverShoot))
		{
			return;
		}
		if (NotPurchased(GameProductID.Spa))
		{
			return;
		}
		if (NotPurchased(GameProductID.WeddingCeremony))
		{
			return;
		}
		if (NotPurchased(GameProductID.AllItems))
		{
			return;
		}
		if (NotPurchased(GameProductID.NoAds))
		{
			return;
		}

		string productID = StoreData.Instance.GetProductKey(GameProductID.FullVersion);
		m_Inventory.SetQuantity(productID, 1);
	}

	/// <summary>
	/// Returns false when the item has no IAP config id; otherwise billing decides. m_ItemConfig
	/// must be non-null.
	/// </summary>
	bool IsConsumableItem(){
		if( !string.IsNullOrEmpty( m_ItemConfigModel.GetIAPConfigID(m_ItemConfig.id) ) )
		{
			return m_BillingService.IsConsumable( m_ItemConfigModel.GetIAPConfigID( m_ItemConfig.id ) );
		}
		return false;
	}

	bool IsPurchased(){
		// A null or empty id means no item config was found, so the entry counts as unowned.
		if (m_ID == null || m_ID == string.Empty) {
			return false;
		}
		return StoreData.Instance.IsPurchased (m_StoreItemID);
	}

	/// <summary>
	/// The price text keeps its spaces here. Nothing changes for an unowned entry without an item
	/// config, and the owned no-ads variant also shifts its name label.
	/// </summary>
	public void UpdatePrice(){
		if (IsPurchased())
		{
			if (Name != null) { 
				Name.text = GameLocalization.Get("txt_store_ads_removed");
				price.gameObject.SetActive(false);
			}
			else{
				price.text = GameLocalization.Get("txt_store_product_unlocked");
			}
			if (Name != null && ProductID.Equals (GameProductID.NoAds)) {
				Name.transform.localPosition = new Vector3 (0, 3.6f, 0);
			}
		}
		else
		{
			if( m_ItemConfig != null )
			{
				string iapConfigID = m_ItemConfigModel.GetIAPConfigID( m_ItemConfig.id );
				string str = m_BillingService.GetLocalizedPriceString( iapConfigID );
				if (!String.IsNullOrEmpty(str)) {
					price.text = str;
				}
				if (Name != null) { 
					Name.text = GameLocalization.Get("txt_store_no_ads");
					price.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// CoverShoot and WeddingCeremony map to different names than in StoreItemButton, so the same
	/// product dispatches different strings from the two views.
	/// </summary>
	void OnItemClick(){
		string name = string.Empty;
		switch(m_StoreItemID){
		case GameProductID.AllItems:
			name = "AllItems";
			break;
		case GameProductID.FullVersion:
			name = "Full_VerSion";
			break;
		case GameProductID.NoAds:
			name = "NoAds";
			break;
		case GameProductID.HairSalon:
			name = "Hairsalon";
			break;
		case GameProductID.CoverShoot:
			name = "Dudesigner";
			break;
		case GameProductID.WeddingCeremony:
			name = "Ceremory";
			break;
		case GameProductID.Spa:
			name = "Spa";
			break;
		}

		if (!string.IsNullOrEmpty(name)) {
			m_ProducteClickSingle.Dispatch (name);
		}
	}

	/// <summary>
	/// Assigns the growing text to the name label after every step, so the label shows how far the
	/// trace got. It overwrites m_ItemConfig but not m_ID.
	/// </summary>
	public void TestID(){
		string testString = "Test value\n";
		Name.text = testString;
		string itemId = StoreData.Instance.GetProductKey(m_StoreItemID);
		testString += "GameProductID.FullVersion = " + m_StoreItemID.ToString()+"\n";
		Name.text = testString;
		testString += "itemID = " + itemId+"\n";
		Name.text = testString;
		testString +="m_ItemConfigModel = " + m_ItemConfigModel +"\n";
		Name.text = testString;
		m_ItemConfig = m_ItemConfigModel.GetItem (itemId);
		if (m_ItemConfig == null) {
			testString += "m_ItemConfig == null\n";
		} else {
			testString += "ItemConfig_id = " + m_ItemConfig.id +"\n";
		}
		Name.text = testString;
		string storeData  = StoreData.Instance.GetProductKey(m_StoreItemID);
		testString += "StoreData_key = " + storeData + "\n";
		Name.text = testString;
		// Billing and inventory are both queried with the store key, and each check appends a
		// purchased or not-purchased line.
		if (m_BillingService.IsPurchased (storeData)) {
			testString += "m_BillingService 已购买\n";
		} else {
			testString += "m_BillingService 未购买\n";
		}
		Name.text = testString;
		if (m_Inventory.HasItem (storeData)) {
			testString += "m_Inventory 已购买\n";
		} else {
			testString += "m_Inventory 未购买\n";
		}
		Name.text = testString;
	}
}
