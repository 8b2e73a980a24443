using TabTale;

/// <summary>
/// The store's restore button: asks billing to restore the purchases.
/// </summary>
public class RestoreButtonView : GameView
{
    [Inject]
    public StoreManager m_StoreManager { get; set; }

    public void OnClick()
    {
        m_StoreManager.RestorePurchases();
    }
}
