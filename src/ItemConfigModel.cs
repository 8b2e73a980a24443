/*
 * Parses each StoreData product's item JSON into ItemConfigData, indexes the records by id, and
 * answers lookups of items and their IAP record ids.
 */
using System.Collections.Generic;
using LitJson;

public class ItemConfigData
{
    public string id;
    public string name;
    public string iapConfigId;
    public string category;
}

/// <summary>
/// The store's item records, one per product of StoreData, as StoreConfigData writes them.
/// </summary>
public class ItemConfigModel
{
    private Dictionary<string, ItemConfigData> m_Items;

    // Read from StoreData's products once it has them.
    public static IEnumerable<StoreConfigData> Products
    {
        // Before StoreData exists this is an empty sequence, so callers see no products rather
        // than a null.
        get { return StoreData.Instance != null ? StoreData.Instance.m_ConfigData.Values : new StoreConfigData[0]; }
    }

    private Dictionary<string, ItemConfigData> Items
    {
        get
        {
            // Rebuilt on each read while empty; once filled it stays, and later products are not
            // read. Items that share an id keep the last one parsed.
            if (m_Items == null || m_Items.Count == 0)
            {
                m_Items = new Dictionary<string, ItemConfigData>();
                foreach (StoreConfigData tProduct in Products)
                {
                    ItemConfigData tItem = JsonMapper.ToObject<ItemConfigData>(tProduct.GetDBItemData());
                    m_Items[tItem.id] = tItem;
                }
            }
            return m_Items;
        }
    }

    public ItemConfigData GetItem(string id)
    {
        ItemConfigData tItem;
        return id != null && Items.TryGetValue(id, out tItem) ? tItem : null;
    }

    public string GetIAPConfigID(string itemId)
    {
        ItemConfigData tItem = GetItem(itemId);
        // An unknown or null item id gives an empty string, not null.
        return tItem != null ? tItem.iapConfigId : string.Empty;
    }
}
