using System;
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;
using TabTale.Plugins.Ads;

/// <summary>
/// Lock overlay of an item button. InitRVInfo(product, rvKey) reads the lock: the item is open
/// when its product is owned or its rewarded-video key was released. While locked the overlay
/// shows; ShowRV offers the way to unlock it: the store for purchase-only (foreverLock)
/// items, a rewarded video for the others.
/// </summary>
public class ButtonStateControl : GameView
{
    [Inject]
    public StoreUpdatePriceSignal m_UpdatePriceSignal { get; set; }

    [Inject]
    public RewardedVideoService m_VideoService { get; set; }

    public bool foreverLock;

    public bool isRVLovk;

    public bool isGoldLock;

    [SerializeField]
    private GameObject m_LockMark;

    [NonSerialized]
    private bool m_Inited;

    [NonSerialized]
    private GameProductID m_ProductID = GameProductID.None;

    [NonSerialized]
    private string m_RVKey = string.Empty;

    public bool IsLocked { get; protected set; }

    protected override void AddListeners()
    {
        base.AddListeners();
        if (m_UpdatePriceSignal != null)
        {
            m_UpdatePriceSignal.AddListener(OnStoreUpdate);
        }
    }

    protected override void RemoveListeners()
    {
        if (m_UpdatePriceSignal != null)
        {
            m_UpdatePriceSignal.RemoveListener(OnStoreUpdate);
        }
        base.RemoveListeners();
    }

    public void InitRVInfo(GameProductID pProductID, string pRVKey)
    {
        m_ProductID = pProductID;
        m_RVKey = pRVKey ?? string.Empty;
        m_Inited = true;
        Refresh();
    }

    /// <summary>
    /// Returns true when the item is locked and the unlock offer was made instead of using it.
    /// </summary>
    public bool ShowRV()
    {
        if (!m_Inited)
        {
            return false;
        }
        Refresh();
        if (!IsLocked)
        {
            return false;
        }
        if (foreverLock)
        {
            OfferPurchase();
        }
        else
        {
            OfferVideo();
        }
        return true;
    }

    protected virtual void UpdateLockState()
    {
        IsLocked = StoreData.Instance.IsItemLocked(m_ProductID, m_RVKey);
    }

    private void Refresh()
    {
        UpdateLockState();
        GameObject tMark = m_LockMark != null ? m_LockMark : gameObject;
        tMark.SetActive(IsLocked);
    }

    private void OnStoreUpdate()
    {
        if (m_Inited)
        {
            Refresh();
        }
    }

    private void OfferPurchase()
    {
        Debug.Log("ShowRV store: " + m_ProductID + " " + m_RVKey);
        MiniStoreManager.MiniStoreType = CCStoreType.ItemMini;
        GameMainController.Instance.ShowPopup("Panel_MiniStore");
    }

    /// <summary>
    /// The rewarded-video offer: a watched video releases the item for the session.
    /// </summary>
    private void OfferVideo()
    {
        Debug.Log("ShowRV video: " + m_ProductID + " " + m_RVKey);
        m_VideoService.ShowRV(m_RVKey, OnVideoDone);
    }

    private void OnVideoDone(bool pWatched)
    {
        if (pWatched)
        {
            GameData.Instance.TempRelease(m_RVKey);
            Refresh();
        }
    }
}
