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

    private readonly Dictionary<string, IAPConfigData> m_IAPs = new Dictionary<string, IAPConfigData>();

    public IAPConfigModel()
    {
        foreach (StoreConfigData tProduct in ItemConfigModel.Products)
        {
            IAPConfigData tIAP = JsonMapper.ToObject<IAPConfigData>(tProduct.GetDBIAPData());
            m_IAPs[tIAP.id] = tIAP;
        }
    }

    public string GetIAPId(string itemId)
    {
        IAPConfigData tIAP;
        string tConfigId = m_ItemConfigModel.GetIAPConfigID(itemId);
        return m_IAPs.TryGetValue(tConfigId, out tIAP) ? tIAP.iapId : string.Empty;
    }
}
