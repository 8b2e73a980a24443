/*
 * A store button bound to one product. Start resolves the product's store id through
 * StoreData.Instance and shows the localized price, and the price-update signal refreshes the
 * label later. Clicking an unowned product starts a purchase through the store manager when
 * online, or shows the no-connection popup otherwise. afterPurchased runs only on a successful
 * result. Every click, owned or not, also dispatches the click signal with a fixed name for the
 * product.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;

public class StoreItemButton : CCButton {
	[Inject]
	public NetworkCheck m_Network { get; set; }

	[Inject]
	public StoreManager m_StoreManager {get;set;}

	[Inject]
	public StoreUpdatePriceSignal m_RequestUpdatePriceSignal {get;set;}

	[Inject]
	public ProducteItemClickSingle m_ProducteClickSingle {get;set;}

	[Inject]
	public StoreData m_StoreData {get;set;}

	[SerializeField] Text price;
	[SerializeField] Text Name;
	[SerializeField] GameProductID m_ProductID;
	[SerializeField] bool m_AnimationEnable;
	string m_ItemID = string.Empty;

	public GameProductID ProductID{
		get { return m_ProductID; }
	}
	/// <summary>
	/// Defaults to an empty delegate so it can be invoked without a null check.
	/// </summary>
	public Action afterPurchased = () => { };

	protected override void AddListeners(){
		base.AddListeners();
		m_RequestUpdatePriceSignal.AddListener(UpdatePrice);
	}

	protected override void RemoveListeners(){
		base.RemoveListeners();
		m_RequestUpdatePriceSignal.RemoveListener(UpdatePrice);
	}

	Vector3 DefaultScale;
	protected override void Awake(){
		base.Awake ();
		// Cached before any tween runs, so the ping-pong and press scales are relative to the
		// authored scale.
		DefaultScale = transform.localScale;
	}

	protected override void Start () {
		base.Start ();
		// Depends on StoreData.Instance already being set by StoreData's Start.
		m_ItemID = StoreData.Instance.GetProductKey (m_ProductID);
		price.text = string.Empty;
		UpdatePrice ();
	}

	protected override void OnEnable(){
		base.OnEnable();
		if (m_AnimationEnable)
			PlayPingpong ();
	}

	/// <summary>
	/// Starts at 92% of the default scale and loops between that and full scale every 0.7 seconds.
	/// Cancelling first prevents stacked tweens.
	/// </summary>
	public void PlayPingpong(){
		LeanTween.cancel (gameObject);
		transform.localScale = DefaultScale * 0.92f;
		LeanTween.scale (gameObject, DefaultScale, 0.7f).setLoopPingPong ();
	}

	/// <summary>
	/// With animation enabled, the base press handling is replaced. Pressing sets full scale.
	/// Releasing sets 80%, invokes onPress, and then restarts the ping-pong, which immediately sets
	/// the scale to 92%.
	/// </summary>
	protected override void OnButtonPress(bool press){
		if (m_AnimationEnable){
			if (!m_Enable)
				return;
			
			if (!PressAnimation)
				return;

			float scale = press ? 1 : 0.8f;
			transform.localScale = DefaultScale * scale;

			onPress (this, press);

			LeanTween.cancel (gameObject);
			if (!press)
				PlayPingpong ();
		}else
			base.OnButtonPress (press);
	}

	protected override void OnButtonClick () {
		base.OnButtonClick();
		if (IsPurchased())
		{
			Debug.LogWarning("Is Already Buy Item");
		}
		else
		{
			if(m_Network.HasInternetConnection()){
				m_StoreManager.BuyItem(m_ItemID)
					.Done(pResult => {
						this.OnPurchaseFinished(pResult);
					});
			}else{
				m_Network.ShowNoConnectionPopup();
			}
		}

		OnItemClick();
	}

	private void OnPurchaseFinished(BuyItemResult pResult){
		if(pResult.resultCode != StoreOperationResultCode.Success){
			return;
		}
		this.afterPurchased();
	}

	private bool NotPurchased(GameProductID ID)
	{
		if (m_StoreData.IsPurchased(ID))
		{
			return false;
		}
		return true;
	}

	bool IsPurchased(){
		return m_StoreData.IsPurchased (m_ProductID);
	}

	/// <summary>
	/// Owned products show localized unlocked or ads-removed text, with the name variant moved and
	/// resized. Unowned products show the billing price with spaces removed, and an empty price
	/// leaves the old text in place.
	/// </summary>
	public void UpdatePrice(){
		if (IsPurchased())
		{
			if (Name != null) { 
				Name.text = GameLocalization.Get("txt_store_ads_removed");
				price.gameObject.SetActive(false);
				Name.transform.localPosition = new Vector3(0, -6, 0);
				RectTransform rt = Name.GetComponent<RectTransform>();
				rt.sizeDelta = new Vector3(300, 80);
			}
			else{
				price.resizeTextForBestFit = false;
				price.text = GameLocalization.Get("txt_store_product_unlocked");
			}
		}
		else
		{
			string str = m_StoreData.GetPriceString( m_ItemID );
			str = str.Replace(" ", string.Empty);
			if (!String.IsNullOrEmpty(str)) {
				price.resizeTextForBestFit = false;
				price.text = str;
			}
			if (Name != null) { Name.text = GameLocalization.Get("txt_store_no_ads");}
		}
	}

	/// <summary>
	/// Each known product maps to a fixed name. Values outside the switch, such as None, dispatch
	/// nothing.
	/// </summary>
	void OnItemClick(){
		string name = string.Empty;
		switch(m_ProductID){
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
				name = "CoverShoot";
				break;
			case GameProductID.WeddingCeremony:
				name = "Cememory";
				break;
			case GameProductID.Spa:
				name = "Spa";
				break;
		}

		if (!string.IsNullOrEmpty(name)) {
			m_ProducteClickSingle.Dispatch (name);
		}
	}
}
