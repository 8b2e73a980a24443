/*
 * Runs the main store popup. It listens for product-click and purchase-restore signals. On Start
 * it hides the restore button, repositions the remove-ads button and hooks purchase callbacks. It
 * also hides the god and reset buttons outside test mode and records where the popup's map
 * animation starts. On the map scene, Show and Hide replace the base transition with a 0.5 s
 * scale-and-move to or from that point. After closing, the scene lock popup opens if the current
 * scene is still locked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TabTale;
using TabTale.Zenmenia;
using strange.extensions.signal.impl;

public class MainStoreManager : CCPopupView
{
    [Inject]
    public StoreUpdatePriceSignal m_RequestUpdatePriceSignal { get; set; }
    [Inject]
    public InventoryStateModel m_Inventory { get; set; }
    [Inject]
    public ProducteItemClickSingle m_ProducteClickSingle { get; set; }
    [Inject]
    public PurchasesRestoredSignal m_RestoredSignal { get; set; }

    [Inject]
    public IAPConfigModel m_IAPConfigModel { get; set; }

    [Inject]
    public IBillingService m_BillingService { get; set; }

    [Inject]
    public StoreData m_StoreData { get; set; }

    [SerializeField]
    private GameObject m_RestoreBtn;
    [SerializeField]
    private GameObject m_RemoveAdsBtn;
    [SerializeField]
    private GameObject m_PosLeftBottom;

    //btnStore
    CCButton mStoreBtn;

    Vector3 mTargetPos;

    Vector3 StartPos;

    protected override void AddListeners()
    {
        m_ProducteClickSingle.AddListener(OnProductClick);
        m_RestoredSignal.AddListener (OnRestoreEvent);

        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        m_ProducteClickSingle.RemoveListener(OnProductClick);
        m_RestoredSignal.RemoveListener (OnRestoreEvent);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        // Scale is briefly set to one so the corner marker's world position is read at full size,
        // then set back to zero before showing.
        transform.localScale = Vector3.one;
        StartPos = m_PosLeftBottom.transform.position;
        transform.localScale = Vector3.zero;
        if (m_RestoreBtn != null)
        {
            m_RestoreBtn.gameObject.SetActive(false);
        }
        if (m_RemoveAdsBtn != null)
        {
            m_RemoveAdsBtn.transform.localPosition = new Vector3(0, -330, 0);
        }
        popupkey = "store";

        StoreItemButton[] buttons = GetComponentsInChildren<StoreItemButton>();
        foreach (StoreItemButton button in buttons)
        {
            button.afterPurchased = AfterPurchased;
        }

        if (!GameData.TestMode)
        {
            CCButton[] btns = GetComponentsInChildren<CCButton>();

            foreach (CCButton btn in btns)
            {
                if (btn.ButtonID == GameButtonID.Store_God || btn.ButtonID == GameButtonID.Store_Reset)
                {
                    btn.gameObject.SetActive(false);
                }
            }
        }

        // The first GoStore button under the scene manager replaces the corner marker as the
        // animation origin; if there is none, the marker's position stays.
        CCButton[] gameBtn = GameMainController.SceneManager.GetComponentsInChildren<CCButton>();

        foreach (CCButton btn in gameBtn)
        {
            if (btn.ButtonID == GameButtonID.GoStore)
            {
                StartPos = btn.transform.position;
                break;
            }
        }

        base.Start();
    }

    public override bool OnBackButtonPress()
    {
        // If the base class handled back, that result is returned; otherwise the press is logged
        // as a "Close" click and false is returned.
        if (base.OnBackButtonPress())
        {
            return true;
        }
        OnProductClick("Close");
        return false;
    }

    protected override void OnButtonClick(CCButton button)
    {
        // The base handler runs for every button before the ID-specific actions below.
        base.OnButtonClick(button);
        switch (button.ButtonID)
        {
            case GameButtonID.Popup_Close:
                ClosePopup();
                OnProductClick("Close");
                break;
            case GameButtonID.Store_Restore:
                RestoreButtonView restoreBtn = button.GetComponent<RestoreButtonView>();
                if (restoreBtn != null) restoreBtn.OnClick();
                break;
            case GameButtonID.Store_God:
                GodPurchase();
                break;
            case GameButtonID.Store_Reset:
                StoreReset();
                break;
            default:
                break;
        }
    }

    private void AfterPurchased()
    {
        SendPurchasedFlurry();
    }

    /// <summary>
    /// Sets quantity 1 for every configured product, then asks for prices to refresh. It is reached
    /// through the Store_God button, which Start hides outside test mode.
    /// </summary>
    private void GodPurchase()
    {
        foreach (KeyValuePair<GameProductID, StoreConfigData> pair in StoreData.Instance.m_ConfigData)
        {
            m_Inventory.SetQuantity(pair.Value.id, 1);
        }
        m_RequestUpdatePriceSignal.Dispatch();
    }

    /// <summary>
    /// Wipes PlayerPrefs and the cache, and deletes persistentDataPath/DB/game.db if it exists. A
    /// restart is needed, as the popup message says.
    /// </summary>
    private void StoreReset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Caching.CleanCache();
        string path = Application.persistentDataPath + "/DB/game.db";
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        CCLog.ShowPopMsg("please restart the game, make sure the reset availably", 3.0f);
    }

    public override void OnDelayClose()
    {
        base.OnDelayClose();

        // Runs after the close finishes; a scene that is still locked sends the player to the
        // scene lock popup.
        if (m_StoreData.IsSceneLocked(GameData.Instance.CurSceneID))
        {
            m_MainCtrl.ShowPopup("Panel_SceneLock");
        }
    }

    private void SendPurchasedFlurry()
    {
        CCFlurry.OnPurchase(m_MainCtrl.gameData.CurSceneID, CCStoreType.Main);
    }

    private void OnProductClick(string pItem)
    {
        // Null or empty item names are ignored and no event is counted.
        if(string.IsNullOrEmpty(pItem))
            return;
        
        CCFlurry.CountWithLuanchInfo("MainStore", "Click", pItem);
    }

    /// <summary>
    /// On the map scene the current position becomes the tween target. The popup jumps to StartPos
    /// at scale zero, then grows and moves back over 0.5 s; the duration is returned to the caller.
    /// </summary>
    protected override float Show()
    {
        if (GameData.Instance.CurSceneID != GameSceneID.Map)
        {
            return base.Show ();
        }
        else
        {
            Debug.LogError ("ShowShowShowShow");
            Vector3 tPos = transform.position;
            transform.position = StartPos;
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            LeanTween.scale(gameObject, Vector3.one, 0.5f);
            LeanTween.move(gameObject, tPos, 0.5f);
            return 0.5f;
        }
    }

    /// <summary>
    /// Mirrors Show on the map: it shrinks toward StartPos over 0.5 s and returns that duration.
    /// </summary>
    protected override float Hide()
    {
        if (GameData.Instance.CurSceneID != GameSceneID.Map)
        {
            return base.Hide();
        }
        else
        {
            LeanTween.scale(gameObject, Vector3.zero, 0.5f);
            LeanTween.move(gameObject, StartPos, 0.5f);
            return 0.5f;
        }
    }
    void OnRestoreEvent(bool success)
    {
        // A failed restore changes nothing.
        if (success)
        {
            string key = StoreData.Instance.GetProductKey (GameProductID.FullVersion);

            bool fullVersion = false;
            string fullVersionIAPId = m_IAPConfigModel.GetIAPId (key);
            if (m_BillingService.IsPurchased (fullVersionIAPId)) 
            {
                fullVersion = true;
            }

            foreach (KeyValuePair<GameProductID, StoreConfigData> pair in StoreData.Instance.m_ConfigData)
            {
                string configedId = pair.Value.id;
                string iapId = m_IAPConfigModel.GetIAPId (configedId);

                // Owning the full version grants every configured product. Without it, only
                // products whose own IAP id is purchased get quantity 1: with two of five bought,
                // two are granted.
                if (fullVersion || m_BillingService.IsPurchased (iapId))
                {
                    m_Inventory.SetQuantity (configedId, 1);
                }
            }

            // The full-version check runs only after all quantities are set, and the price refresh
            // follows it.
            StoreData.Instance.CheckFullversion ();
            m_RequestUpdatePriceSignal.Dispatch();
        }
    }
}
