using System.Collections.Generic;

public static class GameLocalization
{
    private static readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>
    {
        { "txt_store_ads_removed", "Ads Removed" },
        { "txt_store_product_unlocked", "Unlocked" },
        { "txt_store_no_ads", "No Ads" },
    };

    /// <summary>
    /// English text for the key; an unknown key is returned as it is.
    /// </summary>
    public static string Get(string key)
    {
        string text;
        if (key != null && m_Texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
