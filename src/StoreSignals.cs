using strange.extensions.signal.impl;
using TabTale;

public class PurchaseIAPResult
{
    public StoreOperationResultCode result;
}

/// <summary>
/// Billing finished a purchase (any result).
/// </summary>
public class IAPPurchaseDoneSignal : Signal<PurchaseIAPResult> { }

/// <summary>
/// Billing finished restoring purchases; true when it succeeded.
/// </summary>
public class PurchasesRestoredSignal : Signal<bool> { }
