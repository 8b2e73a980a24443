using TabTale.Zenmenia;

/// <summary>
/// Owned quantities of the store's items, kept in the game's record file.
/// </summary>
public class InventoryStateModel
{
    private const string KeyPrefix = "inventory_";

    public bool HasItem(string id)
    {
        return !string.IsNullOrEmpty(id) && GameData.Instance.recordStateModel.GetInt(KeyPrefix + id) > 0;
    }

    public void SetQuantity(string id, int qty)
    {
        GameData.Instance.recordStateModel.SetData(KeyPrefix + id, qty);
    }
}
