/*
 * Runs the mini store popup. On Start it hooks purchase callbacks and keeps only the product group
 * that matches the current scene, falling back to the all-items group, and destroys the other
 * four. A purchase is logged and closes the popup, and Store_Gostore swaps this popup for the main
 * store. The static MiniStoreType chooses the analytics keys for clicks and purchases.
 */
using UnityEngine;
using TabTale.Plugins.Ads;
using TabTale;
using TabTale.Zenmenia;

public class MiniStoreManager : CCPopupView
{
    [Inject]
    public GameMainController m_MainControl { get; set; }
    [Inject]
    public StoreData m_StoreData { get; set; }
    [Inject]
    public ProducteItemClickSingle m_ProducteClickSingle { get; set; }

    [SerializeField]
    private GameObject m_ItemAllitems;
    [SerializeField]
    private GameObject m_HairSalon;
    [SerializeField]
    private GameObject m_Spa;
    [SerializeField]
    private GameObject m_CoverShoot;
    [SerializeField]
    private GameObject m_Ceremory;

    private GameObject m_ShowButton;

    /// <summary>
    /// Static, so a value set by SceneLockManager stays in force for later mini stores; this class
    /// never resets it.
    /// </summary>
    public static CCStoreType MiniStoreType = CCStoreType.ItemMini;

    protected override void AddListeners()
    {
        m_ProducteClickSingle.AddListener(OnProductClick);

        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        m_ProducteClickSingle.RemoveListener(OnProductClick);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        popupkey = "store";

        StoreItemButton[] buttons = GetComponentsInChildren<StoreItemButton>();
        foreach (StoreItemButton button in buttons)
        {
            button.afterPurchased = AfterPurchased;
        }

        InitButton();
    }

    void InitButton()
    {
        switch (GameData.Instance.CurSceneID)
        {
            case GameSceneID.HairSalon :
                m_ShowButton = m_HairSalon;
                break;
            case GameSceneID.Spa :
                m_ShowButton = m_Spa;
                break;
            case GameSceneID.CoverShoot :
                m_ShowButton = m_CoverShoot;
                break;
            case GameSceneID.WeddingCeremony :
                m_ShowButton = m_Ceremory;
                break;
            default:
                m_ShowButton = m_ItemAllitems;
                break;
        }

        // The chosen group is activated; DestoryButton skips it and destroys each other group.
        m_ShowButton.SetActive(true);

        DestoryButton(m_ItemAllitems);
        DestoryButton(m_HairSalon);
        DestoryButton(m_Spa);
        DestoryButton(m_Ceremory);
        DestoryButton(m_CoverShoot);
    }

    void DestoryButton(GameObject button)
    {
        if (button != m_ShowButton)
        {
            GameObject.Destroy(button);
        }
    }

    public override bool OnBackButtonPress()
    {
        if (base.OnBackButtonPress())
        {
            return true;
        }
        OnProductClick("Close");
        return false;
    }

    protected override void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            case GameButtonID.Popup_Close:
                ClosePopup();
                OnProductClick("Close");
                break;
            case GameButtonID.Store_Gostore:
                // Closes this popup before opening the main store, and the switch is logged as a
                // "Main_Store" click.
                _view.Close();
                m_MainControl.ShowPopup("Panel_MainStore");
                OnProductClick("Main_Store");
                break;
            default:
                break;
        }
    }

    private void AfterPurchased()
    {
        SendPurchasedFlurry();
        ClosePopup();
    }

    public override void OnDelayClose()
    {
        base.OnDelayClose();

        if (m_StoreData.IsSceneLocked(GameData.Instance.CurSceneID))
        {
            m_MainCtrl.ShowPopup("Panel_SceneLock");
        }
    }

    private void SendPurchasedFlurry()
    {
        CCFlurry.OnPurchase(m_MainCtrl.gameData.CurSceneID, MiniStoreType);
    }

    /// <summary>
    /// Null or empty item names are ignored.
    /// </summary>
    private void OnProductClick(string pItem)
    {
        if(string.IsNullOrEmpty(pItem))
            return;

        string tKey = string.Empty;
        // ItemMini logs under "ItemsMinistore"; ActivityMini appends the current scene's name. Any
        // other type leaves the key empty and nothing is counted.
        if (MiniStoreType == CCStoreType.ItemMini) {
            tKey = "ItemsMinistore";
        } else if (MiniStoreType == CCStoreType.ActivityMini) {
            tKey = "ActivityMinistore_"+ CCFlurry.SceneName(GameData.Instance.CurSceneID);
        }

        if(string.IsNullOrEmpty(tKey))
            return;

        CCFlurry.CountWithLuanchInfo(tKey, "Click", pItem);
    }
}
