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
    public static readonly StoreConfigData[] Products =
    {
        new StoreConfigData("com.zenmenia.weddingplanner.fullversion", "fullversion", true),
        new StoreConfigData("com.zenmenia.weddingplanner.hairsalon", "hairsalon"),
        new StoreConfigData("com.zenmenia.weddingplanner.covershoot", "covershoot"),
        new StoreConfigData("com.zenmenia.weddingplanner.fullversion.ceremony", "ceremory"),
        new StoreConfigData("com.zenmenia.weddingplanner.spa", "Spa"),
        new StoreConfigData("com.zenmenia.weddingplanner.allitems", "allitems"),
        new StoreConfigData("com.zenmenia.weddingplanner.noads", "noads", true),
    };

    private readonly Dictionary<string, ItemConfigData> m_Items = new Dictionary<string, ItemConfigData>();

    public ItemConfigModel()
    {
        foreach (StoreConfigData tProduct in Products)
        {
            ItemConfigData tItem = JsonMapper.ToObject<ItemConfigData>(tProduct.GetDBItemData());
            m_Items[tItem.id] = tItem;
        }
    }

    public ItemConfigData GetItem(string id)
    {
        ItemConfigData tItem;
        return id != null && m_Items.TryGetValue(id, out tItem) ? tItem : null;
    }

    public string GetIAPConfigID(string itemId)
    {
        ItemConfigData tItem = GetItem(itemId);
        return tItem != null ? tItem.iapConfigId : string.Empty;
    }
}
