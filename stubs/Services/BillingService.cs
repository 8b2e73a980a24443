// Stand-in for the app-store billing plug-in (a plain stand-in): no store is reached, so every
// product answers unpaid; only a test's own SetPurchased call marks one paid.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    public enum StoreOperationResultCode
    {
        Success,
        Cancelled,
    }

    public interface IBillingService
    {
        bool IsPurchased(string iapId);
        string GetLocalizedPriceString(string iapId);
        bool IsConsumable(string iapId);
        StoreOperationResultCode Purchase(string iapId);
        bool RestorePurchases();
    }

    public class BillingService : IBillingService
    {
        private readonly HashSet<string> m_Paid = new HashSet<string>();

        public bool IsPurchased(string iapId)
        {
            return !string.IsNullOrEmpty(iapId) && m_Paid.Contains(iapId);
        }

        public string GetLocalizedPriceString(string iapId)
        {
            return string.IsNullOrEmpty(iapId) ? string.Empty : "US$ 1.99";
        }

        public bool IsConsumable(string iapId)
        {
            return false;
        }

        /// <summary>
        /// The store's answer to a purchase: the product is paid only if it already was.
        /// </summary>
        public StoreOperationResultCode Purchase(string iapId)
        {
            StoreOperationResultCode tCode = IsPurchased(iapId) ? StoreOperationResultCode.Success : StoreOperationResultCode.Cancelled;
            Debug.Log("Billing: purchase " + iapId + " -> " + tCode);
            return tCode;
        }

        /// <summary>
        /// Restoring reaches no store: it succeeds with the products already known as paid.
        /// </summary>
        public bool RestorePurchases()
        {
            Debug.Log("Billing: restore, " + m_Paid.Count + " paid");
            return true;
        }

        public void SetPurchased(string iapId)
        {
            m_Paid.Add(iapId);
        }
    }
}
