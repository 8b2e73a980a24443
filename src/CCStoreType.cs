/// <summary>
/// Which store a purchase starts from: the main store, the mini store of a locked scene, or the
/// mini store of a locked item.
/// </summary>
public enum CCStoreType
{
    Main,
    ActivityMini,
    ItemMini,
}
