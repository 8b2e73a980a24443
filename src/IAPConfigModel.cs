/*
 * Maps store items to billing product ids in two hops: ItemConfigModel gives an item's IAP record
 * id, and the IAP records, parsed from StoreData's products, give that record's iapId.
 */
using System.Collections.Generic;
using LitJson;

public class IAPConfigData
{
    public string id;
    public string iapId;
    public string name;
    public string description;
    public string store;
    public bool consumable;
    public bool noAdsIap;
}

/// <summary>
/// The store's in-app purchase records; GetIAPId leads from an item to the id billing knows.
/// </summary>
public class IAPConfigModel
{
    [Inject]
    public ItemConfigModel m_ItemConfigModel { get; set; }

    private Dictionary<string, IAPConfigData> m_IAPs;

    private Dictionary<string, IAPConfigData> IAPs
    {
        get
        {
            // The table is rebuilt on every read while it is empty, so records appear once
            // StoreData has products. If two records share an id, the last one parsed is kept.
            if (m_IAPs == null || m_IAPs.Count == 0)
            {
                m_IAPs = new Dictionary<string, IAPConfigData>();
                foreach (StoreConfigData tProduct in ItemConfigModel.Products)
                {
                    IAPConfigData tIAP = JsonMapper.ToObject<IAPConfigData>(tProduct.GetDBIAPData());
                    m_IAPs[tIAP.id] = tIAP;
                }
            }
            return m_IAPs;
        }
    }

    public string GetIAPId(string itemId)
    {
        IAPConfigData tIAP;
        string tConfigId = m_ItemConfigModel.GetIAPConfigID(itemId);
        // If no record matches, the result is an empty string.
        return IAPs.TryGetValue(tConfigId, out tIAP) ? tIAP.iapId : string.Empty;
    }
}
