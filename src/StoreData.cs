/*
 * Holds the in-app product catalogue and answers purchase and lock queries for the game.
 * StoreConfigData pairs a product's store id with a name and can serialize itself as IAP or item
 * config JSON. StoreData fills a product-to-config dictionary in Start and exposes itself through
 * the static Instance set there. It checks ownership by consulting the inventory first and the
 * billing service second. Owning the full version counts as owning every product, and owning all
 * individual products grants the full version. After a successful purchase it syncs the inventory
 * and dispatches the price-update signal.
 */
using TabTale;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using TabTale.Zenmenia;

public class StoreConfigData{
	public GameProductID productID;
	public string id;
	public string name;
	public bool noAdsIap;
	public string keyName;

	/// <summary>
	/// The id given here serves as both the item id and the IAP id in the generated JSON. This
	/// constructor does not set productID or keyName.
	/// </summary>
	public StoreConfigData(string _id, string _name, bool _IsNOAds = false){
		this.id		= _id;
		this.name 	= _name;
		this.noAdsIap = _IsNOAds;
	}

	public string GetDBIAPData(){
		IAPConfigData iapConfigData = new IAPConfigData();
		iapConfigData.id 			= this.id;
		iapConfigData.iapId			= this.id;
		iapConfigData.name			= this.name;
		iapConfigData.description	= string.Empty;
		iapConfigData.store			= string.Empty;
		iapConfigData.consumable	= false;
		iapConfigData.noAdsIap		= this.noAdsIap;
		return JsonMapper.ToJson( iapConfigData, false );
	}

	public string GetDBItemData()
	{
		ItemConfigData itemConfigData = new ItemConfigData();
		itemConfigData.id			= this.id;
		itemConfigData.name			= this.name;
		itemConfigData.iapConfigId	= this.id;
		// Every generated item record shares one store category and links to its IAP record
		// through an iapConfigId equal to the item id.
		itemConfigData.category		= "Store_Product";
		return JsonMapper.ToJson( itemConfigData, false );
	}
}

public class StoreData : GameView {
	private static StoreData _this;

	[Inject]
	public TabTale.Zenmenia.GameData gameData{get;set;}

	[Inject]
	public IBillingService m_BillingService {get;set;}


	[Inject]
	public PurchasesRestoredSignal purchaseRestoredSingal {get;set;}

	[Inject]
	public IAPPurchaseDoneSignal m_PurchaseDoneSignal {get;set;}

	[Inject]
	public ItemConfigModel m_ItemConfigModel {get;set;}

	[Inject]
	public IAPConfigModel m_IAPConfigModel {get;set;}

	[Inject]
	public InventoryStateModel m_Inventory {get;set;}

	[Inject]
	public StoreUpdatePriceSignal m_UpdateStoreSingal {get;set;}

	public Dictionary<GameProductID, StoreConfigData> m_ConfigData    = new Dictionary<GameProductID, StoreConfigData>();

	public static StoreData Instance{
		get{ return _this; }
	}

	protected override void Start () {
		base.Start ();
		// Instance is null until this Start runs, so any earlier caller of StoreData.Instance gets
		// null.
		_this = this;
		InitInfo ();
	}

	protected override void AddListeners(){
		base.AddListeners();
		m_PurchaseDoneSignal.AddListener(OnPurchasedDone);
	}

	protected override void RemoveListeners(){
		base.RemoveListeners();
		m_PurchaseDoneSignal.RemoveListener(OnPurchasedDone);
	}

	protected void InitInfo() {
		StoreConfigData _FullVersion = new StoreConfigData ("com.zenmenia.weddingplanner.fullversion","fullversion",false);
		_FullVersion.noAdsIap = true;
		// Dictionary.Add throws on a duplicate key, so InitInfo can run only once per instance.
		// Only the full version and no-ads entries carry the no-ads flag.
		m_ConfigData.Add (GameProductID.FullVersion, _FullVersion );

		StoreConfigData _HairSalon	= new StoreConfigData ("com.zenmenia.weddingplanner.hairsalon","hairsalon",false);
		m_ConfigData.Add (GameProductID.HairSalon, _HairSalon);

		StoreConfigData _CoverShoot	= new StoreConfigData ("com.zenmenia.weddingplanner.covershoot","covershoot",false);
		m_ConfigData.Add (GameProductID.CoverShoot, _CoverShoot);

		StoreConfigData _Wedding 	= new StoreConfigData ("com.zenmenia.weddingplanner.fullversion.ceremony","ceremory",false);
		m_ConfigData.Add (GameProductID.WeddingCeremony, _Wedding );

		StoreConfigData _SPA 		= new StoreConfigData ("com.zenmenia.weddingplanner.spa","Spa",false);
		m_ConfigData.Add (GameProductID.Spa, _SPA);

		StoreConfigData _AllItems 	= new StoreConfigData ("com.zenmenia.weddingplanner.allitems","allitems",false);
		m_ConfigData.Add (GameProductID.AllItems, _AllItems );

		StoreConfigData _NoAds		= new StoreConfigData ("com.zenmenia.weddingplanner.noads", "noads", false);
		_NoAds.noAdsIap = true;
		m_ConfigData.Add (GameProductID.NoAds, _NoAds);
	}

	/// <summary>
	/// Returns the store id for a product, or logs an error and returns an empty string for a
	/// product not in the dictionary, such as None.
	/// </summary>
	public string GetProductKey(GameProductID ID) {
		if (!m_ConfigData.ContainsKey (ID))
		{
			Debug.LogError(string.Format("{0} is exist in StoreData", ID));
			return string.Empty;
		}
		return m_ConfigData[ID].id;
	}

	/// <summary>
	/// The inventory is checked first. When only billing reports the purchase, the inventory is
	/// backfilled with quantity 1.
	/// </summary>
	bool IsPurchasedProduct(GameProductID ID){
		string itemID = Instance.GetProductKey (ID);
		string iapConfigID = m_IAPConfigModel.GetIAPId (itemID);
		if (m_Inventory.HasItem(itemID)) {
			return true;
		}
		if( m_BillingService.IsPurchased( iapConfigID )){
			if (!m_Inventory.HasItem (itemID))
				m_Inventory.SetQuantity (itemID, 1);
			return true;
		}
		return false;
	}
		
	/// <summary>
	/// Owning the full version short-circuits the check. Otherwise CheckFullversion may grant it,
	/// and then the requested product alone is checked.
	/// </summary>
	public bool IsPurchased(GameProductID ID)
	{
		if ( IsPurchasedProduct (GameProductID.FullVersion))
        {
			return true;
        }
		CheckFullversion ();
		return IsPurchasedProduct (ID);
    }

	/// <summary>
	/// Stops at the first unowned product among the six individual ones. Only when all six are
	/// owned does it set quantity 1 for the full version and every configured product. Each check
	/// may itself backfill the inventory from billing.
	/// </summary>
	public void CheckFullversion(){
		if (IsPurchasedProduct (GameProductID.FullVersion))
			return;
		
		if (!IsPurchasedProduct (GameProductID.HairSalon))
			return;
		
		if (!IsPurchasedProduct (GameProductID.CoverShoot))
			return;
		if (!IsPurchasedProduct (GameProductID.Spa))
			return;
		if (!IsPurchasedProduct (GameProductID.WeddingCeremony))
			return;
		if (!IsPurchasedProduct (GameProductID.AllItems))
			return;
		if (!IsPurchasedProduct (GameProductID.NoAds))
			return;

		string productID = Instance.GetProductKey (GameProductID.FullVersion);
		m_Inventory.SetQuantity (productID, 1);
		foreach (var pair in StoreData.Instance.m_ConfigData) {
			string itemId = pair.Value.id;
			m_Inventory.SetQuantity(itemId, 1);
		}
	}

    /// <summary>
    /// An item is unlocked when it has no product, its product is owned, it is temporarily
    /// released, or its count is above zero. Only otherwise is it locked.
    /// </summary>
    public bool IsItemLocked(GameItemID ID)
	{
		GameProductID productID = gameData.GetItemPruductID (ID);
		if (productID == GameProductID.None){
			return false;
		}
		if(IsPurchased(productID)){
			return false;
		}
		if(gameData.IsTempReleased(ID)){
			return false;
		}

		if(GetItemCount(ID) > 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Uses the same rule as the item overload, but looks up the temporary release by the given
	/// string and consults no item count.
	/// </summary>
	public bool IsItemLocked(GameProductID pProductID, string pRVStr )
	{
		if (pProductID == GameProductID.None){
			return false;
		}
		if(IsPurchased(pProductID)){
			return false;
		}
		if(gameData.IsTempReleased(pRVStr)){
			return false;
		}
		return true;
	}

	public bool IsCurSceneLock {
		get { return IsSceneLocked (gameData.CurSceneID); }
	}

	/// <summary>
	/// Scenes outside the switch are never locked. Each listed scene is locked while its matching
	/// product is unowned.
	/// </summary>
	public bool IsSceneLocked(GameSceneID pSceneID){
		switch(pSceneID)
		{
			case GameSceneID.WeddingCeremony:
			{
				//同ios一致， 每日ceremony免费
				if (DailySceneLockData.Instance.IsReady ())
					break;
				
				if(!IsPurchased(GameProductID.WeddingCeremony))
				{
					return true;
				}
			}break;
			case GameSceneID.Spa:
			{
				if(!IsPurchased(GameProductID.Spa))
				{
					return true;
				}
			}break;
			case GameSceneID.CoverShoot:
			{
				if(!IsPurchased(GameProductID.CoverShoot))
				{
					return true;
				}
			}break;
			case GameSceneID.HairSalon:
			{
				if(!IsPurchased(GameProductID.HairSalon))
				{
					return true;
				}
			}break;
		}

		return false;
	}

	/// <summary>
	/// Owning the all-items product makes this return -1 instead of the stored count.
	/// </summary>
	public int GetItemCount(GameItemID ID)
	{
		int count = gameData.GetItemCount(ID.ToString());
		if(IsPurchased(GameProductID.AllItems))
		{
			return count = -1;
		}
		return count;
	}

	void AddBehavior()
	{
		GameObject infoObj 			= new GameObject("BehaviorInfo");
		infoObj.transform.parent	= this.transform;
		infoObj.AddComponent<CCBehavior>();
	}

	/// <summary>
	/// Failed purchases are ignored. On success, every configured product gets quantity 1 if
	/// billing reports the full version bought; otherwise only the products billing reports as
	/// bought do. CheckFullversion may then still grant the full version before listeners are told
	/// to refresh.
	/// </summary>
	void OnPurchasedDone(PurchaseIAPResult result){
		if(result.result != StoreOperationResultCode.Success)
		{
			return;
		}

		string fullversionKey = StoreData.Instance.GetProductKey (GameProductID.FullVersion);
		bool isBuyFull = false;
		string iapFull = m_IAPConfigModel.GetIAPId (fullversionKey);
		if (m_BillingService.IsPurchased (iapFull)) {
			isBuyFull = true;
		}

		foreach (var pair in StoreData.Instance.m_ConfigData) {
			string itemId = pair.Value.id;
			string iapId = m_IAPConfigModel.GetIAPId (itemId);
			if (isBuyFull || m_BillingService.IsPurchased (iapId)) {
				m_Inventory.SetQuantity (itemId, 1);
			}
		}

		CheckFullversion ();

		m_UpdateStoreSingal.Dispatch ();
	}



	public ItemConfigData GetItemData(string itemId)
	{
		return m_ItemConfigModel.GetItem (itemId);
	}	

	/// <summary>
	/// Returns an empty string for a null or empty id. Otherwise it maps the item id to its IAP id
	/// and asks billing for the localized price.
	/// </summary>
	public string GetPriceString(string itemId)
	{
		if( string.IsNullOrEmpty( itemId ) )
		{
			return string.Empty;
		}
		string _iapId = m_IAPConfigModel.GetIAPId( itemId );
		return m_BillingService.GetLocalizedPriceString( _iapId );
	}
}
