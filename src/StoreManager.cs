/*
 * Runs purchases and restores through the billing service and reports their results by signal. Buy
 * results are also handed back through a small promise.
 */
using System;
using TabTale;

public class BuyItemResult
{
    public string itemId;
    public StoreOperationResultCode resultCode;
}

/// <summary>
/// A result that comes later; Done handlers run once it is there.
/// </summary>
public class Promise<T>
{
    private bool m_Resolved;
    private T m_Value;
    private Action<T> m_Handlers;

    public void Resolve(T pValue)
    {
        m_Resolved = true;
        m_Value = pValue;
        // Handlers are taken and cleared before they run, so each runs only once even if Resolve
        // is called again.
        Action<T> tHandlers = m_Handlers;
        m_Handlers = null;
        if (tHandlers != null)
        {
            tHandlers(pValue);
        }
    }

    public Promise<T> Done(Action<T> pHandler)
    {
        // After resolution, a new handler runs at once with the stored value.
        if (m_Resolved)
        {
            pHandler(m_Value);
        }
        else
        {
            m_Handlers += pHandler;
        }
        return this;
    }
}

/// <summary>
/// Buys and restores through billing, then tells the game (IAPPurchaseDoneSignal,
/// PurchasesRestoredSignal), which grants what billing reports paid.
/// </summary>
public class StoreManager
{
    [Inject]
    public IBillingService m_BillingService { get; set; }

    [Inject]
    public IAPConfigModel m_IAPConfigModel { get; set; }

    [Inject]
    public IAPPurchaseDoneSignal m_PurchaseDoneSignal { get; set; }

    [Inject]
    public PurchasesRestoredSignal m_RestoredSignal { get; set; }

    public Promise<BuyItemResult> BuyItem(string itemId)
    {
        Promise<BuyItemResult> tPromise = new Promise<BuyItemResult>();
        BuyItemResult tResult = new BuyItemResult();
        tResult.itemId = itemId;
        // The item is first turned into its billing id, and billing returns the result code
        // directly.
        tResult.resultCode = m_BillingService.Purchase(m_IAPConfigModel.GetIAPId(itemId));

        PurchaseIAPResult tDone = new PurchaseIAPResult();
        tDone.result = tResult.resultCode;
        m_PurchaseDoneSignal.Dispatch(tDone);
        // The signal goes out and the promise resolves before returning, so handlers attached to
        // the returned promise run at once.
        tPromise.Resolve(tResult);
        return tPromise;
    }

    public void RestorePurchases()
    {
        m_RestoredSignal.Dispatch(m_BillingService.RestorePurchases());
    }
}
