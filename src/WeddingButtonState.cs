/*
 * Locks the button until the wedding ceremony product is bought, running base lock handling only
 * then.
 */
using UnityEngine;

public class WeddingButtonState : ButtonStateControl
{
    protected override void UpdateLockState()
    {
        IsLocked = !StoreData.Instance.IsPurchased(GameProductID.WeddingCeremony);

        if (IsLocked)
        {
            base.UpdateLockState();
        }
    }
}
